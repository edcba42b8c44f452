/*
 * Sets up and runs the simulated patient for a basic tutorial. InitializeScenario rolls random
 * baseline vitals and appearance, copies them onto the shared Physiology component, and stores
 * baselines and tuning constants in phys.patientData. It also fills local dictionaries of ECG
 * data, examination findings and interview answers. After that, each SimulatePhysiology call
 * recomputes the live vitals, consciousness, paralysis, rhythm, pain and nausea, mostly by
 * starting from the stored baselines and adding the effects of the drug entries currently in
 * phys.drugsList. Code starts a chain of coroutine timers that steps the rhythm from VTach through
 * VF to asystole, and EvaluateScenario grades the recorded events at the end. Awake must run
 * before InitializeScenario, and InitializeScenario before any simulation or lookup method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;

/// <summary>
/// Implements IScenario on a MonoBehaviour that must share its GameObject with Physiology and an
/// IScene component, because Awake and InitializeScenario fetch both with GetComponent.
/// </summary>
public class TutorialBasics : MonoBehaviour, IScenario
{
    #region Initialize Scenario Variables

    //Generic scenario variables
    private IScene sceneScript;
    /// <summary>
    /// Shared Physiology component found in Awake; nearly every method reads or writes its live
    /// vitals, applied items and patientData, so it must be set before InitializeScenario or
    /// SimulatePhysiology runs.
    /// </summary>
    public Physiology phys = null;
    /// <summary>
    /// Set only by Pacing, which reads calculatedHR from it; the other methods look the device
    /// component up again in phys.appliedItems on every call.
    /// </summary>
    private LifePakApplied lifepak;
    private string scenarioType;

    //Generic patient variables
    private float weight;
    /// <summary>
    /// The patient fields from here down are baselines rolled in InitializeScenario and copied onto
    /// phys once; later writes to them do not reach phys, except where a method reads a field again
    /// (the wrist pulses, painScale and LOC).
    /// </summary>
    private float respRate;
    private int heartRate;
    /// <summary>
    /// Although public, both are overwritten in InitializeScenario, so any inspector values are
    /// lost.
    /// </summary>
    public float iTime;
    public float eTime;
    private float spo2;
    private int etco2;
    private float temperature;
    private float glucose;
    private int bpSystolic;
    private int bpDiastolic;
    private int pulsePressure;
    /// <summary>
    /// No method here assigns it, so it keeps its default or inspector value; it seeds
    /// patientData["painScale"] and is the value Pacing restores when pacing stops.
    /// </summary>
    public int painScale;

    //Scenario specific variables
    public int nausea;
    public bool soiledAirway = false;
    public int sedationLevel = 0;
    private string allergy;
    private float lowGlugoseLevel;
    /// <summary>
    /// Copied into patientData under "adenosineThreshold" during initialization; it is 0 unless set
    /// on the component beforehand.
    /// </summary>
    public float adenosineThreshold; //The critical dose for Adenosine
    public int oxygenSatUnresponsive; //What SAT they become unresponsive
    /// <summary>
    /// Rolled between 23 and 42; GetETCO2 adds it to the baseline when breathing has stopped, so a
    /// baseline of 40 with a factor of 30 gives 70.
    /// </summary>
    private int etco2Factor;  //The overall improvement to ETCO2
    /// <summary>
    /// Text returned by GetDispatch; it is assigned at the end of InitializeScenario and is null
    /// before that runs.
    /// </summary>
    public string dispatchInfo;
    private float salbutamolGiven;
    private float atroventGiven;
    private float epiGiven;
    private float benadrylGiven;
    private float gravolGiven;
    private float salbutamolThreshold;
    private float atroventThreshold;
    private float epiThreshold;
    private int spo2Improvement;

    //Questions and answers
    //Text
    private string question_WhatHappened;
    /// <summary>
    /// The question_ fields hold the on-screen answers that Question returns; Pacing rewrites the
    /// pain-related ones together with their voice_ counterparts.
    /// </summary>
    private string question_Symptoms;
    private string question_SymptomsStart;
    private string question_Allergies;
    private string question_Medications;
    private string question_MedicalConditions;
    private string question_OralIntake;
    private string question_Location;
    private string question_Person;
    private string question_DoingStart;
    private string question_PainStart;
    private string question_BetterWorse;
    private string question_Radiate;
    private string question_DescribePain;

    //Voice
    private string voice_WhatHappened;
    /// <summary>
    /// Voice answers split words and phrases with |, the same form passed to patientVoice.Speak in
    /// CalculateNausea; QuestionVoice returns them unchanged.
    /// </summary>
    private string voice_Symptoms;
    private string voice_SymptomsStart;
    private string voice_Allergies;
    private string voice_Medications;
    private string voice_MedicalConditions;
    private string voice_OralIntake;
    private string voice_Location;
    private string voice_Person;
    private string voice_DoingStart;
    private string voice_PainStart;
    private string voice_BetterWorse;
    private string voice_Radiate;
    private string voice_DescribePain;

    //Initialize special dictionaries
    private Dictionary<string, string> patientData = new Dictionary<string, string>();
    /// <summary>
    /// palpateData and inspectData are replaced by new dictionaries in InitializeScenario, keyed by
    /// body-part names such as "male_chest"; Palpate and Inspect index them directly, so an unknown
    /// part throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, string> palpateData = new Dictionary<string, string>();
    private Dictionary<string, string> inspectData = new Dictionary<string, string>();
    /// <summary>
    /// Holds per-lead and per-rhythm sample strings plus the 12-lead summary text;
    /// InitializeScenario fills it and the rhythm methods overwrite the lead entries through the
    /// indexer, so GetECGData returns whatever rhythm was written last.
    /// </summary>
    private Dictionary<string, string> ecgData = new Dictionary<string, string>();

    /// <summary>
    /// Names of infusions already started; PumpMedication checks it so that each infusion is logged
    /// only on its first start.
    /// </summary>
    private List<string> infusionsList = new List<string>();

    //Rhythms
    public string currentRhythm = "NSR";

    //Pulses
    public bool pulsePresent_Neck { get; set; } = true;
    /// <summary>
    /// All pulse properties are copied to phys at initialization; CalculateBloodPressure reads the
    /// two wrist properties again to restore the wrist pulses whenever systolic pressure is 90 or
    /// above.
    /// </summary>
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;

    //Level Of Consciousness
    public string LOC = "Alert";
    /// <summary>
    /// Sedation thresholds that CalculateLOC reads back from patientData: a summed sedation score
    /// of 4 or more gives Pain, 9 or more gives Unresponsive.
    /// </summary>
    public float dissociationSedation = 4;
    public float fullSedation = 9;
    /// <summary>
    /// Multiplier on opioid and midazolam relief in CalculatePain; with 3, a fentanyl dose of 0.05
    /// lowers pain by round(3 × 0.05 / 0.025) = 6 points.
    /// </summary>
    public float painMedEffectiveness = 3f;
    /// <summary>
    /// Multiplier on the nausea that morphine adds in CalculateNausea; with 1, a morphine dose of 4
    /// adds 4 points.
    /// </summary>
    public float painMedNausea = 1f;
    public float oxygenEffectiveness = 1f;
    /// <summary>
    /// With 5, dimenhydrinate capped at 50 reduces nausea by 50 / 25 × 5 = 10 points, the whole
    /// scale.
    /// </summary>
    public float antiemeticEffectiveness = 5f;
    /// <summary>
    /// Stored under the lowercase key "fluidfactor", the exact key CalculateBloodPressure reads;
    /// 500 of ivFluid times 0.02 adds 10 to systolic pressure, capped at 25.
    /// </summary>
    public float fluidFactor = 0.02f;
    /// <summary>
    /// Reserve drained on each CalculateOxygenSaturation call, halved during 30:2 CPR; the reserve
    /// starts at 110 of a 120 maximum, so saturation is not scaled down until it falls below 100,
    /// which takes six calls without ventilation at a drain of 2.
    /// </summary>
    public int oxygenReserveFactor = 2;
    public int oxygenReserve = 110;
    public int maxOxygenReserve = 120;

    private List<string> symptomsList = new List<string>();

    //Lung Sounds
    public string upper_left_inspiration = "normal_inspiration";
    /// <summary>
    /// Lung sound names copied into phys.lungSounds under the same keys; nothing here changes them
    /// after initialization.
    /// </summary>
    public string upper_right_inspiration = "normal_inspiration";
    public string lower_left_inspiration = "normal_inspiration";
    public string lower_right_inspiration = "normal_inspiration";
    public string upper_left_expiration = "normal_expiration";
    public string upper_right_expiration = "normal_expiration";
    public string lower_left_expiration = "normal_expiration";
    public string lower_right_expiration = "normal_expiration";

    #endregion

    /// <summary>
    /// Runs before InitializeScenario, so phys is available there. GameObject.Find returns null
    /// when no object named "Tutorial Bar" exists, and AddComponent then throws.
    /// </summary>
    private void Awake() {
        phys = GetComponent<Physiology>();

        //Add Tutorial Bar script
        GameObject.Find("Tutorial Bar").AddComponent<TutorialBarBasics>();
    }

    /// <summary>
    /// Builds the whole patient once. It relies on phys from Awake, and the Add calls on
    /// phys.patientData and phys.lungSounds assume those collections do not already hold these
    /// keys.
    /// </summary>
    public void InitializeScenario()
    {
       
        //===============Initialize Generic variables===============//
        phys.scenarioName = "TutorialBasics";
        // Finds the whiteboard by object name; a missing object or a missing TextMeshProUGUI child
        // ends in a NullReferenceException.
        GameObject.Find("Whiteboard").GetComponentInChildren<TextMeshProUGUI>().text = "ParamediSIM Basics";

        //Initialize Scene Script
        sceneScript = GetComponent(typeof(IScene)) as IScene;

        //Setup Patient Variables
        bpSystolic = UnityEngine.Random.Range(110, 130);
        // Integer Random.Range excludes its maximum, so systolic is 110–129, heart rate 60–98,
        // respiration 12–15, SpO2 92–99, ETCO2 35–44 and weight 70–89. Pulse pressure is systolic
        // divided by a float between 3 and 4, rounded: 120 / 3.5 ≈ 34.3 gives 34, and diastolic
        // becomes 120 − 34 = 86.
        pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3f, 4f));
        heartRate = UnityEngine.Random.Range(60, 99);
        respRate = UnityEngine.Random.Range(12, 16);
        // These writes override any values set on the public iTime and eTime fields, so phys
        // always receives an eTime twice as long as iTime.
        iTime = 1f;
        eTime = 2f;
        bpDiastolic = bpSystolic - pulsePressure;
        spo2 = UnityEngine.Random.Range(92, 100);
        etco2 = UnityEngine.Random.Range(35, 45);
        etco2Factor = UnityEngine.Random.Range(23, 43);
        // Float Random.Range includes both ends; multiplying by 10, rounding and dividing by 10
        // keeps one decimal, so 36.94 becomes 36.9.
        temperature = Mathf.Round(UnityEngine.Random.Range(36.6f, 37.4f) * 10f) / 10f;
        glucose = Mathf.Round(UnityEngine.Random.Range(4f, 7f) * 10f) / 10f;
        // The weight comes from the integer overload, so it is a whole number and
        // weight.ToString() yields two digits for the Weigh answers.
        weight = UnityEngine.Random.Range(70, 90);
        // Rolled between 1.2 and 1.9; CalculateLOC makes the patient unresponsive at or below it,
        // although glucose under 2.0 already does so earlier in the same check.
        lowGlugoseLevel = UnityEngine.Random.Range(1.2f, 1.9f);

        //Initialize appearance variables for patient
        phys.weight = weight;
        phys.intShirt = 0;
        phys.intPants = 0;
        phys.intShoes = 0;
        // Values are picked by index; the index range 0–8 covers all nine entries, so the value 1
        // is never chosen.
        int[] hair_choices =
        {
                0,
                2,
                3,
                4,
                5,
                6,
                7,
                8,
                9,
        };
        int hair_random = UnityEngine.Random.Range(0, 9);
        int hairChoice = hair_choices[hair_random];
        phys.intHair = hairChoice;
        // Range(0, 6) gives indices 0–5, exactly one per entry of skin_choices, so every entry can
        // be chosen.
        int skinRandom = UnityEngine.Random.Range(0, 6);
        int[] skin_choices =
        {
            4,
            5,
            6,
            7,
            8,
            9,
        };
        phys.intSkin = skin_choices[skinRandom];

        //Assign patient runtime variables
        phys.respRate = respRate;
        // Copies the baselines onto phys as the starting live values; the Calculate methods
        // overwrite these live values on each call, while the baselines themselves are kept in
        // patientData below.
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
        // Rolled once between 70 and 99 and written straight to phys.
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

        //Assign question and answers
        voice_WhatHappened = "I|don't know";
        voice_Symptoms = "I feel|fine";
        voice_SymptomsStart = "I feel|fine";
        voice_Allergies = "I am allergic to|penicillin";
        voice_Medications = "no";
        voice_MedicalConditions = "no";
        voice_OralIntake = "I drank|coffee|30|minutes|ago";
        // sceneScript is fetched above, so these calls can run. The result of the true call is
        // stored as the voice answer and the result of the false call as the text answer; both are
        // fetched once here.
        voice_Location = sceneScript.VoiceLocation(true);
        voice_Person = "my|name is|Greg";
        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        voice_PainStart = "I have|no|pain";
        voice_BetterWorse = "nothing";
        voice_Radiate = "no";
        voice_DescribePain = "I have|no|pain";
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

        #region Establish Special variables for certain drugs, treatments, etc.

        //Paremeters that may change with equipment change and/or with treatment
        phys.patientData.Add("heartRate", heartRate);//Base Heart Rate
        // patientData holds the baselines the Calculate methods start from on every call plus
        // tuning constants; entries are read back by exact key, so a misspelt key here or in a
        // reader throws KeyNotFoundException during simulation rather than here.
        phys.patientData.Add("respRate", respRate);//Base Resp Rate
        phys.patientData.Add("spo2", spo2);//Base Sp02
        phys.patientData.Add("etco2", etco2);//Makes ETCO2 value range based on RR
        phys.patientData.Add("glucose", glucose);//Base glucose level
        phys.patientData.Add("bpSystolic", bpSystolic);//Base SBP
        phys.patientData.Add("bpDiastolic", bpDiastolic);//Base DBP
        phys.patientData.Add("painScale", painScale);//Base pain scale
        phys.patientData.Add("dissociationSedation", dissociationSedation);//The point where a person starts to become unresponsive
        phys.patientData.Add("fullSedation", fullSedation);//The point where a person is full unresponsive
        phys.patientData.Add("painMedEffectiveness", painMedEffectiveness);//Modifies the effect of pain medications
        phys.patientData.Add("oxygenEffectiveness", oxygenEffectiveness);//Multiplies the behaviour of the oxygen devices
        // Fixed constants follow; CalculatePain reads "nitroRelief", and CalculateLOC reads
        // "BPUnresponsive" and "BPPain" as the systolic limits for Unresponsive and Pain.
        phys.patientData.Add("nitroSprayEffect", 12f);//The amount one spray of nitro drops the patient's sbp
        phys.patientData.Add("nitroRelief", 4f);//The amount that pain is relieved by one spray of nitro
        phys.patientData.Add("BPUnresponsive", 60f);//At what point a patient with a low BP becomes unresponsive
        phys.patientData.Add("BPPain", 74f);//At what point a patient with a low BP becomes sensitive to pain
        phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);//The threshold where they become unresponsive
        phys.patientData.Add("nausea", nausea);
        phys.patientData.Add("painMedNausea", painMedNausea);//Modifies the effect that pain medications have on nausea
        phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);//Modifies the effect that antiemetics have on nausea
        phys.patientData.Add("adenosineThreshold", adenosineThreshold);//Modifies the effect that adenosine has on the heart
        phys.patientData.Add("fluidfactor", fluidFactor);//Modifies the effect of fluids on the BP
        phys.patientData.Add("breathEffectiveness", 10F);//Modifies the effect of BVM
        phys.patientData.Add("bvmEffectiveness", 10F);//Modifies the effectiveness of BVM
        // CalculateLOC makes the patient unresponsive once live SpO2 is 82 or lower.
        phys.patientData.Add("oxygenSatUnresponsive", 82f);//What sats the patient becomes UR
        phys.patientData.Add("spo2TachycardiaFactor", 1f);//When the sats go below 100 how the heart rate reacts
        // Rolled once between 1 and 39; CalculateRhythm calls Code as soon as the oxygen reserve
        // falls to this value or lower, unless an arrest rhythm is already running.
        phys.patientData.Add("oxygenReserveLimit", UnityEngine.Random.Range(1, 40));//At what point in the oxygen cycle does the patient come out of VF
        phys.patientData.Add("spo2Strength", UnityEngine.Random.Range(70, 99));//Hidden value for ETT
        // CalculateRhythm switches NSR to SinusTach once the live heart rate exceeds this value.
        phys.patientData.Add("sinusLimit", 90f);//At what HR does normal sinus convert to sinus tach
        phys.patientData.Add("vagalBPDrop", 0f);//Drops BP during vagal maneouvre
        phys.patientData.Add("vagalPulseDrop", 0f);//Drops pulse during vagal maneouvre
        phys.patientData.Add("peepMultiplier", 0f);//Increases oxygen the more CPAP is used
        phys.patientData.Add("maxTubeDepth", 25f);
        phys.patientData.Add("minTubeDepth", 21f);
        // CalculateRhythm compares phys.svtLimit, a counter it advances on each call while the
        // heart rate is over 160, with this value and calls Code once the counter is above 7.
        phys.patientData.Add("svtLimit", 7f);//The number of minutes after the optimum ETT depth is achieved before the patient goes into SVT
        phys.patientData.Add("initialPosition", 2);//The initial position of the patient.  0 = normal, 1 = sitting up, 2 = lying down

        #endregion

        #region Initialize Physical Assessment Variables and Dictionaries

        //Lung sounds
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);

        //Lung Volume levels
        phys.lungVolume["lungUpperLeft"] = 100;
        // The volume entries are set through the indexer, so they replace any existing values
        // instead of failing on a duplicate key.
        phys.lungVolume["lungUpperRight"] = 100;
        phys.lungVolume["lungLowerLeft"] = 100;
        phys.lungVolume["lungLowerRight"] = 100;
        phys.lungVolume["heart"] = 100;
        phys.lungVolume["stomach"] = 100;

        //ECG Data
        ecgData["LeadI"] = "0.000,0.090,0.090,0.030,0.023,0.016,0.010,-0.032,0.648,0.335,-0.125,0.000,0.009,0.018,0.040,0.067,0.103,0.137,0.172,0.210,0.230,0.177,0.125,0.072,0.00,0.00";
        // Each lead entry is a comma-separated list of sample values that GetECGData passes out
        // unchanged; the lead keys are overwritten whenever NSR, SVT, VTach, CoarseVF, FineVF or
        // Asystole runs.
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

        // Rhythm-named entries use the same names as phys.currentRhythm and the CreateECG calls,
        // such as "NSR" and "CoarseVF"; some tag one sample with a "QRS" suffix, so not every
        // field in these strings is a plain number.
        ecgData["NSR"] = "0.00,0.044,0.095,0.075,0.043,0.010,-0.015,-0.034,-0.044,0.279,1.100QRS,0.281,-0.147,0.010,0.005,0.000,0.037,0.086,0.150,0.221,0.291,0.360,0.360,0.275,0.135,0.00";
        ecgData["SinusTach"] = "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.212,-0.17,-0.03,0.065,0.075,0.068,-0.028,-0.052";
        ecgData["SVT"] = "-0.225,-0.22,-0.12,0.34,1.065,1.465QRS,0.55,-0.18";

        ecgData["CoarseVF"] = "0.000,0.131,0.275,0.487,0.743,0.700,0.392,0.149,0.166,0.172,0.429,0.546,0.573,0.438,0.284,0.218,0.320,0.530,0.574,0.402,0.333,0.272,0.293,0.377,0.437,0.377,0.303,0.194,0.413,0.408,0.584,0.576,0.382";
        ecgData["FineVF"] = "0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091";
        ecgData["VTach"] = "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00,0.00";

        // "Shock" is the entry requested by Cardiovert and Defibrillate; "cpr" matches the rhythm
        // name that RhythmTimer checks before advancing the arrest chain.
        ecgData["Shock"] = "0.00,0.00,2.00,2.00,2.00,2.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
        ecgData["Agonal"] = "0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04";
        ecgData["Asystole"] = "0.00,0.00,0.00";
        ecgData["Idioventricular"] = "-0.035,-0.005,-0.005,-0.04,-0.04,-0.015,-0.025,-0.03,-0.075,-0.21,-0.395,-1.115,-1.05,-0.585,-0.385,-0.05,0.015QRS,0.04,0.07,0.05,0.08,0.12,0.085,0.14,0.14,0.195,0.195,0.205,0.265,0.315,0.345,0.38,0.4,0.44,0.5,0.475,0.485,0.5,0.495,0.445,0.49,0.485,0.505,0.5,0.545,0.585,0.685,0.675,0.71,0.695,0.72,0.68,0.67,0.585,0.365,0.085,0.075,-0.21,-0.59,-0.7,-0.855,-0.85,-0.83,-0.875,-0.835,-0.84,-0.82,-0.82,-0.77,-0.745,-0.72,-0.655,-0.64,-0.61,-0.555,-0.47,-0.4,-0.34,-0.305,-0.245,-0.225,-0.155,-0.105,-0.07,-0.055,-0.04,-0.015";

        ecgData["AFlutter"] = "0.065,0.075,0.068,-0.028";
        ecgData["PacedBeat"] = "-0.083,-0.9,0.7,-0.004,-0.652,-1.159,-1.5,-1.785,-1.551,-0.97,-0.135,0.271QRS,0.399,0.491,0.584,0.659,0.725,0.804,0.896,0.968,0.98,0.909,0.734,0.53,0.359,0.245,0.17,0.119,0.077,0.035,0.003,-0.036,-0.07,-0.095,-0.12,-0.13,-0.144,-0.158,-0.165,-0.16";

        ecgData["cpr"] = "0.034,0.069,0.103,0.143,0.184,0.252,0.340,0.433,0.495,0.535,0.565,0.578,0.591,0.604,0.617,0.630,0.641,0.647,0.641,0.631,0.620,0.590,0.560,0.510,0.280,0.137,0.015,-0.057";

        // These entries are display text rather than samples; Interpretation1 carries <b>
        // rich-text tags and newlines, and VTach, CoarseVF, FineVF, Asystole and Pacing replace
        // the whole set.
        ecgData["PR"] = "PR 0.162s";
        ecgData["QRS"] = "QRS 0.084s";
        ecgData["QT"] = "0.360s/0.487s";
        ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
        ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
        ecgData["Interpretation2"] = "";

        //Palpate data
        palpateData = new Dictionary<string, string>()
        {
            {"male_head","No signs of trauma" },
            {"male_neck","No signs of trauma, trachea midline, no JVD" },
            {"male_chest","No signs of trauma, equal chest expansion bilaterally" },
            {"male_back","No signs of trauma" },
            {"male_shoulder_left","No signs of trauma" },
            {"male_shoulder_right","No signs of trauma" },
            {"male_spine","Abdomen soft, no distension noted" },
            {"male_leg_upper_left","No signs of trauma" },
            {"male_leg_upper_right","No signs of trauma" },
            {"male_pelvis","No signs of trauma, pelvis stable" },
            {"male_leg_mid_left","No signs of trauma"},
            {"male_leg_mid_right","No signs of trauma"},
            {"male_leg_lower_left","No signs of trauma, no signs of peripheral edema"},
            {"male_leg_lower_right","No signs of trauma, no signs of peripheral edema"},
            {"male_foot_left","No signs of trauma, no signs of peripheral edema"},
            {"male_foot_right","No signs of trauma, no signs of peripheral edema"},
            {"male_arm_lower_left","No signs of trauma" },
            {"male_arm_lower_right","No signs of trauma" },
            {"male_arm_upper_left","No signs of trauma" },
            {"male_arm_upper_right","No signs of trauma" },
            {"male_hand_left","No signs of trauma" },
            {"male_hand_right","No signs of trauma" }

        };
        //Inspect data
        inspectData = new Dictionary<string, string>()
        {
            {"male_head","Unremarkable" },
            {"male_neck","Trachea midline, no JVD" },
            {"male_chest","Unremarkable" },
            {"male_back","Unremarkable" },
            {"male_shoulder_left","Unremarkable" },
            {"male_shoulder_right","Unremarkable" },
            {"male_spine","Unremarkable" },
            {"male_leg_upper_left","Unremarkable" },
            {"male_leg_upper_right","Unremarkable" },
            {"male_pelvis","Unremarkable" },
            {"male_leg_mid_left","Unremarkable"},
            {"male_leg_mid_right","Unremarkable"},
            {"male_leg_lower_left","Colour normal, no signs of peripheral edema"},
            {"male_leg_lower_right","Colour normal, no signs of peripheral edema"},
            {"male_foot_left","Colour normal, no signs of peripheral edema"},
            {"male_foot_right","Colour normal, no signs of peripheral edema"},
            {"male_arm_lower_left","Unremarkable" },
            {"male_arm_lower_right","Unremarkable" },
            {"male_arm_upper_left","Unremarkable" },
            {"male_arm_upper_right","Unremarkable" },
            {"male_hand_left","Unremarkable" },
            {"male_hand_right","Unremarkable" }

        };


        #endregion


        //Bystander search patient variables
        phys.patientData.Add("patientAge", 36);

        //Dispatch info
        dispatchInfo = "Welcome to the ParamediSIM Basics tutorial.  This tutorial will guide you through the basics of a virtual patient care scenario.\n\nDuring a ParamediSIM scenario, this screen will normally display call and patient information from your current scenario.\n\nClick START SCENARIO to begin the tutorial and follow along with the step by step instructions at the bottom of the screen.";

        //===============End of Generic variables===============//
    }

    /// <summary>
    /// Throws KeyNotFoundException for a name not in ecgData, so callers must pass a lead or rhythm
    /// name filled in InitializeScenario or by a rhythm method.
    /// </summary>
    public string GetECGData(string ecgRhythm)
    {
        return ecgData[ecgRhythm];
    }

    public string GetLOC()
    {
        // Returns this class's LOC field, which no method here writes; CalculateLOC uses it as a
        // limit on how responsive the patient may be, not as the patient's current level.
        return LOC;
    }

    public string GetDispatch()
    {
        return dispatchInfo;
    }

    /// <summary>
    /// Derives the target end-tidal value from the baseline etco2 and phys.actualRespRate;
    /// CalculateEndTidal moves the displayed value toward it. Without an ETT or i-gel entry,
    /// breathing from 10 to 20 gives the baseline, slower breathing adds 2 per breath below 10,
    /// faster breathing subtracts 1 per breath above 20, and no breathing adds etco2Factor; every
    /// adjusted result is kept between 2 and 100.
    /// </summary>
    public float GetETCO2()
    {
        // Stays 0 only if none of the rate branches below matches.
        float returnValue = 0;

        //If not intubated
        if (phys.appliedItems.ContainsKey("ett") == false && phys.appliedItems.ContainsKey("igel") == false)
        {
            //If normal rate
            if (phys.actualRespRate >= 10 && phys.actualRespRate <= 20)
            {
                // The whole 10–20 band returns the baseline unchanged, so modest rate changes do
                // not move the value.
                returnValue = etco2;
            }
            //If borderline slow rate
            else if (phys.actualRespRate < 10 && phys.actualRespRate >= 8)
            {
                // With a baseline of 40 and a rate of 8: 40 + (10 − 8) × 2 = 44.
                returnValue = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
            }
            //If slow rate
            else if (phys.actualRespRate < 8 && phys.actualRespRate != 0)
            {
                // Uses the same formula as the borderline case, so the value keeps rising as
                // breathing slows: at a rate of 4, 40 + 12 = 52.
                returnValue = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
            }
            //If fast rate
            else if (phys.actualRespRate > 20)
            {
                // At 26 breaths: 40 − 6 = 34; the clamp stops the value at 2 for very fast rates.
                returnValue = Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 20), 2, 100);
            }
            //If flatline rate
            else if (phys.actualRespRate == 0)
            {
                // With no breathing the value jumps by the whole factor, e.g. 40 + 30 = 70, capped
                // at 100.
                returnValue = Mathf.Clamp(etco2 + etco2Factor, 2, 100);
            }
            return returnValue;
        }
        //If intubated
        else
        {
            //If normal rate
            if (phys.actualRespRate == 10)
            {
                // With an airway device, exactly 10 is the neutral rate instead of the 10–20 band.
                return etco2;
            }
            //If slow rate
            else if (phys.actualRespRate < 10)
            {
                // At 6 ventilations: 40 + (10 − 6) × 2 = 48.
                return Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
            }
            //If fast rate
            else if (phys.actualRespRate > 10)
            {
                // At 16 ventilations: 40 − 6 = 34.
                return Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 10), 2, 100);
            }
            return 0;
        }
    }

    /// <summary>
    /// Maps a question key to its display answer. Unknown keys return null, so callers must handle
    /// a null answer; "Time" returns today's weekday from the system clock and "HowOld" reads
    /// patientAge from patientData.
    /// </summary>
    public string Question(string theQuestion)
    {
        if (theQuestion == "WhatHappened")
        {
            return question_WhatHappened;
        }
        else if (theQuestion == "Symptoms")
        {
            return question_Symptoms;
        }
        else if (theQuestion == "SymptomsStart")
        {
            return question_SymptomsStart;
        }
        else if (theQuestion == "Allergies")
        {
            return question_Allergies;
        }
        else if (theQuestion == "Medications")
        {
            return question_Medications;
        }
        else if (theQuestion == "MedicalConditions")
        {
            return question_MedicalConditions;
        }
        else if (theQuestion == "OralIntake")
        {
            return question_OralIntake;
        }
        else if (theQuestion == "Location")
        {
            return question_Location;
        }
        else if (theQuestion == "Person")
        {
            return question_Person;
        }
        else if (theQuestion == "Time")
        {
            // DayOfWeek.ToString returns the enum name, e.g. "Tuesday", regardless of the system
            // culture.
            return DateTime.Now.DayOfWeek.ToString();
        }
        else if (theQuestion == "DoingStart")
        {
            return question_DoingStart;
        }
        else if (theQuestion == "PainStart")
        {
            return question_PainStart;
        }
        else if (theQuestion == "BetterWorse")
        {
            return question_BetterWorse;
        }
        else if (theQuestion == "Radiate")
        {
            return question_Radiate;
        }
        else if (theQuestion == "DescribePain")
        {
            return question_DescribePain;
        }
        else if (theQuestion == "Weigh")
        {
            //Plays the weight of the patient
            string answer = "";
            string weightString = weight.ToString();
            string fourth = "";
            if (weightString.Length == 3)
            {
                string third = "";
                if (weightString.Substring(2, 1) != "0" && weightString.Substring(1, 1) != "1")
                {
                    fourth = "|" + weightString.Substring(2, 1);
                }

                if (weightString.Substring(1, 1) != "0" && weightString.Substring(1, 1) != "1")
                {
                    third = "|" + weightString.Substring(1, 1) + "0";
                }
                else if (weightString.Substring(1, 1) == "1")
                {
                    third = "|" + weightString.Substring(1, 2);
                }
                answer = weightString.Substring(0, 1) + "|hundred" + third + fourth;
            }
            else if (weightString.Length == 2)
            {
                if (weightString.Substring(1, 1) != "0")
                {
                    fourth = "|" + weightString.Substring(1, 1);
                }
                answer = weightString.Substring(0, 1) + "0" + fourth;
            }

            return "I weigh " + weight.ToString();
        }
        else if (theQuestion == "HowOld")
        {
            return "I am " + phys.patientData["patientAge"].ToString() + " years old";
        }
        else
        {
            // Callers receive null for any key not matched above, including keys that
            // QuestionVoice also does not know.
            return null;
        }
    }

    /// <summary>
    /// Voice counterpart of Question with the same keys: answers are pipe-separated for speech,
    /// unknown keys return null, and weight and age are spelled out as spoken number parts built
    /// from their digits.
    /// </summary>
    public string QuestionVoice(string theQuestion)
    {
        if (theQuestion == "WhatHappened")
        {
            return voice_WhatHappened;
        }
        else if (theQuestion == "Symptoms")
        {
            return voice_Symptoms;
        }
        else if (theQuestion == "SymptomsStart")
        {
            return voice_SymptomsStart;
        }
        else if (theQuestion == "Allergies")
        {
            return voice_Allergies;
        }
        else if (theQuestion == "Medications")
        {
            return voice_Medications;
        }
        else if (theQuestion == "MedicalConditions")
        {
            return voice_MedicalConditions;
        }
        else if (theQuestion == "OralIntake")
        {
            return voice_OralIntake;
        }
        else if (theQuestion == "Location")
        {
            return voice_Location;
        }
        else if (theQuestion == "Person")
        {
            return voice_Person;
        }
        else if (theQuestion == "Time")
        {
            return DateTime.Now.DayOfWeek.ToString();
        }
        else if (theQuestion == "DoingStart")
        {
            return voice_DoingStart;
        }
        else if (theQuestion == "PainStart")
        {
            return voice_PainStart;
        }
        else if (theQuestion == "BetterWorse")
        {
            return voice_BetterWorse;
        }
        else if (theQuestion == "Radiate")
        {
            return voice_Radiate;
        }
        else if (theQuestion == "DescribePain")
        {
            return voice_DescribePain;
        }
        else if (theQuestion == "Weigh")
        {
            //Plays the weight of the patient
            string answer = "";
            // Splits the weight's digits into spoken parts. Two digits give the tens followed by
            // the units, so 85 becomes "80|5" and 80 stays "80"; three digits put "hundred" after
            // the first digit.
            string weightString = weight.ToString();
            string fourth = "";
            if (weightString.Length == 3)
            {
                string third = "";
                // For three-digit weights a middle 1 turns the last two digits into a single part
                // and suppresses the separate unit: 112 gives "1|hundred|12".
                if (weightString.Substring(2, 1) != "0" && weightString.Substring(1, 1) != "1")
                {
                    fourth = "|" + weightString.Substring(2, 1);
                }

                // A middle digit other than 0 or 1 becomes a tens part: 125 gives
                // "1|hundred|20|5", while 105 skips the tens and gives "1|hundred|5".
                if (weightString.Substring(1, 1) != "0" && weightString.Substring(1, 1) != "1")
                {
                    third = "|" + weightString.Substring(1, 1) + "0";
                }
                else if (weightString.Substring(1, 1) == "1")
                {
                    third = "|" + weightString.Substring(1, 2);
                }
                answer = weightString.Substring(0, 1) + "|hundred" + third + fourth;
            }
            else if (weightString.Length == 2)
            {
                if (weightString.Substring(1, 1) != "0")
                {
                    fourth = "|" + weightString.Substring(1, 1);
                }
                answer = weightString.Substring(0, 1) + "0" + fourth;
            }
            else if (weightString.Length == 1)
            {
                answer = weightString;
            }
            // For 85 kg the reply is "I|weigh|80|5|kilograms"; a weight of four or more digits
            // leaves answer empty.
            return "I|weigh|" + answer + "|kilograms";
        }
        else if (theQuestion == "HowOld")
        {
            string answer = "";
            // A two-digit age of 36 gives "30|6", so the reply is "I|am|30|6|years|old"; an age of
            // three or more digits leaves answer empty.
            string AgeString = phys.patientData["patientAge"].ToString();
            string third = "";
            if (AgeString.Length == 2)
            {
                if (AgeString.Substring(1, 1) != "0")
                {
                    third = "|" + AgeString.Substring(1, 1);
                }
                answer = AgeString.Substring(0, 1) + "0" + third;
            }
            else if (AgeString.Length == 1)
            {
                answer = AgeString;
            }
            return "I|am|" + answer + "|years|old";
        }
        else
        {
            return null;
        }
    }

    //Look and Palpate
    public string Palpate(string bodyPart)
    {
        // Throws KeyNotFoundException for a body part not among the "male_…" keys set in
        // InitializeScenario; after CPR the chest entry holds the changed finding.
        return palpateData[bodyPart];
    }

    /// <summary>
    /// Same lookup rules as Palpate, against the inspection findings.
    /// </summary>
    public string Inspect(string bodyPart)
    {
        return inspectData[bodyPart];
    }

    #region Physiology Simulations
    //Main method that calls everything else
    public void SimulatePhysiology()
    {
        // The order matters: heart rate runs first so blood pressure, breathing and saturation see
        // a zero rate in the same call, and CalculateLOC runs after blood pressure and saturation
        // because it reads both. CalculateRhythm runs after heart rate so its SVT check sees the
        // new rate.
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

    //HR simulation
    private void CalculateHeartRate()
    {
        // An arrest rhythm holds the live rate at zero.
        if (phys.heartRate == 0 && (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF" || phys.currentRhythm == "Asystole" || phys.currentRhythm == "cpr"))
        {
            // Leaving early keeps the zero rate that Code set; recomputing from the baseline would
            // bring a pulse back during VTach, VF, asystole or "cpr".
            return;
        }
        // Collects the change from every drug entry and applies it to the stored baseline rather
        // than to the current live rate, so changes do not compound between calls.
        float hrChange = 0;
        //Drug interactions here

        //Epinephrine IV infusion
        foreach (Drug theDrug in phys.drugsList)
        {
            // Epinephrine pump tiers compare the dose with weight-scaled cut-offs and add a
            // fraction of the gap between the baseline and 160. For 80 kg the top cut-off is
            // 0.00019 × 80 / 6 ≈ 0.00253; at or above it a baseline of 80 moves all the way to
            // 160, the next tier adds half the gap (40), and the lowest adds a tenth (8). Doses
            // below 0.00001 × weight / 6 add nothing.
            if (theDrug.drugName == "Epinephrine" && theDrug.route == "Pump")
            {
                //3.7 mg/6L
                if (theDrug.currentDose >= 0.00019f * weight / 6f)
                {
                    hrChange = hrChange + (160f - phys.patientData["heartRate"]);//Full (3.7 mg)
                }
                //2.7 mg/6L
                else if (theDrug.currentDose >= 0.00014f * weight / 6f)
                {
                    hrChange = hrChange + (160f - phys.patientData["heartRate"]) / 2f;//2.7 mg
                }
                //2.3 mg/6L
                else if (theDrug.currentDose >= 0.00012f * weight / 6f)
                {
                    hrChange = hrChange + (160f - phys.patientData["heartRate"]) / 3f;//2.3 mg
                }
                //2.1 mg/6L
                else if (theDrug.currentDose >= 0.00011f * weight / 6f)
                {
                    hrChange = hrChange + (160f - phys.patientData["heartRate"]) / 4f;//2.1 mg
                }
                //1.0 mg/6L
                else if (theDrug.currentDose >= 0.00009f * weight / 6f)
                {
                    hrChange = hrChange + (160f - phys.patientData["heartRate"]) / 5f;//1.7 mg
                }
                //1.5 mg/6L
                else if (theDrug.currentDose >= 0.00008f * weight / 6f)
                {
                    hrChange = hrChange + (160f - phys.patientData["heartRate"]) / 6f;//1.5 mg
                }
                //1.1 mg/6L
                else if (theDrug.currentDose >= 0.00006f * weight / 6f)
                {
                    hrChange = hrChange + (160f - phys.patientData["heartRate"]) / 7f;//1.1 mg
                }
                //0.7 mg/6L
                else if (theDrug.currentDose >= 0.00004f * weight / 6f)
                {
                    hrChange = hrChange + (160f - phys.patientData["heartRate"]) / 8f;//0.7 mg
                }
                //0.4 mg/6L
                else if (theDrug.currentDose >= 0.00002f * weight / 6f)
                {
                    hrChange = hrChange + (160f - phys.patientData["heartRate"]) / 9f;//0.4 mg
                }
                //0.2 mg/6L
                else if (theDrug.currentDose >= 0.00001f * weight / 6f)
                {
                    hrChange = hrChange + (160f - phys.patientData["heartRate"]) / 10f;//0.2 mg
                }
            }

            //Norepinephrine IV infusion
            else if (theDrug.drugName == "Norepinephrine" && theDrug.route == "Pump")
            {
                // Converts the dose to a per-kilogram figure: 0.0004 for an 80 kg patient gives
                // 0.0004 / 80 × 6 = 0.00003, below 0.0003, so the rate drops by 3. From 0.0005 up
                // to 0.001 it adds 5, from 0.001 it adds 10, and the band from 0.0003 up to 0.0005
                // changes nothing.
                float doseInMicrograms = theDrug.currentDose / weight * 6f;
                if (doseInMicrograms < 0.0003)
                {
                    hrChange = hrChange - 3.0f; //0.2
                }
                //0.3        
                if (doseInMicrograms >= 0.0003)
                {
                }
                if (doseInMicrograms >= 0.0005 && doseInMicrograms < 0.001f)
                {
                    hrChange = hrChange + 5f; //0.5
                }
                if (doseInMicrograms >= 0.001f)
                {
                    hrChange = hrChange + 10; //1.0
                }
            }

            //Dopamine IV Infusion
            else if (theDrug.drugName == "Dopamine" && theDrug.route == "Pump")
            {
                //Dop. X Dose == ug/kg/6min == X ug/kg/0.1hr (Lifepak uses 200mg made up to 250mL) --> 0.000001 a 85 kg patient at 0.01ug/kg/6min should come close to HR=100
                //22.8 is a random constant to get the HR (this value was derived by testing manually)
                hrChange = hrChange + (160f - phys.patientData["heartRate"]) * (theDrug.currentDose * 6f / weight * 22.8f);
            }

            //Salbutamol inhalation
            else if (theDrug.drugName == "Salbutamol" || theDrug.drugName == "Albuterol")
            {

                // Salbutamol or albuterol adds up to 30 % of the gap to 160, with the dose capped
                // at 1: a baseline of 80 and a dose of 1 give +24.
                hrChange = hrChange + ((160f - phys.patientData["heartRate"]) * (Mathf.Clamp(theDrug.currentDose, 0, 1) * 0.3f));
            }

            //Lorazepam IV
            else if (theDrug.drugName == "Lorazepam")
            {
                //Full HR drop
                if (theDrug.currentDose >= 1.8f)
                {
                    // Either lorazepam band subtracts a tenth of the baseline, capped at 5: a
                    // baseline of 80 loses 5, a baseline of 40 loses 4.
                    hrChange = hrChange - Mathf.Clamp((phys.patientData["heartRate"] / 10f), 0, 5f);
                }
                //Partial HR drop
                else if (theDrug.currentDose >= 0.8f)
                {
                    hrChange = hrChange - Mathf.Clamp((phys.patientData["heartRate"] / 10f), 0, 5f);
                }
            }

        }

        //OxygenReserve under 100 increases tachycardia amount
        if (phys.oxygenReserve < 100)
        {
            // Any reserve below 100 adds the shortfall from the 120 maximum times
            // spo2TachycardiaFactor, so a reserve of 99 already adds 21 and a reserve of 60 adds
            // 60. The vagal drop from CarotidMassage is subtracted next, and the sum is rounded
            // and clamped to 0–240.
            hrChange = hrChange + ((phys.maxOxygenReserve - phys.oxygenReserve) * phys.patientData["spo2TachycardiaFactor"]); //Maxs out at logic
        }

        //Override HR Change if pulse dropped from Vagal
        hrChange = hrChange - phys.patientData["vagalPulseDrop"];

        //Implements the change
        phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + hrChange), 0, 240);
    }

    //BP Simulation
    private void CalculateBloodPressure()
    {
        // Like heart rate, systolic pressure is rebuilt on each call from its baseline plus the
        // summed drug, fluid and vagal changes.
        float bpChange = 0;

        //Drug interactions here

        //Fentanyl IV/IM
        foreach (Drug theDrug in phys.drugsList)
        {
            if (theDrug.drugName == "Fentanyl")
            {
                // Each naloxone entry cuts the effective fentanyl dose by a tenth of its own dose,
                // never below zero or above the fentanyl given: 0.1 fentanyl with 0.4 naloxone
                // counts as 0.06. CalculateLOC and CalculatePain repeat this pattern, so a change
                // to the antagonism has to be made in all three.
                float fentanylDose = theDrug.currentDose;
                //Check for naloxone
                foreach (Drug theDrug2 in phys.drugsList)
                {
                    if (theDrug2.drugName == "Naloxone")
                    {
                        fentanylDose = Mathf.Clamp(fentanylDose - (theDrug2.currentDose / 10f), 0, theDrug.currentDose);
                    }
                }
                // A fentanyl dose of 0.1 lowers systolic by 0.1 / 0.01 = 10.
                bpChange = bpChange - (fentanylDose / 0.01f);
            }
            //Morphine IV/IO/IM
            else if (theDrug.drugName == "Morphine")
            {
                float morphineDose = theDrug.currentDose;
                //Check for naloxone
                foreach (Drug theDrug2 in phys.drugsList)
                {
                    if (theDrug2.drugName == "Naloxone")
                    {
                        // Naloxone counts ten times its dose against morphine: 5 morphine with 0.4
                        // naloxone leaves 1.
                        morphineDose = Mathf.Clamp(morphineDose - (theDrug2.currentDose * 10f), 0, theDrug.currentDose);
                    }
                }
                // A morphine dose of 5 lowers systolic by 11.
                bpChange = bpChange - (morphineDose * 2.2f);
            }
            //Nitrospray
            else if (theDrug.drugName == "NitroSpray")
            {
                // A NitroSpray dose of 0.4 lowers systolic by 32.
                bpChange = bpChange - (theDrug.currentDose * 80f);
            }
            //Midazolam IV
            else if (theDrug.drugName == "Midazolam")
            {
                // A midazolam dose of 5 lowers systolic by 2.5, before the final rounding.
                bpChange = bpChange - (theDrug.currentDose / 2f);
            }
            //Salbutamol inhaled drops BP
            else if (theDrug.drugName == "Salbutamol" || theDrug.drugName == "Albuterol")
            {
                // Adds a quarter of the gap between the baseline and 220: a baseline of 120 gains
                // 25.
                bpChange = bpChange + ((220f - phys.patientData["bpSystolic"]) / 4f);
            }
            //Lorazepam IV
            else if (theDrug.drugName == "Lorazepam")
            {
                //Drop of 6
                if (theDrug.currentDose >= 0.8f)
                {
                    // The two lorazepam checks are separate ifs, so a dose of 1.8 or more takes
                    // both: a baseline of 120 loses 6 and then 10, 16 in total; a dose from 0.8 up
                    // to 1.8 loses only the first.
                    bpChange = bpChange - Mathf.Clamp((phys.patientData["bpSystolic"] / 10), 0, 6f);

                }
                //Drop of 10
                if (theDrug.currentDose >= 1.8f)
                {
                    bpChange = bpChange - Mathf.Clamp((phys.patientData["bpSystolic"] / 10), 0, 10f);
                }
            }
            //Epinephrine infusion
            else if (theDrug.drugName == "Epinephrine" && theDrug.route == "Pump")
            {
                //3.7 mg/6L
                if (theDrug.currentDose >= 0.00019f * weight / 6f)
                {
                    // Same weight-scaled tiers as the heart-rate epinephrine block, applied to the
                    // gap to 220: a baseline of 120 reaches 220 at the top tier and gains 10 at
                    // the lowest.
                    bpChange = bpChange + (220f - phys.patientData["bpSystolic"]);//Full (3.7 mg)                    
                }
                //2.7 mg/6L
                else if (theDrug.currentDose >= 0.00014f * weight / 6f)
                {
                    bpChange = bpChange + (220f - phys.patientData["bpSystolic"]) / 2f;//2.7 mg
                }
                //2.3 mg/6L
                else if (theDrug.currentDose >= 0.00012f * weight / 6f)
                {
                    bpChange = bpChange + (220f - phys.patientData["bpSystolic"]) / 3f;//2.3 mg
                }
                //2.1 mg/6L
                else if (theDrug.currentDose >= 0.00011f * weight / 6f)
                {
                    bpChange = bpChange + (220f - phys.patientData["bpSystolic"]) / 4f;//2.1 mg
                }
                //1.0 mg/6L
                else if (theDrug.currentDose >= 0.00009f * weight / 6f)
                {
                    bpChange = bpChange + (220f - phys.patientData["bpSystolic"]) / 5f;//1.7 mg
                }
                //1.5 mg/6L
                else if (theDrug.currentDose >= 0.00008f * weight / 6f)
                {
                    bpChange = bpChange + (220f - phys.patientData["bpSystolic"]) / 6f;//1.5 mg
                }
                //1.1 mg/6L
                else if (theDrug.currentDose >= 0.00006f * weight / 6f)
                {
                    bpChange = bpChange + (220f - phys.patientData["bpSystolic"]) / 7f;//1.1 mg
                }
                //0.7 mg/6L
                else if (theDrug.currentDose >= 0.00004f * weight / 6f)
                {
                    bpChange = bpChange + (220f - phys.patientData["bpSystolic"]) / 8f;//0.7 mg
                }
                //0.4 mg/6L
                else if (theDrug.currentDose >= 0.00002f * weight / 6f)
                {
                    bpChange = bpChange + (220f - phys.patientData["bpSystolic"]) / 9f;//0.4 mg
                }
                //0.2 mg/6L
                else if (theDrug.currentDose >= 0.00001f * weight / 6f)
                {
                    bpChange = bpChange + (220f - phys.patientData["bpSystolic"]) / 10f;//0.2 mg
                }
            }

            //Norepinephrine IV infusion
            else if (theDrug.drugName == "Norepinephrine" && theDrug.route == "Pump")
            {
                // Scales the gap to 220 by dose per kilogram times 4699: 0.0001 for 80 kg gives
                // 0.0001 / 80 × 4699 ≈ 0.0059, about +0.6 from a baseline of 120.
                bpChange = bpChange + ((220f - phys.patientData["bpSystolic"]) * (theDrug.currentDose / weight * 4699f));
            }
            //Dopamine IV infusion
            else if (theDrug.drugName == "Dopamine" && theDrug.route == "Pump")
            {
                // Scales the gap to 220 by dose × 36 / weight: 0.01 for 80 kg gives 0.0045 of a
                // 100 gap, +0.45.
                bpChange = bpChange + ((220f - phys.patientData["bpSystolic"]) * ((theDrug.currentDose * 6f / weight * 6f)));
            }
        }

        #region Other parameters

        //Adds the BP bump from fluid increases
        if (phys.ivFluid > 0)
        {
            // Fluid raises systolic by ivFluid × fluidfactor, capped at 25: 500 with the default
            // 0.02 adds 10, and anything from 1250 up adds the full 25.
            bpChange = bpChange + (Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"], 0, 25));
        }

        //Overrides BP if vagal maneouvre is used
        bpChange = bpChange - phys.patientData["vagalBPDrop"];

        //Implements the change
        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + bpChange, 0, 220));
        // Diastolic keeps the pulse pressure set at initialization and can go neither below 0 nor
        // above systolic: systolic 50 with pulse pressure 34 gives 16, systolic 20 gives 0.
        phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure, 0, phys.bpSystolic);

        //Ensures no output if heart has stopped
        if (phys.heartRate == 0)
        {
            // Relies on CalculateHeartRate having run earlier in the same call, so a zero rate
            // forces zero pressure whatever the drugs add.
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        // Below 90 systolic both wrist pulses are hidden; at 90 or above they return to this
        // class's wrist pulse values before phys.Tourniquet runs.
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
        #endregion
    }

    //Pulse Ox Simulation
    private void CalculateOxygenSaturation()
    {
        // Bonus from the first oxygen device found, checked in the order "nrb", "nasal_cannula",
        // "nebulizer"; only one counts even if several are applied.
        float spo2Change = 0f;

        //Checks equipment
        if (phys.appliedItems.ContainsKey("nrb") == true)
        {
            // The nrb bonus is its flow rate times oxygenEffectiveness with no cap: 15 gives 15
            // with the default of 1.
            spo2Change = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nasal_cannula") == true)
        {
            // The nasal cannula flow is capped at 6, so higher settings add no more than 6.
            spo2Change = Mathf.Clamp((float)phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0f, 6f) * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nebulizer") == true)
        {
            // The nebulizer flow is capped at 10.
            spo2Change = Mathf.Clamp((float)phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0f, 10f) * phys.patientData["oxygenEffectiveness"];
        }

        //Heart Rate simulation
        if (phys.heartRate == 0)
        {
            // With no heart rate, ventilations only count while 30:2 CPR is applied, or continuous
            // CPR is applied and not paused; otherwise the pending breath effect is discarded.
            if (phys.appliedItems.ContainsKey("cpr_thirtytotwo") == false && (phys.appliedItems.ContainsKey("cpr_continuous") == false || phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause == true))
            {
                phys.breathEffectiveness = 0;
            }
        }

        //Various Treatments
        //Bag Valve Mask
        phys.oxygenReserve += phys.breathEffectiveness;
        // The breath effect is spent once, so each ventilation raises the reserve on a single call
        // only.
        phys.breathEffectiveness = 0;

        //Oxygen depletion
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo") == true)
        {
            // 30:2 CPR halves the drain using integer division: the default factor of 2 drains 1
            // per call, and a factor of 1 would drain nothing.
            phys.oxygenReserve -= (phys.oxygenReserveFactor / 2);
        }
        else
        {
            phys.oxygenReserve -= phys.oxygenReserveFactor;
        }

        // Keeps the reserve within 0 and the maximum, 120 by default, so ventilation beyond the
        // maximum is lost.
        phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, phys.maxOxygenReserve);


        //Modifier based on Oxygen Reserves
        float oxygenFactor;
        // Saturation is scaled only once the reserve is under 100: a reserve of 50 turns a
        // baseline of 96 into 48.
        if (phys.oxygenReserve < 100)
        {
            oxygenFactor = (float)phys.oxygenReserve / 100f;
        }
        else
        {
            oxygenFactor = 1f;
        }

        // The device bonus is scaled by the same factor, then the sum is clamped and rounded:
        // baseline 96, reserve 110 and an nrb at 15 give 111, shown as 100.
        phys.spo2 = Mathf.Round(Mathf.Clamp(phys.patientData["spo2"] * oxygenFactor + (spo2Change * oxygenFactor), 0, 100));
    }

    /// <summary>
    /// Works out the level of consciousness from a sedation score, live glucose, systolic pressure
    /// and SpO2, checking Alert, Verbal, Pain and Unresponsive in that order so later checks
    /// override earlier ones. The scenario's own LOC then limits how responsive the result may be,
    /// and phys.ChangeLOC is called only when the result differs from that field.
    /// </summary>
    private void CalculateLOC()
    {
        // Starts from the field, not from phys.LOC, so the checks below decide the level afresh on
        // every call.
        string level = LOC;
        int sedation = 0;
        foreach (Drug theDrug in phys.drugsList)
        {
            if (theDrug.drugName == "Fentanyl")
            {
                float fentanylDose = theDrug.currentDose;
                //Check for naloxone
                foreach (Drug theDrug2 in phys.drugsList)
                {
                    if (theDrug2.drugName == "Naloxone")
                    {
                        fentanylDose = Mathf.Clamp(fentanylDose - (theDrug2.currentDose / 10f), 0, theDrug.currentDose);
                    }
                }
                // Fentanyl adds one sedation point per 0.05 after naloxone, capped at 10 per
                // entry: 0.1 adds 2, and 0.2 alone reaches the Pain threshold of 4.
                sedation = sedation + (Mathf.Clamp(Mathf.RoundToInt(fentanylDose / 0.05f), 0, 10));
            }
            else if (theDrug.drugName == "Morphine")
            {
                float morphineDose = theDrug.currentDose;
                //Check for naloxone
                foreach (Drug theDrug2 in phys.drugsList)
                {
                    if (theDrug2.drugName == "Naloxone")
                    {
                        morphineDose = Mathf.Clamp(morphineDose - (theDrug2.currentDose * 10f), 0, theDrug.currentDose);
                    }
                }
                // Morphine adds one point per 3 after naloxone: 6 adds 2, 12 adds 4.
                sedation = sedation + (Mathf.Clamp(Mathf.RoundToInt(morphineDose / 3f), 0, 10));
            }
            else if (theDrug.drugName == "Ketamine")
            {

                // Ketamine above 0.7 × weight (56 for 80 kg) adds 10, above 0.5 × weight (40 for
                // 80 kg) adds 4, and less adds nothing.
                if (theDrug.currentDose > 0.7 * weight)
                {
                    sedation = sedation + 10;
                }
                else if (theDrug.currentDose > 0.5 * weight)
                {
                    sedation = sedation + 4;
                }

            }
            else if (theDrug.drugName == "Midazolam")
            {
                // Midazolam adds its rounded dose, capped at 10: 3.6 adds 4.
                sedation = sedation + (Mathf.Clamp(Mathf.RoundToInt(theDrug.currentDose), 0, 10));
            }
            else if (theDrug.drugName == "Haloperidol")
            {
                // Haloperidol adds half its rounded dose, capped at 3, so on its own it cannot
                // reach the Pain threshold of 4.
                sedation = sedation + Mathf.Clamp(Mathf.RoundToInt(theDrug.currentDose / 2f), 0, 3);
            }
        }
        // Publishes the summed score on phys; the comparisons below read it back from there.
        phys.sedationLevel = sedation;

        //Pain first, then verbal, then alert are the first checks so need declaration first

        //Check for alert
        if (level != "Alert")
        {
            // Glucose of 3.5 or more restores Alert from any lower starting level.
            if (phys.glucose >= 3.5f)
            {
                level = "Alert";
            }
        }

        //Check for verbal
        if (level != "Verbal")
        {
            // Glucose from 2.5 up to 3.5 gives Verbal.
            if (phys.glucose < 3.5f && phys.glucose >= 2.5f)
            {
                level = "Verbal";
            }

        }

        //Check for Pain | If verbal or alert and pain is a possibility
        if (level == "Alert" || level == "Verbal" && level != "Pain")
        {
            //Sedated to pain threshold
            if (phys.sedationLevel >= phys.patientData["dissociationSedation"])
            {
                // Pain applies only from Alert or Verbal, when the sedation score is 4 or more,
                // glucose is from 2.0 up to 2.5, or systolic is 74 or lower; the first matching
                // reason wins.
                level = "Pain";
            }
            //Low glucose level
            else if (phys.glucose < 2.5f && phys.glucose >= 2.0f)
            {
                level = "Pain";
            }
            //Low blood pressure
            else if (phys.bpSystolic <= phys.patientData["BPPain"])
            {
                level = "Pain";
            }
        }

        //Check for unresponsive last since it supercedes everything
        if (level != "Unresponsive")
        {
            //Very low glucose levels
            if (phys.glucose < 2.0f)
            {
                // Unresponsive overrides every earlier result: glucose under 2.0, a sedation score
                // of 9 or more, glucose at or below the rolled lowGlucoseLevel, systolic 60 or
                // lower, or SpO2 82 or lower.
                level = "Unresponsive";
            }
            //Fully sedated
            else if (phys.sedationLevel >= phys.patientData["fullSedation"])
            {
                level = "Unresponsive";
            }
            //Low glucose level
            else if (level != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"])
            {
                level = "Unresponsive";
            }
            //Low blood pressure
            else if (phys.bpSystolic <= phys.patientData["BPUnresponsive"])
            {
                level = "Unresponsive";
            }
            //Low sats
            else if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"])
            {
                level = "Unresponsive";
            }
        }

        //Check for scenario overrides
        if (GetLOC() == "Unresponsive")
        {
            // The computed level may be less responsive than the scenario LOC but never more: a
            // scenario LOC of Verbal turns a computed Alert into Verbal, while a computed
            // Unresponsive is kept.
            level = "Unresponsive";
        }
        else if (GetLOC() == "Pain" && level == "Alert")
        {
            level = "Pain";
        }
        else if (GetLOC() == "Pain" && level == "Verbal")
        {
            level = "Pain";
        }
        else if (GetLOC() == "Verbal" && level == "Alert")
        {
            level = "Verbal";
        }

        // Compared with this class's LOC field, not with phys.LOC.
        if (level != LOC)
        {
            phys.ChangeLOC(level);
        }
    }

    /// <summary>
    /// Paralysis holds while any rocuronium entry reaches 0.15 × weight or any succinylcholine
    /// entry reaches 0.4 × weight, 12 and 32 for an 80 kg patient. The breathing coroutine on phys
    /// is only started or stopped when the state changes, so repeated calls do not restart it.
    /// </summary>
    private void CalculateParalyzed()
    {
        bool isParalyzed = false;
        foreach (Drug theDrug in phys.drugsList)
        {
            // Rocuronium uses phys.weight and succinylcholine this class's weight;
            // InitializeScenario sets both to the same rolled value.
            if (theDrug.drugName == "Rocuronium" && theDrug.currentDose >= 0.15f * phys.weight)
            {
                isParalyzed = true;
                break;
            }
            else if (theDrug.drugName == "Succinylcholine" && theDrug.currentDose >= 0.4f * weight)
            {
                isParalyzed = true;
                break;
            }
            else
            {
                isParalyzed = false;
            }
        }

        //Implement changes
        if (isParalyzed != phys.paralyzed)
        {
            if (!isParalyzed)
            {
                // Leaving paralysis restores the baseline rate and restarts phys's "Breathing"
                // coroutine by name; entering it zeroes the rate and stops that coroutine.
                phys.respRate = phys.patientData["respRate"];
                phys.StartCoroutine("Breathing");
            }
            if (isParalyzed == true)
            {
                respRate = 0;
                phys.respRate = 0f;
                phys.StopCoroutine("Breathing");
            }
            // Stored last so the comparison above sees the previous state on the next call.
            phys.paralyzed = isParalyzed;
        }

    }

    //Respiration rate simulation
    private void CalculateRespRate()
    {
        // Respiration is the baseline rate unless the heart has stopped or the patient is
        // paralyzed, in which case it is 0.
        int respChange = 0;


        //Stops respirations when heart rate is zero or the patient is paralyzed
        if (phys.heartRate == 0 || phys.paralyzed)
        {
            phys.respRate = 0;
        }
        else
        {
            phys.respRate = phys.patientData["respRate"] + respChange;
        }
    }

    /// <summary>
    /// Rebuilds the pain score on each call from its baseline, so relief follows the drug entries
    /// and their current doses in phys.drugsList.
    /// </summary>
    private void CalculatePain()
    {
        // Relief from every drug entry is summed, added to the baseline and clamped to 0–10 at the
        // end; ketamine above 0.2 × weight (16 for 80 kg) removes painMedEffectiveness × 4, 12
        // with the default.
        float changeInPain = 0;

        //Check for alteration to pain
        foreach (Drug theDrug in phys.drugsList)
        {
            //Opiate based pain medications
            if (theDrug.drugName == "Fentanyl")
            {
                float fentanylDose = theDrug.currentDose;
                //Check for naloxone
                foreach (Drug theDrug2 in phys.drugsList)
                {
                    if (theDrug2.drugName == "Naloxone")
                    {
                        fentanylDose = Mathf.Clamp(fentanylDose - (theDrug2.currentDose / 10f), 0, theDrug.currentDose);
                    }
                }
                // Fentanyl relief is effectiveness × dose / 0.025, rounded: 0.05 with
                // effectiveness 3 removes 6 points.
                changeInPain -= Mathf.Round((phys.patientData["painMedEffectiveness"] * (fentanylDose / 0.025f)));
            }
            //Opiate based pain medications
            if (theDrug.drugName == "Morphine")
            {
                float morphineDose = theDrug.currentDose;
                //Check for naloxone
                foreach (Drug theDrug2 in phys.drugsList)
                {
                    if (theDrug2.drugName == "Naloxone")
                    {
                        morphineDose = Mathf.Clamp(morphineDose - (theDrug2.currentDose * 10f), 0, theDrug.currentDose);
                    }
                }
                // Morphine relief is effectiveness × dose after naloxone, rounded: 2 with
                // effectiveness 3 removes 6.
                changeInPain -= Mathf.Round((phys.patientData["painMedEffectiveness"] * morphineDose));
            }
            //Midazolam IV
            else if (theDrug.drugName == "Midazolam")
            {
                // Midazolam relief is effectiveness × dose / 2.5: a dose of 2.5 removes 3 points
                // with the default.
                changeInPain -= Mathf.Round((phys.patientData["painMedEffectiveness"] * (theDrug.currentDose / 2.5f)));
            }
            //Nitrospray
            else if (theDrug.drugName == "NitroSpray")
            {
                // NitroSpray removes nitroRelief points per 0.4 of dose, capped at nitroRelief, so
                // 0.2 removes 2 and anything from 0.4 up removes 4.
                changeInPain -= Mathf.Clamp((theDrug.currentDose / 0.4f) * phys.patientData["nitroRelief"], 0, phys.patientData["nitroRelief"]);
            }
            //Ketamine
            else if (theDrug.drugName == "Ketamine")
            {
                //Full dose
                if (theDrug.currentDose > 0.2f * weight)
                {
                    //So that  4mg/kg  5 = 20
                    changeInPain -= phys.patientData["painMedEffectiveness"] * 4f;
                }
            }
        }

        //Change in pain
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + changeInPain, 0f, 10f));

    }

    /// <summary>
    /// Rebuilds nausea from its baseline on each call, then rolls for vomiting or a spoken
    /// complaint.
    /// </summary>
    private void CalculateNausea()
    {
        float nauseaChange = 0f;
        foreach (Drug theDrug in phys.drugsList)
        {
            //MS
            if (theDrug.drugName == "Morphine")
            {
                // Morphine adds its dose times painMedNausea: 4 with the default adds 4 points.
                nauseaChange = nauseaChange + theDrug.currentDose * phys.patientData["painMedNausea"];
            }
            else if (theDrug.drugName == "Dimenhydrinate")
            {
                // Dimenhydrinate is capped at 50 and removes 5 points per 25 with the default: 25
                // removes 5, 100 removes 10.
                nauseaChange = nauseaChange - ((Mathf.Clamp(theDrug.currentDose, 0f, 50f) / 25f) * phys.patientData["antiemeticEffectiveness"]);
            }
        }

        //Changes from non-drug effects
        nauseaChange = nauseaChange - phys.nauseaReduced;

        // phys.nauseaReduced, subtracted just above, carries relief from outside the drug list;
        // the total is rounded and clamped to 0–10.
        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + nauseaChange), 0, 10);

        //Check for vomitting
        int vomitChance = UnityEngine.Random.Range(1, 50);
        // Range(1, 50) yields 1–49, so at nausea 10 the patient vomits with 5 chances in 49 on
        // each call.
        if (phys.nausea == 10 && vomitChance <= 5)
        {
            phys.Vomit();
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert")
        {
            // At nausea 5 or more while phys.LOC is Alert, rolls 1–4 each pick one spoken
            // complaint, about 4 chances in 49 per call, and the complaint is also logged as a
            // PatientVoice event.
            if (vomitChance == 1)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice");
            }
            else if (vomitChance == 2)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice");
            }
            else if (vomitChance == 3)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice");
            }
            else if (vomitChance == 4)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice");
            }
        }
    }

    /// <summary>
    /// Chooses how the displayed end-tidal value follows the target from GetETCO2.
    /// </summary>
    private void CalculateEndTidal()
    {
        //Check for Endotracheal tube
        if (phys.appliedItems.ContainsKey("ett") == true)
        {
            // An ETT at maxTubeDepth (25) or deeper jumps straight to half the target, e.g. 40
            // becomes 20; shallower tubes, i-gels and no airway all drift toward the full target.
            if (phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"])
            {
                phys.etco2 = Mathf.RoundToInt((0.5f) * (GetETCO2()));
            }
            else
            {
                // MoveTowards with an integer step of 1–4 closes the gap gradually: going from 30
                // toward 40 takes at least three calls.
                phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5));
            }
        }
        else
        {
            phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5));
        }
    }

    /// <summary>
    /// Decides arrest and rhythm upgrades from the oxygen reserve and the live heart rate.
    /// </summary>
    private void CalculateRhythm()
    {
        // When the reserve reaches the rolled oxygenReserveLimit, Code runs unless an arrest
        // rhythm or "cpr" is already set, so it fires once per arrest.
        if (phys.oxygenReserve <= phys.patientData["oxygenReserveLimit"])
        {
            if (phys.currentRhythm != "VTach" && phys.currentRhythm != "CoarseVF" && phys.currentRhythm != "FineVF" && phys.currentRhythm != "Asystole" && phys.currentRhythm != "cpr")
            {
                Code();
            }
        }
        //SVT modifier
        else if (phys.heartRate > 160)
        {
            //Checks if 1 minute has passed since patient has not been ventilated

            if (phys.svtLimit > phys.patientData["svtLimit"])
            {
                // phys.svtLimit is checked before it is advanced, so Code fires on the call after
                // the counter passes 7. The counter grows by 1 per call, by 2 above 180 and by 4
                // above 200, so faster rates arrest sooner; no method here resets it.
                Code();
            }
            phys.svtLimit++;

            if (phys.heartRate > 180)
            {
                phys.svtLimit++;
            }
            if (phys.heartRate > 200)
            {
                phys.svtLimit = phys.svtLimit + 2;
            }
        }

        //Sinus tach
        if (phys.heartRate >= 150)
        {
            // Only one step is taken per call, and only from the named rhythm: SinusTach becomes
            // SVT at 150 or more, and NSR becomes SinusTach above 90 but below 150. An NSR patient
            // already at 150 or more matches the first branch and stays NSR.
            if (phys.currentRhythm == "SinusTach")
            {
                phys.currentRhythm = "SVT";
            }
        }
        else if (phys.heartRate > phys.patientData["sinusLimit"])
        {
            if (phys.currentRhythm == "NSR")
            {
                phys.currentRhythm = "SinusTach";
            }
        }

    }
    #endregion

    #region Codes and Procedures
    //Alters vitals when patient goes into coding state
    public void Code()
    {
        // Zeroes the vitals on phys; CalculateHeartRate then holds the rate at 0 while the arrest
        // rhythm lasts, and the blood pressure and breathing calculations follow from that zero
        // rate.
        phys.respRate = 0;
        phys.heartRate = 0;
        phys.bpSystolic = 0;
        phys.bpDiastolic = 0;
        phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");

        // Range(0, 2) returns 0 or 1, so VTach and CoarseVF are equally likely; either one starts
        // the timed chain toward asystole.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            VTach();
        }
        else
        {
            CoarseVF();
        }
    }

    //Return of spontaneous circulation
    private void ROSC()
    {
        // Throws if no device entry exists in phys.appliedItems. Sets the device's nextRhythm to
        // NSR, sets the live heart rate to 60, and gives both the local baseline and phys a new
        // end-tidal value of 60–89.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().nextRhythm = "NSR";
        // Sets only the live heart rate; CalculateHeartRate recomputes it from the baseline on its
        // next call.
        phys.heartRate = 60;
        int rando = UnityEngine.Random.Range(60, 90);
        etco2 = rando;
        phys.etco2 = rando;
        // Logged as a stealth event named "ROSC".
        phys.NewStealthEvent("Return of Sponeantous Circulation", "ROSC");
    }

    /// <summary>
    /// Rewrites every lead with new sample data, sets phys.currentRhythm and passes "NSR" to the
    /// device's CreateECG; it throws if no device entry exists in phys.appliedItems.
    /// </summary>
    public void NSR()
    {
        //Lead 1
        ecgData["LeadI"] = "0.000,0.000,0.015,0.065,0.064,-0.008,-0.022,-0.033,-0.038,-0.090,0.116,0.538,0.434,0.143,0.110,0.097,0.116,0.140,0.173,0.248,0.291,0.398,0.485,0.527,0.513,0.489,0.378,0.255,0.117,0.043,0.006,0.000,0.000,0.000";

        //Lead 2
        ecgData["LeadII"] = "0.000,0.060,0.097,0.104,0.082,-0.006,-0.039,-0.061,-0.054,-0.052,0.195,0.480,-0.034,-0.104,-0.071,-0.056,-0.041,-0.025,-0.004,0.017,0.072,0.131,0.175,0.246,0.316,0.347,0.362,0.335,0.267,0.154,0.096,0.050,0.036,0.049";

        //Lead 3
        ecgData["LeadIII"] = "0.000,0.025,0.097,0.122,0.070,0.020,0.015,0.010,0.006,0.002,0.048,0.056,-0.050,-0.450,-0.175,-0.147,-0.135,-0.135,-0.175,-0.211,-0.239,-0.269,-0.305,-0.342,-0.292,-0.203,-0.089,0.038,0.130,0.147,0.128,0.079,0.062,0.062";

        //aVR
        ecgData["aVR"] = "0.000,-0.028,-0.056,-0.090,-0.118,-0.098,-0.014,0.019,0.012,0.019,0.031,-0.064,-0.467,-0.084,-0.030,-0.022,-0.028,-0.040,-0.065,-0.102,-0.144,-0.187,-0.261,-0.331,-0.386,-0.394,-0.387,-0.277,-0.185,-0.052,-0.017,-0.002,0.008,0.010";

        //aVL
        ecgData["aVL"] = "0,0.000,-0.008,-0.015,-0.009,0.021,0.010,-0.040,-0.031,-0.003,-0.018,-0.038,0.199,0.499,0.334,0.145,0.136,0.127,0.141,0.176,0.240,0.279,0.313,0.348,0.360,0.329,0.239,0.145,0.037,0.03,0.00,0,0,0";

        //aVF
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

        //Implements changes into Lifepak
        phys.currentRhythm = "NSR";
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("NSR");
        // StopAllCoroutines cancels every coroutine started on this component, so a pending
        // RhythmTimer cannot move the patient back into VF; it also ends a running Adenosine or
        // CarotidMassage coroutine.
        StopAllCoroutines();

    }

    /// <summary>
    /// Same sequence as NSR but sets and requests "SVT", and it also cancels every pending
    /// coroutine on this component.
    /// </summary>
    public void SVT()
    {
        //Lead 1
        ecgData["LeadI"] = "0.000,0.000,0.015,0.065,0.064,-0.008,-0.022,-0.033,-0.038,-0.090,0.116,0.538,0.434,0.143,0.110,0.097,0.116,0.140,0.173,0.248,0.291,0.398,0.485,0.527,0.513,0.489,0.378,0.255,0.117,0.043,0.006,0.000,0.000,0.000";

        //Lead 2
        ecgData["LeadII"] = "0.000,0.060,0.097,0.104,0.082,-0.006,-0.039,-0.061,-0.054,-0.052,0.195,0.480,-0.034,-0.104,-0.071,-0.056,-0.041,-0.025,-0.004,0.017,0.072,0.131,0.175,0.246,0.316,0.347,0.362,0.335,0.267,0.154,0.096,0.050,0.036,0.049";

        //Lead 3
        ecgData["LeadIII"] = "0.000,0.025,0.097,0.122,0.070,0.020,0.015,0.010,0.006,0.002,0.048,0.056,-0.050,-0.450,-0.175,-0.147,-0.135,-0.135,-0.175,-0.211,-0.239,-0.269,-0.305,-0.342,-0.292,-0.203,-0.089,0.038,0.130,0.147,0.128,0.079,0.062,0.062";

        //aVR
        ecgData["aVR"] = "0.000,-0.028,-0.056,-0.090,-0.118,-0.098,-0.014,0.019,0.012,0.019,0.031,-0.064,-0.467,-0.084,-0.030,-0.022,-0.028,-0.040,-0.065,-0.102,-0.144,-0.187,-0.261,-0.331,-0.386,-0.394,-0.387,-0.277,-0.185,-0.052,-0.017,-0.002,0.008,0.010";

        //aVL
        ecgData["aVL"] = "0,0.000,-0.008,-0.015,-0.009,0.021,0.010,-0.040,-0.031,-0.003,-0.018,-0.038,0.199,0.499,0.334,0.145,0.136,0.127,0.141,0.176,0.240,0.279,0.313,0.348,0.360,0.329,0.239,0.145,0.037,0.03,0.00,0,0,0";

        //aVF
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

        //Implements changes into Lifepak
        phys.currentRhythm = "SVT";
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("SVT");
        StopAllCoroutines();

    }

    /// <summary>
    /// First stage of the arrest chain: replaces the lead samples and 12-lead summary, sets the
    /// rhythm name and schedules CoarseVF in 20 seconds.
    /// </summary>
    public void VTach()
    {
        //Lead 1
        ecgData["LeadI"] = "0.000,0.020,0.058,0.046,0.024,0.042,0.082,0.103,0.180,0.155,0.136,0.196,0.242,0.167,0.071,-0.026,0.00";

        //Lead 2
        ecgData["LeadII"] = "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00,0.00";

        //Lead 3
        ecgData["LeadIII"] = "0.000,0.117,0.271,0.492,0.711,0.840,0.883,0.933,0.938,0.906,0.748,0.648,0.586,0.498,0.210,0.1,0.00";

        //aVR
        ecgData["aVR"] = "0.000,-0.025,0.066,0.098,0.130,0.215,0.349,0.464,0.514,0.429,0.265,0.189,0.117,0.037,-0.014,0.00,0.00";

        //aVL
        ecgData["aVL"] = "0.000,0.067,0.087,0.091,0.150,0.270,0.391,0.319,0.239,0.160,0.072,-0.019,-0.067,-0.112,-0.072,-0.052,0.00";

        //aVF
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

        // These summary entries stay in place through the later arrest stages until another rhythm
        // method or Pacing replaces them.
        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.174s";
        ecgData["QT"] = "0.300s/0.543s";
        ecgData["Axes"] = "0 ͦ -53 ͦ 256 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• wide QRS tachycardia\n• Left axis deviation\n• Left bundle branch block";
        ecgData["Interpretation2"] = "";

        //Implements changes into Lifepak
        phys.currentRhythm = "VTach";
        // The timer runs on this component, so NSR, SVT or deactivating the GameObject stops the
        // pending step.
        StartCoroutine(RhythmTimer(20f, "CoarseVF"));
    }

    /// <summary>
    /// Second stage: writes VF lead samples and summary, requests the trace and schedules FineVF
    /// after 20 seconds.
    /// </summary>
    public void CoarseVF()
    {
        //Lead 1
        ecgData["LeadI"] = "0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091";

        //Lead 2
        ecgData["LeadII"] = "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";

        //Lead 3
        ecgData["LeadIII"] = "0.000,0.194,0.388,0.581,0.493,0.266,0.039,0.246,0.447,0.454,0.569,0.294,0.019,0.116,0.330,0.586,0.574,0.420,-0.130,0.016,0.280,0.561,0.729,0.790,0.371,-0.212,0.011,0.233,0.447,0.609,0.545,0.484,0";

        //aVR
        ecgData["aVR"] = "0.000,-0.140,-0.280,-0.420,-0.481,-0.366,-0.212,-0.139,-0.166,-0.231,-0.291,-0.291,-0.319,-0.226,-0.212,-0.267,-0.423,-0.346,-0.295,-0.191,-0.099,-0.174,-0.287,-0.308,-0.242,-0.173,-0.052,-0.057,-0.157,-0.257,-0.272,-0.217,-0.186";

        //aVL
        ecgData["aVL"] = "0.000,-0.058,-0.057,-0.088,-0.245,-0.284,-0.123,0.011,0.022,0.030,0.033,-0.192,-0.271,-0.199,-0.050,0.038,0.052,-0.019,-0.220,-0.185,-0.185,-0.106,-0.110,0.001,-0.154,-0.214,-0.188,-0.166,-0.164,-0.139,-0.292,-0.359,0";

        //aVF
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
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";

        //Implements changes into Lifepak
        phys.currentRhythm = "CoarseVF";
        // Throws if no device entry exists in phys.appliedItems, before the next stage is
        // scheduled.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("CoarseVF");
        // With VTach and FineVF this gives about 20 seconds per stage, so without intervention
        // asystole follows about 60 seconds after a VTach start or 40 after a CoarseVF start.
        StartCoroutine(RhythmTimer(20f, "FineVF"));
    }

    /// <summary>
    /// Third stage: writes the same VF lead samples as CoarseVF, requests the FineVF trace and
    /// schedules Asystole in 20 seconds.
    /// </summary>
    public void FineVF()
    {
        //Lead 1
        ecgData["LeadI"] = "0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091";

        //Lead 2
        ecgData["LeadII"] = "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";

        //Lead 3
        ecgData["LeadIII"] = "0.000,0.194,0.388,0.581,0.493,0.266,0.039,0.246,0.447,0.454,0.569,0.294,0.019,0.116,0.330,0.586,0.574,0.420,-0.130,0.016,0.280,0.561,0.729,0.790,0.371,-0.212,0.011,0.233,0.447,0.609,0.545,0.484,0";

        //aVR
        ecgData["aVR"] = "0.000,-0.140,-0.280,-0.420,-0.481,-0.366,-0.212,-0.139,-0.166,-0.231,-0.291,-0.291,-0.319,-0.226,-0.212,-0.267,-0.423,-0.346,-0.295,-0.191,-0.099,-0.174,-0.287,-0.308,-0.242,-0.173,-0.052,-0.057,-0.157,-0.257,-0.272,-0.217,-0.186";

        //aVL
        ecgData["aVL"] = "0.000,-0.058,-0.057,-0.088,-0.245,-0.284,-0.123,0.011,0.022,0.030,0.033,-0.192,-0.271,-0.199,-0.050,0.038,0.052,-0.019,-0.220,-0.185,-0.185,-0.106,-0.110,0.001,-0.154,-0.214,-0.188,-0.166,-0.164,-0.139,-0.292,-0.359,0";

        //aVF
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
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";

        //Implements changes into Lifepak
        phys.currentRhythm = "FineVF";
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("FineVF");
        StartCoroutine(RhythmTimer(20f, "Asystole"));
    }

    /// <summary>
    /// Final stage: flat leads and no further timer, so asystole lasts until another method such as
    /// NSR changes the rhythm.
    /// </summary>
    public void Asystole()
    {
        //Lead 1
        ecgData["LeadI"] = "0.00,0.00,0.00";

        //Lead 2
        ecgData["LeadII"] = "0.00,0.00,0.00";

        //Lead 3
        ecgData["LeadIII"] = "0.00,0.00,0.00";

        //aVR
        ecgData["aVR"] = "0.00,0.00,0.00";

        //aVL
        ecgData["aVL"] = "0.00,0.00,0.00";

        //aVF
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
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Asystole";
        ecgData["Interpretation2"] = "";

        //Implements changes into Lifepak
        phys.currentRhythm = "Asystole";
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Asystole");
    }

    /// <summary>
    /// Replaces the chest findings; later Palpate and Inspect calls for "male_chest" return the new
    /// text, and nothing here restores it.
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
    /// Only requests the "Shock" trace from the device; the rhythm and vitals are left unchanged
    /// whatever the energy.
    /// </summary>
    public void Cardiovert(float joules)
    {
        //Displays shock on screen
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }

    public void Yankauer()
    {
    }

    /// <summary>
    /// Same as Cardiovert: the shock is shown on the device, but nothing here converts the rhythm.
    /// </summary>
    public void Defibrillate(float joules)
    {
        //Displays shock on screen
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }

    //Times each Code Stage and Rhythm for coding
    IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
    {
        // When the wait ends, the chain stops if the rhythm is "cpr" at that moment; otherwise the
        // named stage runs and schedules the next one. A nextRhythm other than the four listed
        // does nothing.
        yield return new WaitForSeconds(rhythmTime);
        if (phys.currentRhythm == "cpr")
        {
            nextRhythm = phys.currentRhythm;
        }
        else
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
    }
    #endregion

    //Parse Medications Given
    public void PumpMedication(string medication, float dose)
    {
        // Logs the start of a supported infusion once per scenario, with the dose in mg. Unknown
        // medications are ignored, and because names are never removed from infusionsList,
        // stopping and restarting the same infusion logs nothing new. The infusion's effect is
        // computed separately from phys.drugsList.
        if (medication == "Epinephrine")
        {
            if (infusionsList.Contains("Epinephrine") == false)
            {
                infusionsList.Add("Epinephrine");

                // NewStealthEvent receives the display text, an event name, the dose with its unit
                // and a null final argument.
                phys.NewStealthEvent("Epinephrine Infusion Initiated", "EpinephrineInfusion", dose, "mg", (string)null);
            }
        }
        else if (medication == "Dopamine")
        {
            if (infusionsList.Contains("Dopamine") == false)
            {
                infusionsList.Add("Dopamine");
                phys.NewStealthEvent("Dopamine Infusion Initiated", "DopamineInfusion", dose, "mg", (string)null);
            }
        }
        else if (medication == "Norepinephrine")
        {
            if (infusionsList.Contains("Norepinephrine") == false)
            {
                infusionsList.Add("Norepinephrine");

                phys.NewStealthEvent("Norepinephrine Infusion Initiated", "NorepinephrineInfusion", dose, "mg", (string)null);
            }
        }
        else if (medication == "Mag Sulfate")
        {
            if (infusionsList.Contains("Mag Sulfate") == false)
            {
                infusionsList.Add("Mag Sulfate");

                phys.NewStealthEvent("Magnesium Sulfate Infusion Initiated", "MagSulfateInfusion", dose, "mg", (string)null);
            }
        }
        else if (medication == "Diphenhydramine")
        {
            if (infusionsList.Contains("Diphenhydramine") == false)
            {
                infusionsList.Add("Diphenhydramine");

                phys.NewStealthEvent("Diphenhydramine Infusion Initiated", "DiphenhydramineInfusion", dose, "mg", (string)null);
            }
        }
        else if (medication == "Dimenhydrinate")
        {
            if (infusionsList.Contains("Dimenhydrinate") == false)
            {
                infusionsList.Add("Dimenhydrinate");

                phys.NewStealthEvent("Dimenhydrinate Infusion Initiated", "DimenhyrdinateInfusion", dose, "mg", (string)null);
            }
        }
    }

    /// <summary>
    /// Handles one-off effects when a dose is given; only Adenosine and Dextrose act here, while
    /// the ongoing effects of the other drugs come from the Calculate methods reading
    /// phys.drugsList. Names that match no branch are ignored.
    /// </summary>
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    {
        if (medication == "Activated Charcoal")
        {

        }
        else if (medication == "Adenosine")
        {
            // Starts the Adenosine coroutine on this component, so StopAllCoroutines from NSR or
            // SVT can cut it short.
            StartCoroutine(Adenosine(currentDose));
        }
        else if (medication == "Amiodarone")
        {
        }
        else if (medication == "Atropine")
        {

        }
        else if (medication == "Atrovent")
        {

        }
        else if (medication == "ASA")
        {
        }
        else if (medication == "Calcium Chloride")
        {
        }
        else if (medication == "Ceftriaxone")
        {
        }
        else if (medication == "Dextrose")
        {
            // Dextrose adds the metabolized amount directly to live glucose, capped at 20: glucose
            // 2.0 plus 3.5 gives 5.5, which CalculateLOC then reads as Alert.
            phys.glucose = phys.glucose + metabolized;
            phys.glucose = Mathf.Clamp(phys.glucose, 0f, 20f);
        }
        else if (medication == "Dimenhydrinate")
        {
        }
        else if (medication == "Diphenhydramine")
        {
        }
        else if (medication == "Dopamine")
        {
        }
        else if (medication == "Epinephrine")
        {
        }
        else if (medication == "Fentanyl")
        {
        }
        else if (medication == "Glucagon")
        {
        }
        else if (medication == "Haloperidol")
        {
        }
        else if (medication == "Ketamine")
        {
        }
        else if (medication == "Lorazepam")
        {
        }
        else if (medication == "Mag Sulfate")
        {
        }
        else if (medication == "Midazolam")
        {
        }
        else if (medication == "Morphine")
        {
        }
        else if (medication == "Naloxone")
        {
        }
        else if (medication == "NitroSpray")
        {
        }
        else if (medication == "Norepinephrine")
        {
        }
        else if (medication == "Oxytocin")
        {
        }
        else if (medication == "Rocuronium")
        {
        }
        else if (medication == "Salbutamol")
        {
        }
        else if (medication == "Sodium Bicarbonate")
        {
        }
        else if (medication == "Methylprednisolone")
        {
        }
        else if (medication == "Succinylcholine")
        {
        }
        else if (medication == "Thiamine")
        {
        }
        else if (medication == "TXA")
        {
        }
    }

    /// <summary>
    /// Applies the effects of pacing when it is switched on and the device's calculated rate is at
    /// least 60, and restores the pain score when pacing is switched off.
    /// </summary>
    public void Pacing(bool isPacing)
    {
        if (isPacing == true)
        {
            // Cached in the lifepak field; throws if no device entry exists in phys.appliedItems.
            lifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
            // Below a calculated rate of 60, switching pacing on changes nothing here.
            if (lifepak.calculatedHR >= 60)
            {
                // The default pain answer acts as a one-time guard: the first time pacing takes
                // effect, the pain answers switch to the new description and the baseline pain
                // becomes 8, and later calls skip this block because the answer has changed.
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
                    phys.patientData["painScale"] = 8;
                }
                // The 12-lead summary text switches to a paced rhythm on every qualifying call,
                // while the lead samples stay as they were.
                ecgData["PR"] = "PR 0.000s";
                ecgData["QRS"] = "QRS 0.00";
                ecgData["QT"] = "0.000s/0.000s";
                ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
                ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular paced rhythm";
                ecgData["Interpretation2"] = "";
            }
        }

        if (isPacing == false)
        {
            // Restores both the baseline and the live pain from this class's painScale, but the
            // changed pain answers stay in place.
            phys.patientData["painScale"] = painScale;
            phys.painScale = painScale;
        }
    }

    //Starts heart rate and stops it again
    public IEnumerator Adenosine(float dose)
    {
        // Throws before any change if no device entry exists. Sets the rhythm to asystole on the
        // device, waits, then returns it to NSR.
        LifePakApplied myLifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
        phys.currentRhythm = "Asystole";
        myLifepak.CreateECG("Asystole");
        // Sets the baseline heart rate to 72, which CalculateHeartRate uses from then on;
        // phys.heartRate is not zeroed, so the pause changes the rhythm name and trace only.
        phys.patientData["heartRate"] = 72;
        // Float Random.Range includes both ends, so the pause lasts 2 to 4 seconds;
        // StopAllCoroutines from NSR or SVT during the pause cancels the return to NSR.
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
        phys.currentRhythm = "NSR";
        myLifepak.CreateECG("NSR");
        yield return null;
    }

    /// <summary>
    /// Clears phys.aspiration and reports whether there was anything to remove, so a second call in
    /// a row returns false.
    /// </summary>
    public bool DeepSuction()
    {
        if (phys.aspiration == true)
        {
            phys.aspiration = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public void Vagal()
    {
    }

    /// <summary>
    /// Raises vagalBPDrop and vagalPulseDrop in patientData over about 30 one-second steps, holds
    /// them, then lowers them again; CalculateBloodPressure and CalculateHeartRate subtract these
    /// entries on each call.
    /// </summary>
    IEnumerator CarotidMassage()
    {
        // Integer Random.Range gives a total systolic drop of 20–49 and a total pulse drop of
        // 10–29.
        float totalBPDrop = UnityEngine.Random.Range(20, 50);
        float totalPulseDrop = UnityEngine.Random.Range(10, 30);
        float bpDrop = 0;
        float pulseDrop = 0;

        //Cuts BP and pulse
        while (bpDrop < totalBPDrop && pulseDrop < totalPulseDrop)
        {
            // Both drops grow by one thirtieth of their totals per second, so they reach their
            // totals together after about 30 seconds; a total of 30 rises by 1 each second.
            bpDrop = bpDrop + (totalBPDrop / 30f);
            phys.patientData["vagalBPDrop"] = bpDrop;
            pulseDrop = pulseDrop + (totalPulseDrop / 30f);
            phys.patientData["vagalPulseDrop"] = pulseDrop;
            yield return new WaitForSeconds(1f);
        }

        // Holds the full drop for 20–34 whole seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(20, 35));

        // Lowers both drops by the same steps; float rounding can leave a small remainder, which
        // the final reset clears.
        while (bpDrop > 0 && pulseDrop > 0)
        {
            bpDrop = bpDrop - (totalBPDrop / 30f);
            phys.patientData["vagalBPDrop"] = bpDrop;
            pulseDrop = pulseDrop - (totalPulseDrop / 30f);
            phys.patientData["vagalPulseDrop"] = pulseDrop;
            yield return new WaitForSeconds(1f);
        }

        //Resets bp and pulse just to make sure
        phys.patientData["vagalBPDrop"] = 0;
        phys.patientData["vagalPulseDrop"] = 0;

        yield return null;
    }

    /// <summary>
    /// Accepts an IO only at the two shoulders and the two lower legs, by body-part key; every
    /// other site returns false.
    /// </summary>
    public bool IO(string location)
    {
        if (location == "male_shoulder_left")
        {
            return true;
        }
        else if (location == "male_shoulder_right")
        {
            return true;
        }
        else if (location == "male_leg_lower_left")
        {
            return true;
        }
        else if (location == "male_leg_lower_right")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Any IV site succeeds.
    /// </summary>
    public bool IV(string location)
    {
        return true;
    }

    /// <summary>
    /// Always succeeds; while an "igel" entry exists in phys.appliedItems, GetETCO2 uses its
    /// intubated rules.
    /// </summary>
    public bool IGel()
    {
        return true;
    }

    /// <summary>
    /// Always succeeds; an "ett" entry switches GetETCO2 to its intubated rules and lets
    /// CalculateEndTidal check the tube depth.
    /// </summary>
    public bool ETT()
    {
        return true;
    }

    /// <summary>
    /// Always reports no obstruction, while EvaluateScenario marks any Magill event red.
    /// </summary>
    public string Magill()
    {
        return "No obstructions located";
    }

    #region Scenario Evaluation

    /// <summary>
    /// Grades the recorded events in order, giving each exactly one result through phys.AddResult
    /// with a category of Info, Green, Yellow or Red and an optional explanation. Red results for
    /// needle decompression, unneeded CPR, every listed medication and IV fluids set
    /// hasCriticalError, while cric and Magill are red without setting it. Afterwards a critical
    /// error calls phys.CriticalError, otherwise the tutorial is stored as complete, and the
    /// results are uploaded in both cases.
    /// </summary>
    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        bool hasCriticalError = false;
        foreach (RecordedEvent theEvent in eventsList)
        {
            //=========INFO FLOW=========//
            //START
            if (theEvent.eventName == "ScenarioStart")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            //END
            else if (theEvent.eventName == "ScenarioEnd")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            //LOC CHANGE
            else if (theEvent.eventName == "LOCChange")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }

            //=========PATIENT CARE FLOW=========//
            //TRAUMA SHEARS
            else if (theEvent.eventName == "Trauma Shears" && (string)theEvent.eventTarget == "Shirt")
            {
                // The cast runs only when the name is "Trauma Shears", because && short-circuits;
                // an eventTarget that is not a string throws InvalidCastException here. Trauma
                // Shears on any other target falls through to the Info branch at the end.
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
            }

            //STAND CLEAR
            else if (theEvent.eventName == "StandClear")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            //SUPINE
            else if (theEvent.eventName == "Supine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            //SITTING
            else if (theEvent.eventName == "Sitting")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }

            //TRANSFER EMERGENT
            else if (theEvent.eventName == "TransferEmergent")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
            }

            //TRANSFER ROUTINE
            else if (theEvent.eventName == "TransferRoutine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
            }


            //12 Lead
            else if (theEvent.eventName == "12lead")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
            }


            //=========AIRWAY FLOW=========//
            //OPA
            else if (theEvent.eventName == "OPA")
            {
                // Grades against the vitals snapshot stored with the event, not the current
                // vitals: an OPA is yellow unless the patient was Unresponsive at that moment.
                if (theEvent.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }

            //NPA
            else if (theEvent.eventName == "NPA")
            {
                // NPAs are flagged only for Alert patients; Verbal, Pain and Unresponsive give
                // Info.
                if (theEvent.vitalSign.LOC == "Alert")
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "NPA's should not be inserted into patients with a fully intact gag reflex", "Yellow", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }

            //iGel
            else if (theEvent.eventName == "iGel")
            {
                if (theEvent.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Supraglottic airways should not be inserted into patients with an intact gag reflex", "Yellow", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }

            //ETT
            else if (theEvent.eventName == "ETT")
            {
                if (theEvent.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }

            //Cric
            else if (theEvent.eventName == "cric")
            {
                // Red but not critical, so this event alone does not block completion.
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This procedure is not indicated", "Red", theEvent);
            }

            //Magill's
            else if (theEvent.eventName == "Magill")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This procedure is not indicated", "Red", theEvent);
            }

            //CAT
            else if (theEvent.eventName == "CAT")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
            }          
            else if (theEvent.eventName == "Discontinue CAT")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
            }

            //=========CRITICAL ERRORS=========//

            //Needle D
            else if (theEvent.eventName == "needle_d")
            {
                // Each critical branch sets the flag, and one such event anywhere in the list is
                // enough to fail the tutorial.
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This patient does not require needle decompression", "Red", theEvent);
                hasCriticalError = true;
            }

            //CPR without pulse
            else if (theEvent.eventName == "cpr_continuous" || theEvent.eventName == "cpr_thirtytotwo")
            {
                // CPR is only acceptable when the recorded heart rate was 0.
                if (theEvent.vitalSign.heartRate != 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This patient does not require CPR", "Red", theEvent);
                    hasCriticalError = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }

            //=========MEDICATION ERRORS=========//

            //IV
            //Amiodarone
            else if (theEvent.eventName == "IVAmiodarone" || theEvent.eventName == "IMAmiodarone")
            {
                // Medication events are matched by route prefix and drug name, e.g. "IVAmiodarone"
                // or "IMAmiodarone"; in this tutorial every one of them is a critical error.
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Atropine
            else if (theEvent.eventName == "IVAtropine" || theEvent.eventName == "IMAtropine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Ceftriaxone
            else if (theEvent.eventName == "IVCeftriaxone" || theEvent.eventName == "IMCeftriaxone")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Diphenhydramine
            else if (theEvent.eventName == "IVDiphenhydramine" || theEvent.eventName == "IMDiphenhydramine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Epinephrine
            else if (theEvent.eventName == "IVEpinephrine" || theEvent.eventName == "IMEpinephrine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Haloperidol
            else if (theEvent.eventName == "IVHaloperidol" || theEvent.eventName == "IMHaloperidol")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Ketamine
            else if (theEvent.eventName == "IVKetamine" || theEvent.eventName == "IMKetamine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Fentanyl
            else if (theEvent.eventName == "IVFentanyl" || theEvent.eventName == "IMFentanyl")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Morphine
            else if (theEvent.eventName == "IVMorphine" || theEvent.eventName == "IMMorphine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Dimenhydrinate
            else if (theEvent.eventName == "IVDimenhydrinate" || theEvent.eventName == "IMDimenhydrinate")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Mag Sulf
            else if (theEvent.eventName == "IVMag Sulfate" || theEvent.eventName == "IMMag Sulfate")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Methylprednisolone
            else if (theEvent.eventName == "IVMethylprednisolone" || theEvent.eventName == "IMMethylprednisolone")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Norepinephrine
            else if (theEvent.eventName == "IVNorepinephrine" || theEvent.eventName == "IMNorepinephrine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Oxytocin
            else if (theEvent.eventName == "IVOxytocin" || theEvent.eventName == "IMOxytocin")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //TXA
            else if (theEvent.eventName == "IVTXA" || theEvent.eventName == "IMTXA")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Thiamine
            else if (theEvent.eventName == "IVThiamine" || theEvent.eventName == "IMThiamine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Adenosine
            else if (theEvent.eventName == "IVAdenosine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }
            
            //Activated Charcoal
            else if (theEvent.eventName == "Activated Charcoal")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Calcium
            else if (theEvent.eventName == "IVCalcium Chloride")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Dextrose
            else if (theEvent.eventName == "Dextrose")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Glucagon
            else if (theEvent.eventName == "IMGlucagon")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Atrovent
            else if (theEvent.eventName == "Atrovent")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Salbutamol
            else if (theEvent.eventName == "Salbutamol")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //Sodium Bicarb
            else if (theEvent.eventName == "IVSodium Bicarbonate")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            //IV Fluids
            //Dopamine
            else if (theEvent.eventName == "iv_dopamine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                hasCriticalError = true;
            }

            else if (theEvent.eventName == "iv_d5w" || theEvent.eventName == "iv_d5w_250" || theEvent.eventName == "iv_saline_100" || theEvent.eventName == "iv_ringers")
            {
                // IV fluid events are critical errors too, with a message specific to the
                // tutorial.
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not indicated within the tutorial", "Red", theEvent);
                hasCriticalError = true;
            }

            //SOFT ERRORS
            else
            {
                // Every event name not listed above, including unknown ones, is recorded as Info.
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
        }

        if (hasCriticalError == true) 
        {
            // Completion is only saved when no critical error occurred, so a failed run leaves any
            // earlier saved completion untouched.
            phys.CriticalError();
        }
        else
        {
            //UPDATES PLAYER PREFS IF TUTORIAL COMPLETE
            PlayerPrefs.SetInt("TutorialBasics", 1);
            // PlayerPrefs.Save writes the flag to storage immediately instead of waiting for the
            // application to quit.
            PlayerPrefs.Save();
        }
        
        //VERY IMPORTANT SO THAT DATA STORES EACH TIME SIMULATION IS ENDED
        phys.UploadResults();
    }

    /// <summary>
    /// Reports whether beforeEvent appears earlier in the list than the first comparisonEvent. The
    /// scan stops at the first comparisonEvent and returns true if beforeEvent was already seen,
    /// false otherwise, so a beforeEvent that appears only later does not count.
    /// </summary>
    private bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        bool firstBool = false;
        foreach (RecordedEvent theEvent in eventsList)
        {
            if (theEvent.eventName == beforeEvent)
            {
                firstBool = true;
            }
            else if (theEvent.eventName == comparisonEvent)
            {
                if (firstBool == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        // A list with no comparisonEvent at all throws, so callers must be sure that event was
        // recorded.
        throw new Exception("Comparison event not found in CheckIfBefore");
    }

    #endregion
}
