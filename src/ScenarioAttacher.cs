/*
 * Reads the static ScenarioVariables.scenarioName once, attaches the matching scenario behaviour
 * to this GameObject as a new component, and stores a readable title in
 * ScenarioVariables.scenarioFullName. The name must already be set when this object's Awake runs,
 * because the choice is made only here and never revisited. Any name with no matching branch falls
 * back to the seizure scenario.
 */
using UnityEngine;

public class ScenarioAttacher : MonoBehaviour
{
    /// <summary>
    /// Choosing in Awake means the scenario component is added, and the title set, during this
    /// object's initialisation rather than later in Start or Update; the added component's own
    /// Awake runs when AddComponent adds it to an active object.
    /// </summary>
    void Awake()
    {
        // Each test uses C# string equality, which is ordinal and case-sensitive, so
        // "cardiacarrest" or a name with a trailing space misses every branch and takes the
        // fallback; a null name also matches nothing.
        if (ScenarioVariables.scenarioName == "CardiacArrest") {
            // this.transform.gameObject is the same object as this.gameObject, so the scenario
            // component shares this object's lifetime and is destroyed with it.
            this.transform.gameObject.AddComponent<CardiacArrest>();
            ScenarioVariables.scenarioFullName = "Cardiac: Cardiac Arrest";
        } else if (ScenarioVariables.scenarioName == "CardiacBradycardia") {
            this.transform.gameObject.AddComponent<CardiacBradycardia>();
            ScenarioVariables.scenarioFullName = "Cardiac: Bradycardia";
        } else if (ScenarioVariables.scenarioName == "CardiacChestPain") {
            this.transform.gameObject.AddComponent<CardiacChestPain>();
            ScenarioVariables.scenarioFullName = "Cardiac: Chest Pain";
        } else if (ScenarioVariables.scenarioName == "CardiacTachycardia") {
            this.transform.gameObject.AddComponent<CardiacTachycardia>();
            ScenarioVariables.scenarioFullName = "Cardiac: Tachycardia";
        } else if (ScenarioVariables.scenarioName == "EndocrineHypoglycemia") {
            this.transform.gameObject.AddComponent<EndocrineHypoglycemia>();
            ScenarioVariables.scenarioFullName = "Endocrine: Hypoglycemia";
        } else if (ScenarioVariables.scenarioName == "ImmunologyAnaphylaxis") {
            this.transform.gameObject.AddComponent<ImmunologyAnaphylaxis>();
            ScenarioVariables.scenarioFullName = "Immunology: Anaphylaxis";
        } else if (ScenarioVariables.scenarioName == "NeurologicalSeizure") {
            this.transform.gameObject.AddComponent<NeurologicalSeizure>();
            ScenarioVariables.scenarioFullName = "Neurological: Seizure";
        } else if (ScenarioVariables.scenarioName == "NeurologicalStroke") {
            this.transform.gameObject.AddComponent<NeurologicalStroke>();
            ScenarioVariables.scenarioFullName = "Neurological: Stroke";
        } else if (ScenarioVariables.scenarioName == "RespiratoryAsthma") {
            this.transform.gameObject.AddComponent<RespiratoryAsthma>();
            ScenarioVariables.scenarioFullName = "Respiratory: Asthma";
        } else if (ScenarioVariables.scenarioName == "ToxicologyOpioidOverdose") {
            this.transform.gameObject.AddComponent<ToxicologyOpioidOverdose>();
            ScenarioVariables.scenarioFullName = "Toxicology: Opioid Overdose";
        } else if (ScenarioVariables.scenarioName == "TutorialBasics") {
            this.transform.gameObject.AddComponent<TutorialBasics>();
            ScenarioVariables.scenarioFullName = "DaltaLor Basics Tutorial";
        } else if (ScenarioVariables.scenarioName == "TutorialPump") {
            this.transform.gameObject.AddComponent<TutorialPump>();
            ScenarioVariables.scenarioFullName = "IV Pump Tutorial";
        } else if (ScenarioVariables.scenarioName == "TutorialAssessment") {
            this.transform.gameObject.AddComponent<TutorialAssessment>();
            ScenarioVariables.scenarioFullName = "Patient Assessment Tutorial";
        } else if (ScenarioVariables.scenarioName == "TutorialPatientMonitor") {
            this.transform.gameObject.AddComponent<TutorialPatientMonitor>();
            ScenarioVariables.scenarioFullName = "Patient Monitor Tutorial";
        } else if (ScenarioVariables.scenarioName == "TutorialIVAccess") {
            this.transform.gameObject.AddComponent<TutorialIVAccess>();
            ScenarioVariables.scenarioFullName = "IV Access Tutorial";
        } else if (ScenarioVariables.scenarioName == "TutorialMedications") {
            this.transform.gameObject.AddComponent<TutorialMedications>();
            ScenarioVariables.scenarioFullName = "Medications Tutorial";
        } else if (ScenarioVariables.scenarioName == "Tutorial") {
            // Plain "Tutorial" is compared exactly, so it never captures the longer names
            // beginning with "Tutorial" tested before and after it.
            this.transform.gameObject.AddComponent<Tutorial>();
            ScenarioVariables.scenarioFullName = "Tutorial";
        } else if (ScenarioVariables.scenarioName == "TutorialAirwayBreathing") {
            this.transform.gameObject.AddComponent<TutorialAirwayBreathing>();
            ScenarioVariables.scenarioFullName = "Airway and Breathing Tutorial";
        } else {
            this.transform.gameObject.AddComponent<NeurologicalSeizure>();
            ScenarioVariables.scenarioFullName = "Neurological: Seizure";
        }
    }
}
