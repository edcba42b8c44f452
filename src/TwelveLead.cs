using UnityEngine;
using UnityEngine.UI;
public class TwelveLead : MonoBehaviour
{
    Camera myCamera;
    GameObject head;
    Renderer[] rendArray;
    Vector3 newCoordinates;
    Physiology phys;

    private void Start()
    {
        myCamera = Camera.main;
        head = PatientParts.chest;
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
        phys = PatientParts.patient.GetComponent<Physiology>();
    }

    private void FixedUpdate()
    {
        // Default depth is a third of the camera-to-hips distance, capped at 1 unit. With the
        // camera 2.4 units away, the tool floats 0.8 units in front.
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3f;
        if (distance > 1) distance = 1;

        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out RaycastHitRenderer hit, float.MaxValue))
        {
            // Only over the bare chest (intShirt == -1) does the tool stop 0.1 units short of the
            // hit surface.
            if (hit.renderer.name == "male_chest" && phys.intShirt == -1)
            {
                Vector3 targetDir = head.transform.position - transform.position;
                float step = 5f * Time.deltaTime;
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);

                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
            }
        }
        Vector3 mousePoint = Input.mousePosition;
        mousePoint.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePoint);
    }

    private void LateUpdate()
    {
        // Vector3.Lerp clamps t to 1, so below 20 fps the tool snaps straight to the target. At 60
        // fps it closes about a third of the gap per frame.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20f * Time.deltaTime);
    }
}
