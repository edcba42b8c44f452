/*
 * Builds and runs one randomized adult bradycardia case for a Unity training simulation.
 * InitializeScenario draws the rhythm, stability, history answers and vital signs. It stores the
 * starting values as baselines in the shared Physiology component's patientData and fills this
 * object's dictionaries of exam findings and ECG waveform strings. Each SimulatePhysiology tick
 * then recomputes the live vital signs on Physiology from those baselines plus drugs, oxygen,
 * fluids and vagal effects. Intervention and medication methods change baselines, rhythm names or
 * ECG entries, and coroutines drive timed changes such as the arrest-rhythm chain.
 * EvaluateScenario finally grades the recorded event list and submits the results through
 * Physiology.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the whole case state. Nearly every method reads or writes the sibling Physiology
/// component, so the two must share a GameObject. InitializeScenario also fetches an IScene from
/// that same object and calls into it right away, so one must be present there too.
/// </summary>
public class CardiacBradycardia : MonoBehaviour, IScenario
{
    /// <summary>
    /// Looked up in InitializeScenario, not in Awake, so it stays null until then. It supplies the
    /// location and activity answers, the dispatch address lines and the clothing indices.
    /// </summary>
    IScene sceneScript;
    /// <summary>
    /// Sibling component that carries two layers of state. patientData holds the baselines, the
    /// values before treatment. Fields such as heartRate and bpSystolic hold the live values, which
    /// each Calculate method rebuilds from those baselines on every tick.
    /// </summary>
    public Physiology phys;
    /// <summary>
    /// Found once in Awake by a scene-wide search. InitializeScenario and every rhythm method write
    /// its thirdDegreeBlock flag, and Pacing reads its calculated rate and pacing current.
    /// Cardiovert, Defibrillate, ROSC and Adenosine instead fetch a LifePakApplied through
    /// phys.appliedItems["lifepak"].
    /// </summary>
    private LifePakApplied lifepak;
    Dictionary<string, string> patientData = new Dictionary<string, string>();
    /// <summary>
    /// Maps a body-part key to palpation text for Palpate. InitializeScenario replaces the whole
    /// dictionary, and only the chest-pain and stable branches then add male_chest. CPR sets that
    /// key in every case.
    /// </summary>
    Dictionary<string, string> palpateData = new Dictionary<string, string>();
    /// <summary>
    /// Maps a body-part key to inspection text for Inspect. One of three fixed sets is chosen by
    /// stability and presentation, and CPR later overwrites male_chest.
    /// </summary>
    Dictionary<string, string> inspectData = new Dictionary<string, string>();
    /// <summary>
    /// ECG text keyed two ways: by rhythm name, matching phys.currentRhythm (for example
    /// "Junctional"), and by lead name from LeadI to V6. PR, QRS, QT, Axes and two interpretation
    /// lines sit alongside. Each rhythm method overwrites the shared lead keys, so those always
    /// describe the most recently set rhythm. Values are comma-separated number lists read through
    /// GetECGData.
    /// </summary>
    Dictionary<string, string> ecgData = new Dictionary<string, string>();
    /// <summary>
    /// Snapshot written on the first pacing capture in Pacing. It holds the ECG header text and,
    /// when the patient had no pain, the pain-related answers, so that Pacing(false) can put them
    /// back.
    /// </summary>
    Dictionary<string, string> originalData = new Dictionary<string, string>();
    /// <summary>
    /// Names of infusions PumpMedication has already logged, so each of the three infusion types
    /// raises its start event only the first time.
    /// </summary>
    List<string> infusionsList = new List<string>();
    /// <summary>
    /// Copied into phys in InitializeScenario; changing these afterwards does not reach Physiology.
    /// </summary>
    public float iTime = 1f;
    public float eTime = 2f;
    /// <summary>
    /// Starts as "SVT", but every rhythm branch of InitializeScenario replaces it before it is
    /// copied to phys. Among the later rhythm methods only NSR writes it; the others set
    /// phys.currentRhythm alone.
    /// </summary>
    public string currentRhythm = "SVT";
    /// <summary>
    /// Holds one of five exact names chosen in InitializeScenario. MedicationGiven runs the
    /// atropine response only for the sinus and junctional names. EvaluateScenario leaves the
    /// idioventricular and both block names out of its atropine reminder.
    /// </summary>
    string scenarioType;
    /// <summary>
    /// True when the patient is asymptomatic. It decides the inspection findings, history answers,
    /// dispatch text and many grading messages, and it does not change after InitializeScenario.
    /// </summary>
    bool scenarioStable;
    /// <summary>
    /// Scenario-level pulse flags, copied to phys at start. CalculateBloodPressure forces both
    /// wrist flags on phys to false below 90 systolic and copies these values back once the
    /// pressure recovers.
    /// </summary>
    public bool pulsePresent_Neck { get; set; } = true;
    /// <summary>
    /// Position, starting at 1, of the next beat in the block cycle that GetECGData builds. When it
    /// equals avBlockRatio, that beat is dropped and the position returns to 1. Both block types
    /// share this counter, which is possible because a case only ever has one of them.
    /// </summary>
    int avBlock = 1;
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;
    /// <summary>
    /// This object's own level of consciousness, copied to phys at start. CalculateLOC reads it
    /// through GetLOC as a limit on improvement: "Unresponsive" pins the result, "Pain" blocks a
    /// rise to Verbal or Alert, and "Verbal" blocks Alert. Within this class only ROSC changes it.
    /// </summary>
    public string LOC = "Alert";
    /// <summary>
    /// Sedation thresholds copied into patientData. In CalculateLOC, with these defaults, a summed
    /// sedation score of 4 or more gives Pain and 9 or more gives Unresponsive.
    /// </summary>
    public float dissociationSedation = 4;
    public float fullSedation = 9;
    /// <summary>
    /// Multiplier used in CalculatePain: with 3, each unit of morphine dose removes 3 points from
    /// the pain baseline.
    /// </summary>
    public float painMedEffectiveness = 3;
    /// <summary>
    /// Nausea points added per unit of morphine dose in CalculateNausea.
    /// </summary>
    public float painMedNausea = 1;
    /// <summary>
    /// Multiplies the oxygen device flow rate into the SpO2 boost in CalculateOxygenSaturation.
    /// With 1, a non-rebreather at 15 adds 15 before the reserve scaling.
    /// </summary>
    public float oxygenEffectiveness = 1;
    /// <summary>
    /// In CalculateNausea the dimenhydrinate dose is capped at 50, divided by 25 and multiplied by
    /// this value, so 50 removes 2 × 5 = 10 nausea points.
    /// </summary>
    public float antiemeticEffectiveness = 5;
    /// <summary>
    /// Systolic rise per unit of phys.ivFluid in CalculateBloodPressure, capped at 25; at 0.02 the
    /// cap is reached at 1250 units.
    /// </summary>
    public float fluidFactor = 0.02f;
    /// <summary>
    /// Oxygen reserve drained per physiology tick. CalculateOxygenSaturation halves the drain while
    /// 30:2 CPR is applied.
    /// </summary>
    public int oxygenReserveFactor = 5;
    /// <summary>
    /// The starting reserve of 200 is above maxOxygenReserve, so the first
    /// CalculateOxygenSaturation tick clamps it down to 120. Once the reserve falls under 100, SpO2
    /// scales down with it and CalculateHeartRate adds tachycardia. RhythmTimer only advances
    /// arrest rhythms while the reserve is below 100.
    /// </summary>
    public int oxygenReserve = 200;
    public int maxOxygenReserve = 120;
    /// <summary>
    /// Auscultation sound names, copied once into phys.lungSounds under the same keys. Later edits
    /// here are not seen by Physiology.
    /// </summary>
    public string upper_left_inspiration = "normal_inspiration";
    public string upper_right_inspiration = "normal_inspiration";
    public string lower_left_inspiration = "normal_inspiration";
    public string lower_right_inspiration = "normal_inspiration";
    public string upper_left_expiration = "normal_expiration";
    public string upper_right_expiration = "normal_expiration";
    public string lower_left_expiration = "normal_expiration";
    public string lower_right_expiration = "normal_expiration";
    /// <summary>
    /// Initial vital-sign draws. After InitializeScenario the baselines live in phys.patientData.
    /// bpSystolic, pulsePressure and painScale are still read from here when Pacing and Atropine
    /// rebuild or restore baselines, and weight scales every dose threshold.
    /// </summary>
    float weight;
    float respRate;
    /// <summary>
    /// Baseline respiratory rate that CalculateParalyzed saves when paralysis begins and writes
    /// back when it ends.
    /// </summary>
    float paralysisRespRate;
    int heartRate;
    float spo2;
    int etco2;
    float temperature;
    float glucose;
    int bpSystolic;
    int bpDiastolic;
    /// <summary>
    /// Systolic minus diastolic, fixed in InitializeScenario. CalculateBloodPressure derives the
    /// live diastolic from it on every tick.
    /// </summary>
    int pulsePressure;
    /// <summary>
    /// Starting pain baseline. EvaluateScenario uses it to judge the pain questions and ASA, and
    /// Pacing(false) restores the pain baseline from it.
    /// </summary>
    public int painScale;
    /// <summary>
    /// Starting nausea baseline: 6 only in the stable "feel sick" variant, otherwise 0.
    /// </summary>
    public int nausea;
    public bool soiledAirway;
    public int sedationLevel;
    /// <summary>
    /// Gate for Vagal: the massage starts only while this is true. CarotidMassage sets it back to
    /// true once its effect has fully worn off.
    /// </summary>
    bool vagalEffective;
    string allergy;
    /// <summary>
    /// Beats per block cycle, the last of which is dropped: 3 to 5 for Type I, 2 or 3 for Type II.
    /// With 3, GetECGData conducts two beats and drops the third.
    /// </summary>
    int avBlockRatio;

    // Custom values
    float lowGlugoseLevel;
    /// <summary>
    /// Drawn between 2 and 7 in InitializeScenario. The Adenosine coroutine produces a pause only
    /// when the metabolized dose exceeds it.
    /// </summary>
    public float adenosineThreshold;
    public int oxygenSatUnresponsive;
    /// <summary>
    /// Drawn from 23 to 42. GetETCO2 adds it to the baseline when the patient has no advanced
    /// airway and a measured breathing rate of zero.
    /// </summary>
    int etco2Factor;
    /// <summary>
    /// Decided per rhythm in InitializeScenario: true in one sinus or junctional case in three, and
    /// never for the other rhythms. MedicationGiven converts the rhythm only when it is true.
    /// EvaluateScenario uses it to require pacing or pressors after atropine has failed.
    /// </summary>
    bool atropineEffective;
    /// <summary>
    /// Multi-line dispatch text assembled in InitializeScenario from the scene address fields and
    /// the patient's age. GetDispatch returns it unchanged.
    /// </summary>
    public string dispatchInfo;
    /// <summary>
    /// Set when the Atropine coroutine finishes; after that, MedicationGiven ignores any further
    /// atropine.
    /// </summary>
    bool rhythmConverted;
    /// <summary>
    /// True from the first pacing capture until Pacing(false). It stops repeated capture handling
    /// and, at grading time, excuses a routine transfer from the critical-error rule.
    /// </summary>
    bool wasPaced;
    /// <summary>
    /// Set by ETT when an intubation attempt fails.
    /// </summary>
    bool ettFailed;

    // Strings for complaint timeline
    string question_WhatHappened;
    /// <summary>
    /// Text answers for each history question, returned by Question. Most are set once in
    /// InitializeScenario; Pacing and Atropine swap the pain-related ones.
    /// </summary>
    string question_Symptoms;
    string question_SymptomsStart;
    string question_Allergies;
    string question_Medications;
    string question_MedicalConditions;
    string question_OralIntake;
    string question_Location;
    string question_Person;
    string question_DoingStart;
    string question_PainStart;
    string question_BetterWorse;
    string question_Radiate;
    string question_DescribePain;

    /// <summary>
    /// Spoken counterparts of the question strings, returned by QuestionVoice. Phrases are
    /// separated by '|', the same form passed to patientVoice.Speak in CalculateNausea.
    /// </summary>
    string voice_WhatHappened;
    string voice_Symptoms;
    string voice_SymptomsStart;
    string voice_Allergies;
    string voice_Medications;
    string voice_MedicalConditions;
    string voice_OralIntake;
    string voice_Location;
    string voice_Person;
    string voice_DoingStart;
    string voice_PainStart;
    string voice_BetterWorse;
    string voice_Radiate;
    string voice_DescribePain;

    /// <summary>
    /// Caches phys from the same GameObject and lifepak from the scene. This must have run before
    /// InitializeScenario, which dereferences both.
    /// </summary>
    void Awake()
    {
        phys = GetComponent<Physiology>();
        lifepak = FindObjectOfType<LifePakApplied>();
    }

    /// <summary>
    /// Builds the case in a fixed order. It sets the allergy, location and activity answers, age,
    /// oral intake, rhythm type, stability and medical history. Next come the rhythm-specific ECG
    /// entries and heart rate, then each stability branch's findings, vitals, answers and dispatch
    /// text. Last are the derived vitals, the copy into phys and the shared rhythm waveforms. The
    /// age must be stored before the dispatch strings read it. Keys go into phys.patientData with
    /// Add (svtLimit alone uses the indexer), so those keys are expected to be absent.
    /// </summary>
    public void InitializeScenario()
    {
        phys.scenarioName = "CardiacBradycardia";
        // Fetched here rather than in Awake, so every sceneScript call below, including those in
        // the dispatch strings, relies on this line running first.
        sceneScript = (IScene)GetComponent(typeof(IScene));

        // Sets allergy variables
        string[] allergies = { "penicillin", "bees", "morphine", "aspirin", "ibuprofen", "peanuts", "shellfish", "sulfa drugs" };
        // Integer Random.Range excludes its upper bound, so this yields 0–7, one index per allergy
        // entry. allergy keeps the raw name for the shellfish menu check and the morphine grading
        // rule.
        int allergyRandomizer = UnityEngine.Random.Range(0, allergies.Length);

        if (allergyRandomizer == allergies.Length)
        {
            voice_Allergies = "no";
            question_Allergies = "No";
            allergy = null;
        }
        else
        {
            voice_Allergies = "I am allergic to|" + allergies[allergyRandomizer];
            question_Allergies = "I am allergic to " + allergies[allergyRandomizer];
            allergy = allergies[allergyRandomizer];
        }
        
        // Questions
        voice_Location = sceneScript.VoiceLocation(true);
        // IScene supplies both forms of the location and activity answers. The paired calls pass
        // true for the voice field and false for the text field.
        question_Location = sceneScript.VoiceLocation(false);
        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        question_DoingStart = sceneScript.VoiceDoingStart(false);

        // One onset time, 5 to 40 minutes, is reused in every SymptomsStart and PainStart answer
        // so the two stay consistent. The age drawn next (35–69) is stored only in patientData and
        // is read back for the dispatch text and HowOld.
        string[] timeX = { "5", "10", "15", "20", "30", "40" };
        int randomizer = UnityEngine.Random.Range(0, timeX.Length);
        string x = timeX[randomizer];

        // Results patientData, does not appear automatically
        phys.patientData.Add("patientAge", UnityEngine.Random.Range(35, 70));

        // Intake - Random randomizer to determine food and amount
        randomizer = UnityEngine.Random.Range(0, 6);

        // Range(0, 6) gives 0–5: five fixed food answers, and a sixth that avoids lobster for a
        // patient allergic to shellfish.
        if (randomizer == 0)
        {
            voice_OralIntake = "I drank|coffee|1|hour|ago";
            question_OralIntake = "I drank coffee 1 hour ago";
        }
        else if (randomizer == 1)
        {
            voice_OralIntake = "I drank|juice|30|minutes|ago";
            question_OralIntake = "I drank juice 30 minutes ago";
        }
        else if (randomizer == 2)
        {
            voice_OralIntake = "I drank|water|40|5|minutes|ago";
            question_OralIntake = "I drank water 45 minutes ago";
        }
        else if (randomizer == 3)
        {
            voice_OralIntake = "I ate|salad|1|hour|ago";
            question_OralIntake = "I ate salad 1 hour ago";
        }
        else if (randomizer == 4)
        {
            voice_OralIntake = "I ate|candy|3|hours|ago";
            question_OralIntake = "I ate candy 3 hours ago";
        }
        else
        {
            if (allergy != "shellfish")
            {
                voice_OralIntake = "I ate|lobster|6|hours|ago";
                question_OralIntake = "I ate lobster 6 hours ago";
            }
            else
            {
                voice_OralIntake = "I ate|chicken|6|hours|ago";
                question_OralIntake = "I ate chicken 6 hours ago";
            }
        }

        // Selects the scenario rhythm
        randomizer = UnityEngine.Random.Range(0, 100);

        // Range(0, 100) gives 0–99. The split is 19 values sinus (81–99), 20 junctional (61–80),
        // 20 Type I (41–60), 20 Type II (21–40) and 21 idioventricular (0–20).
        if (randomizer > 80)
        {
            scenarioType = "Sinus Bradycardia";
        }
        else if (randomizer > 60)
        {
            scenarioType = "Junctional Bradycardia";
        }
        else if (randomizer > 40)
        {
            scenarioType = "2nd Degree AV Block Type I";
        }
        else if (randomizer > 20)
        {
            scenarioType = "2nd Degree AV Block Type II";
        }
        else
        {
            scenarioType = "Idioventricular";
        }

        // Selects whether the patient is stable
        randomizer = UnityEngine.Random.Range(1, 11);

        // Values run 1–10, and 6–10 mark the case stable, an even chance.
        if (randomizer > 5)
        {
            scenarioStable = true;
        }
        else
        {
            scenarioStable = false;
        }

        // Medical history
        randomizer = UnityEngine.Random.Range(0, 6);

        // Values run 0–5. Values 1 to 4 each give one condition with its matching medication; 0
        // and 5 give none, so a third of cases have no history.
        if (randomizer == 1)
        {
            voice_MedicalConditions = "I have|Type I|diabetes";
            question_MedicalConditions = "I have Type I diabetes";

            voice_Medications = "I take|insulin";
            question_Medications = "I take insulin";
        }
        else if (randomizer == 2)
        {
            voice_MedicalConditions = "I have|Type II|diabetes";
            question_MedicalConditions = "I have Type II diabetes";

            voice_Medications = "I take|metformin";
            question_Medications = "I take metformin";
        }
        else if (randomizer == 3)
        {
            voice_MedicalConditions = "I have|asthma";
            question_MedicalConditions = "I have asthma";

            voice_Medications = "I take|ventolin";
            question_Medications = "I take ventolin";
        }
        else if (randomizer == 4)
        {
            voice_MedicalConditions = "I have|heart|problems";
            question_MedicalConditions = "I have heart problems";

            voice_Medications = "I take|rosuvastatin";
            question_Medications = "I take rosuvastatin";
        }
        else
        {
            voice_MedicalConditions = "no";
            question_MedicalConditions = "No";

            voice_Medications = "no";
            question_Medications = "No";
        }

        // Selects ECG to be used
        if (scenarioType == "Sinus Bradycardia")
        {
            // The sinus bradycardia case stores its waveform under the "NSR" rhythm key. Its lead
            // entries and header text are what the 12-lead view shows until another rhythm method
            // overwrites them.
            ecgData["NSR"] = "0.00,0.044,0.095,0.075,0.043,0.010,-0.015,-0.034,-0.044,0.279,1.100QRS,0.281,-0.147,0.010,0.005,0.000,0.037,0.086,0.150,0.221,0.291,0.360,0.360,0.275,0.135,0.00";
            ecgData["LeadI"] = "0.000,0.090,0.090,0.030,0.023,0.016,0.010,-0.032,0.648,0.335,-0.125,0.000,0.009,0.018,0.040,0.067,0.103,0.137,0.172,0.210,0.230,0.177,0.125,0.072,0.00,0.00";
            ecgData["LeadII"] = "0.00,0.044,0.095,0.075,0.043,0.010,-0.015,-0.034,-0.044,0.279,1.100,0.281,-0.147,0.010,0.005,0.000,0.037,0.086,0.150,0.221,0.291,0.360,0.360,0.275,0.135,0.00";
            ecgData["LeadIII"] = "0.000,0.042,0.083,0.055,0.000,0.000,0.000,-0.017,-0.024,0.004,0.062,0.770,-0.005,-0.030,0.040,0.000,0.000,0.012,0.030,0.063,0.120,0.153,0.160,0.136,0.070,0.00";
            ecgData["aVR"] = "-0.033,-0.064,-0.082,-0.083,-0.056,0.000,0.000,0.017,0.036,-0.620,-0.534,0.160,0.038,-0.020,-0.020,-0.025,-0.050,-0.073,-0.100,-0.150,-0.243,-0.302,-0.300,-0.190,-0.097,0.00";
            ecgData["aVL"] = "0.000,-0.020,-0.040,0.030,0.040,0.015,0.000,0.017,0.028,0.006,0.310,-0.126,-0.054,0.056,0.000,0.011,0.021,0.025,0.029,0.030,0.030,0.030,0.033,0.038,0.040,0.040";
            ecgData["aVF"] = "0.021,0.060,0.080,0.040,0.013,-0.010,-0.028,-0.020,-0.030,0.210,0.780,0.087,-0.093,0.001,0.007,0.017,0.025,0.038,0.078,0.124,0.189,0.260,0.205,0.110,0.046,0.008";
            ecgData["V1"] = "0.040,0.003,-0.042,-0.030,-0.009,0.010,0.029,0.069,0.140,-0.510,-0.500,-0.086,0.080,0.080,0.080,0.115,0.150,0.175,0.200,0.213,0.207,0.174,0.144,0.113,0.077,0.036";
            ecgData["V2"] = "0.053,0.035,-0.002,-0.014,0.000,0.025,0.046,0.066,0.228,0.494,-0.534,-0.209,0.000,0.004,0.176,0.244,0.300,0.360,0.418,0.547,0.578,0.553,0.460,0.360,0.210,0.146";
            ecgData["V3"] = "0.040,0.050,0.029,0.000,-0.020,-0.020,-0.009,0.007,0.382,1.890,0.421,-0.330,0.000,0.083,0.100,0.183,0.240,0.290,0.379,0.473,0.590,0.660,0.587,0.473,0.278,0.133";
            ecgData["V4"] = "0.019,0.026,0.016,0.007,-0.001,-0.009,-0.017,1.015,1.280,-0.223,-0.037,0.008,0.018,0.060,0.101,0.140,0.207,0.293,0.415,0.517,0.528,0.423,0.250,0.130,0.052,0.00";
            ecgData["V5"] = "0.000,0.012,0.016,0.006,-0.011,-0.040,-0.036,-0.032,0.136,1.264,0.513,-0.120,-0.015,-0.005,0.005,0.017,0.051,0.090,0.146,0.225,0.340,0.370,0.325,0.207,0.090,0.020";
            ecgData["V6"] = "0.00,0.058,0.043,0.013,0.004,0.010,0.014,-0.064,1.060,0.393,-0.110,0.011,0.017,0.023,0.029,0.040,0.052,0.088,0.153,0.235,0.295,0.290,0.188,0.127,0.060,0.019";
            ecgData["PR"] = "PR 0.162s";
            ecgData["QRS"] = "QRS 0.084s";
            ecgData["QT"] = "0.360s/0.487s";
            ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n" +
                "• Sinus bradycardia\n";
            ecgData["Interpretation2"] = "";

            // Draws 20–45 bpm and writes it to both the local field and phys now; the bulk copy
            // later in this method writes it again.
            heartRate = UnityEngine.Random.Range(20, 46);
            phys.heartRate = heartRate;
            currentRhythm = "NSR";
            phys.currentRhythm = "NSR";

            // Values run 1–3, so atropine works in one sinus case in three; the junctional branch
            // below uses the same draw.
            randomizer = UnityEngine.Random.Range(1, 4);
            if (randomizer == 1)
            {
                atropineEffective = true;
            }
            else
            {
                atropineEffective = false;
            }

        }
        else if (scenarioType == "Idioventricular")
        {
            // The idioventricular case adds separate P-wave entries (the PWave and P-prefixed lead
            // keys) alongside the ventricular complexes.
            ecgData["Idioventricular"] = "0.000,-0.038,-0.136,-0.338,-0.346,-0.364QRS,-0.189,-0.158,0.023,0.056,0.082,0.097,0.124,0.166,0.235,0.341,0.417,0.406,0.305,0.211,0.098,0.060,0.045,0.033,0.028,0.024,0.019,0.014";
            ecgData["LeadI"] = "0.000,-0.024,-0.087,-0.206,-0.242,-0.309,-0.289,-0.151,0.029,0.061,0.105,0.125,0.170,0.240,0.340,0.425,0.451,0.385,0.250,0.162,0.093,0.071,0.039,0.011,0.00,0.00,0.00,0.00";
            ecgData["LeadII"] = "0.000,-0.038,-0.136,-0.338,-0.346,-0.364,-0.189,-0.158,0.023,0.056,0.082,0.097,0.124,0.166,0.235,0.341,0.417,0.406,0.305,0.211,0.098,0.060,0.045,0.033,0.028,0.024,0.019,0.014";
            ecgData["LeadIII"] = "0.000,-0.006,-0.086,-0.086,-0.150,-0.060,0.055,-0.016,-0.015,-0.026,-0.033,-0.038,-0.050,-0.094,-0.105,-0.099,-0.059,-0.006,0.032,0.028,0.021,0.017,0.014,0.013,0.011,0.010,0.009,0.007";
            ecgData["aVR"] = "0.000,0.010,0.112,0.241,0.260,0.323,0.253,0.113,-0.054,-0.083,-0.110,-0.138,-0.179,-0.241,-0.312,-0.382,-0.434,-0.428,-0.336,-0.188,-0.109,-0.075,-0.059,-0.050,-0.050,-0.045,-0.029,0.00";
            ecgData["aVL"] = "0.000,0.000,0.000,-0.047,-0.013,-0.117,-0.180,-0.053,0.042,0.047,0.063,0.090,0.124,0.166,0.215,0.263,0.232,0.150,0.111,0.075,0.035,0.020,0.016,0.012,0.007,0.011,0.016,0.021";
            ecgData["aVF"] = "0.000,-0.014,-0.097,-0.189,-0.242,-0.208,-0.052,-0.082,0.001,0.014,0.021,0.028,0.031,0.042,0.067,0.102,0.156,0.181,0.153,0.090,0.058,0.040,0.027,0.027,0.022,0.014,0.010,0.007";
            ecgData["V1"] = "0.000,0.008,0.041,0.021,0.014,-0.142,-0.225,0.056,0.445,0.244,-0.020,-0.033,-0.037,-0.049,-0.066,-0.096,-0.130,-0.168,-0.189,-0.182,-0.130,-0.061,-0.014,0.007,0.017,0.027,0.032,0.028";
            ecgData["V2"] = "0.000,0.010,0.028,-0.044,-0.298,-1.081,-1.411,-1.048,-0.386,-0.083,0.117,0.184,0.246,0.342,0.469,0.597,0.738,0.862,0.835,0.621,0.415,0.230,0.166,0.141,0.141,0.139,0.131,0.124";
            ecgData["V3"] = "0.000,0.015,0.029,-0.166,-0.651,-1.952,-2.496,-1.806,-0.764,-0.113,0.265,0.364,0.457,0.550,0.660,0.864,1.104,1.223,1.203,0.863,0.531,0.261,0.139,0.107,0.095,0.088,0.080,0.072";
            ecgData["V4"] = "0.000,0.015,0.029,-0.166,-0.651,-1.952,-2.496,-1.806,-0.764,-0.113,0.265,0.364,0.457,0.550,0.660,0.864,1.104,1.223,1.203,0.863,0.531,0.261,0.139,0.107,0.095,0.088,0.080,0.072";
            ecgData["V5"] = "0.000,0.015,0.029,-0.166,-0.651,-1.952,-2.496,-1.806,-0.764,-0.113,0.265,0.364,0.457,0.550,0.660,0.864,1.104,1.223,1.203,0.863,0.531,0.261,0.139,0.107,0.095,0.088,0.080,0.072";
            ecgData["V6"] = "0.000,0.012,0.024,-0.110,-0.531,-1.519,-1.793,-1.568,-0.739,-0.067,0.237,0.358,0.422,0.524,0.680,0.849,1.012,1.144,1.133,0.962,0.508,0.234,0.150,0.122,0.07,0.06,0.05,0.00";
            ecgData["PWave"] = "0.000,0.029,0.116,0.124,0.116,0.052,-0.010,-0.010";
            ecgData["PLeadI"] = "0.000,0.010,0.044,0.062,0.062,0.017,-0.001,-0.010";
            ecgData["PLeadII"] = "0.000,0.029,0.116,0.124,0.116,0.052,-0.010,-0.010";
            ecgData["PLeadIII"] = "0.000,0.008,0.057,0.083,0.082,0.048,0.016,0.00";
            ecgData["PaVR"] = "0.000,-0.054,-0.066,-0.062,-0.009,0.011,0.0,0.0";
            ecgData["PaVL"] = "0.000,0.000,0.034,0.052,0.029,0.010,0.003,0.00";
            ecgData["PaVF"] = "0.000,0.030,0.063,0.091,0.085,0.075,0.029,0.00";
            ecgData["PV1"] = "0.000,0.042,0.013,-0.109,-0.093,-0.062,-0.006,0.00";
            ecgData["PV2"] = "0.000,0.042,0.062,-0.028,-0.083,-0.042,-0.022,-0.010";
            ecgData["PV3"] = "0.000,0.020,0.064,0.053,0.006,0.000,0.000,0.00";
            ecgData["PV4"] = "0.000,0.040,0.042,0.041,0.028,0.017,0.009,0.001";
            ecgData["PV5"] = "0.000,0.040,0.050,0.052,0.038,0.017,0.001,0.00";
            ecgData["PV6"] = "0.000,0.030,0.063,0.079,0.083,0.062,0.024,0.00";
            ecgData["PR"] = "PR 0.162s";
            ecgData["QRS"] = "QRS 0.084s";
            ecgData["QT"] = "0.360s/0.487s";
            ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n" +
                "• Ventricular escape rhythm\n";
            ecgData["Interpretation2"] = "";

            // Draws 20–39 bpm; atropine never converts this rhythm.
            heartRate = UnityEngine.Random.Range(20, 40);
            phys.heartRate = heartRate;
            currentRhythm = "Idioventricular";
            phys.currentRhythm = "Idioventricular";
            atropineEffective = false;
            // Set on the scene monitor. NSR, VTach, CoarseVF, FineVF and Asystole each clear it
            // when they run.
            lifepak.thirdDegreeBlock = true;

        }
        else if (scenarioType == "Junctional Bradycardia")
        {
            // Junctional waveforms under the "Junctional" key. GetECGData appends these same
            // complexes after the P wave for conducted beats in both block types.
            ecgData["Junctional"] = "0.000,0.000,0.000,0.062,0.937QRS,0.729,0.113,0.080,0.056,0.031,0.010,-0.001,-0.012,-0.022,-0.012,0.003,0.020,0.041,0.062,0.089,0.123,0.158,0.204,0.193,0.162,0.133,0.100,0.064,0.048,0.037,0.037,0.037,0.037,0.037";
            ecgData["LeadI"] = "0.000,0.000,0.047,0.318,0.282,0.018,0.011,0.011,0.011,0.007,0.000,-0.004,-0.009,-0.015,-0.025,-0.034,-0.017,0.002,0.021,0.043,0.077,0.109,0.138,0.148,0.124,0.065,0.022,0.005,-0.004,-0.014,-0.022,-0.016,-0.010,0";
            ecgData["LeadII"] = "0.000,0.000,0.000,0.062,0.937,0.729,0.113,0.080,0.056,0.031,0.010,-0.001,-0.012,-0.022,-0.012,0.003,0.020,0.041,0.062,0.089,0.123,0.158,0.204,0.193,0.162,0.133,0.100,0.064,0.048,0.037,0.037,0.037,0.037,0.037";
            ecgData["LeadIII"] = "0.000,-0.006,-0.011,-0.052,0.667,0.654,0.134,0.058,0.042,0.025,0.000,-0.007,0.003,0.013,0.024,0.035,0.044,0.054,0.063,0.076,0.085,0.085,0.085,0.083,0.043,0.005,0.000,0.000,0.000,0.002,0.004,0.006,0.008,0.010";
            ecgData["aVR"] = "0.000,-0.006,-0.012,-0.019,0.006,0.322,0.313,0.113,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,-0.006,-0.034,-0.062,-0.091,-0.119,-0.147,-0.135,-0.096,-0.056,-0.017,0.00,0.00,0.00,0.00,0.00";
            ecgData["aVL"] = "0.000,0.000,0.000,0.000,0.000,0.608,1.104,0.287,0.024,0.023,0.022,0.021,0.020,0.019,0.019,0.018,0.017,0.016,0.015,0.014,0.013,0.012,0.035,0.065,0.095,0.122,0.122,0.101,0.067,0.034,0.024,0.024,0.024";
            ecgData["aVF"] = "0.000,0.008,0.015,0.023,-0.012,-0.056,0.742,0.122,0.018,-0.018,-0.012,0.000,0.000,-0.006,-0.012,-0.012,-0.012,-0.012,0.005,0.030,0.058,0.086,0.111,0.122,0.122,0.122,0.101,0.071,0.054,0.043,0.032,0.012,0.012,0.017";
            ecgData["V1"] = "0.000,0.030,0.217,-0.395,-0.428,-0.055,0.053,0.083,0.095,0.074,0.020,0.012,0.012,0.010,0.003,-0.004,-0.011,-0.034,-0.081,-0.145,-0.202,-0.275,-0.314,-0.310,-0.122,0.030,0.080,0.100,0.109,0.101,0.086,0.065,0.053,0.0";
            ecgData["V2"] = "0.000,0.012,0.046,-0.779,-0.639,-0.046,0.019,0.058,0.070,0.021,-0.005,-0.011,-0.004,0.006,0.011,0.008,0.004,0.001,-0.026,-0.065,-0.145,-0.202,-0.207,-0.170,-0.046,0.037,0.095,0.110,0.110,0.102,0.083,0.065,0.052,0.027";
            ecgData["V3"] = "0.000,0.105,0.497,-0.009,-0.285,0.030,0.045,0.110,0.110,0.034,0.024,0.024,0.025,0.031,0.036,0.042,0.048,0.054,0.059,0.049,0.029,-0.004,-0.012,-0.009,0.041,0.099,0.113,0.125,0.132,0.134,0.134,0.110,0.091,0.069";
            ecgData["V4"] = "0.000,0.001,0.026,0.354,0.868,0.413,0.023,0.014,0.003,0.009,0.010,0.006,0.002,0.000,0.000,0.000,0.033,0.070,0.093,0.114,0.134,0.134,0.125,0.112,0.096,0.081,0.066,0.047,0.037,0.037,0.039,0.042,0.046,0.049";
            ecgData["V5"] = "0.000,0.010,0.028,0.144,0.965,0.990,0.098,0.063,0.041,0.022,0.012,0.012,0.012,0.012,0.012,0.012,0.045,0.079,0.115,0.151,0.191,0.234,0.269,0.281,0.229,0.181,0.135,0.105,0.094,0.086,0.089,0.07,0.04,0.01";
            ecgData["V6"] = "0.000,0.005,0.010,0.357,0.974,0.927,0.106,0.041,0.009,0.000,0.000,0.000,0.000,0.000,0.000,0.011,0.030,0.055,0.082,0.112,0.143,0.184,0.225,0.243,0.223,0.178,0.149,0.114,0.071,0.061,0.061,0.061,0.050,0.039";
            ecgData["PR"] = "PR 0.000s";
            ecgData["QRS"] = "QRS 0.088s";
            ecgData["QT"] = "0.360s/0.487s";
            ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n" +
                "• Junctional bradycardia\n";
            ecgData["Interpretation2"] = "";

            heartRate = UnityEngine.Random.Range(20, 46);
            phys.heartRate = heartRate;
            currentRhythm = "Junctional";
            phys.currentRhythm = "Junctional";

            randomizer = UnityEngine.Random.Range(1, 4);
            if (randomizer == 1)
            {
                atropineEffective = true;
            }
            else
            {
                atropineEffective = false;
            }
        }
        else if (scenarioType == "2nd Degree AV Block Type I")
        {
            avBlockRatio = UnityEngine.Random.Range(3, 6);

            ecgData["PR"] = "PR 0.222s";
            ecgData["QRS"] = "QRS 0.088s";
            ecgData["QT"] = "0.360s/0.487s";
            ecgData["Axes"] = "43 ͦ 42 ͦ 62 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n" +
                "• Sinus bradycardia with 2nd degree A-V block\n";
            ecgData["Interpretation2"] = "";

            // Draws 38–47 bpm; atropine is never effective in either block type.
            heartRate = UnityEngine.Random.Range(38, 48);
            phys.heartRate = heartRate;
            currentRhythm = "2nd Degree AV Block Type I";
            phys.currentRhythm = "2nd Degree AV Block Type I";

            atropineEffective = false;
        }
        else if (scenarioType == "2nd Degree AV Block Type II")
        {
            // Draws 2 or 3 beats per cycle, and the rate range depends on it: 50–79 bpm for 2 and
            // 30–49 for 3.
            avBlockRatio = UnityEngine.Random.Range(2, 4);

            if (avBlockRatio == 2)
            {
                heartRate = UnityEngine.Random.Range(50, 80);
                phys.heartRate = heartRate;
            }
            else if (avBlockRatio == 3)
            {
                heartRate = UnityEngine.Random.Range(30, 50);
                phys.heartRate = heartRate;
            }

            ecgData["PR"] = "PR 0.222s";
            ecgData["QRS"] = "QRS 0.088s";
            ecgData["QT"] = "0.360s/0.487s";
            ecgData["Axes"] = "43 ͦ 42 ͦ 62 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n" +
                "• Sinus bradycardia with 2nd degree A-V block\n";
            ecgData["Interpretation2"] = "";

            currentRhythm = "2nd Degree AV Block Type II";
            phys.currentRhythm = "2nd Degree AV Block Type II";

            atropineEffective = false;
        }


        // Base palpation findings
        palpateData = new Dictionary<string, string>()
        {
            { "male_head", "No signs of trauma" },
            { "male_neck", "No signs of trauma, trachea midline, no JVD" },
            { "male_back", "No signs of trauma" },
            { "male_shoulder_left", "No signs of trauma" },
            { "male_shoulder_right", "No signs of trauma" },
            { "male_spine", "Abdomen soft, no distension noted" },
            { "male_leg_upper_left", "No signs of trauma" },
            { "male_leg_upper_right", "No signs of trauma" },
            { "male_pelvis", "No signs of trauma, pelvis stable" },
            { "male_leg_mid_left", "No signs of trauma" },
            { "male_leg_mid_right", "No signs of trauma" },
            { "male_leg_lower_left", "No signs of trauma, no signs of peripheral edema" },
            { "male_leg_lower_right", "No signs of trauma, no signs of peripheral edema" },
            { "male_foot_left", "No signs of trauma, no signs of peripheral edema" },
            { "male_foot_right", "No signs of trauma, no signs of peripheral edema" },
            { "male_arm_lower_left", "No signs of trauma" },
            { "male_arm_lower_right", "No signs of trauma" },
            { "male_arm_upper_left", "No signs of trauma" },
            { "male_arm_upper_right", "No signs of trauma" },
            { "male_hand_left", "No signs of trauma" },
            { "male_hand_right", "No signs of trauma" }
        };
        // Unstable cases set svtLimit through the indexer, then pick one of two presentations with
        // even odds: collapse with pale, clammy skin, or chest pain with flushed skin.
        if (scenarioStable == false)
        {
            phys.patientData["svtLimit"] = 1000;
            randomizer = UnityEngine.Random.Range(0, 2);

            if (randomizer == 1)
            {
                inspectData = new Dictionary<string, string>()
                {
                    { "male_head", "Skin condition: Pale, cool, clammy. Pupils: 3mm" },
                    { "male_neck", "Skin condition: Pale, cool, clammy. Trachea midline, no JVD" },
                    { "male_chest", "Skin condition: Pale, cool, clammy" },
                    { "male_back", "Skin condition: Pale, cool, clammy" },
                    { "male_shoulder_left", "Skin condition: Pale, cool, clammy" },
                    { "male_shoulder_right", "Skin condition: Pale, cool, clammy" },
                    { "male_spine", "Skin condition: Pale, cool, clammy" },
                    { "male_leg_upper_left", "Skin condition: Pale, cool, clammy" },
                    { "male_leg_upper_right", "Skin condition: Pale, cool, clammy" },
                    { "male_pelvis", "Unremarkable, no priapism" },
                    { "male_leg_mid_left", "Skin condition: Pale, cool, clammy" },
                    { "male_leg_mid_right", "Skin condition: Pale, cool, clammy" },
                    { "male_leg_lower_left", "Skin condition: Pale, cool, clammy" },
                    { "male_leg_lower_right", "Skin condition: Pale, cool, clammy" },
                    { "male_foot_left", "Skin condition: Pale, cool, clammy" },
                    { "male_foot_right", "Skin condition: Pale, cool, clammy" },
                    { "male_arm_lower_left", "Skin condition: Pale, cool, clammy" },
                    { "male_arm_lower_right", "Skin condition: Pale, cool, clammy" },
                    { "male_arm_upper_left", "Skin condition: Pale, cool, clammy" },
                    { "male_arm_upper_right", "Skin condition: Pale, cool, clammy" },
                    { "male_hand_left", "Skin condition: Pale, cool, clammy" },
                    { "male_hand_right", "Skin condition: Pale, cool, clammy" }
                };

                // Position code stored for Physiology: 1 only in the collapse presentation, 2 in
                // the other branches.
                phys.patientData.Add("initialPosition", 1);

                // Systolic is 60–79. With BPPain 74 and BPUnresponsive 60, CalculateLOC starts
                // such a patient at Pain for 61–74, at Alert above 74, and at Unresponsive at
                // exactly 60.
                bpSystolic = UnityEngine.Random.Range(60, 80);
                phys.patientData.Add("BPUnresponsive", 60);
                phys.patientData.Add("BPPain", 74);
                // Baselines are respiration 10–15, SpO2 92–99 and ETCO2 35–44. Pain stays 0, so
                // the pain questions answer that there is no pain.
                respRate = UnityEngine.Random.Range(10, 16);
                spo2 = UnityEngine.Random.Range(92, 100);
                etco2 = UnityEngine.Random.Range(35, 45);
                painScale = 0;

                voice_WhatHappened = "I|passed out";
                voice_Symptoms = "I feel|dizzy";
                voice_SymptomsStart = "about|" + x + "|minutes|ago";
                voice_Person = "my|name is|Greg";
                voice_PainStart = "I have|no|pain";
                voice_BetterWorse = "nothing";
                voice_Radiate = "no";
                voice_DescribePain = "I have|no|pain";

                question_WhatHappened = "I passed out";
                question_Symptoms = "I feel dizzy";
                question_SymptomsStart = "About " + x + " minutes ago";
                question_Person = "My name is Greg";
                question_PainStart = "I have no pain";
                question_BetterWorse = "Nothing";
                question_Radiate = "No";
                question_DescribePain = "I have no pain";

                // Even odds between a fall call and an unconscious call. Both read the age already
                // stored in patientData.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    dispatchInfo = "Location: " + sceneScript.dispatchLocation +
                    "\nType: FALLS - UNKNOWN STATUS" +
                    "\nSubtype: ALS-HOT" +
                    "\nXStreet1: " + sceneScript.xStreet1 +
                    "\nXStreet2: " + sceneScript.xStreet2 +
                    "\nAssigned Units: 1" +
                    "\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Not Conscious, Breathing Effective" +
                    "\nPatient is NOT ALERT" +
                    "\nPatient is BREATHING NORMALLY" +
                    "\nFall at ground level" +
                    "\nUnknown extent of injuries";
                }
                else
                {
                    dispatchInfo = "Location: " + sceneScript.dispatchLocation +
                    "\nType: UNCONSCIOUS / FAINTING - EFFECTIVE BREATHING" +
                    "\nSubtype: ALS-HOT" +
                    "\nXStreet1: " + sceneScript.xStreet1 +
                    "\nXStreet2: " + sceneScript.xStreet2 +
                    "\nAssigned Units: 1" +
                    "\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Not Conscious, Breathing Effective" +
                    "\nPatient is NOT ALERT" +
                    "\nPatient is BREATHING NORMALLY" +
                    "\nUnknown extent of injuries";
                }

            }
            else
            {
                // Chest-pain presentation. Systolic 70–89 sits above this branch's BPPain of 69,
                // so pressure alone starts it Alert, with pain 5–9, SpO2 86–99 and respiration
                // 12–19.
                inspectData = new Dictionary<string, string>()
                {
                    { "male_head", "Skin condition: Flushed. Pupils: 3mm" },
                    { "male_neck", "Skin condition: Flushed. Trachea midline, no JVD" },
                    { "male_chest", "Unremarkable" },
                    { "male_back", "Unremarkable" },
                    { "male_shoulder_left", "Unremarkable" },
                    { "male_shoulder_right", "Unremarkable" },
                    { "male_spine", "Unremarkable" },
                    { "male_leg_upper_left", "Unremarkable" },
                    { "male_leg_upper_right", "Unremarkable" },
                    { "male_pelvis", "Unremarkable" },
                    { "male_leg_mid_left", "Unremarkable" },
                    { "male_leg_mid_right", "Unremarkable" },
                    { "male_leg_lower_left", "Colour normal, no signs of peripheral edema" },
                    { "male_leg_lower_right", "Colour normal, no signs of peripheral edema" },
                    { "male_foot_left", "Colour normal, no signs of peripheral edema" },
                    { "male_foot_right", "Colour normal, no signs of peripheral edema" },
                    { "male_arm_lower_left", "Unremarkable" },
                    { "male_arm_lower_right", "Unremarkable" },
                    { "male_arm_upper_left", "Unremarkable" },
                    { "male_arm_upper_right", "Unremarkable" },
                    { "male_hand_left", "Unremarkable" },
                    { "male_hand_right", "Unremarkable" }
                };

                phys.patientData.Add("initialPosition", 2);

                respRate = UnityEngine.Random.Range(12, 20);
                bpSystolic = UnityEngine.Random.Range(70, 90);
                phys.patientData.Add("BPUnresponsive", 60);
                phys.patientData.Add("BPPain", 69);

                spo2 = UnityEngine.Random.Range(86, 100);
                painScale = UnityEngine.Random.Range(5, 10);
                // Only this branch and the stable branch add a chest palpation entry. The collapse
                // branch leaves male_chest out until CPR sets it.
                palpateData.Add("male_chest", "No signs of trauma, no increased pain on palpation.");

                // Faster breathing lowers the baseline: 17–19 breaths give 30–39, otherwise 35–44.
                if (respRate > 16)
                {
                    etco2 = UnityEngine.Random.Range(30, 40);
                }
                else
                {
                    etco2 = UnityEngine.Random.Range(35, 45);
                }

                // Values run 0–10. Values 8 and 9 give left-arm or right-arm radiation, one chance
                // in eleven each; the rest answer that the pain does not radiate.
                randomizer = UnityEngine.Random.Range(0, 11);
                if (randomizer == 8)
                {
                    voice_Radiate = "down|my|left|arm";
                    question_Radiate = "Down my left arm";
                }
                else if (randomizer == 9)
                {
                    voice_Radiate = "down|my|right|arm";
                    question_Radiate = "Down my right arm";
                }
                else
                {
                    voice_Radiate = "no";
                    question_Radiate = "No";
                }

                // Four equally likely descriptions; the last is a single word with no mention of
                // the chest.
                randomizer = UnityEngine.Random.Range(0, 4);
                if (randomizer == 0)
                {
                    voice_DescribePain = "it feels like|crushing|in|my|chest";
                    question_DescribePain = "It feels like crushing in my chest";
                }
                else if (randomizer == 1)
                {
                    voice_DescribePain = "it feels like|tightness|in|my|chest";
                    question_DescribePain = "It feels like tightness in my chest";
                }
                else if (randomizer == 2)
                {
                    voice_DescribePain = "it feels like|squeezing|in|my|chest";
                    question_DescribePain = "It feels like squeezing in my chest";
                }
                else
                {
                    voice_DescribePain = "sharp";
                    question_DescribePain = "Sharp";
                }

                voice_WhatHappened = "I have|pain|in|my|chest";
                voice_Symptoms = "chest|pain";
                voice_SymptomsStart = "about|" + x + "|minutes|ago";
                voice_Person = "my|name is|Greg";
                voice_PainStart = "about|" + x + "|minutes|ago";
                voice_BetterWorse = "nothing";

                question_WhatHappened = "I have pain in my chest";
                question_Symptoms = "Chest pain";
                question_SymptomsStart = "About " + x + " minutes ago";
                question_Person = "My name is Greg";
                question_PainStart = "About " + x + " minutes ago";
                question_BetterWorse = "Nothing";

                dispatchInfo = "Location: " + sceneScript.dispatchLocation +
                "\nType: CHEST PAIN(NON-TRAUMATIC)" +
                "\nSubtype: ALS-HOT" +
                "\nXStreet1: " + sceneScript.xStreet1 +
                "\nXStreet2: " + sceneScript.xStreet2 +
                "\nAssigned Units: 1" +
                "\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Conscious, Breathing" +
                "\nPatient is ALERT" +
                "\nPatient is BREATHING NORMALLY" +
                "\nPatient is NOT changing color" +
                "\nPatient is CLAMMY" +
                "\nUNKNOWN if history of heart problems" +
                "\nPatient has NOT taken any drugs or medications";
            }
        }
        else
        {
            // Stable case: normal findings, systolic 95–129, respiration 12–15, SpO2 92–99 and no
            // pain.
            inspectData = new Dictionary<string, string>()
                {
                    { "male_head", "Unremarkable" },
                    { "male_neck", "Trachea midline, no JVD" },
                    { "male_chest", "Unremarkable" },
                    { "male_back", "Unremarkable" },
                    { "male_shoulder_left", "Unremarkable" },
                    { "male_shoulder_right", "Unremarkable" },
                    { "male_spine", "Unremarkable" },
                    { "male_leg_upper_left", "Unremarkable" },
                    { "male_leg_upper_right", "Unremarkable" },
                    { "male_pelvis", "Unremarkable" },
                    { "male_leg_mid_left", "Unremarkable" },
                    { "male_leg_mid_right", "Unremarkable" },
                    { "male_leg_lower_left", "Colour normal, no signs of peripheral edema" },
                    { "male_leg_lower_right", "Colour normal, no signs of peripheral edema" },
                    { "male_foot_left", "Colour normal, no signs of peripheral edema" },
                    { "male_foot_right", "Colour normal, no signs of peripheral edema" },
                    { "male_arm_lower_left", "Unremarkable" },
                    { "male_arm_lower_right", "Unremarkable" },
                    { "male_arm_upper_left", "Unremarkable" },
                    { "male_arm_upper_right", "Unremarkable" },
                    { "male_hand_left", "Unremarkable" },
                    { "male_hand_right", "Unremarkable" }
                };

            // svtLimit is set in both stability branches; scenarioStable is already true on this
            // path.
            phys.patientData["svtLimit"] = 1000;
            scenarioStable = true;

            phys.patientData.Add("initialPosition", 2);

            // Systolic 95–129 stays above BPPain 74, so pressure alone never lowers consciousness
            // here before treatment.
            bpSystolic = UnityEngine.Random.Range(95, 130);
            phys.patientData.Add("BPUnresponsive", 60);
            phys.patientData.Add("BPPain", 74);
            spo2 = UnityEngine.Random.Range(92, 100);
            respRate = UnityEngine.Random.Range(12, 16);
            etco2 = UnityEngine.Random.Range(35, 45);
            painScale = 0;
            palpateData.Add("male_chest", "No signs of trauma");

            // Values run 0–3. Only 1 gives the nauseated variant, one case in four; the rest feel
            // tired.
            randomizer = UnityEngine.Random.Range(0, 4);

            if (randomizer == 1)
            {
                voice_WhatHappened = "I feel|sick";
                question_WhatHappened = "I feel sick";

                voice_Symptoms = "I might|throw up";
                question_Symptoms = "I might throw up";

                // A baseline nausea of 6 is at or above 5, the level at which CalculateNausea can
                // make an alert patient say they feel sick.
                nausea = 6;
                dispatchInfo = "Location: " + sceneScript.dispatchLocation +
                "\nType: SICK PERSON - ALERT" +
                "\nSubtype: BLS-COLD" +
                "\nXStreet1: " + sceneScript.xStreet1 +
                "\nXStreet2: " + sceneScript.xStreet2 +
                "\nAssigned Units: 1" +
                "\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Conscious, Breathing" +
                "\nPatient is ALERT" +
                "\nPatient is BREATHING NORMALLY" +
                "\nPatient is NOT bleeding (or vomit) blood" +
                "\nUnwell/Ill – primary problem";
            }
            else
            {
                voice_WhatHappened = "I feel|tired";
                question_WhatHappened = "I feel tired";

                voice_Symptoms = "I|am|sleepy";
                question_Symptoms = "I am sleepy";

                dispatchInfo = "Location: " + sceneScript.dispatchLocation +
                "\nType: SICK PERSON - ALERT" +
                "\nSubtype: BLS-COLD" +
                "\nXStreet1: " + sceneScript.xStreet1 +
                "\nXStreet2: " + sceneScript.xStreet2 +
                "\nAssigned Units: 1" +
                "\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Conscious, Breathing" +
                "\nPatient is ALERT" +
                "\nPatient is BREATHING NORMALLY" +
                "\nPatient is NOT bleeding (or vomit) blood" +
                "\nUnwell/Ill – primary problem";
            }

            voice_SymptomsStart = "about|" + x + "|minutes|ago";
            voice_Person = "my|name is|Greg";
            voice_PainStart = "I have|no|pain";
            voice_BetterWorse = "nothing";
            voice_Radiate = "no";
            voice_DescribePain = "I have|no|pain";

            question_SymptomsStart = "About " + x + " minutes ago";
            question_Person = "My name is Greg";
            question_PainStart = "I have no pain";
            question_BetterWorse = "Nothing";
            question_Radiate = "No";
            question_DescribePain = "I have no pain";
        }
            
        // Randomized patientData selections
        pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3f, 4f));
        // Pulse pressure is systolic divided by a float between 3 and 4, rounded. For 72 and 3.6
        // it is 20, which gives a diastolic of 52.
        bpDiastolic = bpSystolic - pulsePressure;
        etco2Factor = UnityEngine.Random.Range(23, 43);
        // Rounded to one decimal by scaling by 10: 36.84 becomes 368.4, rounds to 368, then
        // becomes 36.8. Glucose uses the same step over 4.0–7.0.
        temperature = Mathf.Round(UnityEngine.Random.Range(36.6f, 37.4f) * 10f) / 10f;
        glucose = Mathf.Round(UnityEngine.Random.Range(4f, 7f) * 10f) / 10f;
        // An integer draw of 70–89 stored as a float, so weight.ToString() has no decimal part;
        // QuestionVoice's digit splitting relies on that.
        weight = UnityEngine.Random.Range(70, 90);
        // Glucose at or below this 1.2–1.9 cut-off makes CalculateLOC return Unresponsive.
        lowGlugoseLevel = UnityEngine.Random.Range(1.2f, 1.9f);
        phys.weight = weight;
        // Shirt, pants and shoes each get an independent pick from IScene.
        phys.intShirt = sceneScript.GetClothing();
        phys.intPants = sceneScript.GetClothing();
        phys.intShoes = sceneScript.GetClothing();
        // Indices 0–8 cover all nine entries; the list has no hair value 1.
        int[] hairList = { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        randomizer = UnityEngine.Random.Range(0, 9);
        int hairSelection = hairList[randomizer];
        phys.intHair = hairSelection;
        randomizer = UnityEngine.Random.Range(0, 6);
        int[] skinList = { 4, 5, 6, 7, 8, 9 };
        phys.intSkin = skinList[randomizer];
        adenosineThreshold = UnityEngine.Random.Range(2f, 7f);

        // Copies the draws into the live fields on phys. From here on, the Calculate methods
        // overwrite these live values on every tick.
        phys.respRate = respRate;
        phys.iTime = iTime;
        phys.eTime = eTime;
        phys.heartRate = heartRate;
        phys.temperature = temperature;
        phys.spo2 = spo2;
        phys.etco2 = etco2;
        phys.glucose = glucose;
        phys.bpSystolic = bpSystolic;
        phys.bpDiastolic = bpDiastolic;
        phys.pulsePressure = pulsePressure;
        phys.currentRhythm = currentRhythm;
        // Pacing threshold of 70–99 stored on Physiology; Pacing itself reads lifepak.calculatedHR
        // and pacingCurrent instead.
        phys.pacingThreshold = UnityEngine.Random.Range(70, 100);
        phys.pulsePresent_Neck = pulsePresent_Neck;
        phys.pulsePresent_WristLeft = pulsePresent_WristLeft;
        phys.pulsePresent_WristRight = pulsePresent_WristRight;
        phys.pulsePresent_LegUpperLeft = pulsePresent_LegUpperLeft;
        phys.pulsePresent_LegUpperRight = pulsePresent_LegUpperRight;
        phys.pulsePresent_FootLeft = pulsePresent_FootLeft;
        phys.pulsePresent_FootRight = pulsePresent_FootRight;
        phys.LOC = LOC;
        phys.painScale = painScale;
        phys.soiledAirway = soiledAirway;
        phys.oxygenReserveFactor = oxygenReserveFactor;
        phys.oxygenReserve = oxygenReserve;
        phys.maxOxygenReserve = maxOxygenReserve;
        // These baselines are what every Calculate method starts from on each tick. Pacing,
        // Atropine and CarotidMassage later rewrite some of them, and the live fields follow on
        // the next tick.
        phys.patientData.Add("heartRate", heartRate);
        phys.patientData.Add("respRate", respRate);
        phys.patientData.Add("spo2", spo2);
        phys.patientData.Add("etco2", etco2);
        phys.patientData.Add("glucose", glucose);
        phys.patientData.Add("bpSystolic", bpSystolic);
        phys.patientData.Add("bpDiastolic", bpDiastolic);
        phys.patientData.Add("painScale", painScale);
        phys.patientData.Add("dissociationSedation", dissociationSedation);
        phys.patientData.Add("fullSedation", fullSedation);
        phys.patientData.Add("painMedEffectiveness", painMedEffectiveness);
        phys.patientData.Add("oxygenEffectiveness", oxygenEffectiveness);
        // nitroRelief caps the pain relief from nitroglycerin at 4 points in CalculatePain.
        phys.patientData.Add("nitroRelief", 4);
        phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);
        phys.patientData.Add("nausea", nausea);
        phys.patientData.Add("painMedNausea", painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);
        phys.patientData.Add("fluidfactor", fluidFactor);
        phys.patientData.Add("breathEffectiveness", 10f);
        phys.patientData.Add("bvmEffectiveness", 10f);
        phys.patientData.Add("oxygenSatUnresponsive", 82f);
        // With a factor of 1, each reserve point below the maximum adds one bpm, but only once the
        // reserve is under 100.
        phys.patientData.Add("spo2TachycardiaFactor", 1f);
        // Random value from 1 to 39. Defibrillate needs the oxygen reserve above this value plus
        // 10 before a shock can restore circulation.
        phys.patientData.Add("oxygenReserveLimit", UnityEngine.Random.Range(1, 40));
        phys.patientData.Add("spo2Strength", UnityEngine.Random.Range(70, 99));
        phys.patientData.Add("sinusLimit", 90);
        // Vagal drops start at zero and are raised and lowered by CarotidMassage; heart rate and
        // systolic pressure subtract them on every tick.
        phys.patientData.Add("vagalBPDrop", 0);
        phys.patientData.Add("vagalPulseDrop", 0);
        phys.patientData.Add("peepMultiplier", 0);
        // An endotracheal tube at depth 25 or more halves the ETCO2 reading in CalculateEndTidal.
        phys.patientData.Add("maxTubeDepth", 25);
        phys.patientData.Add("minTubeDepth", 21);
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);
        // Each lung region, the heart and the stomach start at volume 100 in phys.lungVolume.
        phys.lungVolume["lungUpperLeft"] = 100;
        phys.lungVolume["lungUpperRight"] = 100;
        phys.lungVolume["lungLowerLeft"] = 100;
        phys.lungVolume["lungLowerRight"] = 100;
        phys.lungVolume["heart"] = 100;
        phys.lungVolume["stomach"] = 100;

        // ECG Data
        ecgData["NSR"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
        ecgData["SinusTach"] = "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.212,-0.17,-0.03,0.065,0.075,0.068,-0.028,-0.052";
        // Shock artifact that Cardiovert and Defibrillate draw through CreateECG("Shock").
        ecgData["Shock"] = "0.00,0.00,2.00,2.00,2.00,2.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
        ecgData["Agonal"] = "0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04";
        ecgData["AFlutter"] = "0.065,0.075,0.068,-0.028";
        ecgData["PacedBeat"] = "1.5,-1.5,0,-0.037,-0.327,-0.614,-0.752,-0.568,-0.344,-0.136,0.080QRS,0.111,0.131,0.164,0.217,0.273,0.326,0.461,0.498,0.489,0.474,0.399,0.309,0.235,0.162,0.098,0.036,0.018,0.029,0.041,0.033,0.023,-0.003,-0.025,-0.031,-0.031";
        ecgData["cpr"] = "0.034,0.069,0.103,0.143,0.184,0.252,0.340,0.433,0.495,0.535,0.565,0.578,0.591,0.604,0.617,0.630,0.641,0.647,0.641,0.631,0.620,0.590,0.560,0.510,0.280,0.137,0.015,-0.057";
        ecgData["Asystole"] = "0.00,0.00,0.00";
        ecgData["PacedLeadI"] = "0.7,-0.7,0.000,-0.007,0.011,0.120,0.187,0.171,0.077,0.020,0.003,-0.004,-0.010,-0.010,-0.010,-0.010,-0.010,-0.010,-0.010,-0.015,-0.021,-0.017,-0.012,-0.007,-0.001,0.000,-0.001,-0.002,-0.004,-0.005,-0.007,-0.009,-0.010,0,0,0";
        ecgData["PacedLeadII"] = "0.7,-0.7,0,-0.037,-0.327,-0.614,-0.752,-0.568,-0.344,-0.136,0.080,0.111,0.131,0.164,0.217,0.273,0.326,0.461,0.498,0.489,0.474,0.399,0.309,0.235,0.162,0.098,0.036,0.018,0.029,0.041,0.033,0.023,-0.003,-0.025,-0.031,-0.031";
        ecgData["PacedLeadIII"] = "0.7,-0.7,0,-0.042,-0.457,-0.861,-0.856,-0.734,-0.460,-0.094,0.049,0.079,0.129,0.154,0.189,0.276,0.363,0.471,0.482,0.479,0.439,0.337,0.264,0.177,0.109,0.057,0.004,-0.010,-0.002,0.006,0.005,-0.018,-0.053,-0.082,-0.059,-0.032,-0.005";
        ecgData["PacedaVR"] = "0.7,-0.7,-0.003,0.086,0.210,0.245,0.171,0.080,0.043,-0.029,-0.058,-0.072,-0.084,-0.094,-0.094,-0.167,-0.197,-0.227,-0.291,-0.271,-0.201,-0.145,-0.116,-0.099,-0.084,-0.093,-0.068,-0.040,-0.017,-0.006,0.002,0.007,0.010,0.010,0.010,0.010";
        ecgData["PacedaVL"] = "0.7,-0.7,0.047,0.239,0.450,0.510,0.480,0.309,0.142,0.018,-0.042,-0.086,-0.103,-0.116,-0.123,-0.151,-0.227,-0.284,-0.302,-0.288,-0.238,-0.184,-0.125,-0.073,-0.052,-0.052,-0.052,-0.052,-0.045,-0.022,0.003,0.008,0.010,0.003,-0.018,-0.027";
        ecgData["PacedaVF"] = "0.7,-0.7,-0.019,-0.308,-0.621,-0.759,-0.666,-0.418,-0.176,0.080,0.146,0.183,0.198,0.214,0.225,0.345,0.432,0.566,0.590,0.556,0.380,0.233,0.192,0.152,0.119,0.114,0.108,0.086,0.039,-0.005,-0.021,-0.021,-0.007,0.008,0.023,0.044";
        ecgData["PacedV1"] = "0.7,-0.7,-0.056,-0.085,-0.094,-0.078,-0.156,-0.366,-0.260,-0.103,-0.041,-0.001,0.000,-0.043,-0.097,-0.083,-0.083,-0.083,-0.083,-0.031,-0.031,-0.031,-0.059,-0.084,-0.091,-0.089,-0.073,-0.032,0.003,0.032,0.014,-0.060,-0.073,-0.066,-0.054,-0.047";
        ecgData["PacedV2"] = "0.7,-0.7,-0.094,-0.341,-0.422,-0.354,-0.301,-0.424,-0.280,-0.018,0.031,0.040,0.049,0.064,0.105,0.174,0.248,0.300,0.323,0.309,0.215,0.095,0.058,0.042,0.042,0.042,0.042,0.042,0.042,0.042,0.018,-0.043,-0.048,-0.050,-0.035,-0.020";
        ecgData["PacedV3"] = "0.7,-0.7,-0.508,-0.916,-0.994,-0.956,-0.997,-0.841,-0.355,-0.042,0.092,0.141,0.168,0.216,0.310,0.504,0.642,0.753,0.786,0.749,0.507,0.365,0.197,0.131,0.108,0.085,0.049,0.042,0.042,0.017,-0.031,-0.036,-0.041,-0.042,-0.036,-0.025";
        ecgData["PacedV4"] = "0.7,-0.7,-0.274,-1.093,-1.296,-1.196,-1.088,-0.872,-0.437,0.073,0.198,0.223,0.286,0.373,0.564,0.705,0.858,0.946,0.957,0.712,0.478,0.322,0.196,0.146,0.118,0.114,0.092,0.064,0.021,-0.008,-0.001,0.004,0.008,0.009,0.005,0.002";
        ecgData["PacedV5"] = "0.7,-0.7,-0.023,-1.160,-1.331,-1.233,-1.029,-0.846,-0.443,0.081,0.144,0.159,0.176,0.293,0.406,0.551,0.725,0.806,0.794,0.716,0.455,0.320,0.202,0.185,0.166,0.125,0.076,0.057,0.026,-0.006,-0.004,0.003,0.010,0.010,0.009,0.004";
        ecgData["PacedV6"] = "0.7,-0.7,-0.004,-0.001,0.112,0.209,0.243,0.085,-0.001,-0.010,-0.010,-0.010,-0.010,-0.003,0.019,0.042,0.047,0.045,0.001,-0.027,-0.031,-0.022,0.000,0.014,0.020,0.003,-0.018,-0.031,-0.032,-0.041,-0.035,-0.024,-0.012,-0.019,-0.030,-0.044";
    }

    ////////////////////////
    /// Utility
    ////////////////////////

    public string GetECGData(string ecgRhythm)
    {
        // Returns the stored text for a rhythm key, except for the two second-degree block names,
        // which are rebuilt on every call to form one beat of the block cycle. Each call advances
        // avBlock, so the cycle position depends on how often this is called. Any other key must
        // already exist in ecgData, or the Dictionary indexer throws KeyNotFoundException.
        if (ecgRhythm == "2nd Degree AV Block Type I")
        {
            // The P wave is written fresh for every lead, which discards the previous beat's
            // appended samples, so the strings never grow across calls.
            ecgData["2nd Degree AV Block Type I"] = "0.000,0.029,0.116,0.124,0.116,0.052,-0.010,-0.010";
            ecgData["LeadI"] = "0.000,0.010,0.044,0.062,0.062,0.017,-0.001,-0.010";
            ecgData["LeadII"] = "0.000,0.029,0.116,0.124,0.116,0.052,-0.010,-0.010";
            ecgData["LeadIII"] = "0.000,0.008,0.057,0.083,0.082,0.048,0.016,0.00";
            ecgData["aVR"] = "0.000,-0.054,-0.066,-0.062,-0.009,0.011,0.0,0.0";
            ecgData["aVL"] = "0.000,0.000,0.034,0.052,0.029,0.010,0.003,0.00";
            ecgData["aVF"] = "0.000,0.030,0.063,0.091,0.085,0.075,0.029,0.00";
            ecgData["V1"] = "0.000,0.042,0.013,-0.109,-0.093,-0.062,-0.006,0.00";
            ecgData["V2"] = "0.000,0.042,0.062,-0.028,-0.083,-0.042,-0.022,-0.010";
            ecgData["V3"] = "0.000,0.020,0.064,0.053,0.006,0.000,0.000,0.00";
            ecgData["V4"] = "0.000,0.040,0.042,0.041,0.028,0.017,0.009,0.001";
            ecgData["V5"] = "0.000,0.040,0.050,0.052,0.038,0.017,0.001,0.00";
            ecgData["V6"] = "0.000,0.030,0.063,0.079,0.083,0.062,0.024,0.00";
            // On the last beat of the cycle, a long flat segment is appended instead of a complex
            // (the dropped beat), and the cycle restarts at 1.
            if (avBlock == avBlockRatio)
            {
                ecgData["2nd Degree AV Block Type I"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                ecgData["LeadI"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                ecgData["LeadII"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                ecgData["LeadIII"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                ecgData["aVR"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                ecgData["aVL"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                ecgData["aVF"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                ecgData["V1"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                ecgData["V2"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                ecgData["V3"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                ecgData["V4"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                ecgData["V5"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                ecgData["V6"] += ",0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
                avBlock = 1;
                return ecgData[ecgRhythm];
            }
            // On conducted beats, the flat gap after the P wave grows by four samples per
            // position, so the delay before the complex lengthens beat by beat. With ratio 4,
            // beats one to three get 4, 8 and 12 extra samples, and beat four is dropped.
            for (int i = 0; i < avBlock; i++)
            {
                ecgData["2nd Degree AV Block Type I"] += ",0.00,0.00,0.00,0.00";
                ecgData["LeadI"] += ",0.00,0.00,0.00,0.00";
                ecgData["LeadII"] += ",0.00,0.00,0.00,0.00";
                ecgData["LeadIII"] += ",0.00,0.00,0.00,0.00";
                ecgData["aVR"] += ",0.00,0.00,0.00,0.00";
                ecgData["aVL"] += ",0.00,0.00,0.00,0.00";
                ecgData["aVF"] += ",0.00,0.00,0.00,0.00";
                ecgData["V1"] += ",0.00,0.00,0.00,0.00";
                ecgData["V2"] += ",0.00,0.00,0.00,0.00";
                ecgData["V3"] += ",0.00,0.00,0.00,0.00";
                ecgData["V4"] += ",0.00,0.00,0.00,0.00";
                ecgData["V5"] += ",0.00,0.00,0.00,0.00";
                ecgData["V6"] += ",0.00,0.00,0.00,0.00";
            }
            // The conducted complex reuses the junctional samples for each lead. Only the
            // rhythm-named entry carries the QRS suffix on one sample.
            ecgData["2nd Degree AV Block Type I"] += ",0.000,0.000,0.000,0.062,0.937QRS,0.729,0.113,0.080,0.056,0.031,0.010,-0.001,-0.012,-0.022,-0.012,0.003,0.020,0.041,0.062,0.089,0.123,0.158,0.204,0.193,0.162,0.133,0.100,0.064,0.048,0.037,0.037,0.037,0.037,0.037";
            ecgData["LeadI"] += ",0.000,0.000,0.047,0.318,0.282,0.018,0.011,0.011,0.011,0.007,0.000,-0.004,-0.009,-0.015,-0.025,-0.034,-0.017,0.002,0.021,0.043,0.077,0.109,0.138,0.148,0.124,0.065,0.022,0.005,-0.004,-0.014,-0.022,-0.016,-0.010,0";
            ecgData["LeadII"] += ",0.000,0.000,0.000,0.062,0.937,0.729,0.113,0.080,0.056,0.031,0.010,-0.001,-0.012,-0.022,-0.012,0.003,0.020,0.041,0.062,0.089,0.123,0.158,0.204,0.193,0.162,0.133,0.100,0.064,0.048,0.037,0.037,0.037,0.037,0.037";
            ecgData["LeadIII"] += ",0.000,-0.006,-0.011,-0.052,0.667,0.654,0.134,0.058,0.042,0.025,0.000,-0.007,0.003,0.013,0.024,0.035,0.044,0.054,0.063,0.076,0.085,0.085,0.085,0.083,0.043,0.005,0.000,0.000,0.000,0.002,0.004,0.006,0.008,0.010";
            ecgData["aVR"] += ",0.000,-0.006,-0.012,-0.019,0.006,0.322,0.313,0.113,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,-0.006,-0.034,-0.062,-0.091,-0.119,-0.147,-0.135,-0.096,-0.056,-0.017,0.00,0.00,0.00,0.00,0.00";
            ecgData["aVL"] += ",0.000,0.000,0.000,0.000,0.000,0.608,1.104,0.287,0.024,0.023,0.022,0.021,0.020,0.019,0.019,0.018,0.017,0.016,0.015,0.014,0.013,0.012,0.035,0.065,0.095,0.122,0.122,0.101,0.067,0.034,0.024,0.024,0.024";
            ecgData["aVF"] += ",0.000,0.008,0.015,0.023,-0.012,-0.056,0.742,0.122,0.018,-0.018,-0.012,0.000,0.000,-0.006,-0.012,-0.012,-0.012,-0.012,0.005,0.030,0.058,0.086,0.111,0.122,0.122,0.122,0.101,0.071,0.054,0.043,0.032,0.012,0.012,0.017";
            ecgData["V1"] += ",0.000,0.030,0.217,-0.395,-0.428,-0.055,0.053,0.083,0.095,0.074,0.020,0.012,0.012,0.010,0.003,-0.004,-0.011,-0.034,-0.081,-0.145,-0.202,-0.275,-0.314,-0.310,-0.122,0.030,0.080,0.100,0.109,0.101,0.086,0.065,0.053,0.0";
            ecgData["V2"] += ",0.000,0.012,0.046,-0.779,-0.639,-0.046,0.019,0.058,0.070,0.021,-0.005,-0.011,-0.004,0.006,0.011,0.008,0.004,0.001,-0.026,-0.065,-0.145,-0.202,-0.207,-0.170,-0.046,0.037,0.095,0.110,0.110,0.102,0.083,0.065,0.052,0.027";
            ecgData["V3"] += ",0.000,0.105,0.497,-0.009,-0.285,0.030,0.045,0.110,0.110,0.034,0.024,0.024,0.025,0.031,0.036,0.042,0.048,0.054,0.059,0.049,0.029,-0.004,-0.012,-0.009,0.041,0.099,0.113,0.125,0.132,0.134,0.134,0.110,0.091,0.069";
            ecgData["V4"] += ",0.000,0.001,0.026,0.354,0.868,0.413,0.023,0.014,0.003,0.009,0.010,0.006,0.002,0.000,0.000,0.000,0.033,0.070,0.093,0.114,0.134,0.134,0.125,0.112,0.096,0.081,0.066,0.047,0.037,0.037,0.039,0.042,0.046,0.049";
            ecgData["V5"] += ",0.000,0.010,0.028,0.144,0.965,0.990,0.098,0.063,0.041,0.022,0.012,0.012,0.012,0.012,0.012,0.012,0.045,0.079,0.115,0.151,0.191,0.234,0.269,0.281,0.229,0.181,0.135,0.105,0.094,0.086,0.089,0.07,0.04,0.01";
            ecgData["V6"] += ",0.000,0.005,0.010,0.357,0.974,0.927,0.106,0.041,0.009,0.000,0.000,0.000,0.000,0.000,0.000,0.011,0.030,0.055,0.082,0.112,0.143,0.184,0.225,0.243,0.223,0.178,0.149,0.114,0.071,0.061,0.061,0.061,0.050,0.039";
            // Advances to the next position; the dropped-beat branch above resets instead.
            avBlock++;
        }
        else if (ecgRhythm == "2nd Degree AV Block Type II")
        {
            // Type II uses the same P wave plus two flat samples on every beat, so the delay
            // before conducted complexes never changes.
            ecgData["2nd Degree AV Block Type II"] = "0.000,0.029,0.116,0.124,0.116,0.052,-0.010,-0.010,0.00,0.00";
            ecgData["LeadI"] = "0.000,0.010,0.044,0.062,0.062,0.017,-0.001,-0.010,0.00,0.00";
            ecgData["LeadII"] = "0.000,0.029,0.116,0.124,0.116,0.052,-0.010,-0.010,0.00,0.00";
            ecgData["LeadIII"] = "0.000,0.008,0.057,0.083,0.082,0.048,0.016,0.00,0.00,0.00";
            ecgData["aVR"] = "0.000,-0.054,-0.066,-0.062,-0.009,0.011,0.0,0.0,0.00,0.00";
            ecgData["aVL"] = "0.000,0.000,0.034,0.052,0.029,0.010,0.003,0.00,0.00,0.00";
            ecgData["aVF"] = "0.000,0.030,0.063,0.091,0.085,0.075,0.029,0.00,0.00,0.00";
            ecgData["V1"] = "0.000,0.042,0.013,-0.109,-0.093,-0.062,-0.006,0.00,0.00,0.00";
            ecgData["V2"] = "0.000,0.042,0.062,-0.028,-0.083,-0.042,-0.022,-0.010,0.00,0.00";
            ecgData["V3"] = "0.000,0.020,0.064,0.053,0.006,0.000,0.000,0.00,0.00,0.00";
            ecgData["V4"] = "0.000,0.040,0.042,0.041,0.028,0.017,0.009,0.001,0.00,0.00";
            ecgData["V5"] = "0.000,0.040,0.050,0.052,0.038,0.017,0.001,0.00,0.00,0.00";
            ecgData["V6"] = "0.000,0.030,0.063,0.079,0.083,0.062,0.024,0.00,0.00,0.00";

            // The beat at position avBlockRatio is the P wave alone: with ratio 2 every second
            // beat drops, with ratio 3 every third.
            if (avBlock == avBlockRatio)
            {
                avBlock = 1;
                return ecgData[ecgRhythm];
            }
            ecgData["2nd Degree AV Block Type II"] += ",0.000,0.000,0.000,0.062,0.937QRS,0.729,0.113,0.080,0.056,0.031,0.010,-0.001,-0.012,-0.022,-0.012,0.003,0.020,0.041,0.062,0.089,0.123,0.158,0.204,0.193,0.162,0.133,0.100,0.064,0.048,0.037,0.037,0.037,0.037,0.037";
            ecgData["LeadI"] += ",0.000,0.000,0.047,0.318,0.282,0.018,0.011,0.011,0.011,0.007,0.000,-0.004,-0.009,-0.015,-0.025,-0.034,-0.017,0.002,0.021,0.043,0.077,0.109,0.138,0.148,0.124,0.065,0.022,0.005,-0.004,-0.014,-0.022,-0.016,-0.010,0";
            ecgData["LeadII"] += ",0.000,0.000,0.000,0.062,0.937,0.729,0.113,0.080,0.056,0.031,0.010,-0.001,-0.012,-0.022,-0.012,0.003,0.020,0.041,0.062,0.089,0.123,0.158,0.204,0.193,0.162,0.133,0.100,0.064,0.048,0.037,0.037,0.037,0.037,0.037";
            ecgData["LeadIII"] += ",0.000,-0.006,-0.011,-0.052,0.667,0.654,0.134,0.058,0.042,0.025,0.000,-0.007,0.003,0.013,0.024,0.035,0.044,0.054,0.063,0.076,0.085,0.085,0.085,0.083,0.043,0.005,0.000,0.000,0.000,0.002,0.004,0.006,0.008,0.010";
            ecgData["aVR"] += ",0.000,-0.006,-0.012,-0.019,0.006,0.322,0.313,0.113,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,-0.006,-0.034,-0.062,-0.091,-0.119,-0.147,-0.135,-0.096,-0.056,-0.017,0.00,0.00,0.00,0.00,0.00";
            ecgData["aVL"] += ",0.000,0.000,0.000,0.000,0.000,0.608,1.104,0.287,0.024,0.023,0.022,0.021,0.020,0.019,0.019,0.018,0.017,0.016,0.015,0.014,0.013,0.012,0.035,0.065,0.095,0.122,0.122,0.101,0.067,0.034,0.024,0.024,0.024";
            ecgData["aVF"] += ",0.000,0.008,0.015,0.023,-0.012,-0.056,0.742,0.122,0.018,-0.018,-0.012,0.000,0.000,-0.006,-0.012,-0.012,-0.012,-0.012,0.005,0.030,0.058,0.086,0.111,0.122,0.122,0.122,0.101,0.071,0.054,0.043,0.032,0.012,0.012,0.017";
            ecgData["V1"] += ",0.000,0.030,0.217,-0.395,-0.428,-0.055,0.053,0.083,0.095,0.074,0.020,0.012,0.012,0.010,0.003,-0.004,-0.011,-0.034,-0.081,-0.145,-0.202,-0.275,-0.314,-0.310,-0.122,0.030,0.080,0.100,0.109,0.101,0.086,0.065,0.053,0.0";
            ecgData["V2"] += ",0.000,0.012,0.046,-0.779,-0.639,-0.046,0.019,0.058,0.070,0.021,-0.005,-0.011,-0.004,0.006,0.011,0.008,0.004,0.001,-0.026,-0.065,-0.145,-0.202,-0.207,-0.170,-0.046,0.037,0.095,0.110,0.110,0.102,0.083,0.065,0.052,0.027";
            ecgData["V3"] += ",0.000,0.105,0.497,-0.009,-0.285,0.030,0.045,0.110,0.110,0.034,0.024,0.024,0.025,0.031,0.036,0.042,0.048,0.054,0.059,0.049,0.029,-0.004,-0.012,-0.009,0.041,0.099,0.113,0.125,0.132,0.134,0.134,0.110,0.091,0.069";
            ecgData["V4"] += ",0.000,0.001,0.026,0.354,0.868,0.413,0.023,0.014,0.003,0.009,0.010,0.006,0.002,0.000,0.000,0.000,0.033,0.070,0.093,0.114,0.134,0.134,0.125,0.112,0.096,0.081,0.066,0.047,0.037,0.037,0.039,0.042,0.046,0.049";
            ecgData["V5"] += ",0.000,0.010,0.028,0.144,0.965,0.990,0.098,0.063,0.041,0.022,0.012,0.012,0.012,0.012,0.012,0.012,0.045,0.079,0.115,0.151,0.191,0.234,0.269,0.281,0.229,0.181,0.135,0.105,0.094,0.086,0.089,0.07,0.04,0.01";
            ecgData["V6"] += ",0.000,0.005,0.010,0.357,0.974,0.927,0.106,0.041,0.009,0.000,0.000,0.000,0.000,0.000,0.000,0.011,0.030,0.055,0.082,0.112,0.143,0.184,0.225,0.243,0.223,0.178,0.149,0.114,0.071,0.061,0.061,0.061,0.050,0.039";
            avBlock++;
        }

        // Rhythms other than the two blocks come straight from ecgData.
        return ecgData[ecgRhythm];
    }

    /// <summary>
    /// Returns this object's LOC field, not phys.LOC; CalculateLOC uses it as the limit on
    /// improvement.
    /// </summary>
    public string GetLOC()
    {
        return LOC;
    }

    /// <summary>
    /// Text prepared by InitializeScenario; it is null before that runs.
    /// </summary>
    public string GetDispatch()
    {
        return dispatchInfo;
    }

    /// <summary>
    /// Computes the target capnography value from the baseline etco2 and phys.actualRespRate;
    /// CalculateEndTidal moves the live reading toward it. Without an ETT or i-gel, any rate from
    /// 10 to 20 gives the baseline. With one of them applied, only exactly 10 does, and every
    /// breath away from 10 shifts the result.
    /// </summary>
    public float GetETCO2()
    {
        float calcetco2 = 0;
        if (!phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("igel"))
        {
            // The normal range returns the baseline unchanged.
            if (phys.actualRespRate >= 10 && phys.actualRespRate <= 20)
            {
                calcetco2 = etco2;
            }
            else if (phys.actualRespRate < 10 && phys.actualRespRate >= 8)
            {
                // Slow breathing raises the value by 2 for each breath below 10, clamped to 2–100:
                // at 6 breaths a baseline of 40 becomes 48. The next branch applies the same
                // formula below 8, including negative rates.
                calcetco2 = Mathf.Clamp(etco2 + (10 - phys.actualRespRate) * 2, 2, 100);
            }
            else if (phys.actualRespRate < 8 && phys.actualRespRate != 0)
            {
                calcetco2 = Mathf.Clamp(etco2 + (10 - phys.actualRespRate) * 2, 2, 100);
            }
            else if (phys.actualRespRate > 20)
            {
                // Fast breathing lowers the value by 1 for each breath above 20: 26 breaths turn
                // 40 into 34.
                calcetco2 = Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 20), 2, 100);
            }
            else if (phys.actualRespRate == 0)
            {
                // No breathing adds the 23–42 etco2Factor all at once, so a baseline of 40 with a
                // factor of 30 becomes 70.
                calcetco2 = Mathf.Clamp(etco2 + etco2Factor, 2, 100);
            }

            return calcetco2;
        }
        else
        {
            // With an advanced airway the reference rate is 10: 8 breaths give the baseline plus 4
            // and 14 give the baseline minus 4, both clamped to 2–100.
            if (phys.actualRespRate == 10)
            {
                return etco2;
            }
            else if (phys.actualRespRate < 10)
            {
                return Mathf.Clamp(etco2 + (10 - phys.actualRespRate) * 2, 2, 100);
            }
            else if (phys.actualRespRate > 10)
            {
                return Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 10), 2, 100);
            }
        }

        return 0;
    }

    ////////////////////////
    /// History
    ////////////////////////

    public string Question(string theQuestion)
    {
        // Maps a question key to its text answer, and keys that are not listed return null. "Time"
        // returns the weekday name from the local clock. "Weigh" and "HowOld" are composed on each
        // call from the weight field and the stored age.
        if (theQuestion == "WhatHappened")
        {
            return question_WhatHappened;
        }
        if (theQuestion == "Symptoms")
        {
            return question_Symptoms;
        }
        if (theQuestion == "SymptomsStart")
        {
            return question_SymptomsStart;
        }
        if (theQuestion == "Allergies")
        {
            return question_Allergies;
        }
        if (theQuestion == "Medications")
        {
            return question_Medications;
        }
        if (theQuestion == "MedicalConditions")
        {
            return question_MedicalConditions;
        }
        if (theQuestion == "OralIntake")
        {
            return question_OralIntake;
        }
        if (theQuestion == "Location")
        {
            return question_Location;
        }
        if (theQuestion == "Person")
        {
            return question_Person;
        }
        if (theQuestion == "Time")
        {
            return DateTime.Now.DayOfWeek.ToString();
        }
        if (theQuestion == "DoingStart")
        {
            return question_DoingStart;
        }
        if (theQuestion == "PainStart")
        {
            return question_PainStart;
        }
        if (theQuestion == "BetterWorse")
        {
            return question_BetterWorse;
        }
        if (theQuestion == "Radiate")
        {
            return question_Radiate;
        }
        if (theQuestion == "DescribePain")
        {
            return question_DescribePain;
        }
        if (theQuestion == "Weigh")
        {
            return "I weigh " + weight.ToString();
        }
        if (theQuestion == "HowOld")
        {
            return "I am " + phys.patientData["patientAge"].ToString() + " years old";
        }

        return null;
    }

    /// <summary>
    /// Uses the same keys as Question but returns '|'-separated phrases for speech. Weigh and
    /// HowOld split their numbers into spoken pieces, and unknown keys return null.
    /// </summary>
    public string QuestionVoice(string theQuestion)
    {
        if (theQuestion == "WhatHappened")
        {
            return voice_WhatHappened;
        }
        if (theQuestion == "Symptoms")
        {
            return voice_Symptoms;
        }
        if (theQuestion == "SymptomsStart")
        {
            return voice_SymptomsStart;
        }
        if (theQuestion == "Allergies")
        {
            return voice_Allergies;
        }
        if (theQuestion == "Medications")
        {
            return voice_Medications;
        }
        if (theQuestion == "MedicalConditions")
        {
            return voice_MedicalConditions;
        }
        if (theQuestion == "OralIntake")
        {
            return voice_OralIntake;
        }
        if (theQuestion == "Location")
        {
            return voice_Location;
        }
        if (theQuestion == "Person")
        {
            return voice_Person;
        }
        if (theQuestion == "Time")
        {
            return DateTime.Now.DayOfWeek.ToString();
        }
        if (theQuestion == "DoingStart")
        {
            return voice_DoingStart;
        }
        if (theQuestion == "PainStart")
        {
            return voice_PainStart;
        }
        if (theQuestion == "BetterWorse")
        {
            return voice_BetterWorse;
        }
        if (theQuestion == "Radiate")
        {
            return voice_Radiate;
        }
        if (theQuestion == "DescribePain")
        {
            return voice_DescribePain;
        }
        if(theQuestion == "Weigh")
        {
            // Splits the weight's digits into tens and units pieces: "84" becomes "80|4" and "70"
            // stays "70".
            string newNum = "";
            string checkNum = weight.ToString();
            string somethingElse = "";

            // Three-digit weights become hundreds plus the rest. "115" gives "1|hundred|15"
            // because a teen is kept whole, "125" gives "1|hundred|20|5", and "105" gives
            // "1|hundred|5".
            if (checkNum.Length == 3)
            {
                string hundreds = "";

                if (checkNum.Substring(2, 1) != "0" && checkNum.Substring(1, 1) != "1")
                    somethingElse = "|" + checkNum.Substring(2, 1);
                if (checkNum.Substring(1, 1) != "0" && checkNum.Substring(1, 1) != "1")
                    hundreds = "|" + checkNum.Substring(1, 1) + "0";
                else if (checkNum.Substring(1, 1) == "1")
                    hundreds = "|" + checkNum.Substring(1, 2);

                newNum = checkNum.Substring(0, 1) + "|hundred" + hundreds + somethingElse;
            }
            else if (checkNum.Length == 2)
            {
                // The units digit is spoken only when it is non-zero, so "40" stays "40" instead
                // of becoming "40|0".
                if (checkNum.Substring(1, 1) != "0")
                {
                    somethingElse = "|" + checkNum.Substring(1, 1);
                }
                newNum = checkNum.Substring(0, 1) + "0" + somethingElse;
            }
            else if (checkNum.Length == 1)
            {
                newNum = checkNum;
            }

            return "I|weigh|" + newNum + "|kilograms";
        }
        if (theQuestion == "HowOld")
        {
            string newNum = "";
            string checkNum = phys.patientData["patientAge"].ToString();
            string somethingElse = "";

            // Age is 35–69, so only the two-digit path runs: 47 becomes "40|7".
            if (checkNum.Length == 2)
            {
                if (checkNum.Substring(1, 1) != "0")
                {
                    somethingElse = "|" + checkNum.Substring(1, 1);
                }
                newNum = checkNum.Substring(0, 1) + "0" + somethingElse;
            }
            else if (checkNum.Length == 1)
            {
                newNum = checkNum;
            }

            return "I|am|" + newNum + "|years|old";
        }

        return null;
    }

    ////////////////////////
    /// Physiology
    ////////////////////////

    public void SimulatePhysiology()
    {
        // The order matters. Heart rate comes first because the blood pressure and oxygen steps
        // read phys.heartRate, and pressure and SpO2 come before CalculateLOC, which compares both
        // against thresholds. Most steps rebuild their live value from the patientData baselines
        // rather than from last tick's value, so an effect lasts only while its cause persists.
        // The oxygen reserve and ETCO2 are the exceptions: they carry over from tick to tick.
        CalculateHeartRate();
        CalculateRespRate();
        CalculateBloodPressure();
        CalculateOxygenSaturation();
        CalculateEndTidal();
        CalculateLOC();
        CalculateParalyzed();
        CalculateRhythm();
        CalculatePain();
        CalculateNausea();
    }

    /// <summary>
    /// Sets the live heart rate to the baseline patientData["heartRate"] plus a sum of drug,
    /// hypoxia and vagal modifiers, clamped to 0–240. It is recomputed from scratch on every tick,
    /// so each drug's effect follows its currentDose on phys.drugsList.
    /// </summary>
    private void CalculateHeartRate()
    {
        // An arrest rhythm holds the live rate at zero.
        if (phys.heartRate == 0 && (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF" || phys.currentRhythm == "Asystole" || phys.currentRhythm == "cpr"))
        {
            return;
        }
        float hrModifier = 0f;
        foreach (Drug drugGiven in phys.drugsList)
        {
            if (drugGiven.drugName == "Epinephrine" && drugGiven.route == "IV")
            {
                // IV epinephrine adds 1000 × the current dose, at most 15, so a dose of 0.01 adds
                // 10 bpm.
                hrModifier += Mathf.Clamp(drugGiven.currentDose * 1000, 0, 15);
            }
            if (drugGiven.drugName == "Epinephrine" && drugGiven.route == "Pump")
            {
                // Pump epinephrine is banded by dose against thresholds scaled by weight and
                // divided by 6, and each higher band closes more of the gap up to 160. For 80 kg
                // the top band starts at 0.00019 × 80 / 6 ≈ 0.00253, and a baseline of 40 then
                // gains the full 120.
                if (drugGiven.currentDose >= 0.00019 * weight / 6)
                {
                    hrModifier += (160 - phys.patientData["heartRate"]);
                }
                else if (drugGiven.currentDose >= 0.00014 * weight / 6)
                {
                    hrModifier += (160 - phys.patientData["heartRate"]) / 2;
                }
                else if (drugGiven.currentDose >= 0.00012 * weight / 6)
                {
                    hrModifier += (160 - phys.patientData["heartRate"]) / 3;
                }
                else if (drugGiven.currentDose >= 0.00011 * weight / 6)
                {
                    hrModifier += (160 - phys.patientData["heartRate"]) / 4;
                }
                else if (drugGiven.currentDose >= 0.00009 * weight / 6)
                {
                    hrModifier += (160 - phys.patientData["heartRate"]) / 5;
                }
                else if (drugGiven.currentDose >= 0.00008 * weight / 6)
                {
                    hrModifier += (160 - phys.patientData["heartRate"]) / 6;
                }
                else if (drugGiven.currentDose >= 0.00006 * weight / 6)
                {
                    hrModifier += (160 - phys.patientData["heartRate"]) / 7;
                }
                else if (drugGiven.currentDose >= 0.00004 * weight / 6)
                {
                    hrModifier += (160 - phys.patientData["heartRate"]) / 8;
                }
                else if (drugGiven.currentDose >= 0.00002 * weight / 6)
                {
                    hrModifier += (160 - phys.patientData["heartRate"]) / 9;
                }
                else if (drugGiven.currentDose >= 0.00001 * weight / 6)
                {
                    hrModifier += (160 - phys.patientData["heartRate"]) / 10;
                }
            }
            if (drugGiven.drugName == "Norepinephrine" && drugGiven.route == "Pump")
            {
                // The norepinephrine dose is normalized as dose / weight × 6. Below 0.0003 it
                // slows the rate by 3, from 0.0005 to under 0.001 it adds 5, and at 0.001 or more
                // it adds 10. From 0.0003 to under 0.0005 it has no effect.
                float dblDose = drugGiven.currentDose / weight * 6;
                if (dblDose < 0.0003)
                {
                    hrModifier -= 3;
                }
                if (dblDose >= 0.0005 && dblDose < 0.001f)
                {
                    hrModifier += 5;
                }
                if (dblDose >= 0.001f)
                {
                    hrModifier += 10;
                }
            }
            if (drugGiven.drugName == "Dopamine" && drugGiven.route == "Pump")
            {
                // Dopamine closes a share of the gap to 160 equal to dose × 6 / weight × 22.8,
                // with no cap. For 80 kg a dose of 0.1 gives 0.171, so a baseline of 40 gains
                // about 20.5.
                hrModifier += ((160 - phys.patientData["heartRate"]) * ((drugGiven.currentDose * 6) / weight * 22.8f));
            }
            if (drugGiven.drugName == "Salbutamol" || drugGiven.drugName == "Albuterol")
            {
                // An inhaled bronchodilator closes up to 30% of the gap to 160, with the dose
                // clamped to 0–1.
                hrModifier += ((160 - phys.patientData["heartRate"]) * (Mathf.Clamp(drugGiven.currentDose, 0f, 1f) * 0.3f));
            }
            if (drugGiven.drugName == "Lorazepam")
            {
                // Both lorazepam bands subtract a tenth of the baseline, at most 5 bpm.
                if (drugGiven.currentDose >= 1.8)
                {
                    hrModifier -= Mathf.Clamp(phys.patientData["heartRate"] / 10, 0f, 5f);
                }
                else if (drugGiven.currentDose >= 0.8)
                {
                    hrModifier -= Mathf.Clamp(phys.patientData["heartRate"] / 10, 0f, 5f);
                }
            }
        }

        // Hypoxia drives tachycardia only once the reserve is below 100. With a maximum of 120, a
        // reserve of 80 and a factor of 1, the rate rises by 40. Because the term is measured from
        // the maximum, the rise is already 21 at a reserve of 99.
        if (phys.oxygenReserve < 100)
        {
            hrModifier += (phys.maxOxygenReserve - phys.oxygenReserve) * phys.patientData["spo2TachycardiaFactor"];
        }

        // Subtracts the ramping pulse drop that CarotidMassage writes.
        hrModifier -= phys.patientData["vagalPulseDrop"];

        // The result is rounded and clamped to 0–240 before it becomes the live value.
        phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + hrModifier), 0, 240);
    }

    /// <summary>
    /// Sets the live systolic to the baseline plus drug, fluid and vagal modifiers, clamped to
    /// 0–220. The live diastolic follows as systolic minus the fixed pulse pressure, never below 0.
    /// This reads phys.heartRate, so it must run after CalculateHeartRate, and it also sets the
    /// wrist pulse flags.
    /// </summary>
    private void CalculateBloodPressure()
    {
        float calcBpSystolic = 0f;
        foreach (Drug drugGiven in phys.drugsList)
        {
            if (drugGiven.drugName == "Fentanyl")
            {
                float dblDose = drugGiven.currentDose;
                foreach (Drug item in phys.drugsList)
                {
                    if (item.drugName == "Naloxone")
                    {
                        // Each naloxone entry cancels a tenth of its own dose from the fentanyl
                        // dose, keeping the result between zero and the dose given.
                        dblDose = Mathf.Clamp(dblDose - (item.currentDose / 10), 0, drugGiven.currentDose);
                    }
                }
                // Fentanyl lowers systolic by dose / 0.01, so 0.05 subtracts 5.
                calcBpSystolic -= dblDose / 0.01f;
            }
            else if (drugGiven.drugName == "Morphine")
            {
                float dblDose = drugGiven.currentDose;
                foreach (Drug item in phys.drugsList)
                {
                    if (item.drugName == "Naloxone")
                    {
                        // Morphine is reversed by ten times the naloxone dose.
                        dblDose = Mathf.Clamp(dblDose - (item.currentDose * 10), 0, drugGiven.currentDose);
                    }
                }

                // Morphine lowers systolic by 2.2 per unit of dose, so 5 subtracts 11.
                calcBpSystolic -= (dblDose * 2.2f);
            }
            else if (drugGiven.drugName == "NitroSpray")
            {
                // Nitroglycerin spray lowers systolic by 80 per unit of dose, so 0.4 subtracts 32.
                calcBpSystolic -= drugGiven.currentDose * 80;
            }
            else if (drugGiven.drugName == "Midazolam")
            {
                // Midazolam lowers systolic by half its dose.
                calcBpSystolic -= drugGiven.currentDose / 2;
            }
            else if (drugGiven.drugName == "Salbutamol" || drugGiven.drugName == "Albuterol")
            {
                // A bronchodilator raises systolic by a quarter of the gap to 220, whatever the
                // dose, so a baseline of 80 gains 35.
                calcBpSystolic += ((220 - phys.patientData["bpSystolic"]) / 4);
            }
            else if (drugGiven.drugName == "Lorazepam")
            {
                // At 1.8 or more both lorazepam terms apply: a tenth of the baseline capped at 6,
                // plus a tenth of the baseline capped at 10.
                if (drugGiven.currentDose >= 0.8)
                {
                    calcBpSystolic -= Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0f, 6f);
                }
                if (drugGiven.currentDose >= 1.8)
                {
                    calcBpSystolic -= Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0f, 10f);
                }
            }
            else if (drugGiven.drugName == "Epinephrine" && drugGiven.route == "IV")
            {
                // IV epinephrine adds 2000 × dose, but never more than the room left below 170, so
                // 0.01 adds 20 to a baseline of 70.
                calcBpSystolic += Mathf.Clamp(drugGiven.currentDose * 2000, 0, Mathf.Clamp(170 - phys.patientData["bpSystolic"], 0, 170));
            }
            else if (drugGiven.drugName == "Epinephrine" && drugGiven.route == "Pump")
            {
                // Pump epinephrine uses the same weight-scaled bands as CalculateHeartRate, each
                // closing a share of the gap up to 220.
                if (drugGiven.currentDose >= 0.00019 * weight / 6)
                {
                    calcBpSystolic += (220 - phys.patientData["bpSystolic"]);
                }
                else if (drugGiven.currentDose >= 0.00014 * weight / 6)
                {
                    calcBpSystolic += (220 - phys.patientData["bpSystolic"]) / 2;
                }
                else if (drugGiven.currentDose >= 0.00012 * weight / 6)
                {
                    calcBpSystolic += (220 - phys.patientData["bpSystolic"]) / 3;
                }
                else if (drugGiven.currentDose >= 0.00011 * weight / 6)
                {
                    calcBpSystolic += (220 - phys.patientData["bpSystolic"]) / 4;
                }
                else if (drugGiven.currentDose >= 0.00009 * weight / 6)
                {
                    calcBpSystolic += (220 - phys.patientData["bpSystolic"]) / 5;
                }
                else if (drugGiven.currentDose >= 0.00008 * weight / 6)
                {
                    calcBpSystolic += (220 - phys.patientData["bpSystolic"]) / 6;
                }
                else if (drugGiven.currentDose >= 0.00006 * weight / 6)
                {
                    calcBpSystolic += (220 - phys.patientData["bpSystolic"]) / 7;
                }
                else if (drugGiven.currentDose >= 0.00004 * weight / 6)
                {
                    calcBpSystolic += (220 - phys.patientData["bpSystolic"]) / 8;
                }
                else if (drugGiven.currentDose >= 0.00002 * weight / 6)
                {
                    calcBpSystolic += (220 - phys.patientData["bpSystolic"]) / 9;
                }
                else if (drugGiven.currentDose >= 0.00001 * weight / 6)
                {
                    calcBpSystolic += (220 - phys.patientData["bpSystolic"]) / 10;
                }
            }
            else if (drugGiven.drugName == "Norepinephrine" && drugGiven.route == "Pump")
            {
                // Norepinephrine closes (dose / weight) × 4699 of the gap to 220. For 80 kg and
                // 0.005 that is about 0.29, so a baseline of 70 gains about 44.
                calcBpSystolic += ((220 - phys.patientData["bpSystolic"]) * ((drugGiven.currentDose / weight) * 4699));
            }
            else if (drugGiven.drugName == "Dopamine" && drugGiven.route == "Pump")
            {
                // Dopamine closes (dose × 6 / weight) × 6 of the gap to 220.
                calcBpSystolic += ((220 - phys.patientData["bpSystolic"]) * ((drugGiven.currentDose * 6) / weight * 6f));
            }
        }
        if (phys.ivFluid > 0)
        {
            // IV fluid raises systolic by volume × fluidfactor, capped at 25, so 500 units at 0.02
            // add 10.
            calcBpSystolic += Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"], 0, 25);
        }

        calcBpSystolic -= phys.patientData["vagalBPDrop"];

        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + calcBpSystolic, 0, 220));
        // The clamp keeps diastolic no higher than systolic and no lower than 0: a systolic of 15
        // with a pulse pressure of 20 gives a diastolic of 0.
        phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure, 0, phys.bpSystolic);

        // Without a heart rate there is no pressure, whatever the drugs added.
        if (phys.heartRate == 0)
        {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        // The wrist pulses are lost below 90 systolic. At 90 or above they are restored from this
        // object's own flags, and the tourniquet check then runs.
        if (phys.bpSystolic < 90)
        {
            phys.pulsePresent_WristLeft = false;
            phys.pulsePresent_WristRight = false;
        }
        else
        {
            phys.pulsePresent_WristLeft = pulsePresent_WristLeft;
            phys.pulsePresent_WristRight = pulsePresent_WristRight;
            phys.Tourniquet();
        }
    }

    /// <summary>
    /// Updates the oxygen reserve and derives SpO2 from it. The reserve gains the breath
    /// effectiveness accumulated since the last tick, which is then zeroed, and it loses the fixed
    /// drain. SpO2 is the baseline plus any device boost, scaled by reserve / 100 once the reserve
    /// is below 100.
    /// </summary>
    private void CalculateOxygenSaturation()
    {
        float calcSpo2 = 0f;
        // Only one device counts, checked in this order: non-rebreather, then nasal cannula (flow
        // capped at 6), then nebulizer (flow capped at 10).
        if (phys.appliedItems.ContainsKey("nrb"))
        {
            calcSpo2 = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nasal_cannula"))
        {
            calcSpo2 = Mathf.Clamp((float)phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0f, 6f) * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nebulizer"))
        {
            calcSpo2 = Mathf.Clamp((float)phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0f, 10f) * phys.patientData["oxygenEffectiveness"];
        }
        // In arrest, breaths count only during 30:2 CPR or unpaused continuous CPR; otherwise the
        // accumulated effectiveness is discarded.
        if (phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo") && (!phys.appliedItems.ContainsKey("cpr_continuous") || phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause))
        {
            phys.breathEffectiveness = 0;
        }

        phys.oxygenReserve += phys.breathEffectiveness;
        phys.breathEffectiveness = 0;

        // 30:2 CPR halves the drain, and integer division turns the default 5 into 2.
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            phys.oxygenReserve -= phys.oxygenReserveFactor / 2;
        }
        else
        {
            phys.oxygenReserve -= phys.oxygenReserveFactor;
        }

        // Clamped to the range from 0 to maxOxygenReserve, which is also what trims the starting
        // 200 down to 120.
        phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, phys.maxOxygenReserve);

        float reserveFactor;
        if (phys.oxygenReserve < 100)
        {
            reserveFactor = (float)phys.oxygenReserve / 100f;
        }
        else
        {
            reserveFactor = 1f;
        }

        // With a baseline of 96 and a boost of 15, a full reserve gives 111, clamped to 100. At a
        // reserve of 60 it gives 0.6 × 111 = 66.6, which rounds to 67.
        phys.spo2 = Mathf.Round(Mathf.Clamp(phys.patientData["spo2"] * reserveFactor + (calcSpo2 * reserveFactor), 0, 100f));
    }

    /// <summary>
    /// Recomputes consciousness in four passes from best to worst: Alert, Verbal, Pain,
    /// Unresponsive. Each pass can only move the result to its own level, so the worst condition
    /// that applies wins. The result is then limited by this object's LOC field and applied through
    /// phys.ChangeLOC only if it differs. This step also publishes the summed sedation score on
    /// phys.
    /// </summary>
    private void CalculateLOC()
    {
        string calcLOC = phys.LOC;
        int sedationLevel = 0;
        foreach (Drug drugGiven in phys.drugsList)
        {
            if (drugGiven.drugName == "Fentanyl")
            {
                float dblDose = drugGiven.currentDose;
                foreach (Drug item in phys.drugsList)
                {
                    if (item.drugName == "Naloxone")
                    {
                        dblDose = Mathf.Clamp(dblDose - (item.currentDose / 10), 0, drugGiven.currentDose);
                    }
                }

                // Fentanyl adds dose / 0.05, rounded and capped at 10 per entry, so 0.1 adds 2.
                sedationLevel += Mathf.Clamp(Mathf.RoundToInt((dblDose / 0.05f)), 0, 10);
            }
            else if (drugGiven.drugName == "Morphine")
            {
                float dblDose = drugGiven.currentDose;
                foreach (Drug item in phys.drugsList)
                {
                    if (item.drugName == "Naloxone")
                    {
                        dblDose = Mathf.Clamp(dblDose - (item.currentDose * 10), 0, drugGiven.currentDose);
                    }
                }

                // Morphine adds dose / 3, rounded, so 6 adds 2.
                sedationLevel += Mathf.Clamp(Mathf.RoundToInt((dblDose / 3)), 0, 10);
            }
            else if (drugGiven.drugName == "Ketamine")
            {
                // Ketamine adds 10 above 0.7 × weight and 4 above 0.5 × weight. For 80 kg that
                // means 10 for doses over 56 and 4 for doses over 40.
                if (drugGiven.currentDose > 0.7 * weight)
                {
                    sedationLevel += 10;
                }
                else if (drugGiven.currentDose > 0.5 * weight)
                {
                    sedationLevel += 4;
                }
            }
            else if (drugGiven.drugName == "Midazolam")
            {
                // Midazolam adds its rounded dose, at most 10.
                sedationLevel += Mathf.Clamp(Mathf.RoundToInt((drugGiven.currentDose)), 0, 10);
            }
            else if (drugGiven.drugName == "Haloperidol")
            {
                // Haloperidol adds half its dose, rounded, at most 3.
                sedationLevel += Mathf.Clamp(Mathf.RoundToInt((drugGiven.currentDose / 2)), 0, 3);
            }
        }

        phys.sedationLevel = sedationLevel;

        // A patient who is not Alert becomes Alert when glucose is at least 3.5, or otherwise when
        // systolic is above BPPain; the later passes can still lower the level.
        if (calcLOC != "Alert")
        {
            if (phys.glucose >= 3.5f)
            {
                calcLOC = "Alert";
            }
            else if (phys.bpSystolic > phys.patientData["BPPain"])
            {
                calcLOC = "Alert";
            }
        }

        // Glucose from 2.5 up to, but not including, 3.5 gives Verbal.
        if (calcLOC != "Verbal")
        {
            if (phys.glucose < 3.5f && phys.glucose >= 2.5f)
            {
                calcLOC = "Verbal";
            }
        }

        // Pain comes from sedation at or above dissociationSedation, glucose from 2 to under 2.5,
        // or systolic at or below BPPain.
        if (calcLOC != "Pain")
        {
            if (phys.sedationLevel >= phys.patientData["dissociationSedation"])
            {
                calcLOC = "Pain";
            }
            else if (phys.glucose < 2.5f && phys.glucose >= 2f)
            {
                calcLOC = "Pain";
            }
            else if (phys.bpSystolic <= phys.patientData["BPPain"])
            {
                calcLOC = "Pain";
            }
        }

        // Unresponsive comes from glucose under 2, sedation at or above fullSedation, glucose at
        // or below the 1.2–1.9 cut-off, systolic at or below BPUnresponsive, or SpO2 at or below
        // 82.
        if (calcLOC != "Unresponsive")
        {
            if (phys.glucose < 2f)
            {
                calcLOC = "Unresponsive";
            }
            else if (phys.sedationLevel >= phys.patientData["fullSedation"])
            {
                calcLOC = "Unresponsive";
            }
            else if (calcLOC != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"])
            {
                calcLOC = "Unresponsive";
            }
            else if (phys.bpSystolic <= phys.patientData["BPUnresponsive"])
            {
                calcLOC = "Unresponsive";
            }
            else if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"])
            {
                calcLOC = "Unresponsive";
            }
        }

        // The limit reads this object's LOC field, not phys.LOC. While that field stays "Alert",
        // the computed level passes through unchanged. Once ROSC sets it to "Unresponsive", the
        // patient cannot wake.
        if (GetLOC() == "Unresponsive")
        {
            calcLOC = "Unresponsive";
        }
        else
        {
            // A "Pain" limit blocks Alert and Verbal; a "Verbal" limit blocks Alert.
            if ((GetLOC() == "Pain" && calcLOC == "Alert") || GetLOC() == "Pain" && calcLOC == "Verbal")
            {
                calcLOC = "Pain";
            }
            else if (GetLOC() == "Verbal" && calcLOC == "Alert")
            {
                calcLOC = "Verbal";
            }
        }

        // ChangeLOC is called only on an actual change, so repeated ticks at the same level do not
        // call it again.
        if (calcLOC != phys.LOC)
        {
            phys.ChangeLOC(calcLOC);
        }
    }

    /// <summary>
    /// Treats neuromuscular blockade as on or off: any rocuronium entry at 0.15 × weight or more,
    /// or succinylcholine at 0.4 × weight or more, causes paralysis. Action is taken only when the
    /// state changes, so the saved rate is written once per transition.
    /// </summary>
    private void CalculateParalyzed()
    {
        bool shouldParalyze = false;
        foreach (Drug drugGiven in phys.drugsList)
        {
            // For 80 kg that means rocuronium of 12 or more or succinylcholine of 32 or more.
            // Rocuronium reads phys.weight and succinylcholine reads this object's weight;
            // InitializeScenario sets both from the same draw.
            if (drugGiven.drugName == "Rocuronium" && drugGiven.currentDose >= 0.15f * phys.weight)
            {
                shouldParalyze = true;
            }
            else if (drugGiven.drugName == "Succinylcholine" && drugGiven.currentDose >= 0.4f * weight)
            {
                shouldParalyze = true;
            }
        }

        if (shouldParalyze != phys.paralyzed)
        {
            if (!shouldParalyze)
            {
                // Ending paralysis restores the baseline saved when it began and restarts
                // Physiology's Breathing coroutine by name.
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                phys.StartCoroutine("Breathing");
            }
            if (shouldParalyze)
            {
                // Starting paralysis saves the current baseline, zeroes both the baseline and the
                // live rate, and stops the Breathing coroutine.
                paralysisRespRate = phys.patientData["respRate"];
                respRate = 0f;
                phys.patientData["respRate"] = 0f;
                phys.respRate = 0f;
                phys.StopCoroutine("Breathing");
            }

            phys.paralyzed = shouldParalyze;
        }
    }

    /// <summary>
    /// The live respiratory rate is the baseline unless the heart has stopped, in which case it is
    /// zero.
    /// </summary>
    private void CalculateRespRate()
    {
        int calcRespRate = 0;

        if (phys.heartRate == 0)
        {
            phys.respRate = 0f;
        }
        else
        {
            phys.respRate = phys.patientData["respRate"] + calcRespRate;
        }
    }

    /// <summary>
    /// Sets the live pain to the baseline minus the analgesic effects, rounded and clamped to 0–10.
    /// As in CalculateBloodPressure, each opioid dose is first reduced by any naloxone.
    /// </summary>
    private void CalculatePain()
    {
        float calcPainScale = 0f;
        foreach (Drug drugGiven in phys.drugsList)
        {
            if (drugGiven.drugName == "Fentanyl")
            {
                float effectiveDose = drugGiven.currentDose;
                foreach (Drug antagonist in phys.drugsList)
                {
                    if (antagonist.drugName == "Naloxone")
                    {
                        effectiveDose = Mathf.Clamp(effectiveDose - antagonist.currentDose / 10, 0, drugGiven.currentDose);
                    }
                }

                // Fentanyl relief is effectiveness × dose / 0.025, rounded, so 0.05 with an
                // effectiveness of 3 removes 6 points.
                calcPainScale -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (effectiveDose / 0.025f));
            }
            else if (drugGiven.drugName == "Morphine")
            {
                float effectiveDose = drugGiven.currentDose;
                foreach (Drug antagonist in phys.drugsList)
                {
                    if (antagonist.drugName == "Naloxone")
                    {
                        effectiveDose = Mathf.Clamp(effectiveDose - antagonist.currentDose * 10, 0, drugGiven.currentDose);
                    }
                }
                // Morphine relief is effectiveness × dose, so a dose of 2 removes 6 points.
                calcPainScale -= Mathf.Round(phys.patientData["painMedEffectiveness"] * effectiveDose);
            }
            else if (drugGiven.drugName == "Midazolam")
            {
                // Midazolam relief is effectiveness × dose / 2.5, rounded.
                calcPainScale -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (drugGiven.currentDose / 2.5f));
            }
            else if (drugGiven.drugName == "NitroSpray")
            {
                // Nitroglycerin relief scales as dose / 0.4 × nitroRelief but never exceeds
                // nitroRelief. A dose of 0.4 removes the full 4, and larger doses remove no more.
                calcPainScale -= Mathf.Clamp(drugGiven.currentDose / 0.4f * phys.patientData["nitroRelief"], 0, phys.patientData["nitroRelief"]);
            }
            else if (drugGiven.drugName == "Ketamine")
            {
                // Ketamine above 0.2 × weight removes 4 × effectiveness, 12 points by default,
                // which is enough to clear any pain baseline.
                if (drugGiven.currentDose > 0.2f * weight)
                {
                    calcPainScale -= phys.patientData["painMedEffectiveness"] * 4;
                }
            }
        }
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + calcPainScale, 0, 10));
    }

    /// <summary>
    /// Sets the live nausea to the baseline plus morphine, minus the antiemetic and
    /// phys.nauseaReduced, clamped to 0–10. One random roll per tick then decides between vomiting
    /// and a spoken complaint.
    /// </summary>
    private void CalculateNausea()
    {
        float calcNausea = 0;
        foreach (Drug drugGiven in phys.drugsList)
        {
            if (drugGiven.drugName == "Morphine")
            {
                calcNausea += drugGiven.currentDose * phys.patientData["painMedNausea"];
            }
            else if (drugGiven.drugName == "Dimenhydrinate")
            {
                calcNausea -= Mathf.Clamp(drugGiven.currentDose, 0, 50) / 25 * phys.patientData["antiemeticEffectiveness"];
            }
        }

        // nauseaReduced is kept on Physiology and subtracted as it is.
        calcNausea -= phys.nauseaReduced;

        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + calcNausea), 0, 10);

        // The integer range gives rolls from 1 to 49.
        int vomitRandomizer = UnityEngine.Random.Range(1, 50);

        // At maximum nausea, rolls 1–5 trigger vomiting, 5 chances in 49 per tick. Because rolls
        // 1–4 fall inside that range, a patient at 10 never voices the complaints below.
        if (phys.nausea == 10 && vomitRandomizer <= 5f)
        {
            phys.Vomit();
        }
        else
        {
            // An alert patient at nausea 5 or more says one of four lines on rolls 1–4, each a
            // 1-in-49 chance per tick. Each line is also logged as an event.
            if (phys.nausea >= 5 && phys.LOC == "Alert")
            {
                if (vomitRandomizer == 1)
                {
                    phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                    phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice");
                }
                if (vomitRandomizer == 2)
                {
                    phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                    phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice");
                }
                if (vomitRandomizer == 3)
                {
                    phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                    phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice");
                }
                if (vomitRandomizer == 4)
                {
                    phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                    phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice");
                }
            }
        }
    }

    /// <summary>
    /// Moves the live ETCO2 toward GetETCO2 by 1–4 per tick with MoveTowards, so changes in
    /// breathing show gradually. A tube at or past maxTubeDepth instead sets half the target at
    /// once.
    /// </summary>
    private void CalculateEndTidal()
    {
        if (phys.appliedItems.ContainsKey("ett"))
        {
            if (phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"])
            {
                phys.etco2 = Mathf.RoundToInt(0.5f * GetETCO2());
            }
            else
            {
                phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5));
            }
        }
        else
        {
            phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5));
        }
    }

    private void CalculateRhythm()
    {
    }

    ////////////////////////
    /// Physical Exam
    ////////////////////////

    public string Palpate(string bodyPart)
    {
        // Direct dictionary lookup, so callers must pass a key that exists in palpateData.
        // male_chest exists only in the chest-pain and stable cases, or after CPR.
        return palpateData[bodyPart];
    }

    public string Inspect(string bodyPart)
    {
        // Lookup in the inspection set chosen by InitializeScenario. Every set covers the same 22
        // body-part keys, and a key outside them throws KeyNotFoundException.
        return inspectData[bodyPart];
    }

    ////////////////////////
    /// Interventions
    ////////////////////////

    public void Code()
    {
        // Puts the patient into arrest. It zeroes the live rate, pressures and pulse pressure on
        // phys, forces Unresponsive through Physiology, then starts VTach or coarse VF with even
        // odds. Only live values change; the patientData baselines are untouched.
        phys.respRate = 0;
        phys.heartRate = 0;
        phys.bpSystolic = 0;
        phys.bpDiastolic = 0;
        phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");

        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            VTach();
        }
        else
        {
            CoarseVF();
        }
    }

    /// <summary>
    /// Restores circulation after a successful shock. It stops every coroutine on this object
    /// first, which also ends any running atropine, adenosine or carotid-massage coroutine. It then
    /// sets a sinus rhythm at 60 bpm, gives both the baseline and the live ETCO2 a fresh value of
    /// 60–89, and logs a hidden event.
    /// </summary>
    private void ROSC()
    {
        // A pending rhythm timer would otherwise take the patient back into arrest.
        StopAllCoroutines();
        LifePakApplied lifepakApplied = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();

        phys.currentRhythm = "NSR";
        // Setting this object's LOC pins CalculateLOC at Unresponsive from now on.
        LOC = "Unresponsive";
        phys.heartRate = 60;
        int etco2Random = UnityEngine.Random.Range(60, 90);
        etco2 = etco2Random;
        phys.etco2 = etco2Random;
        phys.NewStealthEvent("Return of Spontaneous Circulation", "ROSC");
    }

    ////////////////////////
    /// Rhythm Changes
    ////////////////////////

    public void NSR()
    {
        // Switches to a sinus rhythm. It rewrites every lead and header entry, picks the
        // interpretation and rhythm name from the current live heart rate, publishes the name on
        // phys, and stops this object's coroutines, which ends any arrest timer.
        lifepak.thirdDegreeBlock = false;

        ecgData["NSR"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
        ecgData["LeadI"] = "0.000,0.017,0.030,0.031,-0.001,-0.031,-0.021,-0.021,0.112,0.149,-0.043,0.012,0.034,0.041,0.042,0.060,0.092,0.137,0.169,0.194,0.174,0.146,0.113,0.077,0.062";
        ecgData["LeadII"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
        ecgData["LeadIII"] = "0.000,0.013,0.021,0.017,-0.024,-0.038,-0.042,-0.042,-0.077,0.600,0.406,0.045,-0.008,-0.020,-0.013,0.002,0.022,0.048,0.084,0.118,0.130,0.115,0.079,0.040,0.009";
        ecgData["aVR"] = "0.000,-0.021,-0.031,-0.023,0.006,0.020,0.031,0.038,-0.176,-0.554,-0.010,-0.010,-0.010,-0.010,-0.010,-0.026,-0.074,-0.113,-0.140,-0.181,-0.197,-0.155,-0.091,-0.026,0.000";
        ecgData["aVL"] = "0.000,0.000,0.003,0.011,0.019,-0.003,-0.021,-0.003,-0.050,-0.286,-0.095,-0.001,0.025,0.030,0.013,-0.004,-0.021,-0.021,-0.021,-0.021,-0.021,-0.018,-0.011,-0.006,-0.002";
        ecgData["aVF"] = "0.000,0.050,0.058,0.054,0.025,0.007,-0.010,-0.044,-0.079,0.795,0.273,0.045,0.021,0.026,0.031,0.047,0.072,0.122,0.172,0.230,0.261,0.230,0.162,0.077,0.053";
        ecgData["V1"] = "0.000,0.028,0.047,0.008,-0.021,-0.024,-0.014,-0.003,0.191,-0.105,-1.023,-0.442,0.007,0.067,0.080,0.076,0.071,0.059,0.048,0.036,0.023,-0.006,-0.021,-0.016,0.000";
        ecgData["V2"] = "0.000,0.028,0.048,0.014,-0.002,-0.012,-0.016,-0.020,0.199,0.168,-0.826,-0.730,-0.002,0.056,0.098,0.122,0.155,0.205,0.273,0.329,0.336,0.305,0.212,0.107,0.032";
        ecgData["V3"] = "0.000,0.040,0.061,0.062,0.044,0.021,0.018,0.011,0.018,0.624,0.549,-0.481,0.000,0.105,0.056,0.098,0.122,0.155,0.205,0.273,0.329,0.336,0.305,0.212,0.107,0.032";
        ecgData["V4"] = "0.000,0.030,0.038,0.042,0.040,0.015,-0.022,-0.031,-0.031,0.593,0.752,-0.238,0.033,0.094,0.129,0.165,0.208,0.267,0.341,0.505,0.594,0.563,0.472,0.231,0.145";
        ecgData["V5"] = "0.000,0.022,0.042,0.049,0.047,0.036,0.018,-0.004,-0.024,-0.017,0.454,0.306,0.052,0.052,0.058,0.073,0.098,0.123,0.158,0.201,0.251,0.297,0.272,0.172,0.117";
        ecgData["V6"] = "0.000,0.007,0.016,0.028,0.031,0.028,0.011,-0.008,-0.028,0.214,0.485,0.178,0.044,0.049,0.053,0.058,0.062,0.102,0.133,0.166,0.204,0.239,0.224,0.161,0.099";
        ecgData["PR"] = "PR 0.162s";
        ecgData["QRS"] = "QRS 0.084s";
        ecgData["QT"] = "0.360s/0.487s";
        ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
        // A rate of 60 or less reads as sinus bradycardia and 61–100 as normal sinus rhythm, both
        // under the NSR key. Above 100 the name becomes SinusTach, whose waveform is stored at the
        // end of InitializeScenario.
        if (phys.heartRate <= 60)
        {
            currentRhythm = "NSR";
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n" +
            "• Sinus bradycardia\n";
        }
        else if (phys.heartRate <= 100)
        {
            currentRhythm = "NSR";
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n" +
            "• Normal sinus rhythm\n";
        }
        else if (phys.heartRate > 100)
        {
            currentRhythm = "SinusTach";
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n" +
            "• Sinus tachycardia\n";
        }
        ecgData["Interpretation2"] = "";

        phys.currentRhythm = currentRhythm;
        StopAllCoroutines();
    }

    /// <summary>
    /// Enters ventricular tachycardia. The lead and header entries are rewritten, the live rate is
    /// zeroed so CalculateHeartRate holds it at zero, and a 25–49 second timer is queued toward
    /// coarse VF.
    /// </summary>
    public void VTach()
    {
        lifepak.thirdDegreeBlock = false;

        ecgData["VTach"] = "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00QRS,0.00";
        ecgData["LeadI"] = "0.000,0.020,0.058,0.046,0.024,0.042,0.082,0.103,0.180,0.155,0.136,0.196,0.242,0.167,0.071,-0.026,0.00";
        ecgData["LeadII"] = "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00,0.00";
        ecgData["LeadIII"] = "0.000,0.117,0.271,0.492,0.711,0.840,0.883,0.933,0.938,0.906,0.748,0.648,0.586,0.498,0.210,0.1,0.00";
        ecgData["aVR"] = "0.000,-0.025,0.066,0.098,0.130,0.215,0.349,0.464,0.514,0.429,0.265,0.189,0.117,0.037,-0.014,0.00,0.00";
        ecgData["aVL"] = "0.000,0.067,0.087,0.091,0.150,0.270,0.391,0.319,0.239,0.160,0.072,-0.019,-0.067,-0.112,-0.072,-0.052,0.00";
        ecgData["aVF"] = "0.000,0.008,0.242,0.471,0.619,0.736,0.865,0.871,0.849,0.745,0.661,0.544,0.368,0.097,0.002,0.000";
        ecgData["V1"] = "0.000,0.075,0.235,0.192,0.218,0.219,0.249,0.223,0.192,0.140,0.131,0.160,0.075,-0.023,-0.076,0.019,0.00";
        ecgData["V2"] = "0.000,0.400,0.800,1.112,1.212,1.324,1.452,1.486,1.444,1.272,1.144,1.072,0.943,0.676,0.064,-0.04,0.00";
        ecgData["V3"] = "0.000,0.333,0.828,1.419,1.590,1.761,1.912,1.954,1.886,1.665,1.507,1.340,1.139,0.409,-0.019,-0.1,0.00";
        ecgData["V4"] = "0.000,0.257,0.728,1.140,1.329,1.501,1.648,1.784,1.781,1.594,1.427,1.283,1.202,0.644,0.097,0.01,0.00";
        ecgData["V5"] = "0.000,0.404,0.807,1.195,1.420,1.554,1.740,1.811,1.770,1.553,1.341,1.264,1.145,0.129,-0.073,-0.022,0.00";
        ecgData["V6"] = "0.000,0.000,0.034,0.134,0.234,0.318,0.392,0.450,0.495,0.481,0.436,0.398,0.415,0.312,0.158,0.064";
        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.174s";
        ecgData["QT"] = "0.300s/0.543s";
        ecgData["Axes"] = "0 ͦ -53 ͦ 256 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n" +
            "• wide QRS tachycardia\n" +
            "• Left axis deviation\n" +
            "• Left bundle branch block";
        ecgData["Interpretation2"] = "";

        phys.heartRate = 0;
        phys.currentRhythm = "VTach";
        // RhythmTimer makes the change only if the oxygen reserve is under 100 when it fires;
        // otherwise it waits the same time again.
        StartCoroutine(RhythmTimer(UnityEngine.Random.Range(25, 50), "CoarseVF"));
    }

    /// <summary>
    /// Coarse VF, with a timer toward fine VF after 25–49 seconds under the same oxygen rule.
    /// </summary>
    public void CoarseVF()
    {
        lifepak.thirdDegreeBlock = false;

        ecgData["CoarseVF"] = "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";
        ecgData["LeadI"] = "0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091";
        ecgData["LeadII"] = "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";
        ecgData["LeadIII"] = "0.000,0.194,0.388,0.581,0.493,0.266,0.039,0.246,0.447,0.454,0.569,0.294,0.019,0.116,0.330,0.586,0.574,0.420,-0.130,0.016,0.280,0.561,0.729,0.790,0.371,-0.212,0.011,0.233,0.447,0.609,0.545,0.484,0";
        ecgData["aVR"] = "0.000,-0.140,-0.280,-0.420,-0.481,-0.366,-0.212,-0.139,-0.166,-0.231,-0.291,-0.291,-0.319,-0.226,-0.212,-0.267,-0.423,-0.346,-0.295,-0.191,-0.099,-0.174,-0.287,-0.308,-0.242,-0.173,-0.052,-0.057,-0.157,-0.257,-0.272,-0.217,-0.186";
        ecgData["aVL"] = "0.000,-0.058,-0.057,-0.088,-0.245,-0.284,-0.123,0.011,0.022,0.030,0.033,-0.192,-0.271,-0.199,-0.050,0.038,0.052,-0.019,-0.220,-0.185,-0.185,-0.106,-0.110,0.001,-0.154,-0.214,-0.188,-0.166,-0.164,-0.139,-0.292,-0.359,0";
        ecgData["aVF"] = "0.000,0.131,0.275,0.487,0.743,0.700,0.392,0.149,0.166,0.172,0.429,0.546,0.573,0.438,0.284,0.218,0.320,0.530,0.574,0.402,0.333,0.272,0.293,0.377,0.437,0.377,0.303,0.194,0.413,0.408,0.584,0.576,0.382";
        ecgData["V1"] = "0.000,0.117,0.283,0.293,0.215,0.091,0.003,0.011,0.099,0.260,0.323,0.244,0.153,0.056,0.030,0.095,0.194,0.347,0.329,0.123,-0.001,-0.061,-0.041,0.257,0.324,0.300,0.095,-0.068,-0.108,-0.113,0.108,0.194,0.153";
        ecgData["V2"] = "0.000,0.250,0.482,0.522,0.438,0.325,0.114,0.081,0.218,0.463,0.551,0.482,0.399,0.228,0.190,0.325,0.441,0.553,0.524,0.362,0.194,0.052,0.293,0.464,0.596,0.442,0.242,0.092,-0.019,0.004,0.284,0.418,0.367";
        ecgData["V3"] = "0.000,0.181,0.362,0.489,0.414,0.369,0.312,0.134,0.209,0.335,0.503,0.522,0.449,0.348,0.196,0.167,0.282,0.439,0.596,0.508,0.308,0.108,-0.024,0.229,0.483,0.678,0.685,0.417,0.163,-0.091,-0.067,0.282,0.391";
        ecgData["V4"] = "0.000,0.208,0.359,0.385,0.355,0.103,-0.241,-0.387,-0.150,-0.115,-0.067,0.001,0.042,-0.200,-0.109,0.114,0.256,0.168,-0.042,-0.138,-0.302,-0.110,0.207,0.310,0.217,-0.016,-0.301,-0.236,-0.092,0.171,0.276,0.271,0.121";
        ecgData["V5"] = "0.000,0.192,0.304,0.367,0.363,0.112,-0.144,-0.253,-0.081,-0.025,-0.006,0.067,0.014,-0.275,-0.317,-0.086,0.144,0.111,0.003,-0.081,-0.359,-0.122,0.114,0.226,0.220,0.079,-0.246,-0.253,-0.021,0.095,0.199,0.185,0.098";
        ecgData["V6"] = "0.000,0.121,0.241,0.360,0.368,0.294,0.041,-0.089,0.100,0.131,0.195,0.260,0.200,-0.094,-0.051,0.149,0.316,0.324,0.264,0.179,-0.137,0.034,0.195,0.330,0.324,0.165,-0.118,-0.138,0.038,0.215,0.380,0.251,0.122";
        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.00";
        ecgData["QT"] = "0.000s/0.000s";
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n" +
            "• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";

        phys.heartRate = 0;
        phys.currentRhythm = "CoarseVF";
        StartCoroutine(RhythmTimer(UnityEngine.Random.Range(25, 50), "FineVF"));
    }

    /// <summary>
    /// Fine VF stores the same samples as coarse VF under its own key; its timer leads to asystole.
    /// </summary>
    public void FineVF()
    {
        lifepak.thirdDegreeBlock = false;

        ecgData["FineVF"] = "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";
        ecgData["LeadI"] = "0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091";
        ecgData["LeadII"] = "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";
        ecgData["LeadIII"] = "0.000,0.194,0.388,0.581,0.493,0.266,0.039,0.246,0.447,0.454,0.569,0.294,0.019,0.116,0.330,0.586,0.574,0.420,-0.130,0.016,0.280,0.561,0.729,0.790,0.371,-0.212,0.011,0.233,0.447,0.609,0.545,0.484,0";
        ecgData["aVR"] = "0.000,-0.140,-0.280,-0.420,-0.481,-0.366,-0.212,-0.139,-0.166,-0.231,-0.291,-0.291,-0.319,-0.226,-0.212,-0.267,-0.423,-0.346,-0.295,-0.191,-0.099,-0.174,-0.287,-0.308,-0.242,-0.173,-0.052,-0.057,-0.157,-0.257,-0.272,-0.217,-0.186";
        ecgData["aVL"] = "0.000,-0.058,-0.057,-0.088,-0.245,-0.284,-0.123,0.011,0.022,0.030,0.033,-0.192,-0.271,-0.199,-0.050,0.038,0.052,-0.019,-0.220,-0.185,-0.185,-0.106,-0.110,0.001,-0.154,-0.214,-0.188,-0.166,-0.164,-0.139,-0.292,-0.359,0";
        ecgData["aVF"] = "0.000,0.131,0.275,0.487,0.743,0.700,0.392,0.149,0.166,0.172,0.429,0.546,0.573,0.438,0.284,0.218,0.320,0.530,0.574,0.402,0.333,0.272,0.293,0.377,0.437,0.377,0.303,0.194,0.413,0.408,0.584,0.576,0.382";
        ecgData["V1"] = "0.000,0.117,0.283,0.293,0.215,0.091,0.003,0.011,0.099,0.260,0.323,0.244,0.153,0.056,0.030,0.095,0.194,0.347,0.329,0.123,-0.001,-0.061,-0.041,0.257,0.324,0.300,0.095,-0.068,-0.108,-0.113,0.108,0.194,0.153";
        ecgData["V2"] = "0.000,0.250,0.482,0.522,0.438,0.325,0.114,0.081,0.218,0.463,0.551,0.482,0.399,0.228,0.190,0.325,0.441,0.553,0.524,0.362,0.194,0.052,0.293,0.464,0.596,0.442,0.242,0.092,-0.019,0.004,0.284,0.418,0.367";
        ecgData["V3"] = "0.000,0.181,0.362,0.489,0.414,0.369,0.312,0.134,0.209,0.335,0.503,0.522,0.449,0.348,0.196,0.167,0.282,0.439,0.596,0.508,0.308,0.108,-0.024,0.229,0.483,0.678,0.685,0.417,0.163,-0.091,-0.067,0.282,0.391";
        ecgData["V4"] = "0.000,0.208,0.359,0.385,0.355,0.103,-0.241,-0.387,-0.150,-0.115,-0.067,0.001,0.042,-0.200,-0.109,0.114,0.256,0.168,-0.042,-0.138,-0.302,-0.110,0.207,0.310,0.217,-0.016,-0.301,-0.236,-0.092,0.171,0.276,0.271,0.121";
        ecgData["V5"] = "0.000,0.192,0.304,0.367,0.363,0.112,-0.144,-0.253,-0.081,-0.025,-0.006,0.067,0.014,-0.275,-0.317,-0.086,0.144,0.111,0.003,-0.081,-0.359,-0.122,0.114,0.226,0.220,0.079,-0.246,-0.253,-0.021,0.095,0.199,0.185,0.098";
        ecgData["V6"] = "0.000,0.121,0.241,0.360,0.368,0.294,0.041,-0.089,0.100,0.131,0.195,0.260,0.200,-0.094,-0.051,0.149,0.316,0.324,0.264,0.179,-0.137,0.034,0.195,0.330,0.324,0.165,-0.118,-0.138,0.038,0.215,0.380,0.251,0.122";
        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.00";
        ecgData["QT"] = "0.000s/0.000s";
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n" +
            "• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";

        phys.heartRate = 0;
        phys.currentRhythm = "FineVF";
        StartCoroutine(RhythmTimer(UnityEngine.Random.Range(25, 50), "Asystole"));
    }

    /// <summary>
    /// The last arrest rhythm: flat three-sample entries for every key and no further timer.
    /// </summary>
    public void Asystole()
    {
        lifepak.thirdDegreeBlock = false;

        ecgData["Asystole"] = "0.00,0.00,0.00";
        ecgData["LeadI"] = "0.00,0.00,0.00";
        ecgData["LeadII"] = "0.00,0.00,0.00";
        ecgData["LeadIII"] = "0.00,0.00,0.00";
        ecgData["aVR"] = "0.00,0.00,0.00";
        ecgData["aVL"] = "0.00,0.00,0.00";
        ecgData["aVF"] = "0.00,0.00,0.00";
        ecgData["V1"] = "0.00,0.00,0.00";
        ecgData["V2"] = "0.00,0.00,0.00";
        ecgData["V3"] = "0.00,0.00,0.00";
        ecgData["V4"] = "0.00,0.00,0.00";
        ecgData["V5"] = "0.00,0.00,0.00";
        ecgData["V6"] = "0.00,0.00,0.00";
        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.00";
        ecgData["QT"] = "0.000s/0.000s";
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n" +
            "• Asystole";
        ecgData["Interpretation2"] = "";

        phys.currentRhythm = "Asystole";
        phys.heartRate = 0;
    }

    public void SVT()
    {
    }

    public void AFib()
    {
    }

    ////////////////////////
    /// Interventions
    ////////////////////////

    public void CPR()
    {
        // Compressions change the chest exam: both inspection and palpation of male_chest now
        // report injury. This also creates the palpation key in the collapse presentation.
        inspectData["male_chest"] = "Obvious chest wall deformity";
        palpateData["male_chest"] = "Crepitus present, chest wall unstable";
    }

    public void PulseCheck()
    {
    }

    /// <summary>
    /// Only draws the shock artifact on the applied monitor; no rhythm or vital-sign change
    /// follows.
    /// </summary>
    public void Cardiovert(float joules)
    {
        LifePakApplied lifepakApplied = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();

        lifepakApplied.CreateECG("Shock");
    }

    public void Yankauer()
    {
    }

    /// <summary>
    /// Defibrillation scenario response
    /// </summary>
    public void Defibrillate(float joules)
    {
        // Draws the shock, then rolls 0–99. Rolls 91–99 (9%) force asystole and 41–90 (50%) leave
        // everything as it is. Rolls 0–40 (41%) restore circulation only from VTach or VF, with
        // the oxygen reserve above oxygenReserveLimit + 10 and a shock of at least 200 joules.
        LifePakApplied lifepakApplied = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();

        lifepakApplied.CreateECG("Shock");
        int rhythmRandomizer = UnityEngine.Random.Range(0, 100);

        if (rhythmRandomizer > 90)
        {
            Asystole();
        }
        else
        {
            if (rhythmRandomizer > 40)
            {
                return;
            }

            if (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF")
            {
                // With a limit of 25 the reserve must exceed 35, so a patient left unventilated
                // long enough cannot be converted.
                if (phys.oxygenReserve > (phys.patientData["oxygenReserveLimit"] + 10))
                {
                    if (joules >= 200)
                    {
                        ROSC();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits, then applies nextRhythm only if the patient is still poorly oxygenated. With a
    /// reserve of 100 or more it starts itself again with the same delay, so good ventilation holds
    /// the current arrest rhythm. While phys shows the CPR trace, the change is dropped and no
    /// further timer starts.
    /// </summary>
    IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
    {
        yield return new WaitForSeconds(rhythmTime);

        if (phys.currentRhythm == "cpr")
        {
            nextRhythm = phys.currentRhythm;
        }
        else
        {
            if (phys.oxygenReserve < 100)
            {
                if (nextRhythm == "VTach")
                {
                    VTach();
                }
                else if (nextRhythm == "CoarseVF")
                {
                    CoarseVF();
                }
                else if (nextRhythm == "FineVF")
                {
                    FineVF();
                }
                else if (nextRhythm == "Asystole")
                {
                    Asystole();
                }
            }
            else
            {
                StartCoroutine(RhythmTimer(rhythmTime, nextRhythm));
            }
        }
    }

    ////////////////////////
    /// Medications
    ////////////////////////

    public void PumpMedication(string medication, float dose)
    {
        // Logs the start of an epinephrine, dopamine or norepinephrine infusion once per type,
        // carrying the first dose. Later dose changes raise no event here, and other names are
        // ignored.
        if (medication == "Epinephrine")
        {
            if (!infusionsList.Contains("Epinephrine"))
            {
                infusionsList.Add("Epinephrine");
                phys.NewStealthEvent("Epinephrine Infusion Initiated", "EpinephrineInfusion", dose, "mg");
            }
        }
        else if (medication == "Dopamine")
        {
            if (!infusionsList.Contains("Dopamine"))
            {
                infusionsList.Add("Dopamine");
                phys.NewStealthEvent("Dopamine Infusion Initiated", "DopamineInfusion", dose, "mg");
            }
        }
        else if (medication == "Norepinephrine")
        {
            if (!infusionsList.Contains("Norepinephrine"))
            {
                infusionsList.Add("Norepinephrine");
                phys.NewStealthEvent("Norepinephrine Infusion Initiated", "NorepinephrineInfusion", dose, "mg");
            }
        }
    }

    /// <summary>
    /// Returns the first entry in phys.drugsList with the given name, or null when none matches.
    /// </summary>
    Drug GetMedication(string medication)
    {
        foreach (Drug drugGiven in phys.drugsList)
        {
            if (drugGiven.drugName == medication)
            {
                return drugGiven;
            }
        }
        return null;
    }

    /// <summary>
    /// Per-dose response hook. Adenosine starts its coroutine, atropine may start a conversion,
    /// dextrose raises glucose at once, and IV epinephrine in asystole may change the rhythm name.
    /// The branches are separate if statements, but the name tests exclude each other, so only one
    /// branch runs per call.
    /// </summary>
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    {
        if (medication == "Adenosine")
        {
            StartCoroutine(Adenosine(metabolized));
        }
        if (medication == "Atropine")
        {
            // Conversion needs a case where atropine is effective and that has not already
            // converted, and only the sinus and junctional types qualify.
            if(atropineEffective && !rhythmConverted)
            {
                if (scenarioType == "Sinus Bradycardia")
                {
                    StartCoroutine(Atropine());
                }
                else if (scenarioType == "Junctional Bradycardia")
                {
                    StartCoroutine(Atropine());
                }
            }
            // Zeroes the atropine entry's current dose after every atropine call, so it
            // contributes nothing on later ticks. GetMedication must find an Atropine entry in
            // phys.drugsList for this to work.
            GetMedication("Atropine").currentDose = 0;
        }
        if (medication == "Dextrose")
        {
            // Metabolized dextrose adds straight to the live glucose, clamped to 0–20, and
            // CalculateLOC reads the new value on its next pass.
            phys.glucose += metabolized;
            phys.glucose = Mathf.Clamp(phys.glucose, 0, 20);
        }
        if (medication == "Epinephrine" && route == "IV")
        {
            if (phys.currentRhythm == "Asystole")
            {
                if (currentDose > 0.96f)
                {
                    // Above a current dose of 0.96, a roll of 0–999 is made. Values 976–999 give
                    // VTach, 951–975 coarse VF, 926–950 fine VF and 901–925 NSR, while 0–900 stay
                    // in asystole. Only phys.currentRhythm changes; no rhythm method runs, so
                    // ecgData keeps the asystole leads.
                    int randomRhythm = UnityEngine.Random.Range(0, 1000);
                    string nextRhythm;

                    if (randomRhythm > 975)
                    {
                        nextRhythm = "VTach";
                    }
                    else if (randomRhythm > 950)
                    {
                        nextRhythm = "CoarseVF";
                    }
                    else if (randomRhythm > 925)
                    {
                        nextRhythm = "FineVF";
                    }
                    else if (randomRhythm > 900)
                    {
                        nextRhythm = "NSR";
                    }
                    else
                    {
                        nextRhythm = "Asystole";
                    }

                    phys.currentRhythm = nextRhythm;
                }
            }
        }
    }

    /// <summary>
    /// A metabolized dose above adenosineThreshold causes pain, switches the rhythm name to
    /// Asystole, draws asystole on the applied monitor, then waits 2–4 seconds. Lower doses do
    /// nothing.
    /// </summary>
    public IEnumerator Adenosine(float dose)
    {
        if (dose > adenosineThreshold)
        {
            LifePakApplied lifepakApplied = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();

            phys.Pain();

            phys.currentRhythm = "Asystole";
            lifepakApplied.CreateECG("Asystole");
            yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
        }
        yield return null;
    }

    /// <summary>
    /// Deep tracheal suctioning scenario response
    /// </summary>
    public bool DeepSuction()
    {
        // Succeeds only when Physiology reports aspiration, and clears that flag in the same call.
        if (phys.aspiration)
        {
            phys.aspiration = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Epinephrine scenario response
    /// </summary>
    public void Epinephrine(float dose)
    {
        // Acts only in asystole, once the IV epinephrine total on phys exceeds 0.9. Resetting that
        // total to 0.8 means another dose is needed before the next roll.
        if (phys.currentRhythm == "Asystole")
        {
            if (phys.medicationsIV["Epinephrine"] > 0.9f)
            {
                phys.medicationsIV["Epinephrine"] = 0.8f;
                int randomVal = UnityEngine.Random.Range(0, 100);
                string nextRhythm;

                if (randomVal > 50)
                {
                    nextRhythm = "VTach";
                }
                else if (randomVal > 70)
                {
                    nextRhythm = "CoarseVF";
                }
                else if (randomVal > 80)
                {
                    nextRhythm = "FineVF";
                }
                else if (randomVal > 90)
                {
                    nextRhythm = "NSR";
                }
                else
                {
                    nextRhythm = "Asystole";
                }

                phys.currentRhythm = nextRhythm;
            }
        }
    }

    public void Vagal()
    {
        // Clearing the flag as the massage starts makes repeat requests do nothing until
        // CarotidMassage sets it again at the end.
        if (vagalEffective)
        {
            StartCoroutine(CarotidMassage());
            vagalEffective = false;
        }
    }

    /// <summary>
    /// Vagal effect scenario response
    /// </summary>
    IEnumerator CarotidMassage()
    {
        // Ramps the vagal drops up in steps of one thirtieth of each total per second, holds them,
        // then ramps them down the same way. For totals of 30 systolic and 15 bpm, the drops
        // change by 1 and 0.5 each second.
        float totalBPDrop = UnityEngine.Random.Range(20, 50);
        float totalPulseDrop = UnityEngine.Random.Range(10, 30);

        float bpDrop = 0;
        float pulseDrop = 0;

        // The ramp-up stops when either drop reaches its total, after about 30 seconds.
        while (bpDrop < totalBPDrop && pulseDrop < totalPulseDrop)
        {
            bpDrop += totalBPDrop / 30;
            phys.patientData["vagalBPDrop"] = bpDrop;

            pulseDrop += totalPulseDrop / 30;
            phys.patientData["vagalPulseDrop"] = pulseDrop;

            yield return new WaitForSeconds(1f);
        }

        // Holds the full effect for 20–34 seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(20, 35));

        while (bpDrop > 0 && pulseDrop > 0)
        {
            bpDrop -= totalBPDrop / 30;
            phys.patientData["vagalBPDrop"] = bpDrop;

            pulseDrop -= totalPulseDrop / 30;
            phys.patientData["vagalPulseDrop"] = pulseDrop;

            yield return new WaitForSeconds(1f);
        }

        // Zeroed explicitly so that fractions left over from the stepping do not remain.
        phys.patientData["vagalBPDrop"] = 0;
        phys.patientData["vagalPulseDrop"] = 0;

        vagalEffective = true;
        yield return null;
    }

    /// <summary>
    /// IO access scenario response
    /// </summary>
    public bool IO(string location)
    {
        // Intraosseous access always succeeds at either shoulder or either lower leg; every other
        // site fails.
        if (location == "male_shoulder_left")
        {
            return true;
        }
        if (location == "male_shoulder_right")
        {
            return true;
        }
        if (location == "male_leg_lower_left")
        {
            return true;
        }

        if (location == "male_leg_lower_right")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// IV access scenario response
    /// </summary>
    public bool IV(string location)
    {
        // Each arm or foot site succeeds when a roll of 0–99 exceeds 2, which is 97 times in 100.
        // The neck always succeeds, and other sites fail.
        if (location == "male_arm_lower_left")
        {
            if (UnityEngine.Random.Range(0, 100) > 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if (location == "male_arm_lower_right")
        {
            if (UnityEngine.Random.Range(0, 100) > 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if (location == "male_foot_left")
        {
            if (UnityEngine.Random.Range(0, 100) > 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if (location == "male_foot_right")
        {
            if (UnityEngine.Random.Range(0, 100) > 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if (location == "male_neck")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Supraglottic airway scenario response
    /// </summary>
    public bool IGel()
    {
        // Supraglottic insertion always succeeds in this case.
        return true;
    }

    /// <summary>
    /// Endotracheal intubation scenario response
    /// </summary>
    public bool ETT()
    {
        // Values run 0–10 and only 10 fails, one attempt in eleven.
        if(UnityEngine.Random.Range(0, 11) > 9)
        {
            ettFailed = true;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Magill forceps scenario response
    /// </summary>
    public string Magill()
    {
        // Fixed finding: this case has no obstruction to remove.
        return "No obstructions located";
    }

    /// <summary>
    /// Cardiac transcutaneous pacing scenario response
    /// </summary>
    public void Pacing(bool isPacing)
    {
        // Handles each pacing update. Capture requires pacing to be on and a monitor rate of at
        // least 60. The first capture raises the pressure baseline, may add pacing pain, saves and
        // replaces the ECG header, and sets wasPaced. Later captured calls do nothing, and pacing
        // below 60 changes nothing.
        if (isPacing && lifepak.calculatedHR >= 60)
        {
            if (!wasPaced)
            {
                // The baselines are rebuilt from the initial draw, not from the current baseline:
                // a systolic of 70 with a pulse pressure of 20 becomes 100/80, whatever atropine
                // set.
                phys.patientData["bpSystolic"] = bpSystolic + 30;
                phys.patientData["bpDiastolic"] = bpSystolic + 30 - pulsePressure;
                phys.NewStealthEvent("Transcutaneous pacing capture at " + lifepak.pacingCurrent + " mA", "ElectricalCapture");
                // The pain answers change only for a patient who reported no pain. Their originals
                // are saved first, and the pain baseline jumps to 8.
                if(voice_PainStart == "I have|no|pain")
                {
                    originalData["voice_PainStart"] = voice_PainStart;
                    originalData["question_PainStart"] = question_PainStart;
                    originalData["voice_BetterWorse"] = voice_BetterWorse;
                    originalData["question_BetterWorse"] = question_BetterWorse;
                    originalData["voice_DescribePain"] = voice_DescribePain;
                    originalData["question_DescribePain"] = question_DescribePain;
                    originalData["voice_Radiate"] = voice_Radiate;
                    originalData["question_Radiate"] = question_Radiate;
                    voice_PainStart = "just|now";
                    question_PainStart = "Just now";
                    voice_BetterWorse = "nothing";
                    question_BetterWorse = "Nothing";
                    voice_DescribePain = "it feels like|shocking|in|my|chest";
                    question_DescribePain = "It feels like shocking in my chest";
                    voice_Radiate = "no";
                    question_Radiate = "No";
                    phys.patientData["painScale"] = 8;
                }

                // The header is saved before it is replaced with paced values, so Pacing(false)
                // can restore it.
                originalData["PR"] = ecgData["PR"];
                originalData["QRS"] = ecgData["QRS"];
                originalData["QT"] = ecgData["QT"];
                originalData["Axes"] = ecgData["Axes"];
                originalData["Interpretation1"] = ecgData["Interpretation1"];
                originalData["Interpretation2"] = ecgData["Interpretation2"];
                ecgData["PR"] = "PR 0.000s";
                ecgData["QRS"] = "QRS 0.00";
                ecgData["QT"] = "0.000s/0.000s";
                ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
                ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n" +
                "• Ventricular paced rhythm";
                ecgData["Interpretation2"] = "";
                wasPaced = true;
            }
        }
        else
        {
            // Restoring needs the entries that the first capture saved in originalData; the
            // answers were saved only for a patient who had no pain. The pressure and pain
            // baselines return to their initial values.
            if (!isPacing)
            {
                ecgData["PR"] = originalData["PR"];
                ecgData["QRS"] = originalData["QRS"];
                ecgData["QT"] = originalData["QT"];
                ecgData["Axes"] = originalData["Axes"];
                ecgData["Interpretation1"] = originalData["Interpretation1"];
                ecgData["Interpretation2"] = originalData["Interpretation2"];
                if (originalData.ContainsKey("voice_PainStart"))
                {
                    voice_PainStart = originalData["voice_PainStart"];
                    question_PainStart = originalData["question_PainStart"];
                    voice_BetterWorse = originalData["voice_BetterWorse"];
                    question_BetterWorse = originalData["question_BetterWorse"];
                    voice_DescribePain = originalData["voice_DescribePain"];
                    question_DescribePain = originalData["question_DescribePain"];
                    voice_Radiate = originalData["voice_Radiate"];
                    question_Radiate = originalData["question_Radiate"];
                }
                phys.patientData["bpSystolic"] = bpSystolic;
                phys.patientData["bpDiastolic"] = bpSystolic - pulsePressure;
                phys.patientData["painScale"] = painScale;
                wasPaced = false;
            }
        }
    }

    /// <summary>
    /// After 4–8 seconds it sets a new heart-rate baseline of 60–79 (the live rate too) and a
    /// systolic baseline of 90–106. The symptom and pain answers change to feeling better with no
    /// pain, and rhythmConverted then blocks repeat conversions. The rhythm name and ECG entries
    /// stay as they were.
    /// </summary>
    IEnumerator Atropine()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(4f, 8f));

        heartRate = UnityEngine.Random.Range(60, 80);
        phys.patientData["heartRate"] = heartRate;
        phys.heartRate = heartRate;
        phys.patientData["bpSystolic"] = UnityEngine.Random.Range(90f, 106f);
        phys.patientData["bpDiastolic"] = bpSystolic - pulsePressure;

        voice_Symptoms = "I feel|better";

        voice_PainStart = "I have|no|pain";
        voice_BetterWorse = "nothing";
        voice_Radiate = "no";
        voice_DescribePain = "I have|no|pain";

        question_Symptoms = "I feel better";

        question_PainStart = "I have no pain";
        question_BetterWorse = "Nothing";
        question_Radiate = "No";
        question_DescribePain = "I have no pain";

        rhythmConverted = true;
    }

    // Scenario evaluation function
    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        // Critical errors
        bool criticalError = false;

        // Detected events flags
        bool clearScene = false;
        // Grades the recorded events in order. Each event gets one result through phys.AddResult
        // with a colour: Green approves, Yellow cautions, Red faults and Info is neutral. Several
        // Red results also set criticalError. The flags collected along the way feed the
        // end-of-case checks; CriticalError runs if needed and UploadResults always runs last.
        // Because clearScene is updated while the events are walked, each shock is judged against
        // the Stand Clear and CPR Resume events that came before it.
        bool procedureMonitor12Lead = false;
        bool procedureDefibPads = false;
        bool procedureMonitor3Lead = false;
        bool txAtropine = false;
        bool pacing = false;
        bool electricalCapture = false;
        bool mechanicalCapture = false;
        bool txAdrenergic = false;
        bool airwayControlImmediate = false;
        bool bloodPressureObtained = false;
        bool ivAccessObtained = false;
        int ivAccessCount = 0;

        foreach (var action in eventsList)
        {
            // Responsiveness checks are logged as neutral and skip the grading chain.
            if (action.eventName == "CheckResponsiveness")
            {
                phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                continue;
            }

            // A change to Unresponsive marks that an airway adjunct is expected by the end of the
            // case. Other LOC changes fall through to the default neutral result.
            if (action.eventName == "LOCChange" && action.vitalSign.LOC == "Unresponsive")
            {
                phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                airwayControlImmediate = true;
                continue;
            }

            // Scope of Practice
            // Patient Assessment - 4

            if (action.eventName == "Allergies")
            {
                phys.AddResult(action.timeStamp, action.message, "It is appropriate to check this patient's allergy status", "Green", action);
            }
            else if (action.eventName == "Medications")
            {
                phys.AddResult(action.timeStamp, action.message, "It is appropriate to check if this patient has taken any medications", "Green", action);
            }
            else if (action.eventName == "WhatHappened")
            {
                phys.AddResult(action.timeStamp, action.message, "It is appropriate to obtain a full history form the patient", "Green", action);
            }
            else if (action.eventName == "PainStart")
            {
                // Pain questions are approved only when the case started with pain; painScale is
                // the initial baseline, not the value at the time of asking.
                if (painScale != 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "This is a reasonable line of questioning", "Green", action);
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                }
            }
            else if (action.eventName == "BetterWorse")
            {
                if (painScale != 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "This is a reasonable line of questioning", "Green", action);
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                }
            }
            else if (action.eventName == "DescribePain")
            {
                if (painScale != 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "This is a reasonable line of questioning", "Green", action);
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                }
            }
            else if (action.eventName == "Radiate")
            {
                if (painScale != 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "This is a reasonable line of questioning", "Green", action);
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                }
            }
            else if (action.eventName == "RatePain")
            {
                if (painScale != 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "This is a reasonable line of questioning", "Green", action);
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                }
            }

            // Personnel & Equipment - 5

            else if (action.eventName == "StandClear")
            {
                // Stand Clear arms clearScene for later shocks until a CPR Resume disarms it.
                phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                clearScene = true;
                continue;
            }
            else if (action.eventName == "Supine")
            {
                phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                continue;
            }
            else if (action.eventName == "Sitting")
            {
                phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                continue;
            }
            else if (action.eventName == "TransferEmergent")
            {
                if (!scenarioStable)
                {
                    phys.AddResult(action.timeStamp, action.message, "This patient's condition warrants emergent transport to hospital", "Green", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }
            else if (action.eventName == "TransferRoutine")
            {
                // A routine transfer of an unstable patient is a critical error unless wasPaced is
                // set when grading runs; the flag reflects the end state, not the moment of the
                // transfer.
                if (!scenarioStable && !wasPaced)
                {
                    phys.AddResult(action.timeStamp, action.message, "This patient's condition warrants emergent transport to hospital", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }
            else if (action.eventName == "CPR Resume")
            {
                phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                clearScene = false;
                continue;
            }

            // Procedures & Adjuncts - 6

            else if (action.eventName == "Obtain 3 Lead")
            {
                // Scope checks read PlayerPrefs. GetInt returns 0 for a missing key, so a scope
                // that was never set counts as outside the scope of practice.
                if (PlayerPrefs.GetInt("scope_3lead") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "3 lead ECG acquisition is outside of your defined scope of practice", "Red", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "It is reasonable to obtain a 3 lead ECG on this patient", "Green", action);
                    continue;
                }
            }
            else if (action.eventName == "3lead")
            {
                // Both ECG monitoring events set the 3-lead flag that the end checks read.
                phys.AddResult(action.timeStamp, action.message, "This patient requires continuous ECG monitoring", "Green", action);
                procedureMonitor3Lead = true;
                continue;
            }
            else if (action.eventName == "12lead")
            {
                phys.AddResult(action.timeStamp, action.message, "This patient requires continuous ECG monitoring", "Green", action);
                procedureMonitor3Lead = true;
                continue;
            }
            else if (action.eventName == "Obtain 12 Lead")
            {
                if (PlayerPrefs.GetInt("scope_12lead") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "12 lead ECG acquisition is outside of your defined scope of practice", "Red", action);
                    procedureMonitor12Lead = true;
                    continue;
                }
                else
                {
                    // For an unstable patient, a 12-lead is approved only when electrical capture
                    // was logged before the first 12-lead request; otherwise it is flagged as
                    // delaying treatment.
                    if(!scenarioStable)
                    {
                        if(!CheckIfBefore(eventsList, "ElectricalCapture", "Obtain 12 Lead"))
                        {
                            phys.AddResult(action.timeStamp, action.message, "Do not delay treatment in unstable patients for 12 lead acquisition", "Yellow", action);
                        }
                        else
                        {
                            phys.AddResult(action.timeStamp, action.message, "This patient requires a 12 lead ECG", "Green", action);
                        }
                    }
                    else
                    {
                        phys.AddResult(action.timeStamp, action.message, "This patient requires a 12 lead ECG", "Green", action);
                    }
                    procedureMonitor12Lead = true;
                    continue;
                }
            }
            else if (action.eventName == "CPAP")
            {
                // CPAP is a critical error whether or not it is within scope.
                if (PlayerPrefs.GetInt("scope_cpap") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "CPAP therapy is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "CPAP is contraindicated in this patient due to cardiovascular compromise", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "Capnography")
            {
                if (PlayerPrefs.GetInt("scope_capnography") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Capnography monitoring is outside of your defined scope of practice", "Red", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "It is reasonable to monitor this patient's capnography", "Green", action);
                    continue;
                }
            }
            else if (action.eventName == "deepsuction")
            {
                if (PlayerPrefs.GetInt("scope_deepsuction") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Deep tracheal suctioning is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This procedure is not indicated", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "ETT")
            {
                // Advanced airways are judged by the LOC recorded with the event: placing one in a
                // patient who is not unresponsive is Yellow.
                if (PlayerPrefs.GetInt("scope_ett") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Endotracheal intubation is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (action.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(action.timeStamp, action.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "Unconscious patients should have their airway secured", "Green", action);
                    continue;
                }
            }
            else if (action.eventName == "Glucometer")
            {
                // Glucometry is approved when the initial systolic is below BPPain, which covers
                // the collapse cases that start at Pain or worse.
                if (PlayerPrefs.GetInt("scope_glucometry") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Glucometry is outside of your defined scope of practice", "Red", action);
                    continue;
                }
                else if (bpSystolic < phys.patientData["BPPain"])
                {
                    phys.AddResult(action.timeStamp, action.message, "It is reasonable to check the blood glucose concentration of patients that have an altered LOC", "Green", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }
            else if (action.eventName == "IV")
            {
                // Either access route sets the flag for the end check, even when the attempt is
                // outside scope.
                ivAccessObtained = true;
                if (PlayerPrefs.GetInt("scope_iv") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "IV access is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "It is reasonable to initiate IV access on this patient", "Green", action);
                    continue;
                }
            }
            else if (action.eventName == "IO")
            {
                ivAccessObtained = true;
                if (PlayerPrefs.GetInt("scope_io") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "IO access is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    if (ivAccessCount >= 2)
                    {
                        phys.AddResult(action.timeStamp, action.message, "Obtaining IO access is reasonable for this patient", "Green", action);
                        continue;
                    }
                    else
                    {
                        phys.AddResult(action.timeStamp, action.message, "Consider if IO access was necessary for this patient", "Yellow", action);
                        continue;
                    }
                }
            }
            else if (action.eventName == "Magill")
            {
                if (PlayerPrefs.GetInt("scope_magill") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "The use of Magill forceps is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This procedure is not indicated", "Red", action);
                    continue;
                }
            }
            else if (action.eventName == "Defibrillate")
            {
                if (PlayerPrefs.GetInt("scope_manual_defib") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Manual defibrillation is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    // Shocks are judged on the rhythm recorded with the event. VTach or VF need a
                    // prior Stand Clear and at least 120 J; any other rhythm is a critical error.
                    if (action.vitalSign.ECGRhythm == "CoarseVF" || action.vitalSign.ECGRhythm == "FineVF" || action.vitalSign.ECGRhythm == "VTach")
                    {
                        if (!clearScene)
                        {
                            phys.AddResult(action.timeStamp, action.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", action);
                            continue;
                        }
                        else if (action.eventDose < 120f)
                        {
                            phys.AddResult(action.timeStamp, action.message, "Adult defibrillation should use at least 120 J", "Red", action);
                            continue;
                        }
                        else
                        {
                            phys.AddResult(action.timeStamp, action.message, "Defibrillation was appropriate for the patient at this time", "Green", action);
                            continue;
                        }
                    }
                    else
                    {
                        phys.AddResult(action.timeStamp, action.message, "Defibrillation was not appropriate at this time", "Red", action);
                        criticalError = true;
                        continue;
                    }
                }
            }
            else if (action.eventName == "Cardioversion")
            {
                if (PlayerPrefs.GetInt("scope_acls") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Cardioversion is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    // Cardioversion is graded against an SVT rhythm recorded with the event,
                    // between 50 and 200 J and after Stand Clear; any other rhythm is a critical
                    // error.
                    if (action.vitalSign.ECGRhythm == "SVT")
                    {
                        if (!clearScene)
                        {
                            phys.AddResult(action.timeStamp, action.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", action);
                            continue;
                        }
                        else if (action.eventDose < 50f)
                        {
                            phys.AddResult(action.timeStamp, action.message, "Adult cardioversion should use at least 120 J", "Red", action);
                            continue;
                        }
                        else if (action.eventDose > 200f)
                        {
                            phys.AddResult(action.timeStamp, action.message, "Adult cardioversion should not exceed 200 J", "Red", action);
                            continue;
                        }
                        else
                        {
                            phys.AddResult(action.timeStamp, action.message, "Cardioversion was appropriate for the patient at this time", "Green", action);
                            continue;
                        }
                    }
                    else
                    {
                        phys.AddResult(action.timeStamp, action.message, "Cardioversion was not appropriate at this time", "Red", action);
                        criticalError = true;
                        continue;
                    }
                }
            }
            else if (action.eventName == "OPA")
            {
                if (PlayerPrefs.GetInt("scope_opa") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "The use of oral airways is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (action.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(action.timeStamp, action.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }
            else if (action.eventName == "NPA")
            {
                if (PlayerPrefs.GetInt("scope_npa") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "The use of nasal airways is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (action.vitalSign.LOC == "Alert")
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }
            else if (action.eventName == "iGel")
            {
                if (PlayerPrefs.GetInt("scope_igel") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "The use of supraglottic airways is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (action.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(action.timeStamp, action.message, "Supraglottic airways should not be inserted into patients with an intact gag reflex", "Yellow", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }
            else if (action.eventName == "cric")
            {
                if (PlayerPrefs.GetInt("scope_cric") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "The use of a surgical airway is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This procedure is not indicated", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "CAT")
            {
                if (PlayerPrefs.GetInt("scope_tourniquet") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Tourniquet application is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This procedure was not indicated", "Red", action);
                    continue;
                }
            }
            else if (action.eventName == "Temperature")
            {
                // Checking temperature is approved when the recorded nausea is above zero.
                if (action.vitalSign.nausea > 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "It is important to check this patient's temperature", "Green", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }

            // Monitoring - 2

            else if (action.eventName == "PacingStarted")
            {
                // Records that pacing was tried even when it is out of scope. It is approved only
                // for unstable cases and is a critical error in stable ones.
                pacing = true;
                if (PlayerPrefs.GetInt("scope_pacing") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "This procedure is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (!scenarioStable)
                {
                    phys.AddResult(action.timeStamp, action.message, "Transcutaneous pacing is indicated for patients with symptomatic bradycardia", "Green", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "Transcutaneous pacing is not normally indicated for patients with asymptomatic bradycardia", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "Vagal")
            {
                // Vagal manoeuvres are always a critical error in this case.
                if (PlayerPrefs.GetInt("scope_vagal") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "This procedure is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This action is contraindicated in patients experiencing bradycardia", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "pulse_oximeter")
            {
                phys.AddResult(action.timeStamp, action.message, "This patient requires pulse oximetry monitoring", "Green", action);
                continue;
            }
            else if (action.eventName == "Obtain BP")
            {
                // Sets the flag the end check requires; a case with no BP measurement is a
                // critical error.
                bloodPressureObtained = true;
                phys.AddResult(action.timeStamp, action.message, "This is an important assessment for this patient", "Green", action);
                continue;
            }

            // Therapeutic Interventions - 12

            else if (action.eventName == "defibpads")
            {
                // Defib pads also count as 3-lead monitoring.
                procedureDefibPads = true;
                procedureMonitor3Lead = true;
                if (scenarioStable)
                {
                    phys.AddResult(action.timeStamp, action.message, "Application of electrical therapy pads is reasonable for this patient", "Green", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This action is necessary for this patient", "Green", action);
                    continue;
                }
            }
            else if (action.eventName == "Palpate" && action.eventTarget == "Chest")
            {
                phys.AddResult(action.timeStamp, action.message, "This is a reasonable assessment for this patient", "Green", action);
                continue;
            }
            else if (action.eventName == "Inspect" && action.eventTarget == "Chest")
            {
                phys.AddResult(action.timeStamp, action.message, "This is a reasonable assessment for this patient", "Green", action);
                continue;
            }
            else if (action.eventName == "Auscultate" && action.eventTarget == "Chest")
            {
                phys.AddResult(action.timeStamp, action.message, "This is a reasonable assessment for this patient", "Green", action);
                continue;
            }
            else if (action.eventName == "Nasal Cannula")
            {
                // Oxygen is questioned only for a stable patient with a recorded SpO2 above 92;
                // otherwise it is approved.
                if (action.vitalSign.spo2 > 92f && scenarioStable)
                {
                    phys.AddResult(action.timeStamp, action.message, "Consider if supplemental oxygen is necessary for this patient", "Yellow", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "Supplemental oxygen is indicated for this patient", "Green", action);
                    continue;
                }
            }
            else if (action.eventName == "NRB")
            {
                if (action.vitalSign.spo2 > 92f && scenarioStable)
                {
                    phys.AddResult(action.timeStamp, action.message, "Consider if supplemental oxygen is necessary for this patient", "Yellow", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "Supplemental oxygen is indicated for this patient", "Green", action);
                    continue;
                }
            }
            else if (action.eventName == "needle_d")
            {
                if (PlayerPrefs.GetInt("scope_needled") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Needle decompression is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This patient does not require needle decompression", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "cpr_continuous" || action.eventName == "cpr_thirtytotwo")
            {
                // CPR with a recorded heart rate is a critical error; during arrest it is neutral.
                if (action.vitalSign.heartRate != 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "This patient does not require CPR", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }

            // Medications - 30

            else if (action.eventName == "Activated Charcoal")
            {
                // Medications with no role in this case follow one pattern: out of scope is Red
                // with a critical error, and in scope is Red as not appropriate, usually also
                // critical. A wrong route is always critical.
                if (PlayerPrefs.GetInt("scope_activatedcharcoal") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Activated charcoal administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVAdenosine")
            {
                if (PlayerPrefs.GetInt("scope_adenosine_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Adenosine administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IMAdenosine")
            {
                phys.AddResult(action.timeStamp, action.message, "This is not an appropriate route to administer this medication", "Red", action);
                criticalError = true;
                continue;
            }
            else if (action.eventName == "AlbuterolAdded")
            {
                if (PlayerPrefs.GetInt("scope_albuterol_inhaled") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Albuterol administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVAmiodarone")
            {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Amiodarone administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "AmiodaroneInfusion")
            {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Amiodarone administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IMAmiodarone")
            {
                phys.AddResult(action.timeStamp, action.message, "This is not an appropriate route to administer this medication", "Red", action);
                criticalError = true;
                continue;
            }
            else if (action.eventName == "ASA")
            {
                // ASA needs an alert patient and an allergy question asked before the first ASA
                // event; after that it is approved only when the case started with pain.
                if (PlayerPrefs.GetInt("scope_asa_oral") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Oral ASA administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (action.vitalSign.LOC != "Alert")
                {
                    phys.AddResult(action.timeStamp, action.message, "Oral medications should not be administered to patients that are not fully alert", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (!CheckIfBefore(eventsList, "Allergies", "ASA"))
                {
                    phys.AddResult(action.timeStamp, action.message, "Check the patient's allergy status prior to administering any medication", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    if (painScale != 0)
                    {
                        phys.AddResult(action.timeStamp, action.message, "ASA administration is reasonable for a patient experiencing chest pain", "Green", action);
                        continue;
                    }
                    else
                    {
                        phys.AddResult(action.timeStamp, action.message, "This medication is not indicated for this patient", "Red", action);
                        continue;
                    }
                }
            }
            else if (action.eventName == "IVAtropine")
            {
                txAtropine = true;
                // IV atropine sets txAtropine for the end checks before any grading, so an
                // out-of-scope or wrong-dose attempt still counts as tried.
                if (PlayerPrefs.GetInt("scope_atropine_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Atropine administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (action.eventDose > 0.6f || action.eventDose < 0.45f)
                {
                    // Accepted doses run from 0.45 to 0.6 inclusive; a dose outside that range is
                    // Red but not critical.
                    phys.AddResult(action.timeStamp, action.message, "The dose of atropine administered for symptomatic bradycardia should be 0.5mg", "Red", action);
                    continue;
                }
                else if (!scenarioStable)
                {
                    phys.AddResult(action.timeStamp, action.message, "Atropine administration is appropriate for patients experiencing symptomatic bradycardia", "Green", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "Atropine is not normally indicated for patients experiencing asymptomatic bradycardia", "Red", action);
                    continue;
                }
            }
            else if (action.eventName == "IMAtropine")
            {
                phys.AddResult(action.timeStamp, action.message, "This is not an appropriate route to administer this medication", "Red", action);
                criticalError = true;
                continue;
            }
            else if (action.eventName == "IVCalcium Chloride")
            {
                if (PlayerPrefs.GetInt("scope_calciumchloride_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Calcium chloride administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IMCalcium Chloride")
            {
                phys.AddResult(action.timeStamp, action.message, "This is not an appropriate route to administer this medication", "Red", action);
                criticalError = true;
                continue;
            }
            else if (action.eventName == "IVCeftriaxone" || action.eventName == "IMCeftriaxone")
            {
                if (PlayerPrefs.GetInt("scope_ceftriaxone_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Ceftriaxone administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "iv_d5w" || action.eventName == "iv_d5w_250")
            {
                if (PlayerPrefs.GetInt("scope_d5w") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "D5W administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "", "Info", action);
                    continue;
                }
            }
            else if (action.eventName == "Dextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_oral") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Dextrose administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVDextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "IV Dextrose administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVDimenhydrinate" || action.eventName == "IMDimenhydrinate")
            {
                if (PlayerPrefs.GetInt("scope_dimenhydrinate_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Dimenhydrinate administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    if (action.vitalSign.nausea > 0)
                    {
                        // The allergy-first rule applies only while the patient is alert at the
                        // time of the event.
                        if (!CheckIfBefore(eventsList, "Allergies", action.eventName) && action.vitalSign.LOC == "Alert")
                        {
                            phys.AddResult(action.timeStamp, action.message, "Check the patient's allergy status prior to administering any medication", "Red", action);
                            criticalError = true;
                            continue;
                        }
                        else
                        {
                            phys.AddResult(action.timeStamp, action.message, "It is reasonable to administer dimenhydrinate to patients experiencing nausea", "Green", action);
                            continue;
                        }
                    }
                    else
                    {
                        phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                        continue;
                    }
                }
            }
            else if (action.eventName == "IVDiphenhydramine" || action.eventName == "IMDiphenhydramine")
            {
                if (PlayerPrefs.GetInt("scope_diphenhydramine_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Diphenhydramine administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (!CheckIfBefore(eventsList, "Allergies", action.eventName))
                {
                    phys.AddResult(action.timeStamp, action.message, "Check the patient's allergy status prior to administering any medication", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "iv_dopamine")
            {
                if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Dopamine administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVEpinephrine")
            {
                // Every adrenergic event sets txAdrenergic before grading, for the treatment
                // checks at the end.
                txAdrenergic = true;
                if (PlayerPrefs.GetInt("scope_epi_ivpush") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "IV epinephrine administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (!scenarioStable)
                {
                    phys.AddResult(action.timeStamp, action.message, "IV epinephrine administration is appropriate for patients experiencing symptomatic bradycardia", "Green", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "Epinephrine is not normally indicated for patients experiencing stable bradycardia", "Red", action);
                    continue;
                }
            }
            else if (action.eventName == "IMEpinephrine")
            {
                if (PlayerPrefs.GetInt("scope_epi_im") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "IM epinephrine administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This is not an appropriate route to administer this medication when a patient is experiencing bradycardia", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVFentanyl" || action.eventName == "IMFentanyl")
            {
                if (PlayerPrefs.GetInt("scope_fentanyl_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Fentanyl administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (!CheckIfBefore(eventsList, "Allergies", action.eventName) && action.vitalSign.LOC == "Alert")
                {
                    phys.AddResult(action.timeStamp, action.message, "Check the patient's allergy status prior to administering any medication", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    if (!scenarioStable)
                    {
                        // CheckIfBefore matches by name, so this asks whether any dose of this
                        // drug came before the first PacingStarted. Combined with an initial
                        // systolic under 80, that earns a Yellow.
                        if (CheckIfBefore(eventsList, action.eventName, "PacingStarted") && bpSystolic < 80)
                        {
                            phys.AddResult(action.timeStamp, action.message, "In unstable patients, do not prioritize analgesia over management of bradycardia", "Yellow", action);
                        }
                        else if (action.vitalSign.painScale > 0)
                        {
                            phys.AddResult(action.timeStamp, action.message, "Providing analgesia for this patient is appropriate", "Green", action);
                            continue;
                        }
                    }
                    else if (action.vitalSign.painScale > 0)
                    {
                        phys.AddResult(action.timeStamp, action.message, "Providing analgesia for this patient is appropriate", "Green", action);
                        continue;
                    }
                    else
                    {
                        phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                        criticalError = true;
                        continue;
                    }
                }
            }
            else if (action.eventName == "IMGlucagon")
            {
                if (PlayerPrefs.GetInt("scope_glucagon_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Glucagon administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVHaloperidol" || action.eventName == "IMHaloperidol")
            {
                if (PlayerPrefs.GetInt("scope_haloperidol_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Haloperidol administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "AtroventAdded")
            {
                if (PlayerPrefs.GetInt("scope_atrovent_inhaled") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Ipratropium bromide administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVKetamine" || action.eventName == "IMKetamine")
            {
                if (PlayerPrefs.GetInt("scope_ketamine_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Ketamine administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (!CheckIfBefore(eventsList, "Allergies", action.eventName) && action.vitalSign.LOC == "Alert")
                {
                    phys.AddResult(action.timeStamp, action.message, "Check the patient's allergy status prior to administering any medication", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    if (!scenarioStable)
                    {
                        if (CheckIfBefore(eventsList, action.eventName, "PacingStarted") && bpSystolic < 80)
                        {
                            phys.AddResult(action.timeStamp, action.message, "In unstable patients, do not prioritize analgesia over management of bradycardia", "Yellow", action);
                        }
                        else if (CheckIfBefore(eventsList, "PacingStarted", action.eventName))
                        {
                            // For unstable cases ketamine is approved when pacing started before
                            // the first ketamine event.
                            phys.AddResult(action.timeStamp, action.message, "Providing analgesia for this patient is appropriate", "Green", action);
                            continue;
                        }
                    }
                    else
                    {
                        phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                        continue;
                    }
                }
            }
            else if (action.eventName == "iv_ringers")
            {
                if (PlayerPrefs.GetInt("scope_ringers") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Lactated ringers administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "It is reasonable to administer IV fluids to this patient", "Green", action);
                    continue;
                }
            }
            else if (action.eventName == "Lorazepam")
            {
                if (PlayerPrefs.GetInt("scope_lorazepam_sl") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Lorazepam administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (CheckIfAfter(eventsList, "ScenarioStart", "PacingStarted"))
                {
                    // Lorazepam is neutral once pacing has started at some point after
                    // ScenarioStart; otherwise it is a critical error.
                    phys.AddResult(action.timeStamp, action.message, "", "Info", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVMag Sulfate")
            {
                if (PlayerPrefs.GetInt("scope_magsulfate_infusion") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Magnesium sulfate administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IMMag Sulfate")
            {
                phys.AddResult(action.timeStamp, action.message, "This is not an appropriate route to administer this medication", "Red", action);
                criticalError = true;
                continue;
            }
            else if (action.eventName == "IVMethylprednisolone")
            {
                if (PlayerPrefs.GetInt("scope_solumedrol_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Methylprednisolone administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IMMethylprednisolone")
            {
                phys.AddResult(action.timeStamp, action.message, "This is not an appropriate route to administer this medication", "Red", action);
                criticalError = true;
                continue;
            }
            else if (action.eventName == "IVMidazolam" || action.eventName == "IMMidazolam")
            {
                if (PlayerPrefs.GetInt("scope_midazolam_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Midazolam administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (CheckIfBefore(eventsList, action.eventName, "PacingStarted") && bpSystolic < 80)
                {
                    // Midazolam before pacing, in a patient whose initial systolic is under 80, is
                    // Yellow. Midazolam after pacing has started is approved, and any other case
                    // is a critical error.
                    phys.AddResult(action.timeStamp, action.message, "In unstable patients, do not prioritize sedation over management of bradycardia", "Yellow", action);
                    continue;
                }
                else if (CheckIfBefore(eventsList, "PacingStarted", action.eventName))
                {
                    phys.AddResult(action.timeStamp, action.message, "Providing analgesia for this patient is appropriate", "Green", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVMorphine" || action.eventName == "IMMorphine")
            {
                if (PlayerPrefs.GetInt("scope_morphine_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Morphine administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (allergy == "morphine")
                {
                    // For a patient allergic to morphine, any morphine is a critical error; this
                    // is checked before the allergy-question rule.
                    phys.AddResult(action.timeStamp, action.message, "This patient was allergic to morphine", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (!CheckIfBefore(eventsList, "Allergies", action.eventName) && action.vitalSign.LOC == "Alert")
                {
                    phys.AddResult(action.timeStamp, action.message, "Check the patient's allergy status prior to administering any medication", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    if (!scenarioStable)
                    {
                        if (CheckIfBefore(eventsList, action.eventName, "PacingStarted") && bpSystolic < 80)
                        {
                            phys.AddResult(action.timeStamp, action.message, "In unstable patients, do not prioritize analgesia over management of bradycardia", "Yellow", action);
                        }
                        else if (action.vitalSign.painScale > 0)
                        {
                            phys.AddResult(action.timeStamp, action.message, "Providing analgesia for this patient is appropriate", "Green", action);
                            continue;
                        }
                    }
                    else if (action.vitalSign.painScale > 0)
                    {
                        phys.AddResult(action.timeStamp, action.message, "Providing analgesia for this patient is appropriate", "Green", action);
                        continue;
                    }
                    else
                    {
                        phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                        criticalError = true;
                        continue;
                    }
                }
            }
            else if (action.eventName == "IVNaloxone" || action.eventName == "IMNaloxone")
            {
                if (PlayerPrefs.GetInt("scope_naloxone_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Naloxone administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (!CheckIfBefore(eventsList, "IMFentanyl", action.eventName) && !CheckIfBefore(eventsList, "IVFentanyl", action.eventName) && !CheckIfBefore(eventsList, "IMMorphine", action.eventName) && !CheckIfBefore(eventsList, "IVMorphine", action.eventName))
                {
                    // Naloxone is Red unless some fentanyl or morphine event came before the first
                    // event with the same naloxone name.
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }
            else if (action.eventName == "Nitroglycerin Spray")
            {
                if (PlayerPrefs.GetInt("scope_nitro_sl") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Sublingual nitroglycerin administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (action.vitalSign.bpSystolic < 100)
                {
                    // Nitroglycerin with a recorded systolic under 100 is a critical error, and so
                    // is nitroglycerin with no recorded pain.
                    phys.AddResult(action.timeStamp, action.message, "This medication is contraindicated due to the patient's low blood pressure", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (action.vitalSign.painScale == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "This is not an appropriate medication to administer to this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }
            else if (action.eventName == "IVNorepinephrine" || action.eventName == "IMNorepinephrine")
            {
                phys.AddResult(action.timeStamp, action.message, "This is not an appropriate route to administer this medication", "Red", action);
                criticalError = true;
                continue;
            }
            else if (action.eventName == "NorepinephrineInfusion")
            {
                if (PlayerPrefs.GetInt("scope_norepinephrine_infusion") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Norepinephrine administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "Norepinephrine is not normally indicated for patients experiencing bradycardia", "Red", action);
                    continue;
                }
            }
            else if (action.eventName == "iv_saline")
            {
                if (PlayerPrefs.GetInt("scope_saline") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Normal saline administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    // Saline is approved at a recorded systolic of 100 or less and is neutral
                    // above that.
                    if (action.vitalSign.bpSystolic <= 100)
                    {
                        phys.AddResult(action.timeStamp, action.message, "It is reasonable to administer IV fluids to this patient", "Green", action);
                        continue;
                    }
                    else
                    {
                        phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                        continue;
                    }
                }
            }
            else if (action.eventName == "IMOxytocin")
            {
                if (PlayerPrefs.GetInt("scope_oxytocin_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Oxytocin administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVOxytocin")
            {
                phys.AddResult(action.timeStamp, action.message, "This is not an appropriate route to administer this medication", "Red", action);
                criticalError = true;
                continue;
            }
            else if (action.eventName == "IVRocuronium")
            {
                if (PlayerPrefs.GetInt("scope_rocuronium_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Rocuronium administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IMRocuronium")
            {
                phys.AddResult(action.timeStamp, action.message, "This is not an appropriate route to administer this medication", "Red", action);
                criticalError = true;
                continue;
            }
            else if (action.eventName == "SalbutamolAdded")
            {
                if (PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Salbutamol administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVSodium Bicarbonate")
            {
                if (PlayerPrefs.GetInt("scope_sodiumbicarb_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Sodium bicarbonate administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IVSuccinylcholine")
            {
                if (PlayerPrefs.GetInt("scope_succinylcholine_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Succinylcholine administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IMSuccinylcholine")
            {
                phys.AddResult(action.timeStamp, action.message, "This is not an appropriate route to administer this medication", "Red", action);
                criticalError = true;
                continue;
            }
            else if (action.eventName == "IVThiamine")
            {
                if (PlayerPrefs.GetInt("scope_thiamine_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Thiamine administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "IMThiamine")
            {
                phys.AddResult(action.timeStamp, action.message, "This is not an appropriate route to administer this medication", "Red", action);
                criticalError = true;
                continue;
            }
            else if (action.eventName == "IVTXA" || action.eventName == "IMTXA")
            {
                if (PlayerPrefs.GetInt("scope_txa_inj") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "TXA administration is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "This medication is not appropriate for this patient", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "EpinephrineInfusion")
            {
                txAdrenergic = true;
                if (PlayerPrefs.GetInt("scope_epi_infusion") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Infusion of epinephrine is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (!scenarioStable)
                {
                    phys.AddResult(action.timeStamp, action.message, "IV epinephrine administration is appropriate for patients experiencing symptomatic bradycardia", "Green", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "Epinephrine is not normally indicated for patients experiencing stable bradycardia", "Red", action);
                    criticalError = true;
                    continue;
                }
            }
            else if (action.eventName == "DopamineInfusion")
            {
                txAdrenergic = true;
                if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 0)
                {
                    phys.AddResult(action.timeStamp, action.message, "Infusion of dopamine is outside of your defined scope of practice", "Red", action);
                    criticalError = true;
                    continue;
                }
                else if (!scenarioStable)
                {
                    phys.AddResult(action.timeStamp, action.message, "IV dopamine administration is appropriate for patients experiencing symptomatic bradycardia", "Green", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, "Dopamine is not normally indicated for patients experiencing stable bradycardia", "Red", action);
                    continue;
                }
            }

            // Monitoring - 2

            else if (action.eventName == "PacingStopped")
            {
                // Stopping pacing in an unstable case is Red but not critical.
                if (!scenarioStable)
                {
                    phys.AddResult(action.timeStamp, action.message, "Transcutaneous pacing should not be discontinued after being initiated", "Red", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }
            else if (action.eventName == "ElectricalCapture")
            {
                // Electrical capture events come from the hidden event that Pacing logs; they set
                // the flag used by the end checks.
                electricalCapture = true;
                if (!scenarioStable)
                {
                    phys.AddResult(action.timeStamp, action.message, "Pacing current was correctly increased to the point of electrical capture", "Green", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }
            else if (action.eventName == "Pulse Check")
            {
                // A pulse check after any electrical capture confirms mechanical capture.
                if (CheckIfBefore(eventsList, "ElectricalCapture", action.eventName))
                {
                    mechanicalCapture = true;
                    phys.AddResult(action.timeStamp, action.message, "Mechanical capture of pacing was correctly confirmed", "Green", action);
                    continue;
                }
                else
                {
                    phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                    continue;
                }
            }

            // Default path
            else
            {
                // Events not listed above are logged as neutral.
                phys.AddResult(action.timeStamp, action.message, null, "Info", action);
                continue;
            }
        }

        // The history check requires a WhatHappened question after ScenarioStart; never asking it
        // is a critical error.
        if (!CheckIfAfter(eventsList, "ScenarioStart", "WhatHappened"))
        {
            phys.AddResult("-----", "Patient History", "It is critical that providers obtain a complete patient history whenever possible", "Red");
            criticalError = true;
        }

        if (!bloodPressureObtained)
        {
            phys.AddResult("-----", "Blood Pressure", "Blood pressure measurement must be obtained on any patient experiencing bradycardia", "Red");
            criticalError = true;
        }

        // Missing IV access is Red only when IV is in scope, and it is not critical.
        if (!ivAccessObtained && PlayerPrefs.GetInt("scope_iv") == 1)
        {
            phys.AddResult("-----", "IV Access", "IV access should be obtained on this patient", "Red");
        }

        // Pads are only suggested, in Yellow.
        if (!procedureDefibPads)
        {
            phys.AddResult("-----", "Defib Pads", "Consider placing defib pads on this patient in the event of sudden deterioration in patient condition", "Yellow");
        }

        if (!procedureMonitor3Lead && PlayerPrefs.GetInt("scope_3lead") == 1)
        {
            phys.AddResult("-----", "3 Lead ECG", "Patients experiencing tachycardia should receive continuous 3 lead ECG monitoring", "Red");
        }

        // A missing 12-lead is always Red for stable cases, and for unstable cases only if pacing
        // was never started.
        if (!procedureMonitor12Lead && PlayerPrefs.GetInt("scope_12lead") == 1)
        {
            if(scenarioStable)
            {
                phys.AddResult("-----", "12 Lead ECG", "A 12 lead ECG should be obtained from any patient experiencing bradycardia", "Red");
            }
            else
            {
                if(!pacing)
                {
                    phys.AddResult("-----", "12 Lead ECG", "A 12 lead ECG should be obtained from any patient experiencing bradycardia", "Red");
                }
            }
        }

        if (!scenarioStable)
        {
            // The atropine reminder applies only to unstable sinus and junctional cases where
            // atropine is in scope and was never given.
            if (PlayerPrefs.GetInt("scope_atropine_inj") == 1 && !txAtropine && scenarioType != "Idioventricular" && scenarioType != "2nd Degree AV Block Type I" && scenarioType != "2nd Degree AV Block Type II")
            {
                phys.AddResult("-----", "Atropine", "IV Atropine should be attempted as a first line treatment for symptomatic bradycardia", "Yellow");
            }

            // Once pacing has started, missing electrical capture is reported ahead of missing
            // mechanical capture, and only the first missing step is named.
            if (pacing && PlayerPrefs.GetInt("scope_pacing") == 1)
            {
                if (!electricalCapture)
                {
                    phys.AddResult("-----", "Pacing", "When transcutaneous pacing is initiated, current must be increased until electrical capture is achieved", "Red");
                }
                else if (!mechanicalCapture)
                {
                    phys.AddResult("-----", "Pacing", "Once electrical capture has been confirmed, mechanical capture should be confirmed by a pulse check", "Red");
                }
            }


            // After atropine in a case where it could not work, having neither capture nor
            // adrenergic therapy is a critical error.
            if (txAtropine && !atropineEffective && !electricalCapture && !txAdrenergic && PlayerPrefs.GetInt("scope_pacing") == 1)
            {
                phys.AddResult("-----", "Treatment", "Bradycardic patients that are not responsive to atropine should receive transcutaneous pacing or adrenergic agonist therapy", "Red");
                criticalError = true;
            }

            // An unstable case given none of atropine, electrical capture or adrenergics is
            // critical when ACLS is in scope.
            if ( !txAtropine && !electricalCapture && !txAdrenergic && PlayerPrefs.GetInt("scope_acls") == 1)
            {
                phys.AddResult("-----", "Treatment", "Patients with symptomatic bradycardia should be treated with IV atropine, transcutaneous pacing, or an adrenergic agonist", "Red");
                criticalError = true;
            }
        }

        // The condition reduces to airwayControlImmediate combined with any one of the four
        // adjunct scopes being enabled.
        if (airwayControlImmediate && PlayerPrefs.GetInt("scope_opa") == 1 || (airwayControlImmediate && PlayerPrefs.GetInt("scope_npa") == 1 || (airwayControlImmediate && PlayerPrefs.GetInt("scope_igel") == 1 || airwayControlImmediate && PlayerPrefs.GetInt("scope_ett") == 1)))
        {
            // Any OPA, NPA, ETT or i-gel event before ScenarioEnd satisfies the check.
            // CheckIfBefore returns false when ScenarioEnd is absent, so a list without that event
            // always fails.
            if (!CheckIfBefore(eventsList, "OPA", "ScenarioEnd") && !CheckIfBefore(eventsList, "NPA", "ScenarioEnd") && !CheckIfBefore(eventsList, "ETT", "ScenarioEnd") && !CheckIfBefore(eventsList, "iGel", "ScenarioEnd"))
            {
                phys.AddResult("-----", "Airway", "Unresponsive patients must have their airway protected by an airway adjunct", "Red");
                criticalError = true;
            }
        }

        if (criticalError)
        {
            phys.CriticalError();
        }

        // Results are uploaded in every case, after any critical error has been recorded.
        phys.UploadResults();
    }

    /// <summary>
    /// Returns true when an event named beforeEvent occurs before the first event named
    /// comparisonEvent, and false when the comparison event comes first or never occurs. Only the
    /// first comparison event matters: in [IVFentanyl, PacingStarted, IVFentanyl], asking about
    /// (IVFentanyl, PacingStarted) gives true when either dose is graded. If both names are equal,
    /// the first match only sets the flag, so the answer is false.
    /// </summary>
    bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        bool beforeFlag = false;

        foreach (var ev in eventsList)
        {
            if (ev.eventName == beforeEvent)
            {
                beforeFlag = true;
                continue;
            }
            else if (ev.eventName == comparisonEvent)
            {
                if (beforeFlag)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true when comparisonEvent has been seen at or before the first afterEvent, and false
    /// when afterEvent comes first or never occurs. Unlike CheckIfBefore, both tests run on the
    /// same event, so an event whose name matches both counts as true.
    /// </summary>
    bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, string afterEvent)
    {
        bool comparisonFlag = false;

        foreach (var ev in eventsList)
        {
            if (ev.eventName == comparisonEvent)
            {
                comparisonFlag = true;
            }
            if (ev.eventName == afterEvent)
            {
                if (comparisonFlag)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same scan as the overload above, but the after event is one specific recorded event,
    /// compared with ==.
    /// </summary>
    bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, RecordedEvent afterEvent)
    {
        bool comparisonFlag = false;

        foreach (var ev in eventsList)
        {
            if (ev.eventName == comparisonEvent)
            {
                comparisonFlag = true;
            }
            if (ev == afterEvent)
            {
                if (comparisonFlag)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Here the comparison is one specific recorded event. The result is true when any event named
    /// afterEvent appears at or after it, and false only when none does; the scan never stops
    /// early.
    /// </summary>
    bool CheckIfAfter(List<RecordedEvent> eventsList, RecordedEvent comparisonEvent, string afterEvent)
    {
        bool comparisonFlag = false;

        foreach (var ev in eventsList)
        {
            if (ev == comparisonEvent)
            {
                comparisonFlag = true;
            }
            if (ev.eventName == afterEvent)
            {
                if (comparisonFlag)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
