/*
 * Moves this object with the mouse cursor at a depth in front of the camera. While the cursor is
 * over either upper leg, it also turns toward the patient root. FixedUpdate picks the target point
 * from a raycast against the main camera's RayCastPrototype renderers and stores it in
 * newCoordinates; LateUpdate then eases toward it.
 */
using UnityEngine;

public class TPOD: MonoBehaviour
{
    
    Camera myCamera;
    Renderer[] rendArray;

    Transform target;
    Vector3 newCoordinates;
    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
        target = PatientParts.root.transform;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Default depth is one third of the camera-to-hips distance, capped at 1. For example, 2.4
        // gives 0.8 and 4.5 gives 1.5, which is capped to 1.
        float distance = (Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position)) / 3;
        //if takes max value
        if (distance > 1)
        {
            distance = 1;
        }
        RaycastHitRenderer hit;
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out hit))
        {
            if (hit.renderer.name == "male_leg_upper_left" || hit.renderer.name == "male_leg_upper_right")
            {
                float step = 5f * Time.deltaTime;
                Vector3 newDirection = target.position - transform.position;
                Vector3 rotateDir = Vector3.RotateTowards(transform.forward, newDirection, step, 0.0f);
                transform.rotation = Quaternion.LookRotation(rotateDir);
                // Over a leg, the depth is the hit distance minus 0.3, so the object stops just
                // short of the surface.
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - .3f;
            }

        }
        Vector3 mouseCoordinatesToZoom = Input.mousePosition;
        mouseCoordinatesToZoom.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mouseCoordinatesToZoom);
    }

    private void LateUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20f * Time.deltaTime);
    }
}
