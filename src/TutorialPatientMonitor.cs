/*
 * Builds and runs a scripted practice patient for a monitor tutorial. InitializeScenario
 * randomizes baseline vitals, appearance, interview answers, exam findings and ECG sample strings,
 * then copies them into the Physiology component phys. Each SimulatePhysiology call recomputes the
 * live vitals from the baselines in phys.patientData plus active drugs, oxygen devices and applied
 * items, in a fixed order where later steps read what earlier steps wrote. The rhythm methods
 * rewrite the ecgData table that the monitor reads through GetECGData, and they chain toward
 * arrest through RhythmTimer coroutines. Defibrillate, Cardiovert and Pacing set progress flags on
 * the tutorial bar, and EvaluateScenario grades the recorded events and marks the tutorial
 * complete in PlayerPrefs unless a critical event was found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;

/// <summary>
/// Scenario component for the monitor tutorial. It expects a Physiology and an IScene component on
/// the same GameObject. It also needs scene objects named "Tutorial Bar" and "Whiteboard", plus the
/// monitor object looked up in InitializeScenario, because GameObject.Find returning null would
/// make the chained calls throw.
/// </summary>
public class TutorialPatientMonitor : MonoBehaviour, IScenario {

  /// <summary>
  /// Fetched in InitializeScenario. It supplies the location and doing-start answers in both a
  /// spoken form (true) and a display form (false).
  /// </summary>
  private IScene sceneScript;
  /// <summary>
  /// Shared simulation state. This class writes live vitals into it each tick and keeps the
  /// scenario baselines in phys.patientData, which the Calculate methods read and the rhythm
  /// methods overwrite.
  /// </summary>
  public Physiology phys; 

  /// <summary>
  /// Monitor component that draws rhythm strips through CreateECG and reads nextRhythm and
  /// calculatedHR. It is only assigned in InitializeScenario, so no rhythm method may run before
  /// that call.
  /// </summary>
  private LifePakApplied lifepak;

  // Pre-Scenario Variables
  private string scenarioType;
  /// <summary>
  /// Patient weight drawn once in InitializeScenario as a whole number from 70 to 89. Every
  /// weight-scaled drug threshold below divides or multiplies by this field.
  /// </summary>
  private float weight;
  private float respRate;
  /// <summary>
  /// Holds the baseline respiratory rate captured when paralysis starts, so CalculateParalyzed can
  /// put it back when paralysis ends.
  /// </summary>
  private float paralysisRespRate;
  /// <summary>
  /// Baseline heart rate. InitializeScenario, NSR, SVT and Defibrillate replace it and mirror it
  /// into phys.patientData["heartRate"].
  /// </summary>
  private int heartRate;
  public float iTime;
  public float eTime;
  private float spo2;
  /// <summary>
  /// Baseline end-tidal value drawn from 35 to 44. GetETCO2 offsets it by the live breathing rate.
  /// </summary>
  private int etco2;
  private float temperature;
  private float glucose;
  private int bpSystolic;
  private int bpDiastolic;
  /// <summary>
  /// Gap between systolic and diastolic. Diastolic is always derived as systolic minus this value
  /// whenever a new pressure is drawn.
  /// </summary>
  private int pulsePressure;
  public int painScale;
  public int nausea;
  public bool soiledAirway;
  public int sedationLevel;
  private string allergy;
  private TutorialBarPatientMonitor tutorialBar;
  /// <summary>
  /// Handle of the most recent RhythmTimer started by VTach or FineVF. Defibrillate uses it to
  /// cancel the pending automatic transition, and only the latest handle is kept.
  /// </summary>
  private Coroutine rhythmTimerRoutine;

  private Dictionary<string, string> patientData = new Dictionary<string, string>();
  private Dictionary<string, string> palpateData = new Dictionary<string, string>();
  private Dictionary<string, string> inspectData = new Dictionary<string, string>();
  /// <summary>
  /// Keyed by lead name (LeadI to V6), by rhythm name (NSR, SVT, CoarseVF and others), and by the
  /// text keys PR, QRS, QT, Axes and Interpretation1/2. Waveform values are comma-separated
  /// samples, and some samples carry a QRS suffix that the string's reader must accept.
  /// </summary>
  private Dictionary<string, string> ecgData = new Dictionary<string, string>();
  /// <summary>
  /// Names of infusions whose start has already been logged. PumpMedication adds a name once, so
  /// each infusion produces a single start event.
  /// </summary>
  private List<string> infusionsList = new List<string>();
  /// <summary>
  /// Initial rhythm copied to phys at setup. NSR() copies this field into phys.currentRhythm before
  /// overwriting it.
  /// </summary>
  public string currentRhythm = "NSR";
  /// <summary>
  /// Baseline pulse-site flags copied to phys at setup. CalculateBloodPressure restores the wrist
  /// flags from these whenever systolic is at least 90.
  /// </summary>
  public bool pulsePresent_Neck {get;set;} = true;
  public bool pulsePresent_WristLeft {get;set;} = true;
  public bool pulsePresent_WristRight {get;set;} = true;
  public bool pulsePresent_LegUpperLeft {get; set;} = true;
  public bool pulsePresent_LegUpperRight {get;set;} = true;
  public bool pulsePresent_FootLeft {get;set;} = true;
  public bool pulsePresent_FootRight {get;set;} = true;
  /// <summary>
  /// Stored level of consciousness. GetLOC returns it, and CalculateLOC uses it both as the
  /// starting value and as the floor that a computed level may not fall below.
  /// </summary>
  public string LOC = "Alert";
  /// <summary>
  /// Sedation thresholds copied into patientData. CalculateLOC moves Alert or Verbal to Pain at a
  /// sedation sum of 4 or more, and to Unresponsive at 9 or more.
  /// </summary>
  public float dissociationSedation = 4;
  public float fullSedation = 9;
  public float painMedEffectiveness = 3;
  public float painMedNausea = 1;
  public float oxygenEffectiveness = 1;
  public float antiemeticEffectiveness = 5;
  /// <summary>
  /// Multiplier on phys.ivFluid for the pressure rise in CalculateBloodPressure. With 0.02, 500 of
  /// fluid adds 10 mmHg, and the rise is capped at 25.
  /// </summary>
  public float fluidFactor = 0.02f;
  /// <summary>
  /// CalculateOxygenSaturation drains oxygen reserve by this much each call, or half of it under
  /// 30:2 CPR. Starting at 110, and with no breaths adding reserve, it reaches 100 after five calls
  /// and saturation then begins to fall.
  /// </summary>
  public int oxygenReserveFactor = 2;
  public int oxygenReserve = 110;
  public int maxOxygenReserve = 120;
  private List<string> symptomsList = new List<string>();
  public string upper_left_inspiration = "normal_inspiration";
  public string upper_right_inspiration = "normal_inspiration";
  public string lower_left_inspiration = "normal_inspiration";
  public string lower_right_inspiration = "normal_inspiration";
  public string upper_left_expiration = "normal_expiration";
  public string upper_right_expiration = "normal_expiration";
  public string lower_left_expiration = "normal_expiration";
  public string lower_right_expiration = "normal_expiration";
  private float lowGlugoseLevel;
  public float adenosineThreshold;
  public int oxygenSatUnresponsive = 0;
  private int etco2Factor;
  /// <summary>
  /// Briefing text returned by GetDispatch and filled in at the end of InitializeScenario.
  /// </summary>
  public string dispatchInfo;
  /// <summary>
  /// question_ fields hold display text for each interview answer. The matching voice_ fields below
  /// hold the same answer split at "|" into pieces that are passed to speech.
  /// </summary>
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
  private string voice_WhatHappened;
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

  /// <summary>
  /// Gets the Physiology component and adds a fresh TutorialBarPatientMonitor to the "Tutorial Bar"
  /// object. Each time a component of this class wakes, it attaches another bar instance, and this
  /// instance records its flags on the one it created.
  /// </summary>
  private void Awake()
  {
    phys = GetComponent<Physiology>();
    tutorialBar = GameObject.Find("Tutorial Bar").AddComponent<TutorialBarPatientMonitor>();
  }

  /// <summary>
  /// Sets up the whole patient; it must run once before SimulatePhysiology or any rhythm method.
  /// The patientData and lungSounds entries use Add, so a second call on the same phys throws
  /// ArgumentException on the first duplicate key.
  /// </summary>
  public void InitializeScenario()
  {
    phys.scenarioName = "TutorialPatientMonitor";
    ScenarioVariables.scenarioFullName = "Patient Monitor Tutorial";

    GameObject.Find("Whiteboard").GetComponentInChildren<TextMeshProUGUI>().text = "Patient Monitor";

    sceneScript = (IScene) GetComponent(typeof(IScene));
    lifepak = GameObject.Find("LifePak Monitor").GetComponent<LifePakApplied>();

    // Random.Range with int arguments excludes the maximum, so systolic is 110 to 129. Dividing by
    // a float from 3 to 4 gives the pulse pressure; for example, 120 / 3.5 = 34.29 rounds to 34,
    // which gives a diastolic of 86.
    bpSystolic = UnityEngine.Random.Range(110, 130);
    pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3f,4f));
    bpDiastolic = bpSystolic - pulsePressure;
    // Integer ranges exclude the upper bound, so heart rate is 60 to 98, respiratory rate 12 to
    // 15, SpO2 98 to 100, EtCO2 35 to 44 and etco2Factor 23 to 42.
    heartRate = UnityEngine.Random.Range(60, 99);
    respRate = UnityEngine.Random.Range(12, 16);
    iTime = 1f;
    eTime = 2f;
    spo2 = UnityEngine.Random.Range(98, 101);
    etco2 = UnityEngine.Random.Range(35, 45);
    etco2Factor = UnityEngine.Random.Range(23, 43);
    // Rounds to one decimal by scaling by 10, rounding, then dividing: 36.87 becomes 368.7, then
    // 369, then 36.9. Glucose uses the same rounding.
    temperature = Mathf.Round(UnityEngine.Random.Range(36.6f, 37.4f) * 10f) / 10f;
    glucose = Mathf.Round(UnityEngine.Random.Range(4.0f, 7.0f) * 10f) / 10f;
    weight = UnityEngine.Random.Range(70, 90);
    // The float Range includes both ends, so this threshold lies from 1.2 to 1.9. CalculateLOC
    // reads it through the "lowGlucoseLevel" key, not through this field's spelling.
    lowGlugoseLevel = UnityEngine.Random.Range(1.2f, 1.9f);

    phys.weight = weight;

    // Clothing indices are zeroed. Hair picks one of nine entries with an index from 0 to 8, so
    // value 1 is never chosen. Skin reuses the variables to pick one of six entries with an index
    // from 0 to 5.
    phys.intShirt = 0;
    phys.intPants = 0;
    phys.intShoes = 0;
    int[] arrHair = new int[] { 0, 2, 3, 4, 5, 6, 7, 8, 9};
    int randomHair = UnityEngine.Random.Range(0,9);
    int hairStyle = arrHair[randomHair];
    phys.intHair = hairStyle;
    randomHair = UnityEngine.Random.Range(0,6);
    arrHair = new int[] { 4, 5, 6, 7, 8, 9 };
    phys.intSkin = arrHair[randomHair];

    // Copies the baselines into the live values on phys so that the first displayed vitals match
    // before any SimulatePhysiology pass.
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
    // Drawn as a whole number from 70 to 99 and stored only on phys. It is not read anywhere in
    // this class.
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

  // Voice Questions
    voice_WhatHappened = "I|don't know";
    voice_Symptoms = "I feel|fine";
    voice_SymptomsStart = "I feel|fine";
    voice_Allergies = "I am allergic to|penicillin";
    voice_Medications = "no";
    voice_MedicalConditions = "no";
    voice_OralIntake = "I drank|coffee|30|minutes|ago";
    voice_Location = sceneScript.VoiceLocation(true);
    voice_Person = "my|name is|Greg";
    voice_DoingStart = sceneScript.VoiceDoingStart(true);
    voice_PainStart = "I have|no|pain";
    voice_BetterWorse = "nothing";
    voice_Radiate = "no";
    voice_DescribePain = "I have|no|pain";

  // Question Text 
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
    phys.patientData.Add("heartRate", (float) heartRate);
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
    // Fixed tuning values. nitroRelief caps pain relief per NitroSpray entry, and BPUnresponsive
    // and BPPain are the systolic limits that CalculateLOC compares against.
    phys.patientData.Add("nitroSprayEffect", 12);
    phys.patientData.Add("nitroRelief", 4);
    phys.patientData.Add("BPUnresponsive", 82);
    phys.patientData.Add("BPPain", 85);
    phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);
    phys.patientData.Add("nausea", nausea);
    phys.patientData.Add("painMedNausea", painMedNausea);
    phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);
    phys.patientData.Add("adenosineThreshold", adenosineThreshold);
    // Lower-case key; CalculateBloodPressure reads exactly "fluidfactor".
    phys.patientData.Add("fluidfactor", fluidFactor);
    phys.patientData.Add("breathEffectiveness", 10);
    phys.patientData.Add("bvmEffectiveness", 10);
    // CalculateLOC marks the patient Unresponsive once live SpO2 is at or below this value.
    phys.patientData.Add("oxygenSatUnresponsive", 82);
    phys.patientData.Add("spo2TachycardiaFactor", 1);
    // Whole number from 1 to 39. CalculateRhythm triggers Code() once oxygen reserve falls to or
    // below it. spo2Strength is drawn from 70 to 98.
    phys.patientData.Add("oxygenReserveLimit", UnityEngine.Random.Range(1, 40));
    phys.patientData.Add("spo2Strength", UnityEngine.Random.Range(70, 99));
    // CalculateRhythm turns NSR into SinusTach once the live rate exceeds 90.
    phys.patientData.Add("sinusLimit", 90);
    // Offsets subtracted from pressure and pulse each tick. CarotidMassage ramps them up and back
    // down, and they start at zero.
    phys.patientData.Add("vagalBPDrop", 0);
    phys.patientData.Add("vagalPulseDrop", 0);
    phys.patientData.Add("peepMultiplier", 0);
    // CalculateEndTidal halves the end-tidal reading once the tube depth reaches 25. minTubeDepth
    // is not read in this class.
    phys.patientData.Add("maxTubeDepth", 25);
    phys.patientData.Add("minTubeDepth", 21);
    phys.patientData.Add("svtLimit", 7);
    phys.patientData.Add("initialPosition", 2);
    // Lung sounds per zone, taken from the public fields so that inspector edits carry through.
    phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
    phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
    phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
    phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
    phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
    phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
    phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
    phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);
    // Uses the indexer rather than Add, so these entries overwrite any existing values instead of
    // throwing.
    phys.lungVolume["lungUpperLeft"] = 100;
    phys.lungVolume["lungUpperRight"] = 100;
    phys.lungVolume["lungLowerLeft"] = 100;
    phys.lungVolume["lungLowerRight"] = 100;
    phys.lungVolume["heart"] = 100;
    phys.lungVolume["stomach"] = 100;
  
  // ECG Data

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
    // Measurement and interpretation text shown with a 12-lead. Each rhythm method rewrites these
    // keys together with the lead strips so that the printout stays consistent.
    ecgData["PR"] = "PR 0.162s";
    ecgData["QRS"] = "QRS 0.084s";
    ecgData["QT"] = "0.360s/0.487s";
    ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
    // Contains rich-text bold tags and newline-separated bullet lines. Interpretation2 is kept
    // present but empty because every rhythm method also resets it.
    ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
    ecgData["Interpretation2"] = "";

    
    // Replaces the field's dictionary with findings per body-part key. Palpate throws
    // KeyNotFoundException for any key not listed here, and CPR() later overwrites the chest
    // entry.
    palpateData = new Dictionary<string, string>() {
      {"male_head", "No signs of trauma" },
      {"male_neck", "No signs of trauma, trachea midline, no JVD" },
      {"male_chest", "No signs of trauma, equal chest expansion bilaterally" },
      {"male_back", "No signs of trauma" },
      {"male_shoulder_left", "No signs of trauma" },
      {"male_shoulder_right", "No signs of trauma" },
      {"male_spine", "Abdomen soft, no distension noted" },
      {"male_leg_upper_left", "Crepitus present, deformity noted" },
      {"male_leg_upper_right", "No signs of trauma" },
      {"male_pelvis", "No signs of trauma, pelvis stable" },
      {"male_leg_mid_left", "No signs of trauma" },
      {"male_leg_mid_right", "No signs of trauma" },
      {"male_leg_lower_left", "No signs of trauma, no signs of peripheral edema" },
      {"male_leg_lower_right", "No signs of trauma, no signs of peripheral edema" },
      {"male_foot_left", "No signs of trauma, no signs of peripheral edema" },
      {"male_foot_right", "No signs of trauma, no signs of peripheral edema" },
      {"male_arm_lower_left", "No signs of trauma" },
      {"male_arm_lower_right", "No signs of trauma" },
      {"male_arm_upper_left", "No signs of trauma" },
      {"male_arm_upper_right", "No signs of trauma" },
      {"male_hand_left", "No signs of trauma" },
      {"male_hand_right", "No signs of trauma" },
    };

    // Visual findings with the same key set as palpateData, so Inspect accepts exactly the same
    // body parts.
    inspectData = new Dictionary<string, string>() {
      {"male_head", "Unremarkable" },
      {"male_neck", "Trachea midline, no JVD" },
      {"male_chest", "Unremarkable" },
      {"male_back", "Unremarkable" },
      {"male_shoulder_left", "Unremarkable" },
      {"male_shoulder_right", "Unremarkable" },
      {"male_spine", "Unremarkable" },
      {"male_leg_upper_left", "Unremarkable" },
      {"male_leg_upper_right", "Unremarkable" },
      {"male_pelvis", "Unremarkable" },
      {"male_leg_mid_left", "Unremarkable" },
      {"male_leg_mid_right", "Unremarkable" },
      {"male_leg_lower_left", "Colour normal, no signs of peripheral edema" },
      {"male_leg_lower_right", "Colour normal, no signs of peripheral edema" },
      {"male_foot_left", "Colour normal, no signs of peripheral edema" },
      {"male_foot_right", "Colour normal, no signs of peripheral edema" },
      {"male_arm_lower_left", "Unremarkable" },
      {"male_arm_lower_right", "Unremarkable" },
      {"male_arm_upper_left", "Unremarkable" },
      {"male_arm_upper_right", "Unremarkable" },
      {"male_hand_left", "Unremarkable" },
      {"male_hand_right", "Unremarkable" },
    };

    // Added after the exam tables. Both Question and QuestionVoice read it for "HowOld"; at 36 the
    // spoken form becomes "30|6".
    phys.patientData.Add("patientAge", 36);

    dispatchInfo = "Welcome to the ParamediSIM Patient Monitor tutorial.  This tutorial will familiarize you with the operation of the simulated patient monitor featured in ParamediSIM and will include:\n\nObtaining vital signs;\nObtaining a 3 lead ECG;\nObtaining a 12 lead ECG;\nTranscutaneous pacing;\nCardioversion; and\nDefibrillation.\n\nClick START SCENARIO to begin the tutorial and follow along with the step by step instructions at the bottom of the screen.";

    // Hides the transfer button and shows the end button. Both keys must exist in
    // phys.canvasButtons, or the indexer throws.
    phys.canvasButtons["transferpatient"].gameObject.SetActive(false);
    phys.canvasButtons["endscenario"].gameObject.SetActive(true);
  }

  /// <summary>
  /// Throws KeyNotFoundException for unknown keys. "Junctional" only exists after NSR() has run
  /// once.
  /// </summary>
  public string GetECGData(string ecgRhythm) => ecgData[ecgRhythm]; // Used by LifePak

  public string GetLOC() => LOC;

  public string GetDispatch() => dispatchInfo;

  /// <summary>
  /// Target end-tidal from the live breathing rate. Without an ett or igel, rates from 10 to 20
  /// give the baseline; with either device, only a rate of exactly 10 does. Results from the offset
  /// formulas are clamped to 2 to 100.
  /// </summary>
  public float GetETCO2()
  {
    float temp = 0;
    // An ett or igel moves the reference rate from the 10 to 20 band to a single point at 10,
    // handled in the else branch.
    if(!phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("igel"))
    {
      // Normal band: no offset. For example, a baseline of 40 returns 40 for any rate from 10 to
      // 20.
      if(phys.actualRespRate >= 10 && phys.actualRespRate <= 20)
      {
        temp = etco2;  
      }
      else if(phys.actualRespRate < 10 && phys.actualRespRate >= 8)
      {
        // Slow breathing raises CO2 by 2 per breath below 10. At 9 the result is 40 + 2 = 42, and
        // the next branch uses the same formula below 8, so a rate of 6 gives 48.
        temp = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
      }
      else if(phys.actualRespRate < 8 && phys.actualRespRate != 0)
      {
        temp = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
      }
      else if(phys.actualRespRate > 20)
      {
        // Fast breathing lowers CO2 by 1 per breath above 20. At 26 with a baseline of 40 the
        // result is 34, floored at 2.
        temp = Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 20), 2, 100);
      }
      else if(phys.actualRespRate == 0)
      {
        // Apnea adds the random etco2Factor (23 to 42). A baseline of 40 plus 30 gives 70.
        temp = Mathf.Clamp(etco2 + etco2Factor, 2, 100);
      }

      return temp;
    }
    else
    {
      // Airway in place: only a rate of exactly 10 gives the baseline unchanged.
      if(phys.actualRespRate == 10)
      {
        return etco2;
      }
      else
      {
        if(phys.actualRespRate < 10)
        {
          // Below 10 the rule matches the no-airway case: a rate of 6 gives 40 + 8 = 48, and a
          // rate of 0 gives 40 + 20 = 60 instead of the apnea factor.
          return Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
        }
        else if(phys.actualRespRate > 10)
        {
          // Above 10 each extra breath removes 1: a rate of 16 gives 40 − 6 = 34.
          return Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 10), 2, 100);
        }
        else
        {
          return 0;
        }
      }
    }
  }
  public string Question(string theQuestion)
  {
    // Maps an interview key to display text. "Time" returns the current weekday name from the
    // system clock, and any key not listed returns null, which callers must handle.
    if(theQuestion == "WhatHappened") { return question_WhatHappened;}
    else if (theQuestion == "Symptoms") { return question_Symptoms;}
    else if (theQuestion == "SymptomsStart") { return question_SymptomsStart;}
    else if (theQuestion == "Allergies") { return question_Allergies;}
    else if (theQuestion == "Medications") { return question_Medications;}
    else if (theQuestion == "MedicalConditions") { return question_MedicalConditions;}
    else if (theQuestion == "OralIntake") { return question_OralIntake;}
    else if (theQuestion == "Location") { return question_Location;}
    else if (theQuestion == "Person") { return question_Person;}
    else if (theQuestion == "Time") { return System.DateTime.Now.DayOfWeek.ToString(); }
    else if (theQuestion == "DoingStart") { return question_DoingStart;}
    else if (theQuestion == "PainStart") { return question_PainStart;}
    else if (theQuestion == "BetterWorse") { return question_BetterWorse;}
    else if (theQuestion == "Radiate") { return question_Radiate;}
    else if (theQuestion == "DescribePain") { return question_DescribePain;}
    else if (theQuestion == "Weigh") 
    {
      return "I weigh " + weight.ToString(); 
    }
    else if (theQuestion == "HowOld") 
    {
      return "I am " + phys.patientData["patientAge"].ToString() + " years old"; 
    }
    
    return null;
  }

  public string QuestionVoice(string theQuestion)
  {
    // Counts every call, including keys that return null, so the tutorial bar's count reflects
    // requests rather than answered questions.
    tutorialBar.questionsAsked++;
    // Same key set as Question, but it returns speech pieces joined by "|".
    if(theQuestion == "WhatHappened") { return voice_WhatHappened;}
    else if (theQuestion == "Symptoms") { return voice_Symptoms;}
    else if (theQuestion == "SymptomsStart") { return voice_SymptomsStart;}
    else if (theQuestion == "Allergies") { return voice_Allergies;}
    else if (theQuestion == "Medications") { return voice_Medications;}
    else if (theQuestion == "MedicalConditions") { return voice_MedicalConditions;}
    else if (theQuestion == "OralIntake") { return voice_OralIntake;}
    else if (theQuestion == "Location") { return voice_Location;}
    else if (theQuestion == "Person") { return voice_Person;}
    else if (theQuestion == "Time") { return System.DateTime.Now.DayOfWeek.ToString(); }
    else if (theQuestion == "DoingStart") { return voice_DoingStart;}
    else if (theQuestion == "PainStart") { return voice_PainStart;}
    else if (theQuestion == "BetterWorse") { return voice_BetterWorse;}
    else if (theQuestion == "Radiate") { return voice_Radiate;}
    else if (theQuestion == "DescribePain") { return voice_DescribePain;}
    else if (theQuestion == "Weigh")
    {
      // Builds spoken number pieces from the digits of weight's string form. Any string length
      // other than 1 to 3, such as a fractional "82.5", leaves letsWeigh4 empty.
      string letsWeigh4 = "";
      string letsSayWeight = weight.ToString();
      string letsWeigh3 = "";
      string letsWeigh2 = "";

      // Three digits: hundreds word, then tens, then units. 125 becomes "1|hundred|20|5", and 115
      // becomes "1|hundred|15" because teens are spoken as one piece.
      if (letsSayWeight.Length == 3)
      {
        // The units digit is skipped when it is 0, or when the tens digit is 1, because the teen
        // piece already includes it.
        if (letsSayWeight.Substring(2, 1) != "0" && letsSayWeight.Substring(1, 1) != "1")
        {
          letsWeigh3 = "|" + letsSayWeight.Substring(2, 1);
        }

        if (letsSayWeight.Substring(1, 1) != "0" && letsSayWeight.Substring(1, 1) != "1")
        {
          letsWeigh2 = "|" + letsSayWeight.Substring(1, 1) + "0";
        }
        else if (letsSayWeight.Substring(1, 1) == "1")
        {
          // Teen case: the last two digits are spoken together, for example "15".
          letsWeigh2 = "|" + letsSayWeight.Substring(1, 2);
        }

        letsWeigh4 = letsSayWeight.Substring(0, 1) + "|hundred" + letsWeigh2 + letsWeigh3;
      }
      else if (letsSayWeight.Length == 2)
      {
        // Two digits, which is the only path reached with the weights of 70 to 89 drawn at setup.
        // 82 becomes "80|2", and 70 becomes "70" because a zero units digit adds no piece.
        if (letsSayWeight.Substring(1, 1) != "0")
        {
          letsWeigh3 = "|" + letsSayWeight.Substring(1, 1);
        }

        letsWeigh4 = letsSayWeight.Substring(0, 1) + "0" + letsWeigh3;
      }
      else if (letsSayWeight.Length == 1)
      {
        letsWeigh4 = letsSayWeight;
      }
      // Example result for a weight of 82: "I|weigh|80|2|kilograms".
      return "I|weigh|" + letsWeigh4 + "|kilograms";
    }
    else if (theQuestion == "HowOld") 
    {
      string letsSayAge4 = "";
      // The age is stored as a float; 36 formats as "36" and yields "I|am|30|6|years|old".
      // Three-digit ages fall through both branches and give an empty number piece.
      string letsSayAge = phys.patientData["patientAge"].ToString();
      string letsSayAge3 = "";

      if (letsSayAge.Length == 2)
      {
        if (letsSayAge.Substring(1, 1) != "0")
        {
          letsSayAge3 = "|" + letsSayAge.Substring(1, 1);
        }
        letsSayAge4 = letsSayAge.Substring(0, 1) + "0" + letsSayAge3;
      }
      else if (letsSayAge.Length == 1)
      {
        letsSayAge4 = letsSayAge;
      }

      return "I|am|" + letsSayAge4 + "|years|old";
    }
    
    // Unknown keys return null after the counter has already been incremented.
    return null;
  }

  /// <summary>
  /// Both lookups throw KeyNotFoundException for body-part keys that are not in the tables built in
  /// InitializeScenario.
  /// </summary>
  public string Palpate(string bodyPart) => palpateData[bodyPart];
  public string Inspect(string bodyPart) => inspectData[bodyPart];
  
  /// <summary>
  /// Per-tick update; the call order matters. Heart rate runs first because respiratory rate, blood
  /// pressure and oxygen use heartRate == 0 to detect arrest. Pressure and saturation run before
  /// LOC, which reads them. Rhythm runs after LOC, and a Code() it triggers zeroes values that the
  /// next call will see.
  /// </summary>
  public void SimulatePhysiology()
  {
    // Heart Rate
    CalculateHeartRate();
    
    // Resp Rate
    CalculateRespRate();
    
    // Blood Pressure
    CalculateBloodPressure();
    
    // Oxygen Saturation
    CalculateOxygenSaturation();
    
    // End-Tidal CO2
    CalculateEndTidal();

    //LOC
    CalculateLOC();

    //Paralyzed
    CalculateParalyzed();

    // Rhythms 
    CalculateRhythm();

    // Pain
    CalculatePain();

    // Nausea
    CalculateNausea(); 
  }

  /// <summary>
  /// Live rate = baseline patientData["heartRate"] + tempHR, where tempHR sums each drug entry's
  /// offset, the hypoxia push and the vagal drop, then rounds and clamps to 0 to 240.
  /// </summary>
  private void CalculateHeartRate()
  {
    // An arrest rhythm holds the live rate at zero.
    if (phys.heartRate == 0 && (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF" || phys.currentRhythm == "Asystole" || phys.currentRhythm == "cpr"))
    {
      // Both conditions are required: Code() and CoarseVF() write a zero rate, and Defibrillate()
      // writing a nonzero rate is what ends this early exit.
      return;
    }
    // Offset accumulator. Each entry in drugsList adds separately, so two entries of the same drug
    // both count.
    float tempHR = 0;
    foreach(Drug drug in phys.drugsList)
    {
      // Epinephrine by pump uses weight-scaled tiers, checked from highest to lowest. The top tier
      // lifts the rate all the way to 160, and lower tiers add (160 − baseline)/n for n from 2 to
      // 10.
      if(drug.drugName == "Epinephrine" && drug.route == "Pump")
      {
        // With weight 80, the top threshold is 0.00019 × 80 / 6 ≈ 0.00253. A dose of 0.002 misses
        // that tier but clears 0.00014 × 80 / 6 ≈ 0.00187, so baseline 80 gains (160 − 80)/2 = 40
        // and becomes 120.
        if(drug.currentDose >= (0.00019f * weight)/6.0f)
        {
          tempHR = tempHR + (160 - phys.patientData["heartRate"]);
        }
        else if(drug.currentDose >= (0.00014f * weight)/6.0f)
        {
          tempHR = tempHR + (((160 - phys.patientData["heartRate"]) /2));
        }
        else if(drug.currentDose >= (0.00012f * weight)/6.0f)
        {
          tempHR = tempHR + (((160 - phys.patientData["heartRate"]) /3));
        }
        else if(drug.currentDose >= (0.00011f * weight)/6.0f)
        {
          tempHR = tempHR + (((160 - phys.patientData["heartRate"]) /4));
        }
        else if(drug.currentDose >= (0.00009f * weight)/6.0f)
        {
          tempHR = tempHR + (((160 - phys.patientData["heartRate"]) /5));
        }
        else if(drug.currentDose >= (0.00008f * weight)/6.0f)
        {
          tempHR = tempHR + (((160 - phys.patientData["heartRate"]) /6));
        }
        else if(drug.currentDose >= (0.00006f * weight)/6.0f)
        {
          tempHR = tempHR + (((160 - phys.patientData["heartRate"]) /7));
        }
        else if(drug.currentDose >= (0.00004f * weight)/6.0f)
        {
          tempHR = tempHR + (((160 - phys.patientData["heartRate"]) /8));
        }
        else if(drug.currentDose >= (0.00002f * weight)/6.0f)
        {
          tempHR = tempHR + (((160 - phys.patientData["heartRate"]) /9));
        }
        else if(drug.currentDose >= (0.00001f * weight)/6.0f)
        {
          // Doses below the lowest tier add nothing. A baseline above 160 would make each tier's
          // term negative.
          tempHR = tempHR + (((160 - phys.patientData["heartRate"]) /10));
        }
      }
      else if(drug.drugName == "Norepinephrine" && drug.route == "Pump")
      {
        // Norepinephrine scales dose per weight by 6. Below 0.0003 the rate drops 3, from 0.0003
        // up to 0.0005 it is unchanged, from 0.0005 up to 0.001 it rises 5, and from 0.001 upward
        // it rises 10.
        float doseTemp = (drug.currentDose / weight) * 6;
        if(doseTemp < 0.0003)
        {
          tempHR = tempHR - 3;
        }
        if(doseTemp >= 0.0005 && doseTemp < 0.001f)
        {
          tempHR = tempHR + 5;
        }
        if(doseTemp >= 0.001f)
        {
          tempHR = tempHR + 10;
        }
      }
      else if(drug.drugName == "Dopamine" && drug.route == "Pump")
      {
        // Dopamine's push grows linearly with dose and has no tier cap, only the final 240 clamp.
        // Weight 80 and dose 0.05 give a modifier of 0.00375; times 22.8 and a gap of 80, that
        // adds about 6.8 bpm.
        float dopamineModifier = (drug.currentDose * 6) / weight;
        tempHR = tempHR + ((160 - phys.patientData["heartRate"])*(dopamineModifier * 22.8f));
      }
      else if(drug.drugName == "Salbutamol" || drug.drugName == "Albuterol")
      {
        // Dose is capped at 1, so at most 30% of the gap to 160 is added. Dose 1 with baseline 80
        // adds 24.
        tempHR = tempHR + ((160 - phys.patientData["heartRate"]) * (Mathf.Clamp(drug.currentDose, 0, 1) * 0.3f));
      }
      else if(drug.drugName == "Lorazepam")
      {
        // Both Lorazepam tiers subtract the same amount, a tenth of the baseline capped at 5.
        // Baseline 80 loses 5 once the dose reaches 0.8.
        if(drug.currentDose >= 1.8f)
        {
          tempHR = tempHR - Mathf.Clamp(phys.patientData["heartRate"]/10f, 0, 5);
        }
        else if(drug.currentDose >= 0.8f)
        {
          tempHR = tempHR - Mathf.Clamp(phys.patientData["heartRate"]/10f, 0, 5);
        }
      }
    }

    // Oxygen Saturation
    if(phys.oxygenReserve < 100)
    {
      // Below 100 reserve, the full shortfall from the maximum is added: reserve 99 and max 120
      // add 21 × spo2TachycardiaFactor (1), so the push starts at 21 rather than from zero.
      tempHR = tempHR + ((phys.maxOxygenReserve - phys.oxygenReserve) * phys.patientData["spo2TachycardiaFactor"]);
    }
    
    // Vagal Manuever
    tempHR = tempHR - phys.patientData["vagalPulseDrop"];

    // Rounds before clamping. For example, 80 + 40.4 gives 120.
    phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + tempHR), 0, 240);
  }

  /// <summary>
  /// Live systolic = baseline patientData["bpSystolic"] + tempBP, clamped to 0 to 220. Diastolic
  /// follows from phys.pulsePressure, arrest zeroes both, and the result decides the wrist pulses.
  /// </summary>
  private void CalculateBloodPressure()
  {
    float tempBP = 0;

    foreach(Drug drug in phys.drugsList)
    {
      // Naloxone reduces the effective fentanyl dose by a tenth of each naloxone entry's dose,
      // clamped between 0 and the fentanyl dose. Fentanyl 0.1 with naloxone 0.4 leaves 0.06, which
      // lowers pressure by 6.
      if(drug.drugName == "Fentanyl")
      {
        float mitigation = drug.currentDose;
        foreach(Drug naloxone in phys.drugsList)
        {
          if(naloxone.drugName == "Naloxone")
          {
            mitigation = Mathf.Clamp(mitigation - (naloxone.currentDose / 10), 0, drug.currentDose);
          }
        }
        // Dividing by 0.01 means each 0.01 of effective dose costs 1 mmHg.
        tempBP = tempBP - (mitigation / 0.01f);
      }
      else if(drug.drugName == "Morphine")
      {
        // For morphine, naloxone is scaled by 10 instead. Morphine 10 with naloxone 0.4 leaves 6,
        // which lowers pressure by 13.2.
        float mitigation = drug.currentDose;
        foreach(Drug naloxone in phys.drugsList)
        {
          if(naloxone.drugName == "Naloxone")
          {
            mitigation = Mathf.Clamp(mitigation - (naloxone.currentDose * 10), 0, drug.currentDose);
          }
        }
        tempBP = tempBP - (mitigation * 2.2f);
      }
      else if(drug.drugName == "NitroSpray")
      {
        // Each NitroSpray entry drops pressure by 80 per unit of dose, so 0.4 drops it by 32.
        tempBP = tempBP - (drug.currentDose * 80);
      }
      else if(drug.drugName == "Midazolam")
      {
        // Midazolam lowers pressure by half its dose.
        tempBP = tempBP - (drug.currentDose /2);
      }
      else if(drug.drugName == "Salbutamol" || drug.drugName == "Albuterol")
      {
        // Salbutamol or Albuterol adds a quarter of the gap to 220 whatever the dose. Baseline 120
        // gains 25.
        tempBP = tempBP + ((220 - phys.patientData["bpSystolic"])/4);
      }
      else if(drug.drugName == "Lorazepam")
      {
        // These two Lorazepam tiers stack. Dose 2 with baseline 120 subtracts min(12, 6) + min(12,
        // 10) = 16.
        if(drug.currentDose >= 0.8f)
        {
          tempBP = tempBP - Mathf.Clamp(phys.patientData["bpSystolic"]/10f, 0, 6);
        }
        if(drug.currentDose >= 1.8f)
        {
          tempBP = tempBP - Mathf.Clamp(phys.patientData["bpSystolic"]/10f, 0, 10);
        }     
      }
      else if(drug.drugName == "Epinephrine" && drug.route == "Pump")
      {
        // Same weight-scaled epinephrine tiers as the heart-rate calculation, but the ceiling is
        // 220 systolic. The top tier drives pressure straight to 220 before the clamp.
        if(drug.currentDose >= (0.00019f * weight)/6.0f)
        {
          tempBP = tempBP + (220 - phys.patientData["bpSystolic"]);
        }
        else if(drug.currentDose >= (0.00014f * weight)/6.0f)
        {
          tempBP = tempBP + (((220 - phys.patientData["bpSystolic"]) /2));
        }
        else if(drug.currentDose >= (0.00012f * weight)/6.0f)
        {
          tempBP = tempBP + (((220 - phys.patientData["bpSystolic"]) /3));
        }
        else if(drug.currentDose >= (0.00011f * weight)/6.0f)
        {
          tempBP = tempBP + (((220 - phys.patientData["bpSystolic"]) /4));
        }
        else if(drug.currentDose >= (0.00009f * weight)/6.0f)
        {
          tempBP = tempBP + (((220 - phys.patientData["bpSystolic"]) /5));
        }
        else if(drug.currentDose >= (0.00008f * weight)/6.0f)
        {
          tempBP = tempBP + (((220 - phys.patientData["bpSystolic"]) /6));
        }
        else if(drug.currentDose >= (0.00006f * weight)/6.0f)
        {
          tempBP = tempBP + (((220 - phys.patientData["bpSystolic"]) /7));
        }
        else if(drug.currentDose >= (0.00004f * weight)/6.0f)
        {
          tempBP = tempBP + (((220 - phys.patientData["bpSystolic"]) /8));
        }
        else if(drug.currentDose >= (0.00002f * weight)/6.0f)
        {
          tempBP = tempBP + (((220 - phys.patientData["bpSystolic"]) /9));
        }
        else if(drug.currentDose >= (0.00001f * weight)/6.0f)
        {
          tempBP = tempBP + (((220 - phys.patientData["bpSystolic"]) /10));
        }
      }
      else if(drug.drugName == "Norepinephrine" && drug.route == "Pump")
      {
        // Norepinephrine scales the gap to 220 by dose per weight times 4699, with no tier steps.
        // Dose 0.002 at weight 80 gives a factor of about 0.117, which adds about 11.7 to a
        // baseline of 120.
        tempBP = tempBP + ((220 - phys.patientData["bpSystolic"]) * ((drug.currentDose/weight) * 4699));
      }
      else if(drug.drugName == "Dopamine" && drug.route == "Pump")
      {
        // Dopamine uses dose × 6 / weight × 6 as the fraction of the gap. Dose 0.05 at weight 80
        // gives 0.0225, which adds 2.25 to a baseline of 120.
        tempBP = tempBP + ((220 - phys.patientData["bpSystolic"]) * ((drug.currentDose * 6)/weight * 6));
      }
    }

    // IV Fluids
    if(phys.ivFluid > 0)
    {
      // Fluids raise pressure by ivFluid × fluidfactor, capped at 25. With the factor at 0.02,
      // 1250 or more of fluid reaches the cap.
      tempBP = tempBP + Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"],0,25);
    }

    // Vagal Manuever
    tempBP = tempBP - phys.patientData["vagalBPDrop"];

    // Baseline plus offsets is clamped before rounding. Diastolic uses phys.pulsePressure, clamped
    // between 0 and systolic, so a systolic of 30 with a pulse pressure of 40 gives a diastolic of
    // 0.
    phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + tempBP, 0, 220));
    phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure, 0,phys.bpSystolic);

    // Arrest overrides everything above. This depends on CalculateHeartRate having already run
    // this tick.
    if(phys.heartRate == 0)
    {
      phys.bpSystolic = 0;
      phys.bpDiastolic = 0;
    }    
    
    // A systolic below 90 hides the wrist pulses. Otherwise the baseline flags are restored, and
    // Tourniquet is called only on that branch, after the restore.
    if(phys.bpSystolic < 90)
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
  /// Supplemental oxygen from the first device found, in the order NRB, nasal cannula, nebulizer.
  /// Breaths feed the reserve, and a fixed drain empties it. SpO2 is then the baseline plus the
  /// device boost, scaled down once the reserve is below 100.
  /// </summary>
  private void CalculateOxygenSaturation()
  {
    float tempSat = 0;

    if(phys.appliedItems.ContainsKey("nrb"))
    {
      // NRB flow is not capped here. Flow 15 at effectiveness 1 adds 15, and the final clamp to
      // 100 limits the result.
      tempSat = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
    }
    else if(phys.appliedItems.ContainsKey("nasal_cannula"))
    {
      int flowrateTemp = phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate;
      // Nasal cannula counts at most 6 of its flow rate.
      tempSat = Mathf.Clamp(((float) flowrateTemp), 0, 6) * phys.patientData["oxygenEffectiveness"];     
    }
    else if(phys.appliedItems.ContainsKey("nebulizer"))
    {
      int flowrateTemp = phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate;
      // A nebulizer counts at most 10.
      tempSat = Mathf.Clamp(((float) flowrateTemp), 0, 10) * phys.patientData["oxygenEffectiveness"];     
    }

    // No pulse present
    if((phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo")) && (!phys.appliedItems.ContainsKey("cpr_continuous") || phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause))
    {
      // Breaths are discarded when there is no pulse, unless 30:2 CPR is applied, or continuous
      // CPR is applied and not paused.
      phys.breathEffectiveness = 0;
    }

    // Adds this tick's breath credit to the reserve, then zeroes it so that each breath counts
    // only once.
    phys.oxygenReserve = phys.oxygenReserve + phys.breathEffectiveness;
    // Set back to 0
    phys.breathEffectiveness = 0;

    if(phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
    {
      // 30:2 CPR halves the drain with integer division: a factor of 2 drains 1, and a factor of 3
      // also drains 1.
      phys.oxygenReserve = phys.oxygenReserve - (phys.oxygenReserveFactor/2);
    }
    else
    {
      phys.oxygenReserve = phys.oxygenReserve - phys.oxygenReserveFactor;
    }

    // Keeps the reserve from 0 up to maxOxygenReserve (120), so the reserve above 100 acts as a
    // buffer before saturation drops.
    phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, phys.maxOxygenReserve);

    float oxygenPercentage;
    // Reserve from 100 to 120 leaves saturation unscaled. Below 100, saturation scales linearly: a
    // reserve of 80 gives 0.8.
    if(phys.oxygenReserve < 100)
    {
      oxygenPercentage = phys.oxygenReserve/100f;
    }
    else
    {
      oxygenPercentage= 1;
    }

    // Baseline 99, no device, reserve 80: 99 × 0.8 = 79.2, which rounds to 79. Baseline 99 with
    // NRB flow 15 and a full reserve gives 114, which clamps to 100.
    phys.spo2 = Mathf.Round(Mathf.Clamp((phys.patientData["spo2"] * oxygenPercentage) + (tempSat * oxygenPercentage), 0, 100));

  }

  /// <summary>
  /// Level of consciousness in four steps: sum sedation from drugs, set a glucose-based start,
  /// escalate through thresholds, then take the more severe of the stored and computed levels.
  /// ChangeLOC is called only when the result differs.
  /// </summary>
  private void CalculateLOC()
  {
    // Starts from the stored LOC field, though the glucose step can overwrite it before the
    // escalation checks.
    string tempLOC = LOC;
    int tempSedation = 0;

    // Drug Evaluation 
    foreach(Drug drug in phys.drugsList)
    {
      if(drug.drugName == "Fentanyl") // Fentanyl at 250 mcg = 5 sedation; 50 mcg is 1 sedation
      {
        // Same naloxone reduction as in CalculateBloodPressure. Each 0.05 of effective dose adds 1
        // sedation, capped at 10 per entry: 0.1 adds 2.
        float mitigation = drug.currentDose;
        foreach(Drug naloxone in phys.drugsList)
        {
          if(naloxone.drugName == "Naloxone")
          {
            mitigation = Mathf.Clamp(mitigation - (naloxone.currentDose / 10), 0, drug.currentDose);
          }
        }
        tempSedation = tempSedation + Mathf.Clamp(Mathf.RoundToInt(mitigation/0.05f), 0, 10);
      }
      else if(drug.drugName == "Morphine") // Morphine at 30 mg = 10 sedation
      {
        float mitigation = drug.currentDose;
        foreach(Drug naloxone in phys.drugsList)
        {
          if(naloxone.drugName == "Naloxone")
          {
            mitigation = Mathf.Clamp(mitigation - (naloxone.currentDose * 10), 0, drug.currentDose);
          }
        }
        // With the cap per entry, a rounded 10 mg of effective morphine adds 3, because 3.33
        // rounds to 3.
        tempSedation = tempSedation + Mathf.Clamp(Mathf.RoundToInt(mitigation/3), 0, 10);
      }
      else if(drug.drugName == "Ketamine") // Ketamine < 0.5, no effect; 0.5-0.7, partially sedated; > 0.7, fully sedated
      {
        // Ketamine steps compare the total dose against weight: at weight 80, more than 56 adds
        // 10, and more than 40 adds 4.
        if(drug.currentDose > (0.7 * weight))
        {
          tempSedation = tempSedation + 10;
        }
        else if(drug.currentDose > (0.5 * weight))
        {
          tempSedation = tempSedation + 4;
        }
      }
      else if(drug.drugName == "Midazolam") // 10mg equals full sedation
      {
        // Midazolam adds its rounded dose, up to 10.
        tempSedation = tempSedation + Mathf.Clamp(Mathf.RoundToInt(drug.currentDose), 0, 10);
      }
      else if(drug.drugName == "Haloperidol")
      {
        // Haloperidol adds half its dose rounded, up to 3.
        tempSedation = tempSedation + Mathf.Clamp(Mathf.RoundToInt(drug.currentDose/2), 0, 3);
      }
    }

    // Stored before the level checks because the fullSedation comparison below reads
    // phys.sedationLevel.
    phys.sedationLevel = tempSedation;

    // Glucose hypoglycemia threshold
    if(tempLOC != "Alert" && phys.glucose >= 3.5f)
    {
      // Glucose of 3.5 or higher restarts the calculation from Alert. The floor step at the end
      // restores any worse stored level.
      tempLOC = "Alert";
    } 
    // Glucose from 2.5 up to, but not including, 3.5 starts from Verbal.
    if(tempLOC != "Verbal" && phys.glucose < 3.5f && phys.glucose >= 2.5f)
    {
      tempLOC = "Verbal";
    }

    // Types of loss of consciousness due to physical limitations (sedation, BP, glucose, etc.)
    if(tempLOC == "Alert" || (tempLOC == "Verbal" && tempLOC != "Pain"))
    {
      // Escalates Alert or Verbal to Pain at sedation 4 or more, at glucose from 2 to 2.5, or at
      // systolic at or below BPPain (85). Only the first matching reason applies.
      if(tempSedation >= phys.patientData["dissociationSedation"])
      {
        tempLOC = "Pain"; // Disassociation occurs; can not speak anymore
      }
      else if(phys.glucose < 2.5f && phys.glucose >= 2f)
      {
        tempLOC = "Pain"; // Hypoglycemia
      }
      else if(phys.bpSystolic <= phys.patientData["BPPain"])
      {
        tempLOC = "Pain"; // Low blood pressure
      }
    }

    // Any of these moves the patient to Unresponsive: glucose below 2, sedation 9 or more, glucose
    // at or below lowGlucoseLevel, systolic at or below 82, or SpO2 at or below 82. For example, a
    // systolic of 84 stops at Pain, while 82 reaches Unresponsive.
    if(tempLOC != "Unresponsive")
    {
      // Check for hypoglycemia level
      if(phys.glucose < 2f)
      {
        tempLOC = "Unresponsive";
      }
      else if(phys.sedationLevel >= phys.patientData["fullSedation"])
      {
        tempLOC = "Unresponsive"; // Full dissociation occurs: paralyzed, can not see/speak/hear
      }
      else if(tempLOC != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"])
      {
        tempLOC = "Unresponsive"; // Hypoglycemia
      }
      else if(phys.bpSystolic <= phys.patientData["BPUnresponsive"])
      {
        tempLOC = "Unresponsive"; // Low blood pressure
      }
      else if(phys.spo2 <= phys.patientData["oxygenSatUnresponsive"])
      {
        tempLOC = "Unresponsive";
      }
    }

    // Subject to change due to adjuncts and physical maneuvres; artificial change only within the validatable limits
    if(GetLOC() == "Unresponsive")
    {
      // The stored level acts as a floor: once Unresponsive, the computed level cannot improve it,
      // and a stored Pain or Verbal keeps at least that level.
      tempLOC = "Unresponsive";
    }
    else if(GetLOC() == "Pain" && tempLOC == "Alert" || GetLOC() == "Pain" && tempLOC == "Verbal")
    {
      tempLOC = "Pain";
    }
    else if(GetLOC() == "Verbal" && tempLOC == "Alert")
    {
      tempLOC = "Verbal";
    }

    // Skips the call when nothing changed. This relies on the LOC field reflecting the current
    // level.
    if(tempLOC != LOC)
    {
      phys.ChangeLOC(tempLOC);
    }
  }

  /// <summary>
  /// Paralysis starts when any Rocuronium entry reaches 0.15 × phys.weight, or any Succinylcholine
  /// entry reaches 0.4 × weight. At weight 80 those limits are 12 and 32. Breathing stops on onset
  /// and resumes on recovery.
  /// </summary>
  private void CalculateParalyzed()
  {
    bool paralyzed = false;

    foreach(Drug drug in phys.drugsList)
    {
      // The break keeps a later non-qualifying entry from resetting the flag to false.
      if(drug.drugName == "Rocuronium" && drug.currentDose >= (0.15f * phys.weight))
      {
        paralyzed = true;
        break;
      }
      else if(drug.drugName == "Succinylcholine" && drug.currentDose >= (0.4f * weight))
      {
        paralyzed = true;
        break;
      }
      else
      {
        paralyzed = false;
      }
    }

    // Acts only when the state changes, so the breathing coroutine is not stopped or started again
    // on every tick.
    if(paralyzed != phys.paralyzed)
    {
      if(paralyzed == false)
      {
        // Restores the rate saved at onset into the field, the baseline and the live value, so
        // CalculateRespRate keeps producing it afterward.
        respRate = paralysisRespRate;
        phys.patientData["respRate"] = paralysisRespRate;
        phys.respRate = phys.patientData["respRate"];
        // Restarted on phys, where Physiology started the one breathing loop.
        phys.StartCoroutine("Breathing");
      }
      if(paralyzed == true)
      {
        // Saves the current baseline and then zeroes the rate everywhere. A zeroed baseline makes
        // CalculateRespRate report 0 while paralysis lasts.
        paralysisRespRate = phys.patientData["respRate"];
        respRate = 0;
        phys.patientData["respRate"] = 0;
        phys.respRate = 0;
        // Stops the breathing loop by the same string name used to restart it above.
        phys.StopCoroutine("Breathing");
      }

      phys.paralyzed = paralyzed;
    }
  }

  /// <summary>
  /// The live respiratory rate is the baseline, or 0 during arrest. tempRR is always 0 here, so no
  /// other offsets apply.
  /// </summary>
  private void CalculateRespRate()
  {
    int tempRR = 0;

    if(phys.heartRate == 0)
    {
      phys.respRate = 0;
      return;
    }

    phys.respRate = phys.patientData["respRate"] + tempRR;
  }

  /// <summary>
  /// Pain = baseline patientData["painScale"] minus relief from each drug entry, clamped to 0 to
  /// 10. Baseline pain is 0 until Pacing sets it to 8.
  /// </summary>
  private void CalculatePain()
  {
    float tempPain = 0;

    foreach(Drug drug in phys.drugsList)
    {
      if(drug.drugName == "Fentanyl")
      {
        float mitigation = drug.currentDose;
        foreach(Drug naloxone in phys.drugsList)
        {
          if(naloxone.drugName == "Naloxone")
          {
            mitigation = Mathf.Clamp(mitigation - (naloxone.currentDose/10), 0, drug.currentDose);
          }
        }
        // Fentanyl relief is effectiveness × effective dose / 0.025, rounded. At effectiveness 3,
        // 0.05 of fentanyl gives 3 × 2 = 6.
        tempPain = tempPain - Mathf.Round(phys.patientData["painMedEffectiveness"] * (mitigation / 0.025f));
      }
      else if(drug.drugName == "Morphine")
      {
        float mitigation = drug.currentDose;
        foreach(Drug naloxone in phys.drugsList)
        {
          if(naloxone.drugName == "Naloxone")
          {
            mitigation = Mathf.Clamp(mitigation - (naloxone.currentDose * 10), 0, drug.currentDose);
          }
        }
        // Morphine relief is effectiveness × effective dose: 2 mg gives 6.
        tempPain = tempPain - Mathf.Round(phys.patientData["painMedEffectiveness"] * mitigation);
      }
      else if(drug.drugName == "Midazolam")
      {
        // Midazolam relief is effectiveness × dose / 2.5: 5 gives 6.
        tempPain = tempPain - Mathf.Round(phys.patientData["painMedEffectiveness"] * (drug.currentDose / 2.5f));
      }
      else if(drug.drugName == "NitroSpray")
      {
        // Each NitroSpray entry relieves nitroRelief (4) per 0.4 of dose, capped at 4. So 0.8 of
        // dose still gives 4.
        tempPain = tempPain - Mathf.Clamp((drug.currentDose/0.4f) * phys.patientData["nitroRelief"],0, phys.patientData["nitroRelief"]);
      }
      else if(drug.drugName == "Ketamine" && drug.currentDose > (0.2f * weight))
      {
        // Ketamine above 0.2 × weight gives a flat 12 of relief, which alone clears any pain on
        // the 0 to 10 scale.
        tempPain = tempPain - (phys.patientData["painMedEffectiveness"]) * 4;
      }
    }

    // Baseline 8 with 6 of fentanyl relief gives 2. Relief larger than the baseline clamps to 0.
    phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + tempPain, 0, 10));
  }

  /// <summary>
  /// Nausea = baseline plus morphine, minus dimenhydrinate and phys.nauseaReduced, clamped to 0 to
  /// 10. It then randomly triggers vomiting at 10, or a spoken complaint from 5 to 9 when Alert.
  /// </summary>
  private void CalculateNausea()
  {
    float tempNausea = 0;

    foreach(Drug drug in phys.drugsList)
    {
      if(drug.drugName == "Morphine")
      {
        // Each unit of morphine adds painMedNausea (1).
        tempNausea = tempNausea + drug.currentDose * phys.patientData["painMedNausea"];
      }
      if(drug.drugName == "Dimenhydrinate")
      {
        // Dimenhydrinate counts at most 50: 50 mg removes 50 / 25 × 5 = 10.
        tempNausea = tempNausea - (Mathf.Clamp(drug.currentDose, 0, 50)/25) * phys.patientData["antiemeticEffectiveness"];
      }
    }

    tempNausea = tempNausea - phys.nauseaReduced;

    // Rounds before clamping, so baseline 0 plus 4.6 from morphine gives 5.
    phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + tempNausea), 0, 10);

    if(phys.nausea == 10)
    {
      // The int Range gives 1 to 49, so vomiting has a 5/49 chance on each call while nausea is
      // 10.
      int chanceToVomit = UnityEngine.Random.Range(1, 50);
      if(chanceToVomit <= 5)
      {
        phys.Vomit();
      }
    }
    else if(phys.nausea >= 5 && phys.LOC == "Alert")
    {
      // Values 1 to 4 each pick one complaint, so an Alert patient at 5 to 9 has a 4/49 chance per
      // call to speak. Each complaint is both spoken and logged.
      int complaintOfNausea = UnityEngine.Random.Range(1, 50);

      if(complaintOfNausea == 1)
      {
        phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
        phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice");
      }
      if(complaintOfNausea == 2)
      {
        phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
        phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice");
      }
      if(complaintOfNausea == 3)
      {
        phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
        phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice");
      }
      if(complaintOfNausea == 4)
      {
        phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
        phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice");
      }
    }
  }

  /// <summary>
  /// Moves the displayed end-tidal toward GetETCO2's target. A tube at or past maxTubeDepth halves
  /// the target at once, with no smoothing.
  /// </summary>
  private void CalculateEndTidal()
  {
    if(phys.appliedItems.ContainsKey("ett"))
    {
      if(phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"])
      {
        // Tube depth 25 or more with a target of 40 shows 20 immediately.
        phys.etco2 = Mathf.RoundToInt(0.5f * GetETCO2());
      }
      else
      {
        // Moves 1 to 4 units per call toward the rounded target. From 30 toward 40 with a step of
        // 3, the value becomes 33.
        phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5));
      }
    }
    else
    {
      phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5));
    }
  }

  /// <summary>
  /// Starts arrest when oxygen reserve runs out, and steps NSR up to SinusTach and then SVT as the
  /// live rate rises. These changes only set phys.currentRhythm and do not call the matching rhythm
  /// methods.
  /// </summary>
  private void CalculateRhythm()
  {
    // Not already in an arrest rhythm and reserve at or below the random limit (1 to 39) triggers
    // Code(). The rhythm checks in the condition keep it from firing again on every tick.
    if(phys.oxygenReserve <= phys.patientData["oxygenReserveLimit"] && phys.currentRhythm != "VTach" && phys.currentRhythm != "CoarseVF" && phys.currentRhythm != "FineVF" && phys.currentRhythm != "Asystole" && phys.currentRhythm != "cpr") 
    {
      Code();
    }

    // Only SinusTach is promoted at 150 or above, so the NSR-to-SinusTach step below fires only
    // for rates from 91 to 149, and reaching SVT takes at least two calls.
    if(phys.heartRate >= 150)
    {
      if(phys.currentRhythm == "SinusTach") 
      {

        phys.currentRhythm = "SVT";
      }
    } 
    else if(phys.heartRate > phys.patientData["sinusLimit"] && phys.currentRhythm == "NSR") 
    {
        phys.currentRhythm = "SinusTach";
    }
  }

  public void Code()
  {
    // Zeroes the live vitals and pulse pressure and forces Unresponsive. The heart-rate baseline
    // is left in place, and CalculateHeartRate's early exit keeps the live rate at 0.
    phys.respRate =0;
    phys.heartRate = 0;
    phys.bpSystolic = 0;
    phys.bpDiastolic = 0;
    phys.pulsePressure = 0;
    phys.ChangeLOC("Unresponsive");

    // Range(0, 2) returns 0 or 1, so VTach and CoarseVF are equally likely.
    if(UnityEngine.Random.Range(0,2) == 0)
    {
      VTach();
    }
    else
    {
      CoarseVF();
    }
  }
  
  /// <summary>
  /// Sets up a slow junctional rhythm with low pressure and adds an opa if none is applied. The
  /// baselines it writes are what the Calculate methods build on afterward. It does not redraw the
  /// monitor.
  /// </summary>
  public void NSR() 
  {
    if (!phys.appliedItems.ContainsKey("opa")) phys.AddAppliedItem("opa", null);
        
    // Systolic 60 to 79. At 70 / 3.5 = 20 the diastolic is 50. These values are written straight
    // to phys as well as to the baselines below.
    bpSystolic = UnityEngine.Random.Range(60, 80) ;
    pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3f,4f));
    bpDiastolic = bpSystolic - pulsePressure;

    phys.bpSystolic = bpSystolic;
    phys.bpDiastolic = bpDiastolic;
    phys.pulsePressure = pulsePressure;
    phys.currentRhythm = currentRhythm;

    // Adds the "Junctional" strip key, which GetECGData needs once the rhythm name below is set.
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
    // PR text is set to zero along with the junctional interpretation, so the 12-lead printout
    // matches the new strips.
    ecgData["PR"] = "PR 0.000s";
    ecgData["QRS"] = "QRS 0.088s";
    ecgData["QT"] = "0.360s/0.487s";
    ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
    ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Junctional bradycardia\n";
    ecgData["Interpretation2"] = "";
    
    // Live and baseline rates are both set to 20 to 45, so the next CalculateHeartRate builds on
    // the slow rate.
    heartRate = UnityEngine.Random.Range(20,46);
    phys.heartRate = heartRate;
    phys.patientData["heartRate"] = heartRate; 
    phys.patientData["bpSystolic"] = bpSystolic;
    phys.patientData["bpDiastolic"] = bpDiastolic;
    // The field and phys are both set, so a later NSR() call copies "Junctional" through its
    // earlier phys.currentRhythm line too.
    currentRhythm = "Junctional"; 
    phys.currentRhythm = "Junctional"; 
  }

  /// <summary>
  /// Switches to SVT: new 12-lead strips and text, a rate of 160 to 179, all pending coroutines
  /// cancelled, then the monitor is redrawn.
  /// </summary>
  public void SVT()
  {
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

    heartRate = UnityEngine.Random.Range(160, 180);
    phys.heartRate = heartRate;
    phys.patientData["heartRate"] = heartRate;
    // Cancels every coroutine this component started, including pending rhythm timers and an
    // adenosine pause. rhythmTimerRoutine still holds the old handle.
    StopAllCoroutines();
    // The monitor's next rhythm is set before the redraw so both agree on SVT.
    lifepak.nextRhythm = "SVT";
    phys.currentRhythm = "SVT";
    lifepak.CreateECG("SVT");
  }

  /// <summary>
  /// Enters VTach with new 12-lead strips and text. A 20-second timer then moves the patient to
  /// CoarseVF unless Defibrillate cancels it. The monitor is not redrawn here, and each call starts
  /// another timer.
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
    
    // Leaves the live rate as Code() set it. A nonzero rate here would make CalculateHeartRate
    // resume drug and hypoxia offsets.
    phys.currentRhythm = "VTach";
    // Stores the handle so Defibrillate can stop this transition.
    rhythmTimerRoutine = StartCoroutine(RhythmTimer(20f, "CoarseVF"));
  }

  /// <summary>
  /// Enters coarse VF: refreshes the CoarseVF strip and 12-lead data, zeroes the live and baseline
  /// rates, cancels every pending coroutine, then redraws. No follow-on timer is started, so FineVF
  /// needs an explicit call.
  /// </summary>
  public void CoarseVF()
  {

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
    ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
    ecgData["Interpretation2"] = "";

    // Zeroing both the live rate and the baseline keeps pressure, breathing and pulse at 0 in the
    // Calculate methods until Defibrillate restores them.
    phys.heartRate = 0;
    phys.patientData["heartRate"] = 0;
    // When reached from RhythmTimer, this also ends the timer that called it, which has nothing
    // left to do.
    StopAllCoroutines();
    lifepak.nextRhythm = "CoarseVF";
    phys.currentRhythm = "CoarseVF";
    lifepak.CreateECG("CoarseVF");
  }

  /// <summary>
  /// Enters fine VF using the same 12-lead strips as CoarseVF, redraws the monitor, and starts a
  /// 20-second timer to Asystole. Heart rate is not touched here.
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
    rhythmTimerRoutine = StartCoroutine(RhythmTimer(20f, "Asystole"));
  }

  /// <summary>
  /// Writes a flat three-sample strip for every lead, sets the rhythm and redraws. No timer is
  /// started, so Asystole persists until another rhythm method or Defibrillate.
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
  /// Swaps the chest findings so that later Inspect and Palpate calls on male_chest report
  /// chest-wall injury.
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
  /// Draws the shock artifact and records that cardioversion happened. The energy is not checked
  /// here, and the rhythm and vitals stay as they were; grading of the energy happens in
  /// EvaluateScenario.
  /// </summary>
  public void Cardiovert(float joules)
  {
    lifepak.CreateECG("Shock");
    tutorialBar.wasCardioverted = true;
  }
  public void Yankauer()
  {
  }
  /// <summary>
  /// Converts the patient to NSR whatever the energy or the current rhythm. It draws the shock,
  /// cancels the pending timer, draws new baselines, and sets the tutorial flag.
  /// </summary>
  public void Defibrillate(float joules)
  {
    lifepak.CreateECG("Shock");
    // Only the latest timer handle is stopped. Null is checked because no timer exists before
    // VTach or FineVF has run.
    if(rhythmTimerRoutine != null)
    {
      StopCoroutine(rhythmTimerRoutine);
    }
    // Setting nextRhythm and phys.currentRhythm together keeps the monitor and the simulation on
    // NSR.
    lifepak.nextRhythm = "NSR";
    phys.currentRhythm = "NSR";
    // Rate 70 to 99 is written live and to the baseline. The nonzero live rate is what ends
    // CalculateHeartRate's arrest early exit.
    heartRate = UnityEngine.Random.Range(70,100);
    phys.heartRate = heartRate;
    phys.patientData["heartRate"] = heartRate; 
    // Systolic 100 to 119. Only the baselines are set here, and CalculateBloodPressure produces
    // the live systolic and diastolic from them on the next tick.
    bpSystolic = UnityEngine.Random.Range(100,120);
    pulsePressure =  Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3f,4f));
    bpDiastolic = bpSystolic - pulsePressure;
    // The live pulse pressure, which Code() zeroed, is restored so diastolic is derived correctly.
    phys.pulsePressure = pulsePressure;
    phys.patientData["bpSystolic"] = bpSystolic;
    phys.patientData["bpDiastolic"] = bpDiastolic;
    tutorialBar.wasDefibrillated = true;
  }

  /// <summary>
  /// After the delay, it calls the rhythm method named by nextRhythm. Names other than VTach,
  /// CoarseVF, FineVF and Asystole do nothing.
  /// </summary>
  IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
  {
    // WaitForSeconds uses scaled time, so pausing the game by time scale also holds the countdown.
    yield return new WaitForSeconds(rhythmTime);

    // If the rhythm is "cpr" when the wait ends, no transition happens and the coroutine simply
    // finishes.
    if(phys.currentRhythm == "cpr")
    {
      nextRhythm = phys.currentRhythm;
    }
    else if(nextRhythm == "VTach")
    {
      VTach();
    }
    else if(nextRhythm == "CoarseVF")
    {
      CoarseVF();
    }
    else if(nextRhythm == "FineVF")
    {
      FineVF();
    }
    else if(nextRhythm == "Asystole")
    {
      Asystole();
    }
  }

  /// <summary>
  /// Logs the start of each listed infusion once through NewStealthEvent, with dose and unit.
  /// Repeat calls for the same name and unlisted names are ignored. Nothing in this method changes
  /// the vitals.
  /// </summary>
  public void PumpMedication(string medication, float dose)
  {
    // Pumps or Infusions
    if(medication == "Epinephrine")
    {
      // Guards against duplicate start events: only the first call per infusion name logs.
      if(!infusionsList.Contains("Epinephrine"))
      {
        infusionsList.Add("Epinephrine");
        phys.NewStealthEvent("Epinephrine Infusion Initiated", "EpinephrineInfusion", dose, "mg");
      }
    }
    else if(medication == "Dopamine")
    {
      if(!infusionsList.Contains("Dopamine"))
      {
        infusionsList.Add("Dopamine");
        phys.NewStealthEvent("Dopamine Infusion Initiated", "DopamineInfusion", dose, "mg");
      }
    }
    else if(medication == "Norepinephrine")
    {
      if(!infusionsList.Contains("Norepinephrine"))
      {
        infusionsList.Add("Norepinephrine");
        phys.NewStealthEvent("Norepinephrine Infusion Initiated", "NorepinephrineInfusion", dose, "mg");
      }
    }
    else if(medication == "Mag Sulfate")
    {
      if(!infusionsList.Contains("Mag Sulfate"))
      {
        infusionsList.Add("Mag Sulfate");
        phys.NewStealthEvent("Magnesium Sulfate Infusion Initiated", "MagSulfateInfusion", dose, "mg");
      }
    }
    else if(medication == "Diphenhydramine")
    {
      if(!infusionsList.Contains("Diphenhydramine"))
      {
        infusionsList.Add("Diphenhydramine");
        phys.NewStealthEvent("Diphenhydramine Infusion Initiated", "DiphenhydramineInfusion", dose, "mg");
      }
    }
    else if(medication == "Dimenhydrinate")
    {
      if(!infusionsList.Contains("Dimenhydrinate"))
      {
        infusionsList.Add("Dimenhydrinate");
        phys.NewStealthEvent("Dimenhydrinate Infusion Initiated", "DimenhyrdinateInfusion", dose, "mg");
      }
    }
  }

  /// <summary>
  /// Applies immediate effects for bolus drugs that the Calculate methods do not model. Adenosine
  /// starts its pause coroutine, Dextrose adds the metabolized amount to glucose, and the other
  /// names are ignored.
  /// </summary>
  public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
  {
    if(medication == "Activated Charcoal")
    {
    }
    else if(medication == "Adenosine")
    {
      StartCoroutine(Adenosine(currentDose));
    }
    else if(medication == "Dextrose")
    {
      // Adds the metabolized amount and clamps glucose to 0 to 20. Glucose 2.0 plus 5 gives 7.0,
      // which CalculateLOC treats as Alert on the next tick.
      phys.glucose = phys.glucose + metabolized;
      phys.glucose = Mathf.Clamp(phys.glucose, 0, 20);
    }
  }

  /// <summary>
  /// Pacing with captured beats at 60 or more sets the tutorial flag. It changes the pain answers
  /// the first time, sets baseline pain to 8, and switches the printout to a paced interpretation.
  /// Stopping pacing restores baseline and live pain to the painScale field.
  /// </summary>
  public void Pacing(bool isPacing)
  {
    // Only counts as paced when the monitor's calculated rate reaches 60. Lower rates change
    // nothing.
    if(isPacing == true && lifepak.calculatedHR >= 60)
    {
      tutorialBar.wasPaced = true;

      // Set up peri-monitor
      if(voice_PainStart == "I have|no|pain")
      {
        // The guard above checks that the answer is still the original no-pain reply, so these
        // answers change only once, and they stay changed after pacing stops.
        voice_PainStart = "just|now";
        question_PainStart = "Just now";
        voice_BetterWorse = "nothing";
        question_BetterWorse = "Nothing";
        voice_DescribePain = "it feels like|shocking|in|my|chest";
        question_DescribePain = "It feels like shocking in my chest";
        voice_Radiate = "no";
        question_Radiate = "No";
        // Baseline pain of 8 feeds CalculatePain, so the patient reports 8 minus any drug relief
        // while paced.
        phys.patientData["painScale"] = 8;
      }

      ecgData["PR"] = "PR 0.000s";
      ecgData["QRS"] = "QRS 0.00";
      ecgData["QT"] = "0.000s/0.000s";
      ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
      ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular paced rhythm";
      ecgData["Interpretation2"] = "";
    }

    if(isPacing == false)
    {
      // Restores the painScale field, which is 0 unless set in the inspector, to the baseline and
      // the live value at once, without waiting for CalculatePain.
      phys.patientData["painScale"] = painScale;
      phys.painScale = painScale;
    }
  }

  /// <summary>
  /// Simulates adenosine as a brief pause: asystole for 2 to 4 seconds, then NSR with a baseline of
  /// 72. The dose is ignored, and SVT or CoarseVF calling StopAllCoroutines during the pause leaves
  /// the patient in asystole.
  /// </summary>
  public IEnumerator Adenosine(float dose)
  {
    phys.currentRhythm = "Asystole";
    lifepak.CreateECG("Asystole");
    // The baseline is set before the pause, so once the live rate is nonzero CalculateHeartRate
    // builds from 72.
    phys.patientData["heartRate"] = 72;
    yield return new WaitForSeconds(UnityEngine.Random.Range(2f,4f));
    phys.currentRhythm = "NSR";
    lifepak.CreateECG("NSR");
    yield return null;
  }

  /// <summary>
  /// Clears the aspiration flag and returns whether it was set, so a second suction in a row
  /// returns false.
  /// </summary>
  public bool DeepSuction()
  {
    if(phys.aspiration)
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
  /// Vagal effect over time. The drops ramp up by 1/30 of their targets each second, hold for 20 to
  /// 34 seconds, ramp down, then reset to zero. CalculateHeartRate and CalculateBloodPressure
  /// subtract these values from the baselines.
  /// </summary>
  private IEnumerator CarotidMassage()
  {
    // Int ranges exclude the maximum: the pressure drop is 20 to 49 and the pulse drop 10 to 29.
    float totalBPDrop = UnityEngine.Random.Range(20,50);
    float totalPulseDrop = UnityEngine.Random.Range(10,30);
    float bpDrop = 0;
    float pulseDrop = 0;
    // The loop stops once either drop reaches its target. Both use 1/30 steps, so a 30 mmHg target
    // rises by 1 per second, and float accumulation can take one extra step.
    while(bpDrop < totalBPDrop && pulseDrop < totalPulseDrop)
    {
      bpDrop = bpDrop + (totalBPDrop/30);
      phys.patientData["vagalBPDrop"] = bpDrop;
      pulseDrop = pulseDrop + (totalPulseDrop/30);
      phys.patientData["vagalPulseDrop"] =pulseDrop;
      yield return new WaitForSeconds(1f);
    }

    // Holds the full drop for 20 to 34 whole seconds.
    yield return new WaitForSeconds((float)UnityEngine.Random.Range(20,35));

    while(bpDrop > 0 && pulseDrop > 0)
    {
      bpDrop = bpDrop - (totalBPDrop/30);
      phys.patientData["vagalBPDrop"] = bpDrop;
      pulseDrop = pulseDrop - (totalPulseDrop/30);
      phys.patientData["vagalPulseDrop"] =pulseDrop;
      yield return new WaitForSeconds(1f);
    }

    // Forces both values back to zero to clear float leftovers from the step subtraction.
    phys.patientData["vagalBPDrop"] = 0;
    phys.patientData["vagalPulseDrop"] = 0;

    yield return null;

  }

  /// <summary>
  /// Returns true for the four sites listed: both shoulders and both lower legs. Any other site is
  /// rejected.
  /// </summary>
  public bool IO(string location)
  {
    if(location == "male_shoulder_left")
    {
      return true;
    }
    if(location == "male_shoulder_right")
    {
      return true;
    }
    if(location == "male_leg_lower_left")
    {
      return true;
    }
    if(location == "male_leg_lower_right")
    {
      return true;
    }
    else
    {
      return false;
    }
  }

  /// <summary>
  /// Accepts IV access at any location.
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
  /// Fixed finding: in this tutorial the airway always reports no obstruction.
  /// </summary>
  public string Magill()
  {
    return "No obstructions located";
  }

  //-------------------------[SCENARIO EVALUATION]------------------

  public void EvaluateScenario(List<RecordedEvent> eventsList)
  {
    // Grades every recorded event with exactly one AddResult, colored Info, Green, Yellow or Red.
    // Red results set isCritical, except for cric, Magill and wrong shock energies. A critical run
    // calls CriticalError; otherwise the tutorial is marked complete. Results are uploaded in both
    // cases.
    bool isCritical = false;

    foreach(RecordedEvent theEvent in eventsList)
    {
      // Start, end and LOC-change events are listed as Info only.
      if(theEvent.eventName == "ScenarioStart")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
      }
      else if(theEvent.eventName == "ScenarioEnd")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
      }
      else if(theEvent.eventName == "LOCChange")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
      }
      else if(theEvent.eventName == "pulse_oximeter")
      {
        // Each monitoring step taught by the tutorial is marked Green whenever it occurs.
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
      }
      else if(theEvent.eventName == "BP Cuff")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
      }
      else if(theEvent.eventName == "Capnography")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
      }
      else if(theEvent.eventName == "3lead")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
      }
      else if(theEvent.eventName == "12lead")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
      }
      else if(theEvent.eventName == "Obtain 3 Lead")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
      }
      else if(theEvent.eventName == "Obtain 12 Lead")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
      }
      else if(theEvent.eventName == "defibpads")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
      }
      else if(theEvent.eventName == "PacingStarted")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
      }
      else if(theEvent.eventName == "PacingStopped")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
      }
      else if(theEvent.eventName == "Cardioversion")
      {
        // Only an energy equal to 100 counts. 120 or 50 is marked Red, but that does not make the
        // run critical.
        if(theEvent.eventDose == 100)
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
        }
        else
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, "This energy dose was not indicated in the tutorial", "Red", theEvent);
        }
      }
      else if(theEvent.eventName == "Defibrillate")
      {
        // Defibrillation is graded against exactly 360. Other energies are Red but not critical.
        if(theEvent.eventDose == 360)
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
        }
        else
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, "This energy dose was not indicated in the tutorial", "Red", theEvent);
        }
      }
      else if(theEvent.eventName == "Trauma Shears")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
      }
      else if(theEvent.eventName == "StandClear")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This action was performed correctly", "Green", theEvent);
      }

      // Improper Airways
      else if(theEvent.eventName == "OPA")
      {
        // OPA, iGel and ETT are Yellow unless the vitals recorded with the event show
        // Unresponsive. NPA is flagged only when the patient was Alert.
        if(theEvent.vitalSign.LOC != "Unresponsive")
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", theEvent);
        }
        else
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
        }
      }
      else if(theEvent.eventName == "NPA")
      {
        if(theEvent.vitalSign.LOC == "Alert")
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, "NPA's should not be inserted into patients with a fully intact gag reflex", "Yellow", theEvent);
        }
        else
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
        }
      }
      else if(theEvent.eventName == "iGel")
      {
        if(theEvent.vitalSign.LOC != "Unresponsive")
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, "Supraglottic airways should not be inserted into patients with an intact gag reflex", "Yellow", theEvent);
        }
        else
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
        }
        
      }
      else if(theEvent.eventName == "ETT")
      {
        if(theEvent.vitalSign.LOC != "Unresponsive")
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", theEvent);
        }
        else
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
        }
        
      }

      // Bad Interventions
      else if(theEvent.eventName == "cric")
      {
        // Marked Red without making the run critical.
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This procedure is not indicated", "Red", theEvent);
      }
      else if(theEvent.eventName == "Magill")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This procedure is not indicated", "Red", theEvent);
      }
      else if(theEvent.eventName == "needle_d") 
      {
        // Needle decompression is Red and makes the run critical.
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This patient does not require needle decompression", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "cpr_continuous" || theEvent.eventName == "cpr_thirtytotwo")
      {
        // CPR is judged by the heart rate recorded with the event. Any nonzero rate is Red and
        // critical, and a rate of 0 is Info.
        if(theEvent.vitalSign.heartRate != 0)
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, "This patient does not require CPR", "Red", theEvent);
          isCritical = true;
        }
        else
        {
          phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
        }
      }

      // Premature Medications
      else if(theEvent.eventName == "IVAmiodarone" || theEvent.eventName == "IMAmiodarone") 
      {
        // Each drug event in this chain, whether given IV, IM or by another listed name, is Red
        // and critical.
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVAtropine" || theEvent.eventName == "IMAtropine")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVCeftriaxone" || theEvent.eventName == "IMCeftriaxone")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVDiphenhydramine" || theEvent.eventName == "IMDiphenhydramine")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVEpinephrine" || theEvent.eventName == "IMEpinephrine")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVHaloperidol" || theEvent.eventName == "IMHaloperidol")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVKetamine" || theEvent.eventName == "IMKetamine")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVFentanyl" || theEvent.eventName == "IMFentanyl")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVMorphine" || theEvent.eventName == "IMMorphine")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVDimenhydrinate" || theEvent.eventName == "IMDimenhydrinate")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVMag Sulfate" || theEvent.eventName == "IMMag Sulfate")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVMethylprednisolone" || theEvent.eventName == "IMMethylprednisolone")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVNorepinephrine" || theEvent.eventName == "IMNorepinephrine")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVOxytocin" || theEvent.eventName == "IMOxytocin")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVTXA" || theEvent.eventName == "IMTXA")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVThiamine" || theEvent.eventName == "IMThiamine")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVAdenosine")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "Activated Charcoal")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVCalcium Chloride")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "Dextrose")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IMGlucagon")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "Atrovent")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "Salbutamol")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "IVSodium Bicarbonate")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "iv_dopamine")
      {
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
        isCritical = true;
      }
      else if(theEvent.eventName == "iv_d5w" || theEvent.eventName == "iv_d5w_250" || theEvent.eventName == "iv_saline_100" || theEvent.eventName == "iv_ringers")
      {
        // IV fluid bags are Red and critical in the tutorial, with their own message.
        phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not indicated within the tutorial", "Red", theEvent);
        isCritical = true;
      }

      else
      {
        // Any event name not matched above is listed as Info.
        phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
      }
    }

    if(isCritical)
    {
      // A critical run calls CriticalError and skips the completion flag.
      phys.CriticalError();
    }
    else
    {
      // Stores 1 under the "TutorialPatientMonitor" key and saves it right away, so completion
      // persists across sessions.
      PlayerPrefs.SetInt("TutorialPatientMonitor", 1);
      PlayerPrefs.Save();
    }
    // Upload happens whether or not the run was critical.
    phys.UploadResults();
  }

  /// <summary>
  /// Reports whether beforeEvent appears in the list before the first comparisonEvent. It scans in
  /// list order, returns at the first comparison match, and throws if comparisonEvent never
  /// appears.
  /// </summary>
  private bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
  {
    bool hasBeforeEvent = false;

    foreach(RecordedEvent theEvent in eventsList)
    {
      // Every match of beforeEvent takes this branch, so passing the same name for both arguments
      // never reaches the comparison and ends in the throw.
      if(theEvent.eventName == beforeEvent)
      {
        hasBeforeEvent = true;
      }
      else if(theEvent.eventName == comparisonEvent)
      {
        // Decided at the first comparison event; later events are not examined.
        if(hasBeforeEvent)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
    }

    // Callers must include comparisonEvent in the list or handle this exception.
    throw new System.Exception("Comparison event not found in CheckIfBefore");
  }
}
