/*
 * Handles a CPAP mask once it is on the patient. Awake finds the oxygen source, which is the
 * ambulance supply inside the ambulance and otherwise the applied cylinder, finds the CPAP
 * machine, and spawns two ropes under the Obi Solver: one from the cylinder to the machine and one
 * from the machine to the mask. Awake needs "cpap_machine" in appliedItems, and outside the
 * ambulance it also needs "oxygen_cylinder". A PEEP change adjusts the audio volume, and Close
 * logs an event only when the level has changed.
 */
using UnityEngine;

public class CPAPApplied : MonoBehaviour
{
	public int peepLevel;
	/// <summary>
	/// This holds the last PEEP level that Close logged, so closing the window without a change
	/// writes no event.
	/// </summary>
	private int prevPeep;
	private Physiology phys;
	private GameObject rope_line, rope_tube;
	public GameObject cpap_line, cpap_tube;
	private GameObject obiSolver, machine, cylinder;
	private AudioSource aud;
	private ParticleSystem mist;
	// Start is called before the first frame update
	void Awake()
	{
		phys = PatientParts.patient.GetComponent<Physiology>();
		obiSolver = GameObject.Find("Obi Solver");
		if(phys.inAmbulance)
		{
			cylinder = PatientParts.ambulanceOxygen;
		}
		else
		{
			cylinder = phys.appliedItems["oxygen_cylinder"];
		}
		machine = phys.appliedItems["cpap_machine"];
		rope_line = Instantiate(cpap_line, obiSolver.transform);
		rope_line.GetComponent<RopeScript>().CPAPLine(cylinder.transform, machine.transform);
		rope_tube = Instantiate(cpap_tube, obiSolver.transform);
		rope_tube.GetComponent<RopeScript>().CPAPTube(machine.transform, transform);
		aud = GetComponent<AudioSource>();
		// Volume here scales by 0.05 per level, the same as UpdateFlowRate.
		aud.volume = peepLevel * 0.05f;
		// The particle system is found by child index 6, so the prefab's children must keep that
		// order.
		mist = transform.GetChild(6).GetComponent<ParticleSystem>();
		prevPeep = peepLevel;
	}

	public void Refresh()
	{
		// The ropes are destroyed and rebuilt because the oxygen source can change. Inside the
		// ambulance the machine is also reparented to a fixed position.
		Destroy(rope_line);
		Destroy(rope_tube);
		if (phys.inAmbulance)
		{
			machine.transform.parent = PatientParts.ambulance.transform;
			machine.transform.localPosition = new Vector3(-0.5170002f, 1.353f, -0.7229996f);
			machine.transform.localRotation = Quaternion.Euler(0, 270, 0);
			cylinder = PatientParts.ambulanceOxygen;
		}
		else
		{
			cylinder = phys.appliedItems["oxygen_cylinder"];
		}
		rope_line = Instantiate(cpap_line, obiSolver.transform);
		rope_line.GetComponent<RopeScript>().CPAPLine(cylinder.transform, machine.transform);
		rope_tube = Instantiate(cpap_tube, obiSolver.transform);
		rope_tube.GetComponent<RopeScript>().CPAPTube(machine.transform, transform);
	}

	public void UpdateFlowRate(int rate)
	{
		peepLevel = rate;
		// For example, level 10 gives a volume of 0.5.
		aud.volume = peepLevel * 0.05f;
	}

	public void Discontinue()
	{
		phys.RemoveAppliedItem("cpap");
		// Inside the ambulance the oxygen comes from the fixed supply, so only a portable cylinder
		// is removed.
		if (!phys.inAmbulance)
		{
			phys.RemoveAppliedItem("oxygen_cylinder");
		}
		phys.RemoveAppliedItem("cpap_machine");
		Destroy(rope_line);
		Destroy(rope_tube);
		phys.canvasButtons["cpap"].Reactivate();
		phys.NewEvent("CPAP discontinued", "Discontinue CPAP", true);
	}

	public void Close()
	{
		GetComponent<HighlightingSystem.Highlighter>().TweenStop();
		machine.GetComponent<HighlightingSystem.Highlighter>().TweenStop();
		cylinder.GetComponent<HighlightingSystem.Highlighter>().TweenStop();
		if(peepLevel != prevPeep)
		{
			phys.NewEvent("CPAP PEEP set to " + peepLevel.ToString() + " cmH2O", "CPAPPEEP", true);
			prevPeep = peepLevel;
		}
	}	
}
