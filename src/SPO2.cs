/*
 * Makes this object trail the mouse cursor in world space, turning toward a patient hand and
 * stopping just short of it while the cursor is over that hand. FixedUpdate turns the mouse
 * position plus a chosen depth into newCoordinates, and LateUpdate eases the object toward that
 * point.
 */
using UnityEngine;
using UnityEngine.UI;

public class SPO2 : MonoBehaviour
{
    Camera myCamera;
    GameObject leftHand, rightHand;
    Vector3 newCoordinates;
    private Renderer[] rendArray;
    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        leftHand = PatientParts.handL;
        rightHand = PatientParts.handR;
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }


    private void FixedUpdate() {
        // Default depth is a third of the hips-to-camera distance, capped at 1: a distance of 2.4
        // gives 0.8, and 4.5 gives 1.
        float z = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;
        if (z > 1f) {
            z = 1;
        }
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out RaycastHitRenderer hit, float.MaxValue)) {
            if (hit.renderer.name == "male_hand_left") {
                Vector3 targetDirection = leftHand.transform.position - transform.position;
                float singleStep = (5) * Time.deltaTime;
                // Turns at most 5 radians per second of step time toward the hand.
                Vector3 newDirection = Vector3.RotateTowards(transform.forward, targetDirection, singleStep, 0f);
                transform.rotation = Quaternion.LookRotation(newDirection);
                // Depth becomes the hit distance minus 0.1, placing the target just in front of
                // the hand.
                z = Vector3.Distance(hit.point, Camera.main.transform.position) - .1f;
            }

            if (hit.renderer.name == "male_hand_right") {
                Vector3 targetDirection = rightHand.transform.position - transform.position;
                float singleStep = (5) * Time.deltaTime;
                Vector3 newDirection = Vector3.RotateTowards(transform.forward, targetDirection, singleStep, 0f);
                transform.rotation = Quaternion.LookRotation(newDirection);
                z = Vector3.Distance(hit.point, Camera.main.transform.position) - .1f;
            }
        }

        Vector3 newPosition = Input.mousePosition;
        newPosition.z = z;
        newCoordinates = myCamera.ScreenToWorldPoint(newPosition);
    }

    private void LateUpdate() {
        // At 60 frames per second the factor is about 0.33, so a third of the remaining gap closes
        // each frame.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, (20) * Time.deltaTime);
    }
}
