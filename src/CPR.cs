/*
 * Keeps this object following the mouse cursor in world space. Each physics step turns the cursor
 * into a target point, and each frame eases the object toward it. When the cursor is over the
 * chest or shirt renderer, the object turns to match the chest and sits just in front of the
 * surface it hit.
 */
using UnityEngine;

public class CPR : MonoBehaviour
{
    private Camera myCamera;
    private GameObject head;
    private AudioSource audioData;

    private Vector3 newCoordinates;
    private Renderer[] rendArray;

    void Start()
    {
        myCamera = Camera.main;
        head = PatientParts.chest;

        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    void FixedUpdate()
    {
        // Mouse Raycasting
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position)/3f;
        // Depth defaults to a third of the camera-to-hips distance, capped at 1. Hips 2.4 units
        // away give 0.8, and 4.5 units give 1.
        if (distance > 1)
            distance = 1;

        Ray mouseRay = myCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHitRenderer hit;

        if (SuperRaycast.Raycast(mouseRay, rendArray, out hit))
        {
            if (hit.renderer.name == "male_chest" || hit.renderer.name == "male_shirt")
            {
                transform.rotation = PatientParts.chest.transform.rotation * Quaternion.Euler(90, 0, 0);
                // Stopping 0.1 units short of the hit point keeps the object in front of the chest
                // surface.
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
            }
        }

        //Update Coordinates
        Vector3 newPosition = Input.mousePosition;
        newPosition.z = distance;
        // The cursor's screen position, with z as depth, becomes the world point that LateUpdate
        // lerps toward.
        newCoordinates = myCamera.ScreenToWorldPoint(newPosition);
    }

    void LateUpdate()
    {
        // With a lerp factor of 20×deltaTime at 60 fps, about a third of the remaining gap closes
        // each frame.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }
}
