/*
 * Moves a non-rebreather mask under the mouse cursor at a depth based on how far away the patient
 * is, and turns it to match the head when the cursor is over the mouth. FixedUpdate picks the
 * target point, and LateUpdate eases the object toward it.
 */
using UnityEngine;

public class NRB : MonoBehaviour
{
    Camera myCamera;
    GameObject spine;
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
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3f;
        if (distance > 1f)
            distance = 1f;

        RaycastHit hit;
        // The mask snaps to the mouth only while none of the listed airway or oxygen items is in
        // appliedItems. Otherwise it keeps following the cursor at the default depth.
        if (Physics.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.name == "Mouth" && !phys.appliedItems.ContainsKey("bvm") &&
            !phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("cpap") && !phys.appliedItems.ContainsKey("cric") && !phys.appliedItems.ContainsKey("igel") && !phys.appliedItems.ContainsKey("nrb") &&
            !phys.appliedItems.ContainsKey("nebulizer") && !phys.appliedItems.ContainsKey("nasal_cannula"))
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, PatientParts.head.transform.rotation * Quaternion.Euler(90, 0, 0), 10 * Time.deltaTime);
            // Stops 0.16 units short of the hit point along the ray, so the mask sits just in
            // front of the mouth collider.
            distance = hit.distance - 0.16f;
        }

        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePosition);
    }

    private void LateUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    public void UseObject()
    {
        Destroy(gameObject);
    }
}
