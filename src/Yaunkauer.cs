using UnityEngine;
public class Yaunkauer : MonoBehaviour
{
    Camera myCamera;
    AudioSource[] sounds;
    public AudioClip suction1, suction2;
    Renderer[] rendArray;
    Vector3 newCoordinates;
    int soundCount = 1;

    private void Start()
    {
        myCamera = Camera.main;
        sounds = GetComponents<AudioSource>();
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    private void FixedUpdate()
    {
        // Same default depth as TwelveLead: a third of the camera-to-hips distance, capped at 1
        // unit.
        float distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3f;
        if (distance > 1f) distance = 1f;

        // calculate our movement distance along screen (raycastPrototype provides list of object meshs in view)
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out RaycastHitRenderer hit, float.MaxValue))
        {
            // Over the mouth or an applied OPA, the tool tilts toward the head's rotation plus 90°
            // about x and stops 0.2 units before the surface.
            if (hit.renderer.name == "male_mouth")
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, PatientParts.head.transform.rotation * Quaternion.Euler(90, 0f, 0f), 10 * Time.deltaTime);
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.2f;
            }
            // Matches the default name Unity gives an instantiated clone, so renaming the prefab
            // breaks this check.
            if (hit.renderer.name == "OPA Applied(Clone)")
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, PatientParts.head.transform.rotation * Quaternion.Euler(90, 0f, 0f), 10 * Time.deltaTime);
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.2f;
            }
        }
        Vector3 mousePoint = Input.mousePosition;
        mousePoint.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePoint);
    }
    private void LateUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20f * Time.deltaTime);
    }
    /// <summary>
    /// Alternates two suction clips on the second AudioSource, starting with suction1. The object
    /// needs at least two AudioSources.
    /// </summary>
    public void UseObject()
    {
        if (soundCount == 1)
        {
            sounds[1].clip = suction1;
            soundCount = 2;
        }
        else
        {
            sounds[1].clip = suction2;
            soundCount = 1;
        }
        sounds[1].Play();
    }
}
