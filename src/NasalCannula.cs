using UnityEngine;


/// <summary>
/// The held cannula follows the mouse and lines up with the head while over the nose. The target is
/// computed in FixedUpdate and eased toward in LateUpdate.
/// </summary>
public class NasalCannula : MonoBehaviour
{
    private Camera myCamera;
    private Vector3 newCoordinates;
    private Renderer[] rendArray;
    private Physiology phys;

    void Start()
    {
        myCamera = Camera.main;
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
        phys = PatientParts.patient.GetComponent<Physiology>();
    }

    void FixedUpdate()
    {
        // The default depth is a quarter of the hips-to-camera distance, capped at 1. A distance
        // of 2.8 gives 0.7.
        float distFactor = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 4;
        if (distFactor > 1)
        {
            distFactor = 1;
        }

        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out RaycastHitRenderer rendHit, float.MaxValue))
        {
            // It snaps only when no other airway, mask or nebuliser key is in appliedItems.
            if (rendHit.renderer.name == "male_nose" && phys.appliedItems.ContainsKey("bvm") == false && phys.appliedItems.ContainsKey("opa") == false && phys.appliedItems.ContainsKey("ett") == false && phys.appliedItems.ContainsKey("cric") == false && phys.appliedItems.ContainsKey("igel") == false && phys.appliedItems.ContainsKey("nrb") == false && phys.appliedItems.ContainsKey("cpap") == false && phys.appliedItems.ContainsKey("nebulizer") == false)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, PatientParts.head.transform.rotation * Quaternion.Euler(90f,0,0), 10f * Time.deltaTime);
                // Hovers 0.2 units in front of the hit point, short of the nose.
                distFactor = Vector3.Distance(rendHit.point, Camera.main.transform.position) - 0.2f;
            }
        }
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = distFactor;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }

    private void LateUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20f * Time.deltaTime);
    }

    public void UseObject()
    {
        Destroy(gameObject);
    }
}
