/*
 * Makes this object follow the mouse cursor at a depth in front of the camera, and pulls it onto
 * the patient's mouth when the cursor is over it. FixedUpdate works out the target point and
 * LateUpdate eases the object toward it. Start reads the patient's Physiology through
 * PatientParts.patient, so PatientParts.Awake must already have filled that static.
 */
using UnityEngine;

public class OPA : MonoBehaviour
{
    Camera myCamera;
    Vector3 newCoordinates;

    Physiology phys;

    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        phys = PatientParts.patient.GetComponent<Physiology>();
    }

    private void FixedUpdate()
    {
        // The default depth is a third of the camera-to-hips distance, capped at 1. For example,
        // 2.4 units gives 0.8, and 4.5 units gives 1.5, which is clamped to 1.
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;

        if(distance > 1)
        {
            distance = 1;
        }

        RaycastHit hit;
        
        if(Physics.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), out hit))
        {
            if(hit.collider.name == "Mouth" || hit.collider.name == "male_mouth")
            {
                // It snaps to the mouth only while none of these eight keys are in appliedItems.
                // Otherwise it keeps the default depth and its current rotation.
                if(!phys.appliedItems.ContainsKey("opa") && !phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("cric") && !phys.appliedItems.ContainsKey("igel") && !phys.appliedItems.ContainsKey("cpap") && !phys.appliedItems.ContainsKey("nrb") && !phys.appliedItems.ContainsKey("nebulizer") && !phys.appliedItems.ContainsKey("bvm"))
                {
                    // Turns gradually toward the head's rotation tilted 90 degrees about X. It
                    // covers a fraction of 10 times deltaTime each call.
                    transform.rotation = Quaternion.Lerp(transform.rotation, (PatientParts.head.transform.rotation * Quaternion.Euler(90, 0, 0)), 10 * Time.deltaTime);
                    // Stops 0.3 short of the hit along the ray, so the object sits just in front
                    // of the mouth.
                    distance = hit.distance - 0.3f;
                }
            }
        }

        Vector3 mousePos = Input.mousePosition;
        mousePos.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }

    private void LateUpdate()
    {
        // Covers 20 times deltaTime of the remaining gap each frame. At a deltaTime of 0.02 that
        // is 40 percent, which gives a smooth approach rather than a jump.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    public void UseObject()
    {
        Destroy(gameObject);
    }
}
