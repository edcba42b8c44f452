/*
 * Moves a thermometer with the mouse cursor, the same way as TPOD, but it reacts to the ears and
 * turns toward PatientParts.head. FixedUpdate writes the target into newCoordinates, and
 * LateUpdate moves toward it. UseObject plays the attached AudioSource and writes the given
 * temperature to the TextMeshPro on child index 1, in the unit saved in PlayerPrefs.
 */
using UnityEngine;
using TMPro;

public class Thermometer : MonoBehaviour
{
    Camera myCamera;
    GameObject head;
    AudioSource audioData;

    Renderer[] rendArray;
    Vector3 newCoordinates;
    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        head = PatientParts.head;
        audioData = GetComponent<AudioSource>();
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        float distance = (Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position)) / 3;
        //if takes max value
        if (distance > 1)
        {
            distance = 1;
        }
        RaycastHitRenderer hit;
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out hit))
        {
            if (hit.renderer.name == "male_ear_left" || hit.renderer.name == "male_ear_right")
            {
                float step = 5f * Time.deltaTime;
                Vector3 newDirection = (head.transform.position - transform.position);
                Vector3 rotateDir = Vector3.RotateTowards(transform.forward, newDirection, step, 0.0f);
                transform.rotation = Quaternion.LookRotation(rotateDir);
                // The hit distance minus 0.3 keeps the device just in front of the ear instead of
                // at its surface.
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - .3f;
            }
                
        }
        Vector3 mouseCoordinatesToZoom = Input.mousePosition;
        mouseCoordinatesToZoom.z = distance;
        newCoordinates = myCamera.ScreenToWorldPoint(mouseCoordinatesToZoom);
    }

    private void LateUpdate()
    {
        // Each frame covers a fraction 20 × deltaTime of the remaining gap, so at 60 fps that is
        // about a third. Above that factor of 1, Lerp clamps it and the object snaps to the
        // target.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20f * Time.deltaTime);
    }

    public void UseObject(float temperature)
    {
        audioData.Play(0);

        // Only the exact stored string "celcius" selects Celsius. Any other value, or no saved
        // key, falls to the Fahrenheit branch.
        if (PlayerPrefs.GetString("temperatureunits") == "celcius")
        {
            transform.GetChild(1).GetComponent<TextMeshPro>().text = temperature.ToString() + "<br><size=0.06><align=\"right\"><line-height=40%>C<space=2em></size></align></line-height>";
        }
        else
        {
            // The value is converted from Celsius and rounded to one decimal: 37 gives 37 × 1.8 +
            // 32 = 98.6, shown as "98.6". The Celsius branch shows the value with default
            // formatting.
            transform.GetChild(1).GetComponent<TextMeshPro>().text = "<size=0.06>" + ((temperature * 1.8f) + 32.0f).ToString("F1") + "</size><br><size=0.06><align=\"right\"><line-height=40%>F<space=2em></size></align></line-height>";
        }
    }
}
