using UnityEngine;
using Obi;

/// <summary>
/// IV bag held by the cursor before it is attached; SetType picks its colour only.
/// </summary>
public class IVBag : MonoBehaviour
{
    Camera myCamera;
    Vector3 newCoordinates;
    public Material saline;
    public Material d5w;
    public Material ringers;
    public Material dopamine;

    Renderer[] rendArray; // Renderer array defining all renderers we want to raycast to

    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;

        // get the camera's renderer array from the raycaster
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    public void SetType(string type)
    {
        // An unrecognized type leaves the prefab's material as it is.
        if (type == "iv_saline")
        {
            transform.GetChild(0).GetComponent<Renderer>().material = saline;
        }
        if (type == "iv_d5w")
        {
            transform.GetChild(0).GetComponent<Renderer>().material = d5w;
        }
        if (type == "iv_ringers")
        {
            transform.GetChild(0).GetComponent<Renderer>().material = ringers;
        }
        if (type == "iv_dopamine")
        {
            transform.GetChild(0).GetComponent<Renderer>().material = dopamine;
        }
    }

    void FixedUpdate()
    {
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;
        if (distance > 1) distance = 1f;

        // SuperRaycast will move this object to the appropriate location, and return if we hit the renderer of interest
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out RaycastHitRenderer hitRenderer))
        {
            // if it's the valid location, make sure to place the object at that position
            if (hitRenderer.renderer.name.Contains("IO Needle") || hitRenderer.renderer.name.Contains("Saline Lock") || hitRenderer.renderer.name.Contains("Bag") || hitRenderer.renderer.name.Contains("IV Pump"))
            {
                distance = Vector3.Distance(hitRenderer.point, Camera.main.transform.position) - 0.2f;
            }
        }

        var mousePos = Input.mousePosition;
        mousePos.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }

    void LateUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    //player attempts to destroy the item
    public void UseObject()
    {
        // Using the held bag just removes it.
        Destroy(gameObject);
    }
}
