using UnityEngine; 
using HighlightingSystem;
 
/// <summary>
/// Held item that follows the mouse and settles onto the mouth collider, playing a squeeze
/// animation on use.
/// </summary>
public class ActivatedCharcoal : MonoBehaviour
{
    private Camera myCamera;
    private GameObject target;
    private Animator anim;
    private Vector3 newCoordinates;

    private void Start() 
    {
        myCamera = Camera.main; //Gets main camera on patient
        target = PatientParts.head; //Gets height target on head
        anim = GetComponent<Animator>(); //Gets squeeze animation

    }
    
    /// <summary>
    /// Runs in FixedUpdate, so the target point changes at the physics rate while LateUpdate
    /// smooths the motion each frame.
    /// </summary>
    private void FixedUpdate() 
    {
        //Distance of icon from the camera scales with the camera's distance to the hips, capped at 1
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 4;
        if (distance > 1)
        {
            distance = 1;
        }

        //When mouth is hit, slap icon directly onto the mouth
        //Turns icon towards the mouth slowly over time.
        RaycastHit hit;
        if (Physics.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), out hit))
        {
            if(hit.collider.name=="Mouth")
            {
                Vector3 targetDir = target.transform.position - transform.position; //Get direction towards mouth
                float step = 5.0f * Time.deltaTime; //Establish rate of rotation towards mouth
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0F); //Establish new direction (towards mouth)
                transform.rotation = Quaternion.LookRotation(newDir); //Set new rotation
                // Subtracting 0.2 keeps the icon just in front of the hit surface instead of
                // sinking into it.
                distance = hit.distance - .2f; //Directs object to sit on exact mouth
            }
        }
        Vector3 mousePos = Input.mousePosition;

        mousePos.z = distance;
        // The z of mousePos is the depth from the camera, so the item lies on the cursor ray at
        // that distance.
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }

    private void LateUpdate()
    {
        // A factor of 20 * deltaTime covers most of the gap each frame; at 50 fps it is 0.4 of the
        // remaining distance.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    public void UseObject() 
    {   
        anim.Play("Squeeze");
    }

}
