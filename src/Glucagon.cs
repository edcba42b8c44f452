using UnityEngine;

/// <summary>
/// Moves the glucagon injector with the cursor, and tilts and snaps it toward the allowed injection
/// sites.
/// </summary>
public class Glucagon : MonoBehaviour
{
    Camera myCamera;
    Vector3 newCoordinates;
    private Renderer[] rendArray;
    Vector3 lastHit;

    void Start()
    {
        myCamera = Camera.main;
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    private void FixedUpdate()
    {

        //we want it to be a fix distance away from the camera most of the time, but when hovering over a applicable target, we want it to be a fixed but smaller distance away from that target
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;
        if (distance > 1) //clamps the delta distance so it doesnt get too far as you get closer
            distance = 1;

        RaycastHitRenderer hit;

        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out hit))
        {
            // Only these shoulder and upper-leg meshes count as injection sites.
            if (hit.renderer.name == "male_shoulder_left" ||
                hit.renderer.name == "male_shoulder_right" ||
                hit.renderer.name == "male_leg_upper_left" ||
                hit.renderer.name == "male_leg_upper_right"
                )
            {
                // The point is stored 0.01 inside the skin along the normal; UseObject snaps the
                // injector there.
                lastHit = hit.point - hit.normal * 0.01f; //stores the point that the ray hit

                Vector3 targetDir = -hit.normal; //the forward axis of the needle will be pointed toward the hit normal direction in world space

                float step = 5f * Time.deltaTime;
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0F);
                transform.rotation = Quaternion.LookRotation(newDir);

                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f; //this moves the needle off the skin depending on where we looked at it, so that it always looks at the raycast hit point
            }
        }

        Vector3 mousePos = Input.mousePosition;
        mousePos.z = distance;

        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }
    private void LateUpdate()
    {
        // Movement is smoothed toward the FixedUpdate target. At 60 fps, 20 * deltaTime ≈ 0.33 of
        // the remaining gap is covered each frame.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20f * Time.deltaTime);
    }

    public void EnableObject()
	{
        this.enabled = true;
	}

    public void UseObject()
	{
        // lastHit stays at zero until a valid site has been hovered.
        transform.position = lastHit;
        this.enabled = false;
	}
}
