using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draggable vial or ampoule holding fluid, air and named drug amounts. A syringe needle changes
/// its contents through UpdateVolumes.
/// </summary>
public class MedAdminVial : MonoBehaviour
{
    Canvas myCanvas;

    public float totalVolume; //Total Volume Capacity of the Vial
    public float fluidVolume; //Volume of (only) Fluid Currently In the Vial
    public float airVolume; //Volume of (only) Air Currently In the Vial
    public float pressure; //Pressure of the Vial
    public bool isAmpoule; //Check if the vial is an ampoule, where medications cannot be put back into it

    public Dictionary<string, float> medicationContents = new Dictionary<string, float>(); //Dictionary of Medications in the Vial, where the string is the name and the float is the quantity

    public bool inVial;

    public string originalMedication;
    public float originalMedicationAmount;

    AudioSource audioSource;
    public AudioClip capPop;

    public string lastClicked;

    //For animating the methylprednisolone cap
    Animator anim;

    Rigidbody myRigidbody;

    string selectedChild;
    Vector3 offset;

    void Start()
    {
        GameObject canvas = GameObject.Find("Canvas");
        audioSource = canvas.GetComponent<AudioSource>();

        myRigidbody = GetComponent<Rigidbody>();

        // Starting contents come from inspector fields. When the name is empty, the vial starts
        // with no drug entries.
        if (originalMedication != "")
        {
            medicationContents.Add(originalMedication, originalMedicationAmount);

            if (originalMedication == "Methylprednisolone")
            {
                // Only this drug's vial gets an Animator, because its cap is animated instead of
                // destroyed.
                anim = GetComponent<Animator>();
            }
        }

        myCanvas = canvas.GetComponent<Canvas>();
    }

    void Update()
    {
        if (Camera.main.WorldToScreenPoint(transform.position).x >= Camera.main.pixelWidth - (500 * myCanvas.scaleFactor)) //Right
        {
            myRigidbody.velocity = Vector3.zero;
            transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth - (500 * myCanvas.scaleFactor), 0, 0)).x, transform.position.y, transform.position.z);
        }
        else if (Camera.main.WorldToScreenPoint(transform.position).y >= Camera.main.pixelHeight - (90 * myCanvas.scaleFactor)) //Top
        {
            myRigidbody.velocity = Vector3.zero;
            transform.position = new Vector3(transform.position.x, Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight - (90 * myCanvas.scaleFactor), 0)).y, transform.position.z);
        }
        else if (Camera.main.WorldToScreenPoint(transform.position).x <= 10 * myCanvas.scaleFactor) //Left
        {
            myRigidbody.velocity = Vector3.zero;
            transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(10 * myCanvas.scaleFactor, 0, 0)).x, transform.position.y, transform.position.z);
        }
        else if (Camera.main.WorldToScreenPoint(transform.position).y <= 150 * myCanvas.scaleFactor) //Bottom
        {
            myRigidbody.velocity = Vector3.zero;
            transform.position = new Vector3(transform.position.x, Camera.main.ScreenToWorldPoint(new Vector3(0, 150 * myCanvas.scaleFactor, 0)).y, transform.position.z);
        }
    }

    public void UpdateVolumes(float fluid, float air)
    {
        fluidVolume = fluid;
        airVolume = air;

        if (fluidVolume < 0)
        {
            fluidVolume = 0;
        }
        if (airVolume < 0)
        {
            airVolume = 0;
        }

        // Positive pressure means contents exceed capacity, and the syringe plunger is pushed
        // back. Negative pressure pulls it in. Example: fluid 6, air 5, total 10 gives +1.
        pressure = fluidVolume + airVolume - totalVolume;
    }

    void OnMouseDrag()
    {
        if (selectedChild == "Vial")
        {
            Vector3 curScreenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            curScreenPoint.z = -3281.245f; //Constrain to the Z-Plane when moving

            if (!inVial)
            {
                myRigidbody.AddForce((myRigidbody.position - (curScreenPoint + offset)) * -50f);
            }
        }
    }

    void OnMouseDown()
    {
        RaycastHit hit;

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            if (hit.collider.name == "Vial" || hit.collider.name == "Bottom") //Check for what area of the vial has been clicked, and offset accordingly
            {
                Vector3 screenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                screenPoint.z = -3281.245f; //Constrain to the Z-Plane when moving
                offset = transform.position - screenPoint;

                Cursor.visible = false; //Set cursor visibility off, as the syringes and vials will have their own

                selectedChild = "Vial";
            }

            if (hit.collider.name == "Lid" || hit.collider.name == "Top") //If the cap has been clicked, pop them off and remove the gameobject
            {
                // Kinematic while the cap is popped so the click does not push the vial. OnMouseUp
                // restores physics.
                myRigidbody.isKinematic = true;

                audioSource.PlayOneShot(capPop);

                if (originalMedication == "Methylprednisolone")
                {
                    // anim is only set for this drug in Start, so this branch relies on that same
                    // name check.
                    anim.Play("Solumedrol Lid");
                }
                else
                {
                    Destroy(hit.collider.gameObject);
                }

                lastClicked = hit.collider.name;
            }
        }
    }

    void OnMouseUp()
    {
        Cursor.visible = true;

        myRigidbody.velocity = Vector3.zero; //Stop vial motion on mouse releases

        if (lastClicked == "Lid" || lastClicked == "Top")
        {
            myRigidbody.isKinematic = false;
        }
    }


    /// <summary>
    /// Collisions can push the vial out of the movement plane, so its Z is restored after each one.
    /// </summary>
    void OnCollisionExit(Collision collision) //Ensure that the vial stays in the Z-Plane
    {
        myRigidbody.position = new Vector3(myRigidbody.position.x, myRigidbody.position.y, -3281.245f);
    }
}
