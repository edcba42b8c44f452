/*
 * Makes this object follow the mouse cursor, and turns it toward a point on the patient's body
 * under the cursor. It raycasts through SuperRaycast against the renderer array held by
 * RayCastPrototype on the main camera. FixedUpdate sets the target and LateUpdate eases toward it.
 * Only hits on the named body-part renderers change the rotation or the depth.
 */
using UnityEngine;

public class Palpate : MonoBehaviour
{
    Camera myCamera;
    Vector3 newCoordinates;
    Renderer[] rendArray;
    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        // The array reference is read once here. If RayCastPrototype later assigns a new array to
        // that field, this script keeps raycasting against the old one.
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    private void FixedUpdate()
    {
        // The default depth is a quarter of the camera-to-hips distance, capped at 1. For example,
        // 3 units gives 0.75.
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 4;

        if (distance > 1)
        {
            distance = 1;
        }

        RaycastHitRenderer hit;

        // A maximum distance of float.MaxValue places no limit on how far the ray reaches.
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out hit, float.MaxValue))
        {
            // Hits on any renderer not in this list are ignored, so the object stays at the
            // default depth with its current rotation.
            if(hit.renderer.name == "male_head" || hit.renderer.name == "male_neck" || hit.renderer.name == "male_chest" || hit.renderer.name == "male_pelvis"
                || hit.renderer.name == "male_back" || hit.renderer.name == "male_nose" || hit.renderer.name == "male_ear_left" || hit.renderer.name == "male_ear_right"
                || hit.renderer.name == "male_mouth" || hit.renderer.name == "male_shoulder_left" || hit.renderer.name == "male_shoulder_right" || hit.renderer.name == "male_spine"
                || hit.renderer.name == "male_arm_upper_left" || hit.renderer.name == "male_arm_upper_right" || hit.renderer.name == "male_arm_lower_left" || hit.renderer.name == "male_arm_lower_right"
                || hit.renderer.name == "male_wrist_left" || hit.renderer.name == "male_wrist_right" || hit.renderer.name == "male_hand_left" || hit.renderer.name == "male_hand_right"
                || hit.renderer.name == "male_leg_upper_left" || hit.renderer.name == "male_leg_mid_left" || hit.renderer.name == "male_leg_mid_right" || hit.renderer.name == "male_leg_upper_right"
                || hit.renderer.name == "male_leg_lower_left" || hit.renderer.name == "male_leg_lower_right" || hit.renderer.name == "male_foot_left" || hit.renderer.name == "male_foot_right")
            {

                Vector3 targetDir = hit.point - transform.position;

                float step = 5 * Time.deltaTime;
 
                // Turns forward toward the hit by at most 5 times deltaTime radians per call,
                // which is 0.1 radians at a deltaTime of 0.02. The 0 magnitude change keeps the
                // vector's length unchanged.
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDir);

                // The depth is the camera-to-hit distance minus 0.3, so the object hovers just off
                // the body surface.
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.3f;
            }
        }

        Vector3 mousePos = Input.mousePosition;
        mousePos.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }

    private void LateUpdate()
    {
        // Same easing as the other cursor followers: 20 times deltaTime of the remaining gap each
        // frame.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }
}
