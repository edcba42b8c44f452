/*
 * Runs a scripted airway-and-breathing training patient on a GameObject that also carries a
 * Physiology component, which this class seeds and then keeps recomputing. InitializeScenario must
 * run first. It rolls randomized baseline vitals, copies them into phys fields and
 * phys.patientData, and fills the history answers, exam findings and ECG strings that the lookup
 * methods later return. SimulatePhysiology then rebuilds heart rate, breathing, pressure,
 * saturation, end-tidal CO2, consciousness, paralysis, rhythm, pain and nausea from those
 * baselines plus phys.drugsList and phys.appliedItems. Intervention handlers and coroutines change
 * rhythm, pain and airway state, and EvaluateScenario grades the recorded events when the run
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialAirwayBreathing : MonoBehaviour, IScenario
{
    /// <summary>
    /// Fetched in InitializeScenario and used there for the location and doing-at-onset answers; it
    /// stays null until that call.
    /// </summary>
    IScene sceneScript;
    /// <summary>
    /// Physiology on this same GameObject, fetched in Awake; nearly every method reads or writes
    /// its live values and its patientData dictionary of baselines and tuning constants.
    /// </summary>
    public Physiology phys;

    /// <summary>
    /// Cached only by Pacing, which reads calculatedHR from the component on the lifepak applied
    /// item.
    /// </summary>
    private LifePakApplied lifepak;

    private string scenarioType;

    Dictionary<string, string> patientData = new Dictionary<string, string>();
    Dictionary<string, string> palpateData = new Dictionary<string, string>();
    Dictionary<string, string> inspectData = new Dictionary<string, string>();
    /// <summary>
    /// Keyed by lead names, rhythm names and report fields. It is filled in InitializeScenario,
    /// overwritten by the rhythm methods and read back through GetECGData, which throws
    /// KeyNotFoundException for a key that was never set.
    /// </summary>
    Dictionary<string, string> ecgData = new Dictionary<string, string>();
    /// <summary>
    /// Names of pump drugs whose start event has already been logged, so PumpMedication logs each
    /// drug only once per run.
    /// </summary>
    List<string> infusionsList = new List<string>();

    /// <summary>
    /// Rolled in InitializeScenario as a whole number from 70 to 89 and used as kilograms for every
    /// per-weight dose threshold in the Calculate methods.
    /// </summary>
    private float weight;
    /// <summary>
    /// Only copied into phys at initialization; later rhythm changes are written to
    /// phys.currentRhythm, not to this field.
    /// </summary>
    public string currentRhythm = "NSR"; //NSR, SinusTach, Afib, Aflut, VTach, CoarseVF, FineVF, Asystole
    /// <summary>
    /// Scenario defaults for each pulse site, pushed to phys at start; CalculateBloodPressure
    /// restores the two wrist values from these properties whenever systolic pressure is back at 90
    /// or above.
    /// </summary>
    public bool pulsePresent_Neck { get; set; } = true;
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;
    /// <summary>
    /// GetLOC returns this field, and CalculateLOC uses it as a floor its result may not improve
    /// on. A field value of Pain, for instance, keeps the patient at Pain or worse.
    /// </summary>
    public string LOC = "Alert";
    /// <summary>
    /// Whole number from 12 to 15 at start. Code and paralysis set it to zero, and the end of
    /// paralysis restores it from paralyzedRespRate.
    /// </summary>
    private float respRate;
    public float iTime;
    public float eTime;
    private int heartRate;
    private float spo2;
    /// <summary>
    /// Baseline end-tidal value from 35 to 44 that GetETCO2 adjusts for breathing rate; ROSC
    /// replaces it with a value from 60 to 89.
    /// </summary>
    private int etco2;
    private float temperature;
    private float glucose;
    private int bpSystolic;
    private int bpDiastolic;
    private int pulsePressure;
    /// <summary>
    /// Never assigned in this class, so it keeps its default or Inspector value. It seeds
    /// phys.patientData["painScale"], and Pacing restores it when pacing stops.
    /// </summary>
    public int painScale;
    public int nausea;
    public bool soiledAirway;
    public int sedationLevel;
    /// <summary>
    /// Summed sedation score at which CalculateLOC drops an Alert or Verbal patient to Pain;
    /// fullSedation is the score that makes the patient Unresponsive. Both are read through
    /// patientData, so only their values at initialization count.
    /// </summary>
    public float dissociationSedation = 4;
    public float fullSedation = 9;
    private string allergy;
    private TutorialBarAirwayBreathing tutorialBar;
    /// <summary>
    /// Multiplier CalculatePain applies to opioid, midazolam and ketamine relief; with 3, ketamine
    /// above 0.2 times weight lowers pain by 12.
    /// </summary>
    public float painMedEffectiveness = 3;
    public float painMedNausea = 1;
    public float oxygenEffectiveness = 1;
    public float antiemeticEffectiveness = 5;
    /// <summary>
    /// Systolic gain per unit of phys.ivFluid: 0.02 with 500 units of fluid adds 10, and
    /// CalculateBloodPressure caps the gain at 25.
    /// </summary>
    public float fluidFactor = 0.02f;
    /// <summary>
    /// Reserve drained on each CalculateOxygenSaturation call. Under 30:2 CPR it is halved by
    /// integer division, so 2 becomes 1.
    /// </summary>
    public int oxygenReserveFactor = 2;
    /// <summary>
    /// Starting reserve. At 100 or more, saturation sits at its baseline. Below 100, the reserve
    /// scales saturation down and raises the heart rate.
    /// </summary>
    public int oxygenReserve = 110;
    /// <summary>
    /// Ceiling for the reserve clamp; CalculateHeartRate measures the oxygen-driven rise in rate
    /// from this value, not from 100.
    /// </summary>
    public int maxOxygenReserve = 120;
    /// <summary>
    /// Rolled between 1.2 and 1.9 and stored in patientData as lowGlucoseLevel, one of the glucose
    /// floors CalculateLOC tests for Unresponsive.
    /// </summary>
    private float lowGlugoseLevel;
    public float adenosineThreshold;
    public int oxygenSatUnresponsive;
    private List<string> symptomsList = new List<string>();
    /// <summary>
    /// Rolled from 23 to 42; GetETCO2 adds it to the baseline when an airway without ett or igel
    /// has a breathing rate of exactly zero.
    /// </summary>
    private int etco2Factor;
    /// <summary>
    /// Text returned by GetDispatch, set at the end of InitializeScenario.
    /// </summary>
    public string dispatchInfo;

    /// <summary>
    /// Default sound for each lung zone, copied into phys.lungSounds at start; DeepSuction writes
    /// the same normal values back after clearing aspiration.
    /// </summary>
    public string upper_left_inspiration = "normal_inspiration";
    public string upper_right_inspiration = "normal_inspiration";
    public string lower_left_inspiration = "normal_inspiration";
    public string lower_right_inspiration = "normal_inspiration";
    public string upper_left_expiration = "normal_expiration";
    public string upper_right_expiration = "normal_expiration";
    public string lower_left_expiration = "normal_expiration";
    public string lower_right_expiration = "normal_expiration";

    private float salbutamolGiven;
    private float atroventGiven;
    private float epiGiven;
    private float benadrylGiven;
    private float gravolGiven;
    private float salbutamolThreshold;
    private float atroventThreshold;
    private float epiThreshold;
    private int spo2Improvement;

    //history
    string question_WhatHappened;
    /// <summary>
    /// Display answers are paired by topic with the voice_ fields below. Question returns these
    /// strings, and Pacing rewrites the pain-related pairs.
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
    /// Spoken counterparts of the question_ fields, with pipe-separated phrases that QuestionVoice
    /// returns unchanged.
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
    /// Set by every DeepSuction call, whether or not there was aspiration to clear.
    /// </summary>
    public bool deepSuctioned;
    /// <summary>
    /// Breathing rate saved when paralysis starts and restored when it ends. Code zeroes it, so a
    /// coded patient stays apneic after paralysis wears off.
    /// </summary>
    private float paralyzedRespRate;

    /// <summary>
    /// Runs before InitializeScenario. A GameObject named Tutorial Bar must exist in the scene, or
    /// GameObject.Find returns null and AddComponent throws. Each Awake adds a fresh
    /// TutorialBarAirwayBreathing to it, and that instance receives the progress flags set in
    /// PulseCheck, QuestionVoice, Palpate and Inspect.
    /// </summary>
    private void Awake()
    {
        phys = GetComponent<Physiology>();
        tutorialBar = GameObject.Find("Tutorial Bar").AddComponent<TutorialBarAirwayBreathing>();
    }
    /// <summary>
    /// Must run once, after Awake and before SimulatePhysiology. patientData and lungSounds are
    /// filled with Add, which throws on an existing key, so a second call on the same Physiology
    /// fails. A Whiteboard object with a TextMeshProUGUI child and an IScene component on this
    /// GameObject must both be present.
    /// </summary>
    public void InitializeScenario()
    {
        phys.scenarioName = "TutorialAirwayBreathing";
        ScenarioVariables.scenarioFullName = "Airway and Breathing Tutorial";
        GameObject.Find("Whiteboard").GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Airway and Breathing";
        // Has to be fetched before the history block, which asks the scene for the location and
        // doing-at-onset answers.
        sceneScript = (IScene)GetComponent(typeof(IScene));

        // Systolic is 110 to 129, and pulse pressure is systolic divided by a factor from 3 to 4.
        // For 120 and 3.5 that is 34.3, rounded to 34, so diastolic is 86.
        bpSystolic = UnityEngine.Random.Range(110, 130);
        pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3f, 4f));
        bpDiastolic = bpSystolic - pulsePressure;
        // Integer Random.Range excludes its upper bound, so heart rate is 60 to 98, breathing 12
        // to 15, saturation 92 to 99 and end-tidal 35 to 44. Temperature and glucose are scaled by
        // 10, rounded and divided back, leaving one decimal.
        heartRate = UnityEngine.Random.Range(60, 99);
        respRate = UnityEngine.Random.Range(12, 16);
        iTime = 1f;
        eTime = 2f;
        spo2 = UnityEngine.Random.Range(92, 100);
        etco2 = UnityEngine.Random.Range(35, 45);
        etco2Factor = UnityEngine.Random.Range(23, 43);
        temperature = Mathf.Round(UnityEngine.Random.Range(36.6f, 37.4f) * 10) / 10;
        glucose = Mathf.Round(UnityEngine.Random.Range(4f, 7f) * 10) / 10;
        // Whole kilograms stored as a float. Copying it to phys keeps thresholds that read
        // phys.weight in step with those that read this field.
        weight = UnityEngine.Random.Range(70, 90);
        lowGlugoseLevel = UnityEngine.Random.Range(1.2f, 1.9f);

        phys.weight = weight;


        phys.intShirt = 0;
        phys.intPants = 0;
        phys.intShoes = 0;

        //hair 0,2,3,4,5,6,7,8,9 BEARD AVAILABLE
        //skin 4,5,6,7,8,9

        int[] hairColours;

        // Hair is drawn from the nine listed values with an index from 0 to 8. The same array
        // variable is then reused for the six skin values with an index from 0 to 5, so each index
        // range matches its array.
        hairColours = new int[9] { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        int randomIndex = UnityEngine.Random.Range(0, 9);
        int hairColor = hairColours[randomIndex];
        phys.intHair = hairColor;

        randomIndex = UnityEngine.Random.Range(0, 6);
        hairColours = new int[6] { 4, 5, 6, 7, 8, 9 };
        phys.intSkin = hairColours[randomIndex];

        // Live values shown at start. From the first SimulatePhysiology call on, the Calculate
        // methods overwrite them from the patientData baselines below.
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

        // Whole number from 70 to 99 handed to phys.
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

        // The oxygen reserve starts at the public field values; CalculateOxygenSaturation and
        // CalculateHeartRate work on the phys copies from here on.
        phys.soiledAirway = soiledAirway;
        phys.oxygenReserveFactor = oxygenReserveFactor;
        phys.oxygenReserve = oxygenReserve;
        phys.maxOxygenReserve = maxOxygenReserve;
        //patient

        voice_WhatHappened = "I|don't know";
        voice_Symptoms = "I feel|fine";
        voice_SymptomsStart = "I feel|fine";
        voice_Allergies = "I am allergic to|penicillin";
        voice_Medications = "no";
        voice_MedicalConditions = "no";
        voice_OralIntake = "I drank|coffee|30|minutes|ago";
        // The scene supplies location and doing-at-onset text, with true for the spoken form and
        // false for the display form.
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




        // Baselines and tuning constants read by key in the Calculate methods. Each live value is
        // rebuilt on every SimulatePhysiology call as its baseline here plus drug and device
        // adjustments. Changing an entry such as heartRate therefore shifts the patient from then
        // on rather than once. Keys are case-sensitive, and fluidfactor is read under exactly that
        // spelling.
        phys.patientData.Add("heartRate", heartRate);
        phys.patientData.Add("respRate", respRate);
        phys.patientData.Add("spo2", spo2);
        phys.patientData.Add("etco2", etco2);
        phys.patientData.Add("glucose", glucose);
        phys.patientData.Add("bpSystolic", bpSystolic);
        phys.patientData.Add("bpDiastolic", bpDiastolic);
        phys.patientData.Add("painScale", painScale);
        // Public tuning fields are copied at this moment, so Inspector edits made after
        // initialization do not reach the calculations.
        phys.patientData.Add("dissociationSedation", dissociationSedation);
        phys.patientData.Add("fullSedation", fullSedation);
        phys.patientData.Add("painMedEffectiveness", painMedEffectiveness);
        phys.patientData.Add("oxygenEffectiveness", oxygenEffectiveness);
        // Fixed constants. nitroRelief caps nitro pain relief. BPUnresponsive and BPPain are the
        // systolic floors CalculateLOC uses for Unresponsive and Pain, and oxygenSatUnresponsive
        // is its saturation floor.
        phys.patientData.Add("nitroSprayEffect", 12);
        phys.patientData.Add("nitroRelief", 4);
        phys.patientData.Add("BPUnresponsive", 60);
        phys.patientData.Add("BPPain", 74);
        phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);
        phys.patientData.Add("nausea", nausea);
        phys.patientData.Add("painMedNausea", painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);
        phys.patientData.Add("adenosineThreshold", adenosineThreshold);
        phys.patientData.Add("fluidfactor", fluidFactor);
        phys.patientData.Add("breathEffectiveness", 10);
        phys.patientData.Add("bvmEffectiveness", 10);
        phys.patientData.Add("oxygenSatUnresponsive", 82);
        phys.patientData.Add("spo2TachycardiaFactor", 1);
        // Reserve level at or below which CalculateRhythm codes the patient, rolled from 1 to 39,
        // so the arrest point differs between runs.
        phys.patientData.Add("oxygenReserveLimit", UnityEngine.Random.Range(1, 40));
        phys.patientData.Add("spo2Strength", UnityEngine.Random.Range(70, 99));
        // A heart rate above 90 turns NSR into SinusTach. svtLimit is the count phys.svtLimit may
        // exceed before a fast rate codes the patient.
        phys.patientData.Add("sinusLimit", 90);
        // Vagal drops start at zero and are subtracted in CalculateHeartRate and
        // CalculateBloodPressure; CarotidMassage ramps them while it runs.
        phys.patientData.Add("vagalBPDrop", 0);
        phys.patientData.Add("vagalPulseDrop", 0);
        phys.patientData.Add("peepMultiplier", 0);
        // CalculateEndTidal halves the end-tidal reading when an ETT sits at depth 25 or more.
        phys.patientData.Add("maxTubeDepth", 25);
        phys.patientData.Add("minTubeDepth", 21);
        phys.patientData.Add("svtLimit", 7);
        phys.patientData.Add("initialPosition", 2);

        // Added with Add, so these keys must not already exist in phys.lungSounds.
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);

        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);

        // Set through the indexer, so the six entries are written whether or not they already
        // exist.
        phys.lungVolume["lungUpperLeft"] = 100;
        phys.lungVolume["lungUpperRight"] = 100;
        phys.lungVolume["lungLowerLeft"] = 100;
        phys.lungVolume["lungLowerRight"] = 100;
        phys.lungVolume["heart"] = 100;
        phys.lungVolume["stomach"] = 100;



        // The twelve lead-named entries hold comma-separated numeric values, and the rhythm-named
        // entries below hold comma-separated strips. PR, QRS, QT, Axes and the Interpretation keys
        // hold report text. The rhythm methods later overwrite the lead and report entries but not
        // the rhythm strips.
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

        // GetECGData looks these up by the same names that are written to phys.currentRhythm or
        // passed to CreateECG in this class, such as NSR, CoarseVF, Asystole and Shock.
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

        // Display strings only; no calculation in this class reads them.
        ecgData["PR"] = "PR 0.162s";
        ecgData["QRS"] = "QRS 0.084s";
        ecgData["QT"] = "0.360s/0.487s";
        ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ"; //LeadI, LeadII, and LeadIII
        ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
        ecgData["Interpretation2"] = "";



        // Findings returned by Palpate for each body-part key, and a key missing here makes
        // Palpate throw. Palpating male_leg_upper_left is the one case that sets
        // tutorialBar.injuryFound, and CPR later rewrites male_chest.
        palpateData = new Dictionary<string, string>()
        {
            { "male_head", "No signs of trauma" },
            { "male_neck", "No signs of trauma, trachea midline, no JVD"  },
            { "male_chest", "No signs of trauma, equal chest expansion bilaterally" },
            { "male_back", "No signs of trauma" },
            { "male_shoulder_left", "No signs of trauma" },
            { "male_shoulder_right", "No signs of trauma" },
            { "male_spine", "Abdomen soft, no distension noted" },
            { "male_leg_upper_left", "Crepitus present, deformity noted" },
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
        // Same keys as palpateData, read by Inspect; CPR replaces the male_chest entry.
        inspectData = new Dictionary<string, string>()
        {
            { "male_head", "Unremarkable"},
            { "male_neck", "Trachea midline, no JVD"},
            { "male_chest", "Unremarkable"},
            { "male_back", "Unremarkable"},
            { "male_shoulder_left", "Unremarkable"},
            { "male_shoulder_right", "Unremarkable"},
            { "male_spine", "Unremarkable"},
            { "male_leg_upper_left", "Unremarkable"},
            { "male_leg_upper_right", "Unremarkable"},
            { "male_pelvis", "Unremarkable"},
            { "male_leg_mid_left", "Unremarkable"},
            { "male_leg_mid_right", "Unremarkable"},
            { "male_leg_lower_left", "Colour normal, no signs of peripheral edema"},
            { "male_leg_lower_right", "Colour normal, no signs of peripheral edema"},
            { "male_foot_left", "Colour normal, no signs of peripheral edema"},
            { "male_foot_right", "Colour normal, no signs of peripheral edema"},
            { "male_arm_lower_left", "Unremarkable"},
            { "male_arm_lower_right", "Unremarkable"},
            { "male_arm_upper_left", "Unremarkable"},
            { "male_arm_upper_right", "Unremarkable"},
            { "male_hand_left", "Unremarkable"},
            { "male_hand_right", "Unremarkable"}
        };
        // Read by both Question and QuestionVoice for the age answer.
        phys.patientData.Add("patientAge", 36);
        dispatchInfo = "Welcome to the ParamediSIM Airway and Breathing Interventions tutorial.  This tutorial will famliarize you both basic and advanced airway management items as well as breathing treatments and interventions.\n\nThe instructions in this tutorial are for demonstration purposes only and do not reflect actual standards of patient care.\n\nClick START SCENARIO to begin the tutorial and follow along with the step by step instructions at the bottom of the screen.";

        // Both keys must exist in phys.canvasButtons or the lookup throws; this run can be ended
        // but not transferred.
        phys.canvasButtons["transferpatient"].gameObject.SetActive(false);
        phys.canvasButtons["endscenario"].gameObject.SetActive(true);
    }
    /// <summary>
    /// Plain lookup, so the result changes as the rhythm methods overwrite entries; an unknown name
    /// throws KeyNotFoundException.
    /// </summary>
    public string GetECGData(string ecgRhythm)
    {
        return ecgData[ecgRhythm];
    }
    /// <summary>
    /// Returns this component's LOC field, not phys.LOC; CalculateLOC uses it as the floor for its
    /// ratchet.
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
    /// Computes the end-tidal target from phys.actualRespRate and the baseline etco2, with one set
    /// of bands for an airway without ett or igel and another with either applied. Every branch
    /// that adjusts the value clamps it to 2..100. CalculateEndTidal then moves the live reading
    /// toward this target.
    /// </summary>
    public float GetETCO2()
    {
        float calculatedETCO2 = 0;
        // Without an advanced airway, 10 to 20 breaths keeps the baseline. Slower breathing adds 2
        // per breath below 10, so 6 breaths with baseline 40 gives 48. Above 20, each extra breath
        // subtracts 1, so 26 gives 34. Exactly zero adds etco2Factor, so 40 plus 30 gives 70. The
        // 8-to-10 and 0-to-8 bands share one formula, and a negative rate matches no band and
        // returns 0.
        if (!phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("igel"))
        {
            if (phys.actualRespRate >= 10 && phys.actualRespRate <= 20)
            {
                calculatedETCO2 = etco2;
            }
            else if (phys.actualRespRate < 10 && phys.actualRespRate >= 8)
            {
                calculatedETCO2 = Mathf.Clamp(etco2 + (10 - phys.actualRespRate) * 2, 2, 100);
            }
            else if (phys.actualRespRate < 8 && phys.actualRespRate > 0)
            {
                calculatedETCO2 = Mathf.Clamp(etco2 + (10 - phys.actualRespRate) * 2, 2, 100);
            }
            else if (phys.actualRespRate > 20)
            {
                calculatedETCO2 = Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 20), 2, 100);
            }
            else if (phys.actualRespRate == 0)
            {
                calculatedETCO2 = Mathf.Clamp(etco2 + etco2Factor, 2, 100);
            }
            return calculatedETCO2;
        }
        // With ett or igel the neutral point is exactly 10 breaths. Below it, 2 are added per
        // missing breath, so 0 breaths with baseline 40 gives 60. Above it, 1 is subtracted per
        // extra breath, so 16 gives 34.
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
        return 0;
    }
    #region CalculatePhysiology
    /// <summary>
    /// Runs the steps in an order the later ones rely on. Heart rate comes first because breathing,
    /// pressure and saturation test phys.heartRate for zero. Pressure and saturation come before
    /// consciousness because CalculateLOC reads bpSystolic and spo2. CalculateHeartRate reads
    /// oxygenReserve before CalculateOxygenSaturation updates it, so the oxygen-driven rise lags
    /// the reserve by one call.
    /// </summary>
    public void SimulatePhysiology()
    {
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
    /// Builds an offset from each matching entry in phys.drugsList and from oxygen debt, so several
    /// drugs add up. It then sets phys.heartRate to the patientData baseline plus that offset,
    /// rounded and clamped to 0..240.
    /// </summary>
    void CalculateHeartRate()
    {
        // An arrest rhythm holds the live rate at zero.
        if (phys.heartRate == 0 && (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF" || phys.currentRhythm == "Asystole" || phys.currentRhythm == "cpr"))
        {
            return;
        }
        float adjustedHeartRate = 0;
        foreach (Drug drug in phys.drugsList)
        {
            // Pump epinephrine is banded by dose against weight-scaled cut-offs and adds a share
            // of the gap between baseline and 160. At 80 kg the top cut-off is 0.00019 × 80 / 6,
            // about 0.00253. A dose at or above it with baseline 80 adds the whole gap of 80,
            // giving 160, and the next band adds half, giving 120. Doses below the lowest cut-off
            // add nothing.
            if (drug.drugName == "Epinephrine" && drug.route == "Pump")
            {
                if (drug.currentDose >= 0.00019f * weight / 6)
                {
                    adjustedHeartRate = adjustedHeartRate + 160 - phys.patientData["heartRate"];
                }
                else if (drug.currentDose >= 0.00014f * weight / 6)
                {
                    adjustedHeartRate = adjustedHeartRate + (160 - phys.patientData["heartRate"]) / 2f;
                }
                else if (drug.currentDose >= 0.00012f * weight / 6)
                {
                    adjustedHeartRate = adjustedHeartRate + (160 - phys.patientData["heartRate"]) / 3f;
                }
                else if (drug.currentDose >= 0.00011f * weight / 6)
                {
                    adjustedHeartRate = adjustedHeartRate + (160 - phys.patientData["heartRate"]) / 4f;
                }
                else if (drug.currentDose >= 0.00009f * weight / 6)
                {
                    adjustedHeartRate = adjustedHeartRate + (160 - phys.patientData["heartRate"]) / 5f;
                }
                else if (drug.currentDose >= 0.00008f * weight / 6)
                {
                    adjustedHeartRate = adjustedHeartRate + (160 - phys.patientData["heartRate"]) / 6f;
                }
                else if (drug.currentDose >= 0.00006f * weight / 6)
                {
                    adjustedHeartRate = adjustedHeartRate + (160 - phys.patientData["heartRate"]) / 7f;
                }
                else if (drug.currentDose >= 0.00004f * weight / 6)
                {
                    adjustedHeartRate = adjustedHeartRate + (160 - phys.patientData["heartRate"]) / 8f;
                }
                else if (drug.currentDose >= 0.00002f * weight / 6)
                {
                    adjustedHeartRate = adjustedHeartRate + (160 - phys.patientData["heartRate"]) / 9f;
                }
                else if (drug.currentDose >= 0.00001f * weight / 6)
                {
                    adjustedHeartRate = adjustedHeartRate + (160 - phys.patientData["heartRate"]) / 10f;
                }
            }
            else if (drug.drugName == "Norepinephrine" && drug.route == "Pump")
            {
                // Norepinephrine is converted to a per-weight figure. Below 0.0003 it slows the
                // rate by 3, from 0.0005 to under 0.001 it adds 5, and from 0.001 up it adds 10.
                // From 0.0003 to under 0.0005 the rate is unchanged.
                float weightDose = (drug.currentDose / weight * 6);
                if (weightDose < 0.0003)
                {
                    adjustedHeartRate = adjustedHeartRate - 3;
                }
                if (weightDose >= 0.0003)
                {
                    //vasoconstriction
                }
                if (weightDose >= 0.0005 && weightDose < 0.001f)
                {
                    adjustedHeartRate = adjustedHeartRate + 5f;
                }
                else if (weightDose >= 0.001f)
                {
                    adjustedHeartRate = adjustedHeartRate + 10f;
                }
            }
            else if (drug.drugName == "Dopamine" && drug.route == "Pump")
            {
                // Dopamine scales the gap to 160 linearly with dose × 6 / weight × 22.8, with no
                // band or cap before the final clamp to 240.
                adjustedHeartRate = adjustedHeartRate + (160 - phys.patientData["heartRate"]) * (((drug.currentDose * 6) / weight) * 22.8f);
            }
            else if (drug.drugName == "Salbutamol" || drug.drugName == "Albuterol")
            {
                // Salbutamol or Albuterol adds up to 30% of the gap to 160, reached at a dose of
                // 1. Baseline 80 with dose 0.5 adds 12, and any dose of 1 or more adds 24.
                adjustedHeartRate = adjustedHeartRate + (160 - phys.patientData["heartRate"]) * (Mathf.Clamp(drug.currentDose, 0, 1f) * 0.3f);
            }
            else if (drug.drugName == "Lorazepam")
            {
                // Lorazepam at 0.8 or more slows the rate by a tenth of baseline, at most 5. The
                // 1.8 band takes the same amount, so a larger dose slows it no further.
                if (drug.currentDose >= 1.8f)
                {
                    adjustedHeartRate = adjustedHeartRate - Mathf.Clamp(phys.patientData["heartRate"] / 10f, 0, 5f);
                }
                else if (drug.currentDose >= 0.8f)
                {
                    adjustedHeartRate = adjustedHeartRate - Mathf.Clamp(phys.patientData["heartRate"] / 10f, 0, 5f);
                }
            }
        }
        // Once the reserve falls under 100, the rate rises by the whole distance from
        // maxOxygenReserve times spo2TachycardiaFactor. With a maximum of 120 and factor 1, a
        // reserve of 99 adds 21 at once and a reserve of 60 adds 60.
        if (phys.oxygenReserve < 100)
        {
            adjustedHeartRate = adjustedHeartRate + (phys.maxOxygenReserve - phys.oxygenReserve) * phys.patientData["spo2TachycardiaFactor"];
        }

        // The current CarotidMassage drop is taken off last, before rounding and clamping.
        adjustedHeartRate = adjustedHeartRate - phys.patientData["vagalPulseDrop"];
        phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + adjustedHeartRate), 0, 240);
    }
    /// <summary>
    /// Sums drug, fluid and vagal offsets and applies them to the baseline systolic, clamped to
    /// 0..220. It then derives diastolic from phys.pulsePressure and sets the wrist pulses from the
    /// result.
    /// </summary>
    void CalculateBloodPressure()
    {
        float adjustedBP = 0;
        //ONLY ENABLE DIASTOLIC CHANGES IF DRUG/CONDITION ----- INCREASES PULSE PRESSURE
        //ONLY ENABLE DIASTOLIC CHANGES IF DRUG/CONDITION ----- INCREASES PULSE PRESSURE
        //ONLY ENABLE DIASTOLIC CHANGES IF DRUG/CONDITION ----- INCREASES PULSE PRESSURE
        bool hasCPAP = false;
        if (phys.appliedItems.ContainsKey("cpap"))
        {
            hasCPAP = true;
        }
        foreach (Drug drug in phys.drugsList)
        {
            // Fentanyl and Morphine are first reduced by any Naloxone in the list, never below
            // zero or above the original dose. Naloxone cancels a tenth of its dose of fentanyl
            // but ten times its dose of morphine. Fentanyl 0.1 with naloxone 0.4 leaves 0.06,
            // lowering systolic by 6, and morphine 5 with naloxone 0.4 leaves 1, lowering it by
            // 2.2.
            if (drug.drugName == "Fentanyl")
            {
                float fentanylDose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        fentanylDose = Mathf.Clamp(fentanylDose - (drug2.currentDose / 10), 0, drug.currentDose);
                    }
                }
                adjustedBP = adjustedBP - (fentanylDose / 0.01f);
            }
            else if (drug.drugName == "Morphine")
            {
                float morphineDose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        morphineDose = Mathf.Clamp(morphineDose - (drug2.currentDose * 10), 0, drug.currentDose);
                    }
                }
                adjustedBP = adjustedBP - (morphineDose * 2.2f);
            }
            else if (drug.drugName == "NitroSpray")
            {
                // NitroSpray lowers systolic by 80 per unit of dose, so 0.4 drops it by 32;
                // Midazolam lowers it by half its dose.
                adjustedBP = adjustedBP - (drug.currentDose * 80);
            }
            else if (drug.drugName == "Midazolam")
            {
                adjustedBP = adjustedBP - (drug.currentDose / 2f);
            }
            else if (drug.drugName == "Salbutamol" || drug.drugName == "Albuterol")
            {
                // Salbutamol adds a quarter of the gap to 220 whatever the dose, so baseline 120
                // gains 25.
                adjustedBP = adjustedBP + ((220 - phys.patientData["bpSystolic"]) / 4);
            }
            else if (drug.drugName == "Lorazepam")
            {
                // The two Lorazepam bands stack. At 0.8 or more systolic falls by a tenth of
                // baseline capped at 6, and at 1.8 or more by a further tenth capped at 10.
                // Baseline 120 therefore falls by 6 and then by 16 in total.
                if (drug.currentDose >= 0.8f)
                {
                    adjustedBP = adjustedBP - Mathf.Clamp(phys.patientData["bpSystolic"] / 10f, 0, 6);
                }
                if (drug.currentDose >= 1.8f)
                {
                    adjustedBP = adjustedBP - Mathf.Clamp(phys.patientData["bpSystolic"] / 10f, 0, 10);
                }

            }
            else if (drug.drugName == "Epinephrine" && drug.route == "Pump")
            {
                // Pump epinephrine uses the same weight-scaled bands as in CalculateHeartRate but
                // closes the gap to 220. The top band takes baseline 120 to 220, and the second
                // band takes it to 170.
                if (drug.currentDose >= 0.00019f * weight / 6)
                {
                    adjustedBP = adjustedBP + 220 - phys.patientData["bpSystolic"];
                }
                else if (drug.currentDose >= 0.00014f * weight / 6)
                {
                    adjustedBP = adjustedBP + (220 - phys.patientData["bpSystolic"]) / 2f;
                }
                else if (drug.currentDose >= 0.00012f * weight / 6)
                {
                    adjustedBP = adjustedBP + (220 - phys.patientData["bpSystolic"]) / 3f;
                }
                else if (drug.currentDose >= 0.00011f * weight / 6)
                {
                    adjustedBP = adjustedBP + (220 - phys.patientData["bpSystolic"]) / 4;
                }
                else if (drug.currentDose >= 0.00009f * weight / 6)
                {
                    adjustedBP = adjustedBP + (220 - phys.patientData["bpSystolic"]) / 5f;
                }
                else if (drug.currentDose >= 0.00008f * weight / 6)
                {
                    adjustedBP = adjustedBP + (220 - phys.patientData["bpSystolic"]) / 6;
                }
                else if (drug.currentDose >= 0.00006f * weight / 6)
                {
                    adjustedBP = adjustedBP + (220 - phys.patientData["bpSystolic"]) / 7f;
                }
                else if (drug.currentDose >= 0.00004f * weight / 6)
                {
                    adjustedBP = adjustedBP + (220 - phys.patientData["bpSystolic"]) / 8;
                }
                else if (drug.currentDose >= 0.00002f * weight / 6)
                {
                    adjustedBP = adjustedBP + (220 - phys.patientData["bpSystolic"]) / 9f;
                }
                else if (drug.currentDose >= 0.00001f * weight / 6)
                {
                    adjustedBP = adjustedBP + (220 - phys.patientData["bpSystolic"]) / 10;
                }

            }
            else if (drug.drugName == "Norepinephrine" && drug.route == "Pump")
            {
                // Norepinephrine and Dopamine scale the gap to 220 linearly with dose per weight.
                // At 80 kg a norepinephrine dose of 0.01 gives a factor of about 0.59, so baseline
                // 120 gains about 59.
                adjustedBP = adjustedBP + ((220 - phys.patientData["bpSystolic"])) * ((drug.currentDose / weight) * 4699f);
            }
            else if (drug.drugName == "Dopamine" && drug.route == "Pump")
            {
                adjustedBP = adjustedBP + ((220 - phys.patientData["bpSystolic"])) * (((drug.currentDose * 6) / weight) * 6);
            }
        }
        // IV fluid adds ivFluid × fluidfactor, capped at 25; with factor 0.02, 1250 units or more
        // reach the cap.
        if (phys.ivFluid > 0)
        {
            adjustedBP = adjustedBP + Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"], 0, 25);
        }
        adjustedBP = adjustedBP - phys.patientData["vagalBPDrop"];

        // Diastolic is systolic minus phys.pulsePressure, floored at 0 and never above systolic;
        // nothing in this method changes pulse pressure.
        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp((phys.patientData["bpSystolic"] + adjustedBP), 0, 220));
        phys.bpDiastolic = Mathf.Clamp((phys.bpSystolic - phys.pulsePressure), 0, phys.bpSystolic);
        // With no heart rate both pressures read 0, whatever the drugs.
        if (phys.heartRate == 0)
        {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        // Below 90 systolic the wrist pulses are forced absent. At 90 or above they return to this
        // component's defaults, and then phys.Tourniquet runs.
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
    /// Credits delivered breaths to the oxygen reserve and takes off the per-call drain. It then
    /// scales baseline saturation plus supplemental oxygen by how far the reserve is below 100.
    /// </summary>
    void CalculateOxygenSaturation()
    {

        float o2Additive = 0;
        // Only one oxygen source counts, checked in the order nrb, nasal_cannula, nebulizer. Flow
        // is capped at 6 for the cannula and 10 for the nebulizer, and the NRB flow is used as
        // set.
        if (phys.appliedItems.ContainsKey("nrb"))
        {
            NRBApplied o2nrbApplied = phys.appliedItems["nrb"].GetComponent<NRBApplied>();
            o2Additive = (o2nrbApplied.flowRate * phys.patientData["oxygenEffectiveness"]);
        }
        else if (phys.appliedItems.ContainsKey("nasal_cannula"))
        {
            NasalCannulaApplied o2nasalApplied = phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>();
            o2Additive = (Mathf.Clamp(o2nasalApplied.flowRate, 0, 6) * phys.patientData["oxygenEffectiveness"]);

        }
        else if (phys.appliedItems.ContainsKey("nebulizer"))
        {
            NebulizerApplied o2nebApplied = phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>();
            o2Additive = (Mathf.Clamp(o2nebApplied.flowRate, 0, 10) * phys.patientData["oxygenEffectiveness"]);
        }
        else if (phys.appliedItems.ContainsKey("cpap"))
        {
        }
        // With no heart rate, breaths count only during 30:2 CPR or unpaused continuous CPR;
        // otherwise the pending breathEffectiveness is thrown away.
        if (phys.heartRate == 0 && (!phys.appliedItems.ContainsKey("cpr_thirtytotwo")))
        {
            if (!phys.appliedItems.ContainsKey("cpr_continuous") || phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause)
            {

                phys.breathEffectiveness = 0;
            }
        }
        // Breaths delivered since the last call are credited once, and the accumulator is reset so
        // each breath adds to the reserve a single time.
        phys.oxygenReserve += phys.breathEffectiveness;
        phys.breathEffectiveness = 0;
        // Under 30:2 CPR the drain is halved by integer division, so a factor of 2 drains 1 and a
        // factor of 1 drains nothing.
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            phys.oxygenReserve -= (phys.oxygenReserveFactor / 2);
        }
        else
        {
            phys.oxygenReserve -= phys.oxygenReserveFactor;
        }
        phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, phys.maxOxygenReserve);
        float multiplier;
        // Reserve 80, baseline 96 and an NRB at 15 with effectiveness 1 give (96 + 15) × 0.8 =
        // 88.8, shown as 89. At a reserve of 100 or more the same inputs clamp to 100.
        if (phys.oxygenReserve < 100)
        {
            multiplier = phys.oxygenReserve / 100f;
        }
        else
        {
            multiplier = 1;
        }
        phys.spo2 = Mathf.Round(Mathf.Clamp((phys.patientData["spo2"] * multiplier) + (o2Additive * multiplier), 0, 100));
    }
    /// <summary>
    /// Totals a sedation score from drugs and derives a candidate level from glucose, sedation,
    /// pressure and saturation. It lets that candidate only worsen relative to the LOC field and
    /// calls phys.ChangeLOC when the result differs.
    /// </summary>
    void CalculateLOC()
    {
        string newLOC = LOC;
        // The score is rebuilt from zero on each call and stored in phys.sedationLevel, so it
        // falls as drug doses fall.
        int sedationLevel = 0;
        //DRUGS AFFECTING LOC
        foreach (Drug drug in phys.drugsList)
        {
            // Fentanyl counts one point per 0.05 left after naloxone, capped at 10, so 0.1 scores
            // 2. Morphine counts one per 3, so 6 scores 2.
            if (drug.drugName == "Fentanyl")
            {
                float fentanylDose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        fentanylDose = Mathf.Clamp(fentanylDose - (drug2.currentDose / 10), 0, drug.currentDose);
                    }
                }
                sedationLevel = sedationLevel + Mathf.Clamp(Mathf.RoundToInt(fentanylDose / 0.05f), 0, 10);
            }
            else if (drug.drugName == "Morphine")
            {
                float morphineDose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        morphineDose = Mathf.Clamp(morphineDose - (drug2.currentDose * 10), 0, drug.currentDose);
                    }
                }
                sedationLevel = sedationLevel + Mathf.Clamp(Mathf.RoundToInt(morphineDose / 3), 0, 10);
            }
            else if (drug.drugName == "Ketamine")
            {
                // Above 0.7 times weight, ketamine adds 10, which alone reaches fullSedation.
                // Above 0.5 times weight it adds 4, which alone reaches dissociationSedation. At
                // 80 kg those cut-offs are 56 and 40.
                if (drug.currentDose > 0.70 * weight)  //Apnoeic ketamine
                {
                    sedationLevel = sedationLevel + 10;
                }
                else if (drug.currentDose > 0.50 * weight)  //Depth of sedation/intubation ketamine
                {
                    sedationLevel = sedationLevel + 4;
                }
            }
            else if (drug.drugName == "Midazolam")//treat as continuous sedation without intervention
            {
                // Midazolam scores its rounded dose up to 10; Haloperidol scores half its dose,
                // rounded, up to 3.
                sedationLevel = sedationLevel + Mathf.Clamp(Mathf.RoundToInt(drug.currentDose), 0, 10);
            }
            else if (drug.drugName == "Haloperidol")
            {
                sedationLevel = sedationLevel + Mathf.Clamp(Mathf.RoundToInt(drug.currentDose / 2), 0, 3);
            }
        }
        phys.sedationLevel = sedationLevel;

        // Glucose sets the first candidate: 3.5 or more gives Alert, and 2.5 to under 3.5 gives
        // Verbal. Any other glucose leaves the candidate at the field value.
        if (newLOC != "Alert")
        {
            if (phys.glucose >= 3.5f)
            {
                newLOC = "Alert";
            }
        }
        if (newLOC != "Verbal")
        {
            if (phys.glucose < 3.5f && phys.glucose >= 2.5f)
            {
                newLOC = "Verbal";
            }
        }
        // This test passes for any Alert or Verbal candidate. Sedation at or above
        // dissociationSedation, glucose from 2 to under 2.5, or systolic at or below BPPain then
        // gives Pain.
        if (newLOC == "Alert" || (newLOC == "Verbal" && newLOC != "Pain"))
        {
            if (phys.sedationLevel >= phys.patientData["dissociationSedation"])
            {
                newLOC = "Pain";
            }
            else if (phys.glucose < 2.5f && phys.glucose >= 2f)
            {
                newLOC = "Pain";
            }
            else if (phys.bpSystolic <= phys.patientData["BPPain"])
            {
                newLOC = "Pain";
            }
        }
        // Unresponsive overrides the earlier steps when glucose is under 2, sedation reaches
        // fullSedation, glucose is at or below lowGlucoseLevel, systolic is at or below
        // BPUnresponsive, or saturation is at or below oxygenSatUnresponsive.
        if (newLOC != "Unresponsive")
        {
            if (phys.glucose < 2f)
            {
                newLOC = "Unresponsive";
            }
            else if (phys.sedationLevel >= phys.patientData["fullSedation"])
            {
                newLOC = "Unresponsive";
            }
            else if (newLOC != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"])
            {
                newLOC = "Unresponsive";
            }
            else if (phys.bpSystolic <= phys.patientData["BPUnresponsive"])
            {
                newLOC = "Unresponsive";
            }
            else if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"])
            {
                newLOC = "Unresponsive";
            }
        }


        // The ratchet compares against GetLOC, the LOC field. An Unresponsive field keeps
        // Unresponsive, a Pain field turns Alert or Verbal into Pain, and a Verbal field turns
        // Alert into Verbal. While the field reads Alert any result passes, so a patient whose
        // glucose recovers can return to Alert.
        if (GetLOC() == "Unresponsive")
        {
            newLOC = "Unresponsive";
        }
        else if (GetLOC() == "Pain" && (newLOC == "Alert" || newLOC == "Verbal"))
        {
            newLOC = "Pain";
        }
        else if (GetLOC() == "Verbal" && newLOC == "Alert") //can only become verbal from baseline altered LOC
        {
            newLOC = "Verbal";
        }

        if (newLOC != LOC)
        {
            phys.ChangeLOC(newLOC);
        }
    }
    /// <summary>
    /// Decides paralysis from neuromuscular blocker doses and acts only when the state changes. On
    /// a change it saves or restores the breathing rate and stops or restarts phys's Breathing
    /// coroutine by name.
    /// </summary>
    void CalculateParalyzed()
    {
        bool paralyzed = false;
        foreach (Drug drug in phys.drugsList)
        {
            // Thresholds are per kilogram: at 80 kg rocuronium needs 12 and succinylcholine 32.
            // Rocuronium reads phys.weight and succinylcholine this class's weight, which
            // InitializeScenario sets to the same value.
            if (drug.drugName == "Rocuronium" && drug.currentDose >= 0.15f * phys.weight)
            {
                paralyzed = true;
            }
            else if (drug.drugName == "Succinylcholine" && drug.currentDose >= 0.4f * weight)
            {
                paralyzed = true;
            }
            else
            {
                // Other drugs leave the flag as it is.
            }
        }
        if (paralyzed != phys.paralyzed)
        {
            // On release, the saved rate is written back before Breathing restarts. On onset, the
            // current baseline is saved before it is zeroed, so release restores what the patient
            // had. Because Code zeroes paralyzedRespRate, a coded patient coming off paralysis
            // stays at 0.
            if (!paralyzed)
            {
                phys.patientData["respRate"] = paralyzedRespRate;
                respRate = paralyzedRespRate;
                phys.respRate = phys.patientData["respRate"];
                phys.StartCoroutine("Breathing");
            }
            if (paralyzed)
            {
                paralyzedRespRate = phys.patientData["respRate"];
                respRate = 0;
                phys.patientData["respRate"] = 0;
                phys.respRate = 0;
                phys.StopCoroutine("Breathing");
            }
            phys.paralyzed = paralyzed;
        }
    }
    /// <summary>
    /// Sets phys.respRate to the patientData baseline, which paralysis and Code zero, or to 0
    /// whenever the heart rate is 0. The adjustment term stays 0, so no drug changes breathing in
    /// this method.
    /// </summary>
    void CalculateRespRate()
    {
        int adjustedRespRate = 0;
        if (phys.heartRate == 0)
        {
            phys.respRate = 0;
        }
        else
        {
            phys.respRate = phys.patientData["respRate"] + adjustedRespRate;
        }

    }
    /// <summary>
    /// Subtracts drug relief from the patientData pain baseline and clamps to 0..10. With
    /// painMedEffectiveness 3, fentanyl 0.05 after naloxone removes round(3 × 2) = 6, morphine 2
    /// removes 6, midazolam 5 removes 6, and ketamine above 0.2 times weight removes 12.
    /// </summary>
    void CalculatePain()
    {
        float adjustedPain = 0;
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Fentanyl")
            {
                float fentanylDose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        fentanylDose = Mathf.Clamp(fentanylDose - (drug2.currentDose / 10), 0, drug.currentDose);
                    }
                }
                adjustedPain = adjustedPain - Mathf.Round(phys.patientData["painMedEffectiveness"] * (fentanylDose / 0.025f));
            }
            else if (drug.drugName == "Morphine")
            {
                float morphineDose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        morphineDose = Mathf.Clamp(morphineDose - (drug2.currentDose * 10), 0, drug.currentDose);
                    }
                }
                adjustedPain = adjustedPain - Mathf.Round(phys.patientData["painMedEffectiveness"] * (morphineDose));
            }
            else if (drug.drugName == "Midazolam")
            {
                adjustedPain = adjustedPain - Mathf.Round(phys.patientData["painMedEffectiveness"] * (drug.currentDose / 2.5f));
            }
            else if (drug.drugName == "NitroSpray")
            {
                // Nitro relief grows with dose up to nitroRelief, reached at 0.4; with nitroRelief
                // 4, a dose of 0.2 removes 2.
                adjustedPain = adjustedPain - Mathf.Clamp((drug.currentDose / 0.4f) * phys.patientData["nitroRelief"], 0, phys.patientData["nitroRelief"]);
            }
            else if (drug.drugName == "Ketamine" && drug.currentDose > 0.2f * weight)
            {
                adjustedPain = adjustedPain - (phys.patientData["painMedEffectiveness"] * 4);
            }
        }
        // The baseline here is patientData painScale, which Pacing can raise to 8 and later
        // restore.
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + adjustedPain, 0, 10));
    }
    /// <summary>
    /// Adds morphine and subtracts dimenhydrinate and phys.nauseaReduced from the baseline, clamped
    /// to 0..10. It then rolls once to decide between vomiting and a spoken complaint.
    /// </summary>
    void CalculateNausea()
    {
        float adjustedNausea = 0;
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Morphine")
            {
                adjustedNausea = adjustedNausea + drug.currentDose * phys.patientData["painMedNausea"];
            }
            else if (drug.drugName == "Dimenhydrinate")
            {
                // Dimenhydrinate counts up to 50, with each 25 removing antiemeticEffectiveness,
                // so 50 with effectiveness 5 removes 10.
                adjustedNausea = adjustedNausea - (Mathf.Clamp(drug.currentDose, 0, 50) / 25) * phys.patientData["antiemeticEffectiveness"];
            }
        }
        adjustedNausea = adjustedNausea - phys.nauseaReduced;
        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + adjustedNausea), 0, 10);
        // Integer Random.Range returns 1 to 49, so at nausea 10 vomiting has a 5 in 49 chance per
        // call. Rolls of 1 to 5 at nausea 10 all go to vomiting, so the four spoken complaints
        // occur only at nausea 5 to 9. Each needs its own roll of 1 to 4, and only while phys.LOC
        // is Alert.
        int random = UnityEngine.Random.Range(1, 50);
        if (phys.nausea == 10 && random <= 5)
        {
            phys.Vomit();
        }
        else
        {
            if (phys.nausea >= 5)
            {
                if (phys.LOC == "Alert")
                {
                    if (random == 1)
                    {
                        phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                        phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice");
                    }
                    if (random == 2)
                    {
                        phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                        phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice");
                    }
                    if (random == 3)
                    {
                        phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                        phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice");
                    }
                    if (random == 4)
                    {
                        phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                        phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice");
                    }
                }
            }
        }

    }
    /// <summary>
    /// Moves phys.etco2 toward GetETCO2 by a random step of 1 to 4 per call, so a reading of 40
    /// with a target of 48 and a step of 3 becomes 43. An ETT at or beyond maxTubeDepth skips the
    /// easing and jumps straight to half the target.
    /// </summary>
    void CalculateEndTidal()
    {
        if (phys.appliedItems.ContainsKey("ett"))
        {
            if (phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"])
            {
                phys.etco2 = Mathf.RoundToInt(0.5f * GetETCO2());
            }
            else
            {
                phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), Random.Range(1, 5));
            }
        }
        else
        {
            phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), Random.Range(1, 5));
        }
    }
    /// <summary>
    /// Codes the patient on oxygen exhaustion or a sustained fast rate, then relabels sinus rhythms
    /// from the new heart rate.
    /// </summary>
    void CalculateRhythm()
    {
        // A reserve at or below oxygenReserveLimit codes the patient unless an arrest rhythm or
        // cpr is already set. This check takes precedence over the fast-rate check in the same
        // call.
        if (phys.oxygenReserve <= phys.patientData["oxygenReserveLimit"])
        {
            if (phys.currentRhythm != "VTach" &&
                phys.currentRhythm != "CoarseVF" &&
                phys.currentRhythm != "FineVF" &&
                phys.currentRhythm != "Asystole" &&
                phys.currentRhythm != "cpr")
            {
                Code();
            }
        }
        else if (phys.heartRate > 160)
        {
            // Above 160, a counter in phys.svtLimit climbs each call: by 1 over 160, 2 over 180
            // and 4 over 200. The patient is coded on any call where the counter already exceeds
            // patientData svtLimit, because the comparison comes before the increase. From 0 at a
            // rate of 210, the counter reads 0, 4 and 8, so the third call codes.
            if (phys.svtLimit > phys.patientData["svtLimit"])
            {
                Code();
            }
            phys.svtLimit = phys.svtLimit + 1;
            if (phys.heartRate > 180)
            {
                phys.svtLimit = phys.svtLimit + 1;
            }
            if (phys.heartRate > 200)
            {
                phys.svtLimit = phys.svtLimit + 2;
            }
        }

        // A SinusTach rate of 150 or more becomes SVT. An NSR rate above sinusLimit becomes
        // SinusTach only while below 150, so an NSR patient reaching 150 in one call keeps the NSR
        // label until the rate drops back under 150.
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
    /// <summary>
    /// Stops breathing in every place it is stored, including the saved paralysis rate, so neither
    /// CalculateRespRate nor the end of paralysis can bring it back. Heart rate and rhythm are left
    /// to other steps.
    /// </summary>
    public void Code()
    {
        paralyzedRespRate = 0;
        phys.respRate = 0;
        respRate = 0;
        phys.patientData["respRate"] = 0;
    }
    /// <summary>
    /// Queues NSR on the lifepak item, sets the rate to 60 and replaces both the baseline and live
    /// end-tidal with a value from 60 to 89. The lifepak must be in phys.appliedItems or the
    /// indexer throws.
    /// </summary>
    void ROSC()
    {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().nextRhythm = "NSR";
        phys.heartRate = 60;
        int etco2 = Random.Range(60, 90);
        this.etco2 = etco2;
        phys.etco2 = etco2;
        phys.NewStealthEvent("Return of Sponeantous Circulation", "ROSC");
    }
    /// <summary>
    /// Replaces the twelve lead entries, labels and draws NSR, and calls StopAllCoroutines. That
    /// cancels any pending RhythmTimer step and any running Adenosine coroutine on this component.
    /// </summary>
    public void NSR()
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
        phys.currentRhythm = "NSR";
        // Each rhythm method indexes phys.appliedItems["lifepak"] directly, so it throws unless
        // that item is applied.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("NSR");
        StopAllCoroutines();
    }
    /// <summary>
    /// Writes the same lead strings as NSR but labels and draws SVT. Like NSR, it stops this
    /// component's coroutines, which ends any pending VTach-to-asystole countdown.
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
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("SVT");
        StopAllCoroutines();
    }
    /// <summary>
    /// Sets the lead and report entries and starts a 20-second countdown to CoarseVF. CoarseVF and
    /// FineVF each start the next 20-second step, so an untreated chain reaches Asystole about 60
    /// seconds after this call. NSR or SVT can stop it first, and so can a cpr rhythm at any step.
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
        StartCoroutine(RhythmTimer(20, "CoarseVF"));
    }
    /// <summary>
    /// Uses the same lead data as FineVF, draws CoarseVF and schedules FineVF in 20 seconds.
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
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ"; //LeadI, LeadII, and LeadIII
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";

        phys.currentRhythm = "CoarseVF";
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("CoarseVF");
        StartCoroutine(RhythmTimer(20, "FineVF"));
    }
    /// <summary>
    /// Draws FineVF and schedules Asystole, the last step of the countdown.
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
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ"; //LeadI, LeadII, and LeadIII
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";

        phys.currentRhythm = "FineVF";
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("FineVF");
        StartCoroutine(RhythmTimer(20, "Asystole"));
    }
    /// <summary>
    /// Flattens every lead and zeroes the report. No timer is started, so the countdown ends here.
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
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ"; //LeadI, LeadII, and LeadIII
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Asystole";
        ecgData["Interpretation2"] = "";

        phys.currentRhythm = "Asystole";
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Asystole");
    }
    /// <summary>
    /// Rewrites the chest findings, so later Inspect and Palpate calls on male_chest return the new
    /// text for the rest of the run.
    /// </summary>
    public void CPR()
    {
        inspectData["male_chest"] = "Obvious chest wall deformity";
        palpateData["male_chest"] = "Crepitus present, chest wall unstable";
    }
    /// <summary>
    /// Sets the tutorial bar's pulse-check flag, which is all this scenario does on a pulse check.
    /// </summary>
    public void PulseCheck()
    {
        tutorialBar.pulseChecked = true;
    }
    /// <summary>
    /// Only draws the Shock trace; neither shock handler changes phys.currentRhythm or the heart
    /// rate.
    /// </summary>
    public void Cardiovert(float joules)
    {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }
    public void Yankauer()
    {

    }
    public void Defibrillate(float joules)
    {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }
    /// <summary>
    /// Waits rhythmTime seconds, then calls the method named by nextRhythm. If phys.currentRhythm
    /// reads cpr at that moment, nothing is called and the chain stops. A name other than VTach,
    /// CoarseVF, FineVF or Asystole also does nothing. StopAllCoroutines in NSR or SVT cancels the
    /// wait.
    /// </summary>
    IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
    {
        yield return new WaitForSeconds(rhythmTime);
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
    /// For each of six pump drugs, logs a start event with the first dose and records the name in
    /// infusionsList, so later calls for the same drug log nothing. Other names are ignored. Drug
    /// effects come from phys.drugsList in the Calculate methods, not from this list.
    /// </summary>
    public void PumpMedication(string medication, float dose)
    {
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
    /// <summary>
    /// Adenosine starts the Adenosine coroutine. Dextrose adds the metabolized amount with glucose
    /// clamped to 0..20, so 2.0 plus 1.5 reaches 3.5, and the next CalculateLOC can return Alert.
    /// </summary>
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    {
        if (medication == "Activated Charcoal")
        {
        }
        else if (medication == "Adenosine")
        {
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
            phys.glucose = phys.glucose + metabolized;
            phys.glucose = Mathf.Clamp(phys.glucose, 0, 20);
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
    /// Needs an applied lifepak item. When pacing captures at 60 or more, the pain history answers
    /// are rewritten and the baseline pain is set to 8, only on the first such call because the
    /// guard tests the original no-pain wording. The report entries are set on every capturing
    /// call. Turning pacing off restores painScale in patientData and phys, but the rewritten
    /// answers stay.
    /// </summary>
    public void Pacing(bool isPacing)
    {
        lifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
        if (isPacing && lifepak.calculatedHR >= 60)
        {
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

            ecgData["PR"] = "PR 0.000s";
            ecgData["QRS"] = "QRS 0.00";
            ecgData["QT"] = "0.000s/0.000s";
            ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ"; //LeadI, LeadII, and LeadIII
            ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular paced rhythm";
            ecgData["Interpretation2"] = "";
        }
        if (!isPacing)
        {
            phys.patientData["painScale"] = painScale;
            phys.painScale = painScale;
        }
    }
    /// <summary>
    /// Shows asystole at once, resets the baseline heart rate to 72, waits 2 to 4 seconds and then
    /// shows NSR. A call to NSR or SVT during the wait cancels the coroutine, leaving the rhythm
    /// they set.
    /// </summary>
    public IEnumerator Adenosine(float dose)
    {
        LifePakApplied myLifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
        phys.currentRhythm = "Asystole";
        myLifepak.CreateECG("Asystole");
        phys.patientData["heartRate"] = 72;
        yield return new WaitForSeconds(Random.Range(2f, 4f));
        phys.currentRhythm = "NSR";
        myLifepak.CreateECG("NSR");
        yield return null;
    }
    /// <summary>
    /// Returns true only when aspiration was present, after resetting all eight lung-sound zones to
    /// normal and clearing phys.aspiration. Otherwise it only sets deepSuctioned and returns false.
    /// </summary>
    public bool DeepSuction()
    {
        deepSuctioned = true;
        if (phys.aspiration)
        {
            phys.lungSounds["upper_left_inspiration"] = "normal_inspiration";
            phys.lungSounds["upper_right_inspiration"] = "normal_inspiration";
            phys.lungSounds["lower_left_inspiration"] = "normal_inspiration";
            phys.lungSounds["lower_right_inspiration"] = "normal_inspiration";

            phys.lungSounds["upper_left_expiration"] = "normal_expiration";
            phys.lungSounds["upper_right_expiration"] = "normal_expiration";
            phys.lungSounds["lower_left_expiration"] = "normal_expiration";
            phys.lungSounds["lower_right_expiration"] = "normal_expiration";
            phys.aspiration = false;
            return true;
        }
        return false;
    }
    public void Vagal()
    {

    }

    /// <summary>
    /// Ramps the vagal drops up in one-second steps, holds them, then ramps them back down.
    /// CalculateHeartRate and CalculateBloodPressure subtract the current values on each call.
    /// </summary>
    IEnumerator CarotidMassage()
    {
        // Integer Random.Range gives a pressure drop of 20 to 49 and a pulse drop of 10 to 29.
        // Each step adds a thirtieth of its total, so a 30 drop rises by 1 per second and both
        // reach their totals around step 30.
        float totalBPDrop = Random.Range(20, 50);
        float totalPulseDrop = Random.Range(10, 30);
        float bpDrop = 0;
        float pulseDrop = 0;
        while (bpDrop < totalBPDrop && pulseDrop < totalPulseDrop)
        {
            bpDrop = bpDrop + totalBPDrop / 30;
            phys.patientData["vagalBPDrop"] = bpDrop;
            pulseDrop = pulseDrop + totalPulseDrop / 30;
            phys.patientData["vagalPulseDrop"] = pulseDrop;
            yield return new WaitForSeconds(1);
        }
        // The full drop is held for 20 to 34 seconds before the ramp down.
        yield return new WaitForSeconds(Random.Range(20, 35));
        while (bpDrop > 0 && pulseDrop > 0)
        {
            bpDrop = bpDrop - totalBPDrop / 30;
            phys.patientData["vagalBPDrop"] = bpDrop;
            pulseDrop = pulseDrop - totalPulseDrop / 30;
            phys.patientData["vagalPulseDrop"] = pulseDrop;
            yield return new WaitForSeconds(1);
        }
        // The final reset clears any small remainder left by float steps on the way down.
        phys.patientData["vagalBPDrop"] = 0;
        phys.patientData["vagalPulseDrop"] = 0;
        yield return null;
    }
    /// <summary>
    /// Intraosseous access succeeds only at the two shoulders and the two lower legs; any other
    /// site returns false.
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

        return false;
    }
    /// <summary>
    /// Always succeeds in this scenario, whatever the site.
    /// </summary>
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
    /// <summary>
    /// Fixed text, since this patient has nothing in the airway to find.
    /// </summary>
    public string Magill()
    {
        return "No obstructions located";
    }

    #region Question
    /// <summary>
    /// Maps a question key to its display answer. Time answers with the current day of the week
    /// from the system clock, HowOld reads patientAge, and an unknown key returns null.
    /// </summary>
    public string Question(string theQuestion)
    {
        string answer = null;

        if (theQuestion == "WhatHappened")
        {
            answer = question_WhatHappened;
        }
        else if (theQuestion == "Symptoms")
        {
            answer = question_Symptoms;
        }
        else if (theQuestion == "SymptomsStart")
        {
            answer = question_SymptomsStart;
        }
        else if (theQuestion == "Allergies")
        {
            answer = question_Allergies;
        }
        else if (theQuestion == "Medications")
        {
            answer = question_Medications;
        }
        else if (theQuestion == "MedicalConditions")
        {
            answer = question_MedicalConditions;
        }
        else if (theQuestion == "OralIntake")
        {
            answer = question_OralIntake;
        }
        else if (theQuestion == "Location")
        {
            answer = question_Location;
        }
        else if (theQuestion == "Person")
        {
            answer = question_Person;
        }
        else if (theQuestion == "Time")
        {
            answer = System.DateTime.Now.DayOfWeek.ToString();
        }
        else if (theQuestion == "DoingStart")
        {
            answer = question_DoingStart;
        }
        else if (theQuestion == "PainStart")
        {
            answer = question_PainStart;
        }
        else if (theQuestion == "BetterWorse")
        {
            answer = question_BetterWorse;
        }
        else if (theQuestion == "Radiate")
        {
            answer = question_Radiate;
        }
        else if (theQuestion == "DescribePain")
        {
            answer = question_DescribePain;
        }
        else if (theQuestion == "Weigh")
        {
            string temp = weight.ToString();
            string ones = "";
            if (temp.Length == 3)
            {
                string tens = "";
                if (temp.Substring(2, 1) != "0" && temp.Substring(1, 1) != "1")
                {
                    ones = "|" + temp.Substring(2, 1);
                }
                if (temp.Substring(1, 1) != "0" && temp.Substring(1, 1) != "1")
                {
                    tens = "|" + temp.Substring(1, 1) + "0";
                }
                else if (temp.Substring(1, 1) == "1")
                {
                    tens = "|" + temp.Substring(1, 2);
                }
                temp = (temp.Substring(0, 1) + "|hundred" + tens + ones);
            }
            else if (temp.Length == 2)
            {
                if (temp.Substring(1, 1) != "0")
                {
                    ones = "|" + temp.Substring(1, 1);
                }
                temp = (temp.Substring(0, 1) + "0" + ones);
            }
            else if (temp.Length == 1)
            {
                temp = (temp);
            }
            answer = "I weigh " + weight.ToString();
        }
        else if (theQuestion == "HowOld")
        {
            answer = "I am " + phys.patientData["patientAge"] + " years old";
        }

        return answer;
    }
    /// <summary>
    /// Counts every call toward tutorialBar.questionsAsked, including unknown keys that return
    /// null, then returns the pipe-separated spoken answer.
    /// </summary>
    public string QuestionVoice(string theQuestion)
    {
        tutorialBar.questionsAsked++;

        string answer = null;

        if (theQuestion == "WhatHappened")
        {
            answer = voice_WhatHappened;
        }
        else if (theQuestion == "Symptoms")
        {
            answer = voice_Symptoms;
        }
        else if (theQuestion == "SymptomsStart")
        {
            answer = voice_SymptomsStart;
        }
        else if (theQuestion == "Allergies")
        {
            answer = voice_Allergies;
        }
        else if (theQuestion == "Medications")
        {
            answer = voice_Medications;
        }
        else if (theQuestion == "MedicalConditions")
        {
            answer = voice_MedicalConditions;
        }
        else if (theQuestion == "OralIntake")
        {
            answer = voice_OralIntake;
        }
        else if (theQuestion == "Location")
        {
            answer = voice_Location;
        }
        else if (theQuestion == "Person")
        {
            answer = voice_Person;
        }
        else if (theQuestion == "Time")
        {
            answer = System.DateTime.Now.DayOfWeek.ToString();
        }
        else if (theQuestion == "DoingStart")
        {
            answer = voice_DoingStart;
        }
        else if (theQuestion == "PainStart")
        {
            answer = voice_PainStart;
        }
        else if (theQuestion == "BetterWorse")
        {
            answer = voice_BetterWorse;
        }
        else if (theQuestion == "Radiate")
        {
            answer = voice_Radiate;
        }
        else if (theQuestion == "DescribePain")
        {
            answer = voice_DescribePain;
        }
        else if (theQuestion == "Weigh")
        {
            // Spells the weight as spoken tokens. Two digits become tens plus ones, so 85 gives
            // 80|5 and 70 gives 70. Three digits become hundreds, and a 1 in the tens place takes
            // both last digits: 115 gives 1|hundred|15, 120 gives 1|hundred|20 and 105 gives
            // 1|hundred|5. With weights of 70 to 89 only the two-digit path runs.
            string temp2 = "";
            string temp = weight.ToString();
            string ones = "";
            if (temp.Length == 3)
            {
                string tens = "";
                if (temp.Substring(2, 1) != "0" && temp.Substring(1, 1) != "1")
                {
                    ones = "|" + temp.Substring(2, 1);
                }
                if (temp.Substring(1, 1) != "0" && temp.Substring(1, 1) != "1")
                {
                    tens = "|" + temp.Substring(1, 1) + "0";
                }
                else if (temp.Substring(1, 1) == "1")
                {
                    tens = "|" + temp.Substring(1, 2);
                }
                temp2 = (temp.Substring(0, 1) + "|hundred" + tens + ones);
            }
            else if (temp.Length == 2)
            {
                if (temp.Substring(1, 1) != "0")
                {
                    ones = "|" + temp.Substring(1, 1);
                }
                temp2 = (temp.Substring(0, 1) + "0" + ones);
            }
            else if (temp.Length == 1)
            {
                temp2 = (temp);
            }
            answer = ("I|weigh|" + temp2 + "|kilograms");
        }
        else if (theQuestion == "HowOld")
        {
            // Age uses the same tens-plus-ones split, so 36 gives I|am|30|6|years|old.
            string temp = "";
            string yearsOld = phys.patientData["patientAge"].ToString();
            string ones = "";
            if (yearsOld.Length == 2)
            {
                if (yearsOld.Substring(1, 1) != "0")
                {
                    ones = "|" + yearsOld.Substring(1, 1);
                }

                temp = (yearsOld.Substring(0, 1) + "0" + ones);
            }
            else if (yearsOld.Length == 1)
            {
                temp = (yearsOld);
            }
            answer = ("I|am|" + temp + "|years|old");
        }

        return answer;
    }
    #endregion
    #region Palpate 

    /// <summary>
    /// Palpating male_leg_upper_left calls phys.Pain, plays Supine Wretch and marks the injury
    /// found. Every part returns its palpateData text, and a part without an entry throws
    /// KeyNotFoundException.
    /// </summary>
    public string Palpate(string bodyPart)
    {
        if (bodyPart == "male_leg_upper_left")
        {
            phys.Pain();
            phys.anim.Play("Supine Wretch", -1);
            tutorialBar.injuryFound = true;
        }

        return palpateData[bodyPart];
    }

    #endregion
    #region Inspect
    /// <summary>
    /// The inspected flag is set before the lookup, so it is set even when an unknown key then
    /// throws.
    /// </summary>
    public string Inspect(string bodyPart)
    {
        tutorialBar.bodyPartInspected = true;
        return inspectData[bodyPart];
    }
    #endregion
    /// <summary>
    /// These parameterless checks return true, so defibrillation, cardioversion and pacing are
    /// always allowed in this scenario.
    /// </summary>
    public bool Defibrillate()
    {
        return true;
    }
    public bool Cardiovert()
    {
        return true;
    }
    public bool Pace()
    {
        return true;
    }

    /// <summary>
    /// Grades each recorded event once, in list order, with one AddResult per event. Green marks
    /// expected steps, Yellow an airway device inserted while a gag reflex remains, Red procedures
    /// or drugs that do not fit, and Info everything else. Some Red results set criticalError. At
    /// the end a critical error calls phys.CriticalError, otherwise a completion flag is saved, and
    /// results are uploaded either way.
    /// </summary>
    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        bool criticalError = false;
        foreach (RecordedEvent currentEvent in eventsList)
        {
            if (currentEvent.eventName == "ScenarioStart")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, null, "Info", currentEvent);
            }
            else if (currentEvent.eventName == "Auscultate" && currentEvent.eventTarget == "Chest")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This action was performed correctly", "Green", currentEvent);
            }
            else if (currentEvent.eventName == "ScenarioEnd")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, null, "Info", currentEvent);
            }
            else if (currentEvent.eventName == "LOCChange")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, null, "Info", currentEvent);
            }
            else if (currentEvent.eventName == "Trauma Shears")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This action was performed correctly", "Green", currentEvent);
            }
            else if (currentEvent.eventName == "StandClear")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, null, "Info", currentEvent);
            }
            else if (currentEvent.eventName == "Supine")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, null, "Info", currentEvent);
            }
            else if (currentEvent.eventName == "Sitting")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, null, "Info", currentEvent);
            }
            else if (currentEvent.eventName == "NRB")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This action was performed correctly", "Green", currentEvent);
            }
            else if (currentEvent.eventName == "Set NRB Flow Rate" && currentEvent.eventDose == 15)
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This action was performed correctly", "Green", currentEvent);
            }
            else if (currentEvent.eventName == "Yankauer")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This action was performed correctly", "Green", currentEvent);
            }
            else if (currentEvent.eventName == "OPA")
            {
                // The LOC check uses the vital signs stored with the event, not the current state.
                // OPA and ETT are Yellow unless that LOC was Unresponsive.
                if (currentEvent.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(currentEvent.timeStamp, currentEvent.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", currentEvent);
                }
                else
                {
                    phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This action was performed correctly", "Green", currentEvent);
                }

            }
            else if (currentEvent.eventName == "NPA")
            {
                // NPA is Yellow only for an Alert patient, so Verbal or Pain is graded Green.
                if (currentEvent.vitalSign.LOC == "Alert")
                {
                    phys.AddResult(currentEvent.timeStamp, currentEvent.message, "NPA's should not be inserted into patients with a fully intact gag reflex", "Yellow", currentEvent);
                }
                else
                {
                    phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This action was performed correctly", "Green", currentEvent);
                }

            }
            else if (currentEvent.eventName == "ETT")
            {
                if (currentEvent.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(currentEvent.timeStamp, currentEvent.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", currentEvent);
                }
                else
                {
                    phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This action was performed correctly", "Green", currentEvent);
                }

            }
            else if (currentEvent.eventName == "Capnography")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This action was performed correctly", "Green", currentEvent);
            }
            else if (currentEvent.eventName == "BVM" && currentEvent.eventTarget == "ETT")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This action was performed correctly", "Green", currentEvent);
            }
            else if (currentEvent.eventName == "deepsuction")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This action was performed correctly", "Green", currentEvent);
            }
            else if (currentEvent.eventName == "cric")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This procedure was not indicated", "Red", currentEvent);
            }
            else if (currentEvent.eventName == "Magill")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This procedure was not indicated", "Red", currentEvent);
            }
            else if (currentEvent.eventName == "needle_d")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This patient does not require needle decompression", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "cpr_continuous" || currentEvent.eventName == "cpr_thirtytotwo")
            {
                // CPR is critical only when the heart rate recorded with the event was not zero.
                if (currentEvent.vitalSign.heartRate != 0)
                {
                    phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This patient does not require CPR", "Red", currentEvent);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(currentEvent.timeStamp, currentEvent.message, null, "Info", currentEvent);
                }
            }
            else if (currentEvent.eventName == "IVAmiodarone" || currentEvent.eventName == "IMAmiodarone")
            {
                // Drug events combine route and drug name, keeping any space in the name, as in
                // IVMag Sulfate, so they must match the recorded event names exactly; each one
                // listed here is Red and critical.
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVAtropine" || currentEvent.eventName == "IMAtropine")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVCeftriaxone" || currentEvent.eventName == "IMCeftriaxone")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVDiphenhydramine" || currentEvent.eventName == "IMDiphenhydramine")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVEpinephrine" || currentEvent.eventName == "IMEpinephrine")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVHaloperidol" || currentEvent.eventName == "IMHaloperidol")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVKetamine" || currentEvent.eventName == "IMKetamine")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVFentanyl" || currentEvent.eventName == "IMFentanyl")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVMorphine" || currentEvent.eventName == "IMMorphine")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVDimenhydrinate" || currentEvent.eventName == "IMDimenhydrinate")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVDiphenhydramine" || currentEvent.eventName == "IMDiphenhydramine")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVMag Sulfate" || currentEvent.eventName == "IMMag Sulfate")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVMethylprednisolone" || currentEvent.eventName == "IMMethylprednisolone")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVNorepinephrine" || currentEvent.eventName == "IMNorepinephrine")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVOxytocin" || currentEvent.eventName == "IMOxytocin")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVTXA" || currentEvent.eventName == "IMTXA")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVThiamine" || currentEvent.eventName == "IMThiamine")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVAdenosine")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "Activated Charcoal")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVCalcium Chloride")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "Dextrose")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IMGlucagon")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "Atrovent")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "Salbutamol")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "IVSodium Bicarbonate")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "iv_dopamine")
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication is not appropriate for this patient", "Red", currentEvent);
                criticalError = true;
            }
            else if (currentEvent.eventName == "iv_d5w" || currentEvent.eventName == "iv_d5w_250" || currentEvent.eventName == "iv_saline_100" || currentEvent.eventName == "iv_ringers")
            {
                // Fluids started during the tutorial are Red and critical.
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, "This medication was not indicated within the tutorial", "Red", currentEvent);
                criticalError = true;
            }
            else
            {
                phys.AddResult(currentEvent.timeStamp, currentEvent.message, null, "Info", currentEvent);
            }
        }

        if (criticalError)
        {
            phys.CriticalError();
        }
        else
        {
            // Saving writes the completion flag to disk; a run with a critical error never sets
            // it.
            PlayerPrefs.SetInt("TutorialAirwayBreathing", 1);
            PlayerPrefs.Save();
        }
        // Results are uploaded whether or not a critical error occurred.
        phys.UploadResults();
    }
    /// <summary>
    /// Walks the events in order. It returns true if beforeEvent occurs at least once before the
    /// first comparisonEvent and false if comparisonEvent comes first. If comparisonEvent never
    /// occurs it throws, even when beforeEvent was seen.
    /// </summary>
    bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        bool beforeOccured = false;
        foreach (RecordedEvent compareEvent in eventsList)
        {
            if (compareEvent.eventName == beforeEvent)
            {
                beforeOccured = true;
            }
            else if (compareEvent.eventName == comparisonEvent)
            {
                if (beforeOccured)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        throw new System.Exception("Comparison event not found in CheckIfBefore");
    }
}
