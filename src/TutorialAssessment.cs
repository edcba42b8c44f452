/*
 * Runs a scripted, healthy practice patient on top of a shared Physiology component.
 * InitializeScenario randomizes a set of vitals, copies them onto Physiology and into its
 * patientData baselines, and fills the history answers, body findings and ECG tables that
 * Question, QuestionVoice, Palpate, Inspect and GetECGData later serve back. SimulatePhysiology is
 * then called repeatedly, and each pass rebuilds the live heart rate, breathing, pressure,
 * saturation, end-tidal CO2, consciousness, paralysis, rhythm, pain and nausea from those
 * baselines plus the drugs, devices and oxygen reserve held on Physiology. A low oxygen reserve or
 * a long run of very fast heart rates calls Code, which starts a chain of arrest rhythms timed by
 * coroutines. Awake must run before the voice, palpate, inspect and pulse-check calls, which set
 * progress flags on the tutorial bar it attaches, and EvaluateScenario grades the recorded event
 * list in one pass at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Awake and InitializeScenario fetch Physiology and an IScene with GetComponent, so both must sit
/// on the same GameObject as this component.
/// </summary>
public class TutorialAssessment : MonoBehaviour, IScenario {

	private Dictionary<string, string> patientData = new Dictionary<string, string>();
	/// <summary>
	/// Set in InitializeScenario. It supplies the location and activity answers in both the spoken
	/// and the text form, so it must be assigned before those answers are built.
	/// </summary>
	private IScene sceneScript;
	public Physiology phys;
    /// <summary>
    /// Keyed by body-part names such as "male_chest". Palpate and Inspect index these tables
    /// directly, so a body part missing from a table throws KeyNotFoundException. CPR overwrites
    /// the chest entries of both tables.
    /// </summary>
    private Dictionary<string, string> palpateData = new Dictionary<string, string>();
    private Dictionary<string, string> inspectData = new Dictionary<string, string>();
    /// <summary>
    /// Holds comma-separated sample strings for each lead and for each named rhythm, plus summary
    /// text under PR, QRS, QT, Axes and the two Interpretation keys. The rhythm methods overwrite
    /// entries in place, so GetECGData always returns whatever was written last.
    /// </summary>
    private Dictionary<string, string> ecgData = new Dictionary<string, string>();
    public string pacerAmp;
    public string pacerBPM;
    // patient phys data
    private LifePakApplied lifepak;
    private string scenarioType;
    private float weight;
    private float respRate;
    /// <summary>
    /// Keeps the baseline breathing rate while a paralytic holds it at zero, so that
    /// CalculateParalyzed can put the same rate back when the paralysis ends.
    /// </summary>
    private float paralysisRespRate;
    private int heartRate;
    /// <summary>
    /// Inspiration and expiration times. InitializeScenario sets them to 1 and 2 and copies them
    /// onto Physiology.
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
    /// Baseline pain. It is never set in this class, so it stays 0, and Pacing puts Physiology's
    /// baseline and live pain back to this value when pacing stops.
    /// </summary>
    public int painScale;
    public int nausea;
    public bool soiledAirway;
    /// <summary>
    /// Starting rhythm, copied to Physiology once. Every later rhythm change is written to
    /// phys.currentRhythm, never to this field.
    /// </summary>
    public string currentRhythm = "NSR";
    private List<string> infusionsList = new List<string>();
    public int sedationLevel;
    private string allergy;
    /// <summary>
    /// Per-site pulse flags copied to Physiology at start. CalculateBloodPressure reads the two
    /// wrist flags again to restore the radial pulses once the systolic pressure is back at 90 or
    /// above.
    /// </summary>
    public bool pulsePresent_Neck { get; set; } = true;
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;
    /// <summary>
    /// Reference level of consciousness. CalculateLOC never returns a level better than this field
    /// and compares its result against it to decide whether to call ChangeLOC. No shown code
    /// changes this field after start.
    /// </summary>
    public string LOC = "Alert";
    /// <summary>
    /// Added to the "Tutorial Bar" object in Awake. QuestionVoice, Palpate, Inspect and PulseCheck
    /// write progress flags and counts into it.
    /// </summary>
    private TutorialBarAssessment tutorialBar;
    /// <summary>
    /// Sedation score at which CalculateLOC drops an Alert or Verbal patient to Pain. fullSedation,
    /// 9, is the score that makes the patient Unresponsive.
    /// </summary>
    public float dissociationSedation = 4;
    /// <summary>
    /// Drawn between 1.2 and 1.9 at start and stored in patientData as "lowGlucoseLevel", the key
    /// CalculateLOC reads for its Unresponsive check.
    /// </summary>
    private float lowGlugoseLevel;
    public float fullSedation = 9;
    /// <summary>
    /// Multiplier that CalculatePain applies to each opioid, midazolam and ketamine dose.
    /// painMedNausea is the nausea added per unit of morphine in CalculateNausea.
    /// </summary>
    public float painMedEffectiveness = 3;
    public float painMedNausea = 1;
    public float oxygenEffectiveness = 1;
    public float adenosineThreshold;
    /// <summary>
    /// Nausea removed per 25 units of dimenhydrinate in CalculateNausea. At most 50 units count, so
    /// the largest drop is 10.
    /// </summary>
    public float antiemeticEffectiveness = 5;
    /// <summary>
    /// Pressure rise per unit of IV fluid in CalculateBloodPressure, where the total fluid effect
    /// is capped at 25. For example, 500 units × 0.02 = 10.
    /// </summary>
    public float fluidFactor = 0.02f;
    private List<string> symptomsList = new List<string>();
    public int oxygenSatUnresponsive;
    /// <summary>
    /// Extra CO2 that GetETCO2 adds when breathing stops and no tube or supraglottic airway is in
    /// place. It is drawn from 23 to 42 at start.
    /// </summary>
    private int etco2Factor;
    /// <summary>
    /// Reserve drained from Physiology on each SimulatePhysiology pass. With 30:2 CPR the drain is
    /// halved by integer division, so 2 becomes 1.
    /// </summary>
    public int oxygenReserveFactor = 2;
    /// <summary>
    /// Starting reserve of 110, with a ceiling of 120. Below 100, CalculateOxygenSaturation scales
    /// SpO2 down and CalculateHeartRate adds a compensating rise.
    /// </summary>
    public int oxygenReserve = 110;
    public int maxOxygenReserve = 120;
    /// <summary>
    /// Returned by GetDispatch, and written once near the end of InitializeScenario.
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
    // lung sounds
    public string upper_left_inspiration = "normal_inspiration";
    public string upper_right_inspiration = "normal_inspiration";
    public string lower_left_inspiration = "normal_inspiration";
    public string lower_right_inspiration = "normal_inspiration";
    public string upper_left_expiration = "normal_expiration";
    public string upper_right_expiration = "normal_expiration";
    public string lower_left_expiration = "normal_expiration";
    public string lower_right_expiration = "normal_expiration";

    // questions
    private string question_WhatHappened;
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

	// voice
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
	/// Runs before InitializeScenario. Each run adds a new TutorialBarAssessment to the object
	/// named "Tutorial Bar". GameObject.Find returns null when no such object exists, and
	/// AddComponent on that null would then throw.
	/// </summary>
	private void Awake() {
		phys = GetComponent<Physiology>();
        tutorialBar = GameObject.Find("Tutorial Bar").AddComponent<TutorialBarAssessment>();
	}
	
	/// <summary>
	/// Must run once before SimulatePhysiology or any lookup. It seeds Physiology, fills every
	/// table the other methods index, and fetches the IScene that the location answers depend on.
	/// </summary>
	public void InitializeScenario() {
        phys.scenarioName = "TutorialAssessment";
        ScenarioVariables.scenarioFullName = "Patient Assessment Tutorial";

        // whiteboard stuff
        GameObject.Find("Whiteboard").GetComponentInChildren<TextMeshProUGUI>().text = "Patient Assessment";

        // initalize IScene
        sceneScript = (IScene)GetComponent(typeof(IScene));

        // special variables
        bpSystolic = UnityEngine.Random.Range(110, 130);
        // Pulse pressure comes out at a quarter to a third of the systolic. For example, 120 / 3.5
        // = 34.3, which rounds to 34 and gives a diastolic of 86.
        pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3f, 4f));
        bpDiastolic = bpSystolic - pulsePressure;
        heartRate = UnityEngine.Random.Range(60, 99);
        respRate = UnityEngine.Random.Range(12, 16);
        iTime = 1;
        eTime = 2;
        spo2 = UnityEngine.Random.Range(92, 100);
        etco2 = UnityEngine.Random.Range(35, 45);
        etco2Factor = UnityEngine.Random.Range(23, 43);
        // The float Range includes both ends. Multiplying by ten, rounding and dividing by ten
        // keeps one decimal: 36.94 becomes 369.4, then 369, then 36.9. Glucose is rounded the same
        // way to 4.0–7.0.
        temperature = Mathf.Round(UnityEngine.Random.Range(36.6f, 37.4f) * 10) / 10;
        glucose = Mathf.Round(UnityEngine.Random.Range(4f, 7f) * 10) / 10;
        weight = UnityEngine.Random.Range(70, 90);
        lowGlugoseLevel = UnityEngine.Random.Range(1.2f, 1.9f);
        // Copied because CalculateParalyzed reads phys.weight while every other dose check reads
        // this class's weight field. Both hold the same value.
        phys.weight = weight;

        // clothing
        phys.intShirt = 0;
        phys.intPants = 0;
        phys.intShoes = 0;

        // Range(0, 9) yields 0–8, which is always a valid index into this nine-entry table. The
        // value 1 is not in the table, so it can never be picked.
        int[] intHair1 = new int[9] { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        int intHair2 = UnityEngine.Random.Range(0, 9);
        int intHair3 = intHair1[intHair2];
        phys.intHair = intHair3;

        // Range(0, 6) yields 0–5, which covers all six skin values exactly.
        int intSkin1 = UnityEngine.Random.Range(0, 6);
        int[] intSkin2 = new int[6] { 4, 5, 6, 7, 8, 9 };
        phys.intSkin = intSkin2[intSkin1];

        // setup phys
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
        // Drawn from 70 to 99 and only stored on Physiology. Nothing in this class reads it back.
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

        // voice
        voice_WhatHappened = "I|don't know";
        voice_Symptoms = "I feel|fine";
        voice_SymptomsStart = "I feel|fine";
        voice_Allergies = "I am allergic to|penicillin";
        voice_Medications = "no";
        voice_MedicalConditions = "no";
        voice_OralIntake = "I drank|coffee|30|minutes|ago";
        // Called with true to build the spoken piped form and with false (further down) to build
        // the text form, matching the two sets of answer fields.
        voice_Location = sceneScript.VoiceLocation(true);
        voice_Person = "my|name is|Greg";
        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        voice_PainStart = "I have|no|pain";
        voice_BetterWorse = "nothing";
        voice_Radiate = "no";
        voice_DescribePain = "I have|no|pain";

        // questions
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

        // physiology data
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
		// Nitro constants for CalculatePain, which caps NitroSpray relief at nitroRelief.
		// nitroSprayEffect is not read in this class.
		phys.patientData.Add("nitroSprayEffect", 12);
		phys.patientData.Add("nitroRelief", 4);
		// Systolic thresholds for CalculateLOC. A pressure at or below 74 gives Pain, and at or
		// below 60 gives Unresponsive.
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
        // CalculateLOC makes the patient Unresponsive at an SpO2 of 82 or lower. The
        // spo2TachycardiaFactor below multiplies the heart-rate rise for each reserve point
        // missing.
        phys.patientData.Add("oxygenSatUnresponsive", 82);
		phys.patientData.Add("spo2TachycardiaFactor", 1);
		// The reserve level, between 1 and 39, at which CalculateRhythm codes the patient. At the
		// default drain of 2 per pass with no breaths given, a limit of 20 is reached after 45
		// passes from 110. spo2Strength is not read in this class.
		phys.patientData.Add("oxygenReserveLimit", UnityEngine.Random.Range(1, 40));
		phys.patientData.Add("spo2Strength", UnityEngine.Random.Range(70, 99));
        // The limits read elsewhere in this class. sinusLimit of 90 is the heart rate above which
        // NSR becomes SinusTach. The vagal drops start at 0 and are written only by
        // CarotidMassage. maxTubeDepth of 25 halves the end-tidal reading in CalculateEndTidal.
        // svtLimit of 7 bounds the fast-rate counter in CalculateRhythm.
        phys.patientData.Add("sinusLimit", 90);
        phys.patientData.Add("vagalBPDrop", 0);
        phys.patientData.Add("vagalPulseDrop", 0);
        phys.patientData.Add("peepMultiplier", 0);
        phys.patientData.Add("maxTubeDepth", 25);
        phys.patientData.Add("minTubeDepth", 21);
        phys.patientData.Add("svtLimit", 7);
        phys.patientData.Add("initialPosition", 2);

        // lung sound data
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);
        phys.lungVolume["lungUpperLeft"] = 100;
        phys.lungVolume["lungUpperRight"] = 100;
        phys.lungVolume["lungLowerLeft"] = 100;
        phys.lungVolume["lungLowerRight"] = 100;
        phys.lungVolume["heart"] = 100;
        phys.lungVolume["stomach"] = 100;

        // ecg data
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

        // Summary text for the monitor. VTach, CoarseVF, FineVF, Asystole and Pacing overwrite
        // these entries, while NSR and SVT leave whatever was last written.
        ecgData["PR"] = "PR 0.162s";
        ecgData["QRS"] = "QRS 0.084s";
        ecgData["QT"] = "0.360s/0.487s";
        ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
        ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
        ecgData["Interpretation2"] = "";

        // palpation data
        palpateData = new Dictionary<string, string>
        {
            { "male_head", "No signs of trauma" },
            { "male_neck", "No signs of trauma, trachea midline, no JVD" },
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

        // inspect data
        inspectData = new Dictionary<string, string>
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

        // scenario status
        phys.patientData.Add("patientAge", 36);

        dispatchInfo = "Welcome to the ParamediSIM Patient Assessment tutorial.  This tutorial will famliarize you with the items and actions needed to perform a basic patient assessment.\n\nClick START SCENARIO to begin the tutorial and follow along with the step by step instructions at the bottom of the screen.";

        // Hides the transfer button and shows the end-scenario button, so ending is the only way
        // out of this scenario.
        phys.canvasButtons["transferpatient"].gameObject.SetActive(false);
        phys.canvasButtons["endscenario"].gameObject.SetActive(true);
    }

    // Scenario utilities
    public string GetECGData(string ecgRhythm) {
        return ecgData[ecgRhythm];
    }

    /// <summary>
    /// Returns this class's reference level, not phys.LOC, so it reports the ceiling CalculateLOC
    /// works against rather than the level being shown.
    /// </summary>
    public string GetLOC() {
        return LOC;
    }

    public string GetDispatch() {
        return dispatchInfo;
    }

    // Patient Information
    public float GetETCO2(){
        float tempEtco2 = 0f;

        // Without an advanced airway, 10–20 breaths per minute counts as normal. The branches
        // below cover every non-negative rate.
        if (!phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("igel")) {
            if (phys.actualRespRate >= 10 && phys.actualRespRate <= 20) {
                tempEtco2 = etco2;
            } else if (phys.actualRespRate < 10 && phys.actualRespRate >= 8) {
                // Both slow bands use the same rule: 2 mmHg for each breath below 10. With etco2
                // at 40, a rate of 8 gives 44 and a rate of 4 gives 52.
                tempEtco2 = Mathf.Clamp(etco2 + (10 - phys.actualRespRate) * 2, 2, 100);
            } else if (phys.actualRespRate < 8 && phys.actualRespRate != 0) {
                tempEtco2 = Mathf.Clamp(etco2 + (10 - phys.actualRespRate) * 2, 2, 100);
            } else if (phys.actualRespRate > 20) {
                // Loses 1 mmHg for each breath above 20. With etco2 at 40, a rate of 26 gives 34.
                tempEtco2 = Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 20), 2, 100);
            } else if (phys.actualRespRate == 0) {
                // With no breathing at all, the random etco2Factor is added. For example, 40 + 30
                // = 70.
                tempEtco2 = Mathf.Clamp(etco2 + etco2Factor, 2, 100);
            }
            return tempEtco2;
        }
        
        else if (phys.actualRespRate == 10) {
            return etco2;
        } else if (phys.actualRespRate < 10) {
            return Mathf.Clamp(etco2 + (10 - phys.actualRespRate) * 2, 2, 100);
        } else if (phys.actualRespRate > 10) {
            return Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 10), 2, 100);
        }
        return 0f;
    }

    // History

    public string Question(string theQuestion) {
        if (theQuestion == "WhatHappened") {
            return question_WhatHappened;
        } else if (theQuestion == "Symptoms") {
            return question_Symptoms;
        } else if (theQuestion == "SymptomsStart") {
            return question_SymptomsStart;
        } else if (theQuestion == "Allergies") {
            return question_Allergies;
        } else if (theQuestion == "Medications") {
            return question_Medications;
        } else if (theQuestion == "MedicalConditions") {
            return question_MedicalConditions;
        } else if (theQuestion == "OralIntake") {
            return question_OralIntake;
        } else if (theQuestion == "Location") {
            return question_Location;
        } else if (theQuestion == "Person") {
            return question_Person;
        } else if (theQuestion == "Time") {
            // Answered from the system clock on each call, as the English name of the weekday,
            // such as "Monday".
            return DateTime.Now.DayOfWeek.ToString();
        } else if (theQuestion == "DoingStart") {
            return question_DoingStart;
        } else if (theQuestion == "PainStart") {
            return question_PainStart;
        } else if (theQuestion == "BetterWorse") {
            return question_BetterWorse;
        } else if (theQuestion == "Radiate") {
            return question_Radiate;
        } else if (theQuestion == "DescribePain") {
            return question_DescribePain;
        } else if (theQuestion == "Weigh") {
            return "I weigh " + weight;
        } else if (theQuestion == "HowOld") {
            return "I am " + phys.patientData["patientAge"] + " years old";
        } else {
            return null;
        }
    }

    /// <summary>
    /// Same keys as Question, but returns piped phrase pieces for speech. The tutorial counter is
    /// incremented before the key is checked, so unknown keys are counted too.
    /// </summary>
    public string QuestionVoice(string theQuestion) {
        tutorialBar.questionsAsked++;
		if (theQuestion == "WhatHappened") {
			return voice_WhatHappened;
        } else if (theQuestion == "Symptoms") {
			return voice_Symptoms;
        } else if (theQuestion == "SymptomsStart") {
			return voice_SymptomsStart;
        } else if (theQuestion == "Allergies") {
			return voice_Allergies;
        } else if (theQuestion == "Medications") {
			return voice_Medications;
        } else if (theQuestion == "MedicalConditions") {
			return voice_MedicalConditions;
        } else if (theQuestion == "OralIntake") {
			return voice_OralIntake;
        } else if (theQuestion == "Location") {
			return voice_Location;
        } else if (theQuestion == "Person") {
			return voice_Person;
        } else if (theQuestion == "Time") {
			return DateTime.Now.DayOfWeek.ToString();
        } else if (theQuestion == "DoingStart") {
			return voice_DoingStart;
        } else if (theQuestion == "PainStart") {
			return voice_PainStart;
        } else if (theQuestion == "BetterWorse") {
			return voice_BetterWorse;
        } else if (theQuestion == "Radiate") {
			return voice_Radiate;
        } else if (theQuestion == "DescribePain") {
			return voice_DescribePain;
        } else if (theQuestion == "Weigh") {
			// Spells the weight as spoken number pieces. Only strings of one to three characters
			// are handled, and any other length leaves the number empty, giving
			// "I|weigh||kilograms".
			string tempWeight = "";
			string myWeight = weight.ToString();
			string hundO = "";
			// Three digits. 125 becomes "1|hundred|20|5", 115 becomes "1|hundred|15", and 105
			// becomes "1|hundred|5".
			if (myWeight.Length == 3) {
				string tenO = "";
				// The ones digit is skipped when the tens digit is 1, because the teen piece taken
				// from the last two digits already includes it.
				if (myWeight.Substring(2, 1) != "0" && myWeight.Substring(1, 1) != "1") {
					hundO = "|" + myWeight.Substring(2, 1);
				}
				
				if (myWeight.Substring(1, 1) != "0" && myWeight.Substring(1, 1) != "1") {
					tenO = "|" + myWeight.Substring(1, 1) + "0";
				} else if (myWeight.Substring(1, 1) == "1") {
					tenO = "|" + myWeight.Substring(1, 2);
				}
				tempWeight = myWeight.Substring(0, 1) + "|hundred" + tenO + hundO;
			} else if (myWeight.Length == 2) {
				if (myWeight.Substring(1, 1) != "0") {
					hundO = "|" + myWeight.Substring(1, 1);
				}
				tempWeight = myWeight.Substring(0, 1) + "0" + hundO;
			} else if (myWeight.Length == 1) {
				tempWeight = myWeight;
			}
		    return "I|weigh|" + tempWeight + "|kilograms";
		} else if (theQuestion == "HowOld") {
			// Same scheme for the age, but for one or two digits only. The fixed age of 36 is
			// spoken as "I|am|30|6|years|old".
			string tempAge = "";
			string myAge = phys.patientData["patientAge"].ToString();
			string tenO = "";
			if (myAge.Length == 2) {
				if (myAge.Substring(1, 1) != "0") {
					tenO = "|" + myAge.Substring(1, 1);
				}
				tempAge = myAge.Substring(0, 1) + "0" + tenO;
			} else if (myAge.Length == 1) {
				tempAge = myAge;
			}
		    return "I|am|" + tempAge + "|years|old";
		} else {
			return null;
		}
    }


    // Secondary Survey

    public string Palpate(string bodyPart) {
        // Only the injured left upper leg reacts. It triggers Physiology's pain response and the
        // "Supine Wretch" animation, and sets the tutorial's injury flag. Every palpation of that
        // leg repeats the reaction.
        if (bodyPart == "male_leg_upper_left") {
            phys.Pain();
            phys.anim.Play("Supine Wretch");
            tutorialBar.injuryFound = true;
        }
        // A body-part key missing from the table throws KeyNotFoundException, after any reaction
        // above has already run.
        return palpateData[bodyPart];
    }

    /// <summary>
    /// Sets the tutorial flag before the lookup, so even a key that then throws still marks
    /// inspection as done.
    /// </summary>
    public string Inspect(string bodyPart) {
        tutorialBar.bodyPartInspected = true;
        return inspectData[bodyPart];
    }

    // Physiology Calculation

    public void SimulatePhysiology() {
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
    /// Builds an offset from the drugs and the oxygen reserve, applies it to the baseline in
    /// patientData, and writes the result clamped to 0–240.
    /// </summary>
    private void CalculateHeartRate() {
        // An arrest rhythm holds the live rate at zero.
        if (phys.heartRate == 0 && (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF" || phys.currentRhythm == "Asystole" || phys.currentRhythm == "cpr")) {
            return;
        }
        // Drug effects add up across every entry in drugsList, so two entries for the same drug
        // count twice.
        float tempHeartRate = 0;
        foreach (Drug drug in phys.drugsList) {
            // Epinephrine infusion closes a tiered share of the gap to 160, with thresholds scaled
            // by weight/6. At 80 kg the top tier starts at 0.00253, so a dose of 0.002 falls in
            // the second tier and adds (160 − 80) / 2 = 40 to a baseline of 80.
            if (drug.drugName == "Epinephrine" && drug.route == "Pump") {
                if (drug.currentDose >= 0.00019f * weight/6) {
                    tempHeartRate += 160 - phys.patientData["heartRate"];
                } else if (drug.currentDose >= 0.00014f * weight/6) {
                    tempHeartRate += (160 - phys.patientData["heartRate"])/2;
                } else if (drug.currentDose >= 0.00012f * weight/6) {
                    tempHeartRate += (160 - phys.patientData["heartRate"])/3;
                } else if (drug.currentDose >= 0.00011f * weight/6) {
                    tempHeartRate += (160 - phys.patientData["heartRate"])/4;
                } else if (drug.currentDose >= 0.00009f * weight/6) {
                    tempHeartRate += (160 - phys.patientData["heartRate"])/5;
                } else if (drug.currentDose >= 0.00008f * weight/6) {
                    tempHeartRate += (160 - phys.patientData["heartRate"])/6;
                } else if (drug.currentDose >= 0.00006f * weight/6) {
                    tempHeartRate += (160 - phys.patientData["heartRate"])/7;
                } else if (drug.currentDose >= 0.00004f * weight/6) {
                    tempHeartRate += (160 - phys.patientData["heartRate"])/8;
                } else if (drug.currentDose >= 0.00002f * weight/6) {
                    tempHeartRate += (160 - phys.patientData["heartRate"])/9;
                } else if (drug.currentDose >= 0.00001f * weight/6) {
                    tempHeartRate += (160 - phys.patientData["heartRate"])/10;
                }
            } else if (drug.drugName == "Norepinephrine" && drug.route == "Pump") {
                // Concentration is dose/weight × 6. For example, 0.01 at 80 kg gives 0.00075,
                // which adds 5. Anything under 0.0003, including zero, takes 3 off, and the band
                // from 0.0003 up to 0.0005 adds nothing.
                float concentration = drug.currentDose/weight * 6; // in mg/kg
                if (concentration < 0.0003) {
                    tempHeartRate -= 3;
                }
                if (concentration >= 0.0005 && concentration < 0.001f) {
                    tempHeartRate += 5;
                }
                if (concentration >= 0.001f) {
                    tempHeartRate += 10;
                }
            } else if (drug.drugName == "Dopamine" && drug.route == "Pump") { // in mg
                // Dopamine closes the gap to 160 in proportion to dose × 6 / weight × 22.8, with
                // no cap before the final clamp.
                tempHeartRate += (160 - phys.patientData["heartRate"]) * ((drug.currentDose * 6 / weight) * (3.8f * 6));
            } else if (drug.drugName == "Salbutamol" || drug.drugName == "Albuterol") {
                // Salbutamol or albuterol closes at most 30% of the gap to 160, because the dose
                // counts only up to 1. With a baseline of 80, a full dose adds 24.
                tempHeartRate += (160 - phys.patientData["heartRate"]) * (Mathf.Clamp(drug.currentDose, 0, 1) * 0.3f);
            } else if (drug.drugName == "Lorazepam") {
				// Both lorazepam tiers take off the same amount, a tenth of the baseline capped at
				// 5. For example, a baseline of 80 gives 8, which is capped to 5.
				if (drug.currentDose >= 1.8f) {
					tempHeartRate -= Mathf.Clamp(phys.patientData["heartRate"]/10, 0, 5);
				} else if (drug.currentDose >= 0.8f) {
					tempHeartRate -= Mathf.Clamp(phys.patientData["heartRate"]/10, 0, 5);
				}
            }
        }
        // A reserve below 100 adds the shortfall measured from the maximum, not from 100. With a
        // maximum of 120 and a factor of 1, a reserve of 90 adds 30, and even 99 adds 21.
        if (phys.oxygenReserve < 100) {
            tempHeartRate += (phys.maxOxygenReserve - phys.oxygenReserve) * phys.patientData["spo2TachycardiaFactor"];
        }

        // CarotidMassage writes this value, and it is 0 otherwise.
        tempHeartRate -= phys.patientData["vagalPulseDrop"];

        phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + tempHeartRate), 0, 240);
    }

    /// <summary>
    /// Same pattern as the heart rate. An offset from drugs, fluid and the vagal drop is applied to
    /// the baseline systolic and clamped to 0–220. The diastolic is then derived from the pulse
    /// pressure.
    /// </summary>
    private void CalculateBloodPressure() {
        float tempBP = 0;
        foreach (Drug drug in phys.drugsList) {
            if (drug.drugName == "Fentanyl") {
                // Each naloxone entry in turn cuts the opioid dose, by a tenth of its own dose for
                // fentanyl and by ten times its own dose for morphine. The cut is clamped so the
                // dose never drops below zero or rises above what was given.
                float tempDose = drug.currentDose;
                foreach (Drug drugN in phys.drugsList) {
                    if (drugN.drugName == "Naloxone") {
                        tempDose = Mathf.Clamp(tempDose - (drugN.currentDose/10), 0, drug.currentDose);
                    }
                }
				// Fentanyl lowers the pressure by 100 per unit of dose. For example, 0.1 takes 10
				// off, and with 0.4 of naloxone the dose becomes 0.06, which takes 6 off.
				tempBP -= tempDose/0.01f;
			} else if (drug.drugName == "Morphine") {
				float tempDose = drug.currentDose;
                foreach (Drug drugN in phys.drugsList) {
                    if (drugN.drugName == "Naloxone") {
                        tempDose = Mathf.Clamp(tempDose - (drugN.currentDose * 10), 0, drug.currentDose);
                    }
                }
				// Morphine takes 2.2 off per unit of dose, so 5 mg lowers the pressure by 11. With
				// 0.4 of naloxone the dose becomes 1, which lowers it by 2.2.
				tempBP -= tempDose * 2.2f;
            } else if (drug.drugName == "NitroSpray") {
                // NitroSpray takes 80 off per unit of dose, so a dose of 0.4 lowers the pressure
                // by 32.
                tempBP -= drug.currentDose * 80;
            } else if (drug.drugName == "Midazolam") {
                tempBP -= drug.currentDose/2;
            } else if (drug.drugName == "Salbutamol" || drug.drugName == "Albuterol") {
                // Salbutamol adds a quarter of the gap to 220 whatever the dose. With a baseline
                // of 120, that is 25.
                tempBP += (220 - phys.patientData["bpSystolic"])/4;
            } else if (drug.drugName == "Lorazepam") {
                // The two lorazepam tiers stack. With a baseline of 120, a dose of 0.8 takes 6
                // off, and a dose of 1.8 takes 6 + 10 = 16 off.
                if (drug.currentDose >= 0.8f) {
					tempBP -= Mathf.Clamp(phys.patientData["bpSystolic"]/10, 0, 6);
				}
				if (drug.currentDose >= 1.8f) {
					tempBP -= Mathf.Clamp(phys.patientData["bpSystolic"]/10, 0, 10);
				}
			} else if (drug.drugName == "Epinephrine" && drug.route == "Pump") {
                // Same tiers as in CalculateHeartRate, but closing the gap to 220 instead of 160.
                if (drug.currentDose >= 0.00019f * weight/6) {
                    tempBP += 220 - phys.patientData["bpSystolic"];
                } else if (drug.currentDose >= 0.00014f * weight/6) {
                    tempBP += (220 - phys.patientData["bpSystolic"])/2;
                } else if (drug.currentDose >= 0.00012f * weight/6) {
                    tempBP += (220 - phys.patientData["bpSystolic"])/3;
                } else if (drug.currentDose >= 0.00011f * weight/6) {
                    tempBP += (220 - phys.patientData["bpSystolic"])/4;
                } else if (drug.currentDose >= 0.00009f * weight/6) {
                    tempBP += (220 - phys.patientData["bpSystolic"])/5;
                } else if (drug.currentDose >= 0.00008f * weight/6) {
                    tempBP += (220 - phys.patientData["bpSystolic"])/6;
                } else if (drug.currentDose >= 0.00006f * weight/6) {
                    tempBP += (220 - phys.patientData["bpSystolic"])/7;
                } else if (drug.currentDose >= 0.00004f * weight/6) {
                    tempBP += (220 - phys.patientData["bpSystolic"])/8;
                } else if (drug.currentDose >= 0.00002f * weight/6) {
                    tempBP += (220 - phys.patientData["bpSystolic"])/9;
                } else if (drug.currentDose >= 0.00001f * weight/6) {
                    tempBP += (220 - phys.patientData["bpSystolic"])/10;
                }
            } else if (drug.drugName == "Norepinephrine" && drug.route == "Pump") {
                // Norepinephrine scales the gap by dose/weight × 4699. For example, 0.0016 at 80
                // kg gives a factor of about 0.094, which adds about 9.4 to a baseline of 120.
                tempBP += (220 - phys.patientData["bpSystolic"]) * ((drug.currentDose/weight)*4699);
            } else if (drug.drugName == "Dopamine" && drug.route == "Pump") { // in mg
                tempBP += (220 - phys.patientData["bpSystolic"]) * ((drug.currentDose * 6 / weight) * (1 * 6));
            }
        }

        // Fluid can add at most 25. At a factor of 0.02 that ceiling is reached at 1250 units of
        // fluid.
        if (phys.ivFluid > 0) {
            tempBP += Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"], 0, 25);
        }

        tempBP -= phys.patientData["vagalBPDrop"];

        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + tempBP, 0, 220));
        // The diastolic follows the live systolic by the fixed pulse pressure and never goes below
        // 0. For example, 100 − 34 gives 66.
        phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure, 0, phys.bpSystolic);
        // No heart rate means no pressure at all, whatever the drugs would have added.
        if (phys.heartRate == 0) {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        // Radial pulses vanish below a systolic of 90. From 90 up they are restored from this
        // class's flags, and only in that branch is Tourniquet called, after the flags are
        // restored.
        if (phys.bpSystolic < 90) {
            phys.pulsePresent_WristLeft = false;
            phys.pulsePresent_WristRight = false;
        } else {
            phys.pulsePresent_WristLeft = pulsePresent_WristLeft;
            phys.pulsePresent_WristRight = pulsePresent_WristRight;
			phys.Tourniquet();
        }
    }

    /// <summary>
    /// Each pass adds any ventilation Physiology has banked to the oxygen reserve and drains the
    /// reserve by a fixed amount. SpO2 is then set from the baseline plus any supplemental-oxygen
    /// bonus, scaled down whenever the reserve is under 100.
    /// </summary>
    private void CalculateOxygenSaturation() {
        float tempSpO2 = 0;
		// Only one oxygen device counts, checked in the order NRB, nasal cannula, nebulizer. The
		// cannula's flow counts up to 6 and the nebulizer's up to 10, while NRB flow is uncapped.
		// For example, an NRB at 15 adds 15.
		if (phys.appliedItems.ContainsKey("nrb")) {
			tempSpO2 = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
		} else if (phys.appliedItems.ContainsKey("nasal_cannula")) {
			tempSpO2 = Mathf.Clamp(phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0, 6) * phys.patientData["oxygenEffectiveness"];
		} else if (phys.appliedItems.ContainsKey("nebulizer")) {
			tempSpO2 = Mathf.Clamp(phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0, 10) * phys.patientData["oxygenEffectiveness"];
		}

        // Without a pulse, banked breaths only count during 30:2 CPR, or during continuous CPR
        // that is not paused. Otherwise they are thrown away.
        if (phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo")) {
            if (phys.appliedItems.ContainsKey("cpr_continuous")) {
                if (phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause) {
                    phys.breathEffectiveness = 0;
                }
            } else {
                phys.breathEffectiveness = 0;
            }
        }

        // Banked breaths are added once and then zeroed, so each ventilation raises the reserve on
        // one pass only.
        phys.oxygenReserve += phys.breathEffectiveness;
        phys.breathEffectiveness = 0;

        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo")) {
            phys.oxygenReserve -= phys.oxygenReserveFactor/2;
        } else {
            phys.oxygenReserve -= phys.oxygenReserveFactor;
        }

        // The reserve stays between 0 and the maximum. Starting at 110 with a drain of 2 and no
        // breaths, it falls under 100 after 6 passes.
        phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, phys.maxOxygenReserve);

        // At 100 or more, the reserve does not change SpO2. Below 100 it scales SpO2 linearly, so
        // a reserve of 60 gives 0.6.
        float oxReserveMult = 0;
        if (phys.oxygenReserve < 100) {
            oxReserveMult = phys.oxygenReserve/100f;
        } else {
            oxReserveMult = 1;
        }

        // For example, a baseline of 96 with an NRB at 15 and a full reserve gives 111, which is
        // clamped to 100. At a reserve of 60 it gives 111 × 0.6 = 66.6, which rounds to 67.
        phys.spo2 = Mathf.Round(Mathf.Clamp((phys.patientData["spo2"] * oxReserveMult) + (tempSpO2 * oxReserveMult), 0, 100));
    }

    /// <summary>
    /// Starts from the reference level, derives a sedation score from the drugs, and steps the
    /// level down through glucose, sedation, pressure and SpO2 thresholds. The result is capped so
    /// it is never better than the reference, and ChangeLOC is called when the two differ.
    /// </summary>
    private void CalculateLOC() {
        string myLOC = LOC;

        // Each drug adds a score capped at 10, and the total is stored on Physiology. RoundToInt
        // sends exact halves to the even number.
        int sedationCount = 0;
        foreach (Drug drug in phys.drugsList) {
            if (drug.drugName == "Fentanyl") {
                float tempDose = drug.currentDose;
                foreach (Drug drugN in phys.drugsList) {
                    if (drugN.drugName == "Naloxone") {
                        tempDose = Mathf.Clamp(tempDose - (drugN.currentDose/10), 0, drug.currentDose);
                    }
                }
                // Fentanyl scores 1 per 0.05 units after the naloxone cut. For example, 0.1 scores
                // 2. Morphine further down scores 1 per 3 units, so 6 mg also scores 2.
                sedationCount += Mathf.Clamp(Mathf.RoundToInt(tempDose/0.05f), 0, 10);
            } else if (drug.drugName == "Morphine") {
				float tempDose = drug.currentDose;
                foreach (Drug drugN in phys.drugsList) {
                    if (drugN.drugName == "Naloxone") {
                        tempDose = Mathf.Clamp(tempDose - (drugN.currentDose * 10), 0, drug.currentDose);
                    }
                }
				sedationCount += Mathf.Clamp(Mathf.RoundToInt(tempDose/3), 0, 10);
			} else if (drug.drugName == "Ketamine") {
				// Ketamine scores by weight. At 80 kg, more than 40 units scores 4 and more than
				// 56 units scores 10.
				if (drug.currentDose > 0.7 * weight) {
					sedationCount += 10;
				} else if (drug.currentDose > 0.5 * weight) {
					sedationCount += 4;
				}
			} else if (drug.drugName == "Midazolam") {
                sedationCount += Mathf.Clamp(Mathf.RoundToInt(drug.currentDose), 0, 10);
            } else if (drug.drugName == "Haloperidol") {
                sedationCount += Mathf.Clamp(Mathf.RoundToInt(drug.currentDose/2f), 0, 3);
            }
        }
        phys.sedationLevel = sedationCount;

        // Glucose sets the starting level. A glucose of 3.5 or more gives Alert, and 2.5 up to 3.5
        // gives Verbal.
        if (myLOC != "Alert" && phys.glucose >= 3.5f) {
            myLOC = "Alert";
        }

        if (myLOC != "Verbal" && phys.glucose < 3.5f && phys.glucose >= 2.5f) {
            myLOC = "Verbal";
        }

        // Because && binds tighter than ||, this test passes for Alert or Verbal. A sedation score
        // of 4 or more, a glucose of 2 up to 2.5, or a systolic of 74 or below then gives Pain.
        if (myLOC == "Alert" || myLOC == "Verbal" && myLOC != "Pain") {
            if (phys.sedationLevel >= phys.patientData["dissociationSedation"]) {
                myLOC = "Pain";
            } else if (phys.glucose < 2.5f && phys.glucose >= 2f) {
                myLOC = "Pain";
            } else if (phys.bpSystolic <= phys.patientData["BPPain"]) {
                myLOC = "Pain";
            }
        }

        // A glucose under 2, a sedation score of 9 or more, a systolic of 60 or below, or an SpO2
        // of 82 or below makes the patient Unresponsive.
        if (myLOC != "Unresponsive") {
            if (phys.glucose < 2f) {
                myLOC = "Unresponsive";
            } else if (phys.sedationLevel >= phys.patientData["fullSedation"]) {
                myLOC = "Unresponsive";
            } else {
                if (myLOC != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"]) {
                    myLOC = "Unresponsive";
                }
            }

            if (phys.bpSystolic <= phys.patientData["BPUnresponsive"]) {
                myLOC = "Unresponsive";
            }

            if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"]) {
                myLOC = "Unresponsive";
            }
        }

        // The stored reference wins when it is worse. For example, if the reference is Pain, a
        // computed Alert or Verbal is lowered to Pain.
        if (GetLOC() == "Unresponsive") {
            myLOC = "Unresponsive";
        } else if (GetLOC() == "Pain" && myLOC == "Alert" || GetLOC() == "Pain" && myLOC == "Verbal") {
            myLOC = "Pain";
        } else if (GetLOC() == "Verbal" && myLOC == "Alert") {
            myLOC = "Verbal";
        }

        // The comparison is against the reference field, which this method does not update, so
        // ChangeLOC is called on every pass where the computed level differs from it.
        if (myLOC != LOC) {
            phys.ChangeLOC(myLOC);
        }
    }

    /// <summary>
    /// Finds the first paralytic over its dose threshold. On the pass where the paralysis state
    /// changes, it stops or restarts Physiology's "Breathing" coroutine and saves or restores the
    /// baseline breathing rate.
    /// </summary>
    private void CalculateParalyzed() {
        bool tempParalyzed = false;
        foreach (Drug drug in phys.drugsList) {
            // At 80 kg the thresholds are 12 for rocuronium and 32 for succinylcholine. The break
            // keeps the first match, because otherwise a later drug in the list would reset the
            // flag to false. An empty drug list counts as not paralyzed.
            if (drug.drugName == "Rocuronium" && drug.currentDose >= 0.15f * phys.weight) {
                tempParalyzed = true;
                break;
            } else if (drug.drugName == "Succinylcholine" && drug.currentDose >= 0.4f * weight) {
                tempParalyzed = true;
                break;
            } else {
                tempParalyzed = false;
            }
        }
        if (tempParalyzed != phys.paralyzed) {
            // When the paralysis wears off, the rate saved at onset is put back in all three
            // places before breathing restarts.
            if (!tempParalyzed) {
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                phys.StartCoroutine("Breathing");
            }
            
            // At onset, the current baseline is saved first, then zeroed. This order lets the
            // block above restore it later.
            if (tempParalyzed) {
                paralysisRespRate = phys.patientData["respRate"];
                respRate = 0;
                phys.patientData["respRate"] = 0;
                phys.respRate = 0;
                phys.StopCoroutine("Breathing");
            }
            phys.paralyzed = tempParalyzed;
        }
    }

    /// <summary>
    /// The live breathing rate is zero when there is no heart rate, and the baseline otherwise. The
    /// offset is always 0.
    /// </summary>
    private void CalculateRespRate() {
        int tempBreathRate = 0;
        if (phys.heartRate == 0) {
            phys.respRate = 0;
        } else {
            phys.respRate = phys.patientData["respRate"] + tempBreathRate;
        }
    }

    /// <summary>
    /// Subtracts drug relief from the baseline pain in patientData and clamps the result to 0–10.
    /// </summary>
    private void CalculatePain() {
        float tempPain = 0;
        foreach (Drug drug in phys.drugsList) {
            if (drug.drugName == "Fentanyl") {
                float tempDose = drug.currentDose;
                foreach (Drug drugN in phys.drugsList) {
                    if (drugN.drugName == "Naloxone") {
                        tempDose = Mathf.Clamp(tempDose - (drugN.currentDose/10), 0, drug.currentDose);
                    }
                }
                // Fentanyl relieves effectiveness × dose/0.025. For example, 0.05 with an
                // effectiveness of 3 gives 6. Morphine below gives 3 per unit, so 2 mg also gives
                // 6.
                tempPain -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (tempDose/0.025f));
            } else if (drug.drugName == "Morphine") {
				float tempDose = drug.currentDose;
                foreach (Drug drugN in phys.drugsList) {
                    if (drugN.drugName == "Naloxone") {
                        tempDose = Mathf.Clamp(tempDose - (drugN.currentDose * 10), 0, drug.currentDose);
                    }
                }
				tempPain -= Mathf.Round(phys.patientData["painMedEffectiveness"] * tempDose);
			} else if (drug.drugName == "Midazolam") {
                tempPain -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (drug.currentDose/2.5f));
            } else if (drug.drugName == "NitroSpray") {
				// Nitro relief grows with dose / 0.4 × 4 and is capped at 4, so doses above 0.4
				// add nothing more.
				tempPain -= Mathf.Clamp((drug.currentDose/0.4f) * phys.patientData["nitroRelief"], 0, phys.patientData["nitroRelief"]);
			} else if (drug.drugName == "Ketamine" && drug.currentDose > 0.2f * weight) {
				tempPain -= phys.patientData["painMedEffectiveness"] * 4;
			}
        }
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + tempPain, 0, 10));
    }

    /// <summary>
    /// Sets the nausea from morphine, antiemetics and Physiology's nauseaReduced. A random roll
    /// then decides whether the patient vomits or, when Alert, says one of four lines.
    /// </summary>
    private void CalculateNausea() {
        float tempNausea = 0f;
        foreach (Drug drug in phys.drugsList) {
            if (drug.drugName == "Morphine") {
                tempNausea += drug.currentDose * phys.patientData["painMedNausea"];
            } else if(drug.drugName == "Dimenhydrinate") {
                // Dimenhydrinate counts up to 50 units, and each 25 units takes off 5, so at most
                // 10 is removed.
                tempNausea -= Mathf.Clamp(drug.currentDose, 0, 50)/25 * phys.patientData["antiemeticEffectiveness"];
            }
        }
        tempNausea -= phys.nauseaReduced;
        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + tempNausea), 0, 10);

        // The integer Range gives 1–49. At a nausea of 10, rolls 1–5 trigger vomiting, a 5 in 49
        // chance per pass, which also means the spoken lines never play at 10.
        int randomChance = UnityEngine.Random.Range(1, 50);

        if (phys.nausea == 10 && randomChance <= 5) {
            phys.Vomit();
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert" && randomChance == 1) {
            phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
            phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice");
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert" && randomChance == 2) {
            phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
            phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice");
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert" && randomChance == 3) {
            phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
            phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice");
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert" && randomChance == 4) {
            phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
            phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice");
        }
    }

    /// <summary>
    /// Moves Physiology's end-tidal reading toward GetETCO2 by a random step of 1–4 on each pass.
    /// For example, 38 toward 44 with a step of 3 gives 41.
    /// </summary>
    private void CalculateEndTidal() {
        if (phys.appliedItems.ContainsKey("ett")) {
            // A tube at or beyond 25 reads half of GetETCO2 at once, without the gradual approach.
            if (phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"]) {
                phys.etco2 = Mathf.RoundToInt(0.5f * GetETCO2());
            } else {
                phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5));
            }
        } else {
            phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5));
        }
    }

    /// <summary>
    /// Codes the patient when the oxygen reserve falls to its limit, or after a run of very fast
    /// beats, then relabels the rhythm name from the heart rate. Only phys.currentRhythm changes
    /// here; the ECG table is left as it is.
    /// </summary>
    private void CalculateRhythm() {
        // Skipped when an arrest rhythm or CPR is already showing, so Code does not restart the
        // arrest chain.
        if (phys.oxygenReserve <= phys.patientData["oxygenReserveLimit"]) {
    		if (phys.currentRhythm != "VTach" && phys.currentRhythm != "CoarseVF" && phys.currentRhythm != "FineVF" && phys.currentRhythm != "Asystole" && phys.currentRhythm != "cpr") {
    			Code();
    		}
    	}
    	else if (phys.heartRate > 160) {
            if (phys.svtLimit > phys.patientData["svtLimit"]) {
                Code();
            }
            phys.svtLimit++;
            if (phys.heartRate > 180) {
                phys.svtLimit++;
            }
            if (phys.heartRate > 200) {
                phys.svtLimit += 2;
            }
        }

        // At 150 and above, only SinusTach is promoted to SVT, so an NSR patient whose rate jumps
        // straight past 149 keeps the NSR label. From 91 to 149, NSR becomes SinusTach.
        if (phys.heartRate >= 150) {
            if (phys.currentRhythm == "SinusTach") {
    		    phys.currentRhythm = "SVT";
            }
    	} else if (phys.heartRate > phys.patientData["sinusLimit"] && phys.currentRhythm == "NSR") {
    		phys.currentRhythm = "SinusTach";
    	}
    }

    /// <summary>
    /// Zeroes every vital, forces Unresponsive, and enters the arrest chain at VTach or CoarseVF.
    /// </summary>
    public void Code() {
        phys.respRate = 0;
        phys.heartRate = 0;
        phys.bpSystolic = 0;
        phys.bpDiastolic = 0;
        phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");
        // Range(0, 2) yields 0 or 1, an even coin toss.
        if (UnityEngine.Random.Range(0, 2) == 0) {
            VTach();
        } else {
            CoarseVF();
        }
    }

    /// <summary>
    /// Tells the monitor to show NSR next, sets the rate to 60, and draws a high end-tidal between
    /// 60 and 89 into both the field and Physiology.
    /// </summary>
    private void ROSC() {
		phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().nextRhythm = "NSR";
		phys.heartRate = 60;
        int newEtCo2 = UnityEngine.Random.Range(60, 90);
        etco2 = newEtCo2;
        phys.etco2 = newEtCo2;
        phys.NewStealthEvent("Return of Sponeantous Circulation", "ROSC");
    }

    // ECG Data

    public void NSR() {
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
		phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("NSR");
		StopAllCoroutines();
    }

    /// <summary>
    /// Writes the same lead strings as NSR, so only the rhythm name and the monitor strip differ.
    /// It also cancels all coroutines on this component.
    /// </summary>
    public void SVT() {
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
    /// Installs wide-complex lead strings and summary text and sets the rhythm name, but makes no
    /// CreateECG call itself, unlike CoarseVF and FineVF.
    /// </summary>
    public void VTach() {
        ecgData["LeadI"] = "0.000,0.020,0.058,0.046,0.024,0.042,0.082,0.103,0.180,0.155,0.136,0.196,0.242,0.167,0.071,-0.026,0.00";
        ecgData["LeadII"] = "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00,0.00";
        ecgData["LeadIII"] = "0.000,0.117,0.271,0.492,0.711,0.840,0.883,0.933,0.938,0.906,0.748,0.648,0.586,0.498,0.210,0.1,0.00";
        ecgData["aVR"] = "0.000,-0.025,0.066,0.098,0.130,0.215,0.349,0.464,0.514,0.429,0.265,0.189,0.117,0.037,-0.014,0.00,0.00";
        ecgData["aVL"] = "0.000,0.067,0.087,0.091,0.150,0.270,0.391,0.319,0.239,0.160,0.072,-0.019,-0.067,-0.112,-0.072,-0.052,0.00";
        // aVF
        ecgData["aVF"] = "0.000,0.008,0.242,0.471,0.619,0.736,0.865,0.871,0.849,0.745,0.661,0.544,0.368,0.097,0.002,0.000";
        // V1
        ecgData["V1"] = "0.000,0.075,0.235,0.192,0.218,0.219,0.249,0.223,0.192,0.140,0.131,0.160,0.075,-0.023,-0.076,0.019,0.00";
        // V2
        ecgData["V2"] = "0.000,0.400,0.800,1.112,1.212,1.324,1.452,1.486,1.444,1.272,1.144,1.072,0.943,0.676,0.064,-0.04,0.00";
        // V3
        ecgData["V3"] = "0.000,0.333,0.828,1.419,1.590,1.761,1.912,1.954,1.886,1.665,1.507,1.340,1.139,0.409,-0.019,-0.1,0.00";
        // V4
        ecgData["V4"] = "0.000,0.257,0.728,1.140,1.329,1.501,1.648,1.784,1.781,1.594,1.427,1.283,1.202,0.644,0.097,0.01,0.00";
        // V5
        ecgData["V5"] = "0.000,0.404,0.807,1.195,1.420,1.554,1.740,1.811,1.770,1.553,1.341,1.264,1.145,0.129,-0.073,-0.022,0.00";
        // V6
        ecgData["V6"] = "0.000,0.000,0.034,0.134,0.234,0.318,0.392,0.450,0.495,0.481,0.436,0.398,0.415,0.312,0.158,0.064";
        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.174s";
        ecgData["QT"] = "0.300s/0.543s";
        ecgData["Axes"] = "0 ͦ -53 ͦ 256 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• wide QRS tachycardia\n• Left axis deviation\n• Left bundle branch block";
        ecgData["Interpretation2"] = "";
        phys.currentRhythm = "VTach";
        // The first step of the chain. VTach moves to CoarseVF, CoarseVF to FineVF and FineVF to
        // Asystole, each after 20 seconds unless CPR is showing when the timer fires or NSR or SVT
        // cancels it.
        StartCoroutine(RhythmTimer(20f, "CoarseVF"));
    }

    /// <summary>
    /// Installs the fibrillation lead strings and blank summary timings, shows the rhythm, and
    /// schedules FineVF.
    /// </summary>
    public void CoarseVF() {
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
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("CoarseVF");
        StartCoroutine(RhythmTimer(20f, "FineVF"));
    }

     /// <summary>
     /// Writes the same lead strings as CoarseVF. Only the rhythm name, the monitor strip and the
     /// next step differ.
     /// </summary>
     public void FineVF() {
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
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("FineVF");
        StartCoroutine(RhythmTimer(20f, "Asystole"));
    }

    /// <summary>
    /// Flat lines on every lead. No timer is started, so the chain ends here.
    /// </summary>
    public void Asystole() {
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
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Asystole");
    }

	/// <summary>
	/// Replaces the chest findings, so any later Inspect or Palpate of the chest reports the new
	/// text.
	/// </summary>
	public void CPR() {
		inspectData["male_chest"] = "Obvious chest wall deformity";
		palpateData["male_chest"] = "Crepitus present, chest wall unstable";
	}

	/// <summary>
	/// Sets the tutorial's pulse-check flag. It does not change any vital.
	/// </summary>
	public void PulseCheck() {
		tutorialBar.pulseChecked = true;
	}

    /// <summary>
    /// Shows the shock on the monitor but changes no rhythm or vital. Defibrillate below does the
    /// same.
    /// </summary>
    public void Cardiovert(float joules) {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }

    public void Yankauer() {

    }

    public void Defibrillate(float joules) {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }

    /// <summary>
    /// Waits the given time, then moves to the named rhythm. If CPR is showing when the timer
    /// fires, no transition happens and the chain stops there. Names it does not know are ignored.
    /// </summary>
    private IEnumerator RhythmTimer(float rhythmTime, string nextRhythm) {
        yield return new WaitForSeconds(rhythmTime);
        if (phys.currentRhythm == "cpr") {
            nextRhythm = phys.currentRhythm;
        } else {
            if (nextRhythm == "VTach") {
                VTach();
            } else if (nextRhythm == "CoarseVF") {
                CoarseVF();
            } else if (nextRhythm == "FineVF") {
                FineVF();
            } else if (nextRhythm == "Asystole") {
                Asystole();
            }
        }
    }

    /// <summary>
    /// Logs a stealth event the first time each known infusion starts. Later calls for the same
    /// drug are ignored, and the dose is only passed to the log.
    /// </summary>
    public void PumpMedication(string medication, float dose) {
        if (medication == "Epinephrine") {
            if (!infusionsList.Contains("Epinephrine")) {
                infusionsList.Add("Epinephrine");
                phys.NewStealthEvent("Epinephrine Infusion Initiated", "EpinephrineInfusion", dose, "mg");
            }
        } else if (medication == "Dopamine") {
            if (!infusionsList.Contains("Dopamine")) {
                infusionsList.Add("Dopamine");
                phys.NewStealthEvent("Dopamine Infusion Initiated", "DopamineInfusion", dose, "mg");
            }
        } else if (medication == "Norepinephrine") {
            if (!infusionsList.Contains("Norepinephrine")) {
                infusionsList.Add("Norepinephrine");
                phys.NewStealthEvent("Norepinephrine Infusion Initiated", "NorepinephrineInfusion", dose, "mg");
            }
        } else if (medication == "Mag Sulfate") {
            if (!infusionsList.Contains("Mag Sulfate")) {
                infusionsList.Add("Mag Sulfate");
                phys.NewStealthEvent("Magnesium Sulfate Infusion Initiated", "MagSulfateInfusion", dose, "mg");
            }
        } else if (medication == "Diphenhydramine") {
            if (!infusionsList.Contains("Diphenhydramine")) {
                infusionsList.Add("Diphenhydramine");
                phys.NewStealthEvent("Diphenhydramine Infusion Initiated", "DiphenhydramineInfusion", dose, "mg");
            }
        } else if (medication == "Dimenhydrinate") {
            if (!infusionsList.Contains("Dimenhydrinate")) {
                infusionsList.Add("Dimenhydrinate");
                phys.NewStealthEvent("Dimenhydrinate Infusion Initiated", "DimenhyrdinateInfusion", dose, "mg");
            }
        }
    }

    /// <summary>
    /// Only Adenosine and Dextrose have an effect here. Adenosine runs its coroutine, and Dextrose
    /// adds the metabolized amount to glucose, clamped to 0–20. For example, a glucose of 2.0 plus
    /// 5 gives 7.0.
    /// </summary>
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized) {
        if (medication == "Activated Charcoal") {
        } else if (medication == "Adenosine") {
            StartCoroutine(Adenosine(currentDose));
        } else if (medication == "Dextrose") {
            phys.glucose += metabolized;
            phys.glucose = Mathf.Clamp(phys.glucose, 0, 20);
        }
    }

    /// <summary>
    /// Caches the monitor component, then reacts to pacing that captures at 60 bpm or more by
    /// switching to a paced summary and, the first time only, to a chest-pain history.
    /// </summary>
    public void Pacing(bool isPacing) {
        lifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
        if (isPacing && lifepak.calculatedHR >= 60) {
            // This guard passes only while the pain answer is still the original one. Stopping
            // pacing does not restore the answers, so later pacing leaves the baseline pain at 8
            // only until the next stop.
            if (voice_PainStart == "I have|no|pain") {
                voice_PainStart = "just|now";
                question_PainStart = "Just now";
                voice_BetterWorse = "nothing";
                question_BetterWorse = "Nothing";
                voice_DescribePain = "it feels like|shocking|in|my|chest";
                question_DescribePain = "It feels like shocking in my chest";
                voice_Radiate = "no";
                question_Radiate = "No";
                // Raises the baseline that CalculatePain starts from, so the live pain reads 8
                // minus any drug relief.
                phys.patientData["painScale"] = 8;
            }
            ecgData["PR"] = "PR 0.000s";
            ecgData["QRS"] = "QRS 0.00";
            ecgData["QT"] = "0.000s/0.000s";
            ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular paced rhythm";
            ecgData["Interpretation2"] = "";
        }
        // Stopping pacing resets the shown pain and the baseline in patientData to this class's
        // painScale.
        if (!isPacing) {
            // Stopping resets both the baseline and the shown pain to this class's painScale,
            // which is 0 here.
            phys.patientData["painScale"] = painScale;
            phys.painScale = painScale;
        }
    }

    /// <summary>
    /// Flattens the monitor for 2–4 seconds (the float Range includes both ends), then shows NSR.
    /// Because it runs on this component, NSR or SVT calling StopAllCoroutines would cut it short.
    /// </summary>
    public IEnumerator Adenosine(float dose) {
        LifePakApplied myLifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
        phys.currentRhythm = "Asystole";
        myLifepak.CreateECG("Asystole");
        // Permanently resets the baseline rate that CalculateHeartRate builds on, whatever it was
        // before.
        phys.patientData["heartRate"] = 72;
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
        phys.currentRhythm = "NSR";
        myLifepak.CreateECG("NSR");

        yield return null;
    }

    /// <summary>
    /// Returns true and clears Physiology's aspiration flag only when it was set. Otherwise it
    /// returns false and changes nothing.
    /// </summary>
    public bool DeepSuction() {
		if (phys.aspiration) {
			phys.aspiration = false;
			return true;
		} else {
			return false;
		}
    }

	public void Vagal() {
	}

	/// <summary>
	/// Ramps the vagal drops up over about 30 one-second steps, holds them for 20–34 seconds, ramps
	/// them down the same way, then zeroes both. The heart-rate and pressure calculations subtract
	/// them on each pass.
	/// </summary>
	private IEnumerator CarotidMassage() {
		float totalBPDrop = UnityEngine.Random.Range(20, 50);
		float totalPulseDrop = UnityEngine.Random.Range(10, 30);
		float bpDrop = 0;
		float pulseDrop = 0;
		// Both drops rise by 1/30 of their totals each second and stop together, since they reach
		// their totals on the same step. For example, totals of 30 and 15 climb by 1 and 0.5 per
		// second.
		while (bpDrop < totalBPDrop && pulseDrop < totalPulseDrop) {
			bpDrop += (totalBPDrop/30f);
			phys.patientData["vagalBPDrop"] = bpDrop;
			pulseDrop += (totalPulseDrop/30f);
			phys.patientData["vagalPulseDrop"] = pulseDrop;
			yield return new WaitForSeconds(1);
		}
		yield return new WaitForSeconds(UnityEngine.Random.Range(20, 35));
		// Descends by the same steps. The final assignments below clear any small float remainder
		// left after the loop.
		while (bpDrop > 0 && pulseDrop > 0) {
			bpDrop -= (totalBPDrop/30f);
			phys.patientData["vagalBPDrop"] = bpDrop;
			pulseDrop -= (totalPulseDrop/30f);
			phys.patientData["vagalPulseDrop"] = pulseDrop;
			yield return new WaitForSeconds(1);
		}
		phys.patientData["vagalBPDrop"] = 0;
		phys.patientData["vagalPulseDrop"] = 0;
		yield return null;
	}

	/// <summary>
	/// Intraosseous access succeeds only at the two shoulders and the two lower legs, and fails
	/// anywhere else.
	/// </summary>
	public bool IO(string location) {
		if (location == "male_shoulder_left") {
			return true;
		} else if (location == "male_shoulder_right") {
			return true;
		} else if (location == "male_leg_lower_left") {
			return true;
		} else if (location == "male_leg_lower_right") {
			return true;
		}
		return false;
	}

	/// <summary>
	/// IV, i-gel and ETT placement always succeed in this scenario, whatever the site or state.
	/// </summary>
	public bool IV(string location) {
		return true;
	}

	public bool IGel() {
		return true;
	}

	public bool ETT() {
		return true;
	}
    
    public string Magill() {
        return "No obstructions located";
    }

    /// <summary>
    /// Walks the recorded events in order and adds one graded result row per event. It then reports
    /// a critical error or stores completion, and uploads the results in either case.
    /// </summary>
    public void EvaluateScenario(List<RecordedEvent> eventsList) {
        bool tempCriticalError = false;

        // counting data
        int auscultateLungsCount = 0;
        // The counters and flags make only the first few of each action Green. Repeats are logged
        // as Info, and because these follow list order, the earliest events get the credit.
        int historyCount = 0;
        int inspectCount = 0;
		bool responsivenessChecked = false;
		bool pulseChecked = false;
		bool injuryfound = false;
		bool glucometer = false;
		bool temperature = false;
        foreach (RecordedEvent simEvent in eventsList) {
            if (simEvent.eventName == "ScenarioStart") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
            }
            else if (simEvent.eventName == "WhatHappened") {
                historyCount++;
                if (historyCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "Symptoms") {
				historyCount++;
                if (historyCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "SymptomsStart") {
				historyCount++;
                if (historyCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "Allergies") {
				historyCount++;
                if (historyCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "Medications") {
				historyCount++;
                if (historyCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "MedicalConditions") {
				historyCount++;
                if (historyCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "OralIntake") {
				historyCount++;
                if (historyCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "Location") {
				historyCount++;
                if (historyCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "Weigh") {
				historyCount++;
                if (historyCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "HowOld") {
				historyCount++;
                if (historyCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "DoingStart") {
				historyCount++;
                if (historyCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "PersonTimePlace") {
				historyCount++;
                if (historyCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "CheckResponsiveness") {
				if (!responsivenessChecked) {
					phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
					responsivenessChecked = true;
				} else {
					phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
				}
			}
            else if (simEvent.eventName == "Pulse Check") {
				if (!pulseChecked) {
					phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
					pulseChecked = true;
				} else {
					phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
				}
			}
            else if (simEvent.eventName == "Inspect") {
                inspectCount++;
                if (inspectCount <= 1) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "Palpate" && simEvent.eventTarget == "Left Upper Leg") {
				if (!injuryfound) {
					phys.AddResult(simEvent.timeStamp, simEvent.message, "The simulated injury was located", "Green", simEvent);
					injuryfound = true;
				} else {
					phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
				}
            }
            else if (simEvent.eventName == "Auscultate") {
                auscultateLungsCount++;
                if (auscultateLungsCount <= 3) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            }
            else if (simEvent.eventName == "Glucometer") {
				if (!glucometer) {
					phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
					glucometer = true;
				} else {
					phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
				}
            }
            else if (simEvent.eventName == "Temperature") {
				if (!temperature) {
					phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
					temperature = true;
				} else {
					phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
				}
			}
            else if (simEvent.eventName == "ScenarioEnd") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
            }
            else if (simEvent.eventName == "LOCChange") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
            }
            else if (simEvent.eventName == "Trauma Shears") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This action was performed correctly", "Green", simEvent);
            }
            else if (simEvent.eventName == "StandClear") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
            }
            else if (simEvent.eventName == "Supine") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
            }
            else if (simEvent.eventName == "Sitting") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
            }
            else if (simEvent.eventName == "OPA") {
                if (simEvent.vitalSign.LOC != "Unresponsive") {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            } else if (simEvent.eventName == "NPA") {
                if (simEvent.vitalSign.LOC == "Alert") {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "NPA's should not be inserted into patients with a fully intact gag reflex", "Yellow", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            } else if (simEvent.eventName == "iGel") {
                if (simEvent.vitalSign.LOC != "Unresponsive") {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "Supraglottic airways should not be inserted into patients with an intact gag reflex", "Yellow", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            } else if (simEvent.eventName == "ETT") {
                if (simEvent.vitalSign.LOC != "Unresponsive") {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", simEvent);
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            } else if (simEvent.eventName == "cric") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This procedure is not indicated", "Red", simEvent);
            } else if (simEvent.eventName == "Magill") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This procedure is not indicated", "Red", simEvent);
            } else if (simEvent.eventName == "needle_d") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This patient does not require needle decompression", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "cpr_continuous" || simEvent.eventName == "cpr_thirtytotwo") {
                // CPR is flagged only when a heart rate was present. With no heart rate, it gets an
                // Info row.
                if (simEvent.vitalSign.heartRate != 0) {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, "This patient does not require CPR", "Red", simEvent);
                    tempCriticalError = true;
                } else {
                    phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
                }
            } else if (simEvent.eventName == "IVAmiodarone" || simEvent.eventName == "IMAmiodarone") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVAtropine" || simEvent.eventName == "IMAtropine") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVCeftriaxone" || simEvent.eventName == "IMCeftriaxone") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVDiphenhydramine" || simEvent.eventName == "IMDiphenhydramine") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVEpinephrine" || simEvent.eventName == "IMEpinephrine") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVHaloperidol" || simEvent.eventName == "IMHaloperidol") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVKetamine" || simEvent.eventName == "IMKetamine") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVFentanyl" || simEvent.eventName == "IMFentanyl") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVMorphine" || simEvent.eventName == "IMMorphine") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVDimenhydrinate" || simEvent.eventName == "IMDimenhydrinate") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVMag Sulfate" || simEvent.eventName == "IMMag Sulfate") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVMethylprednisolone" || simEvent.eventName == "IMMethylprednisolone") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVNorepinephrine" || simEvent.eventName == "IMNorepinephrine") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVOxytocin" || simEvent.eventName == "IMOxytocin") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVTXA" || simEvent.eventName == "IMTXA") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVThiamine" || simEvent.eventName == "IMThiamine") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVAdenosine") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "Activated Charcoal") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVCalcium Chloride") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "Dextrose") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IMGlucagon") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "Atrovent") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "Salbutamol") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "IVSodium Bicarbonate") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "iv_dopamine") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not appropriate for this patient", "Red", simEvent);
                tempCriticalError = true;
            } else if (simEvent.eventName == "iv_d5w" || 
            simEvent.eventName == "iv_d5w_250" || 
            simEvent.eventName == "iv_saline_100" ||
            simEvent.eventName == "iv_ringers") {
                phys.AddResult(simEvent.timeStamp, simEvent.message, "This medication is not indicated within the tutorial", "Red", simEvent);
                tempCriticalError = true;
            } else {
                phys.AddResult(simEvent.timeStamp, simEvent.message, null, "Info", simEvent);
            }
        }
        if (tempCriticalError) {
            phys.CriticalError();
        } else {
            // Stores 1 under the "TutorialAssessment" key and writes PlayerPrefs to disk, but only
            // when no critical error occurred.
            PlayerPrefs.SetInt("TutorialAssessment", 1);
            PlayerPrefs.Save();
        }
        
        // Runs in both cases, so results are uploaded even after a critical error.
        phys.UploadResults();
    }

    /// <summary>
    /// Returns, at the first occurrence of comparisonEvent, whether beforeEvent appeared earlier in
    /// the list. If both names are the same, the first branch always matches, so the method never
    /// returns and ends in the exception below.
    /// </summary>
    private bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent) {
        bool tempBool = false;

        foreach (RecordedEvent simEvent in eventsList) {
            if (simEvent.eventName == beforeEvent) {
                tempBool = true;
            } else if (simEvent.eventName == comparisonEvent) {
                if (tempBool) {
                    return true;
                } else {
                    return false;
                }
            }
        }
        // Reached whenever comparisonEvent never occurs in the list. The exception reaches the
        // caller, who must expect it.
        throw new Exception("Comparison event not found in CheckIfBefore");
    }
}
