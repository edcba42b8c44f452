using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Simulates a nebulizer fed by an oxygen line: medication amounts are kept per name in
/// medicationContents and delivered to the patient in proportion to fluidVolume, which never
/// exceeds 10.
/// </summary>
public class NebulizerApplied : MonoBehaviour
{
    public bool flowRateChanged;
    public int flowRate;
    public Dictionary<string, float> medicationContents = new Dictionary<string, float>();
    private Physiology phys;
    private GameObject rope;
    public GameObject ropeObject;
    private GameObject obiSolver;
    private AudioSource aud;
    private ParticleSystem mist;
    public float fluidVolume;
    public AudioClip mistClip;
    public AudioClip emptyClip;
    public NebulizerWindow nebWindow;
    bool flowing;

    void Awake()
    {
        phys = PatientParts.patient.GetComponent<Physiology>();
        obiSolver = GameObject.Find("Obi Solver");
        // The tube is parented under the Obi solver so the rope simulation picks it up; the
        // Physiology lookup above must be in place before the source is chosen.
        rope = Instantiate(ropeObject, obiSolver.transform);
        if (phys.inAmbulance)
        {
            // In the ambulance the line runs from the vehicle's supply, otherwise from the applied
            // cylinder, which must already be in appliedItems or the lookup throws.
            rope.GetComponent<RopeScript>().OxygenLine(PatientParts.ambulanceOxygen.transform, transform, 0.1f);
        }
        else
            rope.GetComponent<RopeScript>().OxygenLine(phys.appliedItems["oxygen_cylinder"].transform, transform, 0.1f);


        aud = GetComponent<AudioSource>();
        // Volume scales linearly with flow: 15 L/min gives about 0.99, so the slider's top end
        // keeps it just under 1.
        aud.volume = flowRate * 0.066f;
        mist = transform.GetChild(6).GetComponent<ParticleSystem>();
    }

    public void Refresh()
    {
        // The old tube is destroyed first so only one rope ever links source and device after the
        // source changes.
        Destroy(rope);
        rope = Instantiate(ropeObject, obiSolver.transform);
        if (phys.inAmbulance)
        {
            rope.GetComponent<RopeScript>().OxygenLine(PatientParts.ambulanceOxygen.transform, transform, 0.1f);
        }
        else
            rope.GetComponent<RopeScript>().OxygenLine(phys.appliedItems["oxygen_cylinder"].transform, transform, 0.1f);
    }

    IEnumerator Flow()
    {
        // Each pass delivers one "second" worth of flow but then waits 5 seconds, so delivery runs
        // at a fifth of the nominal rate in real time.
        while (flowing)
        {
            // Example: 10 L/min gives 0.07 mL per pass, so a full 10 mL takes about 143 passes,
            // roughly 12 minutes.
            float flowThisSecond = flowRate * 0.007f;

            if (fluidVolume >= flowThisSecond) //this should always run until correct neb is empty
            {
                // Doses are computed into a separate map because the contents dictionary cannot be
                // modified while it is being enumerated.
                Dictionary<string, float> medicationsToEject = new Dictionary<string, float>();

                //go through each medication in the container and eject its dosage
                foreach (KeyValuePair<string, float> medication in medicationContents)
                {
                    // Each medication leaves in proportion to its share of the fluid: 2 units in 4
                    // mL at 0.07 mL gives 0.035 units.
                    medicationsToEject[medication.Key] = flowThisSecond * (medicationContents[medication.Key] / fluidVolume);
                    phys.AddMedication(medication.Key, medicationsToEject[medication.Key]);
                }
                //remove ejected doses from content values
                foreach (KeyValuePair<string, float> medication in medicationsToEject)
                {
                    if (medicationContents.ContainsKey(medication.Key)) // if it contains it, remove it 
                    {
                        medicationContents[medication.Key] -= medicationsToEject[medication.Key];
                    }
                }
                fluidVolume -= flowThisSecond;
            }
            else
            {
                // When less than one pass remains, everything left is delivered at once so no
                // residue is stranded below flowThisSecond.
                foreach (KeyValuePair<string, float> medication in medicationContents)
                {
                    phys.AddMedication(medication.Key, medicationContents[medication.Key]);
                }
                fluidVolume = 0;
                medicationContents.Clear();

                var emission = mist.emission;
                emission.enabled = false;
                aud.Stop();
                aud.clip = emptyClip;
                aud.Play();

                // Clearing flowing before break lets UpdateFlowRate or AddMedication start a fresh
                // coroutine later.
                flowing = false;
                break;
            }

            if (nebWindow != null) nebWindow.UpdateVolumeRemaining(fluidVolume);

            yield return new WaitForSeconds(5);
        }
    }

    public void EmptyContents()
    {
        fluidVolume = 0;
        medicationContents.Clear();
        // Ends the flow, so a new nebule fills the device and starts it again.
        flowing = false;
        StopCoroutine("Flow");
        phys.NewEvent("Nebulizer contents emptied", "Empty Nebulizer Contents", false);
    }

    public void UpdateFlowRate(int rate)
    {
        flowRate = rate;
        aud.volume = flowRate * 0.066f; //max is 15

        // Zero shuts the mist and coroutine; the string form of StopCoroutine matches the string
        // form used to start it.
        if (flowRate == 0) //if being set to 0, close off the device
        {
            var emission = mist.emission;
            emission.enabled = false;
            flowing = false;
            StopCoroutine("Flow");
        }
        else if (flowRate >= 1 && fluidVolume > 0 && flowing == false) //if turning on from a set rate and neb is full
        {
            var emission = mist.emission;
            emission.enabled = true;
            flowing = true;
            StartCoroutine("Flow");
        }
    }

    /// <summary>
    /// concentration is treated as the amount of medication carried by volume mL, and the whole
    /// device holds at most 10 mL.
    /// </summary>
    public void AddMedication(string medication, float concentration, float volume)
    {
        //Check to see if volume will go over capacity if added - if so, calculate amount needed and keep rest
        if (fluidVolume + volume <= 10)
        {
            if (medicationContents.ContainsKey(medication))
            {
                medicationContents[medication] += concentration;
            }
            else
            {
                medicationContents.Add(medication, concentration);
            }

            //check if the device is empty (on its way to filling up)
            //if refilling and on, start spitting
            if (fluidVolume == 0 && flowRate > 0)
            {
                aud.Stop();
                aud.clip = mistClip;
                aud.Play();
                if (!flowing)
                {
                    var emission = mist.emission;
                    emission.enabled = true;
                    // Volume must be set before StartCoroutine, since Flow runs its first pass
                    // immediately and would otherwise see an empty device.
                    fluidVolume += volume;
                    flowing = true;
                    StartCoroutine("Flow");
                }
                else
                {
                    fluidVolume += volume;
                }
            }
            else
            {
                fluidVolume += volume; //if not filled, just add volume
            }
        }
        else //if neb not full, but new volume will go over capacity
        {
            //give overage noted for loss and keep rest:
            //e.g. 8mL in neb - 3mL pushed in - 5mL or vol remaining can be added
            float overageAmount = fluidVolume + volume - 10;
            // Only the fraction of the pushed volume that fits is kept: 8 mL in, 3 mL pushed, 1 mL
            // overflow, so two thirds of the medication is added.
            float addableMeds = ((volume - overageAmount) / volume) * concentration;
            if (addableMeds > 0)
            {
                if (medicationContents.ContainsKey(medication))
                {
                    medicationContents[medication] += addableMeds;
                }
                else
                {
                    medicationContents.Add(medication, addableMeds);
                }
            }

            fluidVolume = 10;
        }
    }

    public void Discontinue()
    {
        phys.RemoveAppliedItem("nebulizer");
        if (!phys.inAmbulance)
        {
            phys.RemoveAppliedItem("oxygen_cylinder");
        }
        // Cylinder removal is skipped in the ambulance because the line there comes from the
        // vehicle supply, not an applied item.
        Destroy(rope);

        phys.canvasButtons["nebulizer"].Reactivate();
        phys.NewEvent("Nebulizer discontinued", "Discontinue Nebulizer", false);
    }

    public void Close()
    {
        GetComponent<HighlightingSystem.Highlighter>().TweenStop();
        if (phys.appliedItems.ContainsKey("oxygen_cylinder"))
        {
            phys.appliedItems["oxygen_cylinder"].GetComponent<HighlightingSystem.Highlighter>().TweenStop();
        }

        // The flow change is logged once on close rather than on every slider step.
        if (flowRateChanged)
        {
            phys.NewStealthEvent("Nebulizer flow rate set to " + flowRate.ToString() + " L/min", "Set Nebulizer Flow Rate", flowRate, "L/min", "nebulizer");
            flowRateChanged = false;
        }
    }
}
