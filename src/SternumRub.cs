using UnityEngine;
using UnityEngine.SceneManagement;

public class SternumRub : MonoBehaviour
{
    private Camera myCamera;
    private GameObject head;
    private Renderer[] rendArray;
    private Animator anim;
    private Vector3 newCoordinates;
    private bool clickPending;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        myCamera = Camera.main;
        head = PatientParts.head;

        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    public void Rub()
    {
        anim.Play("Rub");
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            clickPending = true;
        }
    }

    private void FixedUpdate()
    {
        // Default depth is a third of the hips-to-camera distance, capped at 1. Example: hips 1.5
        // away gives 0.5; 6 away gives 1.
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3f;
        if (distance > 1f) distance = 1f;
        RaycastHitRenderer hit;
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out hit, float.MaxValue))
        {
            if (hit.renderer.name == "male_chest" || hit.renderer.name == "male_shirt")
            {
                Vector3 targetDir = transform.position - head.transform.position;
                float step = 5f * Time.deltaTime;
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
                transform.rotation = Quaternion.LookRotation(newDir);

                // Over the chest, depth becomes the hit distance minus 0.1, so the hand sits just
                // in front of the surface.
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - .1f;

                if (clickPending)
                {
                    Rub();
                }
            }
        }

        Vector3 mousePos = Input.mousePosition;
        mousePos.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
        clickPending = false;
    }

    void LateUpdate()
    {
        // Lerp clamps its factor at 1, so frames longer than 0.05 s snap straight to the target.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20f * Time.deltaTime);
    }

}
