/*
 * Drives the settings window of one IV pump, linking preset input fields, validation, rate
 * calculation and the pump itself. ModeChange fills and shows the input fields for a preset, and
 * ApplySettings validates them, mostly through ValidateSettings, before computing a rate in mL/hr
 * and switching to the current-settings panel. StartPump, StopPump and ChangeDose then act on the
 * IVPump component chosen by SetTarget and log events to the patient's Physiology. The numeric
 * settings are fields shared by all presets, so values parsed for one preset stay until another
 * apply overwrites them. SetTarget must run before any method that touches the pump.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Cinemachine;
using TMPro;
using UnityEngine.UI;
using Obi;

public class IVPumpWindow : MonoBehaviour
{
    #region Visuals

    /// <summary>
    /// Each input is a container GameObject whose child holds a TMP_InputField; its name is shown
    /// in the error messages from ValidateSettings and the IV fluid checks.
    /// </summary>
    public GameObject inputDuration;
    public GameObject inputVolume;
    public GameObject inputConcentration;
    public GameObject inputRate;
    public GameObject inputVTBI;
    public GameObject inputWeight;
    public GameObject inputDose;

    /// <summary>
    /// Display labels each carry a TextMeshProUGUI whose text is rebuilt with a rich-text font tag
    /// around the value.
    /// </summary>
    public GameObject displayPreset;
    public GameObject displayStatus;
    public GameObject displayVolume;
    public GameObject displayConcentration;
    public GameObject displayRate;
    public GameObject displayDose;
    public GameObject displayVolumeInfused;
    /// <summary>
    /// Awake replaces any value assigned here with the TextMeshProUGUI found on
    /// displayVolumeInfused.
    /// </summary>
    public TextMeshProUGUI volumeInfusedText;

    #endregion

    #region Settings

    /// <summary>
    /// Holds the preset key set by ModeChange. ApplySettings, ChangeDose, RateChange and
    /// DurationChange branch on it, and ClearSettings passes it back to ModeChange.
    /// </summary>
    public string medPreset;

    /// <summary>
    /// Parsed settings, shared by every preset. Duration is in minutes, rate in mL/hr and dose in
    /// mcg/kg/min, as the display and log text label them.
    /// </summary>
    private float duration;
    private float volume;
    private float concentration;
    private float rate;
    private float VTBI;
    private float weight;
    private float dose;

    /// <summary>
    /// pumpSettings is the entry panel and currentSettings the summary panel; ApplySettings and
    /// ClearSettings show exactly one of the two.
    /// </summary>
    public GameObject pumpSettings;
    public GameObject currentSettings;
    public GameObject applySettings;
    public Button startPump;
    public Button stopPump;

    #endregion

    #region Variables

    private IVPump pumpScript;
    private Notify notification;
    /// <summary>
    /// Filled in Awake with all seven input containers. ValidateSettings walks this list to decide
    /// which field each required input is parsed into.
    /// </summary>
    private List<GameObject> allInputs = new List<GameObject>();
    public GameObject target;
    public Dropdown dropdown;

    private Physiology phys;

    #endregion
    /// <summary>
    /// Needs PatientParts.patient to carry a Physiology and a scene object named "Notification"
    /// with a Notify. ModeChange("none") matches no preset branch, so it only records the key and
    /// rebuilds the layout.
    /// </summary>
    private void Awake() // Get reference to physiology script
    {
        phys = PatientParts.patient.GetComponent<Physiology>();
        ModeChange("none");
        volumeInfusedText = displayVolumeInfused.GetComponent<TextMeshProUGUI>();
        notification = GameObject.Find("Notification").GetComponent<Notify>();
        allInputs = new List<GameObject> { inputDuration, inputVolume, inputConcentration, inputRate, inputVTBI, inputWeight, inputDose };
    }

    private void Recalculate() // Recalculate rate based on concentration, volume, dose and weight.
    {
        // Worked example with dopamine defaults: concentration 400 over volume 250 gives 1.6,
        // times 1000 is 1600; dose 10 and weight 70 give 10 × 70 × 60 = 42000, and 42000 / 1600 =
        // 26.25 mL/hr. This is float division, so a zero concentration yields infinity rather than
        // an exception.
        rate = ((dose * weight) * 60) / ((concentration / volume) * 1000);
        // The pump gets the new rate at once, so a dose step takes effect even while it is
        // pumping. ChangeDose keeps back any step whose rate would exceed 999 mL/hr.
        pumpScript.rate = rate;
        displayDose.GetComponent<TextMeshProUGUI>().text = "Dose: <font=\"Montserrat-Regular SDF\">" + dose.ToString("F2") + " mcg/kg/min</font>";	
        displayRate.GetComponent<TextMeshProUGUI>().text = "Rate: <font=\"Montserrat-Regular SDF\">" + rate.ToString("F2") + " mL / hr</font>";
    }

    public void ClearSettings() // Clears IV pump settings, executed when clicking "Change Settings".
    {
        // The stop event is logged on every call, whether or not the pump was running.
        phys.NewEvent("IV Pump Infusion Stopped", "PumpStop");
        rate = 0;
        pumpScript.StopPump();
        pumpScript.myCanvas.SetActive(false);
        currentSettings.SetActive(false);
        pumpSettings.SetActive(true);
        startPump.interactable = true;
        stopPump.interactable = false;
        // Only this method and ApplySettings reset the infused volume; StopPump keeps it.
        pumpScript.volumeInfused = 0;
        // Refills the fields with the current preset's defaults, so values the user typed before
        // are replaced.
        ModeChange(medPreset);
    }

    /// <summary>
    /// Returns false on the first problem found, after showing one error notification. Each
    /// required input must hold text that parses to a number above zero; only then are the required
    /// inputs parsed into their fields, and range checks follow. Fields for inputs not in
    /// inputFields keep whatever they held before.
    /// </summary>
    private bool ValidateSettings(List<GameObject> inputFields) // Check that user input is valid
    {
        foreach (GameObject input in inputFields)
        {
            // An empty string is rejected before float.Parse, because parsing it would throw. Text
            // that isn't a number is rejected by the check below.
            if (input.GetComponentInChildren<TMP_InputField>().text == "") // If input field is required but nothing entered
            {
                // Returns at once, so later inputs are not checked and no field is parsed yet.
                notification.OpenNotification("IV Pump Error", input.name + " is a required value in IV Pump settings.", "error");
                return false;
            }

            if (!float.TryParse(input.GetComponentInChildren<TMP_InputField>().text, out float parsedValue) || parsedValue <= 0) // If input field is required but is 0 or negative
            {
                notification.OpenNotification("IV Pump Error", input.name + " is an invalid value.", "error");
                return false;
            }
        }
        // Walks allInputs rather than inputFields, parsing only those present in both; a required
        // input that is not one of the seven would be validated but never stored.
        foreach(GameObject anyInput in allInputs)
        {
            if (inputFields.Contains(anyInput))
            {
                if (anyInput == inputDuration)
                {
                    duration = float.Parse(inputDuration.GetComponentInChildren<TMP_InputField>().text);
                }
                if (anyInput == inputVolume)
                {
                    volume = float.Parse(inputVolume.GetComponentInChildren<TMP_InputField>().text);
                }
                if (anyInput == inputConcentration)
                {
                    concentration = float.Parse(inputConcentration.GetComponentInChildren<TMP_InputField>().text);
                }
                if (anyInput == inputRate)
                {
                    rate = float.Parse(inputRate.GetComponentInChildren<TMP_InputField>().text);
                }
                if (anyInput == inputVTBI)
                {
                    VTBI = float.Parse(inputVTBI.GetComponentInChildren<TMP_InputField>().text);
                }
                if (anyInput == inputWeight)
                {
                    weight = float.Parse(inputWeight.GetComponentInChildren<TMP_InputField>().text);
                }
                if (anyInput == inputDose)
                {
                    // Dose alone accepts a comma as the decimal mark and is parsed with the
                    // invariant culture, so "0,03" and "0.03" both become 0.03. The other fields
                    // are parsed with the current culture.
                    dose = float.Parse(inputDose.GetComponentInChildren<TMP_InputField>().text.Replace(',', '.'), CultureInfo.InvariantCulture);
                }
            }
        }

        // These checks read the stored fields, including any kept from an earlier call because
        // their inputs were not in inputFields. Fields parsed above stay set even when a check
        // here fails.
        if (weight > 200)
        {
            notification.OpenNotification("IV Pump Error", "Weight cannot exceed 200 kg.", "error");
            return false;
        }

        if (VTBI > volume)
        {
            notification.OpenNotification("IV Pump Error", "VTBI cannot be greater than container volume.", "error");
            return false;
        }

        if (rate > 999)
        {
            notification.OpenNotification("IV Pump Error", "Rate cannot exceed 999 mL/hr.", "error");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs the branch for medPreset: validate, compute rate, reject it above 999 mL/hr, then fill
    /// and show the summary labels. Every failure returns before the tail, so the entry panel stays
    /// up. After a successful branch the tail resets the infused volume and swaps to the summary
    /// panel.
    /// </summary>
    public void ApplySettings() // Apply entered settings after calculating relevant values and hide past UI Element
    {
        if (medPreset == "amiodarone")
        {
            if (ValidateSettings(new List<GameObject> { inputDuration, inputVolume, inputConcentration, inputVTBI }))
            {
                // Rate spreads the VTBI over the duration in minutes. With amiodarone defaults,
                // VTBI 100 and duration 10 give 100 × (60 / 10) = 600 mL/hr; a duration of 5 would
                // give 1200 and be rejected.
                rate = VTBI * (60 / duration);
                if (rate > 999)
                {
                    notification.OpenNotification("IV Pump Error", "Rate cannot exceed 999 mL/hr.", "error");
                    // Zeroing the rate keeps a rejected value from reaching the pump through
                    // StartPump or the log.
                    rate = 0;
                    return;
                }
                displayPreset.GetComponent<TextMeshProUGUI>().text = "Infusion Preset: <font=\"Montserrat-Regular SDF\">Amiodarone</font>";
                displayStatus.GetComponent<TextMeshProUGUI>().text = "Status: <font=\"Montserrat-Regular SDF\">Stopped</font>";

                displayRate.SetActive(true);
                displayRate.GetComponent<TextMeshProUGUI>().text = "Rate: <font=\"Montserrat-Regular SDF\">" + rate.ToString("F2") + " mL / hr</font>";

                displayVolumeInfused.SetActive(true);
                displayVolumeInfused.GetComponent<TextMeshProUGUI>().text = "Volume Infused: <font=\"Montserrat-Regular SDF\">0 mL</font>";

                displayDose.SetActive(false); displayVolume.SetActive(false); displayConcentration.SetActive(false);
            }
            else { return; }
        }

        if (medPreset == "diphenhydramine")
        {
            if (ValidateSettings(new List<GameObject> { inputDuration, inputVolume, inputConcentration, inputVTBI }))
            {
                rate = VTBI * (60 / duration);
                if (rate > 999)
                {
                    notification.OpenNotification("IV Pump Error", "Rate cannot exceed 999 mL/hr.", "error");
                    rate = 0;
                    return;
                }
                displayPreset.GetComponent<TextMeshProUGUI>().text = "Infusion Preset: <font=\"Montserrat-Regular SDF\">Diphenhydramine</font>";
                displayStatus.GetComponent<TextMeshProUGUI>().text = "Status: <font=\"Montserrat-Regular SDF\">Stopped</font>";

                displayRate.SetActive(true);
                displayRate.GetComponent<TextMeshProUGUI>().text = "Rate: <font=\"Montserrat-Regular SDF\">" + rate.ToString("F2") + " mL / hr</font>";

                displayVolumeInfused.SetActive(true);
                displayVolumeInfused.GetComponent<TextMeshProUGUI>().text = "Volume Infused: <font=\"Montserrat-Regular SDF\">0 mL</font>";

                displayDose.SetActive(false); displayVolume.SetActive(false); displayConcentration.SetActive(false);
            }
            else { return; }
        }

        else if (medPreset == "dopamine")
        {
            if (ValidateSettings(new List<GameObject> { inputVolume, inputConcentration, inputVTBI, inputWeight, inputDose }))
            {
                // Rate is computed before the dose range is checked, but both failures zero it and
                // return. Defaults 400 over 250 with dose 10 and weight 70 give 26.25 mL/hr.
                rate = ((dose * weight) * 60) / ((concentration / volume) * 1000);
                if ((dose < 2) || (dose > 50))
                {
                    notification.OpenNotification("IV Pump Error", "The dosing range for dopamine is 2 - 50 mcg/kg/min.", "error");
                    rate = 0;
                    return;
                }
                if (rate > 999)
                {
                    notification.OpenNotification("IV Pump Error", "Rate cannot exceed 999 mL/hr.", "error");
                    rate = 0;
                    return;
                }
                displayPreset.GetComponent<TextMeshProUGUI>().text = "Infusion Preset: <font=\"Montserrat-Regular SDF\">Dopamine</font>";
                displayStatus.GetComponent<TextMeshProUGUI>().text = "Status: <font=\"Montserrat-Regular SDF\">Stopped</font>";
                
                displayDose.SetActive(true);
                displayDose.GetComponent<TextMeshProUGUI>().text = "Dose: <font=\"Montserrat-Regular SDF\">" + dose.ToString("F2") + " mcg/kg/min</font>";

                displayRate.SetActive(true);
                displayRate.GetComponent<TextMeshProUGUI>().text = "Rate: <font=\"Montserrat-Regular SDF\">" + rate.ToString("F2") + " mL / hr</font>";

                displayVolumeInfused.SetActive(true);
                displayVolumeInfused.GetComponent<TextMeshProUGUI>().text = "Volume Infused: <font=\"Montserrat-Regular SDF\">0 mL</font>";

                displayConcentration.SetActive(false); displayVolume.SetActive(false);
            }
            else { return; }
        }
        else if (medPreset == "epinephrine")
        {
            if (ValidateSettings(new List<GameObject> { inputVolume, inputConcentration, inputVTBI, inputWeight, inputDose }))
            {
                // With defaults, concentration 4 over volume 250 gives 0.016, times 1000 is 16;
                // dose 0.03 and weight 70 give 126 / 16 = 7.875 mL/hr.
                rate = ((dose * weight) * 60) / ((concentration / volume) * 1000);
                if ((dose < 0.01) || (dose > 2.0))
                {
                    notification.OpenNotification("IV Pump Error", "The dosing range for Epinephrine is 0.01 - 2.0 mcg/kg/min.", "error");
                    rate = 0;
                    return;
                }
                if (rate > 999)
                {
                    notification.OpenNotification("IV Pump Error", "Rate cannot exceed 999 mL/hr.", "error");
                    rate = 0;
                    return;
                }
                displayPreset.GetComponent<TextMeshProUGUI>().text = "Infusion Preset: <font=\"Montserrat-Regular SDF\">Epinephrine</font>";
                displayStatus.GetComponent<TextMeshProUGUI>().text = "Status: <font=\"Montserrat-Regular SDF\">Stopped</font>";

                displayDose.SetActive(true);
                displayDose.GetComponent<TextMeshProUGUI>().text = "Dose: <font=\"Montserrat-Regular SDF\">" + dose.ToString("F2") + " mcg/kg/min</font>";

                displayRate.SetActive(true);
                displayRate.GetComponent<TextMeshProUGUI>().text = "Rate: <font=\"Montserrat-Regular SDF\">" + rate.ToString("F2") + " mL / hr</font>";

                displayVolumeInfused.SetActive(true);
                displayVolumeInfused.GetComponent<TextMeshProUGUI>().text = "Volume Infused: <font=\"Montserrat-Regular SDF\">0 mL</font>";

                displayConcentration.SetActive(false); displayVolume.SetActive(false);
            }
            else { return; }
        }
        // IV fluid skips ValidateSettings. Volume and VTBI are required, and exactly one of rate
        // or duration must be given.
        if (medPreset == "ivfluid")
        {
            List<GameObject> requiredInputs = new List<GameObject> {inputVolume, inputRate, inputVTBI, inputDuration};
            // Only inputs with text are checked here, since rate and duration may legitimately be
            // empty; emptiness is checked afterwards.
            foreach (GameObject input in requiredInputs) // Check that no values entered are equal to or less than 0
            {
                if (input.GetComponentInChildren<TMP_InputField>().text != "")
                {
                    if (!float.TryParse(input.GetComponentInChildren<TMP_InputField>().text, out float parsedValue) || parsedValue <= 0)
                    {
                        notification.OpenNotification("IV Pump Error", input.name + " is an invalid value.", "error");
                        return;
                    }
                }
            }
            if ((inputVolume.GetComponentInChildren<TMP_InputField>().text == "") || (inputVTBI.GetComponentInChildren<TMP_InputField>().text == "")) // IV Fluid validation checks
            {
                notification.OpenNotification("IV Pump Error", "When the IV fluid preset is selected, container volume and VTBI must both contain values.", "error");
                return;
            }
            if ((inputDuration.GetComponentInChildren<TMP_InputField>().text != "") && (inputRate.GetComponentInChildren<TMP_InputField>().text != ""))
            {
                notification.OpenNotification("IV Pump Error", "When the IV fluid preset is selected, rate and duration cannot both contain values.", "error");
                return;
            }
            if ((inputDuration.GetComponentInChildren<TMP_InputField>().text == "") && (inputRate.GetComponentInChildren<TMP_InputField>().text == ""))
            {
                notification.OpenNotification("IV Pump Error", "When the IV fluid preset is selected, either rate or duration must contain a value.", "error");
                return;
            }
            // These parses cannot throw, because the loop above already accepted both strings as
            // positive numbers.
            volume = float.Parse(inputVolume.GetComponentInChildren<TMP_InputField>().text);
            VTBI = float.Parse(inputVTBI.GetComponentInChildren<TMP_InputField>().text);
            if (VTBI > volume)
            {
                notification.OpenNotification("IV Pump Error", "VTBI cannot be greater than container volume.", "error");
                return;
            }
            // The earlier checks leave exactly one of duration or rate filled. With VTBI 500 and
            // duration 60, rate = 500 × (60 / 60) = 500 mL/hr; a typed rate is used as entered.
            if (inputDuration.GetComponentInChildren<TMP_InputField>().text != "")
            {
                duration = float.Parse(inputDuration.GetComponentInChildren<TMP_InputField>().text);
                rate = VTBI * (60 / duration);
            }
            else if (inputRate.GetComponentInChildren<TMP_InputField>().text != "")
            {
                rate = float.Parse(inputRate.GetComponentInChildren<TMP_InputField>().text);
            }
            if (rate > 999)
            {
                notification.OpenNotification("IV Pump Error", "Rate cannot exceed 999 mL/hr.", "error");
                rate = 0;
                return;
            }
            displayPreset.GetComponent<TextMeshProUGUI>().text = "Infusion Preset: <font=\"Montserrat-Regular SDF\">IV Fluid</font>";
            displayStatus.GetComponent<TextMeshProUGUI>().text = "Status: <font=\"Montserrat-Regular SDF\">Stopped</font>";

            displayRate.SetActive(true);
            displayRate.GetComponent<TextMeshProUGUI>().text = "Rate: <font=\"Montserrat-Regular SDF\">" + rate.ToString("F2") + " mL / hr</font>";

            displayVolumeInfused.SetActive(true);
            displayVolumeInfused.GetComponent<TextMeshProUGUI>().text = "Volume Infused: <font=\"Montserrat-Regular SDF\">0 mL</font>";

            displayDose.SetActive(false); displayVolume.SetActive(false); displayConcentration.SetActive(false);
        }
        if (medPreset == "magsulfate")
        {
            if (ValidateSettings(new List<GameObject> { inputDuration, inputVolume, inputConcentration, inputVTBI }))
            {
                rate = VTBI * (60 / duration);
                if (rate > 999)
                {
                    notification.OpenNotification("IV Pump Error", "Rate cannot exceed 999 mL/hr.", "error");
                    rate = 0;
                    return;
                }
                displayPreset.GetComponent<TextMeshProUGUI>().text = "Infusion Preset: <font=\"Montserrat-Regular SDF\">Magnesium Sulfate</font>";
                displayStatus.GetComponent<TextMeshProUGUI>().text = "Status: <font=\"Montserrat-Regular SDF\">Stopped</font>";

                displayRate.SetActive(true);
                displayRate.GetComponent<TextMeshProUGUI>().text = "Rate: <font=\"Montserrat-Regular SDF\">" + rate.ToString("F2") + " mL / hr</font>";

                displayVolumeInfused.SetActive(true);
                displayVolumeInfused.GetComponent<TextMeshProUGUI>().text = "Volume Infused: <font=\"Montserrat-Regular SDF\">0 mL</font>";

                displayDose.SetActive(false); displayVolume.SetActive(false); displayConcentration.SetActive(false);
            }
            else { return; }
        }
       
        else if ( medPreset == "norepinephrine")
        {
            if (ValidateSettings(new List<GameObject> { inputVolume, inputConcentration, inputVTBI, inputWeight, inputDose }))
            {
                // With defaults, concentration 16 over volume 250 gives 0.064, times 1000 is 64;
                // dose 0.1 and weight 80 give 480 / 64 = 7.5 mL/hr.
                rate = ((dose * weight) * 60) / ((concentration / volume) * 1000);
                if ((dose < 0.05) || (dose > 2.0))
                {
                    notification.OpenNotification("IV Pump Error", "The dosing range for norepinephrine is 0.05 - 2.0 mcg/kg/min.", "error");
                    rate = 0;
                    return;
                }
                if (rate > 999)
                {
                    notification.OpenNotification("IV Pump Error", "Rate cannot exceed 999 mL/hr.", "error");
                    rate = 0;
                    return;
                }
                displayPreset.GetComponent<TextMeshProUGUI>().text = "Infusion Preset: <font=\"Montserrat-Regular SDF\">Norepinephrine</font>";
                displayStatus.GetComponent<TextMeshProUGUI>().text = "Status: <font=\"Montserrat-Regular SDF\">Stopped</font>";

                displayRate.SetActive(true);
                displayDose.SetActive(true);
                displayDose.GetComponent<TextMeshProUGUI>().text = "Dose: <font=\"Montserrat-Regular SDF\">" + dose.ToString("F2") + " mcg/kg/min</font>";

                displayRate.SetActive(true);
                displayRate.GetComponent<TextMeshProUGUI>().text = "Rate: <font=\"Montserrat-Regular SDF\">" + rate.ToString("F2") + " mL / hr</font>";

                displayVolumeInfused.SetActive(true);
                displayVolumeInfused.GetComponent<TextMeshProUGUI>().text = "Volume Infused: <font=\"Montserrat-Regular SDF\">0 mL</font>";

                displayConcentration.SetActive(false); displayVolume.SetActive(false);
            }
            else { return; }
        }
        if (medPreset == "sodiumbicarb")
        {
            if (ValidateSettings(new List<GameObject> { inputRate, inputVolume, inputConcentration, inputVTBI }))
            {
                // Sodium bicarbonate takes its rate straight from the input instead of deriving it
                // from VTBI and duration.
                rate = float.Parse(inputRate.GetComponentInChildren<TMP_InputField>().text);
                if (rate > 999)
                {
                    notification.OpenNotification("IV Pump Error", "Rate cannot exceed 999 mL/hr.", "error");
                    rate = 0;
                    return;
                }
                displayPreset.GetComponent<TextMeshProUGUI>().text = "Infusion Preset: <font=\"Montserrat-Regular SDF\">Sodium Bicarbonate</font>";
                displayStatus.GetComponent<TextMeshProUGUI>().text = "Status: <font=\"Montserrat-Regular SDF\">Stopped</font>";

                displayRate.SetActive(true);
                displayRate.GetComponent<TextMeshProUGUI>().text = "Rate: <font=\"Montserrat-Regular SDF\">" + rate.ToString("F2") + " mL / hr</font>";

                displayVolumeInfused.SetActive(true);
                displayVolumeInfused.GetComponent<TextMeshProUGUI>().text = "Volume Infused: <font=\"Montserrat-Regular SDF\">0 mL</font>";

                displayDose.SetActive(false); displayVolume.SetActive(false); displayConcentration.SetActive(false);
            }
            else { return; }
        }
        if (medPreset == "txa")
        {
            if (ValidateSettings(new List<GameObject> { inputDuration, inputVolume, inputConcentration, inputVTBI }))
            {
                rate = VTBI * (60 / duration);
                if (rate > 999)
                {
                    notification.OpenNotification("IV Pump Error", "Rate cannot exceed 999 mL/hr.", "error");
                    rate = 0;
                    return;
                }
                displayPreset.GetComponent<TextMeshProUGUI>().text = "Infusion Preset: <font=\"Montserrat-Regular SDF\">Tranexamic Acid</font>";
                displayStatus.GetComponent<TextMeshProUGUI>().text = "Status: <font=\"Montserrat-Regular SDF\">Stopped</font>";

                displayRate.SetActive(true);
                displayRate.GetComponent<TextMeshProUGUI>().text = "Rate: <font=\"Montserrat-Regular SDF\">" + rate.ToString("F2") + " mL / hr</font>";

                displayVolumeInfused.SetActive(true);
                displayVolumeInfused.GetComponent<TextMeshProUGUI>().text = "Volume Infused: <font=\"Montserrat-Regular SDF\">0 mL</font>";

                displayDose.SetActive(false); displayVolume.SetActive(false); displayConcentration.SetActive(false);
            }
            else { return; }
        }
        // Reached after any preset branch that did not return, and also when medPreset matches no
        // branch.
        pumpScript.volumeInfused = 0;
        currentSettings.SetActive(true);
        pumpSettings.SetActive(false);
        pumpScript.myCanvas.SetActive(true);
        // Forces the parent layout to recompute in this frame, so the resized panels are placed
        // before the next draw.
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Sets medPreset, then shows only the inputs the preset uses and fills them with its default
    /// values. A mode matching no branch leaves every input as it was.
    /// </summary>
    public void ModeChange(string mode) // Change selected preset
    {
        medPreset = mode; // Select correct preset in UI display
        if (mode == "amiodarone") // 150 mg bag of amiodarone
        {
            inputDuration.SetActive(true);
            inputDuration.transform.GetComponentInChildren<TMP_InputField>().text = "10";
            inputVolume.SetActive(true);
            inputVolume.transform.GetComponentInChildren<TMP_InputField>().text = "100";
            inputConcentration.SetActive(true);
            inputConcentration.GetComponentInChildren<TMP_InputField>().text = "150";
            inputRate.SetActive(false);
            inputVTBI.SetActive(true);
            inputVTBI.transform.GetComponentInChildren<TMP_InputField>().text = "100";
            inputWeight.SetActive(false);
            inputDose.SetActive(false);
            applySettings.GetComponent<Button>().interactable = true;
        }
        else if (mode == "diphenhydramine")
        {
            inputDuration.SetActive(true);
            inputDuration.transform.GetComponentInChildren<TMP_InputField>().text = "10";
            inputVolume.SetActive(true);
            inputVolume.transform.GetComponentInChildren<TMP_InputField>().text = "100";
            inputConcentration.SetActive(true);
            inputConcentration.GetComponentInChildren<TMP_InputField>().text = "50";
            inputRate.SetActive(false);
            inputVTBI.SetActive(true);
            inputVTBI.transform.GetComponentInChildren<TMP_InputField>().text = "100";
            inputWeight.SetActive(false);
            inputDose.SetActive(false);
            applySettings.GetComponent<Button>().interactable = true;
        }
        else if (mode == "dopamine")
        {
            inputDuration.SetActive(false);
            inputVolume.SetActive(true);
            inputVolume.transform.GetComponentInChildren<TMP_InputField>().text = "250";
            inputConcentration.SetActive(true);
            inputConcentration.GetComponentInChildren<TMP_InputField>().text = "400";
            inputRate.SetActive(false);
            inputVTBI.SetActive(true);
            inputVTBI.transform.GetComponentInChildren<TMP_InputField>().text = "250";
            inputWeight.SetActive(true);
            // Weight starts empty in each weight-based preset, so ValidateSettings rejects the
            // apply until a weight is typed.
            inputWeight.transform.GetComponentInChildren<TMP_InputField>().text = "";
            inputDose.SetActive(true);
            inputDose.transform.GetComponentInChildren<TMP_InputField>().text = "10";
            applySettings.GetComponent<Button>().interactable = true;
        }
        else if (mode == "epinephrine")
        {
            inputDuration.SetActive(false);
            inputVolume.SetActive(true);
            inputVolume.transform.GetComponentInChildren<TMP_InputField>().text = "250";
            inputConcentration.SetActive(true);
            inputConcentration.GetComponentInChildren<TMP_InputField>().text = "4";
            inputRate.SetActive(false);
            inputVTBI.SetActive(true);
            inputVTBI.transform.GetComponentInChildren<TMP_InputField>().text = "250";
            inputWeight.SetActive(true);
            inputWeight.transform.GetComponentInChildren<TMP_InputField>().text = "";
            inputDose.SetActive(true);
            inputDose.transform.GetComponentInChildren<TMP_InputField>().text = "0.03";
            applySettings.GetComponent<Button>().interactable = true;
        }
        else if (mode == "ivfluid")
        {
            inputDuration.SetActive(true);
            // IV fluid clears every field it shows, because the user must pick rate or duration
            // and enter their own volumes.
            inputDuration.transform.GetComponentInChildren<TMP_InputField>().text = "";
            inputVolume.SetActive(true);
            inputVolume.transform.GetComponentInChildren<TMP_InputField>().text = "";
            inputConcentration.SetActive(false);
            inputRate.SetActive(true);
            inputRate.transform.GetComponentInChildren<TMP_InputField>().text = "";
            inputVTBI.SetActive(true);
            inputVTBI.transform.GetComponentInChildren<TMP_InputField>().text = "";
            inputWeight.SetActive(false);
            inputDose.SetActive(false);
            applySettings.GetComponent<Button>().interactable = true;
        }
        else if (mode == "magsulfate")
        {
            inputDuration.SetActive(true);
            inputDuration.transform.GetComponentInChildren<TMP_InputField>().text = "15";
            inputVolume.SetActive(true);
            inputVolume.transform.GetComponentInChildren<TMP_InputField>().text = "100";
            inputConcentration.SetActive(true);
            inputConcentration.GetComponentInChildren<TMP_InputField>().text = "2000";
            inputRate.SetActive(false);
            inputVTBI.SetActive(true);
            inputVTBI.transform.GetComponentInChildren<TMP_InputField>().text = "100";
            inputWeight.SetActive(false);
            inputDose.SetActive(false);
            applySettings.GetComponent<Button>().interactable = true;
        }
       else if (mode == "norepinephrine")
        {
            inputDuration.SetActive(false);
            inputVolume.SetActive(true);
            inputVolume.transform.GetComponentInChildren<TMP_InputField>().text = "250";
            inputConcentration.SetActive(true);
            inputConcentration.GetComponentInChildren<TMP_InputField>().text = "16";
            inputRate.SetActive(false);
            inputVTBI.SetActive(true);
            inputVTBI.transform.GetComponentInChildren<TMP_InputField>().text = "250";
            inputWeight.SetActive(true);
            inputWeight.transform.GetComponentInChildren<TMP_InputField>().text = "";
            inputDose.SetActive(true);
            inputDose.transform.GetComponentInChildren<TMP_InputField>().text = "0.1";
            applySettings.GetComponent<Button>().interactable = true;
        }
        else if (mode == "sodiumbicarb")
        {
            inputDuration.SetActive(false);
            inputVolume.SetActive(true);
            inputVolume.transform.GetComponentInChildren<TMP_InputField>().text = "500";
            inputConcentration.SetActive(true);
            inputConcentration.GetComponentInChildren<TMP_InputField>().text = "50";
            inputRate.SetActive(true);
            inputRate.transform.GetComponentInChildren<TMP_InputField>().text = "300";
            inputVTBI.SetActive(true);
            inputVTBI.transform.GetComponentInChildren<TMP_InputField>().text = "500";
            inputWeight.SetActive(false);
            inputDose.SetActive(false);
            applySettings.GetComponent<Button>().interactable = true;
        }
        else if (mode == "txa")
        {
            inputDuration.SetActive(true);
            inputDuration.transform.GetComponentInChildren<TMP_InputField>().text = "10";
            inputVolume.SetActive(true);
            inputVolume.transform.GetComponentInChildren<TMP_InputField>().text = "100";
            inputConcentration.SetActive(true);
            inputConcentration.GetComponentInChildren<TMP_InputField>().text = "1000";
            inputRate.SetActive(false);
            inputVTBI.SetActive(true);
            inputVTBI.transform.GetComponentInChildren<TMP_InputField>().text = "100";
            inputWeight.SetActive(false);
            inputDose.SetActive(false);
            applySettings.GetComponent<Button>().interactable = true;
        }
        // Rebuilt for the same reason as in ApplySettings, since showing and hiding inputs changes
        // the panel height.
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Step sizes and bounds per preset: norepinephrine 0.05 within 0.05–2, dopamine 1 within 2–50,
    /// epinephrine 0.01 within 0.01–2. Any other preset leaves dose as it is. Expects "up" or
    /// "down"; any other string changes nothing.
    /// </summary>
    public void ChangeDose(string changeDirection) // Add or subtract one dose step for the norepinephrine, dopamine or epinephrine preset.
    {
        // Kept so a step can be undone below and so an unchanged dose skips the rate check.
        float previousDose = dose;
        if (medPreset == "norepinephrine")
        {
            // Steps happen only inside the preset's range, and each step stops at the range
            // bounds.
            if ((changeDirection == "up") && (dose < 1.95f))
            {
                // Example: 1.93 steps to min(1.98, 2) = 1.98; from 1.95 up no step is taken.
                dose = Mathf.Min(dose + 0.05f, 2f);
            }
            else if ((changeDirection == "down") && (dose > 0.05f))
            {
                dose = Mathf.Max(dose - 0.05f, 0.05f);
            }
        }
        else if (medPreset == "dopamine")
        {
            if ((changeDirection == "up") && (dose < 50))
            {
                // Example: 49.5 steps to min(50.5, 50) = 50, and 1.5 steps down to max(0.5, 2) =
                // 2.
                dose = Mathf.Min(dose + 1, 50);
            }
            else if ((changeDirection == "down") && (dose > 2))
            {
                dose = Mathf.Max(dose - 1, 2);
            }
        }
        else if (medPreset == "epinephrine")
        {
            if ((changeDirection == "up") && (dose < 2))
            {
                dose = Mathf.Min(dose + 0.01f, 2f);
            }
            else if ((changeDirection == "down") && (dose > 0.01f))
            {
                dose = Mathf.Max(dose - 0.01f, 0.01f);
            }
        }
        // Uses the same formula as Recalculate, so the rejected dose never reaches the pump or the
        // display.
        if ((dose != previousDose) && ((((dose * weight) * 60) / ((concentration / volume) * 1000)) > 999))
        {
            notification.OpenNotification("IV Pump Error", "Rate cannot exceed 999 mL/hr.", "error");
            dose = previousDose;
        }
        // Runs even when the dose did not change, so rate is recomputed from the stored fields on
        // every call.
        Recalculate();
    }

    /// <summary>
    /// Only warns; neither field is cleared, and ApplySettings still refuses the pair.
    /// </summary>
    public void RateChange() // Warns user when a duration is also entered while the IV fluid preset is selected
    {
        if ((medPreset == "ivfluid") && (inputDuration.GetComponentInChildren<TMP_InputField>().text != ""))
        {
            notification.OpenNotification("IV Pump Error", "When the IV fluid preset is selected, rate and duration cannot both contain values.", "error");
        }
    }
    /// <summary>
    /// Same warning as RateChange, fired from the duration field instead.
    /// </summary>
    public void DurationChange() // Warns user when a rate is also entered while the IV fluid preset is selected
    {
        if ((medPreset == "ivfluid") && (inputRate.GetComponentInChildren<TMP_InputField>().text != ""))
        {
            notification.OpenNotification("IV Pump Error", "When the IV fluid preset is selected, rate and duration cannot both contain values.", "error");
        }
    }

    /// <summary>
    /// The pump receives whatever rate was last set by ApplySettings or a dose step; the status
    /// label and buttons switch to the running state.
    /// </summary>
    public void StartPump() // If start pump button is clicked, begin pumping medication.
    {
        displayStatus.GetComponent<TextMeshProUGUI>().text = "Status: <font=\"Montserrat-Regular SDF\">Pumping</font>";
        pumpScript.rate = rate;
        pumpScript.StartPump();
        startPump.interactable = false;
        stopPump.interactable = true;
        string textBlock = "IV Pump Infusion Started,";
        // Fields that are zero are left out of the log. Values kept from an earlier preset are
        // nonzero and still appear, except weight and dose, which are logged only while their fields are shown.
        if (duration != 0)
        {
            textBlock += " Duration: " + duration + " min";
        }

        if (volume != 0)
        {
            textBlock += " Volume: " + volume + " mL";
        }

        if (concentration != 0)
        {
            textBlock += " Concentration: " + concentration + " mg";
        }

        if (rate != 0)
        {
            textBlock += " Rate: " + rate + " mL/hr";
        }

        if (VTBI != 0)
        {
            textBlock += " VTBI: " + VTBI + " mL";
        }

        if ((weight != 0) && inputWeight.activeSelf)
        {
            textBlock += " Weight: " + weight + " kg";
        }

        if ((dose != 0) && inputDose.activeSelf)
        {
            textBlock += " Dose: " + dose + " mcg/kg/min";
        }
        phys.NewEvent(textBlock, "PumpStart");
    }

    /// <summary>
    /// Stops the pump but keeps the settings and the infused volume, so StartPump can resume with
    /// the same rate.
    /// </summary>
    public void StopPump() // If stop pump button is clicked, stop pumping medication.
    {
        pumpScript.StopPump();
        startPump.interactable = true;
        stopPump.interactable = false;
        displayStatus.GetComponent<TextMeshProUGUI>().text = "Status: <font=\"Montserrat-Regular SDF\">Stopped</font>";
        phys.NewEvent("IV Pump Infusion Stopped", "PumpStop");
    }

    /// <summary>
    /// Also gives the pump a reference back to this window. Calling it again points the window at
    /// another pump while the stored settings fields stay as they are.
    /// </summary>
    public void SetTarget(GameObject targetObject) // Set target IV Pump object
    {
        target = targetObject;
        pumpScript = target.GetComponent<IVPump>();
        pumpScript.pumpWindow = this;
    }

    /// <summary>
    /// Closing is handed to the targeted pump.
    /// </summary>
    public void Close() // Close the targeted IV pump's window
    {
        pumpScript.Close();
    }

    /// <summary>
    /// The pump handles its own discontinue before the dropdown's item window is closed.
    /// </summary>
    public void Discontinue() // Discontinue targeted IV pump and close the item window
    {
        pumpScript.Discontinue();
        dropdown.CloseItemWindow();
    }
}
