/*
 * Makes a held item follow the mouse cursor in front of the main camera, and turns it to match the
 * head when the cursor is over the nose mesh. FixedUpdate works out the target point from a ray
 * and a depth, and LateUpdate eases the object toward that point.
 */
using UnityEngine;

public class NPA : MonoBehaviour
{
    Camera myCamera;
    Vector3 newCoordinates;
    Renderer[] rendArray;

    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        // The RayCastPrototype on the main camera must already hold its renderer array when Start
        // runs.
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    private void FixedUpdate()
    {
        // The default depth is a quarter of the hips-to-camera distance, capped at 1. For example,
        // a distance of 2.4 gives 0.6.
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 4f;
        if (distance > 1f)
            distance = 1f;

        RaycastHitRenderer hit;
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out hit) && hit.renderer.name == "male_nose")
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, PatientParts.head.transform.rotation * Quaternion.Euler(90, 0, 0), 10 * Time.deltaTime);
            distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.2f;           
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
