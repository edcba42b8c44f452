/*
 * Runs an applied non-rebreather mask. On Awake it creates an oxygen tube under the Obi solver,
 * running from the ambulance supply or from the applied cylinder, and sets the hiss volume from
 * the flow rate. The window calls UpdateFlowRate, Close and Discontinue, and Refresh rebuilds the
 * tube.
 */
using UnityEngine;

public class NRBApplied : MonoBehaviour
{
    public bool flowRateChanged;
    public int flowRate;
    private Physiology phys;
    private GameObject rope;
    public GameObject ropeObject;
    private GameObject obiSolver;
    private AudioSource aud;

    void Awake()
    {
        phys = PatientParts.patient.GetComponent<Physiology>();
        obiSolver = GameObject.Find("Obi Solver");
        // ropeObject must be assigned and an object named Obi Solver must exist, because the tube
        // is parented to it.
        rope = Instantiate(ropeObject, obiSolver.transform);
        if (phys.inAmbulance)
        {
            rope.GetComponent<RopeScript>().OxygenLine(PatientParts.ambulanceOxygen.transform, transform, 0.1f);
        }
        else
        {
            // Outside the ambulance, an oxygen_cylinder entry must already be in appliedItems, or
            // this lookup throws.
            rope.GetComponent<RopeScript>().OxygenLine(phys.appliedItems["oxygen_cylinder"].transform, transform, 0.1f);
        }

        aud = GetComponent<AudioSource>();
        // Volume rises linearly with flow. For example, 15 L/min gives 0.99.
        aud.volume = flowRate * 0.066f;  //max is 15
    }

    public void Refresh()
    {
        Destroy(rope);
        rope = Instantiate(ropeObject, obiSolver.transform);
        if (phys.inAmbulance)
        {
            rope.GetComponent<RopeScript>().OxygenLine(PatientParts.ambulanceOxygen.transform, transform, 0.1f);
        }
        else
        {
            rope.GetComponent<RopeScript>().OxygenLine(phys.appliedItems["oxygen_cylinder"].transform, transform, 0.1f);
        }
    }


    public void UpdateFlowRate(int rate)
    {
        flowRate = rate;
        aud.volume = flowRate * 0.066f;  //max is 15
        flowRateChanged = true;
    }

    public void Discontinue()
    {
        phys.RemoveAppliedItem("nrb");

        // The cylinder is removed along with the mask only outside the ambulance, where it was the
        // tube's source.
        if (!phys.inAmbulance)
        {
            phys.RemoveAppliedItem("oxygen_cylinder");
        }

        Destroy(rope);

        phys.canvasButtons["nrb"].Reactivate();
        phys.NewEvent("Non-Rebreather discontinued", "Discontinue NRB", false);
    }


    public void Close()
    {
        GetComponent<HighlightingSystem.Highlighter>().TweenStop();
        if (phys.appliedItems.ContainsKey("oxygen_cylinder"))
        {
            phys.appliedItems["oxygen_cylinder"].GetComponent<HighlightingSystem.Highlighter>().TweenStop();
        }

        // Slider moves are batched, so Close logs one event with the last rate, and only if the
        // rate changed.
        if (flowRateChanged)
        {
            phys.NewEvent("Non-Rebreather flow rate set to", "Set NRB Flow Rate", flowRate, "L/min", "nrb", true);
            flowRateChanged = false;
        }
    }
}
