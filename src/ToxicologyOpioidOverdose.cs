/*
 * Runs one simulated opioid-overdose patient on top of a shared Physiology component (phys).
 * InitializeScenario rolls random answers, exam text, vital-sign baselines and ECG strings, copies
 * them into phys and phys.patientData, then registers a Fentanyl dose. Each external call to
 * SimulatePhysiology rebuilds phys's live vitals, level of consciousness, paralysis, pain and
 * nausea from those baselines plus whatever is in phys.drugsList, then advances the
 * naloxone-recovery state. Device and drug hooks record timers and counts, rhythm methods rewrite
 * ecgData, and RhythmTimer coroutines step arrest rhythms once oxygen reserve hits zero.
 * EvaluateScenario grades a recorded event list in order and reports omissions. Awake must run
 * before InitializeScenario, and InitializeScenario before any getter, because the dictionaries
 * are filled there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToxicologyOpioidOverdose : MonoBehaviour, IScenario
{
    #region External Objects
    /// <summary>
    /// Fetched from the same GameObject in InitializeScenario. It supplies the location and
    /// activity answers, clothing indices, and the dispatch street fields, so it must be on this
    /// object before initialization.
    /// </summary>
    private IScene sceneScript;
    /// <summary>
    /// Shared physiology state. Baselines live in phys.patientData, and each SimulatePhysiology
    /// pass recomputes the live values (heartRate, bpSystolic, spo2, LOC and so on) from those
    /// baselines plus drug effects.
    /// </summary>
    public Physiology phys;
    /// <summary>
    /// Found scene-wide in Awake. Only thirdDegreeBlock and calculatedHR are used through this
    /// reference; drawing calls go through phys.appliedItems["lifepak"] instead, which needs the
    /// monitor to be applied to the patient.
    /// </summary>
    private LifePakApplied lifepak;
    #endregion

    #region Scenario Data
    private Dictionary<string, string> patientData = new Dictionary<string, string>();
    /// <summary>
    /// Maps body-part keys such as "male_head" to palpation text, read by Palpate. It is replaced
    /// whole at initialization and again when the patient wakes after naloxone. CPR overwrites only
    /// the chest entry.
    /// </summary>
    private Dictionary<string, string> palpateData = new Dictionary<string, string>();
    /// <summary>
    /// Same keys as palpateData but holds inspection text. The head entry gives the pupil finding
    /// and the arm entries show injection marks, which EvaluateScenario rewards the user for
    /// inspecting.
    /// </summary>
    private Dictionary<string, string> inspectData = new Dictionary<string, string>();

    /// <summary>
    /// One shared table for the main rhythm strips and for the 12-lead, interval and interpretation
    /// entries. Every rhythm method overwrites the shared lead keys, so a lead always shows the
    /// rhythm set last. GetECGData indexes it directly, so a missing key throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, string> ecgData = new Dictionary<string, string>();
    #endregion

    // Scenario Variables
    // ----------------------------------------
    #region Private Scenario Vars
    private string scenarioType;
    private bool scenarioStable;
    /// <summary>
    /// Set by ETT() when intubation fails and never cleared. The "cric" grading reads it at
    /// evaluation time, not at the time of the event.
    /// </summary>
    private bool ettFailed;

    /// <summary>
    /// Whole kilograms from 70 to 89, because the integer Random.Range overload excludes its
    /// maximum. Every per-kilogram drug threshold and the "Weigh" answers use it.
    /// </summary>
    private float weight;
    /// <summary>
    /// Spontaneous respiratory-rate baseline, rolled from 5 to 7. It is raised to 10–16 after
    /// naloxone reversal and zeroed while a paralytic is active.
    /// </summary>
    private float respRate;
    /// <summary>
    /// Holds the rate that was in place when paralysis began, so CalculateParalyzed can restore
    /// that same rate once the paralytic falls below threshold.
    /// </summary>
    private float paralysisRespRate;
    /// <summary>
    /// Scenario-side heart-rate baseline. GradualHeartRate steps it, and the NSR and Junctional
    /// interpretations read it. It is separate from phys.heartRate, which the Calculate methods
    /// recompute on every call.
    /// </summary>
    private int heartRate;
    /// <summary>
    /// Unassisted SpO2 target, rolled from 24 to 79. Without a BVM, CalculateOxygenSaturation
    /// resets the patientData baseline to this value on each call, so raising it, as naloxone
    /// reversal does, is what lets saturation recover.
    /// </summary>
    private float spo2;

    /// <summary>
    /// End-tidal CO2 target, rolled from 45 to 54. CalculateEndTidal moves phys.etco2 toward it,
    /// and ROSC replaces it with 60–89.
    /// </summary>
    private int etco2;
    /// <summary>
    /// Inspiration and expiration times copied into phys once during initialization; nothing in
    /// this class changes them afterwards.
    /// </summary>
    public float iTime = 1.0f;
    public float eTime = 1.0f;

    private float temperature;

    /// <summary>
    /// Local copy of the initial glucose. After initialization, the consciousness logic and the
    /// Dextrose handler work only on phys.glucose.
    /// </summary>
    private float glucose;
    /// <summary>
    /// Systolic and diastolic baselines. Diastolic is derived as systolic minus pulsePressure, both
    /// at initialization and at naloxone reversal.
    /// </summary>
    private int bpSystolic;
    private int bpDiastolic;
    /// <summary>
    /// Systolic divided by a random factor of 3 to 4. CalculateBloodPressure later subtracts
    /// phys.pulsePressure from the live systolic to get the live diastolic.
    /// </summary>
    private int pulsePressure;

    /// <summary>
    /// Baseline pain, 0 in this scenario. Pacing(false) writes it back into patientData and phys
    /// after pacing has raised pain.
    /// </summary>
    [HideInInspector] public int painScale;
    /// <summary>
    /// Keeps its default of 0 and is stored as the "nausea" baseline that CalculateNausea adds drug
    /// effects to.
    /// </summary>
    [HideInInspector] public int nausea;

    public bool soiledAirway;
    /// <summary>
    /// Records which infusions have already been logged, so PumpMedication creates only one start
    /// event for each drug.
    /// </summary>
    private List<string> infusionsList = new List<string>();
    public int sedationLevel;

    // Rhythm vars
    public string currentRhythm = "NSR";
    /// <summary>
    /// Null when the patient has no allergy. Otherwise it holds the allergen, and the oral-intake
    /// roll swaps lobster for chicken when it is "shellfish".
    /// </summary>
    private string allergy;
    /// <summary>
    /// Baseline pulse presence for each site. CalculateBloodPressure copies these into phys when
    /// the pressure is high enough, and forces sites to false as systolic falls.
    /// </summary>
    public bool pulsePresent_Neck { get; set; } = true;
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;

    private int avBlock = 1;
    private int avBlockRatio = 0;
    /// <summary>
    /// Random 1.2–1.9, stored as patientData "lowGlucoseLevel". A phys.glucose at or below it makes
    /// CalculateLOC return Unresponsive.
    /// </summary>
    private float lowGlugoseLevel;
    /// <summary>
    /// Random 2–7. The Adenosine coroutine causes transient asystole only for a metabolized dose
    /// above this value.
    /// </summary>
    public float adenosineThreshold;

    // LOC
    public string LOC = "Alert";
    /// <summary>
    /// Sedation level that drops LOC to Pain (4) and level that makes it Unresponsive (9).
    /// CalculateLOC reads the copies stored in patientData, not these fields.
    /// </summary>
    public float dissociationSedation = 4f;
    public float fullSedation = 9f;

    /// <summary>
    /// Multiplier for analgesic effect in CalculatePain. For example, 2 mg of active morphine
    /// lowers pain by 3 × 2 = 6 points.
    /// </summary>
    public float painMedEffectiveness = 3f; // Scales quarter-dose morphine 
    public float painMedNausea = 1.0f;
    /// <summary>
    /// Multiplier applied to oxygen-device flow rate to give the SpO2 gain, through the
    /// "oxygenEffectiveness" patientData entry.
    /// </summary>
    public float oxygenEffectiveness = 1.0f; //Scales o2 therapies
    public float antiemeticEffectiveness = 5.0f;
    /// <summary>
    /// Blood-pressure rise per unit of phys.ivFluid, capped at 25 mmHg. For example, 1000 units of
    /// fluid × 0.02 adds 20 mmHg.
    /// </summary>
    public float fluidFactor = 0.02f;

    // SpO2
    public int oxygenReserveFactor = 2;
    public int oxygenSatUnresponsive;
    /// <summary>
    /// Starting reserve copied to phys. RhythmTimer moves to the next arrest rhythm only when
    /// phys.oxygenReserve equals exactly 0. At factor 2 with nothing else changing the reserve,
    /// five calls take it from 10 to 0.
    /// </summary>
    public int oxygenReserve = 10;
    public int maxOxygenReserve = 120;
    private bool atropineEffective;

    // Lung sounds
    public string upper_left_inspiration = "normal_inspiration";
    public string upper_right_inspiration = "normal_inspiration";
    public string lower_left_inspiration = "normal_inspiration";
    public string lower_right_inspiration = "normal_inspiration";

    public string upper_left_expiration = "normal_expiration";
    public string upper_right_expiration = "normal_expiration";
    public string lower_left_expiration = "normal_expiration";
    public string lower_right_expiration = "normal_expiration";

    // Dispatch information
    public string dispatchInfo;
    #endregion

    #region Medications Administered
    bool rhythmConverted;
    /// <summary>
    /// Counts IV epinephrine doses taken out of the drug entry in MedicationGiven.
    /// </summary>
    int epiGiven = 0;
    /// <summary>
    /// Incremented once per Defibrillate call, whatever the energy.
    /// </summary>
    int shocksGiven = 0;
    /// <summary>
    /// Running total of Amiodarone currentDose values reported through MedicationGiven.
    /// </summary>
    float antiarrythmicsGiven = 0.0f;
    bool roscAchieved;
    #endregion

    #region Project Specific
    /// <summary>
    /// Time.time of the last counted IV epinephrine dose. A value of 0 means no dose has been
    /// counted yet, which is how the 180-second early-dose check skips the first dose.
    /// </summary>
    float epiTimer;
    /// <summary>
    /// Reset to the current time by every early return in PulseCheck; latePulse is cleared at the
    /// same points.
    /// </summary>
    float pulsecheckTimer;
    /// <summary>
    /// Time.time of the last shock, with 0 meaning none. Defibrillate logs an early-shock event
    /// when the gap is under 100 seconds.
    /// </summary>
    float shockTimer;
    bool latePulse;
    bool lateShock;
    #endregion

    #region Voice and Questions
    /// <summary>
    /// Display-text answers returned by Question, keyed by the question names handled there.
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

    /// <summary>
    /// Spoken-form answers returned by QuestionVoice: phrase tokens separated by "|", the same form
    /// passed to patientVoice.Speak elsewhere in this class.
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
    #endregion

    #region Medications
    /// <summary>
    /// Latest Naloxone currentDose reported by MedicationGiven. CheckNaloxone starts reversal once
    /// it exceeds 0.8 while sedation is below full.
    /// </summary>
    private float naloxoneDose;
    /// <summary>
    /// Starts as the random dose added at initialization and is overwritten by each Fentanyl report
    /// from MedicationGiven.
    /// </summary>
    private float fentanylDose;
    /// <summary>
    /// Recovery state used by CheckNaloxone: 0 not yet reversed, 1 vitals restored and waiting for
    /// Alert, 2 awake, 3 post-waking nausea roll done. EvaluateScenario treats values above 1 as
    /// "the patient woke".
    /// </summary>
    private int naloxoneThresholdMet;
    #endregion

    /// <summary>
    /// Resolves references before InitializeScenario runs. InitializeScenario sets
    /// lifepak.thirdDegreeBlock, so a LifePakApplied must exist in the scene by then.
    /// </summary>
    private void Awake()
    {
        // Physiology must be on the same GameObject; every calculation reads and writes through
        // this reference.
        phys = GetComponent<Physiology>();
        // FindObjectOfType returns the first active LifePakApplied in the scene, or null when
        // there is none.
        lifepak = FindObjectOfType<LifePakApplied>();
    }

    /// <summary>
    /// Call once per patient. It uses Dictionary.Add on phys.patientData and phys.lungSounds, which
    /// throws ArgumentException when a key already exists, so a second call against the same
    /// Physiology fails partway through.
    /// </summary>
    public void InitializeScenario()
    {
        //Sets scenario info
        phys.scenarioName = "ToxicologyOpioidOverdose";
        // Non-generic GetComponent lookup for the IScene implementation on this GameObject; the
        // answers and dispatch text below read from it.
        sceneScript = (IScene)GetComponent(typeof(IScene));

        // Assign allergy dialogues
        string[] inputArray = new string[] {"penicillin", "bees", "morphine", "aspirin", "ibuprofen", "peanuts", "shellfish", "sulfa drugs"};
        // The maximum is exclusive and is set one past the last index, so the roll is 0–8. The
        // value 8 (equal to the length) means no allergy, a 1-in-9 chance.
        int inputRandom = Random.Range(0, inputArray.Length + 1);
        // The no-allergy case leaves allergy null, which the oral-intake roll below relies on when
        // it compares against "shellfish".
        if (inputRandom == inputArray.Length)
        {
            voice_Allergies = "no";
            question_Allergies = "No";
            allergy = null;
        }
        else
        {
            voice_Allergies = "I am allergic to|" + inputArray[inputRandom];
            question_Allergies = "I am allergic to " + inputArray[inputRandom];
            allergy = inputArray[inputRandom];
        }

        // Assign place of occurance
        voice_Location = sceneScript.VoiceLocation(true);
        // Passing true gives the spoken form and false the display form. The same two calls are
        // repeated near the end of this method and overwrite these results with equal values.
        question_Location = sceneScript.VoiceLocation(false);

        // Assign doing when start
        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        question_DoingStart = sceneScript.VoiceDoingStart(false);

        // Assign pain start value
        string[] painStartArray = new string[] { "5", "10", "15", "20", "30", "40" };
        // The result of this roll is replaced by the oral-intake roll that follows before it is
        // read.
        inputRandom = Random.Range(0, painStartArray.Length);

        // Assign patient age
        phys.patientData.Add("patientAge", (float)Random.Range(40, 60));

        // Assign oral intake
        inputRandom = Random.Range(0, 6);
        // The roll is 0–5. Values 0–4 map to fixed drinks and foods and 5 takes the lobster
        // branch. The default strings assigned near the end of this method replace both
        // oral-intake answers.
        if (inputRandom == 0)
        {
            voice_OralIntake = "I drank|coffee|1|hour|ago";
            question_OralIntake = "I drank coffee 1 hour ago";
        }
        else if (inputRandom == 1)
        {
            voice_OralIntake = "I drank|juice|30|minutes|ago";
            question_OralIntake = "I drank juice 30 minutes ago";
        }
        else if (inputRandom == 2)
        {
            voice_OralIntake = "I drank|water|40|5|minutes|ago";
            question_OralIntake = "I drank water 45 minutes ago";
        }
        else if (inputRandom == 3)
        {
            voice_OralIntake = "I ate|salad|1|hour|ago";
            question_OralIntake = "I ate salad 1 hour ago";
        }
        else if (inputRandom == 4)
        {
            voice_OralIntake = "I ate|candy|3|hours|ago";
            question_OralIntake = "I ate candy 3 hours ago";
        }
        else if (allergy != "shellfish")
        {
            // Reached only on roll 5 with an allergy other than shellfish, including the null
            // no-allergy case.
            voice_OralIntake = "I ate|lobster|6|hours|ago";
            question_OralIntake = "I ate lobster 6 hours ago";
        }
        else
        {
            // Allergic to shellfish so generate something else
            voice_OralIntake = "I ate|chicken|6|hours|ago";
            question_OralIntake = "I ate chicken 6 hours ago";
        }

        // Assign medications and history
        inputRandom = Random.Range(0, 6);
        // A roll of 0 or 5 falls to the "no" branch, so 2 of 6 outcomes give no history. The
        // default "no" and "No" answers near the end of the method replace whichever pair this
        // sets.
        if (inputRandom == 1)
        {
            voice_MedicalConditions = "I have|Type I|diabetes";
            question_MedicalConditions = "I have Type I diabetes";

            voice_Medications = "I take|insulin";
            question_Medications = "I take insulin";
        }
        else if (inputRandom == 2)
        {
            voice_MedicalConditions = "I have|Type II|diabetes";
            question_MedicalConditions = "I have Type II diabetes";

            voice_Medications = "I take|metformin";
            question_Medications = "I take metformin";
        }
        else if (inputRandom == 3)
        {
            voice_MedicalConditions = "I have|asthma";
            question_MedicalConditions = "I have asthma";

            voice_Medications = "I take|ventolin";
            question_Medications = "I take ventolin";
        }
        else if (inputRandom == 4)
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

        // Assign Palpation data items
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

        // Assign Inspect data items
        inspectData = new Dictionary<string, string>
        {
            { "male_head", "Skin condition: Pale, cool, clammy. Pupils < 2mm" },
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

            { "male_leg_lower_left", "Skin condition: Pale, cool, clammy, no signs of peripheral edema" },
            { "male_leg_lower_right", "Skin condition: Pale, cool, clammy, no signs of peripheral edema" },

            { "male_foot_left", "Skin condition: Pale, cool, clammy, no signs of peripheral edema" },
            { "male_foot_right", "Skin condition: Pale, cool, clammy, no signs of peripheral edema" },

            { "male_arm_lower_left", "Skin condition: Pale, cool, clammy. Injection marks visible" },
            { "male_arm_lower_right", "Skin condition: Pale, cool, clammy. Injection marks visible" },
            { "male_arm_upper_left", "Skin condition: Pale, cool, clammy. Injection marks visible" },
            { "male_arm_upper_right", "Skin condition: Pale, cool, clammy. Injection marks visible" },

            { "male_hand_left", "Skin condition: Pale, cool, clammy" },
            { "male_hand_right", "Skin condition: Pale, cool, clammy" },
        };

        // Generate specific values
        temperature = Mathf.Round((Random.Range(35.2f, 36.0f) * 10f)) / 10f; // Dermal Temperature
        // Each value is scaled by 10, rounded and divided back, giving one decimal place. For
        // example, a roll of 5.46 becomes 54.6, then 55, then 5.5. A starting glucose of at least
        // 4.0 keeps every hypoglycemia branch in CalculateLOC inactive.
        glucose = Mathf.Round((Random.Range(4f, 7f) * 10f)) / 10f; // Blood Glucose Level
        // The integer overload gives 70–89, which is then stored as a float. The Weigh answers
        // depend on it being a whole number.
        weight = Random.Range(70, 90); // Patient Weight
        // Float overload, so both ends are inclusive.
        lowGlugoseLevel = Random.Range(1.2f, 1.9f);

        // Use default color gradients on clothing, hair, and shoes.
        phys.weight = weight;
        // Three separate calls, so shirt, pants and shoes can each get a different index from the
        // scene.
        phys.intShirt = sceneScript.GetClothing();
        phys.intPants = sceneScript.GetClothing();
        phys.intShoes = sceneScript.GetClothing();

        //Hair
        int[] choices = new int[] { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        // The range 0–8 covers all nine entries of choices, so hair index 1 can never be chosen.
        int choice = Random.Range(0, 9);
        int value = choices[choice];
        phys.intHair = value;

        // Skin
        choice = Random.Range(0, 6);
        // Roll 0–5 over the six listed skin indices.
        choices = new int[] { 4, 5, 6, 7, 8, 9 };
        phys.intSkin = choices[choice];//indoors, each number is a different starting skin color - 6,7,8,9 are mostly covered with clothing

        // Generate Random Vital Signs
        adenosineThreshold = Random.Range(2f, 7f);
        // A starting SpO2 of 24–79 sits below the Unresponsive cutoff of 82 in CalculateLOC, so
        // the patient starts Unresponsive until saturation climbs.
        spo2 = Random.Range(24, 80);
        // 45–54 mmHg end-tidal target.
        etco2 = Random.Range(45, 55);
        painScale = 0;
        // 100–139 bpm. The interpretation chosen below therefore reads sinus tachycardia except
        // when the roll is exactly 100, which gives normal sinus rhythm.
        heartRate = Random.Range(100, 140);
        // 5–7 breaths per minute, the depressed-breathing baseline that naloxone later lifts.
        respRate = Random.Range(5, 8);
        // Systolic is 90–139.
        bpSystolic = Random.Range(90, 140); // e.g. blood pressure 130/90: bpSystolic = 130 bpDiastolic = 90
        // For example, systolic 120 with a divisor of 3.5 gives 34.29, which rounds to 34.
        pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3f, 4f)); // pulsePressure = bpSystolic / a random divisor between 3 and 4
        // Continuing the example, 120 − 34 gives a diastolic of 86.
        bpDiastolic = bpSystolic - pulsePressure; // Calculated HERE

        // These copies seed the live display values. From the first SimulatePhysiology call
        // onward, the Calculate methods overwrite most of them from the patientData baselines
        // written below.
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
        // 70–99, stored in phys for pacing logic outside this class.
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

        // different airway situations
        phys.soiledAirway = soiledAirway;
        // Copies the reserve depletion rate, starting reserve and reserve cap, which
        // CalculateOxygenSaturation and RhythmTimer then work against on phys.
        phys.oxygenReserveFactor = oxygenReserveFactor;
        phys.oxygenReserve = oxygenReserve;
        phys.maxOxygenReserve = maxOxygenReserve;

        // Create patientData array items
        phys.patientData.Add("initialPosition", 1);

        // These entries are the baselines. The Calculate methods add temporary drug deltas to them
        // on each call, so writing a baseline, as CheckNaloxone and GradualHeartRate do, changes
        // the patient lastingly, whereas writing a phys field lasts only until the next
        // recalculation.
        phys.patientData.Add("heartRate", (float)heartRate);
        phys.patientData.Add("respRate", (float)respRate);
        phys.patientData.Add("spo2", (float)spo2);
        phys.patientData.Add("etco2", (float)etco2);
        phys.patientData.Add("glucose", (float)glucose);
        phys.patientData.Add("bpSystolic", (float)bpSystolic);
        phys.patientData.Add("bpDiastolic", (float)bpDiastolic);
        phys.patientData.Add("painScale", (float)painScale);

        // The consciousness thresholds CalculateLOC actually compares against: sedation 4 or more
        // gives Pain, 9 or more gives Unresponsive.
        phys.patientData.Add("dissociationSedation", (float)dissociationSedation);
        phys.patientData.Add("fullSedation", (float)fullSedation);
        phys.patientData.Add("painMedEffectiveness", (float)painMedEffectiveness);
        phys.patientData.Add("oxygenEffectiveness", (float)oxygenEffectiveness);
        // Largest pain reduction NitroSpray can give in CalculatePain, reached at 0.4 of
        // currentDose.
        phys.patientData.Add("nitroRelief", (float)4);
        // The key spelling here is what CalculateLOC reads, regardless of the field name's
        // spelling.
        phys.patientData.Add("lowGlucoseLevel", (float)lowGlugoseLevel);
        phys.patientData.Add("nausea", (float)nausea);
        phys.patientData.Add("painMedNausea", painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness", (float)antiemeticEffectiveness);
        // The lowercase key "fluidfactor" must match the lookup in CalculateBloodPressure.
        phys.patientData.Add("fluidfactor", (float)fluidFactor);

        phys.patientData.Add("breathEffectiveness", (float)10);
        phys.patientData.Add("bvmEffectiveness", (float)10);
        // A literal 82 rather than the oxygenSatUnresponsive field. CalculateLOC makes any
        // phys.spo2 at or below this value Unresponsive.
        phys.patientData.Add("oxygenSatUnresponsive", (float)82);
        phys.patientData.Add("spo2TachycardiaFactor", (float)1);

        // A random 1–39 and a random 70–98 written for other readers; this class does not read
        // either key.
        phys.patientData.Add("oxygenReserveLimit", (float)Random.Range(1, 40));
        phys.patientData.Add("spo2Strength", (float)Random.Range(70, 99));
        phys.patientData.Add("vagalBPDrop", (float)0);
        phys.patientData.Add("vagalPulseDrop", (float)0);
        phys.patientData.Add("peepMultiplier", (float)0);

        // An ETT tube depth at or beyond 25 halves the end-tidal reading in CalculateEndTidal.
        // minTubeDepth is not read in this class.
        phys.patientData.Add("maxTubeDepth", 25f);
        phys.patientData.Add("minTubeDepth", 21f);

        // A live systolic at or below 74 gives Pain and at or below 60 gives Unresponsive. A
        // systolic above 74 also lifts a non-Alert state back toward Alert in CalculateLOC.
        phys.patientData.Add("BPPain", (float)74);
        // Compared with "<=" in CalculateLOC, so a systolic of exactly 60 already counts as
        // Unresponsive.
        phys.patientData.Add("BPUnresponsive", (float)60);

        // ECG Logic
        phys.patientData["svtLimit"] = 200;

        // Breath sounds
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        // Add rather than the indexer, so these keys must not already exist on phys.lungSounds.
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);

        // Lung volume
        phys.lungVolume["lungUpperLeft"] = 100;
        // Indexer assignment, so unlike lungSounds these overwrite any existing value instead of
        // throwing.
        phys.lungVolume["lungUpperRight"] = 100;
        phys.lungVolume["lungLowerLeft"] = 100;
        phys.lungVolume["lungLowerRight"] = 100;

        phys.lungVolume["heart"] = 100;
        phys.lungVolume["stomach"] = 100;

        // Specify vital sign ECGs
        ecgData["NSR"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
        // Strip data is kept as comma-separated text, with one sample carrying a "QRS" suffix.
        // Keep the format exactly as written, since the monitor consumes the string as-is through
        // GetECGData.
        ecgData["SinusTach"] = "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.212,-0.17,-0.03,0.065,0.075,0.068,-0.028,-0.052";
        ecgData["Shock"] = "0.00,0.00,2.00,2.00,2.00,2.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
        ecgData["Agonal"] = "0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04";
        ecgData["AFlutter"] = "0.065,0.075,0.068,-0.028";
        ecgData["PacedBeat"] = "1.5,-1.5,0,-0.037,-0.327,-0.614,-0.752,-0.568,-0.344,-0.136,0.080QRS,0.111,0.131,0.164,0.217,0.273,0.326,0.461,0.498,0.489,0.474,0.399,0.309,0.235,0.162,0.098,0.036,0.018,0.029,0.041,0.033,0.023,-0.003,-0.025,-0.031,-0.031";
        ecgData["cpr"] = "0.034,0.069,0.103,0.143,0.184,0.252,0.340,0.433,0.495,0.535,0.565,0.578,0.591,0.604,0.617,0.630QRS,0.641,0.647,0.641,0.631,0.620,0.590,0.560,0.510,0.280,0.137,0.015,-0.057";
        ecgData["Asystole"] = "0.00,0.00,0.00";

        // Cleared by every rhythm setup here except SVT and Junctional, which leave the previous
        // value.
        lifepak.thirdDegreeBlock = false;

        // Rewrites the NSR entry set above with the same string before the per-lead entries are
        // added.
        ecgData["NSR"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
        // Per-lead entries shared by all rhythms. NSR(), PEA() and the arrest rhythm methods
        // replace them later with their own strings.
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
        // Interval and axis labels are shown as text; they are not computed from the waveform
        // samples.
        ecgData["PR"] = "PR 0.162s";
        ecgData["QRS"] = "QRS 0.084s";
        ecgData["QT"] = "0.360s/0.487s";
        ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";

        // The paced per-lead strings are set only here, so they persist unchanged through every
        // later rhythm change.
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

        // Set interpretations
        if (heartRate <= 60) // Sinus Brad
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus bradycardia\n";
        else if (heartRate <= 100) // Sinus Normal
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
        else if (heartRate > 100) // Sinus Tach
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus tachycardia\n";
        // Interpretation1 was chosen just above from the scenario heartRate at this moment. With
        // the 100–139 roll, the bradycardia branch can be reached only if this setup code is moved
        // after a heart-rate change.
        ecgData["Interpretation2"] = "";

        // Assign default voice variables
        voice_WhatHappened = "I|don't know";
        // These defaults run after the random medication, history, oral-intake and activity picks
        // above, so those answers end up as the neutral strings here. The allergy answers are not
        // reassigned and keep their random value.
        voice_Symptoms = "I feel|sick";
        voice_SymptomsStart = "I|don't know";
        voice_Medications = "no";
        voice_MedicalConditions = "no";
        voice_OralIntake = "I|don't know";
        voice_Location = sceneScript.VoiceLocation(true);
        voice_Person = "my|name is|Greg";
        voice_DoingStart = "I|don't know";
        voice_PainStart = "I have|no|pain";
        voice_BetterWorse = "nothing";
        voice_Radiate = "no";
        voice_DescribePain = "I have|no|pain";

        // Assign default question variables
        question_WhatHappened = "I don't know";
        // Display counterparts of the voice defaults; they likewise override the random
        // medication, history and oral-intake text chosen earlier.
        question_Symptoms = "I feel sick";
        question_SymptomsStart = "I don't know";
        question_Medications = "No";
        question_MedicalConditions = "No";
        question_OralIntake = "I don't know";
        question_Location = sceneScript.VoiceLocation(false);
        question_Person = "My name is Greg";
        question_DoingStart = "I don't know";
        question_PainStart = "I have no pain";
        question_BetterWorse = "Nothing";
        question_Radiate = "No";
        question_DescribePain = "I have no pain";

        // Assign dispatch information
        dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\n" +
        "Type: UNCONSCIOUS / FAINTING - NOT EFFECTIVE BREATHING\n" +
        "Subtype: ALS-HOT\n" +
        "XStreet1: " + sceneScript.xStreet1 + "\n" +
        "XStreet2: " + sceneScript.xStreet2 + "\n" +
        "Assigned Units: 1\n\n" +
        phys.patientData["patientAge"].ToString() + "-year-old, Male, Not Conscious, Breathing NOT Effective\n" +
        "Patient is NOT ALERT\n" +
        "Patient NOT BREATHING NORMALLY\n" +
        "Unknown extent of injuries";

        // Assign medications to patient profile here, with dose and pharmokinetics
        // All drug doses are factored in milligrams
        fentanylDose = Random.Range(0.4f, 0.8f);
        // Registers the drug with phys; the sedation, pain and naloxone logic then reads it back
        // from phys.drugsList as a Drug named "Fentanyl".
        phys.AddMedication("Fentanyl", fentanylDose);

        // Initial states
        sedationLevel = 9;
    }

    #region Pass Statements
    public string GetECGData(string ecgRhythm)
    {
        // Direct indexer, so an unknown rhythm or lead name throws KeyNotFoundException instead of
        // returning empty.
        return ecgData[ecgRhythm];
    }
    /// <summary>
    /// Returns the scenario-level floor field, not phys.LOC. CalculateLOC calls this to cap how
    /// alert the patient can become.
    /// </summary>
    public string GetLOC()
    {
        return LOC;
    }
    /// <summary>
    /// Returns the text built during initialization; it is null before InitializeScenario runs.
    /// </summary>
    public string GetDispatch()
    {
        return dispatchInfo;
    }
    /// <summary>
    /// The integer baseline widened to float; CalculateEndTidal rounds it back to an integer before
    /// using it as a target.
    /// </summary>
    public float GetETCO2()
    {
        return etco2;
    }
    #endregion

    #region Return Strings
    public string Question(string theQuestion)
    {
        // Plain sequential string comparisons. Any unmatched question returns null, so callers
        // must handle null.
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
        // Answered live from the system clock's weekday name, e.g. "Tuesday", not from stored
        // scenario data.
        if (theQuestion == "Time")
            return System.DateTime.Now.DayOfWeek.ToString();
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
            return "I weigh " + weight.ToString();
        }
        // patientAge is stored as a float of 40–59 and prints as a plain integer such as "47".
        if (theQuestion == "HowOld")
            return "I am " + phys.patientData["patientAge"].ToString() + " years old";

        return null;
    }
    public string QuestionVoice(string theQuestion)
    {
        if (theQuestion == "WhatHappened")
            return voice_WhatHappened;
        if (theQuestion == "Symptoms")
            return voice_Symptoms;
        if (theQuestion == "SymptomsStart")
            return voice_SymptomsStart;
        if (theQuestion == "Allergies")
            return voice_Allergies;
        if (theQuestion == "Medications")
            return voice_Medications;
        if (theQuestion == "MedicalConditions")
            return voice_MedicalConditions;
        if (theQuestion == "OralIntake")
            return voice_OralIntake;
        if (theQuestion == "Location")
            return voice_Location;
        if (theQuestion == "Person")
            return voice_Person;
        if (theQuestion == "Time")
            return System.DateTime.Now.DayOfWeek.ToString();
        if (theQuestion == "DoingStart")
            return voice_DoingStart;
        if (theQuestion == "PainStart")
            return voice_PainStart;
        if (theQuestion == "BetterWorse")
            return voice_BetterWorse;
        if (theQuestion == "Radiate")
            return voice_Radiate;
        if (theQuestion == "DescribePain")
            return voice_DescribePain;
        // Builds spoken tokens from the digits of weight. 82 becomes "80|2" and 70 becomes "70".
        // For three digits, 156 gives "1|hundred|50|6", 115 gives "1|hundred|15", and 105 gives
        // "1|hundred|5".
        if (theQuestion == "Weigh")
        { // e.g. 156
            string weightVoice = "";
            string weightStr = weight.ToString();
            string str = "";

            // Only string lengths 1 to 3 are handled. A weight string with a decimal point matches
            // no branch and leaves weightVoice empty.
            if (weightStr.Length == 3)
            {
                string a = "";
                // The ones digit is spoken separately only when it is non-zero and the tens digit
                // is not 1; the teens are spoken as one token by the branch below.
                if (weightStr.Substring(2, 1) != "0" && weightStr.Substring(1, 1) != "1")
                {
                    str = "|" + weightStr.Substring(2, 1);
                }
                // A tens digit from 2 to 9 becomes a round-ten token such as "50". A 0 adds
                // nothing, and a 1 is handled next.
                if (weightStr.Substring(1, 1) != "0" && weightStr.Substring(1, 1) != "1")
                {
                    a = "|" + weightStr.Substring(1, 1) + "0";
                }
                else if (weightStr.Substring(1, 1) == "1")
                {
                    // A tens digit of 1 takes the last two digits together, e.g. "15", so the ones
                    // digit was skipped above.
                    a = "|" + weightStr.Substring(1, 2);
                }
                weightVoice = weightStr.Substring(0, 1) + "|hundred" + a + str;
            }
            else if (weightStr.Length == 2)
            {
                // 2 30
                if (weightStr.Substring(1, 1) != "0")
                {
                    str = "|" + weightStr.Substring(1, 1);
                }
                // Tens token followed by an optional ones token. 87 gives "80|7", while 80 gives
                // "80" on its own.
                weightVoice = weightStr.Substring(0, 1) + "0" + str;
            }
            else if (weightStr.Length == 1)
            {
                // e.g. 5
                weightVoice = weightStr;
            }

            return "I|weigh|" + weightVoice + "|kilograms";
        }
        // Spells the age with the same tens-and-ones rule as the two-digit weight branch. 47 gives
        // "I|am|40|7|years|old". Lengths other than 1 or 2 leave the age token empty.
        if (theQuestion == "HowOld")
        {
            string age = "";
            string phys1 = phys.patientData["patientAge"].ToString();
            string str = "";

            if (phys1.Length == 2)
            {
                if (phys1.Substring(1, 1) != "0")
                {
                    str = "|" + phys1.Substring(1, 1);
                }
                age = phys1.Substring(0, 1) + "0" + str;
            }
            else if (phys1.Length == 1)
            {
                age = phys1;
            }


            return "I|am|" + age + "|years|old";
        }

        return null;
    }
    #endregion

    #region Simulate Physiology
    /// <summary>
    /// Order matters. Heart rate runs first because blood pressure and respiration zero themselves
    /// when phys.heartRate is 0. LOC runs after blood pressure and SpO2 because it reads their
    /// fresh values. CheckNaloxone runs last so it sees the sedation level just computed, and its
    /// baseline changes take effect on the next call.
    /// </summary>
    public void SimulatePhysiology()
    {
        // Writes phys.heartRate, which blood pressure and respiration check for the value 0
        // (arrest).
        CalculateHeartRate();
        CalculateRespRate();
        CalculateBloodPressure();
        CalculateOxygenSaturation();
        CalculateEndTidal();
        // Also computes phys.sedationLevel, which CheckNaloxone later in this same pass requires
        // to be below full sedation.
        CalculateLOC();
        CalculateParalyzed();
        CalculateRhythm();
        CalculatePain();
        CalculateNausea();
        // Each state change here writes baselines only, so the vitals it sets appear on the next
        // SimulatePhysiology call.
        CheckNaloxone();
    }
    /// <summary>
    /// Lowers the heart-rate baseline in steps and stops at targetHeartRate. If the current rate is
    /// already at or below the target, the first step simply sets it to the target, which can raise
    /// it.
    /// </summary>
    IEnumerator GradualHeartRate(int targetHeartRate)
    {
        // Step the heart rate towards the target in small random decrements

        while (true)
        {
            // The integer overload gives a 4–9 second wait between steps.
            yield return new WaitForSeconds(Random.Range(4, 10));

            // A step of 0–8 bpm; a 0 roll skips the change for that interval.
            int randomHRDecrement = Random.Range(0, 9);

            // If we don't double check then it could potentially go into the negatives :D
            if (heartRate - randomHRDecrement > targetHeartRate)
            {
                // Both the baseline and the live value are updated, so the step shows immediately
                // and survives the next CalculateHeartRate. For example, 130 bpm minus a step of 6
                // gives 124.
                heartRate -= randomHRDecrement;
                phys.patientData["heartRate"] = (float)heartRate;
                phys.heartRate = heartRate;
            }
            else
            {
                // Snapping to the target when the next step would reach or pass it ends the loop
                // exactly at the target. StopAllCoroutines in NSR, PEA or SVT can also end it
                // early.
                heartRate = targetHeartRate;
                phys.patientData["heartRate"] = (float)heartRate;
                phys.heartRate = heartRate;
                break;
            }
        }
    }

    /// <summary>
    /// Advances naloxoneThresholdMet by at most one stage per call, so reversal, waking and the
    /// nausea roll happen on three separate simulation ticks at the earliest.
    /// </summary>
    void CheckNaloxone()
    {
        // Check naloxone status, animate patient and breaths after time passes
        if (naloxoneThresholdMet == 0 && naloxoneDose > 0.8f && phys.sedationLevel < fullSedation)
        {
            // Requires a single reported Naloxone currentDose above 0.8 and a computed sedation
            // below 9. Moving to state 1 makes the restored vitals below apply only once.
            naloxoneThresholdMet = 1;

            // Vitals
            spo2 = Random.Range(95, 100);
            // Updating both the spo2 field and the baseline matters, because without a BVM
            // CalculateOxygenSaturation resets the baseline from the field on every call. The roll
            // is 95–99.
            phys.patientData["spo2"] = spo2;

            // A rate of 10–16 written to the field, the baseline and the live value, so a later
            // paralysis saves and restores this recovered rate.
            respRate = Random.Range(10, 17);
            phys.patientData["respRate"] = respRate;
            phys.respRate = respRate;

            // The new systolic of 90–119 and its derived diastolic replace the depressed
            // baselines; phys.pulsePressure changes too, which alters every later diastolic
            // calculation.
            bpSystolic = Random.Range(90, 120); // e.g. blood pressure 130/90: bpSystolic = 130 bpDiastolic = 90
            pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3f, 4f)); // pulsePressure = bpSystolic / a random divisor between 3 and 4
            bpDiastolic = bpSystolic - pulsePressure;
            phys.bpSystolic = bpSystolic;
            phys.bpDiastolic = bpDiastolic;
            phys.pulsePressure = pulsePressure;
            phys.patientData["bpSystolic"] = (float)bpSystolic;
            phys.patientData["bpDiastolic"] = (float)bpDiastolic;

            // Heart rate falls gradually to a random 80–99 instead of jumping, through the
            // coroutine on this component.
            StartCoroutine(GradualHeartRate(Random.Range(80, 100)));
        }
        else if (naloxoneThresholdMet == 1 && phys.LOC == "Alert")
        {
            // Reached on a later call, once CalculateLOC has computed Alert, which requires
            // sedation under 4, systolic above 74 and SpO2 above 82.
            phys.aud.PlayOneShot(phys.clip_Myeh);
            phys.NewEvent("Patient: Awake", "Awake");
            // Moving to state 2 keeps the waking sound, event and animation from repeating, and
            // marks the patient as awake for EvaluateScenario's history check.
            naloxoneThresholdMet = 2;

            // Animate back to springingUp or Base Pose
            if(Random.Range(0, 10) > 5)
            {
                // A roll of 0–9 above 5 (6–9) picks this animation, a 40% chance; otherwise the
                // supine pose plays.
                phys.anim.SetTrigger("SpringUpTrigger");
            }
            else
            {
                phys.anim.Play("Supine Look");
            }

            // Replaces the whole exam tables with normal findings, so injection marks and the
            // small-pupil finding are no longer shown after waking, and any CPR chest text is
            // discarded.
            palpateData = new Dictionary<string, string>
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
                { "male_hand_right", "No signs of trauma" },
            };

            // Assign Inspect data items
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
                { "male_hand_right", "Unremarkable" },
            };
        }
        else if(naloxoneThresholdMet == 2)
        {
            // Moving to state 3 makes this the last stage; later calls match no branch.
            naloxoneThresholdMet = 3;

            // Nausea after resuscitation at a 40% chance
            if (Random.Range(0, 10) > 5)
            {
                // A roll of 6–9 out of 0–9 sets live nausea to 10, a 40% chance. CalculateNausea
                // recomputes phys.nausea from its baseline on each call.
                phys.nausea = 10; // Trigger promptly
            }
        }
    }

    /// <summary>
    /// Sums drug deltas onto the patientData heart-rate baseline and clamps the result to 0–240.
    /// Only one branch applies to each drug entry, and several entries add together.
    /// </summary>
    void CalculateHeartRate()
    {
        //A variable to handle temporary changes to heartrate
        float tempHeartRate = 0f;

        // Look for med effectiveness
        foreach (Drug drug in phys.drugsList)
        {
            // IV epinephrine adds 1000 × currentDose, capped at 15. For pump epinephrine,
            // currentDose is compared with tiered thresholds of k × weight / 6 and adds (160 −
            // baseline) / n. At 80 kg, a dose of 0.00253 or more reaches the top tier, so a 120
            // baseline gains the full 40 bpm.
            if (drug.drugName == "Epinephrine" && drug.route == "IV")
            {
                // For example, 0.005 mg still active adds 5 bpm, while 0.5 mg is capped at 15 bpm.
                float strength = Mathf.Clamp(drug.currentDose * 1000.0f, 0.0f, 15.0f);
                tempHeartRate += strength;
            }
            else if (drug.drugName == "Epinephrine" && drug.route == "Pump")
            {
                // Based here on 0.001 mg/kg/min IV "Pumps"
                // Based here specifically on a 50ml 1000ug/ml 6kg dose
                if (drug.currentDose >= (0.00019f * weight) / 6)
                    tempHeartRate += (float)(160 - phys.patientData["heartRate"]);
                else if (drug.currentDose >= (0.00014f * weight) / 6)
                    tempHeartRate += (float)(160 - phys.patientData["heartRate"]) / 2;
                else if (drug.currentDose >= (0.00012f * weight) / 6)
                    tempHeartRate += (float)(160 - phys.patientData["heartRate"]) / 3;
                else if (drug.currentDose >= (0.00011f * weight) / 6)
                    tempHeartRate += (float)(160 - phys.patientData["heartRate"]) / 4;
                else if (drug.currentDose >= (0.00009f * weight) / 6)
                    tempHeartRate += (float)(160 - phys.patientData["heartRate"]) / 5;
                else if (drug.currentDose >= (0.00008f * weight) / 6)
                    tempHeartRate += (float)(160 - phys.patientData["heartRate"]) / 6;
                else if (drug.currentDose >= (0.00006f * weight) / 6)
                    tempHeartRate += (float)(160 - phys.patientData["heartRate"]) / 7;
                else if (drug.currentDose >= (0.00004f * weight) / 6)
                    tempHeartRate += (float)(160 - phys.patientData["heartRate"]) / 8;
                else if (drug.currentDose >= (0.00002f * weight) / 6)
                    tempHeartRate += (float)(160 - phys.patientData["heartRate"]) / 9;
                else if (drug.currentDose >= (0.00001f * weight) / 6)
                    tempHeartRate += (float)(160 - phys.patientData["heartRate"]) / 10;
            }
            else if (drug.drugName == "Norepinephrine" && drug.route == "Pump")
            {
                // mg/min if pushed via IV pump * (1/6)
                float pump = drug.currentDose/weight * 6;

                // pump is currentDose / weight × 6. At 80 kg, a 0.01 dose gives 0.00075, which
                // falls in the +5 band.
                if (pump < 0.0003)
                {
                    tempHeartRate -= 3;
                }
                // Values from 0.0003 up to 0.0005 match none of these checks and leave the heart
                // rate unchanged.
                if (pump >= 0.0005 && pump < 0.001f)
                    tempHeartRate += 5;
                if (pump >= 0.001f)
                    tempHeartRate += 10;
            }
            else if (drug.drugName == "Dopamine" && drug.route == "Pump")
            {
                // Proportional pull toward 160 with no cap of its own. For example, 0.05 at 80 kg
                // gives 0.05 × 6 / 80 × 22.8 = 0.0855, so a 120 baseline gains 40 × 0.0855 ≈ 3.4
                // bpm. Large doses can pass 160 up to the final clamp of 240.
                tempHeartRate += ((float)(160 - phys.patientData["heartRate"]) * (drug.currentDose * 6 / weight * 22.8f));
            }

            // Else if, to prevent stacking
            // Albuterol
            else if (drug.drugName == "Salbutamol" || drug.drugName == "Albuterol")
            {
                // Dose is capped at 1 before scaling, so the largest effect is 30% of the gap to
                // 160. A 120 baseline gains at most 12 bpm.
                tempHeartRate += ((float)(160 - phys.patientData["heartRate"]) * (Mathf.Clamp(drug.currentDose, 0f, 1f) * 0.3f));
            }
            // Benzodiazepenes
            else if (drug.drugName == "Lorazepam")
            {
                // The two dose tiers subtract the same amount, a tenth of the baseline capped at
                // 5. A 120 baseline loses 5 bpm for any dose of 0.8 or more, and doses below 0.8
                // have no effect.
                if (drug.currentDose >= 1.8f)
                {
                    tempHeartRate -= Mathf.Clamp((phys.patientData["heartRate"]) / 10, 0f, 5f);
                }
                else if (drug.currentDose >= 0.8f)
                {
                    tempHeartRate -= Mathf.Clamp((phys.patientData["heartRate"]) / 10, 0f, 5f);
                }
            }
        }

        // Special statements
        tempHeartRate -= phys.patientData["vagalPulseDrop"];

        // Assign heartRate
        if (phys.heartRate != 0 && phys.currentRhythm != "PEA")
        {
            // Skipped when the live rate is 0 or the rhythm is PEA, so arrest rhythms that zero
            // phys.heartRate are not revived by drug effects here.
            phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + tempHeartRate), 0, 240);
        }
    }
    /// <summary>
    /// Builds the live systolic from its baseline plus drug, fluid and vagal deltas, clamped to
    /// 0–220, and derives the diastolic from the fixed pulse pressure. It then zeroes both during
    /// arrest and sets which pulse sites can be felt.
    /// </summary>
    void CalculateBloodPressure()
    {
        //A variable to handle temporary changes to blood pressure
        float tempBP = 0f;

        //Look for med effectiveness
        foreach (Drug drug in phys.drugsList)
        {
            // Each morphine entry lowers systolic by 2.2 per active milligram, after naloxone
            // cancels ten times its own currentDose.
            if (drug.drugName == "Morphine")
            {
                float morphStrength = drug.currentDose;
                foreach (Drug naloxone in phys.drugsList)
                {
                    if (naloxone.drugName == "Naloxone")
                    {
                        // For example, 5 mg morphine with 0.4 naloxone leaves 5 − 4 = 1 mg, a drop
                        // of 2.2 mmHg. Clamping keeps the strength between 0 and the morphine
                        // dose.
                        morphStrength = Mathf.Clamp(morphStrength - (naloxone.currentDose * 10f), 0f, drug.currentDose);
                    }
                }

                // Midazolam below lowers systolic by half its currentDose. Albuterol raises it by
                // a quarter of the gap to 220 at any dose, e.g. 25 mmHg from a 120 baseline.
                tempBP -= (morphStrength * 2.2f);
            }
            else if (drug.drugName == "NitroSpray")
            {
                // The drop is 80 × currentDose, so a currentDose of 0.4 removes 32 mmHg.
                float strength = drug.currentDose * 80; // 400ug = 1.0f
                tempBP -= (strength);
            }
            else if (drug.drugName == "Midazolam")
                tempBP -= (drug.currentDose / 2);
            else if (drug.drugName == "Salbutamol" || drug.drugName == "Albuterol") // Approximate
                tempBP += (float)((220 - phys.patientData["bpSystolic"]) / 4);
            else if (drug.drugName == "Lorazepam")
            {
                // The two lorazepam tiers add together. With a 120 baseline, a dose of 1.8 or more
                // subtracts min(12, 6) + min(12, 10) = 16 mmHg, and a dose from 0.8 to 1.8
                // subtracts 6.
                if (drug.currentDose >= 0.8f)
                {
                    tempBP -= Mathf.Clamp((float)(phys.patientData["bpSystolic"]) / 10, 0f, 6f);
                }
                if(drug.currentDose >= 1.8f)
                {
                    tempBP -= Mathf.Clamp((float)(phys.patientData["bpSystolic"]) / 10, 0f, 10f);
                }
            }
            else if (drug.drugName == "Epinephrine" && drug.route == "IV")
            {
                // The lift is 2000 × dose, capped at the gap to 170 but never above 102. With a
                // 120 baseline, 0.5 mg is limited to +50; with a 68 baseline the cap is 102.
                float strength = Mathf.Clamp(drug.currentDose * 2000, 0.0f, Mathf.Clamp(170f - phys.patientData["bpSystolic"], 0f, 102f)); // Want to favour epi at low doses since most people will skip >= 2mg with their brain, so somewhat simulate the 1mg dose having a more profound effect than the 0.5
                // The pump-epinephrine tiers below use the same thresholds as in
                // CalculateHeartRate but pull toward 220, so with a 120 baseline the top tier adds
                // the full 100 mmHg.
                tempBP += strength;
            }
            // Give a similar BP lift response to HR based on pump concentration instead
            else if (drug.drugName == "Epinephrine" && drug.route == "Pump")
            {
                // Based here on 0.001 mg/kg/min IV "Pumps"
                // Based here specifically on a 50ml 1000ug/ml 6kg dose
                if (drug.currentDose >= (0.00019f * weight) / 6)
                    tempBP += (float)(220 - phys.patientData["bpSystolic"]);
                else if (drug.currentDose >= (0.00014f * weight) / 6)
                    tempBP += (float)(220 - phys.patientData["bpSystolic"]) / 2;
                else if (drug.currentDose >= (0.00012f * weight) / 6)
                    tempBP += (float)(220 - phys.patientData["bpSystolic"]) / 3;
                else if (drug.currentDose >= (0.00011f * weight) / 6)
                    tempBP += (float)(220 - phys.patientData["bpSystolic"]) / 4;
                else if (drug.currentDose >= (0.00009f * weight) / 6)
                    tempBP += (float)(220 - phys.patientData["bpSystolic"]) / 5;
                else if (drug.currentDose >= (0.00008f * weight) / 6)
                    tempBP += (float)(220 - phys.patientData["bpSystolic"]) / 6;
                else if (drug.currentDose >= (0.00006f * weight) / 6)
                    tempBP += (float)(220 - phys.patientData["bpSystolic"]) / 7;
                else if (drug.currentDose >= (0.00004f * weight) / 6)
                    tempBP += (float)(220 - phys.patientData["bpSystolic"]) / 8;
                else if (drug.currentDose >= (0.00002f * weight) / 6)
                    tempBP += (float)(220 - phys.patientData["bpSystolic"]) / 9;
                else if (drug.currentDose >= (0.00001f * weight) / 6)
                    tempBP += (float)(220 - phys.patientData["bpSystolic"]) / 10;
            }
            else if (drug.drugName == "Norepinephrine" && drug.route == "Pump")
            {
                // mg/min if pushed via IV pump * (1/6) * an equation
                tempBP += (float)(220f - phys.patientData["bpSystolic"]) * ((drug.currentDose/weight) * 4699);
            }
            else if (drug.drugName == "Dopamine" && drug.route == "Pump")
            {
                // Dopamine: 0.05 at 80 kg gives 0.05 × 6 / 80 × 6 = 0.0225, about +2 mmHg from a
                // 120 baseline. Norepinephrine above uses dose / weight × 4699, so 0.01 at 80 kg
                // gives about +59.
                tempBP += (float)(220f - phys.patientData["bpSystolic"]) * (drug.currentDose * 6 / weight * 6);
            }
        }

        // Check hydration state
        if (phys.ivFluid > 0)
        {
            // Capped at 25 mmHg however much fluid is given; the "fluidfactor" key is the
            // lowercase one written at initialization.
            tempBP += Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"], 0, 25);
        }

        // Special statements
        tempBP -= phys.patientData["vagalBPDrop"];

        // Assigning values to phys.bpSystolic and phys.bpDiastolic
        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp((float)phys.patientData["bpSystolic"] + tempBP, 0, 220));
        // Uses phys.pulsePressure, set at initialization or at naloxone reversal. For example, a
        // systolic of 60 with a pulse pressure of 34 gives 26, and a systolic below the pulse
        // pressure gives 0.
        phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure, 0, phys.bpSystolic);

        // If HR is 0 then just force bpSys and Dia to 0
        if (phys.heartRate == 0)
        {
            // Arrest overrides any drug or fluid lift, so pressure reads 0 whenever the heart rate
            // is 0.
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        // Calculate pulses
        if (phys.bpSystolic >= 90)
        {
            // At 90 or above every site takes its baseline property value; the lower tiers below
            // only ever remove sites.
            phys.pulsePresent_WristLeft = pulsePresent_WristLeft;
            phys.pulsePresent_WristRight = pulsePresent_WristRight;
            phys.pulsePresent_LegUpperLeft = pulsePresent_LegUpperLeft;
            phys.pulsePresent_LegUpperRight = pulsePresent_LegUpperRight;
            phys.pulsePresent_FootLeft = pulsePresent_FootLeft;
            phys.pulsePresent_FootRight = pulsePresent_FootRight;
            phys.pulsePresent_Neck = pulsePresent_Neck;
        }
        // The checks are separate ifs in falling order, so a low pressure passes through every
        // tier it meets, and each tier's removals build on the previous ones.
        if (phys.bpSystolic < 90)
        {
            // Below 90, the radial and pedal pulses are lost while the carotid and femoral pulses
            // keep their baselines.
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
            // Below 70, the femoral pulses are lost as well. For example, a systolic of 65 leaves
            // only the neck pulse.
            phys.pulsePresent_Neck = pulsePresent_Neck;
            phys.pulsePresent_LegUpperLeft = false;
            phys.pulsePresent_LegUpperRight = false;
        }
        if (phys.bpSystolic < 60)
        {
            // Below 60, even the carotid pulse is lost, so no site reports a pulse.
            phys.pulsePresent_Neck = false;
        }

        // Check the tourniquet
        phys.Tourniquet();
    }
    void CalculateOxygenSaturation()
    {
        //A variable to handle temporary changes to spo2
        float tempOxy = 0f;

        // Check O2 Therapies
        if (phys.appliedItems.ContainsKey("nrb"))
        {
            // Oxygen devices are checked in priority order, and only the first one found counts:
            // non-rebreather flow unlimited, nasal cannula capped at 6, nebulizer capped at 10,
            // each times oxygenEffectiveness.
            tempOxy = (phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"]);
        }
        else if (phys.appliedItems.ContainsKey("nasal_cannula"))
        {
            tempOxy = Mathf.Clamp(phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0, 6) * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nebulizer"))
        {
            tempOxy = Mathf.Clamp(phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0, 10) * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("cpap") == false && phys.appliedItems.ContainsKey("bvm") == true)
        {
            // Test to see if breathing is sufficient or not
            if (phys.actualRespRate >= 9)
            {
                // With a BVM and no CPAP, an actual rate of 9 or more raises the stored baseline
                // by 1–19 points on each call, capped at 100. The increase builds up over calls
                // because it is written back into patientData.
                phys.patientData["spo2"] = Mathf.Clamp(phys.patientData["spo2"] + (float)Random.Range(1, 20), 0f, 100f); 
            }
            else
            {
                // Inadequate ventilation through the BVM drops the baseline straight back to the
                // unassisted scenario value.
                phys.patientData["spo2"] = spo2;
            }
        }

        // Without a BVM the baseline is reset on every call. With a non-rebreather, cannula or
        // nebulizer plus a BVM, the baseline is left as it was, because those devices take the
        // branch above.
        if (!(phys.appliedItems.ContainsKey("bvm")))
        {
            phys.patientData["spo2"] = spo2;
        }

        // Resp/cardiac arrest
        if (phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            // The condition reads as "no continuous CPR, or continuous CPR that is paused",
            // because && binds tighter than ||. During arrest without effective compressions,
            // breath effectiveness is zeroed.
            if (!phys.appliedItems.ContainsKey("cpr_continuous") || phys.appliedItems.ContainsKey("cpr_continuous") && phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause == true)
            {
                phys.breathEffectiveness = 0;
            }
        }

        // Take away from oxygen reserve based on condition
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            // 30:2 CPR halves the drain; with the default factor of 2, integer division gives 1
            // per call.
            phys.oxygenReserve -= (phys.oxygenReserveFactor / 2);
        }
        else
        {
            // Every other call takes the full factor, including while the patient is breathing
            // normally, so the reserve falls steadily from the start of the scenario.
            phys.oxygenReserve -= phys.oxygenReserveFactor;
        }

        // Assign spO2
        int oneTothrity = Random.Range(1, 10);

        // The displayed SpO2 moves toward the clamped target by at most 1–9 points per call. For
        // example, 60 with a target of 99 and a step of 5 gives 65.
        phys.spo2 = Mathf.MoveTowards(phys.spo2, Mathf.Round(Mathf.Clamp((float)phys.patientData["spo2"] + tempOxy, 0f, 100f)), oneTothrity);
    }

    void CalculateLOC()
    {
        // Add sedation for rendering purpuses
        string retValStr = phys.LOC;

        // Medication check
        int retValSed = 0;
        // Sedation points are summed over all sedating drugs without a total clamp, so
        // combinations can pass 10. The total is stored in phys.sedationLevel before the LOC
        // checks below read it.
        foreach (Drug drug in phys.drugsList)
        {
            // Each naloxone entry cancels half its currentDose of fentanyl.
            if (drug.drugName == "Fentanyl")
            {
                float fentanylStrengh = drug.currentDose;
                foreach (Drug naloxone in phys.drugsList)
                {
                    if (naloxone.drugName == "Naloxone")
                    {
                        // For example, 0.4 fentanyl with 0.4 naloxone leaves 0.2.
                        fentanylStrengh = Mathf.Clamp(fentanylStrengh - (naloxone.currentDose / 2), 0f, drug.currentDose);
                    }
                }

                // Continuing the example, 0.2 / 0.05 gives 4 points, which is still enough for
                // Pain. With 0.8 naloxone the fentanyl is fully cancelled and gives 0 points.
                retValSed += Mathf.Clamp((Mathf.RoundToInt(fentanylStrengh / 0.05f)), 0, 10);
            }
            else if (drug.drugName == "Morphine")
            {
                float morphStrength = drug.currentDose;
                foreach (Drug naloxone in phys.drugsList)
                {
                    if (naloxone.drugName == "Naloxone")
                    {
                        // Naloxone cancels 35 times its currentDose of morphine for sedation, much
                        // more strongly than for fentanyl.
                        morphStrength = Mathf.Clamp(morphStrength - (naloxone.currentDose * 35f), 0f, drug.currentDose);
                    }
                }

                // One point per 3 mg, capped at 10. For example, 10 mg gives 3.33, which rounds to
                // 3.
                retValSed += Mathf.Clamp((Mathf.RoundToInt(morphStrength / 3f)), 0, 10);
            }
            else if (drug.drugName == "Ketamine")
            {
                // At 80 kg, more than 56 mg gives 10 points (Unresponsive) and more than 40 mg
                // gives 4 (Pain). Doses of 40 mg or less add nothing.
                if (drug.currentDose > 0.7 * weight)
                {
                    retValSed += 10;
                }
                else if (drug.currentDose > 0.5 * weight)
                {
                    retValSed += 4;
                }
            }
            else if (drug.drugName == "Midazolam")
            {
                // 1:1
                retValSed += Mathf.Clamp((Mathf.RoundToInt(drug.currentDose)), 0, 10);
            }
            else if (drug.drugName == "Haloperidol")
            {
                // Half a point per milligram, rounded and capped at 3, so haloperidol alone cannot
                // reach the Pain threshold of 4.
                retValSed += Mathf.Clamp((Mathf.RoundToInt(drug.currentDose / 2)), 0, 3);
            }
        }

        //Assign sed value
        phys.sedationLevel = retValSed;

        // HIGH SYS LOC Alert
        if (retValStr != "Alert")
        {
            // Every check below can overwrite retValStr, and the more severe groups run later, so
            // the most severe matching state wins. This first check only restores Alert, from
            // normal glucose or a systolic above 74.
            if (phys.glucose >= 3.5)
            {
                retValStr = "Alert";
            }
            else if (phys.bpSystolic > phys.patientData["BPPain"])
            {
                retValStr = "Alert";
            }
        }

        // Hypoglycemia check Verbal
        if (retValStr != "Verbal" && phys.glucose < 3.5 && phys.glucose >= 2.5)
        {
            // Glucose from 2.5 up to (but not including) 3.5 gives Verbal, even if the check above
            // had just set Alert.
            retValStr = "Verbal";
        }

        if (retValStr != "Pain")
        {
            // Dissoacitive Sedation: Bad for patient with impending or current failed airway
            if (phys.sedationLevel >= phys.patientData["dissociationSedation"])    // Dissociative Sedation test
            {
                // A sedation of 4 or more takes priority over the glucose and pressure reasons for
                // Pain, because the checks form an else-if chain.
                retValStr = "Pain";
            }
            // Hypoglycemia check Pain
            else if (phys.glucose < 2.5 && phys.glucose >= 2.0)
            {
                retValStr = "Pain";
            }
            //Low (Systolic) BP check w/ LOC light
            else if (phys.bpSystolic <= phys.patientData["BPPain"])
            {
                // A systolic at or below 74 gives Pain, the counterpart of the above-74 restore to
                // Alert.
                retValStr = "Pain";
            }
        }

        if (retValStr != "Unresponsive")
        {
            // Hypoglycemia check
            if (phys.glucose < 2.0)
            {
                // Any one of these makes the patient Unresponsive: glucose below 2.0, sedation of
                // 9 or more, glucose at or below the random low threshold, systolic at or below
                // 60, or SpO2 at or below 82.
                retValStr = "Unresponsive";
            }
            // Full sedation: Bad for all scenarios
            else if (phys.sedationLevel >= phys.patientData["fullSedation"])   // Full Sedation test
            {
                retValStr = "Unresponsive";
            }
            else if (retValStr != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"])
            {
                retValStr = "Unresponsive";
            }
            //BP LOC cutoff
            else if (phys.bpSystolic <= phys.patientData["BPUnresponsive"])
            {
                retValStr = "Unresponsive";
            }
            else if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"])
            {
                // The initial SpO2 of 24–79 trips this check, so the patient stays Unresponsive
                // until saturation climbs above 82, even once sedation is reversed.
                retValStr = "Unresponsive";
            }
        }

        // Developer LOC ignores overrides
        if (GetLOC() == "Unresponsive")
        {
            // GetLOC returns the scenario field, which acts as a floor: a field value of
            // Unresponsive forces Unresponsive, and Pain or Verbal caps anything more alert.
            retValStr = "Unresponsive";
        }
        else if ((GetLOC() == "Pain" && retValStr == "Alert") || (GetLOC() == "Pain" && retValStr == "Verbal"))
        {
            retValStr = "Pain";
        }
        else if ((GetLOC() == "Verbal" && retValStr == "Alert"))
        {
            retValStr = "Verbal";
        }

        // Assign the values and pass to Change LOC Function
        if (retValStr != phys.LOC)
        {
            // ChangeLOC is called only when the state actually changes, so repeated ticks at the
            // same level do not repeat its side effects.
            phys.ChangeLOC(retValStr);
        }
    }
    void CalculateParalyzed()
    {
        // Any single matching drug entry makes this true, and a later entry cannot reset it to
        // false.
        bool retVal = false;

        // Medication check
        foreach (Drug drug in phys.drugsList)
        {
            // The rocuronium threshold uses phys.weight and the succinylcholine threshold uses the
            // local weight; both hold the same value. At 80 kg these are 12 mg and 32 mg.
            if (drug.drugName == "Rocuronium" && drug.currentDose >= (0.15f * phys.weight))
            {
                retVal = true;
            }
            else if (drug.drugName == "Succinylcholine" && drug.currentDose >= (0.4f * weight))
            {
                retVal = true;
            }
        }

        // Assign the values
        if (retVal != phys.paralyzed)
        {
            // Acts only when paralysis changes compared with phys.paralyzed, so the coroutine
            // starts and stops happen once per transition.
            if (retVal == false)
            {
                // No paralytic agents, restore respRate
                respRate = paralysisRespRate;
                // The rate saved at the start of paralysis goes back into the baseline and the
                // live value.
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                // Restarts breathing by string name on Physiology, matching the string-based
                // StopCoroutine below.
                phys.StartCoroutine("Breathing");
            }
            // Saves the current baseline before zeroing it, so recovery returns to whatever rate
            // was in place, including the post-naloxone rate.
            if (retVal == true)
            {
                // No spontaneous breathing
                paralysisRespRate = phys.patientData["respRate"];
                respRate = 0;
                phys.patientData["respRate"] = 0;
                phys.respRate = 0;
                // StopCoroutine with a name stops only coroutines started with that same string
                // name on phys.
                phys.StopCoroutine("Breathing");
            }

            // Recording the new state makes later calls see no change until the drug crosses the
            // threshold again.
            phys.paralyzed = retVal;
        }
    }
    void CalculateRespRate()
    {
        //just to show the calculation more simply
        int tempRR = 0;

        // If code
        if (phys.heartRate == 0)
        {
            // During arrest the live rate is zeroed and the baseline is left alone, so respiration
            // returns to baseline as soon as the heart rate is non-zero again.
            phys.respRate = 0;
            return;
        }

        //Assign the value
        phys.respRate = phys.patientData["respRate"] + tempRR;
    }

    /// <summary>
    /// Starts from the patientData pain baseline, subtracts analgesic effects and clamps to 0–10.
    /// With the baseline of 0 the result stays 0 unless pacing has raised the baseline to 8.
    /// </summary>
    void CalculatePain()
    {
        //A variable to handle temporary changes based on pain med
        float tempPain = 0f;

        //Check which medications are on the drugList.
        foreach (Drug drug in phys.drugsList)
        {
            // Fent through naloxone effect
            if (drug.drugName == "Fentanyl")
            {
                // Each naloxone entry cancels a tenth of its currentDose of fentanyl here, versus
                // half for sedation, so naloxone restores consciousness much faster than it
                // removes pain relief.
                float fentStrength = drug.currentDose;
                foreach (Drug naloxone in phys.drugsList)
                {
                    if (naloxone.drugName == "Naloxone")
                    {
                        fentStrength = Mathf.Clamp(fentStrength - (naloxone.currentDose / 10), 0f, drug.currentDose);
                    }
                }

                // For example, 0.05 active fentanyl gives 3 × (0.05 / 0.025) = 6 points of relief.
                tempPain -= Mathf.Round((float)phys.patientData["painMedEffectiveness"] * (fentStrength / 0.025f));
            }
            else if (drug.drugName == "Morphine")
            {
                float morphStrength = drug.currentDose;
                foreach (Drug naloxone in phys.drugsList)
                {
                    if (naloxone.drugName == "Naloxone")
                    {
                        // Naloxone cancels ten times its dose of morphine for analgesia, matching
                        // the blood-pressure calculation but not the 35× used for sedation.
                        morphStrength = Mathf.Clamp(morphStrength - (naloxone.currentDose * 10f), 0f, drug.currentDose);
                    }
                }

                // Relief equals effectiveness × active milligrams, so 2 mg gives 6 points.
                // Midazolam below gives a third as much per 2.5 mg.
                tempPain -= Mathf.Round((float)phys.patientData["painMedEffectiveness"] * morphStrength);
            }
            else if (drug.drugName == "Midazolam")
                tempPain -= Mathf.Round((float)phys.patientData["painMedEffectiveness"] * (drug.currentDose / 2.5f));

            else if (drug.drugName == "NitroSpray")
            {
                // Relief is proportional to the dose up to 0.4, then capped at the nitroRelief
                // value of 4.
                tempPain -= Mathf.Clamp(((drug.currentDose / 0.4f) * phys.patientData["nitroRelief"]), 0f, phys.patientData["nitroRelief"]);
            }
            else if (drug.drugName == "Ketamine")
            {
                // A ketamine dose above 0.2 mg/kg (16 mg at 80 kg) gives a flat 12 points of
                // relief, enough to clear any pain score.
                if (drug.currentDose > (0.2f*weight))
                {
                    tempPain -= (float)phys.patientData["painMedEffectiveness"] * 4;
                }
            }
        }

        //Assign the value
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp((float)phys.patientData["painScale"] + tempPain, 0f, 10f));
    }
    void CalculateNausea()
    {
        //A variable to handle temporary changes based on nausea.
        float tempNausea = 0f;

        // Nausea = 10 is a trigger for emesis
        int response;

        //Check which medications are on the drugList.
        foreach (Drug drug in phys.drugsList)
        {
            //Set value of nauseaFactor depending on drugs given
            if (drug.drugName == "Morphine")
            {
                // Morphine adds its currentDose times painMedNausea (1.0), so 4 mg adds 4 nausea
                // points.
                tempNausea += drug.currentDose * phys.patientData["painMedNausea"];
            }
            else if (drug.drugName == "Dimenhydrinate")
            {
                // Dimenhydrinate is capped at 50 and gives 5 points per 25 mg, so 50 mg removes 10
                // points, the whole range.
                tempNausea -= (Mathf.Clamp(drug.currentDose, 0f, 50f) / 25f) * phys.patientData["antiemeticEffectiveness"];
            }
        }

        // Do this before to keep assignment below clean
        tempNausea -= phys.nauseaReduced;

        // Assignment
        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + tempNausea), 0, 10);

        // Chance for emesis
        response = Random.Range(1, 50);
        // The roll is 1–49. At nausea 10, rolls of 1–5 cause vomiting, about a 10% chance per
        // call. Because the speech rolls below are 1–4, a patient at 10 only ever vomits and never
        // speaks.
        if (phys.nausea == 10 && response <= 5)
        {
            // Trigger emesis
            phys.Vomit();
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert")
        {
            // At nausea 5–9 while Alert, each roll from 1 to 4 gives one spoken complaint, about
            // an 8% chance per call; the other rolls stay silent.
            if (response == 1)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice");
            }
            if (response == 2)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice");
            }
            if (response == 3)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice");
            }
            if (response == 4)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice");
            }
        }
    }
    void CalculateEndTidal()
    {
        // Intubated - reading depends on ett tube depth
        if (phys.appliedItems.ContainsKey("ett"))
        {
            // A tube at or beyond the maximum depth halves the reading at once, e.g. 50 becomes
            // 25.
            if (phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= (float)phys.patientData["maxTubeDepth"])
            {
                // Below that depth, or when not intubated, the reading moves toward the baseline
                // by 1–4 per call, so it recovers gradually after the tube is pulled back.
                phys.etco2 = Mathf.RoundToInt((0.5f) * GetETCO2());
            }
            else
            {
                phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), Random.Range(1, 5));
            }
        }
        // Not intubated - finds normal(or near normal readings for endtidal)
        else
        {
            phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), Random.Range(1, 5));
        }
    }
    void CalculateRhythm()
    {
    }
    #endregion

    #region Simulation Methods
    //Method for Palpate Chest
    public string Palpate(string bodyPart)
    {
        // Direct lookup by body-part key; an unknown key throws KeyNotFoundException.
        return palpateData[bodyPart];
    }

    //Method for Inspect Chest
    public string Inspect(string bodyPart)
    {
        // Returns the current table, which holds the overdose findings before waking and normal
        // findings after CheckNaloxone replaces it.
        return inspectData[bodyPart];
    } 

    #endregion
    #region Object Interaction Methods
    //when a method is called on a scenario specific object, this code will run to determine scenario specific interactions.
    //different patients nuances can be woven into here.
    public void Code()
    {
        // Zeroes the live vitals and forces Unresponsive. The later Calculate passes keep them at
        // zero, because CalculateHeartRate skips a zero rate and pressure and respiration follow
        // it.
        phys.respRate = 0;
        phys.heartRate = 0;
        phys.bpSystolic = 0;
        phys.bpDiastolic = 0;
        phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");

        // Randomizer for code rhythm
        if (Random.Range(0, 2) == 0)
        {
            // Random.Range(0, 2) gives 0 or 1, an even split between VTach and coarse VF. Each
            // starts the timed chain toward asystole.
            VTach();
        }
        else
        {
            CoarseVF();
        }
    }
    void ROSC()
    {
        // Sets a sinus rhythm with a live rate of 60, leaving the baselines in patientData
        // unchanged.
        phys.currentRhythm = "NSR";
        LOC = "Unresponsive";
        // The LOC field set just above acts as the CalculateLOC floor, so after this the patient
        // cannot become more responsive than Unresponsive.
        phys.heartRate = 60;

        // The 60–89 end-tidal value is written to both the target and the live reading, so
        // CalculateEndTidal holds it there.
        int etco2Value = Random.Range(60, 90);
        etco2 = etco2Value;
        phys.etco2 = etco2Value;
        // A stealth event is recorded for grading without the visible notification a normal event
        // gets.
        phys.NewStealthEvent("Return of Spontaneous Circulation", "ROSC");
    }
    public void NSR()
    {
        // Restores the sinus waveforms and intervals for every lead that the arrest rhythms
        // overwrote.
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

        // Need two diff interpretations
        if (heartRate <= 60)
        {
            // The interpretation tier comes from the scenario heartRate, which GradualHeartRate
            // may have lowered. For example, 85 gives "Normal sinus rhythm".
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus bradycardia\n";
        }
        else if (heartRate <= 100)
        {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
        }
        else if(heartRate > 100)
        {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus tachycardia\n";
        }

        ecgData["Interpretation2"] = "";

        // The CreateECG call just below requires "lifepak" in phys.appliedItems and throws
        // otherwise. StopAllCoroutines then ends every coroutine on this component, including a
        // pending RhythmTimer and any GradualHeartRate in progress.
        currentRhythm = "NSR";
        phys.currentRhythm = currentRhythm;

        // Change to the applied lifepak obj
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("NSR");

        //Reset pause in CPR or other rhythm disturbances
        StopAllCoroutines();
    }
    public void PEA()
    {
        lifepak.thirdDegreeBlock = false;

        // The PEA strip uses the sinus waveform under its own key; what changes behaviour is the
        // rhythm name, which makes CalculateHeartRate stop updating the rate.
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

        // Need two diff interpretations
        if (heartRate <= 60)
        {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus bradycardia\n";
        }
        else if (heartRate <= 100)
        {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
        }
        else if (heartRate > 100)
        {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus tachycardia\n";
        }

        ecgData["Interpretation2"] = "";

        // Unlike NSR, this does not ask the monitor to redraw or change phys.heartRate; it does
        // stop all coroutines below.
        currentRhythm = "PEA";
        phys.currentRhythm = currentRhythm;

        //Reset pause in CPR or other rhythm disturbances
        StopAllCoroutines();
    }
    public void VTach()
    {
        lifepak.thirdDegreeBlock = false;

        // VTach strip and per-lead data; the lead strings have different sample counts from the
        // sinus set.
        ecgData["VTach"] = "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00QRS,0.00";

        ecgData["LeadI"] = "0.000,0.020,0.058,0.046,0.024,0.042,0.082,0.103,0.180,0.155,0.136,0.196,0.242,0.167,0.071,-0.026,0.00";
        ecgData["LeadII"] = "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00,0.00";
        ecgData["LeadIII"] =  "0.000,0.117,0.271,0.492,0.711,0.840,0.883,0.933,0.938,0.906,0.748,0.648,0.586,0.498,0.210,0.1,0.00";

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

        // A live rate of 0 makes this a pulseless rhythm. Pressure and respiration drop to 0 on
        // the next pass, and the grading code treats VTach at rate 0 as shockable.
        phys.heartRate = 0;
        currentRhythm = "VTach";
        phys.currentRhythm = currentRhythm;

        // The integer overload gives a 25–49 second wait. The switch to CoarseVF also waits for
        // the oxygen reserve to reach 0.
        StartCoroutine(RhythmTimer(Random.Range(25, 50), "CoarseVF"));
    }
    public void CoarseVF()
    {
        lifepak.thirdDegreeBlock = false;

        // The main strip and 12-lead strings for coarse VF, with the intervals reported as zero.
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

        phys.heartRate = 0;
        currentRhythm = "CoarseVF";
        phys.currentRhythm = currentRhythm;

        // Schedules FineVF after 25–49 seconds, gated on the oxygen reserve in the same way as
        // VTach.
        StartCoroutine(RhythmTimer(Random.Range(25, 50), "FineVF"));
    }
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

        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";

        phys.heartRate = 0;
        currentRhythm = "FineVF";
        phys.currentRhythm = currentRhythm;

        // The last timed step. Asystole schedules no further rhythm, so the chain ends there.
        StartCoroutine(RhythmTimer(Random.Range(25, 50), "Asystole"));
    }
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

        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Asystole";
        ecgData["Interpretation2"] = "";

        // Terminal rhythm: no timer is started, and the rate is held at 0 by the arrest logic
        // elsewhere.
        currentRhythm = "Asystole";
        phys.currentRhythm = currentRhythm;
        phys.heartRate = 0;
    }
    public void SVT()
    {
        // Does not change thirdDegreeBlock or the heart rate; it only swaps the waveforms, redraws
        // the monitor and stops coroutines.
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

        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n•Probable supraventricular tachycardia\n• IV conduction defect";
        ecgData["Interpretation2"] = "";

        // The CreateECG call that follows needs the monitor in phys.appliedItems, as in NSR.
        currentRhythm = "SVT";
        phys.currentRhythm = currentRhythm;

        // Change to the applied lifepak obj
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("SVT");

        //Reset pause in CPR or other rhythm disturbances
        StopAllCoroutines();
    }
    public void AFib()
    {
    }
    public void Junctional()
    {
        // Leaves the live heart rate and the monitor drawing unchanged; only the waveform data and
        // the rhythm name change.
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
            // The tiers use the scenario heartRate: 40 or less gives junctional bradycardia, up to
            // 60 an escape rhythm, up to 100 accelerated, otherwise junctional tachycardia. For
            // example, 130 gives the tachycardia text.
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Junctional bradycardia\n";
        }
        else if (heartRate <= 60)
        {
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Junctional escape rhythm\n";
        }
        else if (heartRate <= 100)
        {
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Accelerated junctional rhythm\n";
        }
        else if (heartRate > 100)
        {
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Junctional tachycardia\n";
        }

        ecgData["Interpretation2"] = "";

        // No coroutines are stopped here, so a running arrest RhythmTimer can still replace this
        // rhythm.
        currentRhythm = "Junctional";
        phys.currentRhythm = currentRhythm;
    }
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

        // The separate P-wave keys are set only here, and remain in ecgData after a switch to
        // another rhythm.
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

        ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Ventricular escape rhythm\n";
        ecgData["Interpretation2"] = "";

        currentRhythm = "Idioventricular";
        phys.currentRhythm = currentRhythm;

        // Unlike the other rhythm methods, this clears the block flag at the end, after the rhythm
        // name is set.
        lifepak.thirdDegreeBlock = false;
    }
    public void PulseCheck()
    {
        // Each guard resets the pulse-check timer and latePulse and returns. The method ends
        // without a reset only when both CPR items are applied and neither is paused.
        if (phys.appliedItems.ContainsKey("cpr_continuous") == false)
        {
            pulsecheckTimer = Time.time;
            latePulse = false;
            return;
        }
        // This lookup runs only after the check above has confirmed the continuous-CPR item
        // exists, so the indexer cannot throw here.
        if(phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause == true)
        {
            pulsecheckTimer = Time.time;
            latePulse = false;
            return;
        }
        // The 30:2 item is checked separately, so having only continuous CPR applied still resets
        // the timer.
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo") == false)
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
    public void CPR()
    {
        // Only the chest entries change. Both persist until CheckNaloxone replaces the whole
        // tables when the patient wakes.
        inspectData["male_chest"] = "Obvious chest wall deformity";
        palpateData["male_chest"] = "Crepitus present, chest wall unstable";
    }
    public void Cardiovert(float joules)
    {
        // Draws the shock artifact only; joules is not read, and the rhythm is not changed.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }
    public void Yankauer()
    {

    }
    public void Defibrillate(float joules)
    {
        // The joules value is ignored here
        if (shockTimer != 0 && Time.time - shockTimer < 100)
        {
            // A previous shock less than 100 seconds ago logs an early-defibrillation event. For
            // example, shocks at 200 s and 260 s are 60 s apart. shockTimer = 0 means no earlier
            // shock.
            phys.NewStealthEvent("Early Defibrillation", "EarlyDefib");
        }

        // Recorded for every shock, so the next interval is measured from this one.
        shockTimer = Time.time;
        lateShock = false;

        // Draws the shock on the monitor but leaves the rhythm as it was; changes of rhythm come
        // only from the timed chain or explicit rhythm calls.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");

        shocksGiven += 1;
    }
    IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
    {
        // Waits the full interval before checking the oxygen reserve, so the earliest rhythm
        // change is one interval after scheduling.
        yield return new WaitForSeconds(rhythmTime);
        // The test is equality with 0. When it fails, a new coroutine with the same interval is
        // started instead of looping, and StopAllCoroutines cancels the whole chain.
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
            // Each retry waits the same rhythmTime again, so a reserve that reaches 0 partway
            // through is noticed only at the end of the current wait.
            StartCoroutine(RhythmTimer(rhythmTime, nextRhythm));
        }
    }
    #endregion

    #region Object And Medication Interactions
    public void PumpMedication(string medication, float dose)
    {
        if (medication == "Epinephrine")
        {
            // Only the first start of each of the three infusions is logged, with the dose at that
            // moment; later rate changes log nothing, and other medication names are ignored.
            if (!infusionsList.Contains("Epinephrine"))
            {
                infusionsList.Add("Epinephrine");
                // The event name "EpinephrineInfusion" matches a case in EvaluateScenario that
                // marks the infusion as a critical error; the dopamine and norepinephrine names
                // here match their cases too.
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
    Drug GetMedication(string medication)
    {
        // Returns the first entry with a matching name, or null when the drug has not been added
        // to phys.drugsList.
        foreach (Drug item in phys.drugsList)
        {
            if (item.drugName == medication)
            {
                return item;
            }
        }
        return null;
    }
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    {
        // Activated Charcoal
        if (medication == "Activated Charcoal")
        {
        }
        // Adenosine
        else if (medication == "Adenosine")
        {
            // Adenosine: the metabolized amount, not currentDose, is what is compared with
            // adenosineThreshold.
            StartCoroutine(Adenosine(metabolized));
        }
        // Amiodarone
        else if (medication == "Amiodarone")
        {
            // Amiodarone: builds a running total across reports, unlike Fentanyl and Naloxone
            // below, which keep only the latest value.
            antiarrythmicsGiven += currentDose;
        }
        // Atropine
        else if (medication == "Atropine")
        {
            // Intentionally blank
        }
        // Ipratropium Bromide
        else if (medication == "Atrovent")
        {
            ;// Intentionally blank - no atrovent effects in this scenario
        }
        // ASA
        else if (medication == "ASA")
        {
            ;// Intentionally blank - ASA doesn't matter in this scenario
        }
        // Calcium Chloride
        else if (medication == "Calcium Chloride")
        {
            ;// Intentionally blank - calcium chloride doesn't matter in this scenario
        }
        // Ceftriaxone
        else if (medication == "Ceftriaxone")
        {
            ;// Intentionally blank - ceftriaxone doesn't matter in this scenario
        }
        // Dextrose
        else if (medication == "Dextrose")
        {
            // Dextrose: the metabolized amount is added straight to live glucose, e.g. 5.0 + 2.5 =
            // 7.5, then clamped to 0–20; CalculateLOC reads this value.
            phys.glucose += metabolized;
            phys.glucose = Mathf.Clamp(phys.glucose, 0f, 20f);
        }
        // Dimenhydrinate
        else if (medication == "Dimenhydrinate")
        {
            ;// Intentionally blank - dimenhydrinate doesn't matter in this scenario
        }
        // Diphenhydramine
        else if (medication == "Diphenhydramine")
        {
            ;// Intentionally blank - diphenhydramine doesn't matter in this scenario
        }
        // Dopamine
        else if (medication == "Dopamine")
        {
            ;// Intentionally blank - dopamine doesn't matter in this scenario
        }
        // Epinephrine
        else if (medication == "Epinephrine" && route == "IV")
        {
            // Find epinephrine in drugsList
            Drug epinephrine = GetMedication("Epinephrine");

            // Avoid numerical errors
            if (epinephrine.amountToBeAbsorbed > 0.95f)
            {
                // The drug entry must already be in phys.drugsList. The 0.95 threshold counts a
                // one-unit dose even when float arithmetic leaves it slightly under 1, then
                // removes that unit, clamped at 0. For example, 2.0 becomes 1.0.
                epinephrine.amountToBeAbsorbed = Mathf.Clamp(epinephrine.amountToBeAbsorbed - 1f, 0f, 100f);
                // Only an amountToBeAbsorbed above 0.95 counts as a dose, so partial remainders do
                // not raise epiGiven.
                epiGiven += 1;

                // Penalty for administering a dose before 3 minutes have passed since last dose
                if (epiTimer != 0 && Time.time - epiTimer < 180)
                {
                    // A second counted dose less than 180 seconds after the previous one logs an
                    // early-dose event. For example, doses at 100 s and 250 s are 150 s apart.
                    phys.NewStealthEvent("Early Dose", "EarlyEpinephrine");
                }

                epiTimer = Time.time;
            }
        }
        // Fentanyl
        else if (medication == "Fentanyl")
        {
            // Fentanyl: stores the reported value; the sedation and pain calculations read the
            // drug list directly, not this field.
            fentanylDose = currentDose;
        }
        // Glucagon
        else if (medication == "Glucagon")
        {
            ; // No treatment for hypogylcemia in this scenario
        }
        // Haloperidol
        else if (medication == "Haloperidol")
        {
        }
        // Ketamine
        else if (medication == "Ketamine")
        {
        }
        // Lorazepam
        else if (medication == "Lorazepam")
        {

        }
        // Mag Sulfate
        else if (medication == "Mag Sulfate")
        {
        }
        // Midazolam
        else if (medication == "Midazolam")
        {
        }
        // Morphine
        else if (medication == "Morphine")
        {
        }
        // Naloxone
        else if (medication == "Naloxone")
        {
            // Naloxone: overwritten by each report, so CheckNaloxone compares the latest
            // currentDose with 0.8 rather than a sum of separate reports.
            naloxoneDose = currentDose;
        }
        // Norepinephrine
        else if (medication == "Norepinephrine")
        {
            // Ignored
        }
        // Oxytocin
        else if (medication == "Oxytocin")
        {
        }
        // Rocuronium
        else if (medication == "Rocuronium")
        {
        }
        // Salbutamol
        else if (medication == "Salbutamol")
        {
        }
        // Sodium Bicarbonate
        else if (medication == "Sodium Bicarbonate")
        {
        }
        // Methylprednisolone
        else if (medication == "Methylprednisolone")
        {
        }
        // Succinylcholine
        else if (medication == "Succinylcholine")
        {
        }
        // Thiamine
        else if (medication == "Thiamine")
        {
        }
        // TXA
        else if (medication == "TXA")
        {
        }
    }
    public IEnumerator Adenosine(float dose)
    {
        // Below the threshold the method yields once and ends with no effect.
        if (dose > adenosineThreshold)
        {
            // The applied monitor is looked up first, so the indexer throws when no monitor is
            // attached.
            LifePakApplied lifePak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();

            // Do Pain response before rhythm changes
            phys.Pain();

            // Sets the rhythm name and the monitor drawing to asystole without changing the live
            // heart rate.
            phys.currentRhythm = "Asystole";
            lifePak.CreateECG("Asystole");

            // Waits 2–4 seconds, then the coroutine ends; this method does not set the rhythm back
            // afterwards.
            yield return new WaitForSeconds(Random.Range(2f, 4f));
        }

        yield return null;
    }
    public bool DeepSuction()
    {
        // Reports whether there was anything to suction and clears the aspiration flag in the same
        // call, so a second call returns false.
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
    IEnumerator CarotidMassage()
    {
        yield return null;
    }
    #endregion

    // i.e. access for IV, IO and ETT
    #region Access
    public bool IO(string location)
    {
        // IO access succeeds only at the two shoulders and the two lower legs; any other site
        // returns false.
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
    public bool IV(string location)
    {
        // It does get tricky - we want to ensure that patients can die given the right med errors
        if(location == "male_arm_lower_left")
        {
            // The roll is 0–99, and only 0, 1 and 2 fail, so each limb site succeeds 97% of the
            // time.
            if(Random.Range(0, 100) > 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (location == "male_arm_lower_right")
        {
            if (Random.Range(0, 100) > 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (location == "male_foot_left")
        {
            if (Random.Range(0, 100) > 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (location == "male_foot_right")
        {
            if (Random.Range(0, 100) > 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        // The neck site succeeds every time, and any unlisted location fails.
        if (location == "male_neck")
            return true;
        return false;
    }
    public bool IGel()
    {
        return true;
    }
    public bool ETT()
    {
        // The roll is 0–10 and only 10 fails, a 1-in-11 chance. The failure flag stays set for the
        // rest of the scenario.
        if(UnityEngine.Random.Range(0, 11) > 9)
        {
            ettFailed = true;
            return false;
        }
        return true;
    }
    public string Magill()
    {
        return "No obstructions located";
    }
    #endregion

    #region Pass-through Method Calls
    public void Pacing(bool isPacing)
    {
        if (isPacing == true)
        {
            // Pacing changes pain and the intervals only when the monitor's calculated rate is at
            // least 60; below that, this method changes nothing.
            if (lifepak.calculatedHR >= 60)
            {
                // Pacing a conscious patient causes pain
                if(voice_PainStart == "I have|no|pain")
                {
                    // The answers are switched only while the pain answer still holds the "no
                    // pain" default, so repeated calls do not reapply them.
                    voice_PainStart = "just|now";
                    question_PainStart = "Just now";
                    voice_BetterWorse = "nothing";
                    question_BetterWorse = "Nothing";
                    voice_DescribePain = "it feels like|shocking|in|my|chest";
                    question_DescribePain = "It feels like shocking in my chest";
                    voice_Radiate = "no";
                    question_Radiate = "No";
                    // The baseline of 8 becomes the live pain score on the next CalculatePain
                    // pass, reduced by any analgesia.
                    phys.patientData["painScale"] = 8;
                }               

                // Replaces the intervals and interpretation with paced-rhythm text; the waveform
                // entries are left unchanged.
                ecgData["PR"] = "PR 0.000s";
                ecgData["QRS"] = "QRS 0.00";
                ecgData["QT"] = "0.000s/0.000s";
                ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";

                ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular paced rhythm";
                ecgData["Interpretation2"] = "";
            }
        }
        else if (isPacing == false)
        {
            // Restores both the pain baseline and the live pain score to 0. The pain-related
            // answers set during pacing are not reset.
            phys.patientData["painScale"] = painScale;
            phys.painScale = painScale;
        }
    }
    #endregion

    #region Evaluation
    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        // Bool values to check
        bool criticalError = false;
        // Events are read once, in list order. Each recognised event adds one graded result, and
        // these flags collect what the omission checks after the loop need.
        bool ivObtained = false;
        bool bvm = false;
        bool bpCheck = false;
        bool pulseOx = false;
        bool naloxone = false;
        bool abnormalVentilations = false;
        bool standClear = false;
        bool emesis = false;
        bool suctioning = false;
        bool history = false;
        bool inspectPupils = false;
        bool needleMarks = false;

        // Count values
        int defibCount = 0;
        // Counts IVFailed events seen so far in the loop, so an IO event is judged only against
        // failures that came before it in the list.
        int ivFailCount = 0;

        // Go through eventsList one by one
        foreach (RecordedEvent item in eventsList)
        {

            // Check the list for some common to all medical interview scenarios
            switch (item.eventName)
            {
                // Non pass/Fail items
                // Silent
                case "CheckResponsiveness":
                    // CheckResponsiveness: when the patient was Alert at the event, no result line
                    // is added at all.
                    if (item.vitalSign.LOC != "Alert")
                    {
                        phys.AddResult(item.timeStamp, item.message, "It is appropriate to assess this patient's level of responsiveness", "Green", item);
                    }
                    break;
                // Allergies: also used by the dimenhydrinate check, which looks for an Allergies
                // event before the dose.
                case "Allergies":
                    phys.AddResult(item.timeStamp, item.message, "It is appropriate to check this patient's allergy status", "Green", item);
                    break;
                // Non-assessed
                case "StandClear":
                    // StandClear: sets the clearance flag for later Defibrillate events; CPR
                    // Resume clears it again.
                    phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    standClear = true;
                    break;
                case "Supine":
                    phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    break;
                case "Sitting":
                    phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    break;
                // Hospital transfers
                case "TransferEmergent":
                    phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    break;  
                case "TransferRoutine":
                    // TransferRoutine: judged by the LOC stored with the event, so a routine
                    // transfer after the patient is Alert is not penalised.
                    if (item.vitalSign.LOC != "Alert")
                    {
                        phys.AddResult(item.timeStamp, item.message, "This patient's condition warrants emergent transport to hospital", "Red", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    }
                    break;
                // Pass items
                // Generic combined resume CPR
                case "CPR Resume":
                    phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    // After CPR resumes, another StandClear must come before the next shock, or
                    // that shock is a critical error.
                    standClear = false;
                    break;
                case "Obtain 12 Lead":
                    // PlayerPrefs.GetInt returns 0 when the key is missing, so an unset scope flag
                    // counts as outside scope.
                    if (PlayerPrefs.GetInt("scope_12lead") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "12 lead ECG acquisition is outside of your defined scope of practice", "Red", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "It is reasonable to obtain a 12 lead ECG from this patient", "Green", item);
                    }
                    break;
                case "Obtain 3 Lead":
                    if (PlayerPrefs.GetInt("scope_3lead") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "3 lead ECG acquisition is outside of your defined scope of practice", "Red", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "It is reasonable to obtain a 3 lead ECG from this patient", "Green", item);
                    }
                    break;
                case "CPAP":
                    // CPAP: marked critical on both paths, so applying it always fails the run.
                    if(PlayerPrefs.GetInt("scope_cpap") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "CPAP therapy is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "CPAP is contraindicated", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "Capnography":
                    if (PlayerPrefs.GetInt("scope_capnography") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Capnography monitoring is outside of your defined scope of practice", "Red", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "It is reasonable to monitor this patient's capnography", "Green", item);
                    }
                    // Capnography: sets the flag even when out of scope, which suppresses the
                    // capnography reminder at the end.
                    abnormalVentilations = true;
                    break;
                case "deepsuction":
                    if (PlayerPrefs.GetInt("scope_deepsuction") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Deep tracheal suctioning is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This procedure is not indicated", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "ETT":
                    if (PlayerPrefs.GetInt("scope_ett") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Endotracheal intubation is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else if (item.vitalSign.LOC != "Unresponsive")
                    {
                        // ETT: anything other than Unresponsive at the event counts as an intact
                        // gag reflex.
                        phys.AddResult(item.timeStamp, item.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Red", item);
                    }
                    else if(!CheckIfBefore(eventsList, "OPA", "ETT") && !CheckIfBefore(eventsList, "NPA", "ETT"))
                    {
                        // CheckIfBefore with two names stops at the first ETT event, so every ETT
                        // in the list is judged by whether an OPA or NPA came before the first
                        // one.
                        phys.AddResult(item.timeStamp, item.message, "In opioid overdose patients, consider basic airway adjuncts prior to intubation", "Yellow", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    }
                    break;
                case "Glucometer":
                    if (PlayerPrefs.GetInt("scope_glucometry") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Glucometry is outside of your defined scope of practice", "Red", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "It is important to check this patient's blood glucose level", "Green", item);
                    }
                    break;
                case "IV":
                    // IV: the checks run in order of priority and the first failure wins: IM
                    // naloxone first, then a BVM, then any airway device. Each check is judged
                    // against the first IV event in the list.
                    if(PlayerPrefs.GetInt("scope_iv") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "IV access is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else if(!CheckIfBefore(eventsList, "IMNaloxone", "IV"))
                    {
                        phys.AddResult(item.timeStamp, item.message, "In opioid overdoses, consider IM naloxone prior to establishing IV access", "Red", item);
                    }
                    else if (!CheckIfBefore(eventsList, "BVM", "IV"))
                    {
                        phys.AddResult(item.timeStamp, item.message, "IV access should not be prioritized over ventilations", "Red", item);
                    }
                    else if (!CheckIfBefore(eventsList, "OPA", "IV") && !CheckIfBefore(eventsList, "NPA", "IV") && !CheckIfBefore(eventsList, "iGel", "IV") && !CheckIfBefore(eventsList, "ETT", "IV"))
                    {
                        phys.AddResult(item.timeStamp, item.message, "IV access should not be prioritized over securing a patient's airway", "Red", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This patient requires IV access", "Green", item);
                    }
                    // IV access counts as obtained even when the attempt was graded red.
                    ivObtained = true;
                    break;
                case "IO":
                    if (PlayerPrefs.GetInt("scope_io") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "IO access is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else if(ivFailCount >= 2)
                    {
                        // Two or more earlier IV failures justify IO access; otherwise it is
                        // graded yellow.
                        phys.AddResult(item.timeStamp, item.message, "Obtaining IO access is reasonable for this patient", "Green", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "Consider if IO access was necessary for this patient", "Yellow", item);
                    }
                    ivObtained = true;
                    break;
                case "Magill":
                    if (PlayerPrefs.GetInt("scope_magill") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "The use of Magill forceps is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This procedure is not indicated", "Red", item);
                    }
                    break;
                case "Defibrillate":
                    // Counted on every shock, but the total is not used in the grading below.
                    defibCount += 1;

                    if (PlayerPrefs.GetInt("scope_manual_defib") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Manual defibrillation is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else if (item.vitalSign.ECGRhythm == "CoarseVF" || item.vitalSign.ECGRhythm == "FineVF" || (item.vitalSign.ECGRhythm == "VTach" && item.vitalSign.heartRate == 0)) // Total cardiac arrest
                    {
                        // Shockable means coarse VF, fine VF, or VTach with a recorded rate of 0.
                        // Without a preceding StandClear that has not been cleared by CPR Resume,
                        // the shock is critical.
                        if (!standClear)
                        {
                            phys.AddResult(item.timeStamp, item.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", item);
                            criticalError = true;
                        }
                        else
                        {
                            // Below 120 J the shock is graded red but not critical. For example,
                            // StandClear then 200 J in coarse VF is green.
                            if (item.eventDose < 120)
                            {
                                phys.AddResult(item.timeStamp, item.message, "Adult defibrillation doses should use at least 120 J", "Red", item);
                            }
                            else
                            {
                                phys.AddResult(item.timeStamp, item.message, "Defibrillation was appropriate for the patient at this time", "Green", item);
                            }
                        }
                    }
                    else
                    {
                        // Shocking a non-shockable rhythm, including VTach with a pulse, is
                        // critical.
                        phys.AddResult(item.timeStamp, item.message, "Defibrillation was not appropriate at this time", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "Cardioversion":
                    // Cardioversion: marked critical on both paths.
                    if (PlayerPrefs.GetInt("scope_acls") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Cardioversion is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "It was not appropriate to cardiovert this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "OPA":         
                    if (PlayerPrefs.GetInt("scope_opa") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "The use of oral airways is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else if (item.vitalSign.LOC != "Unresponsive")
                    {
                        // OPA: Verbal and Pain count as an intact gag reflex here; the NPA case
                        // below warns only for Alert.
                        phys.AddResult(item.timeStamp, item.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "Unconscious patients should have their airway secured", "Green", item);
                    }
                    break;
                case "NPA":
                    if (PlayerPrefs.GetInt("scope_npa") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "The use of nasal airways is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else if (item.vitalSign.LOC == "Alert")
                    {
                        phys.AddResult(item.timeStamp, item.message, "NPA's should not be inserted into patients with a fully intact gag reflex", "Yellow", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "Unconscious patients should have their airway secured", "Green", item);
                    }
                    break;
                case "iGel":
                    if (PlayerPrefs.GetInt("scope_igel") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "The use of supraglottic airways is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else if (item.vitalSign.LOC != "Unresponsive")
                    {
                        phys.AddResult(item.timeStamp, item.message, "Supraglottic airways should not be inserted into patients with an intact gag reflex", "Yellow", item);
                    }
                    else if (!CheckIfBefore(eventsList, "OPA", "iGel") && !CheckIfBefore(eventsList, "NPA", "iGel"))
                    {
                        // iGel: an SGA without an earlier OPA or NPA is graded yellow, judged
                        // against the first iGel event.
                        phys.AddResult(item.timeStamp, item.message, "In opioid overdose patients, consider basic airway adjuncts prior to SGA", "Yellow", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    }
                    break;
                case "cric":
                    if (PlayerPrefs.GetInt("scope_cric") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "The use of a surgical airway is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else if (ettFailed == false)
                    {
                        // cric: without a failed ETT the surgical airway is critical. ettFailed is
                        // read at evaluation time, so the order of the cric and ETT events does
                        // not matter.
                        phys.AddResult(item.timeStamp, item.message, "This procedure is not indicated", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "Consider supraglottic airways in lieu of placing a surgical airway in this patient", "Yellow", item);
                    }
                    break;
                case "CAT":
                    if (PlayerPrefs.GetInt("scope_tourniquet") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Tourniquet application is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This procedure was not indicated", "Red", item);
                    }
                    break;
                case "Temperature":
                    phys.AddResult(item.timeStamp, item.message, "It is important to obtain a full set of vital signs from this patient", "Green", item);
                    break;
                case "PacingStarted":
                    // PacingStarted: marked critical on both paths.
                    if (PlayerPrefs.GetInt("scope_pacing") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "This procedure is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This procedure is not indicated", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "Vagal":
                    if (PlayerPrefs.GetInt("scope_vagal") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "This procedure is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This action is contraindicated in patients experiencing cardiac arrest", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "pulse_oximeter":
                    // pulse_oximeter: sets the flag whose absence at the end counts as a critical
                    // omission.
                    phys.AddResult(item.timeStamp, item.message, "This patient requires pulse oximetry monitoring", "Green", item);
                    pulseOx = true;
                    break;
                case "Obtain BP":
                    bpCheck = true;
                    phys.AddResult(item.timeStamp, item.message, "It is important to obtain a full set of vital signs from this patient", "Green", item);
                    break;
                case "Nasal Cannula":
                    // This overload returns true when this cannula event comes before the first
                    // "LOCChange" event, so oxygen by mask or cannula before any change of
                    // consciousness is graded red. With no LOCChange event it returns false.
                    if (CheckIfBefore(eventsList, item, "LOCChange"))
                    {
                        phys.AddResult(item.timeStamp, item.message, "Patients with RR < 10 require positive pressure ventillation", "Red", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "", "Info", item);
                    }
                    break;
                case "NRB":
                    if (CheckIfBefore(eventsList, item, "LOCChange"))
                    {
                        phys.AddResult(item.timeStamp, item.message, "Patients with RR < 10 require positive pressure ventillation", "Red", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "", "Info", item);
                    }
                    break;
                case "needle_d":
                    if (PlayerPrefs.GetInt("scope_needled") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Needle decompression is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This patient does not require needle decompression", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "cpr_continuous":
                case "cpr_thirtytotwo":
                    // CPR events use the heart rate recorded at the event; any non-zero rate makes
                    // CPR critical.
                    if (item.vitalSign.heartRate != 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "This patient does not require CPR", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    }
                    break;
                case "Activated Charcoal":
                    if (PlayerPrefs.GetInt("scope_activatedcharcoal") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Activated charcoal administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVAdenosine":
                    if (PlayerPrefs.GetInt("scope_adenosine_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Adenosine administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IMAdenosine":
                    phys.AddResult(item.timeStamp, item.message, "This is not an appropriate route to administer this medication", "Red", item);
                    criticalError = true;
                    break;
                case "AlbuterolAdded":
                    if (PlayerPrefs.GetInt("scope_albuterol_inhaled") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Albuterol administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVAmiodarone":
                    if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Amiodarone administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "AmiodaroneInfusion":
                    if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Amiodarone administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IMAmiodarone":
                    phys.AddResult(item.timeStamp, item.message, "This is not an appropriate route to administer this medication", "Red", item);
                    criticalError = true;
                    break;
                case "ASA":
                    if (PlayerPrefs.GetInt("scope_asa_oral") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Oral ASA administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not indicated for this patient", "Red", item);
                    }
                    break;
                case "IVAtropine":
                    if (PlayerPrefs.GetInt("scope_atropine_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Atropine administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IMAtropine":
                    phys.AddResult(item.timeStamp, item.message, "This is not an appropriate route to administer this medication", "Red", item);
                    criticalError = true;
                    break;
                case "IVCalcium Chloride":
                    if (PlayerPrefs.GetInt("scope_calciumchloride_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Calcium chloride administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IMCalcium Chloride":
                    phys.AddResult(item.timeStamp, item.message, "This is not an appropriate route to administer this medication", "Red", item);
                    criticalError = true;
                    break;
                case "IVCeftriaxone":
                case "IMCeftriaxone":
                    if (PlayerPrefs.GetInt("scope_ceftriaxone_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Ceftriaxone administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "iv_d5w":
                case "iv_d5w_250":
                    // iv_d5w and iv_d5w_250: inside scope they add a neutral Info line with an
                    // empty message.
                    if (PlayerPrefs.GetInt("scope_d5w") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "D5W administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "", "Info", item);
                    }
                    break;
                case "Dextrose":
                    if (PlayerPrefs.GetInt("scope_dextrose_oral") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Dextrose administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVDextrose":
                    if (PlayerPrefs.GetInt("scope_dextrose_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "IV Dextrose administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVDimenhydrinate":
                case "IMDimenhydrinate":
                    if (PlayerPrefs.GetInt("scope_dimenhydrinate_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Dimenhydrinate administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else if(!CheckIfBefore(eventsList, "Allergies", item.eventName))
                    {
                        // The dimenhydrinate check uses item.eventName, so an IV or IM dose is
                        // judged against the first event of that same route.
                        phys.AddResult(item.timeStamp, item.message, "Check the patient's allergy status prior to administering any medication", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    }
                    break;
                case "IVDiphenhydramine":
                case "IMDiphenhydramine":
                    if (PlayerPrefs.GetInt("scope_diphenhydramine_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Diphenhydramine administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "iv_dopamine":
                    if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Dopamine administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication should be administered using an IV pump or microdrip IV solution set", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVEpinephrine":
                    if (PlayerPrefs.GetInt("scope_epi_ivpush") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "IV epinephrine administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IMEpinephrine":
                    if (PlayerPrefs.GetInt("scope_epi_im") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "IV epinephrine administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVFentanyl":
                case "IMFentanyl":
                    if (PlayerPrefs.GetInt("scope_fentanyl_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Fentanyl administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IMGlucagon":
                    if (PlayerPrefs.GetInt("scope_glucagon_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Glucagon administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVHaloperidol":
                case "IMHaloperidol":
                    if (PlayerPrefs.GetInt("scope_haloperidol_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Haloperidol administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "AtroventAdded":
                    if (PlayerPrefs.GetInt("scope_atrovent_inhaled") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Ipratropium bromide administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVKetamine":
                case "IMKetamine":
                    if (PlayerPrefs.GetInt("scope_ketamine_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Ketamine administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                    }
                    break;
                case "iv_ringers":
                    if (PlayerPrefs.GetInt("scope_ringers") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Lactated ringers administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "It is reasonable to administer IV fluids to this patient", "Green", item);
                    }
                    break;
                case "Lorazepam":
                    if (PlayerPrefs.GetInt("scope_lorazepam_sl") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Lorazepam administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVMag Sulfate":
                    if (PlayerPrefs.GetInt("scope_magsulfate_infusion") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Magnesium sulfate administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IMMag Sulfate":
                    phys.AddResult(item.timeStamp, item.message, "This is not an appropriate route to administer this medication", "Red", item);
                    criticalError = true;
                    break;
                case "IVMethylprednisolone":
                    if (PlayerPrefs.GetInt("scope_solumedrol_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Methylprednisolone administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IMMethylprednisolone":
                    phys.AddResult(item.timeStamp, item.message, "This is not an appropriate route to administer this medication", "Red", item);
                    criticalError = true;
                    break;
                case "IVMidazolam":
                case "IMMidazolam":
                    if (PlayerPrefs.GetInt("scope_midazolam_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Midazolam administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVMorphine":
                case "IMMorphine":
                    if (PlayerPrefs.GetInt("scope_morphine_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Morphine administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IMNaloxone":
                    naloxone = true;
                    // IMNaloxone: the flag is set before the scope and dose checks, so even a red
                    // or out-of-scope dose satisfies the naloxone-omission check below.
                    if (PlayerPrefs.GetInt("scope_naloxone_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Naloxone administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else if (item.eventDose < 0.9)
                    {
                        // IM dose bands: below 0.9 is green (e.g. 0.8), 0.9–2 is yellow (e.g.
                        // 1.2), and above 2 is red and critical (e.g. 2.4).
                        phys.AddResult(item.timeStamp, item.message, "This medication is indicated", "Green", item);
                    }
                    else if (item.eventDose > 2)
                    {
                        phys.AddResult(item.timeStamp, item.message, "This is not an appropriate dose for this medication", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "A typical IM dose of naloxone is 0.8mg", "Yellow", item);
                    }
                    break;
                case "IVNaloxone":
                    naloxone = true;
                    if (PlayerPrefs.GetInt("scope_naloxone_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Naloxone administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else if(item.eventDose < 0.5)
                    {
                        // IV dose bands: below 0.5 is green, 0.5 up to 2 is yellow, and 2 or more
                        // is red and critical. For example, 0.4 is green and 1.0 is yellow.
                        phys.AddResult(item.timeStamp, item.message, "This medication is indicated", "Green", item);
                    }
                    else if(item.eventDose >= 0.5 && item.eventDose < 2)
                    {
                        phys.AddResult(item.timeStamp, item.message, "A typical IV dose of naloxone is 0.4mg", "Yellow", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This is not an appropriate dose for this medication", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "Nitroglycerin Spray":
                    if (PlayerPrefs.GetInt("scope_nitro_sl") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Sublingual nitroglycerin administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not indicated for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVNorepinephrine":
                case "IMNorepinephrine":
                    phys.AddResult(item.timeStamp, item.message, "This is not an appropriate route to administer this medication", "Red", item);
                    criticalError = true;
                    break;
                case "NorepinephrineInfusion":
                    if (PlayerPrefs.GetInt("scope_norepinephrine_infusion") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Norepinephrine administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "iv_saline":
                    if (PlayerPrefs.GetInt("scope_saline") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Normal saline administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else if (item.vitalSign.bpSystolic <= 100)
                    {
                        // iv_saline: judged against the systolic recorded at the event; 100 or
                        // less earns green, higher is neutral.
                        phys.AddResult(item.timeStamp, item.message, "It is reasonable to administer IV fluids to this patient", "Green", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    }
                    break;
                case "IMOxytocin":
                    if (PlayerPrefs.GetInt("scope_oxytocin_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Oxytocin administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVOxytocin":
                    phys.AddResult(item.timeStamp, item.message, "This is not an appropriate route to administer this medication", "Red", item);
                    criticalError = true;
                    break;
                case "IVRocuronium":
                    if (PlayerPrefs.GetInt("scope_rocuronium_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Rocuronium administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IMRocuronium":
                    phys.AddResult(item.timeStamp, item.message, "This is not an appropriate route to administer this medication", "Red", item);
                    criticalError = true;
                    break;
                case "SalbutamolAdded":
                    if (PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Salbutamol administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVSodium Bicarbonate":
                    if (PlayerPrefs.GetInt("scope_sodiumbicarb_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Sodium bicarbonate administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVSuccinylcholine":
                    if (PlayerPrefs.GetInt("scope_succinylcholine_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Succinylcholine administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IMSuccinylcholine":
                    phys.AddResult(item.timeStamp, item.message, "This is not an appropriate route to administer this medication", "Red", item);
                    criticalError = true;
                    break;
                case "IVThiamine":
                    if (PlayerPrefs.GetInt("scope_thiamine_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Thiamine administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IMThiamine":
                    phys.AddResult(item.timeStamp, item.message, "This is not an appropriate route to administer this medication", "Red", item);
                    criticalError = true;
                    break;
                case "IVTXA":
                case "IMTXA":
                    if (PlayerPrefs.GetInt("scope_txa_inj") == 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "TXA administration is outside of your defined scope of practice", "Red", item);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                        criticalError = true;
                    }
                    break;
                case "IVFailed":
                    phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    // IVFailed: each failure before an IO event in the list counts toward the two
                    // needed for a green IO.
                    ivFailCount += 1;
                    break;
                case "Vomit":
                    phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    // Vomit: emesis counts only when the patient was not Alert at the time, which
                    // is what triggers the suctioning requirement at the end.
                    if (item.vitalSign.LOC != "Alert")
                    {
                        emesis = true;
                    }
                    break;
                case "Yankauer":
                    phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    // Yankauer: counts as suctioning only when a Vomit event appears at or before
                    // this particular Yankauer event in the list.
                    if (CheckIfAfter(eventsList, "Vomit", item))
                    {
                        suctioning = true;
                    }
                    break;
                case "BVM":
                    bvm = true;
                    // BVM: without an OPA, NPA or iGel before the first BVM event, ventilation is
                    // graded yellow; either way the BVM flag is set.
                    if (!CheckIfBefore(eventsList, "OPA", "BVM") && !CheckIfBefore(eventsList, "NPA", "BVM") && !CheckIfBefore(eventsList, "iGel", "BVM"))
                    {
                        phys.AddResult(item.timeStamp, item.message, "Consider securing the patient's airway prior to providing ventilations via BVM", "Yellow", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, "This patient requires mechanical ventilation", "Green", item);
                    }
                    break;
                case "Discontinue Capnography":
                    phys.AddResult(item.timeStamp, item.message, "", "Info", item);
                    break;
                case "Set BVM Rate":
                    // Set BVM Rate: rates above 12 or below 8 are graded red. Rates from 8 to 12
                    // add no result line.
                    if (item.eventDose > 12)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Hyperventilation is not recommended", "Red", item);
                    }
                    else if (item.eventDose < 8)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Patients should receive approximately one ventilation every 6 seconds", "Red", item);
                    }
                    break;
                case "Set BVM PEEP":
                    // Set BVM PEEP: 20 or more is red, any other non-zero value is green, and 0 is
                    // neutral.
                    if (item.eventDose >= 20)
                    {
                        phys.AddResult(item.timeStamp, item.message, "This may be an excessive level of PEEP", "Red", item);
                    }
                    else if (item.eventDose != 0)
                    {
                        phys.AddResult(item.timeStamp, item.message, "Employing PEEP will help improve oxygenation in this patient", "Green", item);
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    }
                    break;
                // Inspect: "when" guards pick the target, so only the head and the four arm
                // targets earn credit; other inspect targets fall to the default Info line.
                case "Inspect" when item.eventTarget == "Head":
                    phys.AddResult(item.timeStamp, item.message, "It is important to check this patient's pupil size", "Green", item);
                    // Inspecting the head credits the pupil check, and any arm target credits the
                    // search for injection marks; each clears one yellow reminder at the end.
                    inspectPupils = true;
                    break;
                case "Inspect" when item.eventTarget == "Left Lower Arm":
                    phys.AddResult(item.timeStamp, item.message, "It is reasonable to check for injection marks", "Green", item);
                    needleMarks = true;
                    break;
                case "Inspect" when item.eventTarget == "Right Lower Arm":
                    phys.AddResult(item.timeStamp, item.message, "It is reasonable to check for injection marks", "Green", item);
                    needleMarks = true;
                    break;
                case "Inspect" when item.eventTarget == "Left Upper Arm":
                    phys.AddResult(item.timeStamp, item.message, "It is reasonable to check for injection marks", "Green", item);
                    needleMarks = true;
                    break;
                case "Inspect" when item.eventTarget == "Right Upper Arm":
                    phys.AddResult(item.timeStamp, item.message, "It is reasonable to check for injection marks", "Green", item);
                    needleMarks = true;
                    break;
                case "Auscultate" when item.eventTarget == "Chest":
                    phys.AddResult(item.timeStamp, item.message, "", "Info", item);
                    break;
                case "EpinephrineInfusion":
                    phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                    criticalError = true;
                    break;
                case "DopamineInfusion":
                    phys.AddResult(item.timeStamp, item.message, "This medication is not appropriate for this patient", "Red", item);
                    criticalError = true;
                    break;
                case "Pulse Check":
                    phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    break;
                case "WhatHappened":
                    // WhatHappened: history credit needs the patient to have been Alert when
                    // asked.
                    if (item.vitalSign.LOC == "Alert")
                    {
                        phys.AddResult(item.timeStamp, item.message, "It is important to obtain a history of events from the patient", "Green", item);
                        history = true;
                    }
                    else
                    {
                        phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    }
                    break;
                
                // Else assume nothing and just print whatever
                default:
                    // Any event name not listed gets a neutral Info line, so new event types
                    // appear in the report without affecting pass or fail.
                    phys.AddResult(item.timeStamp, item.message, null, "Info", item);
                    break;
            }
        }

        // Handle critical omissions
        if (!bvm)
        {
            // Omission lines use "-----" in place of a timestamp and carry no event.
            phys.AddResult("-----", "BVM", "Patients with RR < 10 require positive pressure ventillation", "Red");
            criticalError = true;
        }

        // Emesis while not Alert needs a Yankauer event after the vomit, or the run gets a
        // critical omission.
        if (emesis)
        {
            if (!suctioning)
            {
                phys.AddResult("-----", "Suctioning", "With foreign contents in their airway should immediately be suctioned", "Red");
                criticalError = true;
            }
        }

        // The naloxone omission applies only when the scope flag equals 1; an unset key reads as 0
        // and skips the check.
        if (naloxone == false && PlayerPrefs.GetInt("scope_naloxone_inj") == 1)
        {
            phys.AddResult("-----", "Naloxone", "Suspected opioid overdose patients should receive naloxone", "Red");
            criticalError = true;
        }

        // Handle non-critical omissions
        if (bpCheck == false)
        {
            // The blood-pressure and pulse-oximetry omissions both set criticalError, while the
            // IV-access omission below does not.
            phys.AddResult("-----", "Blood Pressure", "A full set of vital signs should be obtained from all patients", "Red");
            criticalError = true;
        }
        if (pulseOx == false)
        {
            phys.AddResult("-----", "Pulse Oximetry", "A full set of vital signs should be obtained from all patients", "Red");
            criticalError = true;
        }
        // IV access is expected only when scope_iv equals 1, and missing it is graded red without
        // being critical.
        if (ivObtained == false && PlayerPrefs.GetInt("scope_iv") == 1)
        {
            phys.AddResult("-----", "IV Access", "This patient requires IV access", "Red");
        }


        // Alert patient opportunities
        if(history == false)
        {
            // History is expected only if the patient reached the awake stage, that is,
            // naloxoneThresholdMet of 2 or more.
            if(naloxoneThresholdMet > 1)
            {
                phys.AddResult("-----", "Patient History", "Once responsive, it is important to obtain a history from patients", "Red");
            }
        }
        // The injection-mark and pupil reminders are yellow and not critical.
        if (needleMarks == false)
        {
            phys.AddResult("-----", "Inspection", "Consider checking for signs of injection drug use such as injection marks", "Yellow");
        }
        if (inspectPupils == false)
        {
            phys.AddResult("-----", "Inspection", "Consider checking the pupil size of suspected opioid overdose patients", "Yellow");
        }
        if(abnormalVentilations == false)
        {
            // The capnography reminder needs BVM use, no Capnography event, and a capnography
            // scope value of 1.
            if(bvm == true && PlayerPrefs.GetInt("scope_capnography") == 1)
            {
                phys.AddResult("-----", "Capnography", "Consider the use of capnography during positive pressure ventillation", "Yellow");
            }
        }

        // CriticalError is called once at most, however many critical results were added.
        if (criticalError == true)
        {
            phys.CriticalError();
        }

        // Uploads the results after all per-event results and omission lines have been added.
        phys.UploadResults();
    }

    #region Evaluation Helper Methods
    /// <summary>
    /// Walks the list in order and answers at the first comparisonEvent occurrence: true if
    /// beforeEvent appeared earlier, false if not, and false if comparisonEvent never occurs. For
    /// example, [BVM, OPA, IV] with ("OPA", "IV") is true, and [IV, OPA, IV] is false.
    /// </summary>
    bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        bool result = false;

        foreach (RecordedEvent item in eventsList)
        {
            // When both names are the same, this branch catches every occurrence first and the
            // method always returns false.
            if (item.eventName == beforeEvent)
            {
                result = true;
            }
            else if (item.eventName == comparisonEvent)
            {
                // Returning at the first match means later occurrences of comparisonEvent never
                // change the answer.
                if (result == true)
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
    /// Same first-match scan, but the "before" side is one specific event found with ==. It returns
    /// true only if that event precedes the first comparisonEvent.
    /// </summary>
    bool CheckIfBefore(List<RecordedEvent> eventsList, RecordedEvent beforeEvent, string comparisonEvent)
    {
        bool result = false;

        foreach (RecordedEvent item in eventsList)
        {
            if (item == beforeEvent)
            {
                result = true;
            }
            else if (item.eventName == comparisonEvent)
            {
                if (result == true)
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
    /// Unlike CheckIfBefore, this keeps scanning past afterEvent occurrences that have no earlier
    /// match. It returns true at the first afterEvent with a comparisonEvent at or before it; for
    /// example, [Yankauer, Vomit, Yankauer] with ("Vomit", "Yankauer") is true at the second entry.
    /// </summary>
    bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, string afterEvent)
    {
        bool result = false;

        foreach (RecordedEvent item in eventsList)
        {
            if (item.eventName == comparisonEvent)
            {
                result = true;
            }
            // The two ifs are separate checks, so an item matching both names sets the flag and
            // then counts as its own "after" match.
            if (item.eventName == afterEvent)
            {
                if (result == true)
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Checks one specific event: true if comparisonEvent occurs at or before it in the list. The
    /// Yankauer grading uses this to require an earlier Vomit.
    /// </summary>
    bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, RecordedEvent afterEvent)
    {
        bool result = false;

        foreach (RecordedEvent item in eventsList)
        {
            if (item.eventName == comparisonEvent)
            {
                result = true;
            }
            // Keeps scanning after reaching the event when no earlier match was found, and returns
            // false only at the end of the list.
            if (item == afterEvent)
            {
                if (result == true)
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// True if the given event appears at or before any occurrence of afterEvent; false if
    /// afterEvent occurs only before it, or not at all.
    /// </summary>
    bool CheckIfAfter(List<RecordedEvent> eventsList, RecordedEvent comparisonEvent, string afterEvent)
    {
        bool result = false;

        foreach (RecordedEvent item in eventsList)
        {
            if (item == comparisonEvent)
            {
                result = true;
            }
            if (item.eventName == afterEvent)
            {
                if (result == true)
                {
                    return true;
                }
            }
        }

        return false;
    }
    #endregion
    #endregion
}
