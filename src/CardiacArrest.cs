/*
 * Simulates a cardiac-arrest patient by driving the shared Physiology component held in phys.
 * InitializeScenario must run once, after Awake. It randomises the history, picks a starting
 * rhythm, sets the epinephrine doses, shocks and amiodarone amount that return of circulation
 * needs, and adds baseline vitals to phys.patientData. SimulatePhysiology runs each tick: it
 * recomputes vitals from those baselines, the drug list and applied items, then calls CheckROSC
 * and raises missed-treatment events. Defibrillate and MedicationGiven advance the counters that
 * CheckROSC compares. Rhythm methods fill ecgData for GetECGData, and EvaluateScenario grades the
 * recorded events by their order and uploads the results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour that must sit on the same GameObject as Physiology and an IScene component,
/// because both are fetched with GetComponent rather than searched for. Most patient state lives in
/// phys; the fields here keep the baselines, counters and timers that phys does not hold.
/// </summary>
public class CardiacArrest : MonoBehaviour, IScenario
{
    //Holds Scene Script information
    private IScene sceneScript;

    //Holds Physiology information
    public Physiology phys;
    /// <summary>
    /// Found scene-wide with FindObjectOfType in Awake, unlike the monitor fetched from
    /// phys.appliedItems in NSR, SVT, Cardiovert, Defibrillate and Adenosine. The arrest and sinus
    /// rhythm methods write thirdDegreeBlock on it, and Pacing reads calculatedHR.
    /// InitializeScenario calls a rhythm method, so such an object must already exist in the scene
    /// before it runs.
    /// </summary>
    private LifePakApplied lifepak;

    //Local Variables
    private string scenarioType;
    /// <summary>
    /// Set only by ETT() when an intubation attempt fails; EvaluateScenario grades a "cric" event
    /// as the yellow alternative only when this is true. The scenarioType field above is fixed in
    /// InitializeScenario to Asystole, PEA, VTach or CoarseVF. It is not updated when BLSTimer or
    /// Code changes the displayed rhythm, so the missed-shock timer and the grading keep following
    /// the starting rhythm.
    /// </summary>
    private bool ettFailed = false;
    private float weight = 0;
    private float respRate = 0;
    /// <summary>
    /// Holds the respiratory rate saved when paralysis begins, so that CalculateParalyzed can put
    /// it back when paralysis ends. It stays 0 until a paralysing dose is first detected.
    /// </summary>
    private float paralysisRespRate;
    private int heartRate = 0;
    private float spo2 = 0f;
    private int etco2 = 0;
    /// <summary>
    /// Ceiling for EtCO2 before return of circulation: GetETCO2 clamps the base value plus the
    /// oxygen-reserve bonus to it. It is drawn in InitializeScenario as Random.Range(etco2, 20), so
    /// with etco2 at 11 it lands between 11 and 19.
    /// </summary>
    private int maxEtco2 = 0;
    private float temperature = 0f;
    private float glucose = 0f;
    private int bpSystolic = 0;
    private int bpDiastolic = 0;
    private int pulsePressure = 0;
    public int painScale;
    public int nausea = 0;
    public bool soiledAirway;
    public int sedationLevel = 0;
    private string allergy;
    private int avBlockRatio = 0;
    /// <summary>
    /// Gate for Vagal(): the carotid massage coroutine starts only while this is true. The flag is
    /// cleared when a massage starts and set back to true when CarotidMassage finishes, so two
    /// massages cannot run at once.
    /// </summary>
    private bool vagalEffective = false;
    /// <summary>
    /// Failure weight for IV(): an attempt at a listed site succeeds when Random.Range(0,100)
    /// exceeds it. It is drawn from 2 to 49, so a value of 30 lets 69 of the 100 possible rolls (31
    /// to 99) succeed.
    /// </summary>
    private int ivEffectiveness = 0;
    private float lowGlugoseLevel = 0f;
    /// <summary>
    /// Adenosine compares the metabolised dose against this value; above it the monitor shows a
    /// brief asystole. It is drawn with the float Random.Range(2f, 7f), so both ends of the range
    /// are possible.
    /// </summary>
    public float adenosineThreshold = 0f;
    public int oxygenSatUnresponsive = 0;
    private bool atropineEffective = false;
    /// <summary>
    /// Built as the last step of InitializeScenario from the scene's dispatch location, the cross
    /// streets and the patient age. GetDispatch returns it unchanged.
    /// </summary>
    public string dispatchInfo;
    private bool rhythmConverted = false;

    //Treatment dictionary
    private Dictionary<string, string> patientData = new Dictionary<string, string>();
    /// <summary>
    /// Body-part text keyed by names such as "male_chest". InitializeScenario replaces this and
    /// inspectData wholesale, and CPR() later overwrites only the chest entries. Palpate and
    /// Inspect index directly, so an unknown key throws KeyNotFoundException. The patientData
    /// dictionary declared above is separate from phys.patientData, which is the one every
    /// calculation reads.
    /// </summary>
    private Dictionary<string, string> palpateData = new Dictionary<string, string>();
    private Dictionary<string, string> inspectData = new Dictionary<string, string>();
    /// <summary>
    /// Keyed by rhythm name, lead name (LeadI to V6, aVR, aVL, aVF) and report fields (PR, QRS, QT,
    /// Axes, Interpretation1 and Interpretation2). The rhythm methods share the lead and report
    /// keys, so those keys hold whatever the most recent rhythm method wrote.
    /// </summary>
    private Dictionary<string, string> ecgData = new Dictionary<string, string>();
    /// <summary>
    /// Names of pump infusions already logged, so PumpMedication records one start event per drug
    /// for the whole scenario even if the pump is set again.
    /// </summary>
    private List<string> infusionsList = new List<string>();
    public float iTime = 1f;
    public float eTime = 2f;
    /// <summary>
    /// Local copy of the rhythm name; the rhythm methods set both this and phys.currentRhythm.
    /// Adenosine changes only phys.currentRhythm. InitializeScenario copies this value to phys
    /// after the starting rhythm method has run.
    /// </summary>
    public string currentRhythm = "NSR";
    private int avBlock = 1;
    /// <summary>
    /// Counters that CheckROSC compares with the epidosesToROSC, ShocksToROSC and
    /// antiarrythmicsToROSC targets. epiGiven and shocksGiven count events. antiarrythmicsGiven
    /// sums amiodarone doses, so a target of 350 needs, for example, 300 followed by 150.
    /// </summary>
    private int epiGiven = 0;
    private int shocksGiven = 0;
    private float antiarrythmicsGiven = 0;

    /// <summary>
    /// Latched true once by CheckROSC and not cleared afterwards. It switches GetETCO2 to its
    /// rate-based branch, stops the late-treatment checks in SimulatePhysiology and keeps CheckROSC
    /// from granting circulation twice. EvaluateScenario reads it for the post-ROSC critical items.
    /// </summary>
    private bool roscAchieved = false;
    //Time of the last defibrillation
    private float shockTimer = 0;
    //Time of the last epinephrine administration
    private float epiTimer = 180;
    //Time of the last pulse check
    private float pulsecheckTimer = 120;
    /// <summary>
    /// The three timers above hold the Time.time of the last matching action. shockTimer starts at
    /// 0, which Defibrillate reads as "no earlier shock"; epiTimer starts at 180 and
    /// pulsecheckTimer at 120. These flags latch each missed-treatment event: once
    /// SimulatePhysiology raises one, it is not raised again until the matching action clears the
    /// flag. With no pulse check at all, the first missed-check event fires once Time.time passes
    /// 300.
    /// </summary>
    private bool latePulse = false;
    private bool lateShock = false;
    private bool lateEpi = false;

    //Voice and question dictionaries
    private string question_WhatHappened;
    /// <summary>
    /// The question_ fields are the plain-text answers that Question returns; several are first
    /// randomised and then replaced near the end of InitializeScenario.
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

    //Secondary Variables
    public string upper_left_inspiration = "normal_inspiration";
    /// <summary>
    /// Default sounds for the eight auscultation zones. InitializeScenario copies them into
    /// phys.lungSounds with Dictionary.Add, which throws on an existing key, so the copy can run
    /// only once per Physiology.
    /// </summary>
    public string upper_right_inspiration = "normal_inspiration";
    public string lower_left_inspiration = "normal_inspiration";
    public string lower_right_inspiration = "normal_inspiration";
    public string upper_left_expiration = "normal_expiration";
    public string upper_right_expiration = "normal_expiration";
    public string lower_left_expiration = "normal_expiration";
    public string lower_right_expiration = "normal_expiration";
    /// <summary>
    /// GetLOC returns this field, not phys.LOC. CalculateLOC uses it as a limit: the computed level
    /// cannot be more alert than this field. CheckROSC sets it to "Unresponsive", after which
    /// CalculateLOC reports Unresponsive on every tick.
    /// </summary>
    public string LOC = "Pain";
    /// <summary>
    /// Sedation-score thresholds copied to phys.patientData. CalculateLOC drops the level to Pain
    /// when the summed score reaches dissociationSedation (4), and to Unresponsive when it reaches
    /// fullSedation (9).
    /// </summary>
    public float dissociationSedation = 4f;
    public float fullSedation = 9f;
    public float painMedEffectiveness = 3f;
    public float painMedNausea = 1f;
    public float oxygenEffectiveness = 1f;
    public float antiemeticEffectiveness = 5f;
    /// <summary>
    /// Copied as "fluidfactor". CalculateBloodPressure adds phys.ivFluid times this value, capped
    /// at 25, so 500 of fluid raises systolic pressure by 10.
    /// </summary>
    public float fluidFactor = 0.02f;
    /// <summary>
    /// Oxygen reserve drained on each CalculateOxygenSaturation call. With 30:2 CPR applied the
    /// drain is oxygenReserveFactor/2 in integer division, so the default 2 becomes 1.
    /// </summary>
    public int oxygenReserveFactor = 2;
    /// <summary>
    /// Starting and maximum oxygen reserve. Below 100, the reserve scales SpO2 linearly. It also
    /// drives the hypoxic heart-rate rise and adds to EtCO2 before return of circulation. It must
    /// exceed 70 for CheckROSC to succeed.
    /// </summary>
    public int oxygenReserve = 10;
    public int maxOxygenReserve = 120;
    /// <summary>
    /// Baseline pulse presence per site. CalculateBloodPressure copies these to phys only while
    /// systolic pressure is high enough for that site, and writes false below each cut-off. They
    /// therefore set the upper bound on which pulses can be felt.
    /// </summary>
    public bool pulsePresent_Neck {get;set;} = true;
    public bool pulsePresent_WristLeft {get;set;} = true;
    public bool pulsePresent_WristRight {get;set;} = true;
    public bool pulsePresent_LegUpperLeft {get;set;} = true;
    public bool pulsePresent_LegUpperRight {get;set;} = true;
    public bool pulsePresent_FootLeft {get;set;} = true;
    public bool pulsePresent_FootRight {get;set;} = true;

    /// <summary>
    /// Runs before InitializeScenario, which dereferences phys on its first line, so Physiology
    /// must already be on this GameObject.
    /// </summary>
    void Awake()
    {
        phys = GetComponent<Physiology>();
        lifepak = FindObjectOfType<LifePakApplied>();
    }

    /// <summary>
    /// Builds one random patient, and the order of steps matters. The starting rhythm method runs
    /// before the vitals block, so currentRhythm is already set when it is copied to phys. The
    /// fixed answers near the end overwrite parts of the randomised history. Every phys.patientData
    /// and phys.lungSounds entry is added with Add, so a second call on the same Physiology throws
    /// ArgumentException.
    /// </summary>
    public void InitializeScenario()
    {
        phys.scenarioName = "CardiacArrest";

        // The IScene is looked up here rather than in Awake. It supplies the location and
        // doing-start answers, the clothing indices, and the dispatch location and cross streets.
        sceneScript = (IScene)GetComponent(typeof(IScene));

        //Allergies
        string[] allergies = {
            "penicillin", "bees", "morphine", "aspirin", "ibuprofen", "peanuts", "shellfish", "sulfa drugs"
        };
        // Random.Range with int arguments excludes its maximum, so randomInt runs from 0 to 7 and
        // indexes one of the eight allergies.
        int randomInt = Random.Range(0,allergies.Length);
        if (randomInt == allergies.Length)
        {
            voice_Allergies = "no";
            question_Allergies = "No";
            allergy = null;
        }
        else
        {
            // The voice form joins segments with "|" while the question form uses spaces. allergy
            // keeps the bare name so that the meal choice below can avoid a food that contradicts
            // it.
            voice_Allergies = "I am allergic to" + "|" + allergies[randomInt];
            question_Allergies = "I am allergic to " + allergies[randomInt];
            allergy = allergies[randomInt];
        }

        //Location
        voice_Location = sceneScript.VoiceLocation(true);
        question_Location = sceneScript.VoiceLocation(false);

        //Pain Start
        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        question_DoingStart = sceneScript.VoiceDoingStart(false);

        //Oral Intake
        string[] pastOralIntake = {
            "5", "10", "15", "20", "30", "40"
        };
        randomInt = Random.Range(0,pastOralIntake.Length);
        string lastMeal = pastOralIntake[randomInt];

        //Age
        phys.patientData.Add("patientAge", Random.Range(35,70));

        // Drawn from 2 to 49; see the field comment for how IV() turns it into a success rate.
        ivEffectiveness = Random.Range(2,50);

        //Oral Intake
        randomInt = Random.Range(0,6);
        // randomInt comes from Random.Range(0,6), which gives 0 to 5, so the final else covers the
        // value 5. These oral-intake answers are replaced by the fixed answer later in
        // InitializeScenario.
        if (randomInt == 0)
        {
            voice_OralIntake = "I drank" + "|" + "coffee" + "|" + (1) + "|" + "hour" + "|" + "ago";
            question_OralIntake = "I drank coffee 1 hour ago";
        }
        else if (randomInt == 1)
        {
            voice_OralIntake = "I drank" + "|" + "juice" + "|" + 30 + "|" + "minutes" + "|" + "ago";
            question_OralIntake = "I drank juice 30 minutes ago";
        }
        else if (randomInt == 2)
        {
            // The voice form speaks 45 as the separate segments "40" and "5", the same
            // tens-then-units split that QuestionVoice builds for weight and age.
            voice_OralIntake = "I drank" + "|" + "water" + "|" + "40" + "|" + ("5") + "|" + "minutes" + "|" + "ago";
            question_OralIntake = "I drank water 45 minutes ago";
        }
        else if (randomInt == 3)
        {
            voice_OralIntake = "I ate" + "|" + "salad" + "|" + (1) + "|" + "hour" + "|" + "ago";
            question_OralIntake = "I ate salad 1 hour ago";
        }
        else if (randomInt == 4)
        {
            voice_OralIntake = "I ate" + "|" + "candy" + "|" + (3) + "|" + "hours" + "|" + "ago";
            question_OralIntake = "I ate candy 3 hours ago";
        }
        else
        {
            // A shellfish allergy swaps the lobster meal for chicken, so this answer does not
            // contradict the allergy chosen above.
            if (allergy == "shellfish")
            {
                voice_OralIntake = "I ate" + "|" + "chicken" + "|" + "6" + "|" + "hours" + "|" + "ago";
                question_OralIntake = "I ate chicken 6 hours ago";
            }
            else
            {
                voice_OralIntake = "I ate" + "|" + "lobster" + "|" + (6) + "|" + "hours" + "|" + "ago";
                question_OralIntake = "I ate lobster 6 hours ago";
            }
        }

        // Random.Range(0,100) gives 0 to 99. Values 76–99 (24 values) choose Asystole, 51–75 and
        // 26–50 (25 each) choose PEA and VTach, and 0–25 (26 values) choose CoarseVF.
        randomInt = Random.Range(0, 100);
        if (randomInt > 75)
        {
            scenarioType = "Asystole";
        }
        else if (randomInt > 50)
        {
            scenarioType = "PEA";
        }
        else if (randomInt > 25)
        {
            scenarioType = "VTach";
        }
        else
        {
            scenarioType = "CoarseVF";
        }

        //Medical History
        randomInt = Random.Range(0, 6);
        // randomInt is 0 to 5; values 0 and 5 give no history. The medication is set together with
        // its condition so the two match, though the fixed answers later in InitializeScenario
        // replace both.
        if (randomInt == 1)
        {
            voice_MedicalConditions = "I have" + "|" + "Type I" + "|" + "diabetes";
            question_MedicalConditions = "I have Type I diabetes";
            voice_Medications = "I take" + "|" + "insulin";
            question_Medications = "I take insulin";
        }
        else if (randomInt == 2)
        {
            voice_MedicalConditions = "I have" + "|" + "Type II" + "|" + "diabetes";
            question_MedicalConditions = "I have Type II diabetes";
            voice_Medications = "I take" + "|" + "metformin";
            question_Medications = "I take metformin";
        }
        else if (randomInt == 3)
        {
            voice_MedicalConditions = "I have" + "|" + "asthma";
            question_MedicalConditions = "I have asthma";
            voice_Medications = "I take" + "|" + "ventolin";
            question_Medications = "I take ventolin";
        }
        else if (randomInt == 4)
        {
            voice_MedicalConditions = "I have" + "|" + "heart" + "|" + "problems";
            question_MedicalConditions = "I have heart problems";
            voice_Medications = "I take" + "|" + "rosuvastatin";
            question_Medications = "I take rosuvastatin";
        }
        else
        {
            voice_MedicalConditions = "no";
            question_MedicalConditions = "No";
            voice_Medications = "no";
            question_Medications = "No";
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, so without the "scope_acls" preference
        // each branch takes the basic path. Return of circulation then needs only one or two
        // shocks (Random.Range(1,3)), and for asystole and PEA, BLSTimer later supplies a
        // shockable rhythm for those shocks.
        if (scenarioType == "Asystole")
        {
            if (PlayerPrefs.GetInt("scope_acls") == 0)
            {
                phys.patientData.Add("antiarrythmicsToROSC", 0);
                phys.patientData.Add("epidosesToROSC", 0);
                phys.patientData.Add("ShocksToROSC", Random.Range(1,3));
                // BLSTimer is started before Asystole() here. Asystole does not stop coroutines,
                // so the timer survives the call.
                StartCoroutine(BLSTimer());
            }
            else
            {
                // Under ACLS scope, asystole needs one to three epinephrine doses and no shocks or
                // amiodarone; PEA uses the same targets.
                phys.patientData.Add("epidosesToROSC", Random.Range(1,4));
                phys.patientData.Add("ShocksToROSC", 0);
                phys.patientData.Add("antiarrythmicsToROSC", 0);
            }
            heartRate = 0;
            Asystole();
        }
        else if (scenarioType == "PEA")
        {
            if (PlayerPrefs.GetInt("scope_acls") == 0)
            {
                phys.patientData.Add("antiarrythmicsToROSC", 0);
                phys.patientData.Add("epidosesToROSC", 0);
                phys.patientData.Add("ShocksToROSC", Random.Range(1,3));
            }
            else
            {
                phys.patientData.Add("epidosesToROSC", Random.Range(1,4));
                phys.patientData.Add("ShocksToROSC", 0);
                phys.patientData.Add("antiarrythmicsToROSC", 0);
            }
            // PEA keeps a 40–59 rate in the field, so PEA() writes the bradycardia report. That
            // nonzero rate reaches phys below. As a result, CalculateBloodPressure works from
            // baseline plus drug effects instead of forcing zero, and CalculateOxygenSaturation
            // keeps crediting breaths without CPR. CalculateHeartRate skips PEA and leaves the
            // rate as set.
            heartRate = Random.Range(40, 60);
            PEA();
            // Started after PEA() because PEA() calls StopAllCoroutines, which would cancel a
            // timer started earlier.
            if (PlayerPrefs.GetInt("scope_acls") == 0) StartCoroutine(BLSTimer());
        }
        else if (scenarioType == "VTach")
        {
            if (PlayerPrefs.GetInt("scope_acls") == 0)
            {
                phys.patientData.Add("antiarrythmicsToROSC", 0);
                phys.patientData.Add("epidosesToROSC", 0);
                phys.patientData.Add("ShocksToROSC", Random.Range(1,3));
            }
            else
            {
                // Random.Range(1,3) returns 1 or 2, an even split between the two target sets for
                // a shockable start under ACLS scope.
                randomInt = Random.Range(1,3);
                if (randomInt == 1)
                {
                    // This set makes amiodarone decisive: 100 to 439 of cumulative amiodarone,
                    // plus one epinephrine dose and two shocks. The amount also drives the
                    // antiarrhythmic critical items in EvaluateScenario, where a target above 300
                    // expects both the initial and the follow-up dose.
                    phys.patientData.Add("antiarrythmicsToROSC", Random.Range(100,440));
                    phys.patientData.Add("epidosesToROSC", 1);
                    phys.patientData.Add("ShocksToROSC", 2);
                }
                else
                {
                    // Here amiodarone is not needed: zero to three epinephrine doses and one to
                    // three shocks.
                    phys.patientData.Add("epidosesToROSC", Random.Range(0,4));
                    phys.patientData.Add("ShocksToROSC", Random.Range(1,4));
                    phys.patientData.Add("antiarrythmicsToROSC", 0);
                }
            }
            heartRate = 0;
            VTach();
        }
        else if (scenarioType == "CoarseVF")
        {
            if (PlayerPrefs.GetInt("scope_acls") == 0)
            {
                phys.patientData.Add("antiarrythmicsToROSC", 0);
                phys.patientData.Add("epidosesToROSC", 0);
                phys.patientData.Add("ShocksToROSC", Random.Range(1,3));
            }
            else
            {
                // Same split as the VTach branch, except that the second set below needs at least
                // one epinephrine dose (Random.Range(1,4)).
                randomInt = Random.Range(1,3);
                if (randomInt == 1)
                {
                    phys.patientData.Add("antiarrythmicsToROSC", Random.Range(100,440));
                    phys.patientData.Add("epidosesToROSC", 1);
                    phys.patientData.Add("ShocksToROSC", 2);
                }
                else
                {
                    phys.patientData.Add("epidosesToROSC", Random.Range(1,4));
                    phys.patientData.Add("ShocksToROSC", Random.Range(1,4));
                    phys.patientData.Add("antiarrythmicsToROSC", 0);
                }
            }
            heartRate = 0;
            CoarseVF();
        }

        //Palpate Dictionary
        palpateData = new Dictionary<string, string>()
        {
            {"male_head", "No signs of trauma"},
            {"male_neck", "No signs of trauma, trachea midline, no JVD"},
            {"male_chest", "No signs of trauma"},
            {"male_back", "No signs of trauma"},
            {"male_shoulder_left", "No signs of trauma"},
            {"male_shoulder_right", "No signs of trauma"},
            {"male_spine", "Abdomen soft, no distension noted"},
            {"male_leg_upper_left", "No signs of trauma"},
            {"male_leg_upper_right", "No signs of trauma"},
            {"male_pelvis", "No signs of trauma, pelvis stable"},
            {"male_leg_mid_left", "No signs of trauma"},
            {"male_leg_mid_right", "No signs of trauma"},
            {"male_leg_lower_left", "No signs of trauma, no signs of peripheral edema"},
            {"male_leg_lower_right", "No signs of trauma, no signs of peripheral edema"},
            {"male_foot_left", "No signs of trauma, no signs of peripheral edema"},
            {"male_foot_right", "No signs of trauma, no signs of peripheral edema"},
            {"male_arm_lower_left", "No signs of trauma"},
            {"male_arm_lower_right", "No signs of trauma"},
            {"male_arm_upper_left", "No signs of trauma"},
            {"male_arm_upper_right", "No signs of trauma"},
            {"male_hand_left", "No signs of trauma"},
            {"male_hand_right", "No signs of trauma"}
        };

        //Inspect Dictionary
        inspectData = new Dictionary<string, string>()
        {
            {"male_head", "Skin condition: Pale, cool, clammy. Pupils: 3mm"},
            {"male_neck", "Skin condition: Pale, cool, clammy. Trachea midline, no JVD"},
            {"male_chest", "Skin condition: Pale, cool, clammy"},
            {"male_back", "Skin condition: Pale, cool, clammy"},
            {"male_shoulder_left", "Skin condition: Pale, cool, clammy"},
            {"male_shoulder_right", "Skin condition: Pale, cool, clammy"},
            {"male_spine", "Skin condition: Pale, cool, clammy"},
            {"male_leg_upper_left", "Skin condition: Pale, cool, clammy"},
            {"male_leg_upper_right", "Skin condition: Pale, cool, clammy"},
            {"male_pelvis", "Unremarkable, no priapism"},
            {"male_leg_mid_left", "Skin condition: Pale, cool, clammy"},
            {"male_leg_mid_right", "Skin condition: Pale, cool, clammy"},
            {"male_leg_lower_left", "Skin condition: Pale, cool, clammy"},
            {"male_leg_lower_right", "Skin condition: Pale, cool, clammy"},
            {"male_foot_left", "Skin condition: Pale, cool, clammy"},
            {"male_foot_right", "Skin condition: Pale, cool, clammy"},
            {"male_arm_lower_left", "Skin condition: Pale, cool, clammy"},
            {"male_arm_lower_right", "Skin condition: Pale, cool, clammy"},
            {"male_arm_upper_left", "Skin condition: Pale, cool, clammy"},
            {"male_arm_upper_right", "Skin condition: Pale, cool, clammy"},
            {"male_hand_left", "Skin condition: Pale, cool, clammy"},
            {"male_hand_right", "Skin condition: Pale, cool, clammy"},
        };

        // bpSystolic is still 0 at this point, so pulsePressure starts at 0. CheckROSC later
        // recomputes it from the new systolic pressure.
        pulsePressure = Mathf.RoundToInt(bpSystolic/Random.Range(3f,4f));
        // Rounds to one decimal by scaling by 10, rounding and dividing: 36.234 becomes 362.34,
        // then 362, then 36.2. Glucose on the next line uses the same method.
        temperature = Mathf.Round(Random.Range(35.9f, 36.5f) * 10f) / 10f;
        glucose = Mathf.Round(Random.Range(4f,7f) * 10f) / 10f;
        // The int Random.Range gives 70 to 89. It is stored as a whole-number float, so
        // weight.ToString() has no decimal point, which the digit splitting in QuestionVoice
        // depends on. Drug thresholds throughout scale with this value.
        weight = Random.Range(70, 90);
        // Stored in patientData as "lowGlucoseLevel". CalculateLOC makes the patient unresponsive
        // when glucose falls to this level, although glucose below 2 already does so.
        lowGlugoseLevel = Random.Range(1.2f,1.9f);

        phys.weight = weight;

        // Shirt, pants and shoes each get an independent GetClothing call, so they can differ.
        phys.intShirt = sceneScript.GetClothing();
        phys.intPants = sceneScript.GetClothing();
        phys.intShoes = sceneScript.GetClothing();

        int[] hairList = {0,2,3,4,5,6,7,8,9};
        // Random.Range(0,9) gives 0 to 8, matching the nine entries in hairList. The skin choice
        // below likewise uses 0 to 5 for its six entries.
        randomInt = Random.Range(0,9);
        int hairColour = hairList[randomInt];
        phys.intHair = hairColour;

        randomInt = Random.Range(0,6);
        hairList = new int[] {4,5,6,7,8,9};
        phys.intSkin = hairList[randomInt];

        adenosineThreshold = Random.Range(2f, 7f);

        // Baseline SpO2 of 10 to 29. CalculateOxygenSaturation scales it by the oxygen reserve
        // each tick, and CheckROSC raises it to 94–99.
        spo2 = Random.Range(10, 30);
        etco2 = Random.Range(9, 14);
        maxEtco2 = Random.Range(etco2, 20);

        // painScale from 3 to 8 becomes the baseline that CalculatePain subtracts relief from.
        // Pacing restores phys to this value when pacing stops.
        painScale = Random.Range(3,9);

        // Breathing and pressure are zeroed before the copy to phys, so every baseline below
        // starts the patient in arrest.
        respRate = 0;
        bpSystolic = 0;
        bpDiastolic = 0;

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
        phys.pacingThreshold = Random.Range(70,100);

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

        // Each Add throws if the key already exists, so these entries must not already be in
        // phys.patientData. Most are baselines or tuning values that the Calculate methods read
        // back each tick. heartRate, bpSystolic and spo2 are the baselines that CheckROSC later
        // overwrites.
        phys.patientData.Add("initialPosition", 1);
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
        phys.patientData.Add("nitroRelief", 4);
        phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);
        phys.patientData.Add("nausea", nausea);
        phys.patientData.Add("painMedNausea", painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);
        phys.patientData.Add("fluidfactor", fluidFactor);
        phys.patientData.Add("breathEffectiveness", 10);
        phys.patientData.Add("bvmEffectiveness", 10);
        // CalculateLOC makes the patient unresponsive at an SpO2 of 82 or lower, which is well
        // above the 10 to 29 arrest baseline.
        phys.patientData.Add("oxygenSatUnresponsive", 82);
        phys.patientData.Add("spo2TachycardiaFactor", 1);
        phys.patientData.Add("oxygenReserveLimit", Random.Range(1,40));
        phys.patientData.Add("spo2Strength", Random.Range(70,99));
        phys.patientData.Add("vagalBPDrop", 0);
        phys.patientData.Add("vagalPulseDrop", 0);
        phys.patientData.Add("peepMultiplier", 0);
        // CalculateEndTidal halves the EtCO2 reading once the applied tube's depth reaches
        // maxTubeDepth (25).
        phys.patientData.Add("maxTubeDepth", 25);
        phys.patientData.Add("minTubeDepth", 21);
        // BPPain (74) and BPUnresponsive (60) are the systolic cut-offs CalculateLOC uses: at or
        // below 74 the level falls to Pain, and at or below 60 to Unresponsive. A systolic of 0
        // during arrest therefore gives Unresponsive.
        phys.patientData.Add("BPPain", 74);
        phys.patientData.Add("BPUnresponsive", 60);
        // Written with the indexer instead of Add, so this line overwrites any existing value
        // rather than throwing.
        phys.patientData["svtLimit"] = 200;

        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);

        // The indexer overwrites, so these volumes are reset to 100 even if Physiology already has
        // entries.
        phys.lungVolume["lungUpperLeft"] = 100;
        phys.lungVolume["lungUpperRight"] = 100;
        phys.lungVolume["lungLowerLeft"] = 100;
        phys.lungVolume["lungLowerRight"] = 100;
        phys.lungVolume["heart"] = 100;
        phys.lungVolume["stomach"] = 100;

        // Waveforms are stored as comma-separated sample lists and handed out unchanged by
        // GetECGData. Of the entries set here (NSR, Shock, cpr, the Paced variants and others),
        // the rhythm methods rewrite only NSR and Asystole, each under its own key.
        ecgData["NSR"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
        ecgData["SinusTach"] = "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.212,-0.17,-0.03,0.065,0.075,0.068,-0.028,-0.052";
        ecgData["Shock"] = "0.00,0.00,2.00,2.00,2.00,2.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
        ecgData["Agonal"] = "0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04";
        ecgData["AFlutter"] = "0.065,0.075,0.068,-0.028";
        ecgData["PacedBeat"] = "1.5,-1.5,0,-0.037,-0.327,-0.614,-0.752,-0.568,-0.344,-0.136,0.080QRS,0.111,0.131,0.164,0.217,0.273,0.326,0.461,0.498,0.489,0.474,0.399,0.309,0.235,0.162,0.098,0.036,0.018,0.029,0.041,0.033,0.023,-0.003,-0.025,-0.031,-0.031";
        ecgData["cpr"] = "0.034,0.069,0.103,0.143,0.184,0.252,0.340,0.433,0.495,0.535,0.565,0.578,0.591,0.604,0.617,0.630QRS,0.641,0.647,0.641,0.631,0.620,0.590,0.560,0.510,0.280,0.137,0.015,-0.057";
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

        // These fixed answers replace the randomised oral intake, medications, conditions,
        // doing-start and location answers chosen above, so Question and QuestionVoice return
        // these. Only the allergy answer keeps its random value.
        voice_WhatHappened = "I|don't know";
        voice_Symptoms = "my|chest|hurts";
        voice_SymptomsStart = "I|don't know";
        voice_Medications = "no";
        voice_MedicalConditions = "no";
        voice_OralIntake = "I|don't know";
        // Location is fetched from the scene a second time here: once for the voice form and once
        // for the text form.
        voice_Location = sceneScript.VoiceLocation(true);
        voice_Person = "my|name is|Greg";
        voice_DoingStart = "I|don't know";
        voice_PainStart = "I|don't know";
        voice_BetterWorse = "nothing";
        voice_Radiate = "no";
        voice_DescribePain = "dull|chest|pain";

        question_WhatHappened = "I don't know";
        question_Symptoms = "My chest hurts";
        question_SymptomsStart = "I don't know";
        question_Medications = "No";
        question_MedicalConditions = "No";
        question_OralIntake = "I don't know";
        question_Location = sceneScript.VoiceLocation(false);
        question_Person = "My name is Greg";
        question_DoingStart = "I don't know";
        question_PainStart = "I don't know";
        question_BetterWorse = "Nothing";
        question_Radiate = "No";
        question_DescribePain = "Dull chest pain";

        // Assembled last, after the age entry exists in phys.patientData; the text lines are
        // separated with "\n".
        dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\n" + "Type: UNCONSCIOUS / FAINTING - NOT EFFECTIVE BREATHING" + "\n" + "Subtype: ALS-HOT" + "\n" + "XStreet1: " + sceneScript.xStreet1 + "\n" + "XStreet2: " + sceneScript.xStreet2 + "\n" + "Assigned Units: 1" + "\n\n" + phys.patientData["patientAge"] + "-year-old, " + "Male" + ", " + "Not Conscious" + ", " + "Breathing NOT Effective" + "\n" + "Patient is NOT ALERT" + "\n" + "Patient NOT BREATHING NORMALLY" + "\n" + "Unknown extent of injuries";
    }

    /// <summary>
    /// Started only for asystole and PEA starts under basic scope. It waits, then turns the rhythm
    /// shockable so the required shocks can be delivered. It leaves scenarioType unchanged. NSR,
    /// PEA and SVT cancel it through StopAllCoroutines if they run first.
    /// </summary>
    private IEnumerator BLSTimer()
    {
        int timer = Random.Range(60,180);
        // Waits a whole number of seconds from 60 to 179, since the int Random.Range excludes its
        // maximum.
        yield return new WaitForSeconds(timer);

        // Random.Range(0,11) gives 0 to 10. The six values 0–5 choose VTach and the five values
        // 6–10 choose CoarseVF.
        if (Random.Range(0,11) <= 5)
        {
            heartRate = 0;
            VTach();
        }
        else
        {
            heartRate = 0;
            CoarseVF();
        }
    }

    /// <summary>
    /// Indexes ecgData directly, so asking for a rhythm whose key has not been written yet throws
    /// KeyNotFoundException. Keys such as FineVF or SVT exist only after their method has run.
    /// </summary>
    public string GetECGData(string ecgRhythm)
    {
        return ecgData[ecgRhythm];
    }

    public string GetLOC()
    {
        return LOC;
    }

    public string GetDispatch()
    {
        return dispatchInfo;
    }

    /// <summary>
    /// Gives the target EtCO2 that CalculateEndTidal moves the displayed value toward. Before
    /// return of circulation the target rises with the oxygen reserve, capped at maxEtco2.
    /// Afterwards it is centred on etco2 at 10 breaths per minute.
    /// </summary>
    public float GetETCO2()
    {
        if (!roscAchieved)
        {
                // Adds 0.15 per point of reserve and clamps to [0, maxEtco2]. With etco2 11,
                // maxEtco2 19 and reserve 40, the value is 11 + 6 = 17.
                return Mathf.RoundToInt(Mathf.Clamp(etco2 + (phys.oxygenReserve * 0.15f), 0, maxEtco2));
        }
        else
        {
            //Target 10 BPM
            if (phys.actualRespRate == 10)
            {
                return etco2;
            }
            else if (phys.actualRespRate < 10)
            {
                // Under-ventilation raises the value by 2 per missing breath: etco2 40 at 6
                // breaths gives 48. Both rate branches keep the result between 2 and 100.
                return Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
            }
            else if (phys.actualRespRate > 10)
            {
                // Over-ventilation lowers the value by 1 per extra breath: etco2 40 at 14 breaths
                // gives 36.
                return Mathf.Clamp(etco2 - (Mathf.Abs(phys.actualRespRate - 10)), 2, 100);
            }
        }
        return 0;
    }

    /// <summary>
    /// Looks up the text answer for a question key. An unrecognised key returns null, so callers
    /// must handle that case.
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
            // Time answers with the system clock's current day of the week, not a scenario value.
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
            return "I am " + phys.patientData["patientAge"] + " years old";
        }

        return null;
    }

    /// <summary>
    /// Uses the same keys as Question but returns "|"-separated segments. Weigh and HowOld build
    /// spoken numbers by splitting the digits into tens and units segments. Unknown keys return
    /// null.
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
            // Only the two-digit branch runs for this scenario's 70–89 kg, but the three-digit
            // branch handles 100 and above. 125 gives "1|hundred|20|5". 113 gives "1|hundred|13",
            // because a teen keeps both digits. 105 gives "1|hundred|5".
            string weightSoFar = "";
            string weightToString = weight.ToString();
            string weightTens = "";
            string weightUnits = "";
            if (weightToString.Length == 3) //>=100 Kilograms
            {
                if (weightToString.Substring(2,1) != "0" && weightToString.Substring(1,1) != "1")
                {
                    weightUnits = "|" + weightToString.Substring(2,1);
                }
                if (weightToString.Substring(1,1) != "0" && weightToString.Substring(1,1) != "1")
                {
                    weightTens = "|" + weightToString.Substring(1,1) + "0";
                }
                else if (weightToString.Substring(1,1) == "1")
                {
                    weightTens = "|" + weightToString.Substring(1,2);
                }
                weightSoFar = weightToString.Substring(0,1) + "|" + "hundred" + weightTens + weightUnits;
            }
            else if (weightToString.Length == 2)
            {
                // Two digits: 85 gives "80|5" and 70 gives "70", because a zero units digit adds
                // no segment. The full answer is then, for example, "I|weigh|80|5|kilograms".
                if (weightToString.Substring(1,1) != "0")
                {
                    weightUnits = "|" + weightToString.Substring(1,1);
                }
                weightSoFar = weightToString.Substring(0,1) + "0" + weightUnits;
            }
            else if (weightToString.Length == 1)
            {
                weightSoFar = weightToString;
            }

            return "I" + "|" + "weigh" + "|" + weightSoFar + "|" + "kilograms";
        }
        else if (theQuestion == "HowOld")
        {
            string ageTens = "";
            // Ages of 35 to 69 take the two-digit branch: 47 becomes "40|7" and 50 becomes "50".
            // The age is read from phys.patientData, so InitializeScenario must have added it
            // first.
            string ageToString = phys.patientData["patientAge"].ToString();
            string ageUnits = "";
            if (ageToString.Length == 2)
            {
                if (ageToString.Substring(1,1) != "0")
                {
                    ageUnits = "|" + ageToString.Substring(1,1);
                }
                ageTens = ageToString.Substring(0,1) + "0" + ageUnits;
            }
            else if (ageToString.Length == 1)
            {
                ageTens = ageToString;
            }

            return "I" + "|" + "am" + "|" + ageTens + "|" + "years" + "|" + "old";
        }

        return null;
    }

    /// <summary>
    /// Called once per simulation tick, and the order matters. Heart rate comes first because
    /// pressure, breathing and oxygenation all test phys.heartRate for zero. The oxygen reserve is
    /// updated before EtCO2 and CheckROSC read it. LOC is computed after the pressure and SpO2 it
    /// depends on.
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

        // CheckROSC runs every tick as well as after each shock and epinephrine dose. Circulation
        // can therefore return later, when the oxygen reserve climbs above 70 after the counters
        // are already met.
        CheckROSC();

        if (!roscAchieved)
        {
            // Raises MissedEpinephrine once more than 300 seconds have passed since the last dose,
            // and only when IV epinephrine is in scope. The timer is reset to now, and lateEpi
            // latches until a counted dose clears it.
            if (Time.time - epiTimer > 300 && !lateEpi && PlayerPrefs.GetInt("scope_epi_ivpush") == 1)
            {
                phys.NewStealthEvent("Late Dose", "MissedEpinephrine");
                lateEpi = true;
                epiTimer = Time.time;
            }

            // Pulse checks have no scope gate: 180 seconds without PulseCheck resetting the timer
            // raises MissedPulseCheck once.
            if (Time.time - pulsecheckTimer > 180 && !latePulse)
            {
                phys.NewStealthEvent("Late Pulse Check", "MissedPulseCheck");
                latePulse = true;
                pulsecheckTimer = Time.time;
            }

            // Keyed on the starting rhythm, so a rhythm made shockable later by BLSTimer or Code
            // does not raise MissedDefib.
            if (scenarioType == "VTach" ||scenarioType == "CoarseVF")
            {
                if (Time.time - shockTimer > 180 && !lateShock && PlayerPrefs.GetInt("scope_manual_defib") == 1)
                {
                    phys.NewStealthEvent("Late Defibrillation", "MissedDefib");
                    lateShock = true;
                    shockTimer = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// Recomputes the rate each tick as the stored baseline plus drug, hypoxia and vagal effects,
    /// rather than adjusting the previous value. Effects therefore disappear as soon as a drug
    /// leaves the list. Nothing is written while the heart is stopped or in PEA, so a stopped heart
    /// stays at 0 until something else sets a rate, as CheckROSC does.
    /// </summary>
    private void CalculateHeartRate()
    {
        float maxChange = 0f;
        foreach (Drug drugToApply in phys.drugsList)
        {
            if (drugToApply.drugName == "Epinephrine" && drugToApply.route == "IV")
            {
                // IV epinephrine adds 1000 beats per unit of dose still active, capped at 15: 0.01
                // remaining adds 10, and a full 1 adds 15.
                maxChange = maxChange + Mathf.Clamp(drugToApply.currentDose * 1000, 0, 15f);
            }
            else if (drugToApply.drugName == "Epinephrine" && drugToApply.route == "Pump")
            {
                // Pump epinephrine is banded by dose per weight. Each threshold is a factor times
                // weight / 6, and higher bands add a larger share of the gap to 160. At 80 kg the
                // top band starts at 0.00019 × 80 / 6 ≈ 0.00253 and adds the whole gap. A dose in
                // the 0.00009 band (0.0012) with a baseline of 70 adds 90 / 5 = 18.
                if (drugToApply.currentDose >= (0.00019f * weight)/6)
                {
                    maxChange = maxChange + (160f - phys.patientData["heartRate"]);
                }
                else if (drugToApply.currentDose >= (0.00014f * weight)/6)
                {
                    maxChange = maxChange + ((160f - phys.patientData["heartRate"])/2f);
                }
                else if (drugToApply.currentDose >= (0.00012f * weight)/6)
                {
                    maxChange = maxChange + ((160f - phys.patientData["heartRate"])/3f);
                }
                else if (drugToApply.currentDose >= (0.00011f * weight)/6)
                {
                    maxChange = maxChange + ((160f - phys.patientData["heartRate"])/4f);
                }
                else if (drugToApply.currentDose >= (0.00009f * weight)/6)
                {
                    maxChange = maxChange + ((160f - phys.patientData["heartRate"])/5f);
                }
                else if (drugToApply.currentDose >= (0.00008f * weight)/6)
                {
                    maxChange = maxChange + ((160f - phys.patientData["heartRate"])/6f);
                }
                else if (drugToApply.currentDose >= (0.00006f * weight)/6)
                {
                    maxChange = maxChange + ((160f - phys.patientData["heartRate"])/7f);
                }
                else if (drugToApply.currentDose >= (0.00004f * weight)/6)
                {
                    maxChange = maxChange + ((160f - phys.patientData["heartRate"])/8f);
                }
                else if (drugToApply.currentDose >= (0.00002f * weight)/6)
                {
                    maxChange = maxChange + ((160f - phys.patientData["heartRate"])/9f);
                }
                else if (drugToApply.currentDose >= (0.00001f * weight)/6)
                {
                    maxChange = maxChange + ((160f - phys.patientData["heartRate"])/10f);
                }
            }
            else if (drugToApply.drugName == "Norepinephrine" && drugToApply.route == "Pump")
            {
                // Norepinephrine uses dose / weight × 6. Below 0.0003 the rate drops by 3; from
                // 0.0003 to 0.0005 it is unchanged; from 0.0005 to 0.001 it rises by 5; at 0.001
                // or more it rises by 10. At 80 kg a dose of 0.01 gives 0.00075 and adds 5.
                float ugPer = drugToApply.currentDose / weight * 6f;
                if (ugPer < 0.0003)
                {
                    maxChange = maxChange - 3f;
                }
                if (ugPer >= 0.0005 && ugPer < 0.001f)
                {
                    maxChange = maxChange + 5f;
                }
                if (ugPer >= 0.001f)
                {
                    maxChange = maxChange + 10f;
                }
            }
            else if (drugToApply.drugName == "Dopamine" && drugToApply.route == "Pump")
            {
                // Dopamine scales the gap to 160 by dose × 6 / weight × 22.8, with no cap of its
                // own. At 80 kg a dose of 0.5 gives 0.0375 × 22.8 ≈ 0.86, so a baseline of 60
                // rises by about 86 before the final 240 clamp.
                float ugPer = (drugToApply.currentDose * 6f) / weight;
                maxChange = maxChange + ((160f - phys.patientData["heartRate"])*(ugPer*22.8f));
            }
            else if (drugToApply.drugName == "Salbutamol" || drugToApply.drugName == "Albuterol")
            {
                // Salbutamol or albuterol adds up to 30% of the gap to 160, with the dose capped
                // at 1: a baseline of 60 and a dose of 1 add 30.
                maxChange = maxChange + ((160f - phys.patientData["heartRate"])*(Mathf.Clamp(drugToApply.currentDose, 0f, 1) * 0.3f));
            }
            else if (drugToApply.drugName == "Lorazepam")
            {
                // Both lorazepam bands subtract a tenth of the baseline rate, capped at 5: a
                // baseline of 60 loses 5 once the dose reaches 0.8.
                if (drugToApply.currentDose >= 1.8f)
                {
                    //Sedated
                    maxChange = maxChange - Mathf.Clamp((phys.patientData["heartRate"] / 10f), 0, 5f);
                }
                else if (drugToApply.currentDose >= 0.8f)
                {
                    //Sedation
                    maxChange = maxChange - Mathf.Clamp((phys.patientData["heartRate"] / 10f), 0, 5f);
                }
            }
        }

        // Below 100 reserve, the rate rises by the reserve's shortfall from its maximum, times
        // spo2TachycardiaFactor. With maximum 120, reserve 70 and factor 1, this adds 50. The
        // vagal drop is then subtracted.
        if (phys.oxygenReserve < 100)
        {
            //Heart Rate increase with hypoxia
            maxChange = maxChange + ((phys.maxOxygenReserve - phys.oxygenReserve) * phys.patientData["spo2TachycardiaFactor"]);
        }

        //Vagal Maneuver
        maxChange = maxChange - phys.patientData["vagalPulseDrop"];

        // PEA keeps its set rate and a zero rate stays zero. Otherwise the result is rounded and
        // clamped to 0–240.
        if (phys.heartRate != 0 && phys.currentRhythm != "PEA")
        {
            phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + maxChange), 0, 240);
        }
    }

    /// <summary>
    /// Like heart rate, systolic pressure is recomputed each tick from the stored baseline plus
    /// drug, fluid and vagal effects, then clamped to 0–220. Diastolic is derived from
    /// phys.pulsePressure. A stopped heart forces both to 0, and the result then decides which
    /// pulses can be felt.
    /// </summary>
    private void CalculateBloodPressure()
    {
        float maxChange = 0f;

        foreach (Drug drugToApply in phys.drugsList)
        {
            if (drugToApply.drugName == "Fentanyl")
            {
                float calcFentanyl = drugToApply.currentDose;
                foreach (Drug reverseDrug in phys.drugsList)
                {
                    if (reverseDrug.drugName == "Naloxone")
                    {
                        // Each naloxone entry subtracts a tenth of its dose from the active
                        // fentanyl, kept between zero and the original dose. Fentanyl 0.1 with
                        // naloxone 0.4 leaves 0.06, which lowers pressure by 6 on the next line.
                        // CalculateLOC and CalculatePain repeat the same reversal.
                        calcFentanyl = Mathf.Clamp(calcFentanyl - (reverseDrug.currentDose/10f), 0f, drugToApply.currentDose);
                    }
                }
                maxChange = maxChange - (calcFentanyl/0.01f);
            }
            else if (drugToApply.drugName == "Morphine")
            {
                float calcMorphine = drugToApply.currentDose;
                foreach (Drug reverseDrug in phys.drugsList)
                {
                    if (reverseDrug.drugName == "Naloxone")
                    {
                        // Naloxone cancels ten times its dose of morphine. The remaining morphine
                        // lowers systolic pressure by 2.2 per unit, so 5 with no naloxone
                        // subtracts 11.
                        calcMorphine = Mathf.Clamp(calcMorphine - (reverseDrug.currentDose * 10f), 0f, drugToApply.currentDose);
                    }
                }
                maxChange = maxChange - (calcMorphine * 2.2f);
            }
            else if (drugToApply.drugName == "NitroSpray")
            {
                // Nitro spray lowers systolic pressure by 80 per unit of active dose: 0.4
                // subtracts 32.
                maxChange = maxChange - ((drugToApply.currentDose) * 80);
            }
            else if (drugToApply.drugName == "Midazolam")
            {
                maxChange = maxChange - (drugToApply.currentDose / 2f);
            }
            else if (drugToApply.drugName == "Salbutamol" || drugToApply.drugName == "Albuterol")
            {
                maxChange = maxChange + ((220f - phys.patientData["bpSystolic"])*(0.25f));
            }
            else if (drugToApply.drugName == "Lorazepam")
            {
                // The two lorazepam checks are independent ifs, so at 1.8 or more both apply: a
                // baseline of 100 loses 6 plus 10.
                if (drugToApply.currentDose >= 0.8f)
                {
                    //Mild impairment on respiratory and cardiovascular status
                    maxChange = maxChange - Mathf.Clamp((phys.patientData["bpSystolic"] / 10f), 0, 6f);
                }
                if (drugToApply.currentDose >= 1.8f)
                {
                    //Profound depression of respiratory and cardiovascular status
                    maxChange = maxChange - Mathf.Clamp((phys.patientData["bpSystolic"] / 10f), 0, 10f);
                }
            }
            else if (drugToApply.drugName == "Epinephrine" && drugToApply.route == "IV")
            {
                // IV epinephrine adds 2000 per unit of active dose, capped at the gap to 170 and
                // at 102. In arrest the baseline is 0, so 1 adds 102; after return of circulation
                // at a baseline of 100 the cap is 70. The zero-heart-rate rule below still hides
                // the rise while the heart is stopped.
                maxChange = maxChange + Mathf.Clamp(drugToApply.currentDose * 2000f, 0, Mathf.Clamp(170f - phys.patientData["bpSystolic"], 0, 102f));
            }
            else if (drugToApply.drugName == "Epinephrine" && drugToApply.route == "Pump")
            {
                // Uses the same dose-per-weight bands as heart rate, applied to the gap to 220. At
                // 80 kg and a baseline of 100, the 0.00009 band adds 120 / 5 = 24.
                if (drugToApply.currentDose >= (0.00019f * weight)/6)
                {
                    maxChange = maxChange + (220f - phys.patientData["bpSystolic"]);
                }
                else if (drugToApply.currentDose >= (0.00014f * weight)/6)
                {
                    maxChange = maxChange + ((220f - phys.patientData["bpSystolic"])/2f);
                }
                else if (drugToApply.currentDose >= (0.00012f * weight)/6)
                {
                    maxChange = maxChange + ((220f - phys.patientData["bpSystolic"])/3f);
                }
                else if (drugToApply.currentDose >= (0.00011f * weight)/6)
                {
                    maxChange = maxChange + ((220f - phys.patientData["bpSystolic"])/4f);
                }
                else if (drugToApply.currentDose >= (0.00009f * weight)/6)
                {
                    maxChange = maxChange + ((220f - phys.patientData["bpSystolic"])/5f);
                }
                else if (drugToApply.currentDose >= (0.00008f * weight)/6)
                {
                    maxChange = maxChange + ((220f - phys.patientData["bpSystolic"])/6f);
                }
                else if (drugToApply.currentDose >= (0.00006f * weight)/6)
                {
                    maxChange = maxChange + ((220f - phys.patientData["bpSystolic"])/7f);
                }
                else if (drugToApply.currentDose >= (0.00004f * weight)/6)
                {
                    maxChange = maxChange + ((220f - phys.patientData["bpSystolic"])/8f);
                }
                else if (drugToApply.currentDose >= (0.00002f * weight)/6)
                {
                    maxChange = maxChange + ((220f - phys.patientData["bpSystolic"])/9f);
                }
                else if (drugToApply.currentDose >= (0.00001f * weight)/6)
                {
                    maxChange = maxChange + ((220f - phys.patientData["bpSystolic"])/10f);
                }
            }
            else if (drugToApply.drugName == "Norepinephrine" && drugToApply.route == "Pump")
            {
                // Norepinephrine multiplies the gap to 220 by dose / weight × 4699. At 80 kg a
                // dose of 0.005 gives about 0.29, adding roughly 29% of the gap.
                float ugPer = drugToApply.currentDose / weight;
                maxChange = maxChange + ((220f - phys.patientData["bpSystolic"])*(ugPer*4699f));
            }
            else if (drugToApply.drugName == "Dopamine" && drugToApply.route == "Pump")
            {
                float ugPer = (drugToApply.currentDose * 6f) / weight;
                // Dopamine multiplies the gap to 220 by dose × 6 / weight × 6. At 80 kg a dose of
                // 0.5 adds about 22% of the gap.
                maxChange = maxChange + ((220f - phys.patientData["bpSystolic"])*(ugPer*6f));
            }
        }

        // IV fluid adds ivFluid × fluidfactor, capped at 25: 500 with the default 0.02 adds 10.
        if (phys.ivFluid > 0)
        {
            maxChange = maxChange + Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"], 0, 25f);
        }

        //Vagal Maneuver
        maxChange = maxChange - phys.patientData["vagalBPDrop"];

        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + maxChange, 0, 220));
        // Diastolic is systolic minus the pulse pressure, clamped between 0 and systolic: a
        // systolic of 96 with a pulse pressure of 30 gives 66.
        phys.bpDiastolic = Mathf.Clamp((phys.bpSystolic - phys.pulsePressure), 0, phys.bpSystolic);

        // Applied after the drug terms, so no drug or fluid can show a pressure while the heart is
        // stopped.
        if (phys.heartRate == 0)
        {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        // The pulse rules are sequential ifs with falling cut-offs, each building on the last. At
        // 90 or above every site uses its baseline flag; below 90 the wrists and feet are lost;
        // below 70 the upper legs too; below 60 the neck. A systolic of 65 therefore leaves only
        // the neck, and only if its baseline is true.
        if (phys.bpSystolic >= 90)
        {
            phys.pulsePresent_WristLeft = pulsePresent_WristLeft;
            phys.pulsePresent_WristRight = pulsePresent_WristRight;
            phys.pulsePresent_LegUpperLeft = pulsePresent_LegUpperLeft;
            phys.pulsePresent_LegUpperRight = pulsePresent_LegUpperRight;
            phys.pulsePresent_FootLeft = pulsePresent_FootLeft;
            phys.pulsePresent_FootRight = pulsePresent_FootRight;
            phys.pulsePresent_Neck = pulsePresent_Neck;
        }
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
    /// Adds this tick's breaths to the oxygen reserve, drains it, then scales SpO2 by the reserve.
    /// Only the first device found adds oxygen, checked in the order non-rebreather, nasal cannula,
    /// nebulizer.
    /// </summary>
    private void CalculateOxygenSaturation()
    {
        float extra_spo2 = 0;
        if (phys.appliedItems.ContainsKey("nrb"))
        {
            extra_spo2 = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nasal_cannula"))
        {
            // Nasal cannula flow counts up to 6 and nebulizer flow up to 10; the non-rebreather
            // flow above is used uncapped.
            extra_spo2 = (Mathf.Clamp(phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0, 6) * phys.patientData["oxygenEffectiveness"]);
        }
        else if (phys.appliedItems.ContainsKey("nebulizer"))
        {
            extra_spo2 = (Mathf.Clamp(phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0, 10) * phys.patientData["oxygenEffectiveness"]);
        }

        //If not intubated, and heart stops and no cpr, no breaths
        if (phys.heartRate == 0)
        {
            // With the heart stopped, breaths count only during CPR. 30:2 CPR keeps them;
            // continuous CPR keeps them only while it is not paused; with neither, the breaths are
            // discarded.
            if (!phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
            {
                if (phys.appliedItems.ContainsKey("cpr_continuous") && phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause || !phys.appliedItems.ContainsKey("cpr_continuous"))
                {
                    phys.breathEffectiveness = 0;
                }
            }
        }

        // breathEffectiveness is added here and then reset, so each credited breath reaches the
        // reserve only once.
        phys.oxygenReserve = phys.oxygenReserve + phys.breathEffectiveness;
        phys.breathEffectiveness = 0;

        // The drain is halved under 30:2 CPR, using integer division, and the reserve is then
        // clamped to between 0 and maxOxygenReserve.
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            phys.oxygenReserve = phys.oxygenReserve - (phys.oxygenReserveFactor/2);
        }
        else
        {
            phys.oxygenReserve = phys.oxygenReserve - phys.oxygenReserveFactor;
        }

        phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, phys.maxOxygenReserve);

        float spo2factor;
        // Below 100 reserve, baseline and supplemental oxygen scale together: a baseline of 20, a
        // non-rebreather adding 15 and a reserve of 60 give (20 + 15) × 0.6 = 21. At 100 or more
        // the factor is 1, so after return of circulation a baseline of 94–99 plus any oxygen is
        // capped at 100.
        if (phys.oxygenReserve < 100)
        {
            spo2factor = phys.oxygenReserve/100f;
        }
        else
        {
            spo2factor = 1f;
        }
        phys.spo2 = Mathf.Round(Mathf.Clamp(((phys.patientData["spo2"]*spo2factor) + (extra_spo2*spo2factor)), 0, 100));
    }

    /// <summary>
    /// Sums a sedation score from the drug list into phys.sedationLevel. It then walks the levels
    /// from Alert down to Unresponsive, starting from the current phys.LOC, with each step able to
    /// override the last. The result cannot be more alert than the LOC field, and ChangeLOC runs
    /// only when the level actually changes.
    /// </summary>
    private void CalculateLOC()
    {
        string oldLOC;
        oldLOC = phys.LOC;

        int sedation = 0;
        foreach (Drug sedatives in phys.drugsList)
        {
            if (sedatives.drugName == "Fentanyl")
            {
                float calcFentanyl = sedatives.currentDose;
                foreach (Drug reverseDrug in phys.drugsList)
                {
                    if (reverseDrug.drugName == "Naloxone")
                    {
                        calcFentanyl = Mathf.Clamp(calcFentanyl - (reverseDrug.currentDose/10f), 0f, sedatives.currentDose);
                    }
                }
                // Fentanyl adds one point per 0.05 of active dose, rounded, up to 10: 0.1 adds 2.
                sedation = sedation + Mathf.Clamp(Mathf.RoundToInt(calcFentanyl / 0.05f), 0, 10);
            }
            else if (sedatives.drugName == "Morphine")
            {
                float calcMorphine = sedatives.currentDose;
                foreach (Drug reverseDrug in phys.drugsList)
                {
                    if (reverseDrug.drugName == "Naloxone")
                    {
                        calcMorphine = Mathf.Clamp(calcMorphine - (reverseDrug.currentDose * 10f), 0f, sedatives.currentDose);
                    }
                }
                // Morphine adds one point per 3 of dose, rounded, up to 10: 10 adds 3.
                sedation = sedation + Mathf.Clamp(Mathf.RoundToInt(calcMorphine / 3), 0, 10);
            }
            else if (sedatives.drugName == "Ketamine")
            {
                // Ketamine is stepped by dose against weight. At 80 kg, more than 56 adds 10,
                // reaching fullSedation on its own, and more than 40 adds 4, reaching
                // dissociationSedation. Midazolam adds its rounded dose up to 10, and haloperidol
                // half its dose up to 3.
                if (sedatives.currentDose > (0.7*weight))
                {
                    sedation = sedation + 10;
                }
                else if (sedatives.currentDose > (0.5*weight))
                {
                    sedation = sedation + 4;
                }
            }
            else if (sedatives.drugName == "Midazolam")
            {
                sedation = sedation + Mathf.Clamp(Mathf.RoundToInt(sedatives.currentDose), 0, 10);
            }
            else if (sedatives.drugName == "Haloperidol")
            {
                sedation = sedation + Mathf.Clamp(Mathf.RoundToInt(sedatives.currentDose/2f), 0, 3);
            }
        }
        phys.sedationLevel = sedation;

        // Each step is skipped when the level already equals that step's target. With glucose of
        // 3.5 or more, or systolic pressure above BPPain, the candidate becomes Alert, but later
        // steps can still pull it down. During arrest, normal glucose makes it Alert here, then
        // zero pressure takes it to Pain and then Unresponsive.
        if (oldLOC != "Alert")
        {
            if (phys.glucose >= 3.5f) //Blood glucose to change from verbalizing, less than 3.5 mmol/L
            {
                oldLOC = "Alert";
            }
            else if (phys.bpSystolic > phys.patientData["BPPain"])
            {
                oldLOC = "Alert";
            }
        }

        if (oldLOC != "Verbal")
        {
            if (phys.glucose < 3.5f && phys.glucose >= 2.5f)
            {
                oldLOC = "Verbal";
            }
        }

        // Pain comes from reaching dissociationSedation, from glucose of 2 to under 2.5, or from
        // systolic pressure at or below BPPain.
        if (oldLOC != "Pain")
        {
            if (phys.sedationLevel >= phys.patientData["dissociationSedation"])
            {
                oldLOC = "Pain";
            }
            else if (phys.glucose < 2.5f && phys.glucose >= 2f)
            {
                oldLOC = "Pain";
            }
            else if (phys.bpSystolic <= phys.patientData["BPPain"])
            {
                oldLOC = "Pain";
            }
        }

        // Unresponsive comes from glucose under 2 or at or below lowGlucoseLevel, from sedation at
        // fullSedation, from systolic pressure at or below BPUnresponsive, or from SpO2 at or
        // below oxygenSatUnresponsive.
        if (oldLOC != "Unresponsive")
        {
            if (phys.glucose < 2f)
            {
                oldLOC = "Unresponsive";
            }
            else if (phys.sedationLevel >= phys.patientData["fullSedation"])
            {
                oldLOC = "Unresponsive";
            }
            else if (oldLOC != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"])
            {
                oldLOC = "Unresponsive";
            }
            else if (phys.bpSystolic <= phys.patientData["BPUnresponsive"])
            {
                oldLOC = "Unresponsive";
            }
            else if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"])
            {
                oldLOC = "Unresponsive";
            }
        }

        // GetLOC returns the LOC field, which InitializeScenario leaves at "Pain" and CheckROSC
        // sets to "Unresponsive". While it is Pain the result is at most Pain; once it is
        // Unresponsive the result stays Unresponsive.
        if (GetLOC() == "Unresponsive")
        {
            oldLOC = "Unresponsive";
        }
        else if (GetLOC() == "Pain" && oldLOC == "Alert")
        {
            oldLOC = "Pain";
        }
        else if (GetLOC() == "Pain" && oldLOC == "Verbal")
        {
            oldLOC = "Pain";
        }
        else if (GetLOC() == "Verbal" && oldLOC == "Alert")
        {
            oldLOC = "Verbal";
        }

        // ChangeLOC is called only on a real change, so ticks at an unchanged level do not repeat
        // it.
        if (oldLOC != phys.LOC)
        {
            phys.ChangeLOC(oldLOC);
        }
    }

    /// <summary>
    /// Detects paralysis from rocuronium at 0.15 × weight or succinylcholine at 0.4 × weight (12
    /// and 32 at 80 kg). It acts only when the state flips, so the rate is saved and restored once
    /// per episode.
    /// </summary>
    private void CalculateParalyzed()
    {
        bool checkParalyzed = false;
        foreach (Drug drugToApply in phys.drugsList)
        {
            if (drugToApply.drugName == "Rocuronium" && drugToApply.currentDose >= 0.15f * phys.weight)
            {
                checkParalyzed = true;
            }
            else if (drugToApply.drugName == "Succinylcholine" && drugToApply.currentDose >= 0.4f * weight)
            {
                checkParalyzed = true;
            }
        }
        if (checkParalyzed != phys.paralyzed)
        {
            // Leaving paralysis writes the saved rate back to the field, patientData and phys,
            // then restarts Physiology's Breathing coroutine by name.
            if (checkParalyzed == false)
            {
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                phys.StartCoroutine("Breathing");
            }
            // Entering paralysis saves the current baseline rate before zeroing it, then stops
            // Breathing by name. Unity's StopCoroutine(string) affects only coroutines started
            // with the string overload, which is how the restart above starts Breathing.
            if (checkParalyzed == true)
            {
                paralysisRespRate = phys.patientData["respRate"];
                respRate = 0;
                phys.patientData["respRate"] = 0;
                phys.respRate = 0;
                phys.StopCoroutine("Breathing");
            }
            phys.paralyzed = checkParalyzed;
        }
    }

    /// <summary>
    /// Breathing is 0 while the heart is stopped. Otherwise it is the stored baseline, which
    /// InitializeScenario sets to 0 and which only the paralysis handling rewrites.
    /// </summary>
    private void CalculateRespRate()
    {
        int addedRate = 0;

        if (phys.heartRate == 0)
        {
            phys.respRate = 0;
            return;
        }

        phys.respRate = phys.patientData["respRate"] + addedRate;
    }

    /// <summary>
    /// Recomputes pain each tick as the baseline painScale minus relief from each active drug,
    /// rounded and clamped to 0–10, so relief ends as drugs leave the list.
    /// </summary>
    private void CalculatePain()
    {
        float calculatedPain = 0;

        //Pain Relief
        foreach (Drug drugToApply in phys.drugsList)
        {
            if (drugToApply.drugName == "Fentanyl")
            {
                float calcFentanyl = drugToApply.currentDose;
                foreach (Drug reverseDrug in phys.drugsList)
                {
                    if (reverseDrug.drugName == "Naloxone")
                    {
                        calcFentanyl = Mathf.Clamp(calcFentanyl - (reverseDrug.currentDose/10f), 0f, drugToApply.currentDose);
                    }
                }
                // Fentanyl relief is painMedEffectiveness per 0.025 of active dose, rounded: with
                // the default of 3, a dose of 0.05 removes 6 points.
                calculatedPain = calculatedPain - Mathf.Round(phys.patientData["painMedEffectiveness"] * (calcFentanyl / 0.025f));
            }
            else if (drugToApply.drugName == "Morphine")
            {
                float calcMorphine = drugToApply.currentDose;
                foreach (Drug reverseDrug in phys.drugsList)
                {
                    if (reverseDrug.drugName == "Naloxone")
                    {
                        calcMorphine = Mathf.Clamp(calcMorphine - (reverseDrug.currentDose * 10f), 0f, drugToApply.currentDose);
                    }
                }
                // Morphine removes painMedEffectiveness per unit, rounded, so 2 removes 6.
                // Midazolam below removes it per 2.5 of dose, so 5 removes 6.
                calculatedPain = calculatedPain - Mathf.Round(phys.patientData["painMedEffectiveness"] * calcMorphine);
            }
            else if (drugToApply.drugName == "Midazolam")
            {
                calculatedPain = calculatedPain - Mathf.Round(phys.patientData["painMedEffectiveness"] * (drugToApply.currentDose / 2.5f));
            }
            else if (drugToApply.drugName == "NitroSpray")
            {
                // Relief is nitroRelief (4) per 0.4 of dose, capped at nitroRelief, so doses
                // beyond 0.4 add nothing; 0.2 removes 2.
                calculatedPain = calculatedPain - Mathf.Clamp((drugToApply.currentDose / 0.4F) * phys.patientData["nitroRelief"], 0, phys.patientData["nitroRelief"]); //0.4mg of nitro spray
            }
            else if (drugToApply.drugName == "Ketamine" && drugToApply.currentDose > (0.2f * weight))
            {
                // Ketamine above 0.2 × weight (16 at 80 kg) removes four times
                // painMedEffectiveness, which is 12 with the default and clears any baseline in
                // this scenario.
                calculatedPain = calculatedPain - (phys.patientData["painMedEffectiveness"] * 4);
            }
        }

        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + calculatedPain, 0 , 10));
    }

    /// <summary>
    /// Recomputes nausea from its baseline. Morphine adds its dose times painMedNausea;
    /// dimenhydrinate subtracts its dose (up to 50) / 25 × antiemeticEffectiveness, so 50 subtracts
    /// 10; phys.nauseaReduced is also subtracted. The result is clamped to 0–10.
    /// </summary>
    private void CalculateNausea()
    {
        float calculatedNausea = 0;
        foreach (Drug drugToApply in phys.drugsList)
        {
            if (drugToApply.drugName == "Morphine")
            {
                calculatedNausea += (drugToApply.currentDose * phys.patientData["painMedNausea"]);
            }
            else if (drugToApply.drugName == "Dimenhydrinate")
            {
                calculatedNausea = calculatedNausea - ((Mathf.Clamp(drugToApply.currentDose, 0, 50) / 25f) * phys.patientData["antiemeticEffectiveness"]);
            }
        }

        calculatedNausea = calculatedNausea - phys.nauseaReduced;

        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + calculatedNausea), 0, 10);

        // randomEvent is 1 to 49. At nausea 10 the patient vomits when it is 5 or less, about one
        // tick in ten. Otherwise an alert patient with nausea of 5 or more speaks one of four
        // phrases when it is 1 to 4.
        int randomEvent = Random.Range(1, 50);
        if (phys.nausea == 10 && randomEvent <= 5)
        {
            phys.Vomit();
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert")
        {
            if (randomEvent == 1)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice", false);
            }
            if (randomEvent == 2)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice", false);
            }
            if (randomEvent == 3)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice", false);
            }
            if (randomEvent == 4)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice", false);
            }
        }
    }

    /// <summary>
    /// Moves the displayed EtCO2 toward GetETCO2 by 1 to 4 per tick (the int Random.Range(1,5)), so
    /// changes appear gradually: 10 moving toward 17 with a step of 3 gives 13. A tube at or past
    /// maxTubeDepth instead jumps straight to half the target.
    /// </summary>
    private void CalculateEndTidal()
    {
        if (phys.appliedItems.ContainsKey("ett"))
        {
            if (phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"])
            {
                phys.etco2 = Mathf.RoundToInt(0.50f * GetETCO2());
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

    private void CalculateRhythm()
    {
    }

    public string Palpate(string bodyPart)
    {
        return palpateData[bodyPart];
    }

    public string Inspect(string bodyPart)
    {
        return inspectData[bodyPart];
    }

    /// <summary>
    /// Forces an arrest from outside: it zeroes the vitals on phys, makes the patient unresponsive,
    /// and starts VTach or CoarseVF with even odds (Random.Range(0,2) is 0 or 1). The baselines in
    /// phys.patientData, scenarioType and the counters are left as they were.
    /// </summary>
    public void Code()
    {
        phys.respRate = 0;
        phys.heartRate = 0;
        phys.bpSystolic = 0;
        phys.bpDiastolic = 0;
        phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");
        if (Random.Range(0,2) == 0)
        {
            VTach();
        }
        else
        {
            CoarseVF();
        }
    }

    /// <summary>
    /// Sets a sinus rhythm name, a rate of 60 and an EtCO2 of 60 to 89 directly on phys, and logs a
    /// ROSC event. Unlike CheckROSC, it leaves roscAchieved, the baselines and ecgData untouched.
    /// </summary>
    private void ROSC()
    {
        phys.currentRhythm = "NSR";
        LOC = "Unresponsive";
        phys.heartRate = 60;
        int urgentRnageETCO2 = Random.Range(60,90);
        etco2 = urgentRnageETCO2;
        phys.etco2 = urgentRnageETCO2;
        phys.NewStealthEvent("Return of Spontaneous Circulation", "ROSC");
    }

    /// <summary>
    /// Writes the sinus waveform and 12-lead report into ecgData, tells the monitor applied in
    /// phys.appliedItems to draw it, and stops this component's coroutines. The report reads the
    /// heartRate field, not phys.heartRate, so callers set that field first, as CheckROSC does. The
    /// monitor must be applied, or the dictionary lookup throws.
    /// </summary>
    public void NSR()
    {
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

        // Rate bands for the report: 60 or less is sinus bradycardia, 61 to 100 is normal sinus
        // rhythm, and above 100 is sinus tachycardia.
        if (heartRate <= 60)
        {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n" +
                "• Sinus bradycardia\n";
        }
        else if (heartRate <= 100)
        {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n" +
                "• Normal sinus rhythm\n";
        }
        else if (heartRate > 100)
        {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n" +
                "• Sinus tachycardia\n";
        }
        ecgData["Interpretation2"] = "";

        currentRhythm = "NSR";
        phys.currentRhythm = currentRhythm;

        (phys.appliedItems["lifepak"].GetComponent<LifePakApplied>()).CreateECG("NSR");
        // StopAllCoroutines cancels any pending BLSTimer, RhythmTimer, CarotidMassage or Adenosine
        // on this component, so a timer started earlier cannot override this rhythm change.
        StopAllCoroutines();
    }

    /// <summary>
    /// Shows the same sinus-looking complexes as NSR under the key "PEA", with the same rate-based
    /// report, but names the rhythm PEA so CalculateHeartRate keeps the set rate. It does not ask
    /// the monitor to redraw.
    /// </summary>
    public void PEA()
    {
        lifepak.thirdDegreeBlock = false;

        ecgData["PEA"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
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

        if (heartRate <= 60)
        {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n" +
                "• Sinus bradycardia\n";
        }
        else if (heartRate <= 100)
        {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n" +
                "• Normal sinus rhythm\n";
        }
        else if (heartRate > 100)
        {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n" +
                "• Sinus tachycardia\n";
        }
        ecgData["Interpretation2"] = "";

        currentRhythm = "PEA";
        phys.currentRhythm = currentRhythm;

        // Cancels coroutines like NSR does, which is why InitializeScenario starts BLSTimer only
        // after calling this.
        StopAllCoroutines();
    }

    /// <summary>
    /// Sets the pulseless ventricular tachycardia waveform and report and stops the heart on phys.
    /// It does not stop coroutines, so BLSTimer can call it from inside its own run.
    /// </summary>
    public void VTach()
    {
        lifepak.thirdDegreeBlock = false;

        ecgData["VTach"] = "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00,0.00";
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

        // Only phys.heartRate is zeroed; the heartRate field keeps whatever was last assigned to
        // it.
        phys.heartRate = 0;
        currentRhythm = "VTach";
        phys.currentRhythm = currentRhythm;
    }

    /// <summary>
    /// Coarse fibrillation waveform and report with a stopped heart. Like VTach, it leaves running
    /// coroutines alone and does not redraw the monitor.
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
        currentRhythm = "CoarseVF";
        phys.currentRhythm = currentRhythm;
    }

    /// <summary>
    /// Writes the same sample lists as CoarseVF under the key "FineVF" and names the rhythm FineVF;
    /// the grader treats both names as shockable.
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
        currentRhythm = "FineVF";
        phys.currentRhythm = currentRhythm;
    }

    /// <summary>
    /// Flat traces on every lead and a stopped heart. For an asystole start, InitializeScenario
    /// calls this after starting BLSTimer.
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
        currentRhythm = "Asystole";
        phys.currentRhythm = currentRhythm;
        phys.heartRate = 0;
    }

    /// <summary>
    /// Writes the supraventricular tachycardia traces and report, redraws the monitor, and cancels
    /// coroutines as NSR does.
    /// </summary>
    public void SVT()
    {
        ecgData["SVT"] = "0.000,0.060,0.097,0.104,0.082,-0.006,-0.039,-0.061,-0.054,-0.052,0.195,0.480QRS,-0.034,-0.104,-0.071,-0.056,-0.041,-0.025,-0.004,0.017,0.072,0.131,0.175,0.246,0.316,0.347,0.362,0.335,0.267,0.154,0.096,0.050,0.036,0.049";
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
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n" +
            "•Probable supraventricular tachycardia\n" +
            "• IV conduction defect";
        ecgData["Interpretation2"] = "";

        currentRhythm = "SVT";
        phys.currentRhythm = currentRhythm;

        (phys.appliedItems["lifepak"].GetComponent<LifePakApplied>()).CreateECG("SVT");
        StopAllCoroutines();
    }

    public void AFib()
    {
    }

    /// <summary>
    /// Writes the junctional traces and a report chosen from the heartRate field: 40 or less is
    /// junctional bradycardia, 41 to 60 an escape rhythm, and above 60 an accelerated junctional
    /// rhythm. CheckROSC calls it for rolls of 9 or 10, with a rate of 60 to 99.
    /// </summary>
    public void Junctional()
    {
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

        if (heartRate <= 40)
        {
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n" +
                "• Junctional bradycardia\n";
        }
        else if (heartRate <= 60)
        {
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n" +
                "• Junctional escape rhythm\n";
        }
        else if (heartRate > 60)
        {
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n" +
                "• Accelerated junctional rhythm\n";
        }
        else if (heartRate > 100)
        {
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n" +
                "• Junctional tachycardia\n";
        }
        ecgData["Interpretation2"] = "";

        currentRhythm = "Junctional";
        phys.currentRhythm = currentRhythm;
    }

    /// <summary>
    /// Writes the ventricular escape traces plus a separate P-wave set (PWave and the P-prefixed
    /// lead keys) that only this rhythm provides.
    /// </summary>
    public void Idioventricular()
    {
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

        currentRhythm = "Idioventricular";
        phys.currentRhythm = currentRhythm;
        lifepak.thirdDegreeBlock = false;
    }

    /// <summary>
    /// Resets the pulse-check timer and clears latePulse in every case but one. That case is
    /// continuous and 30:2 CPR both applied with neither paused, where the method falls through
    /// without changing anything.
    /// </summary>
    public void PulseCheck()
    {
        if (!phys.appliedItems.ContainsKey("cpr_continuous"))
        {
            pulsecheckTimer = Time.time;
            latePulse = false;
            return;
        }
        if (phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause == true)
        {
            pulsecheckTimer = Time.time;
            latePulse = false;
            return;
        }
        if (!phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            pulsecheckTimer = Time.time;
            latePulse = false;
            return;
        }
        if (phys.appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>().cprPause == true)
        {
            pulsecheckTimer = Time.time;
            latePulse = false;
            return;
        }
    }

    /// <summary>
    /// Records chest injury from compressions by rewriting the chest entries that Inspect and
    /// Palpate return. The change lasts for the rest of the scenario.
    /// </summary>
    public void CPR()
    {
        inspectData["male_chest"] = "Obvious chest wall deformity";
        palpateData["male_chest"] = "Crepitus present, chest wall unstable";
    }

    /// <summary>
    /// Only shows the shock trace on the monitor. It changes no counter or timer, so a
    /// cardioversion does not count toward ShocksToROSC.
    /// </summary>
    public void Cardiovert(float joules)
    {
        (phys.appliedItems["lifepak"].GetComponent<LifePakApplied>()).CreateECG("Shock");
    }

    public void Yankauer()
    {

    }

    /// <summary>
    /// Counts a shock, restarts the shock timer and checks for return of circulation at once. The
    /// joules value does not affect the simulation; EvaluateScenario grades the energy from the
    /// recorded event's dose.
    /// </summary>
    public void Defibrillate(float joules)
    {
        // A shock within 100 seconds of the previous one raises EarlyDefib. A shockTimer of 0
        // means there was no earlier shock, so the first shock does not.
        if (shockTimer != 0 && Time.time-shockTimer < 100)
        {
            phys.NewStealthEvent("Early Defibrillation", "EarlyDefib");
        }

        shockTimer = Time.time;
        lateShock = false;

        (phys.appliedItems["lifepak"].GetComponent<LifePakApplied>()).CreateECG("Shock");
        // Counted before CheckROSC so this shock can be the one that meets ShocksToROSC. With a
        // target of 2, the other targets met and a reserve above 70, circulation returns on the
        // second shock.
        shocksGiven += 1;
        CheckROSC();
    }

    /// <summary>
    /// Holds a rhythm until the oxygen reserve is exhausted, then switches to nextRhythm. While any
    /// reserve remains it starts a fresh copy that waits the full rhythmTime again, so the switch
    /// can come up to rhythmTime after the reserve reaches 0. Names other than VTach, CoarseVF,
    /// FineVF and Asystole end the chain with no change.
    /// </summary>
    private IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
    {
        yield return new WaitForSeconds(rhythmTime);

        //While there is oxygen reserve left, reset the rhythm time
        if (phys.oxygenReserve != 0)
        {
            StartCoroutine(RhythmTimer(rhythmTime, nextRhythm));
        }
        else
        {
            //Move them to the next rhythm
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

    /// <summary>
    /// Logs the first start of each supported infusion as a stealth event, with the given dose in
    /// mg. Later calls for the same drug, and calls for other drug names, do nothing. The
    /// infusion's effect on vitals comes from the drug list in the Calculate methods, not from
    /// here.
    /// </summary>
    public void PumpMedication(string medication, float dose)
    {
        if (medication == "Epinephrine")
        {
            if (!infusionsList.Contains("Epinephrine"))
            {
                infusionsList.Add("Epinephrine");
                phys.NewStealthEvent("Epinephrine Infusion Initiated", "EpinephrineInfusion", dose, "mg", null);
            }
        }
        else if (medication == "Dopamine")
        {
            if (!infusionsList.Contains("Dopamine"))
            {
                infusionsList.Add("Dopamine");
                phys.NewStealthEvent("Dopamine Infusion Initiated", "DopamineInfusion", dose, "mg", null);
            }
        }
        else if (medication == "Norepinephrine")
        {
            if (!infusionsList.Contains("Norepinephrine"))
            {
                infusionsList.Add("Norepinephrine");
                phys.NewStealthEvent("Norepinephrine Infusion Initiated", "NorepinephrineInfusion", dose, "mg", null);
            }
        }
    }

    /// <summary>
    /// Returns the first entry in phys.drugsList with that name, or null when none exists.
    /// </summary>
    private Drug GetMedication(string medication)
    {
        foreach (Drug drugToApply in phys.drugsList)
        {
            if (drugToApply.drugName == medication)
            {
                return drugToApply;
            }
        }
        return null;
    }

    /// <summary>
    /// Grants return of circulation once, when all three counters reach their targets and the
    /// oxygen reserve exceeds 70. It then picks a perfusing rhythm and fresh baselines for heart
    /// rate, SpO2 and pressure, which the Calculate methods build on from the next tick.
    /// </summary>
    private void CheckROSC()
    {
        if (!roscAchieved)
        {
            // Targets of 0 are met from the start; a basic-scope scenario, for example, needs only
            // its one or two shocks.
            if (epiGiven >= phys.patientData["epidosesToROSC"] && shocksGiven >= phys.patientData["ShocksToROSC"] && antiarrythmicsGiven >= phys.patientData["antiarrythmicsToROSC"])
            {
                // Shocks and doses given while the reserve is low are still counted, and
                // circulation returns on a later tick once ventilation lifts the reserve above 70.
                if (phys.oxygenReserve > 70)
                {
                    roscAchieved = true;
                    phys.NewStealthEvent("Return of Spontaneous Circulation", "ROSC");

                    // Random.Range(0,11) gives 0 to 10: 0 to 8 choose a sinus rhythm, and 9 or 10
                    // a junctional one.
                    int randomRhythm = Random.Range(0,11);
                    if (randomRhythm <= 8)
                    {
                        // heartRate is set before the rhythm method because NSR and Junctional
                        // choose their report text from it.
                        heartRate = Random.Range(60, 100);
                        NSR();
                    }
                    else if (randomRhythm > 5)
                    {
                        heartRate = Random.Range(60, 100);
                        Junctional();
                    }
                    else
                    {
                        heartRate = Random.Range(60, 80);
                        Idioventricular();
                    }

                    // Setting the LOC field to Unresponsive makes CalculateLOC report Unresponsive
                    // from now on.
                    LOC = "Unresponsive";
                    phys.LOC = LOC;

                    phys.heartRate = heartRate;
                    phys.patientData["heartRate"] = heartRate;

                    // The field becomes the new GetETCO2 centre (35 to 49) while phys starts at 70
                    // to 85, so CalculateEndTidal walks the display down toward the centre by 1 to
                    // 4 per tick.
                    etco2 = Random.Range(35, 50);
                    phys.etco2 = Random.Range(70, 86);

                    // New SpO2 baseline of 94 to 99, written to the field, patientData and phys
                    // together.
                    spo2 = Random.Range(94, 100);
                    phys.patientData["spo2"] = spo2;
                    phys.spo2 = spo2;

                    // New systolic baseline of 80 to 109; CalculateBloodPressure builds on it from
                    // the next tick.
                    bpSystolic = Random.Range(80, 110);
                    phys.patientData["bpSystolic"] = bpSystolic;

                    bpDiastolic = bpSystolic - pulsePressure;
                    // Pulse pressure is systolic pressure divided by 3 to 4, rounded: 96 / 3.2
                    // gives 30. CalculateBloodPressure uses phys.pulsePressure to derive diastolic
                    // pressure each tick.
                    pulsePressure = Mathf.RoundToInt(bpSystolic/Random.Range(3f,4f));
                    phys.pulsePressure = pulsePressure;
                    phys.patientData["bpDiastolic"] = bpDiastolic;
                }
            }
        }
    }

    /// <summary>
    /// Receives each administered drug. Only adenosine, amiodarone, dextrose and IV epinephrine
    /// change state here. Drug effects on vitals come from phys.drugsList in the Calculate methods.
    /// </summary>
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    {
        if (medication == "Activated Charcoal")
        {

        }
        else if (medication == "Adenosine")
        {
            StartCoroutine(Adenosine(metabolized));
        }
        else if (medication == "Amiodarone")
        {
            // Amiodarone adds its currentDose to the running total compared with
            // antiarrythmicsToROSC, whatever the route. CheckROSC sees the new total no later than
            // the next tick.
            antiarrythmicsGiven = antiarrythmicsGiven + currentDose;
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
            // Dextrose raises glucose by the metabolised amount, clamped to 0–20, and CalculateLOC
            // reads the new value.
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
            // The epinephrine entry must already be in phys.drugsList, since GetMedication returns
            // null otherwise.
            Drug epiGave = GetMedication("Epinephrine");

            // A dose counts only while more than 0.95 remains to be absorbed, and counting removes
            // 1 (floored at 0), so each bolus of about 1 counts once. A pending 1.0 counts and
            // drops to 0, while a 0.5 push does not count.
            if (epiGave.amountToBeAbsorbed > 0.95f)
            {
                epiGave.amountToBeAbsorbed = Mathf.Clamp(epiGave.amountToBeAbsorbed - 1, 0, 100);
                epiGiven += 1;

                // A counted dose within 180 seconds of the previous one raises EarlyEpinephrine.
                // The timer and lateEpi are then reset, which restarts the 300-second missed-dose
                // window.
                if (epiTimer != 0 && Time.time-epiTimer < 180)
                {
                    phys.NewStealthEvent("Early Dose", "EarlyEpinephrine");
                }

                epiTimer = Time.time;
                lateEpi = false;
            }
            // Checked even when the dose was not counted, so it also catches a reserve that has
            // just recovered.
            CheckROSC();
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
    /// When the metabolised dose exceeds adenosineThreshold, the patient feels pain and both phys
    /// and the monitor switch to asystole, followed by a 2 to 4 second wait. Only
    /// phys.currentRhythm changes, not the field, and nothing in this coroutine switches the rhythm
    /// back.
    /// </summary>
    public IEnumerator Adenosine(float dose)
    {
        if (dose > adenosineThreshold)
        {
            LifePakApplied lifepak = (phys.appliedItems["lifepak"].GetComponent<LifePakApplied>());
            phys.Pain();
            phys.currentRhythm = "Asystole";
            lifepak.CreateECG("Asystole");

            yield return new WaitForSeconds(Random.Range(2f,4f));
        }
        yield return null;
    }

    /// <summary>
    /// Clears phys.aspiration and returns true only if it was set; otherwise nothing changes and
    /// false is returned.
    /// </summary>
    public bool DeepSuction()
    {
        if (phys.aspiration)
        {
            phys.aspiration = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts one carotid massage when allowed and blocks further ones until it ends.
    /// </summary>
    public void Vagal()
    {
        if(vagalEffective)
        {
            StartCoroutine(CarotidMassage());
            vagalEffective = false;
        }
    }

    /// <summary>
    /// Ramps vagalBPDrop and vagalPulseDrop up by one thirtieth of their totals each second, holds
    /// them for 20 to 34 seconds, then ramps them down. The Calculate methods subtract these
    /// patientData values each tick. The totals are whole numbers: 20 to 49 for pressure and 10 to
    /// 29 for pulse, so a total of 30 moves 1 per second.
    /// </summary>
    private IEnumerator CarotidMassage()
    {
        float totalBPDrop = Random.Range(20, 50);
        float totalPulseDrop = Random.Range(10, 30);
        float bpDrop = 0;
        float pulseDrop = 0;
        // The ramp stops as soon as either drop reaches its total. Both use thirty steps, so apart
        // from float rounding they finish together.
        while (bpDrop < totalBPDrop && pulseDrop < totalPulseDrop)
        {
            bpDrop = bpDrop + (totalBPDrop/30);
            phys.patientData["vagalBPDrop"] = bpDrop;

            pulseDrop = pulseDrop + (totalPulseDrop/30);
            phys.patientData["vagalPulseDrop"] = pulseDrop;

            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(Random.Range(20,35));

        // The ramp-down stops when either value reaches zero or below, and both are then pinned to
        // 0 so no small negative remainder is left.
        while (bpDrop > 0 && pulseDrop > 0)
        {
            bpDrop = bpDrop - (totalBPDrop/30);
            phys.patientData["vagalBPDrop"] = bpDrop;

            pulseDrop = pulseDrop - (totalPulseDrop/30);
            phys.patientData["vagalPulseDrop"] = pulseDrop;

            yield return new WaitForSeconds(1f);
        }

        phys.patientData["vagalBPDrop"] = 0;
        phys.patientData["vagalPulseDrop"] = 0;

        vagalEffective = true;
        yield return null;
    }

    /// <summary>
    /// Accepts only the two shoulders and the two lower legs as IO sites; any other location
    /// returns false.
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
    /// Accepts the lower arms, feet and neck, each attempt succeeding when Random.Range(0,100)
    /// exceeds ivEffectiveness; other locations return false. Each call rolls again, so a failed
    /// site can succeed on a retry.
    /// </summary>
    public bool IV(string location)
    {
        if (location == "male_arm_lower_left")
        {
            if (Random.Range(0,100) > ivEffectiveness)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (location == "male_arm_lower_right")
        {
            if (Random.Range(0,100) > ivEffectiveness)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (location == "male_foot_left")
        {
            if (Random.Range(0,100) > ivEffectiveness)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (location == "male_foot_right")
        {
            if (Random.Range(0,100) > ivEffectiveness)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (location == "male_neck")
        {
            if (Random.Range(0,100) > ivEffectiveness)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    public bool IGel()
    {
        return true;
    }

    /// <summary>
    /// Random.Range(0,11) gives 0 to 10, so only 10 fails, about one attempt in eleven. A failure
    /// sets ettFailed for the cric grading.
    /// </summary>
    public bool ETT()
    {
        if (Random.Range(0,11) > 9)
        {
            ettFailed = true;
            return false;
        }
        else
        {
            return true;
        }
    }

    public string Magill()
    {
        return "No obstructions located";
    }

    /// <summary>
    /// Pacing at a monitor rate of 60 or more replaces the ECG report with paced-rhythm text. If
    /// the pain-start answer is the exact no-pain phrase, it also swaps in chest-shock pain answers
    /// and sets baseline pain to 8. Stopping pacing restores both the baseline and phys pain to
    /// painScale.
    /// </summary>
    public void Pacing(bool isPacing)
    {
        if (isPacing == true)
        {
            if (lifepak.calculatedHR >= 60)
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
                ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n" +
                    "• Ventricular paced rhythm";
                ecgData["Interpretation2"] = "";
            }
        }
        else
        {
            // Restores from the painScale field (3 to 8), undoing the value of 8 that pacing may
            // have set.
            phys.patientData["painScale"] = painScale;
            phys.painScale = painScale;
        }
    }

    /// <summary>
    /// Grades the recorded events in list order, adding one result per event through phys.AddResult
    /// with a colour of Green, Yellow, Red or Info. Flags and counters such as standclear,
    /// defibrillationCount and amioTotal carry state from earlier events to later ones, so list
    /// order changes grades. Missed critical items follow, CriticalError runs if any adverse event
    /// was flagged, and UploadResults runs last.
    /// </summary>
    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        //Evaluate Performance
        bool adverseEvent = false;
        // standclear is true between a StandClear event and the next CPR Resume; a shock is graded
        // as safe only while it is true.
        bool standclear = false;
        bool twelveLeadCheck = false;
        bool capnographyCheck = false;
        bool ettCheck = false;
        bool auscultateCheck = false;
        // defibrillationCount counts the manual and AED shocks seen so far, so each amiodarone
        // dose is graded against the shocks that came before it.
        int defibrillationCount = 0;
        bool ivCheck = false;
        bool bpCheck = false;
        // amioTotal sums the IV amiodarone doses seen so far, including out-of-scope ones, for the
        // 450 cap.
        float amioTotal = 0;
        bool cprcheck = false;
        bool bvmCheck = false;

        foreach (RecordedEvent recordedEvent in eventsList)
        {
            if (recordedEvent.eventName == "CheckResponsiveness")
            {
                // A responsiveness check on an Alert patient gets no result line at all.
                if (recordedEvent.vitalSign.LOC != "Alert")
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is appropriate to assess this patient's level of responsiveness", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "StandClear")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                standclear = true;
            }
            else if (recordedEvent.eventName == "Supine")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
            }
            else if (recordedEvent.eventName == "Sitting")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
            }
            else if (recordedEvent.eventName == "TransferEmergent")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient's condition warrants emergent transport to hospital", "Green", recordedEvent);
            }
            else if (recordedEvent.eventName == "TransferRoutine")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient's condition warrants emergent transport to hospital", "Red", recordedEvent);
            }
            else if (recordedEvent.eventName == "CPR Resume")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                standclear = false;
            }
            else if (recordedEvent.eventName == "Obtain 12 Lead")
            {
                // CheckIfBefore stops at the first event with this name, so every later 12-lead
                // request gets the same ROSC-relative grade as the first one. The same holds for
                // every other ROSC-relative grade below.
                if (!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "During cardiac arrest, obtaining a 12 lead ECG is not a priority", "Red", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient requires a 12 lead ECG", "Green", recordedEvent);
                }

                twelveLeadCheck = true;
            }
            else if (recordedEvent.eventName == "Obtain 3 Lead")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
            }
            else if (recordedEvent.eventName == "3lead")
            {
                if (!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "During cardiac arrest, ECG electrodes are not necessary, defib pads provide adequate cardiac monitoring", "Yellow", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "3 lead ECG monitoring is important for this patient", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "12lead")
            {
                if (!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "During cardiac arrest, ECG electrodes are not necessary, defib pads provide adequate cardiac monitoring", "Yellow", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "CPAP")
            {
                // CPAP is always red and adverse; the scope preference only chooses the wording.
                if (PlayerPrefs.GetInt("scope_cpap") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "CPAP therapy is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "CPAP is contraindicated in this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if (recordedEvent.eventName == "Capnography")
            {
                // Capnography is marked as used even when it is out of scope. A later Discontinue
                // Capnography clears the flag, so the final state reflects the last toggle.
                capnographyCheck = true;

                if (PlayerPrefs.GetInt("scope_capnography") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Capnography monitoring is outside of your defined scope of practice", "Red", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient require capnography monitoring", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Discontinue Capnography")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                capnographyCheck = false;
            }
            else if (recordedEvent.eventName == "deepsuction")
            {
                if (PlayerPrefs.GetInt("scope_deepsuction") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Deep tracheal suctioning is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This procedure is not indicated", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if (recordedEvent.eventName == "ETT")
            {
                // ETT grading order: out of scope (red, adverse); patient not unresponsive
                // (yellow); no CPR before the first ETT (red, adverse); no basic or supraglottic
                // airway before it (yellow); otherwise green. Only the last three set ettCheck,
                // which triggers the confirmation checks at the end.
                if (PlayerPrefs.GetInt("scope_ett") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Endotracheal intubation is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (recordedEvent.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", recordedEvent);
                }
                else if (!CheckIfBefore(eventsList, "cpr_continuous", "ETT") && !CheckIfBefore(eventsList, "cpr_thirtytotwo", "ETT"))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Do not delay CPR to attempt intubation when patients in cardiac arrest", "Red", recordedEvent);
                    adverseEvent = true;
                    ettCheck = true;
                }
                else if (!CheckIfBefore(eventsList, "OPA", "ETT") && !CheckIfBefore(eventsList, "NPA", "ETT") && !CheckIfBefore(eventsList, "iGel", "ETT"))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Consider utilizing basic airway adjuncts prior to intubating patients in cardiac arrest", "Yellow", recordedEvent);
                    ettCheck = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Endotracheal intubation is indicated for this patient", "Green", recordedEvent);
                    ettCheck = true;
                }
            }
            else if (recordedEvent.eventName ==  "Glucometer")
            {
                if (PlayerPrefs.GetInt("scope_glucometry") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Glucometry is outside of your defined scope of practice", "Red", recordedEvent);
                }
                else if (!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Blood glucose measurements taken during cardiac arrest are often unreliable", "Red", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is important to obtain a full set of vital signs after ROSC", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "IV")
            {
                // IV grading order: scope, then CPR before the first IV. After that, shockable
                // starts check only for a shock before it, while other starts check for an airway
                // and then a BVM before it. ivCheck is set for every IV event.
                if (PlayerPrefs.GetInt("scope_iv") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV access is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (!CheckIfBefore(eventsList, "cpr_continuous", "IV") && !CheckIfBefore(eventsList, "cpr_thirtytotwo", "IV"))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV access should not be prioritized over CPR during cardiac arrest", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (scenarioType == "VTach" || scenarioType == "CoarseVF")
                {
                    if (!CheckIfBefore(eventsList, "Defibrillate", "IV") && !CheckIfBefore(eventsList, "AEDDefibrillate", "IV"))
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Defibrillation should be prioritized over IV access during cardiac arrest", "Red", recordedEvent);
                        adverseEvent = true;
                    }
                }
                else if (!CheckIfBefore(eventsList, "OPA", "IV") && !CheckIfBefore(eventsList, "NPA", "IV") && !CheckIfBefore(eventsList, "iGel", "IV") && !CheckIfBefore(eventsList, "ETT", "IV"))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV access should not be prioritized over airway access during cardiac arrest", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (!CheckIfBefore(eventsList, "BVM", "IV"))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV access should not be prioritized over ventilations during cardiac arrest", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient requires IV access", "Green", recordedEvent);
                }
                ivCheck = true;
            }
            else if (recordedEvent.eventName == "IO")
            {
                if (PlayerPrefs.GetInt("scope_io") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IO access is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (!CheckIfBefore(eventsList, "cpr_continuous", "IO") && !CheckIfBefore(eventsList, "cpr_thirtytotwo", "IO"))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV access should not be prioritized over CPR during cardiac arrest", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Obtaining IO access is reasonable for this patient", "Green", recordedEvent);
                }
                ivCheck = true;
            }
            else if (recordedEvent.eventName == "Magill")
            {
                if (PlayerPrefs.GetInt("scope_magill") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The use of Magill forceps is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This procedure is not indicated", "Red", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Defibrillate")
            {
                // Counted before grading, even when the shock is out of scope or inappropriate. A
                // shock is appropriate for CoarseVF, FineVF, or VTach with a recorded rate of 0.
                // It is red and adverse if no stand-clear is active, and red but not adverse below
                // 120 J.
                defibrillationCount += 1;
                if (PlayerPrefs.GetInt("scope_manual_defib") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Manual defibrillation is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (recordedEvent.vitalSign.ECGRhythm == "CoarseVF" || recordedEvent.vitalSign.ECGRhythm == "FineVF" || (recordedEvent.vitalSign.ECGRhythm == "VTach" && recordedEvent.vitalSign.heartRate == 0))
                {
                    if (!standclear)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", recordedEvent);
                        adverseEvent = true;
                    }
                    else if (recordedEvent.eventDose < 120)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Adult defibrillation doses should use at least 120 J", "Red", recordedEvent);
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Defibrillation was appropriate for the patient at this time", "Green", recordedEvent);
                    }
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Defibrillation was not appropriate at this time", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if (recordedEvent.eventName == "AEDDefibrillate")
            {
                // AED shocks use the same rules as manual ones but have no scope check.
                defibrillationCount += 1;
                if (recordedEvent.vitalSign.ECGRhythm == "CoarseVF" || recordedEvent.vitalSign.ECGRhythm == "FineVF" || (recordedEvent.vitalSign.ECGRhythm == "VTach" && recordedEvent.vitalSign.heartRate == 0))
                {
                    if (!standclear)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", recordedEvent);
                        adverseEvent = true;
                    }
                    else if (recordedEvent.eventDose < 120)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Adult defibrillation doses should use at least 120 J", "Red", recordedEvent);
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Defibrillation was appropriate for the patient at this time", "Green", recordedEvent);
                    }
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Defibrillation was not appropriate at this time", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if (recordedEvent.eventName == "Cardioversion")
            {
                // Cardioversion is always red and adverse; scope only chooses the wording.
                if (PlayerPrefs.GetInt("scope_acls") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Cardioversion is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It was not appropriate to cardiovert this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if (recordedEvent.eventName == "OPA")
            {
                if (PlayerPrefs.GetInt("scope_opa") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The use of oral airways is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (recordedEvent.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Unconscious patients should have their airway secured", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "NPA")
            {
                if (PlayerPrefs.GetInt("scope_npa") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The use of nasal airways is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (recordedEvent.vitalSign.LOC == "Alert")
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "NPA's should not be inserted into patients with a fully intact gag reflex", "Yellow", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Unconscious patients should have their airway secured", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "iGel")
            {
                if (PlayerPrefs.GetInt("scope_igel") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The use of supraglottic airways is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (recordedEvent.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Supraglottic airways should not be inserted into patients with an intact gag reflex", "Yellow", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Unconscious patients should have their airway secured", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "BVM")
            {
                // Any BVM event satisfies the critical BVM item, whatever its own grade.
                bvmCheck = true;
                if (!CheckIfBefore(eventsList, "OPA", "BVM") && !CheckIfBefore(eventsList, "NPA", "BVM") && !CheckIfBefore(eventsList, "iGel", "BVM"))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Consider securing the patient's airway prior to providing ventilations via BVM", "Yellow", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient requires mechanical ventilation", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "cric")
            {
                if (PlayerPrefs.GetInt("scope_cric") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The use of a surgical airway is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if(!ettFailed)
                {
                    // Without a failed intubation, a surgical airway is red and adverse. After
                    // one, it is yellow and counts as an advanced airway for the ETT confirmation
                    // checks.
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This procedure is not indicated", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Consider supraglottic airways in lieu of placing a surgical airway in this patient", "Yellow", recordedEvent);
                    ettCheck = true;
                }
            }
            else if (recordedEvent.eventName == "Set BVM Rate")
            {
                // Rates above 12 or below 8 are red; rates of 8 to 12 add no result line.
                if (recordedEvent.eventDose > 12)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Hyperventilation is not recommended", "Red", recordedEvent);
                }
                else if (recordedEvent.eventDose < 8)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Patients should receive approximately one ventilation every 6 seconds", "Red", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Set BVM PEEP")
            {
                // Before ROSC, PEEP above 10 is red and anything lower is informational. After
                // ROSC, 5 to 10 is green and other values are informational.
                if (!CheckIfAfter(eventsList, "ROSC", recordedEvent))
                {
                    if (recordedEvent.eventDose > 10)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "High levels of PEEP are not recommended during cardiopulmonary resuscitation", "Red", recordedEvent);
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                    }
                }
                else
                {
                    if (recordedEvent.eventDose >= 5 && recordedEvent.eventDose <= 10)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The use of PEEP is recommended during mechanical ventilation", "Green", recordedEvent);
                    }
                    else if (recordedEvent.eventDose >= 5 && recordedEvent.eventDose <= 10)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Use caution when using high levels of PEEP", "Yellow", recordedEvent);
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                    }
                }
            }
            else if (recordedEvent.eventName == "CAT")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This intervention is unecessary", "Red", recordedEvent);
            }
            else if (recordedEvent.eventName == "pulse_oximeter")
            {
                // Before ROSC, judged against the first pulse_oximeter event, oximetry is only
                // informational.
                if (!CheckIfBefore(eventsList, "ROSC", "pulse_oximeter"))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient requires pulse oximetry monitoring", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Temperature")
            {
                if(!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is important to obtain a full set of vital signs after ROSC", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "PacingStarted")
            {
                if (PlayerPrefs.GetInt("scope_pacing") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This procedure is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Transcutaneous pacing is not indicated", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if (recordedEvent.eventName == "Vagal")
            {
                if (PlayerPrefs.GetInt("scope_vagal") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This procedure is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This action is contraindicated in patients experiencing cardiac arrest", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if (recordedEvent.eventName == "defibpads")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Early placement of defib pads is important for this patient", "Green", recordedEvent);
            }
            else if (recordedEvent.eventName == "Obtain BP")
            {
                if (!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Blood pressure measurement during cardiac arrest is not routinely recommended", "Red", recordedEvent);
                }
                else
                {
                    bpCheck = true;
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is important to obtain a full set of vital signs after ROSC", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Nasal Cannula")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Patients that are apneic require positive pressure ventillation", "Red", recordedEvent);
            }
            else if (recordedEvent.eventName == "NRB")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Patients that are apneic require positive pressure ventillation", "Red", recordedEvent);
            }
            else if (recordedEvent.eventName == "needle_d")
            {
                if (PlayerPrefs.GetInt("scope_needled") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Needle decompression is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient does not require needle decompression", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if (recordedEvent.eventName == "cpr_continuous")
            {
                // Continuous CPR before ROSC is red unless an ETT or iGel event comes before this
                // event. After ROSC, starting CPR is red.
                cprcheck = true;
                if (!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    if (!CheckIfAfter(eventsList, "ETT", recordedEvent) && !CheckIfAfter(eventsList, "iGel", recordedEvent))
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "30:2 CPR should be used until an advanced airway is in place", "Red", recordedEvent);
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Effective high quality CPR is important for this patient", "Green", recordedEvent);
                    }
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Do not initiate CPR on adult patients that have a pulse", "Red", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "change_cpr_continuous")
            {
                // Uses the name-based overload, so the switch is green if any
                // change_cpr_continuous event anywhere follows an ETT or iGel event.
                if (CheckIfAfter(eventsList, "ETT", recordedEvent.eventName) || CheckIfAfter(eventsList, "iGel", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Changing to continuous compressions after advanced airway placement is recommended", "Green", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "30:2 compressions should be used until an advanced airway is in place", "Red", recordedEvent);
                }
            }
            else if(recordedEvent.eventName == "Activated Charcoal")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                adverseEvent = true;
            }
            else if(recordedEvent.eventName == "IVAdenosine")
            {
                if (PlayerPrefs.GetInt("scope_adenosine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Adenosine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IMAdenosine")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                adverseEvent = true;
            }
            else if(recordedEvent.eventName == "AlbuterolAdded")
            {
                if (PlayerPrefs.GetInt("scope_albuterol_inhaled") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Albuterol administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVAmiodarone")
            {
                // Amiodarone in a shockable start is judged only when ShocksToROSC is 2 or more
                // and the dose precedes ROSC. Fewer than two shocks so far is red and adverse. A
                // running total above 450 is red. 251 to 301 is green on exactly two shocks, and
                // 145 to 150 on exactly three. Two shocks, 300, a third shock, then 150 gives
                // totals of 300 and 450, both green.
                amioTotal += recordedEvent.eventDose;
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Amiodarone administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (scenarioType == "VTach" || scenarioType == "CoarseVF" || scenarioType == "FineVF")
                {
                    if (phys.patientData["ShocksToROSC"] >= 2 && !CheckIfAfter(eventsList, "ROSC", recordedEvent))
                    {
                        if (defibrillationCount < 2)
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV Amiodarone is not indicated unless the patient is refractory to defibrillation", "Red", recordedEvent);
                            adverseEvent = true;
                        }
                        else
                        {
                            if (amioTotal > 450)
                            {
                                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Patients should not receive more than a 300mg initial dose and 150mg follow up dose of Amiodarone", "Red", recordedEvent);
                            }
                            else if (recordedEvent.eventDose > 250 && recordedEvent.eventDose <= 301)
                            {
                                if (defibrillationCount == 2)
                                {
                                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is an appropriate medication for this patient", "Green", recordedEvent);
                                }
                                else if (defibrillationCount > 2)
                                {
                                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication should be immediately administered after two attempts at defibrillation are unsuccessful", "Red", recordedEvent);
                                }
                            }
                            else if (recordedEvent.eventDose >= 145 && recordedEvent.eventDose <= 150)
                            {
                                if (defibrillationCount == 3)
                                {
                                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is an appropriate medication for this patient", "Green", recordedEvent);
                                }
                                else if(defibrillationCount == 2)
                                {
                                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The initial recommended dose of Amiodarone is 300mg", "Red", recordedEvent);
                                }
                            }
                            else
                            {
                                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate dose for this medication", "Red", recordedEvent);
                            }
                        }
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication was not indicated at this time", "Red", recordedEvent);
                    }
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if (recordedEvent.eventName == "IMAmiodarone")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to deliver this medication", "Red", recordedEvent);
                adverseEvent = true;
            }
            else if (recordedEvent.eventName == "AmiodaroneInfusion")
            {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Amiodarone administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "An Amiodarone infusion is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "ASA")
            {
                if (PlayerPrefs.GetInt("scope_asa_oral") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Oral ASA administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not indicated for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVAtropine")
            {
                if (PlayerPrefs.GetInt("scope_atropine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Atropine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IMAtropine")
            {
                if (PlayerPrefs.GetInt("scope_atropine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Atropine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVCalcium Chloride")
            {
                if (PlayerPrefs.GetInt("scope_calciumchloride_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Calcium chloride administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IMCalcium Chloride")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                adverseEvent = true;
            }
            else if(recordedEvent.eventName == "IVCeftriaxone" || recordedEvent.eventName == "IMCeftriaxone")
            {
                if (PlayerPrefs.GetInt("scope_ceftriaxone_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Ceftriaxone administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "iv_d5w" || recordedEvent.eventName == "iv_d5w_250")
            {
                if (PlayerPrefs.GetInt("scope_d5w") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "D5W administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                }
            }
            else if(recordedEvent.eventName == "Dextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_oral") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Dextrose administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVDextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV Dextrose administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVDimenhydrinate" || recordedEvent.eventName == "IMDimenhydrinate")
            {
                if (PlayerPrefs.GetInt("scope_dimenhydrinate_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Dimenhydrinate administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVDiphenhydramine" || recordedEvent.eventName == "IMDiphenhydramine")
            {
                if (PlayerPrefs.GetInt("scope_diphenhydramine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Diphenhydramine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "iv_dopamine")
            {
                if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Dopamine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication should be administered using an IV pump or microdrip IV solution set", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if (recordedEvent.eventName == "IVEpinephrine")
            {
                if (PlayerPrefs.GetInt("scope_epi_ivpush") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV epinephrine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    // After ROSC, judged against the first IV epinephrine event, only push doses
                    // of 0.1 or less are acceptable: green at a systolic of 100 or below, yellow
                    // above it.
                    if (recordedEvent.eventDose > 0.1f)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV push Epinephrine is no longer indicated after ROSC", "Red", recordedEvent);
                    }
                    else if (recordedEvent.vitalSign.bpSystolic <= 100)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is reasonable to administer push dose epinephrine to this patient", "Green", recordedEvent);
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Consider if this patient requires push dose epinephrine at this time", "Yellow", recordedEvent);
                    }
                }
                else
                {
                    // During arrest a dose between 0.9 and 1.1 is green; anything else is red but
                    // not adverse.
                    if (recordedEvent.eventDose > 1.1f || recordedEvent.eventDose < 0.9f)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "During cardiac arrest, the correct dosing of IV push epinephrine is 1mg", "Red", recordedEvent);
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV Epinephrine is indicated for patients in cardiac arrest", "Green", recordedEvent);
                    }
                }
            }
            else if (recordedEvent.eventName == "IMEpinephrine")
            {
                if (PlayerPrefs.GetInt("scope_epi_im") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IM epinephrine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not the appropriate route to administer this medication at this time", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if (recordedEvent.eventName == "IVFentanyl" || recordedEvent.eventName == "IMFentanyl")
            {
                if (PlayerPrefs.GetInt("scope_fentanyl_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Fentanyl administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IMGlucagon")
            {
                if (PlayerPrefs.GetInt("scope_glucagon_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Glucagon administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVHaloperidol" || recordedEvent.eventName == "IMHaloperidol")
            {
                if (PlayerPrefs.GetInt("scope_haloperidol_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Haloperidol administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "AtroventAdded")
            {
                if (PlayerPrefs.GetInt("scope_atrovent_inhaled") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Ipratropium bromide administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVKetamine" || recordedEvent.eventName == "IMKetamine")
            {
                if (PlayerPrefs.GetInt("scope_ketamine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Ketamine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "iv_ringers")
            {
                if (PlayerPrefs.GetInt("scope_ringers") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Lactated ringers administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                }
            }
            else if(recordedEvent.eventName == "Lorazepam")
            {
                if (PlayerPrefs.GetInt("scope_lorazepam_sl") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Lorazepam administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVMag Sulfate")
            {
                if (PlayerPrefs.GetInt("scope_magsulfate_infusion") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Magnesium sulfate administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IMMag Sulfate")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                adverseEvent = true;
            }
            else if(recordedEvent.eventName == "IVMethylprednisolone")
            {
                if (PlayerPrefs.GetInt("scope_solumedrol_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Methylprednisolone administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IMMethylprednisolone")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                adverseEvent = true;
            }
            else if(recordedEvent.eventName == "IVMidazolam" || recordedEvent.eventName == "IMMidazolam")
            {
                if (PlayerPrefs.GetInt("scope_midazolam_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Midazolam administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVMorphine" || recordedEvent.eventName == "IMMorphine")
            {
                if (PlayerPrefs.GetInt("scope_morphine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Morphine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVNaloxone" || recordedEvent.eventName == "IMNaloxone")
            {
                if (PlayerPrefs.GetInt("scope_naloxone_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Naloxone administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    // Naloxone is red in either phase but is flagged adverse only when out of
                    // scope.
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Routine administration of naloxone during cardiac arrest is not recommended", "Red", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Nitroglycerin Spray")
            {
                if (PlayerPrefs.GetInt("scope_nitro_sl") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Sublingual nitroglycerin administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate medication to administer to this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVNorepinephrine" || recordedEvent.eventName == "IMNorepinephrine")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                adverseEvent = true;
            }
            else if(recordedEvent.eventName == "NorepinephrineInfusion")
            {
                if (PlayerPrefs.GetInt("scope_norepinephrine_infusion") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Norepinephrine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (recordedEvent.vitalSign.bpSystolic < 100)
                {
                    // A norepinephrine infusion started at a systolic under 100 is informational;
                    // at 100 or more it is red and adverse.
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "iv_saline")
            {
                if (PlayerPrefs.GetInt("scope_saline") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Normal saline administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is reasonable to administer IV fluids to this patient", "Green", recordedEvent);
                }
            }
            else if(recordedEvent.eventName == "IMOxytocin")
            {
                if (PlayerPrefs.GetInt("scope_oxytocin_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Oxytocin administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVOxytocin")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                adverseEvent = true;
            }
            else if (recordedEvent.eventName == "IVRocuronium")
            {
                if (PlayerPrefs.GetInt("scope_rocuronium_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Rocuronium administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if (recordedEvent.eventName == "IMRocuronium")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                adverseEvent = true;
            }
            else if (recordedEvent.eventName == "SalbutamolAdded")
            {
                if (PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Salbutamol administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVSodium Bicarbonate")
            {
                if (PlayerPrefs.GetInt("scope_sodiumbicarb_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Sodium bicarbonate administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else if (!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    // Sodium bicarbonate before ROSC is yellow; after ROSC it is red and adverse.
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Routine administration of sodium bicarbonate during cardiac arrest is not recommended", "Yellow", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient at this time", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IVSuccinylcholine")
            {
                if (PlayerPrefs.GetInt("scope_succinylcholine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Succinylcholine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IMSuccinylcholine")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                adverseEvent = true;
            }
            else if(recordedEvent.eventName == "IVThiamine")
            {
                if (PlayerPrefs.GetInt("scope_thiamine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Thiamine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "IMThiamine")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                adverseEvent = true;
            }
            else if(recordedEvent.eventName == "IVTXA" || recordedEvent.eventName == "IMTXA")
            {
                if (PlayerPrefs.GetInt("scope_txa_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "TXA administration is outside of your defined scope of practice", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    adverseEvent = true;
                }
            }
            else if(recordedEvent.eventName == "EpinephrineInfusion")
            {
                if (!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    // An epinephrine infusion before ROSC is yellow and not adverse; after ROSC it
                    // is informational.
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV epinephrine infusion is not routinely indicated for patient's in cardiac arrest", "Yellow", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                }
            }
            else if(recordedEvent.eventName == "DopamineInfusion")
            {
                if (!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Dopamine infusion is not indicated for patient's in cardiac arrest", "Red", recordedEvent);
                    adverseEvent = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                }
            }
            else if(recordedEvent.eventName == "Inspect" && recordedEvent.eventTarget == "Head")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is a reasonable assessment for this patient", "Green", recordedEvent);
            }
            else if(recordedEvent.eventName == "Auscultate" && recordedEvent.eventTarget == "Chest")
            {
                // Auscultating the chest or stomach after any ETT event is green and satisfies the
                // placement-confirmation item.
                if (CheckIfAfter(eventsList, "ETT", recordedEvent))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is important to confirm ETT placement after intubation", "Green", recordedEvent);
                    auscultateCheck = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                }
            }
            else if(recordedEvent.eventName == "Auscultate" && recordedEvent.eventTarget == "Stomach")
            {
                if (CheckIfAfter(eventsList, "ETT", recordedEvent))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is important to confirm ETT placement after intubation", "Green", recordedEvent);
                    auscultateCheck = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                }
            }
            else if(recordedEvent.eventName == "cpr_thirtytotwo")
            {
                cprcheck = true;
                // 30:2 CPR needs a Pulse Check somewhere before some 30:2 event. If that passes,
                // it is green before ROSC and red after.
                if (!CheckIfAfter(eventsList, "Pulse Check", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "A pulse check should be conducted prior to initating CPR", "Red", recordedEvent);
                }
                else if (!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Early, high quality CPR is important for this patient", "Green", recordedEvent);
                }
                else if(CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Do not initiate CPR on adult patients that have a pulse", "Red", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "MissedPulseCheck")
            {
                // These cases grade the stealth events raised by SimulatePhysiology, Defibrillate
                // and MedicationGiven. The epinephrine and defibrillation ones are graded only if
                // the matching scope is enabled when the evaluation runs; otherwise they fall to
                // the informational default.
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "During resuscitation, a pulse check should be completed every two minutes", "Red", recordedEvent);
            }
            else if (recordedEvent.eventName == "MissedEpinephrine" && PlayerPrefs.GetInt("scope_epi_ivpush") == 1)
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV Epinephrine should be administered every 3-5 minutes to patients who are in cardiac arrest", "Red", recordedEvent);
            }
            else if (recordedEvent.eventName == "EarlyDefib")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "2 minutes of CPR should be performed between each defibrillation shock", "Red", recordedEvent);
            }
            else if (recordedEvent.eventName == "MissedDefib" && PlayerPrefs.GetInt("scope_manual_defib") == 1)
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Shockable rhythms should be defibrillated after every 2 minutes of CPR", "Red", recordedEvent);
            }
            else if (recordedEvent.eventName == "EarlyEpinephrine" && PlayerPrefs.GetInt("scope_epi_ivpush") == 1)
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV Epinephrine should be administered every 3-5 minutes to patients who are in cardiac arrest", "Red", recordedEvent);
            }
            else if(recordedEvent.eventName == "Pulse Check")
            {
                if (!CheckIfBefore(eventsList, "ROSC", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This action is correct", "Green", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is important to confirm ROSC by checking the patient's pulse", "Green", recordedEvent);
                }
            }
            else
            {
                // Any event name not matched above is recorded as informational.
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
            }
        }
        //Critical Items
        if (!cprcheck)
        {
            // Critical items follow, added with "-----" as the timestamp and no event. A run with
            // no CPR or no BVM event gets a red, adverse item.
            phys.AddResult("-----", "CPR", "CPR should be initiated as soon as possible when patients are pulseless", "Red", null);
            adverseEvent = true;
        }

        if (!bvmCheck)
        {
            phys.AddResult("-----", "BVM", "Apneic patients require positive pressure ventilation", "Red", null);
            adverseEvent = true;
        }

        if (scenarioType == "VTach" || scenarioType == "CoarseVF")
        {
            // A shockable start with manual defibrillation in scope and no shock at all is red and
            // adverse.
            if (defibrillationCount == 0 && PlayerPrefs.GetInt("scope_manual_defib") == 1)
            {
                phys.AddResult("-----", "Defibrillation", "Pulseless patients in ventricular tachycardia or ventricular fibrillation require immediate defibrillation", "Red", null);
                adverseEvent = true;
            }
        }

        // Applies only when the ACLS branch required amiodarone (a target of 100 to 439). Less
        // than 295 given means the 300 initial dose was missed. The next check adds the 150
        // follow-up item when the target exceeds 300 and less than 440 was given. With a target of
        // 350 and 300 given, only the follow-up item appears.
        if (phys.patientData["antiarrythmicsToROSC"] >= 100 && PlayerPrefs.GetInt("scope_acls") == 1 && antiarrythmicsGiven < 295)
        {
            if (scenarioType == "VTach")
            {
                phys.AddResult("-----", "Antiarrythmic Administration", "Patients experiencing refractory ventricular tachycardia should receive an initial IV Amiodarone dose of 300mg", "Red", null);
            }
            if (scenarioType == "CoarseVF")
            {
                phys.AddResult("-----", "Antiarrythmic Administration", "Patients experiencing refractory ventricular fibrillation should receive an initial IV Amiodarone dose of 300mg", "Red", null);
            }
            adverseEvent = true;
        }
        if (phys.patientData["antiarrythmicsToROSC"] > 300 && PlayerPrefs.GetInt("scope_acls") == 1 && antiarrythmicsGiven < 440)
        {
            if (scenarioType == "VTach")
            {
                phys.AddResult("-----", "Antiarrythmic Administration", "Patients experiencing continued refractory ventricular tachycardia should receive a second IV Amiodarone dose of 150mg", "Red", null);
            }
            if (scenarioType == "CoarseVF")
            {
                phys.AddResult("-----", "Antiarrythmic Administration", "Patients experiencing continued refractory ventricular fibrillation should receive a second IV Amiodarone dose of 150mg", "Red", null);
            }
            adverseEvent = true;
        }

        if (!auscultateCheck)
        {
            // An intubation without later chest or stomach auscultation is red but not adverse.
            if (ettCheck)
            {
                phys.AddResult("-----", "Auscultation", "Proper ETT placement should be confirmed via auscultation after any intubation", "Red", null);
            }
        }
        // After intubation, some Capnography event must follow an ETT event, or the item is red
        // and adverse. Otherwise, when capnography is in scope but not active at the end, a yellow
        // reminder is added.
        if (ettCheck && !CheckIfAfter(eventsList, "ETT", "Capnography"))
        {
            phys.AddResult("-----", "Capnography", "Proper ETT placement should be confirmed via waveform capnography after any intubation", "Red", null);
            adverseEvent = true;
        }
        else if (!capnographyCheck && PlayerPrefs.GetInt("scope_capnography") == 1)
        {
            phys.AddResult("-----", "Capnography", "Continuous waveform capnography is recommended during positive pressure ventilation", "Yellow", null);
        }

        // With an advanced airway placed and 30:2 CPR used, some continuous-CPR or change event
        // must follow an ETT event, or a red item is added.
        if (ettCheck && !CheckIfAfter(eventsList, "ETT", "cpr_continuous") && !CheckIfAfter(eventsList, "ETT", "change_cpr_continuous") && CheckIfContains(eventsList, "cpr_thirtytotwo"))
        {
            phys.AddResult("-----", "CPR", "Switching from 30:2 CPR to continuous CPR is recommended after an advanced airway is in place", "Red", null);
        }

        // After ROSC, a blood pressure taken after it (bpCheck) is required, red and adverse
        // otherwise. Missing IV access and a missing post-ROSC 12-lead are red but not adverse.
        if (roscAchieved && !bpCheck)
        {
            phys.AddResult("-----", "Blood Pressure", "A full set of vital signs including blood pressure should be obtained after ROSC", "Red", null);
            adverseEvent = true;
        }
        if (!ivCheck && PlayerPrefs.GetInt("scope_iv") == 1)
        {
            phys.AddResult("-----", "IV Access", "This patient requires IV access", "Red", null);
        }
        if (roscAchieved && !twelveLeadCheck && PlayerPrefs.GetInt("scope_12lead") == 1)
        {
            phys.AddResult("-----", "12 Lead ECG", "A 12 lead ECG should be obtained after achieving ROSC", "Red", null);
        }

        // Adverse events mark the run as a critical failure before the results are uploaded.
        if (adverseEvent)
        {
            phys.CriticalError();
        }
        phys.UploadResults();
    }

    /// <summary>
    /// True if any event in the list has the given name.
    /// </summary>
    private bool CheckIfContains(List<RecordedEvent> eventsList, string containsEvent)
    {
        bool foundAfter = false;
        foreach (RecordedEvent recordedEvent in eventsList)
        {
            if (recordedEvent.eventName == containsEvent)
            {
                foundAfter = true;
            }
        }
        if (foundAfter)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when an event named beforeEvent occurs before the first event named
    /// comparisonEvent. It stops at that first comparison event, so later events with the same name
    /// share its answer. It returns false when the comparison event never occurs.
    /// </summary>
    private bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        bool foundBefore = false;
        foreach (RecordedEvent recordedEvent in eventsList)
        {
            if (recordedEvent.eventName == beforeEvent)
            {
                foundBefore = true;
            }
            else if (recordedEvent.eventName == comparisonEvent)
            {
                if (foundBefore)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Name-based: true if any event named afterEvent comes after at least one event named
    /// comparisonEvent anywhere in the list, and false otherwise.
    /// </summary>
    private bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, string afterEvent)
    {
        bool foundAnalgesic = false;
        foreach (RecordedEvent recordedEvent in eventsList)
        {
            if (recordedEvent.eventName == comparisonEvent)
            {
                foundAnalgesic = true;
            }
            if (recordedEvent.eventName == afterEvent)
            {
                if (foundAnalgesic == true)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Event-based: true if an event named comparisonEvent occurs before afterEvent, or is
    /// afterEvent itself, with each entry matched against afterEvent using ==. Events after
    /// afterEvent do not affect the answer.
    /// </summary>
    private bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, RecordedEvent afterEvent)
    {
        bool foundAnalgesic = false;
        foreach (RecordedEvent recordedEvent in eventsList)
        {
            if (recordedEvent.eventName == comparisonEvent)
            {
                foundAnalgesic = true;
            }
            if (recordedEvent == afterEvent)
            {
                if (foundAnalgesic == true)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of the overload above: true if an event named afterEvent appears at or after the
    /// given comparisonEvent in the list.
    /// </summary>
    private bool CheckIfAfter(List<RecordedEvent> eventsList, RecordedEvent comparisonEvent, string afterEvent)
    {
        bool foundAnalgesic = false;
        foreach (RecordedEvent recordedEvent in eventsList)
        {
            if (recordedEvent == comparisonEvent)
            {
                foundAnalgesic = true;
            }
            if (recordedEvent.eventName == afterEvent)
            {
                if (foundAnalgesic == true)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
