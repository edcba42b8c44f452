/*
 * Moves the manual resuscitator icon with the mouse. Depending on the mode passed to SetMode, it
 * rotates and snaps the icon onto the mouth, an OPA, an ET tube or an iGel when the cursor is over
 * the matching renderer. FixedUpdate computes the target point, LateUpdate eases toward it, and
 * UseObject removes the whole icon.
 */
using UnityEngine;
using HighlightingSystem;
 
public class BVM : MonoBehaviour
{
    private Camera myCamera;
    private Vector3 newCoordinates;
    /// <summary>
    /// The checks compare against "mouth", "ett" and "igel". While mode is unset or holds any other
    /// value, no snapping happens and the icon floats at the capped depth.
    /// </summary>
    private string mode;
    private Renderer[] rendArray;

    private void Start() 
    {
        myCamera = Camera.main; //Gets the camera enables the camera for raycasting
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    private void FixedUpdate()
    {
        //Calculate a distance from the camera that is proportional to the camera's distance to the hips, capped at 1
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;
        // For example, a camera 1.8 units from the hips gives a depth of 0.6, and anything past 3
        // units is capped to 1.
        if (distance > 1)
        {
            distance = 1;
        }

        RaycastHitRenderer hit;
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out hit, float.MaxValue))
        {
            //Directs object to sit on exact mouth based on which treatment is being applied
            if (hit.renderer.name == "male_mouth" && mode == "mouth") {
                // Rotation eases toward the head's rotation turned 90 degrees about X, covering
                // about a sixth of the remaining angle per frame at 60 fps (10 × 1/60).
                transform.rotation = Quaternion.Lerp(transform.rotation, PatientParts.head.transform.rotation * Quaternion.Euler(90, 0, 0), 10 * Time.deltaTime);
                // Mouth and OPA targets use a 0.16 offset, while tube and iGel targets use 0.10,
                // so the icon sits at different depths for each.
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.16f;
            }
            if (hit.renderer.name == "OPA Applied(Clone)" && mode == "mouth") {
                transform.rotation = Quaternion.Lerp(transform.rotation, PatientParts.head.transform.rotation * Quaternion.Euler(90, 0, 0), 10 * Time.deltaTime);
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.16f;
            }

            // The mainstream capnography renderer counts in both ett and igel modes. Because mode
            // holds a single value, at most one branch applies to a given hit.
            if ((hit.renderer.name == "ET Tube(Clone)" || hit.renderer.name == "Mainstream Capnography Applied(Clone)") && mode == "ett") {
                transform.rotation = Quaternion.Lerp(transform.rotation, PatientParts.head.transform.rotation * Quaternion.Euler(90, 0, 0), 10 * Time.deltaTime);
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.10f;
            }

            if ((hit.renderer.name == "iGel Applied(Clone)" || hit.renderer.name == "Mainstream Capnography Applied(Clone)") && mode == "igel") {
                transform.rotation = Quaternion.Lerp(transform.rotation, PatientParts.head.transform.rotation * Quaternion.Euler(90, 0, 0), 10 * Time.deltaTime);
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.10f;
            }

        }

        Vector3 mousePos = Input.mousePosition;
        mousePos.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }

    private void LateUpdate()
    {    
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    public void UseObject() 
    {   
        Destroy(gameObject);
    }

    /// <summary>
    /// Takes effect on the next FixedUpdate.
    /// </summary>
    public void SetMode(string newMode)
    {
        mode = newMode;
    }
}
