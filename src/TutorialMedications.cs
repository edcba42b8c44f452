/*
 * Runs a stable-patient medications tutorial on top of a shared Physiology component.
 * InitializeScenario seeds that component with randomised adult vitals, fixed history answers,
 * exam findings and ECG waveform strings. After that, SimulatePhysiology recomputes each live
 * vital from the baselines in phys.patientData plus every drug in phys.drugsList, so a drug's
 * effect comes from the current list rather than building up tick by tick. Rhythm methods rewrite
 * ecgData and the monitor, and timer coroutines step an arrest from VTach to Asystole.
 * EvaluateScenario then grades the recorded events and stores a completion flag only when no
 * critical error was found. Awake and InitializeScenario must run before any other member, because
 * they fill in phys, the monitor reference and every baseline key that later lookups index
 * directly.
 */
using TMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using UnityEngine.SceneManagement;

/// <summary>
/// Needs a Physiology component and an IScene component on the same GameObject. It also needs scene
/// objects named "Tutorial Bar", "Whiteboard" and "LifePak Monitor", which Awake and
/// InitializeScenario look up by name.
/// </summary>
public class TutorialMedications : MonoBehaviour, IScenario
{
    // Accessible Variables
    Dictionary<string, string> patientData = new Dictionary<string, string>();
    /// <summary>
    /// Shared patient state. Its patientData dictionary holds the baselines that the Calculate
    /// methods read, and its plain fields hold the live values they write back each tick.
    /// </summary>
    public Physiology phys;
    /// <summary>
    /// Monitor component, looked up in InitializeScenario. Every rhythm method that calls CreateECG
    /// or sets nextRhythm needs this reference to be set first.
    /// </summary>
    LifePakApplied lifepak;
    /// <summary>
    /// Maps body-part keys to palpation findings for Palpate. InitializeScenario replaces the whole
    /// dictionary and CPR overwrites the chest entry.
    /// </summary>
    Dictionary<string, string> palpateData = new Dictionary<string, string>();
    /// <summary>
    /// Maps body-part keys to inspection findings for Inspect. It uses the same key set as
    /// palpateData, so both dictionaries need the same keys if a body part is added.
    /// </summary>
    Dictionary<string, string> inspectData = new Dictionary<string, string>();
    /// <summary>
    /// Holds comma-separated waveform samples keyed by lead or rhythm name, plus the text lines of
    /// the 12-lead report (PR, QRS, QT, Axes, Interpretation). Rhythm methods overwrite the lead
    /// and report keys in place.
    /// </summary>
    Dictionary<string, string> ecgData = new Dictionary<string, string>();
    string scenarioType;
    /// <summary>
    /// Patient mass in kilograms, a whole number from 70 to 89. Dose thresholds for epinephrine,
    /// norepinephrine, dopamine, ketamine and succinylcholine scale with it.
    /// </summary>
    float weight;
    float respRate;
    /// <summary>
    /// Saves the baseline respiratory rate when paralysis starts, so that CalculateParalyzed can
    /// put the same rate back when paralysis ends.
    /// </summary>
    float paralysisRespRate;
    int heartRate;
    /// <summary>
    /// Inspiratory and expiratory times in seconds, copied to phys during InitializeScenario.
    /// </summary>
    public float iTime;
    public float eTime;
    float spo2;
    int etco2;
    float temperature;
    float glucose;
    int bpSystolic;
    int bpDiastolic;
    int pulsePressure;
    /// <summary>
    /// Baseline pain score, 0 unless set in the inspector. Pacing puts both the baseline and the
    /// displayed pain back to this value when pacing stops.
    /// </summary>
    public int painScale;
    public int nausea;
    public bool soiledAirway;
    public int sedationLevel;
    string allergy;
    /// <summary>
    /// Component added to the "Tutorial Bar" object in Awake. QuestionVoice adds one to its
    /// question counter on every call.
    /// </summary>
    TutorialBarMedications tutorialBar;

    // Exam Variables
    string question_WhatHappened;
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
    /// Spoken answers use pipe-separated tokens, the same format CalculateNausea passes to
    /// patientVoice.Speak. The question_ fields above hold the matching display text for each
    /// topic.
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
    
    // Physiology Variables
    List<string> symptomsList = new List<string>();
    /// <summary>
    /// Starting rhythm key, also present as an ecgData key. Bradycardic changes it to "Junctional".
    /// </summary>
    public string currentRhythm = "NSR";
    /// <summary>
    /// Pulse presence by site, copied to phys at start. When systolic pressure is 90 or above,
    /// CalculateBloodPressure restores the two wrist pulses from these scenario values.
    /// </summary>
    public bool pulsePresent_Neck { get; set; } = true;
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;
    /// <summary>
    /// The scenario's own level of consciousness. CalculateLOC starts from it and, through GetLOC,
    /// will not report a less impaired level than it.
    /// </summary>
    public string LOC = "Alert";
    /// <summary>
    /// Sedation totals at which CalculateLOC moves the patient to "Pain" (4) and to "Unresponsive"
    /// (9). Each drug adds its share to the total.
    /// </summary>
    public float dissociationSedation = 4;
    public float fullSedation = 9;
    /// <summary>
    /// Pain drop per unit of analgesic in CalculatePain. For example, with the value 3, a 2 mg
    /// morphine dose removes round(3 × 2) = 6 points.
    /// </summary>
    public float painMedEffectiveness = 3;
    public float painMedNausea = 1;
    public float oxygenEffectiveness = 1;
    public float antiemeticEffectiveness = 5;
    /// <summary>
    /// Blood-pressure gain per unit of phys.ivFluid, capped at 25 mmHg. At 0.02, that cap is
    /// reached at 1250 units.
    /// </summary>
    public float fluidFactor = 0.02f;
    
    
    /// <summary>
    /// Oxygen reserve used per tick (2), the starting reserve (110) and its ceiling (120).
    /// CalculateOxygenSaturation scales SpO2 down once the reserve falls below 100.
    /// </summary>
    public int oxygenReserveFactor = 2;
    public int oxygenReserve = 110;
    public int maxOxygenReserve = 120;

    /// <summary>
    /// Lung-sound names for each zone and breath phase, added to phys.lungSounds under keys with
    /// the same names.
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
    /// Glucose level (1.2 to 1.9, random) at or below which CalculateLOC makes the patient
    /// Unresponsive. It is stored under the key "lowGlucoseLevel".
    /// </summary>
    float lowGlugoseLevel;
    public float adenosineThreshold = 0f;
    public int oxygenSatUnresponsive = 0;
    /// <summary>
    /// Random value from 23 to 42. GetETCO2 adds it to the baseline ETCO2 when the patient is not
    /// breathing and has no advanced airway.
    /// </summary>
    int etco2Factor;
    public string dispatchInfo;
    /// <summary>
    /// Set true by Pacing, Cardiovert and Defibrillate respectively. No shown member clears them.
    /// </summary>
    public bool wasPaced = false;
    public bool wasCardioverted = false;
    public bool wasDefibrillated = false;
    /// <summary>
    /// Names of infusions already started. PumpMedication checks it so that a medication's start
    /// event is logged only once.
    /// </summary>
    List<string> infusionsList = new List<string>();
    /// <summary>
    /// IScene component on this GameObject. It supplies the location and activity answers in both
    /// spoken and display form.
    /// </summary>
    IScene sceneScript;

    #region Standard MonoBehaviours    
    /// <summary>
    /// Runs before InitializeScenario, which depends on phys being set here. GameObject.Find
    /// returns null if "Tutorial Bar" is missing, which makes AddComponent throw.
    /// </summary>
    void Awake()
    {
        phys = GetComponent<Physiology>();
        // AddComponent attaches a fresh TutorialBarMedications each time Awake runs. The tutorial
        // bar counter therefore starts from that new component's defaults.
        tutorialBar = GameObject.Find("Tutorial Bar").AddComponent<TutorialBarMedications>();
    }

    // Use this for initialization
    public void InitializeScenario()
    {
        // Names the scenario for Physiology, sets the full title and writes the short title to the
        // whiteboard's TextMeshPro text.
        phys.scenarioName = "TutorialMedications";
        ScenarioVariables.scenarioFullName = "Medications Tutorial";
		GameObject.Find("Whiteboard").GetComponentInChildren<TextMeshProUGUI>().text = "Medications";
        // Get IScene component from this object
        sceneScript = GetComponent(typeof(IScene)) as IScene;

        //Find LifePak Physiology, attach components
        lifepak = GameObject.Find("LifePak Monitor").GetComponent<LifePakApplied>();

        //Vital Signs
        bpSystolic = UnityEngine.Random.Range(110, 130);
        // Dividing an int by a float gives a float, so the pulse pressure is roughly a third to a
        // quarter of systolic. For example, systolic 120 ÷ 3.5 = 34.29, which rounds to 34 and
        // gives a diastolic of 86.
        pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3f, 4f));
        bpDiastolic = bpSystolic - pulsePressure;
        // The integer Random.Range excludes its upper bound, so the heart rate is 60 to 98,
        // respiratory rate 12 to 15, SpO2 98 to 100 and ETCO2 35 to 44.
        heartRate = UnityEngine.Random.Range(60, 99);
        respRate = UnityEngine.Random.Range(12, 16);
        iTime = 1f;
        eTime = 2f;
		spo2 = UnityEngine.Random.Range(98,101);
        etco2 = UnityEngine.Random.Range(35,45);
        etco2Factor = UnityEngine.Random.Range(23,43);
        // The float Random.Range includes both bounds. Multiplying by 10, rounding and dividing by
        // 10 keeps one decimal place, so 36.87 becomes 36.9.
        temperature = Mathf.Round(UnityEngine.Random.Range(36.6f,37.4f) * 10f) / 10f;
        glucose = Mathf.Round(UnityEngine.Random.Range(4.0f, 7.0f) * 10f) / 10f;

        //Assign variables to drug physiology
        weight = UnityEngine.Random.Range(70, 90);
        // Random threshold for the Unresponsive check in CalculateLOC, copied into patientData
        // further down.
        lowGlugoseLevel = UnityEngine.Random.Range(1.2f,1.9f);
        phys.weight = weight;
        phys.intShirt = 0;
        phys.intPants = 0;
        phys.intShoes = 0;
        // Range(0, 9) returns 0 to 8, which covers every index of the nine-element hair array. The
        // variable hairNum is then reused with Range(0, 6) to index the six-element skin array.
        int[] hair = { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        int hairNum = UnityEngine.Random.Range(0, 9);
        phys.intHair = hair[hairNum];
        hairNum = UnityEngine.Random.Range(0, 6);
        int[] skin = { 4, 5, 6, 7, 8, 9 };
        phys.intSkin = skin[hairNum];

        //Transfer vital signs to physiology
        phys.respRate = respRate;
        // The live values start equal to the baselines. From the first SimulatePhysiology call on,
        // the Calculate methods overwrite them from patientData.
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
        // Random pacing threshold from 70 to 99, handed to Physiology.
        phys.pacingThreshold = UnityEngine.Random.Range(70,100);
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

        // requestVoice Strings Assigned
        voice_WhatHappened =    "I|don't know";
        // Each phrase is split at the pipes into speech tokens. The display strings further down
        // must carry the same answer so that text and voice agree.
        voice_Symptoms =        "I feel|fine";
        voice_SymptomsStart =   "I feel|fine";
        voice_Allergies =       "I am allergic to|penicillin";
        voice_Medications =     "no";
        voice_MedicalConditions="no";
        voice_OralIntake =      "I drank|coffee|30|minutes|ago";
        // VoiceLocation(true) returns the spoken token form and VoiceLocation(false) returns the
        // display form used for the question fields.
        voice_Location =        sceneScript.VoiceLocation(true);
        voice_Person =          "my|name is|Greg";
        voice_DoingStart =      sceneScript.VoiceDoingStart(true);
        voice_PainStart =       "I have|no|pain";
        voice_BetterWorse =     "nothing";
        voice_Radiate =         "no";
        voice_DescribePain =    "I have|no|pain";

        // requestVoice Strings Assigned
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

		// Patient Data
		phys.patientData.Add("heartRate", heartRate);
		// Dictionary.Add throws if a key already exists, so InitializeScenario can run only once
		// on a given Physiology. These entries are the baselines that every Calculate method
		// reads.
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
        phys.patientData.Add("nitroSprayEffect", 12f);
        phys.patientData.Add("nitroRelief", 4f);
        phys.patientData.Add("BPUnresponsive", 82);
        phys.patientData.Add("BPPain", 85);
        phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);
        phys.patientData.Add("nausea", nausea);
        phys.patientData.Add("painMedNausea", painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);
        phys.patientData.Add("adenosineThreshold", adenosineThreshold);
        // CalculateBloodPressure reads this lowercase key "fluidfactor", so both spellings have to
        // stay identical.
        phys.patientData.Add("fluidfactor", fluidFactor);
        phys.patientData.Add("breathEffectiveness", 10);
        phys.patientData.Add("bvmEffectiveness", 10);
        phys.patientData.Add("oxygenSatUnresponsive", 82);
        phys.patientData.Add("spo2TachycardiaFactor", 1);
        // When phys.oxygenReserve falls to this random limit (1 to 39), CalculateRhythm calls
        // Code. With a use of 2 per tick and no effective breaths, a reserve of 110 reaches a
        // limit of 30 after 40 ticks.
        phys.patientData.Add("oxygenReserveLimit", UnityEngine.Random.Range(1, 40));
        // Random value from 70 to 98, stored for Physiology under "spo2Strength".
        phys.patientData.Add("spo2Strength", UnityEngine.Random.Range(70, 99));
        // CalculateRhythm switches NSR to SinusTach once the live heart rate goes above this
        // value.
        phys.patientData.Add("sinusLimit", 90);
        // Both start at zero. CarotidMassage raises and lowers them, and the heart-rate and
        // blood-pressure calculations subtract them every tick.
        phys.patientData.Add("vagalBPDrop", 0);
        phys.patientData.Add("vagalPulseDrop", 0);
        phys.patientData.Add("peepMultiplier", 0);
        // CalculateEndTidal halves ETCO2 when the tube depth is at or beyond this value (25).
        phys.patientData.Add("maxTubeDepth", 25);
        phys.patientData.Add("minTubeDepth", 21);
        // Fixed values stored for Physiology under these keys.
        phys.patientData.Add("svtLimit", 7);
        phys.patientData.Add("initialPosition", 2);
        // lungSounds.Add throws on a duplicate key in the same way as patientData.Add.
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);

        // Organ damage
        phys.lungVolume["lungUpperLeft"] = 100;
        // The indexer assigns a value or overwrites an existing one, so unlike Add these lines
        // cannot throw on repeat.
        phys.lungVolume["lungUpperRight"] = 100;
        phys.lungVolume["lungLowerLeft"] = 100;
        phys.lungVolume["lungLowerRight"] = 100;
        phys.lungVolume["heart"] = 100;
        phys.lungVolume["stomach"] = 100;

        // ECG Data
        ecgData["LeadI"] = "0.000,0.090,0.090,0.030,0.023,0.016,0.010,-0.032,0.648,0.335,-0.125,0.000,0.009,0.018,0.040,0.067,0.103,0.137,0.172,0.210,0.230,0.177,0.125,0.072,0.00,0.00";
        // Lead keys hold sample lists for the 12-lead view, and rhythm keys such as "NSR" hold the
        // strip the monitor draws. GetECGData returns them unchanged.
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
        // In rhythm strips, one sample carries the "QRS" suffix, so a value in these lists is not
        // always a plain number.
        ecgData["NSR"] = "0.00,0.044,0.095,0.075,0.043,0.010,-0.015,-0.034,-0.044,0.279,1.100QRS,0.281,-0.147,0.010,0.005,0.000,0.037,0.086,0.150,0.221,0.291,0.360,0.360,0.275,0.135,0.00";
        ecgData["SinusTach"] = "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.212,-0.17,-0.03,0.065,0.075,0.068,-0.028,-0.052";
        ecgData["SVT"] = "-0.225,-0.22,-0.12,0.34,1.065,1.465QRS,0.55,-0.18";
        ecgData["CoarseVF"] = "0.000,0.131,0.275,0.487,0.743,0.700,0.392,0.149,0.166,0.172,0.429,0.546,0.573,0.438,0.284,0.218,0.320,0.530,0.574,0.402,0.333,0.272,0.293,0.377,0.437,0.377,0.303,0.194,0.413,0.408,0.584,0.576,0.382";
        ecgData["FineVF"] = "0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091";
        ecgData["VTach"] = "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00,0.00";
        ecgData["Shock"] = "0.00,0.00,2.00,2.00,2.00,2.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
        ecgData["Agonal"] = "0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04";
        ecgData["Asystole"] = "0.00,0.00,0.00";
        ecgData["Idioventricular"] = "-0.035,-0.005,-0.005,-0.04,-0.04,-0.015,-0.025,-0.03,-0.075,-0.21,-0.395,-1.115,-1.05,-0.585,-0.385,-0.05,0.015QRS,0.04,0.07,0.05,0.08,0.12,0.085,0.14,0.14,0.195,0.195,0.205,0.265,0.315,0.345,0.38,0.4,0.44,0.5,0.475,0.485,0.5,0.495,0.445,0.49,0.485,0.505,0.5,0.545,0.585,0.685,0.675,0.71,0.695,0.72,0.68,0.67,0.585,0.365,0.085,0.075,-0.21,-0.59,-0.7,-0.855,-0.85,-0.83,-0.875,-0.835,-0.84,-0.82,-0.82,-0.77,-0.745,-0.72,-0.655,-0.64,-0.61,-0.555,-0.47,-0.4,-0.34,-0.305,-0.245,-0.225,-0.155,-0.105,-0.07,-0.055,-0.04,-0.015";
        ecgData["AFlutter"] = "0.065,0.075,0.068,-0.028";
        ecgData["PacedBeat"] = "-0.083,-0.9,0.7,-0.004,-0.652,-1.159,-1.5,-1.785,-1.551,-0.97,-0.135,0.271QRS,0.399,0.491,0.584,0.659,0.725,0.804,0.896,0.968,0.98,0.909,0.734,0.53,0.359,0.245,0.17,0.119,0.077,0.035,0.003,-0.036,-0.07,-0.095,-0.12,-0.13,-0.144,-0.158,-0.165,-0.16";
        ecgData["cpr"] = "0.034,0.069,0.103,0.143,0.184,0.252,0.340,0.433,0.495,0.535,0.565,0.578,0.591,0.604,0.617,0.630,0.641,0.647,0.641,0.631,0.620,0.590,0.560,0.510,0.280,0.137,0.015,-0.057";
        // The report keys are plain display text. VTach, CoarseVF, FineVF, Asystole, Shockable,
        // Tachycardic, Bradycardic and Pacing replace them.
        ecgData["PR"] = "PR 0.162s";
        ecgData["QRS"] = "QRS 0.084s";
        ecgData["QT"] = "0.360s/0.487s";
        ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
        ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
        ecgData["Interpretation2"] = "";

        // Palpate and inspect dictionaries
        palpateData = new Dictionary<string, string>()
        {
            {"male_head", "No signs of trauma" },
            {"male_neck","No signs of trauma, trachea midline, no JVD"},
            {"male_chest","No signs of trauma, equal chest expansion bilaterally" },
            {"male_back","No signs of trauma" },
            {"male_shoulder_left","No signs of trauma" },
            {"male_shoulder_right","No signs of trauma" },
            {"male_spine","Abdomen soft, no distension noted" },
            {"male_leg_upper_left","Crepitus present, deformity noted" },
            {"male_leg_upper_right","No signs of trauma" },
            {"male_pelvis","No signs of trauma, pelvis stable" },
            {"male_leg_mid_left","No signs of trauma" },
            {"male_leg_mid_right","No signs of trauma" },
            {"male_leg_lower_left","No signs of trauma, no signs of peripheral edema" },
            {"male_leg_lower_right","No signs of trauma, no signs of peripheral edema" },
            {"male_foot_left","No signs of trauma, no signs of peripheral edema" },
            {"male_foot_right","No signs of trauma, no signs of peripheral edema" },
            {"male_arm_lower_left","No signs of trauma" },
            {"male_arm_lower_right","No signs of trauma" },
            {"male_arm_upper_left","No signs of trauma" },
            {"male_arm_upper_right","No signs of trauma" },
            {"male_hand_left","No signs of trauma" },
            {"male_hand_right","No signs of trauma" }
        };

        // Inspection findings replace the dictionary declared with the field. Inspect throws on
        // any body-part key not listed here.
        inspectData = new Dictionary<string, string>()
        {
            {"male_head", "Unremarkable"},
            {"male_neck","Trachea midline, no JVD"},
            {"male_chest","Unremarkable"},
            {"male_back","Unremarkable"},
            {"male_shoulder_left","Unremarkable"},
            {"male_shoulder_right","Unremarkable"},
            {"male_spine","Unremarkable"},
            {"male_leg_upper_left","Unremarkable"},
            {"male_leg_upper_right","Unremarkable"},
            {"male_pelvis","Unremarkable"},
            {"male_leg_mid_left","Unremarkable"},
            {"male_leg_mid_right","Unremarkable"},
            {"male_leg_lower_left","Colour normal, no signs of peripheral edema" },
            {"male_leg_lower_right","Colour normal, no signs of peripheral edema" },
            {"male_foot_left","Colour normal, no signs of peripheral edema" },
            {"male_foot_right","Colour normal, no signs of peripheral edema" },
            {"male_arm_lower_left","Unremarkable"},
            {"male_arm_lower_right","Unremarkable"},
            {"male_arm_upper_left","Unremarkable"},
            {"male_arm_upper_right","Unremarkable"},
            {"male_hand_left","Unremarkable"},
            {"male_hand_right","Unremarkable"}
        };

        // Start of scenario information
        phys.patientData.Add("patientAge", 36);
        // Text returned by GetDispatch and shown before the scenario starts.
        dispatchInfo = "Welcome to the ParamediSIM Medications tutorial.  This tutorial will familiarize you with the medication administration tools within ParamediSIM and demonstate the administration of medications through various routes.\n\nIt is recommended that users complete the ParamediSIM Basics and Vascular Access tutorials prior to beginning this tutorial.\n\nClick START SCENARIO to begin the tutorial and follow along with the step by step instructions at the bottom of the screen.";

        // Hides the transfer button and shows the end button. Either indexer throws if Physiology
        // has no button under that key.
        phys.canvasButtons["transferpatient"].gameObject.SetActive(false);
        phys.canvasButtons["endscenario"].gameObject.SetActive(true);
    }

    /// <summary>
    /// Indexes the dictionary directly, so an unknown rhythm or lead name throws
    /// KeyNotFoundException. "Junctional" exists only after Bradycardic has run.
    /// </summary>
    public string GetECGData(string ecgRhythm)
    {
        return ecgData[ecgRhythm];
    }

    /// <summary>
    /// Returns the scenario's stored level of consciousness, not phys.LOC. CalculateLOC uses it as
    /// a floor.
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
    /// Produces the target ETCO2 for the current breathing rate. CalculateEndTidal moves the
    /// displayed value toward it.
    /// </summary>
    public float GetETCO2()
    {
        // Stays 0 only if no branch below matches, which can happen only when the rate is NaN.
        float etco2Calc = 0;

        // Without an endotracheal tube or i-gel, the normal band is 10 to 20 breaths per minute.
        // With either device, the reference point becomes exactly 10.
        if(!phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("igel"))
        {
            // The band includes both ends, so rates of 10 and 20 return the baseline unchanged.
            if (phys.actualRespRate >= 10 && phys.actualRespRate <= 20)
            {
                etco2Calc = etco2;
            }

            else if(phys.actualRespRate < 10 && phys.actualRespRate >= 8)
            {
                // Slow breathing raises ETCO2 by two per missing breath below 10. For example, a
                // baseline of 40 at 9 breaths gives 42.
                etco2Calc = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
            }

            else if(phys.actualRespRate < 8 && phys.actualRespRate != 0)
            {
                // Uses the same formula as the 8-to-10 band and also covers negative rates. A
                // baseline of 40 at 6 breaths gives 48.
                etco2Calc = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
            }

            else if (phys.actualRespRate > 20)
            {
                // Fast breathing lowers ETCO2 by one per breath above 20. A baseline of 40 at 26
                // breaths gives 34, and the clamp keeps the result at 2 or more.
                etco2Calc = Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 20), 2, 100);
            }

            else if(phys.actualRespRate == 0)
            {
                // Apnoea adds the random etco2Factor. A baseline of 40 with a factor of 30 gives
                // 70.
                etco2Calc = etco2 + etco2Factor;
                etco2Calc = Mathf.Clamp(etco2Calc, 2, 100);
            }

            return etco2Calc;
        }

        else
        {
            // With an airway device, 10 breaths returns the baseline exactly.
            if(phys.actualRespRate == 10)
            {
                return etco2;
            }

            else if(phys.actualRespRate < 10)
            {
                // Below 10 with a device, adds two per missing breath. A baseline of 40 at 6
                // breaths gives 48.
                return Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
            }

            else if(phys.actualRespRate > 10)
            {
                // Above 10 with a device, subtracts one per extra breath. A baseline of 40 at 16
                // breaths gives 34.
                return Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 10), 2, 100);
            }

            // Reached only when none of the three comparisons hold, which means a NaN rate.
            return 0;
        }
    }

    /// <summary>
    /// Returns the display text for a history topic, or null for an unknown topic key. Each topic
    /// has a matching branch in QuestionVoice.
    /// </summary>
    public string Question(string theQuestion)
    {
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

        // Answers with the weekday name from the local system clock, for example "Tuesday".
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

        // Reads the age from patientData, so the "patientAge" entry added in InitializeScenario
        // must exist before this topic is asked.
        if (theQuestion == "HowOld")
        {
            return "I am " + phys.patientData["patientAge"].ToString() + " years old";
        }
        // Unknown topics return null, so callers must handle a missing answer.
        return null;
    }

    /// <summary>
    /// Spoken counterpart of Question. It returns pipe-separated tokens that the voice system plays
    /// one after another.
    /// </summary>
    public string QuestionVoice(string theQuestion)
    {
        // Counts every call, including topics that return null, because the increment runs before
        // any topic is matched.
        tutorialBar.questionsAsked += 1;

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

        // Builds the weight from separate tokens, tens then ones, so that each token is an
        // existing spoken number rather than one combined figure.
        if (theQuestion == "Weigh")
        {
            string theText = "";

            // Convert to string
            string weightFigure = weight.ToString();
            // The ones and tens tokens each begin with a pipe, so they can be appended after the
            // hundreds or tens token.
            string ones = "";
            string tens = "";


            // Work with Tens first
            if (weightFigure.Length == 3)
            {
                // For three digits, the ones token is skipped when it is zero, or when the middle
                // digit is 1 because the teen form already contains it.
                if (weightFigure.Substring(2, 1) != "0" && weightFigure.Substring(1, 1) != "1")
                {
                    ones = "|" + weightFigure.Substring(2, 1);
                }

                // A middle digit from 2 to 9 becomes a tens token. For "123" the result is
                // "1|hundred|20|3".
                if (weightFigure.Substring(1, 1) != "0" && weightFigure.Substring(1, 1) != "1")
                {
                    tens = "|" + weightFigure.Substring(1, 1) + "0";
                }

                else if (weightFigure.Substring(1, 1) == "1")
                {
                    // A middle digit of 1 uses the last two digits as one teen token, so "115"
                    // becomes "1|hundred|15".
                    tens = "|" + weightFigure.Substring(1, 2);
                }

                // A middle digit of 0 leaves the tens token empty, so "105" becomes "1|hundred|5".
                theText = weightFigure.Substring(0, 1) + "|hundred" + tens + ones;

            }

            else if (weightFigure.Length == 2)
            {
                // For two digits, a trailing zero adds no ones token, so "80" stays "80" and "82"
                // becomes "80|2".
                if (weightFigure.Substring(1, 1) != "0")
                {
                    ones = "|" + weightFigure.Substring(1, 1);
                }
                theText = weightFigure.Substring(0, 1) + "0" + ones;
            }

            else if (weightFigure.Length == 1)
            {
                theText = weightFigure;
            }

            // Wraps the number tokens, giving for example "I|weigh|80|2|kilograms".
            return "I|weigh|" + theText + "|kilograms";
        }

        if (theQuestion == "HowOld")
        {
            string theText = "";

            // Convert to string
            string agePT = phys.patientData["patientAge"].ToString();
            // Follows the same two-digit rule as weight. The stored age of 36 becomes "30|6",
            // giving "I|am|30|6|years|old".
            string ones = "";

            // Only one- and two-digit ages are split into tokens here.
            if(agePT.Length == 2)
            {
                if(agePT.Substring(1,1) != "0")
                {
                    ones = "|" + agePT.Substring(1, 1);
                }

                theText = agePT.Substring(0, 1) + "0" + ones;
            }

            else if(agePT.Length == 1)
            {
                theText = agePT;
            }

            return "I|am|" + theText + "|years|old";
        }

        return null;
    }


    /// <summary>
    /// Looks up the finding directly, so a body-part key missing from palpateData throws
    /// KeyNotFoundException.
    /// </summary>
    public string Palpate(string bodyPart)
    {
        return palpateData[bodyPart];
    }

    /// <summary>
    /// Looks up the finding directly, so a body-part key missing from inspectData throws
    /// KeyNotFoundException.
    /// </summary>
    public string Inspect(string bodyPart)
    {
        return inspectData[bodyPart];
    }

    /// <summary>
    /// One simulation tick. The order matters. The heart rate comes first because the
    /// respiratory-rate and blood-pressure steps zero their outputs when it is 0. Blood pressure
    /// and SpO2 come before CalculateLOC, which reads both. Rhythm comes after heart rate so its
    /// thresholds use this tick's rate.
    /// </summary>
    public void SimulatePhysiology()
    {
        // Each Calculate step starts again from the patientData baselines and the current drug
        // list. A drug removed from the list therefore stops acting on the next tick.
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
    /// Sums a rate boost from every matching drug, plus oxygen debt, minus any vagal drop, then
    /// clamps the baseline plus boost to 0–240.
    /// </summary>
    void CalculateHeartRate()
    {
        // An arrest rhythm holds the live rate at zero.
        if (phys.heartRate == 0 && (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF" || phys.currentRhythm == "Asystole" || phys.currentRhythm == "cpr"))
        {
            // Leaves the zero set by Code, Shockable or the arrest rhythms in place, so drugs
            // cannot raise the rate during an arrest rhythm.
            return;
        }
        // Boosts from several drugs add up. For example, salbutamol and a dopamine pump together
        // both push the rate toward 160.
        float heartRateBoost = 0;

        foreach (Drug drug in phys.drugsList)
        {
            // Epinephrine by pump uses a ladder of dose thresholds that scale with weight / 6.
            // Only the highest threshold reached applies.
            if (drug.drugName == "Epinephrine" && drug.route == "Pump")
            {
                // At 84 kg the top threshold is 0.00019 × 84 / 6 = 0.00266. A dose at or above it
                // closes the whole gap to 160, taking a baseline of 80 to 160.
                if (drug.currentDose >= 0.00019f * weight / 6)
                {
                    // Each lower tier closes a smaller fraction of the gap. The second tier adds a
                    // half, so a baseline of 80 gains 40, and the last tier adds a tenth.
                    heartRateBoost += 160 - phys.patientData["heartRate"];
                }
                else if (drug.currentDose >= 0.00014f * weight / 6)
                {
                    heartRateBoost += (160 - phys.patientData["heartRate"]) / 2;
                }
                else if (drug.currentDose >= 0.00012f * weight / 6)
                {
                    heartRateBoost += (160 - phys.patientData["heartRate"]) / 3;
                }
                else if (drug.currentDose >= 0.00011f * weight / 6)
                {
                    heartRateBoost += (160 - phys.patientData["heartRate"]) / 4;
                }
                else if (drug.currentDose >= 0.00009f * weight / 6)
                {
                    heartRateBoost += (160 - phys.patientData["heartRate"]) / 5;
                }
                else if (drug.currentDose >= 0.00008f * weight / 6)
                {
                    heartRateBoost += (160 - phys.patientData["heartRate"]) / 6;
                }
                else if (drug.currentDose >= 0.00006f * weight / 6)
                {
                    heartRateBoost += (160 - phys.patientData["heartRate"]) / 7;
                }
                else if (drug.currentDose >= 0.00004f * weight / 6)
                {
                    heartRateBoost += (160 - phys.patientData["heartRate"]) / 8;
                }
                else if (drug.currentDose >= 0.00002f * weight / 6)
                {
                    heartRateBoost += (160 - phys.patientData["heartRate"]) / 9;
                }
                else if (drug.currentDose >= 0.00001f * weight / 6)
                {
                    heartRateBoost += (160 - phys.patientData["heartRate"]) / 10;
                }


            }

            else if (drug.drugName == "Norepinephrine" && drug.route == "Pump")
            {
                // Converts the pump dose to a per-kilogram figure. At 80 kg, a dose of 0.01 gives
                // 0.01 / 80 × 6 = 0.00075.
                float doseCalc = (drug.currentDose / weight * 6);

                // Below 0.0003 the rate drops by 3. From 0.0003 up to 0.0005 nothing changes. From
                // 0.0005 up to 0.001 it rises by 5, and from 0.001 up by 10, so 0.00075 adds 5.
                if (doseCalc < 0.0003)
                    heartRateBoost -= 3;
                if (doseCalc >= 0.0005 && doseCalc < 0.001f)
                    heartRateBoost += 5;
                if (doseCalc >= 0.001f)
                    heartRateBoost += 10;
            }

            else if (drug.drugName == "Dopamine" && drug.route == "Pump")
            {
                // Closes the gap to 160 in proportion to dose. At 80 kg a dose of 0.4 gives a
                // factor of 0.4 × 6 / 80 × 22.8 = 0.684, so a baseline of 80 gains about 55 beats.
                heartRateBoost += (160 - phys.patientData["heartRate"]) * ((drug.currentDose * 6 / weight *
                    22.8f));
            }

            else if ((drug.drugName == "Salbutamol" || drug.drugName == "Albuterol"))
            {
                // Each salbutamol or albuterol entry closes up to 30% of the gap to 160, with the
                // dose capped at 1. From a baseline of 80 that is 24 beats.
                heartRateBoost += (160 - phys.patientData["heartRate"]) * (Mathf.Clamp(drug.currentDose, 0, 1) * 0.3f);
            }

            else if (drug.drugName == "Lorazepam")
            {
                // Any dose of 0.8 or more subtracts a tenth of the baseline, capped at 5. A
                // baseline of 80 gives 8, clamped to 5.
                if (drug.currentDose >= 1.8f)
                {
                    heartRateBoost -= Mathf.Clamp(phys.patientData["heartRate"] / 10, 0, 5);
                }

                else if (drug.currentDose >= 0.8f)
                {
                    heartRateBoost -= Mathf.Clamp(phys.patientData["heartRate"] / 10, 0, 5);
                }
            }
        }

        // Calculate Spo2 effect
        if (phys.oxygenReserve < 100)
        {
            // Oxygen debt raises the rate once the reserve is below 100, by (max − reserve) ×
            // factor. With a reserve of 90, a maximum of 120 and a factor of 1, the rate gains 30.
            heartRateBoost += (phys.maxOxygenReserve - phys.oxygenReserve) * phys.patientData["spo2TachycardiaFactor"];
        }


        // Calculate Vagal bonus
        heartRateBoost -= phys.patientData["vagalPulseDrop"];

        // A baseline of 80 with a boost of 24.4 rounds to 104. The clamp keeps the live rate
        // between 0 and 240.
        phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + heartRateBoost), 0, 240);
    }

    /// <summary>
    /// Sums systolic changes from drugs, IV fluid and vagal drop onto the baseline. It then derives
    /// diastolic from phys.pulsePressure and sets the wrist pulses from the resulting systolic.
    /// </summary>
    void CalculateBloodPressure()
    {
        // All contributions add together, so the two opioids, nitro and vasopressors can offset
        // one another within a tick.
        float bpBoost = 0;

        foreach (Drug drug in phys.drugsList)
        {
            // Naloxone reduces the effective fentanyl dose before the pressure drop is worked out.
            if (drug.drugName == "Fentanyl")
            {
                // Works on a copy of the dose, so drugsList itself is never changed by the
                // naloxone adjustment.
                float currentDose = drug.currentDose;

                // Check for Narcan and reduce
                foreach (Drug drugCalc in phys.drugsList)
                {
                    if (drugCalc.drugName == "Naloxone")
                    {
                        // Each naloxone entry removes a tenth of its dose from the fentanyl, and
                        // the clamp stops the result going below 0 or above the real dose.
                        // Fentanyl 0.1 with naloxone 0.4 leaves 0.06.
                        currentDose = Mathf.Clamp(currentDose - (drugCalc.currentDose / 10f), 0, drug.currentDose);
                    }
                }

                // Each 0.01 of effective fentanyl lowers systolic by 1, so 0.06 lowers it by 6.
                bpBoost -= (currentDose / 0.01f);
            }

            else if (drug.drugName == "Morphine")
            {
                float currentDose = drug.currentDose;

                // Check for Narcan and reduce
                foreach (Drug drugCalc in phys.drugsList)
                {
                    if (drugCalc.drugName == "Naloxone")
                    {
                        // For morphine, naloxone counts ten times its dose. Morphine 5 with
                        // naloxone 0.4 leaves 1.
                        currentDose = Mathf.Clamp(currentDose - (drugCalc.currentDose * 10f), 0, drug.currentDose);
                    }
                }

                // An effective morphine dose of 1 lowers systolic by 2.2.
                bpBoost -= currentDose * 2.2f;
            }

            else if (drug.drugName == "NitroSpray")
            {
                // Nitro lowers systolic by 80 per unit, so a 0.4 spray lowers it by 32.
                bpBoost -= (drug.currentDose) * 80;
            }

            else if (drug.drugName == "Midazolam")
            {
                // Midazolam lowers systolic by half its dose, so 5 lowers it by 2.5.
                bpBoost -= drug.currentDose / 2;
            }

            else if ((drug.drugName == "Salbutamol" || drug.drugName == "Albuterol"))
            {
                // Salbutamol closes a quarter of the gap to 220 whatever the dose. A baseline of
                // 120 gains 25.
                bpBoost += (220 - phys.patientData["bpSystolic"]) / 4f;
            }

            else if (drug.drugName == "Lorazepam")
            {
                // The two lorazepam tiers add together. At a dose of 2 with a baseline of 120, the
                // first takes min(12, 6) = 6 and the second min(12, 10) = 10, for −16.
                if (drug.currentDose >= 0.8f)
                {
                    bpBoost -= Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0, 6);
                }

                if (drug.currentDose >= 1.8f)
                {
                    bpBoost -= Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0, 10);
                }
            }

            else if (drug.drugName == "Epinephrine" && drug.route == "Pump")
            {
                // Uses the same dose ladder as the heart-rate epinephrine step, but closes
                // fractions of the gap to a systolic of 220.
                if (drug.currentDose >= 0.00019f * weight / 6)
                {
                    bpBoost += 220 - phys.patientData["bpSystolic"];
                }
                else if (drug.currentDose >= 0.00014f * weight / 6)
                {
                    bpBoost += (220 - phys.patientData["bpSystolic"]) / 2;
                }
                else if (drug.currentDose >= 0.00012f * weight / 6)
                {
                    bpBoost += (220 - phys.patientData["bpSystolic"]) / 3;
                }
                else if (drug.currentDose >= 0.00011f * weight / 6)
                {
                    bpBoost += (220 - phys.patientData["bpSystolic"]) / 4;
                }
                else if (drug.currentDose >= 0.00009f * weight / 6)
                {
                    bpBoost += (220 - phys.patientData["bpSystolic"]) / 5;
                }
                else if (drug.currentDose >= 0.00008f * weight / 6)
                {
                    bpBoost += (220 - phys.patientData["bpSystolic"]) / 6;
                }
                else if (drug.currentDose >= 0.00006f * weight / 6)
                {
                    bpBoost += (220 - phys.patientData["bpSystolic"]) / 7;
                }
                else if (drug.currentDose >= 0.00004f * weight / 6)
                {
                    bpBoost += (220 - phys.patientData["bpSystolic"]) / 8;
                }
                else if (drug.currentDose >= 0.00002f * weight / 6)
                {
                    bpBoost += (220 - phys.patientData["bpSystolic"]) / 9;
                }
                else if (drug.currentDose >= 0.00001f * weight / 6)
                {
                    bpBoost += (220 - phys.patientData["bpSystolic"]) / 10;
                }
            }

            else if (drug.drugName == "Norepinephrine" && drug.route == "Pump")
            {
                // Norepinephrine scales with dose per kilogram. At 80 kg a dose of 0.01 gives
                // 0.000125 × 4699 ≈ 0.59, so a baseline of 120 gains about 59.
                bpBoost += (220 - phys.patientData["bpSystolic"]) * ((drug.currentDose / weight *
                    4699));
            }

            else if (drug.drugName == "Dopamine" && drug.route == "Pump")
            {
                // At 80 kg a dopamine dose of 0.4 gives 0.4 × 6 / 80 × 6 = 0.18 of the gap to 220,
                // which is 18 from a baseline of 120.
                bpBoost += (220 - phys.patientData["bpSystolic"]) * ((drug.currentDose * 6 / weight *
                    6));
            }
        }

        // Calculate IV Fluid effect on BP

        if (phys.ivFluid > 0)
        {
            // A phys.ivFluid of 500 at 0.02 adds 10, and the clamp caps the fluid effect at 25.
            bpBoost += Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"], 0, 25);
        }

        // Calculate vagal bonus
        bpBoost -= phys.patientData["vagalBPDrop"];

        // Rounds after clamping, so the systolic stays between 0 and 220.
        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + bpBoost, 0, 220));
        // Diastolic is the systolic minus phys.pulsePressure, kept between 0 and the systolic.
        // This is why Defibrillate has to set phys.pulsePressure again after Code sets it to zero.
        phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure, 0, phys.bpSystolic);

        // Without a heart rate, both pressures are zero whatever the drug effects.
        if (phys.heartRate == 0)
        {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        // Below 90 systolic the wrist pulses are reported absent.
        if (phys.bpSystolic < 90)
        {
            phys.pulsePresent_WristLeft = false;
            phys.pulsePresent_WristRight = false;
        }

        else
        {
            // At 90 or above, the wrist pulses are restored from the scenario's own values.
            phys.pulsePresent_WristLeft = pulsePresent_WristLeft;
            phys.pulsePresent_WristRight = pulsePresent_WristRight;
            // Tourniquet handling is called only on this branch, so it runs only while systolic is
            // 90 or above.
            phys.Tourniquet();
        }
    }

    /// <summary>
    /// Updates the oxygen reserve with this tick's breaths minus use, then scales the SpO2 baseline
    /// and any supplemental oxygen by how full the reserve is.
    /// </summary>
    void CalculateOxygenSaturation()
    {
        float spo2Boost = 0;

        // Only one oxygen device counts, checked in this order: non-rebreather, nasal cannula,
        // nebulizer. The non-rebreather's flow is not capped.
        if (phys.appliedItems.ContainsKey("nrb"))
        {
            spo2Boost = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
        }

        else if (phys.appliedItems.ContainsKey("nasal_cannula"))
        {
            // Nasal cannula flow is capped at 6, so 4 L/min with an effectiveness of 1 adds 4.
            spo2Boost = Mathf.Clamp(phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0, 6) * phys.patientData["oxygenEffectiveness"] ;
        }

        else if (phys.appliedItems.ContainsKey("nebulizer"))
        {
            // Nebulizer flow is capped at 10.
            spo2Boost = Mathf.Clamp(phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0, 10) * phys.patientData["oxygenEffectiveness"];
        }

        // With no heart rate, breaths still count if 30:2 CPR is applied, or if continuous CPR is
        // applied and not paused. Otherwise this tick's breaths are discarded.
        if(phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            if (!phys.appliedItems.ContainsKey("cpr_continuous") || phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause)
            {
                phys.breathEffectiveness = 0;
            }
        }

        // The breaths collected since the last tick are added once, then the counter is reset so
        // the same breaths are not added again.
        phys.oxygenReserve += phys.breathEffectiveness;
        phys.breathEffectiveness = 0;

        // During 30:2 CPR the reserve is used at half the rate. Integer division turns a factor of
        // 2 into 1 and a factor of 3 into 1.
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            phys.oxygenReserve -= phys.oxygenReserveFactor / 2;
        }
        else
        {
            phys.oxygenReserve -= phys.oxygenReserveFactor;
        }

        // Keeps the reserve between 0 and its maximum of 120 before it is used for SpO2 and by
        // CalculateRhythm.
        phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, phys.maxOxygenReserve);

        float oxygenMod;

        // From 100 up, the reserve has no effect. Below that, it scales SpO2 in proportion.
        if (phys.oxygenReserve < 100)
        {
            oxygenMod = phys.oxygenReserve / 100f;
        }
        else
        {
            oxygenMod = 1;
        }

        // With a reserve of 80, a baseline of 99 and a supplemental boost of 4, the result is (99
        // + 4) × 0.8 = 82.4, which rounds to 82. A full reserve gives 103, clamped to 100.
        phys.spo2 = Mathf.Round(Mathf.Clamp((phys.patientData["spo2"] * oxygenMod) + (spo2Boost * oxygenMod), 0, 100));
    }

    /// <summary>
    /// Works out a sedation total from the drugs, then the level of consciousness from glucose,
    /// sedation, systolic and SpO2. It calls ChangeLOC only when the result differs from the stored
    /// level.
    /// </summary>
    void CalculateLOC()
    {
        // These locals hide the fields of the same names, so this method does not write the LOC or
        // sedationLevel fields itself.
        string LOC = this.LOC;
        int sedationLevel = 0;

        // Each drug adds its own sedation points to one total.
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Fentanyl")
            {
                float currentDose = drug.currentDose;

                // Check for Narcan and reduce
                foreach (Drug drugCalc in phys.drugsList)
                {
                    if (drugCalc.drugName == "Naloxone")
                    {
                        currentDose = Mathf.Clamp(currentDose - (drugCalc.currentDose / 10f), 0, drug.currentDose);
                    }
                }

                // Effective fentanyl divided by 0.05 gives the points, capped at 10. Fentanyl 0.1
                // gives 2.
                sedationLevel += Mathf.Clamp(Mathf.RoundToInt(currentDose / 0.05f), 0, 10);
            }

            else if (drug.drugName == "Morphine")
            {
                float currentDose = drug.currentDose;

                // Check for Narcan and reduce
                foreach (Drug drugCalc in phys.drugsList)
                {
                    if (drugCalc.drugName == "Naloxone")
                    {
                        currentDose = Mathf.Clamp(currentDose - (drugCalc.currentDose * 10f), 0, drug.currentDose);
                    }
                }

                // Effective morphine divided by 3 gives the points, capped at 10. Morphine 6 gives
                // 2.
                sedationLevel += Mathf.Clamp(Mathf.RoundToInt(currentDose / 3f), 0, 10);
            }

            else if (drug.drugName == "Ketamine")
            {
                // Ketamine thresholds scale with weight. At 80 kg, above 56 gives 10 points and
                // above 40 gives 4, so a dose of 60 gives 4.
                if (drug.currentDose > 0.7 * weight) 
                {
                    sedationLevel += 10;
                }

                else if (drug.currentDose > 0.5 * weight)
                {
                    sedationLevel += 4;
                }
            }

            else if (drug.drugName == "Midazolam")
            {
                // Midazolam gives its rounded dose in points. Mathf.RoundToInt rounds halves to
                // even, so 2.5 gives 2.
                sedationLevel += Mathf.Clamp(Mathf.RoundToInt((drug.currentDose)), 0, 10);
            }

            else if (drug.drugName == "Haloperidol")
            {
                // Haloperidol gives half its dose in points, capped at 3. A dose of 5 gives 2.5,
                // which rounds to 2.
                sedationLevel += Mathf.Clamp(Mathf.RoundToInt(drug.currentDose / 2), 0, 3);
            }
        }

        // Published to phys before the checks below, which read phys.sedationLevel.
        phys.sedationLevel = sedationLevel;

        // Uses the live glucose, which Dextrose in MedicationGiven raises directly. A glucose of
        // 3.5 or more makes the patient Alert.
        if (LOC != "Alert" && phys.glucose >= 3.5f)
        {
            LOC = "Alert";
        }

        // Glucose from 2.5 up to 3.5 makes the patient Verbal.
        if (LOC != "Verbal" && phys.glucose < 3.5f && phys.glucose >= 2.5f)
        {
            LOC = "Verbal";
        }

        // Only an Alert or Verbal result can move to Pain here. Fentanyl 0.1 plus midazolam 2.4
        // gives 4 points, which meets the dissociation value of 4.
        if (LOC == "Alert" || LOC == "Verbal" && LOC != "Pain")
        {
            // The first matching cause wins. Sedation is checked before low glucose and low
            // systolic.
            if(phys.sedationLevel >= phys.patientData["dissociationSedation"])
            {
                LOC = "Pain";
            }

            else if (phys.glucose < 2.5f && phys.glucose >= 2)
            {
                LOC = "Pain";
            }

            else if(phys.bpSystolic <= phys.patientData["BPPain"])
            {
                LOC = "Pain";
            }
        }

        // Any one of the causes below makes the patient Unresponsive. The thresholds are glucose
        // below 2 or at the random low level, 9 sedation points, systolic of 82 or less, or SpO2
        // of 82 or less.
        if (LOC != "Unresponsive")
        {
            if (phys.glucose < 2.0f)
            {
                LOC = "Unresponsive";
            }

            else if (phys.sedationLevel >= phys.patientData["fullSedation"])
            {
                LOC = "Unresponsive";
            }

            else if (LOC != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"])
            {
                LOC = "Unresponsive";
            }

            else if (phys.bpSystolic <= phys.patientData["BPUnresponsive"])
            {
                LOC = "Unresponsive";
            }

            else if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"])
            {
                LOC = "Unresponsive";
            }
        }

        // Compares with the stored level so the result is never less impaired than it. For
        // example, a stored level of Pain with a computed level of Alert stays Pain.
        if (GetLOC() == "Unresponsive")
        {
            LOC = "Unresponsive";
        }

        else if(GetLOC() == "Pain" && LOC == "Alert" || GetLOC() == "Pain" && LOC == "Verbal")
        {
            LOC = "Pain";
        }

        else if(GetLOC() == "Verbal" && LOC == "Alert")
        {
            LOC = "Verbal";
        }

        // Calls ChangeLOC only on a change, so an unchanged level is not applied again every tick.
        if (LOC != this.LOC)
        {
            phys.ChangeLOC(LOC);
        }
    }

    /// <summary>
    /// Switches paralysis on or off when the drug list crosses a neuromuscular-blocker threshold,
    /// and stops or restarts Physiology's breathing coroutine to match.
    /// </summary>
    void CalculateParalyzed()
    {
        bool paralyzed = false;

        foreach (Drug drug in phys.drugsList)
        {
            // The thresholds scale with weight. At 80 kg, rocuronium needs 12 and succinylcholine
            // needs 32, and either one is enough.
            if (drug.drugName == "Rocuronium" && drug.currentDose >= 0.15f * phys.weight )
            {
                paralyzed = true;
            }
            else if (drug.drugName == "Succinylcholine" && drug.currentDose >= 0.4f * weight)
            {
                paralyzed = true;
            }
            else if (!paralyzed)
            {
                paralyzed = false;
            }
        }

        // Acts only when the state changes, so the baseline respiratory rate is saved and restored
        // once per paralysis episode.
        if (paralyzed != phys.paralyzed)
        {
            if (paralyzed == false)
            {
                // On recovery, the rate saved at onset goes back into the field, the baseline and
                // the live value, then breathing restarts.
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                // These use the string forms of StartCoroutine and StopCoroutine. Unity's
                // StopCoroutine by name stops only coroutines started by name, so the two calls
                // have to stay paired this way.
                phys.StartCoroutine("Breathing");
            }

            if (paralyzed == true)
            {
                // Saves the current baseline before zeroing it, so CalculateRespRate reports 0 for
                // as long as the patient is paralysed.
                paralysisRespRate = phys.patientData["respRate"];
                respRate = 0;
                phys.patientData["respRate"] = 0;
                phys.respRate = 0;
                phys.StopCoroutine("Breathing");
            }

            // Recording the new state here stops the transition from running again on the next
            // tick.
            phys.paralyzed = paralyzed;
        }
    }

    /// <summary>
    /// Takes the respiratory rate straight from the baseline, so paralysis (which zeroes the
    /// baseline) and cardiac arrest both give 0.
    /// </summary>
    void CalculateRespRate()
    {
        int respRateBoost = 0;

        // A live heart rate of 0 forces apnoea, which GetETCO2 and the breathing logic then see.
        if (phys.heartRate == 0)
        {
            phys.respRate = 0;
        }

        else
        {
            phys.respRate = phys.patientData["respRate"] + respRateBoost;
        }
    }

    /// <summary>
    /// Sums pain relief from each analgesic, then clamps the baseline plus relief to 0–10 for the
    /// displayed score.
    /// </summary>
    void CalculatePain()
    {
        float painBoost = 0;

        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Fentanyl")
            {
                float currentDose = drug.currentDose;

                // Check for Narcan and reduce
                foreach (Drug drugCalc in phys.drugsList)
                {
                    if (drugCalc.drugName == "Naloxone")
                    {
                        currentDose = Mathf.Clamp(currentDose - (drugCalc.currentDose / 10f), 0, drug.currentDose);
                    }
                }

                // Effective fentanyl in steps of 0.025 times the effectiveness of 3. A dose of
                // 0.05 removes round(3 × 2) = 6 points.
                painBoost -= Mathf.Round((phys.patientData["painMedEffectiveness"] * (currentDose / 0.025f)));
            }

            else if (drug.drugName == "Morphine")
            {
                float currentDose = drug.currentDose;

                // Check for Narcan and reduce
                foreach (Drug drugCalc in phys.drugsList)
                {
                    if (drugCalc.drugName == "Naloxone")
                    {
                        currentDose = Mathf.Clamp(currentDose - (drugCalc.currentDose * 10f), 0, drug.currentDose);
                    }
                }

                // Morphine removes 3 points per effective milligram, so 2 mg removes 6.
                painBoost -= Mathf.Round((phys.patientData["painMedEffectiveness"] * currentDose));
            }

            else if (drug.drugName == "Midazolam")
            {
                // Midazolam removes 3 points per 2.5 units, so a dose of 2.5 removes 3.
                painBoost -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (drug.currentDose / 2.5f));
            }

            else if (drug.drugName == "NitroSpray")
            {
                // Nitro relief grows with dose and is capped at nitroRelief. A 0.4 spray gives the
                // full 4 points, and larger doses give no more.
                painBoost -= Mathf.Clamp(drug.currentDose / 0.4f * phys.patientData["nitroRelief"], 0, phys.patientData["nitroRelief"]);
            }

            else if (drug.drugName == "Ketamine" && drug.currentDose > 0.2f*weight)
            {
                // Any ketamine dose above 0.2 × weight (16 at 80 kg) removes a flat 12 points.
                painBoost -= phys.patientData["painMedEffectiveness"] * 4;
            }
        }

        // With a baseline of 0, relief cannot take the score below 0. After Pacing sets the
        // baseline to 8, 6 points of relief leave 2.
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp((phys.patientData["painScale"] + painBoost), 0, 10));
    }

    /// <summary>
    /// Works out nausea from morphine, dimenhydrinate and Physiology's nauseaReduced. It then rolls
    /// once per tick to decide whether the patient vomits or complains.
    /// </summary>
    void CalculateNausea()
    {
        float nauseaBoost = 0;

        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Morphine")
            {
                // Morphine adds its dose times painMedNausea, so 4 mg adds 4.
                nauseaBoost += drug.currentDose * phys.patientData["painMedNausea"];
            }

            if (drug.drugName == "Dimenhydrinate")
            {
                // Dimenhydrinate is capped at 50. Each 25 removes the full effectiveness of 5, so
                // 50 removes 10.
                nauseaBoost -= (Mathf.Clamp(drug.currentDose, 0f, 50f) / 25f) * phys.patientData["antiemeticEffectiveness"];
            }
        }

        // Relief recorded by Physiology is subtracted on every tick for as long as it stays set.
        nauseaBoost -= phys.nauseaReduced;

        // Apply total nausea
        phys.nausea = Mathf.Clamp(Mathf.RoundToInt((phys.patientData["nausea"] + nauseaBoost)), 0, 10);

        // Simulate vomit
        int vomitProb = UnityEngine.Random.Range(1, 50);

        // The integer roll runs from 1 to 49. At nausea 10, rolls of 1 to 5 vomit, a chance of 5
        // in 49 per tick. Higher rolls match none of the speech branches, so the patient stays
        // silent.
        if (phys.nausea == 10 && vomitProb <= 5)
        {
            phys.Vomit();
        }
        
        else if(phys.nausea >= 5 && phys.LOC == "Alert")
        {

            // Below nausea 10, an Alert patient at 5 or more says one of four lines on rolls 1 to
            // 4, and each line is both spoken and logged as an event.
            if(vomitProb == 1)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                phys.NewEvent( "Patient: \"I feel sick\"", "PatientVoice");
            }

            if (vomitProb == 2)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice");
            }

            if (vomitProb == 3)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice");
            }

            if (vomitProb == 4)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice");
            }
        }
    }

    /// <summary>
    /// Chooses how the displayed ETCO2 approaches the target from GetETCO2. A tube pushed too deep
    /// halves the value at once, and every other case moves toward the target gradually.
    /// </summary>
    void CalculateEndTidal()
    {
        if (phys.appliedItems.ContainsKey("ett"))
        {
            // Check if tube is too deep
            if (phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"])
            {
                // At or beyond maxTubeDepth the value jumps straight to half the target. A target
                // of 40 shows 20.
                phys.etco2 = Mathf.RoundToInt(0.5f * GetETCO2());
            }

            // Otherwise function as normal
            else
            {

                // Moves at most 1 to 4 per tick. From 30 toward 40 with a step of 3 it shows 33,
                // which avoids sudden jumps on the monitor.
                phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5));
            }
        }

        else
        {
            // Without a tube, ETCO2 uses the same gradual approach as a correctly placed tube.
            phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5));
        }
    }

    /// <summary>
    /// Starts an arrest when the oxygen reserve runs out, and escalates sinus tachycardia based on
    /// this tick's heart rate.
    /// </summary>
    void CalculateRhythm()
    {
        // The exclusion list stops Code from being called again while an arrest rhythm or CPR is
        // already showing.
        if (phys.oxygenReserve <= phys.patientData["oxygenReserveLimit"] && (phys.currentRhythm != "VTach" &&
            phys.currentRhythm != "CoarseVF" && phys.currentRhythm != "FineVF" && phys.currentRhythm != "Asystole"
            && phys.currentRhythm != "cpr"))
        {
            // Code zeroes the live heart rate, so the rate checks below do not fire in the same
            // tick.
            Code();
        }

        // Escalation takes two steps. NSR above sinusLimit becomes SinusTach on one tick, and at
        // 150 or more it becomes SVT on a later tick.
        if (phys.heartRate >= 150)
        {
            if (phys.currentRhythm == "SinusTach")
            {
                phys.currentRhythm = "SVT";
            }
        }
        else if (phys.heartRate > phys.patientData["sinusLimit"] && phys.currentRhythm == "NSR")
        {
            phys.currentRhythm = "SinusTach";
        }
    }
    #endregion

    #region Simulation Method
    /// <summary>
    /// Puts the patient into cardiac arrest. The live vitals go to zero and the patient becomes
    /// Unresponsive, but the patientData baselines are left unchanged.
    /// </summary>
    public void Code()
    {
        // CalculateHeartRate's early return keeps the live heart rate at zero while the arrest
        // rhythm lasts, and the blood-pressure and respiratory steps then zero their own outputs.
        phys.respRate = 0;
        phys.heartRate = 0;
        phys.bpSystolic = 0;
        phys.bpDiastolic = 0;
        phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");

        // Range(0, 2) returns 0 or 1, so VTach and CoarseVF are equally likely.
        if ((UnityEngine.Random.Range(0, 2) == 0))
        {
            VTach();
        }

        else
        {
            CoarseVF();
        }
    }

    /// <summary>
    /// Restores circulation by setting the monitor's next rhythm to NSR and the live rate to 60,
    /// and logs a hidden event for the dashboard.
    /// </summary>
    void ROSC()
    {
        lifepak.nextRhythm = ("NSR");
        phys.heartRate = 60;
        // The same random value from 60 to 89 becomes both the ETCO2 baseline and the live value.
        var etcoValue = UnityEngine.Random.Range(60, 90);
        etco2 = etcoValue;
        phys.etco2 = etcoValue;

        // Add event for the dashboard
        phys.NewStealthEvent("Return of Sponeantous Circulation", "ROSC");
    }

    /// <summary>
    /// Replaces the 12-lead samples with the sinus set and shows NSR on the monitor.
    /// </summary>
    public void NSR()
    {
        // The lead strings here and in SVT and Tachycardic are identical. A change meant for all
        // three has to be made in each.
        ecgData["LeadI"] = "0.000,0.000,0.015,0.065,0.064,-0.008,-0.022,-0.033,-0.038,-0.090,0.116,0.538,0.434,0.143,0.110,0.097,0.116,0.140,0.173,0.248,0.291,0.398,0.485,0.527,0.513,0.489,0.378,0.255,0.117,0.043,0.006,0.000,0.000,0.000";
        ecgData["LeadII"] = "0.000,0.060,0.097,0.104,0.082,-0.006,-0.039,-0.061,-0.054,-0.052,0.195,0.480,-0.034,-0.104,-0.071,-0.056,-0.041,-0.025,-0.004,0.017,0.072,0.131,0.175,0.246,0.316,0.347,0.362,0.335,0.267,0.154,0.096,0.050,0.036,0.049";
        ecgData["LeadIII"] = "0.000,0.025,0.097,0.122,0.070,0.020,0.015,0.010,0.006,0.002,0.048,0.056,-0.050,-0.450,-0.175,-0.147,-0.135,-0.135,-0.175,-0.211,-0.239,-0.269,-0.305,-0.342,-0.292,-0.203,-0.089,0.038,0.130,0.147,0.128,0.079,0.062,0.062";
        ecgData["aVR"] = "0.000,-0.028,-0.056,-0.090,-0.118,-0.098,-0.014,0.019,0.012,0.019,0.031,-0.064,-0.467,-0.084,-0.030,-0.022,-0.028,-0.040,-0.065,-0.102,-0.144,-0.187,-0.261,-0.331,-0.386,-0.394,-0.387,-0.277,-0.185,-0.052,-0.017,-0.002,0.008,0.010";
        ecgData["aVL"] = "0,0.000,-0.008,-0.015,-0.009,0.021,0.010,-0.040,-0.031,-0.003,-0.018,-0.038,0.199,0.499,0.334,0.145,0.136,0.127,0.141,0.176,0.240,0.279,0.313,0.348,0.360,0.329,0.239,0.145,0.037,0.03,0.00,0,0,0";
        ecgData["aVF"] = "0.000,0.029,0.065,0.102,0.081,0.047,0.002,-0.031,-0.031,-0.020,0.005,0.156,-0.062,-0.290,-0.142,-0.133,-0.125,-0.125,-0.125,-0.125,-0.125,-0.117,-0.099,-0.039,0.037,0.115,0.163,0.184,0.166,0.127,0.076,0.048,0.027,0";
        ecgData["V1"] = "0.000,0.008,0.015,0.006,-0.044,-0.086,-0.118,-0.106,-0.013,0.007,0.022,0.036,0.049,-0.273,-0.673,-0.250,0.090,0.067,0.051,0.047,0.044,0.035,0.018,-0.003,-0.028,-0.053,-0.078,-0.157,-0.183,-0.208,-0.203,-0.142,-0.081,0";
        ecgData["V2"] = "0.000,0.004,0.008,0.001,-0.033,-0.078,-0.098,-0.070,-0.029,-0.010,-0.005,-0.005,-0.036,-0.153,-0.264,0.284,0.306,0.265,0.277,0.296,0.318,0.388,0.483,0.583,0.683,0.742,0.670,0.535,0.380,0.225,0.070,0.000,0,0";
        ecgData["V3"] = "0.000,-0.005,-0.010,0.003,0.034,0.048,0.019,0.007,0.002,-0.008,-0.017,-0.027,-0.128,-0.060,0.130,0.375,0.361,0.448,0.519,0.610,0.701,0.869,1.087,1.362,1.631,1.868,1.912,1.733,1.451,1.031,0.596,0.172,0,0";
        ecgData["V4"] = "0.000,0.013,0.031,0.049,0.037,0.019,0.003,-0.010,-0.010,-0.010,-0.091,0.545,1.022,0.775,0.389,0.336,0.359,0.403,0.493,0.586,0.728,0.961,1.182,1.353,1.428,1.349,1.181,0.939,0.576,0.300,0.162,0.099,0,0";
        ecgData["V5"] = "0.000,0.027,0.057,0.067,0.055,0.036,0.003,0.000,0.000,-0.019,-0.105,0.562,1.021,0.610,0.333,0.347,0.360,0.437,0.540,0.653,0.792,0.948,1.167,1.378,1.443,1.318,1.160,0.834,0.528,0.288,0.188,0,0,0";
        ecgData["V6"] = "0,0.027,0.044,0.062,0.068,0.033,-0.010,-0.010,-0.007,-0.018,-0.004,0.481,0.668,0.356,0.075,0.032,0.031,0.038,0.061,0.085,0.149,0.205,0.255,0.305,0.323,0.330,0.316,0.275,0.213,0.123,0.073,0.042,0.029,0";
        phys.currentRhythm = "NSR";
        lifepak.CreateECG("NSR");
        // Cancels every coroutine on this component, including any pending RhythmTimer and
        // Adenosine, so nothing switches the rhythm back afterwards.
        StopAllCoroutines();
    }

    /// <summary>
    /// Shows SVT on the monitor while writing the same lead samples as NSR, and cancels any pending
    /// rhythm timers.
    /// </summary>
    public void SVT()
    {
        ecgData["LeadI"] = "0.000,0.000,0.015,0.065,0.064,-0.008,-0.022,-0.033,-0.038,-0.090,0.116,0.538,0.434,0.143,0.110,0.097,0.116,0.140,0.173,0.248,0.291,0.398,0.485,0.527,0.513,0.489,0.378,0.255,0.117,0.043,0.006,0.000,0.000,0.000";
        ecgData["LeadII"] = "0.000,0.060,0.097,0.104,0.082,-0.006,-0.039,-0.061,-0.054,-0.052,0.195,0.480,-0.034,-0.104,-0.071,-0.056,-0.041,-0.025,-0.004,0.017,0.072,0.131,0.175,0.246,0.316,0.347,0.362,0.335,0.267,0.154,0.096,0.050,0.036,0.049";
        ecgData["LeadIII"] = "0.000,0.025,0.097,0.122,0.070,0.020,0.015,0.010,0.006,0.002,0.048,0.056,-0.050,-0.450,-0.175,-0.147,-0.135,-0.135,-0.175,-0.211,-0.239,-0.269,-0.305,-0.342,-0.292,-0.203,-0.089,0.038,0.130,0.147,0.128,0.079,0.062,0.062";
        ecgData["aVR"] = "0.000,-0.028,-0.056,-0.090,-0.118,-0.098,-0.014,0.019,0.012,0.019,0.031,-0.064,-0.467,-0.084,-0.030,-0.022,-0.028,-0.040,-0.065,-0.102,-0.144,-0.187,-0.261,-0.331,-0.386,-0.394,-0.387,-0.277,-0.185,-0.052,-0.017,-0.002,0.008,0.010";
        ecgData["aVL"] = "0,0.000,-0.008,-0.015,-0.009,0.021,0.010,-0.040,-0.031,-0.003,-0.018,-0.038,0.199,0.499,0.334,0.145,0.136,0.127,0.141,0.176,0.240,0.279,0.313,0.348,0.360,0.329,0.239,0.145,0.037,0.03,0.00,0,0,0";
        ecgData["aVF"] = "0.000,0.029,0.065,0.102,0.081,0.047,0.002,-0.031,-0.031,-0.020,0.005,0.156,-0.062,-0.290,-0.142,-0.133,-0.125,-0.125,-0.125,-0.125,-0.125,-0.117,-0.099,-0.039,0.037,0.115,0.163,0.184,0.166,0.127,0.076,0.048,0.027,0";
        ecgData["V1"] = "0.000,0.008,0.015,0.006,-0.044,-0.086,-0.118,-0.106,-0.013,0.007,0.022,0.036,0.049,-0.273,-0.673,-0.250,0.090,0.067,0.051,0.047,0.044,0.035,0.018,-0.003,-0.028,-0.053,-0.078,-0.157,-0.183,-0.208,-0.203,-0.142,-0.081,0";
        ecgData["V2"] = "0.000,0.004,0.008,0.001,-0.033,-0.078,-0.098,-0.070,-0.029,-0.010,-0.005,-0.005,-0.036,-0.153,-0.264,0.284,0.306,0.265,0.277,0.296,0.318,0.388,0.483,0.583,0.683,0.742,0.670,0.535,0.380,0.225,0.070,0.000,0,0";
        ecgData["V3"] = "0.000,-0.005,-0.010,0.003,0.034,0.048,0.019,0.007,0.002,-0.008,-0.017,-0.027,-0.128,-0.060,0.130,0.375,0.361,0.448,0.519,0.610,0.701,0.869,1.087,1.362,1.631,1.868,1.912,1.733,1.451,1.031,0.596,0.172,0,0";
        ecgData["V4"] = "0.000,0.013,0.031,0.049,0.037,0.019,0.003,-0.010,-0.010,-0.010,-0.091,0.545,1.022,0.775,0.389,0.336,0.359,0.403,0.493,0.586,0.728,0.961,1.182,1.353,1.428,1.349,1.181,0.939,0.576,0.300,0.162,0.099,0,0";
        ecgData["V5"] = "0.000,0.027,0.057,0.067,0.055,0.036,0.003,0.000,0.000,-0.019,-0.105,0.562,1.021,0.610,0.333,0.347,0.360,0.437,0.540,0.653,0.792,0.948,1.167,1.378,1.443,1.318,1.160,0.834,0.528,0.288,0.188,0,0,0";
        ecgData["V6"] = "0,0.027,0.044,0.062,0.068,0.033,-0.010,-0.010,-0.007,-0.018,-0.004,0.481,0.668,0.356,0.075,0.032,0.031,0.038,0.061,0.085,0.149,0.205,0.255,0.305,0.323,0.330,0.316,0.275,0.213,0.123,0.073,0.042,0.029,0";
        phys.currentRhythm = "SVT";
        lifepak.CreateECG("SVT");
        StopAllCoroutines();
    }

    /// <summary>
    /// Writes the VTach lead and report data and starts the first step of the arrest chain.
    /// </summary>
    public void VTach()
    {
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
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• wide QRS tachycardia\n• Left axis deviation\n• Left bundle branch block";
        ecgData["Interpretation2"] = "";
        phys.currentRhythm = "VTach";
        // Starts a 20-second timer to CoarseVF. CoarseVF and FineVF each start the next 20-second
        // step, so without a shock or rhythm change the chain reaches Asystole after 60 seconds.
        StartCoroutine(RhythmTimer(20f, "CoarseVF"));
    }

    /// <summary>
    /// Writes the ventricular fibrillation lead and report data and shows CoarseVF on the monitor.
    /// </summary>
    public void CoarseVF()
    {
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
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";
        phys.currentRhythm = "CoarseVF";
        lifepak.CreateECG("CoarseVF");
        // Starts the 20-second step to FineVF.
        StartCoroutine(RhythmTimer(20f, "FineVF"));
    }

    /// <summary>
    /// Uses the same lead samples as CoarseVF and labels the rhythm FineVF.
    /// </summary>
    public void FineVF()
    {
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
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";
        phys.currentRhythm = "FineVF";
        lifepak.CreateECG("FineVF");

        // Starts the last 20-second step, to Asystole.
        StartCoroutine(RhythmTimer(20f, "Asystole"));
    }

    /// <summary>
    /// Flattens every lead and ends the arrest chain, since no further timer is started.
    /// </summary>
    public void Asystole()
    {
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
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Asystole";
        ecgData["Interpretation2"] = "";
        phys.currentRhythm = "Asystole";
        lifepak.CreateECG("Asystole");
    }

    /// <summary>
    /// Changes the chest findings returned by Inspect and Palpate for the rest of the scenario.
    /// </summary>
    public void CPR()
    {
        inspectData["male_chest"] = "Obvious chest wall deformity";
        palpateData["male_chest"] = "Crepitus present, chest wall unstable";
    }

    public void PulseCheck()
    {

    }

    /// <summary>
    /// Puts the patient straight into a shockable arrest, zeroing both the baseline and the live
    /// heart rate.
    /// </summary>
    public void Shockable()
    {
        // Shock to VFib
        // Override VFib ECG with appropriate shockable wavetrain
        ecgData["CoarseVF"] = "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";
        // The CoarseVF strip above and these lead samples match the data CoarseVF writes.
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
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";
        // Zeroing the baseline as well as the live rate means the heart rate stays 0 even if the
        // rhythm later leaves the arrest list.
        phys.heartRate = 0;
        phys.patientData["heartRate"] = 0;
        // Cancels pending rhythm timers, so this CoarseVF does not progress to FineVF on its own.
        StopAllCoroutines();
        lifepak.nextRhythm = "CoarseVF";
        phys.currentRhythm = "CoarseVF";
        lifepak.CreateECG("CoarseVF");
    }

    /// <summary>
    /// Sets up SVT with a random rate from 160 to 179, written to both the baseline and the live
    /// value so the next tick keeps it.
    /// </summary>
    public void Tachycardic()
    {
        // Create PT Heart Rate
        ecgData["SVT"] = "-0.225,-0.22,-0.12,0.34,1.065,1.465QRS,0.55,-0.18";
        ecgData["LeadI"] = "0.000,0.000,0.015,0.065,0.064,-0.008,-0.022,-0.033,-0.038,-0.090,0.116,0.538,0.434,0.143,0.110,0.097,0.116,0.140,0.173,0.248,0.291,0.398,0.485,0.527,0.513,0.489,0.378,0.255,0.117,0.043,0.006,0.000,0.000,0.000";
        ecgData["LeadII"] = "0.000,0.060,0.097,0.104,0.082,-0.006,-0.039,-0.061,-0.054,-0.052,0.195,0.480,-0.034,-0.104,-0.071,-0.056,-0.041,-0.025,-0.004,0.017,0.072,0.131,0.175,0.246,0.316,0.347,0.362,0.335,0.267,0.154,0.096,0.050,0.036,0.049";
        ecgData["LeadIII"] = "0.000,0.025,0.097,0.122,0.070,0.020,0.015,0.010,0.006,0.002,0.048,0.056,-0.050,-0.450,-0.175,-0.147,-0.135,-0.135,-0.175,-0.211,-0.239,-0.269,-0.305,-0.342,-0.292,-0.203,-0.089,0.038,0.130,0.147,0.128,0.079,0.062,0.062";
        ecgData["aVR"] = "0.000,-0.028,-0.056,-0.090,-0.118,-0.098,-0.014,0.019,0.012,0.019,0.031,-0.064,-0.467,-0.084,-0.030,-0.022,-0.028,-0.040,-0.065,-0.102,-0.144,-0.187,-0.261,-0.331,-0.386,-0.394,-0.387,-0.277,-0.185,-0.052,-0.017,-0.002,0.008,0.010";
        ecgData["aVL"] = "0,0.000,-0.008,-0.015,-0.009,0.021,0.010,-0.040,-0.031,-0.003,-0.018,-0.038,0.199,0.499,0.334,0.145,0.136,0.127,0.141,0.176,0.240,0.279,0.313,0.348,0.360,0.329,0.239,0.145,0.037,0.03,0.00,0,0,0";
        ecgData["aVF"] = "0.000,0.029,0.065,0.102,0.081,0.047,0.002,-0.031,-0.031,-0.020,0.005,0.156,-0.062,-0.290,-0.142,-0.133,-0.125,-0.125,-0.125,-0.125,-0.125,-0.117,-0.099,-0.039,0.037,0.115,0.163,0.184,0.166,0.127,0.076,0.048,0.027,0";
        ecgData["V1"] = "0.000,0.008,0.015,0.006,-0.044,-0.086,-0.118,-0.106,-0.013,0.007,0.022,0.036,0.049,-0.273,-0.673,-0.250,0.090,0.067,0.051,0.047,0.044,0.035,0.018,-0.003,-0.028,-0.053,-0.078,-0.157,-0.183,-0.208,-0.203,-0.142,-0.081,0";
        ecgData["V2"] = "0.000,0.004,0.008,0.001,-0.033,-0.078,-0.098,-0.070,-0.029,-0.010,-0.005,-0.005,-0.036,-0.153,-0.264,0.284,0.306,0.265,0.277,0.296,0.318,0.388,0.483,0.583,0.683,0.742,0.670,0.535,0.380,0.225,0.070,0.000,0,0";
        ecgData["V3"] = "0.000,-0.005,-0.010,0.003,0.034,0.048,0.019,0.007,0.002,-0.008,-0.017,-0.027,-0.128,-0.060,0.130,0.375,0.361,0.448,0.519,0.610,0.701,0.869,1.087,1.362,1.631,1.868,1.912,1.733,1.451,1.031,0.596,0.172,0,0";
        ecgData["V4"] = "0.000,0.013,0.031,0.049,0.037,0.019,0.003,-0.010,-0.010,-0.010,-0.091,0.545,1.022,0.775,0.389,0.336,0.359,0.403,0.493,0.586,0.728,0.961,1.182,1.353,1.428,1.349,1.181,0.939,0.576,0.300,0.162,0.099,0,0";
        ecgData["V5"] = "0.000,0.027,0.057,0.067,0.055,0.036,0.003,0.000,0.000,-0.019,-0.105,0.562,1.021,0.610,0.333,0.347,0.360,0.437,0.540,0.653,0.792,0.948,1.167,1.378,1.443,1.318,1.160,0.834,0.528,0.288,0.188,0,0,0";
        ecgData["V6"] = "0,0.027,0.044,0.062,0.068,0.033,-0.010,-0.010,-0.007,-0.018,-0.004,0.481,0.668,0.356,0.075,0.032,0.031,0.038,0.061,0.085,0.149,0.205,0.255,0.305,0.323,0.330,0.316,0.275,0.213,0.123,0.073,0.042,0.029,0";
        ecgData["PR"] = "PR 0.142s";
        ecgData["QRS"] = "QRS 0.142s";
        ecgData["QT"] = "0.302s/0.492s";
        ecgData["Axes"] = "-80 ͦ 95 ͦ -80 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n•Probable supraventricular tachycardia\n• IV conduction defect";
        ecgData["Interpretation2"] = "";
        // CalculateRhythm only turns SinusTach into SVT, so this SVT stays until another rhythm
        // method runs.
        heartRate = UnityEngine.Random.Range(160, 180);
        phys.heartRate = heartRate;
        phys.patientData["heartRate"] = heartRate;
        // Cancels pending arrest timers before the monitor is switched to SVT.
        StopAllCoroutines();
        lifepak.nextRhythm = "SVT";
        phys.currentRhythm = "SVT";
        lifepak.CreateECG("SVT");
    }

    /// <summary>
    /// Sets up junctional bradycardia. The OPA is added, blood pressure and heart rate are lowered
    /// in both the baseline and live values, and the junctional ECG data is written.
    /// </summary>
    public void Bradycardic()
    {
        // Artificially add OPA
        phys.AddAppliedItem("opa");

        // Reset BP to prevent ROSC loop exploits
        bpSystolic = UnityEngine.Random.Range(60, 80);
        // A systolic from 60 to 79 divided by 3 to 4 gives the pulse pressure. For example, 70 ÷
        // 3.5 = 20, leaving a diastolic of 50.
        pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3f, 4f));
        bpDiastolic = bpSystolic - pulsePressure;
        phys.bpSystolic = bpSystolic;
        phys.bpDiastolic = bpDiastolic;
        phys.pulsePressure = pulsePressure;

        phys.currentRhythm = currentRhythm;

        // Change to Junctional ECG

        ecgData["Junctional"] = "0.000,0.000,0.000,0.062,0.937QRS,0.729,0.113,0.080,0.056,0.031,0.010,-0.001,-0.012,-0.022,-0.012,0.003,0.020,0.041,0.062,0.089,0.123,0.158,0.204,0.193,0.162,0.133,0.100,0.064,0.048,0.037,0.037,0.037,0.037,0.037";
        // Creates the Junctional strip key that GetECGData needs for this rhythm, and replaces the
        // leads and report.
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
        ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Junctional bradycardia\n";
        ecgData["Interpretation2"] = "";

        // Assign bradycardic rate
        heartRate = UnityEngine.Random.Range(20, 46);
        // The rate is 20 to 45. With the new systolic baseline of 79 or less, the next tick
        // removes the wrist pulses, and the BPUnresponsive limit of 82 makes the patient
        // Unresponsive.
        phys.heartRate = heartRate;
        phys.patientData["heartRate"] = heartRate;
        phys.patientData["bpSystolic"] = bpSystolic;
        phys.patientData["bpDiastolic"] = bpDiastolic;
        // Updating the field too makes later reads of currentRhythm, such as Bradycardic run
        // again, see Junctional.
        currentRhythm = "Junctional";
        phys.currentRhythm = "Junctional";
    }

    /// <summary>
    /// Shows the shock on the monitor and sets wasCardioverted. The rhythm, rate and pressure are
    /// not changed.
    /// </summary>
    public void Cardiovert(float joules)
    {
        lifepak.CreateECG("Shock");
        wasCardioverted = true;
    }

    public void Yankauer()
    {
    }

    /// <summary>
    /// Every call restores NSR with a heart rate of 70 to 99 and a systolic baseline of 100 to 119,
    /// whatever the current rhythm.
    /// </summary>
    public void Defibrillate(float joules)
    {
        // A pending rhythm timer would otherwise take the patient back into arrest.
        StopAllCoroutines();
        lifepak.CreateECG("Shock");
        lifepak.nextRhythm = "NSR";
        phys.currentRhythm = "NSR";
        // Both the baseline and live rate are set, so CalculateHeartRate starts from the new value
        // on the next tick.
        heartRate = UnityEngine.Random.Range(70, 100);
        phys.heartRate = heartRate;
        phys.patientData["heartRate"] = heartRate;
        // Only the baselines are set here. The next CalculateBloodPressure call derives the live
        // pressures from them.
        bpSystolic = UnityEngine.Random.Range(100, 120);
        pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3f, 4f));
        bpDiastolic = bpSystolic - pulsePressure;
        // Code set phys.pulsePressure to zero. Setting it here means the next
        // CalculateBloodPressure derives a diastolic lower than the systolic instead of one equal
        // to it.
        phys.pulsePressure = pulsePressure;
        phys.patientData["bpSystolic"] = bpSystolic;
        phys.patientData["bpDiastolic"] = bpDiastolic;
        wasDefibrillated = true;
    }

    /// <summary>
    /// Waits, then moves to the named arrest rhythm. A rhythm method that calls StopAllCoroutines
    /// before the wait ends cancels the move.
    /// </summary>
    IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
    {
        yield return new WaitForSeconds(rhythmTime);
        // If CPR is showing when the wait ends, no rhythm method runs and the chain stops here.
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

    /// <summary>
    /// Logs the start of each infusion once. The vital-sign effects come from the drugs in
    /// phys.drugsList, not from this method.
    /// </summary>
    public void PumpMedication(string medication, float dose)
    {
        if (medication == "Epinephrine")
        {
            // Later calls for the same medication, even with a new dose, add no further event.
            // Medication names not listed below are ignored.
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

        else if (medication == "Mag Sulfate")
        {
            if (!infusionsList.Contains("Mag Sulfate"))
            {
                infusionsList.Add("Mag Sulfate");
                phys.NewStealthEvent("Magnesium Sulfate Infusion Initiated", "MagSulfateInfusion", dose, "mg");
            }
        }

        else if (medication == "Diphenhydramine")
        {
            if (!infusionsList.Contains("Diphenhydramine"))
            {
                infusionsList.Add("Diphenhydramine");
                phys.NewStealthEvent("Diphenhydramine Infusion Initiated", "DiphenhydramineInfusion", dose, "mg");
            }
        }

        else if (medication == "Dimenhydrinate")
        {
            if (!infusionsList.Contains("Dimenhydrinate"))
            {
                infusionsList.Add("Dimenhydrinate");
                phys.NewStealthEvent("Dimenhydrinate Infusion Initiated", "DimenhyrdinateInfusion", dose, "mg");
            }
        }
    }

    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    {
        if (medication == "Activated Charcoal")
        {
        }

        else if (medication == "Adenosine")
        {
            // Starts the Adenosine pause. The NSR, SVT, Shockable, Tachycardic or Defibrillate
            // calls cancel it through StopAllCoroutines.
            StartCoroutine(Adenosine(currentDose));
        }

        else if (medication == "Dextrose")
        {
            // Adds the metabolised amount to the live glucose, clamped to 0–20. Glucose 2.0 plus
            // 1.5 gives 3.5, which meets CalculateLOC's Alert level.
            phys.glucose += metabolized;
            phys.glucose = Mathf.Clamp(phys.glucose, 0, 20);
        }
    }

    /// <summary>
    /// Turning pacing on only takes effect when the monitor's calculated rate is 60 or more.
    /// Turning it off resets pain in every case.
    /// </summary>
    public void Pacing(bool isPacing)
    {
        if (isPacing == true && lifepak.calculatedHR >= 60)
        {
            wasPaced = true;

            // The pain answers are swapped only while they still hold their defaults, so the pain
            // baseline of 8 is applied once per scenario.
            if (voice_PainStart == "I have|no|pain")
            {
                voice_PainStart = "just|now";
                question_PainStart = "Just now";
                voice_BetterWorse = "nothing";
                question_BetterWorse = "Nothing";
                voice_DescribePain = "it feels like|shocking|in|my|chest";
                question_DescribePain = "It feels like shocking in my chest";
                voice_Radiate = "no";
                question_Radiate = "No";
                // Raises the pain baseline rather than the displayed score, so CalculatePain shows
                // 8 minus any analgesic relief on the next tick.
                phys.patientData["painScale"] = 8;
            }
        

        // Sets the report text to a ventricular paced rhythm whenever pacing is accepted.
        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.00";
        ecgData["QT"] = "0.000s/0.000s";
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular paced rhythm";
        ecgData["Interpretation2"] = "";
        }

        // The displayed pain and the baseline painScale set above are both reset here.
        if(isPacing == false)
        {
            phys.patientData["painScale"] = painScale;
            phys.painScale = painScale;
        }
    }

    /// <summary>
    /// Simulates an adenosine pause of 2 to 4 seconds of asystole on the monitor, then a return to
    /// NSR.
    /// </summary>
    public IEnumerator Adenosine(float dose)
    {
        // Pause
        phys.currentRhythm = "Asystole";
        // Only the rhythm label and monitor change. The lead samples in ecgData stay as they were.
        lifepak.CreateECG("Asystole");
        // Sets a baseline rate of 72, which CalculateHeartRate uses from the next tick. Its early
        // return needs a live rate of 0, so it does not hold the rate during this pause.
        phys.patientData["heartRate"] = 72;

        // Wait for Asystolic event to display
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
        // Sets the rhythm directly rather than calling NSR, so the coroutines on this component
        // keep running.
        phys.currentRhythm = "NSR";
        lifepak.CreateECG("NSR");

        // _Systole returns...        
        yield return null;
    }    

    /// <summary>
    /// Returns true and clears the aspiration flag only if aspiration was set. Otherwise it returns
    /// false and changes nothing.
    /// </summary>
    public bool DeepSuction()
    {
        if (phys.aspiration == true)
        {       
            phys.aspiration = false;
            return true;
        }

        return false;
    }

    public void Vagal()
    {

    }

    /// <summary>
    /// Ramps vagal drops in blood pressure and pulse up, holds them, then ramps them back down.
    /// CalculateHeartRate and CalculateBloodPressure subtract these values on every tick.
    /// </summary>
    IEnumerator CarotidMassage()
    {
        // Random totals of 20 to 49 mmHg and 10 to 29 beats, each reached in about 30 one-second
        // steps.
        float totalBPDrop = UnityEngine.Random.Range(20, 50);
        float totalPulseDrop = UnityEngine.Random.Range(10, 30);
        float bpDrop = 0;
        float pulseDrop = 0;

        // Decrease Rates
        while (bpDrop < totalBPDrop && pulseDrop < totalPulseDrop)
        {
            // With a total of 30, the pressure drop grows by 1 each second. The loop stops once
            // either drop reaches its total.
            bpDrop += (totalBPDrop / 30);
            phys.patientData["vagalBPDrop"] = bpDrop;
            pulseDrop += (totalPulseDrop / 30);
            phys.patientData["vagalPulseDrop"] = pulseDrop;
            yield return new WaitForSeconds(1);

        }

        // Hold, increase HR rebound slowly, heart rate rebounds after carotid massage stopped
        yield return new WaitForSeconds(UnityEngine.Random.Range(20, 35));

        // Restore HRs
        while (bpDrop > 0 && pulseDrop > 0)
        {
            // Ramps back down at the same step size until either drop reaches zero or below.
            bpDrop -= (totalBPDrop / 30);
            phys.patientData["vagalBPDrop"] = bpDrop;
            pulseDrop -= (totalPulseDrop / 30);
            phys.patientData["vagalPulseDrop"] = pulseDrop;
            yield return new WaitForSeconds(1);

        }

        // Setting both to exactly zero removes any leftover from the float steps, so no vagal
        // effect remains.
        phys.patientData["vagalBPDrop"] = 0;
        phys.patientData["vagalPulseDrop"] = 0;

        yield return null;
    }

    #endregion

    #region Procedural Checks
    /// <summary>
    /// Only the two shoulders and the two lower legs are accepted as intraosseous sites. Any other
    /// site returns false.
    /// </summary>
    public bool IO(string location)
    {
        if (location == "male_shoulder_left")
            return true;
        if (location == "male_shoulder_right")
            return true;
        if (location == "male_leg_lower_left")
            return true;
        if (location == "male_leg_lower_right")
            return true;
        return false;
    }

    /// <summary>
    /// Every site is accepted for IV access.
    /// </summary>
    public bool IV(string location)
    {
        return true;
    }

    /// <summary>
    /// Insertion always succeeds in this tutorial.
    /// </summary>
    public bool IGel()
    {
        return true;
    }

    public bool ETT()
    {
        return true;
    }

    /// <summary>
    /// The Magill forceps always report a clear airway.
    /// </summary>
    public string Magill()
    {
        return "No obstructions located";
    }
    #endregion

    #region Evaluation
    /// <summary>
    /// Gives each recorded event a result and colour, sets criticalError for contraindicated
    /// actions, stores completion only without one, and uploads the results in both cases.
    /// </summary>
    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        // A single flagged event is enough to stop the tutorial being recorded as completed.
        bool criticalError = false;

        // Events are graded in list order, and the first matching branch decides each result.
        foreach (RecordedEvent e in eventsList)
        {
            if (e.eventName == "ScenarioStart")
            {
                phys.AddResult(e.timeStamp, e.message, null, "Info", e);
            }

            else if (e.eventName == "ScenarioEnd")
            {
                phys.AddResult(e.timeStamp, e.message, null, "Info", e);
            }

            else if (e.eventName == "Trauma Shears")
            {
                phys.AddResult(e.timeStamp, e.message, "This action was performed correctly", "Green", e);
            }

            else if (e.eventName == "IV")
            {
                phys.AddResult(e.timeStamp, e.message, "This action was performed correctly", "Green", e);
            }

            else if (e.eventName == "iv_saline")
            {
                // Saline counts as correct only when the target name contains forearm, neck or
                // foot. The check is case-sensitive.
                if (e.eventTarget.Contains("forearm") || e.eventTarget.Contains("neck") || e.eventTarget.Contains("foot"))
                {
                    phys.AddResult(e.timeStamp, e.message, "This action was performed correctly", "Green", e);
                }

                else
                {
                    phys.AddResult(e.timeStamp, e.message, "This action was not performed as per tutorial instructions", "Red", e);
                }
            }

            else if (e.eventName == "IO")
            {
                phys.AddResult(e.timeStamp, e.message, "This procedure was not indicated", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "iv_ringers")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
            }

            else if (e.eventName == "OPA")
            {
                // An OPA is flagged yellow unless the patient was Unresponsive when the event was
                // recorded.
                if (e.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(e.timeStamp, e.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", e);
                }

                else
                {
                    phys.AddResult(e.timeStamp, e.message, null, "Info", e);
                }
            }

            else if (e.eventName == "NPA")
            {
                // An NPA is tolerated at Verbal or Pain and flagged only for an Alert patient,
                // which is less strict than the OPA rule.
                if (e.vitalSign.LOC == "Alert")
                {
                    phys.AddResult(e.timeStamp, e.message, "NPA's should not be inserted into patients with a fully intact gag reflex", "Yellow", e);
                }

                else
                {
                    phys.AddResult(e.timeStamp, e.message, null, "Info", e);
                }
            }

            else if (e.eventName == "iGel")
            {
                if (e.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(e.timeStamp, e.message, "Supraglottic airways should not be inserted into patients with an intact gag reflex", "Yellow", e);
                }

                else
                {
                    phys.AddResult(e.timeStamp, e.message, null, "Info", e);
                }
            }

            else if (e.eventName == "ETT")
            {
                if (e.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(e.timeStamp, e.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", e);
                }

                else
                {
                    phys.AddResult(e.timeStamp, e.message, null, "Info", e);
                }
            }

            else if (e.eventName == "cric")
            {
                phys.AddResult(e.timeStamp, e.message, "This procedure is not indicated", "Red", e);

            }

            else if (e.eventName == "Magill")
            {
                phys.AddResult(e.timeStamp, e.message, "This procedure was not indicated", "Red", e);
            }

            else if (e.eventName == "needle_d")
            {
                phys.AddResult(e.timeStamp, e.message, "This patient does not require needle decompression", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "cpr_continuous" || e.eventName == "cpr_thirtytotwo")
            {
                // CPR is judged by the heart rate recorded with the event. Any non-zero rate is a
                // critical error.
                if (e.vitalSign.heartRate != 0)
                {
                    phys.AddResult(e.timeStamp, e.message, "This patient does not require CPR", "Red", e);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(e.timeStamp, e.message, null, "Info", e);
                }
            }

            else if (e.eventName == "IVAmiodarone" || e.eventName == "IMAmiodarone")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVAtropine" || e.eventName == "IMAtropine")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }            

            else if (e.eventName == "IVCeftriaxone" || e.eventName == "IMCeftriaxone")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVDiphenhydramine" || e.eventName == "IMDiphenhydramine")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVEpinephrine")
            {
                // Correct epinephrine means a dose strictly between 0.9 and 1.1, so exactly 1.0
                // passes and 1.1 does not.
                if (e.eventDose > 0.9f && e.eventDose < 1.1f)
                {
                    phys.AddResult(e.timeStamp, e.message, "This action was performed correctly", "Green", e);
                }

                else
                {
                    phys.AddResult(e.timeStamp, e.message, "This was not the appropriate dosage for this medication", "Red", e);
                }
            }

            else if (e.eventName == "IMEpinephrine")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVHaloperidol" || e.eventName == "IMHaloperidol")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVKetamine" || e.eventName == "IMKetamine")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVFentanyl" || e.eventName == "IMFentanyl")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVMorphine" || e.eventName == "IMMorphine")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVDimenhydrinate" || e.eventName == "IMDimenhydrinate")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVMag Sulfate" || e.eventName == "IMMag Sulfate")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVMethylprednisolone" || e.eventName == "IMMethylprednisolone")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVNorepinephrine" || e.eventName == "IMNorepinephrine")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVOxytocin" || e.eventName == "IMOxytocin")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVTXA" || e.eventName == "IMTXA")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVThiamine" || e.eventName == "IMThiamine")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVAdenosine")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "Activated Charcoal")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVCalcium Chloride")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "Dextrose" && e.eventDose == 4)
            {
                // Only a dextrose dose exactly equal to 4 is graded green. Other dextrose doses
                // fall through to the default info result.
                phys.AddResult(e.timeStamp, e.message, "This action was performed correctly", "Green", e);
            }

            else if (e.eventName == "IMGlucagon")
            {
                if (e.eventDose > 0.9f && e.eventDose < 1.1f)
                {
                    phys.AddResult(e.timeStamp, e.message, "This action was performed correctly", "Green", e);
                }

                else
                {
                    phys.AddResult(e.timeStamp, e.message, "This was not the appropriate dosage for this medication", "Red", e);
                }
            }

            else if (e.eventName == "Atrovent")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "Salbutamol")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "IVSodium Bicarbonate")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "iv_dopamine")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not appropriate for this patient", "Red", e);
                criticalError = true;
            }

            else if (e.eventName == "iv_d5w" || e.eventName == "iv_d5w_250" || e.eventName == "iv_saline_100" || e.eventName == "iv_ringers")
            {
                phys.AddResult(e.timeStamp, e.message, "This medication is not indicated within the tutorial", "Red", e);
                criticalError = true;
            }

            // Default
            else
            {
                // Events with no listed name are recorded as neutral information.
                phys.AddResult(e.timeStamp, e.message, null, "Info", e);
            }
        }

        // A critical error reports failure through Physiology and leaves the completion flag
        // unset.
        if (criticalError)
        {
            // Don't record success
            phys.CriticalError();
        }

        else
        {
            // Record success in PlayerPrefs
            PlayerPrefs.SetInt("TutorialMedications", 1);
            // Saving writes the completion flag to disk at once, rather than waiting for the
            // application to quit.
            PlayerPrefs.Save();
        }

        // Uploads in both cases, after the success or failure state has been recorded.
        phys.UploadResults();
    }


    /// <summary>
    /// Scans the events in order. At the first comparisonEvent it returns whether beforeEvent was
    /// seen earlier, and it throws if comparisonEvent never occurs.
    /// </summary>
    bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        bool beforeEventOccured = false;

        foreach (RecordedEvent e in eventsList)
        {
            // Look for a before event to occure and set it to incure
            if (e.eventName == beforeEvent)
            {
                // If both names are the same, this branch always matches first and the comparison
                // branch is never reached.
                beforeEventOccured = true;
            }

            // If before event had occured, return true, otherwise return false
            else if (e.eventName == comparisonEvent)
            {
                // Only the first occurrence of comparisonEvent is checked. Later occurrences have
                // no effect on the result.
                if (beforeEventOccured)
                {
                    return true;
                }

                else
                {
                    return false;
                }
            }
        }

        // If loop completes, it means the comparison event didn't occur
        throw new Exception("Comparison event not found in CheckIfBefore");
    }
    #endregion
}
