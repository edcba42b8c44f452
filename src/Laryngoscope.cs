/*
 * Makes a laryngoscope follow the mouse. FixedUpdate raycasts from the cursor to choose a target
 * point, and LateUpdate eases the object toward it.
 */
using UnityEngine;

public class Laryngoscope : MonoBehaviour
{
    private Camera myCamera;
    private Vector3 newCoordinates;
    private Physiology phys;

    void Start()
    {
        myCamera = Camera.main;
        phys = PatientParts.patient.GetComponent<Physiology>();
    }

    void FixedUpdate()
    {
        // The cursor depth is a third of the camera-to-hips distance, capped at 1. A distance of
        // 1.5 gives 0.5, and a distance of 6 gives 1.
        float findCameraDistance = (Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position)) / 3f;
        if(findCameraDistance > 1f){ findCameraDistance = 1f; }

        RaycastHit hit;
        Ray ray = myCamera.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.name == "Mouth" || hit.collider.name == "male_mouth")
            {
                // The scope aligns with the mouth only when none of these airway or oxygen items
                // is applied. It turns to the head's rotation plus 90 degrees on X and stops 0.3
                // short of the hit point.
                if (!phys.appliedItems.ContainsKey("opa") && !phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("cric") && !phys.appliedItems.ContainsKey("igel") && !phys.appliedItems.ContainsKey("cpap") && !phys.appliedItems.ContainsKey("nrb") && !phys.appliedItems.ContainsKey("nebulizer") && !phys.appliedItems.ContainsKey("bvm"))
                {
                    transform.rotation = Quaternion.Lerp(transform.rotation, PatientParts.head.transform.rotation * Quaternion.Euler(90f, 0, 0), 10f * Time.deltaTime);
                    findCameraDistance = hit.distance - 0.3f;
                }
            }
        }

        Vector3 mousePos = Input.mousePosition;
        mousePos.z = findCameraDistance;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
        
    }

    void LateUpdate()
    {
        // Each frame it covers a fraction of the remaining distance equal to 20 times the frame
        // time.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20f * Time.deltaTime);
    }

    public void UseObject()
    {
        Destroy(gameObject);
    }
}
