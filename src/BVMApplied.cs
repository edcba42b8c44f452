using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obi;
using HighlightingSystem;

/// <summary>
/// Applied bag-valve mask that runs the ventilation timer, the oxygen tether and the event logs.
/// </summary>
public class BVMApplied : MonoBehaviour
{
    private Physiology phys;
    public bool ventRateChanged, peepChanged;
    public int ventRate, peepLevel;
    private GameObject rope;
    public GameObject ropeObject;
    private GameObject obiSolver;
    private Animator anim;
    private AudioSource audioSource;
    public AudioClip bvmSqueeze;

    public bool thirtyToTwo, bvmPause;

    void Awake()
    {
        //Grabs components from other objects and scripts
        obiSolver = GameObject.Find("Obi Solver");
        phys = PatientParts.patient.GetComponent<Physiology>();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        //If BVM applied while performing CPR, bag two times per 30 compression
        //otherwise, bag 10 times per minute.
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo")) {
            thirtyToTwo = true;
            ventRate = 0;
        }
        else { 
            ventRate = 10;
            StartCoroutine(Ventilations());
        }

        //Attach an oxygen tether to the BVM.
        rope = Instantiate(ropeObject, obiSolver.transform);
        if (phys.inAmbulance)
        {
            //If the patient is in the ambulance, attach the tether to the wall mounted
            //oxygen cylinder instead of the hand carried oxygen cylinder.
            rope.GetComponent<RopeScript>().Rope(PatientParts.ambulanceOxygen.transform, 0, transform, 0, 0.03f, false, 0.5f);
        }
        else 
        {
            //connects the oxygen tether from the hand carried oxygen cylinder to the BVM
            rope.GetComponent<RopeScript>().Rope(phys.appliedItems["oxygen_cylinder"].transform, 0, transform, 0, 0.03f, false, 0.5f);
        }
        
    }

    //Instantiates a new oxygen tether to the BVM. This is used when loading a saved scenario.
    public void Refresh()
    {
        Destroy(rope);
        rope = Instantiate(ropeObject, obiSolver.transform);
        if(phys.inAmbulance)
        {
            rope.GetComponent<RopeScript>().Rope(PatientParts.ambulanceOxygen.transform, 0, transform, 0, 0.03f, false, 0.5f);
        }
        else
        {
            rope.GetComponent<RopeScript>().Rope(phys.appliedItems["oxygen_cylinder"].transform, 0, transform, 0, 0.03f, false, 0.5f);
        }
    }

    //Fires a squeeze action once every x seconds
    public IEnumerator Ventilations()
    {
        // A rate of 0 ends the loop, which also avoids dividing by zero.
        while(ventRate != 0)
        {
            // Example: 10 breaths per minute waits 6 seconds between squeezes.
            yield return new WaitForSeconds(60f/ventRate);
            Squeeze();
        }
    }

    //Stops highligting BVM and oxygen tether objects
    //Logs any new vent rate or PEEP changes to the physiology's event feed
    public void Close()
    {
        gameObject.GetComponent<Highlighter>().TweenStop();
        if(phys.appliedItems.ContainsKey("oxygen_cylinder"))
        {
            phys.appliedItems["oxygen_cylinder"].GetComponent<Highlighter>().TweenStop();
        }

        // Changes are logged once when the window closes, not for every slider move.
        if(ventRateChanged)
        {
            phys.NewStealthEvent("Manual resuscitator ventilation rate set to " + ventRate + " breaths per minute", "Set BVM Rate", ventRate, "bpm", "BVM");
            ventRateChanged = false;
        }

        if(peepChanged)
        {
            phys.NewStealthEvent("Manual resuscitator PEEP set to " + peepLevel + " cmH2O", "Set BVM PEEP", peepLevel, "cmH2O", "BVM");
            peepChanged = false;
        }
    }

    //Used to pause and restart the ventilation cycle
    public void BVMPause() 
    {
        if (bvmPause) {
            // bvmPause is not checked by Squeeze, so a manual squeeze also restarts the cycle.
            StartCoroutine(Ventilations());
            bvmPause = false;
            phys.NewEvent("Ventilations Resumed", "Resume BVM", false);
        }
        else if (!bvmPause) {
            // StopAllCoroutines stops every coroutine on this component, not only Ventilations.
            StopAllCoroutines();
            bvmPause = true;
            phys.NewEvent("Ventilations Paused", "Pause BVM", false);
        }
    }

    //Removes the applied items, destroys the rope and logs the event
    //Also triggers the destruction of the capnography rope attached to the ETT or iGel.
    public void Discontinue() {
        phys.RemoveAppliedItem("bvm");
        if (!phys.inAmbulance)
        {
            phys.RemoveAppliedItem("oxygen_cylinder");
        }
        // Capnography is removed with the BVM only when no ETT or iGel still holds it.
        if (phys.appliedItems.ContainsKey("capnography") && !phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("igel")) {
            phys.RemoveAppliedItem("capnography");
            Destroy(GameObject.Find("ETCO2 Connection(Clone)"));
            phys.NewEvent("Mainstream Capnography Discontinued", "Discontinue Capnography", false);
        }
        Destroy(rope);
        phys.canvasButtons["bvm"].Reactivate();
        phys.NewEvent("Manual Resuscitator discontinued", "Discontinue BVM", false);
    }

    //Triggers the squeeze animation, plays the squeeze audio clip, fires a squeeze event in the physiology script
    //And stops and restarts the ventilation cycle. 
    //0.5 second represents the effective expiratory breath of the squeeze
    public void Squeeze() {
        anim.Play("Squeeze", -1, 0f);
        audioSource.PlayOneShot(bvmSqueeze);
        phys.Breath((float)0.5, (float)1, true);
        // Restarting the timer makes the next automatic breath come a full interval after this
        // manual one.
        StopAllCoroutines();
        StartCoroutine(Ventilations());
    }

    //Identical to squeeze, but does not reset the ventilation cycle.
    public void SqueezeOnce()
    {
        anim.Play("Squeeze", -1, 0f);
        audioSource.PlayOneShot(bvmSqueeze);
        phys.Breath((float)0.5, (float)1, true);
    }

    public void SetThirtyToTwo()
    {
        StopAllCoroutines();
        thirtyToTwo = true;
        // Stopping the coroutines first means no pending breath fires after switching to CPR.
        ventRate = 0;
    }

    public void SetContinuous()
    {
        thirtyToTwo = false;
        ventRate = 10;

        StopAllCoroutines();
        StartCoroutine(Ventilations());
    }
}
