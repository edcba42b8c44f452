using UnityEngine;
using TMPro;

/// <summary>
/// Tool that follows the cursor, turns toward a hand the cursor is over, and shows a glucose
/// reading when used.
/// </summary>
public class Glucometer : MonoBehaviour
{
    Camera myCamera;
    GameObject leftHand;
    GameObject rightHand;
    AudioSource audioData;

    Renderer[] rendArray; // Renderer array defining all renderers we want to raycast to

    void Start()
    {
        myCamera = Camera.main;
        leftHand = PatientParts.handL;
        rightHand = PatientParts.handR;
        audioData = GetComponent<AudioSource>();

        // get the camera's renderer array from the raycaster
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    void FixedUpdate()
    {
        // Default depth in front of the camera is a quarter of the camera-to-hips distance, capped
        // at 1; e.g. hips 2.4 away gives 0.6, hips 6 away gives 1.
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 4;
        if (distance > 1) distance = 1f;

        // SuperRaycast will move this object to the appropriate location, and return if we hit the renderer of interest
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out RaycastHitRenderer hitRenderer))
        {
            // if it's the left hand, rotate object toward that object
            if (hitRenderer.renderer.name == "male_hand_left")
            {
                // Determine which direction to rotate towards
                Vector3 directionToHandL = leftHand.transform.position - transform.position;

                // The step size is equal to speed times frame time.
                float singleStep = 5.0f * Time.deltaTime;

                // Rotate the forward vector towards the target direction by one step
                Vector3 newDirection = Vector3.RotateTowards(transform.forward, directionToHandL, singleStep, 0.0f);

                // The step is capped at 5 radians per second and the magnitude change is 0, so the
                // meter turns gradually toward the hand instead of snapping.
                transform.rotation = Quaternion.LookRotation(newDirection);

                // Depth becomes the hit point's distance less 0.3, which holds the meter just in
                // front of the hand surface rather than inside it.
                distance = Vector3.Distance(hitRenderer.point, Camera.main.transform.position) - 0.3f;
            }

            // if it's the right hand, rotate object toward that object
            if (hitRenderer.renderer.name == "male_hand_right")
            {
                // Determine which direction to rotate towards
                Vector3 directionToHandR = rightHand.transform.position - transform.position;

                // The step size is equal to speed times frame time.
                float singleStep = 5.0f * Time.deltaTime;

                // Rotate the forward vector towards the target direction by one step
                Vector3 newDirection = Vector3.RotateTowards(transform.forward, directionToHandR, singleStep, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDirection);

                distance = Vector3.Distance(hitRenderer.point, Camera.main.transform.position) - 0.3f;
            }
        }

        var mousePos = Input.mousePosition;
        mousePos.z = distance;
        // The target is only stored here; LateUpdate eases toward it, so the physics-rate raycast
        // and the per-frame movement stay apart.
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }

    Vector3 newCoordinates;

    void LateUpdate()
    {
        // A factor of 20 times frame time closes about a third of the gap per frame at 60 fps;
        // above 1 (below 20 fps) Lerp clamps and the meter jumps to the target.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    //player attempts to use the glucometer
    public void UseObject(float glucose)
    {
        audioData.Play(0);
        // The glucose argument is in mmol/L; anything above 30 shows "High" regardless of the
        // chosen units.
        if (glucose <= 30)
        {
            if (PlayerPrefs.GetString("glucoseunits") == "canadian")
            {
                // Any stored unit setting other than "canadian", including none, falls through to
                // mg/dL.
                transform.GetChild(1).GetComponent<TextMeshPro>().text = glucose.ToString("F1") + "<br><size=0.006><align=\"right\"><line-height=50%>mmol/L</size></align></line-height>";
            }
            else
            {
                // mmol/L times 18 gives mg/dL, rounded to a whole number; e.g. 5.5 becomes 99.
                transform.GetChild(1).GetComponent<TextMeshPro>().text = Mathf.RoundToInt(glucose * 18).ToString() + "<br><size=0.006><align=\"right\"><line-height=50%>mg/dL</size></align></line-height>";
            }
        }
        else
        {
            // Child 1 must hold a TextMeshPro component, or this lookup fails.
            transform.GetChild(1).GetComponent<TextMeshPro>().text = "High";
        }
    }
}
