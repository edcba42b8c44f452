using UnityEngine;
using RootMotion.FinalIK;
using HighlightingSystem;

/// <summary>
/// The applied cannula. It tubes to the oxygen source and its flow rate sets the hiss volume.
/// </summary>
public class NasalCannulaApplied : MonoBehaviour
{
    public int flowRate = 0;
    public bool flowRateChanged = false;
    private Physiology phys;
    private GameObject rope;
    public GameObject ropeObject;
    private GameObject obiSolver;
    private AudioSource aud;

    private void Awake()
    {
        phys = PatientParts.patient.GetComponent<Physiology>();

        //connect tube
        obiSolver = GameObject.Find("Obi Solver");
        rope = Instantiate(ropeObject, obiSolver.transform);
        // In the ambulance the tube runs to the ambulance supply. Otherwise "oxygen_cylinder" must
        // already be in appliedItems.
        if (phys.inAmbulance)
        {
            rope.GetComponent<RopeScript>().Rope(PatientParts.ambulanceOxygen.transform, 0, transform, 0, 0.03f,false,0.4f);
        }
        else
        {
           rope.GetComponent<RopeScript>().Rope(phys.appliedItems["oxygen_cylinder"].transform, 0, transform, 0, 0.03f,false,0.4f);
        }

        //Get air sound
        aud = GetComponent<AudioSource>();
        // Volume is flowRate*0.066: 15 L/min gives 0.99, and 0 at Awake is silent.
        aud.volume = (flowRate * 0.066f);
    }

    public void Refresh()
    {
        // The old rope is destroyed before the new one is built, so only one tube stays attached.
        Destroy(rope);
        rope = Instantiate(ropeObject, obiSolver.transform);
        if (phys.inAmbulance)
        {
            rope.GetComponent<RopeScript>().Rope(PatientParts.ambulanceOxygen.transform, 0, transform, 0, 0.03f, false, 0.4f);
        }
        else
        {
            rope.GetComponent<RopeScript>().Rope(phys.appliedItems["oxygen_cylinder"].transform, 0, transform, 0, 0.03f, false, 0.4f);
        }
    }


    public void UpdateFlowRate(int rate)
    {
        flowRate = rate;
        aud.volume = (flowRate * 0.066f);
        flowRateChanged = true;
    }

    public void Discontinue()
    {
        phys.RemoveAppliedItem("nasal_cannula");
        // Outside the ambulance the cylinder was an applied item and goes with the cannula.
        if (phys.inAmbulance == false) { phys.RemoveAppliedItem("oxygen_cylinder"); }
        Destroy(rope);
        phys.canvasButtons["nasal_cannula"].Reactivate();

        phys.NewEvent("Nasal cannula discontinued", "Discontinue Nasal Cannula", false);
    }

    public void Close()
    {
        GetComponent<Highlighter>().TweenStop();
        if (phys.appliedItems.ContainsKey("oxygen_cylinder"))
        {
            phys.appliedItems["oxygen_cylinder"].GetComponent<Highlighter>().TweenStop();
        }
        
        //done here so increments aren't recorded.
        if (flowRateChanged)
        {
            // Slider steps only set the flag, so one event records the final rate on Close, then
            // the flag resets.
            phys.NewStealthEvent("Nasal cannula flow rate set to "+ flowRate.ToString() + " L/min", "Set Nasal Cannula Flow Rate", flowRate, "L/min", "nasal_cannula");
            //reset
            flowRateChanged = false;
        }
    }
}
