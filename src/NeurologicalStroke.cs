/*
 * Runs one randomized stroke patient for the simulator. InitializeScenario rolls the history,
 * stroke side, conscious or unconscious presentation and baseline vitals, copies them into the
 * Physiology component's fields and its patientData, lungSounds and lungVolume maps, and fills the
 * ecgData waveform table; Awake must have found Physiology and LifePakApplied first. Each
 * SimulatePhysiology tick rebuilds heart rate, pressure, pain and nausea from the stored baselines
 * plus offsets from every drug in phys.drugsList, so drug effects do not pile up between ticks.
 * Code starts an arrest chain in which RhythmTimer coroutines step VTach or coarse VF toward
 * asystole while phys.oxygenReserve is zero, and NSR, PEA and SVT cancel it with
 * StopAllCoroutines. EvaluateScenario walks the recorded events in order, grades each against
 * PlayerPrefs scope settings and the scenario type, adds summary findings and uploads the results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NeurologicalStroke : MonoBehaviour, IScenario
{
    /// <summary>
    /// Fetched from this GameObject in InitializeScenario, not in Awake. It supplies the location
    /// and doing-start replies, the dispatch address and cross streets, and the clothing indices,
    /// so nothing may read it before InitializeScenario has started.
    /// </summary>
    private IScene sceneScript;
    private Dictionary<string, string> patientData = new Dictionary<string, string>();
    /// <summary>
    /// Set in Awake from the same GameObject. Every vital sign the simulation shows is written into
    /// this component; the fields below only hold this scenario's baselines, which
    /// InitializeScenario copies across.
    /// </summary>
    public Physiology phys;
    /// <summary>
    /// Found scene-wide in Awake rather than through phys.appliedItems. InitializeScenario and most
    /// rhythm methods set its thirdDegreeBlock flag, so a LifePakApplied must exist in the scene
    /// before InitializeScenario runs. NSR, SVT, Adenosine and the shock methods reach the monitor
    /// through the "lifepak" entry in phys.appliedItems instead.
    /// </summary>
    private LifePakApplied lifepak;
    /// <summary>
    /// Body-part key such as "male_head" mapped to the text shown when that part is palpated.
    /// InitializeScenario rebuilds it for the chosen stroke side and presentation, and CPR replaces
    /// its chest entry.
    /// </summary>
    private Dictionary<string, string> palpateData = new Dictionary<string, string>();
    /// <summary>
    /// Same keys as palpateData, holding inspection findings; the head entry carries the rolled
    /// pupil sizes.
    /// </summary>
    private Dictionary<string, string> inspectData = new Dictionary<string, string>();
    /// <summary>
    /// Maps a rhythm name, lead name or label key to the string GetECGData returns. Waveform
    /// entries are comma-separated samples; PR, QRS, QT, Axes and the two Interpretation keys hold
    /// display text. Every rhythm method overwrites the shared lead and label keys, so after any
    /// call those keys describe the rhythm set most recently.
    /// </summary>
    private Dictionary<string, string> ecgData = new Dictionary<string, string>();
    /// <summary>
    /// One of "conscious", "unresponsive" or "pain", chosen in InitializeScenario. EvaluateScenario
    /// uses it to decide whether airway adjuncts, opioids and RSI drugs count as appropriate.
    /// </summary>
    private string scenarioType;
    /// <summary>
    /// Pump drugs whose start has already been logged; PumpMedication checks it so each infusion
    /// produces one "Infusion Initiated" event however often its rate changes.
    /// </summary>
    private List<string> infusionsList = new List<string>();
    /// <summary>
    /// Set by ETT when the random intubation attempt fails; EvaluateScenario then grades a later
    /// cric as Info instead of a critical Red.
    /// </summary>
    private bool ettFailed;
    /// <summary>
    /// Baseline respiratory rate captured when a paralytic first takes effect, so
    /// CalculateParalyzed can put it back when the paralysis wears off.
    /// </summary>
    private float paralysisRespRate;
    /// <summary>
    /// The pulse sites this scenario reports while perfusion allows. CalculateBloodPressure copies
    /// these seven flags to phys when systolic pressure is high enough and forces individual sites
    /// false below 90, 70 and 60 mmHg; all start true.
    /// </summary>
    public bool pulsePresent_Neck { get; set; } = true;
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;
    /// <summary>
    /// Patient mass in kilograms: 70 to 89 in the conscious case, 80 otherwise. Drug thresholds in
    /// the Calculate methods and the RSI dose limits in EvaluateScenario scale with it.
    /// </summary>
    private float weight;
    public float iTime = 1f;
    public float eTime = 1f;
    /// <summary>
    /// Baseline vitals rolled in InitializeScenario and copied once to phys and to
    /// phys.patientData; the per-tick methods start from the patientData copies, not from these
    /// fields.
    /// </summary>
    private float respRate;
    private int heartRate;
    private float spo2;
    private int etco2;
    private float temperature;
    private float glucose;
    private int bpSystolic;
    private int bpDiastolic;
    /// <summary>
    /// Systolic minus diastolic at start. CalculateBloodPressure derives each tick's diastolic by
    /// subtracting phys.pulsePressure from the adjusted systolic.
    /// </summary>
    private int pulsePressure;
    /// <summary>
    /// Baseline pain of 0; Pacing puts phys.painScale and patientData["painScale"] back to this
    /// value when pacing stops.
    /// </summary>
    public int painScale = 0;
    public int nausea = 0;
    public string currentRhythm = "NSR";
    public bool soiledAirway = false;
    /// <summary>
    /// This scenario's own level of consciousness: set at start and by ROSC, and returned by
    /// GetLOC. CalculateLOC treats it as a floor, and the phys.ChangeLOC calls made in this class
    /// do not update it.
    /// </summary>
    public string LOC = "Alert";
    public int sedationLevel = 0;
    /// <summary>
    /// Sedation thresholds copied into patientData: a summed sedation score of 4 or more drops the
    /// patient to "Pain", 9 or more to "Unresponsive".
    /// </summary>
    public float dissociationSedation = 4f;
    public float fullSedation = 9f;
    /// <summary>
    /// Multiplier for analgesia in CalculatePain; with 3, each 0.025 of fentanyl removes 3 pain
    /// points.
    /// </summary>
    public float painMedEffectiveness = 3f;
    /// <summary>
    /// Nausea added per unit of morphine in CalculateNausea.
    /// </summary>
    public float painMedNausea = 1f;
    public float oxygenEffectiveness = 1f;
    /// <summary>
    /// Scales dimenhydrinate in CalculateNausea: a 50-unit dose removes 50 / 25 * 5 = 10 nausea
    /// points, the whole scale.
    /// </summary>
    public float antiemeticEffectiveness = 5f;
    /// <summary>
    /// Blood-pressure gain per unit of phys.ivFluid, 0.02; 500 units of fluid add 10 mmHg, and the
    /// gain stops at 25.
    /// </summary>
    public float fluidFactor = 20f / 1000f;
    /// <summary>
    /// phys.oxygenReserve starts at 10 and CalculateOxygenSaturation subtracts this factor each
    /// tick, or half of it during 30:2 CPR, so it reaches 0 after five ordinary ticks. RhythmTimer
    /// advances the arrest rhythms only once the reserve is 0.
    /// </summary>
    public int oxygenReserveFactor = 2;
    public int oxygenReserve = 10;
    public int maxOxygenReserve = 120;
    /// <summary>
    /// Baseline sound for each auscultation zone, all normal; copied into phys.lungSounds at start
    /// and written back by DeepSuction once aspiration is cleared.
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
    /// The rolled allergen, kept so the oral-intake roll can swap a shellfish meal for chicken when
    /// the patient is allergic to shellfish.
    /// </summary>
    private string allergy;
    /// <summary>
    /// Blood glucose at or below this value, rolled between 1.2 and 1.9, makes CalculateLOC set
    /// "Unresponsive".
    /// </summary>
    private float lowGlugoseLevel;
    /// <summary>
    /// Adenosine doses above this value, rolled between 2 and 7, briefly force asystole in the
    /// Adenosine coroutine.
    /// </summary>
    public float adenosineThreshold;
    /// <summary>
    /// CalculateLOC reads the value 82 stored under patientData["oxygenSatUnresponsive"], not this
    /// field.
    /// </summary>
    public int oxygenSatUnresponsive;
    public string dispatchInfo;
    private string timeAgo;
    /// <summary>
    /// IV failure cutoff from 2 to 4: an attempt fails when a 0 to 99 roll is at or below it, so
    /// only a few percent of attempts fail.
    /// </summary>
    private int ivDifficulty;

    /// <summary>
    /// Display text answering each history question, returned by Question.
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
    private string question_Time;

    /// <summary>
    /// Spoken forms of the same answers, returned by QuestionVoice; words are split by '|', the
    /// same format CalculateNausea passes to patientVoice.Speak.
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
    private string voice_Time;

    /// <summary>
    /// "left" or "right"; picks which limbs show deficits and on which side the larger pupil is
    /// reported.
    /// </summary>
    private string strokeSide;
    /// <summary>
    /// pupilSize is 2 to 4 mm and affectedPupilSize adds 2 to 3 mm more, so the affected pupil is 4
    /// to 7 mm.
    /// </summary>
    private int pupilSize;
    private int affectedPupilSize;

    /// <summary>
    /// Caches the Physiology on this GameObject and the first LifePakApplied found in the scene.
    /// InitializeScenario dereferences both, so it must not run before Awake.
    /// </summary>
    void Awake()
    {
        phys = GetComponent<Physiology>();
        lifepak = FindObjectOfType<LifePakApplied>();
    }

    /// <summary>
    /// Rolls the whole patient, copies baselines into phys and fills the ECG table. It adds the
    /// patientData and lungSounds keys that every Calculate method reads, so it must run once
    /// before the first SimulatePhysiology call.
    /// </summary>
    public void InitializeScenario()
    {
        phys.scenarioName = "NeurologicalStroke";
        // The IScene implementation must sit on this same GameObject; the call finds it by
        // interface type.
        sceneScript = (IScene)GetComponent(typeof(IScene));

        // Generate Patient Dialogue.
        string[] allergyArray = { "penicillin", "bees", "morphine", "aspirin", "ibuprofen", "peanuts", "shellfish", "sulfa drugs" };
        // Unity's integer Random.Range excludes the upper bound, so i runs 0 to 7 and indexes
        // allergyArray directly.
        int i = Random.Range(0, allergyArray.Length);
        if (i == allergyArray.Length)
        {
            voice_Allergies = "no";
            question_Allergies = "No";
            allergy = null;
        }
        else
        {
            // Voice strings split words with '|' for the speech system, while question strings are
            // plain sentences for display.
            voice_Allergies = "I am allergic to|" + allergyArray[i];
            question_Allergies = "I am allergic to " + allergyArray[i];
            allergy = allergyArray[i];
        }

        // IScene supplies both forms of each answer: true returns the spoken form, false the
        // display form.
        voice_Location = sceneScript.VoiceLocation(true);
        question_Location = sceneScript.VoiceLocation(false);
        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        question_DoingStart = sceneScript.VoiceDoingStart(false);

        string[] timeArray = { "5", "10", "15", "20", "30", "40" };
        // Index 0 to 5 picks one of the six minute values.
        i = Random.Range(0, timeArray.Length);
        timeAgo = timeArray[i];

        // Age is a whole number from 40 to 59. The dispatch text, Question("HowOld") and
        // QuestionVoice("HowOld") read it back from this entry, and QuestionVoice's digit
        // splitting expects two digits.
        phys.patientData.Add("patientAge", Random.Range(40, 60));

        // Six equally likely meals, 0 to 5; the last one is the else branch below.
        i = Random.Range(0, 6);
        if (i == 0)
        {
            voice_OralIntake = "I drank|coffee|1|hour|ago";
            question_OralIntake = "I drank coffee 1 hour ago";
        }
        else if (i == 1)
        {
            voice_OralIntake = "I drank|juice|30|minutes|ago";
            question_OralIntake = "I drank juice 30 minutes ago";
        }
        else if (i == 2)
        {
            voice_OralIntake = "I drank|water|40|5|minutes|ago";
            question_OralIntake = "I drank water 45 minutes ago";
        }
        else if (i == 3)
        {
            voice_OralIntake = "I ate|salad|1|hour|ago";
            question_OralIntake = "I ate salad 1 hour ago";
        }
        else if (i == 4)
        {
            voice_OralIntake = "I ate|candy|3|hours|ago";
            question_OralIntake = "I ate candy 3 hours ago";
        }
        else
        {
            // A patient allergic to shellfish gets chicken instead of lobster so the history
            // agrees with the allergy.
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

        i = Random.Range(0, 100);
        if (i > 30)
        {
            voice_MedicalConditions = "I have|Type I|diabetes";
            question_MedicalConditions = "I have Type I diabetes";
            voice_Medications = "I take|insulin";
            question_Medications = "I take insulin";
        }
        else
        {
            voice_MedicalConditions = "I have|Type II|diabetes";
            question_MedicalConditions = "I have Type II diabetes";
            voice_Medications = "I take|insulin";
            question_Medications = "I take insulin";
        }

        // Example: pupilSize 3 plus a roll of 2 gives an affected pupil of 5 mm.
        pupilSize = Random.Range(2, 5);
        affectedPupilSize = pupilSize + Random.Range(2, 4);

        // k runs 0 to 10, so 6 to 10 (5 of 11) gives a left-sided stroke and 0 to 5 (6 of 11) a
        // right-sided one.
        int k = Random.Range(0, 11);
        if (k > 5)
        {
            strokeSide = "left";
        }
        else
        {
            strokeSide = "right";
        }

        // m is 0 or 1: 1 builds the conscious, alert patient with a low-acuity dispatch, 0 the
        // unconscious patient with the ALS dispatch.
        int m = Random.Range(0, 2);
        if (m == 1)
        {
            // The dispatch embeds the scene's address and cross streets and reads the age back
            // from phys.patientData, so the age entry must be added first.
            dispatchInfo = "Location: " + sceneScript.dispatchLocation +
                           "\nType: WEAKNESS - DIABETIC PROBLEMS" + "\nSubtype: BLS-COLD" +
                           "\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 +
                           "\nAssigned Units: 1" + "\n\n" + phys.patientData["patientAge"] +
                           "-year-old, Male, Conscious, Breathing\nPatient is alert\nPatient breathing normally\nBehaving normally now";

            // The conscious case keeps LOC at its default "Alert".
            scenarioType = "conscious";
            etco2 = Random.Range(35, 45);
            heartRate = Random.Range(80, 130);
            respRate = Random.Range(12, 30);
            // Systolic is 140 to 209, and pulse pressure is systolic divided by a random float
            // from 3 to 4, rounded. Example: 180 / 3.5 = 51.4, rounded to 51, so diastolic becomes
            // 129.
            bpSystolic = Random.Range(140, 210);
            pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3, 4f));
            bpDiastolic = bpSystolic - pulsePressure;
            // Integer range, so weight is a whole number from 70 to 89.
            weight = Random.Range(70, 90);

            // n of 7 to 10 (4 of 11) gives nausea 6 to 9; otherwise the field keeps 0.
            int n = Random.Range(0, 11);
            if (n > 6)
            {
                nausea = Random.Range(6, 10);
            }

            // Starting posture code read by Physiology: 2 in the conscious case, 1 in the
            // unconscious case.
            phys.patientData.Add("initialPosition", 2);

            // Integer range, so SpO2 is 92 to 98.
            spo2 = Random.Range(92, 99);

            // Left-sided stroke: deficit and drift text goes on the left limbs, and the head entry
            // reports the larger pupil on the right.
            if (strokeSide == "left")
            {
                // The keys must match the body-part names later passed to Palpate, which indexes
                // this dictionary directly.
                palpateData = new Dictionary<string, string>()
                {
                    { "male_head", "No signs of trauma" },
                    { "male_neck",  "No signs of trauma, trachea midline, no JVD" },
                    { "male_chest",  "No signs of trauma, equal chest expansion bilaterally" },
                    { "male_back",  "No signs of trauma" },
                    { "male_shoulder_left",  "No signs of trauma" },
                    { "male_shoulder_right", "No signs of trauma" },
                    { "male_spine",  "Abdomen soft, no distension noted" },
                    { "male_leg_upper_left",  "Left side motor deficits noted" },
                    { "male_leg_upper_right",  "No signs of trauma" },
                    { "male_pelvis",  "No signs of trauma, pelvis stable" },
                    { "male_leg_mid_left",  "Left side motor deficits noted" },
                    { "male_leg_mid_right",  "No signs of trauma" },
                    { "male_leg_lower_left",  "Left side motor deficits noted" },
                    { "male_leg_lower_right",  "No signs of trauma, no signs of peripheral edema" },
                    { "male_foot_left",  "Left side motor deficits noted" },
                    { "male_foot_right",  "No signs of trauma, no signs of peripheral edema" },
                    { "male_arm_lower_left",  "Arm drift present, left side motor deficits noted" },
                    { "male_arm_lower_right",  "No signs of trauma" },
                    { "male_arm_upper_left",  "Arm drift present, left side motor deficits noted" },
                    { "male_arm_upper_right",  "No signs of trauma" },
                    { "male_hand_left",  "Arm drift present, left side motor deficits noted" },
                    { "male_hand_right",  "No signs of trauma" }
                };

                // The head text interpolates the rolled pupil sizes, so both sizes must be set
                // before this dictionary is built.
                inspectData = new Dictionary<string, string>()
                {
                    { "male_head", "Left side facial droop. Left pupil " + pupilSize + "mm. Right pupil " + affectedPupilSize + "mm" },
                    { "male_neck",  "Trachea midline, no JVD" },
                    { "male_chest",  "Unremarkable" },
                    { "male_back",  "Unremarkable" },
                    { "male_shoulder_left",  "Unremarkable" },
                    { "male_shoulder_right", "Unremarkable" },
                    { "male_spine",  "Unremarkable" },
                    { "male_leg_upper_left",  "Left side arm drift present" },
                    { "male_leg_upper_right",  "Unremarkable" },
                    { "male_pelvis",  "Unremarkable" },
                    { "male_leg_mid_left",  "Unremarkable" },
                    { "male_leg_mid_right",  "Unremarkable" },
                    { "male_leg_lower_left",  "Colour normal, no signs of peripheral edema" },
                    { "male_leg_lower_right",  "Colour normal, no signs of peripheral edema" },
                    { "male_foot_left",  "Colour normal, no signs of peripheral edema" },
                    { "male_foot_right",  "Colour normal, no signs of peripheral edema" },
                    { "male_arm_lower_left",  "Unremarkable" },
                    { "male_arm_lower_right",  "Unremarkable" },
                    { "male_arm_upper_left",  "Unremarkable" },
                    { "male_arm_upper_right",  "Unremarkable" },
                    { "male_hand_left",  "Left side arm drift present" },
                    { "male_hand_right",  "Unremarkable" }
                };
            }
            else if (strokeSide == "right")
            {
                // Right-sided stroke: the same keys with deficit and drift text moved to the right
                // limbs.
                palpateData = new Dictionary<string, string>()
                {
                    { "male_head", "No signs of trauma" },
                    { "male_neck",  "No signs of trauma, trachea midline, no JVD" },
                    { "male_chest",  "No signs of trauma, equal chest expansion bilaterally" },
                    { "male_back",  "No signs of trauma" },
                    { "male_shoulder_left",  "No signs of trauma" },
                    { "male_shoulder_right", "No signs of trauma" },
                    { "male_spine",  "Abdomen soft, no distension noted" },
                    { "male_leg_upper_left",  "No signs of trauma" },
                    { "male_leg_upper_right",  "Right side motor deficits noted" },
                    { "male_pelvis",  "No signs of trauma, pelvis stable" },
                    { "male_leg_mid_left",  "No signs of trauma" },
                    { "male_leg_mid_right",  "Right side motor deficits noted" },
                    { "male_leg_lower_left",  "No signs of trauma, no signs of peripheral edema" },
                    { "male_leg_lower_right",  "Right side motor deficits noted" },
                    { "male_foot_left",  "No signs of trauma, no signs of peripheral edema" },
                    { "male_foot_right",  "Right side motor deficits noted" },
                    { "male_arm_lower_left",  "No signs of trauma" },
                    { "male_arm_lower_right",  "Arm drift present, right side motor deficits noted" },
                    { "male_arm_upper_left",  "No signs of trauma" },
                    { "male_arm_upper_right",  "Arm drift present, right side motor deficits noted" },
                    { "male_hand_left",  "No signs of trauma" },
                    { "male_hand_right",  "Arm drift present, right side motor deficits noted" }
                };

                // The right-sided head entry reports the larger pupil on the left, mirroring the
                // left-sided case.
                inspectData = new Dictionary<string, string>()
                {
                    { "male_head", "Right side facial droop. Left pupil " + affectedPupilSize + "mm. Right pupil " + pupilSize + "mm" },
                    { "male_neck",  "Trachea midline, no JVD" },
                    { "male_chest",  "Unremarkable" },
                    { "male_back",  "Unremarkable" },
                    { "male_shoulder_left",  "Unremarkable" },
                    { "male_shoulder_right", "Unremarkable" },
                    { "male_spine",  "Unremarkable" },
                    { "male_leg_upper_left",  "Unremarkable" },
                    { "male_leg_upper_right",  "Right side arm drift present" },
                    { "male_pelvis",  "Unremarkable" },
                    { "male_leg_mid_left",  "Unremarkable" },
                    { "male_leg_mid_right",  "Unremarkable" },
                    { "male_leg_lower_left",  "Colour normal, no signs of peripheral edema" },
                    { "male_leg_lower_right",  "Colour normal, no signs of peripheral edema" },
                    { "male_foot_left",  "Colour normal, no signs of peripheral edema" },
                    { "male_foot_right",  "Colour normal, no signs of peripheral edema" },
                    { "male_arm_lower_left",  "Unremarkable" },
                    { "male_arm_lower_right",  "Unremarkable" },
                    { "male_arm_upper_left",  "Unremarkable" },
                    { "male_arm_upper_right",  "Unremarkable" },
                    { "male_hand_left",  "Unremarkable" },
                    { "male_hand_right",  "Right side arm drift present" }
                };
            }
        }
        else
        {
            // Unconscious case; both subtypes below share this starting posture and the dispatch
            // text built after them.
            phys.patientData.Add("initialPosition", 1);

            // j runs 0 to 100: 51 to 100 (50 of 101) gives "unresponsive", 0 to 50 (51 of 101)
            // gives "pain".
            int j = Random.Range(0, 101);
            if (j > 50)
            {
                scenarioType = "unresponsive";
                LOC = "Unresponsive";
                etco2 = Random.Range(35, 45);
                painScale = 0;
                heartRate = Random.Range(80, 130);
                respRate = Random.Range(12, 30);
                // Integer range, so SpO2 is 86 to 100.
                spo2 = Random.Range(86, 101);
                bpSystolic = Random.Range(140, 210);
                pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3, 4f));
                bpDiastolic = bpSystolic - pulsePressure;
                // A fixed 80 kg, so every unconscious run has the same weight-scaled thresholds,
                // for example ketamine sedation steps above 40 and above 56.
                weight = 80f;
            }
            else
            {
                scenarioType = "pain";
                LOC = "Pain";
                etco2 = Random.Range(35, 45);
                painScale = 0;
                heartRate = Random.Range(80, 130);
                // Respiratory rate 6 to 9 and SpO2 86 to 90 make this the hypoventilating subtype.
                respRate = Random.Range(6, 10);
                spo2 = Random.Range(86, 91);
                bpSystolic = Random.Range(140, 210);
                pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3, 4f));
                bpDiastolic = bpSystolic - pulsePressure;
                // Maximum nausea lets the vomiting roll in CalculateNausea fire from the first
                // tick.
                nausea = 10;
                weight = 80f;
            }

            // Built after the subtype is chosen but identical for both; it again reads the age
            // from phys.patientData.
            dispatchInfo = "Location: " + sceneScript.dispatchLocation +
                            "\nType: UNCONSCIOUS / FAINTING - NOT EFFECTIVE BREATHING" + "\nSubtype: ALS-HOT" +
                            "\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 +
                            "\nAssigned Units: 1" + "\n\n" + phys.patientData["patientAge"] +
                            "-year-old, Male, Not Conscious, Breathing IS Effective\nPatient is NOT ALERT\nPatient BREATHING NORMALLY\nUnknown extent of injuries";

            // Unconscious left-sided stroke: the left limbs palpate as flaccid rather than showing
            // drift.
            if (strokeSide == "left")
            {
                palpateData = new Dictionary<string, string>()
                {
                    { "male_head", "No signs of trauma" },
                    { "male_neck",  "No signs of trauma, trachea midline, no JVD" },
                    { "male_chest",  "No signs of trauma, equal chest expansion bilaterally" },
                    { "male_back",  "No signs of trauma" },
                    { "male_shoulder_left",  "No signs of trauma" },
                    { "male_shoulder_right", "No signs of trauma" },
                    { "male_spine",  "Abdomen soft, no distension noted" },
                    { "male_leg_upper_left",  "Flaccid, poor muscle tone" },
                    { "male_leg_upper_right",  "No signs of trauma" },
                    { "male_pelvis",  "No signs of trauma, pelvis stable" },
                    { "male_leg_mid_left",  "Flaccid, poor muscle tone" },
                    { "male_leg_mid_right",  "No signs of trauma" },
                    { "male_leg_lower_left",  "Flaccid, poor muscle tone" },
                    { "male_leg_lower_right",  "No signs of trauma, no signs of peripheral edema" },
                    { "male_foot_left",  "Flaccid, poor muscle tone" },
                    { "male_foot_right",  "No signs of trauma, no signs of peripheral edema" },
                    { "male_arm_lower_left",  "Flaccid, poor muscle tone" },
                    { "male_arm_lower_right",  "No signs of trauma" },
                    { "male_arm_upper_left",  "Flaccid, poor muscle tone" },
                    { "male_arm_upper_right",  "No signs of trauma" },
                    { "male_hand_left",  "Flaccid, poor muscle tone" },
                    { "male_hand_right",  "No signs of trauma" }
                };

                // Head entry lists only the pupils, larger on the right.
                inspectData = new Dictionary<string, string>()
                {
                    { "male_head", "Left pupil " + pupilSize + "mm. Right pupil " + affectedPupilSize + "mm" },
                    { "male_neck",  "Trachea midline, no JVD" },
                    { "male_chest",  "Unremarkable" },
                    { "male_back",  "Unremarkable" },
                    { "male_shoulder_left",  "Unremarkable" },
                    { "male_shoulder_right", "Unremarkable" },
                    { "male_spine",  "Unremarkable" },
                    { "male_leg_upper_left",  "Unremarkable" },
                    { "male_leg_upper_right",  "Unremarkable" },
                    { "male_pelvis",  "Unremarkable" },
                    { "male_leg_mid_left",  "Unremarkable" },
                    { "male_leg_mid_right",  "Unremarkable" },
                    { "male_leg_lower_left",  "Colour normal, no signs of peripheral edema" },
                    { "male_leg_lower_right",  "Colour normal, no signs of peripheral edema" },
                    { "male_foot_left",  "Colour normal, no signs of peripheral edema" },
                    { "male_foot_right",  "Colour normal, no signs of peripheral edema" },
                    { "male_arm_lower_left",  "Unremarkable" },
                    { "male_arm_lower_right",  "Unremarkable" },
                    { "male_arm_upper_left",  "Unremarkable" },
                    { "male_arm_upper_right",  "Unremarkable" },
                    { "male_hand_left",  "Unremarkable" },
                    { "male_hand_right",  "Unremarkable" }
                };
            }
            else if (strokeSide == "right")
            {
                // Right-sided counterpart, with the flaccid text on the right limbs.
                palpateData = new Dictionary<string, string>()
                {
                    { "male_head", "No signs of trauma" },
                    { "male_neck",  "No signs of trauma, trachea midline, no JVD" },
                    { "male_chest",  "No signs of trauma, equal chest expansion bilaterally" },
                    { "male_back",  "No signs of trauma" },
                    { "male_shoulder_left",  "No signs of trauma" },
                    { "male_shoulder_right", "No signs of trauma" },
                    { "male_spine",  "Abdomen soft, no distension noted" },
                    { "male_leg_upper_left",  "No signs of trauma" },
                    { "male_leg_upper_right",  "Flaccid, poor muscle tone" },
                    { "male_pelvis",  "No signs of trauma, pelvis stable" },
                    { "male_leg_mid_left",  "No signs of trauma" },
                    { "male_leg_mid_right",  "Flaccid, poor muscle tone" },
                    { "male_leg_lower_left",  "No signs of trauma, no signs of peripheral edema" },
                    { "male_leg_lower_right",  "Flaccid, poor muscle tone" },
                    { "male_foot_left",  "No signs of trauma, no signs of peripheral edema" },
                    { "male_foot_right",  "Flaccid, poor muscle tone" },
                    { "male_arm_lower_left",  "No signs of trauma" },
                    { "male_arm_lower_right",  "Flaccid, poor muscle tone" },
                    { "male_arm_upper_left",  "No signs of trauma" },
                    { "male_arm_upper_right",  "Flaccid, poor muscle tone" },
                    { "male_hand_left",  "No signs of trauma" },
                    { "male_hand_right",  "Flaccid, poor muscle tone" }
                };

                // Head entry reports right facial droop and the larger pupil on the left.
                inspectData = new Dictionary<string, string>()
                {
                    { "male_head", "Right side facial droop. Left pupil " + affectedPupilSize + "mm. Right pupil " + pupilSize + "mm" },
                    { "male_neck",  "Trachea midline, no JVD" },
                    { "male_chest",  "Unremarkable" },
                    { "male_back",  "Unremarkable" },
                    { "male_shoulder_left",  "Unremarkable" },
                    { "male_shoulder_right", "Unremarkable" },
                    { "male_spine",  "Unremarkable" },
                    { "male_leg_upper_left",  "Unremarkable" },
                    { "male_leg_upper_right",  "Unremarkable" },
                    { "male_pelvis",  "Unremarkable" },
                    { "male_leg_mid_left",  "Unremarkable" },
                    { "male_leg_mid_right",  "Unremarkable" },
                    { "male_leg_lower_left",  "Colour normal, no signs of peripheral edema" },
                    { "male_leg_lower_right",  "Colour normal, no signs of peripheral edema" },
                    { "male_foot_left",  "Colour normal, no signs of peripheral edema" },
                    { "male_foot_right",  "Colour normal, no signs of peripheral edema" },
                    { "male_arm_lower_left",  "Unremarkable" },
                    { "male_arm_lower_right",  "Unremarkable" },
                    { "male_arm_upper_left",  "Unremarkable" },
                    { "male_arm_upper_right",  "Unremarkable" },
                    { "male_hand_left",  "Unremarkable" },
                    { "male_hand_right",  "Unremarkable" }
                };
            }
        }

        // Symptom reply is dizzy or weak with even odds; it is the only randomized history reply
        // the block below leaves in place.
        int l = Random.Range(0, 2);
        if (l == 1)
        {
            voice_Symptoms = "dizzy";
            question_Symptoms = "Dizzy";
        }
        else
        {
            voice_Symptoms = "weak";
            question_Symptoms = "Weak";
        }

        // These assignments replace the allergy, location, doing-start, oral-intake, medication
        // and condition replies rolled above, so Question and QuestionVoice give these halting
        // answers whatever was picked earlier. The earlier rolls still decide the allergy field
        // and the dispatch text.
        voice_WhatHappened = "I|*|uhh";
        voice_SymptomsStart = "I|*|don't know";
        voice_Medications = "umm";
        voice_MedicalConditions = "yes";
        voice_OralIntake = "uhh";
        voice_Location = "umm";
        voice_Person = "I|*";
        voice_DoingStart = "I|*|uhh";
        voice_PainStart = "uhh";
        voice_BetterWorse = "nothing";
        voice_Radiate = "**|no";
        voice_DescribePain = "pain|*|uhh";
        voice_Time = "**";
        voice_Allergies = "uhh|*/|allergies";

        question_WhatHappened = "I.. Uhh...";
        question_SymptomsStart = "I.. don't know";
        question_Medications = "Umm...";
        question_MedicalConditions = "Yes";
        question_OralIntake = "Uhh..";
        question_Location = "Umm...";
        question_Person = "I...";
        question_DoingStart = "I... Uhh";
        question_PainStart = "Uhh...";
        question_BetterWorse = "Nothing";
        question_Radiate = "No";
        question_DescribePain = "Pain, uhh..";
        question_Time = "...";
        question_Allergies = "Uhh.. Allergies...";

        // 2 to 4; IV explains how this sets the failure chance.
        ivDifficulty = Random.Range(2, 5);
        // Rounds to one decimal place: 36.87 becomes 368.7, rounds to 369 and divides back to
        // 36.9.
        temperature = Mathf.Round(Random.Range(36.2f, 37.9f) * 10f) / 10f;
        // Glucose 4.0 to 10.0, rounded the same way; CalculateLOC treats glucose at 2 or above as
        // compatible with Alert.
        glucose = Mathf.Round(Random.Range(4f, 10f) * 10f) / 10f;
        // Float Random.Range includes both ends, so the threshold lies from 1.2 to 1.9.
        lowGlugoseLevel = Random.Range(1.2f, 1.9f);

        // CalculateParalyzed scales rocuronium by phys.weight and succinylcholine by this class's
        // weight; copying here keeps the two equal.
        phys.weight = weight;

        // Each call returns its own index, so shirt, pants and shoes are chosen independently.
        phys.intShirt = sceneScript.GetClothing();
        phys.intPants = sceneScript.GetClothing();
        phys.intShoes = sceneScript.GetClothing();

        // Index 0 to 8 covers all nine entries; hair value 1 is not among them.
        int[] skinChoices1 = { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        int n1 = Random.Range(0, 9);
        int result1 = skinChoices1[n1];
        phys.intHair = result1;

        // Index 0 to 5 picks a skin value from 4 to 9.
        int n2 = Random.Range(0, 6);
        int[] skinChoices2 = { 4, 5, 6, 7, 8, 9 };
        phys.intSkin = skinChoices2[n2];

        adenosineThreshold = Random.Range(2f, 7f);

        // Zeroes the field once more just before it is copied to phys and patientData.
        painScale = 0;

        // Copies the baselines into Physiology; the Calculate methods overwrite these phys values
        // each tick from patientData plus drug effects.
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
        // Integer range 70 to 99, read by Physiology.
        phys.pacingThreshold = Random.Range(70, 100);

        // Starts all pulse sites as this scenario defines them; CalculateBloodPressure rewrites
        // them every tick from systolic pressure.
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

        // Baselines read by the per-tick methods. Heart rate, pressure, pain and nausea are
        // rebuilt from these entries every tick, so writing to an entry shifts the baseline itself
        // rather than adding a one-off effect.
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
        // Upper bound on pain relief from nitro spray in CalculatePain.
        phys.patientData.Add("nitroRelief", 4f);
        // CalculateLOC reads this exact key name.
        phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);
        phys.patientData.Add("nausea", nausea);
        phys.patientData.Add("painMedNausea", painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);
        // CalculateBloodPressure reads this key with the same lowercase spelling.
        phys.patientData.Add("fluidfactor", fluidFactor);
        phys.patientData.Add("breathEffectiveness", 10f);
        phys.patientData.Add("bvmEffectiveness", 10f);
        // CalculateLOC sets "Unresponsive" once phys.spo2 is at or below this 82.
        phys.patientData.Add("oxygenSatUnresponsive", 82f);
        phys.patientData.Add("spo2TachycardiaFactor", 1f);
        // Integer ranges 1 to 39 and 70 to 98; these two keys are read by Physiology, not by this
        // class.
        phys.patientData.Add("oxygenReserveLimit", Random.Range(1, 40));
        phys.patientData.Add("spo2Strength", Random.Range(70, 99));
        // Vagal drops start at 0; CalculateHeartRate and CalculateBloodPressure subtract them
        // every tick.
        phys.patientData.Add("vagalBPDrop", 0);
        phys.patientData.Add("vagalPulseDrop", 0);
        phys.patientData.Add("peepMultiplier", 0f);
        // CalculateEndTidal halves end-tidal CO2 once the tube depth reaches the maximum of 25.
        phys.patientData.Add("maxTubeDepth", 25f);
        phys.patientData.Add("minTubeDepth", 21f);
        // CalculateLOC thresholds: systolic at or below 74 gives "Pain", at or below 60
        // "Unresponsive", and above 74 permits "Alert".
        phys.patientData.Add("BPPain", 74f);
        phys.patientData.Add("BPUnresponsive", 60f);
        // Indexer assignment sets or replaces the entry, unlike the Add calls above.
        phys.patientData["svtLimit"] = 200f;

        // Baselines for the auscultation zones; DeepSuction writes the same fields back after
        // aspiration.
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);

        // Each lung zone, the heart and the stomach start at 100.
        phys.lungVolume["lungUpperLeft"] = 100f;
        phys.lungVolume["lungUpperRight"] = 100f;
        phys.lungVolume["lungLowerLeft"] = 100f;
        phys.lungVolume["lungLowerRight"] = 100f;
        phys.lungVolume["heart"] = 100f;
        phys.lungVolume["stomach"] = 100f;

        // Rhythm strips for the monitor: comma-separated samples, one of which carries a "QRS"
        // suffix marking a point in the beat. These keys are the rhythm names the monitor asks for
        // through GetECGData.
        ecgData["NSR"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";

        ecgData["SinusTach"] = "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.212,-0.17,-0.03,0.065,0.075,0.068,-0.028,-0.052";

        // Drawn by Cardiovert and Defibrillate as the shock artifact.
        ecgData["Shock"] = "0.00,0.00,2.00,2.00,2.00,2.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";

        ecgData["Agonal"] = "0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04";

        ecgData["AFlutter"] = "0.065,0.075,0.068,-0.028";

        ecgData["PacedBeat"] = "1.5,-1.5,0,-0.037,-0.327,-0.614,-0.752,-0.568,-0.344,-0.136,0.080QRS,0.111,0.131,0.164,0.217,0.273,0.326,0.461,0.498,0.489,0.474,0.399,0.309,0.235,0.162,0.098,0.036,0.018,0.029,0.041,0.033,0.023,-0.003,-0.025,-0.031,-0.031";

        ecgData["cpr"] = "0.034,0.069,0.103,0.143,0.184,0.252,0.340,0.433,0.495,0.535,0.565,0.578,0.591,0.604,0.617,0.630QRS,0.641,0.647,0.641,0.631,0.620,0.590,0.560,0.510,0.280,0.137,0.015,-0.057";

        // Initial flat line; Asystole rewrites this key with the same value.
        ecgData["Asystole"] = "0.00,0.00,0.00";

        // --- 12-LEAD ECG ---
        lifepak.thirdDegreeBlock = false;

        // 12-lead set for the starting sinus rhythm. The NSR entry repeats the value written
        // above, and the per-lead keys carry no QRS marker.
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

        // Measurement labels shown with the 12-lead; each rhythm method replaces them.
        ecgData["PR"] = "PR 0.162s";
        ecgData["QRS"] = "QRS 0.084s";
        ecgData["QT"] = "0.360s/0.487s";
        ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";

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

        // The interpretation is chosen from the baseline heart rate: up to 60 reads as
        // bradycardia, 61 to 100 as normal sinus, above 100 as tachycardia. The start rate is 80
        // to 129, so 85 reads normal and 115 tachycardia.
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

        // Empty second interpretation line, stored so the key exists for GetECGData.
        ecgData["Interpretation2"] = "";
    }

    /// <summary>
    /// Plain dictionary lookup, so an unknown key throws KeyNotFoundException; "PEA", "VTach" and
    /// "SVT", for example, only exist after the matching rhythm method has run.
    /// </summary>
    public string GetECGData(string ecgRhythm)
    {
        return ecgData[ecgRhythm];
    }

    /// <summary>
    /// Returns this scenario's LOC field, which can differ from phys.LOC after CalculateLOC has
    /// called phys.ChangeLOC.
    /// </summary>
    public string GetLOC()
    {
        return LOC;
    }


    /// <summary>
    /// Text built in InitializeScenario; null before it runs.
    /// </summary>
    public string GetDispatch()
    {
        return dispatchInfo;
    }


    /// <summary>
    /// Returns the baseline end-tidal value, the target CalculateEndTidal moves phys.etco2 toward.
    /// </summary>
    public float GetETCO2()
    {
        return etco2;
    }


    /// <summary>
    /// Matches the key exactly and returns the display answer; unknown keys return null. Weight and
    /// age answers are built on the spot, the rest come from fields set in InitializeScenario.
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
        if (theQuestion == "Time")
        {
            return question_Time;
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
            return "I weigh " + weight;
        }
        if (theQuestion == "HowOld")
        {
            return "I am " + phys.patientData["patientAge"] + " years old";
        }
        return null;
    }

    /// <summary>
    /// Spoken counterpart of Question with the same keys; weight and age are broken into number
    /// words separated by '|' so the speech system can say them.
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
            return voice_Time;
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
        if (theQuestion == "Weigh")
        {
            string voiceWeight = "";
            // The digit splitting below expects a whole number; weights set in this class are
            // integers from 70 to 89, so the two-digit branch is the one that runs.
            string weightString = weight.ToString();
            string tempTwo = "";

            // Three digits become the hundreds digit, "hundred", then tens and units. Example: 123
            // gives "1|hundred|20|3", while a teen such as 115 stays whole as "1|hundred|15".
            if (weightString.Length == 3)
            {
                string weightVoiceString = "";
                // A units word is added only when the units digit is nonzero and the tens digit is
                // not 1, because teens are spoken as one number below.
                if (weightString.Substring(2, 1) != "0" && weightString.Substring(1, 1) != "1")
                {
                    tempTwo = "|" + weightString.Substring(2, 1);
                }
                if (weightString.Substring(1, 1) != "0" && weightString.Substring(1, 1) != "1")
                {
                    weightVoiceString = "|" + weightString.Substring(1, 1) + "0";
                }
                else if (weightString.Substring(1, 1) == "1")
                {
                    weightVoiceString = "|" + weightString.Substring(1, 2);
                }

                voiceWeight = weightString.Substring(0, 1) + "|hundred" + weightVoiceString + tempTwo;
            }
            else if (weightString.Length == 2)
            {
                // Two digits become tens followed by units when units is nonzero: 85 gives "80|5",
                // 80 gives just "80".
                if (weightString.Substring(1, 1) != "0")
                {
                    tempTwo = "|" + weightString.Substring(1, 1);
                }

                voiceWeight = weightString.Substring(0, 1) + "0" + tempTwo;
            }
            else if (weightString.Length == 1)
            {
                voiceWeight = weightString;
            }

            // Example result: "I|weigh|80|5|kilograms".
            return "I|weigh|" + voiceWeight + "|kilograms";
        }
        if (theQuestion == "HowOld")
        {
            string voiceAge = "";
            // Age is 40 to 59, so the two-digit branch applies: 47 gives "40|7" and 50 gives "50",
            // ending as "I|am|40|7|years|old".
            string ageString = phys.patientData["patientAge"].ToString();
            string tempOne = "";

            if (ageString.Length == 2)
            {
                if (ageString.Substring(1, 1) != "0")
                {
                    tempOne = "|" + ageString.Substring(1, 1);
                }
                voiceAge = ageString.Substring(0, 1) + "0" + tempOne;
            }
            else if (ageString.Length == 1)
            {
                voiceAge = ageString;
            }

            return "I|am|" + voiceAge + "|years|old";
        }
        return null;
    }
    /// <summary>
    /// Per-tick entry point, skipped while Time.timeScale is 0. Heart rate comes first because
    /// blood pressure and respiratory rate drop to 0 when phys.heartRate is 0, and LOC comes after
    /// pressure and saturation because its thresholds read the freshly written phys values.
    /// </summary>
    public void SimulatePhysiology()
    {
        if (Time.timeScale != 0)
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
    }
    /// <summary>
    /// Lowers the heart rate in random steps of 0 to 8 every 4 to 9 seconds, stopping once the next
    /// step would reach or pass the target and then setting the target exactly. Example from 120
    /// toward 100: steps of 6 and 8 give 114 and 106, and a step of 7 ends at 100. It only
    /// decreases, and it updates the field, patientData and phys together so the next tick builds
    /// on the new baseline.
    /// </summary>
    private IEnumerator GradualHeartRate(int targetHeartRate)
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(4, 10));
            int randomStep = Random.Range(0, 9);
            if (heartRate - randomStep <= targetHeartRate)
                break;
            heartRate -= randomStep;
            phys.patientData["heartRate"] = heartRate;
            phys.heartRate = heartRate;
        }
        heartRate = targetHeartRate;
        phys.patientData["heartRate"] = heartRate;
        phys.heartRate = heartRate;
    }

    /// <summary>
    /// Rebuilds phys.heartRate each tick as the patientData baseline plus every drug's contribution
    /// minus the vagal drop; nothing carries over between ticks.
    /// </summary>
    void CalculateHeartRate()
    {
        float currentHeartRateChange = 0;
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Epinephrine" && drug.route == "IV")
            {
                // IV epinephrine adds 1000 bpm per unit, capped at 15: a dose of 0.01 adds 10.
                float hrBoost = Mathf.Clamp(drug.currentDose * 1000, 0f, 15);
                currentHeartRateChange += hrBoost;
            }
            else if (drug.drugName == "Epinephrine" && drug.route == "Pump")
            {
                // Pump epinephrine uses dose-per-kilogram tiers: the top tier closes the whole gap
                // to 160 bpm, lower tiers a half, a third and so on down to a tenth. At 80 kg the
                // top cutoff is 1.9e-4 * 80 / 6 = 0.00253; a dose of 0.002 meets the 0.00187 tier,
                // so a baseline of 100 gains (160 - 100) / 2 = 30.
                if (drug.currentDose >= 1.9f * 0.0001f * weight / 6)
                {
                    currentHeartRateChange += 160 - phys.patientData["heartRate"];
                }
                else if (drug.currentDose >= 1.4f * 0.0001f * weight / 6)
                {
                    currentHeartRateChange += (160 - phys.patientData["heartRate"]) / 2;
                }
                else if (drug.currentDose >= 1.2f * 0.0001f * weight / 6)
                {
                    currentHeartRateChange += (160 - phys.patientData["heartRate"]) / 3;
                }
                else if (drug.currentDose >= 1.1f * 0.0001f * weight / 6)
                {
                    currentHeartRateChange += (160 - phys.patientData["heartRate"]) / 4;
                }
                else if (drug.currentDose >= 0.9f * 0.0001f * weight / 6)
                {
                    currentHeartRateChange += (160 - phys.patientData["heartRate"]) / 5;
                }
                else if (drug.currentDose >= 0.8f * 0.0001f * weight / 6)
                {
                    currentHeartRateChange += (160 - phys.patientData["heartRate"]) / 6;
                }
                else if (drug.currentDose >= 0.6f * 0.0001f * weight / 6)
                {
                    currentHeartRateChange += (160 - phys.patientData["heartRate"]) / 7;
                }
                else if (drug.currentDose >= 0.4f * 0.0001f * weight / 6)
                {
                    currentHeartRateChange += (160 - phys.patientData["heartRate"]) / 8;
                }
                else if (drug.currentDose >= 0.2f * 0.0001f * weight / 6)
                {
                    currentHeartRateChange += (160 - phys.patientData["heartRate"]) / 9;
                }
                else if (drug.currentDose >= 0.1f * 0.0001f * weight / 6)
                {
                    currentHeartRateChange += (160 - phys.patientData["heartRate"]) / 10;
                }
            }
            else if (drug.drugName == "Norepinephrine" && drug.route == "Pump")
            {
                // Dose per kilogram times 6. At 80 kg a dose of 0.005 gives 0.000375, which lies
                // between the 3e-4 and 5e-4 cutoffs and changes nothing; below 3e-4 the rate slows
                // by 3, from 5e-4 to 1e-3 it rises by 5, and above by 10.
                float dose = drug.currentDose / weight * 6;
                if (dose < 3f * 0.0001f)
                {
                    currentHeartRateChange -= 3;
                }
                if (dose >= 5f * 0.0001f && dose < 10f * 0.0001f)
                {
                    currentHeartRateChange += 5;
                }
                if (dose >= 10f * 0.0001f)
                {
                    currentHeartRateChange += 10;
                }
            }
            else if (drug.drugName == "Dopamine" && drug.route == "Pump")
            {
                // The scaled dose is the fraction of the gap to 160 bpm that is added: 0.01 at 80
                // kg gives 0.01 * 6 / 80 * 22.8 = 0.0171, so a baseline of 100 gains about 1 bpm.
                float dose = drug.currentDose * 6 / weight * 22.8f;
                currentHeartRateChange += (160 - phys.patientData["heartRate"]) * dose;
            }
            else if (drug.drugName == "Salbutamol" || drug.drugName == "Albuterol")
            {
                // Dose capped at 1; at that dose 30% of the gap to 160 is added, so a baseline of
                // 100 gains 18.
                float hrBoost = Mathf.Clamp(drug.currentDose, 0f, 1);
                currentHeartRateChange += (160 - phys.patientData["heartRate"]) * (hrBoost * 0.3f);
            }
            else if (drug.drugName == "Lorazepam")
            {
                // Suppression is a tenth of the baseline, capped at 5: a baseline of 100 gives 10,
                // cut to 5. Both dose tiers subtract the same amount, and only one applies per
                // drug entry.
                float bpSupression = Mathf.Clamp(phys.patientData["heartRate"] / 10, 0f, 5);
                if (drug.currentDose >= 1.8f)
                {
                    currentHeartRateChange -= bpSupression;
                }
                else if (drug.currentDose >= 0.8f)
                {
                    currentHeartRateChange -= bpSupression;
                }
            }
        }

        // The vagal drop starts at 0; this class only reads it.
        currentHeartRateChange -= phys.patientData["vagalPulseDrop"];

        // Once phys.heartRate is 0, as after Code or an arrest rhythm, or while the rhythm is PEA,
        // the rate is left alone until something such as ROSC sets a nonzero rate; otherwise it is
        // kept within 0 to 240.
        if (phys.heartRate != 0 && phys.currentRhythm != "PEA")
        {
            phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + currentHeartRateChange), 0, 240);
        }
    }

    /// <summary>
    /// Rebuilds systolic pressure from the patientData baseline plus drug, fluid and vagal offsets,
    /// derives diastolic, then decides which pulses can be felt.
    /// </summary>
    void CalculateBloodPressure()
    {
        float currentBPChange = 0;
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Morphine")
            {
                // Naloxone reverses morphine at 10 units per unit, clamped between 0 and the
                // morphine dose: morphine 5 with naloxone 0.2 leaves 3, lowering pressure by 6.6.
                float dose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        dose = Mathf.Clamp(dose - (drug2.currentDose * 10), 0f, drug.currentDose);
                    }
                }
                currentBPChange -= dose * 2.2f;
            }
            else if (drug.drugName == "NitroSpray")
            {
                // Nitro lowers pressure by 80 per unit: 0.4 gives a 32 mmHg drop.
                currentBPChange -= (drug.currentDose * 80f);
            }
            else if (drug.drugName == "Midazolam")
            {
                currentBPChange -= drug.currentDose / 2;
            }
            else if (drug.drugName == "Salbutamol" || drug.drugName == "Albuterol")
            {
                // Each salbutamol or albuterol entry closes a quarter of the gap to 220: a
                // baseline of 180 gains 10.
                currentBPChange += (220 - phys.patientData["bpSystolic"]) / 4;
            }
            else if (drug.drugName == "Lorazepam")
            {
                // Unlike CalculateHeartRate, both lorazepam tiers apply together. With a baseline
                // of 180: 18 capped to 6 from 0.8 up, plus 18 capped to 10 from 1.8 up, a 16 mmHg
                // drop.
                float bpSupression = Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0f, 6);
                float bpSupression2 = Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0f, 10);

                if (drug.currentDose >= 0.8f)
                {
                    currentBPChange -= bpSupression;
                }
                if (drug.currentDose >= 1.8f)
                {
                    currentBPChange -= bpSupression2;
                }
            }
            else if (drug.drugName == "Epinephrine" && drug.route == "IV")
            {
                // IV epinephrine adds 2000 per unit, but no more than the distance to 170, itself
                // capped at 102. A baseline of 100 with 0.01 gains 20; a baseline of 180 gains
                // nothing because the cap is 0.
                float bpBoost = Mathf.Clamp(drug.currentDose * 2000, 0f, Mathf.Clamp(170f - phys.patientData["bpSystolic"], 0f, 102f));
                currentBPChange += bpBoost;
            }
            else if (drug.drugName == "Epinephrine" && drug.route == "Pump")
            {
                // Same dose-per-kilogram tiers as the heart-rate code, closing a fraction of the
                // gap to 220 mmHg instead of 160 bpm.
                if (drug.currentDose >= 1.9f * 0.0001f * weight / 6)
                {
                    currentBPChange += 220 - phys.patientData["bpSystolic"];
                }
                else if (drug.currentDose >= 1.4f * 0.0001f * weight / 6)
                {
                    currentBPChange += (220 - phys.patientData["bpSystolic"]) / 2;
                }
                else if (drug.currentDose >= 1.2f * 0.0001f * weight / 6)
                {
                    currentBPChange += (220 - phys.patientData["bpSystolic"]) / 3;
                }
                else if (drug.currentDose >= 1.1f * 0.0001f * weight / 6)
                {
                    currentBPChange += (220 - phys.patientData["bpSystolic"]) / 4;
                }
                else if (drug.currentDose >= 0.9f * 0.0001f * weight / 6)
                {
                    currentBPChange += (220 - phys.patientData["bpSystolic"]) / 5;
                }
                else if (drug.currentDose >= 0.8f * 0.0001f * weight / 6)
                {
                    currentBPChange += (220 - phys.patientData["bpSystolic"]) / 6;
                }
                else if (drug.currentDose >= 0.6f * 0.0001f * weight / 6)
                {
                    currentBPChange += (220 - phys.patientData["bpSystolic"]) / 7;
                }
                else if (drug.currentDose >= 0.4f * 0.0001f * weight / 6)
                {
                    currentBPChange += (220 - phys.patientData["bpSystolic"]) / 8;
                }
                else if (drug.currentDose >= 0.2f * 0.0001f * weight / 6)
                {
                    currentBPChange += (220 - phys.patientData["bpSystolic"]) / 9;
                }
                else if (drug.currentDose >= 0.1f * 0.0001f * weight / 6)
                {
                    currentBPChange += (220 - phys.patientData["bpSystolic"]) / 10;
                }
            }
            else if (drug.drugName == "Norepinephrine" && drug.route == "Pump")
            {
                // Proportional to dose per kilogram: at 80 kg a dose of 0.001 gives 0.001 / 80 *
                // 4699 = 0.0587 of the gap, so a baseline of 180 gains about 2.3.
                float bpBoost = (220 - phys.patientData["bpSystolic"]) * ((drug.currentDose / weight) * 4699);
                currentBPChange += bpBoost;
            }
            else if (drug.drugName == "Dopamine" && drug.route == "Pump")
            {
                // The scaled dose is the fraction of the gap to 220 that is added: 0.01 at 80 kg
                // gives 0.0045 of the gap.
                float dose = drug.currentDose * 6 / weight * 6f;
                currentBPChange += (220 - phys.patientData["bpSystolic"]) * dose;
            }
        }

        // Fluid adds 0.02 per unit up to 25: 500 units add 10, and from 1250 units on the gain
        // stays at 25.
        if (phys.ivFluid > 0f)
        {
            currentBPChange += Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"], 0f, 25);
        }

        currentBPChange -= phys.patientData["vagalBPDrop"];

        // Systolic is kept within 0 to 220 and diastolic within 0 to systolic, so a large drop
        // cannot push diastolic below 0 or above systolic.
        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + currentBPChange, 0f, 220f));
        phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure, 0, phys.bpSystolic);

        // With no heart rate both pressures read 0 whatever the drugs would add.
        if (phys.heartRate == 0)
        {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        // Pulses follow pressure: at 90 or above every site uses this scenario's flags; below 90
        // wrists and feet are lost, below 70 the upper legs too, and below 60 the neck. The blocks
        // run in order, so each lower threshold adds to the sites already removed.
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

        // Called after the pulse flags are written each tick.
        phys.Tourniquet();
    }
    /// <summary>
    /// Moves phys.spo2 toward a target made of the patientData baseline plus an oxygen-device
    /// boost, and drains the oxygen reserve that the arrest timer waits on.
    /// </summary>
    void CalculateOxygenSaturation()
    {
        float spo2Boost = 0;

        // Only the first device found counts, in the order NRB, nasal cannula, nebulizer, then
        // BVM. The boost is flow times oxygenEffectiveness: an NRB at 15 adds 15; cannula flow
        // counts up to 6 and nebulizer flow up to 10.
        if (phys.appliedItems.ContainsKey("nrb"))
        {
            spo2Boost = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nasal_cannula"))
        {
            spo2Boost = Mathf.Clamp((float)phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0f, 6f) * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nebulizer"))
        {
            spo2Boost = Mathf.Clamp((float)phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0f, 10f) * phys.patientData["oxygenEffectiveness"];
        }
        else if (!phys.appliedItems.ContainsKey("cpap") && phys.appliedItems.ContainsKey("bvm"))
        {
            // A BVM without CPAP adds 1 to 19 to the stored baseline when the actual rate is 9 or
            // more. The gain is written into patientData, so it builds tick after tick up to 100,
            // and it falls back to the start value when ventilation is slower.
            if (phys.actualRespRate >= 9)
            {
                phys.patientData["spo2"] = Mathf.Clamp(phys.patientData["spo2"] + Random.Range(1, 20), 0f, 100f);
            }
            else
            {
                phys.patientData["spo2"] = spo2;
            }
        }

        // Without a BVM the baseline returns to its start value every tick, undoing any earlier
        // BVM gain.
        if (!phys.appliedItems.ContainsKey("bvm"))
        {
            phys.patientData["spo2"] = spo2;
        }

        // With no heart rate and no 30:2 CPR, breathing counts for nothing unless continuous CPR
        // is applied and not paused.
        if (phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            if (!phys.appliedItems.ContainsKey("cpr_continuous") || phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause)
            {
                phys.breathEffectiveness = 0;
            }
        }

        // The 30:2 drain uses integer division: 2 / 2 = 1 per tick instead of 2.
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            phys.oxygenReserve -= (phys.oxygenReserveFactor / 2);
        }
        else
        {
            phys.oxygenReserve -= phys.oxygenReserveFactor;
        }

        // The shown value moves at most 1 to 9 points per tick toward the rounded target, held
        // within 0 to 100; from 90 toward 100 it takes at least two ticks.
        int spo2Speed = Random.Range(1, 10);
        phys.spo2 = Mathf.MoveTowards(phys.spo2, Mathf.Round(Mathf.Clamp(phys.patientData["spo2"] + spo2Boost, 0f, 100f)), spo2Speed);
    }
    /// <summary>
    /// Sums a sedation score from the drug list, picks a level of consciousness from glucose,
    /// pressure, sedation and saturation, holds it no better than this scenario's LOC field allows,
    /// and calls phys.ChangeLOC only when the level changes.
    /// </summary>
    void CalculateLOC()
    {
        string newLOC = phys.LOC;

        int currentSedation = 0;
        // Each sedating drug adds a capped score. Fentanyl adds dose / 0.05 after naloxone removes
        // half its own dose, so 0.1 adds 2; morphine adds dose / 3 after naloxone removes 35 times
        // its dose, so 6 adds 2; midazolam adds its rounded dose; haloperidol half its dose, at
        // most 3.
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Fentanyl")
            {
                float dose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        dose = Mathf.Clamp(dose - (drug2.currentDose / 2), 0f, drug.currentDose);
                    }
                }
                currentSedation += Mathf.Clamp(Mathf.RoundToInt(dose / 0.05f), 0, 10);
            }
            else if (drug.drugName == "Morphine")
            {
                float dose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        dose = Mathf.Clamp(dose - (drug2.currentDose * 35), 0f, drug.currentDose);
                    }
                }
                currentSedation += Mathf.Clamp(Mathf.RoundToInt(dose / 3), 0, 10);
            }
            else if (drug.drugName == "Ketamine")
            {
                // Ketamine adds 10 above 0.7 per kg and 4 above 0.5 per kg; at 80 kg that is above
                // 56 and above 40.
                if (drug.currentDose > (0.7 * weight))
                {
                    currentSedation += 10;
                }
                else if (drug.currentDose > (0.5 * weight))
                {
                    currentSedation += 4;
                }
            }
            else if (drug.drugName == "Midazolam")
            {
                currentSedation += Mathf.Clamp(Mathf.RoundToInt(drug.currentDose), 0, 10);
            }
            else if (drug.drugName == "Haloperidol")
            {
                currentSedation += Mathf.Clamp(Mathf.RoundToInt(drug.currentDose / 2), 0, 3);
            }
        }
        phys.sedationLevel = currentSedation;

        // The four blocks run from Alert to Unresponsive and each later match overrides the
        // earlier one, so the worst condition met wins. Example: glucose 5, systolic 150 and
        // sedation 0 give Alert; sedation 4 gives Pain; sedation 9 gives Unresponsive.
        if (newLOC != "Alert")
        {
            if (phys.glucose >= 2)
            {
                newLOC = "Alert";
            }
            else if (phys.bpSystolic > phys.patientData["BPPain"])
            {
                newLOC = "Alert";
            }
        }
        // Glucose under 2 gives Verbal unless a later block finds glucose at or below the low
        // threshold of 1.2 to 1.9 and sets Unresponsive.
        if (newLOC != "Verbal")
        {
            if (phys.glucose < 2)
            {
                newLOC = "Verbal";
            }
        }
        if (newLOC != "Pain")
        {
            if (phys.sedationLevel >= phys.patientData["dissociationSedation"])
            {
                newLOC = "Pain";
            }
            else if (phys.bpSystolic <= phys.patientData["BPPain"])
            {
                newLOC = "Pain";
            }
        }
        if (newLOC != "Unresponsive")
        {
            if (phys.sedationLevel >= phys.patientData["fullSedation"])
            {
                newLOC = "Unresponsive";
            }
            else if (phys.glucose <= phys.patientData["lowGlucoseLevel"])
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

        // Floor from this scenario's LOC field: an Unresponsive scenario stays Unresponsive, a
        // Pain scenario can worsen but not improve past Pain, a Verbal one not past Verbal.
        // Because phys.ChangeLOC does not update the field, the floor is the presentation rolled
        // at start or set by ROSC.
        if (GetLOC() == "Unresponsive")
        {
            newLOC = "Unresponsive";
        }
        else if ((GetLOC() == "Pain" && newLOC == "Alert") || (GetLOC() == "Pain" && newLOC == "Verbal"))
        {
            newLOC = "Pain";
        }
        else if (GetLOC() == "Verbal" && newLOC == "Alert")
        {
            newLOC = "Verbal";
        }

        // Only a real change is passed on, so ChangeLOC is not called every tick.
        if (newLOC != phys.LOC)
        {
            phys.ChangeLOC(newLOC);
        }
    }

    /// <summary>
    /// Detects the start and end of paralysis from the drug list and switches breathing off or back
    /// on only when the state flips.
    /// </summary>
    void CalculateParalyzed()
    {
        bool newParlayzedStatus = false;
        foreach (Drug drug in phys.drugsList)
        {
            // Paralysis begins at 0.15 per kg of rocuronium or 0.4 per kg of succinylcholine; at
            // 80 kg that is 12 and 32.
            if (drug.drugName == "Rocuronium" && drug.currentDose >= (0.15f * phys.weight))
            {
                newParlayzedStatus = true;
            }
            else if (drug.drugName == "Succinylcholine" && drug.currentDose >= (0.4f * weight))
            {
                newParlayzedStatus = true;
            }
        }
        if (newParlayzedStatus != phys.paralyzed)
        {
            // On recovery the rate saved at onset becomes the baseline again and phys restarts its
            // Breathing coroutine by name.
            if (!newParlayzedStatus)
            {
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                phys.StartCoroutine("Breathing");
            }
            // On onset the current baseline is saved before it is zeroed; the string-named
            // StopCoroutine pairs with the string-named StartCoroutine above.
            if (newParlayzedStatus)
            {
                paralysisRespRate = phys.patientData["respRate"];
                respRate = 0f;
                phys.patientData["respRate"] = 0f;
                phys.respRate = 0f;
                phys.StopCoroutine("Breathing");
            }
            phys.paralyzed = newParlayzedStatus;
        }
    }
    /// <summary>
    /// Follows the patientData baseline, which CalculateParalyzed zeroes during paralysis, and
    /// drops to 0 when the heart has stopped; the change term is 0.
    /// </summary>
    void CalculateRespRate()
    {
        int currentRespChange = 0;

        if (phys.heartRate == 0)
        {
            phys.respRate = 0;
        }
        else
        {
            phys.respRate = phys.patientData["respRate"] + currentRespChange;
        }
    }
    /// <summary>
    /// Rebuilds pain from the patientData baseline minus each analgesic's relief. With
    /// painMedEffectiveness 3: fentanyl 0.05 removes 6, morphine 2 removes 6, midazolam 5 removes
    /// 6, nitro 0.4 removes its cap of 4, ketamine above 0.2 per kg removes 12. The sum is rounded
    /// and held within 0 to 10.
    /// </summary>
    void CalculatePain()
    {
        float newPain = 0;
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Fentanyl")
            {
                float dose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        // Naloxone reverses fentanyl here at a tenth of its own dose, unlike the
                        // half used for sedation in CalculateLOC.
                        dose = Mathf.Clamp(dose - (drug2.currentDose / 10), 0f, drug.currentDose);
                    }
                }
                newPain -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (dose / 0.025f));
            }
            else if (drug.drugName == "Morphine")
            {
                float dose = drug.currentDose;
                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        dose = Mathf.Clamp(dose - (drug2.currentDose * 10), 0f, drug.currentDose);
                    }
                }
                newPain -= Mathf.Round(phys.patientData["painMedEffectiveness"] * dose);
            }
            else if (drug.drugName == "Midazolam")
            {
                newPain -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (drug.currentDose / 2.5f));
            }
            else if (drug.drugName == "NitroSpray")
            {
                newPain -= Mathf.Clamp(drug.currentDose / 0.4f * phys.patientData["nitroRelief"], 0, phys.patientData["nitroRelief"]);
            }
            else if (drug.drugName == "Ketamine" && drug.currentDose > (0.2f * weight))
            {
                newPain -= phys.patientData["painMedEffectiveness"] * 4f;
            }
        }

        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + newPain, 0f, 10f));
    }

    /// <summary>
    /// Rebuilds nausea from its baseline: morphine adds painMedNausea per unit, dimenhydrinate
    /// removes up to 10 at 50 units, and phys.nauseaReduced is subtracted before rounding and
    /// clamping to 0 to 10. It then rolls for vomiting or a spoken complaint.
    /// </summary>
    void CalculateNausea()
    {
        float newNausea = 0;
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Morphine")
            {
                newNausea += drug.currentDose * phys.patientData["painMedNausea"];
            }
            else if (drug.drugName == "Dimenhydrinate")
            {
                newNausea -= Mathf.Clamp(drug.currentDose, 0, 50) / 25 * phys.patientData["antiemeticEffectiveness"];
            }
        }

        newNausea -= phys.nauseaReduced;
        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + newNausea), 0, 10);

        // Integer range 1 to 49. At nausea 10 a roll of 1 to 5 vomits, about 10% per tick.
        // Otherwise an alert patient with nausea 5 or more says one of four lines on rolls 1 to 4;
        // at nausea 10 that branch is reached only on rolls above 5, so those lines do not play
        // there.
        int vomitOrNot = Random.Range(1, 50);

        if (phys.nausea == 10 && vomitOrNot <= 5)
        {
            phys.Vomit();
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert")
        {
            if (vomitOrNot == 1)
            {
                // Each line is spoken through patientVoice and also recorded as an event so it
                // appears in the log.
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice");
            }
            if (vomitOrNot == 2)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice");
            }
            if (vomitOrNot == 3)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice");
            }
            if (vomitOrNot == 4)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice");
            }
        }
    }

    /// <summary>
    /// With an ETT at or beyond the maximum depth of 25, end-tidal CO2 drops at once to half the
    /// baseline, 40 becoming 20. Otherwise it moves toward the baseline by 1 to 4 per tick, so it
    /// recovers gradually once the tube is pulled back.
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
    /// Empty; rhythm changes here come from Code, the rhythm methods and RhythmTimer, not from the
    /// per-tick loop.
    /// </summary>
    void CalculateRhythm()
    {
    }

    /// <summary>
    /// Direct lookup, so a body part not among the 22 keys built in InitializeScenario throws
    /// KeyNotFoundException.
    /// </summary>
    public string Palpate(string bodyPart)
    {
        return palpateData[bodyPart];
    }

    /// <summary>
    /// Same lookup rule as Palpate.
    /// </summary>
    public string Inspect(string bodyPart)
    {
        return inspectData[bodyPart];
    }

    /// <summary>
    /// Puts the patient into arrest: zeroes rate, pressure and pulse pressure, forces Unresponsive
    /// and starts VTach or coarse VF with even odds. With phys.heartRate at 0, CalculateHeartRate
    /// stops changing it and CalculateBloodPressure keeps pressure at 0.
    /// </summary>
    public void Code()
    {
        phys.respRate = 0f;
        phys.heartRate = 0;
        phys.bpSystolic = 0;
        phys.bpDiastolic = 0;
        phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");

        if (Random.Range(0, 2) == 0)
        {
            VTach();
        }
        else
        {
            CoarseVF();
        }
    }

    /// <summary>
    /// Restores a sinus rhythm at 60 bpm and raises the end-tidal baseline to 60 to 89. Setting
    /// this scenario's LOC to Unresponsive makes CalculateLOC keep the patient Unresponsive
    /// afterwards. Only phys.heartRate is set, so the next CalculateHeartRate tick replaces 60 with
    /// the patientData baseline plus drug effects.
    /// </summary>
    void ROSC()
    {
        phys.currentRhythm = "NSR";
        LOC = "Unresponsive";
        phys.heartRate = 60;
        int temp = Random.Range(60, 90);
        etco2 = temp;
        phys.etco2 = temp;
        phys.NewStealthEvent("Return of Spontaneous Circulation", "ROSC");
    }

    /// <summary>
    /// Resets the monitor to sinus rhythm: rewrites the 12-lead entries, labels the interpretation
    /// from the baseline heartRate field, asks the attached monitor to redraw and stops this
    /// component's coroutines, ending any pending RhythmTimer step.
    /// </summary>
    public void NSR()
    {
        // --- 12-LEAD ECG ---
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
        // The "lifepak" entry in phys.appliedItems is read without a check, so the monitor must be
        // applied.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("NSR");
        // StopAllCoroutines only affects coroutines started on this component, such as
        // RhythmTimer, GradualHeartRate and Adenosine; Breathing runs on phys and keeps going.
        StopAllCoroutines();
    }
    /// <summary>
    /// Pulseless electrical activity: the 12-lead keeps the sinus waveforms and labels, but the
    /// rhythm name becomes PEA, which makes CalculateHeartRate stop changing phys.heartRate. Unlike
    /// NSR it does not ask the monitor to redraw.
    /// </summary>
    public void PEA()
    {
        // --- 12-LEAD ECG ---
        lifepak.thirdDegreeBlock = false;

        // Stored under "PEA" so GetECGData("PEA") resolves once this method has run.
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

        StopAllCoroutines();
    }
    /// <summary>
    /// Pulseless ventricular tachycardia: writes the wide-complex 12-lead, sets heart rate 0 and
    /// schedules coarse VF. EvaluateScenario accepts a shock in VTach only when the recorded heart
    /// rate is 0.
    /// </summary>
    public void VTach()
    {
        // --- 12-Lead ECG ---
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

        currentRhythm = "VTach";
        phys.currentRhythm = currentRhythm;


        // Integer range gives 25 to 49 seconds; RhythmTimer waits that long and moves on only if
        // the oxygen reserve is 0.
        StartCoroutine(RhythmTimer(Random.Range(25, 50), "CoarseVF"));
    }

    /// <summary>
    /// Coarse ventricular fibrillation: writes its 12-lead and labels, keeps heart rate at 0 and
    /// schedules fine VF on the same kind of timer.
    /// </summary>
    public void CoarseVF()
    {
        // --- 12-Lead ECG ---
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


        StartCoroutine(RhythmTimer(Random.Range(25, 50), "FineVF"));
    }
    /// <summary>
    /// Fine ventricular fibrillation, the next step of the chain, which schedules asystole.
    /// </summary>
    public void FineVF()
    {
        // --- 12-Lead ECG ---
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


        StartCoroutine(RhythmTimer(Random.Range(25, 50), "Asystole"));
    }

    /// <summary>
    /// End of the arrest chain: flat lines for every lead and no further timer.
    /// </summary>
    public void Asystole()
    {
        // --- 12-Lead ECG ---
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
    /// Supraventricular tachycardia: writes its 12-lead, asks the monitor to redraw and stops
    /// pending coroutines such as the arrest timer. Only the rhythm name changes; the heart rate
    /// still comes from CalculateHeartRate.
    /// </summary>
    public void SVT()
    {
        // --- 12-Lead ECG ---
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
        // Needs the "lifepak" entry in phys.appliedItems, like NSR.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("SVT");
        StopAllCoroutines();
    }
    /// <summary>
    /// Returns at once; the rhythm is unchanged.
    /// </summary>
    public void AFib()
    {
        return;
    }

    /// <summary>
    /// Junctional rhythm: writes its 12-lead and picks the interpretation from the baseline
    /// heartRate field in four bands. It neither redraws the monitor nor stops coroutines.
    /// </summary>
    public void Junctional()
    {
        // --- 12-Lead ECG ---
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

        // Bands: up to 40 junctional bradycardia, 41 to 60 escape rhythm, 61 to 100 accelerated,
        // above 100 tachycardia; a baseline of 85 reads as accelerated junctional rhythm.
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
        else if (heartRate <= 100)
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
    /// Ventricular escape rhythm: writes the QRS waveforms and, under separate keys starting with
    /// P, per-lead P-wave waveforms, so the monitor can fetch both.
    /// </summary>
    public void Idioventricular()
    {
        // --- 12-Lead ECG ---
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
        // P-wave strings, one per lead; only this method writes these keys.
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
    /// Empty; a pulse check changes nothing in this scenario.
    /// </summary>
    public void PulseCheck()
    {
    }

    /// <summary>
    /// Replaces the chest findings so palpation and inspection report chest injury after CPR; the
    /// entries stay changed for the rest of the run.
    /// </summary>
    public void CPR()
    {
        inspectData["male_chest"] = "Obvious chest wall deformity";
        palpateData["male_chest"] = "Crepitus present, chest wall unstable";
    }

    /// <summary>
    /// Only draws the shock artifact on the attached monitor; rhythm and vitals are untouched and
    /// the joules value is not read. The "lifepak" entry must exist.
    /// </summary>
    public void Cardiovert(float joules)
    {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }

    /// <summary>
    /// Empty; Yankauer use is graded in EvaluateScenario from its recorded event.
    /// </summary>
    public void Yankauer() {}
    /// <summary>
    /// Same as Cardiovert: the shock is drawn but the rhythm stays, so arrest rhythms continue
    /// along the RhythmTimer chain.
    /// </summary>
    public void Defibrillate(float joules)
    {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }

    /// <summary>
    /// Waits rhythmTime seconds of scaled game time, then switches to nextRhythm only if
    /// phys.oxygenReserve is exactly 0. Otherwise it starts a fresh copy of itself with the same
    /// arguments and ends, so the check repeats every rhythmTime seconds until the reserve is 0 or
    /// StopAllCoroutines cancels it. Names other than the four listed do nothing.
    /// </summary>
    private IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
    {
        yield return new WaitForSeconds(rhythmTime);
        if (phys.oxygenReserve == 0)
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
            // A new coroutine is started rather than looping, so each wait is a separate coroutine
            // that StopAllCoroutines can cancel.
            StartCoroutine(RhythmTimer(rhythmTime, nextRhythm));
        }
    }

    /// <summary>
    /// Logs only the first start of each supported pump drug; later rate changes for a logged drug,
    /// and any other medication name, produce no event. The dose goes into the event for grading.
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
    /// Returns the first drug-list entry with that name, whatever its route, or null when none
    /// exists.
    /// </summary>
    private Drug GetMedication(string medication)
    {
        foreach (Drug theDrug in phys.drugsList)
        {
            if (theDrug.drugName == medication)
            {
                return theDrug;
            }
        }
        return null;
    }

    /// <summary>
    /// Called as a dose takes effect; only adenosine, dextrose, IV epinephrine and glucagon change
    /// state here, and the other named branches do nothing.
    /// </summary>
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    {
        if (medication == "Activated Charcoal")
        {
        }
        else if (medication == "Adenosine")
        {
            // The metabolized amount is compared with adenosineThreshold inside the coroutine.
            StartCoroutine(Adenosine(metabolized));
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
            // Raises glucose by the metabolized amount and keeps it within 0 to 20; glucose at 2
            // or more lets CalculateLOC return the patient to Alert where the floor allows.
            phys.glucose += metabolized;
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
        else if (medication == "Epinephrine" && route == "IV")
        {
            // GetMedication returns the first "Epinephrine" entry, which may be a pump entry. If
            // more than 0.95 remains to be absorbed, one unit is removed: 1.5 becomes 0.5.
            Drug usingDrug = GetMedication("Epinephrine");
            if (usingDrug.amountToBeAbsorbed > 0.95f)
            {
                usingDrug.amountToBeAbsorbed = Mathf.Clamp(usingDrug.amountToBeAbsorbed - 1, 0f, 100f);
            }
        }
        else if (medication == "Fentanyl")
        {
        }
        else if (medication == "Glucagon")
        {
            // Dividing by 0.2 multiplies by five: 0.2 metabolized raises glucose by 1.
            phys.glucose += metabolized / 0.2f;
            phys.glucose = Mathf.Clamp(phys.glucose, 0f, 20f);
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
    /// A dose above the threshold triggers pain, sets the rhythm to asystole, draws asystole and
    /// waits 2 to 4 seconds; after the wait the coroutine ends without changing the rhythm again.
    /// Doses at or below the threshold change nothing.
    /// </summary>
    public IEnumerator Adenosine(float dose)
    {
        if (dose > adenosineThreshold)
        {
            LifePakApplied lpScript = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
            phys.Pain();
            phys.currentRhythm = "Asystole";
            lpScript.CreateECG("Asystole");
            yield return new WaitForSeconds(Random.Range(2f, 4f));
        }
        yield return null;
    }
    /// <summary>
    /// Clears aspiration and restores every lung zone to its baseline sound; the return value tells
    /// the caller whether there was aspiration to clear.
    /// </summary>
    public bool DeepSuction()
    {
        if (phys.aspiration)
        {
            phys.aspiration = false;
            phys.lungSounds["upper_left_inspiration"] = upper_left_inspiration;
            phys.lungSounds["upper_right_inspiration"] = upper_right_inspiration;
            phys.lungSounds["lower_left_inspiration"] = lower_left_inspiration;
            phys.lungSounds["lower_right_inspiration"] = lower_right_inspiration;
            phys.lungSounds["upper_left_expiration"] = upper_left_expiration;
            phys.lungSounds["upper_right_expiration"] = upper_right_expiration;
            phys.lungSounds["lower_left_expiration"] = lower_left_expiration;
            phys.lungSounds["lower_right_expiration"] = lower_right_expiration;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns at once; vagal manoeuvres change nothing here and are graded in EvaluateScenario.
    /// </summary>
    public void Vagal()
    {
        return;
    }
    /// <summary>
    /// Yields once and ends without effect.
    /// </summary>
    IEnumerator CarotidMassage()
    {
        yield return null;
    }
    /// <summary>
    /// Accepts the two shoulders and the two lower legs and refuses every other site.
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
    /// Each listed limb succeeds when a 0 to 99 roll exceeds ivDifficulty: with difficulty 3, rolls
    /// 0 to 3 fail, 4 in 100. Sites not listed return false.
    /// </summary>
    public bool IV(string location)
    {
        if (location == "male_arm_lower_left")
        {
            if (Random.Range(0, 100) > ivDifficulty)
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
            if (Random.Range(0, 100) > ivDifficulty)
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
            if (Random.Range(0, 100) > ivDifficulty)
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
            if (Random.Range(0, 100) > ivDifficulty)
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
            // The neck halves the cutoff by integer division: difficulty 3 gives 1, so only rolls
            // 0 and 1 fail.
            if (Random.Range(0, 100) > ivDifficulty / 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

    }
    /// <summary>
    /// Supraglottic placement succeeds every time in this scenario.
    /// </summary>
    public bool IGel()
    {
        return true;
    }
    /// <summary>
    /// Refuses a soiled airway; otherwise only a roll of 10 out of 0 to 10, 1 in 11, fails and
    /// records ettFailed for grading.
    /// </summary>
    public bool ETT()
    {
        if (phys.soiledAirway)
        {
            return false;
        }
        if (Random.Range(0, 11) > 9)
        {
            ettFailed = true;
            return false;
        }
        return true;
    }
    /// <summary>
    /// Fixed reply; there is no obstruction to remove in this scenario.
    /// </summary>
    public string Magill()
    {
        return "No obstructions located";
    }

    /// <summary>
    /// When pacing is on and the monitor's calculated rate is 60 or more, the 12-lead labels switch
    /// to a paced rhythm; stopping pacing restores baseline pain. The dialogue swap below happens
    /// only when the pain-onset reply is the no-pain phrase, which the reply set in
    /// InitializeScenario does not match, so only the labels change.
    /// </summary>
    public void Pacing(bool isPacing)
    {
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
                // Sets the baseline, so CalculatePain shows 8 minus any analgesia from the next
                // tick on.
                phys.patientData["painScale"] = 8f;
            }

            ecgData["PR"] = "PR 0.000s";
            ecgData["QRS"] = "QRS 0.00";
            ecgData["QT"] = "0.000s/0.000s";
            ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n" +
                                         "• Ventricular paced rhythm";
            ecgData["Interpretation2"] = "";
        }
        // Puts both the baseline and the shown pain back to this scenario's painScale of 0.
        if (!isPacing)
        {
            phys.patientData["painScale"] = painScale;
            phys.painScale = painScale;
        }
    }
    /// <summary>
    /// Walks the recorded events in order and adds one graded result per event: Red for
    /// out-of-scope or inappropriate actions, Green for indicated ones, Yellow for cautions and
    /// Info otherwise. Counters and flags let earlier events change how later ones are graded.
    /// After the loop it adds summary findings for missing care, calls phys.CriticalError if any
    /// critical error was set, and uploads the results.
    /// </summary>
    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        // Set by any critical finding; one is enough to trigger phys.CriticalError at the end.
        bool critErrorStatus = false;
        int ivEventCount = 0;
        bool vitalSignsObtained = false;
        bool spo2PulseApplied = false;
        bool capnographyApplied = false;
        bool standClear = false;
        int failedIV = 0;
        bool glucometryApplied = false;
        string level_LOC = "";
        bool airwayStatus = false;
        // Running totals of ketamine, rocuronium and succinylcholine doses, compared with
        // weight-based limits.
        float middleAmount = 0;
        float middleAmount2 = 0;
        float middleAmount3 = 0;
        // True after a vomit event until a later Yankauer clears it; still true at the end means
        // the last vomit was not suctioned.
        bool vomitOrNot = false;

        foreach (RecordedEvent theEvent in eventsList)
        {
            if (theEvent.eventName == "CheckResponsiveness")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            else if (theEvent.eventName == "ScenarioStart")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                // The LOC recorded at scenario start decides the closing airway-management check.
                level_LOC = theEvent.vitalSign.LOC;
            }
            else if (theEvent.eventName == "Allergies")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "It is appropriate to check this patient's allergy status", "Green", theEvent);
            }
            else if (theEvent.eventName == "Medications")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "It is appropriate to check if this patient has taken any medications", "Green", theEvent);
            }
            else if (theEvent.eventName == "WhatHappened")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "It is appropriate to obtain a full history form the patient", "Green", theEvent);
            }
            else if (theEvent.eventName == "StandClear")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                // StandClear arms defibrillation and CPR Resume disarms it, so a shock is judged
                // by whichever of the two came last.
                standClear = true;
            }
            else if (theEvent.eventName == "Supine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            else if (theEvent.eventName == "Sitting")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            else if (theEvent.eventName == "TransferEmergent")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "Patients experiencing stroke symptoms require emergent transport", "Green", theEvent);
            }
            else if (theEvent.eventName == "TransferRoutine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "Patients experiencing stroke symptoms require emergent transport", "Red", theEvent);
                // Routine transfer is a critical error for this scenario.
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "CPR Resume")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                standClear = false;
            }
            else if (theEvent.eventName == "Obtain 3 Lead")
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, so a scope never configured
                // counts as outside scope.
                if (PlayerPrefs.GetInt("scope_3lead") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "3 lead ECG acquisition is outside of your defined scope of practice", "Red", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "It is reasonable to obtain a 3 lead ECG on this patient", "Green", theEvent);
                }
            }
            else if (theEvent.eventName == "3lead")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This patient requires continuous ECG monitoring", "Green", theEvent);
            }
            else if (theEvent.eventName == "Obtain 12 Lead")
            {
                if (PlayerPrefs.GetInt("scope_12lead") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "12 lead ECG acquisition is outside of your defined scope of practice", "Red", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "It is reasonable to obtain a 12 lead ECG on this patient", "Green", theEvent);
                }
            }
            else if (theEvent.eventName == "CPAP")
            {
                // CPAP is never Green here: out of scope or with a reduced LOC it is critical,
                // otherwise it is marked not indicated.
                if (PlayerPrefs.GetInt("scope_cpap") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "CPAP therapy is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (theEvent.vitalSign.LOC != "Alert")
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "CPAP is contraindicated in patients with a decreased LOC", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "CPAP is not indicated for this patient", "Red", theEvent);
                }
            }
            else if (theEvent.eventName == "Capnography")
            {
                if (PlayerPrefs.GetInt("scope_capnography") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Capnography monitoring is outside of your defined scope of practice", "Red", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "It is reasonable to monitor this patient's capnography", "Green", theEvent);
                }
            }
            else if (theEvent.eventName == "deepsuction")
            {
                if (PlayerPrefs.GetInt("scope_deepsuction") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Deep tracheal suctioning is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (CheckIfAfter(eventsList, "Vomit", theEvent))
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "It is resonable to perform this procedure after suspected aspiration", "Green", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "ETT")
            {
                // Any airway device, in scope or not, satisfies the closing airway check for an
                // Unresponsive start.
                airwayStatus = true;
                if (PlayerPrefs.GetInt("scope_ett") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Endotracheal intubation is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (scenarioType == "unresponsive" || scenarioType == "pain")
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "It is reasonable to secure this patient's airway", "Green", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "Glucometer")
            {
                if (PlayerPrefs.GetInt("scope_glucometry") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Glucometry is outside of your defined scope of practice", "Red", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "It is appropriate to check this patient's blood glucose level", "Green", theEvent);
                }
                // Set even when glucometry is out of scope, so the closing glucometry check is
                // satisfied either way.
                glucometryApplied = true;
            }
            else if (theEvent.eventName == "IV")
            {
                if (PlayerPrefs.GetInt("scope_iv") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "IV access is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (failedIV > 2 && !CheckIfAfter(eventsList, "IO", theEvent) && PlayerPrefs.GetInt("scope_io") == 1)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Consider IO access after multiple failed IV attempts", "Yellow", theEvent);
                }
                else if (ivEventCount == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This patient requires IV access", "Green", theEvent);
                }
                else if (ivEventCount == 1)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Stroke patients require two large bore IV access routes", "Green", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
                // Counted after grading, so the branch above sees the number of earlier accesses.
                ivEventCount++;
            }
            else if (theEvent.eventName == "IVFailed")
            {
                // The failure count is tested before it is incremented, so the first three
                // failures are Info and the fourth and later are Red when IO is in scope.
                if (failedIV > 2 && PlayerPrefs.GetInt("scope_io") == 1)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Consider IO access after two failed IV attempts", "Red", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
                failedIV += 1;
            }
            else if (theEvent.eventName == "IO")
            {
                if (PlayerPrefs.GetInt("scope_io") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "IO access is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (failedIV >= 2)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Obtaining IO access is reasonable for this patient", "Green", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Consider if IO access was necessary for this patient", "Yellow", theEvent);
                }
                ivEventCount += 1;
            }
            else if (theEvent.eventName == "Magill")
            {
                if (PlayerPrefs.GetInt("scope_magill") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "The use of Magill forceps is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This procedure is not indicated", "Red", theEvent);
                }
            }
            else if (theEvent.eventName == "Defibrillate")
            {
                if (PlayerPrefs.GetInt("scope_manual_defib") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Manual defibrillation is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (theEvent.vitalSign.ECGRhythm == "CoarseVF" || theEvent.vitalSign.ECGRhythm == "FineVF" || (theEvent.vitalSign.ECGRhythm == "VTach" && theEvent.vitalSign.heartRate == 0))
                {
                    if (!standClear)
                    {
                        phys.AddResult(theEvent.timeStamp, theEvent.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", theEvent);
                        critErrorStatus = true;
                    }
                    else if (theEvent.eventDose < 120)
                    {
                        phys.AddResult(theEvent.timeStamp, theEvent.message, "Adult defibrillation doses should use at least 120 J", "Red", theEvent);
                    }
                    else
                    {
                        phys.AddResult(theEvent.timeStamp, theEvent.message, "Defibrillation was appropriate for the patient at this time", "Green", theEvent);
                    }
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Defibrillation was not appropriate at this time", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "Cardioversion")
            {
                if (PlayerPrefs.GetInt("scope_acls") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Cardioversion is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "It was not appropriate to cardiovert this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "OPA")
            {
                airwayStatus = true;
                if (PlayerPrefs.GetInt("scope_opa") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "The use of oral airways is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (scenarioType == "unresponsive" || scenarioType == "pain")
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "It is reasonable to secure this patient's airway", "Green", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "NPA")
            {
                airwayStatus = true;
                if (PlayerPrefs.GetInt("scope_npa") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "The use of nasal airways is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (scenarioType == "unresponsive" || scenarioType == "pain")
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "It is reasonable to secure this patient's airway", "Green", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "iGel")
            {
                airwayStatus = true;
                if (PlayerPrefs.GetInt("scope_igel") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "The use of supraglottic airways is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (scenarioType == "unresponsive" || scenarioType == "pain")
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "It is reasonable to secure this patient's airway", "Green", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "cric")
            {
                airwayStatus = true;
                if (PlayerPrefs.GetInt("scope_cric") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "The use of a surgical airway is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (!ettFailed)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This procedure was not indicated", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "CAT")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This intervention is unecessary", "Red", theEvent);
            }
            else if (theEvent.eventName == "PacingStarted")
            {
                if (PlayerPrefs.GetInt("scope_pacing") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This procedure is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This procedure was not indicated", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "Vagal")
            {
                if (PlayerPrefs.GetInt("scope_vagal") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This procedure is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This action is contraindicated in patients experiencing bradycardia", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "pulse_oximeter")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "It is important to obtain a full set of vital signs from this patient", "Green", theEvent);
                spo2PulseApplied = true;
            }
            else if (theEvent.eventName == "Obtain BP")
            {
                vitalSignsObtained = true;
                phys.AddResult(theEvent.timeStamp, theEvent.message, "It is important to obtain a full set of vital signs from this patient", "Green", theEvent);
            }
            else if (theEvent.eventName == "Nasal Cannula")
            {
                // Oxygen is graded on the SpO2 recorded with the event: above 92 is a Yellow
                // caution, 92 or below Green.
                if (theEvent.vitalSign.spo2 > 92)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Consider if supplemental oxygen is necessary for this patient", "Yellow", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Providing supplemental oxygen is reasonable for this patient", "Green", theEvent);
                }
            }
            else if (theEvent.eventName == "NRB")
            {
                if (theEvent.vitalSign.spo2 > 92)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Consider if supplemental oxygen is necessary for this patient", "Yellow", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Providing supplemental oxygen is reasonable for this patient", "Green", theEvent);
                }
            }
            else if (theEvent.eventName == "needle_d")
            {
                if (PlayerPrefs.GetInt("scope_needled") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Needle decompression is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This patient does not require needle decompression", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "cpr_continuous" || theEvent.eventName == "cpr_thirtytotwo")
            {
                // CPR with a recorded heart rate is critical; with heart rate 0 it is logged as
                // Info.
                if (theEvent.vitalSign.heartRate != 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This patient does not require CPR", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "Activated Charcoal")
            {
                if (PlayerPrefs.GetInt("scope_activatedcharcoal") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Activated charcoal administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVAdenosine")
            {
                if (PlayerPrefs.GetInt("scope_adenosine_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Adenosine administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMAdenosine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "AlbuterolAdded")
            {
                if (PlayerPrefs.GetInt("scope_albuterol_inhaled") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Albuterol administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVAmiodarone")
            {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Amiodarone administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "AmiodaroneInfusion")
            {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Amiodarone administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMAmiodarone")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "ASA")
            {
                if (PlayerPrefs.GetInt("scope_asa_oral") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Oral ASA administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is contraindicated for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVAtropine")
            {
                if (PlayerPrefs.GetInt("scope_atropine_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Atropine administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMAtropine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "IVCalcium Chloride")
            {
                if (PlayerPrefs.GetInt("scope_calciumchloride_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Calcium chloride administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMCalcium Chloride")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "IVCeftriaxone" || theEvent.eventName == "IMCeftriaxone")
            {
                if (PlayerPrefs.GetInt("scope_ceftriaxone_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Ceftriaxone administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "iv_d5w" || theEvent.eventName == "iv_d5w_250")
            {
                if (PlayerPrefs.GetInt("scope_d5w") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "D5W administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "", "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "Dextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_oral") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Dextrose administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVDextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "IV Dextrose administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVDimenhydrinate" || theEvent.eventName == "IMDimenhydrinate")
            {
                if (PlayerPrefs.GetInt("scope_dimenhydrinate_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Dimenhydrinate administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVDiphenhydramine" || theEvent.eventName == "IMDiphenhydramine")
            {
                if (PlayerPrefs.GetInt("scope_diphenhydramine_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Diphenhydramine administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (!CheckIfBefore(eventsList, "Allergies", theEvent.eventName))
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Check the patient's allergy status prior to administering any medication", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "iv_dopamine")
            {
                if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Dopamine administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVEpinephrine")
            {
                if (PlayerPrefs.GetInt("scope_epi_ivpush") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "IV epinephrine administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMEpinephrine")
            {
                if (PlayerPrefs.GetInt("scope_epi_im") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "IM epinephrine administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVFentanyl" || theEvent.eventName == "IMFentanyl")
            {
                if (PlayerPrefs.GetInt("scope_fentanyl_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Fentanyl administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (scenarioType == "pain" || scenarioType == "unresponsive")
                {
                    // Opioids are neutral for the two unconscious types and critical for the
                    // conscious one.
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "", "Info", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMGlucagon")
            {
                if (PlayerPrefs.GetInt("scope_glucagon_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Glucagon administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVHaloperidol" || theEvent.eventName == "IMHaloperidol")
            {
                if (PlayerPrefs.GetInt("scope_haloperidol_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Haloperidol administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "AtroventAdded")
            {
                if (PlayerPrefs.GetInt("scope_atrovent_inhaled") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Ipratropium bromide administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVKetamine" || theEvent.eventName == "IMKetamine")
            {
                // The ketamine total grows even when the drug is out of scope. At 80 kg the Green
                // limit is 1.6 * 80 = 128; once the total reaches 128, further doses are Yellow.
                middleAmount += theEvent.eventDose;
                if (PlayerPrefs.GetInt("scope_ketamine_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Ketamine administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (scenarioType == "pain")
                {
                    if (middleAmount <= weight * 1.6f && theEvent.eventDose <= weight * 1.6f)
                    {
                        phys.AddResult(theEvent.timeStamp, theEvent.message, "This is an appropriate medication to facilitate intubation", "Green", theEvent);
                    }
                    else if (middleAmount >= weight * 1.6f)
                    {
                        phys.AddResult(theEvent.timeStamp, theEvent.message, "The recommended maximum dose for this medication is 1.5mg/kg", "Yellow", theEvent);
                    }
                    else
                    {
                        phys.AddResult(theEvent.timeStamp, theEvent.message, "This is an appropriate medication to facilitate intubation", "Green", theEvent);
                    }
                }
                else
                {
                    // Outside the "pain" type ketamine is Red but, unlike most inappropriate drugs
                    // here, not critical.
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                }
            }
            else if (theEvent.eventName == "iv_ringers")
            {
                if (PlayerPrefs.GetInt("scope_ringers") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Lactated ringers administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "It is reasonable to administer IV fluids to this patient", "Green", theEvent);
                }
            }
            else if (theEvent.eventName == "Lorazepam")
            {
                if (PlayerPrefs.GetInt("scope_lorazepam_sl") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Lorazepam administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVMag Sulfate")
            {
                if (PlayerPrefs.GetInt("scope_magsulfate_infusion") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Magnesium sulfate administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMMag Sulfate")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "IVMethylprednisolone")
            {
                if (PlayerPrefs.GetInt("scope_solumedrol_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Methylprednisolone administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMMethylprednisolone")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "IVMidazolam")
            {
                if (PlayerPrefs.GetInt("scope_midazolam_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Midazolam administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (scenarioType == "pain")
                {
                    // Midazolam is neutral only for the "pain" type; every other type makes it
                    // critical.
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "", "Info", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMMidazolam")
            {
                if (PlayerPrefs.GetInt("scope_midazolam_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Midazolam administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                }
            }
            else if (theEvent.eventName == "IVMorphine" || theEvent.eventName == "IMMorphine")
            {
                if (PlayerPrefs.GetInt("scope_morphine_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Morphine administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (scenarioType == "pain" || scenarioType == "unresponsive")
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "", "Info", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMNaloxone" || theEvent.eventName == "IVNaloxone")
            {
                if (PlayerPrefs.GetInt("scope_naloxone_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Naloxone administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "", "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "Nitroglycerin Spray")
            {
                if (PlayerPrefs.GetInt("scope_nitro_sl") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Sublingual nitroglycerin administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not indicated for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVNorepinephrine" || theEvent.eventName == "IMNorepinephrine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "NorepinephrineInfusion")
            {
                if (PlayerPrefs.GetInt("scope_norepinephrine_infusion") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Norepinephrine administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "iv_saline")
            {
                if (PlayerPrefs.GetInt("scope_saline") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Normal saline administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "IMOxytocin")
            {
                if (PlayerPrefs.GetInt("scope_oxytocin_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Oxytocin administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVOxytocin")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "IVRocuronium")
            {
                // A rocuronium total above 1.2 per kg, 96 at 80 kg, is Red but not critical; at or
                // under it, the "pain" type earns Green.
                middleAmount2 += theEvent.eventDose;
                if (PlayerPrefs.GetInt("scope_rocuronium_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Rocuronium administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (scenarioType == "pain")
                {
                    if (middleAmount2 > 1.2f * weight)
                    {
                        phys.AddResult(theEvent.timeStamp, theEvent.message, "The maximum recommended dose for inducing neuromuscular blockade is 1.2mg/kg", "Red", theEvent);
                    }
                    else
                    {
                        phys.AddResult(theEvent.timeStamp, theEvent.message, "It is reasonable to administer a paralytic to this patient during RSI", "Green", theEvent);
                    }
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMRocuronium")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "SalbutamolAdded")
            {
                if (PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Salbutamol administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVSodium Bicarbonate")
            {
                if (PlayerPrefs.GetInt("scope_sodiumbicarb_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Sodium bicarbonate administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IVSuccinylcholine")
            {
                // A succinylcholine total above 1.5 per kg, 120 at 80 kg, is Red but not critical.
                middleAmount3 += theEvent.eventDose;
                if (PlayerPrefs.GetInt("scope_succinylcholine_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Succinylcholine administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else if (scenarioType == "pain")
                {
                    if (middleAmount3 > 1.5f * weight)
                    {
                        phys.AddResult(theEvent.timeStamp, theEvent.message, "The maximum recommended dose for inducing neuromuscular blockade is 1.5mg/kg", "Red", theEvent);
                    }
                    else
                    {
                        phys.AddResult(theEvent.timeStamp, theEvent.message, "It is reasonable to administer a paralytic to this patient during RSI", "Green", theEvent);
                    }
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMSuccinylcholine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "IVThiamine")
            {
                if (PlayerPrefs.GetInt("scope_thiamine_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Thiamine administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "IMThiamine")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This is not an appropriate route to administer this medication", "Red", theEvent);
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "IVTXA" || theEvent.eventName == "IMTXA")
            {
                if (PlayerPrefs.GetInt("scope_txa_inj") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "TXA administration is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "Vomit")
            {
                vomitOrNot = true;
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            else if (theEvent.eventName == "Yankauer")
            {
                // Suctioning after vomiting clears the pending flag; another vomit sets it again.
                if (vomitOrNot == true)
                {
                    vomitOrNot = false;
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Suctioning obstructions from this patient's airway is a critical intervention", "Green", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "Discontinue Oral airway")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            else if (theEvent.eventName == "Discontinue Capnography")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            else if (theEvent.eventName == "BVM")
            {
                // BVM is Green when an ETT, iGel or cric event occurs at or before it.
                if (CheckIfAfter(eventsList, "ETT", theEvent) || CheckIfAfter(eventsList, "iGel", theEvent) || CheckIfAfter(eventsList, "cric", theEvent))
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This patient requires mechanical ventilation", "Green", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "Set BVM Rate")
            {
                // Rates above 12 or below 8 are Red; a rate from 8 to 12 adds no result line at
                // all.
                if (theEvent.eventDose > 12)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Hyperventilation is not recommended", "Red", theEvent);
                }
                else if (theEvent.eventDose < 8)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Patients should receive approximately one ventilation every 6 seconds", "Red", theEvent);
                }
            }
            else if (theEvent.eventName == "Set BVM PEEP")
            {
                // PEEP of 20 or more is Red, any other nonzero value Green, 0 Info.
                if (theEvent.eventDose >= 20)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This may be an excessive level of PEEP", "Red", theEvent);
                }
                else if (theEvent.eventDose != 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Employing PEEP will help improve oxygenation in this patient", "Green", theEvent);
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
                }
            }
            else if (theEvent.eventName == "Temperature")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "It is important to obtain a full set of vital signs from this patient", "Green", theEvent);
            }
            else if (theEvent.eventName == "Auscultate" && theEvent.eventTarget == "Chest")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "", "Info", theEvent);
            }
            else if (theEvent.eventName == "EpinephrineInfusion")
            {
                if (PlayerPrefs.GetInt("scope_epi_infusion") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Infusion of epinephrine is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "DopamineInfusion")
            {
                if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 0)
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "Infusion of dopamine is outside of your defined scope of practice", "Red", theEvent);
                    critErrorStatus = true;
                }
                else
                {
                    phys.AddResult(theEvent.timeStamp, theEvent.message, "This medication is not appropriate for this patient", "Red", theEvent);
                    critErrorStatus = true;
                }
            }
            else if (theEvent.eventName == "PacingStarted")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, "This procedure is not indicated", "Red", theEvent);
                critErrorStatus = true;
            }
            else if (theEvent.eventName == "Pulse Check")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            else if (theEvent.eventName == "WhatHappened")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            else if (theEvent.eventName == "ScenarioEnd")
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
            else
            {
                phys.AddResult(theEvent.timeStamp, theEvent.message, null, "Info", theEvent);
            }
        }

        // The non-short-circuit & on two bools gives the same result as &&: an Unresponsive start
        // with no airway device at all is critical.
        if (level_LOC == "Unresponsive" & !airwayStatus)
        {
            phys.AddResult("-----", "Airway Management", "Patients with snoring respirations require immediate airway management", "Red");
            critErrorStatus = true;
        }
        // Still set only if the last vomit was not followed by a Yankauer event.
        if (vomitOrNot)
        {
            phys.AddResult("-----", "Suctioning", "Immediately suction an unconscious patient's airway after vomiting", "Red");
            critErrorStatus = true;
        }
        // CheckIfAfter looks only at the first occurrence of its second name, so capnography
        // started before the iGel, even if repeated after it, fails this check.
        if (CheckIfAfter(eventsList, "ScenarioStart", "iGel") && !CheckIfAfter(eventsList, "iGel", "Capnography"))
        {
            phys.AddResult("-----", "Capnography", "Patients with an SGA in place should undergo continuous capnography monitoring", "Red");
        }
        if (CheckIfAfter(eventsList, "ScenarioStart", "iGel") && !CheckIfAfter(eventsList, "iGel", "BVM"))
        {
            phys.AddResult("-----", "Capnography", "Patients should be mechanically ventilated after supraglottic airway insertion", "Red");
            critErrorStatus = true;
        }
        // Same first-occurrence rule: if the first auscultation came before intubation, a later
        // one does not count.
        if (CheckIfAfter(eventsList, "ScenarioStart", "ETT") && !CheckIfAfter(eventsList, "ETT", "Auscultate"))
        {
            phys.AddResult("-----", "Auscultation", "Proper ETT placement should be verified by auscultation after intubation", "Red");
        }
        if (CheckIfAfter(eventsList, "ScenarioStart", "ETT") && !CheckIfAfter(eventsList, "ETT", "Capnography"))
        {
            phys.AddResult("-----", "Capnography", "Patients with an endotracheal tube in place should undergo continuous capnography monitoring", "Red");
        }
        if (CheckIfAfter(eventsList, "ScenarioStart", "ETT") && !CheckIfAfter(eventsList, "ETT", "BVM"))
        {
            phys.AddResult("-----", "Capnography", "Patients should be mechanically ventilated after intubation", "Red");
            critErrorStatus = true;
        }
        // Any BVM after scenario start satisfies this, even one that came before the paralytic.
        if (CheckIfAfter(eventsList, "ScenarioStart", "IVSuccinylcholine") && !CheckIfAfter(eventsList, "ScenarioStart", "BVM"))
        {
            phys.AddResult("-----", "Mechanical Ventilation", "Patients must be mechanically ventilated after the administration of a paralytic", "Red");
            critErrorStatus = true;
        }
        if (CheckIfAfter(eventsList, "ScenarioStart", "IVRocuronium") && !CheckIfAfter(eventsList, "ScenarioStart", "BVM"))
        {
            phys.AddResult("-----", "Mechanical Ventilation", "Patients must be mechanically ventilated after the administration of a paralytic", "Red");
            critErrorStatus = true;
        }
        // A paralytic with no IV ketamine after scenario start is critical; IM ketamine does not
        // count. The else-if keeps this to one finding when both paralytics were given.
        if (CheckIfAfter(eventsList, "ScenarioStart", "IVRocuronium") && !CheckIfBefore(eventsList, "ScenarioStart", "IVKetamine") && !CheckIfAfter(eventsList, "ScenarioStart", "IVKetamine"))
        {
            phys.AddResult("-----", "Sedation", "It is critical to administer an anesthetic medication in conjunction with paralytics", "Red");
            critErrorStatus = true;
        }
        else if (CheckIfAfter(eventsList, "ScenarioStart", "IVSuccinylcholine") && !CheckIfBefore(eventsList, "ScenarioStart", "IVKetamine") && !CheckIfAfter(eventsList, "ScenarioStart", "IVKetamine"))
        {
            phys.AddResult("-----", "Sedation", "It is critical to administer an anesthetic medication in conjunction with paralytics", "Red");
            critErrorStatus = true;
        }
        // A missing blood pressure or pulse oximetry is each critical on its own.
        if (!vitalSignsObtained)
        {
            phys.AddResult("-----", "Blood Pressure", "A full set of vital signs should be obtained from all patients", "Red");
            critErrorStatus = true;
        }
        if (!spo2PulseApplied)
        {
            phys.AddResult("-----", "Pulse Oximetry", "A full set of vital signs should be obtained from all patients", "Red");
            critErrorStatus = true;
        }
        // Glucometry and IV access are required only when their scope is enabled; a single access
        // earns the Yellow two-site reminder below.
        if (!glucometryApplied && PlayerPrefs.GetInt("scope_glucometry") == 1)
        {
            phys.AddResult("-----", "Blood Glucometry", "This patient requires blood glucose monitoring", "Red");
            critErrorStatus = true;
        }
        if (ivEventCount == 0 && PlayerPrefs.GetInt("scope_iv") == 1)
        {
            phys.AddResult("-----", "IV Access", "This patient requires IV access", "Red");
            critErrorStatus = true;
        }
        if (ivEventCount == 1 && PlayerPrefs.GetInt("scope_iv") == 1)
        {
            phys.AddResult("-----", "IV Access", "It is recommended that providers obtain large-bore IV access via two sites when patients are experiencing stroke like symptoms", "Yellow");
        }
        // Yellow hint when aspiration is still flagged at the end, the patient was intubated and
        // deep suction is in scope.
        if (phys.aspiration && CheckIfAfter(eventsList, "ScenarioStart", "ETT") && PlayerPrefs.GetInt("scope_deepsuction") == 1)
        {
            phys.AddResult("-----", "Deep Tracheal Suctioning", "Consider deep tracheal suctioning when patients have aspirated stomach contents", "Yellow");
        }
        // Critical errors are reported before the results are uploaded.
        if (critErrorStatus)
        {
            phys.CriticalError();
        }
        phys.UploadResults();
    }

    /// <summary>
    /// True when an event named beforeEvent appears ahead of the first event named comparisonEvent;
    /// false when that first comparison event comes first or none exists. Because of the else-if,
    /// an event matching both names counts only as beforeEvent.
    /// </summary>
    private bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        bool conditionMet = false;
        foreach (RecordedEvent indivEvent in eventsList)
        {
            if (indivEvent.eventName == beforeEvent)
            {
                conditionMet = true;
            }
            else if (indivEvent.eventName == comparisonEvent)
            {
                if (conditionMet)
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
    /// Same test starting from one specific event instance, compared with ==: true when it comes
    /// ahead of the first event named comparisonEvent.
    /// </summary>
    private bool CheckIfBefore(List<RecordedEvent> eventsList, RecordedEvent beforeEvent, string comparisonEvent)
    {
        bool conditionMet = false;
        foreach (RecordedEvent indivEvent in eventsList)
        {
            if (indivEvent == beforeEvent)
            {
                conditionMet = true;
            }
            else if (indivEvent.eventName == comparisonEvent)
            {
                if (conditionMet)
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
    /// True when the first event named afterEvent has an event named comparisonEvent at or before
    /// it; only that first afterEvent is examined. With Capnography, iGel, Capnography in order,
    /// CheckIfAfter(list, "iGel", "Capnography") is false.
    /// </summary>
    private bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, string afterEvent)
    {
        bool conditionMet = false;
        foreach (RecordedEvent indivEvent in eventsList)
        {
            if (indivEvent.eventName == comparisonEvent)
            {
                conditionMet = true;
            }
            if (indivEvent.eventName == afterEvent)
            {
                if (conditionMet)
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
    /// True when an event named comparisonEvent occurs at or before the given instance, false when
    /// the instance is reached first or is not in the list.
    /// </summary>
    private bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, RecordedEvent afterEvent)
    {
        bool conditionMet = false;
        foreach (RecordedEvent indivEvent in eventsList)
        {
            if (indivEvent.eventName == comparisonEvent)
            {
                conditionMet = true;
            }
            if (indivEvent == afterEvent)
            {
                if (conditionMet)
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
    /// Unlike the other forms it does not stop at the first afterEvent: it returns true if any
    /// event named afterEvent occurs at or after the given instance, and false otherwise.
    /// </summary>
    private bool CheckIfAfter(List<RecordedEvent> eventsList, RecordedEvent comparisonEvent, string afterEvent)
    {
        bool conditionMet = false;
        foreach (RecordedEvent indivEvent in eventsList)
        {
            if (indivEvent == comparisonEvent)
            {
                conditionMet = true;
            }
            if (indivEvent.eventName == afterEvent)
            {
                if (conditionMet)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
