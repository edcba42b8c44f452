/*
 * Makes this object follow the mouse cursor in world space over the patient model, and turns it
 * toward a body landmark while the cursor is over certain body meshes. FixedUpdate casts a ray
 * against the renderers cached in Start and works out a target point. LateUpdate eases the
 * transform toward that point. UseObject removes a child part once and records that in used.
 */
using UnityEngine;

public class IVCathlon : MonoBehaviour
{
    Camera myCamera;
    Vector3 newCoordinates;
    GameObject head;
    GameObject feet;
    GameObject leftFoot;
    GameObject rightFoot;
    public bool used;

    Renderer[] rendArray;
    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        head = PatientParts.head;
        feet = PatientParts.root;
        leftFoot = PatientParts.footL;
        rightFoot = PatientParts.footR;
        used = false;

        // Requires a RayCastPrototype on the main camera, and its renderer list is the only set
        // the cursor ray is tested against.
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;

    }

    private void FixedUpdate()
    {
        // Find how far the camera is away from the model and set the z value based on that
        float dist = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;
        // The depth is a third of the hips-to-camera distance, capped at 1, so 1.5 units gives 0.5
        // and 6 units gives 2, which becomes 1.
        if (dist > 1)
        {
            dist = 1;
        }

        RaycastHitRenderer hit;
        // The renderer names below never overlap, so at most one branch runs. On a match it
        // replaces the capped depth with the distance to the hit point, less a small offset, so
        // the object sits just in front of the surface.
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out hit, float.MaxValue))
        {
            if (hit.renderer.name == "male_neck")
            {
                Vector3 newTargetDir = feet.transform.position - transform.position;

                // Inside FixedUpdate, Time.deltaTime is the fixed step, so with a 0.02 s step the
                // turn is capped at 0.1 radians per step. The 0.0f keeps the forward vector's
                // length unchanged.
                float singleStep = 5.0f * Time.deltaTime;

                Vector3 newDir = Vector3.RotateTowards(transform.forward, newTargetDir, singleStep, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDir);

                // Pulls the object 0.2 units from the surface toward the camera, while the foot
                // branches use 0.3.
                dist = Vector3.Distance(hit.point, Camera.main.transform.position) - .2f;
            }
            if (hit.renderer.name == "male_arm_lower_left" || hit.renderer.name == "male_arm_lower_right")
            {
                Vector3 newTargetDir = head.transform.position - transform.position;

                float singleStep = 5.0f * Time.deltaTime;

                Vector3 newDir = Vector3.RotateTowards(transform.forward, newTargetDir, singleStep, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDir);

                dist = Vector3.Distance(hit.point, Camera.main.transform.position) - .2f;
            }
            if (hit.renderer.name == "male_foot_left")
            {
                Vector3 newTargetDir = leftFoot.transform.position - transform.position;

                float singleStep = 5.0f * Time.deltaTime;

                Vector3 newDir = Vector3.RotateTowards(transform.forward, newTargetDir, singleStep, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDir);

                dist = Vector3.Distance(hit.point, Camera.main.transform.position) - .3f;
            }
            if (hit.renderer.name == "male_foot_right")
            {
                Vector3 newTargetDir = rightFoot.transform.position - transform.position;

                float singleStep = 5.0f * Time.deltaTime;

                Vector3 newDir = Vector3.RotateTowards(transform.forward, newTargetDir, singleStep, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDir);

                dist = Vector3.Distance(hit.point, Camera.main.transform.position) - .3f;
            }
        }

        Vector3 mousePos = Input.mousePosition;
        // ScreenToWorldPoint reads z as the distance from the camera, so this puts the target on
        // the cursor ray at dist.
        mousePos.z = dist;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }

    private void LateUpdate()
    {
        // At 60 fps this closes a third of the remaining gap each frame. A frame of 0.05 s or
        // longer snaps straight to the target, because Lerp clamps t to 1.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    public void UseObject()
    {
        // The used flag makes repeat calls do nothing, so the grandchild at index 0 of child 0 is
        // destroyed only once.
        if (used == false)
        {
            Destroy(transform.GetChild(0).GetChild(0).gameObject);
            used = true;
        }
    }
}
