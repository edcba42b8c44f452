/*
 * Runs the IV pump tutorial patient. InitializeScenario rolls random baseline vitals and copies
 * them, with fixed tuning values, into the shared Physiology object (phys) and its patientData
 * dictionary; it also loads the spoken and text answers, exam findings and ECG strips. On each
 * simulator tick, SimulatePhysiology rebuilds the live vitals on phys from those patientData
 * baselines. It adds offsets for every drug in phys.drugsList, for oxygen delivery and for
 * carotid-massage drops, in a fixed order where later steps read earlier results. Cardiac arrest
 * is a chain of rhythm methods linked by timed coroutines, which NSR, SVT or ROSC cancel.
 * EvaluateScenario grades the recorded events at the end and stores completion only when there was
 * no critical error.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using TMPro;

// Quick and dirty script to handle human AI interactions and other special stuff

// Logic for the IV Pump Tutorial Scenario
public class TutorialPump : MonoBehaviour, IScenario
{
    Dictionary<string, string> patientData = new Dictionary<string, string>(); // Holds the data on the patient datapoints
    /// <summary>
    /// Replaced as a whole in InitializeScenario with findings keyed by male_ body-part names.
    /// Palpate indexes it directly, so a part name missing from it throws KeyNotFoundException
    /// instead of returning a default.
    /// </summary>
    Dictionary<string, string> palpateData = new Dictionary<string, string>(); // Holds the data on the patient datapoints
    /// <summary>
    /// Holds visual findings under the same male_ body-part keys as palpateData. Only Inspect reads
    /// it, with the same throwing lookup.
    /// </summary>
    Dictionary<string, string> inspectData = new Dictionary<string, string>(); // Holds the data on the patient datapoints
    /// <summary>
    /// Keyed by lead names, rhythm names and report labels such as PR and Interpretation1. The
    /// rhythm methods overwrite the twelve lead entries in place, so GetECGData returns the leads
    /// of whichever rhythm method ran last.
    /// </summary>
    Dictionary<string, string> ecgData = new Dictionary<string, string>(); // Holds the data for the ECG strips to show

    // Public variables
    public Physiology phys;                     // Parent script for the Simulator
    /// <summary>
    /// Fetched in InitializeScenario and used only there, for the location and activity answers in
    /// both voice and text form.
    /// </summary>
    private IScene sceneScript;                 // Script that holds information about the current scene
    /// <summary>
    /// Copied into phys once in InitializeScenario, together with eTime; later changes to either
    /// field do not reach phys.
    /// </summary>
    public float iTime = 1.0f;                  // Breath in time (in seconds)
    public float eTime = 2.0f;                  // Breath out time (in seconds)
    /// <summary>
    /// Seeds phys.currentRhythm at start only. Every later rhythm change reads and writes
    /// phys.currentRhythm, and this field keeps its initial value.
    /// </summary>
    public string currentRhythm = "NSR";        // The current heart rhythm
    public int pacingThreshold = 80;            // The current capture threshold
    /// <summary>
    /// Unity does not serialize auto-properties, so these keep their true defaults.
    /// CalculateBloodPressure restores phys's wrist pulses from the two wrist values whenever
    /// systolic is back at 90 or more.
    /// </summary>
    public bool pulsePresent_Neck { get; set; } = true;
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;
    /// <summary>
    /// Stored level that CalculateLOC measures against: the level it computes is never reported as
    /// better than this one, and ChangeLOC is called only when the two differ. No code in this
    /// class assigns it after its initializer.
    /// </summary>
    public string LOC = "Alert";                // Level of Consciousness
    /// <summary>
    /// Baseline pain copied into patientData. CalculatePain only subtracts from it, and its clamp
    /// stops the live value at 0.
    /// </summary>
    public int painScale;                       // Pain 1-10
    /// <summary>
    /// Baseline nausea copied into patientData. CalculateNausea adds morphine and subtracts
    /// antiemetics and physical actions from it each tick.
    /// </summary>
    public int nausea;                          // Nausea 1-10
    public bool soiledAirway;                   // Soiled airway (for NRB interventions)
    public int sedationLevel;                   // Sedation 1-10
    /// <summary>
    /// Reaches CalculateLOC through patientData, where a sedation sum at or above it turns an Alert
    /// or Verbal patient to Pain.
    /// </summary>
    public float dissociationSedation = 4.0f;   // The level of sedation at which the patient is no longer aware of their surroundings
    /// <summary>
    /// A sedation sum at or above this, read through patientData, makes CalculateLOC report
    /// Unresponsive unless an earlier check in its chain already did.
    /// </summary>
    public float fullSedation = 9.0f;           // The level of sedation at which the patient is no completely unconcious
    /// <summary>
    /// Scales every pain reduction in CalculatePain; at 1.0, a fentanyl dose of 0.1 removes 4
    /// points.
    /// </summary>
    public float painMedEffectiveness = 1.0f;   // Multiplier for the pain effectiveness of drugs
    /// <summary>
    /// In CalculateNausea, each unit of morphine dose adds this much nausea.
    /// </summary>
    public float painMedNausea = 1.0f;          // Multiplier for the nausea caused by drugs
    /// <summary>
    /// Multiplies the oxygen flow rate that CalculateOxygenSaturation adds to SpO2 before the
    /// reserve scaling.
    /// </summary>
    public float oxygenEffectiveness = 1.0f;    // Multiplier for the oxygen effectiveness
    public float adenosineThreshold = 5.4f;     // The limit to end SVT episodes
    /// <summary>
    /// At the dose cap of 50 in CalculateNausea, dimenhydrinate removes twice this value, which is
    /// 10 with the default.
    /// </summary>
    public float antiemeticEffectiveness = 5.0f;// The effectiveness of antiemetic medications
    /// <summary>
    /// Stored under the lower-case key fluidfactor. At 0.02, 500 units of phys.ivFluid add 10 to
    /// systolic, and the rise stops at 25 from 1250 units on.
    /// </summary>
    public float fluidFactor = 0.02f;           // The multiplier for fluid effectiveness
    public int oxygenSatUnresponsive;           // The spo2 at which the patient becomes unresponsive

    // Physiology
    [HideInInspector]
    public int oxygenReserveFactor = 5;
    [HideInInspector]
    public int oxygenReserve = 200;
    [HideInInspector]
    public int maxOxygenReserve = 120;

    // Lung sounds
    public string upper_left_inspiration = "normal_inspiration";
    public string upper_right_inspiration = "normal_inspiration";
    public string lower_left_inspiration = "normal_inspiration";
    public string lower_right_inspiration = "normal_inspiration";
    public string upper_left_expiration = "normal_expiration";
    public string upper_right_expiration = "normal_expiration";
    public string lower_left_expiration = "normal_expiration";
    public string lower_right_expiration = "normal_expiration";

    // Scenario Specific variables below
    private int etco2Factor;            // Used for CPR calculations
    /// <summary>
    /// Set true with a one-in-three chance in InitializeScenario. Vagal clears it while a massage
    /// runs and CarotidMassage sets it again at the end, so two massages cannot overlap.
    /// </summary>
    private bool vagalEffective = false;// Whether carotid massage is effective
    [HideInInspector]
    public string dispatchInfo; // Information provided to the user at the start of the scenario
    /// <summary>
    /// Text answers returned by Question. The voice_ fields below hold the same answers in
    /// pipe-separated form for QuestionVoice.
    /// </summary>
    private string question_WhatHappened;   // When asking the "WhatHappened" question
    private string question_Symptoms;       // Patient's symptoms
    private string question_SymptomsStart;  // Symptoms start
    private string question_Allergies;      // Allergies
    private string question_Medications;    // Medications
    private string question_MedicalConditions;// Medical conditions
    private string question_OralIntake;     // Oral intake
    private string question_Location;       // Location
    private string question_Person;         // Person asking
    private string question_DoingStart;     // Activity when symptoms start
    private string question_PainStart;      // Pain onset
    private string question_BetterWorse;    // Better or worse
    private string question_Radiate;        // Does the pain radiate?
    private string question_DescribePain;   // What is the pain like?

    /// <summary>
    /// Pipe-separated answers, in the same form that CalculateNausea passes to patientVoice.Speak.
    /// The amiodarone branch of MedicationGiven rewrites several of them together with their
    /// question_ twins, so voice and text stay in step.
    /// </summary>
    private string voice_WhatHappened;      // When asking the "WhatHappened" question
    private string voice_Symptoms;          // Patient's symptoms
    private string voice_SymptomsStart;     // Symptoms start
    private string voice_Allergies;         // Allergies
    private string voice_Medications;       // Medications
    private string voice_MedicalConditions; // Medical conditions
    private string voice_OralIntake;        // Oral intake
    private string voice_Location;          // Location
    private string voice_Person;            // Person asking
    private string voice_DoingStart;        // Activity when symptoms start
    private string voice_PainStart;         // Pain onset
    private string voice_BetterWorse;       // Better or worse
    private string voice_Radiate;           // Does the pain radiate?
    private string voice_DescribePain;      // What is the pain like?

    /// <summary>
    /// Whole kilograms from 70 to 89 held in a float, so ToString gives two digits with no decimal
    /// part, which is the case both weight answers rely on.
    /// </summary>
    private float weight;               // Patient's weight (kgs)
    /// <summary>
    /// Baseline respiratory rate. CalculateParalyzed moves it between this field, paralysisRespRate
    /// and patientData.
    /// </summary>
    private float respRate;             // Patient's respiratory rate
    /// <summary>
    /// Baseline respiratory rate saved when paralysis starts and restored when it ends; it stays 0
    /// until the first paralysis.
    /// </summary>
    private float paralysisRespRate;
    /// <summary>
    /// Baseline heart rate; replaced when amiodarone converts VTach.
    /// </summary>
    private int heartRate;              // Patient's heart rate
    private float spo2;                 // Patient's oxygen saturation
    /// <summary>
    /// Baseline that GetETCO2 adjusts for breathing rate. ROSC raises it to a value from 60 to 89.
    /// </summary>
    private int etco2;                  // Patient's end tidal co2
    private float temperature;          // Patient's body temperature
    private float glucose;              // Patient's blood glucose level
    private int bpSystolic;             // Patient's systolic blood pressure
    private int bpDiastolic;            // Patient's diastolic blood pressure
    /// <summary>
    /// Fixed gap between systolic and diastolic. CalculateBloodPressure subtracts phys's copy from
    /// the live systolic to get diastolic.
    /// </summary>
    private int pulsePressure;          // Patient's pulse pressure
    /// <summary>
    /// Stored in patientData as lowGlucoseLevel for CalculateLOC's Unresponsive check.
    /// </summary>
    private float lowGlugoseLevel;      // The level at which the patient is affected by low glucose

    /// <summary>
    /// Caches the Physiology component on the same GameObject, which every other method
    /// dereferences. GameObject.Find searches only active objects and returns null on a miss, so
    /// the AddComponent call needs an active object named Tutorial Bar.
    /// </summary>
    private void Awake()
    {
        phys = GetComponent<Physiology>();
        GameObject tutorialBar = GameObject.Find("Tutorial Bar");
        tutorialBar.AddComponent<TutorialBarPump>();
    }
    
    // called via IScenario interface
    public void InitializeScenario()
    {
        // Patient Information
        phys.scenarioName = "TutorialPump";                        // Sim's state for determining available medical procedures
        // Looked up by interface type, so whichever component on this GameObject implements IScene
        // supplies the location and activity answers further down.
        sceneScript = GetComponent(typeof(IScene)) as IScene;   // Script that holds information about the current scene

        // These are always randomized
        bpSystolic = UnityEngine.Random.Range(82, 142);                 // Patient's systolic blood pressure
        // Integer Random.Range excludes its upper bound, so systolic is 82 to 141. Dividing it by
        // a float from 3 to 4 gives a pulse pressure of a quarter to a third of it: 120 / 3.5 =
        // 34.3, rounded to 34, gives a diastolic of 86.
        pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3f, 4f));        // Patient's pulse pressure
        bpDiastolic = bpSystolic - pulsePressure;                       // Patient's diastolic blood pressure
        // The same exclusive upper bound applies to these integer ranges: heart rate 60–98,
        // respiratory rate 12–15, SpO2 92–99, EtCO2 35–44 and etco2Factor 23–42.
        heartRate = UnityEngine.Random.Range(60, 99);                   // Patient's heart rate
        respRate = UnityEngine.Random.Range(12, 16);                    // Patient's respiratory rate
        spo2 = UnityEngine.Random.Range(92, 100);                       // Patient's oxygen saturation
        etco2 = UnityEngine.Random.Range(35, 45);                       // Patient's end tidal CO2
        etco2Factor = UnityEngine.Random.Range(23, 43);                 // Patient's etco2 based on ventilation (no breaths delivered)
                                                                        // Patient's temperature on average is 36.5 to 37.5.  Will need to accomodate diaphoretic, hypothermic, and seizure patients
        temperature = Mathf.Round(UnityEngine.Random.Range(36.6f, 37.4f) * 10.0f) / 10.0f;    // Patient's body temperature
                                                                                             // Normal Blood Glucose ranges from 4.2 to 6 mmol / L.Is dependent on many factors including food intake in the past 2 - 3 hours
        glucose = Mathf.Round(UnityEngine.Random.Range(4.0f, 7.0f) * 10.0f) / 10.0f;          // Patient's blood glucose level
        // Integer range 70–89 stored in a float. The temperature and glucose above are rounded to
        // one decimal by scaling by 10, rounding and dividing, so 36.93 becomes 369.3, then 369,
        // then 36.9.
        weight = UnityEngine.Random.Range(70, 90);                      // Patient's weight (kgs)
        // Float Random.Range includes both ends, so this lies between 1.2 and 1.9.
        lowGlugoseLevel = UnityEngine.Random.Range(1.2f, 1.9f);         // The level at which the patient is affected by low glucose

        // Set up vagal effectiveness
        int random = UnityEngine.Random.Range(1, 4);
        // Range(1, 4) yields 1, 2 or 3, so carotid massage works in about one run in three;
        // otherwise Vagal does nothing for the whole scenario.
        if (random == 1)
        {
            vagalEffective = true;
        }
        // End Randomize

        // Prepare patient for new scene
        phys.weight = weight;
        phys.intShirt = 0;
        phys.intPants = 0;
        phys.intShoes = 0;
        // The hair choices leave out 1. Range(0, 9) gives indices 0 to 8, so all nine entries can
        // be picked with equal chance.
        int[] hair = { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        var randomIndex = UnityEngine.Random.Range(0, 9);
        var randomHair = hair[randomIndex];
        phys.intHair = randomHair;

        // Indices 0 to 5 cover the six skin values evenly.
        randomIndex = UnityEngine.Random.Range(0, 6);
        int[] skinColor = { 4, 5, 6, 7, 8, 9 };
        phys.intSkin = skinColor[randomIndex];

        // Physiology Data
        phys.respRate = respRate;
        // The baselines are written to phys here and also stored in patientData below. The tick
        // methods then treat patientData as the baseline and overwrite the phys values every tick.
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
        phys.pacingThreshold = pacingThreshold;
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
        // Reserve values copied to phys. CalculateOxygenSaturation and CalculateHeartRate read
        // only phys's copies, so later edits to these fields have no effect.
        phys.oxygenReserveFactor = oxygenReserveFactor;
        phys.oxygenReserve = oxygenReserve;
        phys.maxOxygenReserve = maxOxygenReserve;

        // Patient voice and questions
        // Voice
        voice_WhatHappened = "I|don't know";
        voice_Symptoms = "I feel|fine";
        voice_SymptomsStart = "I feel|fine";
        voice_Allergies = "I am allergic to|penicillin";
        voice_Medications = "no";
        voice_MedicalConditions = "no";
        voice_OralIntake = "I drank|coffee|30|minutes|ago";
        // The scene supplies the location and activity answers; true here and false in the chat
        // block below select the voice and text forms of the same call.
        voice_Location = sceneScript.VoiceLocation(true);
        voice_Person = "my|name is|Greg";
        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        voice_PainStart = "I have|no|pain";
        voice_BetterWorse = "nothing";
        voice_Radiate = "no";
        voice_DescribePain = "I have|no|pain";

        // Chat
        question_WhatHappened = "I don't know";
        question_Symptoms = "I feel fine";
        question_SymptomsStart = "I feel fine";
        question_Allergies = "I am allergic to penicillin";
        question_Medications = "No";
        question_MedicalConditions = "No";
        question_OralIntake = "I drank coffee 30 minutes ago";
        question_Location = sceneScript.VoiceLocation(false);
        question_Person = "My name is Greg";
        question_DoingStart = sceneScript.VoiceDoingStart(false);
        question_PainStart = "I have no pain";
        question_BetterWorse = "Nothing";
        question_Radiate = "No";
        question_DescribePain = "I have no pain";

        //List of values returned to the LifePak when called
        phys.patientData.Add("heartRate", (float)heartRate);
        phys.patientData.Add("respRate", respRate);
        phys.patientData.Add("spo2", spo2);
        phys.patientData.Add("etco2", (float)etco2);
        phys.patientData.Add("glucose", glucose);
        phys.patientData.Add("bpSystolic", (float)bpSystolic);
        phys.patientData.Add("bpDiastolic", (float)bpDiastolic);
        phys.patientData.Add("painScale", (float)painScale);
        phys.patientData.Add("dissociationSedation", dissociationSedation);
        phys.patientData.Add("fullSedation", fullSedation);
        phys.patientData.Add("painMedEffectiveness", painMedEffectiveness);
        phys.patientData.Add("oxygenEffectiveness", oxygenEffectiveness);
        phys.patientData.Add("nitroSprayEffect", 12f);
        phys.patientData.Add("nitroRelief", 4f);
        // Systolic thresholds used by CalculateLOC: at or below 74, an Alert or Verbal patient
        // drops to Pain; at or below 60, CalculateLOC reports Unresponsive.
        phys.patientData.Add("BPUnresponsive", 60f);
        phys.patientData.Add("BPPain", 74f);
        phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);
        phys.patientData.Add("nausea", (float)nausea);
        phys.patientData.Add("painMedNausea", painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);
        phys.patientData.Add("adenosineThreshold", adenosineThreshold);
        phys.patientData.Add("fluidfactor", fluidFactor);
        phys.patientData.Add("breathEffectiveness", 10f);
        phys.patientData.Add("bvmEffectiveness", 10f);
        // An SpO2 at or below this value makes CalculateLOC report Unresponsive.
        phys.patientData.Add("oxygenSatUnresponsive", 82f);
        // Heart-rate points added per point of missing oxygen reserve once the reserve falls below
        // 100.
        phys.patientData.Add("spo2TachycardiaFactor", 1f);
        // Integer range 1–39 stored as a float. When the reserve falls to this level,
        // CalculateRhythm starts an arrest, and Defibrillate needs the reserve more than 10 above
        // it to restore circulation.
        phys.patientData.Add("oxygenReserveLimit", UnityEngine.Random.Range(1, 40));
        phys.patientData.Add("spo2Strength", UnityEngine.Random.Range(70, 99));
        phys.patientData.Add("sinusLimit", 90f);
        // Start at 0; CarotidMassage ramps them up and back down, and CalculateHeartRate and
        // CalculateBloodPressure subtract them while they are non-zero.
        phys.patientData.Add("vagalBPDrop", 0f);
        phys.patientData.Add("vagalPulseDrop", 0f);
        phys.patientData.Add("peepMultiplier", 0f);
        // An ETT at or beyond this depth makes CalculateEndTidal halve the EtCO2 target at once
        // instead of easing towards it.
        phys.patientData.Add("maxTubeDepth", 25f);
        phys.patientData.Add("minTubeDepth", 21f);
        // Limit that phys.svtLimit, a weighted count of fast ticks, must exceed before
        // CalculateRhythm starts an arrest.
        phys.patientData.Add("svtLimit", 7f);
        phys.patientData.Add("initialPosition", 2f);
        // The lung sounds also use Add, so a key already present throws.
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);
        // lungVolume is set through the indexer, so unlike the Add calls these lines overwrite
        // existing keys without throwing.
        phys.lungVolume["lungUpperLeft"] = 100f;
        phys.lungVolume["lungUpperRight"] = 100f;
        phys.lungVolume["lungLowerLeft"] = 100f;
        phys.lungVolume["lungLowerRight"] = 100f;
        phys.lungVolume["heart"] = 100f;
        phys.lungVolume["stomach"] = 100f;

        //ECG Strings
        //NSR:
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
        ecgData["NSR"] = "0.00,0.044,0.095,0.075,0.043,0.010,-0.015,-0.034,-0.044,0.279,1.100QRS,0.281,-0.147,0.010,0.005,0.000,0.037,0.086,0.150,0.221,0.291,0.360,0.360,0.275,0.135,0.00";
        //Sinus Tach:
        ecgData["SinusTach"] = "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.212,-0.17,-0.03,0.065,0.075,0.068,-0.028,-0.052";
        ecgData["SVT"] = "-0.225,-0.22,-0.12,0.34,1.065,1.465QRS,0.55,-0.18";
        //Coarse VF
        ecgData["CoarseVF"] = "0.000,0.131,0.275,0.487,0.743,0.700,0.392,0.149,0.166,0.172,0.429,0.546,0.573,0.438,0.284,0.218,0.320,0.530,0.574,0.402,0.333,0.272,0.293,0.377,0.437,0.377,0.303,0.194,0.413,0.408,0.584,0.576,0.382";
        //Fine VF
        ecgData["FineVF"] = "0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091";
        //V-Tach
        ecgData["VTach"] = "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00,0.00";
        //Shock:
        ecgData["Shock"] = "0.00,0.00,2.00,2.00,2.00,2.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
        //Agonal:
        ecgData["Agonal"] = "0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04";
        //ASYSTOLE:
        ecgData["Asystole"] = "0.00,0.00,0.00";
        //Idio:
        ecgData["Idioventricular"] = "-0.035,-0.005,-0.005,-0.04,-0.04,-0.015,-0.025,-0.03,-0.075,-0.21,-0.395,-1.115,-1.05,-0.585,-0.385,-0.05,0.015QRS,0.04,0.07,0.05,0.08,0.12,0.085,0.14,0.14,0.195,0.195,0.205,0.265,0.315,0.345,0.38,0.4,0.44,0.5,0.475,0.485,0.5,0.495,0.445,0.49,0.485,0.505,0.5,0.545,0.585,0.685,0.675,0.71,0.695,0.72,0.68,0.67,0.585,0.365,0.085,0.075,-0.21,-0.59,-0.7,-0.855,-0.85,-0.83,-0.875,-0.835,-0.84,-0.82,-0.82,-0.77,-0.745,-0.72,-0.655,-0.64,-0.61,-0.555,-0.47,-0.4,-0.34,-0.305,-0.245,-0.225,-0.155,-0.105,-0.07,-0.055,-0.04,-0.015";
        ecgData["AFlutter"] = "0.065,0.075,0.068,-0.028";
        ecgData["PacedBeat"] = "-0.083,-0.9,0.7,-0.004,-0.652,-1.159,-1.5,-1.785,-1.551,-0.97,-0.135,0.271QRS,0.399,0.491,0.584,0.659,0.725,0.804,0.896,0.968,0.98,0.909,0.734,0.53,0.359,0.245,0.17,0.119,0.077,0.035,0.003,-0.036,-0.07,-0.095,-0.12,-0.13,-0.144,-0.158,-0.165,-0.16";
        ecgData["cpr"] = "0.034,0.069,0.103,0.143,0.184,0.252,0.340,0.433,0.495,0.535,0.565,0.578,0.591,0.604,0.617,0.630,0.641,0.647,0.641,0.631,0.620,0.590,0.560,0.510,0.280,0.137,0.015,-0.057";
        // Report text shown with the twelve-lead: intervals, axes and interpretation. VTach,
        // CoarseVF, FineVF and Asystole replace it, while NSR and SVT leave it as it stands.
        ecgData["PR"] = "PR 0.162s";
        ecgData["QRS"] = "QRS 0.084s";
        ecgData["QT"] = "0.360s/0.487s";
        ecgData["Axes"] = "48 ? 54 ? 49 ?";
        ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
        ecgData["Interpretation2"] = "";

        // Possible Palpate Data points
        palpateData = new Dictionary<string, string> // Possible patient variables
        {
            { "male_head", "No signs of trauma" },
            { "male_neck", "No signs of trauma, trachea midline, no JVD" },
            { "male_chest", "No signs of trauma, equal chest expansion bilaterally" },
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

        // Possible Inspect Data points
        inspectData = new Dictionary<string, string> // Possible patient variables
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
        //List of values returned to the LifePak when called
        phys.patientData.Add("patientAge", 36f);
        // patientAge, added just above, is read back by both HowOld answers. The dispatch text is
        // returned unchanged by GetDispatch.
        dispatchInfo = "Welcome to the ParamediSIM IV Pump tutorial.  This tutorial will guide you through how to add medications to and set up an IV Pump in ParamediSIM.\n\nYou will use the IV Pump to administer fluids or medications at specific rates and doses.\n\nIt is recommended that users complete the ParamediSIM Basics, Vascular Access, and Medications tutorials prior to beginning this tutorial.\n\nClick START SCENARIO to begin the tutorial and follow along with the step by step instructions at the bottom of the screen.";
        // Whiteboard text
        GameObject.Find("Whiteboard").GetComponentInChildren<TextMeshProUGUI>().text = "IV Pump Tutorial";

        // BeginScene area
        phys.canvasButtons["transferpatient"].gameObject.SetActive(false);
        // The canvasButtons lookups throw if either key is missing; this tutorial hides transfer
        // and shows end-scenario.
        phys.canvasButtons["endscenario"].gameObject.SetActive(true);
    }

    /// <summary>
    /// Indexer lookup, so an unknown lead or rhythm name throws KeyNotFoundException instead of
    /// returning null.
    /// </summary>
    public string GetECGData(string ecgRhythm)
    {
        string ecgData = this.ecgData[ecgRhythm];
        return ecgData;
    }

    /// <summary>
    /// Returns this class's stored level, which CalculateLOC treats as the best level the new one
    /// may report.
    /// </summary>
    public string GetLOC()
    {
        return LOC;
    }

    public string GetDispatch()
    {
        return dispatchInfo;
    }

    /// <summary>
    /// Derives the EtCO2 target from phys.actualRespRate and the baseline etco2. The branches are
    /// clamped to 2–100: slow breathing raises the value, fast breathing lowers it, and an airway
    /// device moves the neutral rate from the 10–20 band to exactly 10.
    /// </summary>
    public float GetETCO2()
    {
        float etco2Val = 0.0f;
        // No ETT and no i-gel: a rate from 10 to 20 leaves the baseline unchanged.
        if (!phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("igel"))
        {
            if (phys.actualRespRate >= 10 && phys.actualRespRate <= 20)
            {
                etco2Val = etco2;
            } else if (phys.actualRespRate < 10 && phys.actualRespRate >= 8)
            {
                // Each breath below 10 adds 2: a baseline of 40 at 8 breaths gives 44.
                etco2Val = Mathf.Clamp((etco2 + (10 - phys.actualRespRate)*2), (int)2, (int)100);
            } else if (phys.actualRespRate < 8 && phys.actualRespRate != 0)
            {
                // Same slope below 8, but rate 0 is excluded and handled by the apnea branch: a
                // baseline of 40 at 4 breaths gives 52.
                etco2Val = Mathf.Clamp((etco2 + (10 - phys.actualRespRate) * 2), 2, 100);
            } else if (phys.actualRespRate > 20)
            {
                // Each breath above 20 removes 1: a baseline of 40 at 26 breaths gives 34.
                etco2Val = Mathf.Clamp((etco2 - Mathf.Abs(phys.actualRespRate - 20)), 2, 100);
            } else if (phys.actualRespRate == 0)
            {
                // With no breathing, the random etco2Factor is added: 40 plus 30 gives 70.
                etco2Val = Mathf.Clamp((etco2 + etco2Factor), 2, 100);
            }
        }
        else
        {
            // With an ETT or i-gel, every rate returns directly: at 6 breaths, 40 becomes 48; at
            // 16 breaths, it becomes 34.
            if (phys.actualRespRate == 10)
            {
                return etco2;
            } else if (phys.actualRespRate < 10)
            {
                return Mathf.Clamp((etco2 + (10 - phys.actualRespRate) * 2), 2, 100);
            } else if (phys.actualRespRate > 10)
            {
                return Mathf.Clamp((etco2 - Mathf.Abs(phys.actualRespRate - 10)), 2, 100);
            }
        }
        // Reached only on the path with no airway device, where a rate outside every branch leaves
        // 0.
        return etco2Val;
    }

    // called via IScenario interface
    public string Question(string theQuestion)
    {
        // Exact, case-sensitive comparisons; the first match returns, and a key that matches
        // nothing falls through to null.
        if (theQuestion == "WhatHappened")
            return question_WhatHappened;
        if (theQuestion == "Symptoms")
            return question_Symptoms;
        if (theQuestion == "SymptomsStart")
            return question_SymptomsStart;
        if (theQuestion == "Allergies")
            return question_Allergies;
        if (theQuestion == "Medications")
            return question_Medications;
        if (theQuestion == "MedicalConditions")
            return question_MedicalConditions;
        if (theQuestion == "OralIntake")
            return question_OralIntake;
        if (theQuestion == "Location")
            return question_Location;
        if (theQuestion == "Person")
            return question_Person;
        // Returns the current day-of-week name, such as Monday, straight from the system clock.
        if (theQuestion == "Time")
            return DateTime.Now.DayOfWeek.ToString();
        if (theQuestion == "DoingStart")
            return question_DoingStart;
        if (theQuestion == "PainStart")
            return question_PainStart;
        if (theQuestion == "BetterWorse")
            return question_BetterWorse;
        if (theQuestion == "Radiate")
            return question_Radiate;
        if (theQuestion == "DescribePain")
            return question_DescribePain;
        if (theQuestion == "Weigh")
        {
            string weighString = weight.ToString();
            string weightIdentifer = "";
            if (weighString.Length == 3)
            {
                string weightIdentifier2 = "";
                if (weighString.Substring(2, 1) != "0" && weighString.Substring(1, 1) != "1")
                {
                    weightIdentifer = "|" + weighString.Substring(2, 1);
                }

                if (weighString.Substring(1, 1) != "0" && weighString.Substring(1, 1) != "1")
                {
                    weightIdentifier2 = "|" + weighString.Substring(1, 1) + "0";
                }
                else if (weighString.Substring(1, 1) == "1")
                {
                    weightIdentifier2 = "|" + weighString.Substring(1, 2);
                }

            }
            else if (weighString.Length == 2)
            {
                if (weighString.Substring(1, 1) != "0")
                {
                    weightIdentifer = "|" + weighString.Substring(1, 1);
                }
            }
            else if (weighString.Length == 1)
            {

            }
            return "I weigh " + weight.ToString();
        }
        if (theQuestion == "HowOld")
        {
            // patientAge is stored as 36f and prints as 36.
            return "I am " + phys.patientData["patientAge"].ToString() + " years old";
        }

        // Callers get null for any key not listed, including the empty string.
        return null;
    }

    public string QuestionVoice(string theQuestion)
    {
        // Same keys and null fallback as Question, but the answers are pipe-separated segments for
        // the voice.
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

        // The day name has no pipes, so it comes back as one segment.
        if (theQuestion == "Time")
            return DateTime.Now.DayOfWeek.ToString();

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
        if (theQuestion == "Weigh")
        {
            // Builds the weight as spoken segments: hundreds, then a tens word, then units,
            // skipping zero parts and keeping 10–19 whole.
            string weightSpeak = "";
            string weighString = weight.ToString();
            string weightIdentifer = "";
            
            // Three-digit weights: the units digit is added only when it is non-zero and the tens
            // digit is not 1.
            if (weighString.Length == 3)
            {
                string weightIdentifier2 = "";
                if (weighString.Substring(2, 1) != "0" && weighString.Substring(1, 1) != "1")
                {
                    weightIdentifer = "|" + weighString.Substring(2, 1);
                }

                if (weighString.Substring(1, 1) != "0" && weighString.Substring(1, 1) != "1")
                {
                    weightIdentifier2 = "|" + weighString.Substring(1, 1) + "0";
                }
                else if (weighString.Substring(1, 1) == "1")
                {
                    weightIdentifier2 = "|" + weighString.Substring(1, 2);
                }
                // 123 gives 1|hundred|20|3, 115 gives 1|hundred|15, 105 gives 1|hundred|5 and 110
                // gives 1|hundred|10.
                weightSpeak = weighString.Substring(0, 1) + "|hundred" + weightIdentifier2 + weightIdentifer;
            }
            else if (weighString.Length == 2)
            {
                // Two-digit weights: 82 becomes 80|2, and 80 stays 80 because a zero units digit
                // is skipped.
                if (weighString.Substring(1, 1) != "0")
                {
                    weightIdentifer = "|" + weighString.Substring(1, 1);
                }
                weightSpeak = weighString.Substring(0, 1) + "0" + weightIdentifer;
            }
            else if (weighString.Length == 1)
            {
                // Single digits are spoken as they are.
                weightSpeak = weighString;
            }
            // A weight string of any other length, such as one with decimals, leaves weightSpeak
            // empty, so the answer has an empty segment.
            return "I|weigh|" + weightSpeak + "|kilograms";
        }
        if (theQuestion == "HowOld")
        {
            // Speaks the age as tens and units, so 36 becomes "I|am|30|6|years|old".
            string ageSpeak = "";
            string ageString = phys.patientData["patientAge"].ToString();
            string ageIdentifer = "";
            // Only one- and two-digit ages are handled; any other length leaves ageSpeak empty.
            if (ageString.Length == 2)
            {
                if (ageString.Substring(1, 1) != "0")
                {
                    ageIdentifer = "|" + ageString.Substring(1, 1);
                }
                ageSpeak = ageString.Substring(0, 1) + "0" + ageIdentifer;
            }
            else if (ageString.Length == 1)
            {
                ageSpeak = ageString;
            }
            return "I|am|" + ageSpeak + "|years|old";
        }
        // Unknown keys return null, as in Question.
        return null;
    }

    /// <summary>
    /// Throws KeyNotFoundException for any body part not among the male_ keys set in
    /// InitializeScenario.
    /// </summary>
    public string Palpate(string bodyPart)
    {
        return palpateData[bodyPart];
    }

    /// <summary>
    /// Same lookup rule as Palpate, on the inspection findings.
    /// </summary>
    public string Inspect(string bodyPart)
    {
        return inspectData[bodyPart];
    }

    /// <summary>
    /// Applies one-off effects when a drug is given. The ongoing effects of every dose in
    /// phys.drugsList are recomputed each tick by SimulatePhysiology. Drug names and routes must
    /// match exactly.
    /// </summary>
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    {
        // The purpose of this function is to create some immediate physiological response to the medications being given.  
        // This could be something happening immediately upon the medications start, or the continuation/readministration of a medication.
        // Variables are being updated in the SimulatePhysiology function, this is just to introduce some more complexity.

        if (medication == "Activated Charcoal")
        {
        }

        if (medication == "Adenosine")
        {
            // Runs as a coroutine on this component, so the StopAllCoroutines calls in NSR, SVT
            // and ROSC also end it.
            StartCoroutine(Adenosine(metabolized));
        }

        if (medication == "Amiodarone" && route == "Pump")
        {
            // A pump amiodarone dose above 15 converts VTach to NSR, but only while heart rate is
            // non-zero.
            if (currentDose > 15f)
            {
                if (phys.currentRhythm == "VTach" && phys.heartRate != 0)
                {
                    NSR();
                    // The new baseline of 66 to 99 is written both to patientData and to phys, so
                    // the next CalculateHeartRate builds on it.
                    heartRate = UnityEngine.Random.Range(66, 100);
                    phys.patientData["heartRate"] = heartRate;
                    phys.heartRate = heartRate;
                    respRate = UnityEngine.Random.Range(12, 16);
                    phys.respRate = respRate;
                    // Voice and text answers are rewritten in pairs so both channels report that
                    // the patient feels better.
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
                }
            }
        }

        if (medication == "Dextrose") // increase glucose
        {
            // The metabolized amount goes straight onto live glucose, capped at 0–20; CalculateLOC
            // reads phys.glucose on the next tick.
            phys.glucose += metabolized;
            phys.glucose = Mathf.Clamp(phys.glucose, 0, 20);
        }

        if (medication == "Epinephrine")
        {
            if (route == "IV")
            {
                if (phys.currentRhythm == "Asystole")
                {
                    // Epinephrine has an effect here only when given IV during asystole with a
                    // dose above 0.96.
                    if (currentDose > 0.96f) // asystole cannot convert to a shockable rhythm unless it borders NSR
                    {
                        // Random value 0–999: 976–999 gives VTach (24 in 1000), 951–975 CoarseVF,
                        // 926–950 FineVF and 901–925 NSR (25 in 1000 each); the other 901 values
                        // stay in asystole.
                        int random = UnityEngine.Random.Range(0, 1000);
                        string newRhythm;
                        if (random > 975)
                            newRhythm = "VTach";
                        else if (random > 950)
                            newRhythm = "CoarseVF";
                        else if (random > 925)
                            newRhythm = "FineVF";
                        else if (random > 900)
                            newRhythm = "NSR";
                        else
                            newRhythm = "Asystole";
                        // Only the rhythm name changes here: no strip is drawn, no rhythm timer
                        // starts and heart rate is left as it is.
                        phys.currentRhythm = newRhythm;
                    }
                }
            }
        }
    }

    // Called every simulator tick
    public void SimulatePhysiology()
    {
        // The order matters. Heart rate comes first so that blood pressure and breathing see an
        // arrest. Oxygen saturation runs before LOC so LOC reads this tick's SpO2 and systolic.
        // Rhythm runs after oxygen so it uses the updated reserve.
        CalculateHeartRate(); // Heart rate calculation
        CalculateRespRate(); // Respiratory Calculation
        CalculateBloodPressure(); // Blood pressure calculation
        CalculateOxygenSaturation(); // Oxygen sat. calculation
        CalculateEndTidal(); // End tidal CO2 calculation
        CalculateLOC(); // LOC calculation
        CalculateParalyzed(); // Effective paralytic calculation
        CalculateRhythm(); // Cardiac rhythm
        CalculatePain(); // pain
        CalculateNausea(); // Nausea
    }

    // HEART RATE CALCULATIONS
    void CalculateHeartRate()
    {
        // Each drug adds to totalHR as an offset from the baseline in patientData["heartRate"],
        // not from the live rate. The live rate is therefore recomputed from scratch every tick,
        // except while an arrest rhythm holds it at zero.
        if (phys.heartRate == 0 && (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF" || phys.currentRhythm == "Asystole" || phys.currentRhythm == "cpr"))
        {
            // Leaving heart rate at zero here is what keeps an arrest in place from tick to tick;
            // Code sets it to zero before choosing a rhythm.
            return;
        }
        // Offset from the patientData baseline, summed over all drugs, oxygen debt and vagal drop,
        // then added once at the end.
        float totalHR = 0;
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Epinephrine")
            {
                if (drug.route == "Pump")
                {
                    // Pump epinephrine tiers scale with weight: at 80 kg the top tier starts at
                    // 0.00253. Each lower tier adds a smaller fraction of the gap to 160, so a
                    // dose of 0.002 with a baseline of 80 adds 40, giving 120 bpm.
                    if (drug.currentDose >= 0.00019f * weight / 6)
                    {
                        totalHR = totalHR + (160f - phys.patientData["heartRate"]);
                    } else if (drug.currentDose >= 0.00014f * weight / 6)
                    {
                        totalHR = totalHR + (160f - phys.patientData["heartRate"]) / 2;
                    } else if (drug.currentDose >= 0.00012f * weight / 6)
                    {
                        totalHR = totalHR + (160f - phys.patientData["heartRate"]) / 3;
                    } else if (drug.currentDose >= 0.00011f * weight / 6)
                    {
                        totalHR = totalHR + (160f - phys.patientData["heartRate"]) / 4;
                    } else if (drug.currentDose >= 0.00009f * weight / 6)
                    {
                        totalHR = totalHR + (160f - phys.patientData["heartRate"]) / 5;
                    } else if (drug.currentDose >= 0.00008f * weight / 6)
                    {
                        totalHR = totalHR + (160f - phys.patientData["heartRate"]) / 6;
                    } else if (drug.currentDose >= 0.00006f * weight / 6)
                    {
                        totalHR = totalHR + (160f - phys.patientData["heartRate"]) / 7;
                    } else if (drug.currentDose >= 0.00004f * weight / 6)
                    {
                        totalHR = totalHR + (160f - phys.patientData["heartRate"]) / 8;
                    } else if (drug.currentDose >= 0.00002f * weight / 6)
                    {
                        totalHR = totalHR + (160f - phys.patientData["heartRate"]) / 9;
                    } else if (drug.currentDose >= 0.00001f * weight / 6)
                    {
                        totalHR = totalHR + (160f - phys.patientData["heartRate"]) / 10;
                    }
                }
            }

            if (drug.drugName == "Norepinephrine")
            {
                if (drug.route == "Pump")
                {
                    // Dose per kilogram, times 6. At 80 kg, 0.01 gives 0.00075 and adds 5. Below
                    // 0.0003 it subtracts 3, and from 0.0003 up to 0.0005 it leaves the rate
                    // unchanged.
                    float dose = (drug.currentDose / weight) * 6;
                    if(dose < 0.0003)
                    {
                        totalHR = totalHR - 3;
                    }
                    if (dose >= 0.0005 && dose < 0.001f)
                    {
                        totalHR = totalHR + 5;
                    }
                    else if (dose >= 0.001f)
                    {
                        totalHR = totalHR + 10;
                    }
                }
            }

            if (drug.drugName == "Dopamine")
            {
                if (drug.route == "Pump")
                {
                    // Adds a share of the gap to 160 proportional to dose per kilogram: at 80 kg,
                    // 0.05 gives 0.00375 × 22.8 = 0.0855, so a baseline of 80 gains about 6.8.
                    totalHR = totalHR + (160f - phys.patientData["heartRate"]) * ((drug.currentDose * 6 / weight) * 22.8f);
                }
            }

            if (drug.drugName == "Salbutamol" || drug.drugName == "Albuterol")
            {
                // The dose is capped at 1 and any route counts: 0.5 with a baseline of 80 adds 80
                // × 0.15 = 12.
                totalHR = totalHR + (160f - phys.patientData["heartRate"]) * (Mathf.Clamp(drug.currentDose, 0, 1) * 0.3f);
            }

            if (drug.drugName == "Lorazepam")
            {
                // Both dose tiers subtract the same amount, a tenth of the baseline capped at 5,
                // so a baseline of 80 loses 5.
                if (drug.currentDose >= 1.8f)
                {
                    totalHR = totalHR - Mathf.Clamp(phys.patientData["heartRate"] / 10, 0, 5);
                }
                else if (drug.currentDose >= 0.8f)
                {
                    totalHR = totalHR - Mathf.Clamp(phys.patientData["heartRate"] / 10, 0, 5);
                }
            }
        }

        if (phys.oxygenReserve < 100)
        {
            // Adds the gap between the reserve and its ceiling: with a ceiling of 120 and a
            // reserve of 90, that is +30, so the first step below 100 already adds 21.
            totalHR = totalHR + ((phys.maxOxygenReserve - phys.oxygenReserve) * phys.patientData["spo2TachycardiaFactor"]);
        }

        if (phys.patientData["vagalPulseDrop"] != 0)
        {
            // Subtracts the pulse drop that CarotidMassage is currently ramping.
            totalHR = totalHR - phys.patientData["vagalPulseDrop"];
        }

        // Rounded and clamped to 0–240. A stack of offsets below zero yields 0 here, although the
        // early return then holds zero only for arrest rhythms.
        phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + totalHR), 0, 240);
    }

    /// <summary>
    /// Builds a systolic offset from the patientData baseline for every listed drug, fluid and
    /// vagal drop. It then derives diastolic from the fixed pulse pressure and sets the wrist
    /// pulses from the result.
    /// </summary>
    void CalculateBloodPressure()
    {
        float systolicBPChange = 0;

        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Fentanyl")
            {
                float newDose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if(drug2.drugName == "Naloxone")
                    {
                        // Each naloxone entry cancels a tenth of its dose from the fentanyl dose,
                        // never below 0. A fentanyl dose of 0.1 with naloxone 0.4 leaves 0.06.
                        newDose = Mathf.Clamp(newDose - (drug2.currentDose/10), 0f, drug.currentDose);
                    }
                }

                // Each 0.01 of effective fentanyl lowers systolic by 1, so 0.1 gives −10.
                systolicBPChange = systolicBPChange - (newDose / 0.01f);
            }

            if (drug.drugName == "Morphine")
            {
                float newDose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        // For morphine, naloxone cancels ten times its own dose: 0.4 removes 4.
                        newDose = Mathf.Clamp(newDose - (drug2.currentDose * 10), 0, drug.currentDose);
                    }
                }
                // Effective morphine lowers systolic by 2.2 per unit, so 5 gives −11.
                systolicBPChange = systolicBPChange - (newDose * 2.2f);
            }

            if (drug.drugName == "NitroSpray")
            {
                // 0.4 of nitro spray lowers systolic by 32.
                systolicBPChange = systolicBPChange - drug.currentDose * 80f;
            }

            if (drug.drugName == "Midazolam")
            {
                systolicBPChange = systolicBPChange - (drug.currentDose / 2f);
            }

            if (drug.drugName == "Salbutamol" || drug.drugName == "Albuterol")
            {
                // Each salbutamol or albuterol entry adds a quarter of the gap to 220 whatever its
                // dose: a baseline of 120 gains 25.
                systolicBPChange = systolicBPChange + (220 - phys.patientData["bpSystolic"]) / 4;
            }

            if (drug.drugName == "Lorazepam")
            {
                if (drug.currentDose >= 0.8f)
                {
                    // The tiers add up: with a baseline of 120, 0.8 subtracts 6, and 1.8 or more
                    // subtracts 6 plus 10, giving 16.
                    systolicBPChange = systolicBPChange - Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0, 6);
                }
                if (drug.currentDose >= 1.8f)
                {
                    systolicBPChange = systolicBPChange - Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0, 10);
                }
            }

            if (drug.drugName == "Epinephrine")
            {
                if (drug.route == "Pump")
                {
                    // Same weight-scaled tiers as in CalculateHeartRate, but each step is a
                    // fraction of the gap to 220, so the top tier lifts systolic all the way to
                    // 220.
                    if (drug.currentDose >= 0.00019f * weight / 6)
                    {
                        systolicBPChange = systolicBPChange + 220 - phys.patientData["bpSystolic"];
                    }
                    else if (drug.currentDose >= 0.00014f * weight / 6)
                    {
                        systolicBPChange = systolicBPChange + (220 - phys.patientData["bpSystolic"]) / 2;
                    }
                    else if (drug.currentDose >= 0.00012f * weight / 6)
                    {
                        systolicBPChange = systolicBPChange + (220 - phys.patientData["bpSystolic"]) / 3;
                    }
                    else if (drug.currentDose >= 0.00011f * weight / 6)
                    {
                        systolicBPChange = systolicBPChange + (220 - phys.patientData["bpSystolic"]) / 4;
                    }
                    else if (drug.currentDose >= 0.00009f * weight / 6)
                    {
                        systolicBPChange = systolicBPChange + (220 - phys.patientData["bpSystolic"]) / 5;
                    }
                    else if (drug.currentDose >= 0.00008f * weight / 6)
                    {
                        systolicBPChange = systolicBPChange + (220 - phys.patientData["bpSystolic"]) / 6;
                    }
                    else if (drug.currentDose >= 0.00006f * weight / 6)
                    {
                        systolicBPChange = systolicBPChange + (220 - phys.patientData["bpSystolic"]) / 7;
                    }
                    else if (drug.currentDose >= 0.00004f * weight / 6)
                    {
                        systolicBPChange = systolicBPChange + (220 - phys.patientData["bpSystolic"]) / 8;
                    }
                    else if (drug.currentDose >= 0.00002f * weight / 6)
                    {
                        systolicBPChange = systolicBPChange + (220 - phys.patientData["bpSystolic"]) / 9;
                    }
                    else if (drug.currentDose >= 0.00001f * weight / 6)
                    {
                        systolicBPChange = systolicBPChange + (220 - phys.patientData["bpSystolic"]) / 10;
                    }
                }
            }

            if (drug.drugName == "Norepinephrine")
            {
                if (drug.route == "Pump")
                {
                    // Proportional to dose per kilogram without the factor of 6: at 80 kg, 0.01
                    // gives 0.587, so a baseline of 120 gains about 59.
                    systolicBPChange = systolicBPChange + (220 - phys.patientData["bpSystolic"]) * ((drug.currentDose / weight) * 4699);
                }
            }

            if (drug.drugName == "Dopamine")
            {
                if (drug.route == "Pump")
                {
                    // At 80 kg, 0.05 gives 0.0225 of the gap to 220, about 2 points from a
                    // baseline of 120.
                    systolicBPChange = systolicBPChange + (220 - phys.patientData["bpSystolic"]) * ((drug.currentDose * 6 / weight) * 6);
                }
            }
        }

        if (phys.ivFluid > 0)
        {
            // The fluid effect is capped at +25; it needs a positive phys.ivFluid.
            systolicBPChange = systolicBPChange + Mathf.Clamp(((phys.ivFluid) * phys.patientData["fluidfactor"]), 0f, 25f);
        }

        if (phys.patientData["vagalBPDrop"] != 0)
        {
            systolicBPChange = systolicBPChange - phys.patientData["vagalBPDrop"];
        }

        // Rounded and clamped to 0–220. Diastolic then follows the live systolic, minus the pulse
        // pressure and never below 0.
        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + systolicBPChange, 0f, 220f));
        phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure, 0, phys.bpSystolic);

        // No heart rate means no pressure, whatever the drugs and fluids added.
        if (phys.heartRate == 0)
        {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        // Under 90 systolic, the wrist pulses are lost. At 90 or above, they return to the
        // scenario's values and Tourniquet runs on phys, only on that branch.
        if(phys.bpSystolic < 90)
        {
            phys.pulsePresent_WristLeft = false;
            phys.pulsePresent_WristRight = false;
        } else
        {
            phys.pulsePresent_WristLeft = pulsePresent_WristLeft;
            phys.pulsePresent_WristRight = pulsePresent_WristRight;
            phys.Tourniquet();
        }
    }

    /// <summary>
    /// Turns the oxygen reserve into SpO2. Each tick the reserve gains this tick's breath
    /// effectiveness and loses a fixed drain. Below 100 the reserve scales both the baseline SpO2
    /// and any delivered oxygen.
    /// </summary>
    void CalculateOxygenSaturation()
    {
        float oxygenAmount = 0; // Additional spo2 coming from the patient's oxygen delivery
                                // Account for NRB
        if (phys.appliedItems.ContainsKey("nrb"))
        {
            // Devices are checked in a fixed order, NRB, then nasal cannula, then nebulizer, so
            // only the first one applied counts. NRB flow is not capped; cannula flow is capped at
            // 6 and nebulizer flow at 10.
            oxygenAmount = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
        } // Nasal cannula
        else if (phys.appliedItems.ContainsKey("nasal_cannula"))
        {
            oxygenAmount = Mathf.Clamp(phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0, 6) * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nebulizer"))
        {
            oxygenAmount = Mathf.Clamp(phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0, 10) * phys.patientData["oxygenEffectiveness"];
        }

        // In arrest, breaths count only during 30:2 CPR or continuous CPR that is not paused;
        // otherwise they are discarded.
        if (phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            if (!phys.appliedItems.ContainsKey("cpr_continuous") || phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause)
            {
                phys.breathEffectiveness = 0;
            }
        }

        phys.oxygenReserve += phys.breathEffectiveness;
        // Reset after use, so each delivered breath adds to the reserve on one tick only.
        phys.breathEffectiveness = 0;

        // During 30:2 CPR the drain is halved with integer division, so 5 becomes 2.
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            phys.oxygenReserve = phys.oxygenReserve - (phys.oxygenReserveFactor / 2);
        }
        else
        {
            phys.oxygenReserve = phys.oxygenReserve - phys.oxygenReserveFactor;
        }

        // Clamped to 0 and the ceiling, which also pulls the starting reserve of 200 down to 120
        // on the first tick.
        phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, (int)phys.maxOxygenReserve);
        float strengthMultiplier;
        // From 100 upward the reserve has no effect on SpO2; below it, SpO2 falls in proportion.
        if (phys.oxygenReserve < 100)
        {
            strengthMultiplier = (float)phys.oxygenReserve / 100;
        }
        else
        {
            strengthMultiplier = 1;
        }
        // With a baseline of 96, a reserve of 80 and cannula oxygen of 4, the result is 96 × 0.8 +
        // 4 × 0.8 = 80.
        phys.spo2 = Mathf.Round(Mathf.Clamp((phys.patientData["spo2"] * strengthMultiplier) + (oxygenAmount * strengthMultiplier), 0, 100));
    }

    /// <summary>
    /// Recomputes the level of consciousness from sedation, glucose, systolic and SpO2. It then
    /// holds the result at no better than the stored LOC and calls ChangeLOC only on a change.
    /// </summary>
    void CalculateLOC()
    {
        string LOC = this.LOC;

        // Sedation is summed over all drugs and written to phys.sedationLevel before the checks
        // below read it.
        int sedationAmount = 0;
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Fentanyl")
            {
                float newDose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        newDose = Mathf.Clamp(newDose - (drug2.currentDose / 10), 0f, drug.currentDose);
                    }
                }
                // Effective fentanyl adds 1 per 0.05 of dose, up to 10 per entry: 0.1 adds 2.
                sedationAmount = sedationAmount + Mathf.Clamp(Mathf.RoundToInt(newDose / 0.05f), 0, 10);
            }
            if (drug.drugName == "Morphine")
            {
                float newDose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        newDose = Mathf.Clamp(newDose - (drug2.currentDose * 10), 0, drug.currentDose);
                    }
                }
                // Morphine adds 1 per 3 units of dose after naloxone, so 10 adds 3.
                sedationAmount = sedationAmount + Mathf.Clamp(Mathf.RoundToInt(newDose / 3F), 0, 10);
            }
            if (drug.drugName == "Ketamine")
            {
                // Ketamine thresholds scale with weight: at 80 kg, above 56 adds 10 and above 40
                // adds 4, which already reaches the default dissociation level of 4.
                if (drug.currentDose > 0.7*weight)
                {
                    sedationAmount = sedationAmount + 10;
                } else if (drug.currentDose > 0.5 * weight)
                {
                    sedationAmount = sedationAmount + 4;
                }
            }
            if (drug.drugName == "Midazolam")
            {
                // Midazolam adds its rounded dose, up to 10.
                sedationAmount = sedationAmount + Mathf.Clamp(Mathf.RoundToInt(drug.currentDose), 0, 10);
            }
            if (drug.drugName == "Haloperidol")
            {
                // Haloperidol adds half its dose, rounded, but never more than 3.
                sedationAmount = sedationAmount + Mathf.Clamp(Mathf.RoundToInt(drug.currentDose / 2f), 0, 3);
            }
        }
        phys.sedationLevel = sedationAmount;

        // if glucose >= 3.5 then "Alert"
        if (LOC != "Alert" && phys.glucose >= 3.5f)
        {
            LOC = "Alert";
        }

        // if glucose < 3.5 AND glucose >= 2.5 then "Verbal"
        if (LOC != "Verbal" && phys.glucose < 3.5f && phys.glucose >= 2.5f)
        {
            LOC = "Verbal";
        }

        // Alert or Verbal drops to Pain on dissociative sedation, glucose from 2 up to 2.5, or
        // systolic at or below BPPain; the first match wins.
        if (LOC == "Alert" || (LOC == "Verbal" && LOC != "Pain"))
        {
            if (phys.sedationLevel >= phys.patientData["dissociationSedation"])
            {
                LOC = "Pain";
            }
            else if (phys.glucose < 2.5f && phys.glucose >= 2f)
            {
                LOC = "Pain";
            }
            else if (phys.bpSystolic <= phys.patientData["BPPain"])
            {
                LOC = "Pain";
            }
        }

        // Checks in order: glucose under 2, full sedation, glucose at or below lowGlucoseLevel,
        // systolic at or below BPUnresponsive and SpO2 at or below 82. Any one gives Unresponsive.
        if (LOC != "Unresponsive")
        {
            // if glucose < 2 then "Unresposive"
            if (phys.glucose < 2f)
            {
                LOC = "Unresponsive";
            }
            // if sedationLevel >= 9 then "Unresponsive"
            else if (phys.sedationLevel >= phys.patientData["fullSedation"])
            {
                LOC = "Unresponsive";
            }
            // if glucose <= patientData["lowGlucoseLevel"] then "Unresponsive"
            else if (LOC != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"])
            {
                LOC = "Unresponsive";
            }
            // if systBP <= patientData["BPUnresponsive"] then "Unresponsive"
            else if (phys.bpSystolic <= phys.patientData["BPUnresponsive"])
            {
                LOC = "Unresponsive";
            }
            // if spo2 <= 82 then "Unresponsive"
            else if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"])
            {
                LOC = "Unresponsive";
            }
        }
        // The new level is never better than the stored one. A stored Unresponsive stays, a stored
        // Pain overrides Alert or Verbal, and a stored Verbal overrides Alert.
        if (GetLOC() == "Unresponsive")
        {
            LOC = "Unresponsive";
        }
        else if ((GetLOC() == "Pain") && (LOC == "Alert" || LOC == "Verbal"))
        {
            LOC = "Pain";
        }
        else if (GetLOC() == "Verbal" && LOC == "Alert")
        {
            LOC = "Verbal";
        }

        // ChangeLOC is called only when the result differs from the stored field.
        if (LOC != this.LOC)
        {
            phys.ChangeLOC(LOC);
        }
    }

    /// <summary>
    /// Sets paralysis from rocuronium or succinylcholine doses. It acts only when the state
    /// changes, switching breathing off or back on.
    /// </summary>
    void CalculateParalyzed()
    {
        bool paralyzed = false;
        foreach (Drug drug in phys.drugsList)
        {
            // Thresholds per kilogram: at 80 kg, rocuronium needs 12 and succinylcholine needs 32.
            // phys.weight and weight hold the same value after InitializeScenario. The first match
            // breaks out, and an empty drug list leaves paralysis off.
            if (drug.drugName == "Rocuronium" && drug.currentDose >= 0.15f*phys.weight)
            {
                paralyzed = true;
                break;
            }
            else if (drug.drugName == "Succinylcholine" && drug.currentDose >= 0.4f * weight)
            {
                paralyzed = true;
                break;
            }
            else
            {
                paralyzed = false;
            }
        }

        // Comparing with phys.paralyzed makes these steps run once per transition, not every tick.
        if (paralyzed != phys.paralyzed)
        {
            if (paralyzed == false)
            {
                // On recovery, the saved rate is put back as the baseline and the Breathing
                // coroutine on phys restarts.
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                phys.StartCoroutine("Breathing");
            }
            if (paralyzed == true)
            {
                // The baseline is saved before it is zeroed, so recovery can restore it; the
                // Breathing coroutine on phys is stopped by name.
                paralysisRespRate = phys.patientData["respRate"];
                respRate = 0;
                phys.patientData["respRate"] = 0;
                phys.respRate = 0;
                phys.StopCoroutine("Breathing");
            }
            phys.paralyzed = paralyzed;
        }
    }

    /// <summary>
    /// Breathing stops whenever heart rate is 0; otherwise it follows the patientData baseline,
    /// which is 0 during paralysis.
    /// </summary>
    void CalculateRespRate()
    {
        int rateChange = 0; // Impact to the respiratory rate from physiology (medications, etc)
        if (phys.heartRate == 0)
        {
            phys.respRate = 0;
        }
        else
        {
            phys.respRate = phys.patientData["respRate"] + rateChange;
        }
    }

    /// <summary>
    /// Recomputes pain as the patientData baseline minus relief from every listed drug, clamped to
    /// 0–10.
    /// </summary>
    void CalculatePain()
    {
        float painScaleChange = 0;

        // Handle pain from opiates
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Fentanyl")
            {
                float newDose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        // Naloxone reverses fentanyl's pain relief in the same way as its
                        // blood-pressure effect.
                        newDose = Mathf.Clamp(newDose - (drug2.currentDose / 10), 0f, drug.currentDose);
                    }
                }

                // 0.1 of effective fentanyl removes round(0.1 / 0.025) = 4 points at effectiveness
                // 1.
                painScaleChange = painScaleChange - (Mathf.Round(phys.patientData["painMedEffectiveness"] * (newDose / 0.025f)));
            }
            if (drug.drugName == "Morphine")
            {
                float newDose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        newDose = Mathf.Clamp(newDose - (drug2.currentDose * 10), 0, drug.currentDose);
                    }
                }
                // Each unit of effective morphine removes one point: 5 removes 5.
                painScaleChange = painScaleChange - Mathf.Round(phys.patientData["painMedEffectiveness"] * newDose);
            }
            if (drug.drugName == "Midazolam")
            {
                // Midazolam removes one point per 2.5 of dose, so 5 removes 2.
                painScaleChange = painScaleChange - Mathf.Round(phys.patientData["painMedEffectiveness"] * (drug.currentDose / 2.5f));
            }
            if (drug.drugName == "NitroSpray")
            {
                // Nitro relief is capped at nitroRelief: 0.2 removes 2, and 0.4 or more removes 4.
                painScaleChange = painScaleChange - Mathf.Clamp((drug.currentDose / 0.4f) * phys.patientData["nitroRelief"], 0, phys.patientData["nitroRelief"]);
            }
            if (drug.drugName == "Ketamine")
            {
                if (drug.currentDose > 0.2f * weight)
                {
                    // Above 0.2 mg per kilogram, 16 at 80 kg, ketamine removes four times the
                    // effectiveness.
                    painScaleChange = painScaleChange - phys.patientData["painMedEffectiveness"] * 4;
                }
            }
        }
        // Rounded and clamped to 0–10.
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + painScaleChange, 0, 10));
    }

    /// <summary>
    /// Recomputes nausea from morphine, dimenhydrinate and physical actions, then may make the
    /// patient vomit or complain.
    /// </summary>
    void CalculateNausea()
    {
        // Handle nausea
        float nauseaChange = 0;
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Morphine")
            {
                // 5 units of morphine add 5 at a multiplier of 1.
                nauseaChange = nauseaChange + (drug.currentDose) * phys.patientData["painMedNausea"];
            }

            if (drug.drugName == "Dimenhydrinate")
            {
                // The dose is capped at 50; 25 removes 1 × 5 = 5.
                nauseaChange = nauseaChange - ((Mathf.Clamp(drug.currentDose, 0, 50) / 25) * phys.patientData["antiemeticEffectiveness"]);
            }
        }

        // Subtracted after the drug effects; phys supplies this value.
        nauseaChange -= phys.nauseaReduced; // Nausea changes from physical actions
        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + nauseaChange), 0, 10);
        // Integer range 1–49, rolled every tick.
        int chanceVomit = UnityEngine.Random.Range(1, 50); // chance to interject complain or vomit
        if (phys.nausea == 10)
        {
            // At full nausea, 5 of the 49 rolls trigger Vomit.
            if (chanceVomit <= 5) phys.Vomit();
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert")
        {
            // Alert patients with nausea 5 or more complain on rolls 1 to 4, each with its own
            // line, spoken and also logged as an event.
            if (chanceVomit == 1)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice", false);
            }

            if (chanceVomit == 2)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice", false);
            }

            if (chanceVomit == 3)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice", false);
            }

            if (chanceVomit == 4)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice", false);
            }
        }
    }

    /// <summary>
    /// Moves the live EtCO2 towards GetETCO2's target. An ETT at or beyond maxTubeDepth instead
    /// sets half of the target at once.
    /// </summary>
    void CalculateEndTidal()
    {
        // This is a simple example function of how the physiology will be handled
        if (phys.appliedItems.ContainsKey("ett"))
        {
            if(phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"])
            {
                // At or beyond 25 the value jumps straight to half the target, with no easing.
                phys.etco2 = Mathf.RoundToInt(0.5f * GetETCO2());
            } else
            {
                // MoveTowards steps at most a random 1–4 per tick: from 38 towards 44 with a step
                // of 3 gives 41.
                phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5));
            }
        }
        else
        {
            phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5));
        }
    }

    void CalculateRhythm()
    {
        //Make sure we set certain values according to the rhythm
        // cardiac arrest rhythms such as VTach, CoarseVF, FineVF, and Asystole are handled in the VTach(), CoarseVF(), FineVF(), and Asystole() functions.
        // All other rhythms are handled in this function becuase they will gradually be moved towards a "shock" rhythm or back to sinus rhythm
        if (phys.oxygenReserve <= phys.patientData["oxygenReserveLimit"])
        {
            // Oxygen reserve at or below its random limit starts an arrest, unless the rhythm is
            // already an arrest rhythm or cpr.
            if (phys.currentRhythm != "VTach" && phys.currentRhythm != "CoarseVF" && phys.currentRhythm != "FineVF" && phys.currentRhythm != "Asystole" && phys.currentRhythm != "cpr")
            {
                Code();
            }
        }
        else if (phys.heartRate > 160) 
        {
            // Above 160 bpm, phys.svtLimit grows by 1, plus 1 more above 180 and 2 more above 200.
            // If it starts at 0 and the rate stays at 170, Code runs on the ninth fast tick; above
            // 200 it runs on the third. Nothing here resets the count.
            if (phys.svtLimit > phys.patientData["svtLimit"])
            {
                Code();
            }
            phys.svtLimit = phys.svtLimit + 1;
            if(phys.heartRate > 180)
            {
                phys.svtLimit = phys.svtLimit + 1;
            }
            if(phys.heartRate > 200)
            {
                phys.svtLimit = phys.svtLimit + 2;
            }
        }

        // One relabel per tick: NSR at 170 becomes SinusTach on this tick and SVT on the next.
        if (phys.heartRate >= 150) // SVT if it's 150 or above
        {
            if(phys.currentRhythm == "SinusTach")
            {
                phys.currentRhythm = "SVT";
            }
        }
        else if (phys.heartRate > phys.patientData["sinusLimit"])
        {
            if(phys.currentRhythm == "NSR")
            {
                phys.currentRhythm = "SinusTach";
            }
        }
    }

    // Pacing
    public void Pacing(bool isPacing)
    {
    }

    // Change patient to Code mode.  This will result in CPR actions 
    public void Code()
    {
        // Zeroing heart rate before choosing a rhythm lets CalculateHeartRate's early return keep
        // it at 0. Blood pressure and breathing then stay at 0 because their methods zero them
        // whenever heart rate is 0.
        phys.respRate = 0;
        phys.heartRate = 0;
        phys.bpSystolic = 0;
        phys.bpDiastolic = 0;
        phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");
        // Equal chance of VTach or CoarseVF, each of which starts its own timer further down the
        // chain.
        int randomNum = UnityEngine.Random.Range(0, 2);
        if (randomNum == 0)
        {
            VTach();
        }
        else
        {
            CoarseVF();
        }
    }

    // Heaven or hell.  Restart again if someone wants to play again
    private void ROSC()
    {
        // A pending rhythm timer would otherwise take the patient back into arrest.
        StopAllCoroutines();
        // Queues NSR on the monitor and sets heart rate to 60. phys.currentRhythm is not changed
        // here. The next CalculateHeartRate rebuilds heart rate from the patientData baseline,
        // because a non-zero rate skips its early return.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().nextRhythm = "NSR";
        phys.heartRate = 60;
        // The new EtCO2 of 60 to 89 becomes both the live value and the baseline GetETCO2 works
        // from.
        int etcoNum = UnityEngine.Random.Range(60, 90);
        etco2 = etcoNum;
        phys.etco2 = etcoNum;
        // Logged through NewStealthEvent with the ROSC tag.
        phys.NewStealthEvent("Return of Sponeantous Circulation", "ROSC");
    }

    //NSR ECG strip
    public void NSR()
    {
        //Lead 1 strips, lead 1
        ecgData["LeadI"] = "0.000,0.000,0.015,0.065,0.064,-0.008,-0.022,-0.033,-0.038,-0.090,0.116,0.538,0.434,0.143,0.110,0.097,0.116,0.140,0.173,0.248,0.291,0.398,0.485,0.527,0.513,0.489,0.378,0.255,0.117,0.043,0.006,0.000,0.000,0.000";
        //Lead 2
        ecgData["LeadII"] = "0.000,0.060,0.097,0.104,0.082,-0.006,-0.039,-0.061,-0.054,-0.052,0.195,0.480,-0.034,-0.104,-0.071,-0.056,-0.041,-0.025,-0.004,0.017,0.072,0.131,0.175,0.246,0.316,0.347,0.362,0.335,0.267,0.154,0.096,0.050,0.036,0.049";
        //Lead 3
        ecgData["LeadIII"] = "0.000,0.025,0.097,0.122,0.070,0.020,0.015,0.010,0.006,0.002,0.048,0.056,-0.050,-0.450,-0.175,-0.147,-0.135,-0.135,-0.175,-0.211,-0.239,-0.269,-0.305,-0.342,-0.292,-0.203,-0.089,0.038,0.130,0.147,0.128,0.079,0.062,0.062";
        //AVR
        ecgData["aVR"] = "0.000,-0.028,-0.056,-0.090,-0.118,-0.098,-0.014,0.019,0.012,0.019,0.031,-0.064,-0.467,-0.084,-0.030,-0.022,-0.028,-0.040,-0.065,-0.102,-0.144,-0.187,-0.261,-0.331,-0.386,-0.394,-0.387,-0.277,-0.185,-0.052,-0.017,-0.002,0.008,0.010";
        //AVL
        ecgData["aVL"] = "0,0.000,-0.008,-0.015,-0.009,0.021,0.010,-0.040,-0.031,-0.003,-0.018,-0.038,0.199,0.499,0.334,0.145,0.136,0.127,0.141,0.176,0.240,0.279,0.313,0.348,0.360,0.329,0.239,0.145,0.037,0.03,0.00,0,0,0";
        //AVF
        ecgData["aVF"] = "0.000,0.029,0.065,0.102,0.081,0.047,0.002,-0.031,-0.031,-0.020,0.005,0.156,-0.062,-0.290,-0.142,-0.133,-0.125,-0.125,-0.125,-0.125,-0.125,-0.117,-0.099,-0.039,0.037,0.115,0.163,0.184,0.166,0.127,0.076,0.048,0.027,0";
        //V1
        ecgData["V1"] = "0.000,0.008,0.015,0.006,-0.044,-0.086,-0.118,-0.106,-0.013,0.007,0.022,0.036,0.049,-0.273,-0.673,-0.250,0.090,0.067,0.051,0.047,0.044,0.035,0.018,-0.003,-0.028,-0.053,-0.078,-0.157,-0.183,-0.208,-0.203,-0.142,-0.081,0";
        //V2
        ecgData["V2"] = "0.000,0.004,0.008,0.001,-0.033,-0.078,-0.098,-0.070,-0.029,-0.010,-0.005,-0.005,-0.036,-0.153,-0.264,0.284,0.306,0.265,0.277,0.296,0.318,0.388,0.483,0.583,0.683,0.742,0.670,0.535,0.380,0.225,0.070,0.000,0,0";
        //V3
        ecgData["V3"] = "0.000,-0.005,-0.010,0.003,0.034,0.048,0.019,0.007,0.002,-0.008,-0.017,-0.027,-0.128,-0.060,0.130,0.375,0.361,0.448,0.519,0.610,0.701,0.869,1.087,1.362,1.631,1.868,1.912,1.733,1.451,1.031,0.596,0.172,0,0";
        //V4
        ecgData["V4"] = "0.000,0.013,0.031,0.049,0.037,0.019,0.003,-0.010,-0.010,-0.010,-0.091,0.545,1.022,0.775,0.389,0.336,0.359,0.403,0.493,0.586,0.728,0.961,1.182,1.353,1.428,1.349,1.181,0.939,0.576,0.300,0.162,0.099,0,0";
        //V5
        ecgData["V5"] = "0.000,0.027,0.057,0.067,0.055,0.036,0.003,0.000,0.000,-0.019,-0.105,0.562,1.021,0.610,0.333,0.347,0.360,0.437,0.540,0.653,0.792,0.948,1.167,1.378,1.443,1.318,1.160,0.834,0.528,0.288,0.188,0,0,0";
        //V6
        ecgData["V6"] = "0,0.027,0.044,0.062,0.068,0.033,-0.010,-0.010,-0.007,-0.018,-0.004,0.481,0.668,0.356,0.075,0.032,0.031,0.038,0.061,0.085,0.149,0.205,0.255,0.305,0.323,0.330,0.316,0.275,0.213,0.123,0.073,0.042,0.029,0";

        // Only the twelve lead strings and the rhythm name change here; the report labels keep
        // whatever the last arrest rhythm wrote.
        phys.currentRhythm = "NSR";

        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("NSR");
        // Cancels any pending RhythmTimer, so the arrest chain cannot return. It also ends any
        // Adenosine or CarotidMassage coroutine running on this component.
        StopAllCoroutines();
    }

    //SVT ECG strip
    public void SVT()
    {
        //Lead 1 strips, lead 1
        ecgData["LeadI"] = "0.000,0.000,0.015,0.065,0.064,-0.008,-0.022,-0.033,-0.038,-0.090,0.116,0.538,0.434,0.143,0.110,0.097,0.116,0.140,0.173,0.248,0.291,0.398,0.485,0.527,0.513,0.489,0.378,0.255,0.117,0.043,0.006,0.000,0.000,0.000";
        //Lead 2
        ecgData["LeadII"] = "0.000,0.060,0.097,0.104,0.082,-0.006,-0.039,-0.061,-0.054,-0.052,0.195,0.480,-0.034,-0.104,-0.071,-0.056,-0.041,-0.025,-0.004,0.017,0.072,0.131,0.175,0.246,0.316,0.347,0.362,0.335,0.267,0.154,0.096,0.050,0.036,0.049";
        //Lead 3
        ecgData["LeadIII"] = "0.000,0.025,0.097,0.122,0.070,0.020,0.015,0.010,0.006,0.002,0.048,0.056,-0.050,-0.450,-0.175,-0.147,-0.135,-0.135,-0.175,-0.211,-0.239,-0.269,-0.305,-0.342,-0.292,-0.203,-0.089,0.038,0.130,0.147,0.128,0.079,0.062,0.062";
        //AVR
        ecgData["aVR"] = "0.000,-0.028,-0.056,-0.090,-0.118,-0.098,-0.014,0.019,0.012,0.019,0.031,-0.064,-0.467,-0.084,-0.030,-0.022,-0.028,-0.040,-0.065,-0.102,-0.144,-0.187,-0.261,-0.331,-0.386,-0.394,-0.387,-0.277,-0.185,-0.052,-0.017,-0.002,0.008,0.010";
        //AVL
        ecgData["aVL"] = "0,0.000,-0.008,-0.015,-0.009,0.021,0.010,-0.040,-0.031,-0.003,-0.018,-0.038,0.199,0.499,0.334,0.145,0.136,0.127,0.141,0.176,0.240,0.279,0.313,0.348,0.360,0.329,0.239,0.145,0.037,0.03,0.00,0,0,0";
        //AVF
        ecgData["aVF"] = "0.000,0.029,0.065,0.102,0.081,0.047,0.002,-0.031,-0.031,-0.020,0.005,0.156,-0.062,-0.290,-0.142,-0.133,-0.125,-0.125,-0.125,-0.125,-0.125,-0.117,-0.099,-0.039,0.037,0.115,0.163,0.184,0.166,0.127,0.076,0.048,0.027,0";
        //V1
        ecgData["V1"] = "0.000,0.008,0.015,0.006,-0.044,-0.086,-0.118,-0.106,-0.013,0.007,0.022,0.036,0.049,-0.273,-0.673,-0.250,0.090,0.067,0.051,0.047,0.044,0.035,0.018,-0.003,-0.028,-0.053,-0.078,-0.157,-0.183,-0.208,-0.203,-0.142,-0.081,0";
        //V2
        ecgData["V2"] = "0.000,0.004,0.008,0.001,-0.033,-0.078,-0.098,-0.070,-0.029,-0.010,-0.005,-0.005,-0.036,-0.153,-0.264,0.284,0.306,0.265,0.277,0.296,0.318,0.388,0.483,0.583,0.683,0.742,0.670,0.535,0.380,0.225,0.070,0.000,0,0";
        //V3
        ecgData["V3"] = "0.000,-0.005,-0.010,0.003,0.034,0.048,0.019,0.007,0.002,-0.008,-0.017,-0.027,-0.128,-0.060,0.130,0.375,0.361,0.448,0.519,0.610,0.701,0.869,1.087,1.362,1.631,1.868,1.912,1.733,1.451,1.031,0.596,0.172,0,0";
        //V4
        ecgData["V4"] = "0.000,0.013,0.031,0.049,0.037,0.019,0.003,-0.010,-0.010,-0.010,-0.091,0.545,1.022,0.775,0.389,0.336,0.359,0.403,0.493,0.586,0.728,0.961,1.182,1.353,1.428,1.349,1.181,0.939,0.576,0.300,0.162,0.099,0,0";
        //V5
        ecgData["V5"] = "0.000,0.027,0.057,0.067,0.055,0.036,0.003,0.000,0.000,-0.019,-0.105,0.562,1.021,0.610,0.333,0.347,0.360,0.437,0.540,0.653,0.792,0.948,1.167,1.378,1.443,1.318,1.160,0.834,0.528,0.288,0.188,0,0,0";
        //V6
        ecgData["V6"] = "0,0.027,0.044,0.062,0.068,0.033,-0.010,-0.010,-0.007,-0.018,-0.004,0.481,0.668,0.356,0.075,0.032,0.031,0.038,0.061,0.085,0.149,0.205,0.255,0.305,0.323,0.330,0.316,0.275,0.213,0.123,0.073,0.042,0.029,0";

        // Uses the same lead data as NSR; only the rhythm name and the strip requested from the
        // monitor differ.
        phys.currentRhythm = "SVT";

        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("SVT");
        // Like NSR, cancels every coroutine on this component, including a pending rhythm timer.
        StopAllCoroutines();
    }

    //VTach:
    public void VTach()
    {
        //Lead 1 strips, lead 1
        ecgData["LeadI"] = "0.000,0.020,0.058,0.046,0.024,0.042,0.082,0.103,0.180,0.155,0.136,0.196,0.242,0.167,0.071,-0.026,0.00";

        //Lead 2
        ecgData["LeadII"] = "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00,0.00";

        //Lead 3
        ecgData["LeadIII"] = "0.000,0.117,0.271,0.492,0.711,0.840,0.883,0.933,0.938,0.906,0.748,0.648,0.586,0.498,0.210,0.1,0.00";
        //AVR
        ecgData["aVR"] = "0.000,-0.025,0.066,0.098,0.130,0.215,0.349,0.464,0.514,0.429,0.265,0.189,0.117,0.037,-0.014,0.00,0.00";
        //AVL
        ecgData["aVL"] = "0.000,0.067,0.087,0.091,0.150,0.270,0.391,0.319,0.239,0.160,0.072,-0.019,-0.067,-0.112,-0.072,-0.052,0.00";
        //AVF
        ecgData["aVF"] = "0.000,0.008,0.242,0.471,0.619,0.736,0.865,0.871,0.849,0.745,0.661,0.544,0.368,0.097,0.002,0.000";
        //V1
        ecgData["V1"] = "0.000,0.075,0.235,0.192,0.218,0.219,0.249,0.223,0.192,0.140,0.131,0.160,0.075,-0.023,-0.076,0.019,0.00";
        //V2
        ecgData["V2"] = "0.000,0.400,0.800,1.112,1.212,1.324,1.452,1.486,1.444,1.272,1.144,1.072,0.943,0.676,0.064,-0.04,0.00";
        //V3
        ecgData["V3"] = "0.000,0.333,0.828,1.419,1.590,1.761,1.912,1.954,1.886,1.665,1.507,1.340,1.139,0.409,-0.019,-0.1,0.00";
        //V4
        ecgData["V4"] = "0.000,0.257,0.728,1.140,1.329,1.501,1.648,1.784,1.781,1.594,1.427,1.283,1.202,0.644,0.097,0.01,0.00";
        //V5
        ecgData["V5"] = "0.000,0.404,0.807,1.195,1.420,1.554,1.740,1.811,1.770,1.553,1.341,1.264,1.145,0.129,-0.073,-0.022,0.00";
        //V6
        ecgData["V6"] = "0.000,0.000,0.034,0.134,0.234,0.318,0.392,0.450,0.495,0.481,0.436,0.398,0.415,0.312,0.158,0.064";

        // Report labels for the twelve-lead view; the VF and asystole methods replace them with
        // zeroed values.
        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.174s";
        ecgData["QT"] = "0.300s/0.543s";
        ecgData["Axes"] = "0 ? -53 ? 256 ?";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• wide QRS tachycardia\n• Left axis deviation\n• Left bundle branch block";
        ecgData["Interpretation2"] = "";

        // Only the rhythm name is set here; no CreateECG call is made.
        phys.currentRhythm = "VTach";

        // Starts the arrest chain: after 20 seconds each, VTach moves to CoarseVF, then FineVF,
        // then Asystole, about a minute in total unless the timer is cancelled.
        StartCoroutine(RhythmTimer(20f, "CoarseVF"));
    }

    //Coarse VFib:
    public void CoarseVF()
    {
        //Lead 1 strips, lead 1
        ecgData["LeadI"] = "0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091";
        //Lead 2
        ecgData["LeadII"] = "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";
        //Lead 3
        ecgData["LeadIII"] = "0.000,0.194,0.388,0.581,0.493,0.266,0.039,0.246,0.447,0.454,0.569,0.294,0.019,0.116,0.330,0.586,0.574,0.420,-0.130,0.016,0.280,0.561,0.729,0.790,0.371,-0.212,0.011,0.233,0.447,0.609,0.545,0.484,0";
        //AVR
        ecgData["aVR"] = "0.000,-0.140,-0.280,-0.420,-0.481,-0.366,-0.212,-0.139,-0.166,-0.231,-0.291,-0.291,-0.319,-0.226,-0.212,-0.267,-0.423,-0.346,-0.295,-0.191,-0.099,-0.174,-0.287,-0.308,-0.242,-0.173,-0.052,-0.057,-0.157,-0.257,-0.272,-0.217,-0.186";
        //AVL
        ecgData["aVL"] = "0.000,-0.058,-0.057,-0.088,-0.245,-0.284,-0.123,0.011,0.022,0.030,0.033,-0.192,-0.271,-0.199,-0.050,0.038,0.052,-0.019,-0.220,-0.185,-0.185,-0.106,-0.110,0.001,-0.154,-0.214,-0.188,-0.166,-0.164,-0.139,-0.292,-0.359,0";
        //AVF
        ecgData["aVF"] = "0.000,0.131,0.275,0.487,0.743,0.700,0.392,0.149,0.166,0.172,0.429,0.546,0.573,0.438,0.284,0.218,0.320,0.530,0.574,0.402,0.333,0.272,0.293,0.377,0.437,0.377,0.303,0.194,0.413,0.408,0.584,0.576,0.382";
        //V1
        ecgData["V1"] = "0.000,0.117,0.283,0.293,0.215,0.091,0.003,0.011,0.099,0.260,0.323,0.244,0.153,0.056,0.030,0.095,0.194,0.347,0.329,0.123,-0.001,-0.061,-0.041,0.257,0.324,0.300,0.095,-0.068,-0.108,-0.113,0.108,0.194,0.153";
        //V2
        ecgData["V2"] = "0.000,0.250,0.482,0.522,0.438,0.325,0.114,0.081,0.218,0.463,0.551,0.482,0.399,0.228,0.190,0.325,0.441,0.553,0.524,0.362,0.194,0.052,0.293,0.464,0.596,0.442,0.242,0.092,-0.019,0.004,0.284,0.418,0.367";
        //V3
        ecgData["V3"] = "0.000,0.181,0.362,0.489,0.414,0.369,0.312,0.134,0.209,0.335,0.503,0.522,0.449,0.348,0.196,0.167,0.282,0.439,0.596,0.508,0.308,0.108,-0.024,0.229,0.483,0.678,0.685,0.417,0.163,-0.091,-0.067,0.282,0.391";
        //V4
        ecgData["V4"] = "0.000,0.208,0.359,0.385,0.355,0.103,-0.241,-0.387,-0.150,-0.115,-0.067,0.001,0.042,-0.200,-0.109,0.114,0.256,0.168,-0.042,-0.138,-0.302,-0.110,0.207,0.310,0.217,-0.016,-0.301,-0.236,-0.092,0.171,0.276,0.271,0.121";
        //V5
        ecgData["V5"] = "0.000,0.192,0.304,0.367,0.363,0.112,-0.144,-0.253,-0.081,-0.025,-0.006,0.067,0.014,-0.275,-0.317,-0.086,0.144,0.111,0.003,-0.081,-0.359,-0.122,0.114,0.226,0.220,0.079,-0.246,-0.253,-0.021,0.095,0.199,0.185,0.098";
        //V6
        ecgData["V6"] = "0.000,0.121,0.241,0.360,0.368,0.294,0.041,-0.089,0.100,0.131,0.195,0.260,0.200,-0.094,-0.051,0.149,0.316,0.324,0.264,0.179,-0.137,0.034,0.195,0.330,0.324,0.165,-0.118,-0.138,0.038,0.215,0.380,0.251,0.122";

        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.00";
        ecgData["QT"] = "0.000s/0.000s";
        ecgData["Axes"] = "0 ? 0 ? 0 ?";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";

        phys.currentRhythm = "CoarseVF";

        // Draws the new strip before queuing the next step of the chain.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("CoarseVF");
        // Leads to FineVF after 20 seconds unless NSR, SVT or ROSC cancels the timer first.
        StartCoroutine(RhythmTimer(20f, "FineVF"));
    }

    //Fine VFib:
    public void FineVF()
    {
        //Lead 1 strips, lead 1
        ecgData["LeadI"] = "0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091";
        //Lead 2
        ecgData["LeadII"] = "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";
        //Lead 3
        ecgData["LeadIII"] = "0.000,0.194,0.388,0.581,0.493,0.266,0.039,0.246,0.447,0.454,0.569,0.294,0.019,0.116,0.330,0.586,0.574,0.420,-0.130,0.016,0.280,0.561,0.729,0.790,0.371,-0.212,0.011,0.233,0.447,0.609,0.545,0.484,0";
        //AVR
        ecgData["aVR"] = "0.000,-0.140,-0.280,-0.420,-0.481,-0.366,-0.212,-0.139,-0.166,-0.231,-0.291,-0.291,-0.319,-0.226,-0.212,-0.267,-0.423,-0.346,-0.295,-0.191,-0.099,-0.174,-0.287,-0.308,-0.242,-0.173,-0.052,-0.057,-0.157,-0.257,-0.272,-0.217,-0.186";
        //AVL
        ecgData["aVL"] = "0.000,-0.058,-0.057,-0.088,-0.245,-0.284,-0.123,0.011,0.022,0.030,0.033,-0.192,-0.271,-0.199,-0.050,0.038,0.052,-0.019,-0.220,-0.185,-0.185,-0.106,-0.110,0.001,-0.154,-0.214,-0.188,-0.166,-0.164,-0.139,-0.292,-0.359,0";
        //AVF
        ecgData["aVF"] = "0.000,0.131,0.275,0.487,0.743,0.700,0.392,0.149,0.166,0.172,0.429,0.546,0.573,0.438,0.284,0.218,0.320,0.530,0.574,0.402,0.333,0.272,0.293,0.377,0.437,0.377,0.303,0.194,0.413,0.408,0.584,0.576,0.382";
        //V1
        ecgData["V1"] = "0.000,0.117,0.283,0.293,0.215,0.091,0.003,0.011,0.099,0.260,0.323,0.244,0.153,0.056,0.030,0.095,0.194,0.347,0.329,0.123,-0.001,-0.061,-0.041,0.257,0.324,0.300,0.095,-0.068,-0.108,-0.113,0.108,0.194,0.153";
        //V2
        ecgData["V2"] = "0.000,0.250,0.482,0.522,0.438,0.325,0.114,0.081,0.218,0.463,0.551,0.482,0.399,0.228,0.190,0.325,0.441,0.553,0.524,0.362,0.194,0.052,0.293,0.464,0.596,0.442,0.242,0.092,-0.019,0.004,0.284,0.418,0.367";
        //V3
        ecgData["V3"] = "0.000,0.181,0.362,0.489,0.414,0.369,0.312,0.134,0.209,0.335,0.503,0.522,0.449,0.348,0.196,0.167,0.282,0.439,0.596,0.508,0.308,0.108,-0.024,0.229,0.483,0.678,0.685,0.417,0.163,-0.091,-0.067,0.282,0.391";
        //V4
        ecgData["V4"] = "0.000,0.208,0.359,0.385,0.355,0.103,-0.241,-0.387,-0.150,-0.115,-0.067,0.001,0.042,-0.200,-0.109,0.114,0.256,0.168,-0.042,-0.138,-0.302,-0.110,0.207,0.310,0.217,-0.016,-0.301,-0.236,-0.092,0.171,0.276,0.271,0.121";
        //V5
        ecgData["V5"] = "0.000,0.192,0.304,0.367,0.363,0.112,-0.144,-0.253,-0.081,-0.025,-0.006,0.067,0.014,-0.275,-0.317,-0.086,0.144,0.111,0.003,-0.081,-0.359,-0.122,0.114,0.226,0.220,0.079,-0.246,-0.253,-0.021,0.095,0.199,0.185,0.098";
        //V6
        ecgData["V6"] = "0.000,0.121,0.241,0.360,0.368,0.294,0.041,-0.089,0.100,0.131,0.195,0.260,0.200,-0.094,-0.051,0.149,0.316,0.324,0.264,0.179,-0.137,0.034,0.195,0.330,0.324,0.165,-0.118,-0.138,0.038,0.215,0.380,0.251,0.122";

        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.00";
        ecgData["QT"] = "0.000s/0.000s";
        ecgData["Axes"] = "0 ? 0 ? 0 ?";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";

        phys.currentRhythm = "FineVF";

        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("FineVF");
        // The last timed step: asystole follows 20 seconds later.
        StartCoroutine(RhythmTimer(20f, "Asystole"));
    }

    //ASYSTOLE:
    public void Asystole()
    {
        //Lead 1 strips, lead 1
        ecgData["LeadI"] = "0.00,0.00,0.00";
        //Lead 2
        ecgData["LeadII"] = "0.00,0.00,0.00";
        //Lead 3
        ecgData["LeadIII"] = "0.00,0.00,0.00";
        //AVR
        ecgData["aVR"] = "0.00,0.00,0.00";
        //AVL
        ecgData["aVL"] = "0.00,0.00,0.00";
        //AVF
        ecgData["aVF"] = "0.00,0.00,0.00";
        //V1
        ecgData["V1"] = "0.00,0.00,0.00";
        //V2
        ecgData["V2"] = "0.00,0.00,0.00";
        //V3
        ecgData["V3"] = "0.00,0.00,0.00";
        //V4
        ecgData["V4"] = "0.00,0.00,0.00";
        //V5
        ecgData["V5"] = "0.00,0.00,0.00";
        //V6
        ecgData["V6"] = "0.00,0.00,0.00";

        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.00";
        ecgData["QT"] = "0.000s/0.000s";
        ecgData["Axes"] = "0 ? 0 ? 0 ?";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Asystole";
        ecgData["Interpretation2"] = "";

        phys.currentRhythm = "Asystole";

        // Starts no timer, so asystole lasts until something else changes the rhythm, such as the
        // epinephrine roll in MedicationGiven.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Asystole");
    }

    // Shock strip.  If successful, NSR.  
    public void Cardiovert(float joules)
    {
        // Throws if no lifepak item is applied, since the indexer lookup fails first.
        LifePakApplied lifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
        // The shock strip is drawn now and NSR is queued after it.
        lifepak.nextRhythm = "NSR";

        lifepak.CreateECG("Shock");
        // Sets both the baseline and the live rate to 72, so CalculateHeartRate builds on 72 from
        // the next tick.
        phys.patientData["heartRate"] = 72;
        phys.heartRate = 72;
    }

    // Suction throat
    public void Yankauer()
    {

    }

    public void PulseCheck()
    {

    }

    // Perform CPR
    public void CPR()
    {

    }

    public void Defibrillate(float joules)
    {
        // The shock strip is shown before the outcome roll, whatever the rhythm.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
        // Float range 0–100. Above 25, about three shocks in four, the shock can restore
        // circulation; otherwise the patient goes to asystole whatever the rhythm was.
        float cprSuccess = UnityEngine.Random.Range(0f, 100f);

        if (cprSuccess > 25f)
        {
            // ROSC needs a shockable rhythm, an oxygen reserve more than 10 above its limit and at
            // least 200 J: with a limit of 20, a reserve of 30 is not enough, but 31 is.
            if ((phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF") && ((phys.oxygenReserve > (phys.patientData["oxygenReserveLimit"] + 10f)) && joules >= 200))
            {
                ROSC();
            }
        }
        else // Turn to Asystole
        {
            // Fires on the other quarter of rolls even when the rhythm was not shockable.
            Asystole();
        }
    }

    /// <summary>
    /// Waits, then switches to the named rhythm. A rhythm of cpr at that moment means no rhythm
    /// method is called, so the chain ends there.
    /// </summary>
    IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
    {
        yield return new WaitForSeconds(rhythmTime);
        // Checked after the wait, so CPR started during the wait stops the change.
        if (phys.currentRhythm == "cpr")
        {
            nextRhythm = phys.currentRhythm;
        }
        else if (nextRhythm == "VTach")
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

    public void PumpMedication(string medication, float dose)
    {
    }

    // Adenosine causes a 2-6 second asystole period accompanied by a straight-line ECG and flat ETCO2 and spo2 levels
    public IEnumerator Adenosine(float dose)
    {
        // Needs a lifepak item to be applied; the dose is not used.
        LifePakApplied myLifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
        phys.currentRhythm = "Asystole";
        myLifepak.CreateECG("Asystole");
        // The baseline is reset to 72, so after the pause CalculateHeartRate builds on 72 whatever
        // it was before.
        phys.patientData["heartRate"] = 72;
        // Float range, so the flat-line pause lasts from 2 to 4 seconds before NSR is restored.
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
        phys.currentRhythm = "NSR";
        myLifepak.CreateECG("NSR");
        yield return null;
    }

    /// <summary>
    /// Clears the aspiration flag once: true if there was aspiration to remove, false otherwise.
    /// </summary>
    public bool DeepSuction()
    {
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
    /// Works only in runs where the one-in-three roll succeeded, and only while no other massage is
    /// running.
    /// </summary>
    public void Vagal()
    {
        if (vagalEffective)
        {
            StartCoroutine(CarotidMassage());
            // Cleared at once; CarotidMassage sets it again after its ramp down.
            vagalEffective = false;
        }
    }

    IEnumerator CarotidMassage()
    {
        // Drop BP by 20-50
        float totalBPDrop = UnityEngine.Random.Range(20, 50);
        // Integer ranges: BP drop 20–49 and pulse drop 10–29, each ramped in thirtieths.
        float totalPulseDrop = UnityEngine.Random.Range(10, 30);
        float bpDrop = 0;
        float pulseDrop = 0;
        // Steps once per second; a total of 30 rises by 1 per second, so the ramp takes about 30
        // seconds.
        while (bpDrop < totalBPDrop && pulseDrop < totalPulseDrop)
        {
            bpDrop = bpDrop + (totalBPDrop / 30);
            phys.patientData["vagalBPDrop"] = bpDrop;
            pulseDrop = pulseDrop + (totalPulseDrop / 30);
            phys.patientData["vagalPulseDrop"] = pulseDrop;
            yield return new WaitForSeconds(1);
        }
        // Holds the full drop for a random 20 to 34 seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(20, 35));
        // Ramps down at the same rate until either value reaches 0.
        while (bpDrop > 0 && pulseDrop > 0)
        {
            bpDrop = bpDrop - (totalBPDrop / 30);
            phys.patientData["vagalBPDrop"] = bpDrop;
            pulseDrop = pulseDrop - (totalPulseDrop / 30);
            phys.patientData["vagalPulseDrop"] = pulseDrop;
            yield return new WaitForSeconds(1);
        }
        // Zeroed exactly so that small float steps cannot leave any drop behind.
        phys.patientData["vagalBPDrop"] = 0;
        phys.patientData["vagalPulseDrop"] = 0;
        // Makes carotid massage available again.
        vagalEffective = true;
        yield return null;
    }

    /// <summary>
    /// Reports success for every location given.
    /// </summary>
    public bool IO(string location)
    {
        return true;
    }

    public bool IV(string location)
    {
        return true;
    }

    public bool IGel()
    {
        return true;
    }

    public bool ETT()
    {
        return true;
    }

    public string Magill()
    {
        // Fixed answer, whatever is in the airway.
        return "No obstructions located";
    }

    /// <summary>
    /// Grades each recorded event in order with a colour and a message. It tracks Stand Clear state
    /// and required tutorial steps, then reports a critical error or stores completion, and uploads
    /// the results in every case.
    /// </summary>
    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        // Set by several wrong actions and by a missing IV or pump step. Any true value at the end
        // blocks the completion flag.
        bool criticalError = false;
        bool stand = false;             // safety
        bool ivAccess = false;          // Indicated per tutorial
        bool ivPump = false;          // Indicated per tutorial
        foreach (RecordedEvent rec in eventsList)
        {
            // ScenarioStart - no ID
            if (rec.eventName == "ScenarioStart")
            {
                phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
            }
            // ScenarioEnd - no ID
            else if (rec.eventName == "ScenarioEnd")
            {
                phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
            }
            // "LOCChange 0 3 →     ID - no ID. No affect
            else if (rec.eventName == "LOCChange")
            {
                phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
            }
            // StandClear - stand       ID and critical mistake
            else if (rec.eventName == "StandClear")
            {
                phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
                // Stand Clear stays in force until a later CPR Resume, so each shock is judged by
                // the most recent of the two events.
                stand = true;
            }
            else if (rec.eventName == "Supine")
            {
                phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
            }
            else if (rec.eventName == "Sitting")
            {
                phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
            }
            // CPR Resume
            else if (rec.eventName == "CPR Resume")       // Critical mistake if used during shock delivery
            {
                phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
                // Resuming CPR cancels Stand Clear, so the next shock needs a new one.
                stand = false;
            }
            // Defibrillate - defibrillate      ID and critical mistake
            else if (rec.eventName == "Defibrillate")
            {
                // Graded on the rhythm recorded with the event. Missing Stand Clear or a dose
                // under 120 J is marked Red but not critical; a non-shockable rhythm is Red and
                // critical.
                if (rec.vitalSign.ECGRhythm == "CoarseVF" || rec.vitalSign.ECGRhythm == "FineVF" || rec.vitalSign.ECGRhythm == "VTach")
                {
                    if (!stand)
                        phys.AddResult(rec.timeStamp, rec.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", rec);
                    else if (rec.eventDose < 120)
                        phys.AddResult(rec.timeStamp, rec.message, "Adult defibrillation should use at least 120 J", "Red", rec);
                    else
                        phys.AddResult(rec.timeStamp, rec.message, "Defibrillation was appropriate for the patient at this time", "Green", rec);
                }
                else   // No shock indicated
                {
                    phys.AddResult(rec.timeStamp, rec.message, "Defibrillation was not appropriate at this time", "Red", rec);
                    // A shock on a non-shockable rhythm is among the mistakes that block
                    // completion.
                    criticalError = true;
                }
            }
            // Cardiovert - cardiovert	ID and critical mistake
            else if (rec.eventName == "Cardioversion")
            {
                // For SVT, a dose from 50 to 200 J with Stand Clear is Green; any other rhythm is
                // Red and critical.
                if (rec.vitalSign.ECGRhythm == "SVT")
                {
                    if (!stand)
                        phys.AddResult(rec.timeStamp, rec.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", rec);
                    else if (rec.eventDose < 50)
                        phys.AddResult(rec.timeStamp, rec.message, "Adult cardioversion should use at least 120 J", "Red", rec);
                    else if (rec.eventDose > 200)
                        phys.AddResult(rec.timeStamp, rec.message, "Adult cardioversion should not exceed 200 J", "Red", rec);
                    else
                        phys.AddResult(rec.timeStamp, rec.message, "Cardioversion was appropriate for the patient at this time", "Green", rec);
                }
                else   // No shock indicated
                {
                    phys.AddResult(rec.timeStamp, rec.message, "Cardioversion was not appropriate at this time", "Red", rec);
                    criticalError = true;
                }
            }
            // IO - iolocation	ID and critical mistake
            else if (rec.eventName == "IO")
            {
                // Red but not critical.
                phys.AddResult(rec.timeStamp, rec.message, "IO access was not appropriate for this patient", "Red", rec);
            }
            else if (rec.eventName == "IV")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This action was indicated as part of the tutorial", "Green", rec);
            }
            // Pump - saline_100_pump      ID and critical mistake
            else if ((rec.eventName == "iv_saline_100" && rec.eventTarget == "pump"))
            {
                // A saline 100 bag on the pump is what counts as the IV access step.
                phys.AddResult(rec.timeStamp, rec.message, "This action was indicated as part of the tutorial", "Green", rec);
                ivAccess = true;
            }
            else if (rec.eventName == "iv_pump")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This action was indicated as part of the tutorial", "Green", rec);
            }
            // OPA		    ID and critical mistake if used with "alert" or "pain" level of LOC
            else if (rec.eventName == "OPA")
            {
                // Any LOC except Unresponsive gets a Yellow airway warning.
                if (rec.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(rec.timeStamp, rec.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", rec);
                }
                else
                {
                    phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
                }
            }
            // NPA		    ID and critical mistake if used with "alert" level of LOC
            else if (rec.eventName == "NPA")
            {
                // Only an Alert patient gets the NPA warning.
                if (rec.vitalSign.LOC == "Alert")
                {
                    phys.AddResult(rec.timeStamp, rec.message, "NPA's should not be inserted into patients with a fully intact gag reflex", "Yellow", rec);
                }
                else
                {
                    phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
                }
            }
            // igel		    ID and critical mistake if used with "alert" or "pain" level of LOC
            else if (rec.eventName == "iGel")
            {
                if (rec.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(rec.timeStamp, rec.message, "Supraglottic airways should not be inserted into patients with an intact gag reflex", "Yellow", rec);
                }
                else
                {
                    phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
                }
            }
            // ett		    ID and critical mistake if used with "alert" or "pain" level of LOC
            else if (rec.eventName == "ETT")
            {
                if (rec.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(rec.timeStamp, rec.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", rec);
                }
                else
                {
                    phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
                }
            }
            // cric   critical mistake
            else if (rec.eventName == "cric")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This procedure is not indicated", "Red", rec);
            }
            // Magill critical mistake
            else if (rec.eventName == "Magill")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This procedure is not indicated", "Red", rec);
            }
            // CAT critical mistake
            else if (rec.eventName == "CAT")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This intervention is unecessary", "Red", rec);
            }
            // Nasal Cannula or NRB if added to a patient with Spo2 >= 92      ID
            else if (rec.eventName == "Nasal Cannula" && rec.vitalSign.spo2 > 92)
            {
                // Only above 92; at 92 or lower the event falls through to the final Info branch.
                phys.AddResult(rec.timeStamp, rec.message, "Consider if supplemental oxygen is necessary for this patient", "Yellow", rec);
            }
            else if (rec.eventName == "NRB" && rec.vitalSign.spo2 > 92)
            {
                phys.AddResult(rec.timeStamp, rec.message, "Consider if supplemental oxygen is necessary for this patient", "Yellow", rec);
            }
            //CPAP		    Critical mistake...not indicated in this scenario
            else if (rec.eventName == "CPAP")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This patient does not require CPAP therapy", "Red", rec);
                criticalError = true;
            }
            //needle_d   Critical mistake...not indicated in this scenario
            else if (rec.eventName == "needle_d")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This patient does not require needle decompression", "Red", rec);
                criticalError = true;
            }
            //Chest compression   Critical mistake if compression began while patient has a pulse
            else if (rec.eventName == "cpr_continuous" || rec.eventName == "cpr_thirtytotwo")
            {
                // Compressions while the recorded heart rate is non-zero are a critical error.
                if (rec.vitalSign.heartRate != 0)
                {
                    phys.AddResult(rec.timeStamp, rec.message, "This patient does not require CPR", "Red", rec);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
                }
            }
            // Medications
            else if (rec.eventName == "IVAmiodarone" || rec.eventName == "IMAmiodarone")
            {
                // Most drugs are Red and critical in this tutorial; the first matching branch
                // wins.
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVAtropine" || rec.eventName == "IMAtropine")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVCeftriaxone" || rec.eventName == "IMCeftriaxone")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVDiphenhydramine" || rec.eventName == "IMDiphenhydramine")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVEpinephrine" || rec.eventName == "IMEpinephrine")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVHaloperidol" || rec.eventName == "IMHaloperidol")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVKetamine" || rec.eventName == "IMKetamine")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVFentanyl" || rec.eventName == "IMFentanyl")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVMorphine" || rec.eventName == "IMMorphine")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVDimenhydrinate" || rec.eventName == "IMDimenhydrinate")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVDiphenhydramine" || rec.eventName == "IMDiphenhydramine")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVMag Sulfate" || rec.eventName == "IMMag Sulfate")
            {
                // Magnesium sulfate is graded Green as a tutorial step.
                phys.AddResult(rec.timeStamp, rec.message, "This medication was indicated as part of the tutorial", "Green", rec);
            }
            else if (rec.eventName == "IVMethylprednisolone" || rec.eventName == "IMMethylprednisolone")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVNorepinephrine" || rec.eventName == "IMNorepinephrine")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVOxytocin" || rec.eventName == "IMOxytocin")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVTXA" || rec.eventName == "IMTXA")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVThiamine" || rec.eventName == "IMThiamine")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVAdenosine")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "Activated Charcoal")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVCalcium Chloride")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "Dextrose")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IMGlucagon")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "Atrovent")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "Salbutamol")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "IVSodium Bicarbonate")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "iv_dopamine")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not appropriate for this patient", "Red", rec);
                criticalError = true;
            }
            else if (rec.eventName == "iv_d5w" || rec.eventName == "iv_d5w_250" || rec.eventName == "iv_saline" || rec.eventName == "iv_ringers")
            {
                // Other IV fluids are Red but not critical.
                phys.AddResult(rec.timeStamp, rec.message, "This medication is not indicated within the tutorial", "Red", rec);
            }
            else if (rec.eventName == "PumpStart")
            {
                phys.AddResult(rec.timeStamp, rec.message, "This action was indicated as part of the tutorial", "Green", rec);
                // PumpStart marks the second required step.
                ivPump = true;
            }
            else
            {
                // Every other event is listed as Info, with no effect on the outcome.
                phys.AddResult(rec.timeStamp, rec.message, null, "Info", rec);
            }
        }
        // Summary rows have no timestamp or event; either missing step is critical.
        if(!ivAccess)
        {
            phys.AddResult("-----", "IV Access", "This tutorial requires an establishment of an IV pump infusion", "Red", null);
            criticalError = true;
        }
        if(!ivPump)
        {
            phys.AddResult("-----", "IV Pump", "The IV Pump infusion required for this tutorial was not started", "Red", null);
            criticalError = true;
        }
        if (criticalError)
            phys.CriticalError();
        else
        {
            // Stores 1 under TutorialPump and saves it at once.
            PlayerPrefs.SetInt("TutorialPump", 1);
            PlayerPrefs.Save();
        }
        // Runs whether or not there was a critical error.
        phys.UploadResults();
    }

    // Find if key event A occurred before B
    private bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        // Scans in order and returns whether beforeEvent appears before the first comparisonEvent.
        // A comparisonEvent found first returns false.
        bool foundB = false;
        foreach (RecordedEvent rec in eventsList)
        {
            if (rec.eventName == beforeEvent)
            {
                foundB = true;
            }
            else if (rec.eventName == comparisonEvent)
            {
                if (foundB)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        // Throws when comparisonEvent never appears, including when both names are the same, since
        // the first branch then always matches.
        throw new System.Exception("Comparison event not found in CheckIfBefore");
    }
}
