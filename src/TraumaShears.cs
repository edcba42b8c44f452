/*
 * Moves trauma shears with the mouse cursor and turns them toward clothing under it. FixedUpdate
 * raycasts through the main camera against the RayCastPrototype renderers. It stores the target in
 * newCoordinates, which LateUpdate eases toward. The patient's Physiology, fetched once in Start,
 * decides which garments can react. UseObject only plays the attached sound.
 */
using UnityEngine;

public class TraumaShears : MonoBehaviour
{
    Camera myCamera;
    AudioSource audioData;
    Physiology physiology;

    Renderer[] rendArray;
    Vector3 newCoordinates;
    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        audioData = GetComponent<AudioSource>();
        physiology = PatientParts.patient.GetComponent<Physiology>();
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // The base depth is a third of the camera-to-hips distance, capped at 1. A distance of 1.5
        // gives 0.5, and 6 gives 2, which is capped to 1.
        float distance = (Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position)) / 3;
        //if takes max value
        if (distance > 1)
        {
            distance = 1;
        }
        RaycastHitRenderer hit;
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out hit))
        {
            // Each garment reacts only when its index in Physiology is not -1. The renderer name
            // can match only one garment, so at most one of these three blocks acts per frame.
            if (physiology.intShirt != -1)
            {
                if (hit.renderer.name == "male_shirt")
                {
                    float step = 5f * Time.deltaTime;
                    // Unlike the other tools, the shears aim at the hit point itself, not at a
                    // body part. RotateTowards turns them at most 5 × deltaTime radians per step.
                    Vector3 newDirection = hit.point - transform.position;
                    Vector3 rotateDir = Vector3.RotateTowards(transform.forward, newDirection, step, 0.0f);
                    transform.rotation = Quaternion.LookRotation(rotateDir);
                    // The offset here is 0.4, which holds the shears slightly farther from the
                    // cloth than the 0.3 offset used elsewhere.
                    distance = Vector3.Distance(hit.point, Camera.main.transform.position) - .4f;
                }
            }
            if (physiology.intPants != -1)
            {
                if (hit.renderer.name == "male_pants")
                {
                    float step = 5f * Time.deltaTime;
                    Vector3 newDirection = hit.point - transform.position;
                    Vector3 rotateDir = Vector3.RotateTowards(transform.forward, newDirection, step, 0.0f);
                    transform.rotation = Quaternion.LookRotation(rotateDir);
                    distance = Vector3.Distance(hit.point, Camera.main.transform.position) - .4f;
                }
            }
            if (physiology.intShoes != -1)
            {
                if (hit.renderer.name == "male_shoes")
                {
                    float step = 5f * Time.deltaTime;
                    Vector3 newDirection = hit.point - transform.position;
                    Vector3 rotateDir = Vector3.RotateTowards(transform.forward, newDirection, step, 0.0f);
                    transform.rotation = Quaternion.LookRotation(rotateDir);
                    distance = Vector3.Distance(hit.point, Camera.main.transform.position) - .4f;
                }
            }
            
        }
        Vector3 mouseCoordinatesToZoom = Input.mousePosition;
        mouseCoordinatesToZoom.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mouseCoordinatesToZoom);
    }

    private void LateUpdate()
    {
        // The move covers a share 20 × deltaTime of the remaining gap, so it lags a little behind
        // the cursor and does not jump.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20f * Time.deltaTime);
    }

    public void UseObject()
    {
        audioData.Play(0);
    }
}
