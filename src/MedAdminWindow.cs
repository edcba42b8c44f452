/*
 * Runs a medication-preparation screen. The player picks a syringe size and a medication, spawns
 * their prefabs in front of the main camera, optionally labels the syringe through a popup, and
 * then saves it or discards it. Saving records the syringe's volumes, contents and label in two
 * linked slot objects, one under each prepared-medication container. Spawning a syringe from one
 * of those slots restores a syringe from the stored values. The spawned objects live in
 * currentSyringe and currentMed, and the add/remove/label button states are toggled to match them,
 * so labelling, saving or removing a label needs a spawned syringe first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MedAdminWindow : MonoBehaviour
{
	/// <summary>
	/// Cached in Awake and read only by Close, to reach the applied items on the patient.
	/// </summary>
	private Physiology phys;

	/// <summary>
	/// These defaults let AddSyringe and AddMed spawn something before any selection call has been
	/// made.
	/// </summary>
	private string selectedSyringe = "1mL";
	private string selectedMed = "amiodarone";
	public GameObject normalCamera;
	public GameObject medicationCamera;
	public GameObject proFlareCamera;
	/// <summary>
	/// Null while no syringe is on screen; the add and remove buttons are toggled to mirror this.
	/// </summary>
	public GameObject currentSyringe;
	public GameObject currentMed;
	public TMPro.TMP_InputField labelInput;
	public UnityEngine.UI.Button addSyringeButton;
	public UnityEngine.UI.Button removeSyringeButton;
	public UnityEngine.UI.Button addMedButton;
	public UnityEngine.UI.Button removeMedButton;
	public UnityEngine.UI.Button addLabelButton;
	public UnityEngine.UI.Button removeLabelButton;
	public GameObject popUpWindow;
	public GameObject medSlot;
	public GameObject medSlotMain;
	public Transform medicationPrepared;
	public Transform localPrepared;
	public Transform preparedWindow;
	/// <summary>
	/// Holds only the slots created under localPrepared by SaveSyringe. They are deactivated while
	/// a syringe is on screen and reactivated once it is removed or saved.
	/// </summary>
	public List<GameObject> slotSyringes = new List<GameObject>();
	public GameObject syringe1mL;
	public GameObject syringe3mL;
	public GameObject syringe12mL;
	public GameObject syringe20mL;
	public GameObject salineFlush;
	public GameObject medicationLabel;
	public Sprite syringe1mLIcon;
	public Sprite syringe3mLIcon;
	public Sprite syringe12mLIcon;
	public Sprite syringe20mLIcon;
	public GameObject amiodarone;
	public GameObject atropine;
	public GameObject ceftriaxone;
	public GameObject dimenhydrinate;
	public GameObject diphenhydramine;
	public GameObject epinephrineIM;
	public GameObject epinephrineIV;
	public GameObject fentanyl;
	public GameObject haloperidol;
	public GameObject ketamine100mg;
	public GameObject ketamine20mg;
	public GameObject magsulfate;
	public GameObject methylprednisolone;
	public GameObject midazolam;
	public GameObject morphine;
	public GameObject naloxone;
	public GameObject norepinephrine;
	public GameObject normalsaline;
	public GameObject oxytocin;
	public GameObject rocuronium;
	public GameObject succinylcholine;
	public GameObject txa;
	public GameObject vitaminB1;

	private void Awake()
	{
		// Depends on PatientParts.patient already being assigned when this component wakes.
		phys = PatientParts.patient.GetComponent<Physiology>();
	}

	public void SelectSyringe(string syringeSize)
	{
		// The choice is always stored, but the add button is enabled only when no syringe exists,
		// so a new selection cannot spawn a second syringe over the current one.
		selectedSyringe = syringeSize;
		if (currentSyringe == null)
		{
			addSyringeButton.interactable = true;
		}

	}

	public void SelectMed(string med)
	{
		selectedMed = med;
		if (currentMed == null)
		{
			addMedButton.interactable = true;
		}
	}

	public void AddMed()
	{
		// Spawn point is the horizontal centre, three quarters of the way up the screen; with a
		// 1920x1080 camera that is screen point (960, 810). The integer division truncates an odd
		// width, so 1921 also gives 960.
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight - (Camera.main.pixelHeight / 4f), 0));

		// Independent string matches. A name with no match leaves currentMed as it was, yet the
		// buttons below are still flipped.
		if (selectedMed == "amiodarone")
		{
			// Only x and y come from the screen conversion; every spawned med and syringe uses the
			// same fixed z.
			currentMed = Instantiate(amiodarone, new Vector3(pos.x, pos.y, -3281.245f), amiodarone.transform.rotation);
		}
		if (selectedMed == "atropine")
		{
			currentMed = Instantiate(atropine, new Vector3(pos.x, pos.y, -3281.245f), atropine.transform.rotation);
		}
		if (selectedMed == "ceftriaxone")
		{
			currentMed = Instantiate(ceftriaxone, new Vector3(pos.x, pos.y, -3281.245f), ceftriaxone.transform.rotation);
		}
		if (selectedMed == "dimenhydrinate")
		{
			currentMed = Instantiate(dimenhydrinate, new Vector3(pos.x, pos.y, -3281.245f), dimenhydrinate.transform.rotation);
		}
		if (selectedMed == "diphenhydramine")
		{
			currentMed = Instantiate(diphenhydramine, new Vector3(pos.x, pos.y, -3281.245f), diphenhydramine.transform.rotation);
		}
		if (selectedMed == "epinephrineIM")
		{
			currentMed = Instantiate(epinephrineIM, new Vector3(pos.x, pos.y, -3281.245f), epinephrineIM.transform.rotation);
		}
		if (selectedMed == "epinephrineIV")
		{
			currentMed = Instantiate(epinephrineIV, new Vector3(pos.x, pos.y, -3281.245f), epinephrineIV.transform.rotation);
		}
		if (selectedMed == "fentanyl")
		{
			currentMed = Instantiate(fentanyl, new Vector3(pos.x, pos.y, -3281.245f), fentanyl.transform.rotation);
		}
		if (selectedMed == "haloperidol")
		{
			currentMed = Instantiate(haloperidol, new Vector3(pos.x, pos.y, -3281.245f), haloperidol.transform.rotation);
		}
		if (selectedMed == "ketamine100mg")
		{
			currentMed = Instantiate(ketamine100mg, new Vector3(pos.x, pos.y, -3281.245f), ketamine100mg.transform.rotation);
		}
		if (selectedMed == "ketamine20mg")
		{
			currentMed = Instantiate(ketamine20mg, new Vector3(pos.x, pos.y, -3281.245f), ketamine20mg.transform.rotation);
		}
		if (selectedMed == "magsulfate")
		{
			currentMed = Instantiate(magsulfate, new Vector3(pos.x, pos.y, -3281.245f), magsulfate.transform.rotation);
		}
		if (selectedMed == "methylprednisolone")
		{
			currentMed = Instantiate(methylprednisolone, new Vector3(pos.x, pos.y, -3281.245f), methylprednisolone.transform.rotation);
		}
		if (selectedMed == "midazolam")
		{
			currentMed = Instantiate(midazolam, new Vector3(pos.x, pos.y, -3281.245f), midazolam.transform.rotation);
		}
		if (selectedMed == "morphine")
		{
			currentMed = Instantiate(morphine, new Vector3(pos.x, pos.y, -3281.245f), morphine.transform.rotation);
		}
		if (selectedMed == "naloxone")
		{
			currentMed = Instantiate(naloxone, new Vector3(pos.x, pos.y, -3281.245f), naloxone.transform.rotation);
		}
		if (selectedMed == "norepinephrine")
		{
			currentMed = Instantiate(norepinephrine, new Vector3(pos.x, pos.y, -3281.245f), norepinephrine.transform.rotation);
		}
		if (selectedMed == "normalsaline")
		{
			currentMed = Instantiate(normalsaline, new Vector3(pos.x, pos.y, -3281.245f), normalsaline.transform.rotation);
		}
		if (selectedMed == "oxytocin")
		{
			currentMed = Instantiate(oxytocin, new Vector3(pos.x, pos.y, -3281.245f), oxytocin.transform.rotation);
		}
		if (selectedMed == "rocuronium")
		{
			currentMed = Instantiate(rocuronium, new Vector3(pos.x, pos.y, -3281.245f), rocuronium.transform.rotation);
		}
		if (selectedMed == "succinylcholine")
		{
			currentMed = Instantiate(succinylcholine, new Vector3(pos.x, pos.y, -3281.245f), succinylcholine.transform.rotation);
		}
		if (selectedMed == "txa")
		{
			currentMed = Instantiate(txa, new Vector3(pos.x, pos.y, -3281.245f), txa.transform.rotation);
		}
		if (selectedMed == "vitaminB1")
		{
			currentMed = Instantiate(vitaminB1, new Vector3(pos.x, pos.y, -3281.245f), vitaminB1.transform.rotation);
		}

		// Disabling add keeps a second vial from being spawned until RemoveMed runs.
		addMedButton.interactable = false;
		removeMedButton.interactable = true;
	}


	public void SetTarget(GameObject targetObject)
	{
		// The prepared window is shown and hidden by scaling between one and zero rather than by
		// activating it.
		preparedWindow.localScale = new Vector3(1, 1, 1);
	}

	public void AddSyringe()
	{
		// Syringes spawn lower than meds, at one third of screen height; 1080 pixels gives y =
		// 360.
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 3f, 0));

		if (selectedSyringe == "1mL")
		{
			currentSyringe = Instantiate(syringe1mL, new Vector3(pos.x, pos.y, -3281.245f), syringe1mL.transform.rotation);
		}
		if (selectedSyringe == "3mL")
		{
			currentSyringe = Instantiate(syringe3mL, new Vector3(pos.x, pos.y, -3281.245f), syringe3mL.transform.rotation);
		}
		if (selectedSyringe == "12mL")
		{
			currentSyringe = Instantiate(syringe12mL, new Vector3(pos.x, pos.y, -3281.245f), syringe12mL.transform.rotation);
		}
		if (selectedSyringe == "20mL")
		{
			currentSyringe = Instantiate(syringe20mL, new Vector3(pos.x, pos.y, -3281.245f), syringe20mL.transform.rotation);
		}
		if (selectedSyringe == "SalineFlush")
		{
			currentSyringe = Instantiate(salineFlush, new Vector3(pos.x, pos.y, -3281.245f), salineFlush.transform.rotation);
		}

		// The prefab must carry MedAdminSyringe. The syringe is handed this window so it can call
		// back into it.
		currentSyringe.GetComponent<MedAdminSyringe>().SetReferenceScript(this);

		addSyringeButton.interactable = false;
		removeSyringeButton.interactable = true;
		// Labelling is possible only once a syringe exists; RemoveSyringe and SaveSyringe switch
		// it off again.
		addLabelButton.interactable = true;

		// While a syringe is on screen, every saved slot is deactivated.
		foreach (GameObject x in slotSyringes)
		{
			x.GetComponent<MedicationSlot>().Deactivate();
		}
	}

	public void AddSlotSyringe(float slotFluid, float slotAir, float slotCapacity, Dictionary<string, float> slotContents, string slotLabel)
	{
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 3f, 0));

		// Capacity is matched by exact float equality: 1, 3, 12 and 20 map to the sized syringes
		// and 10 maps to the saline flush prefab. Any other value spawns nothing new.
		if (slotCapacity == 1f)
		{
			currentSyringe = Instantiate(syringe1mL, new Vector3(pos.x, pos.y, -3281.245f), syringe1mL.transform.rotation);
		}
		if (slotCapacity == 3f)
		{
			currentSyringe = Instantiate(syringe3mL, new Vector3(pos.x, pos.y, -3281.245f), syringe3mL.transform.rotation);
		}
		if (slotCapacity == 12f)
		{
			currentSyringe = Instantiate(syringe12mL, new Vector3(pos.x, pos.y, -3281.245f), syringe12mL.transform.rotation);
		}
		if (slotCapacity == 20f)
		{
			currentSyringe = Instantiate(syringe20mL, new Vector3(pos.x, pos.y, -3281.245f), syringe20mL.transform.rotation);
		}
		if (slotCapacity == 10f)
		{
			currentSyringe = Instantiate(salineFlush, new Vector3(pos.x, pos.y, -3281.245f), salineFlush.transform.rotation);
		}

		// Restores the fluid, air and contents that SaveSyringe copied into the slot.
		currentSyringe.GetComponent<MedAdminSyringe>().SetStartingContents(slotFluid, slotAir, slotContents);
		currentSyringe.GetComponent<MedAdminSyringe>().SetReferenceScript(this);

		addSyringeButton.interactable = false;
		removeSyringeButton.interactable = true;

		// "Unlabelled Medication" is the placeholder SaveSyringe writes for an empty label, so
		// neither it nor an empty string produces a visible label.
		if (slotLabel != "" && slotLabel != "Unlabelled Medication")
		{
			// Parenting the label to the syringe makes it move with the syringe and be destroyed
			// with it. The per-size offsets match those in PopUpOK.
			GameObject newLabel = Instantiate(medicationLabel, currentSyringe.transform);
			if (slotCapacity == 1f)
			{
				newLabel.transform.localPosition = new Vector3(0, -0.0403f, 0.0557f);
			}
			if (slotCapacity == 3f)
			{
				newLabel.transform.localPosition = new Vector3(0, -0.0204f, 0.0605f);
			}
			if (slotCapacity == 12f)
			{
				newLabel.transform.localPosition = new Vector3(0, -0.0714f, 0.0615f);
			}
			if (slotCapacity == 20f)
			{
				newLabel.transform.localPosition = new Vector3(0, -0.1291f, 0.0666f);
			}
			if (slotCapacity == 10f)
			{
				newLabel.transform.localPosition = new Vector3(0, -0.0714f, 0.0615f);
			}
			newLabel.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>().text = slotLabel;
			// Stored on the syringe so that a later SaveSyringe carries the label into the new
			// slots.
			currentSyringe.GetComponent<MedAdminSyringe>().medLabel = slotLabel;
			addLabelButton.interactable = false;
			removeLabelButton.interactable = true;
		}
		else {
			addLabelButton.interactable = true;
			removeLabelButton.interactable = false;
		}

		foreach (GameObject x in slotSyringes)
		{
			x.GetComponent<MedicationSlot>().Deactivate();
		}
	}

	public void RemoveSyringe()
	{
		// The remove button is enabled only after a syringe is spawned, so currentSyringe is
		// expected to be set here.
		Destroy(currentSyringe);
		currentSyringe = null;

		// Resets all four syringe buttons to the no-syringe state, the same state SaveSyringe
		// leaves.
		addSyringeButton.interactable = true;
		removeSyringeButton.interactable = false;
		addLabelButton.interactable = false;
		removeLabelButton.interactable = false;

		foreach (GameObject x in slotSyringes)
		{
			x.GetComponent<MedicationSlot>().Reactivate();
		}
	}

	public void SaveSyringe()
	{
		// First copy goes under medicationPrepared, built from medSlotMain. It is the only copy
		// that gets a buttonString.
		GameObject newSlot = Instantiate(medSlotMain, medicationPrepared);
		MedAdminSyringe syringi = currentSyringe.GetComponent<MedAdminSyringe>();
		MedicationSlot slotti = newSlot.GetComponent<MedicationSlot>();
		slotti.fluidVolume = syringi.fluidVolume;
		slotti.airVolume = syringi.airVolume;
		slotti.syringeCapacity = syringi.syringeCapacity;
		slotti.medicationContents = syringi.medicationContents;
		// An empty label is replaced on the syringe itself, so both slots and later restores see
		// the placeholder.
		if (syringi.medLabel == "")
		{
			syringi.medLabel = "Unlabelled Medication";
		}
		slotti.medLabel = syringi.medLabel;
		newSlot.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = syringi.medLabel;
		// Picks the icon and buttonString by capacity. For example, capacity 3 sets the 3mL icon
		// and "syringe3mL". An unmatched capacity keeps the prefab's default sprite and leaves
		// buttonString unset.
		if (syringi.syringeCapacity == 1f)
		{
			newSlot.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = syringe1mLIcon;
			slotti.buttonString = "syringe1mL";
		}
		else if (syringi.syringeCapacity == 3f)
		{
			newSlot.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = syringe3mLIcon;
			slotti.buttonString = "syringe3mL";
		}
		else if (syringi.syringeCapacity == 12f)
		{
			newSlot.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = syringe12mLIcon;
			slotti.buttonString = "syringe12mL";
		}
		else if (syringi.syringeCapacity == 20f)
		{
			newSlot.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = syringe20mLIcon;
			slotti.buttonString = "syringe20mL";
		}
		else if (syringi.syringeCapacity == 10f)
		{
			newSlot.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = syringe12mLIcon;
			slotti.buttonString = "salineflush";
		}

		// Second copy goes under localPrepared, built from medSlot. The two slots reference each
		// other through partnerSlot in both directions.
		GameObject partnerSlot = newSlot;
		newSlot = Instantiate(medSlot, localPrepared);
		// Only this local copy joins slotSyringes, so only it is deactivated and reactivated with
		// syringe changes.
		slotSyringes.Add(newSlot);
		slotti = newSlot.GetComponent<MedicationSlot>();
		slotti.partnerSlot = partnerSlot;
		partnerSlot.GetComponent<MedicationSlot>().partnerSlot = newSlot;
		slotti = newSlot.GetComponent<MedicationSlot>();
		slotti.fluidVolume = syringi.fluidVolume;
		slotti.airVolume = syringi.airVolume;
		slotti.syringeCapacity = syringi.syringeCapacity;
		slotti.medicationContents = syringi.medicationContents;
		if (syringi.medLabel == "")
		{
			syringi.medLabel = "Unlabelled Medication";
		}
		slotti.medLabel = syringi.medLabel;
		newSlot.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = syringi.medLabel;
		if (syringi.syringeCapacity == 1f)
		{
			newSlot.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = syringe1mLIcon;
		}
		else if (syringi.syringeCapacity == 3f)
		{
			newSlot.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = syringe3mLIcon;
		}
		else if (syringi.syringeCapacity == 12f)
		{
			newSlot.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = syringe12mLIcon;
		}
		else if (syringi.syringeCapacity == 20f)
		{
			newSlot.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = syringe20mLIcon;
		}
		else if (syringi.syringeCapacity == 10f)
		{
			newSlot.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = syringe12mLIcon;
		}

		// The syringe is destroyed only after both slots have copied its values.
		Destroy(currentSyringe);
		currentSyringe = null;

		addSyringeButton.interactable = true;
		removeSyringeButton.interactable = false;
		addLabelButton.interactable = false;
		removeLabelButton.interactable = false;

		// Includes the slot just created, which is reactivated along with the earlier ones.
		foreach (GameObject x in slotSyringes)
		{
			x.GetComponent<MedicationSlot>().Reactivate();
		}

	}

	public void RemoveMed()
	{
		// Also used to swap vials: it re-enables add so another med can be spawned.
		Destroy(currentMed);
		currentMed = null;

		addMedButton.interactable = true;
		removeMedButton.interactable = false;

		// Tells any syringe on screen that its vial is gone.
		if (currentSyringe != null)
		{
			currentSyringe.GetComponent<MedAdminSyringe>().VialRemoved();
		}
	}

	public void AddLabel()
	{
		// Shows the label popup by scaling it up; PopUpOK and ClosePopUp scale it back to zero.
		popUpWindow.transform.localScale = new Vector3(1, 1, 1);
		StartCoroutine(GiveFocus());
	}

	IEnumerator GiveFocus()
	{
		// Yields one frame, so selecting and activating the input field happen on the frame after
		// the popup is scaled up.
		yield return null;
		popUpWindow.GetComponentInChildren<TMPro.TMP_InputField>().Select();
		popUpWindow.GetComponentInChildren<TMPro.TMP_InputField>().ActivateInputField();
	}

	public void RemoveLabel()
	{
		// Clears the stored label and relies on the label object being child index 5 of the
		// syringe.
		currentSyringe.GetComponent<MedAdminSyringe>().medLabel = "";
		Destroy(currentSyringe.transform.GetChild(5).gameObject);
		addLabelButton.interactable = true;
		removeLabelButton.interactable = false;
	}

	public void Close()
	{
		// Objects are hidden rather than destroyed, so currentMed and currentSyringe keep their
		// references while the window is closed.
		if (currentMed != null)
		{
			currentMed.SetActive(false);
		}
		if (currentSyringe != null)
		{
			currentSyringe.SetActive(false);
		}
		// Clears UI selection so no button or input field stays focused after the window closes.
		UnityEngine.EventSystems.EventSystem.current.GetComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(null);
		medicationCamera.SetActive(false);
		if (proFlareCamera != null)
		{
			proFlareCamera.SetActive(true);
		}
		preparedWindow.localScale = new Vector3(0, 0, 0);
		normalCamera.gameObject.SetActive(true);
		// Re-tagging makes Camera.main resolve to this camera again.
		normalCamera.tag = "MainCamera";

		// Re-enables every Button under the applied item stored under that key on the patient's
		// physiology.
		foreach(UnityEngine.UI.Button b in phys.appliedItems["lifepak"].transform.GetComponentsInChildren<UnityEngine.UI.Button>()) {
			b.interactable = true;
		}
	}

	public void PopUpOK()
	{
		// An empty entry adds nothing but still closes the popup below.
		if (!(labelInput.text == ""))
		{
			GameObject newLabel = Instantiate(medicationLabel, currentSyringe.transform);
			// The syringe is identified by the name Unity gives a clone ("(Clone)" suffix). A
			// renamed prefab matches none of these names and leaves the label at the prefab's
			// default position.
			if (currentSyringe.name == "1mL Syringe(Clone)")
			{
				newLabel.transform.localPosition = new Vector3(0, -0.0403f, 0.0557f);
			}
			if (currentSyringe.name == "3mL Syringe(Clone)")
			{
				newLabel.transform.localPosition = new Vector3(0, -0.0204f, 0.0605f);
			}
			if (currentSyringe.name == "12mL Syringe(Clone)")
			{
				newLabel.transform.localPosition = new Vector3(0, -0.0714f, 0.0615f);
			}
			if (currentSyringe.name == "20mL Syringe(Clone)")
			{
				newLabel.transform.localPosition = new Vector3(0, -0.1291f, 0.0666f);
			}
			if (currentSyringe.name == "10mL Saline Flush(Clone)")
			{
				newLabel.transform.localPosition = new Vector3(0, -0.0714f, 0.0615f);
			}
			newLabel.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>().text = labelInput.text;
			currentSyringe.GetComponent<MedAdminSyringe>().medLabel = labelInput.text;
			// Clears the field so the next popup opens empty.
			labelInput.text = "";
			addLabelButton.interactable = false;
			removeLabelButton.interactable = true;
		}
		// Runs whether or not a label was added.
		popUpWindow.transform.localScale = new Vector3(0, 0, 0);
	}

	public void ClosePopUp()
	{
		// Cancelling discards typed text without touching the syringe or the label buttons.
		labelInput.text = "";
		popUpWindow.transform.localScale = new Vector3(0, 0, 0);
	}
}
