/*
 * Moves a needle object with the mouse cursor. When the cursor is over one of four chest landmarks
 * that has no needle applied yet, it turns the needle toward the chest and brings it to the
 * landmark surface. Physics steps compute the target point from the cursor ray, and LateUpdate
 * eases the object toward it every frame. A landmark whose key is already in Physiology's
 * appliedItems is handled like empty space, so the default depth applies there. UseObject removes
 * the needle.
 */
using UnityEngine;

public class DecompressionNeedle : MonoBehaviour
{
    private Camera myCamera;

    private Vector3 newCoordinates;
    private Transform chest;
    private Physiology physiology;

    Renderer[] rendArray;

    void Start()
    {
        // The patient is found by the object name "Patient", and the chest transform comes from
        // its Physiology parts table.
        GameObject target = GameObject.Find("Patient");

        myCamera = Camera.main;
        physiology = target.GetComponent<Physiology>();
        chest = physiology.patientParts["Chest"];

        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    void FixedUpdate()
    {
        // Mouse Raycasting
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3f;
        // Default depth is a third of the camera-to-hips distance and never exceeds 1 unit.
        if (distance > 1)
            distance = 1;

        Ray mouseRay = myCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHitRenderer hit;

        if (SuperRaycast.Raycast(mouseRay, rendArray, out hit))
        {
            if (hit.renderer.name == "landmark_left" && !physiology.appliedItems.ContainsKey("needle_d_left"))
            {
                Vector3 targetDir = chest.position - transform.position;
                float step = 5 * Time.deltaTime;
                // RotateTowards turns by at most 5×deltaTime radians per step, which is 0.1 rad at
                // a 0.02 s fixed step. The needle therefore swings toward the chest over several
                // steps.
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDir);
                // Stopping 0.1 units short of the hit point keeps the needle just outside the
                // surface.
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
            }

            // These checks are separate ifs, but one hit has only one renderer name, so at most
            // one branch runs.
            if (hit.renderer.name == "landmark_right" && !physiology.appliedItems.ContainsKey("needle_d_right"))
            {
                Vector3 targetDir = chest.position - transform.position;
                float step = 5 * Time.deltaTime;
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDir);
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
            }

            if (hit.renderer.name == "landmark_lower_left" && !physiology.appliedItems.ContainsKey("needle_d_lower_left"))
            {
                Vector3 targetDir = chest.position - transform.position;
                float step = 5 * Time.deltaTime;
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDir);
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
            }

            if (hit.renderer.name == "landmark_lower_right" && !physiology.appliedItems.ContainsKey("needle_d_lower_right"))
            {
                Vector3 targetDir = chest.position - transform.position;
                float step = 5 * Time.deltaTime;
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDir);
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
            }
        }

        //Update Coordinates
        Vector3 newPosition = Input.mousePosition;
        newPosition.z = distance;
        // The cursor's screen point at the chosen depth becomes the world target for LateUpdate.
        newCoordinates = myCamera.ScreenToWorldPoint(newPosition);
    }

    void LateUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    public void UseObject()
    {
        // Destroys the whole needle GameObject, and this component goes with it.
        Destroy(gameObject);
    }
}
