/*
 * Holds an applied airway tube's size and depth and applies depth changes and removal to the
 * shared Physiology. Depth starts at three times the tube size, and each ChangeDepth logs an
 * event. Discontinue removes either the tube or the surgical airway, along with any applied "bvm"
 * and "capnography" items.
 */
using UnityEngine;
using UnityEngine.UI;

public class ETTApplied : MonoBehaviour
{
	public float tubeSize;
	public float tubeDepth;

	float idealDepth;

	Physiology phys;

	public bool isCric;

	private void Awake()
	{
		phys = PatientParts.patient.GetComponent<Physiology>();
		// For example, a tubeSize of 7.5 gives a starting depth of 22.5 cm.
		tubeDepth = tubeSize * 3;
		idealDepth = tubeSize * 3;
	}

	public void ChangeDepth(int newDepth)
	{
		// The EtCO2 halving and doubling only trigger on single-centimetre steps, so newDepth is
		// expected to be 1 or -1.
		tubeDepth += newDepth;

		// Entering the maxTubeDepth step halves EtCO2, and leaving it doubles it. Example:
		// 40 → 20 → 40, so the value returns to where it started.
		if (newDepth == 1 && tubeDepth == phys.patientData["maxTubeDepth"]) //just got too deep
		{
			phys.etco2 = phys.etco2 / 2f;
		}
		else if (newDepth == -1 && tubeDepth == phys.patientData["maxTubeDepth"] - 1) //just got right
		{
			phys.etco2 = phys.etco2 * 2f;
		}

		phys.NewEvent("Endotracheal tube depth: " + tubeDepth + " cm at the teeth", "Change ETT Depth", false);
	}

	public void Discontinue()
	{
		if (isCric)
		{
			phys.RemoveAppliedItem("cric");
			phys.canvasButtons["scalpel"].Reactivate();
			phys.NewEvent("Surgical airway discontinued", "Discontinue Cric", false);
		}
		else
		{
			phys.RemoveAppliedItem("ett");
			phys.RemoveAppliedItem("thomastube");
			phys.canvasButtons["laryngoscope"].Reactivate();
			phys.NewEvent("Endotracheal tube discontinued", "Discontinue ETT", false);
		}
		// Ventilation and capnography attached to the airway are removed along with it.
		if (phys.appliedItems.ContainsKey("bvm"))
		{
			phys.appliedItems["bvm"].GetComponent<BVMApplied>().Discontinue();
		}
		if (phys.appliedItems.ContainsKey("capnography"))
		{
			phys.RemoveAppliedItem("capnography");
			Destroy(GameObject.Find("ETCO2 Connection(Clone)"));
			phys.NewEvent("Mainstream Capnography Discontinued", "Discontinue Capnography", false);
		}
	}

	public void Close()
	{
		GetComponent<HighlightingSystem.Highlighter>().TweenStop();
	}
}
