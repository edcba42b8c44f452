/*
 * Moves a suction tool with the mouse cursor. Over the "ET Tube(Clone)" or "Mainstream Capnography
 * Applied(Clone)" renderer, it aims the tool at the head and holds it at the surface. UseObject
 * alternates between two clips on the object's second AudioSource.
 */
using UnityEngine;

public class DeepSuction : MonoBehaviour
{
    private Camera myCamera;
    private GameObject head;
    private Vector3 newCoordinates;
    private AudioSource[] sounds;
    public AudioClip suction1;
    public AudioClip suction2;
    /// <summary>
    /// Either 1 or 2, naming which clip UseObject plays next. It starts at 1, so suction1 plays
    /// first.
    /// </summary>
    int soundCount = 1;

    Renderer[] rendArray;
    
    void Start()
    {
        myCamera = Camera.main;
        head = PatientParts.head;
        sounds = GetComponents<AudioSource>();

        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    void FixedUpdate()
    {
        // Mouse Raycasting
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3f;
        if (distance > 1)
            distance = 1;

        Ray mouseRay = myCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHitRenderer hit;

        if (SuperRaycast.Raycast(mouseRay, rendArray, out hit))
        {
            // Unity gives instantiated copies the "(Clone)" suffix, which is why the names include
            // it.
            if (hit.renderer.name == "ET Tube(Clone)" || hit.renderer.name == "Mainstream Capnography Applied(Clone)")
            {
                Vector3 targetDir = head.transform.position - transform.position;
                float step = 5 * Time.deltaTime;
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDir);
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
            }
        }

        //Update Coordinates
        Vector3 newPosition = Input.mousePosition;
        newPosition.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(newPosition);
    }

    void LateUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
    }

    public void UseObject()
    {
        //Choose between two suction sounds
        if (soundCount == 1)
        {
            // This uses sounds[1], so the object needs at least two AudioSource components. The
            // first one is not touched here.
            sounds[1].clip = suction1;
            soundCount = 2;
        }
        else
        {
            sounds[1].clip = suction2;
            soundCount = 1;
        }

        //Play the noise
        sounds[1].Play();
    }
}
