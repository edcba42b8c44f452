/*
 * Makes the blood pressure cuff icon follow the mouse, pulling it onto either upper arm when the
 * cursor is over that arm's renderer. FixedUpdate works out the target point, and LateUpdate eases
 * the icon toward it.
 */
using UnityEngine;
using HighlightingSystem;
 
public class BPCuff : MonoBehaviour
{
    private Camera myCamera;
    private Vector3 newCoordinates;
    public AudioClip clip;
    private Renderer[] rendArray;

    private void Start() 
    {
        myCamera = Camera.main; //Gets the camera enables the camera for raycasting
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;

    }

    private void FixedUpdate()
    {
        //Distance of icon from the camera scales with the camera's distance to the hips, capped at 1
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;
        // For example, a camera 2.4 units from the hips gives a depth of 0.8, while 4.5 units
        // gives 1.5, which is capped to 1.
        if (distance > 1)
        {
            distance = 1;
        }
        
        //Adjust Distance to be on Arms
        RaycastHitRenderer hit;
        // Only the renderers listed by RayCastPrototype on the main camera are tested.
        if(SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition),rendArray, out hit, float.MaxValue))
        {
            if(hit.renderer.name == "male_arm_upper_left")
            {
                // The depth becomes the hit point's distance minus 0.3, so the cuff sits just in
                // front of the arm.
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.3f;
            }
            if(hit.renderer.name == "male_arm_upper_right")
            {
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.3f;
            }
        }

        Vector3 mousePos = Input.mousePosition;
        
        mousePos.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);

    }

    private void LateUpdate()
    {    
        // With t = 20 × deltaTime, the icon closes about a third of the gap per frame at 60 fps
        // and snaps outright once deltaTime reaches 0.05.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    public void UseObject() 
    {   
        AudioSource.PlayClipAtPoint(clip, transform.position);
        // Only this component is destroyed, not the GameObject, so the icon stops following the
        // mouse but stays where it is.
        Destroy(this);
    }
}
