/*
 * Moves a spray bottle under the mouse cursor and, when the cursor is over the mouth, turns it
 * toward the head. Update records a left click that is not over UI. FixedUpdate works out the
 * target point and uses up that click by playing the spray animation and sound, and LateUpdate
 * eases the bottle toward the target.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NitroSpray : MonoBehaviour
{
    Camera myCamera;
    GameObject target;
    Vector3 newCoordinates;
    bool clickPending;
    Animator anim;
    AudioSource audioSource;
    public AudioClip sprayClip;
    ParticleSystem myParticleSystem;

    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        target = PatientParts.head;
        anim = transform.GetChild(0).GetComponent<Animator>();
        // The spray sound plays through the AudioSource on the object named Canvas.
        audioSource = GameObject.Find("Canvas").GetComponent<AudioSource>();
        myParticleSystem = GetComponentInChildren<ParticleSystem>();
    }

    private void FixedUpdate()
    {
        bool toMouth = false;
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3f;
        if (distance > 1f)
            distance = 1f;

        RaycastHit hit;
        if (Physics.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.name == "Mouth")
        {
            toMouth = true;
            Vector3 targetDir = target.transform.position - transform.position;
            // RotateTowards takes its step in radians, so the bottle turns toward the head at up
            // to 5 radians per second.
            float step = 5 * Time.deltaTime;
            Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0f);
            transform.rotation = Quaternion.LookRotation(newDir);
            distance = hit.distance - 0.2f;
        }

        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePosition);
       
        // The click is read in Update and used here, so a press that lands in a frame with no
        // physics step is still sprayed on the next step.
        if (clickPending)
        {
            clickPending = false;
            UseObject();
            // Particles are emitted only when the bottle is not aimed at the mouth.
            if (toMouth == false)
            {
                myParticleSystem.Emit(100);
            }
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
            clickPending = true;
    }

    private void LateUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    public void UseObject()
    {
        anim.Play("NitroSpray");
        audioSource.PlayOneShot(sprayClip);
    }
}
