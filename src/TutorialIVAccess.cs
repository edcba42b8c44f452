/*
 * Runs the simulated patient for a vascular access tutorial. InitializeScenario rolls random
 * baseline vitals, copies them onto the attached Physiology component, and fills the history
 * answers, exam findings and ECG tables. SimulatePhysiology then recomputes the live vitals on
 * each call from the baselines in phys.patientData, the drugs in phys.drugsList and the applied
 * items, so effects never compound from tick to tick. Rhythm methods rewrite ecgData and pass the
 * chosen rhythm to the monitor, and a coroutine timer walks an arrest from VTach through
 * fibrillation to asystole. At the end, EvaluateScenario grades the recorded events and saves a
 * completion flag only when no critical error was found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using System.Linq;
using UnityEngine.UI;
using Random = UnityEngine.Random;
/// <summary>
/// Unity adds these components automatically when this one is added in the editor, and
/// GetComponent&lt;Physiology&gt; in Awake depends on that. The monitor used for drawing is found
/// separately by object name in InitializeScenario, not taken from this GameObject.
/// </summary>
[RequireComponent(typeof(Physiology), typeof(LifePakApplied), typeof(LifePakNibp), typeof(LifePakTemp))]
public class TutorialIVAccess : MonoBehaviour, IScenario
{
    /// <summary>
    /// Looked up on this GameObject through the IScene interface in InitializeScenario. It supplies
    /// the location and doing-start answers for both the text and the voice forms.
    /// </summary>
    IScene sceneScript;
    /// <summary>
    /// Shared simulation state. Nearly every method reads baselines from phys.patientData and
    /// writes live values (heartRate, bpSystolic, spo2, LOC and so on) back to phys fields, which
    /// the rest of the program displays and records.
    /// </summary>
    public Physiology phys;
    /// <summary>
    /// Monitor component used to draw rhythm strips, set the next rhythm and read the calculated
    /// heart rate in Pacing. It stays null until InitializeScenario runs, so rhythm methods must
    /// not be called before that.
    /// </summary>
    LifePakApplied lifepak;
    Dictionary<string, string> patientData = new Dictionary<string, string>();
    /// <summary>
    /// Starting rhythm copied to phys.currentRhythm during InitializeScenario. Only Bradycardic
    /// changes this field; the other rhythm methods write phys.currentRhythm directly.
    /// </summary>
    public string currentRhythm = "NSR";
    string scenarioType;
    /// <summary>
    /// weight is rolled as a whole number from 70 to 89 and scales every weight-based drug
    /// threshold, for example ketamine sedation above 0.7 × weight. respRate holds the baseline
    /// breathing rate and is zeroed while the patient is paralysed.
    /// </summary>
    float weight, respRate;
    /// <summary>
    /// Stores the baseline respiratory rate at the moment paralysis starts, so CalculateParalyzed
    /// can restore it when the paralysing drug falls below its threshold.
    /// </summary>
    float paralysisRespRate;
    /// <summary>
    /// Scenario-level pulse presence, copied onto phys in InitializeScenario.
    /// CalculateBloodPressure re-reads the two wrist values to restore wrist pulses whenever
    /// systolic pressure is back at 90 or above.
    /// </summary>
    public bool pulsePresent_Neck { get; set; } = true;
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;
    /// <summary>
    /// Reference level of consciousness for CalculateLOC and GetLOC. A computed level is never
    /// allowed to be better than this field, and phys.ChangeLOC is called only when the computed
    /// level differs from it.
    /// </summary>
    public string LOC = "Alert";
    /// <summary>
    /// Sedation scores at which CalculateLOC drops the patient to Pain (4) and to Unresponsive (9).
    /// Both are copied into patientData during InitializeScenario.
    /// </summary>
    public float dissociationSedation = 4f;
    public float fullSedation = 9f;
    /// <summary>
    /// Multiplier for analgesic pain reduction in CalculatePain. At 3, a 2 mg morphine dose removes
    /// 6 points from the pain scale.
    /// </summary>
    public float painMedEffectiveness = 3f;
    public float painMedNausea = 1f;
    public float oxygenEffectiveness = 1;
    public float antiemeticEffectiveness = 5f;
    /// <summary>
    /// Systolic rise per unit of phys.ivFluid. At 0.02, 500 units of fluid add 10 mmHg, and the
    /// rise is capped at 25 once fluid reaches 1250.
    /// </summary>
    public float fluidFactor = 0.02f;
    /// <summary>
    /// Oxygen reserve model. The reserve starts at 110, is capped at 120 and loses
    /// oxygenReserveFactor (2) per tick, or half that during 30:2 CPR. Below 100 it scales SpO2
    /// down and drives the heart rate up.
    /// </summary>
    public int oxygenReserveFactor = 2;
    public int oxygenReserve = 110;
    public int maxOxygenReserve = 120;
    int heartRate;
    List<string> symptomsList = new List<string>();
    /// <summary>
    /// Inspiration and expiration times copied to phys at initialisation.
    /// </summary>
    public float iTime;
    public float eTime;
    float spo2;
    int etco2;
    /// <summary>
    /// Lung sound names per lung zone. InitializeScenario adds them to phys.lungSounds under the
    /// same keys.
    /// </summary>
    public string upper_left_inspiration = "normal_inspiration";
    public string upper_right_inspiration = "normal_inspiration";
    public string lower_left_inspiration = "normal_inspiration";
    public string lower_right_inspiration = "normal_inspiration";
    public string upper_left_expiration = "normal_expiration";
    public string upper_right_expiration = "normal_expiration";
    public string lower_left_expiration = "normal_expiration";
    public string lower_right_expiration = "normal_expiration";
    float temperature;
    float glucose;
    int bpSystolic, bpDiastolic, pulsePressure;
    /// <summary>
    /// Baseline pain, copied to phys and patientData at start. When pacing stops, both the
    /// displayed pain and its baseline are reset to this value.
    /// </summary>
    public int painScale = 0;
    public int nausea = 0;
    public bool soiledAirway = false;
    public int sedationLevel = 0;
    string allergy;
    /// <summary>
    /// Added to the "Tutorial Bar" object in Awake. QuestionVoice increments its questionsAsked
    /// counter on every call.
    /// </summary>
    TutorialBarIVAccess tutorialBar;

    /// <summary>
    /// Counts IV attempts across the session. IV uses it to fail the first attempt and succeed on
    /// every later one.
    /// </summary>
    int ivCount;
    /// <summary>
    /// Rolled between 1.2 and 1.9 and stored as patientData["lowGlucoseLevel"]. At or below this
    /// glucose, CalculateLOC makes the patient Unresponsive.
    /// </summary>
    float lowGlugoseLevel;
    /// <summary>
    /// Stored in patientData at initialisation; it defaults to 0 unless assigned from outside this
    /// class.
    /// </summary>
    public float adenosineThreshold;
    public int oxygenSatUnresponsive = 0;
    int etco2Factor; //caps. towards 40 if apneic
    /// <summary>
    /// Exam findings keyed by body-part name, returned by Palpate and Inspect. CPR later overwrites
    /// the chest entries in both tables.
    /// </summary>
    Dictionary<string, string> palpateData = new Dictionary<string, string>();
    Dictionary<string, string> inspectData = new Dictionary<string, string>();
    Dictionary<string, string> ecgData = new Dictionary<string, string>();
    /// <summary>
    /// Names of pump infusions already logged, so PumpMedication records an "Infusion Initiated"
    /// event once per drug name.
    /// </summary>
    List<string> infusionsList = new List<string>();
    /// <summary>
    /// Intro text returned by GetDispatch; it is set at the end of InitializeScenario.
    /// </summary>
    public string dispatchInfo;
    /// <summary>
    /// Set by Pacing, Cardiovert and Defibrillate. They are public so other code can read whether
    /// each intervention happened.
    /// </summary>
    public bool wasPaced = false;
    public bool wasCardioverted = false;
    public bool wasDefibrillated = false;

    /// <summary>
    /// Plain-text answers returned by Question. Each has a pipe-separated twin among the voice_
    /// fields that QuestionVoice returns for speech.
    /// </summary>
    string question_WhatHappened; string question_Symptoms; string question_SymptomsStart;
    string question_Allergies; string question_Medications; string question_MedicalConditions;
    string question_OralIntake; string question_Location; string question_Person;  string question_DoingStart;
    string question_PainStart; string question_BetterWorse; string question_Radiate;
    string question_DescribePain;

    /// <summary>
    /// Speech token strings in which "|" separates the spoken chunks. Pacing replaces the
    /// pain-related ones once pacing starts.
    /// </summary>
    string voice_WhatHappened; string voice_Symptoms; string voice_SymptomsStart;
    string voice_Allergies; string voice_Medications; string voice_MedicalConditions;
    string voice_OralIntake; string voice_Location; string voice_Person;  string voice_DoingStart;
    string voice_PainStart; string voice_BetterWorse; string voice_Radiate;
    string voice_DescribePain;

    /// <summary>
    /// Awake runs when the component loads, before InitializeScenario can be called. It therefore
    /// sets phys here so the later setup code can use it.
    /// </summary>
    void Awake()
    {        
        phys = GetComponent<Physiology>();
        // Adds a new TutorialBarIVAccess to the scene object named "Tutorial Bar". If no such
        // object exists, GameObject.Find returns null and the AddComponent call throws.
        tutorialBar = GameObject.Find("Tutorial Bar").AddComponent<TutorialBarIVAccess>();   
    }

    /// <summary>
    /// One-time setup. It rolls the patient's vitals, copies them onto phys, fills the answer,
    /// baseline, lung, ECG and exam tables, and configures the scene buttons. SimulatePhysiology,
    /// Question, QuestionVoice and the rhythm methods all read the tables built here, so this must
    /// run before any of them.
    /// </summary>
    public void InitializeScenario()
    {

        phys.scenarioName = "TutorialIVAccess";
        ScenarioVariables.scenarioFullName = "Vascular Access Tutorial";
        GameObject.Find("Whiteboard").GetComponentInChildren<TextMeshProUGUI>().text = "Vascular Access";

        // Must be assigned before the VoiceLocation and VoiceDoingStart calls further down, which
        // would otherwise dereference null.
        sceneScript = (IScene)GetComponent(typeof(IScene));
        lifepak = GameObject.Find("LifePak Monitor").GetComponent<LifePakApplied>();
        // Integer Random.Range excludes its upper bound, so systolic is 110 to 129. Pulse pressure
        // divides it by a float from 3 to 4. For example, 120 / 3.5 ≈ 34.3, which rounds to 34,
        // giving 120/86.
        bpSystolic = Random.Range(110, 130);
        pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3f, 4f));
        bpDiastolic = bpSystolic - pulsePressure;
        // Integer ranges exclude the top value: heart rate is 60 to 98, respiratory rate 12 to 15,
        // SpO2 98 to 100 and ETCO2 35 to 44.
        heartRate = Random.Range(60, 99);
        respRate = Random.Range(12, 16);
        iTime = 1;
        eTime = 2;
        spo2 = Random.Range(98, 101);
        etco2 = Random.Range(35, 45);
        // etco2Factor is rolled from 23 to 42. GetETCO2 adds it to the baseline when there is no
        // advanced airway and the respiratory rate is 0.
        etco2Factor = Random.Range(23, 43);
        // Multiplying by 10, rounding and dividing by 10 keeps one decimal. For example, 36.84
        // becomes 368.4, then 368, then 36.8. Glucose is rounded the same way within 4 to 7.
        temperature = Mathf.Round(Random.Range(36.6f, 37.4f) * 10) / 10;
        glucose = Mathf.Round(Random.Range(4, 7f) * 10) / 10;
        // Integer range, so weight is a whole number from 70 to 89. That keeps weight.ToString()
        // two characters long for QuestionVoice's spoken form.
        weight = Random.Range(70, 90);
        lowGlugoseLevel = Random.Range(1.2f, 1.9f);
        ///Set phys variables
        phys.weight = weight;
        // No clothing index is set, so the patient starts with shirt, pants and shoes at index 0.
        phys.intShirt = 0;
        phys.intPants = 0;
        phys.intShoes = 0;
        // Random.Range(0, 9) yields an index from 0 to 8, so every entry of this nine-value table
        // can be chosen. The same pattern with Range(0, 6) covers all six skin values below.
        int[] hairsArray = { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        int hairsArrayLen = Random.Range(0, 9);
        int whichHair = hairsArray[hairsArrayLen];
        phys.intHair = whichHair;
        int[] skinArray = { 4, 5, 6, 7, 8, 9 };
        int skinArrayLen = Random.Range(0, 6);
        int whichSkin = skinArray[skinArrayLen];
        phys.intSkin = whichSkin;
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
        // Pacing threshold rolled from 70 to 99, since the integer range excludes 100.
        phys.pacingThreshold = Random.Range(70, 100);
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

        // Voice answers are split into spoken chunks by "|"; they match the plain question_
        // answers set below.
        voice_WhatHappened = "I|don't know";
        voice_Symptoms = "I feel|fine";
        voice_SymptomsStart = "I feel|fine";
        voice_Allergies = "I am allergic to|penicillin";
        voice_Medications = "no";
        voice_MedicalConditions = "no";
        voice_OralIntake = "I drank|coffee|30|minutes|ago";
        // The scene script decides the location and doing-start wording. true requests the voice
        // form here and false requests the text form further down.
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

        // patientData holds the baselines that each Calculate method starts from on every tick.
        // The live phys values are rebuilt from these plus current effects, so changing a baseline
        // (as Bradycardic, Tachycardic and Defibrillate do) moves the vitals durably.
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
        // Fixed tuning values read by the Calculate methods. For example, BPPain 85 and
        // BPUnresponsive 82 are the systolic levels at or below which CalculateLOC drops
        // consciousness, and oxygenSatUnresponsive 82 is the SpO2 at or below which it makes the
        // patient Unresponsive.
        phys.patientData.Add("nitroSprayEffect", 12);
        phys.patientData.Add("nitroRelief", 4);
        phys.patientData.Add("BPUnresponsive", 82);
        phys.patientData.Add("BPPain", 85);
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
        // oxygenReserveLimit is rolled from 1 to 39. CalculateRhythm calls Code once the oxygen
        // reserve falls to this value or below. spo2Strength is rolled from 70 to 98.
        phys.patientData.Add("oxygenReserveLimit", Random.Range(1, 40));
        phys.patientData.Add("spo2Strength", Random.Range(70, 99));
        // sinusLimit is the heart rate above which CalculateRhythm turns NSR into SinusTach.
        // maxTubeDepth 25 makes CalculateEndTidal halve ETCO2 for a tube at or beyond that depth.
        phys.patientData.Add("sinusLimit", 90);
        phys.patientData.Add("vagalBPDrop", 0);
        phys.patientData.Add("vagalPulseDrop", 0);
        phys.patientData.Add("peepMultiplier", 0);
        phys.patientData.Add("maxTubeDepth", 25);
        phys.patientData.Add("minTubeDepth", 21);
        phys.patientData.Add("svtLimit", 7f);
        phys.patientData.Add("initialPosition", 2);
        // Age read by Question and QuestionVoice through patientData rather than a field.
        phys.patientData.Add("patientAge", 36);
        // Copies the per-zone lung sound names onto phys under matching keys.
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);
        // Uses the indexer rather than Add, so these six entries are set whether or not the keys
        // already exist.
        phys.lungVolume["lungUpperLeft"] = 100f;
        phys.lungVolume["lungUpperRight"] = 100f;
        phys.lungVolume["lungLowerLeft"] = 100f;
        phys.lungVolume["lungLowerRight"] = 100f;
        phys.lungVolume["heart"] = 100f;
        phys.lungVolume["stomach"] = 100f;

        // Comma-separated sample strings handed to the monitor through GetECGData. The 12-lead
        // keys (LeadI to V6) are overwritten by each rhythm method so the 12-lead matches the
        // current rhythm.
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
        // Rhythm strip entries keyed by rhythm name, matching the names passed to CreateECG.
        // Several carry a "QRS" suffix on one sample value inside the string.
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
        // Measurement and interpretation text shown with a 12-lead. VTach, CoarseVF, FineVF,
        // Asystole, Shockable, Tachycardic, Bradycardic and Pacing replace these entries; NSR and
        // SVT leave the previous text in place.
        ecgData["PR"] = "PR 0.162s";
        ecgData["QRS"] = "QRS 0.084s";
        ecgData["QT"] = "0.360s/0.487s";
        ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
        ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
        ecgData["Interpretation2"] = "";

        // Replaces the dictionary created by the field initialiser. Keys must match the body-part
        // names that callers pass to Palpate.
        palpateData = new Dictionary<string, string>()
        {
            {"male_head",  "No signs of trauma"},
            {"male_neck","No signs of trauma, trachea midline, no JVD"},
            {"male_chest","No signs of trauma, equal chest expansion bilaterally"},
            {"male_back","No signs of trauma"},
            {"male_shoulder_left","No signs of trauma"},
            {"male_shoulder_right","No signs of trauma"},
            {"male_spine","Abdomen soft, no distension noted"},
            {"male_leg_upper_left","Crepitus present, deformity noted"},
            {"male_leg_upper_right","No signs of trauma"},
            {"male_pelvis","No signs of trauma, pelvis stable"},
            {"male_leg_mid_left","No signs of trauma"},
            {"male_leg_mid_right","No signs of trauma"},
            {"male_leg_lower_left","No signs of trauma, no signs of peripheral edema"},
            {"male_leg_lower_right","No signs of trauma, no signs of peripheral edema"},
            {"male_foot_left","No signs of trauma, no signs of peripheral edema"},
            {"male_foot_right","No signs of trauma, no signs of peripheral edema"},
            {"male_arm_lower_left","No signs of trauma"},
            {"male_arm_lower_right","No signs of trauma"},
            {"male_arm_upper_left","No signs of trauma"},
            {"male_arm_upper_right","No signs of trauma"},
            {"male_hand_left","No signs of trauma"},
            {"male_hand_right","No signs of trauma"},
        };

        // Same keys as palpateData; CPR later changes the male_chest entry in both tables.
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
            {"male_leg_lower_left","Colour normal, no signs of peripheral edema"},
            {"male_leg_lower_right","Colour normal, no signs of peripheral edema"},
            {"male_foot_left","Colour normal, no signs of peripheral edema"},
            {"male_foot_right","Colour normal, no signs of peripheral edema"},
            {"male_arm_lower_left","Unremarkable"},
            {"male_arm_lower_right","Unremarkable"},
            {"male_arm_upper_left","Unremarkable"},
            {"male_arm_upper_right","Unremarkable"},
            {"male_hand_left","Unremarkable"},
            {"male_hand_right","Unremarkable"},
        };
        // Intro text returned by GetDispatch.
        dispatchInfo = "Welcome to the ParamediSIM Vascular Access tutorial.  This tutorial will guide you through how to initiate IV and IO access on a patient as well as how to initiate fluid infusions via IV and IO routes.\n\nClick START SCENARIO to begin the tutorial and follow along with the step by step instructions at the bottom of the screen.";
        // Hides the transfer button and shows the end-scenario button. Both keys must exist in
        // phys.canvasButtons or the lookup throws.
        phys.canvasButtons["transferpatient"].gameObject.SetActive(false);
        phys.canvasButtons["endscenario"].gameObject.SetActive(true);
    }

    /// <summary>
    /// Direct dictionary lookup, so an unknown rhythm or lead name throws KeyNotFoundException
    /// instead of returning an empty trace.
    /// </summary>
    public string GetECGData(string ecgRhythm)
    {
        return ecgData[ecgRhythm];
    }

    /// <summary>
    /// Returns this component's LOC field, not phys.LOC. CalculateLOC compares against this value
    /// when deciding whether the level may improve.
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
    /// Computes the target end-tidal CO2 from this scenario's baseline etco2 and
    /// phys.actualRespRate. Without an ETT or iGel applied, the normal band is 10 to 20 breaths;
    /// with either one it is exactly 10. CalculateEndTidal moves the displayed value toward this
    /// target rather than jumping to it.
    /// </summary>
    public float GetETCO2()
    {
        // Stays 0 only if none of the rate branches below matches.
        float newEtco2 = 0;
        //if no advanced airway then set from resprate 10 - 20
        if (!phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("igel"))
        {
            // Without an advanced airway, rates from 10 to 20 leave baseline ETCO2 unchanged. Slow
            // breathing adds 2 per breath below 10 (rate 6: 40 becomes 48), while a rate of 0 adds
            // etco2Factor. Fast breathing
            // subtracts 1 per breath above 20 (rate 26: 40 becomes 34). Results are held between 2
            // and 100.
            if (phys.actualRespRate >= 10 && phys.actualRespRate <= 20) { newEtco2 = etco2; }
            else if (phys.actualRespRate < 10 && phys.actualRespRate >= 8) { newEtco2 = Mathf.Clamp(etco2 + (10 - phys.actualRespRate) * 2, 2, 100); }
            else if (phys.actualRespRate < 8 && phys.actualRespRate != 0) { newEtco2 = Mathf.Clamp(etco2 + (10 - phys.actualRespRate) * 2, 2, 100); }
            else if (phys.actualRespRate > 20) { newEtco2 = Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 20), 2, 100); }
            else if (phys.actualRespRate == 0) { newEtco2 = Mathf.Clamp(etco2 + etco2Factor, 2, 100); }
            return newEtco2;
        }

        //otherwise 10 is a pefect 10 for rate
        else
        {

            // With an advanced airway, 10 breaths return the baseline unchanged. A rate of 6 adds
            // 8 (40 becomes 48), and 14 subtracts 4 (40 becomes 36). A rate of 0 adds 20 here
            // rather than etco2Factor. Results are held between 2 and 100.
            if (phys.actualRespRate == 10) { return etco2; }
            else if (phys.actualRespRate < 10) { return Mathf.Clamp(etco2 + (10 - phys.actualRespRate) * 2, 2, 100); }
            else if (phys.actualRespRate > 10) { return Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 10), 2, 100); }
            else { return 0; }
        }
    }

    /// <summary>
    /// Returns the text answer for a history question key. "Time" returns the current day of the
    /// week from the system clock, and keys not listed return null.
    /// </summary>
    public string Question(string theQuestion)
    {
        if (theQuestion == "WhatHappened") { return question_WhatHappened; }
        else if (theQuestion == "Symptoms") { return question_Symptoms; }
        else if (theQuestion == "SymptomsStart") { return question_SymptomsStart; }
        else if (theQuestion == "Allergies") { return question_Allergies; }
        else if (theQuestion == "Medications") { return question_Medications; }
        else if (theQuestion == "MedicalConditions") { return question_MedicalConditions; }
        else if (theQuestion == "OralIntake") { return question_OralIntake; }
        else if (theQuestion == "Location") { return question_Location; }
        else if (theQuestion == "Person") { return question_Person; }
        else if (theQuestion == "Time") { return (DateTime.Now.DayOfWeek).ToString(); }
        else if (theQuestion == "DoingStart") { return question_DoingStart; }
        else if (theQuestion == "PainStart") { return question_PainStart; }
        else if (theQuestion == "BetterWorse") { return question_BetterWorse; }
        else if (theQuestion == "Radiate") { return question_Radiate; }
        else if (theQuestion == "DescribePain") { return question_DescribePain; }
        else if (theQuestion == "Weigh")
        {
            string weighStr = weight.ToString();
            string skipZero = "";
            if (weighStr.Length == 3)
            {
                string addTens = "";
                if (weighStr.Substring(2, 1) != "0" && weighStr.Substring(1, 1) != "1") { skipZero = "|" + weighStr.Substring(2, 1); }
                if (weighStr.Substring(1, 1) != "0" && weighStr.Substring(1, 1) != "1") { addTens = "|" + weighStr.Substring(1, 1) + "0"; }
                else if (weighStr.Substring(1, 1) == "1") { addTens = "|" + weighStr.Substring(1, 2); }
                string weighStrPron = weighStr.Substring(0, 1) + "|hundred" + addTens + skipZero;
            }
            else if (weighStr.Length == 2)
            {
                if (weighStr.Substring(1, 1) != "0") { skipZero = "|" + weighStr.Substring(1, 1); }
                string weighStrPron = weighStr.Substring(0, 1) + "0" + skipZero;
            }
            else if (weighStr.Length == 1)
            {
                string weighStrPron = weighStr;
            }
            return "I weigh " + weight.ToString();
        }
        else if (theQuestion == "HowOld")
        {
            return "I am " + phys.patientData["patientAge"].ToString() + " years old";
        }
        return null;
    }

    /// <summary>
    /// Speech version of Question. It returns pipe-separated chunks for the voice system and null
    /// for unknown keys.
    /// </summary>
    public string QuestionVoice(string theQuestion)
    {
        // Counted before the key is matched, so unknown questions also increase the tutorial bar's
        // total.
        tutorialBar.questionsAsked++;
        if (theQuestion == "WhatHappened") { return voice_WhatHappened; }
        else if (theQuestion == "Symptoms") { return voice_Symptoms; }
        else if (theQuestion == "SymptomsStart") { return voice_SymptomsStart; }
        else if (theQuestion == "Allergies") { return voice_Allergies; }
        else if (theQuestion == "Medications") { return voice_Medications; }
        else if (theQuestion == "MedicalConditions") { return voice_MedicalConditions; }
        else if (theQuestion == "OralIntake") { return voice_OralIntake; }
        else if (theQuestion == "Location") { return voice_Location; }
        else if (theQuestion == "Person") { return voice_Person; }
        else if (theQuestion == "Time") { return (DateTime.Now.DayOfWeek).ToString(); }
        else if (theQuestion == "DoingStart") { return voice_DoingStart; }
        else if (theQuestion == "PainStart") { return voice_PainStart; }
        else if (theQuestion == "BetterWorse") { return voice_BetterWorse; }
        else if (theQuestion == "Radiate") { return voice_Radiate; }
        else if (theQuestion == "DescribePain") { return voice_DescribePain; }
        else if (theQuestion == "Weigh")
        {
            string weighStrPron = "";
            // Builds spoken chunks by digit count. Weight here is always two digits (70 to 89): 82
            // becomes "80|2", while 80 becomes "80", because a zero units digit is left out.
            string weighStr = weight.ToString();
            string skipZero = "";
            // Three-digit path. For 125 the tens give "|20" and the units "|5", so the result is
            // "1|hundred|20|5". A tens digit of 1 uses both final digits instead, so 115 gives
            // "1|hundred|15".
            if (weighStr.Length == 3)
            {
                string addTens = "";
                if (weighStr.Substring(2, 1) != "0" && weighStr.Substring(1, 1) != "1") { skipZero = "|" + weighStr.Substring(2, 1); }
                if (weighStr.Substring(1, 1) != "0" && weighStr.Substring(1, 1) != "1") { addTens = "|" + weighStr.Substring(1, 1) + "0"; }
                else if (weighStr.Substring(1, 1) == "1") { addTens = "|" + weighStr.Substring(1, 2); }
                weighStrPron = weighStr.Substring(0, 1) + "|hundred" + addTens + skipZero;
            }
            else if (weighStr.Length == 2)
            {
                if (weighStr.Substring(1, 1) != "0") { skipZero = "|" + weighStr.Substring(1, 1); }
                weighStrPron = weighStr.Substring(0, 1) + "0" + skipZero;
            }
            else if (weighStr.Length == 1)
            {
                weighStrPron = weighStr;
            }
            // For a weight of 82, the answer becomes "I|weigh|80|2|kilograms".
            return "I|weigh|" + weighStrPron + "|kilograms";
        }
        else if (theQuestion == "HowOld")
        {
            string ageStrPron = "";
            // Age follows the same tens-plus-units split: 36 gives "30|6", so the answer is
            // "I|am|30|6|years|old". Ages of three or more digits leave the spoken age empty.
            string ageStr = phys.patientData["patientAge"].ToString();
            string skipZero = "";
            if (ageStr.Length == 2)
            {
                if (ageStr.Substring(1, 1) != "0") { skipZero = "|" + ageStr.Substring(1, 1); }
                ageStrPron = ageStr.Substring(0, 1) + "0" + skipZero;
            }
            else if (ageStr.Length == 1)
            {
                ageStrPron = ageStr;
            }
            return "I|am|" + ageStrPron + "|years|old";
        }
        return null;
    }

    /// <summary>
    /// Lookup keyed by body-part name; an unknown name throws KeyNotFoundException.
    /// </summary>
    public string Palpate(string bodyPart)
    {
        return palpateData[bodyPart];
    }

    public string Inspect(string bodyPart)
    {
        return inspectData[bodyPart];
    }

    /// <summary>
    /// Called once per simulation tick. The order matters: heart rate comes first because
    /// respiration, blood pressure and SpO2 all test phys.heartRate == 0; blood pressure and SpO2
    /// come before LOC, which reads both; and rhythm comes after them so that Code's zeroed vitals
    /// are not overwritten until the next tick.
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
    /// Sums a rate change from every active drug and from low oxygen reserve, then adds it to the
    /// baseline in patientData and clamps the result to 0 to 240. Because it starts from the
    /// baseline each call, a drug's effect ends as soon as it leaves phys.drugsList.
    /// </summary>
    void CalculateHeartRate()
    {
        // An arrest rhythm holds the live rate at zero.
        if (phys.heartRate == 0 && (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF" || phys.currentRhythm == "Asystole" || phys.currentRhythm == "cpr"))
        {
            // Returning here also skips every drug effect, so no drug can restart the rate while
            // an arrest rhythm is present.
            return;
        }
        // Drugs add together. For example, epinephrine and salbutamol running at once both move
        // the rate toward 160.
        float heartRateChange = 0;
        foreach (Drug currentDrug in phys.drugsList)
        {
            // Epinephrine by pump closes a fraction of the gap between the baseline and 160,
            // stepping through tiers of dose per weight. At 80 kg the top tier starts at 0.00019 ×
            // 80 / 6 ≈ 0.00253, where a baseline of 70 gains the full 90 and reaches 160. The next
            // tier (≥ 0.00187) gains 90 / 2 = 45. Doses below the lowest tier have no effect.
            if (currentDrug.drugName == "Epinephrine" && currentDrug.route == "Pump")
            {
                if (currentDrug.currentDose >= (0.00019f) * weight / 6)
                {
                    heartRateChange = heartRateChange + (160 - phys.patientData["heartRate"]) / 1;
                }
                else if (currentDrug.currentDose >= (0.00014f) * weight / 6)
                {
                    heartRateChange = heartRateChange + (160 - phys.patientData["heartRate"]) / 2;
                }
                else if (currentDrug.currentDose >= (0.00012f) * weight / 6)
                {
                    heartRateChange = heartRateChange + (160 - phys.patientData["heartRate"]) / 3;
                }
                else if (currentDrug.currentDose >= (0.00011f) * weight / 6)
                {
                    heartRateChange = heartRateChange + (160 - phys.patientData["heartRate"]) / 4;
                }
                else if (currentDrug.currentDose >= (0.00009f) * weight / 6)
                {
                    heartRateChange = heartRateChange + (160 - phys.patientData["heartRate"]) / 5;
                }
                else if (currentDrug.currentDose >= (0.00008f) * weight / 6)
                {
                    heartRateChange = heartRateChange + (160 - phys.patientData["heartRate"]) / 6;
                }
                else if (currentDrug.currentDose >= (0.00006f) * weight / 6)
                {
                    heartRateChange = heartRateChange + (160 - phys.patientData["heartRate"]) / 7;
                }
                else if (currentDrug.currentDose >= (0.00004f) * weight / 6)
                {
                    heartRateChange = heartRateChange + (160 - phys.patientData["heartRate"]) / 8;
                }
                else if (currentDrug.currentDose >= (0.00002f) * weight / 6)
                {
                    heartRateChange = heartRateChange + (160 - phys.patientData["heartRate"]) / 9;
                }
                else if (currentDrug.currentDose >= (0.00001f) * weight / 6)
                {
                    heartRateChange = heartRateChange + (160 - phys.patientData["heartRate"]) / 10;
                }
            }
            // Norepinephrine is normalised as dose / weight × 6. Below 0.0003 it lowers the rate
            // by 3, from 0.0003 up to 0.0005 it has no effect, below 0.001 it adds 5, and from
            // 0.001 it adds 10. For example, 0.01 at 80 kg gives 0.00075, so +5.
            if (currentDrug.drugName == "Norepinephrine" && currentDrug.route == "Pump")
            {
                var currentDose = currentDrug.currentDose / weight * 6;
                if (currentDose < 0.0003) { heartRateChange = heartRateChange - 3; }
                if (currentDose >= 0.0005 && currentDose < 0.001) { heartRateChange = heartRateChange + 5; }
                if (currentDose >= 0.001f) { heartRateChange = heartRateChange + 10; }
            }
            // Dopamine scales the gap to 160 by dose × 6 / weight × 22.8. For example, 0.05 at 80
            // kg gives 0.00375 × 22.8 ≈ 0.086, so a baseline of 70 gains about 7.7.
            if (currentDrug.drugName == "Dopamine" && currentDrug.route == "Pump")
            {
                var currentDose = currentDrug.currentDose * 6 / weight;
                currentDose = currentDose * 22.8f; //Drip rate
                heartRateChange = heartRateChange + (160 - phys.patientData["heartRate"]) * currentDose;
            }
            // The dose is capped at 1, so salbutamol or albuterol closes at most 30% of the gap to
            // 160. A baseline of 70 gains 27 at full dose.
            if (currentDrug.drugName == "Salbutamol" || currentDrug.drugName == "Albuterol")
            {
                var doseLimited = Mathf.Clamp(currentDrug.currentDose, 0, 1);
                heartRateChange = heartRateChange + (160 - phys.patientData["heartRate"]) * (doseLimited * .3f);
            }
            // Both lorazepam tiers apply the same reduction: a tenth of the baseline, capped at 5.
            // A baseline of 70 therefore loses 5 at any dose of 0.8 or more.
            if (currentDrug.drugName == "Lorazepam")
            {
                if (currentDrug.currentDose >= 1.8f)
                {
                    heartRateChange = heartRateChange - Mathf.Clamp(phys.patientData["heartRate"] / 10, 0, 5);
                }
                else if (currentDrug.currentDose >= 0.8f)
                {
                    heartRateChange = heartRateChange - Mathf.Clamp(phys.patientData["heartRate"] / 10, 0, 5);
                }
            }
        }
        // Low reserve causes tachycardia. The added amount is measured from maxOxygenReserve, not
        // from 100, so at reserve 80 with max 120 and factor 1 the rate rises by 40. At 100 or
        // above no rise is added.
        if (phys.oxygenReserve < 100)
        {
            heartRateChange = heartRateChange + (phys.maxOxygenReserve - phys.oxygenReserve) * (phys.patientData["spo2TachycardiaFactor"]);
        }
        // The carotid massage coroutine ramps this value up and back down, lowering the rate in
        // steps over time.
        heartRateChange = heartRateChange - phys.patientData["vagalPulseDrop"];
        phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + heartRateChange), 0, 240);
    }

    /// <summary>
    /// Builds systolic pressure from the baseline plus drug, fluid and vagal effects, clamps it to
    /// 0 to 220, and derives diastolic from phys.pulsePressure. It also sets the wrist pulses from
    /// the result. It reads phys.heartRate, so it must run after CalculateHeartRate.
    /// </summary>
    void CalculateBloodPressure()
    {
        float bloodPressureChange = 0;
        bool cpapApplied = phys.appliedItems.ContainsKey("cpap");
        foreach (Drug currentDrug in phys.drugsList)
        {
            // Naloxone reduces the effective fentanyl dose by a tenth of its own dose, never below
            // 0 or above the given dose. The remaining dose lowers systolic by dose / 0.01, so
            // 0.05 mg gives a drop of 5.
            if (currentDrug.drugName == "Fentanyl")
            {
                float fentanylDose = currentDrug.currentDose;
                foreach (Drug naloxoneDrug in phys.drugsList)
                {
                    if (naloxoneDrug.drugName == "Naloxone")
                    {
                        fentanylDose = Mathf.Clamp(fentanylDose - naloxoneDrug.currentDose / 10, 0, currentDrug.currentDose);
                    }
                }
                bloodPressureChange = bloodPressureChange - fentanylDose / 0.01f;
            }
            else if (currentDrug.drugName == "Morphine")
            {
                // Naloxone cancels ten times its own dose of morphine. The remaining dose lowers
                // systolic by 2.2 per unit, so 5 mg gives a drop of 11.
                float morphineDose = currentDrug.currentDose;
                foreach (Drug naloxoneDrug in phys.drugsList)
                {
                    if (naloxoneDrug.drugName == "Naloxone")
                    {
                        morphineDose = Mathf.Clamp(morphineDose - naloxoneDrug.currentDose * 10, 0, currentDrug.currentDose);
                    }
                }
                bloodPressureChange = bloodPressureChange - morphineDose * 2.2f;
            }
            else if (currentDrug.drugName == "NitroSpray")
            {
                // Nitro spray lowers systolic by 80 per unit, so a dose of 0.4 gives a drop of 32.
                bloodPressureChange = bloodPressureChange - (currentDrug.currentDose * 80);
            }
            else if (currentDrug.drugName == "Midazolam")
            {
                bloodPressureChange = bloodPressureChange - currentDrug.currentDose / 2;
            }
            else if (currentDrug.drugName == "Salbutamol" || currentDrug.drugName == "Albuterol")
            {
                // Salbutamol or albuterol closes a quarter of the gap to 220, so a baseline of 120
                // gains 25.
                bloodPressureChange = bloodPressureChange + (220 - phys.patientData["bpSystolic"]) / 4;
            }
            else if (currentDrug.drugName == "Lorazepam")
            {
                // These two checks are separate ifs, so a dose of 1.8 or more takes both
                // reductions. With a baseline of 120, that is 6 + 10 = 16 mmHg.
                if (currentDrug.currentDose >= 0.8f)
                {
                    bloodPressureChange = bloodPressureChange - Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0, 6);
                }
                if (currentDrug.currentDose >= 1.8f)
                {
                    bloodPressureChange = bloodPressureChange - Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0, 10);
                }
            }
            else if (currentDrug.drugName == "Epinephrine" && currentDrug.route == "Pump")
            {
                // Same dose tiers as in CalculateHeartRate, but closing the gap to 220. The top
                // tier adds the whole gap, so systolic reaches the 220 clamp.
                if (currentDrug.currentDose >= (0.00019f) * weight / 6)
                {
                    bloodPressureChange = bloodPressureChange + 220 - phys.patientData["bpSystolic"];
                }
                else if (currentDrug.currentDose >= (0.00014f) * weight / 6)
                {
                    bloodPressureChange = bloodPressureChange + (220 - phys.patientData["bpSystolic"]) / 2;
                }
                else if (currentDrug.currentDose >= (0.00012f) * weight / 6)
                {
                    bloodPressureChange = bloodPressureChange + (220 - phys.patientData["bpSystolic"]) / 3;
                }
                else if (currentDrug.currentDose >= (0.00011f) * weight / 6)
                {
                    bloodPressureChange = bloodPressureChange + (220 - phys.patientData["bpSystolic"]) / 4;
                }
                else if (currentDrug.currentDose >= (0.00009f) * weight / 6)
                {
                    bloodPressureChange = bloodPressureChange + (220 - phys.patientData["bpSystolic"]) / 5;
                }
                else if (currentDrug.currentDose >= (0.00008f) * weight / 6)
                {
                    bloodPressureChange = bloodPressureChange + (220 - phys.patientData["bpSystolic"]) / 6;
                }
                else if (currentDrug.currentDose >= (0.00006f) * weight / 6)
                {
                    bloodPressureChange = bloodPressureChange + (220 - phys.patientData["bpSystolic"]) / 7;
                }
                else if (currentDrug.currentDose >= (0.00004f) * weight / 6)
                {
                    bloodPressureChange = bloodPressureChange + (220 - phys.patientData["bpSystolic"]) / 8;
                }
                else if (currentDrug.currentDose >= (0.00002f) * weight / 6)
                {
                    bloodPressureChange = bloodPressureChange + (220 - phys.patientData["bpSystolic"]) / 9;
                }
                else if (currentDrug.currentDose >= (0.00001f) * weight / 6)
                {
                    bloodPressureChange = bloodPressureChange + (220 - phys.patientData["bpSystolic"]) / 10;
                }
            }
            else if (currentDrug.drugName == "Norepinephrine" && currentDrug.route == "Pump")
            {
                // Norepinephrine scales the gap to 220 by dose / weight × 4699. For example, 0.01
                // at 80 kg gives about 0.587, so a baseline of 120 gains roughly 59.
                var currentDose = currentDrug.currentDose / weight;
                currentDose = currentDose * 4699; //Concentration
                bloodPressureChange = bloodPressureChange + (220 - phys.patientData["bpSystolic"]) * currentDose;
            }
            else if (currentDrug.drugName == "Dopamine" && currentDrug.route == "Pump")
            {
                // Dopamine scales the gap to 220 by dose × 6 / weight × 6. For example, 0.05 at 80
                // kg gives 0.0225, so a baseline of 120 gains 2.25.
                var currentDose = currentDrug.currentDose * 6 / weight;
                currentDose = currentDose * 6; //Dose factor - Higher means boluses have bigger effect
                bloodPressureChange = bloodPressureChange + (220 - phys.patientData["bpSystolic"]) * currentDose;
            }
        }

        // Fluid raises systolic by ivFluid × fluidfactor, capped at 25. With factor 0.02, 500
        // gives +10 and anything from 1250 up gives +25.
        if (phys.ivFluid > 0)
        {
            bloodPressureChange = bloodPressureChange + (Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"], 0, 25));
        }
        bloodPressureChange = bloodPressureChange - phys.patientData["vagalBPDrop"];
        // Rounded after clamping. For example, a baseline of 120 with a change of −11.2 gives
        // 108.8, which becomes 109.
        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp((phys.patientData["bpSystolic"] + bloodPressureChange), 0, 220));
        // Diastolic is systolic minus the current pulse pressure, held between 0 and systolic. A
        // systolic below the pulse pressure therefore gives a diastolic of 0.
        phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure, 0, phys.bpSystolic);

        // With no heart rate, pressure is zero whatever the drugs or fluids would give.
        if (phys.heartRate == 0)
        {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        //This section is setting peripheral pulses - trying to model here that no pulse is palpated under tourniquet application
        if (phys.bpSystolic < 90) { phys.pulsePresent_WristLeft = false; phys.pulsePresent_WristRight = false; }
        else
        {
            // At 90 or above, the wrist pulses are first restored from this component's
            // properties, and then phys.Tourniquet is applied over them.
            phys.pulsePresent_WristLeft = pulsePresent_WristLeft;
            phys.pulsePresent_WristRight = pulsePresent_WristRight;
            phys.Tourniquet();
        }
    }

    /// <summary>
    /// Turns the oxygen reserve into SpO2. Breaths credited since the last tick are added, the
    /// reserve drains by a fixed amount, and SpO2 is the baseline plus supplemental oxygen, scaled
    /// down when the reserve is below 100.
    /// </summary>
    void CalculateOxygenSaturation()
    {
        float oxygenChange = 0;
        // Only one oxygen device counts, checked in this order: non-rebreather (flow uncapped),
        // then nasal cannula (capped at 6), then nebulizer (capped at 10).
        if (phys.appliedItems.ContainsKey("nrb"))
        {
            oxygenChange = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nasal_cannula"))
        {
            oxygenChange = Mathf.Clamp(phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0, 6) * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nebulizer"))
        {
            oxygenChange = Mathf.Clamp(phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0, 10) * phys.patientData["oxygenEffectiveness"];
        }
        // During an arrest, breaths count only while 30:2 CPR is applied or continuous CPR is
        // running unpaused. Otherwise any breaths credited this tick are discarded.
        if (phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            if (!phys.appliedItems.ContainsKey("cpr_continuous") || phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause)
            {
                phys.breathEffectiveness = 0;
            }
        }
        // breathEffectiveness works as a per-tick accumulator: it is added to the reserve once and
        // then zeroed, so each breath counts once.
        phys.oxygenReserve = phys.oxygenReserve + phys.breathEffectiveness;
        phys.breathEffectiveness = 0;
        // 30:2 CPR halves the drain using integer division. With factor 2 the drain is 1; an odd
        // factor such as 3 would also drain 1.
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            phys.oxygenReserve = phys.oxygenReserve - (phys.oxygenReserveFactor / 2);
        }
        else
        {
            phys.oxygenReserve = phys.oxygenReserve - (phys.oxygenReserveFactor);
        }
        phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, phys.maxOxygenReserve);
        float multiplier;
        // Below 100 the reserve scales SpO2 linearly, so a reserve of 80 gives 0.8. At 100 or more
        // there is no reduction.
        if (phys.oxygenReserve < 100) { multiplier = phys.oxygenReserve / 100f; }
        else { multiplier = 1; }
        // The oxygen boost is scaled by the same factor as the baseline. For example, baseline 99
        // with NRB flow 15 at reserve 80 gives (99 + 15) × 0.8 = 91.2, which becomes 91. At a full
        // reserve the same values reach 114 and are clamped to 100.
        phys.spo2 = Mathf.Round(Mathf.Clamp((phys.patientData["spo2"] * multiplier) + (oxygenChange * multiplier), 0, 100));
    }

    /// <summary>
    /// Works out the level of consciousness from sedation, glucose, blood pressure and SpO2. It
    /// then keeps the result from being better than the current LOC field, and calls phys.ChangeLOC
    /// only when the level differs. It reads phys.bpSystolic and phys.spo2, so it must run after
    /// the methods that set them.
    /// </summary>
    void CalculateLOC()
    {
        string newLOC = LOC;
        // This local shadows the sedationLevel field. The total is rebuilt from the drug list on
        // every call and stored in phys.sedationLevel.
        var sedationLevel = 0;
        foreach (Drug currentDrug in phys.drugsList)
        {
            if (currentDrug.drugName == "Fentanyl")
            {
                float fentanylDose = currentDrug.currentDose;
                foreach (Drug naloxoneDrug in phys.drugsList)
                {
                    if (naloxoneDrug.drugName == "Naloxone")
                    {
                        fentanylDose = Mathf.Clamp(fentanylDose - naloxoneDrug.currentDose / 10, 0, currentDrug.currentDose);
                    }
                }
                // Naloxone-adjusted fentanyl adds one sedation point per 0.05, capped at 10 per
                // drug. For example, 0.1 gives 2.
                sedationLevel = sedationLevel + Mathf.Clamp(Mathf.RoundToInt(fentanylDose / .05f), 0, 10);
            }
            else if (currentDrug.drugName == "Morphine")
            {
                float morphineDose = currentDrug.currentDose;
                foreach (Drug naloxoneDrug in phys.drugsList)
                {
                    if (naloxoneDrug.drugName == "Naloxone")
                    {
                        morphineDose = Mathf.Clamp(morphineDose - naloxoneDrug.currentDose * 10, 0, currentDrug.currentDose);
                    }
                }
                // Morphine adds a point per 3 units after the naloxone reduction, so 10 gives
                // round(3.33) = 3.
                sedationLevel = sedationLevel + Mathf.Clamp(Mathf.RoundToInt(morphineDose / 3), 0, 10);
            }
            else if (currentDrug.drugName == "Ketamine")
            {
                // Ketamine is stepwise by weight: above 0.7 × weight it adds 10, which alone
                // reaches full sedation, and above 0.5 × weight it adds 4, which reaches
                // dissociation. At 80 kg those limits are 56 and 40.
                if (currentDrug.currentDose > (.7f) * weight) { sedationLevel = sedationLevel + 10; }
                else if (currentDrug.currentDose > (.5f) * weight) { sedationLevel = sedationLevel + 4; }
            }
            else if (currentDrug.drugName == "Midazolam")
            {
                // Midazolam adds its rounded dose, capped at 10, so 5 reaches the Pain threshold
                // of 4. Haloperidol below adds at most 3.
                sedationLevel = sedationLevel + Mathf.Clamp(Mathf.RoundToInt(currentDrug.currentDose), 0, 10);
            }
            else if (currentDrug.drugName == "Haloperidol")
            {
                sedationLevel = sedationLevel + Mathf.Clamp(Mathf.RoundToInt(currentDrug.currentDose / 2), 0, 3);
            }
        }
        phys.sedationLevel = sedationLevel;
        // Glucose sets the starting level: 3.5 or more gives Alert, and from 2.5 up to 3.5 gives
        // Verbal. Below 2.5 the starting level is kept and the checks below take over.
        if (newLOC != "Alert" && phys.glucose >= 3.5f) { newLOC = "Alert"; }
        if (newLOC != "Verbal" && phys.glucose < 3.5f && phys.glucose >= 2.5f) { newLOC = "Verbal"; }
        // From Alert or Verbal, any one of these drops the level to Pain: sedation at or above
        // dissociationSedation, glucose from 2 up to 2.5, or systolic at or below BPPain.
        if (newLOC == "Alert" || (newLOC == "Verbal" && newLOC != "Pain"))
        {
            if (phys.sedationLevel >= phys.patientData["dissociationSedation"]) { newLOC = "Pain"; }
            else if (phys.glucose < 2.5f && phys.glucose >= 2f) { newLOC = "Pain"; }
            else if (phys.bpSystolic <= phys.patientData["BPPain"]) { newLOC = "Pain"; }
        }
        // Any one of these makes the patient Unresponsive: glucose below 2, full sedation, glucose
        // at or below lowGlucoseLevel, systolic at or below BPUnresponsive, or SpO2 at or below
        // oxygenSatUnresponsive.
        if (newLOC != "Unresponsive")
        {
            if (phys.glucose < 2f) { newLOC = "Unresponsive"; }
            else if (phys.sedationLevel >= phys.patientData["fullSedation"]) { newLOC = "Unresponsive"; }
            else if (newLOC != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"]) { newLOC = "Unresponsive"; }
            else if (phys.bpSystolic <= phys.patientData["BPUnresponsive"]) { newLOC = "Unresponsive"; }
            else if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"]) { newLOC = "Unresponsive"; }
        }
        // The result may not be better than the LOC field: Unresponsive stays Unresponsive, Pain
        // cannot return to Verbal or Alert, and Verbal cannot return to Alert. For example, with
        // the field at Pain and glucose back to 5, the level stays Pain.
        if (GetLOC() == "Unresponsive") { newLOC = "Unresponsive"; }
        else if (GetLOC() == "Pain" && newLOC == "Alert") { newLOC = "Pain"; }
        else if (GetLOC() == "Pain" && newLOC == "Verbal") { newLOC = "Pain"; }
        else if (GetLOC() == "Verbal" && newLOC == "Alert") { newLOC = "Verbal"; }
        // Compared with the field rather than phys.LOC, so ChangeLOC is called on every tick on
        // which the computed level differs from the field.
        if (newLOC != LOC) { phys.ChangeLOC(newLOC); }
    }

    /// <summary>
    /// Sets paralysis from neuromuscular blockers and swaps the respiratory rate and breathing
    /// coroutine only when the state changes. An empty drug list means not paralysed.
    /// </summary>
    void CalculateParalyzed()
    {
        bool newParalyzed = false;
        foreach (Drug currentDrug in phys.drugsList)
        {
            // The first blocker found over its threshold ends the search. At 80 kg, rocuronium
            // needs 12 or more (0.15 × phys.weight) and succinylcholine needs 32 or more (0.4 ×
            // weight). Both weights hold the same value after InitializeScenario.
            if (currentDrug.drugName == "Rocuronium" && currentDrug.currentDose >= 0.15f * phys.weight)
            {
                newParalyzed = true;
                break;
            }
            else if (currentDrug.drugName == "Succinylcholine" && currentDrug.currentDose >= 0.4f * weight)
            {
                newParalyzed = true;
                break;
            }
            else
            {
                // Any other drug resets the flag, but the loop stops at the first qualifying
                // blocker, so a qualifying blocker anywhere in the list still leaves the flag
                // true.
                newParalyzed = false;
            }
        }
        // Acts only on a transition, so the saved rate is captured once when paralysis starts
        // rather than overwritten with 0 on later ticks.
        if (newParalyzed != phys.paralyzed)
        {
            if (newParalyzed == false)
            {
                // Restores the rate saved when paralysis began into the field, the baseline and
                // the live value, then restarts the Breathing coroutine on phys.
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                phys.StartCoroutine("Breathing");
            }
            if (newParalyzed == true)
            {
                // The baseline must be saved before it is zeroed on the next lines; otherwise
                // recovery would restore 0 breaths.
                paralysisRespRate = phys.patientData["respRate"];
                respRate = 0;
                phys.patientData["respRate"] = 0;
                phys.respRate = 0;
                phys.StopCoroutine("Breathing");
            }
            phys.paralyzed = newParalyzed;
        }
    }

    /// <summary>
    /// Copies the baseline rate to the live rate, or 0 when the heart has stopped. respRateChange
    /// is always 0, so no drug changes the rate here; paralysis does it by changing the baseline.
    /// </summary>
    void CalculateRespRate()
    {
        var respRateChange = 0;
        if (phys.heartRate == 0)
        {
            phys.respRate = 0;
            return;
        }
        phys.respRate = phys.patientData["respRate"] + respRateChange;
    }

    /// <summary>
    /// Subtracts analgesic effects from the baseline pain score and clamps the result to 0 to 10.
    /// Pacing raises the baseline to 8, so analgesia then works from that higher start.
    /// </summary>
    void CalculatePain()
    {
        var painChange = 0f;
        foreach (Drug currentDrug in phys.drugsList)
        {
            if (currentDrug.drugName == "Fentanyl")
            {
                float fentanylDose = currentDrug.currentDose;
                foreach (Drug naloxoneDrug in phys.drugsList)
                {
                    if (naloxoneDrug.drugName == "Naloxone")
                    {
                        fentanylDose = Mathf.Clamp(fentanylDose - naloxoneDrug.currentDose / 10, 0, currentDrug.currentDose);
                    }
                }
                // Fentanyl relief is painMedEffectiveness × (dose / 0.025), rounded. With
                // effectiveness 3, a dose of 0.05 removes 6. Naloxone reduces the effective dose
                // first.
                painChange = painChange - Mathf.Round(phys.patientData["painMedEffectiveness"] * (fentanylDose / 0.0250f));
            }
            else if (currentDrug.drugName == "Morphine")
            {
                float morphineDose = currentDrug.currentDose;
                foreach (Drug naloxoneDrug in phys.drugsList)
                {
                    if (naloxoneDrug.drugName == "Naloxone")
                    {
                        morphineDose = Mathf.Clamp(morphineDose - naloxoneDrug.currentDose * 10, 0, currentDrug.currentDose);
                    }
                }
                // Morphine relief is effectiveness × the naloxone-adjusted dose, so 2 removes 6.
                painChange = painChange - Mathf.Round(phys.patientData["painMedEffectiveness"] * morphineDose);
            }
            else if (currentDrug.drugName == "Midazolam")
            {
                // Midazolam relief is effectiveness × dose / 2.5, so 5 removes 6.
                painChange = painChange - Mathf.Round(phys.patientData["painMedEffectiveness"] * (currentDrug.currentDose / 2.5f));
            }
            else if (currentDrug.drugName == "NitroSpray")
            {
                // Nitro relief reaches its cap, nitroRelief (4), at a dose of 0.4; larger doses
                // remove no more.
                painChange = painChange - Mathf.Clamp(currentDrug.currentDose / .4f * phys.patientData["nitroRelief"], 0, phys.patientData["nitroRelief"]);
            }
            else if (currentDrug.drugName == "Ketamine")
            {
                // Ketamine above 0.2 × weight (16 at 80 kg) removes a flat 4 × effectiveness,
                // which is 12 and enough to clear any pain score.
                if (currentDrug.currentDose > .2f * weight)
                {
                    painChange = painChange - (phys.patientData["painMedEffectiveness"] * 4);
                }
            }
        }
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + painChange, 0, 10));
    }

    /// <summary>
    /// Computes nausea from morphine and the antiemetic, then makes one random roll per tick that
    /// can trigger vomiting or a spoken complaint.
    /// </summary>
    void CalculateNausea()
    {
        var nauseaChange = 0f;
        foreach (Drug currentDrug in phys.drugsList)
        {
            if (currentDrug.drugName == "Morphine")
            {
                // Morphine adds dose × painMedNausea, so 5 units raise nausea by 5 from a baseline
                // of 0.
                nauseaChange = nauseaChange + currentDrug.currentDose * phys.patientData["painMedNausea"];
            }
            else if (currentDrug.drugName == "Dimenhydrinate")
            {
                // Dimenhydrinate's dose is capped at 50. The reduction is dose / 25 ×
                // antiemeticEffectiveness, so 25 removes 5 and 50 removes 10.
                nauseaChange = nauseaChange - (Mathf.Clamp(currentDrug.currentDose, 0, 50) / 25 * phys.patientData["antiemeticEffectiveness"]);
            }
        }

        // Reductions recorded on phys from outside this method are subtracted as well.
        nauseaChange = nauseaChange - phys.nauseaReduced;
        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + nauseaChange), 0, 10);
        // Integer range, so the roll is 1 to 49.
        int randomNausea = UnityEngine.Random.Range(1, 50);
        // At nausea 10, rolls of 1 to 5 cause vomiting, about a 5-in-49 chance per tick. Because
        // rolls of 1 to 4 are already taken by vomiting at level 10, the spoken complaints below
        // can only happen at levels 5 to 9.
        if (phys.nausea == 10 && randomNausea <= 5) { phys.Vomit(); }
        else if (phys.nausea >= 5 && phys.LOC == "Alert")
        {
            if (randomNausea == 1)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice");
            }
            else if (randomNausea == 2)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice");
            }
            else if (randomNausea == 3)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice");
            }
            else if (randomNausea == 4)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice");
            }
        }
    }

    /// <summary>
    /// Moves the displayed ETCO2 toward GetETCO2 by a random step of 1 to 4 per tick, so changes
    /// show gradually. An ETT at or beyond maxTubeDepth instead sets half the target at once; for
    /// example, a target of 40 shows 20.
    /// </summary>
    void CalculateEndTidal()
    {
        if (phys.appliedItems.ContainsKey("ett"))
        {
            if (phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"])
            { phys.etco2 = Mathf.RoundToInt(0.5f * GetETCO2()); }
            else { phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5)); }
        }
        else { phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1, 5)); }
    }

    /// <summary>
    /// Starts an arrest when the oxygen reserve runs out, then steps up the rhythm with heart rate.
    /// At 150 or more only SinusTach becomes SVT; NSR becomes SinusTach only while the rate is
    /// above sinusLimit (90) and below 150.
    /// </summary>
    void CalculateRhythm()
    {
        // The arrest-rhythm checks stop Code from being re-entered on later ticks while the
        // reserve stays low.
        if (phys.oxygenReserve <= phys.patientData["oxygenReserveLimit"] && phys.currentRhythm != "VTach" && phys.currentRhythm != "CoarseVF" && phys.currentRhythm != "FineVF" && phys.currentRhythm != "Asystole" && phys.currentRhythm != "cpr")
        {
            Code();
        }
        if (phys.heartRate >= 150)
        {
            if (phys.currentRhythm == "SinusTach") { phys.currentRhythm = "SVT"; }
        }
        else if (phys.heartRate > phys.patientData["sinusLimit"] && phys.currentRhythm == "NSR") { phys.currentRhythm = "SinusTach"; }
    }

    /// <summary>
    /// Starts a cardiac arrest. It zeroes the live vitals, sets the patient Unresponsive and picks
    /// VTach or CoarseVF. patientData["heartRate"] is left alone; CalculateHeartRate's arrest check
    /// keeps the live rate at 0 instead.
    /// </summary>
    public void Code()
    {
        phys.respRate = 0;
        phys.heartRate = 0;
        phys.bpSystolic = 0;
        phys.bpDiastolic = 0;
        phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");
        // Integer range (0, 2) yields 0 or 1, so each arrest rhythm has an even chance.
        int randomNumber = UnityEngine.Random.Range(0, 2);
        if (randomNumber == 0) { VTach(); }
        else { CoarseVF(); }
    }

    /// <summary>
    /// Restores circulation at a rate of 60. The random value from 60 to 89 is stored in both the
    /// baseline etco2 that GetETCO2 uses and the live phys.etco2.
    /// </summary>
    void ROSC()
    {
        lifepak.nextRhythm = "NSR";
        phys.heartRate = 60;
        var randomEtco2 = Random.Range(60, 90);
        etco2 = randomEtco2;
        phys.etco2 = randomEtco2;
        phys.NewStealthEvent("Return of Sponeantous Circulation", "ROSC");
    }

    /// <summary>
    /// Writes the 12-lead samples, sets NSR on phys and draws it. The PR, QRS, QT, axis and
    /// interpretation text keep whatever was last written.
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
        lifepak.CreateECG("NSR");
        // Cancels every coroutine started on this component, including pending RhythmTimer steps,
        // so an arrest chain cannot overwrite the restored rhythm. Coroutines started on phys,
        // such as Breathing, are not affected.
        StopAllCoroutines();
    }

    /// <summary>
    /// Writes the 12-lead samples, sets SVT on phys and draws it, then stops this component's
    /// coroutines as NSR does. Heart rate and measurement text are not changed here.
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
    /// First step of the arrest chain. It writes wide-complex 12-lead data and text, sets VTach,
    /// and after 20 s moves on to CoarseVF, which moves to FineVF, and that to Asystole, 20 s
    /// apart. From VTach, asystole therefore arrives after 60 s unless something stops the timers.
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
        // The next rhythm runs only if no StopAllCoroutines call and no switch to "cpr" happens
        // during the 20 s wait.
        StartCoroutine(RhythmTimer(20, "CoarseVF"));
    }

    /// <summary>
    /// Writes fibrillation 12-lead data and text, sets and draws CoarseVF, and schedules FineVF in
    /// 20 s.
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
        StartCoroutine(RhythmTimer(20, "FineVF"));
    }

    /// <summary>
    /// Same 12-lead data and text as CoarseVF; it sets and draws FineVF and schedules Asystole in
    /// 20 s.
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
        StartCoroutine(RhythmTimer(20, "Asystole"));
    }

    /// <summary>
    /// Flat 12-lead data and asystole text. This is the last step of the chain, so it starts no
    /// timer.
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
    /// Changes the chest findings after CPR, so later Inspect and Palpate calls report chest wall
    /// deformity and instability.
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
    /// Forces a lasting CoarseVF. It replaces the CoarseVF strip and 12-lead, zeroes both the live
    /// and baseline heart rate, and stops any running timers. Because it starts no RhythmTimer, the
    /// rhythm stays CoarseVF until something else changes it.
    /// </summary>
    public void Shockable()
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

        // Zeroing the baseline as well keeps the rate at 0 after the rhythm changes, until
        // Defibrillate or another method sets a new baseline.
        phys.heartRate = 0;
        phys.patientData["heartRate"] = 0;
        // Cancels any arrest-chain timer before the rhythm is set, so a pending step cannot
        // replace CoarseVF.
        StopAllCoroutines();
        lifepak.nextRhythm = "CoarseVF";
        phys.currentRhythm = "CoarseVF";
        lifepak.CreateECG("CoarseVF");
    }

    /// <summary>
    /// Switches to SVT at a random 160 to 179 beats. The rate is written to the field, the live
    /// value and the baseline, so CalculateHeartRate keeps it; CalculateRhythm leaves SVT alone at
    /// that rate.
    /// </summary>
    public void Tachycardic()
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
        var randomHeartRate = Random.Range(160, 180);
        heartRate = randomHeartRate;
        phys.heartRate = randomHeartRate;
        phys.patientData["heartRate"] = randomHeartRate;
        StopAllCoroutines();
        lifepak.nextRhythm = "SVT";
        phys.currentRhythm = "SVT";
        lifepak.CreateECG("SVT");
    }

    /// <summary>
    /// Starts junctional bradycardia. It applies an OPA, rolls systolic 60 to 79 with a pulse
    /// pressure of systolic / 3 to 4, and sets the heart rate to 20 to 45. For example, 70 / 3.5 =
    /// 20 gives 70/50.
    /// </summary>
    public void Bradycardic()
    {
        phys.AddAppliedItem("opa");
        bpSystolic = Random.Range(60, 80);
        pulsePressure = Mathf.RoundToInt(bpSystolic / (Random.Range(3f, 4f)));
        bpDiastolic = bpSystolic - pulsePressure;
        phys.bpSystolic = bpSystolic;
        phys.bpDiastolic = bpDiastolic;
        phys.pulsePressure = pulsePressure;
        phys.currentRhythm = currentRhythm;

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
        ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Junctional bradycardia\n";
        ecgData["Interpretation2"] = "";

        var randomHeartRate = Random.Range(20, 46);
        heartRate = randomHeartRate;
        phys.heartRate = randomHeartRate;
        phys.patientData["heartRate"] = randomHeartRate;
        // Storing the new pressures as baselines makes CalculateBloodPressure keep them on later
        // ticks instead of reverting to the initial values.
        phys.patientData["bpSystolic"] = bpSystolic;
        phys.patientData["bpDiastolic"] = bpDiastolic;
        currentRhythm = "Junctional";
        phys.currentRhythm = "Junctional";
    }

    /// <summary>
    /// Draws a shock on the monitor and records the cardioversion; the rhythm and vitals do not
    /// change.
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
    /// Any defibrillation converts to NSR, whatever the energy. It stops arrest timers, draws a
    /// shock followed by NSR, and sets a new baseline heart rate (70 to 99) and systolic (100 to
    /// 119).
    /// </summary>
    public void Defibrillate(float joules)
    {
        StopAllCoroutines();
        lifepak.CreateECG("Shock");
        lifepak.nextRhythm = "NSR";
        phys.currentRhythm = "NSR";
        var randomHeartRate = Random.Range(70, 100);
        heartRate = randomHeartRate;
        phys.heartRate = randomHeartRate;
        phys.patientData["heartRate"] = randomHeartRate;
        bpSystolic = Random.Range(100, 120);
        pulsePressure = Mathf.RoundToInt(bpSystolic / (Random.Range(3f, 4f)));
        bpDiastolic = bpSystolic - pulsePressure;
        // Only the pulse pressure and the baselines are written here. The next
        // CalculateBloodPressure builds the live systolic and diastolic from them, and
        // CalculateHeartRate's arrest check no longer applies once the rhythm is NSR.
        phys.pulsePressure = pulsePressure;
        phys.patientData["bpSystolic"] = bpSystolic;
        phys.patientData["bpDiastolic"] = bpDiastolic;
        wasDefibrillated = true;
    }

    /// <summary>
    /// Waits rhythmTime seconds, then switches to nextRhythm. It is started by VTach, CoarseVF and
    /// FineVF, and stopped by StopAllCoroutines in the NSR, SVT, Shockable, Tachycardic and
    /// Defibrillate paths.
    /// </summary>
    private IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
    {
        yield return new WaitForSeconds(rhythmTime);
        // If CPR is in progress, nextRhythm becomes "cpr", none of the branches below match, and
        // the chain ends without a rhythm change.
        if (phys.currentRhythm == "cpr") { nextRhythm = phys.currentRhythm; }
        if (nextRhythm == "VTach") { VTach(); }
        if (nextRhythm == "CoarseVF") { CoarseVF(); }
        if (nextRhythm == "FineVF") { FineVF(); }
        if (nextRhythm == "Asystole") { Asystole(); }
    }

    /// <summary>
    /// Records the start of a pump infusion once per drug name through infusionsList; repeated
    /// calls for the same drug add no event, and unlisted drug names are ignored. The physiological
    /// effect of pumped drugs is computed in the Calculate methods from phys.drugsList, not here.
    /// </summary>
    public void PumpMedication(string medication, float dose)
    {
        if (medication == "Epinephrine")
        {
            if (!infusionsList.Contains("Epinephrine")) { infusionsList.Add("Epinephrine"); phys.NewStealthEvent("Epinephrine Infusion Initiated", "EpinephrineInfusion", dose, "mg"); }
        }
        else if (medication == "Dopamine")
        {
            if (!infusionsList.Contains("Dopamine")) { infusionsList.Add("Dopamine"); phys.NewStealthEvent("Dopamine Infusion Initiated", "DopamineInfusion", dose, "mg"); }
        }
        else if (medication == "Norepinephrine")
        {
            if (!infusionsList.Contains("Norepinephrine")) { infusionsList.Add("Norepinephrine"); phys.NewStealthEvent("Norepinephrine Infusion Initiated", "NorepinephrineInfusion", dose, "mg"); }
        }
        else if (medication == "Mag Sulfate")
        {
            if (!infusionsList.Contains("Mag Sulfate")) { infusionsList.Add("Mag Sulfate"); phys.NewStealthEvent("Magnesium Sulfate Infusion Initiated", "MagSulfateInfusion", dose, "mg"); }
        }
        else if (medication == "Diphenhydramine")
        {
            if (!infusionsList.Contains("Diphenhydramine")) { infusionsList.Add("Diphenhydramine"); phys.NewStealthEvent("Diphenhydramine Infusion Initiated", "DiphenhydramineInfusion", dose, "mg"); }
        }
        else if (medication == "Dimenhydrinate")
        {
            if (!infusionsList.Contains("Dimenhydrinate")) { infusionsList.Add("Dimenhydrinate"); phys.NewStealthEvent("Dimenhydrinate Infusion Initiated", "DimenhyrdinateInfusion", dose, "mg"); }
        }
    }

    /// <summary>
    /// Applies immediate effects when a drug is given. Only Adenosine and Dextrose act here; the
    /// other listed names take no action in this method.
    /// </summary>
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    { 
        if (medication == "Activated Charcoal")
        {

        }
        else if (medication == "Adenosine")
        {
            // Runs the adenosine pause as a coroutine on this component, so a later
            // StopAllCoroutines here would cut it short.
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
            // Dextrose raises glucose by the metabolized amount, capped at 20. For example, 18 + 5
            // gives 20. CalculateLOC reads the new value on the next tick.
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
    /// Turning pacing on counts only when the monitor's calculated rate is at least 60. The first
    /// time that happens, the patient starts reporting shocking chest pain at a baseline of 8, and
    /// the 12-lead text changes to a paced rhythm.
    /// </summary>
    public void Pacing(bool isPacing)
    {
        if (isPacing && lifepak.calculatedHR >= 60)
        {
            wasPaced = true;
            // This check makes the pain story change only once, because after the first time
            // voice_PainStart no longer holds the no-pain text.
            if(voice_PainStart == "I have|no|pain")
            {
                voice_PainStart = "just|now";
                question_PainStart = "Just now";
                voice_BetterWorse = "nothing";
                question_BetterWorse = "Nothing";
                voice_DescribePain = "it feels like|shocking|in|my|chest";
                question_DescribePain = "It feels like shocking in my chest";
                voice_Radiate = "no";
                question_Radiate = "No";
                // Raising the baseline rather than phys.painScale makes CalculatePain show 8 from
                // the next tick, reduced by any analgesics.
                phys.patientData["painScale"] = 8;
            }
            ecgData["PR"] = "PR 0.000s";
            ecgData["QRS"] = "QRS 0.00";
            ecgData["QT"] = "0.000s/0.000s";
            ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular paced rhythm";
            ecgData["Interpretation2"] = "";
        }
        // Stopping pacing sets the displayed pain and its baseline back to the painScale field (0
        // unless changed).
        if (!isPacing) { phys.patientData["painScale"] = painScale; phys.painScale = painScale; }
    }

    /// <summary>
    /// Shows asystole at once and sets the baseline rate to 72, then after 2 to 4 s returns to NSR.
    /// The dose is not used, so any amount has the same effect.
    /// </summary>
    public IEnumerator Adenosine(float dose)
    {
        phys.currentRhythm = "Asystole";
        lifepak.CreateECG("Asystole");
        phys.patientData["heartRate"] = 72;
        yield return new WaitForSeconds(Random.Range(2f, 4f));
        phys.currentRhythm = "NSR";
        lifepak.CreateECG("NSR");
        yield return null;
    }

    /// <summary>
    /// Returns true and clears phys.aspiration if the patient had aspirated, so a second suction
    /// finds nothing; otherwise it returns false.
    /// </summary>
    public bool DeepSuction()
    {
        if (phys.aspiration)
        {
            phys.aspiration = false;
            return true;
        }
        else { return false; }
    }

    public void Vagal() { }

    /// <summary>
    /// Lowers blood pressure and pulse in 30 one-second steps toward a random total, holds for 20
    /// to 34 s, then ramps back down. CalculateHeartRate and CalculateBloodPressure subtract the
    /// values written to patientData on each tick.
    /// </summary>
    IEnumerator CarotidMassage()
    {
        // Integer ranges, so the BP drop is 20 to 49 and the pulse drop 10 to 29 before being
        // stored as floats.
        float totalBPDrop = Random.Range(20, 50);
        float totalPulseDrop = Random.Range(10, 30);
        float bpDrop = 0;
        float pulseDrop = 0;
        // Each second adds a thirtieth of each total. For example, totals of 30 and 15 add 1 and
        // 0.5 per step, so both reach their totals after about 30 s.
        while (bpDrop < totalBPDrop && pulseDrop < totalPulseDrop)
        {
            bpDrop = bpDrop + (totalBPDrop / 30);
            phys.patientData["vagalBPDrop"] = bpDrop;
            pulseDrop = pulseDrop + (totalPulseDrop / 30);
            phys.patientData["vagalPulseDrop"] = pulseDrop;
            yield return new WaitForSeconds(1);
        }
        yield return new WaitForSeconds(Random.Range(20, 35));
        while (bpDrop > 0 && pulseDrop > 0)
        {
            bpDrop = bpDrop - (totalBPDrop / 30);
            phys.patientData["vagalBPDrop"] = bpDrop;
            pulseDrop = pulseDrop - (totalPulseDrop / 30);
            phys.patientData["vagalPulseDrop"] = pulseDrop;
            yield return new WaitForSeconds(1);
        }
        // The ramp-down can stop just above zero through float rounding, so both values are forced
        // to 0 to end the effect fully.
        phys.patientData["vagalBPDrop"] = 0;
        phys.patientData["vagalPulseDrop"] = 0;
        yield return null;
    }

    /// <summary>
    /// IO access succeeds only at the two shoulders and the two lower legs; every other site fails.
    /// </summary>
    public bool IO(string location)
    {
        if (location == "male_shoulder_left") { return true; }
        else if (location == "male_shoulder_right") { return true; }
        else if (location == "male_leg_lower_left") { return true; }
        else if (location == "male_leg_lower_right") { return true; }
        else { return false; }
    }

    /// <summary>
    /// The site is not checked. The first attempt always fails and every later one succeeds, so two
    /// calls return false and then true.
    /// </summary>
    public bool IV(string location)
    {
        if (ivCount > 0)
        {
            ivCount++;
            return true;
        }
        else { ivCount++; return false; }
    }

    /// <summary>
    /// Insertion always succeeds in this scenario.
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
    /// Always reports a clear airway.
    /// </summary>
    public string Magill()
    {
        return "No obstructions located";
    }

    /// <summary>
    /// Grades every recorded event in order, adding one result per event with an Info, Green,
    /// Yellow or Red rating. Some Red results also set a critical error. At the end it either
    /// reports the critical error or saves the tutorial as completed, then uploads the results
    /// either way.
    /// </summary>
    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        bool criticalError = false;
        var medPushDict = new Dictionary<string, float>();
        foreach (RecordedEvent re in eventsList)
        {
            if (re.eventName == "ScenarioStart"){phys.AddResult(re.timeStamp, re.message, null, "Info", re);}

            else if (re.eventName == "ScenarioEnd") { phys.AddResult(re.timeStamp, re.message, null, "Info", re); }

            else if (re.eventName == "Trauma Shears"){phys.AddResult(re.timeStamp, re.message, "This action was performed correctly", "Green", re);}

            else if (re.eventName == "IV"){phys.AddResult(re.timeStamp, re.message, "This action was performed correctly", "Green", re);}

            else if (re.eventName == "iv_saline")
            {
                // Saline lines count as correct only when the target name contains "forearm",
                // "neck" or "foot". The check is a case-sensitive substring match.
                if (re.eventTarget.Contains("forearm") || re.eventTarget.Contains("neck") || re.eventTarget.Contains("foot"))
                {
                    phys.AddResult(re.timeStamp, re.message, "This action was performed correctly", "Green", re);
                }
                else
                {
                    phys.AddResult(re.timeStamp, re.message, "This action was not performed as per tutorial instructions", "Red", re);
                }
            }

            else if (re.eventName == "IO"){phys.AddResult(re.timeStamp, re.message, "This action was performed correctly", "Green", re);}

            else if (re.eventName == "iv_ringers")
            {
                // Ringer's lines count as correct only on a target containing "leg" or "shoulder".
                if (re.eventTarget.Contains("leg") || re.eventTarget.Contains("shoulder"))
                {
                    phys.AddResult(re.timeStamp, re.message, "This action was performed correctly", "Green", re);
                }
                else
                {
                    phys.AddResult(re.timeStamp, re.message, "This action was not performed as per tutorial instructions", "Red", re);
                }
            }

            else if (re.eventName == "OPA")
            {
                // Airway devices are judged by the consciousness level recorded with the event.
                // OPA, iGel and ETT are flagged Yellow unless the patient was Unresponsive, while
                // an NPA is flagged only when the patient was Alert.
                if (re.vitalSign.LOC != "Unresponsive") { phys.AddResult(re.timeStamp, re.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", re); }
                else { phys.AddResult(re.timeStamp, re.message, null, "Info", re); }
            }

            else if (re.eventName == "NPA")
            {
                if (re.vitalSign.LOC == "Alert") { phys.AddResult(re.timeStamp, re.message, "NPA's should not be inserted into patients with a fully intact gag reflex", "Yellow", re); }
                else { phys.AddResult(re.timeStamp, re.message, null, "Info", re); }
            }

            else if (re.eventName == "iGel")
            {
                if (re.vitalSign.LOC != "Unresponsive") { phys.AddResult(re.timeStamp, re.message, "Supraglottic airways should not be inserted into patients with an intact gag reflex", "Yellow", re); }
                else { phys.AddResult(re.timeStamp, re.message, null, "Info", re); }
            }

            else if (re.eventName == "ETT")
            {
                if (re.vitalSign.LOC != "Unresponsive") { phys.AddResult(re.timeStamp, re.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", re); }
                else { phys.AddResult(re.timeStamp, re.message, null, "Info", re); }
            }

            else if (re.eventName == "cric") { phys.AddResult(re.timeStamp, re.message, "This procedure is not indicated", "Red", re); }

            else if (re.eventName == "Magill") { phys.AddResult(re.timeStamp, re.message, "This procedure is not indicated", "Red", re); }

            else if (re.eventName == "needle_d")
            {
                // Needle decompression is both marked Red and counted as a critical error.
                phys.AddResult(re.timeStamp, re.message, "This patient does not require needle decompression", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "cpr_continuous" || re.eventName == "cpr_thirtytotwo")
            {
                // CPR is critical only if the recorded heart rate was non-zero; during an arrest
                // it is logged as Info.
                if (re.vitalSign.heartRate != 0)
                {
                    phys.AddResult(re.timeStamp, re.message, "This patient does not require CPR", "Red", re);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(re.timeStamp, re.message, null, "Info", re);
                }
            }
            else if (re.eventName == "IVAmiodarone" || re.eventName == "IMAmiodarone")
            {
                // Each medication listed in this chain is marked Red and sets the critical error,
                // so giving any of them prevents the completion flag.
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVAtropine" || re.eventName == "IMAtropine")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVCeftriaxone" || re.eventName == "IMCeftriaxone")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVDiphenhydramine" || re.eventName == "IMDiphenhydramine")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVEpinephrine" || re.eventName == "IMEpinephrine")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVHaloperidol" || re.eventName == "IMHaloperidol")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVKetamine" || re.eventName == "IMKetamine")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVFentanyl" || re.eventName == "IMFentanyl")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVMorphine" || re.eventName == "IMMorphine")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVDimenhydrinate" || re.eventName == "IMDimenhydrinate")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVDiphenhydramine" || re.eventName == "IMDiphenhydramine")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVMag Sulfate" || re.eventName == "IMMag Sulfate")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVMethylprednisolone" || re.eventName == "IMMethylprednisolone")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVNorepinephrine" || re.eventName == "IMNorepinephrine")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVOxytocin" || re.eventName == "IMOxytocin")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVTXA" || re.eventName == "IMTXA")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVThiamine" || re.eventName == "IMThiamine")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVAdenosine")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "Activated Charcoal")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVCalcium Chloride")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "Dextrose")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IMGlucagon")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "Atrovent")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "Salbutamol")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "IVSodium Bicarbonate")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "iv_dopamine")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not appropriate for this patient", "Red", re);
                criticalError = true;
            }
            else if (re.eventName == "iv_d5w" || re.eventName == "iv_d5w_250" || re.eventName == "iv_saline_100" || re.eventName == "iv_ringers")
            {
                phys.AddResult(re.timeStamp, re.message, "This medication is not indicated within the tutorial", "Red", re);
                criticalError = true;
            }
            else
            {
                // Events not named above are logged as Info and do not affect completion.
                phys.AddResult(re.timeStamp, re.message, null, "Info", re);
            }
        }
        // The tutorial is marked complete in PlayerPrefs only when no critical error occurred.
        // Save writes the flag at once rather than waiting for a normal quit.
        if (criticalError) { phys.CriticalError(); }
        else { PlayerPrefs.SetInt("TutorialIVAccess", 1); PlayerPrefs.Save(); }
        // Upload runs whether or not a critical error occurred.
        phys.UploadResults();
    }

    /// <summary>
    /// Reports whether beforeEvent occurs before the first comparisonEvent. It returns false if
    /// comparisonEvent comes first, and throws if comparisonEvent never occurs. If both names are
    /// the same, the first branch always matches, so the loop never returns and the method throws.
    /// </summary>
    bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        var flag = false;
        foreach (RecordedEvent re in eventsList)
        {
            if (re.eventName == beforeEvent) { flag = true; }
            else if (re.eventName == comparisonEvent)
            {
                if (flag) { return true; }
                else { return false; }
            }
        }
        // Reaching the end means comparisonEvent was never found. The exception reports this
        // instead of returning a misleading false.
        throw new Exception("Comparison event not found in CheckIfBefore");
    }
}
