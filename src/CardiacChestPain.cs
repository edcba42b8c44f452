/*
 * Simulates one patient with cardiac chest pain. InitializeScenario picks random baseline vitals,
 * history answers, appearance and exam findings, then copies them into the shared Physiology
 * component; its patientData map, applied-item table and drug list are the state the rest of the
 * class reads and writes. Each SimulatePhysiology tick rebuilds the live heart rate, breathing,
 * blood pressure, SpO2, end-tidal CO2, consciousness, paralysis, rhythm, pain and nausea from
 * those baselines plus current drugs and equipment. Later steps in a tick read values that earlier
 * steps have just set. Arrest starts in Code, and coroutine timers step it from VTach through the
 * VF stages to Asystole; a defibrillation can end it through ROSC. EvaluateScenario grades the
 * recorded event list against scope-of-practice settings and uploads the results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardiacChestPain : MonoBehaviour, IScenario
{
    /// <summary>
    /// Physiology component on the same GameObject, cached in Awake. Nearly every method reads or
    /// writes its vitals, its patientData and lungSounds maps, its appliedItems table and its
    /// drugsList, so it must exist before InitializeScenario or any tick runs.
    /// </summary>
    public Physiology phys;
    /// <summary>
    /// Scene helper fetched from the same GameObject at the start of InitializeScenario. It
    /// supplies clothing picks, the location and activity phrases, and the dispatch address fields.
    /// </summary>
    private IScene sceneScript;
    /// <summary>
    /// Monitor found scene-wide in Awake and read only by Pacing, for its calculatedHR. The rhythm
    /// methods reach the monitor another way, through phys.appliedItems["lifepak"], so they depend
    /// on that entry being present when they run.
    /// </summary>
    private LifePakApplied lifepak;

    //---VITAL SIGN DATA---
    private float weight;
    /// <summary>
    /// Baseline vitals picked in InitializeScenario and copied into phys and phys.patientData. The
    /// tick methods build the live values from the patientData copies, so these fields serve as
    /// starting points and, for spo2 and etco2, as reset targets.
    /// </summary>
    private float respRate;
    /// <summary>
    /// Holds the breathing rate saved when paralysis begins, so CalculateParalyzed can restore the
    /// exact pre-paralysis rate once the paralytic drops below its threshold.
    /// </summary>
    private float paralysisRespRate;
    private int heartRate;
    private float spo2;
    /// <summary>
    /// Baseline end-tidal CO2 of 35 to 44, which GetETCO2 adjusts for the current breathing rate.
    /// ROSC replaces it with a new value of 60 to 89.
    /// </summary>
    private int etco2;
    private float temperature;
    private float glucose;
    private int bpSystolic;
    private int bpDiastolic;
    private int pulsePressure;

    //---PATIENT HISTORY---
    public int painScale;
    /// <summary>
    /// Baseline nausea, copied into patientData at start. CalculateNausea adds morphine's effect to
    /// that copy and subtracts dimenhydrinate and phys.nauseaReduced each tick.
    /// </summary>
    public int nausea;
    public bool soiledAirway;
    public int sedationLevel;
    private string allergy;
    private string timeAgo;

    //---OTHER THINGS
    private float lowGlugoseLevel;
    public int oxygenSatUnresponsive;
    private Dictionary<string, string> patientData = new Dictionary<string, string>();
    /// <summary>
    /// Touch findings per body-part key such as "male_chest", rebuilt in InitializeScenario and
    /// partly overwritten by CPR(). Palpate indexes the dictionary directly, so an unknown key
    /// throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, string> palpateData = new Dictionary<string, string>();
    /// <summary>
    /// Visual findings per body-part key. InitializeScenario picks one of two complete sets with a
    /// coin flip, and CPR() overwrites the chest entry.
    /// </summary>
    private Dictionary<string, string> inspectData = new Dictionary<string, string>();
    /// <summary>
    /// Lead strings, rhythm strips and 12-lead report text keyed by name. The rhythm methods
    /// overwrite the lead and report entries on each rhythm change, and GetECGData returns whatever
    /// is stored at that moment.
    /// </summary>
    private Dictionary<string, string> ecgData = new Dictionary<string, string>();
    /// <summary>
    /// Names of the pump infusions whose start has already been logged. It keeps PumpMedication
    /// from logging the same infusion more than once.
    /// </summary>
    private List<string> infusionsList = new List<string>();
    /// <summary>
    /// Extra end-tidal CO2 of 23 to 42 that GetETCO2 adds to the baseline when the breathing rate
    /// is 0 and no tube or supraglottic airway is in place.
    /// </summary>
    private int etco2Factor;
    /// <summary>
    /// Gate checked by Vagal. It is cleared when a massage starts and set again only as
    /// CarotidMassage finishes, so a second massage cannot begin while one is still ramping.
    /// </summary>
    private bool vagalEffective;
    /// <summary>
    /// Dispatch text built at the very end of InitializeScenario, once the patient age is in
    /// patientData, and returned by GetDispatch.
    /// </summary>
    public string dispatchInfo;
    /// <summary>
    /// Set when ETT() rolls a failed intubation.
    /// </summary>
    private bool ettFailed;

    //---ANSWERS---
    private string question_WhatHappened;
    /// <summary>
    /// Display answers to the history questions, returned by Question. Each has a voice_
    /// counterpart with the same wording, so editing one means editing its pair.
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
    /// <summary>
    /// Spoken forms of the same answers, with words or phrases separated by "|", returned by
    /// QuestionVoice. They must keep the same content as the question_ strings so the heard and
    /// displayed answers agree.
    /// </summary>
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

    //---SCENARIO DEFINED---
    //Breathing
    public float iTime = 1.0f;
    /// <summary>
    /// Copied to phys once at start, together with iTime. Later edits to these fields do not reach
    /// phys.
    /// </summary>
    public float eTime = 2.0f;
    /// <summary>
    /// Lung sound name for each lung zone and breath phase. They are copied into phys.lungSounds
    /// once in InitializeScenario.
    /// </summary>
    public string upper_left_inspiration = "normal_inspiration";
    public string upper_right_inspiration = "normal_inspiration";
    public string lower_left_inspiration = "normal_inspiration";
    public string lower_right_inspiration = "normal_inspiration";
    public string upper_left_expiration = "normal_expiration";
    public string upper_right_expiration = "normal_expiration";
    public string lower_left_expiration = "normal_expiration";
    public string lower_right_expiration = "normal_expiration";

    //Cardiovascular
    public string currentRhythm = "NSR";
    /// <summary>
    /// Copied to phys once in InitializeScenario.
    /// </summary>
    public int pacingThreshold = 80;
    /// <summary>
    /// Pulse flags per site as this scenario defines them. CalculateBloodPressure copies them into
    /// phys every tick and then forces sites off as systolic falls below 90, 70 and 60, so they
    /// mark the best case for each site.
    /// </summary>
    public bool pulsePresent_Neck
    {
        get;
        set;
    } = true;
    public bool pulsePresent_WristLeft
    {
        get;
        set;
    } = true;
    public bool pulsePresent_WristRight
    {
        get;
        set;
    } = true;
    public bool pulsePresent_LegUpperLeft
    {
        get;
        set;
    } = true;
    public bool pulsePresent_LegUpperRight
    {
        get;
        set;
    } = true;
    public bool pulsePresent_FootLeft
    {
        get;
        set;
    } = true;
    public bool pulsePresent_FootRight
    {
        get;
        set;
    } = true;

    //Consciousness
    public string LOC = "Alert";
    /// <summary>
    /// Sedation scores at which CalculateLOC moves the patient to Pain (4) or Unresponsive (9). The
    /// method reads the copies stored in patientData at start, so changing these fields afterwards
    /// has no effect.
    /// </summary>
    public float dissociationSedation = 4;
    public float fullSedation = 9;

    //Pain
    public float painMedEffectiveness = 1f;
    /// <summary>
    /// Nausea points added per unit of current morphine dose in CalculateNausea, read through its
    /// patientData copy.
    /// </summary>
    public float painMedNausea = 1;

    //Oxygenation
    public float oxygenEffectiveness = 1;
    /// <summary>
    /// Reserve points drained each tick, halved during 30:2 CPR. At 5 per tick, a full reserve of
    /// 120 empties in 24 ticks without effective breaths.
    /// </summary>
    public int oxygenReserveFactor = 5;
    /// <summary>
    /// The starting value of 200 is above maxOxygenReserve, so the first CalculateOxygenSaturation
    /// call drains 5 and clamps the result to 120.
    /// </summary>
    public int oxygenReserve = 200;
    /// <summary>
    /// Ceiling for the oxygen reserve. Once the reserve is under 100, CalculateHeartRate adds
    /// (ceiling minus reserve) beats, so a reserve of 80 adds 40.
    /// </summary>
    public int maxOxygenReserve = 120;

    //OTHERS
    public float adenosineThreshold = 5.4f;
    /// <summary>
    /// Scales dimenhydrinate's relief in CalculateNausea: each 25 of dose, up to 50, removes this
    /// many points, so 50 removes 10 at the default of 5.
    /// </summary>
    public float antiemeticEffectiveness = 5;
    /// <summary>
    /// Read through its patientData copy "fluidfactor". For example, 500 mL adds 10 to systolic,
    /// and the added amount is capped at 25, which is reached at 1250 mL.
    /// </summary>
    public float fluidFactor = 0.020f; //BP rise per mL given

    /// <summary>
    /// Caches phys from this GameObject and the first LifePakApplied found in the scene. Unity runs
    /// Awake when the component loads, so phys is set before InitializeScenario or
    /// SimulatePhysiology can use it.
    /// </summary>
    private void Awake()
    {
        phys = GetComponent<Physiology>();
        lifepak = FindObjectOfType<LifePakApplied>();
    }

    /// <summary>
    /// Builds the patient in one pass: random baselines and history, appearance, then the
    /// patientData, lung and ECG tables and the exam findings, and finally the dispatch text. Every
    /// patientData and lungSounds key is inserted with Add, so the method expects those maps not to
    /// hold these keys yet. Call it once per Physiology.
    /// </summary>
    public void InitializeScenario()
    {
        phys.scenarioName = "CardiacChestPain";
        // Resolved here rather than in Awake. Every sceneScript call below needs an IScene
        // component on this same GameObject.
        sceneScript = GetComponent(typeof(IScene)) as IScene;

        //---ALLERGIES---
        string[] allergies = new string[8] {"penicillin", "bees", "morphine", "aspirin", "ibuprofen", "peanuts", "shellfish", "sulfa drugs"};
        int index = Random.Range(0, allergies.Length);
        if (index == allergies.Length)
        {
            voice_Allergies = "no";
            question_Allergies = "No";
            allergy = null;
        }
        else
        {
            voice_Allergies = "I am allergic to|" + allergies[index];
            question_Allergies = "I am allergic to " + allergies[index];
            // Kept so EvaluateScenario can excuse missing ASA when the rolled allergy is
            // "aspirin".
            allergy = allergies[index];
        }

        //Chest Pain Start
        string[] minutesAgoWords = new string[6] {"5", "10", "15", "20", "30", "40"};
        // One onset time feeds both SymptomsStart answers. PainStart keeps its own fixed "about 20
        // minutes".
        index = UnityEngine.Random.Range(0, minutesAgoWords.Length);
        timeAgo = minutesAgoWords[index];

        //Set vital signs
        bpSystolic = Random.Range(82, 142);
        // Pulse pressure is between a quarter and a third of systolic. For example, systolic 120
        // divided by 3.5 gives 34.3, which rounds to 34, so diastolic is 86. phys.pulsePressure
        // keeps this gap for the whole run, because CalculateBloodPressure derives diastolic from
        // it every tick.
        pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3f, 4f));
        bpDiastolic = bpSystolic - pulsePressure;
        // Integer Random.Range excludes its upper bound, so heart rate is 60 to 98, breathing rate
        // 12 to 15, SpO2 92 to 99, end-tidal 35 to 44 and the apnea factor 23 to 42.
        heartRate = Random.Range(60, 99);
        respRate = Random.Range(12, 16);
        spo2 = Random.Range(92, 100);
        etco2 = Random.Range(35, 45);
        etco2Factor = Random.Range(23, 43);
        // Float Random.Range includes both ends. Multiplying by 10, rounding and dividing by 10
        // keeps one decimal, so 36.93 becomes 36.9.
        temperature = Mathf.Round(Random.Range(36.6f, 37.4f) * 10) / 10;
        glucose = Mathf.Round(Random.Range(4.0f, 7f) * 10) / 10;
        // CalculateLOC makes the patient Unresponsive when glucose is at or below this random 1.2
        // to 1.9 level.
        lowGlugoseLevel = Random.Range(1.2f, 1.9f);
        // Starting pain of 6 to 8. CalculatePain subtracts drug relief from the patientData copy
        // every tick, and Pacing(false) restores this value.
        painScale = Random.Range(6, 9);

        //weight
        weight = Random.Range(70, 90);
        // Weight is a whole number from 70 to 89 stored as a float. Dose thresholds in the tick
        // methods scale with it, and QuestionVoice speaks it through its two-digit branch.
        phys.weight = weight;

        //PICK CLOTHING
        phys.intShirt = sceneScript.GetClothing();
        // Three separate GetClothing calls, so shirt, pants and shoes are picked independently of
        // each other.
        phys.intPants = sceneScript.GetClothing();
        phys.intShoes = sceneScript.GetClothing();

        //PICK HAIR
        int[] hair = { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        // Random.Range(0, 9) gives 0 to 8, one index for each of the nine hair entries. The skin
        // pick below likewise covers all six of its entries.
        int h = Random.Range(0, 9);
        int hairChoice = hair[h];

        phys.intHair = hairChoice;

        //PICK SKIN TONE
        h = Random.Range(0, 6);
        int[] skin = { 4, 5, 6, 7, 8, 9 };

        int skinChoice = skin[h];
        phys.intSkin = skinChoice;

        // Publish the baselines to phys. The live values there start equal to these and are then
        // overwritten by the tick calculations.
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
        phys.oxygenReserveFactor = oxygenReserveFactor;
        phys.oxygenReserve = oxygenReserve;
        phys.maxOxygenReserve = maxOxygenReserve;

        //Chief complaint
        voice_Location = sceneScript.VoiceLocation(true);
        // The same scene phrases are fetched twice: true gives the pipe-delimited voice form and
        // false the display form.
        question_Location = sceneScript.VoiceLocation(false);
        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        question_DoingStart = sceneScript.VoiceDoingStart(false);

        // A roll of 0 to 5. Values 1 to 4 each pick one condition together with its matching
        // medication; 0 and 5 give "No" to both, so no history comes up one time in three.
        index = Random.Range(0, 6);
        if (index == 1)
        {
            voice_MedicalConditions = "I have|Type I|diabetes";
            question_MedicalConditions = "I have Type I diabetes";
            voice_Medications = "I take|insulin";
            question_Medications = "I take insulin";
        }
        else if (index == 2)
        {
            voice_MedicalConditions = "I have|Type II|diabetes";
            question_MedicalConditions = "I have Type II diabetes";
            voice_Medications = "I take|metformin";
            question_Medications = "I take metformin";
        }
        else if (index == 3)
        {
            voice_MedicalConditions = "I have|asthma";
            question_MedicalConditions = "I have asthma";
            voice_Medications = "I take|ventolin";
            question_Medications = "I take ventolin";
        }
        else if (index == 4)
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

        // Fixed history answers. Only SymptomsStart varies, through the random onset time.
        voice_WhatHappened = "I have|pain|in|my|chest";
        voice_Symptoms = "chest|pain";
        voice_SymptomsStart = "about|" + timeAgo + "|minutes|ago";
        voice_OralIntake = "I drank|coffee|1|hour|ago";
        voice_Person = "my|name is|Greg";
        voice_PainStart = "about|20|minutes|ago";
        voice_BetterWorse = "it|is|better|when|I|rest|and|worse|when|I|stand";
        voice_Radiate = "down|my|left|arm";
        voice_DescribePain = "it feels like|crushing|in|my|chest";

        question_WhatHappened = "I have pain in my chest";
        question_Symptoms = "Chest pain";
        question_SymptomsStart = "About " + timeAgo + " minutes ago";
        question_OralIntake = "I drank coffee 1 hour ago";
        question_Person = "My name is Greg";
        question_PainStart = "About 20 minutes ago";
        question_BetterWorse = "It is better when I rest and worse when I stand";
        question_Radiate = "Down my left arm";
        question_DescribePain = "It feels like crushing in my chest";

        //Set PatientData values
        phys.patientData.Add("heartRate", heartRate);
        // Baselines that the tick methods add drug and equipment effects onto. Changing one of
        // these entries moves the matching live vital on the next tick.
        phys.patientData.Add("respRate", respRate);
        phys.patientData.Add("spo2", spo2);
        phys.patientData.Add("etco2", etco2);
        phys.patientData.Add("glucose", glucose);
        phys.patientData.Add("bpSystolic", bpSystolic);
        phys.patientData.Add("bpDiastolic", bpDiastolic);
        phys.patientData.Add("painScale", painScale);

        //---OTHER VALUES
        phys.patientData.Add("dissociationSedation", dissociationSedation);
        phys.patientData.Add("fullSedation", fullSedation);
        phys.patientData.Add("painMedEffectiveness", painMedEffectiveness);
        phys.patientData.Add("oxygenEffectiveness", oxygenEffectiveness);
        // Tuning values read by the tick methods. BPPain (74) and BPUnresponsive (60) are systolic
        // cutoffs in CalculateLOC, and nitroRelief (4) caps nitro's pain relief in CalculatePain.
        phys.patientData.Add("nitroSprayEffect", 12f);
        phys.patientData.Add("nitroRelief", 4f);
        phys.patientData.Add("BPUnresponsive", 60f);
        phys.patientData.Add("BPPain", 74f);
        phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);
        phys.patientData.Add("nausea", nausea);
        phys.patientData.Add("painMedNausea", painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);
        phys.patientData.Add("adenosineThreshold", adenosineThreshold);
        phys.patientData.Add("fluidfactor", fluidFactor);

        //Breathing
        phys.patientData.Add("breathEffectiveness", 10f);
        phys.patientData.Add("bvmEffectiveness", 10f);

        //Consciousness
        phys.patientData.Add("oxygenSatUnresponsive", 82f);

        //Cardiovascular
        phys.patientData.Add("spo2TachycardiaFactor", 1f);

        //Oxygenation
        phys.patientData.Add("oxygenReserveLimit", Random.Range(1, 40));
        phys.patientData.Add("spo2Strength", Random.Range(70, 99));

        //Custom
        phys.patientData.Add("sinusLimit", 90);
        // Vagal drops start at 0. CarotidMassage ramps them up and back down, and the heart-rate
        // and blood-pressure calculations subtract them every tick.
        phys.patientData.Add("vagalBPDrop", 0);
        phys.patientData.Add("vagalPulseDrop", 0);
        phys.patientData.Add("peepMultiplier", 0);
        // CalculateEndTidal halves end-tidal at once when an ETT sits at or beyond maxTubeDepth
        // (25).
        phys.patientData.Add("maxTubeDepth", 25);
        phys.patientData.Add("minTubeDepth", 21);
        // The patientData entry of 40 is the ceiling. phys.svtLimit is the counter that
        // CalculateRhythm raises while the rate stays above 160, and it starts at 0 here.
        phys.patientData.Add("svtLimit", 40);
        phys.svtLimit = 0;

        //ETCO2
        phys.patientData.Add("initialPosition", 2);

        //LUNG SOUNDS
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);
        // Every lung zone, the heart and the stomach start at a volume of 100.
        phys.lungVolume["lungUpperLeft"] = 100;
        phys.lungVolume["lungUpperRight"] = 100;
        phys.lungVolume["lungLowerLeft"] = 100;
        phys.lungVolume["lungLowerRight"] = 100;
        phys.lungVolume["heart"] = 100;
        phys.lungVolume["stomach"] = 100;

        //--------------------ECG DATA--------------------
        ecgData["LeadI"] = "0.000,0.000,0.015,0.065,0.064,-0.008,-0.022,-0.033,-0.038,-0.090,0.116,0.538,0.434,0.143,0.110,0.097,0.116,0.140,0.173,0.248,0.291,0.398,0.485,0.527,0.513,0.489,0.378,0.255,0.117,0.043,0.006,0.000,0.000,0.000";
        // Initial 12-lead set. NSR() and SVT() write these exact strings back, so edits here must
        // be repeated in both methods.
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

        // Monitor strip shapes per rhythm name, read through GetECGData. The rhythm methods
        // rewrite only the lead and report keys, never these.
        ecgData["NSR"] = "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.19,-0.212,-0.24,-0.22,-0.205,-0.203,-0.17,-0.075,-0.03,0.065,0.075,0.068,-0.028,-0.052";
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

        // 12-lead report fields. VTach, CoarseVF, FineVF, Asystole and Pacing overwrite them when
        // they run.
        ecgData["PR"] = "PR 0.156s";
        ecgData["QRS"] = "QRS 0.080s";
        ecgData["QT"] = "0.396s/0.415s";
        ecgData["Axes"] = "72 ͦ 9 ͦ 12 ͦ";
        ecgData["Interpretation1"] = "• <b>*** ACUTE MI SUSPECTED ***</b>\n• <b>Abnormal ECG *Unconfirmed **</b>\n• Normal sinus rhythm\n• Left atrial enlargement\n• Anteroseptal infarct, possibly acute";
        ecgData["Interpretation2"] = "• Lateral injury pattern";

        //------------------------BODY ASSESS------------------------

        //PALPATE DATA
        palpateData = new Dictionary<string, string>
        {
            { "male_head", "Skin cool to touch, no signs of trauma" },
            { "male_neck", "Skin cool to touch, no signs of trauma" },
            { "male_chest", "Skin cool to touch, no signs of trauma" },
            { "male_back", "Skin cool to touch, no signs of trauma" },
            { "male_shoulder_left", "Skin cool to touch, no signs of trauma" },
            { "male_shoulder_right", "Skin cool to touch, no signs of trauma" },
            { "male_spine", "Skin cool to touch, abdomen soft, no distension noted" },
            { "male_leg_upper_left", "Skin cool to touch, no signs of trauma" },
            { "male_leg_upper_right", "Skin cool to touch, no signs of trauma" },
            { "male_pelvis", "Skin cool to touch, no signs of trauma, pelvis stable" },
            { "male_leg_mid_left", "Skin cool to touch, no signs of trauma" },
            { "male_leg_mid_right", "Skin cool to touch, no signs of trauma" },
            { "male_leg_lower_left", "Skin cool to touch, no signs of peripheral edema" },
            { "male_leg_lower_right", "Skin cool to touch, no signs of peripheral edema" },
            { "male_foot_left", "Skin cool to touch, no signs of peripheral edema" },
            { "male_foot_right", "Skin cool to touch, no signs of peripheral edema" },
            { "male_arm_lower_left", "Skin cool to touch, no signs of trauma" },
            { "male_arm_lower_right", "Skin cool to touch, no signs of trauma" },
            { "male_arm_upper_left", "Skin cool to touch, no signs of trauma" },
            { "male_arm_upper_right", "Skin cool to touch, no signs of trauma" },
            { "male_hand_left", "Skin cool to touch, no signs of trauma" },
            { "male_hand_right", "Skin cool to touch, no signs of trauma" },
        };
        // A coin flip chooses between two complete inspection sets: pale, cool and clammy
        // throughout, or flushed face and neck with otherwise unremarkable findings. Both sets
        // hold the same 22 keys as palpateData, so Inspect answers for the same body parts either
        // way.
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            //INSPECT DATA
            inspectData = new Dictionary<string, string>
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
                { "male_hand_right", "Skin condition: Pale, cool, clammy" },
            };
        }
        else
        {
            //INSPECT DATA
            inspectData = new Dictionary<string, string>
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
                { "male_hand_right", "Unremarkable" },
            };
        }

        // The age, 35 to 69, must be stored before the dispatch text below reads it back from
        // patientData. Question and QuestionVoice read it from there too.
        phys.patientData.Add("patientAge", UnityEngine.Random.Range(35, 70));
        // The dispatch text fixes sex, consciousness and clammy skin whichever inspection set was
        // rolled above.
        dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: CHEST PAIN(NON-TRAUMATIC)\nSubtype: ALS-HOT\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"]
            + "-year-old, Male, Conscious, Breathing\nPatient is ALERT\nPatient is BREATHING NORMALLY\nPatient is NOT changing color\nPatient is CLAMMY\nUNKNOWN if history of heart problems\nPatient has NOT taken any drugs or medications";
    }

    /// <summary>
    /// Returns the stored string for a lead, rhythm or report key. An unknown key throws
    /// KeyNotFoundException.
    /// </summary>
    public string GetECGData(string ecgRhythm)
    {
        return ecgData[ecgRhythm];
    }
    /// <summary>
    /// Returns this class's LOC field, which CalculateLOC treats as the current level. Inside this
    /// class only ROSC writes the field; level changes are otherwise sent to phys.ChangeLOC.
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
    /// Target end-tidal CO2 for the current breathing rate. CalculateEndTidal moves phys.etco2
    /// toward this target, or halves it for a deep tube. There are two rate models: one with a tube
    /// or supraglottic airway in place and one without.
    /// </summary>
    public float GetETCO2()
    {
        float etValue = 0f;

        // With an airway device, 10 breaths is the neutral rate. Each breath below 10 adds 2 and
        // each above 10 subtracts 1, clamped to 2..100. With a baseline of 40, a rate of 6 gives
        // 48 and a rate of 16 gives 34.
        if (phys.appliedItems.ContainsKey("ett") || phys.appliedItems.ContainsKey("igel"))
        {
            if (phys.actualRespRate == 10)
            {
                return etco2;
            }
            else if (phys.actualRespRate < 10)
            {
                return Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
            }
            else if (phys.actualRespRate > 10)
            {
                return Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 10), 2, 100);
            }

            return 0f;
        }
        else
        {
            //Normal 10 -20RPM
            if (phys.actualRespRate >= 10 && phys.actualRespRate <= 20)
            {
                // Without an airway device the neutral band is 10 to 20 breaths, and the baseline
                // passes through unchanged.
                etValue = etco2;
            }
            //Hypoventilation
            else if (phys.actualRespRate < 10 && phys.actualRespRate >= 8)
            {
                // For 8 up to 10 breaths, 2 is added for each breath below 10, so 9 gives the
                // baseline plus 2.
                etValue = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
            }
            else if (phys.actualRespRate < 8 && phys.actualRespRate != 0)
            {
                // Any rate below 8, except 0, adds 2 per missing breath.
                etValue = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
            }
            //Tachypnea
            else if (phys.actualRespRate > 20)
            {
                // Above 20, 1 is subtracted for each extra breath, so 26 breaths with a baseline
                // of 40 gives 34.
                etValue = Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 20), 2, 100);
            }
            //No respiration
            else if (phys.actualRespRate == 0)
            {
                // Apnea adds the random etco2Factor, so a baseline of 40 with a factor of 30 gives
                // 70.
                etValue = Mathf.Clamp(etco2 + etco2Factor, 2, 100);
            }

            return etValue;
        }
    }

    //This can either be ASKED or VOICED during the scenario
    public string Question(string theQuestion)
    {
        // Maps a question key to its display answer and returns null for an unknown key. "Time"
        // returns the weekday name from the device clock instead of a stored answer. "Weigh" and
        // "HowOld" build their text from the current weight and the stored age.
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
            return System.DateTime.Now.DayOfWeek.ToString();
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
            return "I weigh " + weight.ToString();
        }
        else if (theQuestion == "HowOld")
        {
            // The age comes from patientData, which is filled only at the end of
            // InitializeScenario.
            return "I am " + phys.patientData["patientAge"].ToString() + " years old";
        }
        return null;
    }

    //This is what the patient voices, the above is what the answering student would see or hear
    public string QuestionVoice(string theQuestion)
    {
        // Takes the same keys as Question but returns the pipe-delimited voice forms, with null
        // for an unknown key. Numbers are split into tens and units pieces, so 85 becomes "80|5".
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
            return System.DateTime.Now.DayOfWeek.ToString();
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
            // Builds the spoken weight from its digits. A three-digit weight such as 125 gives
            // "1|hundred|20|5", and 115 gives "1|hundred|15" because a tens digit of 1 keeps the
            // last two digits together as one word.
            string x = "";
            string originalWeight = weight.ToString();
            string suffix = "";
            if (originalWeight.Length == 3)
            {
                string suffix2 = "";
                // The units digit is added only when it is not 0 and the tens digit is not 1,
                // since a teen already contains it.
                if (originalWeight.Substring(2, 1) != "0" && originalWeight.Substring(1, 1) != "1")
                {
                    suffix = "|" + originalWeight.Substring(2, 1);
                }

                // A tens digit of 2 to 9 becomes a tens word such as "20", and a tens digit of 1
                // takes the two-digit teen. A tens digit of 0 adds nothing, so 105 gives
                // "1|hundred|5".
                if (originalWeight.Substring(1, 1) != "0" && originalWeight.Substring(1, 1) != "1")
                {
                    suffix2 = "|" + originalWeight.Substring(1, 1) + "0";
                }
                else if (originalWeight.Substring(1, 1) == "1")
                {
                    suffix2 = "|" + originalWeight.Substring(1, 2);
                }
                x = originalWeight.Substring(0, 1) + "|hundred" + suffix2 + suffix;
            }
            else if (originalWeight.Length == 2)
            {
                // Two-digit weights, the only length the 70 to 89 roll produces: 85 becomes "80|5"
                // and 80 stays "80".
                if (originalWeight.Substring(1, 1) != "0")
                {
                    suffix = "|" + originalWeight.Substring(1, 1);
                }
                x = originalWeight.Substring(0, 1) + "0" + suffix;
            }
            else if (originalWeight.Length == 1)
            {
                x = originalWeight;
            }

            // For example, a weight of 85 gives "I|weigh|80|5|kilograms".
            return "I|weigh|" + x + "|kilograms";
        }
        else if (theQuestion == "HowOld")
        {
            // Ages from the 35 to 69 roll have two digits, so 47 gives "40|7" and 50 gives "50".
            string y = "";
            string originalAge = phys.patientData["patientAge"].ToString();
            string suffix = "";
            if (originalAge.Length == 2)
            {
                if (originalAge.Substring(1, 1) != "0")
                {
                    suffix = "|" + originalAge.Substring(1, 1);
                }
                y = originalAge.Substring(0, 1) + "0" + suffix;
            }
            else if (originalAge.Length == 1)
            {
                y = originalAge;
            }

            return "I|am|" + y + "|years|old";
        }
        return null;
    }

    /// <summary>
    /// Returns the touch finding for a body-part key. An unknown key throws KeyNotFoundException.
    /// </summary>
    public string Palpate(string bodyPart)
    {
        return palpateData[bodyPart];
    }

    /// <summary>
    /// Returns the visual finding for a body-part key, including any chest change made by CPR(). An
    /// unknown key throws KeyNotFoundException.
    /// </summary>
    public string Inspect(string bodyPart)
    {
        return inspectData[bodyPart];
    }

    //*****CARDIAC CHEST PAIN SCENARIO BEHAVIOR*****
    public void Code()
    {
        // Starts a cardiac arrest. It zeroes rate, breathing and pressure at once and sends
        // Unresponsive to phys, then enters VTach or CoarseVF. Zeroing heartRate first lets the
        // arrest guard in CalculateHeartRate hold the rate at 0 on later ticks.
        phys.respRate = 0;
        phys.heartRate = 0;
        phys.bpSystolic = 0;
        phys.bpDiastolic = 0;
        phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");

        // Random.Range(0, 2) gives 0 or 1, so each starting rhythm has even odds. Each one
        // schedules its own next step.
        var chosenRhythm = Random.Range(0, 2);
        if (chosenRhythm == 0)
        {
            VTach();
        }
        else
        {
            CoarseVF();
        }
    }

    /// <summary>
    /// Ends an arrest. It cancels pending rhythm timers, sets NSR with a rate of 60, picks a new
    /// end-tidal value and logs a stealth event. On the next tick, a nonzero rate with rhythm NSR
    /// lets CalculateHeartRate rebuild the rate from the patientData baseline. Setting this class's
    /// LOC to Unresponsive makes CalculateLOC hold the patient at Unresponsive afterwards.
    /// </summary>
    private void ROSC()
    {
        // A pending rhythm timer would otherwise take the patient back into arrest.
        StopAllCoroutines();
        var lpa = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();

        phys.currentRhythm = "NSR";
        LOC = "Unresponsive";
        phys.heartRate = 60;
        // The same random value goes into both copies, so the baseline that GetETCO2 works from
        // and phys.etco2 start out equal.
        var newEtco2 = Random.Range(60, 90);
        etco2 = newEtco2;
        phys.etco2 = newEtco2;
        phys.NewStealthEvent("Return of Spontaneous Circulation", "ROSC");
    }

    /// <summary>
    /// Restores a normal rhythm. It writes the initial 12-lead strings back, sets the rhythm,
    /// redraws the monitor, then stops every coroutine on this component. That cancels pending
    /// RhythmTimer steps and also any running CarotidMassage or Adenosine coroutine.
    /// </summary>
    public void NSR()
    {
        //--------------------ECG DATA--------------------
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
        //---------------------------------------------

        phys.currentRhythm = "NSR";
        // Needs the monitor to be present in phys.appliedItems under "lifepak".
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("NSR");
        StopAllCoroutines();
    }

    /// <summary>
    /// Same steps as NSR for the SVT rhythm name. It writes the same normal 12-lead strings and
    /// cancels every coroutine on this component, pending deterioration timers included.
    /// </summary>
    public void SVT()
    {
        //--------------------ECG DATA--------------------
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
        //---------------------------------------------

        phys.currentRhythm = "SVT";
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("SVT");
        StopAllCoroutines();
    }

    /// <summary>
    /// Loads wide-complex 12-lead data and report text and keeps the heart rate at 0, so the arrest
    /// guard in CalculateHeartRate holds. It then schedules CoarseVF.
    /// </summary>
    public void VTach()
    {
        //--------------------ECG DATA--------------------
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
        //---------------------------------------------

        phys.heartRate = 0;
        phys.currentRhythm = "VTach";
        // Integer Random.Range(25, 50) gives a wait of 25 to 49 seconds. RhythmTimer repeats the
        // wait for as long as the oxygen reserve is 100 or more.
        StartCoroutine(RhythmTimer(UnityEngine.Random.Range(25, 50), "CoarseVF"));
    }

    /// <summary>
    /// Loads VF 12-lead data and report text, redraws the monitor and schedules FineVF after 25 to
    /// 49 seconds. It is also one of Code's two starting rhythms.
    /// </summary>
    public void CoarseVF()
    {
        //--------------------ECG DATA--------------------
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
        //---------------------------------------------

        phys.heartRate = 0;
        phys.currentRhythm = "CoarseVF";
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("CoarseVF");
        StartCoroutine(RhythmTimer(UnityEngine.Random.Range(25, 50), "FineVF"));
    }

    /// <summary>
    /// Uses the same lead strings as CoarseVF. Only the rhythm name, the monitor strip and the next
    /// step differ, with Asystole scheduled after 25 to 49 seconds.
    /// </summary>
    public void FineVF()
    {
        //--------------------ECG DATA--------------------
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
        //---------------------------------------------

        phys.heartRate = 0;
        phys.currentRhythm = "FineVF";
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("FineVF");
        StartCoroutine(RhythmTimer(UnityEngine.Random.Range(25, 50), "Asystole"));
    }

    /// <summary>
    /// End of the deterioration chain. It loads flat lead data, starts no further timer and logs a
    /// stealth event marking the rhythm.
    /// </summary>
    public void Asystole()
    {
        //--------------------ECG DATA--------------------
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
        //---------------------------------------------
        phys.currentRhythm = "Asystole";
        phys.heartRate = 0;
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Asystole");
        phys.NewStealthEvent("Patient Cardiac Rhythm: Asystole", "Asystole");
    }

    /// <summary>
    /// Reacts once to a single administered dose. Only Adenosine, Dextrose, Glucagon and IV
    /// Epinephrine branches change anything here. Ongoing drug effects come from phys.drugsList in
    /// the tick calculations, not from this method.
    /// </summary>
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    {
        if (medication == "Activated Charcoal")
        {

        }
        else if (medication == "Adenosine")
        {
            // Passes the metabolized dose to the Adenosine coroutine, which acts only above
            // adenosineThreshold.
            StartCoroutine(Adenosine(metabolized));
        }
        else if (medication == "Albuterol")
        {

        }
        else if (medication == "Amiodarone" && route == "Pump")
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
            // Glucose rises one for one with the metabolized amount, clamped to 0..20.
            // CalculateLOC reads the new value on the next tick.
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
        else if (medication == "Epinephrine" && route == "IV")
        {
            // Acts only in asystole with a current dose above 0.96. A roll of 0 to 999 picks VTach
            // for 976 to 999 (2.4%), CoarseVF for 951 to 975, FineVF for 926 to 950 and NSR for
            // 901 to 925 (2.5% each). Anything else stays Asystole, about 90% of the time.
            if (phys.currentRhythm == "Asystole" && currentDose > 0.96f)
            {
                int rng = UnityEngine.Random.Range(0, 1000);
                string chosen;
                if (rng > 975)
                {
                    chosen = "VTach";
                }
                else if (rng > 950)
                {
                    chosen = "CoarseVF";
                }
                else if (rng > 925)
                {
                    chosen = "FineVF";
                }
                else if (rng > 900)
                {
                    chosen = "NSR";
                }
                else
                {
                    chosen = "Asystole";
                }
                // Only the rhythm name changes here. The rhythm methods, which load ECG data,
                // redraw the monitor and start timers, are not called.
                phys.currentRhythm = chosen;
            }
        }
        else if (medication == "Fentanyl")
        {

        }
        else if (medication == "Glucagon")
        {
            // Each metabolized unit of glucagon counts as five of glucose, so 1 adds 5, clamped to
            // 20.
            phys.glucose = phys.glucose + (metabolized / 0.2f);
            phys.glucose = Mathf.Clamp(phys.glucose, 0, 20);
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
    /// One physiology tick, skipped while Time.timeScale is 0. Heart rate comes first because
    /// breathing, pressure and oxygenation all read it and treat 0 as arrest. LOC reads the
    /// pressure and SpO2 set just before it, and the rhythm step reads the oxygen reserve that the
    /// SpO2 step has just drained.
    /// </summary>
    public void SimulatePhysiology()
    {
        if (Time.timeScale != 0)
        {
            //Heart Rate
            CalculateHeartRate();
            //Respiratory Rate
            CalculateRespRate();
            //Blood Pressure
            CalculateBloodPressure();
            //SpO2
            CalculateOxygenSaturation();
            //ETCO2
            CalculateEndTidal();
            //LOC
            CalculateLOC();
            //Paralysis
            CalculateParalyzed();
            //Rhythm
            CalculateRhythm();
            //Pain
            CalculatePain();
            //Nausea
            CalculateNausea();
        }
    }
    /// <summary>
    /// Rebuilds the rate every tick as the patientData baseline plus the sum of drug, hypoxia and
    /// vagal terms, clamped to 0..240. Because nothing accumulates, each effect follows the drug's
    /// current dose on that tick.
    /// </summary>
    private void CalculateHeartRate()
    {
        // An arrest rhythm holds the live rate at zero.
        if (phys.heartRate == 0 && (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF" || phys.currentRhythm == "Asystole" || phys.currentRhythm == "cpr"))
        {
            // Returning before any drug or hypoxia term keeps an arrested rate at exactly 0. Once
            // ROSC sets a nonzero rate, the full calculation runs again.
            return;
        }
        float newHeartRate = 0;

        //Choose drug from drugs list, or cycle through them all
        foreach (Drug x in phys.drugsList)
        {
            if (x.drugName == "Epinephrine" && x.route == "IV")
            {
                // IV epinephrine adds 1000 beats per unit of dose, capped at 15, so 0.01 adds 10.
                newHeartRate += Mathf.Clamp((x.currentDose * 1000f), 0, 15f);
            }
            else if (x.drugName == "Epinephrine" && x.route == "Pump")
            {
                // Pump tiers compare the dose with a per-kg figure times weight divided by 6. At
                // 80 kg the top tier starts at 0.00019 × 80 / 6 ≈ 0.00253 and adds the whole gap
                // to 160, taking a baseline of 70 to 160. Each lower tier adds a smaller share,
                // down to a tenth.
                if (x.currentDose >= 0.00019f * weight / 6f)
                {
                    newHeartRate += (160 - phys.patientData["heartRate"]);
                }
                else if (x.currentDose >= 0.00014f * weight / 6f)
                {
                    newHeartRate += (160 - phys.patientData["heartRate"]) / 2f;
                }
                else if (x.currentDose >= 0.00012f * weight / 6f)
                {
                    newHeartRate += (160 - phys.patientData["heartRate"]) / 3f;
                }
                else if (x.currentDose >= 0.00011f * weight / 6f)
                {
                    newHeartRate += (160 - phys.patientData["heartRate"]) / 4f;
                }
                else if (x.currentDose >= 0.00009f * weight / 6f)
                {
                    newHeartRate += (160 - phys.patientData["heartRate"]) / 5f;
                }
                else if (x.currentDose >= 0.00008f * weight / 6f)
                {
                    newHeartRate += (160 - phys.patientData["heartRate"]) / 6f;
                }
                else if (x.currentDose >= 0.00006f * weight / 6f)
                {
                    newHeartRate += (160 - phys.patientData["heartRate"]) / 7f;
                }
                else if (x.currentDose >= 0.00004f * weight / 6f)
                {
                    newHeartRate += (160 - phys.patientData["heartRate"]) / 8f;
                }
                else if (x.currentDose >= 0.00002f * weight / 6f)
                {
                    newHeartRate += (160 - phys.patientData["heartRate"]) / 9f;
                }
                else if (x.currentDose >= 0.00001f * weight / 6f)
                {
                    newHeartRate += (160 - phys.patientData["heartRate"]) / 10f;
                }
            }
            else if (x.drugName == "Norepinephrine" && x.route == "Pump")
            {
                // Dose per kg scaled by 6. Below 0.0003 the rate slows by 3, from 0.0003 up to
                // 0.0005 it is unchanged, from 0.0005 up to 0.001 it rises by 5, and at 0.001 or
                // more it rises by 10.
                float currentDoseKG = x.currentDose / weight * 6f;

                if (currentDoseKG < 0.0003f)
                {
                    //Reduction of HR
                    newHeartRate -= 3;
                }
                if (currentDoseKG >= 0.0003f && currentDoseKG < 0.0005f)
                {

                }
                if (currentDoseKG >= 0.0005f && currentDoseKG < 0.001f)
                {
                    newHeartRate += 5;
                }
                if (currentDoseKG >= 0.001f)
                {
                    newHeartRate += 10;
                }
            }
            else if (x.drugName == "Dopamine" && x.route == "Pump")
            {
                // Dopamine closes part of the gap to 160 in proportion to dose per kg. At 80 kg a
                // dose of 0.1 gives 0.1 × 6 / 80 × 22.8 ≈ 0.171 of the gap, so a baseline of 70
                // gains about 15.4.
                float drug = (160f - phys.patientData["heartRate"]);
                float drug2 = x.currentDose * 6f / weight;
                float drug3 = drug * (drug2 * 22.8f);
                newHeartRate += drug3;
            }
            else if (x.drugName == "Salbutamol" || x.drugName == "Albuterol")
            {
                // A bronchodilator closes up to 30% of the gap to 160. The dose is clamped to 1
                // first, so a baseline of 70 gains at most 27.
                newHeartRate += (160 - phys.patientData["heartRate"]) * (Mathf.Clamp(x.currentDose, 0f, 1f) * 0.30f);
            }
            else if (x.drugName == "Lorazepam")
            {
                // Both lorazepam tiers subtract the same amount, a tenth of the baseline capped at
                // 5, so a baseline of 70 loses 5 at any dose of 0.8 or more.
                if (x.currentDose >= 1.8f)
                {
                    newHeartRate -= Mathf.Clamp(phys.patientData["heartRate"] / 10f, 0, 5);
                }
                else if (x.currentDose >= 0.8f)
                {
                    newHeartRate -= Mathf.Clamp(phys.patientData["heartRate"] / 10f, 0, 5);
                }
            }
        }

        //Oxygenated blood from oxygen reserve
        if (phys.oxygenReserve < 100)
        {
            // Hypoxic speed-up: the rate gains (maxOxygenReserve minus reserve) times
            // spo2TachycardiaFactor. With a reserve of 80, a maximum of 120 and a factor of 1,
            // that adds 40.
            newHeartRate += (phys.maxOxygenReserve - phys.oxygenReserve) * phys.patientData["spo2TachycardiaFactor"];
        }

        //Vagal Manoeuvre
        newHeartRate -= phys.patientData["vagalPulseDrop"];

        // Round and clamp the baseline plus all terms. For example, a baseline of 70 with +10 from
        // IV epinephrine and a 5-beat vagal drop gives 75.
        phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + newHeartRate), 0, 240);
    }
    /// <summary>
    /// Rebuilds systolic every tick from the patientData baseline plus equipment, drug, fluid and
    /// vagal terms, clamped to 0..220. Diastolic is derived from the fixed pulse pressure, and both
    /// are zeroed when the heart rate is 0. The method then sets which pulses can be felt and runs
    /// phys.Tourniquet.
    /// </summary>
    private void CalculateBloodPressure()
    {
        float newBP = 0;

        // CPAP lowers systolic by 10% of the baseline, so 12 from 120.
        if (phys.appliedItems.ContainsKey("cpap"))
        {
            newBP -= phys.patientData["bpSystolic"] * 0.10f;
        }

        //Choose drug from drugs list, or cycle through them all
        foreach (Drug x in phys.drugsList)
        {
            if (x.drugName == "Fentanyl")
            {
                //1 (2mL) ampule, fentanyl 50mcg = 0.05mg
                float adjustedDose = x.currentDose;

                //if the patient received naloxone, reduce the effective fentanyl dose
                foreach (Drug z in phys.drugsList)
                {
                    if (z.drugName == "Naloxone")
                    {
                        // Each naloxone entry removes a tenth of its dose from the effective
                        // fentanyl, never below 0 or above the dose given. 0.05 of fentanyl alone
                        // lowers systolic by 5.
                        adjustedDose = Mathf.Clamp(adjustedDose - (z.currentDose / 10f), 0f, x.currentDose);
                    }
                }

                newBP -= adjustedDose / 0.01f;
            }
            else if (x.drugName == "Morphine")
            {
                //1 (1mL) ampule morphine 10mg
                float adjustedDose = x.currentDose;

                //if the patient received naloxone, reduce the effective morphine dose
                foreach (Drug z in phys.drugsList)
                {
                    if (z.drugName == "Naloxone")
                    {
                        // Here naloxone offsets ten times its dose of morphine. Each remaining
                        // unit lowers systolic by 2.2, so 5 takes 11.
                        adjustedDose = Mathf.Clamp(adjustedDose - (z.currentDose * 10f), 0f, x.currentDose);
                    }
                }

                newBP -= adjustedDose * 2.2f;
            }
            else if (x.drugName == "NitroSpray")
            {
                // Nitro lowers systolic by 80 per unit of current dose, so 0.4 takes 32.
                newBP -= x.currentDose * 80f;
            }
            else if (x.drugName == "Midazolam")
            {
                newBP -= x.currentDose / 2f;
            }
            else if (x.drugName == "Salbutamol" || x.drugName == "Albuterol")
            {
                // A bronchodilator raises systolic by a quarter of the gap to 220, whatever the
                // dose, so 120 gains 25.
                newBP += (220 - phys.patientData["bpSystolic"]) / 4f;
            }
            else if (x.drugName == "Lorazepam")
            {
                // Unlike the heart-rate version, both lorazepam tiers apply together. At a
                // baseline of 120, a dose of 1.0 takes 6, and a dose of 2.0 takes 6 plus another
                // 10.
                if (x.currentDose >= 0.8f)
                {
                    newBP -= Mathf.Clamp(phys.patientData["bpSystolic"] / 10f, 0, 6);
                }
                if (x.currentDose >= 1.8f)
                {
                    newBP -= Mathf.Clamp(phys.patientData["bpSystolic"] / 10f, 0, 10);
                }
            }
            else if (x.drugName == "Epinephrine" && x.route == "Pump")
            {
                // Same dose tiers as in CalculateHeartRate, each closing a share of the gap to
                // 220. At 80 kg the top tier drives a baseline of 120 to 220.
                if (x.currentDose >= 0.00019f * weight / 6f)
                {
                    newBP += (220 - phys.patientData["bpSystolic"]);
                }
                else if (x.currentDose >= 0.00014f * weight / 6f)
                {
                    newBP += (220 - phys.patientData["bpSystolic"]) / 2;
                }
                else if (x.currentDose >= 0.00012f * weight / 6f)
                {
                    newBP += (220 - phys.patientData["bpSystolic"]) / 3;
                }
                else if (x.currentDose >= 0.00011f * weight / 6f)
                {
                    newBP += (220 - phys.patientData["bpSystolic"]) / 4;
                }
                else if (x.currentDose >= 0.00009f * weight / 6f)
                {
                    newBP += (220 - phys.patientData["bpSystolic"]) / 5;
                }
                else if (x.currentDose >= 0.00008f * weight / 6f)
                {
                    newBP += (220 - phys.patientData["bpSystolic"]) / 6;
                }
                else if (x.currentDose >= 0.00006f * weight / 6f)
                {
                    newBP += (220 - phys.patientData["bpSystolic"]) / 7;
                }
                else if (x.currentDose >= 0.00004f * weight / 6f)
                {
                    newBP += (220 - phys.patientData["bpSystolic"]) / 8;
                }
                else if (x.currentDose >= 0.00002f * weight / 6f)
                {
                    newBP += (220 - phys.patientData["bpSystolic"]) / 9;
                }
                else if (x.currentDose >= 0.00001f * weight / 6f)
                {
                    newBP += (220 - phys.patientData["bpSystolic"]) / 10;
                }
            }
            else if (x.drugName == "Norepinephrine" && x.route == "Pump")
            {
                // Norepinephrine closes the gap to 220 by dose per kg times 4699. At 80 kg a dose
                // of 0.001 closes about 5.9% of it.
                newBP += (220 - phys.patientData["bpSystolic"]) * ((x.currentDose / weight * 4699));
            }
            else if (x.drugName == "Dopamine" && x.route == "Pump")
            {
                // Dopamine takes dose × 6 / weight × 6 as its share of the gap. At 80 kg a dose of
                // 0.1 gives 0.045, so 120 rises by 4.5.
                newBP += (220 - phys.patientData["bpSystolic"]) * ((x.currentDose * 6 / weight * 6));
            }
        }

        //IV Fluid factor
        if (phys.ivFluid > 0)
        {
            // Fluid adds ivFluid × fluidfactor, capped at 25.
            newBP += Mathf.Clamp((phys.ivFluid * phys.patientData["fluidfactor"]), 0, 25);
        }

        //Vagal Manoeuvre
        newBP -= phys.patientData["vagalBPDrop"];

        // Clamped to 0..220 before rounding, so the published systolic is a whole number within
        // that range.
        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + newBP, 0, 220));
        // Diastolic stays the start-up pulse pressure below systolic but cannot go negative.
        // Systolic 30 with a pulse pressure of 34 gives a diastolic of 0.
        phys.bpDiastolic = Mathf.Clamp((phys.bpSystolic - phys.pulsePressure), 0, phys.bpSystolic);

        // With no heart rate there is no pressure, whatever the drugs and fluids say.
        if (phys.heartRate == 0)
        {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        //Pulses
        if (phys.bpSystolic >= 90)
        {
            // From 90 up, every site follows the scenario's own pulse flags.
            phys.pulsePresent_WristLeft = pulsePresent_WristLeft;
            phys.pulsePresent_WristRight = pulsePresent_WristRight;
            phys.pulsePresent_LegUpperLeft = pulsePresent_LegUpperLeft;
            phys.pulsePresent_LegUpperRight = pulsePresent_LegUpperRight;
            phys.pulsePresent_FootLeft = pulsePresent_FootLeft;
            phys.pulsePresent_FootRight = pulsePresent_FootRight;
            phys.pulsePresent_Neck = pulsePresent_Neck;
        }
        // Thresholds stack. Under 90 the wrists and feet are lost, under 70 the upper legs too,
        // and under 60 the neck, so a systolic of 65 leaves only the neck.
        if (phys.bpSystolic < 90)
        {
            phys.pulsePresent_Neck = pulsePresent_Neck;
            phys.pulsePresent_LegUpperLeft = pulsePresent_LegUpperLeft;
            phys.pulsePresent_LegUpperRight = pulsePresent_LegUpperRight;
            phys.pulsePresent_WristLeft = false;
            phys.pulsePresent_WristRight = false;
            phys.pulsePresent_FootLeft = false;
            phys.pulsePresent_FootRight = false;
        }
        if (phys.bpSystolic < 70)
        {
            phys.pulsePresent_Neck = pulsePresent_Neck;
            phys.pulsePresent_LegUpperLeft = false;
            phys.pulsePresent_LegUpperRight = false;
        }
        if (phys.bpSystolic < 60)
        {
            phys.pulsePresent_Neck = false;
        }

        phys.Tourniquet();
    }
    /// <summary>
    /// Two separate parts. First, the oxygen device in use sets a flow bonus, and the live SpO2
    /// moves toward round(baseline + bonus), clamped to 0..100, by a random 1 to 9 points per tick.
    /// A baseline of 94 with an NRB at flow 15 and effectiveness 1 targets 100. Second, the oxygen
    /// reserve gains this tick's breath effectiveness and loses oxygenReserveFactor; the heart-rate
    /// and rhythm steps read that reserve.
    /// </summary>
    private void CalculateOxygenSaturation()
    {
        //Calculate SPO2 reserve
        float reserve = 0f;

        // Only the first device found counts, in the order NRB, nasal cannula, nebulizer, CPAP,
        // BVM. Cannula flow is capped at 6 and nebulizer flow at 10; CPAP and BVM give no flow
        // bonus.
        if (phys.appliedItems.ContainsKey("nrb"))
        {
            //Each flow rate mask can affect the SPO2 by a value, multiplied by its effectiveness
            reserve = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nasal_cannula"))
        {
            reserve = Mathf.Clamp(phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0f, 6f) * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nebulizer"))
        {
            reserve = Mathf.Clamp(phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0f, 10f) * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("cpap"))
        {
            //nothing
        }
        else if (phys.appliedItems.ContainsKey("bvm"))
        {
            //no flow rate, bvm works differently as it has no 'reserve'
            //BVM also requires that the patient is self-breathing still
            //If the patient is actively breathing, add the 'reserve', othwerise no
            if (phys.actualRespRate >= 9)
            {
                // With a BVM the stored SpO2 baseline itself climbs by 1 to 19 each tick while the
                // patient breathes at 9 or more, so the gain builds up across ticks to at most
                // 100. A slower rate sets it back to the starting value.
                phys.patientData["spo2"] = Mathf.Clamp(phys.patientData["spo2"] + UnityEngine.Random.Range(1, 20), 0, 100);
            }
            else
            {
                phys.patientData["spo2"] = spo2;
            }
        }

        //Override spo2 value to initial baseline if BVM is not applied
        if (!phys.appliedItems.ContainsKey("bvm"))
        {
            // Without a BVM the stored baseline goes straight back to the starting SpO2, undoing
            // any BVM gain.
            phys.patientData["spo2"] = spo2;
        }

        //Add oxygenation by breathing
        if (phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            // With no heart rate, breaths count toward the reserve only during 30:2 CPR or
            // unpaused continuous CPR.
            if (!phys.appliedItems.ContainsKey("cpr_continuous") || phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause == true)
            {
                phys.breathEffectiveness = 0;
            }
        }
        // Breath effectiveness is used up each tick: added once to the reserve, then reset to 0.
        phys.oxygenReserve = phys.oxygenReserve + phys.breathEffectiveness;
        phys.breathEffectiveness = 0;

        //Drain the oxygen reserve each cycle
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            // The drain is halved during 30:2 CPR. The reserve is then clamped to
            // 0..maxOxygenReserve, so 120 minus 5 leaves 115.
            phys.oxygenReserve = phys.oxygenReserve - (phys.oxygenReserveFactor / 2);
        }
        else
        {
            phys.oxygenReserve = phys.oxygenReserve - phys.oxygenReserveFactor;
        }

        //oxygenReserve cannot be more than maxOxygen Reserve, cannot be less than 0
        phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, phys.maxOxygenReserve);

        //Change how fast the spo2 changes
        int drift = UnityEngine.Random.Range(1, 10);

        //Public value SpO2 for monitoring devices
        phys.spo2 = Mathf.MoveTowards(phys.spo2, Mathf.Round(Mathf.Clamp(phys.patientData["spo2"] + reserve, 0, 100)), drift);
    }
    /// <summary>
    /// Works out a level in three passes: Alert or Verbal from glucose, then possible drops to
    /// Pain, then possible drops to Unresponsive. It then checks this class's LOC field through
    /// GetLOC. If the field is Unresponsive the result stays Unresponsive, if it is Pain an Alert
    /// or Verbal result is held at Pain, and if it is Verbal an Alert result is held at Verbal.
    /// </summary>
    private void CalculateLOC()
    {
        string newLOC = LOC;

        // Sedation score summed over drugs, each with its own cap: fentanyl and morphine up to 10
        // each, ketamine 4 or 10, midazolam up to 10, haloperidol up to 3.
        int sedLevel = 0;

        foreach (Drug x in phys.drugsList)
        {
            if (x.drugName == "Fentanyl")
            {
                //1 (2mL) ampule, fentanyl 50mcg = 0.05mg
                float adjustedDose = x.currentDose;

                //if the patient received naloxone, reduce the effective fentanyl dose
                foreach (Drug z in phys.drugsList)
                {
                    if (z.drugName == "Naloxone")
                    {
                        adjustedDose = Mathf.Clamp(adjustedDose - (z.currentDose / 2f), 0f, x.currentDose);
                    }
                }

                // Each 0.05 of effective fentanyl is one point, and here naloxone removes half its
                // dose. 0.1 of fentanyl alone gives 2.
                sedLevel += Mathf.Clamp(Mathf.RoundToInt(adjustedDose / 0.05f), 0, 10);
            }
            else if (x.drugName == "Morphine")
            {
                //1 (1mL) ampule morphine 10mg
                float adjustedDose = x.currentDose;

                //if the patient received naloxone, reduce the effective morphine dose
                foreach (Drug z in phys.drugsList)
                {
                    if (z.drugName == "Naloxone")
                    {
                        // Naloxone offsets 35 times its dose of morphine, and each 3 of morphine
                        // left is one point, so 6 gives 2.
                        adjustedDose = Mathf.Clamp(adjustedDose - (z.currentDose * 35f), 0f, x.currentDose);
                    }
                }

                sedLevel += Mathf.Clamp(Mathf.RoundToInt(adjustedDose / 3f), 0, 10);
            }
            else if (x.drugName == "Ketamine")
            {
                // Ketamine above 0.7 × weight adds 10, and above 0.5 × weight adds 4. At 80 kg
                // those cutoffs are 56 and 40.
                if (x.currentDose > 0.7f * weight)
                {
                    sedLevel += 10;
                }
                else if (x.currentDose > 0.5f * weight)
                {
                    sedLevel += 4;
                }
            }
            else if (x.drugName == "Midazolam")
            {
                // Midazolam adds its rounded dose, so 2 gives 2 points.
                sedLevel += Mathf.Clamp(Mathf.RoundToInt(x.currentDose), 0, 10);
            }
            else if (x.drugName == "Haloperidol")
            {
                // Haloperidol adds half its dose, rounded, at most 3.
                sedLevel += Mathf.Clamp(Mathf.RoundToInt(x.currentDose / 2f), 0, 3);
            }
        }

        // Published first, because the checks below read the score back from phys.sedationLevel.
        phys.sedationLevel = sedLevel;

        // Glucose sets the starting band: 3.5 or above gives Alert, 2.5 up to 3.5 gives Verbal.
        // Below 2.5 the level from the LOC field carries into the later checks.
        if (newLOC != "Alert" && phys.glucose >= 3.5f)
        {
            newLOC = "Alert";
        }
        if (newLOC != "Verbal" && phys.glucose < 3.5f && phys.glucose >= 2.5f)
        {
            newLOC = "Verbal";
        }

        // Alert or Verbal drops to Pain at a sedation score of 4 or more, glucose from 2 up to
        // 2.5, or systolic at or below 74 with the default tuning.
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

        // Any level can still fall to Unresponsive: glucose under 2 or at or below
        // lowGlucoseLevel, a sedation score of 9 or more, systolic of 60 or less, or SpO2 of 82 or
        // less.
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

        //Induced coma, no voice responses
        if (GetLOC() == "Unresponsive")
        {
            newLOC = "Unresponsive";
        }

        //New check for AVPU, preventing instant jump from Alert to Pain when Verbal
        else if ((GetLOC() == "Pain" && newLOC == "Alert") || (GetLOC() == "Pain" && newLOC == "Verbal"))
        {
            newLOC = "Pain";
        }
        else if ((GetLOC() == "Verbal" && newLOC == "Alert"))
        {
            newLOC = "Verbal";
        }

        // The comparison is against this class's LOC field, which this method leaves unchanged.
        if (newLOC != LOC)
        {
            phys.ChangeLOC(newLOC);
        }
    }
    /// <summary>
    /// Flags paralysis when rocuronium reaches 0.15 × weight or succinylcholine 0.4 × weight, which
    /// is 12 and 32 at 80 kg. It acts only when the state changes. Entering saves the breathing
    /// rate, zeroes it and stops phys's "Breathing" coroutine by name; leaving restores the saved
    /// rate and restarts that coroutine.
    /// </summary>
    private void CalculateParalyzed()
    {
        var newParalyzed = false;

        foreach (Drug x in phys.drugsList)
        {
            if (x.drugName == "Rocuronium" && x.currentDose >= (0.15f * phys.weight))
            {
                newParalyzed = true;
            }
            else if (x.drugName == "Succinylcholine" && x.currentDose >= (0.4f * weight))
            {
                newParalyzed = true;
            }
        }

        //Exit state!
        if (newParalyzed != phys.paralyzed)
        {
            //"Turning off" paralysis
            if (newParalyzed == false)
            {
                // Restores the rate saved on entry into all three copies, so the next
                // CalculateRespRate passes it through.
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                phys.StartCoroutine("Breathing");
            }

            //"Turning on" paralysis
            if (newParalyzed == true)
            {
                // Saved before zeroing, so leaving paralysis can restore the exact previous rate.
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
    /// The live breathing rate is the patientData baseline, or 0 whenever the heart rate is 0.
    /// newRespRate stays 0, so the baseline passes through unchanged.
    /// </summary>
    private void CalculateRespRate()
    {
        int newRespRate = 0;

        if (phys.heartRate == 0)
        {
            phys.respRate = 0;
        }
        else
        {
            phys.respRate = (phys.patientData["respRate"] + newRespRate);
        }
    }
    /// <summary>
    /// Rebuilds pain every tick as the patientData baseline minus drug relief, rounded and clamped
    /// to 0..10. painMedEffectiveness scales the opioid, midazolam and ketamine relief.
    /// </summary>
    private void CalculatePain()
    {
        float newPain = 0f;

        foreach (Drug x in phys.drugsList)
        {
            if (x.drugName == "Fentanyl")
            {
                //1 (2mL) ampule, fentanyl 50mcg = 0.05mg
                float adjustedDose = x.currentDose;

                //if the patient received naloxone, reduce the effective fentanyl dose
                foreach (Drug z in phys.drugsList)
                {
                    if (z.drugName == "Naloxone")
                    {
                        adjustedDose = Mathf.Clamp(adjustedDose - (z.currentDose / 10f), 0f, x.currentDose);
                    }
                }

                // Each 0.025 of effective fentanyl removes one point, after naloxone offsets a
                // tenth of its dose. 0.05 of fentanyl alone takes 2.
                newPain -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (adjustedDose / 0.025f));
            }
            else if (x.drugName == "Morphine")
            {
                //1 (1mL) ampule morphine 10mg
                float adjustedDose = x.currentDose;

                //if the patient received naloxone, reduce the effective morphine dose
                foreach (Drug z in phys.drugsList)
                {
                    if (z.drugName == "Naloxone")
                    {
                        adjustedDose = Mathf.Clamp(adjustedDose - (z.currentDose * 10f), 0f, x.currentDose);
                    }
                }

                // One point per unit of effective morphine, so 5 takes 5.
                newPain -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (adjustedDose));
            }
            else if (x.drugName == "Midazolam")
            {
                // One point per 2.5 of midazolam, rounded.
                newPain -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (x.currentDose / 2.5f));
            }
            else if (x.drugName == "NitroSpray")
            {
                //Clamps between 0 and nitroRelief (4 max)
                newPain -= Mathf.Clamp((x.currentDose / 0.4f) * phys.patientData["nitroRelief"], 0, phys.patientData["nitroRelief"]);
            }
            else if (x.drugName == "Ketamine" && x.currentDose > 0.2f * weight)
            {
                // Ketamine above 0.2 × weight, 16 at 80 kg, gives a flat 4 points.
                newPain -= phys.patientData["painMedEffectiveness"] * 4f;
            }
        }

        //Apply the changes made to the physiology's pain scale, clamped between 0 and 10
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + newPain, 0f, 10f));
    }
    /// <summary>
    /// Nausea is the baseline plus morphine, minus dimenhydrinate and phys.nauseaReduced, clamped
    /// to 0..10. A roll of 1 to 49 follows. At nausea 10, rolls 1 to 5 cause vomiting (5 in 49).
    /// From 5 up in an Alert patient, rolls 1 to 4 each speak and log a different complaint.
    /// </summary>
    private void CalculateNausea()
    {
        float newNausea = 0;

        foreach (Drug x in phys.drugsList)
        {
            if (x.drugName == "Morphine")
            {
                // Each unit of morphine adds painMedNausea points.
                newNausea += x.currentDose * phys.patientData["painMedNausea"];
            }
            else if (x.drugName == "Dimenhydrinate")
            {
                // Dimenhydrinate counts up to 50, and each 25 removes antiemeticEffectiveness
                // points, so 50 removes 10 at the default of 5.
                newNausea -= (Mathf.Clamp(x.currentDose, 0, 50) / 25f) * phys.patientData["antiemeticEffectiveness"];
            }
        }

        newNausea -= phys.nauseaReduced;

        // Built from the patientData baseline each tick, so the value follows the current doses
        // rather than building up.
        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + newNausea), 0, 10);

        int rng = UnityEngine.Random.Range(1, 50);
        // At nausea 10, a roll above 5 moves on to the next branch, where it cannot be 1 to 4, so
        // that tick passes without a complaint.
        if (phys.nausea == 10 && rng <= 5)
        {
            phys.Vomit();
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert")
        {
            if (rng == 1)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice");
            }
            if (rng == 2)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice");
            }
            if (rng == 3)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice");
            }
            if (rng == 4)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice");
            }
        }
    }
    /// <summary>
    /// Moves phys.etco2 toward the GetETCO2 target by a random 1 to 4 per tick. An ETT at or past
    /// maxTubeDepth (25) instead sets it at once to half the target, so 20 for a target of 40.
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
    /// <summary>
    /// Two arrest triggers. A reserve at or below the random oxygenReserveLimit (1 to 39) runs Code
    /// unless the patient is already in an arrest rhythm or CPR. A rate above 160 raises
    /// phys.svtLimit until it exceeds the ceiling of 40. The counter is checked before it grows, so
    /// above 200 (+4 per tick) it reaches 44 on the 11th tick and Code runs on the 12th.
    /// </summary>
    private void CalculateRhythm()
    {
        if (phys.oxygenReserve <= phys.patientData["oxygenReserveLimit"])
        {
            //The patient's ecg rhythm randomly changes when a certain set of conditions are met
            if (phys.currentRhythm != "VTach" &&
                phys.currentRhythm != "CoarseVF" &&
                phys.currentRhythm != "FineVF" &&
                phys.currentRhythm != "Asystole" &&
                phys.currentRhythm != "cpr")
            {
                Code();
            }
        }
        else
        {
            if (phys.heartRate > 160)
            {
                //Code switch
                if (phys.svtLimit > phys.patientData["svtLimit"])
                {
                    // Code zeroes the heart rate, so this branch does not run on later ticks.
                    Code();
                }

                phys.svtLimit++;
                if (phys.heartRate > 180)
                {
                    phys.svtLimit++;
                }
                if (phys.heartRate > 200)
                {
                    phys.svtLimit += 2;
                }
            }

        }

        //Sinus Tach, NSR
        if (phys.heartRate >= 150)
        {
            // Sinus steps change only the rhythm name. NSR becomes SinusTach only while the rate
            // is above sinusLimit (90) but under 150, and SinusTach becomes SVT at 150 or more.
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
    /// <summary>
    /// Compressions leave lasting chest findings by overwriting the chest entries read by Inspect
    /// and Palpate.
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
    /// Only draws the shock on the monitor; the rhythm and vitals are left unchanged.
    /// </summary>
    public void Cardiovert(float joules)
    {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }
    public void Yankauer()
    {

    }
    /// <summary>
    /// With pacing on and the monitor's computed rate at 60 or more, the 12-lead report text is
    /// rewritten as a paced rhythm. Turning pacing off puts the starting pain score back into both
    /// patientData and phys.
    /// </summary>
    public void Pacing(bool isPacing)
    {
        if (isPacing && (lifepak.calculatedHR >= 60))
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
            ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular paced rhythm";
            ecgData["Interpretation2"] = "";
        }
        //Return to baseline pain
        if (!isPacing)
        {
            phys.patientData["painScale"] = painScale;
            phys.painScale = painScale;
        }
    }
    /// <summary>
    /// A single roll of 0 to 99 decides the outcome. 91 to 99 (9 in 100) restarts the arrest
    /// through Code. 0 to 40 (41 in 100) gives ROSC, but only for VTach, CoarseVF or FineVF, with
    /// at least 200 J and a reserve above oxygenReserveLimit + 10. 41 to 90 leaves everything as it
    /// was.
    /// </summary>
    public void Defibrillate(float joules)
    {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");

        //Defib attempt will fail about 10% of the time
        int failure = Random.Range(0, 100);
        if (failure > 90f)
        {
            Code();
            return;
        }

        //ECG chance
        if (!(failure > 40f))
        {
            if (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF")
            {
                // For example, with a limit of 20 the reserve must be above 30, so a reserve of
                // 120 qualifies.
                if ((phys.oxygenReserve > (phys.patientData["oxygenReserveLimit"] + 10f)) && joules >= 200f)
                {
                    ROSC();
                }
            }
        }
    }

    /// <summary>
    /// Waits rhythmTime seconds, then moves to nextRhythm only if the oxygen reserve is under 100.
    /// At 100 or more it starts another timer with the same wait. If the rhythm is "cpr" it ends
    /// without a change. StopAllCoroutines in NSR, SVT and ROSC cancels any pending timer.
    /// </summary>
    private IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
    {
        yield return new WaitForSeconds(rhythmTime);

        if (phys.currentRhythm == "cpr")
        {
            nextRhythm = phys.currentRhythm;
        }
        else if (phys.oxygenReserve < 100)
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
    /// <summary>
    /// Logs only the first start of each of the epinephrine, dopamine and norepinephrine infusions.
    /// Later calls for the same drug add nothing, even with a new dose, because this class never
    /// empties infusionsList.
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
    }
    /// <summary>
    /// Above adenosineThreshold (5.4 by default, so 6 triggers and 3 does not) the patient reacts
    /// with pain, and the rhythm and monitor jump to Asystole, followed by a 2 to 4 second wait. At
    /// or below the threshold the coroutine ends at once.
    /// </summary>
    public IEnumerator Adenosine(float dose)
    {
        if (dose > adenosineThreshold)
        {
            var lpa = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
            phys.Pain();
            phys.currentRhythm = "Asystole";
            lpa.CreateECG("Asystole");
            yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
        }
        yield return null;
    }
    /// <summary>
    /// Returns true and clears phys.aspiration when it was set; otherwise returns false and changes
    /// nothing.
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
        // vagalEffective is cleared here and set again only at the end of CarotidMassage, so a
        // second call while a massage runs does nothing.
        if (vagalEffective)
        {
            StartCoroutine(CarotidMassage());
            vagalEffective = false;
        }
    }
    /// <summary>
    /// Ramps the vagal drops in patientData up in one-second steps to a random total (20 to 49
    /// systolic, 10 to 29 heart rate). It holds for 20 to 34 seconds, ramps back down the same way,
    /// then zeroes both values and re-arms Vagal. As a coroutine on this component, it is also
    /// stopped by StopAllCoroutines in NSR, SVT and ROSC.
    /// </summary>
    private IEnumerator CarotidMassage()
    {
        float totalBPDrop = UnityEngine.Random.Range(20, 50);

        float totalPulseDrop = UnityEngine.Random.Range(10, 30);

        float bpDrop = 0;
        float pulseDrop = 0;

        // Both values step by 1/30 of their totals, so they reach their targets together after
        // about 30 seconds; a total of 30 rises by 1 per second.
        while (bpDrop < totalBPDrop && pulseDrop < totalPulseDrop)
        {
            bpDrop += totalBPDrop / 30f;
            phys.patientData["vagalBPDrop"] = bpDrop;

            pulseDrop += totalPulseDrop / 30f;
            phys.patientData["vagalPulseDrop"] = pulseDrop;

            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(Random.Range(20, 35));

        // Ramping down stops once either value reaches 0 or below. The zeroing after the loop
        // clears any small negative remainder left by the float steps.
        while (bpDrop > 0 && pulseDrop > 0)
        {
            bpDrop -= totalBPDrop / 30f;
            phys.patientData["vagalBPDrop"] = bpDrop;

            pulseDrop -= totalPulseDrop / 30f;
            phys.patientData["vagalPulseDrop"] = pulseDrop;

            yield return new WaitForSeconds(1f);
        }

        phys.patientData["vagalBPDrop"] = 0;
        phys.patientData["vagalPulseDrop"] = 0;

        vagalEffective = true;

        yield return null;
    }
    /// <summary>
    /// Intraosseous access succeeds only at the two shoulders and the two lower legs; every other
    /// location returns false.
    /// </summary>
    public bool IO(string location)
    {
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
    /// Arm and foot sites succeed on rolls 3 to 99, 97 times in 100. The neck always succeeds, and
    /// any other location fails.
    /// </summary>
    public bool IV(string location)
    {
        if (location == "male_arm_lower_left")
        {
            if (UnityEngine.Random.Range(0, 100) > 2)
            {
                return true;
            }
            return false;
        }
        if (location == "male_arm_lower_right")
        {
            if (UnityEngine.Random.Range(0, 100) > 2)
            {
                return true;
            }
            return false;
        }
        if (location == "male_foot_left")
        {
            if (UnityEngine.Random.Range(0, 100) > 2)
            {
                return true;
            }
            return false;
        }
        if (location == "male_foot_right")
        {
            if (UnityEngine.Random.Range(0, 100) > 2)
            {
                return true;
            }
            return false;
        }
        if (location == "male_neck")
        {
            return true;
        }
        return false;
    }

    public bool IGel()
    {
        return true;
    }
    /// <summary>
    /// Random.Range(0, 11) gives 0 to 10, so 10 of 11 attempts (about 91%) succeed, and a roll of
    /// 10 fails and sets ettFailed.
    /// </summary>
    public bool ETT()
    {
        if (Random.Range(0, 11) <= 9) //~10% Failure rate
        {
            return true;
        }
        else
        {
            ettFailed = true;
            return false;
        }
    }

    /// <summary>
    /// Reports no obstruction in this scenario.
    /// </summary>
    public string Magill()
    {
        return "No obstructions located";
    }

    /// <summary>
    /// Grades the recorded events in order, adding one result per event coloured Info, Green,
    /// Yellow or Red, and noting critical errors along the way. It then checks for required care
    /// that never happened, reports a critical error if any was noted, and uploads. The flags
    /// standClear and ivAttempted reflect only events already passed, while the ordering helpers
    /// look at positions across the whole list.
    /// </summary>
    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        bool criticalError = false;
        // Cleared by any repositioning, transfer or CPR resume, so a shock counts as cleared only
        // when StandClear is the most recent of these events before it.
        bool standClear = false;
        bool twelveLeadECG = false;
        bool nitro = false;
        bool aspirin = false;
        int totalIOAttempts = 0;
        bool ivAttempted = false;
        // Running total of oral ASA, so each ASA event is graded on the cumulative dose: 80
        // followed by 80 is graded as 160 at the second event.
        Dictionary<string, float> oralMeds = new Dictionary<string, float>();

        foreach (RecordedEvent ev in eventsList)
        {
            //----------SCENARIO SPECIFIC CODE----------
            if (ev.eventName == "ScenarioStart")
            {
                phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
            }

            else if (ev.eventName == "ScenarioEnd")
            {
                phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
            }

            else if (ev.eventName == "CheckResponsiveness")
            {
                phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
            }

            else if (ev.eventName == "LOCChange")
            {
                phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
            }

            else if (ev.eventName == "Allergies")
            {
                phys.AddResult(ev.timeStamp, ev.message, "It is important to check this patient's allergy status", "Green", ev);
            }

            else if (ev.eventName == "Medications")
            {
                phys.AddResult(ev.timeStamp, ev.message, "It is important to check if this patient has taken any medications", "Green", ev);
            }

            else if (ev.eventName == "WhatHappened")
            {
                phys.AddResult(ev.timeStamp, ev.message, "It is important to obtain a full history form the patient", "Green", ev);
            }

            else if (ev.eventName == "PainStart")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is a reasonable line of questioning", "Green", ev);
            }

            else if (ev.eventName == "BetterWorse")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is a reasonable line of questioning", "Green", ev);
            }

            else if (ev.eventName == "DescribePain")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is a reasonable line of questioning", "Green", ev);
            }

            else if (ev.eventName == "Radiate")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is a reasonable line of questioning", "Green", ev);
            }

            else if (ev.eventName == "RatePain")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is a reasonable line of questioning", "Green", ev);
            }

            else if (ev.eventName == "StandClear")
            {
                phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
                standClear = true;
            }

            else if (ev.eventName == "Supine")
            {
                phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
                standClear = false;
            }

            else if (ev.eventName == "Sitting")
            {
                phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
                standClear = false;
            }

            else if (ev.eventName == "TransferEmergent")
            {
                phys.AddResult(ev.timeStamp, ev.message, "It is reasonable to transport this patient emergently", "Green", ev);
                standClear = false;
            }

            else if (ev.eventName == "TransferRoutine")
            {
                phys.AddResult(ev.timeStamp, ev.message, "Consider emergent transport of patients experiencing cardiac chest pain", "Yellow", ev);
                standClear = false;
            }

            else if (ev.eventName == "CPR Resume")
            {
                phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
                standClear = false;
            }

            else if (ev.eventName == "Obtain 3 Lead")
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, so an unset scope flag counts as
                // out of scope in these event checks. The final checks below compare with 1 and
                // skip an unset flag.
                if (PlayerPrefs.GetInt("scope_3lead") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "3 lead ECG acquisition is outside of your defined scope of practice", "Red", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "It is reasonable to obtain a 3 lead ECG on this patient", "Green", ev);
                }
            }

            else if (ev.eventName == "Obtain 12 Lead")
            {
                if (PlayerPrefs.GetInt("scope_12lead") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "12 lead ECG acquisition is outside of your defined scope of practice", "Red", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This patient requires a 12 lead ECG", "Green", ev);
                    twelveLeadECG = true;
                }
            }

            else if (ev.eventName == "CPAP")
            {
                if (PlayerPrefs.GetInt("scope_cpap") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "CPAP therapy is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "CPAP is contraindicated in this patient due to cardiovascular compromise", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "Capnography")
            {
                if (PlayerPrefs.GetInt("scope_capnography") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Capnography monitoring is outside of your defined scope of practice", "Red", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "It is reasonable to monitor this patient's capnography", "Green", ev);
                }
            }

            else if (ev.eventName == "deepsuction")
            {
                if (PlayerPrefs.GetInt("scope_deepsuction") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Deep tracheal suctioning is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This procedure is not indicated", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "ETT")
            {
                if (PlayerPrefs.GetInt("scope_ett") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Endotracheal intubation is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (ev.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
                }
            }

            else if (ev.eventName == "Glucometer")
            {
                if (PlayerPrefs.GetInt("scope_glucometry") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Glucometry is outside of your defined scope of practice", "Red", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
                }
            }

            else if (ev.eventName == "IV")
            {
                // Set before grading, so even an out-of-scope attempt satisfies the final IV check
                // and the nitro IV reminder.
                ivAttempted = true;
                if (PlayerPrefs.GetInt("scope_iv") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "IV access is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "It is reasonable to initiate IV access on this patient", "Green", ev);
                }
            }

            else if (ev.eventName == "IO")
            {
                if (PlayerPrefs.GetInt("scope_io") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "IO access is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (totalIOAttempts >= 2)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Obtaining IO access is reasonable for this patient", "Green", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Consider if IO access was necessary for this patient", "Yellow", ev);
                }

                // IO access also counts as vascular access for the final IV check and the nitro
                // reminder.
                ivAttempted = true;
            }

            else if (ev.eventName == "Magill")
            {
                if (PlayerPrefs.GetInt("scope_magill") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "The use of Magill forceps is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This procedure is not indicated", "Red", ev);
                }
            }

            else if (ev.eventName == "Defibrillate")
            {
                if (PlayerPrefs.GetInt("scope_manual_defib") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Manual defibrillation is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (ev.vitalSign.ECGRhythm == "CoarseVF" || ev.vitalSign.ECGRhythm == "FineVF" || ev.vitalSign.ECGRhythm == "VTach")
                {
                    // Checked in order, with one result per shock: not cleared, then under 120 J,
                    // then appropriate. A shock outside VF or VTach is critical.
                    if (standClear == false)
                    {
                        phys.AddResult(ev.timeStamp, ev.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", ev);
                    }
                    else if (ev.eventDose < 120)
                    {
                        phys.AddResult(ev.timeStamp, ev.message, "Adult defibrillation should use at least 120 J", "Red", ev);
                    }
                    else
                    {
                        phys.AddResult(ev.timeStamp, ev.message, "Defibrillation was appropriate for the patient at this time", "Green", ev);
                    }
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Defibrillation was not appropriate at this time", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "Cardioversion")
            {
                if (PlayerPrefs.GetInt("scope_acls") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Synchronized cardioversion is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (ev.vitalSign.ECGRhythm == "SVT")
                {
                    if (standClear == false)
                    {
                        phys.AddResult(ev.timeStamp, ev.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", ev);
                    }
                    else if (ev.eventDose < 120)
                    {
                        // Synchronized shocks for SVT are accepted from 120 to 200 J inclusive.
                        phys.AddResult(ev.timeStamp, ev.message, "Adult cardioversion should use at least 120 J", "Red", ev);
                    }
                    else if (ev.eventDose > 200)
                    {
                        phys.AddResult(ev.timeStamp, ev.message, "Adult cardioversion should not exceed 200 J", "Red", ev);
                    }
                    else
                    {
                        phys.AddResult(ev.timeStamp, ev.message, "Cardioversion was appropriate for the patient at this time", "Green", ev);
                    }
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Cardioversion was not appropriate at this time", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "NPA")
            {
                if (PlayerPrefs.GetInt("scope_npa") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "The use of nasal airways is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (ev.vitalSign.LOC == "Alert")
                {
                    phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
                }
            }

            else if (ev.eventName == "needle_d")
            {
                if (PlayerPrefs.GetInt("scope_needled") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Needle decompression is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This patient does not require needle decompression", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "OPA")
            {
                if (PlayerPrefs.GetInt("scope_opa") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "The use of oral airways is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (ev.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(ev.timeStamp, ev.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
                }
            }

            else if (ev.eventName == "pelvicbinder")
            {
                if (PlayerPrefs.GetInt("scope_pelvicbinder") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This procedure is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This procedure was not indicated", "Red", ev);
                }
            }

            else if (ev.eventName == "iGel")
            {
                if (PlayerPrefs.GetInt("scope_igel") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "The use of supraglottic airways is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (ev.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Supraglottic airways should not be inserted into patients with an intact gag reflex", "Yellow", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
                }
            }

            else if (ev.eventName == "cric")
            {
                if (PlayerPrefs.GetInt("scope_cric") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "The use of a surgical airway is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This procedure is not indicated", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "CAT")
            {
                if (PlayerPrefs.GetInt("scope_tourniquet") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Tourniquet application is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This procedure was not indicated", "Red", ev);
                }
            }

            else if (ev.eventName == "PacingStarted")
            {
                if (PlayerPrefs.GetInt("scope_pacing") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This procedure is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This procedure was not indicated", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "Vagal")
            {
                if (PlayerPrefs.GetInt("scope_vagal") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This procedure is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This procedure was not indicated", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "pulse_oximeter")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This patient requires pulse oximetry monitoring", "Green", ev);
            }

            else if (ev.eventName == "Obtain BP")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is a reasonable assessment for this patient", "Green", ev);
            }

            else if (ev.eventName == "Palpate" && ev.eventTarget == "Chest")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is a reasonable assessment for this patient", "Green", ev);
            }

            else if (ev.eventName == "Inspect" && ev.eventTarget == "Chest")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is a reasonable assessment for this patient", "Green", ev);
            }

            else if (ev.eventName == "Auscultate" && ev.eventTarget == "Chest")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is a reasonable assessment for this patient", "Green", ev);
            }

            else if (ev.eventName == "spineboard")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This procedure was not indicated", "Red", ev);
            }
            else if (ev.eventName == "cervical_collar")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This procedure was not indicated", "Red", ev);
            }

            else if (ev.eventName == "Nasal Cannula")
            {
                // Judged on the SpO2 recorded with the event: above 92 gives only a Yellow prompt.
                if (ev.vitalSign.spo2 > 92)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Consider if supplemental oxygen is necessary for this patient", "Yellow", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "It is reasonable to provide supplemental oxygen to this patient", "Green", ev);
                }
            }
            else if (ev.eventName == "NRB")
            {
                if (ev.vitalSign.spo2 > 92)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Consider if supplemental oxygen is necessary for this patient", "Yellow", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "It is reasonable to provide supplemental oxygen to this patient", "Green", ev);
                }
            }

            else if (ev.eventName == "cpr_continuous" || ev.eventName == "cpr_thirtytotwo")
            {
                // CPR counts as critical whenever the heart rate recorded with the event was
                // nonzero.
                if (ev.vitalSign.heartRate != 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This patient does not require CPR", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
                }
            }

            else if (ev.eventName == "Activated Charcoal")
            {
                if (PlayerPrefs.GetInt("scope_activatedcharcoal") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Activated charcoal administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVAdenosine")
            {
                if (PlayerPrefs.GetInt("scope_adenosine_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Adenosine administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IMAdenosine")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is not an appropriate route to administer this medication", "Red", ev);
                criticalError = true;
            }

            else if (ev.eventName == "AlbuterolAdded")
            {
                if (PlayerPrefs.GetInt("scope_albuterol_inhaled") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Albuterol administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVAmiodarone")
            {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Amiodarone administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "AmiodaroneInfusion")
            {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Amiodarone administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IMAmiodarone")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is not an appropriate route to administer this medication", "Red", ev);
                criticalError = true;
            }

            else if (ev.eventName == "ASA")
            {
                // Set before the scope check, so any ASA event satisfies the final ASA check, even
                // one graded out of scope.
                aspirin = true;
                if (PlayerPrefs.GetInt("scope_asa_oral") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Oral ASA administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    if (oralMeds.ContainsKey("ASA"))
                    {
                        oralMeds["ASA"] += ev.eventDose;
                    }
                    else
                    {
                        oralMeds.Add("ASA", ev.eventDose);
                    }
                    // CheckIfBefore answers for the first ASA in the list, so every later dose
                    // inherits whether allergies were asked before that first one.
                    if (CheckIfBefore(eventsList, "Allergies", "ASA") == false)
                    {
                        phys.AddResult(ev.timeStamp, ev.message, "Check the patient's allergy status prior to administering any medication", "Red", ev);
                        criticalError = true;
                    }
                    else if (oralMeds["ASA"] < 160)
                    {
                        // Totals under 160 get a Green result without a note. Exactly 160, 240 and
                        // 320 are named as appropriate, and anything above 320 is critical.
                        phys.AddResult(ev.timeStamp, ev.message, null, "Green", ev);
                    }
                    else if (oralMeds["ASA"] == 160f)
                    {
                        phys.AddResult(ev.timeStamp, ev.message + " (Total dose: " + oralMeds["ASA"].ToString() + " mg)", oralMeds["ASA"].ToString() + " mg is an appropriate ASA dose for this patient", "Green", ev);
                    }
                    else if (oralMeds["ASA"] == 240f)
                    {
                        phys.AddResult(ev.timeStamp, ev.message + " (Total dose: " + oralMeds["ASA"].ToString() + " mg)", oralMeds["ASA"].ToString() + " mg is an appropriate ASA dose for this patient", "Green", ev);
                    }
                    else if (oralMeds["ASA"] == 320f)
                    {
                        phys.AddResult(ev.timeStamp, ev.message + " (Total dose: " + oralMeds["ASA"].ToString() + " mg)", oralMeds["ASA"].ToString() + " mg is an appropriate ASA dose for this patient", "Green", ev);
                    }
                    else if (oralMeds["ASA"] > 320)
                    {
                        phys.AddResult(ev.timeStamp, ev.message + " (Total dose: " + oralMeds["ASA"].ToString() + " mg)", oralMeds["ASA"].ToString() + " mg exceeds the appropriate ASA dose for this patient", "Red", ev);
                        criticalError = true;
                    }
                }
            }

            else if (ev.eventName == "IVAtropine")
            {
                if (PlayerPrefs.GetInt("scope_atropine_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Atropine administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IMAtropine")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is not an appropriate route to administer this medication", "Red", ev);
                criticalError = true;
            }

            else if (ev.eventName == "IVCalcium Chloride")
            {
                if (PlayerPrefs.GetInt("scope_calciumchloride_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Calcium chloride administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IMCalcium Chloride")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is not an appropriate route to administer this medication", "Red", ev);
                criticalError = true;
            }

            else if (ev.eventName == "IVCeftriaxone" || ev.eventName == "IMCeftriaxone")
            {
                if (PlayerPrefs.GetInt("scope_ceftriaxone_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Ceftriaxone administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "iv_d5w" || ev.eventName == "iv_d5w_250")
            {
                if (PlayerPrefs.GetInt("scope_d5w") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "D5W administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "", "Info", ev);
                }
            }

            else if (ev.eventName == "Dextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_oral") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Dextrose administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVDextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "IV Dextrose administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVDimenhydrinate" || ev.eventName == "IMDimenhydrinate")
            {
                if (PlayerPrefs.GetInt("scope_dimenhydrinate_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Dimenhydrinate administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (CheckIfBefore(eventsList, "Allergies", ev.eventName) == false)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Check the patient's allergy status prior to administering any medication", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "It is reasonable to treat this patient with dimenhydrinate", "Green", ev);
                }
            }

            else if (ev.eventName == "IVDiphenhydramine" || ev.eventName == "IMDiphenhydramine")
            {
                if (PlayerPrefs.GetInt("scope_diphenhydramine_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Diphenhydramine administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (CheckIfBefore(eventsList, "Allergies", ev.eventName) == false)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Check the patient's allergy status prior to administering any medication", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "iv_dopamine")
            {
                if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Dopamine administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVEpinephrine")
            {
                if (PlayerPrefs.GetInt("scope_epi_ivpush") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "IV epinephrine administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IMEpinephrine")
            {
                if (PlayerPrefs.GetInt("scope_epi_im") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "IM epinephrine administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVFentanyl" || ev.eventName == "IMFentanyl")
            {
                if (PlayerPrefs.GetInt("scope_fentanyl_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Fentanyl administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (CheckIfBefore(eventsList, "Allergies", ev.eventName) == false)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Check the patient's allergy status prior to administering any medication", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "It is reasonable to treat this patient with fentanyl", "Green", ev);
                }
            }

            else if (ev.eventName == "IMGlucagon")
            {
                if (PlayerPrefs.GetInt("scope_glucagon_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Glucagon administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVHaloperidol" || ev.eventName == "IMHaloperidol")
            {
                if (PlayerPrefs.GetInt("scope_haloperidol_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Haloperidol administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "AtroventAdded")
            {
                if (PlayerPrefs.GetInt("scope_atrovent_inhaled") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Ipratropium bromide administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVKetamine" || ev.eventName == "IMKetamine")
            {
                if (PlayerPrefs.GetInt("scope_ketamine_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Ketamine administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "iv_ringers")
            {
                if (PlayerPrefs.GetInt("scope_ringers") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Lactated ringers administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "", "Info", ev);
                }
            }

            else if (ev.eventName == "Lorazepam")
            {
                if (PlayerPrefs.GetInt("scope_lorazepam_sl") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Lorazepam administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVMag Sulfate")
            {
                if (PlayerPrefs.GetInt("scope_magsulfate_infusion") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Magnesium sulfate administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IMMag Sulfate")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is not an appropriate route to administer this medication", "Red", ev);
                criticalError = true;
            }

            else if (ev.eventName == "IVMethylprednisolone")
            {
                if (PlayerPrefs.GetInt("scope_solumedrol_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Methylprednisolone administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IMMethylprednisolone")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is not an appropriate route to administer this medication", "Red", ev);
                criticalError = true;
            }

            else if (ev.eventName == "IVMidazolam" || ev.eventName == "IMMidazolam")
            {
                if (PlayerPrefs.GetInt("scope_midazolam_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Midazolam administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVMorphine" || ev.eventName == "IMMorphine")
            {
                if (PlayerPrefs.GetInt("scope_morphine_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Morphine administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (CheckIfBefore(eventsList, "Allergies", ev.eventName) == false)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Check the patient's allergy status prior to administering any medication", "Red", ev);
                    criticalError = true;
                }
                else if (ev.vitalSign.bpSystolic < 100)
                {
                    // Morphine given with a recorded systolic under 100 earns a caution, not a
                    // critical error.
                    phys.AddResult(ev.timeStamp, ev.message, "Use caution when administering morphine to hypotensive patients", "Yellow", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "It is reasonable to treat this patient with morphine", "Green", ev);
                }
            }

            else if (ev.eventName == "IVNaloxone" || ev.eventName == "IMNaloxone")
            {
                if (PlayerPrefs.GetInt("scope_naloxone_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Naloxone administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (CheckIfBefore(eventsList, "IMFentanyl", ev.eventName) == false &&
                        CheckIfBefore(eventsList, "IVFentanyl", ev.eventName) == false &&
                        CheckIfBefore(eventsList, "IMMorphine", ev.eventName) == false &&
                        CheckIfBefore(eventsList, "IVMorphine", ev.eventName) == false)
                {
                    // Red but not critical when no IV or IM fentanyl or morphine event comes
                    // before the first naloxone event of this name.
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
                }
            }

            else if (ev.eventName == "Nitroglycerin Spray")
            {
                // Set before grading, so any nitro event cancels the final nitro suggestion. The
                // checks stop at the first failure, in order: scope, recorded systolic under 100,
                // then no blood pressure, allergy or medication check before the first nitro
                // event. Passing all of them still adds a Yellow IV reminder if no IV or IO event
                // has been seen yet.
                nitro = true;
                if (PlayerPrefs.GetInt("scope_nitro_sl") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Sublingual nitroglycerin administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else if (ev.vitalSign.bpSystolic < 100)
                {
                    // Uses the systolic recorded with this event, not the current value.
                    phys.AddResult(ev.timeStamp, ev.message, "Contraindiction: Blood pressure below 100 mmHg systolic", "Red", ev);
                    criticalError = true;
                }
                else if (CheckIfBefore(eventsList, "Obtain BP", "Nitroglycerin Spray") == false)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "The patient's blood pressure should be obtained prior to administering nitroglycerin spray", "Red", ev);
                    criticalError = true;
                }
                else if (CheckIfBefore(eventsList, "Allergies", "Nitroglycerin Spray") == false)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Check the patient's allergy status prior to administering any medication", "Red", ev);
                    criticalError = true;
                }
                else if (CheckIfBefore(eventsList, "Medications", "Nitroglycerin Spray") == false)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Prior to nitroglycerin administration, check that the patient has not taken any incompatible medications", "Red", ev);
                    criticalError = true;
                }
                else if (ivAttempted == false && PlayerPrefs.GetInt("scope_iv") == 1)
                {
                    phys.AddResult("-----", "IV Access", "Consider establishing IV access prior to nitroglycerin administration", "Yellow", null);
                    phys.AddResult(ev.timeStamp, ev.message, "It is reasonable to treat this patient with nitroglycerin spray", "Green", ev);
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "It is reasonable to treat this patient with nitroglycerin spray", "Green", ev);
                }
            }
            else if (ev.eventName == "IVNorepinephrine" || ev.eventName == "IMNorepinephrine")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is not an appropriate route to deliver this medication", "Red", ev);
                criticalError = true;
            }

            else if (ev.eventName == "iv_saline" || ev.eventName == "iv_saline_100")
            {
                if (PlayerPrefs.GetInt("scope_saline") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Normal saline administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "", "Info", ev);
                }
            }

            else if (ev.eventName == "IMOxytocin")
            {
                if (PlayerPrefs.GetInt("scope_oxytocin_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Oxytocin administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVOxytocin")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is not an appropriate route to administer this medication", "Red", ev);
                criticalError = true;
            }

            else if (ev.eventName == "IVRocuronium")
            {
                if (PlayerPrefs.GetInt("scope_rocuronium_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Rocuronium administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IMRocuronium")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is not an appropriate route to administer this medication", "Red", ev);
                criticalError = true;
            }

            else if (ev.eventName == "SalbutamolAdded")
            {
                if (PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Salbutamol administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVSodium Bicarbonate")
            {
                if (PlayerPrefs.GetInt("scope_sodiumbicarb_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Sodium bicarbonate administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IVSuccinylcholine")
            {
                if (PlayerPrefs.GetInt("scope_succinylcholine_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Succinylcholine administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IMSuccinylcholine")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is not an appropriate route to administer this medication", "Red", ev);
                criticalError = true;
            }

            else if (ev.eventName == "IVThiamine")
            {
                if (PlayerPrefs.GetInt("scope_thiamine_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "Thiamine administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else if (ev.eventName == "IMThiamine")
            {
                phys.AddResult(ev.timeStamp, ev.message, "This is not an appropriate route to administer this medication", "Red", ev);
                criticalError = true;
            }

            else if (ev.eventName == "IVTXA" || ev.eventName == "IMTXA")
            {
                if (PlayerPrefs.GetInt("scope_txa_inj") == 0)
                {
                    phys.AddResult(ev.timeStamp, ev.message, "TXA administration is outside of your defined scope of practice", "Red", ev);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(ev.timeStamp, ev.message, "This medication is not appropriate for this patient", "Red", ev);
                    criticalError = true;
                }
            }

            else
            {
                phys.AddResult(ev.timeStamp, ev.message, null, "Info", ev);
            }
        }

        // Critical unless PainStart came after ScenarioStart and at least one of RatePain or
        // DescribePain did too. CheckIfAfter returns false when the later event is missing.
        if (CheckIfAfter(eventsList, "ScenarioStart", "PainStart") == false || (CheckIfAfter(eventsList, "ScenarioStart", "RatePain") == false && CheckIfAfter(eventsList, "ScenarioStart", "DescribePain") == false))
        {
            phys.AddResult("-----", "Patient History", "It is critical to obtain further information regarding the pain that this patient is experiencing", "Red", null);
            criticalError = true;
        }
        // Missing care is reported only where the scope flag is exactly 1.
        if (twelveLeadECG == false && PlayerPrefs.GetInt("scope_12lead") == 1)
        {
            phys.AddResult("-----", "12 Lead ECG", "A 12 lead ECG should be obtained in patients with suspected cardiac chest pain", "Red", null);
            criticalError = true;
        }
        if (ivAttempted == false && PlayerPrefs.GetInt("scope_iv") == 1)
        {
            phys.AddResult("-----", "IV Access", "This patient requires IV access", "Red", null);
            criticalError = true;
        }
        // ASA is not required when the rolled allergy is aspirin.
        if (aspirin == false && PlayerPrefs.GetInt("scope_asa_oral") == 1 && allergy != "aspirin")
        {
            phys.AddResult("-----", "ASA", "Patients with chest pain of a suspected cardiac origin should receive 160-325 mg of oral ASA", "Red", null);
            criticalError = true;
        }
        if (nitro == false && PlayerPrefs.GetInt("scope_nitro_sl") == 1)
        {
            // Nitro is suggested only if no recorded event had a systolic under 100, and leaving
            // it out is never critical.
            bool hypotensive = false;
            foreach (RecordedEvent ev in eventsList)
            {
                if (ev.vitalSign.bpSystolic < 100)
                {
                    hypotensive = true;
                }
            }
            if (hypotensive == false)
            {
                phys.AddResult("-----", "Nitroglycerin", "Consider administering nitroglycerin spray to patients experiencing cardiac chest pain", "Yellow", null);
            }
        }

        // The critical error is reported once, after every result has been added and before the
        // upload.
        if (criticalError == true)
        {
            phys.CriticalError();
        }

        phys.UploadResults();
    }
    /// <summary>
    /// Walks to the first event named afterEvent and returns true only if comparisonEvent appeared
    /// at or before it; if afterEvent never occurs the answer is false. For [ScenarioStart,
    /// Allergies, PainStart], ScenarioStart then PainStart gives true.
    /// </summary>
    private bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, string afterEvent)
    {
        bool containsEvent = false;

        foreach (RecordedEvent ev in eventsList)
        {
            if (ev.eventName == comparisonEvent)
            {
                containsEvent = true;
            }

            if (ev.eventName == afterEvent)
            {
                if (containsEvent == true)
                {
                    return true;
                }

                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// Same walk, but it stops at one specific event instance. The object casts compare references,
    /// so any == overload on RecordedEvent is bypassed.
    /// </summary>
    private bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, RecordedEvent afterEvent)
    {
        bool containsEvent = false;

        foreach (RecordedEvent ev in eventsList)
        {
            if (ev.eventName == comparisonEvent)
            {
                containsEvent = true;
            }

            if ((object)ev == (object)afterEvent)
            {
                if (containsEvent == true)
                {
                    return true;
                }

                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// Starts counting at one specific event instance, matched by reference, and returns true if
    /// any event named afterEvent comes after it. Unlike the other two overloads, an afterEvent
    /// seen earlier does not stop the walk.
    /// </summary>
    private bool CheckIfAfter(List<RecordedEvent> eventsList, RecordedEvent comparisonEvent, string afterEvent)
    {
        bool containsEvent = false;

        foreach (RecordedEvent ev in eventsList)
        {
            if ((object)ev == (object)comparisonEvent)
            {
                containsEvent = true;
            }

            if (ev.eventName == afterEvent)
            {
                if (containsEvent == true)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Returns whether beforeEvent occurs ahead of the first event named comparisonEvent; later
    /// occurrences are never examined. It throws when comparisonEvent is absent, so callers pass
    /// the name of the event being graded or one already known to be in the list.
    /// </summary>
    private bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        bool containsEvent = false;

        foreach (RecordedEvent ev in eventsList)
        {
            if (ev.eventName == beforeEvent)
            {
                containsEvent = true;
            }

            else if (ev.eventName == comparisonEvent)
            {
                if (containsEvent == true)
                {
                    return true;
                }

                return false;
            }
        }

        throw new System.Exception("Comparison event not found in CheckIfBefore");
    }
}
