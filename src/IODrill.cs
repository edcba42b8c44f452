using UnityEngine;

/// <summary>
/// Intraosseous drill that follows the cursor, aims at shoulders or lower legs, and is spent after
/// one use.
/// </summary>
public class IODrill : MonoBehaviour
{
    Physiology phys;
    Camera myCamera;
    Vector3 newCoordinates;
    public AudioClip ioClip;
    public bool used;

    Renderer[] rendArray; // Renderer array defining all renderers we want to raycast to

    // Start is called before the first frame update
    void Start()
    {
        phys = PatientParts.patient.GetComponent<Physiology>();
        myCamera = Camera.main;
        used = false;

        // get the camera's renderer array from the raycaster
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    void FixedUpdate()
    {
        // The default depth is a third of the camera-to-hips distance, capped at 1.
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;
        if (distance > 1) distance = 1f;

        // SuperRaycast will move this object to the appropriate location, and return if we hit the renderer of interest
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out RaycastHitRenderer hitRenderer))
        {
            // if it's the shoulders or lower legs, rotate object toward that object
            if (hitRenderer.renderer.name == "male_shoulder_left" || hitRenderer.renderer.name == "male_shoulder_right" || hitRenderer.renderer.name == "male_leg_lower_left" || hitRenderer.renderer.name == "male_leg_lower_right")
            {
                // Determine which direction to rotate towards
                Vector3 directionToHandL = hitRenderer.point - transform.position;

                // The step size is equal to speed times frame time.
                float singleStep = 5.0f * Time.deltaTime;

                // Rotate the forward vector towards the target direction by one step
                Vector3 newDirection = Vector3.RotateTowards(transform.forward, directionToHandL, singleStep, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDirection);

                // Keeps the drill 0.2 in front of the surface it hits.
                distance = Vector3.Distance(hitRenderer.point, Camera.main.transform.position) - 0.2f;
            }
        }

        var mousePos = Input.mousePosition;
        mousePos.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }

    void LateUpdate()
    {
        // Same easing as the glucometer: about 20 times frame time per frame.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    //player attempts to use the drill to apply an item
    public void UseObject()
    {
        // we are activating the raycast only when an item is used, for the sake of performance
        if (!used && SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out RaycastHitRenderer hitRenderer))
        {
            // Each site needs its own matching item key; a site that already has an IO item does
            // nothing, and used stays false.
            if (hitRenderer.renderer.name == "male_shoulder_left" && !phys.appliedItems.ContainsKey("io_shoulder_left"))
            {
                AudioSource.PlayClipAtPoint(ioClip, transform.position);
                // Removes the child parts at indices 0 and 3 to show the drill as spent; these
                // indices rely on the prefab's child order.
                Destroy(transform.GetChild(0).GetChild(0).gameObject);
                Destroy(transform.GetChild(0).GetChild(3).gameObject);
                used = true;
            }

            if (hitRenderer.renderer.name == "male_shoulder_right" && !phys.appliedItems.ContainsKey("io_shoulder_right"))
            {
                AudioSource.PlayClipAtPoint(ioClip, transform.position);
                Destroy(transform.GetChild(0).GetChild(0).gameObject);
                Destroy(transform.GetChild(0).GetChild(3).gameObject);
                used = true;
            }

            if (hitRenderer.renderer.name == "male_leg_lower_left" && !phys.appliedItems.ContainsKey("io_leg_left"))
            {
                AudioSource.PlayClipAtPoint(ioClip, transform.position);
                Destroy(transform.GetChild(0).GetChild(0).gameObject);
                Destroy(transform.GetChild(0).GetChild(3).gameObject);
                used = true;
            }

            if (hitRenderer.renderer.name == "male_leg_lower_right" && !phys.appliedItems.ContainsKey("io_leg_right"))
            {
                AudioSource.PlayClipAtPoint(ioClip, transform.position);
                Destroy(transform.GetChild(0).GetChild(0).gameObject);
                Destroy(transform.GetChild(0).GetChild(3).gameObject);
                used = true;
            }
        }
    }
}
