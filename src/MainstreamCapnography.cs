/*
 * Moves a capnography sensor object with the mouse pointer in front of the camera. FixedUpdate
 * works out where the object should be, and LateUpdate eases it toward that point. When the
 * pointer is over an airway device, the object turns to the patient's downward axis and is placed
 * just in front of the surface the ray hits.
 */
using UnityEngine;

public class MainstreamCapnography : MonoBehaviour
{
    private Camera myCamera;

    private Transform target;

    private Vector3 newCoordinates;

    private Renderer[] rendArray;

    void Start()
    {
        myCamera = Camera.main;
        target = PatientParts.root.transform;

        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    void FixedUpdate()
    {
        // Depth is a quarter of the distance from the camera to the patient's hips, capped at 1.
        // At 2 units this gives 0.5; at 6 units it gives 1.5, which is capped to 1.
        float newZ = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 4;
        if (newZ > 1)
        {
            newZ = 1;
        }

        RaycastHitRenderer rendHit;

        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out rendHit, float.MaxValue))
        {               
            if (rendHit.renderer.name == "ET Tube(Clone)" || rendHit.renderer.name == "iGel Applied(Clone)" || rendHit.renderer.name.Contains("BVM"))
            {
                Vector3 targetDir = -target.up;

                // RotateTowards takes this step in radians, so the sensor turns at up to 5 radians
                // per second toward the target direction.
                float step = 5 * Time.deltaTime;

                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDir);

                // Places the sensor 0.2 units short of the point the ray hits, so it sits in front
                // of the device rather than inside it.
                newZ = Vector3.Distance(rendHit.point, Camera.main.transform.position) - 0.2f;
            }
        }
        
        Vector3 mousePos = Input.mousePosition;

        mousePos.z = newZ;

        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }

    void LateUpdate()
    {
        // The interpolation factor is 20 * deltaTime, which is about 0.33 at 60 frames per second,
        // so each frame closes roughly a third of the gap to the target.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    public void UseObject()
    {
        Destroy(gameObject);
    }
}
