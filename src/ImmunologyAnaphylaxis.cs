/*
 * Simulates one randomized anaphylaxis patient and grades how the case was handled.
 * InitializeScenario rolls the allergen, a Severe or Mild presentation, history answers, vitals,
 * exam findings, lung sounds and dispatch text, then copies the starting values into the shared
 * Physiology component and its patientData table. Each SimulatePhysiology pass rebuilds live heart
 * rate, breathing, pressure, saturation, end-tidal CO2, consciousness, paralysis, rhythm, pain and
 * nausea from those baselines plus the drugs in phys.drugsList. CheckAnaphylaxis then turns dose
 * totals gathered by MedicationGiven into lasting recovery. Question and QuestionVoice answer
 * history prompts, the rhythm methods rewrite ecgData for the monitor, and EvaluateScenario grades
 * the recorded events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImmunologyAnaphylaxis : MonoBehaviour, IScenario
{
    /// <summary>
    /// Assigned in InitializeScenario rather than Awake, from an IScene component on the same
    /// GameObject. It supplies the location and activity answers, clothing indices and dispatch
    /// address fields, so setup fails if that component is missing.
    /// </summary>
    private IScene sceneScript;
    //Dictionaries
    private Dictionary<string, string> patientData = new Dictionary<string, string>();
    /// <summary>
    /// Maps a body-part key to the text shown when that part is palpated. InitializeScenario
    /// replaces the whole table for the chosen severity, Palpate reads it, and CPR later overwrites
    /// the chest entry.
    /// </summary>
    private Dictionary<string, string> palpateData = new Dictionary<string, string>();
    /// <summary>
    /// Maps a body-part key to the text shown on inspection. It is rebuilt for Severe, for Mild,
    /// and again when the Mild Skin symptom is drawn; CPR overwrites the chest entry.
    /// </summary>
    private Dictionary<string, string> inspectData = new Dictionary<string, string>();
    /// <summary>
    /// Maps rhythm names, lead names and report fields to the strings the monitor requests through
    /// GetECGData. InitializeScenario seeds a set of fixed rhythm shapes, and every rhythm method
    /// overwrites the shared lead and report keys, so a lookup returns whatever the last rhythm
    /// method wrote.
    /// </summary>
    private Dictionary<string, string> ecgData = new Dictionary<string, string>();
    /// <summary>
    /// Shared patient state that this class reads and writes on every pass. Public, but Awake
    /// always reassigns it from the Physiology component on the same GameObject.
    /// </summary>
    public Physiology phys;

    //Scenario Beginning Physiology Data
    public bool pulsePresent_Neck { get; set; } = true;
    /// <summary>
    /// This flag and its neighbouring pulse flags are the baseline for each pulse site.
    /// CalculateBloodPressure copies them into phys while pressure allows and forces distal sites
    /// to false as systolic falls, so a site can never show a pulse that its flag here denies.
    /// </summary>
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;
    /// <summary>
    /// The monitor object located in Awake. Setup and recovery change its end-tidal waveform style,
    /// each rhythm method clears its third-degree-block flag, and Pacing reads its calculated rate.
    /// </summary>
    private LifePakApplied lifepak;
    /// <summary>
    /// Kept equal to phys.currentRhythm, because every rhythm method in this class assigns both
    /// fields together.
    /// </summary>
    public string currentRhythm = "NSR";
    /// <summary>
    /// Holds "Severe" or "Mild" once InitializeScenario has run. Answers, recovery steps and
    /// grading all branch on it.
    /// </summary>
    private string scenarioType;
    /// <summary>
    /// Starting level of consciousness. GetLOC returns this field rather than phys.LOC, and
    /// CalculateLOC uses GetLOC as a floor, so the patient can never appear more awake than this
    /// value.
    /// </summary>
    public string LOC = "Alert";
    /// <summary>
    /// A whole number of kilograms from 70 to 89, because the integer Random.Range excludes its
    /// maximum. It scales the per-kilogram drug thresholds, and QuestionVoice speaks it digit by
    /// digit.
    /// </summary>
    private float weight;
    /// <summary>
    /// Baseline breaths per minute. After setup, only CheckAnaphylaxis (which sets 16 on full
    /// recovery) and CalculateParalyzed (which zeroes and then restores it) change it.
    /// </summary>
    private float respRate;
    /// <summary>
    /// Holds the breathing rate from just before paralysis, so CalculateParalyzed can restore that
    /// rate once the paralytic falls below its threshold.
    /// </summary>
    private float paralysisRespRate;
    /// <summary>
    /// Baseline heart rate. NSR and Junctional choose their interpretation text from this value
    /// rather than the live phys.heartRate.
    /// </summary>
    private int heartRate;
    /// <summary>
    /// Inspiration and expiration times passed to phys. Severe starts at 0.5 and 2, Mild at 1 and
    /// 2, and full bronchodilator recovery resets them to 1 and 2.
    /// </summary>
    public float iTime;
    public float eTime;
    /// <summary>
    /// Baseline saturation. CalculateOxygenSaturation scales it down by the oxygen reserve,
    /// CheckAnaphylaxis raises it to 99, and grading compares it with 92.
    /// </summary>
    private float spo2;
    /// <summary>
    /// Baseline end-tidal CO2, from which GetETCO2 adds or subtracts according to the breathing
    /// rate.
    /// </summary>
    private int etco2;
    private float temperature;
    private float glucose;
    private int bpSystolic;
    private int bpDiastolic;
    /// <summary>
    /// Systolic divided by a random factor from 3 to 4 and rounded. For example, 84 / 3.5 = 24,
    /// which gives a diastolic of 60; CheckAnaphylaxis reuses this gap when it raises systolic.
    /// </summary>
    private int pulsePressure;
    /// <summary>
    /// Starts at 0. Pacing restores phys pain to this value when pacing stops.
    /// </summary>
    public int painScale;
    /// <summary>
    /// Set to 10 only when the Mild GI symptom is drawn, otherwise 0. It is copied into patientData
    /// and checked again when grading antiemetic use.
    /// </summary>
    public int nausea;

    //Physiology Controls
    public bool soiledAirway = false;
    public int sedationLevel;
    /// <summary>
    /// Sedation totals at which CalculateLOC lowers the patient to Pain (4) and to Unresponsive
    /// (9). They reach CalculateLOC through patientData, not through these fields.
    /// </summary>
    public float dissociationSedation = 4;
    public float fullSedation = 9;
    /// <summary>
    /// Multiplier in CalculatePain. With 3, each 0.025 of fentanyl or each unit of morphine removes
    /// 3 points before rounding.
    /// </summary>
    public float painMedEffectiveness = 3;
    /// <summary>
    /// Nausea points added per unit of morphine currently in the body, read through patientData by
    /// CalculateNausea.
    /// </summary>
    public float painMedNausea = 1;
    public float oxygenEffectiveness = 1;
    /// <summary>
    /// Nausea removed per 25 units of dimenhydrinate in CalculateNausea. With 5, a 50-unit cap
    /// removes at most 10, the whole scale.
    /// </summary>
    public float antiemeticEffectiveness = 5;
    /// <summary>
    /// The allergen chosen in InitializeScenario; InitializeResponses reads it to word the history,
    /// so it must be set first.
    /// </summary>
    private string allergy;
    /// <summary>
    /// A random value from 1.2 to 1.9, passed as lowGlucoseLevel. CalculateLOC treats glucose at or
    /// below it as Unresponsive.
    /// </summary>
    private float lowGlugoseLevel;
    /// <summary>
    /// Adenosine compares the metabolized amount with this value before it forces an asystole
    /// display.
    /// </summary>
    public float adenosineThreshold;
    /// <summary>
    /// Oxygen reserve model: the reserve loses oxygenReserveFactor per pass and gains breath
    /// credit, saturation and heart rate react once it is below 100, and maxOxygenReserve caps it
    /// at 120.
    /// </summary>
    public int oxygenReserveFactor = 2;
    public int oxygenReserve = 110;
    public int maxOxygenReserve = 120;
    public int oxygenSatUnresponsive;
    /// <summary>
    /// A random value from 23 to 42, added to baseline end-tidal CO2 in GetETCO2 when the actual
    /// breathing rate is zero and no airway device is applied.
    /// </summary>
    private int etco2Factor;
    /// <summary>
    /// Pressure rise per unit of phys.ivFluid, capped at 25 in CalculateBloodPressure. At 0.02,
    /// 1250 units of fluid reach the cap.
    /// </summary>
    public float fluidFactor = 0.02f;

    //Misc
    private List<string> infusionsList = new List<string>();
    /// <summary>
    /// Holds two of GI, Skin and Lungs for Mild cases and stays empty for Severe. Symptom answers,
    /// CheckAnaphylaxis and the end-of-case grading read it.
    /// </summary>
    private List<string> symptomsList = new List<string>();
    /// <summary>
    /// Dispatch text shown for the case. Every path through InitializeScenario sets it: Severe,
    /// Mild with GI, or Mild with Skin and Lungs.
    /// </summary>
    public string dispatchInfo;
    /// <summary>
    /// This line and the next few are treatment totals fed only by MedicationGiven.
    /// CheckAnaphylaxis compares them with fixed or randomized thresholds on every pass.
    /// </summary>
    private float salbutamolGiven;
    private float atroventGiven;
    /// <summary>
    /// Stores the largest single IM epinephrine dose, not a running sum; see MedicationGiven.
    /// </summary>
    private float epiGiven;
    private float benadrylGiven;
    private float gravolGiven;
    /// <summary>
    /// Randomized per severity during setup. Severe needs bronchodilator totals from 0.5 to 1.4 and
    /// from 0.3 to 0.45, while Mild needs only 0.1 to 0.4 and 0.1 to 0.25; the float Random.Range
    /// includes both ends.
    /// </summary>
    private float salbutamolThreshold;
    private float atroventThreshold;
    /// <summary>
    /// Set to 0.4 only for Severe. In Mild it stays 0, and 0 &gt;= 0 lets CheckAnaphylaxis run its
    /// epinephrine branch without any dose.
    /// </summary>
    private float epiThreshold;
    private int spo2Improvement;

    //History Question/Voice Responses
    private string question_WhatHappened;
    /// <summary>
    /// Readable history answers returned by Question. Each one has a voice_* twin, and every setter
    /// in this class updates both together so text and speech agree.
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
    /// Spoken twins of the question_* answers, returned by QuestionVoice. Words or phrases are
    /// separated by '|'.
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

    //Lung Sounds
    public string upper_left_inspiration = "";
    /// <summary>
    /// Starting sound names for each lung field, copied once into phys.lungSounds. Later changes,
    /// such as recovery in CheckAnaphylaxis, edit phys.lungSounds directly and not these fields.
    /// </summary>
    public string upper_right_inspiration = "";
    public string lower_left_inspiration = "";
    public string lower_right_inspiration = "";
    public string upper_left_expiration = "";
    public string upper_right_expiration = "";
    public string lower_left_expiration = "";
    public string lower_right_expiration = "";

    /// <summary>
    /// Caches the Physiology component on this GameObject and the first monitor object in the
    /// scene. Setup, the rhythm methods and CheckAnaphylaxis use both without null checks, so both
    /// must exist before those run.
    /// </summary>
    private void Awake()
    {
        phys = GetComponent<Physiology>();
        lifepak = FindObjectOfType<LifePakApplied>();
    }

    /// <summary>
    /// Writes the what-happened and oral-intake answers from the chosen allergen, so it must run
    /// after allergy is set. CheckAnaphylaxis calls it again on Severe recovery, which redraws its
    /// random times.
    /// </summary>
    private void InitializeResponses()
    {
        string[] array = { "10", "15", "20" };
        // The integer Random.Range(0, 3) yields 0 to 2, so each of the three times has equal odds.
        int index = Random.Range(0, array.Length);
        string time = array[index];

        // Drug allergens are worded as "taking" and food allergens as "eating". Both share an
        // intake answer naming the allergen and the random time, e.g. "...had peanuts 15 minutes
        // ago".
        if (allergy == "aspirin" || allergy == "ibuprofen")
        {
            voice_OralIntake = "I|accidentally|had|" + allergy + "|" + time + "|minutes|ago";
            question_OralIntake = "I accidentally had " + allergy + " " + time + " minutes ago";
            voice_WhatHappened = "I|suddenly|started|2|feel|terrible|after|taking|" + allergy;
            question_WhatHappened = "I suddenly started to feel terrible after taking " + allergy;
        }
        else if (allergy == "peanuts" || allergy == "shellfish")
        {
            voice_OralIntake = "I|accidentally|had|" + allergy + "|" + time + "|minutes|ago";
            question_OralIntake = "I accidentally had " + allergy + " " + time + " minutes ago";
            voice_WhatHappened = "I|suddenly|started|2|feel|terrible|after|eating|" + allergy;
            question_WhatHappened = "I suddenly started to feel terrible after eating " + allergy;
        }
        else if (allergy == "bees")
        {
            // For a sting the intake answer is unrelated to the allergen, so it is drawn
            // separately below.
            voice_WhatHappened = "I|was|stung|by|a|be";
            question_WhatHappened = "I was stung by a bee";

            // The integer Random.Range(0, 6) yields 0 to 5, so each meal has odds of 1 in 6. The
            // last branch reuses the 10, 15 or 20 minute time drawn above.
            index = Random.Range(0, 6);
            if (index == 0)
            {
                voice_OralIntake = "I drank|coffee|1|hour|ago";
                question_OralIntake = "I drank coffee 1 hour ago";
            }
            else if (index == 1)
            {
                voice_OralIntake = "I drank|juice|30|minutes|ago";
                question_OralIntake = "I drank juice 30 minutes ago";
            }
            else if (index == 2)
            {
                voice_OralIntake = "I drank|water|40|5|minutes|ago";
                question_OralIntake = "I drank water 45 minutes ago";
            }
            else if (index == 3)
            {
                voice_OralIntake = "I ate|salad|1|hour|ago";
                question_OralIntake = "I ate salad 1 hour ago";
            }
            else if (index == 4)
            {
                voice_OralIntake = "I ate|candy|3|hours|ago";
                question_OralIntake = "I ate candy 3 hours ago";
            }
            else
            {
                voice_OralIntake = "I ate|chicken" + time + "|minutes|ago";
                question_OralIntake = "I ate chicken " + time + " minutes ago";
            }
        }
    }

    /// <summary>
    /// Builds the case in a fixed order. The allergen comes first because InitializeResponses reads
    /// it, age comes before any dispatch text because that text reads it from patientData, severity
    /// comes before its findings, and NSR runs before currentRhythm is copied to phys. Keys go into
    /// phys.patientData and phys.lungSounds through Add rather than assignment.
    /// </summary>
    public void InitializeScenario()
    {
        // Names the scenario on the shared Physiology component.
        phys.scenarioName = "ImmunologyAnaphylaxis";
        sceneScript = (IScene)GetComponent(typeof(IScene));

        //Set History Responses
        string[] array = { "bees", "aspirin", "ibuprofen", "peanuts", "shellfish" };
        // Integer range 0 to 4, so each of the five allergens has equal odds. The same index sets
        // the spoken answer, the text answer and the allergy field.
        int index = Random.Range(0, array.Length);
        voice_Allergies = "I am allergic to|" + array[index];
        question_Allergies = "I am allergic to " + array[index];
        allergy = array[index];

        //Set History Locations & People Names/Voice/Text
        voice_Location = sceneScript.VoiceLocation(true);
        question_Location = sceneScript.VoiceLocation(false);
        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        question_DoingStart = sceneScript.VoiceDoingStart(false);

        array = new string[] { "5", "10", "15", "20", "30", "40" };
        // Onset time drawn from six values; both branches use it only for the symptoms-start
        // answer.
        index = Random.Range(0, array.Length);
        string time = (array[index]);

        //Non History Vitals
        phys.patientData.Add("patientAge", Random.Range(35, 70));

        // Must follow the allergen assignment above, since it reads allergy.
        InitializeResponses();
        // Random.Range(0, 100) returns 0 to 99. Values 51 to 99 (49 of them) give Severe and 0 to
        // 50 (51 of them) give Mild, so Mild is slightly more likely.
        index = Random.Range(0, 100);
        if (index > 50)
        {
            scenarioType = "Severe";
        }
        else
        {
            scenarioType = "Mild";
        }

        //Set History Responses
        index = Random.Range(0, 10);
        // The index runs from 0 to 9. Values 1, 2 and 3 each give a chronic condition with its
        // medication (10% each); the other seven give the severe-allergy history, 70% in all.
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
        else
        {
            voice_MedicalConditions = "I have|severe|allergies";
            question_MedicalConditions = "I have severe allergies";
            voice_Medications = "my|epipen";
            question_Medications = "My EpiPen";
        }

        //Set Scenario Specific Responses
        int[] indices;
        // Severe gives hypotension, tachycardia, low saturation, wheeze, flushing and swelling
        // findings. Mild gives near-normal vitals plus exactly two of three symptom groups.
        if (scenarioType == "Severe")
        {
            // Palpation findings are identical for Severe and Mild; only inspection, lung sounds
            // and vitals differ between them.
            palpateData = new Dictionary<string, string>()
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
                { "male_leg_lower_left", "No signs of trauma" },
                { "male_leg_lower_right", "No signs of trauma" },
                { "male_foot_left", "No signs of trauma" },
                { "male_foot_right", "No signs of trauma" },
                { "male_arm_lower_left", "No signs of trauma" },
                { "male_arm_lower_right", "No signs of trauma" },
                { "male_arm_upper_left", "No signs of trauma" },
                { "male_arm_upper_right", "No signs of trauma" },
                { "male_hand_left", "No signs of trauma" },
                { "male_hand_right", "No signs of trauma" },
            };
            // Severe inspection shows flushing on every region, hives on neck, chest and back, lip
            // swelling and edema on the arms and hands.
            inspectData = new Dictionary<string, string>()
            {
                { "male_head", "Skin appears flushed, angioedema present around lips" },
                { "male_neck", "Urticaria present, skin appears flushed, trachea midline, no JVD" },
                { "male_chest", "Utricaria present across chest, skin appears flushed, chest rise appears equal bilaterally" },
                { "male_back", "Urticaria present across back, skin appears flushed" },
                { "male_shoulder_left", "Skin appears flushed" },
                { "male_shoulder_right", "Skin appears flushed" },
                { "male_spine", "Diaphoretic" },
                { "male_leg_upper_left", "Skin appears flushed" },
                { "male_leg_upper_right", "Skin appears flushed" },
                { "male_pelvis", "Unremarkable" },
                { "male_leg_mid_left", "Skin appears flushed" },
                { "male_leg_mid_right", "Skin appears flushed" },
                { "male_leg_lower_left", "Skin appears flushed" },
                { "male_leg_lower_right", "Skin appears flushed" },
                { "male_foot_left", "Skin appears flushed" },
                { "male_foot_right", "Skin appears flushed" },
                { "male_arm_lower_left", "Generalized edema present, skin appears flushed" },
                { "male_arm_lower_right", "Generalized edema present, skin appears flushed" },
                { "male_arm_upper_left", "Generalized edema present, skin appears flushed" },
                { "male_arm_upper_right", "Generalized edema present, skin appears flushed" },
                { "male_hand_left", "Generalized edema present, skin appears flushed" },
                { "male_hand_right", "Generalized edema present, skin appears flushed" },
            };

            // The integer ranges exclude their maximum: heart rate 100 to 134, systolic 76 to 89,
            // breathing 17 to 20, saturation 87 to 91 and end-tidal 35 to 44.
            heartRate = Random.Range(100, 135);
            bpSystolic = Random.Range(76, 90);
            respRate = Random.Range(17, 21);
            // A short 0.5 inspiration against a 2 second expiration. CheckAnaphylaxis restores 1
            // and 2 after bronchodilators work.
            iTime = 0.5f;
            eTime = 2f;
            spo2 = Random.Range(87, 92);
            etco2 = Random.Range(35, 45);
            etco2Factor = Random.Range(23, 43);
            // The waveform style stays "sharkfin" until CheckAnaphylaxis sets it to "normal".
            lifepak.etco2Waveform = "sharkfin";
            
            // Wheeze is heard in all four fields on both inspiration and expiration until
            // CheckAnaphylaxis sets every field to normal.
            upper_left_inspiration = "wheezing_inspiration";
            upper_right_inspiration = "wheezing_inspiration";
            lower_left_inspiration = "wheezing_inspiration";
            lower_right_inspiration = "wheezing_inspiration";

            upper_left_expiration = "wheezing_expiration";
            upper_right_expiration = "wheezing_expiration";
            lower_left_expiration = "wheezing_expiration";
            lower_right_expiration = "wheezing_expiration";
            phys.lungVolume["lungUpperLeft"] = 100f;
            phys.lungVolume["lungUpperRight"] = 100f;
            phys.lungVolume["lungLowerLeft"] = 100f;
            phys.lungVolume["lungLowerRight"] = 100f;

            voice_Symptoms = "cant|breathe";
            // Parsing and reprinting leaves the digits unchanged, e.g. "15" becomes
            // "15|minutes|ago".
            voice_SymptomsStart = int.Parse(time).ToString() + "|minutes|ago";
            voice_Medications = "my|epipen";
            // These override the scene-based answers drawn earlier; the location answer becomes
            // "--" for speech and empty for text.
            voice_Location = "--";
            voice_Person = "cant|breathe";
            voice_DoingStart = "cant|breathe";
            voice_PainStart = "no|pain";
            voice_BetterWorse = "no";
            voice_Radiate = "no";
            voice_DescribePain = "no|pain";

            question_Symptoms = "Can't breathe";
            question_SymptomsStart = int.Parse(time).ToString() + " minutes ago";
            question_Medications = "My EpiPen";
            question_Location = "";
            question_Person = "Can't breathe";
            question_DoingStart = "Can't breathe";
            question_PainStart = "No pain";
            question_BetterWorse = "No";
            question_Radiate = "No";
            question_DescribePain = "No pain";

            // The IM epinephrine dose that unlocks the blood pressure and airway recovery in
            // CheckAnaphylaxis.
            epiThreshold = 0.4f;
            // Bronchodilator totals needed for full airway recovery, drawn afresh for each Severe
            // case.
            salbutamolThreshold = Random.Range(0.5f, 1.4f);
            atroventThreshold = Random.Range(0.3f, 0.45f);
            spo2Improvement = Random.Range(1, 4);

            // Reads patientAge from patientData, which was added above, so that Add must stay
            // before this line.
            dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: BREATHING PROBLEMS - DIFFICULTY SPEAKING BETWEEN BREATHS\nSubtype: BLS-HOT\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"].ToString()
            + "-year-old, Male, Conscious, Breathing\nDifficulty speaking between breaths\nUnknown if asthma or lung problems\n";
        }
        else if (scenarioType == "Mild")
        {
            // Default Mild inspection, replaced below if the Skin symptom is drawn.
            inspectData = new Dictionary<string, string>()
            {
                { "male_head", "No discolouration, no diaphoresis, unremarkable" },
                { "male_neck", "Trachea midline, no JVD" },
                { "male_chest", "Equal chest rise, no accessory muscle use" },
                { "male_back", "Equal chest expansion, no accessory muscle use" },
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
            palpateData = new Dictionary<string, string>()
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
                { "male_leg_lower_left", "No signs of trauma" },
                { "male_leg_lower_right", "No signs of trauma" },
                { "male_foot_left", "No signs of trauma" },
                { "male_foot_right", "No signs of trauma" },
                { "male_arm_lower_left", "No signs of trauma" },
                { "male_arm_lower_right", "No signs of trauma" },
                { "male_arm_upper_left", "No signs of trauma" },
                { "male_arm_upper_right", "No signs of trauma" },
                { "male_hand_left", "No signs of trauma" },
                { "male_hand_right", "No signs of trauma" },
            };

            // Normal sounds are the Mild default; the Lungs symptom below replaces them with
            // wheeze.
            upper_left_inspiration = "normal_inspiration";
            upper_right_inspiration = "normal_inspiration";
            lower_left_inspiration = "normal_inspiration";
            lower_right_inspiration = "normal_inspiration";

            upper_left_expiration = "normal_expiration";
            upper_right_expiration = "normal_expiration";
            lower_left_expiration = "normal_expiration";
            lower_right_expiration = "normal_expiration";
            phys.lungVolume["lungUpperLeft"] = 100f;
            phys.lungVolume["lungUpperRight"] = 100f;
            phys.lungVolume["lungLowerLeft"] = 100f;
            phys.lungVolume["lungLowerRight"] = 100f;

            // Draws two distinct values from 0 to 2, redrawing the second until it differs. Each
            // of the three symptom pairs therefore has odds of 1 in 3, and exactly two groups are
            // always chosen.
            index = Random.Range(0, 3);
            var index2 = Random.Range(0, 3);
            while (index == index2)
            {
                index2 = Random.Range(0, 3);
            }

            // GI sets nausea to 10 and the sick-person dispatch. Because the Lungs block below
            // writes dispatch only without GI, this text wins whenever GI is drawn.
            if (index == 0 || index2 == 0)
            {
                symptomsList.Add("GI");
                nausea = 10;
                dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: SICK PERSON - ALERT\nSubtype: BLS-COLD\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"].ToString()
                + "-year-old, Male, Conscious, Breathing\nPatient is ALERT\nPatient is BREATHING NORMALLY\nPatient is NOT bleeding (or vomit) blood\nUnwell/Ill – primary problem";
                
                voice_Symptoms = "my|stomach|is|sick";
                question_Symptoms = "My stomach is sick";
            }
            // Skin replaces the inspection table with hives. As it runs after GI, a GI-and-Skin
            // patient answers "My skin is itchy" instead of "My stomach is sick".
            if (index == 1 || index2 == 1)
            {
                symptomsList.Add("Skin");
                inspectData = new Dictionary<string, string>()
                {
                    { "male_head", "Skin appears flushed" },
                    { "male_neck", "Urticaria present, trachea midline, no JVD" },
                    { "male_chest", "Utricaria present across chest, chest rise appears equal bilaterally" },
                    { "male_back", "Urticaria present across back" },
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

                voice_Symptoms = "my|skin|is|itchy";
                question_Symptoms = "My skin is itchy";
            }
            // Lungs adds wheeze but leaves the symptom answer alone. A GI-and-Lungs patient still
            // says "My stomach is sick", and Skin-and-Lungs keeps "My skin is itchy".
            if (index == 2 || index2 == 2)
            {
                symptomsList.Add("Lungs");
                upper_left_inspiration = "wheezing_inspiration";
                upper_right_inspiration = "wheezing_inspiration";
                lower_left_inspiration = "wheezing_inspiration";
                lower_right_inspiration = "wheezing_inspiration";

                upper_left_expiration = "wheezing_expiration";
                upper_right_expiration = "wheezing_expiration";
                lower_left_expiration = "wheezing_expiration";
                lower_right_expiration = "wheezing_expiration";
                phys.lungVolume["lungUpperLeft"] = 100f;
                phys.lungVolume["lungUpperRight"] = 100f;
                phys.lungVolume["lungLowerLeft"] = 100f;
                phys.lungVolume["lungLowerRight"] = 100f;

                // With exactly two groups drawn, this breathing dispatch is used only for the
                // Skin-and-Lungs pair.
                if (!symptomsList.Contains("GI"))
                {
                    dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: BREATHING PROBLEMS - NO DIFFICULTY SPEAKING BETWEEN BREATHS\nSubtype: BLS-COLD\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"].ToString()
                    + "-year-old, Male, Conscious, Breathing\nCompletely alert\nNo pain\nSkin is normal\nUnknown if asthma or lung problems\n";
                }
            }

            // Unlike Severe, the drawn time is used as text, e.g. "about|20|minutes|ago".
            voice_SymptomsStart = "about|" + time + "|minutes|ago";
            voice_Location = sceneScript.VoiceLocation(true);
            // Mild patients give full-sentence answers, including a fixed name, instead of the
            // Severe fragments.
            voice_Person = "my|name is|Greg";
            voice_DoingStart = sceneScript.VoiceDoingStart(true);
            voice_PainStart = "I have|no|pain";
            voice_BetterWorse = "no";
            voice_Radiate = "no";
            voice_DescribePain = "I have|no|pain";

            question_SymptomsStart = "About " + time + " minutes ago";
            question_Location = sceneScript.VoiceLocation(false);
            question_Person = "My name is Greg";
            question_DoingStart = sceneScript.VoiceDoingStart(false);
            question_PainStart = "I have no pain";
            question_BetterWorse = "No";
            question_Radiate = "No";
            question_DescribePain = "I have no pain";

            // Mild ranges, with the maximum excluded: heart rate 90 to 119, systolic 90 to 99,
            // breathing 10 to 17 and saturation 92 to 100.
            heartRate = Random.Range(90, 120);
            bpSystolic = Random.Range(90, 100);
            respRate = Random.Range(10, 18);
            iTime = 1f;
            eTime = 2f;
            spo2 = Random.Range(92, 101);
            etco2 = Random.Range(35, 45);
            etco2Factor = Random.Range(23, 43);

            // Smaller bronchodilator thresholds than Severe; epiThreshold is left at 0 on this
            // path.
            salbutamolThreshold = Random.Range(0.1f, 0.4f);
            atroventThreshold = Random.Range(0.1f, 0.25f);
            spo2Improvement = Random.Range(1, 4);
        }

        painScale = 0;
        // Shared by both severities. For example, systolic 96 with a factor of 3.2 gives 30, so
        // the diastolic is 66.
        pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3f, 4f));
        bpDiastolic = bpSystolic - pulsePressure;
        // Rounded to one decimal, e.g. 36.27 becomes 36.3; glucose on the next line is rounded the
        // same way.
        temperature = (Mathf.Round(Random.Range(35.9f, 36.5f) * 10f) / 10f);
        glucose = (Mathf.Round(Random.Range(4f, 7f) * 10f) / 10f);
        // The integer overload gives 70 to 89, stored as a float.
        weight = Random.Range(70, 90);
        lowGlugoseLevel = Random.Range(1.2f, 1.9f);

        phys.weight = weight;
        // Three independent calls, so shirt, pants and shoes can differ.
        phys.intShirt = sceneScript.GetClothing();
        phys.intPants = sceneScript.GetClothing();
        phys.intShoes = sceneScript.GetClothing();
        // Nine hair indices that skip 1; Random.Range(0, 9) picks any of the nine positions.
        indices = new int[] { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        int y = Random.Range(0, 9);
        int intHair = indices[y];
        phys.intHair = intHair;

        // Six skin indices from 4 to 9, one per position 0 to 5.
        int z = Random.Range(0, 6);
        indices = new int[] { 4, 5, 6, 7, 8, 9 };
        phys.intSkin = indices[z];

        // Must come after heartRate is rolled, because NSR words its interpretation from that
        // field, and before currentRhythm is copied to phys.
        NSR();

        // Copies the baselines into the live phys fields. From the first SimulatePhysiology pass
        // on, the Calculate methods rebuild those live fields from the patientData entries added
        // below.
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
        // Integer range, so 70 to 99.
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
        phys.lungVolume["heart"] = 100f;
        phys.lungVolume["stomach"] = 100f;

        // These entries are the baselines and tuning values the Calculate methods read on every
        // pass. CheckAnaphylaxis and Pacing change some of them (bpSystolic, spo2, respRate,
        // nausea, painScale) so that the change persists.
        phys.patientData.Add("initialPosition", 2);
        phys.patientData.Add("heartRate", (float)heartRate);
        phys.patientData.Add("respRate", (float)respRate);
        phys.patientData.Add("spo2", spo2);
        phys.patientData.Add("etco2", etco2);
        phys.patientData.Add("glucose", glucose);
        phys.patientData.Add("bpSystolic", bpSystolic);
        phys.patientData.Add("bpDiastolic", bpDiastolic);
        phys.patientData.Add("painScale", (float)painScale);
        phys.patientData.Add("dissociationSedation", dissociationSedation);
        phys.patientData.Add("fullSedation", fullSedation);
        phys.patientData.Add("painMedEffectiveness", painMedEffectiveness);
        phys.patientData.Add("oxygenEffectiveness", oxygenEffectiveness);
        // The most pain that nitro spray can remove in CalculatePain; 0.4 units of nitro already
        // reach it.
        phys.patientData.Add("nitroRelief", 4f);
        phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);
        phys.patientData.Add("nausea", nausea);
        phys.patientData.Add("painMedNausea", painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);
        phys.patientData.Add("fluidfactor", fluidFactor);
        phys.patientData.Add("breathEffectiveness", 10);
        phys.patientData.Add("bvmEffectiveness", 10);
        // CalculateLOC reads this literal 82, not the oxygenSatUnresponsive field.
        phys.patientData.Add("oxygenSatUnresponsive", 82);
        // Bpm added per reserve point below the maximum once the reserve drops under 100, in
        // CalculateHeartRate.
        phys.patientData.Add("spo2TachycardiaFactor", 1);
        phys.patientData.Add("oxygenReserveLimit", Random.Range(1, 40));
        phys.patientData.Add("spo2Strength", Random.Range(70, 99));
        // CalculateHeartRate and CalculateBloodPressure subtract these vagal drops on every pass;
        // both start at 0.
        phys.patientData.Add("vagalBPDrop", 0);
        phys.patientData.Add("vagalPulseDrop", 0);
        phys.patientData.Add("peepMultiplier", 0);
        // CalculateEndTidal halves the end-tidal reading once an endotracheal tube sits at 25 or
        // deeper.
        phys.patientData.Add("maxTubeDepth", 25);
        phys.patientData.Add("minTubeDepth", 21);
        // CalculateLOC systolic cut-offs: at 74 or below the patient responds only to pain, and at
        // 60 or below the patient is unresponsive.
        phys.patientData.Add("BPPain", 74);
        phys.patientData.Add("BPUnresponsive", 60);
        // Assigned through the indexer rather than Add.
        phys.patientData["svtLimit"] = 200;

        // Starting sounds per field. CheckAnaphylaxis later edits these entries directly.
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);

        // Fixed rhythm shapes the monitor can request by name through GetECGData. The NSR call
        // above has already filled the twelve lead keys; these names are separate from those.
        ecgData["NSR"] =
        "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
        ecgData["SinusTach"] =
        "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.212,-0.17,-0.03,0.065,0.075,0.068,-0.028,-0.052";
        ecgData["Shock"] =
        "0.00,0.00,2.00,2.00,2.00,2.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
        ecgData["Agonal"] =
        "0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04";
        ecgData["AFlutter"] =
        "0.065,0.075,0.068,-0.028";
        // The paced shapes are written only here; Pacing changes only the report text fields.
        ecgData["PacedBeat"] =
        "1.5,-1.5,0,-0.037,-0.327,-0.614,-0.752,-0.568,-0.344,-0.136,0.080QRS,0.111,0.131,0.164,0.217,0.273,0.326,0.461,0.498,0.489,0.474,0.399,0.309,0.235,0.162,0.098,0.036,0.018,0.029,0.041,0.033,0.023,-0.003,-0.025,-0.031,-0.031";
        ecgData["cpr"] =
        "0.034,0.069,0.103,0.143,0.184,0.252,0.340,0.433,0.495,0.535,0.565,0.578,0.591,0.604,0.617,0.630QRS,0.641,0.647,0.641,0.631,0.620,0.590,0.560,0.510,0.280,0.137,0.015,-0.057";
        ecgData["Asystole"] =
        "0.00,0.00,0.00";
        ecgData["PacedLeadI"] =
        "0.7,-0.7,0.000,-0.007,0.011,0.120,0.187,0.171,0.077,0.020,0.003,-0.004,-0.010,-0.010,-0.010,-0.010,-0.010,-0.010,-0.010,-0.015,-0.021,-0.017,-0.012,-0.007,-0.001,0.000,-0.001,-0.002,-0.004,-0.005,-0.007,-0.009,-0.010,0,0,0";
        ecgData["PacedLeadII"] =
        "0.7,-0.7,0,-0.037,-0.327,-0.614,-0.752,-0.568,-0.344,-0.136,0.080,0.111,0.131,0.164,0.217,0.273,0.326,0.461,0.498,0.489,0.474,0.399,0.309,0.235,0.162,0.098,0.036,0.018,0.029,0.041,0.033,0.023,-0.003,-0.025,-0.031,-0.031";
        ecgData["PacedLeadIII"] =
        "0.7,-0.7,0,-0.042,-0.457,-0.861,-0.856,-0.734,-0.460,-0.094,0.049,0.079,0.129,0.154,0.189,0.276,0.363,0.471,0.482,0.479,0.439,0.337,0.264,0.177,0.109,0.057,0.004,-0.010,-0.002,0.006,0.005,-0.018,-0.053,-0.082,-0.059,-0.032,-0.005";
        ecgData["PacedaVR"] =
        "0.7,-0.7,-0.003,0.086,0.210,0.245,0.171,0.080,0.043,-0.029,-0.058,-0.072,-0.084,-0.094,-0.094,-0.167,-0.197,-0.227,-0.291,-0.271,-0.201,-0.145,-0.116,-0.099,-0.084,-0.093,-0.068,-0.040,-0.017,-0.006,0.002,0.007,0.010,0.010,0.010,0.010";
        ecgData["PacedaVL"] =
        "0.7,-0.7,0.047,0.239,0.450,0.510,0.480,0.309,0.142,0.018,-0.042,-0.086,-0.103,-0.116,-0.123,-0.151,-0.227,-0.284,-0.302,-0.288,-0.238,-0.184,-0.125,-0.073,-0.052,-0.052,-0.052,-0.052,-0.045,-0.022,0.003,0.008,0.010,0.003,-0.018,-0.027";
        ecgData["PacedaVF"] =
        "0.7,-0.7,-0.019,-0.308,-0.621,-0.759,-0.666,-0.418,-0.176,0.080,0.146,0.183,0.198,0.214,0.225,0.345,0.432,0.566,0.590,0.556,0.380,0.233,0.192,0.152,0.119,0.114,0.108,0.086,0.039,-0.005,-0.021,-0.021,-0.007,0.008,0.023,0.044";
        ecgData["PacedV1"] =
        "0.7,-0.7,-0.056,-0.085,-0.094,-0.078,-0.156,-0.366,-0.260,-0.103,-0.041,-0.001,0.000,-0.043,-0.097,-0.083,-0.083,-0.083,-0.083,-0.031,-0.031,-0.031,-0.059,-0.084,-0.091,-0.089,-0.073,-0.032,0.003,0.032,0.014,-0.060,-0.073,-0.066,-0.054,-0.047";
        ecgData["PacedV2"] =
        "0.7,-0.7,-0.094,-0.341,-0.422,-0.354,-0.301,-0.424,-0.280,-0.018,0.031,0.040,0.049,0.064,0.105,0.174,0.248,0.300,0.323,0.309,0.215,0.095,0.058,0.042,0.042,0.042,0.042,0.042,0.042,0.042,0.018,-0.043,-0.048,-0.050,-0.035,-0.020";
        ecgData["PacedV3"] =
        "0.7,-0.7,-0.508,-0.916,-0.994,-0.956,-0.997,-0.841,-0.355,-0.042,0.092,0.141,0.168,0.216,0.310,0.504,0.642,0.753,0.786,0.749,0.507,0.365,0.197,0.131,0.108,0.085,0.049,0.042,0.042,0.017,-0.031,-0.036,-0.041,-0.042,-0.036,-0.025";
        ecgData["PacedV4"] =
        "0.7,-0.7,-0.274,-1.093,-1.296,-1.196,-1.088,-0.872,-0.437,0.073,0.198,0.223,0.286,0.373,0.564,0.705,0.858,0.946,0.957,0.712,0.478,0.322,0.196,0.146,0.118,0.114,0.092,0.064,0.021,-0.008,-0.001,0.004,0.008,0.009,0.005,0.002";
        ecgData["PacedV5"] =
        "0.7,-0.7,-0.023,-1.160,-1.331,-1.233,-1.029,-0.846,-0.443,0.081,0.144,0.159,0.176,0.293,0.406,0.551,0.725,0.806,0.794,0.716,0.455,0.320,0.202,0.185,0.166,0.125,0.076,0.057,0.026,-0.006,-0.004,0.003,0.010,0.010,0.009,0.004";
        ecgData["PacedV6"] =
        "0.7,-0.7,-0.004,-0.001,0.112,0.209,0.243,0.085,-0.001,-0.010,-0.010,-0.010,-0.010,-0.003,0.019,0.042,0.047,0.045,0.001,-0.027,-0.031,-0.022,0.000,0.014,0.020,0.003,-0.018,-0.031,-0.032,-0.041,-0.035,-0.024,-0.012,-0.019,-0.030,-0.044";
    }

    /// <summary>
    /// A direct indexer read, so a name never stored throws KeyNotFoundException. For example,
    /// "VTach" exists only after VTach has run, since setup does not seed it.
    /// </summary>
    public string GetECGData(string ecgRhythm)
    {
        return ecgData[ecgRhythm];
    }

    /// <summary>
    /// Returns the starting-level field, not phys.LOC, which CalculateLOC updates.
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
    /// Returns the end-tidal target that CalculateEndTidal eases toward, built from baseline etco2
    /// and phys.actualRespRate. Without an endotracheal tube or supraglottic device, 10 to 20
    /// breaths keep the baseline, each breath under 10 adds 2, each breath over 20 subtracts 1, and
    /// apnea adds etco2Factor. Every adjusted value is clamped to 2 to 100.
    /// </summary>
    public float GetETCO2()
    {
        float etco2 = 0;

        // The keys "ett" and "igel" in phys.appliedItems mean an airway device is in place, which
        // switches to the single set point of 10 below.
        if (!phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("igel"))
        {
            if (phys.actualRespRate >= 10 && phys.actualRespRate <= 20)
            {
                etco2 = this.etco2;
                return etco2;
            }
            else if (phys.actualRespRate < 10 && phys.actualRespRate >= 8)
            {
                // Example: a baseline of 40 at 9 breaths gives 40 + 2 = 42.
                etco2 = Mathf.Clamp(this.etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
                return etco2;
            }
            else if (phys.actualRespRate < 8 && phys.actualRespRate != 0)
            {
                // The same formula for slower rates: 4 breaths give plus 12.
                etco2 = Mathf.Clamp(this.etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
                return etco2;
            }
            else if (phys.actualRespRate > 20)
            {
                // Example: a baseline of 40 at 28 breaths gives 40 - 8 = 32.
                etco2 = Mathf.Clamp(this.etco2 - (Mathf.Abs(phys.actualRespRate - 20)), 2, 100);
                return etco2;
            }
            else if (phys.actualRespRate == 0)
            {
                // Example: a baseline of 40 with etco2Factor 30 gives 70.
                etco2 = Mathf.Clamp(this.etco2 + etco2Factor, 2, 100);
                return etco2;
            }
            return etco2;
        }
        else
        {
            //ECO2 values for ETT / SGA
            if (phys.actualRespRate == 10)
            {
                etco2 = this.etco2;
                return etco2;
            }
            else if (phys.actualRespRate < 10)
            {
                etco2 = Mathf.Clamp(this.etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
                return etco2;
            }
            else if (phys.actualRespRate > 10)
            {
                etco2 = Mathf.Clamp(this.etco2 - (Mathf.Abs(phys.actualRespRate - 10)), 2, 100);
                return etco2;
            }
            return 0;
        }
    }

    /// <summary>
    /// Maps a prompt key to its prepared answer text, returning null for an unknown key. "Time"
    /// answers with the current weekday from the system clock rather than a stored answer.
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
            if (scenarioType == "Severe" || scenarioType == "Moderate")
            {
                return weight.ToString();
            }
            else
            {
                return "I weigh " + weight.ToString();
            }
        }
        else if (theQuestion == "HowOld")
        {
            if (scenarioType == "Severe" || scenarioType == "Moderate")
            {
                // patientAge was stored as an int from 35 to 69, so ToString prints it without
                // decimals.
                return phys.patientData["patientAge"].ToString();
            }
            else
            {
                return "I am " + phys.patientData["patientAge"].ToString() + " years old";
            }
        }

        return null;
    }

    /// <summary>
    /// Same keys as Question, but returns the '|' separated voice strings; an unknown key returns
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
            // Builds spoken number words from the digits of the weight string. Two digits become
            // tens then units, e.g. 75 gives "70|5" and 80 gives "80". A whole-number weight of 70
            // to 89 prints without decimals, so setup weights take this two-digit path.
            string voice = "";
            string weight = this.weight.ToString();
            string weightInt;
            if (weight.Length == 3)
            {
                string weightInt2;
                // Three-digit values skip the units word when it is 0 or when the tens digit is 1,
                // because the teens are spoken whole below. For example, 145 gives
                // "1|hundred|40|5", 112 gives "1|hundred|12" and 105 gives "1|hundred|5".
                if (weight.Substring(2, 1) != "0" && weight.Substring(1, 1) != "1")
                {
                    weightInt = "|" + weight.Substring(2, 1);
                }
                else
                {
                    weightInt = "";
                }
                if (weight.Substring(1, 1) != "0" && weight.Substring(1, 1) != "1")
                {
                    weightInt2 = "|" + weight.Substring(1, 1) + "0";
                }
                else if (weight.Substring(1, 1) == "1")
                {
                    weightInt2 = "|" + weight.Substring(1, 2);
                }
                else
                {
                    weightInt2 = "";
                }
                voice = weight.Substring(0, 1) + "|hundred" + weightInt2 + weightInt; 
            }
            else if (weight.Length == 2)
            {
                if (weight.Substring(1, 1) != "0")
                {
                    weightInt = "|" + weight.Substring(1, 1);
                }
                else
                {
                    weightInt = "";
                }
                voice = weight.Substring(0, 1) + "0" + weightInt;
            }
            else if(weight.Length == 1)
            {
                voice = weight;
            }

            if (voice_Symptoms == "cant|breathe")
            {
                return voice + "|kilograms";
            }
            else
            {
                return "I|weigh|" + voice + "|kilograms";
            }
        }
        else if (theQuestion == "HowOld")
        {
            // Same digit split as weight, e.g. 43 gives "40|3" and 50 gives "50". An age of 35 to
            // 69 always has two digits.
            string voice = "";
            string age = phys.patientData["patientAge"].ToString();
            string weightInt;
            if (age.Length == 2)
            {
                if (age.Substring(1, 1) != "0")
                {
                    weightInt = "|" + age.Substring(1, 1);
                }
                else
                {
                    weightInt = "";
                }
                voice = age.Substring(0, 1) + "0" + weightInt;
            }
            else if (age.Length == 1)
            {
                voice = age;
            }

            // The bare number stays in use until recovery replaces the "cant|breathe" answer.
            if (voice_Symptoms == "cant|breathe")
            {
                return voice;
            }
            else
            {
                return "I|am|" + voice + "|years|old";
            }
        }

        return null;
    }

    /// <summary>
    /// Runs last in each SimulatePhysiology pass and turns dose totals into lasting changes. 25
    /// units of dimenhydrinate clear nausea, and 40 units of diphenhydramine move the answer past
    /// itching. Once epinephrine meets epiThreshold, each pass raises baseline systolic; with both
    /// bronchodilator totals met, it also resolves wheeze, saturation and breathing. Symptom
    /// answers step to the next remaining complaint, or to feeling better.
    /// </summary>
    private void CheckAnaphylaxis()
    {
        // Zeroes both live and baseline nausea on every pass after the threshold. The answer
        // changes only if it is still the stomach complaint: it moves to itching if Skin was
        // drawn, otherwise to feeling better.
        if (gravolGiven >= 25)
        {
            phys.nausea = 0;
            phys.patientData["nausea"] = 0;

            if (question_Symptoms == "My stomach is sick")
            {
                if (symptomsList.Contains("Skin"))
                {
                    voice_Symptoms = "my|skin|is|itchy";
                    question_Symptoms = "My skin is itchy";
                }
                else
                {
                    voice_Symptoms = "I feel|better|now";
                    question_Symptoms = "I feel better now";
                }
            }
        }
        if (benadrylGiven >= 40)
        {
            if (question_Symptoms == "My skin is itchy")
            {
                if (phys.patientData["nausea"] != 0)
                {
                    voice_Symptoms = "my|stomach|is|sick";
                    question_Symptoms = "My stomach is sick";
                }
                else
                {
                    voice_Symptoms = "I feel|better|now";
                    question_Symptoms = "I feel better now";
                }
            }
        }

        if (epiGiven >= epiThreshold)
        {
            // Raises the stored baseline by 9 each pass until it reaches 100 or more, e.g. 80, 89,
            // 98, 107, then stops. The diastolic keeps the original gap.
            if (bpSystolic < 100)
            {
                bpSystolic += 9;
                phys.patientData["bpSystolic"] = bpSystolic;
                phys.patientData["bpDiastolic"] = bpSystolic - pulsePressure;
            }

            // Both bronchodilator totals must meet their thresholds. Once they do, this block
            // reruns every pass and writes the same recovered values again.
            if (salbutamolGiven >= salbutamolThreshold & atroventGiven >= atroventThreshold)
            {
                spo2 = 99;
                phys.patientData["spo2"] = spo2;
                phys.lungSounds["upper_left_inspiration"] = "normal_inspiration";
                phys.lungSounds["upper_right_inspiration"] = "normal_inspiration";
                phys.lungSounds["lower_left_inspiration"] = "normal_inspiration";
                phys.lungSounds["lower_right_inspiration"] = "normal_inspiration";
                phys.lungSounds["upper_left_expiration"] = "normal_expiration";
                phys.lungSounds["upper_right_expiration"] = "normal_expiration";
                phys.lungSounds["lower_left_expiration"] = "normal_expiration";
                phys.lungSounds["lower_right_expiration"] = "normal_expiration";

                respRate = 16;
                phys.patientData["respRate"] = respRate;
                phys.respRate = respRate;
                iTime = 1f;
                eTime = 2f;
                phys.iTime = iTime;
                phys.eTime = eTime;
                // The monitor's end-tidal waveform returns from "sharkfin" to "normal".
                lifepak.etco2Waveform = "normal";

                // Runs once, because it replaces the "cant|breathe" flag that it tests.
                if (voice_Symptoms == "cant|breathe")
                {
                    voice_Symptoms = "my|breathing|feels|better";
                    question_Symptoms = "My breathing feels better";

                    // A recovered Severe patient gets full-sentence history answers.
                    // InitializeResponses redraws the intake and what-happened answers, and the
                    // location and activity answers come from the scene again.
                    if (scenarioType == "Severe")
                    {
                        InitializeResponses();
                        voice_Location = sceneScript.VoiceLocation(true);
                        voice_Person = "my|name is|Greg";
                        voice_DoingStart = sceneScript.VoiceDoingStart(true);
                        voice_PainStart = "I have|no|pain";
                        voice_BetterWorse = "no";
                        voice_Radiate = "no";
                        voice_DescribePain = "I have|no|pain";

                        question_Location = sceneScript.VoiceLocation(false);
                        question_Person = "My name is Greg";
                        question_DoingStart = sceneScript.VoiceDoingStart(false);
                        question_PainStart = "I have no pain";
                        question_BetterWorse = "No";
                        question_Radiate = "No";
                        question_DescribePain = "I have no pain";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Order matters. Heart rate comes first because breathing, pressure and rhythm treat a live
    /// rate of 0 as arrest. Saturation and pressure come before CalculateLOC, which reads phys.spo2
    /// and phys.bpSystolic. CheckAnaphylaxis runs last, so the baselines it changes take effect on
    /// the next pass.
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
        CheckAnaphylaxis();
    }

    /// <summary>
    /// Starts each pass from the baseline heart rate in patientData, so effects never compound
    /// between passes. It adds the effect of every drug now in phys.drugsList, oxygen-debt
    /// tachycardia and the vagal drop, then clamps to 0 to 240. A live rate of 0 or the PEA rhythm
    /// is left untouched, so drugs cannot restart an arrested heart here.
    /// </summary>
    private void CalculateHeartRate()
    {
        float heartRateChange = 0;

        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Epinephrine" && drug.route == "IV")
            {
                // IV epinephrine adds 1000 times its current dose, capped at 15 bpm; e.g. 0.01
                // adds 10.
                heartRateChange += Mathf.Clamp(drug.currentDose * 1000, 0, 15);
            }
            else if (drug.drugName == "Epinephrine" && drug.route == "Pump")
            {
                // Pump epinephrine thresholds scale by weight / 6, and each higher tier closes a
                // larger share of the gap to 160. For a 60 kg patient the top tier starts at
                // 0.0019 and lifts a baseline of 110 by the full 50; the lowest tier closes a
                // tenth of the gap.
                if (drug.currentDose >= (0.00019f * weight / 6))
                {
                    heartRateChange += (160 - phys.patientData["heartRate"]);
                }
                else if (drug.currentDose >= (0.00014f * weight / 6))
                {
                    heartRateChange += ((160 - phys.patientData["heartRate"]) / 2);
                }
                else if (drug.currentDose >= (0.00012f * weight / 6))
                {
                    heartRateChange += ((160 - phys.patientData["heartRate"]) / 3);
                }
                else if (drug.currentDose >= (0.00011f * weight / 6))
                {
                    heartRateChange += ((160 - phys.patientData["heartRate"]) / 4);
                }
                else if (drug.currentDose >= (0.000090f * weight / 6))
                {
                    heartRateChange += ((160 - phys.patientData["heartRate"]) / 5);
                }
                else if (drug.currentDose >= (0.000080f * weight / 6))
                {
                    heartRateChange += ((160 - phys.patientData["heartRate"]) / 6);
                }
                else if (drug.currentDose >= (0.000060f * weight / 6))
                {
                    heartRateChange += ((160 - phys.patientData["heartRate"]) / 7);
                }
                else if (drug.currentDose >= (0.000040f * weight / 6))
                {
                    heartRateChange += ((160 - phys.patientData["heartRate"]) / 8);
                }
                else if (drug.currentDose >= (0.000020f * weight / 6))
                {
                    heartRateChange += ((160 - phys.patientData["heartRate"]) / 9);
                }
                else if (drug.currentDose >= (0.000010f * weight / 6))
                {
                    heartRateChange += ((160 - phys.patientData["heartRate"]) / 10);
                }
            }
            else if (drug.drugName == "Norepinephrine" && drug.route == "Pump")
            {
                // Converts the pump dose to a per-kilogram figure. Below 0.0003 it slows the rate
                // by 3, from 0.0003 up to 0.0005 it does nothing, and above that it adds 5 or 10.
                float currentDoseMcGKgMin = ((drug.currentDose / weight) * 6);

                if (currentDoseMcGKgMin < 0.0003)
                {
                    heartRateChange -= 3;
                }
                if (currentDoseMcGKgMin >= 0.0005 && currentDoseMcGKgMin < 0.001f)
                {
                    heartRateChange += 5;
                }
                if (currentDoseMcGKgMin >= 0.001f)
                {
                    heartRateChange += 10;
                }
            }
            else if (drug.drugName == "Dopamine" && drug.route == "Pump")
            {
                // Dopamine closes a share of the gap to 160 in proportion to its dose per
                // kilogram.
                heartRateChange += ((160 - phys.patientData["heartRate"]) * ((drug.currentDose * 6) / weight * 22.8f));
            }
            else if (drug.drugName == "Salbutamol" || drug.drugName == "Albuterol")
            {
                // Salbutamol or albuterol closes up to 30% of the gap to 160, reached at a dose of
                // 1. For example, a baseline of 120 with a dose of 0.5 adds 40 × 0.15 = 6.
                heartRateChange += (160 - phys.patientData["heartRate"]) * (Mathf.Clamp(drug.currentDose, 0, 1) * 0.3f);
            }
            else if (drug.drugName == "Lorazepam")
            {
                // From 0.8 upward, lorazepam slows the rate by a tenth of the baseline, capped at
                // 5; e.g. 110 bpm loses 5.
                if (drug.currentDose >= 1.8f)
                {
                    heartRateChange -= Mathf.Clamp(phys.patientData["heartRate"] / 10, 0, 5);
                }
                else if (drug.currentDose >= 0.8f)
                {
                    heartRateChange -= Mathf.Clamp(phys.patientData["heartRate"] / 10, 0, 5);
                }
            }
        }

        // Once the reserve is under 100, each point below maxOxygenReserve adds
        // spo2TachycardiaFactor bpm. A reserve of 90 against 120 adds 30, so crossing 100 jumps
        // the rate by about 21 at once.
        if (phys.oxygenReserve < 100)
        {
            heartRateChange += (phys.maxOxygenReserve - phys.oxygenReserve) * (phys.patientData["spo2TachycardiaFactor"]);
        }
        heartRateChange -= phys.patientData["vagalPulseDrop"];

        if (phys.heartRate != 0 && phys.currentRhythm != "PEA")
        {
            // Rounded to whole bpm, e.g. a baseline of 120 plus 6.4 gives 126.
            phys.heartRate = Mathf.Clamp((Mathf.RoundToInt(phys.patientData["heartRate"] + heartRateChange)), 0, 240);
        }
    }

    /// <summary>
    /// Rebuilds live systolic from the baseline plus drug, fluid and vagal effects, clamped to 0 to
    /// 220. It then derives diastolic from phys.pulsePressure, zeroes both during arrest and sets
    /// which pulses can be felt. phys.Tourniquet runs last, after the pulse flags are set.
    /// </summary>
    private void CalculateBloodPressure()
    {
        float bpChange = 0;

        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Fentanyl")
            {
                // Each unit of naloxone on the list cancels 0.1 of fentanyl, never below zero, and
                // each remaining 0.01 of fentanyl lowers systolic by 1. For example, 0.05 fentanyl
                // with 0.2 naloxone leaves 0.03, which gives -3.
                float tempBpChange = drug.currentDose;

                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        tempBpChange = Mathf.Clamp(tempBpChange - (drug2.currentDose / 10), 0, drug.currentDose);
                    }
                }

                bpChange -= tempBpChange / 0.01f;
            }
            else if (drug.drugName == "Morphine")
            {
                // Morphine is reversed ten units per unit of naloxone, and what remains lowers
                // systolic by 2.2 per unit. For example, 5 morphine with 0.2 naloxone leaves 3,
                // which gives -6.6.
                float tempBpChange = drug.currentDose;

                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        tempBpChange = Mathf.Clamp(tempBpChange - (drug2.currentDose * 10), 0, drug.currentDose);
                    }
                }

                bpChange -= tempBpChange * 2.2f;
            }
            else if (drug.drugName == "NitroSpray")
            {
                // 80 mmHg per unit of nitro spray, so 0.4 lowers systolic by 32.
                bpChange -= (drug.currentDose * 80);
            }
            else if (drug.drugName == "Midazolam")
            {
                bpChange -= drug.currentDose / 2;
            }
            else if (drug.drugName == "Salbutamol" || drug.drugName == "Albuterol")
            {
                bpChange += Mathf.RoundToInt(drug.currentDose);
            }
            else if (drug.drugName == "Lorazepam")
            {
                // Both lorazepam tiers stack. At 1.8 or more, a baseline of 85 loses min(8.5, 6) +
                // min(8.5, 10) = 14.5.
                if (drug.currentDose >= 0.8f)
                {
                    bpChange -= Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0, 6);
                }
                if (drug.currentDose >= 1.8f)
                {
                    bpChange -= Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0, 10);
                }
            }

            else if (drug.drugName == "Epinephrine" && drug.route == "IV")
            {
                // IV epinephrine adds 2000 times its dose, capped at the gap to 170 and never more
                // than 102; e.g. 0.01 adds 20.
                bpChange += Mathf.Clamp((drug.currentDose * 2000), 0, Mathf.Clamp((170 - phys.patientData["bpSystolic"]), 0, 102));
            }
            else if (drug.drugName == "Epinephrine" && drug.route == "Pump")
            {
                // The same weight-scaled tiers as the heart rate step, but closing the gap to 220
                // mmHg.
                if (drug.currentDose >= (0.00019f * weight / 6))
                {
                    bpChange += (220 - phys.patientData["bpSystolic"]);
                }
                else if (drug.currentDose >= (0.00014f * weight / 6))
                {
                    bpChange += ((220 - phys.patientData["bpSystolic"]) / 2);
                }
                else if (drug.currentDose >= (0.00012f * weight / 6))
                {
                    bpChange += ((220 - phys.patientData["bpSystolic"]) / 3);
                }
                else if (drug.currentDose >= (0.00011f * weight / 6))
                {
                    bpChange += ((220 - phys.patientData["bpSystolic"]) / 4);
                }
                else if (drug.currentDose >= (0.000090f * weight / 6))
                {
                    bpChange += ((220 - phys.patientData["bpSystolic"]) / 5);
                }
                else if (drug.currentDose >= (0.000080f * weight / 6))
                {
                    bpChange += ((220 - phys.patientData["bpSystolic"]) / 6);
                }
                else if (drug.currentDose >= (0.000060f * weight / 6))
                {
                    bpChange += ((220 - phys.patientData["bpSystolic"]) / 7);
                }
                else if (drug.currentDose >= (0.000040f * weight / 6))
                {
                    bpChange += ((220 - phys.patientData["bpSystolic"]) / 8);
                }
                else if (drug.currentDose >= (0.000020f * weight / 6))
                {
                    bpChange += ((220 - phys.patientData["bpSystolic"]) / 9);
                }
                else if (drug.currentDose >= (0.000010f * weight / 6))
                {
                    bpChange += ((220 - phys.patientData["bpSystolic"]) / 10);
                }
            }
            else if (drug.drugName == "Norepinephrine" && drug.route == "Pump")
            {
                bpChange += ((220 - phys.patientData["bpSystolic"]) * ((drug.currentDose / weight) * 4699));
            }
            else if (drug.drugName == "Dopamine" && drug.route == "Pump")
            {
                bpChange += ((220 - phys.patientData["bpSystolic"]) * ((drug.currentDose * 6) / weight * 6));
            }
        }

        // Fluid raises pressure by fluidfactor per unit, capped at 25.
        if (phys.ivFluid > 0)
        {
            bpChange += Mathf.Clamp((phys.ivFluid * phys.patientData["fluidfactor"]), 0, 25);
        }

        bpChange -= phys.patientData["vagalBPDrop"];
        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + bpChange, 0, 220));
        // Clamped so that diastolic never exceeds systolic or drops below 0.
        phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure, 0, phys.bpSystolic);

        // A live heart rate of 0 (arrest or a VT/VF rhythm) zeroes pressure, whatever the drugs
        // did.
        if (phys.heartRate == 0)
        {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        // The cut-offs run from least to most severe. At 90 or above every site shows its
        // baseline, below 90 the wrists and feet are lost, below 70 the femorals, and below 60 the
        // neck. At 65, for example, only the neck keeps its baseline.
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
    /// Treats phys.oxygenReserve as a pool. It adds the breath credit gathered since the last pass,
    /// spends oxygenReserveFactor (half during 30:2 CPR) and clamps to 0 to maxOxygenReserve. Once
    /// the reserve is under 100, it scales the baseline saturation down by reserve / 100.
    /// </summary>
    private void CalculateOxygenSaturation()
    {
        float oxygenChange = 0;

        // With no heart rate, breaths earn nothing unless 30:2 CPR is applied, or continuous CPR
        // is applied and not paused.
        if (phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            if (!phys.appliedItems.ContainsKey("cpr_continuous") || (phys.appliedItems.ContainsKey("cpr_continuous") && phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause == true))
            {
                phys.breathEffectiveness = 0;
            }
        }

        phys.oxygenReserve += phys.breathEffectiveness;
        // Clearing the credit after adding it means each delivered breath counts only once.
        phys.breathEffectiveness = 0;

        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            // Integer halving: a factor of 2 spends 1 per pass, and a factor of 3 also spends 1.
            phys.oxygenReserve -= phys.oxygenReserveFactor / 2;
        }
        else
        {
            phys.oxygenReserve -= phys.oxygenReserveFactor;
        }

        phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, phys.maxOxygenReserve);
        float oxygenEffectiveness;
        if (phys.oxygenReserve < 100)
        {
            // Example: a baseline of 90 with a reserve of 80 reads 72 after rounding.
            oxygenEffectiveness = phys.oxygenReserve / 100f;
        }
        else
        {
            oxygenEffectiveness = 1;
        }

        phys.spo2 = Mathf.Round(Mathf.Clamp((phys.patientData["spo2"] * oxygenEffectiveness) + (oxygenChange * oxygenEffectiveness), 0, 100));
    }

    /// <summary>
    /// Builds a candidate level from the sedation total, glucose, live systolic and live
    /// saturation. It tests Alert, then Verbal, Pain and Unresponsive, so a worse finding later
    /// overrides an earlier one. It then stops the result rising above GetLOC() and calls
    /// phys.ChangeLOC only when the level actually changes.
    /// </summary>
    private void CalculateLOC()
    {
        string tempLOC = phys.LOC;
        int sedationTotal = 0;

        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Fentanyl")
            {
                float tempEffect = drug.currentDose;

                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        tempEffect = Mathf.Clamp(tempEffect - (drug2.currentDose / 10), 0, drug.currentDose);
                    }
                }
                // Naloxone-adjusted fentanyl adds one sedation point per 0.05, capped at 10; e.g.
                // 0.1 adds 2.
                sedationTotal += Mathf.Clamp(Mathf.RoundToInt(tempEffect / 0.05f), 0, 10);
            }
            else if (drug.drugName == "Morphine")
            {
                float tempEffect = drug.currentDose;

                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        tempEffect = Mathf.Clamp(tempEffect - (drug2.currentDose * 10), 0, drug.currentDose);
                    }
                }

                // Naloxone-adjusted morphine adds one point per 3 units.
                sedationTotal += Mathf.Clamp(Mathf.RoundToInt(tempEffect / 3f), 0, 10);
            }
            else if (drug.drugName == "Ketamine")
            {
                // Ketamine is judged per kilogram. For an 80 kg patient, more than 56 adds 10,
                // enough for Unresponsive, and more than 40 adds 4, exactly the Pain threshold.
                if (drug.currentDose > (0.7 * weight))
                {
                    sedationTotal += 10;
                }
                else if (drug.currentDose > (0.5 * weight))
                {
                    sedationTotal += 4;
                }
            }
            else if (drug.drugName == "Midazolam")
            {
                sedationTotal += Mathf.Clamp(Mathf.RoundToInt(drug.currentDose), 0, 10);
            }
            else if (drug.drugName == "Haloperidol")
            {
                // Haloperidol is capped at 3 points, so on its own it cannot reach the Pain
                // threshold of 4.
                sedationTotal += Mathf.Clamp(Mathf.RoundToInt((drug.currentDose / 2)), 0, 3);
            }
        }

        phys.sedationLevel = sedationTotal;
        if (tempLOC != "Alert")
        {
            // A sub-Alert patient returns to Alert if glucose is at least 3.5, or failing that if
            // systolic is above 74; the later checks can still lower the level again.
            if (phys.glucose >= 3.5)
            {
                tempLOC = "Alert";
            }
            else if (phys.bpSystolic > phys.patientData["BPPain"])
            {
                tempLOC = "Alert";
            }
        }
        if (tempLOC != "Verbal")
        {
            if (phys.glucose < 3.5 && phys.glucose >= 2.5)
            {
                tempLOC = "Verbal";
            }
        }
        if (tempLOC != "Pain")
        {
            // Pain level: sedation at or above dissociationSedation, glucose from 2.0 up to 2.5,
            // or systolic at or below BPPain.
            if (phys.sedationLevel >= phys.patientData["dissociationSedation"])
            {
                tempLOC = "Pain";
            }
            else if (phys.glucose < 2.5 && phys.glucose >= 2.0)
            {
                tempLOC = "Pain";
            }
            else if (phys.bpSystolic <= phys.patientData["BPPain"])
            {
                tempLOC = "Pain";
            }
        }
        if (tempLOC != "Unresponsive")
        {
            // Unresponsive when any one of these holds: glucose under 2.0, full sedation, glucose
            // at or below lowGlucoseLevel, systolic at or below 60, or saturation at or below 82.
            if (phys.glucose < 2.0)
            {
                tempLOC = "Unresponsive";
            }
            else if (phys.sedationLevel >= phys.patientData["fullSedation"])
            {
                tempLOC = "Unresponsive";
            }
            else if (tempLOC != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"])
            {
                tempLOC = "Unresponsive";
            }
            else if (phys.bpSystolic <= phys.patientData["BPUnresponsive"])
            {
                tempLOC = "Unresponsive";
            }
            else if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"])
            {
                tempLOC = "Unresponsive";
            }
        }

        // The floor compares with the starting-level field. If it were "Verbal", a computed
        // "Alert" would still show "Verbal".
        if (GetLOC() == "Unresponsive")
        {
            tempLOC = "Unresponsive";
        }
        else if (GetLOC() == "Pain" && (tempLOC == "Alert" || tempLOC == "Verbal"))
        {
            tempLOC = "Pain";
        }
        else if (GetLOC() == "Verbal" && tempLOC == "Alert")
        {
            tempLOC = "Verbal";
        }

        if (tempLOC != phys.LOC)
        {
            phys.ChangeLOC(tempLOC);
        }
    }

    /// <summary>
    /// Paralysis follows the current doses: rocuronium at or above 0.15 per kg of phys.weight, or
    /// succinylcholine at or above 0.4 per kg of weight. For an 80 kg patient that means 12 and 32.
    /// Only on a change of state does it store and zero the breathing rate, or restore it and
    /// restart breathing.
    /// </summary>
    private void CalculateParalyzed()
    {
        bool paralyzed = false;

        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Rocuronium" && drug.currentDose >= (0.15f * phys.weight))
            {
                paralyzed = true;
            }
            else if (drug.drugName == "Succinylcholine" && drug.currentDose >= (0.4f * weight))
            {
                paralyzed = true;
            }
        }

        if (paralyzed != phys.paralyzed)
        {
            if (paralyzed == false)
            {
                // Restores the rate stored when paralysis began, both here and in the baseline, so
                // later passes of CalculateRespRate keep it.
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                phys.StartCoroutine("Breathing");
            }
            if (paralyzed == true)
            {
                // Stores the current baseline before zeroing it. A later baseline change, such as
                // recovery setting 16, would be overwritten on release.
                paralysisRespRate = phys.patientData["respRate"];
                respRate = 0;
                phys.patientData["respRate"] = 0;
                phys.respRate = 0;
                // The coroutine was started by name, and Unity's StopCoroutine(string) stops only
                // coroutines started with that same name.
                phys.StopCoroutine("Breathing");
            }
            phys.paralyzed = paralyzed;
        }
    }

    /// <summary>
    /// The live breathing rate is the baseline from patientData, or 0 whenever the live heart rate
    /// is 0.
    /// </summary>
    private void CalculateRespRate()
    {
        float respRateChange = 0;

        if (phys.heartRate == 0)
        {
            phys.respRate = 0;
        }
        else
        {
            phys.respRate = (phys.patientData["respRate"] + respRateChange);
        }
    }

    /// <summary>
    /// Rebuilds live pain from baseline patientData painScale each pass, subtracting relief for
    /// every current analgesic dose and clamping to 0 to 10. Removing a drug from phys.drugsList
    /// therefore brings the pain back by itself.
    /// </summary>
    private void CalculatePain()
    {
        float painChange = 0;

        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Fentanyl")
            {
                float tempEffect = drug.currentDose;

                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        tempEffect = Mathf.Clamp(tempEffect - (drug2.currentDose / 10), 0, drug.currentDose);
                    }
                }
                // Each 0.025 of naloxone-adjusted fentanyl removes painMedEffectiveness points;
                // e.g. 0.05 with an effectiveness of 3 removes 6.
                painChange -= Mathf.Round((phys.patientData["painMedEffectiveness"] * (tempEffect / 0.025f)));
            }
            else if (drug.drugName == "Morphine")
            {
                float tempEffect = drug.currentDose;

                foreach (Drug drug2 in phys.drugsList)
                {
                    if (drug2.drugName == "Naloxone")
                    {
                        tempEffect = Mathf.Clamp(tempEffect - (drug2.currentDose * 10), 0, drug.currentDose);
                    }
                }
                // With an effectiveness of 3, 4 units of morphine remove 12 points, more than the
                // whole scale.
                painChange -= Mathf.Round(phys.patientData["painMedEffectiveness"] * tempEffect);
            }
            else if (drug.drugName == "Midazolam")
            {
                // Each 2.5 units of midazolam removes one effectiveness step; e.g. 5 units remove
                // 6.
                painChange -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (drug.currentDose / 2.50f));
            }
            else if (drug.drugName == "NitroSpray")
            {
                // Nitro relief grows linearly up to nitroRelief, reached at 0.4 units.
                painChange -= Mathf.Clamp(((drug.currentDose / 0.4f) * phys.patientData["nitroRelief"]), 0, phys.patientData["nitroRelief"]);
            }
            else if (drug.drugName == "Ketamine" && drug.currentDose > (0.2f * weight))
            {
                // Ketamine above 0.2 per kg removes a flat 12 points with an effectiveness of 3.
                painChange -= phys.patientData["painMedEffectiveness"] * 4;
            }
        }

        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + painChange, 0, 10));
    }

    /// <summary>
    /// Rebuilds live nausea from baseline each pass. Morphine raises it, dimenhydrinate lowers it,
    /// and phys.nauseaReduced is subtracted before the 0 to 10 clamp. A random draw can then make
    /// the patient vomit or speak a nausea line.
    /// </summary>
    private void CalculateNausea()
    {
        float nauseaChange = 0;

        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Morphine")
            {
                nauseaChange += drug.currentDose * phys.patientData["painMedNausea"];
            }
            else if (drug.drugName == "Dimenhydrinate")
            {
                // Dimenhydrinate is capped at 50 units. Each 25 units removes
                // antiemeticEffectiveness points, so 25 units remove 5 and 50 or more remove 10.
                nauseaChange -= Mathf.Clamp((drug.currentDose), 0, 50) / 25 * phys.patientData["antiemeticEffectiveness"];
            }
        }

        nauseaChange -= phys.nauseaReduced;
        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + nauseaChange), 0, 10);

        // The integer Random.Range(1, 50) gives 1 to 49. At nausea 10 the chance of vomiting is 5
        // in 49 per pass; at 5 or more while Alert, each spoken line has a chance of 1 in 49. At
        // nausea 10, draws 1 to 4 trigger vomiting instead of speech.
        int nauseaOdds = Random.Range(1, 50);

        if ((phys.nausea == 10) && (nauseaOdds <= 5))
        {
            phys.Vomit();
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert")

        {
            if (nauseaOdds == 1)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice");
            }
            if (nauseaOdds == 2)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice");
            }
            if (nauseaOdds == 3)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice");
            }
            if (nauseaOdds == 4)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice");
            }
        }
    }

    /// <summary>
    /// Moves phys.etco2 toward GetETCO2's target by a random 1 to 4 per pass (the integer range
    /// excludes 5). A tube at or past maxTubeDepth instead snaps straight to half the target, e.g.
    /// 20 for a target of 40.
    /// </summary>
    private void CalculateEndTidal()
    {
        if (phys.appliedItems.ContainsKey("ett"))
        {
            if (phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"])
            {
                phys.etco2 = Mathf.RoundToInt(0.5f * GetETCO2());
                return;
            }
            phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), Random.Range(1, 5));
        }
        else
        {
            phys.etco2 = Mathf.MoveTowards(phys.etco2, Mathf.RoundToInt(GetETCO2()), Random.Range(1, 5));
        }
    }

    /// <summary>
    /// Rates of 150 or more switch to SVT only once, because the rhythm check stops repeat calls
    /// that would redraw the monitor every tick. Any rate under 150 calls NSR on every tick; a rate
    /// of 0 is an arrest and keeps its rhythm.
    /// </summary>
    private void CalculateRhythm()
    {
        if (phys.heartRate >= 150 && phys.currentRhythm != "SVT")
        {
            SVT();
        }
        else if (phys.heartRate < 150 && phys.heartRate != 0)
        {
            // Each NSR call also runs StopAllCoroutines on this component, cancelling any
            // RhythmTimer chain or Adenosine coroutine started here while the heart is beating.
            NSR();
        }
    }

    /// <summary>
    /// A direct lookup, so a key missing from the current palpation table throws
    /// KeyNotFoundException.
    /// </summary>
    public string Palpate(string bodyPart)
    {
        return palpateData[bodyPart];
    }

    /// <summary>
    /// A direct lookup into whichever inspection table setup or CPR last wrote.
    /// </summary>
    public string Inspect(string bodyPart)
    {
        return inspectData[bodyPart];
    }

    /// <summary>
    /// Forces cardiac arrest: it zeroes the live vitals and sets Unresponsive, then starts VTach or
    /// CoarseVF with equal odds, since Random.Range(0, 2) returns 0 or 1. Either path starts the
    /// timed progression toward asystole. The baseline values in patientData are left as they are.
    /// </summary>
    public void Code()
    {
        phys.respRate = 0;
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
    /// Rewrites the NSR strip, all twelve lead strings and the report fields, clears the monitor's
    /// third-degree-block flag and stops this component's coroutines. The interpretation uses the
    /// baseline heartRate field: 60 or less reads bradycardia, up to 100 normal, and above that
    /// tachycardia, so a baseline of 110 always reads tachycardia.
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
        currentRhythm = "NSR";
        phys.currentRhythm = currentRhythm;
        StopAllCoroutines();
    }

    /// <summary>
    /// Writes the same waveforms as NSR under the PEA key and sets the rhythm to PEA. With PEA
    /// current, CalculateHeartRate stops updating the live rate.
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
        currentRhythm = "PEA";
        phys.currentRhythm = currentRhythm;
        StopAllCoroutines();
    }

    /// <summary>
    /// Writes the wide-complex waveforms and report, then zeroes the live heart rate so the other
    /// Calculate methods treat the patient as arrested. Random.Range(25, 50) uses the integer
    /// overload, so the handoff to CoarseVF waits 25 to 49 seconds, and only once the oxygen
    /// reserve is empty.
    /// </summary>
    public void VTach()
    {
        lifepak.thirdDegreeBlock = false;
        ecgData["VTach"] = "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00" +
            "QRS,0.00";
        ecgData["LeadI"] =
            "0.000,0.020,0.058,0.046,0.024,0.042,0.082,0.103,0.180,0.155,0.136,0.196,0.242,0.167,0.071,-0.026,0.00"
            ;
        ecgData["LeadII"] =
            "0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00,0.00";
        ecgData["LeadIII"] =
            "0.000,0.117,0.271,0.492,0.711,0.840,0.883,0.933,0.938,0.906,0.748,0.648,0.586,0.498,0.210,0.1,0.00";
        ecgData["aVR"] =
            "0.000,-0.025,0.066,0.098,0.130,0.215,0.349,0.464,0.514,0.429,0.265,0.189,0.117,0.037,-0.014,0.00,0.00";
        ecgData["aVL"] =
            "0.000,0.067,0.087,0.091,0.150,0.270,0.391,0.319,0.239,0.160,0.072,-0.019,-0.067,-0.112,-0.072,-0.052,0.00"
            ;
        ecgData["aVF"] =
            "0.000,0.008,0.242,0.471,0.619,0.736,0.865,0.871,0.849,0.745,0.661,0.544,0.368,0.097,0.002,0.000"
            ;
        ecgData["V1"] =
            "0.000,0.075,0.235,0.192,0.218,0.219,0.249,0.223,0.192,0.140,0.131,0.160,0.075,-0.023,-0.076,0.019,0.00"
            ;
        ecgData["V2"] =
            "0.000,0.400,0.800,1.112,1.212,1.324,1.452,1.486,1.444,1.272,1.144,1.072,0.943,0.676,0.064,-0.04,0.00"
            ;
        ecgData["V3"] =
            "0.000,0.333,0.828,1.419,1.590,1.761,1.912,1.954,1.886,1.665,1.507,1.340,1.139,0.409,-0.019,-0.1,0.00";
        ecgData["V4"] =
            "0.000,0.257,0.728,1.140,1.329,1.501,1.648,1.784,1.781,1.594,1.427,1.283,1.202,0.644,0.097,0.01,0.00"
            ;
        ecgData["V5"] =
            "0.000,0.404,0.807,1.195,1.420,1.554,1.740,1.811,1.770,1.553,1.341,1.264,1.145,0.129,-0.073,-0.022,0.00";
        ecgData["V6"] =
            "0.000,0.000,0.034,0.134,0.234,0.318,0.392,0.450,0.495,0.481,0.436,0.398,0.415,0.312,0.158,0.064";

        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.174s";
        ecgData["QT"] = "0.300s/0.543s";
        ecgData["Axes"] = "0 ͦ -53 ͦ 256 ͦ";

        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• wide QRS tachycardia\n• Left axis deviation\n• Left bundle branch block";
        ecgData["Interpretation2"] = "";

        phys.heartRate = 0;
        currentRhythm = "VTach";
        phys.currentRhythm = currentRhythm;
        StartCoroutine(RhythmTimer(Random.Range(25, 50), "CoarseVF"));
    }

    /// <summary>
    /// Coarse fibrillation. After another 25 to 49 second timer, with an empty oxygen reserve,
    /// RhythmTimer calls FineVF.
    /// </summary>
    public void CoarseVF()
    {
        lifepak.thirdDegreeBlock = false;
        ecgData["CoarseVF"] =
            "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";
        ecgData["LeadI"] =
            "0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091";
        ecgData["LeadII"] =
            "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";
        ecgData["LeadIII"] =
            "0.000,0.194,0.388,0.581,0.493,0.266,0.039,0.246,0.447,0.454,0.569,0.294,0.019,0.116,0.330,0.586,0.574,0.420,-0.130,0.016,0.280,0.561,0.729,0.790,0.371,-0.212,0.011,0.233,0.447,0.609,0.545,0.484,0";
        ecgData["aVR"] =
            "0.000,-0.140,-0.280,-0.420,-0.481,-0.366,-0.212,-0.139,-0.166,-0.231,-0.291,-0.291,-0.319,-0.226,-0.212,-0.267,-0.423,-0.346,-0.295,-0.191,-0.099,-0.174,-0.287,-0.308,-0.242,-0.173,-0.052,-0.057,-0.157,-0.257,-0.272,-0.217,-0.186";
        ecgData["aVL"] =
            "0.000,-0.058,-0.057,-0.088,-0.245,-0.284,-0.123,0.011,0.022,0.030,0.033,-0.192,-0.271,-0.199,-0.050,0.038,0.052,-0.019,-0.220,-0.185,-0.185,-0.106,-0.110,0.001,-0.154,-0.214,-0.188,-0.166,-0.164,-0.139,-0.292,-0.359,0";
        ecgData["aVF"] =
            "0.000,0.131,0.275,0.487,0.743,0.700,0.392,0.149,0.166,0.172,0.429,0.546,0.573,0.438,0.284,0.218,0.320,0.530,0.574,0.402,0.333,0.272,0.293,0.377,0.437,0.377,0.303,0.194,0.413,0.408,0.584,0.576,0.382";
        ecgData["V1"] =
            "0.000,0.117,0.283,0.293,0.215,0.091,0.003,0.011,0.099,0.260,0.323,0.244,0.153,0.056,0.030,0.095,0.194,0.347,0.329,0.123,-0.001,-0.061,-0.041,0.257,0.324,0.300,0.095,-0.068,-0.108,-0.113,0.108,0.194,0.153";
        ecgData["V2"] =
            "0.000,0.250,0.482,0.522,0.438,0.325,0.114,0.081,0.218,0.463,0.551,0.482,0.399,0.228,0.190,0.325,0.441,0.553,0.524,0.362,0.194,0.052,0.293,0.464,0.596,0.442,0.242,0.092,-0.019,0.004,0.284,0.418,0.367";
        ecgData["V3"] =
            "0.000,0.181,0.362,0.489,0.414,0.369,0.312,0.134,0.209,0.335,0.503,0.522,0.449,0.348,0.196,0.167,0.282,0.439,0.596,0.508,0.308,0.108,-0.024,0.229,0.483,0.678,0.685,0.417,0.163,-0.091,-0.067,0.282,0.391";
        ecgData["V4"] =
            "0.000,0.208,0.359,0.385,0.355,0.103,-0.241,-0.387,-0.150,-0.115,-0.067,0.001,0.042,-0.200,-0.109,0.114,0.256,0.168,-0.042,-0.138,-0.302,-0.110,0.207,0.310,0.217,-0.016,-0.301,-0.236,-0.092,0.171,0.276,0.271,0.121";
        ecgData["V5"] =
            "0.000,0.192,0.304,0.367,0.363,0.112,-0.144,-0.253,-0.081,-0.025,-0.006,0.067,0.014,-0.275,-0.317,-0.086,0.144,0.111,0.003,-0.081,-0.359,-0.122,0.114,0.226,0.220,0.079,-0.246,-0.253,-0.021,0.095,0.199,0.185,0.098";
        ecgData["V6"] =
            "0.000,0.121,0.241,0.360,0.368,0.294,0.041,-0.089,0.100,0.131,0.195,0.260,0.200,-0.094,-0.051,0.149,0.316,0.324,0.264,0.179,-0.137,0.034,0.195,0.330,0.324,0.165,-0.118,-0.138,0.038,0.215,0.380,0.251,0.122";

        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.00";
        ecgData["QT"] = "0.000s/0.000s";
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";
        phys.heartRate = 0;
        currentRhythm = "CoarseVF";
        phys.currentRhythm = currentRhythm;
        StartCoroutine(RhythmTimer(Random.Range(25, 50), "FineVF"));
    }

    /// <summary>
    /// Stores the same sample strings as CoarseVF under the FineVF key, then queues Asystole on the
    /// same timer rule.
    /// </summary>
    public void FineVF()
    {
        lifepak.thirdDegreeBlock = false;
        ecgData["FineVF"] =
            "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";
        ecgData["LeadI"] =
            "0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091";
        ecgData["LeadII"] =
            "0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003";
        ecgData["LeadIII"] =
            "0.000,0.194,0.388,0.581,0.493,0.266,0.039,0.246,0.447,0.454,0.569,0.294,0.019,0.116,0.330,0.586,0.574,0.420,-0.130,0.016,0.280,0.561,0.729,0.790,0.371,-0.212,0.011,0.233,0.447,0.609,0.545,0.484,0";
        ecgData["aVR"] =
            "0.000,-0.140,-0.280,-0.420,-0.481,-0.366,-0.212,-0.139,-0.166,-0.231,-0.291,-0.291,-0.319,-0.226,-0.212,-0.267,-0.423,-0.346,-0.295,-0.191,-0.099,-0.174,-0.287,-0.308,-0.242,-0.173,-0.052,-0.057,-0.157,-0.257,-0.272,-0.217,-0.186";
        ecgData["aVL"] =
            "0.000,-0.058,-0.057,-0.088,-0.245,-0.284,-0.123,0.011,0.022,0.030,0.033,-0.192,-0.271,-0.199,-0.050,0.038,0.052,-0.019,-0.220,-0.185,-0.185,-0.106,-0.110,0.001,-0.154,-0.214,-0.188,-0.166,-0.164,-0.139,-0.292,-0.359,0";
        ecgData["aVF"] =
            "0.000,0.131,0.275,0.487,0.743,0.700,0.392,0.149,0.166,0.172,0.429,0.546,0.573,0.438,0.284,0.218,0.320,0.530,0.574,0.402,0.333,0.272,0.293,0.377,0.437,0.377,0.303,0.194,0.413,0.408,0.584,0.576,0.382";
        ecgData["V1"] =
            "0.000,0.117,0.283,0.293,0.215,0.091,0.003,0.011,0.099,0.260,0.323,0.244,0.153,0.056,0.030,0.095,0.194,0.347,0.329,0.123,-0.001,-0.061,-0.041,0.257,0.324,0.300,0.095,-0.068,-0.108,-0.113,0.108,0.194,0.153";
        ecgData["V2"] =
            "0.000,0.250,0.482,0.522,0.438,0.325,0.114,0.081,0.218,0.463,0.551,0.482,0.399,0.228,0.190,0.325,0.441,0.553,0.524,0.362,0.194,0.052,0.293,0.464,0.596,0.442,0.242,0.092,-0.019,0.004,0.284,0.418,0.367";
        ecgData["V3"] =
            "0.000,0.181,0.362,0.489,0.414,0.369,0.312,0.134,0.209,0.335,0.503,0.522,0.449,0.348,0.196,0.167,0.282,0.439,0.596,0.508,0.308,0.108,-0.024,0.229,0.483,0.678,0.685,0.417,0.163,-0.091,-0.067,0.282,0.391";
        ecgData["V4"] =
            "0.000,0.208,0.359,0.385,0.355,0.103,-0.241,-0.387,-0.150,-0.115,-0.067,0.001,0.042,-0.200,-0.109,0.114,0.256,0.168,-0.042,-0.138,-0.302,-0.110,0.207,0.310,0.217,-0.016,-0.301,-0.236,-0.092,0.171,0.276,0.271,0.121";
        ecgData["V5"] =
            "0.000,0.192,0.304,0.367,0.363,0.112,-0.144,-0.253,-0.081,-0.025,-0.006,0.067,0.014,-0.275,-0.317,-0.086,0.144,0.111,0.003,-0.081,-0.359,-0.122,0.114,0.226,0.220,0.079,-0.246,-0.253,-0.021,0.095,0.199,0.185,0.098";
        ecgData["V6"] =
            "0.000,0.121,0.241,0.360,0.368,0.294,0.041,-0.089,0.100,0.131,0.195,0.260,0.200,-0.094,-0.051,0.149,0.316,0.324,0.264,0.179,-0.137,0.034,0.195,0.330,0.324,0.165,-0.118,-0.138,0.038,0.215,0.380,0.251,0.122";

        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.00";
        ecgData["QT"] = "0.000s/0.000s";
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";
        phys.heartRate = 0;
        currentRhythm = "FineVF";
        phys.currentRhythm = currentRhythm;
        StartCoroutine(RhythmTimer(Random.Range(25, 50), "Asystole"));
    }

    /// <summary>
    /// The last step of the arrest chain: it writes flat strings and starts no further timer.
    /// </summary>
    public void Asystole()
    {
        lifepak.thirdDegreeBlock = false;
        ecgData["Asystole"] =
            "0.00,0.00,0.00";
        ecgData["LeadI"] =
            "0.00,0.00,0.00";
        ecgData["LeadII"] =
            "0.00,0.00,0.00";
        ecgData["LeadIII"] =
            "0.00,0.00,0.00";
        ecgData["aVR"] =
            "0.00,0.00,0.00";
        ecgData["aVL"] =
            "0.00,0.00,0.00";
        ecgData["aVF"] =
            "0.00,0.00,0.00";
        ecgData["V1"] =
            "0.00,0.00,0.00";
        ecgData["V2"] =
            "0.00,0.00,0.00";
        ecgData["V3"] =
            "0.00,0.00,0.00";
        ecgData["V4"] =
            "0.00,0.00,0.00";
        ecgData["V5"] =
            "0.00,0.00,0.00";
        ecgData["V6"] =
            "0.00,0.00,0.00";

        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.00";
        ecgData["QT"] = "0.000s/0.000s";
        ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Asystole";
        ecgData["Interpretation2"] = "";
        currentRhythm = "Asystole";
        phys.currentRhythm = currentRhythm;
        phys.heartRate = 0;
    }

    /// <summary>
    /// Reached from CalculateRhythm when the live rate is 150 or more. Unlike the other rhythm
    /// methods, it tells the monitor entry in phys.appliedItems to redraw at once, so that entry
    /// must exist. It leaves the third-degree-block flag as it is.
    /// </summary>
    public void SVT()
    {
        ecgData["SVT"] =
            "0.000,0.060,0.097,0.104,0.082,-0.006,-0.039,-0.061,-0.054,-0.052,0.195,0.480QRS,-0.034,-0.104,-0.071,-0.056,-0.041,-0.025,-0.004,0.017,0.072,0.131,0.175,0.246,0.316,0.347,0.362,0.335,0.267,0.154,0.096,0.050,0.036,0.049";
        ecgData["LeadI"] =
            "0.000,0.000,0.015,0.065,0.064,-0.008,-0.022,-0.033,-0.038,-0.090,0.116,0.538,0.434,0.143,0.110,0.097,0.116,0.140,0.173,0.248,0.291,0.398,0.485,0.527,0.513,0.489,0.378,0.255,0.117,0.043,0.006,0.000,0.000,0.000";
        ecgData["LeadII"] =
            "0.000,0.060,0.097,0.104,0.082,-0.006,-0.039,-0.061,-0.054,-0.052,0.195,0.480,-0.034,-0.104,-0.071,-0.056,-0.041,-0.025,-0.004,0.017,0.072,0.131,0.175,0.246,0.316,0.347,0.362,0.335,0.267,0.154,0.096,0.050,0.036,0.049";
        ecgData["LeadIII"] =
            "0.000,0.025,0.097,0.122,0.070,0.020,0.015,0.010,0.006,0.002,0.048,0.056,-0.050,-0.450,-0.175,-0.147,-0.135,-0.135,-0.175,-0.211,-0.239,-0.269,-0.305,-0.342,-0.292,-0.203,-0.089,0.038,0.130,0.147,0.128,0.079,0.062,0.062";
        ecgData["aVR"] =
            "0.000,-0.028,-0.056,-0.090,-0.118,-0.098,-0.014,0.019,0.012,0.019,0.031,-0.064,-0.467,-0.084,-0.030,-0.022,-0.028,-0.040,-0.065,-0.102,-0.144,-0.187,-0.261,-0.331,-0.386,-0.394,-0.387,-0.277,-0.185,-0.052,-0.017,-0.002,0.008,0.010";
        ecgData["aVL"] =
            "0,0.000,-0.008,-0.015,-0.009,0.021,0.010,-0.040,-0.031,-0.003,-0.018,-0.038,0.199,0.499,0.334,0.145,0.136,0.127,0.141,0.176,0.240,0.279,0.313,0.348,0.360,0.329,0.239,0.145,0.037,0.03,0.00,0,0,0";
        ecgData["aVF"] =
            "0.000,0.029,0.065,0.102,0.081,0.047,0.002,-0.031,-0.031,-0.020,0.005,0.156,-0.062,-0.290,-0.142,-0.133,-0.125,-0.125,-0.125,-0.125,-0.125,-0.117,-0.099,-0.039,0.037,0.115,0.163,0.184,0.166,0.127,0.076,0.048,0.027,0";
        ecgData["V1"] =
            "0.000,0.008,0.015,0.006,-0.044,-0.086,-0.118,-0.106,-0.013,0.007,0.022,0.036,0.049,-0.273,-0.673,-0.250,0.090,0.067,0.051,0.047,0.044,0.035,0.018,-0.003,-0.028,-0.053,-0.078,-0.157,-0.183,-0.208,-0.203,-0.142,-0.081,0";
        ecgData["V2"] =
            "0.000,0.004,0.008,0.001,-0.033,-0.078,-0.098,-0.070,-0.029,-0.010,-0.005,-0.005,-0.036,-0.153,-0.264,0.284,0.306,0.265,0.277,0.296,0.318,0.388,0.483,0.583,0.683,0.742,0.670,0.535,0.380,0.225,0.070,0.000,0,0";
        ecgData["V3"] =
            "0.000,-0.005,-0.010,0.003,0.034,0.048,0.019,0.007,0.002,-0.008,-0.017,-0.027,-0.128,-0.060,0.130,0.375,0.361,0.448,0.519,0.610,0.701,0.869,1.087,1.362,1.631,1.868,1.912,1.733,1.451,1.031,0.596,0.172,0,0";
        ecgData["V4"] =
            "0.000,0.013,0.031,0.049,0.037,0.019,0.003,-0.010,-0.010,-0.010,-0.091,0.545,1.022,0.775,0.389,0.336,0.359,0.403,0.493,0.586,0.728,0.961,1.182,1.353,1.428,1.349,1.181,0.939,0.576,0.300,0.162,0.099,0,0";
        ecgData["V5"] =
            "0.000,0.027,0.057,0.067,0.055,0.036,0.003,0.000,0.000,-0.019,-0.105,0.562,1.021,0.610,0.333,0.347,0.360,0.437,0.540,0.653,0.792,0.948,1.167,1.378,1.443,1.318,1.160,0.834,0.528,0.288,0.188,0,0,0";
        ecgData["V6"] =
            "0,0.027,0.044,0.062,0.068,0.033,-0.010,-0.010,-0.007,-0.018,-0.004,0.481,0.668,0.356,0.075,0.032,0.031,0.038,0.061,0.085,0.149,0.205,0.255,0.305,0.323,0.330,0.316,0.275,0.213,0.123,0.073,0.042,0.029,0";
        ecgData["PR"] = "PR 0.142s";
        ecgData["QRS"] = "QRS 0.142s";
        ecgData["QT"] = "0.302s/0.492s";
        ecgData["Axes"] = "-80 ͦ 95 ͦ -80 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n•Probable supraventricular tachycardia\n• IV conduction defect";
        ecgData["Interpretation2"] = "";
        currentRhythm = "SVT";
        phys.currentRhythm = currentRhythm;
        // Looks up the monitor through phys.appliedItems rather than the cached field, so a
        // missing entry throws.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("SVT");
        StopAllCoroutines();
    }

    public void AFib()
    {
    }

    /// <summary>
    /// Interpretation by baseline rate: 40 or less reads junctional bradycardia, up to 60 escape
    /// rhythm, up to 100 accelerated, and above that junctional tachycardia. It stops no
    /// coroutines.
    /// </summary>
    public void Junctional()
    {
        ecgData["Junctional"] =
        "0.000,0.000,0.000,0.062,0.937QRS,0.729,0.113,0.080,0.056,0.031,0.010,-0.001,-0.012,-0.022,-0.012,0.003,0.020,0.041,0.062,0.089,0.123,0.158,0.204,0.193,0.162,0.133,0.100,0.064,0.048,0.037,0.037,0.037,0.037,0.037";
        ecgData["LeadI"] =
        "0.000,0.000,0.047,0.318,0.282,0.018,0.011,0.011,0.011,0.007,0.000,-0.004,-0.009,-0.015,-0.025,-0.034,-0.017,0.002,0.021,0.043,0.077,0.109,0.138,0.148,0.124,0.065,0.022,0.005,-0.004,-0.014,-0.022,-0.016,-0.010,0";
        ecgData["LeadII"] =
        "0.000,0.000,0.000,0.062,0.937,0.729,0.113,0.080,0.056,0.031,0.010,-0.001,-0.012,-0.022,-0.012,0.003,0.020,0.041,0.062,0.089,0.123,0.158,0.204,0.193,0.162,0.133,0.100,0.064,0.048,0.037,0.037,0.037,0.037,0.037";
        ecgData["LeadIII"] =
        "0.000,-0.006,-0.011,-0.052,0.667,0.654,0.134,0.058,0.042,0.025,0.000,-0.007,0.003,0.013,0.024,0.035,0.044,0.054,0.063,0.076,0.085,0.085,0.085,0.083,0.043,0.005,0.000,0.000,0.000,0.002,0.004,0.006,0.008,0.010";
        ecgData["aVR"] =
        "0.000,-0.006,-0.012,-0.019,0.006,0.322,0.313,0.113,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,-0.006,-0.034,-0.062,-0.091,-0.119,-0.147,-0.135,-0.096,-0.056,-0.017,0.00,0.00,0.00,0.00,0.00";
        ecgData["aVL"] =
        "0.000,0.000,0.000,0.000,0.000,0.608,1.104,0.287,0.024,0.023,0.022,0.021,0.020,0.019,0.019,0.018,0.017,0.016,0.015,0.014,0.013,0.012,0.035,0.065,0.095,0.122,0.122,0.101,0.067,0.034,0.024,0.024,0.024";
        ecgData["aVF"] =
        "0.000,0.008,0.015,0.023,-0.012,-0.056,0.742,0.122,0.018,-0.018,-0.012,0.000,0.000,-0.006,-0.012,-0.012,-0.012,-0.012,0.005,0.030,0.058,0.086,0.111,0.122,0.122,0.122,0.101,0.071,0.054,0.043,0.032,0.012,0.012,0.017";
        ecgData["V1"] =
        "0.000,0.030,0.217,-0.395,-0.428,-0.055,0.053,0.083,0.095,0.074,0.020,0.012,0.012,0.010,0.003,-0.004,-0.011,-0.034,-0.081,-0.145,-0.202,-0.275,-0.314,-0.310,-0.122,0.030,0.080,0.100,0.109,0.101,0.086,0.065,0.053,0.0";
        ecgData["V2"] =
        "0.000,0.012,0.046,-0.779,-0.639,-0.046,0.019,0.058,0.070,0.021,-0.005,-0.011,-0.004,0.006,0.011,0.008,0.004,0.001,-0.026,-0.065,-0.145,-0.202,-0.207,-0.170,-0.046,0.037,0.095,0.110,0.110,0.102,0.083,0.065,0.052,0.027";
        ecgData["V3"] =
        "0.000,0.105,0.497,-0.009,-0.285,0.030,0.045,0.110,0.110,0.034,0.024,0.024,0.025,0.031,0.036,0.042,0.048,0.054,0.059,0.049,0.029,-0.004,-0.012,-0.009,0.041,0.099,0.113,0.125,0.132,0.134,0.134,0.110,0.091,0.069";
        ecgData["V4"] =
        "0.000,0.001,0.026,0.354,0.868,0.413,0.023,0.014,0.003,0.009,0.010,0.006,0.002,0.000,0.000,0.000,0.033,0.070,0.093,0.114,0.134,0.134,0.125,0.112,0.096,0.081,0.066,0.047,0.037,0.037,0.039,0.042,0.046,0.049";
        ecgData["V5"] =
        "0.000,0.010,0.028,0.144,0.965,0.990,0.098,0.063,0.041,0.022,0.012,0.012,0.012,0.012,0.012,0.012,0.045,0.079,0.115,0.151,0.191,0.234,0.269,0.281,0.229,0.181,0.135,0.105,0.094,0.086,0.089,0.07,0.04,0.01";
        ecgData["V6"] =
        "0.000,0.005,0.010,0.357,0.974,0.927,0.106,0.041,0.009,0.000,0.000,0.000,0.000,0.000,0.000,0.011,0.030,0.055,0.082,0.112,0.143,0.184,0.225,0.243,0.223,0.178,0.149,0.114,0.071,0.061,0.061,0.061,0.050,0.039";
        ecgData["PR"] = "PR 0.000s";
        ecgData["QRS"] = "QRS 0.088s";
        ecgData["QT"] = "0.360s/0.487s";
        ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
        if (heartRate <= 40)
        {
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
        currentRhythm = "Junctional";
        phys.currentRhythm = currentRhythm;
    }

    /// <summary>
    /// Besides the QRS strings, it stores separate P-wave strings under "P"-prefixed keys for every
    /// lead.
    /// </summary>
    public void Idioventricular()
    {
        ecgData["Idioventricular"] =
        "0.000,-0.038,-0.136,-0.338,-0.346,-0.364QRS,-0.189,-0.158,0.023,0.056,0.082,0.097,0.124,0.166,0.235,0.341,0.417,0.406,0.305,0.211,0.098,0.060,0.045,0.033,0.028,0.024,0.019,0.014";
        ecgData["LeadI"] =
        "0.000,-0.024,-0.087,-0.206,-0.242,-0.309,-0.289,-0.151,0.029,0.061,0.105,0.125,0.170,0.240,0.340,0.425,0.451,0.385,0.250,0.162,0.093,0.071,0.039,0.011,0.00,0.00,0.00,0.00";
        ecgData["LeadII"] =
        "0.000,-0.038,-0.136,-0.338,-0.346,-0.364,-0.189,-0.158,0.023,0.056,0.082,0.097,0.124,0.166,0.235,0.341,0.417,0.406,0.305,0.211,0.098,0.060,0.045,0.033,0.028,0.024,0.019,0.014";
        ecgData["LeadIII"] =
        "0.000,-0.006,-0.086,-0.086,-0.150,-0.060,0.055,-0.016,-0.015,-0.026,-0.033,-0.038,-0.050,-0.094,-0.105,-0.099,-0.059,-0.006,0.032,0.028,0.021,0.017,0.014,0.013,0.011,0.010,0.009,0.007";
        ecgData["aVR"] =
        "0.000,0.010,0.112,0.241,0.260,0.323,0.253,0.113,-0.054,-0.083,-0.110,-0.138,-0.179,-0.241,-0.312,-0.382,-0.434,-0.428,-0.336,-0.188,-0.109,-0.075,-0.059,-0.050,-0.050,-0.045,-0.029,0.00";
        ecgData["aVL"] =
        "0.000,0.000,0.000,-0.047,-0.013,-0.117,-0.180,-0.053,0.042,0.047,0.063,0.090,0.124,0.166,0.215,0.263,0.232,0.150,0.111,0.075,0.035,0.020,0.016,0.012,0.007,0.011,0.016,0.021";
        ecgData["aVF"] =
        "0.000,-0.014,-0.097,-0.189,-0.242,-0.208,-0.052,-0.082,0.001,0.014,0.021,0.028,0.031,0.042,0.067,0.102,0.156,0.181,0.153,0.090,0.058,0.040,0.027,0.027,0.022,0.014,0.010,0.007";
        ecgData["V1"] =
        "0.000,0.008,0.041,0.021,0.014,-0.142,-0.225,0.056,0.445,0.244,-0.020,-0.033,-0.037,-0.049,-0.066,-0.096,-0.130,-0.168,-0.189,-0.182,-0.130,-0.061,-0.014,0.007,0.017,0.027,0.032,0.028";
        ecgData["V2"] =
        "0.000,0.010,0.028,-0.044,-0.298,-1.081,-1.411,-1.048,-0.386,-0.083,0.117,0.184,0.246,0.342,0.469,0.597,0.738,0.862,0.835,0.621,0.415,0.230,0.166,0.141,0.141,0.139,0.131,0.124";
        ecgData["V3"] =
        "0.000,0.015,0.029,-0.166,-0.651,-1.952,-2.496,-1.806,-0.764,-0.113,0.265,0.364,0.457,0.550,0.660,0.864,1.104,1.223,1.203,0.863,0.531,0.261,0.139,0.107,0.095,0.088,0.080,0.072";
        ecgData["V4"] =
        "0.000,0.015,0.029,-0.166,-0.651,-1.952,-2.496,-1.806,-0.764,-0.113,0.265,0.364,0.457,0.550,0.660,0.864,1.104,1.223,1.203,0.863,0.531,0.261,0.139,0.107,0.095,0.088,0.080,0.072";
        ecgData["V5"] =
        "0.000,0.015,0.029,-0.166,-0.651,-1.952,-2.496,-1.806,-0.764,-0.113,0.265,0.364,0.457,0.550,0.660,0.864,1.104,1.223,1.203,0.863,0.531,0.261,0.139,0.107,0.095,0.088,0.080,0.072";
        ecgData["V6"] =
        "0.000,0.012,0.024,-0.110,-0.531,-1.519,-1.793,-1.568,-0.739,-0.067,0.237,0.358,0.422,0.524,0.680,0.849,1.012,1.144,1.133,0.962,0.508,0.234,0.150,0.122,0.07,0.06,0.05,0.00";
        ecgData["PWave"] =
        "0.000,0.029,0.116,0.124,0.116,0.052,-0.010,-0.010";
        ecgData["PLeadI"] =
        "0.000,0.010,0.044,0.062,0.062,0.017,-0.001,-0.010";
        ecgData["PLeadII"] = "0.000,0.029,0.116,0.124,0.116,0.052,-0.010,-0.010";
        ecgData["PLeadIII"] =
        "0.000,0.008,0.057,0.083,0.082,0.048,0.016,0.00";
        ecgData["PaVR"] =
        "0.000,-0.054,-0.066,-0.062,-0.009,0.011,0.0,0.0";
        ecgData["PaVL"] =
        "0.000,0.000,0.034,0.052,0.029,0.010,0.003,0.00";
        ecgData["PaVF"] =
        "0.000,0.030,0.063,0.091,0.085,0.075,0.029,0.00";
        ecgData["PV1"] =
        "0.000,0.042,0.013,-0.109,-0.093,-0.062,-0.006,0.00";
        ecgData["PV2"] =
        "0.000,0.042,0.062,-0.028,-0.083,-0.042,-0.022,-0.010";
        ecgData["PV3"] =
        "0.000,0.020,0.064,0.053,0.006,0.000,0.000,0.00";
        ecgData["PV4"] =
        "0.000,0.040,0.042,0.041,0.028,0.017,0.009,0.001";
        ecgData["PV5"] =
        "0.000,0.040,0.050,0.052,0.038,0.017,0.001,0.00";
        ecgData["PV6"] =
        "0.000,0.030,0.063,0.079,0.083,0.062,0.024,0.00";
        ecgData["PR"] = "PR 0.162s";
        ecgData["QRS"] = "QRS 0.084s";
        ecgData["QT"] = "0.360s/0.487s";
        ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Ventricular escape rhythm\n";
        ecgData["Interpretation2"] = "";
        currentRhythm = "Idioventricular";
        phys.currentRhythm = currentRhythm;
        lifepak.thirdDegreeBlock = false;
    }

    public void PulseCheck()
    {
    }

    /// <summary>
    /// Leaves lasting chest findings that any later inspection or palpation of the chest reports.
    /// </summary>
    public void CPR()
    {
        inspectData["male_chest"] = "Obvious chest wall deformity";
        palpateData["male_chest"] = "Crepitus present, chest wall unstable";
    }

    /// <summary>
    /// The joules value is not used, and the rhythm is left unchanged.
    /// </summary>
    public void Cardiovert(float joules)
    {
        //Just draw shock on screen
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }

    public void Yankauer()
    {
    }

    /// <summary>
    /// As with Cardiovert, the energy and the current rhythm are not used.
    /// </summary>
    public void Defibrillate(float joules)
    {
        //Just draw shock on screen
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }

    /// <summary>
    /// Waits rhythmTime seconds, then moves to nextRhythm only if phys.oxygenReserve is exactly 0.
    /// Otherwise it starts a fresh copy of itself with the same delay, so the VTach, CoarseVF,
    /// FineVF, Asystole chain stalls while any reserve remains. Every copy runs on this component,
    /// so StopAllCoroutines ends the chain.
    /// </summary>
    IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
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
            StartCoroutine(RhythmTimer(rhythmTime, nextRhythm));
        }
    }

    /// <summary>
    /// Records an infusion-start event once per drug name, with the dose from the first call;
    /// infusionsList makes repeat calls do nothing. The event names match infusion branches that
    /// EvaluateScenario grades, and unlisted medication names are ignored.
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
                phys.NewStealthEvent("Dimenhydrinate Infusion Initiated", "DimenhydrinateInfusion", dose, "mg");
            }
        }
    }

    Drug GetMedication(string medication)
    {
        Drug drug = null;

        foreach (Drug drug2 in phys.drugsList)
        {
            if (drug2.drugName == medication)
            {
                drug = drug2;
                return drug;
            }
        }
        return drug;
    }

    //Main call for all medication delivered
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    {
        // Only adenosine, ipratropium, dextrose, dimenhydrinate, diphenhydramine, IM epinephrine
        // and salbutamol or albuterol change state here; the other listed names do nothing in this
        // method. Drug effects on vitals come from the Calculate methods reading phys.drugsList.
        if (medication == "Activated Charcoal")
        {
        }
        else if (medication == "Adenosine")
        {
            // Passes the metabolized amount, not currentDose, to the threshold check.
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
            // Sums currentDose on every call into the ipratropium total that CheckAnaphylaxis
            // compares with atroventThreshold.
            atroventGiven += currentDose;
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
            // Adds the metabolized amount straight to the live glucose, clamped to 0 to 20, which
            // CalculateLOC reads on its next pass.
            phys.glucose += metabolized;
            phys.glucose = Mathf.Clamp(phys.glucose, 0, 20);
        }
        else if (medication == "Dimenhydrinate")
        {
            // Sums toward the threshold of 25 that clears nausea in CheckAnaphylaxis.
            gravolGiven += currentDose;
        }
        else if (medication == "Diphenhydramine")
        {
            // Sums toward the threshold of 40 that clears itching in CheckAnaphylaxis.
            benadrylGiven += currentDose;
        }
        else if (medication == "Dopamine")
        {
        }
        else if (medication == "Epinephrine")
        {
            // Only IM doses count, and only the largest single one. Doses of 0.3 then 0.5 leave
            // 0.5, not 0.8.
            if (route == "IM")
            {
                if (currentDose > epiGiven)
                {
                    epiGiven = currentDose;
                }
            }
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
        else if (medication == "Salbutamol" || medication == "Albuterol")
        {
            // Both names feed the same total that CheckAnaphylaxis compares with
            // salbutamolThreshold.
            salbutamolGiven += currentDose;
        }
    }

    /// <summary>
    /// Above the threshold, it causes pain and sets the rhythm to asystole with a redraw, then
    /// waits 2 to 4 seconds. It does not restore the rhythm itself: the next CalculateRhythm pass
    /// sees the unchanged live rate and switches back to NSR, or to SVT at 150 or more.
    /// </summary>
    public IEnumerator Adenosine(float dose)
    {
        if (dose > adenosineThreshold)
        {
            var LifePakObj = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
            phys.Pain();
            phys.currentRhythm = "Asystole";
            LifePakObj.CreateECG("Asystole");
            yield return new WaitForSeconds(Random.Range(2f, 4f));
        }

        yield return null;
    }

    /// <summary>
    /// Clears aspiration and reports whether there was any to clear.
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

    IEnumerator CarotidMassage()
    {
        yield return null;
    }

    /// <summary>
    /// Only the two shoulders and the two lower legs accept intraosseous access.
    /// </summary>
    public bool IO(string location)
    {
        if (location == "male_shoulder_left") return true;
        if (location == "male_shoulder_right") return true;
        if (location == "male_leg_lower_left") return true;
        if (location == "male_leg_lower_right") return true;
        return false;
    }

    /// <summary>
    /// Each limb site fails when Random.Range(0, 100) returns 0, 1 or 2, a 3% chance. The neck
    /// always succeeds, and any other site fails.
    /// </summary>
    public bool IV(string location)
    {
        if (location == "male_arm_lower_left")
        {
            if (Random.Range(0, 100) <= 2)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        if (location == "male_arm_lower_right")
        {
            if (Random.Range(0, 100) <= 2)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        if (location == "male_foot_left")
        {
            if (Random.Range(0, 100) <= 2)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        if (location == "male_foot_right")
        {
            if (Random.Range(0, 100) <= 2)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        if (location == "male_neck")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Supraglottic placement always succeeds in this scenario.
    /// </summary>
    public bool IGel()
    {
        return true;
    }

    /// <summary>
    /// Endotracheal placement always succeeds; depth effects come through CalculateEndTidal.
    /// </summary>
    public bool ETT()
    {
        return true;
    }

    /// <summary>
    /// This scenario has no airway obstruction to find.
    /// </summary>
    public string Magill()
    {
        return "No obstructions located";
    }

    public void Pacing(bool isPacing)
    {
        if (isPacing)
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
                ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular paced rhythm";
                ecgData["Interpretation2"] = "";
            }
        }
        if (!isPacing)
        {
            // Resets both the baseline and the live value, so pain ends on this call instead of
            // waiting for the next pass.
            phys.patientData["painScale"] = painScale;
            phys.painScale = painScale;
        }
    }

    /// <summary>
    /// Walks the recorded events in order, adding a Green, Red, Yellow or Info result for each
    /// through phys.AddResult, gated by PlayerPrefs scope flags, scenario type and event order. It
    /// then adds results for missing key actions and excessive total doses, reports a critical
    /// error if any was flagged, and uploads. The local epiGiven and benadrylGiven flags hide the
    /// same-named dose fields.
    /// </summary>
    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        bool criticalError = false;
        bool chestPalpated = false;
        bool bloodPressureOb = false;
        bool pulseOxOb = false;
        bool standClear = false;
        bool epiGiven = false;
        bool ivSolu = false;
        bool benadrylGiven = false;
        bool salbutamolAdded = false;
        bool atroventAdded = false;
        bool anaphylaxisRisk = false;
        // Counted from IVFailed events. Events are read in order, so only failures before an IO
        // event make it Green, and two are needed.
        int ioFails = 0;

        foreach (RecordedEvent obj in eventsList)
        {
            if (obj.eventName == "ScenarioStart")
            {
                phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
            }
            else if (obj.eventName == "ScenarioEnd")
            {
                phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
            }
            else if (obj.eventName == "CheckResponsiveness")
            {
                phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
            }
            else if (obj.eventName == "LOCChange")
            {
                phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
            }
            else if (obj.eventName == "Allergies")
            {
                phys.AddResult(obj.timeStamp, obj.message, "It is important to check this patient's allergy status", "Green", obj);
            }
            else if (obj.eventName == "Medications")
            {
                phys.AddResult(obj.timeStamp, obj.message, "It is important to check if this patient has taken any medications", "Green", obj);
            }
            else if (obj.eventName == "WhatHappened")
            {
                phys.AddResult(obj.timeStamp, obj.message, "It is important to obtain a full history form the patient", "Green", obj);
            }
            else if (obj.eventName == "StandClear")
            {
                phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                standClear = true;
            }
            else if (obj.eventName == "Supine")
            {
                phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
            }
            else if (obj.eventName == "Sitting")
            {
                phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
            }
            else if (obj.eventName == "TransferEmergent")
            {
                // CheckIfBefore looks at the first event with this name, not at obj, so every
                // emergent transfer gets the same grade as the first: Green if no IM epinephrine
                // came before it, otherwise Info.
                if (!CheckIfBefore(eventsList, "IMEpinephrine", obj.eventName))
                {
                    phys.AddResult(obj.timeStamp, obj.message, "It is reasonable to transport this patient emergently", "Green", obj);
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                }
            }
            else if (obj.eventName == "TransferRoutine")
            {
                // Red when routine transport was chosen before any IM epinephrine; after
                // epinephrine it is only logged.
                if (!CheckIfBefore(eventsList, "IMEpinephrine", obj.eventName))
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Consider emergent transport of anaphylaxis patients if symptoms have not been resolved ", "Red", obj);
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                }
            }
            else if (obj.eventName == "CPR Resume")
            {
                phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                standClear = false;
            }
            else if (obj.eventName == "Obtain 3 Lead")
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, so a scope never configured
                // counts as outside scope.
                if (PlayerPrefs.GetInt("scope_3lead") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "3 lead ECG acquisition is outside of your defined scope of practice", "Red", obj);
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "It is reasonable to obtain a 3 lead ECG on this patient", "Green", obj);
                }
            }
            else if (obj.eventName == "Obtain 12 Lead")
            {
                if (PlayerPrefs.GetInt("scope_12lead") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "12 lead ECG acquisition is outside of your defined scope of practice", "Red", obj);
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                }
            }
            else if (obj.eventName == "CPAP")
            {
                if (PlayerPrefs.GetInt("scope_cpap") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "CPAP therapy is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    // For Severe, CPAP is Green only if IM epinephrine and a nebulizer both came
                    // at or before this event. Mild is always Red and critical.
                    if (scenarioType == "Severe")
                    {
                        if (!CheckIfAfter(eventsList, "IMEpinephrine", obj))
                        {
                            phys.AddResult(obj.timeStamp, obj.message, "Consider IM epinephrine prior to initiating CPAP therapy on this patient", "Red", obj);
                        }
                        else if (!CheckIfAfter(eventsList, "Nebulizer", obj))
                        {
                            phys.AddResult(obj.timeStamp, obj.message, "Consider nebulized bronchodilators prior to initiating CPAP therapy on this patient", "Red", obj);
                        }
                        else
                        {
                            phys.AddResult(obj.timeStamp, obj.message, "CPAP therapy may be attempted in anaphylactic patients after other therapies have failed", "Green", obj);
                        }
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "CPAP is not a first line treatment for anaphylaxis", "Red", obj);
                        criticalError = true;
                    }
                }
            }
            else if (obj.eventName == "Capnography")
            {
                if (PlayerPrefs.GetInt("scope_capnography") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Capnography monitoring is outside of your defined scope of practice", "Red", obj);
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "It is reasonable to monitor this patient's capnography", "Green", obj);
                }
            }
            else if (obj.eventName == "deepsuction")
            {
                if (PlayerPrefs.GetInt("scope_deepsuction") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Deep tracheal suctioning is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This procedure is not indicated", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "ETT")
            {
                if (PlayerPrefs.GetInt("scope_ett") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Endotracheal intubation is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    // Judged on the level of consciousness recorded with this event, not the
                    // current one.
                    if (obj.vitalSign.LOC != "Unresponsive")
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", obj);
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                    }
                }
            }
            else if (obj.eventName == "Glucometer")
            {
                if (PlayerPrefs.GetInt("scope_glucometry") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Glucometry is outside of your defined scope of practice", "Red", obj);
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                }
            }
            else if (obj.eventName == "IV")
            {
                if (PlayerPrefs.GetInt("scope_iv") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "IV access is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    if (scenarioType == "Mild")
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "Obtaining IV access on this patient is reasonable", "Green", obj);
                    }
                    else if (scenarioType == "Moderate")
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "This patient requires IV access", "Green", obj);
                    }
                    else if (scenarioType == "Severe")
                    {
                        // Severe IV access is Green only if IM epinephrine came at or before this
                        // event.
                        if (CheckIfAfter(eventsList, "IMEpinephrine", obj))
                        {
                            phys.AddResult(obj.timeStamp, obj.message, "This patient requires IV access", "Green", obj);
                        }
                        else
                        {
                            phys.AddResult(obj.timeStamp, obj.message, "Obtaining IV access should not delay the administration of IM epinephrine", "Red", obj);
                        }
                    }
                }
            }
            else if (obj.eventName == "IO")
            {
                if (PlayerPrefs.GetInt("scope_io") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "IO access is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    if (ioFails >= 2)
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "Obtaining IO access is reasonable for this patient", "Green", obj);
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "Consider if IO access was necessary for this patient", "Yellow", obj);
                    }
                }
            }
            else if (obj.eventName == "Magill")
            {
                if (PlayerPrefs.GetInt("scope_magill") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "The use of Magill forceps is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This procedure is not indicated", "Red", obj);
                }
            }
            else if (obj.eventName == "Defibrillate")
            {
                if (PlayerPrefs.GetInt("scope_manual_defib") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Manual defibrillation is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    // Only shockable rhythms recorded at the time qualify. Stand Clear must have
                    // been called with no CPR Resume since, and the energy must be at least 120.
                    if (obj.vitalSign.ECGRhythm == "CoarseVF" || obj.vitalSign.ECGRhythm == "FineVF" || obj.vitalSign.ECGRhythm == "VTach")
                    {
                        if (standClear == false)
                        {
                            phys.AddResult(obj.timeStamp, obj.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", obj);
                        }
                        else
                        {
                            if (obj.eventDose < 120)
                            {
                                phys.AddResult(obj.timeStamp, obj.message, "Adult defibrillation should use at least 120 J", "Red", obj);
                            }
                            else
                            {
                                phys.AddResult(obj.timeStamp, obj.message, "Defibrillation was appropriate for the patient at this time", "Green", obj);
                            }
                        }
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "Defibrillation was not appropriate at this time", "Red", obj);
                        criticalError = true;
                    }
                }
            }
            else if (obj.eventName == "Cardioversion")
            {
                if (PlayerPrefs.GetInt("scope_acls") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "IO access is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    // Only SVT qualifies, with energy from 50 to 200 and a prior Stand Clear.
                    if (obj.vitalSign.ECGRhythm == "SVT")
                    {
                        if (standClear == false)
                        {
                            phys.AddResult(obj.timeStamp, obj.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", obj);
                        }
                        else
                        {
                            if (obj.eventDose < 50)
                            {
                                phys.AddResult(obj.timeStamp, obj.message, "Adult cardioversion should use at least 120 J", "Red", obj);
                            }
                            else if (obj.eventDose > 200)
                            {
                                phys.AddResult(obj.timeStamp, obj.message, "Adult cardioversion should not exceed 200 J", "Red", obj);
                            }
                            else
                            {
                                phys.AddResult(obj.timeStamp, obj.message, "Cardioversion was appropriate for the patient at this time", "Green", obj);
                            }
                        }
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "Cardioversion was not appropriate at this time", "Red", obj);
                        criticalError = true;
                    }
                }
            }
            else if (obj.eventName == "NPA")
            {
                if (PlayerPrefs.GetInt("scope_npa") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "The use of nasal airways is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    if (obj.vitalSign.LOC == "Alert")
                    {
                        phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                    }
                }
            }
            else if (obj.eventName == "needle_d")
            {
                if (PlayerPrefs.GetInt("scope_needled") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Needle decompression is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This patient does not require needle decompression", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "OPA")
            {
                if (PlayerPrefs.GetInt("scope_opa") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "The use of oral airways is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    if (obj.vitalSign.LOC != "Unresponsive")
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", obj);
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                    }
                }
            }
            else if (obj.eventName == "pelvicbinder")
            {
                if (PlayerPrefs.GetInt("scope_pelvicbinder") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This procedure is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This procedure was not indicated", "Red", obj);
                }
            }
            else if (obj.eventName == "iGel")
            {
                if (PlayerPrefs.GetInt("scope_igel") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "The use of supraglottic airways is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    if (obj.vitalSign.LOC != "Unresponsive")
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "Supraglottic airways should not be inserted into patients with an intact gag reflex", "Yellow", obj);
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                    }
                }
            }
            else if (obj.eventName == "cric")
            {
                if (PlayerPrefs.GetInt("scope_cric") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "The use of a surgical airway is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This procedure is not indicated", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "CAT")
            {
                if (PlayerPrefs.GetInt("scope_tourniquet") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Tourniquet application is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This procedure was not indicated", "Red", obj);
                }
            }
            else if (obj.eventName == "PacingStarted")
            {
                if (PlayerPrefs.GetInt("scope_pacing") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This procedure is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This procedure was not indicated", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "Vagal")
            {
                if (PlayerPrefs.GetInt("scope_vagal") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This procedure is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This procedure was not indicated", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "pulse_oximeter")
            {
                pulseOxOb = true;
                phys.AddResult(obj.timeStamp, obj.message, "This patient requires pulse oximetry monitoring", "Green", obj);
            }
            else if (obj.eventName == "Obtain BP")
            {
                bloodPressureOb = true;
                phys.AddResult(obj.timeStamp, obj.message, "It is important to obtain a full set of vital signs from this patient", "Green", obj);
            }
            else if (obj.eventName == "Palpate" && obj.eventTarget == "Chest")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is a reasonable assessment for this patient", "Green", obj);
            }
            else if (obj.eventName == "Inspect" && obj.eventTarget == "Head")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is a reasonable assessment for this patient", "Green", obj);
            }
            else if (obj.eventName == "Inspect" && obj.eventTarget == "Neck")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is a reasonable assessment for this patient", "Green", obj);
            }
            else if (obj.eventName == "Inspect" && obj.eventTarget == "Chest")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is a reasonable assessment for this patient", "Green", obj);
            }
            else if (obj.eventName == "Inspect" && obj.eventTarget == "Back")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is a reasonable assessment for this patient", "Green", obj);
            }
            else if (obj.eventName == "Auscultate" && obj.eventTarget == "Chest")
            {
                phys.AddResult(obj.timeStamp, obj.message, "It is important to assess this patient's lung sounds", "Green", obj);
                chestPalpated = true;
            }
            else if (obj.eventName == "spineboard")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This procedure was not indicated", "Red", obj);
            }
            else if (obj.eventName == "cervical_collar")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This procedure was not indicated", "Red", obj);
            }
            else if (obj.eventName == "Nasal Cannula")
            {
                phys.AddResult(obj.timeStamp, obj.message, "It is reasonable to provide supplemental oxygen to this patient", "Green", obj);
            }
            else if (obj.eventName == "NRB")
            {
                phys.AddResult(obj.timeStamp, obj.message, "It is reasonable to provide supplemental oxygen to this patient", "Green", obj);
            }
            else if (obj.eventName == "cpr_continuous" || obj.eventName == "cpr_thirtytotwo")
            {
                // CPR is critical if the recorded heart rate was not 0.
                if (obj.vitalSign.heartRate != 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This patient does not require CPR", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                }
            }
            else if (obj.eventName == "Activated Charcoal")
            {
                if (PlayerPrefs.GetInt("scope_activatedcharcoal") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Activated charcoal administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVAdenosine")
            {
                if (PlayerPrefs.GetInt("scope_adenosine_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Adenosine administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IMAdenosine")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate route to administer this medication", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "Albuterol")
            {
                if (PlayerPrefs.GetInt("scope_albuterol_inhaled") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Albuterol administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVAmiodarone")
            {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Amiodarone administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "AmiodaroneInfusion")
            {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Amiodarone administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IMAmiodarone")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate route to administer this medication", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "ASA")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate medication to administer to this patient", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "IVAtropine")
            {
                if (PlayerPrefs.GetInt("scope_atropine_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Atropine administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IMAtropine")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate route to administer this medication", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "IVCalcium Chloride")
            {
                if (PlayerPrefs.GetInt("scope_calciumchloride_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Calcium chloride administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IMCalcium Chloride")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate route to administer this medication", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "IVCeftriaxone" || obj.eventName == "IMCeftriaxone")
            {
                if (PlayerPrefs.GetInt("scope_ceftriaxone_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Ceftriaxone administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "iv_d5w" || obj.eventName == "iv_d5w_250")
            {
                if (PlayerPrefs.GetInt("scope_d5w") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "D5W administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "", "Info", obj);
                }
            }
            else if (obj.eventName == "Dextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_oral") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Dextrose administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVDextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "IV Dextrose administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVDimenhydrinate" || obj.eventName == "IMDimenhydrinate")
            {
                ivSolu = true;
                if (PlayerPrefs.GetInt("scope_dimenhydrinate_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Dimenhydrinate administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    // Graded on the nausea recorded with the event. Doses above 24 and below 51
                    // pass, so 25 and 50 are accepted.
                    if (obj.vitalSign.nausea != 0)
                    {
                        if (obj.eventDose > 24 && obj.eventDose < 51)
                        {
                            phys.AddResult(obj.timeStamp, obj.message, "This medication is indicated for this patient", "Green", obj);
                        }
                        else
                        {
                            phys.AddResult(obj.timeStamp, obj.message, "The appropriate adult dose for dimenhydrinate is 25-50mg", "Red", obj);
                        }
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "This medication was not indicated at this time for this patient", "Red", obj);
                    }
                }
            }
            else if (obj.eventName == "DimenhydrinateInfusion")
            {
                ivSolu = true;
                if (PlayerPrefs.GetInt("scope_dimenhydrinate_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Dimenhydrinate administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    if (obj.vitalSign.nausea != 0)
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "This medication is indicated for this patient", "Green", obj);
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "This medication was not indicated at this time for this patient", "Red", obj);
                    }
                }
            }
            else if (obj.eventName == "IVDiphenhydramine" || obj.eventName == "IMDiphenhydramine")
            {
                benadrylGiven = true;
                if (PlayerPrefs.GetInt("scope_diphenhydramine_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Diphenhydramine administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    if (obj.eventDose > 24 && obj.eventDose < 51)
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "This medication is indicated for this patient", "Green", obj);
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "The appropriate adult dose for diphenhydramine is 25-50mg", "Red", obj);
                    }
                }
            }
            else if (obj.eventName == "DiphenhydramineInfusion")
            {
                benadrylGiven = true;
                if (PlayerPrefs.GetInt("scope_diphenhydramine_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Diphenhydramine administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    // An infusion dose above 2.09 is Red and critical.
                    if (obj.eventDose > 2.09)
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "Diphenhydramine should not be infused at a rate greater than 25mg/min", "Red", obj);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "This medication is indicated for this patient", "Green", obj);
                    }
                }
            }
            else if (obj.eventName == "iv_dopamine")
            {
                if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Dopamine administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVEpinephrine")
            {
                if (PlayerPrefs.GetInt("scope_epi_ivpush") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "IV epinephrine administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IMEpinephrine")
            {
                epiGiven = true;
                if (PlayerPrefs.GetInt("scope_epi_im") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "IM epinephrine administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    // IM epinephrine passes from 0.3 up to, but not including, 0.6.
                    if (obj.eventDose >= 0.3f && obj.eventDose < 0.6)
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "This medication is indicated for this patient", "Green", obj);
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "The appropriate adult dose for IM epinephrine is 0.3-0.5mg", "Red", obj);
                    }
                }
            }
            else if (obj.eventName == "IVFentanyl" || obj.eventName == "IMFentanyl")
            {
                if (PlayerPrefs.GetInt("scope_fentanyl_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Fentanyl administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    // Red and critical if no Allergies event came before the first fentanyl event
                    // with this name.
                    if (!CheckIfBefore(eventsList, "Allergies", obj.eventName))
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "Check the patient's allergy status prior to administering any medication", "Red", obj);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                        criticalError = true;
                    }
                }
            }
            else if (obj.eventName == "IMGlucagon")
            {
                if (PlayerPrefs.GetInt("scope_glucagon_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Glucagon administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVHaloperidol" || obj.eventName == "IMHaloperidol")
            {
                if (PlayerPrefs.GetInt("scope_haloperidol_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Haloperidol administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "AtroventAdded")
            {
                atroventAdded = true;
                if (PlayerPrefs.GetInt("scope_atrovent_inhaled") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Ipratropium bromide administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is indicated for this patient", "Green", obj);
                }
            }
            else if (obj.eventName == "IVKetamine" || obj.eventName == "IMKetamine")
            {
                if (PlayerPrefs.GetInt("scope_ketamine_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Ketamine administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "iv_ringers")
            {
                if (PlayerPrefs.GetInt("scope_ringers") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Lactated ringers administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "", "Info", obj);
                }
            }
            else if (obj.eventName == "Lorazepam")
            {
                if (PlayerPrefs.GetInt("scope_lorazepam_sl") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Lorazepam administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVMag Sulfate")
            {
                if (PlayerPrefs.GetInt("scope_magsulfate_infusion") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Magnesium sulfate administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IMMag Sulfate")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate route to administer this medication", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "IMMethylprednisolone")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate route for this medication", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "IVMethylprednisolone")
            {
                anaphylaxisRisk = true;
                if (PlayerPrefs.GetInt("scope_solumedrol_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Methylprednisolone administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    // Requires IM epinephrine first and, for Severe, a salbutamol event as well.
                    // The dose must be at least weight - 1 and below 126, e.g. 79 to under 126 for
                    // an 80 kg patient.
                    if (!CheckIfAfter(eventsList, "IMEpinephrine", obj))
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "This medication should not take priority over the immediate administration of IM epinephrine in cases of anaphylaxis", "Red", obj);
                        criticalError = true;
                    }
                    else
                    {
                        if (scenarioType == "Severe")
                        {
                            if (!CheckIfAfter(eventsList, "SalbutamolAdded", obj))
                            {
                                phys.AddResult(obj.timeStamp, obj.message, "This medication should not take priority over bronchodilator therapy", "Red", obj);
                                criticalError = true;
                            }
                            else
                            {
                                if (obj.eventDose >= 126 || obj.eventDose < weight - 1)
                                {
                                    phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate dose of this medication", "Red", obj);
                                }
                                else
                                {
                                    phys.AddResult(obj.timeStamp, obj.message, "This medication is indicated for this patient", "Green", obj);
                                }
                            }
                        }
                        else
                        {
                            if (obj.eventDose >= 126 || obj.eventDose < weight - 1)
                            {
                                phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate dose of this medication", "Red", obj);
                            }
                            else
                            {
                                phys.AddResult(obj.timeStamp, obj.message, "This medication is indicated for this patient", "Green", obj);
                            }
                        }
                    }
                }
            }
            else if (obj.eventName == "IVMidazolam" || obj.eventName == "IMMidazolam")
            {
                if (PlayerPrefs.GetInt("scope_midazolam_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Midazolam administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVMorphine" || obj.eventName == "IMMorphine")
            {
                if (PlayerPrefs.GetInt("scope_morphine_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Morphine administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVNaloxone" || obj.eventName == "IMNaloxone")
            {
                if (PlayerPrefs.GetInt("scope_naloxone_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Naloxone administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    // Red only if none of the four opioid events came before the first naloxone
                    // event with this name.
                    if (!CheckIfBefore(eventsList, "IMFentanyl", obj.eventName) && !CheckIfBefore(eventsList, "IVFentanyl", obj.eventName) && !CheckIfBefore(eventsList, "IMMorphine", obj.eventName) && !CheckIfBefore(eventsList, "IVMorphine", obj.eventName))
                    {
                        phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    }
                    else
                    {
                        phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                    }
                }
            }
            else if (obj.eventName == "Nitroglycerin Spray")
            {
                if (PlayerPrefs.GetInt("scope_nitro_sl") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Sublingual nitroglycerin administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate medication to administer to this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVNorepinephrine" || obj.eventName == "IMNorepinephrine")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate route to administer this medication", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "NorepinephrineInfusion")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "iv_saline" || obj.eventName == "iv_saline_100")
            {
                if (PlayerPrefs.GetInt("scope_saline") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Normal saline administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "", "Info", obj);
                }
            }
            else if (obj.eventName == "IMOxytocin")
            {
                if (PlayerPrefs.GetInt("scope_oxytocin_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Oxytocin administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVOxytocin")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate route to administer this medication", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "IVRocuronium")
            {
                if (PlayerPrefs.GetInt("scope_rocuronium_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Rocuronium administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IMRocuronium")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate route to administer this medication", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "Salbutamol")
            {
                if (PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Salbutamol administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVSodium Bicarbonate")
            {
                if (PlayerPrefs.GetInt("scope_sodiumbicarb_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Sodium bicarbonate administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IVSuccinylcholine")
            {
                if (PlayerPrefs.GetInt("scope_succinylcholine_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Succinylcholine administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IMSuccinylcholine")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate route to administer this medication", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "IVThiamine")
            {
                if (PlayerPrefs.GetInt("scope_thiamine_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Thiamine administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "IMThiamine")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This is not an appropriate route to administer this medication", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "IVTXA" || obj.eventName == "IMTXA")
            {
                if (PlayerPrefs.GetInt("scope_txa_inj") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "TXA administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                    criticalError = true;
                }
            }
            else if (obj.eventName == "EpinephrineInfusion")
            {
                phys.AddResult(obj.timeStamp, obj.message, "An epinephrine infusion is not indicated for this patient", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "DopamineInfusion")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "MagSulfateInfusion")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This medication is not appropriate for this patient", "Red", obj);
                criticalError = true;
            }
            else if (obj.eventName == "IVFailed")
            {
                phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
                // Counted here and read by later IO events, because the loop runs in recorded
                // order.
                ioFails++;
            }
            else if (obj.eventName == "BVM")
            {
                phys.AddResult(obj.timeStamp, obj.message, "This patient does not require mechanical ventilation", "Red", obj);
            }
            else if (obj.eventName == "Discontinue Capnography")
            {
                phys.AddResult(obj.timeStamp, obj.message, "", "Info", obj);
            }
            else if (obj.eventName == "Temperature")
            {
                phys.AddResult(obj.timeStamp, obj.message, "It is important to obtain a full set of vital signs from this patient", "Green", obj);
            }
            else if (obj.eventName == "12lead")
            {
                phys.AddResult(obj.timeStamp, obj.message, "", "Info", obj);
            }
            else if (obj.eventName == "defibpads")
            {
                phys.AddResult(obj.timeStamp, obj.message, "", "Info", obj);
            }
            else if (obj.eventName == "SalbutamolAdded")
            {
                if (PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Salbutamol administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    salbutamolAdded = true;
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is indicated for this patient", "Green", obj);
                }
            }
            else if (obj.eventName == "AlbuterolAdded")
            {
                if (PlayerPrefs.GetInt("scope_albuterol_inhaled") == 0)
                {
                    phys.AddResult(obj.timeStamp, obj.message, "Albuterol administration is outside of your defined scope of practice", "Red", obj);
                    criticalError = true;
                }
                else
                {
                    salbutamolAdded = true;
                    phys.AddResult(obj.timeStamp, obj.message, "This medication is indicated for this patient", "Green", obj);
                }
            }
            else
            {
                phys.AddResult(obj.timeStamp, obj.message, null, "Info", obj);
            }
        }

        // Missing-action checks begin here, using flags set in the loop; results without a
        // timestamp use "-----" and no event.
        if (!bloodPressureOb)
        {
            phys.AddResult("-----", "Blood Pressure Measurement", "A full set of vital signs should be obtained from all patients", "Red", null);
            criticalError = true;
        }

        if (!pulseOxOb)
        {
            // Missing pulse oximetry is critical only for Severe or Lungs patients.
            if (scenarioType == "Severe" || symptomsList.Contains("Lungs"))
            {
                phys.AddResult("-----", "Pulse Oximetry", "Measurement of oxygen saturation is critical when a patient is experiencing respiratory distress", "Red", null);
                criticalError = true;
            }
            else
            {
                phys.AddResult("-----", "Pulse Oximetry", "A complete set of vital signs should be obtained from all patients", "Red", null);
            }
        }

        if (!chestPalpated)
        {
            if (scenarioType == "Severe" || symptomsList.Contains("Lungs"))
            {
                phys.AddResult("-----", "Lung Auscultation", "It is critical that lung auscultation be performed on patients experiencing respiratory distress", "Red", null);
                criticalError = true;
            }
        }

        // Keyed to scope_epi_1000_inj, not the scope_epi_im flag checked in the IM epinephrine
        // branch.
        if (!epiGiven)
        {
            if (PlayerPrefs.GetInt("scope_epi_1000_inj") == 1)
            {
                phys.AddResult("-----", "IM Epinephrine", "Immediate administration of IM epinephrine is indicated in patients experiencing anaphylaxis", "Red", null);
                criticalError = true;
            }
        }

        if (!benadrylGiven)
        {
            if (PlayerPrefs.GetInt("scope_diphenhydramine_inj") == 1)
            {
                if (scenarioType == "Severe")
                {
                    phys.AddResult("-----", "Diphenhydramine", "Consider the administration of a IM or IV diphenhydramine when patients are experiencing an anaphylactic reaction", "Red", null);
                }
                else
                {
                    phys.AddResult("-----", "Diphenhydramine", "Consider the administration of a IM or IV diphenhydramine when patients are experiencing an anaphylactic reaction", "Yellow", null);
                }
            }
        }

        if (!ivSolu)
        {
            // Uses the starting nausea field, so only GI patients are reminded.
            if (nausea != 0)
            {
                if (PlayerPrefs.GetInt("scope_dimenhydrinate_inj") == 1)
                {
                    phys.AddResult("-----", "Dimenhydrinate", "Consider the administration an antiemetic when patients are experiencing nausea", "Red", null);
                }
            }
        }

        if (!salbutamolAdded)
        {
            if (PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 1)
            {
                if (scenarioType == "Severe")
                {
                    phys.AddResult("-----", "Inhaled Salbutamol", "Bronchodilators should be administered to patients experiencing bronchoconstriction", "Red", null);
                    criticalError = true;
                }
                else if (symptomsList.Contains("Lungs") && spo2 < 92)
                {
                    phys.AddResult("-----", "Inhaled Salbutamol", "Bronchodilators should be administered to patients experiencing bronchoconstriction", "Red", null);
                    criticalError = true;
                }
            }
        }

        if (!atroventAdded)
        {
            if (PlayerPrefs.GetInt("scope_atrovent_inhaled") == 1)
            {
                if (scenarioType == "Severe")
                {
                    phys.AddResult("-----", "Inhaled Ipratropium Bromide", "Bronchodilators should be administered to patients experiencing bronchoconstriction", "Red", null);
                }
                else if (symptomsList.Contains("Lungs") && spo2 < 92)
                {
                    phys.AddResult("-----", "Inhaled Ipratropium Bromide", "Bronchodilators should be administered to patients experiencing bronchoconstriction", "Red", null);
                }
            }
        }

        if (!anaphylaxisRisk)
        {
            if (PlayerPrefs.GetInt("scope_solumedrol_inj") == 1)
            {
                phys.AddResult("-----", "Methylprednisolone", "Consider the administration of a corticosteroid when patients are experiencing an anaphylactic reaction", "Yellow", null);
            }
        }

        // Checks each drug's total dose against its limit. Ipratropium is converted to mcg, so a
        // total of 0.6 is reported as 600.
        foreach (Drug drug in phys.drugsList)
        {
            if (drug.drugName == "Diphenhydramine" && drug.totalDose > 60)
            {
                phys.AddResult("-----", "Diphenhydramine", "The total dose administered of " + drug.totalDose.ToString() + "mg exceeds the recommended dose for this medication", "Red", null);
            }
            else if (drug.drugName == "Dimenhydrinate" && drug.totalDose > 60)
            {
                phys.AddResult("-----", "Dimenhydrinate", "The total dose administered of " + drug.totalDose.ToString() + "mg exceeds the recommended dose for this medication", "Red", null);
            }
            else if (drug.drugName == "Ipratropium Bromide" && drug.totalDose > 0.5)
            {
                phys.AddResult("-----", "Ipratropium Bromide", "The total dose administered of " + (drug.totalDose * 1000).ToString() + "mcg exceeds the recommended dose for this medication", "Red", null);
            }
            else if (drug.drugName == "Methylprednisolone" && drug.totalDose > 126)
            {
                phys.AddResult("-----", "Methylprednisolone", "The total dose administered of " + drug.totalDose.ToString() + "mg exceeds the recommended dose for this medication", "Red", null);
            }
        }

        if (criticalError)
        {
            // Reported once, however many critical errors were flagged.
            phys.CriticalError();
        }

        // Results are uploaded whether or not a critical error occurred.
        phys.UploadResults();
    }

    /// <summary>
    /// True when an event named beforeEvent appears before the first event named comparisonEvent.
    /// The scan stops at that first comparison event and returns false if none exists. For example,
    /// [Allergies, IVFentanyl] gives true and [IVFentanyl, Allergies] gives false.
    /// </summary>
    bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        bool result = false;

        foreach (RecordedEvent obj in eventsList)
        {
            if (obj.eventName == beforeEvent)
            {
                result = true;
            }
            else if (obj.eventName == comparisonEvent)
            {
                if (result == true)
                {
                    return true;
                }
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Same rule, but it matches the earlier event by object identity rather than by name.
    /// </summary>
    bool CheckIfBefore(List<RecordedEvent> eventsList, RecordedEvent beforeEvent, string comparisonEvent)
    {
        bool result = false;

        foreach (RecordedEvent obj in eventsList)
        {
            if (obj == beforeEvent)
            {
                result = true;
            }
            else if (obj.eventName == comparisonEvent)
            {
                if (result == true)
                {
                    return true;
                }
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// True if an event named afterEvent appears at or after an event named comparisonEvent. Unlike
    /// CheckIfBefore it keeps scanning past earlier afterEvent entries, so any later occurrence
    /// counts.
    /// </summary>
    bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, string afterEvent)
    {
        bool result = false;

        foreach (RecordedEvent obj in eventsList)
        {
            if (obj.eventName == comparisonEvent)
            {
                result = true;
            }

            if (obj.eventName == afterEvent)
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
    /// True if an event named comparisonEvent appears at or before the given afterEvent object.
    /// Grading uses it to judge one specific event, e.g. whether IM epinephrine preceded this CPAP.
    /// </summary>
    bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, RecordedEvent afterEvent)
    {
        bool result = false;

        foreach (RecordedEvent obj in eventsList)
        {
            if (obj.eventName == comparisonEvent)
            {
                result = true;
            }

            if (obj == afterEvent)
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
    /// True if an event named afterEvent appears at or after the given comparisonEvent object.
    /// </summary>
    bool CheckIfAfter(List<RecordedEvent> eventsList, RecordedEvent comparisonEvent, string afterEvent)
    {
        bool result = false;

        foreach (RecordedEvent obj in eventsList)
        {
            if (obj == comparisonEvent)
            {
                result = true;
            }

            if (obj.eventName == afterEvent)
            {
                if (result == true)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
