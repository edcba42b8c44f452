using UnityEngine;
using HighlightingSystem;
 
/// <summary>
/// Held item that follows the mouse; on the mouth collider it turns toward PatientParts.root and is
/// destroyed on use.
/// </summary>
public class ASA : MonoBehaviour
{
    private Camera myCamera;
    private GameObject spine;
    private Vector3 newCoordinates;

    private void Start() 
    {
        myCamera = Camera.main; //Gets main camera on patient
        spine = PatientParts.root; //Gets height target on spine

    }
    
    private void FixedUpdate() 
    {
        //Distance of icon from the camera scales with the camera's distance to the hips, capped at 1
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;
        if (distance > 1)
        {
            distance = 1;
        }

        //When mouth is hit, slap icon directly onto the mouth
        //Turns icon towards the spine slowly over time.
        RaycastHit hit;
        if (Physics.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), out hit))
        {
            if(hit.collider.name=="Mouth")
            {
                Vector3 targetDir = spine.transform.position - transform.position; //Get direction towards spine
                float step = 5.0f * Time.deltaTime; //Establish rate of rotation towards spine
                // The step is in radians per frame, so the turn is about 5 radians per second and
                // independent of frame rate.
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0F); //Establish new direction (towards spine)
                transform.rotation = Quaternion.LookRotation(newDir); //Set new rotation
                // Subtracting 0.2 keeps the item just in front of the mouth surface.
                distance = hit.distance-.2f; //Directs object to sit on exact mouth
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
}
