using UnityEngine;
 
/// <summary>
/// Held bandage that only follows the mouse at a clamped depth; UseObject does nothing.
/// </summary>
public class Bandage : MonoBehaviour
{
    private Camera myCamera;
    private Vector3 newCoordinates;
    public Renderer[] rendArray;

    private void Start() 
    {
        myCamera = Camera.main; //Gets the camera enables the camera for raycasting
        // The renderer list is shared with RayCastPrototype on the main camera.
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;

    }   
    
    private void FixedUpdate() 
    {
        //Distance of icon from the camera scales with the camera's distance to the hips, capped at 1
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;
        if (distance > 1)
        {
            distance = 1;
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
    
    }
}
