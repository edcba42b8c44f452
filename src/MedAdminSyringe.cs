using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drag-and-drop syringe that tracks fluid, air and per-drug amounts, and trades them with a vial
/// while its needle is inside the vial's "Target" trigger.
/// </summary>
public class MedAdminSyringe : MonoBehaviour
{
    Canvas myCanvas;

    Vector3 offset;
    Rigidbody myRigidbody;

    string selectedChild;
    GameObject plunger;
    GameObject needle;
    ParticleSystem myParticleSystem;
    ParticleSystem.EmissionModule emissionModule;
    public Dictionary<string, float> medicationContents = new Dictionary<string, float>();
    bool inVial;
    Vector3 enteredVector;
    GameObject fluid;
    MedAdminVial currentVial;

    PreparedMedications preparedMedications;
    MedAdminWindow medWindow;

    public string medLabel;
    public float syringeTop; //Z position of top when everything is empty
    public float syringeBottom; //Z position of bottom when empty
    float syringeDifference; //Difference in Z between top and bottom, used for lerping
    public float plungerOffset; //Offset of the fluid GameObject's center from the plunger
    public float syringeCapacity; //Total capacity of the syringe
    
    public float totalVolume; //Total volume of the syringe
    public float fluidVolume; //Current fluid volume of the syringe
    public float airVolume; //Current air volume of the syringe
    float entryVolumeSyringe; //Fluid volume of the syringe when it enters the vial
    float entryVolumeVial; //Fluid volume of the vial when the syringe enters the vial
    float entryAirSyringe; //Air volume of the syringe when it enters the vial
    float entryAirVial; //Air volume of the vial when the syringe enters the vial

    public bool clicked;

    float minClamp;

    RectTransform preparedRect;

	void Awake()
    {
        syringeDifference = syringeTop - syringeBottom;

        myRigidbody = GetComponent<Rigidbody>();

        needle = transform.GetChild(2).gameObject;
        plunger = transform.GetChild(3).gameObject;
        fluid = transform.GetChild(4).gameObject;

        myParticleSystem = needle.transform.GetChild(0).GetComponent<ParticleSystem>();
        emissionModule = myParticleSystem.emission;

        myCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();
    }

    public void SetStartingContents(float startingFluid, float startingAir, Dictionary<string, float> startingContents)
    {
        fluidVolume = startingFluid;
        airVolume = startingAir;
        medicationContents = startingContents;

        float tempZ = (-syringeDifference * ((fluidVolume + airVolume) / syringeCapacity)) + syringeTop;
        plunger.transform.localPosition = new Vector3(plunger.transform.localPosition.x, tempZ, plunger.transform.localPosition.z);

        fluid.transform.localScale = new Vector3(fluid.transform.localScale.x, fluid.transform.localScale.y, fluidVolume / syringeCapacity);
        fluid.transform.localPosition = new Vector3(fluid.transform.localPosition.x, plunger.transform.localPosition.y - plungerOffset, fluid.transform.localPosition.z);
    }

    public void SetReferenceScript(MedAdminWindow script)
    {
        medWindow = script;
        preparedMedications = medWindow.preparedWindow.GetComponent<PreparedMedications>();
        preparedRect = preparedMedications.gameObject.GetComponent<RectTransform>(); //Reference to the Prepared Rect Transform
    }

	void Update()
	{
        if(RectTransformUtility.RectangleContainsScreenPoint(preparedRect, new Vector2(Camera.main.WorldToScreenPoint(transform.position).x, Camera.main.WorldToScreenPoint(transform.position).y)))
        {
            preparedMedications.Hover();
        }
        else
        {
            preparedMedications.HoverOff();
        }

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
        else if (Camera.main.WorldToScreenPoint(transform.position).y <= 90 * myCanvas.scaleFactor) //Bottom
        {
            myRigidbody.velocity = Vector3.zero;
            transform.position = new Vector3(transform.position.x, Camera.main.ScreenToWorldPoint(new Vector3(0, 90 * myCanvas.scaleFactor, 0)).y, transform.position.z);
        }

        if (inVial && !clicked && !currentVial.isAmpoule)
        {
            if (currentVial.pressure > 0)
            {
                float prevZ = plunger.transform.localPosition.y;

                // Positive vial pressure eases the plunger toward the position matching vial
                // pressure plus syringe contents, at a rate scaled by 0.5 * deltaTime, so the
                // plunger drifts rather than jumps.
                plunger.transform.localPosition = Vector3.Lerp(plunger.transform.localPosition, new Vector3(plunger.transform.localPosition.x, Mathf.Clamp((-syringeDifference * ((currentVial.pressure + fluidVolume + airVolume) / syringeCapacity)) + syringeTop, syringeBottom, syringeTop), plunger.transform.localPosition.z), Time.deltaTime * 0.5f);

                // Plunger travel converted to volume. Example: difference 2, capacity 10, plunger
                // moved down 0.1 gives 0.1 / 2 * 10 = 0.5 drawn in.
                float plungerDelta = ((prevZ - plunger.transform.localPosition.y) / syringeDifference) * syringeCapacity;
                if (currentVial.fluidVolume <= 0)
                {
                    currentVial.fluidVolume = 0;

                    if (currentVial.airVolume <= 0) //If there is no fluid or air of the vial left
                    {
                        currentVial.airVolume = 0;
                    }
                    else if (airVolume + plungerDelta > airVolume + currentVial.airVolume) //If the amount the air volume of the syringe increases is more than the amount the vial's air volume decreases
                    {
                        airVolume += currentVial.airVolume;
                    }
                    else
                    {
                        airVolume += plungerDelta;
                    }
                }
                else if (fluidVolume + plungerDelta > fluidVolume + currentVial.fluidVolume) //If the amount the fluid volume of the syringe increases is more than the amount the vial's fluid volume decreases
                {
                    // The whole vial is drawn in. Fluid takes the vial's remaining fluid and the
                    // rest of the plunger travel becomes air. Example: syringe fluid 2, delta 3,
                    // vial fluid 1 gives fluid 3 and air +2.
                    float syringeTemp = fluidVolume + plungerDelta;

                    plungerDelta = fluidVolume + plungerDelta - (fluidVolume + currentVial.fluidVolume);

                    fluidVolume += currentVial.fluidVolume;
                    airVolume += syringeTemp - fluidVolume;

                    Dictionary<string, float> TempContents = new Dictionary<string, float>(); //A temp dictionary of medications that will fill the syringe, reflecting the contents of the whole vial
                    foreach (KeyValuePair<string, float> entry in currentVial.medicationContents)
                    {
                        TempContents[entry.Key] = currentVial.medicationContents[entry.Key];

                        if (medicationContents.ContainsKey(entry.Key))
                        {
                            medicationContents[entry.Key] += TempContents[entry.Key]; //If the entry drawn out is already in the syringe add in the additional amount to cover the whole vial
                        }
                        else
                        {
                            medicationContents.Add(entry.Key, TempContents[entry.Key]); //If the entry drawn out is not already in the syringe fully add the amount to the syringe
                        }
                    }

                    // This loop walks the syringe dictionary, so every key it touches must also
                    // have been written to TempContents by the loop above. Keys already in the
                    // syringe that the vial also holds satisfy this.
                    foreach (KeyValuePair<string, float> entry in medicationContents) //Subtract out the amount already used in the temp dictionary so not to subtract too much out of the vial
                    {
                        if (currentVial.medicationContents.ContainsKey(entry.Key))
                        {
                            currentVial.medicationContents[entry.Key] -= TempContents[entry.Key];

                            if (currentVial.medicationContents[entry.Key] < 0)
                            {
                                currentVial.medicationContents[entry.Key] = 0;
                            }
                        }
                    }
                }
                else
                {
                    UpdateConcentrations(-plungerDelta);

                    fluidVolume += plungerDelta;
                }
            }

            if (currentVial.pressure < 0)
            {
                float prevZ = plunger.transform.localPosition.y;

                plunger.transform.localPosition = Vector3.Lerp(plunger.transform.localPosition, new Vector3(plunger.transform.localPosition.x, Mathf.Clamp((-syringeDifference * ((currentVial.pressure + fluidVolume + airVolume) / syringeCapacity)) + syringeTop, syringeBottom, syringeTop), plunger.transform.localPosition.z), Time.deltaTime * 0.5f);

                // Negative pressure runs the same easing, but upward travel means the syringe is
                // pushing, so this delta is taken as positive for the amount pushed out.
                float plungerDelta = ((plunger.transform.localPosition.y - prevZ) / syringeDifference) * syringeCapacity;

                if (airVolume <= 0)
                {
                    airVolume = 0;
                    UpdateConcentrations(plungerDelta);
                    fluidVolume -= plungerDelta;

                    if (fluidVolume < 0)
                    {
                        fluidVolume = 0;
                    }
                }
                else if (airVolume - plungerDelta < 0)
                {
                    // This value is negative: the part of the push that air could not cover.
                    // Example: air 0.2, delta 0.5 gives -0.3, so 0.3 of fluid moves to the vial.
                    float tempPlungerDelta = airVolume - plungerDelta;

                    airVolume = 0;

                    UpdateConcentrations(Mathf.Abs(tempPlungerDelta));
                    fluidVolume += tempPlungerDelta;
                }
                else
                {
                    airVolume -= plungerDelta;
                }
            }

            fluid.transform.localScale = new Vector3(fluid.transform.localScale.x, fluid.transform.localScale.y, fluidVolume / syringeCapacity);
            fluid.transform.localPosition = new Vector3(fluid.transform.localPosition.x, plunger.transform.localPosition.y - plungerOffset, fluid.transform.localPosition.z);

            // The vial's volumes are always rebuilt from the snapshot taken on entry minus the
            // syringe's net change since then, not by adding up per-frame deltas. Example: vial
            // entered with 5, syringe went from 1 to 3 gives vial 5 - 2 = 3.
            currentVial.UpdateVolumes(entryVolumeVial - (fluidVolume - entryVolumeSyringe), entryAirVial - (airVolume - entryAirSyringe));
        }
	}

    void OnMouseDown()
    {
        RaycastHit hit;

        // Which collider the ray hits decides whether this drag moves the whole syringe or only
        // the plunger.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            if (hit.collider.name == "Barrel") //Check for what area of the syringe has been clicked, and offset accordingly
            {
                Vector3 screenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Fixed depth of the plane the syringe and vials move in. The same constant is
                // used wherever the Z-plane is restored.
                screenPoint.z = -3281.245f; //Barrel Z
                offset = transform.position - screenPoint;

                Cursor.visible = false; //Set cursor visibility off, as the syringes will have their own

                selectedChild = hit.collider.name;
            }

            if (hit.collider.name == "Plunger")
            {
                Vector3 screenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                screenPoint.z = plunger.transform.position.z;
                offset = plunger.transform.position - screenPoint;

                Cursor.visible = false; //Set cursor visibility off, as the syringes will have their own

                selectedChild = hit.collider.name;
            }
        }

        // Set even when neither part was hit, which pauses the pressure-driven plunger easing in
        // Update while the mouse is held.
        clicked = true;
    }

    void OnTriggerEnter(Collider collision) //Check when the needle is in the vial hole
    {
        if (collision.name == "Target")
        {
            // The Y position on entry is kept as the floor for dragging inside the vial, and X is
            // frozen so the needle stays in line with the hole.
            enteredVector = myRigidbody.position;
            myRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX;
            needle.layer = 12; //Move the needle to the needle layer so that the raycast will detect the vial
            inVial = true;
            currentVial = collision.transform.GetComponentInParent<MedAdminVial>();
            currentVial.inVial = true;
            // These snapshots are the baseline that every UpdateVolumes call measures against
            // until the needle leaves.
            entryVolumeSyringe = fluidVolume;
            entryVolumeVial = currentVial.fluidVolume;
            entryAirSyringe = airVolume;
            entryAirVial = currentVial.airVolume;

            //Clamp the z-position of the syringe during drawing fluid so that it will not go under the syringe's bottom line
            float testMinClamp = (-syringeDifference * ((entryVolumeVial + entryVolumeSyringe + entryAirVial + entryAirSyringe) / syringeCapacity)) + syringeTop;
            if (testMinClamp < syringeBottom)
            {
                minClamp = syringeBottom;
            }
            else
            {
                minClamp = (-syringeDifference * ((entryVolumeVial + entryVolumeSyringe + entryAirVial + entryAirSyringe) / syringeCapacity)) + syringeTop;
            }
        }
    }
    /// <summary>
    /// Same cleanup as OnTriggerExit, for when the vial is taken away while the needle is still
    /// inside. Does nothing if no vial is attached.
    /// </summary>
    public void VialRemoved()
    {
        if (currentVial != null)
        {
            myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            myRigidbody.position = new Vector3(myRigidbody.position.x, myRigidbody.position.y, -3281.245f); //Constrain to the Z-Plane when exiting
            needle.layer = 0;

            // The final write must run before currentVial is cleared, or the vial keeps stale
            // volumes.
            currentVial.UpdateVolumes(entryVolumeVial - (fluidVolume - entryVolumeSyringe), entryAirVial - (airVolume - entryAirSyringe));

            inVial = false;
            currentVial.inVial = false;
            currentVial = null;
        }
    }

    void OnTriggerExit(Collider collision) //Check when the needle leaves the hole
    {
        if (collision.name == "Target" && currentVial != null)
        {
            myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            myRigidbody.position = new Vector3(myRigidbody.position.x, myRigidbody.position.y, -3281.245f); //Constrain to the Z-Plane when exiting
            needle.layer = 0;

            currentVial.UpdateVolumes(entryVolumeVial - (fluidVolume - entryVolumeSyringe), entryAirVial - (airVolume - entryAirSyringe));

            inVial = false;
            currentVial.inVial = false;
            currentVial = null;
        }
    }

    void OnCollisionExit(Collision collision) //Ensure that the syringe stays in the Z-Plane
    {
        myRigidbody.position = new Vector3(myRigidbody.position.x, myRigidbody.position.y, -3281.245f);
    }

    void OnMouseUp()
    {
        Cursor.visible = true;

        myRigidbody.velocity = Vector3.zero; //Stop syringe motion on mouse releases

        emissionModule.enabled = false;

        clicked = false;

        // Dropping over the prepared list registers the syringe with the patient, then both
        // windows save it.
        if (preparedMedications.syringeHover) //If the syringe is hovering over the prepared meds window, add it and save it
        {
            GameObject.Find("Patient").GetComponent<Physiology>().preparedMedications.Add(this.gameObject);
            medWindow.SaveSyringe();
            preparedMedications.SaveSyringe();
        }
    }

    /// <summary>
    /// Moves drugs in proportion to the concentration of the side fluid leaves. Positive values
    /// push from syringe to vial, negative values draw from vial to syringe. Example: syringe fluid
    /// 4 holding 8 of a drug, displaced 1 gives 1 * 8 / 4 = 2 moved.
    /// </summary>
    void UpdateConcentrations(float displacedVolume)
    {
        Dictionary<string, float> TempContents = new Dictionary<string, float>(); //A temp dictionary of medications that will change depending on perecentage
        if (displacedVolume > 0) //adding to syringe, check if syringe content dict has contents already in the vial. Add those contents to the syringe that will match the amount
        {
            foreach (KeyValuePair<string, float> entry in medicationContents)
            {
                // Divides by fluidVolume, so callers run this before changing fluidVolume, so the
                // concentration is the one from before the move.
                TempContents[entry.Key] = displacedVolume * (medicationContents[entry.Key] / fluidVolume);

                if (currentVial.medicationContents.ContainsKey(entry.Key))
                {
                    currentVial.medicationContents[entry.Key] += TempContents[entry.Key];
                }
                else
                {
                    currentVial.medicationContents.Add(entry.Key, TempContents[entry.Key]);
                }
            }

            // Walks the vial's keys but reads TempContents, which only has keys the syringe held.
            // Any vial-only key must be missing from the syringe for this to hold.
            foreach (KeyValuePair<string, float> entry in currentVial.medicationContents)
            {
                if (medicationContents.ContainsKey(entry.Key))
                {
                    medicationContents[entry.Key] -= TempContents[entry.Key];

                    if (medicationContents[entry.Key] < 0)
                    {
                        medicationContents[entry.Key] = 0;
                    }
                }
            } 
        }
        else if (displacedVolume < 0) //removing from syringe, check if vial content dict has contents already in the syringe. do the opposite.
        {
            displacedVolume = Mathf.Abs(displacedVolume);

            foreach (KeyValuePair<string, float> entry in currentVial.medicationContents)
            {
                TempContents[entry.Key] = displacedVolume * (currentVial.medicationContents[entry.Key] / currentVial.fluidVolume);

                if (medicationContents.ContainsKey(entry.Key))
                {
                    medicationContents[entry.Key] += TempContents[entry.Key];
                }
                else
                {
                    medicationContents.Add(entry.Key, TempContents[entry.Key]);
                }
            }

            foreach (KeyValuePair<string, float> entry in medicationContents)
            {
                if (currentVial.medicationContents.ContainsKey(entry.Key))
                {
                    currentVial.medicationContents[entry.Key] -= TempContents[entry.Key];

                    if (currentVial.medicationContents[entry.Key] < 0)
                    {
                        currentVial.medicationContents[entry.Key] = 0;
                    }
                }
            }
        }
    }

    void OnMouseDrag()
    {
        //Move the syringe by setting the syringe's position to the interpolated mouse position if it is clicked on the barrel
        if (selectedChild == "Barrel")
        {
            Vector3 curScreenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            curScreenPoint.z = -3281.245f; //Barrel Z

            if (!inVial)
            {
                myRigidbody.AddForce((myRigidbody.position - (curScreenPoint + offset)) * -50f);
            }
            else //Cannot go below y-pos entered syringe position when in the vial
            {
                // Inside the vial, the syringe may sink only 0.028 below its entry height.
                // Downward motion past that is stopped, and only upward pulls are allowed.
                if (myRigidbody.position.y < enteredVector.y - 0.028f)
                {
                    if (myRigidbody.velocity.y < 0)
                    {
                        myRigidbody.velocity = new Vector3(0, 0, 0);
                        myRigidbody.position = new Vector3(myRigidbody.position.x, enteredVector.y - 0.028f, myRigidbody.position.z);
                    }
                    else if ((curScreenPoint + offset).y > myRigidbody.position.y)
                    {
                        myRigidbody.AddForce((myRigidbody.position - (curScreenPoint + offset)) * -50f);
                    }
                }
                else
                {
                    // Half the drag force while the needle is in the vial, for finer control.
                    myRigidbody.AddForce((myRigidbody.position - (curScreenPoint + offset)) * -25f);
                }
            }
        }

        //Move the syringe's plunger by setting the plunger's position to the (clamped) interpolated mouse position if it is clicked on the plunger
        if (selectedChild == "Plunger")
        {
            float prevZ = plunger.transform.localPosition.y;

            Vector3 curScreenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            curScreenPoint.z = plunger.transform.position.z; //Plunger Z

            if (inVial)
            {
                if (!currentVial.isAmpoule)
                {
                    // Drawing is limited by minClamp so the plunger cannot pull more than the vial
                    // and syringe hold together. Ampoules use the full barrel range instead.
                    plunger.transform.localPosition = new Vector3(plunger.transform.localPosition.x, Mathf.Clamp((transform.InverseTransformPoint(curScreenPoint + offset)).y, minClamp, syringeTop), plunger.transform.localPosition.z); //Clamp the Z-Pos of the plunger
                }
                else
                {
                    plunger.transform.localPosition = new Vector3(plunger.transform.localPosition.x, Mathf.Clamp((transform.InverseTransformPoint(curScreenPoint + offset)).y, syringeBottom, syringeTop), plunger.transform.localPosition.z); //Clamp the Z-Pos of the plunger
                }

                // Counts only when the plunger moves toward the top past the point that matches
                // current contents, so moving inside empty travel changes no volumes.
                if (plunger.transform.localPosition.y > prevZ && (syringeTop - plunger.transform.localPosition.y) / syringeDifference < (fluidVolume + airVolume) / syringeCapacity)
                {
                    //Push the plunger down, add the medication in the vial after it has been pushed in (volume control)
                    float plungerDelta = ((plunger.transform.localPosition.y - prevZ) / syringeDifference) * syringeCapacity;

                    if (airVolume <= 0)
                    {
                        airVolume = 0;
                        UpdateConcentrations(plungerDelta);
                        fluidVolume -= plungerDelta;

                        if (fluidVolume < 0)
                        {
                            fluidVolume = 0;
                        }
                    }
                    else if (airVolume - plungerDelta < 0)
                    {
                        float tempPlungerDelta = airVolume - plungerDelta;

                        airVolume = 0;

                        UpdateConcentrations(Mathf.Abs(tempPlungerDelta));
                        fluidVolume += tempPlungerDelta;
                    }
                    else
                    {
                        airVolume -= plungerDelta;
                    }
                }
                else if (plunger.transform.localPosition.y < prevZ && (syringeTop - plunger.transform.localPosition.y) / syringeDifference > (fluidVolume + airVolume) / syringeCapacity)
                {
                    //Pull the plunger upwards, remove amount from the vial after it has been removed from the vial (volume control)
                    float plungerDelta = ((prevZ - plunger.transform.localPosition.y) / syringeDifference) * syringeCapacity;

                    if (currentVial.fluidVolume <= 0)
                    {
                        currentVial.fluidVolume = 0;

                        if (currentVial.airVolume <= 0) //If there is no fluid or air of the vial left
                        {
                            currentVial.airVolume = 0;
                        }
                        else if (airVolume + plungerDelta > airVolume + currentVial.airVolume) //If the amount the air volume of the syringe increases is more than the amount the vial's air volume decreases
                        {
                            airVolume += currentVial.airVolume;
                        }
                        else
                        {
                            airVolume += plungerDelta;
                        }
                    }
                    else if (fluidVolume + plungerDelta > fluidVolume + currentVial.fluidVolume) //If the amount the fluid volume of the syringe increases is more than the amount the vial's fluid volume decreases
                    {
                        float syringeTemp = fluidVolume + plungerDelta;

                        plungerDelta = fluidVolume + plungerDelta - (fluidVolume + currentVial.fluidVolume);

                        fluidVolume += currentVial.fluidVolume;
                        airVolume += syringeTemp - fluidVolume;

                        Dictionary<string, float> TempContents = new Dictionary<string, float>(); //A temp dictionary of medications that will fill the syringe, reflecting the contents of the whole vial
                        foreach (KeyValuePair<string, float> entry in currentVial.medicationContents)
                        {
                            TempContents[entry.Key] = currentVial.medicationContents[entry.Key];

                            if (medicationContents.ContainsKey(entry.Key))
                            {
                                medicationContents[entry.Key] += TempContents[entry.Key]; //If the entry drawn out is already in the syringe add in the additional amount to cover the whole vial
                            }
                            else
                            {
                                medicationContents.Add(entry.Key, TempContents[entry.Key]); //If the entry drawn out is not already in the syringe fully add the amount to the syringe
                            }
                        }

                        foreach (KeyValuePair<string, float> entry in medicationContents) //Subtract out the amount already used in the temp dictionary so not to subtract too much out of the vial
                        {
                            if (currentVial.medicationContents.ContainsKey(entry.Key))
                            {
                                currentVial.medicationContents[entry.Key] -= TempContents[entry.Key];                               
                               
                                if (currentVial.medicationContents[entry.Key] < 0)
                                {
                                    currentVial.medicationContents[entry.Key] = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        UpdateConcentrations(-plungerDelta);
                        fluidVolume += plungerDelta;
                    }
                }

                currentVial.UpdateVolumes(entryVolumeVial - (fluidVolume - entryVolumeSyringe), entryAirVial - (airVolume - entryAirSyringe));
            }
            else
            {
                plunger.transform.localPosition = new Vector3(plunger.transform.localPosition.x, 
                    Mathf.Clamp((transform.InverseTransformPoint(curScreenPoint + offset)).y, syringeBottom, syringeTop), plunger.transform.localPosition.z); //Clamp the Z-Pos of the plunger

                // Outside a vial, pushing expels air first, then fluid through the needle with the
                // particle spray on, lowering each drug in proportion.
                if (plunger.transform.localPosition.y > prevZ && (syringeTop - plunger.transform.localPosition.y) / syringeDifference < (fluidVolume + airVolume) / syringeCapacity)
                {
                    //Push the plunger down without being in the vial, remove meds through IB (volume control)
                    float plungerDelta = ((plunger.transform.localPosition.y - prevZ) / syringeDifference) * syringeCapacity;

                    if (airVolume <= 0)
                    {
                        airVolume = 0;
                        if (fluidVolume > 0)
                        {
                            // The keys are copied first because the dictionary's values are
                            // changed inside the loop.
                            List<string> keys = new List<string>(medicationContents.Keys);
                            foreach (string key in keys)
                            {
                                medicationContents[key] -= plungerDelta * (medicationContents[key] / fluidVolume);
                            }

                            emissionModule.enabled = true;

                            fluidVolume -= plungerDelta;
                        }
                    }
                    else if (airVolume - plungerDelta < 0)
                    {
                        float tempPlungerDelta = airVolume - plungerDelta;

                        airVolume = 0;

                        List<string> keys = new List<string>(medicationContents.Keys);
                        foreach (string key in keys)
                        {
                            medicationContents[key] -= Mathf.Abs(tempPlungerDelta) * (medicationContents[key] / fluidVolume);
                        }

                        fluidVolume += tempPlungerDelta;
                    }
                    else
                    {
                        airVolume -= plungerDelta;
                    }
                }
                else if (plunger.transform.localPosition.y < prevZ && (syringeTop - plunger.transform.localPosition.y) / syringeDifference > (fluidVolume + airVolume) / syringeCapacity)
                {
                    emissionModule.enabled = false;

                    //Pull the plunger upwards, no more meds removed from IB (volume control)
                    airVolume += ((prevZ - plunger.transform.localPosition.y) / syringeDifference) * syringeCapacity;
                }
            }

            // Fluid bar depth is the fraction of capacity filled, and it follows the plunger.
            fluid.transform.localScale = new Vector3(fluid.transform.localScale.x, fluid.transform.localScale.y, fluidVolume / syringeCapacity);
            fluid.transform.localPosition = new Vector3(fluid.transform.localPosition.x, plunger.transform.localPosition.y - plungerOffset, fluid.transform.localPosition.z);
        }
    }
}
