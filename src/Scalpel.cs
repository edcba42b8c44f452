using UnityEngine;

/// <summary>
/// Tool that follows the mouse at a depth. Over the neck, with no airway item applied, it turns
/// toward headEnd and moves to just in front of the hit.
/// </summary>
public class Scalpel : MonoBehaviour 
{
    private Camera myCamera;
    private Renderer[] rendArray;
    private Physiology phys;
    private Vector3 newCoordinates;


    void Start()
    {
        phys = PatientParts.patient.GetComponent<Physiology>();
        myCamera = Camera.main;
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }


    void FixedUpdate()
    {
        // Default depth is a third of the hips-to-camera distance, capped at 1. For example, 4.5
        // gives 1.5 and then 1; 1.8 gives 0.6.
        float distance = (Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position)) / 3;

        if (distance > 1)
            distance = 1f;

        RaycastHitRenderer hitRenderer;

        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out hitRenderer) && hitRenderer.renderer.name == "male_neck")
        {
            // The turn only happens while none of these five items is in appliedItems.
            if (!phys.appliedItems.ContainsKey("igel") && !phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("nrb") && !phys.appliedItems.ContainsKey("nebulizer") && !phys.appliedItems.ContainsKey("cpap"))
            {
                Vector3 targetPostition = new Vector3(PatientParts.headEnd.transform.position.x, PatientParts.headEnd.transform.position.y, PatientParts.headEnd.transform.position.z);

                Vector3 desiredDirection = targetPostition - transform.position;

                // Turn is limited to 5 radians per second; the 0 magnitude delta keeps the facing
                // direction unit length.
                float speed = 5f * Time.deltaTime;

                Vector3 newRotationDirection = Vector3.RotateTowards(transform.forward, desiredDirection, speed, 0.0f);

                transform.rotation = Quaternion.LookRotation(newRotationDirection);

                // Depth is set 0.2 short of the camera-to-hit distance, so the tool stays in front
                // of the neck surface.
                distance = Vector3.Distance(hitRenderer.point, Camera.main.transform.position) - 0.2f;
            }         
        }

        Vector3 mousePos = Input.mousePosition;
        mousePos.z = distance;
        // Target is computed in FixedUpdate and approached in LateUpdate.
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }
    void LateUpdate()
    {   
        // Closes 20*deltaTime of the gap per frame, about a third at 60 fps.
        this.transform.position = Vector3.Lerp(this.transform.position, newCoordinates, 20f * Time.deltaTime);
    }
    public void UseObject()
    {
        Destroy(gameObject);
    }
}
