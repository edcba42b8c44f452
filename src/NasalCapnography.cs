using UnityEngine;

/// <summary>
/// The held capnography piece follows the mouse and turns toward the patient root's forward while
/// over the nose.
/// </summary>
public class NasalCapnography : MonoBehaviour
{
    private Camera myCamera;
    private Transform target;
    private Vector3 newCoordinates;
    private Renderer[] rendArray;

    void Start()
    {
        myCamera = Camera.main;
        target = PatientParts.root.transform;
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    void FixedUpdate()
    {
        // Same depth rule as without a hit: a quarter of the hips-to-camera distance, capped at 1.
        float distFactor = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 4;
        if (distFactor > 1)
        {
            distFactor = 1;
        }

        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out RaycastHitRenderer rendHit, float.MaxValue))
        {
            if (rendHit.renderer.name == "male_nose")
            {
                Vector3 desiredForward = target.forward;
                float step = 5f * Time.deltaTime;
                // Time.deltaTime inside FixedUpdate is the fixed step, so it turns at most 5*0.02
                // = 0.1 rad per step. 0 keeps the vector length.
                Vector3 newDirection = Vector3.RotateTowards(transform.forward, desiredForward, step, 0f);
                transform.rotation = Quaternion.LookRotation(newDirection);
                // Hovers 0.2 units in front of the nose hit.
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
