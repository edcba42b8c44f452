using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Drives the syringe administration panel. SetTarget binds the panel to an applied syringe and
/// marks the selection as "syringeApplied". Close logs each drug given by route, updates the source
/// medication slot and restores the earlier selection. Discontinue removes the slot's medication.
/// </summary>
public class MedAdmin : MonoBehaviour
{
    private GameObject target;

    public TextMeshProUGUI medLabel;

    private Physiology physiology;

    public GameObject activeSlot;

    public Dropdown dropdown;

    private string syringeName;

    void Awake()
    {
        physiology = PatientParts.patient.GetComponent<Physiology>();
    }

    public void SetTarget(GameObject targetObject)
    {
        SyringeApplied syringe = targetObject.GetComponent<SyringeApplied>();

        target = targetObject;
        medLabel.text = syringe.medLabel;

        // Saves the selection that was active before the panel opened. Close writes it back, so
        // SetTarget must run before Close.
        syringeName = physiology.selectedObject;
        // A syringe not from the active slot (a prefilled one) must not write into, or discontinue, that slot.
        if (activeSlot != null && activeSlot.GetComponent<MedicationSlot>().buttonString != syringeName) activeSlot = null;
        physiology.selectedObject = "syringeApplied";
    }

    public void Close()
    {
        physiology.selectedObject = syringeName;
        SyringeApplied syringe = target.GetComponent<SyringeApplied>();

        if(syringe == null)
        {
            Debug.LogError("No syringe script");
        }

        // The route picks the prefix of the event key, so an IV dose of a drug is logged under
        // "IV" followed by the drug name. A route with no matching case leaves the prefix empty.
        string newAction = "";

        if (syringe.currentRoute == "Intramuscular")
        {
            newAction = "IM";

            // Intramuscular volumes over 5 mL log an extra event that carries the volume in mL.
            if(syringe.administeredFluid > 5f)
            {
                physiology.NewStealthEvent(syringe.administeredFluid.ToString() + " mL IM injection administered", "IMVolumeExceeded", syringe.administeredFluid, "mL");
            }
        }
        else if(syringe.currentRoute == "Saline Lock" || syringe.currentRoute == "IO Saline Lock" || syringe.currentRoute == "Luer Lock")
        {
            newAction = "IV";
        }
        else if(syringe.currentRoute == "Bag")
        {
            newAction = "Bag";
        }

        foreach(KeyValuePair<string, float> med in syringe.administeredMedication)
        {
            if(med.Value > 0f)
            {
                // The dose is logged at the hundredths its message shows, so a summed 6.0000005 counts as 6.
                float dose = Mathf.Round(med.Value * 100f) / 100f;
                if(syringe.currentRoute == "Bag")
                {
                    physiology.NewStealthEvent(med.Key + " " + med.Value.ToString("F2") + " mg added to IV Bag", newAction + med.Key, dose, "mg");
                    physiology.AddToTopBarOnly("Medication added to IV Bag");
                }
                else
                {
                    physiology.NewStealthEvent(newAction + " medication administration: " + med.Key + " " + med.Value.ToString("F2") + " mg", newAction + med.Key, dose, "mg");
                    physiology.AddToTopBarOnly(newAction + " medication administration");
                }
            }
        }

        // Only a syringe drawn from the active slot gets here with a non-null activeSlot, because
        // SetTarget clears the slot otherwise. The slot's volumes are then adjusted by the
        // syringe's remaining fluid and air.
        if(activeSlot != null)
        {
            activeSlot.GetComponent<MedicationSlot>().AdjustVolumes(target.GetComponent<SyringeApplied>().fluidVolume, syringe.airVolume);
        }

        physiology.ChangeCamera("patient");
        physiology.anim.enabled = true;
        target.SendMessage("EnableObject");

        syringe.Disconnect();
    }

    /// <summary>
    /// Closes the item window and deselects the current object. The active slot's medication is
    /// removed if a slot is set.
    /// </summary>
    public void Discontinue()
    {
        dropdown.CloseItemWindow();
        physiology.Deselect(physiology.selectedObject);
        if(activeSlot != null)
        {
            activeSlot.GetComponent<MedicationSlot>().Remove();
        }
    }
}
