/*
 * Simulates one randomized cardiac tachycardia patient in a Unity scene and grades the user's
 * actions afterwards. InitializeScenario must run first. It rolls the rhythm type (AFib, SVT or
 * VTach), stability, vitals, history, dialogue and dispatch text, then copies the baselines into
 * the Physiology component's live fields and its patientData dictionary. SimulatePhysiology then
 * rebuilds the live vitals on each call from those baselines plus drug, oxygen, fluid and vagal
 * terms. Rhythm methods, treatment handlers and coroutines rewrite the ecgData strings and
 * phys.currentRhythm as the run goes on. EvaluateScenario walks the recorded events in order, adds
 * a colour-coded result for each, appends results for missed actions and uploads them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class keeps two copies of many values: its own fields, which hold scenario baselines and
/// dialogue, and the Physiology component's fields and patientData entries, which the Calculate
/// methods read and overwrite. Some methods branch on the local currentRhythm field and others on
/// phys.currentRhythm. Nothing in this class changes the local field after InitializeScenario, so
/// the two can differ once a conversion or an arrest has happened.
/// </summary>
public class CardiacTachycardia : MonoBehaviour, IScenario
{
    Dictionary<string, string> patientData = new Dictionary<string, string>();
    /// <summary>
    /// Maps the 22 body-region keys, from male_head to male_hand_right, to the finding text that
    /// Palpate returns. InitializeScenario replaces the whole dictionary with the same text for
    /// every scenario type, and CPR later overwrites only the chest entry.
    /// </summary>
    Dictionary<string, string> palpateData = new Dictionary<string, string>();
    /// <summary>
    /// Inspect findings for the same 22 region keys. The text depends on stability: an unstable
    /// patient gets pale, cool, clammy skin on every region but the pelvis, and a stable one gets
    /// normal findings. CPR overwrites the chest entry.
    /// </summary>
    Dictionary<string, string> inspectData = new Dictionary<string, string>();
    /// <summary>
    /// Waveform and report strings, keyed by rhythm name, by lead name (LeadI to V6) or by report
    /// field (PR, QRS, QT, Axes, Interpretation1 and Interpretation2). Rhythm entries are
    /// comma-separated numbers with one value carrying a "QRS" suffix. The lead and report entries
    /// are overwritten whenever a rhythm method runs, so they follow the most recent one.
    /// GetECGData reads this dictionary by key.
    /// </summary>
    Dictionary<string, string> ecgData = new Dictionary<string, string>();

    /// <summary>
    /// Found on the same GameObject at the start of InitializeScenario. It supplies the location
    /// and activity phrases, the dispatch location and cross streets, and the clothing indices.
    /// Nothing here reads it before that assignment.
    /// </summary>
    IScene sceneScript;

    /// <summary>
    /// Assigned in Awake from the same GameObject. InitializeScenario, the Calculate methods, the
    /// rhythm methods and the treatment handlers all read and write live state through it, so it
    /// must be present before InitializeScenario runs.
    /// </summary>
    public Physiology phys;

    /// <summary>
    /// Holds "AFib", "SVT" or "VTach", rolled once in InitializeScenario. EvaluateScenario grades
    /// vagal, adenosine and amiodarone events and the missed-action checks by this value, not by
    /// the rhythm recorded with each event.
    /// </summary>
    string scenarioType;
    /// <summary>
    /// True for a stable patient and false for an unstable one, rolled 50/50. Setup uses it to
    /// choose skin findings, vitals and the dispatch call type. Grading uses it to decide whether
    /// cardioversion is expected or penalised.
    /// </summary>
    bool scenarioStable;

    /// <summary>
    /// A whole number of kilograms from 70 to 89, because Random.Range with int bounds excludes the
    /// upper bound. Ketamine, rocuronium, succinylcholine, epinephrine, norepinephrine and dopamine
    /// thresholds scale with it, and the Weigh answers speak it digit by digit.
    /// </summary>
    float weight;

    /// <summary>
    /// Inspiration and expiration times copied unchanged into phys during setup. Nothing in this
    /// class changes them afterwards.
    /// </summary>
    public float iTime = 1.0f;
    public float eTime = 2.0f;
    /// <summary>
    /// The scenario rhythm set during setup. Cardiovert and the Adenosine coroutine choose their
    /// outcome from this field rather than from phys.currentRhythm, so a shock or a dose is judged
    /// by the starting rhythm even after the monitor shows another one.
    /// </summary>
    public string currentRhythm = "SVT";
    /// <summary>
    /// Copied to phys during setup. Pacing in this class has an empty body, so the value is not
    /// consulted here.
    /// </summary>
    public int pacingThreshold = 80;

    /// <summary>
    /// Live respiratory rate baseline. Cardiovert and pumped amiodarone redraw it from 12 to 15 and
    /// write it to phys as well. CalculateParalyzed sets it to zero during paralysis and restores
    /// it from paralysisRespRate afterwards.
    /// </summary>
    float respRate;
    /// <summary>
    /// The breathing rate captured from patientData when paralysis starts. CalculateParalyzed puts
    /// it back into the field, patientData and phys when the blocking drug falls below its
    /// threshold, and restarts the Breathing coroutine.
    /// </summary>
    float paralysisRespRate;
    /// <summary>
    /// Starting rate of 160 to 199. For AFib, GetECGData overwrites it on each trace request.
    /// CalculateRhythm compares this field, not phys.heartRate, against 150 when deciding whether
    /// sinus tachycardia becomes SVT.
    /// </summary>
    int heartRate;
    float spo2;
    int etco2;
    float temperature;
    float glucose;
    int bpSystolic;
    int bpDiastolic;
    /// <summary>
    /// Systolic divided by a random 3 to 4 and rounded. Diastolic is systolic minus this value, so
    /// the gap between them is a quarter to a third of systolic. Cardiovert redraws it together
    /// with a new systolic.
    /// </summary>
    int pulsePressure;

    //Pulse
    public bool pulsePresent_Neck { get; set; } = true;
    /// <summary>
    /// These pulse flags start true and are copied to phys during setup. CalculateBloodPressure
    /// copies the two wrist values back to phys whenever systolic is 90 or more, so they act as the
    /// default that low pressure temporarily overrides.
    /// </summary>
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;

    //LOC
    public string LOC = "Alert";

    //Pain
    public int painScale = 0;

    //Nausea
    public int nausea = 0;

    //Airway
    public bool soiledAirway = false;
    /// <summary>
    /// This field is not written by CalculateLOC. That method declares a local with the same name
    /// and publishes its sum to phys.sedationLevel instead.
    /// </summary>
    public int sedationLevel = 0;
    /// <summary>
    /// Sedation scores at which CalculateLOC drops the patient to Pain (4) and to Unresponsive (9).
    /// They reach that method through patientData, so changing these defaults only matters before
    /// InitializeScenario copies them.
    /// </summary>
    public float dissociationSedation = 4;
    public float fullSedation = 9;
    /// <summary>
    /// Pain relief multiplier for fentanyl, morphine, midazolam and ketamine in CalculatePain. The
    /// next field scales morphine's nausea, and oxygenEffectiveness multiplies oxygen-device flow
    /// in CalculateOxygenSaturation. All three are pushed into patientData during setup.
    /// </summary>
    public float painMedEffectiveness = 1;
    public float painMedNausea = 1;
    public float oxygenEffectiveness = 1;
    /// <summary>
    /// Dimenhydrinate relief per 25 of dose. At the default of 5, a dose of 50 or more gives 50 /
    /// 25 × 5 = 10 points, which is the whole 0–10 nausea range.
    /// </summary>
    public float antiemeticEffectiveness = 5;
    /// <summary>
    /// IV fluid volume times this factor raises systolic in CalculateBloodPressure, capped at 25.
    /// At 0.02, a volume of 500 gives +10, and 1250 or more reaches the cap.
    /// </summary>
    public float fluidFactor = 0.02f;

    //Medical history
    string allergy;
    string medCondition;
    string medication; 

    //Give Oral
    int aFibLow;
    /// <summary>
    /// Bounds of the rate GetECGData draws on each AFib trace request, with the upper bound
    /// excluded. They are 120 and 200 after setup, and a successful AFib cardioversion narrows them
    /// to 60 and 120. In other scenario types they are left at zero.
    /// </summary>
    int afibHigh;
    /// <summary>
    /// A random level from 1.2 to 1.9, stored as patientData lowGlucoseLevel. CalculateLOC compares
    /// glucose against it when choosing Unresponsive.
    /// </summary>
    float lowGlugoseLevel;
    /// <summary>
    /// A random level from 3 to 9 mg. The Adenosine coroutine acts only when a dose is above it. A
    /// 6 mg dose converts in some scenarios and not in others, while 12 mg is always above the
    /// highest threshold.
    /// </summary>
    public float adenosineThreshold;
    public int oxygenSatUnresponsive;

    //EtCO2
    int etco2Factor;

    //Oxygen Reserve
    public int oxygenReserveFactor = 5;
    /// <summary>
    /// Starts at 200, but CalculateOxygenSaturation clamps it to maxOxygenReserve (120) on its
    /// first pass. Below 100 it scales SpO2 and adds a hypoxia term to the heart rate. At or below
    /// patientData oxygenReserveLimit it triggers Code. Each pass drains oxygenReserveFactor (5)
    /// from it.
    /// </summary>
    public int oxygenReserve = 200;
    public int maxOxygenReserve = 120;

    //Vagal Reaction
    bool vagalEffective;

    //dispatch
    public string dispatchInfo;

    //Scenario Setup
    bool firstAmiodarone;
    /// <summary>
    /// Set by each conversion path: Cardiovert, the Adenosine coroutine and CarotidMassage.
    /// EvaluateScenario uses it to excuse a missed adenosine dose or amiodarone infusion. The
    /// pumped-amiodarone conversion in MedicationGiven does not set it.
    /// </summary>
    bool rhythmConverted;

    //Sounds
    public string upper_left_inspiration = "normal_inspiration";
    /// <summary>
    /// Lung sound names per zone. They are copied into phys.lungSounds with Dictionary.Add during
    /// setup, and every zone is normal in this scenario.
    /// </summary>
    public string upper_right_inspiration = "normal_inspiration";
    public string lower_left_inspiration = "normal_inspiration";
    public string lower_right_inspiration = "normal_inspiration";

    public string upper_left_expiration = "normal_expiration";
    public string upper_right_expiration = "normal_expiration";
    public string lower_left_expiration = "normal_expiration";
    public string lower_right_expiration = "normal_expiration";

    //Dialogue
    string question_WhatHappened;
    /// <summary>
    /// Each question has two answers. The question_ field holds the display sentence, and the
    /// matching voice_ field holds the same words split by "|" into pieces, the form this class
    /// passes to patientVoice.Speak. Question and QuestionVoice return them by key, and the
    /// conversion handlers rewrite several of them into past tense.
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
    /// Fetches the sibling Physiology component. A missing component leaves phys null, and the
    /// first access in InitializeScenario would then throw.
    /// </summary>
    void Awake()
    {
        phys = GetComponent<Physiology>();
    }

    /// <summary>
    /// Rolls the whole patient and must run once per Physiology component. It uses Dictionary.Add
    /// on phys.patientData and phys.lungSounds, and Add throws on a repeated key. The order of
    /// steps matters: sceneScript is fetched before its phrases and dispatch fields are read,
    /// patientAge is added before the dispatch strings read it back, and the allergy is chosen
    /// before the oral-intake roll checks it.
    /// </summary>
    public void InitializeScenario()
    {
        // Tags the Physiology component with this scenario's name before any other state is
        // written.
        phys.scenarioName = "CardiacTachycardia";
        // The scene component must sit on the same GameObject. The cast to IScene fails if the
        // component found does not implement it.
        sceneScript = (IScene)GetComponent(typeof(IScene));

        // Eight allergens with equal chance. The chosen word feeds the display answer, the spoken
        // answer and the allergy field, and EvaluateScenario compares that field with "morphine".
        string[] allergyArray = { "penicillin", "bees", "morphine", "aspirin", "ibuprofen", "peanuts", "shellfish", "sulfa drugs" };
        int rand = Random.Range(0, allergyArray.Length);
        if (rand == allergyArray.Length)
        {
            voice_Allergies = "no";
            question_Allergies = "No";
            allergy = null;
        }
        else
        {
            // In the voice form the allergen follows the "|" separator, so the patient voice
            // receives it as its own piece.
            voice_Allergies = "I am allergic to|" + allergyArray[rand];
            question_Allergies = "I am allergic to " + allergyArray[rand];
            allergy = allergyArray[rand];
        }

        // The flag selects the variant: results for true go into voice_ fields and results for
        // false into question_ fields, as with every other answer pair.
        voice_Location = sceneScript.VoiceLocation(true);
        question_Location = sceneScript.VoiceLocation(false);
        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        question_DoingStart = sceneScript.VoiceDoingStart(false);

        // Onset minutes are shared by the SymptomsStart and PainStart answers, and the chest-pain
        // presentation uses the same number for both.
        string[] minutesArray = { "5", "10", "15", "20", "30", "40" };
        rand = Random.Range(0, minutesArray.Length);
        string minutes = minutesArray[rand];
        // Age from 35 to 69, stored in patientData as a number. Dispatch text and the HowOld
        // answers read it back from there, so this Add must come before them.
        phys.patientData.Add("patientAge", Random.Range(35, 70));

        // Six equally likely intake answers. The sixth switches from lobster to chicken when the
        // allergy is shellfish, so the patient's intake does not contradict the allergy.
        rand = Random.Range(0, 6);
        if (rand == 0)
        {
            voice_OralIntake = "I drank|coffee|1|hour|ago";
            question_OralIntake = "I drank coffee 1 hour ago";
        }
        else if (rand == 1)
        {
            voice_OralIntake = "I drank|juice|30|minutes|ago";
            question_OralIntake = "I drank juice 30 minutes ago";
        }
        else if (rand == 2)
        {
            // The spoken form of 45 is "40|5", the same tens-then-units split that QuestionVoice
            // builds for weight and age.
            voice_OralIntake = "I drank|water|40|5|minutes|ago";
            question_OralIntake = "I drank water 45 minutes ago";
        }
        else if (rand == 3)
        {
            voice_OralIntake = "I ate|salad|1|hour|ago";
            question_OralIntake = "I ate salad 1 hour ago";
        }
        else if (rand == 4)
        {
            voice_OralIntake = "I ate|candy|3|hours|ago";
            question_OralIntake = "I ate candy 3 hours ago";
        }
        else
        {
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

        // Rhythm mix from a roll of 0–99. Rolls of 76–99 give AFib (24%), 41–75 give SVT (35%),
        // and 0–40 give VTach (41%).
        rand = Random.Range(0, 100);

        if(rand > 75)
        {
            scenarioType = "AFib";
        }
        else if (rand > 40)
        {
            scenarioType = "SVT";
        }
        else
        {
            scenarioType = "VTach";
        }

        // Random.Range(0, 2) gives 0 or 1, so stability is a 50/50 roll independent of rhythm
        // type.
        rand = Random.Range(0, 2);
        if (rand == 1)
        {
            scenarioStable = true;
        }
        else
        {
            scenarioStable = false;
        }

        if (scenarioType == "AFib")
        {
            // Sets the AFib rate window that GetECGData draws from. The upper bound is excluded,
            // so the rates drawn are 120 to 199.
            aFibLow = 120;
            afibHigh = 200;
            // Stores the AFib monitor, twelve-lead and report strings. The AFib method writes the
            // same set again, so both places must be changed together.
            ecgData["AFib"] = "0.000,0.042,0.061,0.021,0.021,-0.027,0.666QRS,0.609,0.011,0.044,0.021,0.061,0,0,0,0,0,0";
            currentRhythm = "AFib";
            // The local and phys rhythm names are set together, so checks on either one see AFib
            // from the start.
            phys.currentRhythm = "AFib";

            ecgData["LeadI"] = "0.000,-0.010,-0.020,-0.016,-0.010,0.033,0.400,0.278,0.056,-0.019,-0.052,-0.038,0,0,0,0,0,0";
            ecgData["LeadII"] = "0.000,0.042,0.061,0.021,0.021,-0.027,0.666,0.609,0.011,0.044,0.021,0.061,0,0,0,0,0,0";
            ecgData["LeadIII"] = "0.000,0.058,0.045,0.026,0.004,0.091,0.456,0.041,-0.052,0.055,0.060,0.085,0,0,0,0,0,0";

            ecgData["aVR"] = "0.000,0.021,-0.360,-0.416,-0.073,-0.038,-0.019,-0.015,-0.012,-0.010,-0.010,-0.030,0,0,0,0,0,0";
            ecgData["aVL"] = "0.000,-0.064,0.096,0.032,0.027,-0.032,-0.035,-0.038,-0.040,-0.056,-0.087,-0.048,0,0,0,0,0,0";
            ecgData["aVF"] = "0.000,0.013,0.463,0.340,0.003,0.048,0.032,0.018,0.011,0.050,0.093,0.068,0,0,0,0,0,0";

            ecgData["V1"] = "0.000,0.064,-0.218,-0.770,-0.282,0.011,0.101,0.115,-0.008,-0.002,0.026,0.051,0.076,0.097,0.111,0.051,0.010,0.000";
            ecgData["V2"] = "0.000,0.443,-0.251,-1.172,-0.347,0.033,0.152,0.192,0.230,0.297,0.418,0.554,0.625,0.665,0.536,0.196,0.087,0.053";
            ecgData["V3"] = "0.000,0.443,-0.251,-1.172,-0.347,0.033,0.152,0.192,0.230,0.297,0.418,0.554,0.625,0.665,0.536,0.196,0.087,0.053";
            ecgData["V4"] = "0.000,0.224,0.512,-0.947,-0.105,-0.009,-0.003,0.024,0.069,0.185,0.281,0.346,0.397,0.360,0.254,0.143,0.053,0.003";
            ecgData["V5"] = "0.000,0.986,-0.122,-0.082,0.023,0.030,0.005,0.015,0.061,0.107,0.153,0.200,0.235,0.204,0.132,0.065,0.042,0.042";
            ecgData["V6"] = "0.000,0.097,1.094,0.285,0.076,0.019,0.011,0.010,0.034,0.064,0.089,0.109,0.121,0.131,0.071,0.038,0.020,0.007";

            ecgData["PR"] = "PR 0.00s";
            ecgData["QRS"] = "QRS 0.144s";
            ecgData["QT"] = "0.442s/0.437s";
            ecgData["Axes"] = "0 ͦ 61 ͦ -10 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n•Atrial fibrillation with rapid ventricular response\n• Left bundle branch block";
            ecgData["Interpretation2"] = "";

            // Random.Range(0, 9) gives 0–8. Cases 1–7 pick a history, while 0 and 8 both fall to
            // the final "no" answer, so a patient with no history comes up 2 times in 9.
            rand = Random.Range(0, 9);
            if (rand == 1)
            {
                voice_MedicalConditions = "I have|Type I|diabetes";
                question_MedicalConditions = "I have Type I diabetes";
                voice_Medications = "I take|insulin";
                question_Medications = "I take insulin";
            }
            else if (rand == 2)
            {
                voice_MedicalConditions = "I have|Type II|diabetes";
                question_MedicalConditions = "I have Type II diabetes";
                voice_Medications = "I take|metformin";
                question_Medications = "I take metformin";
            }
            else if (rand == 3)
            {
                voice_MedicalConditions = "I have|asthma";
                question_MedicalConditions = "I have asthma";
                voice_Medications = "I take|ventolin";
                question_Medications = "I take ventolin";
            }
            else if (rand == 4)
            {
                voice_MedicalConditions = "I have|heart|problems";
                question_MedicalConditions = "I have heart problems";
                voice_Medications = "I take|metoprolol";
                question_Medications = "I take metoprolol";
            }
            else if (rand == 5)
            {
                voice_MedicalConditions = "I have|heart|problems";
                question_MedicalConditions = "I have heart problems";
                voice_Medications = "I take|xarelto";
                question_Medications = "I take Xarelto";
            }
            else if (rand == 6)
            {
                voice_MedicalConditions = "I have|heart|problems";
                question_MedicalConditions = "I have heart problems";
                voice_Medications = "I take|eliquis";
                question_Medications = "I take eliquis";
            }
            else if (rand == 7)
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
        }
        else if (scenarioType == "VTach")
        {
            // The VTach history roll gives 0–5. Cases 1–4 pick a condition, and 0 and 5 both
            // answer "no", so 2 in 6.
            rand = Random.Range(0, 6);
            if (rand == 1)
            {
                voice_MedicalConditions = "I have|Type I|diabetes";
                question_MedicalConditions = "I have Type I diabetes";
                voice_Medications = "I take|insulin";
                question_Medications = "I take insulin";
            }
            else if (rand == 2)
            {
                voice_MedicalConditions = "I have|Type II|diabetes";
                question_MedicalConditions = "I have Type II diabetes";
                voice_Medications = "I take|metformin";
                question_Medications = "I take metformin";
            }
            else if (rand == 3)
            {
                voice_MedicalConditions = "I have|asthma";
                question_MedicalConditions = "I have asthma";
                voice_Medications = "I take|ventolin";
                question_Medications = "I take ventolin";
            }
            else if (rand == 4)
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

            // Pulsed VTach strings for the VTach scenario. The VTach method rewrites the same
            // values when an arrest starts.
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
            ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• wide QRS tachycardia\n• Left axis deviation\n• Left bundle branch block";
            ecgData["Interpretation2"] = "";

            phys.heartRate = 170;
            currentRhythm = "VTach";
            phys.currentRhythm = "VTach";
        }
        else if (scenarioType == "SVT")
        {
            // SVT monitor, lead and report strings, followed by the same 0–5 history roll as
            // VTach.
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

            // Both rhythm names are set before the history roll. Cardiovert and Adenosine read the
            // local field.
            currentRhythm = "SVT";
            phys.currentRhythm = "SVT";
            rand = Random.Range(0, 6);
            if (rand == 1)
            {
                voice_MedicalConditions = "I have|Type I|diabetes";
                question_MedicalConditions = "I have Type I diabetes";
                voice_Medications = "I take|insulin";
                question_Medications = "I take insulin";
            }
            else if (rand == 2)
            {
                voice_MedicalConditions = "I have|Type II|diabetes";
                question_MedicalConditions = "I have Type II diabetes";
                voice_Medications = "I take|metformin";
                question_Medications = "I take metformin";
            }
            else if (rand == 3)
            {
                voice_MedicalConditions = "I have|asthma";
                question_MedicalConditions = "I have asthma";
                voice_Medications = "I take|ventolin";
                question_Medications = "I take ventolin";
            }
            else if (rand == 4)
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
        }

        // The starting rate is 160 to 199 for every scenario type, so CalculateRhythm's high-rate
        // counter starts climbing as soon as physiology runs. For AFib the value is replaced by
        // the first GetECGData call.
        heartRate = Random.Range(160, 200);

        // Unstable patients get pale, cool, clammy skin on all regions except the pelvis, then one
        // of two presentations. Stable patients get normal findings and one of three milder
        // stories.
        if (!scenarioStable) //unstable patient
        {
            inspectData = new Dictionary<string, string>
            {
                { "male_head", "Skin condition: Pale, cool, clammy. Pupils: 3mm"},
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
                { "male_leg_lower_right", "Skin condition: Pale, cool, clammy"},
                { "male_foot_left", "Skin condition: Pale, cool, clammy"},
                { "male_foot_right", "Skin condition: Pale, cool, clammy"},
                { "male_arm_lower_left", "Skin condition: Pale, cool, clammy"},
                { "male_arm_lower_right", "Skin condition: Pale, cool, clammy"},
                { "male_arm_upper_left", "Skin condition: Pale, cool, clammy" },
                { "male_arm_upper_right", "Skin condition: Pale, cool, clammy" },
                { "male_hand_left", "Skin condition: Pale, cool, clammy" },
                { "male_hand_right", "Skin condition: Pale, cool, clammy" },
            };
            // Ceiling for the high-rate counter in CalculateRhythm. Once phys.svtLimit passes 1000
            // while the rate is over 160, the patient arrests. It is written with the indexer, so
            // a repeated setup does not throw here.
            phys.patientData["svtLimit"] = 1000f;

            // The unstable case splits 50/50. One branch is syncope with low pressure (systolic
            // 60–79) and no pain. The other is chest pain with normal pressure (110–141) and pain
            // 3 to 6.
            rand = Random.Range(0, 2);
            if (rand == 1)
            {
                // Position is stored as a float code in patientData: 1 for this syncope case and 2
                // for the other presentations.
                phys.patientData.Add("initialPosition", 1f);
                // Systolic 60–79 sits around BPPain (74) and BPUnresponsive (60). CalculateLOC can
                // therefore start this patient at Pain, or at Unresponsive when the roll is
                // exactly 60.
                bpSystolic = Random.Range(60, 80);
                respRate = Random.Range(10, 16);
                spo2 = Random.Range(92, 100);
                etco2 = Random.Range(35, 45);
                painScale = 0;

                // Voice answers split words into separately spoken pieces. The onset minutes are
                // spliced in as their own piece.
                voice_WhatHappened = "I|passed out";
                voice_Symptoms = "I feel|dizzy";
                voice_SymptomsStart = "about|" + minutes + "|minutes|ago";
                voice_Person = "my|name is|Greg";
                voice_PainStart = "I have|no|pain";
                voice_BetterWorse = "nothing";
                voice_Radiate = "no";
                voice_DescribePain = "I have|no|pain";

                question_WhatHappened = "I passed out";
                question_Symptoms = "I feel dizzy";
                question_SymptomsStart = "About " + minutes + " minutes ago";
                question_Person = "My name is Greg";
                question_PainStart = "I have no pain";
                question_BetterWorse = "Nothing";
                question_Radiate = "No";
                question_DescribePain = "I have no pain";

                // The dispatch text is one of two equally likely call types. Both embed the age,
                // the scene's dispatch location and the cross streets.
                if (Random.Range(0, 2) == 0)
                {
                    dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: FALLS - UNKNOWN STATUS\nSubtype: ALS-HOT\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Not Conscious, Breathing Effective\nPatient is NOT ALERT\nPatient is BREATHING NORMALLY\nFall at ground level\nUnknown extent of injuries";
                }
                else
                {
                    dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: UNCONSCIOUS / FAINTING - EFFECTIVE BREATHING\nSubtype: ALS-HOT\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Not Conscious, Breathing Effective\nPatient is NOT ALERT\nPatient is BREATHING NORMALLY\nUnknown extent of injuries";
                }
            }
            else
            {
                // Chest-pain presentation: breathing 12–19, systolic 110–141, SpO2 92–99 and pain
                // 3–6.
                phys.patientData.Add("initialPosition", 2f);
                respRate = Random.Range(12, 20);
                bpSystolic = Random.Range(110, 142);
                spo2 = Random.Range(92, 100);
                painScale = Random.Range(3, 7);

                // Faster breathing (17–19) gets a lower ETCO2 band, 30–39 instead of 35–44.
                if (respRate > 16)
                {
                    etco2 = Random.Range(30, 40);
                }
                else
                {
                    etco2 = Random.Range(35, 45);
                }

                // A roll of 0–10 where only 8 and 9 give pain radiating down an arm, so 9 in 11
                // answer "no".
                rand = Random.Range(0, 11);
                if (rand == 8)
                {
                    voice_Radiate = "down|my|left|arm";
                    question_Radiate = "Down my left arm";
                }
                else if (rand == 9)
                {
                    voice_Radiate = "down|my|right|arm";
                    question_Radiate = "Down my right arm";
                }
                else
                {
                    voice_Radiate = "no";
                    question_Radiate = "no";
                }

                // Four equally likely pain descriptions. The last is a single word in both forms.
                rand = Random.Range(0, 4);
                if (rand == 0)
                {
                    voice_DescribePain = "it feels like|crushing|in|my|chest";
                    question_DescribePain = "It feels like crushing in my chest";
                }
                else if (rand == 1)
                {
                    voice_DescribePain = "it feels like|tightness|in|my|chest";
                    question_DescribePain = "It feels like tightness in my chest";
                }
                else if (rand == 2)
                {
                    voice_DescribePain = "it feels like|squeezing|in|my|chest";
                    question_DescribePain = "It feels like squeezing in my chest";
                }
                else
                {
                    voice_DescribePain = "sharp";
                    question_DescribePain = "sharp";
                }

                // The present-tense chest-pain wording here is what the conversion handlers look
                // for when they rewrite it into past tense, so both strings must stay in step.
                voice_WhatHappened = "I have|pain|in|my|chest";
                voice_Symptoms = "chest|pain";
                voice_SymptomsStart = "about|" + minutes + "|minutes|ago";
                voice_Person = "my|name is|Greg";
                voice_PainStart = "about|" + minutes + "|minutes|ago";
                voice_BetterWorse = "nothing";

                question_WhatHappened = "I have pain in my chest";
                question_Symptoms = "Chest pain";
                question_SymptomsStart = "About " + minutes + " minutes ago";
                question_Person = "My name is Greg";
                question_PainStart = "About " + minutes + " minutes ago";
                question_BetterWorse = "Nothing";

                // The chest-pain call uses one fixed call type with the age and scene location
                // filled in.
                dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: CHEST PAIN(NON-TRAUMATIC)\nSubtype: ALS-HOT\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Conscious, Breathing\nPatient is ALERT\nPatient is BREATHING NORMALLY\nPatient is NOT changing color\nPatient is CLAMMY\nUNKNOWN if history of heart problems\nPatient has NOT taken any drugs or medications";
            }
        }
        else //stable patient
        {
            // Stable findings are normal, and the legs and feet note that there is no peripheral
            // edema.
            inspectData = new Dictionary<string, string>
            {
                { "male_head", "Unremarkable"},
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
                { "male_leg_lower_right", "Colour normal, no signs of peripheral edema"},
                { "male_foot_left", "Colour normal, no signs of peripheral edema"},
                { "male_foot_right", "Colour normal, no signs of peripheral edema"},
                { "male_arm_lower_left", "Unremarkable"},
                { "male_arm_lower_right", "Unremarkable"},
                { "male_arm_upper_left", "Unremarkable" },
                { "male_arm_upper_right", "Unremarkable" },
                { "male_hand_left", "Unremarkable" },
                { "male_hand_right", "Unremarkable" },
            };
            // Same high-rate ceiling as in the unstable case.
            phys.patientData["svtLimit"] = 1000f;

            //setup stable scenario
            scenarioStable = true;

            // Stable patients start in position code 2.
            phys.patientData.Add("initialPosition", 2f);
            // Stable baseline: systolic 95–129, SpO2 92–99, breathing 12–15, ETCO2 35–44 and no
            // pain.
            bpSystolic = Random.Range(95, 130);
            spo2 = Random.Range(92, 100);
            respRate = Random.Range(12, 16);
            etco2 = Random.Range(35, 45);
            painScale = 0;

            // A roll of 0–3. Case 1 is the racing-heart story and case 2 the nausea story. Cases 0
            // and 3 both take the "heart feels funny" story, so that one comes up half the time.
            rand = Random.Range(0, 4); //general stable
            if (rand == 1)
            {
                voice_WhatHappened = "I feel|fluttering|in|my|chest";
                question_WhatHappened = "I feel fluttering in my chest";
                voice_Symptoms = "my|heart is racing";
                question_Symptoms = "My heart is racing";

                dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: SICK PERSON - ALERT\nSubtype: BLS-COLD\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Conscious, Breathing\nPatient is ALERT\nPatient is BREATHING NORMALLY\nPatient is NOT bleeding (or vomit) blood\nUnwell/Ill – primary problem";
            }
            else if (rand == 2)
            {
                voice_WhatHappened = "I feel|sick";
                question_WhatHappened = "I feel sick";
                voice_Symptoms = "I might|throw up";
                question_Symptoms = "I might throw up";

                // A nausea level of 6 is at least 5, so CalculateNausea can have an alert patient
                // voice complaints from the first pass.
                nausea = 6;

                dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: SICK PERSON - ALERT\nSubtype: BLS-COLD\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Conscious, Breathing\nPatient is ALERT\nPatient is BREATHING NORMALLY\nPatient is NOT bleeding (or vomit) blood\nUnwell/Ill – primary problem";
            }
            else
            {
                voice_WhatHappened = "I feel|fluttering|in|my|chest";
                question_WhatHappened = "I feel fluttering in my chest";
                voice_Symptoms = "my|heart|feels|funny";
                question_Symptoms = "My heart feels funny";


                dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: SICK PERSON - ALERT\nSubtype: BLS-COLD\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Conscious, Breathing\nPatient is ALERT\nPatient is BREATHING NORMALLY\nPatient is NOT bleeding (or vomit) blood\nUnwell/Ill – primary problem";
            }

            // Answers shared by all three stable stories, set after the story-specific ones.
            voice_SymptomsStart = "about|" + minutes + "|minutes|ago";
            voice_Person = "my|name is|Greg";
            voice_PainStart = "I have|no|pain";
            voice_BetterWorse = "nothing";
            voice_Radiate = "no";
            voice_DescribePain = "I have|no|pain";

            question_SymptomsStart = "About " + minutes + " minutes ago";
            question_Person = "My name is Greg";
            question_PainStart = "I have no pain";
            question_BetterWorse = "Nothing";
            question_Radiate = "No";
            question_DescribePain = "I have no pain";
        }

        // The float division makes pulse pressure a quarter to a third of systolic. For example,
        // 120 divided by a draw of 3.5 gives 34.3, rounded to 34, so diastolic is 86.
        pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3f, 4f));
        bpDiastolic = (bpSystolic - pulsePressure);
        // etco2Factor is 23 to 42. GetETCO2 adds it when the measured breathing rate is zero.
        etco2Factor = Random.Range(23, 43);
        // Rounded to one decimal by scaling. For example, 36.87 × 10 = 368.7, which rounds to 369
        // and gives 36.9.
        temperature = Mathf.Round(Random.Range(36.6f, 37.4f) * 10.0f) / 10.0f;
        // Glucose from 4.0 to 7.0 at one decimal. It is above CalculateLOC's 3.5 cut-off, so
        // glucose alone gives Alert at the start.
        glucose = Mathf.Round(Random.Range(4, 7.0f) * 10.0f) / 10.0f;
        weight = Random.Range(70, 90);
        // The low-glucose cut-off of 1.2–1.9 is stored in patientData as lowGlucoseLevel.
        lowGlugoseLevel = Random.Range(1.2f, 1.9f);
        // Random.Range(1, 4) gives 1–3, so vagal maneuvers work in one scenario out of three.
        if (Random.Range(1, 4) == 1)
        {
            vagalEffective = true;
        }

        //Send to physiology component
        phys.weight = weight;

        //Clothing
        phys.intShirt = sceneScript.GetClothing();
        // Shirt, pants and shoes each get their own GetClothing draw.
        phys.intPants = sceneScript.GetClothing();
        phys.intShoes = sceneScript.GetClothing();

        //hair
        int[] hair = { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        // The index 0–8 covers all nine hair codes with equal chance.
        int rHead = Random.Range(0, 9);
        int intHair = hair[rHead];
        phys.intHair = intHair;

        // The index 0–5 covers all six skin codes.
        rHead = Random.Range(0, 6);
        int[] skin = { 4, 5, 6, 7, 8, 9 };
        phys.intSkin = skin[rHead];

        // Each run gets a new adenosine threshold, so the dose that converts varies between runs.
        adenosineThreshold = Random.Range(3f, 9f);

        // Copies the rolled baselines into phys's live fields. The Calculate methods overwrite the
        // live values on each pass, while patientData below keeps the baselines they start from.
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
        // Pulse flags, level of consciousness, pain, airway and oxygen-reserve settings follow,
        // all copied from this class's fields.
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

        // patientData holds the baselines and tuning constants that the Calculate methods read by
        // key on each pass. Add throws when a key already exists, so this block must run only once
        // per Physiology component.
        phys.patientData.Add("heartRate", heartRate);
        phys.patientData.Add("respRate", respRate);
        phys.patientData.Add("spo2", spo2);
        phys.patientData.Add("etco2", etco2);
        phys.patientData.Add("glucose", glucose);
        phys.patientData.Add("bpSystolic", bpSystolic);
        phys.patientData.Add("bpDiastolic", bpDiastolic);
        phys.patientData.Add("painScale", painScale);
        // Sedation thresholds and effectiveness multipliers are copied from fields, so a change to
        // the field defaults above takes effect here.
        phys.patientData.Add("dissociationSedation", dissociationSedation);
        phys.patientData.Add("fullSedation", fullSedation);
        phys.patientData.Add("painMedEffectiveness", painMedEffectiveness);
        phys.patientData.Add("oxygenEffectiveness", oxygenEffectiveness);
        // Fixed tuning values. nitroRelief caps nitro pain relief at 4 points. BPUnresponsive (60)
        // and BPPain (74) are the systolic cut-offs in CalculateLOC.
        phys.patientData.Add("nitroSprayEffect", 12);
        phys.patientData.Add("nitroRelief", 4);
        phys.patientData.Add("BPUnresponsive", 60);
        phys.patientData.Add("BPPain", 74);
        phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);
        // The nausea baseline is 0 or 6, depending on the stable story rolled.
        phys.patientData.Add("nausea", nausea);
        phys.patientData.Add("painMedNausea", painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);
        // The key is lower-case "fluidfactor", which CalculateBloodPressure uses to read it.
        phys.patientData.Add("fluidfactor", fluidFactor);
        phys.patientData.Add("breathEffectiveness", 10f);
        phys.patientData.Add("bvmEffectiveness", 10f);
        // CalculateLOC makes the patient unresponsive at an SpO2 of 82 or below.
        phys.patientData.Add("oxygenSatUnresponsive", 82f);
        // Multiplier for the hypoxia term that CalculateHeartRate adds when the oxygen reserve is
        // under 100.
        phys.patientData.Add("spo2TachycardiaFactor", 1f);
        // The reserve level of 1–39 that triggers Code in CalculateRhythm. Defibrillate needs the
        // reserve to be more than 10 above it for ROSC.
        phys.patientData.Add("oxygenReserveLimit", Random.Range(1, 40));
        phys.patientData.Add("spo2Strength", Random.Range(70, 99));
        // A sinus rate above 90 relabels NSR as SinusTach in CalculateRhythm.
        phys.patientData.Add("sinusLimit", 90);
        // The vagal drops start at zero. CarotidMassage ramps them up and down, and
        // CalculateHeartRate and CalculateBloodPressure subtract them.
        phys.patientData.Add("vagalBPDrop", 0f);
        phys.patientData.Add("vagalPulseDrop", 0f);
        phys.patientData.Add("peepMultiplier", 0f);
        // In CalculateEndTidal, a tube depth at or past 25 halves ETCO2.
        phys.patientData.Add("maxTubeDepth", 25);
        phys.patientData.Add("minTubeDepth", 21);

        // Lung sounds use Add as well, so a repeated setup throws here.
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);

        // The four lung zones, the heart and the stomach start at volume 100, set with the
        // indexer.
        phys.lungVolume["lungUpperLeft"] = 100;
        phys.lungVolume["lungUpperRight"] = 100;
        phys.lungVolume["lungLowerLeft"] = 100;
        phys.lungVolume["lungLowerRight"] = 100;
        phys.lungVolume["heart"] = 100;
        phys.lungVolume["stomach"] = 100;
        
        // These rhythm strings are present whatever the scenario type, so GetECGData can serve
        // them at any time. CoarseVF and FineVF keys exist only after those methods have run.
        ecgData["NSR"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
        ecgData["SinusTach"] = "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.212,-0.17,-0.03,0.065,0.075,0.068,-0.028,-0.052";
        ecgData["Shock"] = "0.00,0.00,2.00,2.00,2.00,2.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
        ecgData["Agonal"] = "0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04";
        ecgData["Idioventricular"] = "-0.035,-0.005,-0.005,-0.04,-0.04,-0.015,-0.025,-0.03,-0.075,-0.21,-0.395,-1.115,-1.05,-0.585,-0.385,-0.05,0.015QRS,0.04,0.07,0.05,0.08,0.12,0.085,0.14,0.14,0.195,0.195,0.205,0.265,0.315,0.345,0.38,0.4,0.44,0.5,0.475,0.485,0.5,0.495,0.445,0.49,0.485,0.505,0.5,0.545,0.585,0.685,0.675,0.71,0.695,0.72,0.68,0.67,0.585,0.365,0.085,0.075,-0.21,-0.59,-0.7,-0.855,-0.85,-0.83,-0.875,-0.835,-0.84,-0.82,-0.82,-0.77,-0.745,-0.72,-0.655,-0.64,-0.61,-0.555,-0.47,-0.4,-0.34,-0.305,-0.245,-0.225,-0.155,-0.105,-0.07,-0.055,-0.04,-0.015";
        ecgData["AFlutter"] = "0.065,0.075,0.068,-0.028";
        ecgData["PacedBeat"] = "-0.083,-0.9,0.7,-0.004,-0.652,-1.159,-1.5,-1.785,-1.551,-0.97,-0.135,0.271QRS,0.399,0.491,0.584,0.659,0.725,0.804,0.896,0.968,0.98,0.909,0.734,0.53,0.359,0.245,0.17,0.119,0.077,0.035,0.003,-0.036,-0.07,-0.095,-0.12,-0.13,-0.144,-0.158,-0.165,-0.16";
        ecgData["cpr"] = "0.034,0.069,0.103,0.143,0.184,0.252,0.340,0.433,0.495,0.535,0.565,0.578,0.591,0.604,0.617,0.630,0.641,0.647,0.641,0.631,0.620,0.590,0.560,0.510,0.280,0.137,0.015,-0.057";
        ecgData["Asystole"] = "0.00,0.00,0.00";

        // Palpation findings are the same for every scenario type, with no trauma anywhere.
        palpateData = new Dictionary<string, string>
        {
            { "male_head", "No signs of trauma"},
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
            { "male_leg_lower_right", "No signs of trauma, no signs of peripheral edema"},
            { "male_foot_left", "No signs of trauma, no signs of peripheral edema"},
            { "male_foot_right", "No signs of trauma, no signs of peripheral edema"},
            { "male_arm_lower_left", "No signs of trauma"},
            { "male_arm_lower_right", "No signs of trauma"},
            { "male_arm_upper_left", "No signs of trauma" },
            { "male_arm_upper_right", "No signs of trauma" },
            { "male_hand_left", "No signs of trauma" },
            { "male_hand_right", "No signs of trauma" },
        };
    }

    /// <summary>
    /// Returns the waveform string for a rhythm key. AFib is built on each call: one random shift
    /// of 0.01–0.15 is added to all 18 samples, index 6 is tagged QRS, and a new rate is drawn from
    /// the AFib window and pushed to phys, so repeated requests give varying rates. Any other key
    /// is a plain lookup that throws KeyNotFoundException when that key was never written.
    /// </summary>
    public string GetECGData(string ecgRhythm)
    {
        if (ecgRhythm == "AFib")
        {
            // A single shift per call moves the whole beat up together, so the baseline differs
            // from one call to the next.
            float aFibBasline = UnityEngine.Random.Range(0.01f, 0.15f);
            string aFibString = "";
            float[] aFibData = { 0.000f, 0.042f, 0.061f, 0.021f, 0.021f, -0.027f, 0.666f, 0.609f, 0.011f, 0.044f, 0.021f, 0.061f, 0, 0, 0, 0, 0, 0 };
            for (var i = 0; i < aFibData.Length; i++)
            {
                aFibString = aFibString + (aFibData[i] + aFibBasline);

                // Index 6 carries the QRS tag, matching its position in the stored AFib string.
                if (i == 6)
                {
                    aFibString = aFibString + "QRS";
                }
                // A comma follows every sample except the last, so the string has no trailing
                // separator.
                if (i != (aFibData.Length - 1))
                {
                    aFibString = aFibString + ",";
                }
            }

            // In the setup window (120–199), a first draw under 160 is redrawn once, and the
            // second draw is kept whatever it is. After cardioversion the window is 60–119, so
            // every first draw is under 160 and the redraw always happens.
            heartRate = Random.Range(aFibLow, afibHigh);
            if (heartRate < 160)
            { 
                heartRate = Random.Range(aFibLow, afibHigh);
            }

            // The drawn rate goes to phys directly, so a trace request changes the displayed pulse
            // until CalculateHeartRate rebuilds it from patientData.
            phys.heartRate = heartRate;

            return aFibString;
        }
        else
        {
            return ecgData[ecgRhythm];
        }
    }

    /// <summary>
    /// Returns this class's LOC field, not phys.LOC. CalculateLOC ratchets against this value.
    /// </summary>
    public string GetLOC()
    {
        return LOC;
    }

    /// <summary>
    /// Returns the text built in InitializeScenario, or null before that runs.
    /// </summary>
    public string GetDispatch()
    {
        return dispatchInfo;
    }

    /// <summary>
    /// Derives the target ETCO2 from the baseline and the measured breathing rate. Without an ETT
    /// or i-gel the normal band is 10–20 breaths. Slower breathing raises the value 2 per breath
    /// under 10, faster breathing lowers it 1 per breath over 20, and apnea adds etco2Factor. With
    /// either airway the reference rate becomes 10. Results outside the normal band are clamped to
    /// 2–100.
    /// </summary>
    public float GetETCO2()
    {
        float etco2Out = 0;
        if (!phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("igel"))
        {
            // With a baseline of 40, a rate of 6 gives 40 + (10 − 6) × 2 = 48, and a rate of 26
            // gives 40 − 6 = 34.
            if (phys.actualRespRate >= 10 && phys.actualRespRate <= 20)
            {
                etco2Out = etco2;
            }
            else if (phys.actualRespRate < 10 && phys.actualRespRate >= 8)
            {
                etco2Out = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
            }
            else if (phys.actualRespRate < 8 && phys.actualRespRate != 0)
            {
                etco2Out = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
            }
            else if (phys.actualRespRate > 20)
            {
                etco2Out = Mathf.Clamp(etco2 - Mathf.Abs(phys.actualRespRate - 20), 2, 100);
            }
            else if (phys.actualRespRate == 0)
            {
                etco2Out = Mathf.Clamp(etco2 + etco2Factor, 2, 100);
            }

            return etco2Out;
        }
        else
        {
            // With an advanced airway the value equals the baseline only at exactly 10. A rate of
            // 14 gives 40 − 4 = 36, and a rate of 8 gives 40 + 4 = 44.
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
            else
            {
                return 0;
            }
        }
    }

    //Q&A Events
    public string Question(string theQuestion)
    {
        // Answers a question key with display text, and unknown keys return null. Most keys return
        // a stored answer. Time returns today's weekday name from the system clock, Weigh returns
        // the plain weight, and HowOld returns the age read from patientData.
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
            // DayOfWeek.ToString gives the enum name, such as Monday, so the answer follows the
            // machine's clock rather than the scenario.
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
            //convert float to string
            string thisWeight = weight.ToString();
            string num3 = "";

            //length of string
            if (thisWeight.Length == 3)
            {
                string num2 = "";
                if (thisWeight.Substring(2, 1) != "0" && thisWeight.Substring(1, 1) != "1")
                {
                    num3 = "|" + thisWeight.Substring(2, 1);
                }

                if (thisWeight.Substring(1, 1) != "0" && thisWeight.Substring(1, 1) != "1")
                {
                    num2 = "|" + thisWeight.Substring(1, 1) + "0";
                }
                else if (thisWeight.Substring(1, 1) == "1")
                {
                    num2 = "|" + thisWeight.Substring(1, 2);
                }

                string voiceRattle = thisWeight.Substring(0, 1) + "|hundred" + num2 + num3;
            }
            else if (thisWeight.Length == 2)
            {
                if (thisWeight.Substring(1, 1) != "0")
                {
                    num3 = "|" + thisWeight.Substring(1, 1);
                }

                string voiceRattle = thisWeight.Substring(0, 1) + "0" + num3;
            }

            return "I weigh " + weight.ToString();
        }
        else if (theQuestion == "HowOld")
        {
            // The age is read back from patientData, where setup stored it as a number.
            return "I am " + phys.patientData["patientAge"].ToString() + " years old";
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Same keys as Question, but returns the "|"-separated spoken form. Weigh and HowOld build
    /// their numbers from digits, because each piece is spoken separately: the tens are written as
    /// a tens token such as "70", followed by a units token when the units digit is not zero.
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
            string PWvoice = "";
            // The weight holds a whole number, so ToString gives two digits in the 70–89 range.
            // The three-digit and one-digit branches cover other weights.
            string thisWeight = weight.ToString();
            string num3 = "";

            //length of string
            if (thisWeight.Length == 3)
            {
                string num2 = "";
                // For three digits, a units token is added only when the units digit is nonzero
                // and the tens digit is not 1, because teens are spoken as one token. For example,
                // 125 gives "1|hundred|20|5", 115 gives "1|hundred|15", and 105 gives
                // "1|hundred|5".
                if (thisWeight.Substring(2, 1) != "0" && thisWeight.Substring(1, 1) != "1")
                {
                    num3 = "|" + thisWeight.Substring(2, 1);
                }

                if (thisWeight.Substring(1, 1) != "0" && thisWeight.Substring(1, 1) != "1")
                {
                    num2 = "|" + thisWeight.Substring(1, 1) + "0";
                }
                else if (thisWeight.Substring(1, 1) == "1")
                {
                    num2 = "|" + thisWeight.Substring(1, 2);
                }

                PWvoice = thisWeight.Substring(0, 1) + "|hundred" + num2 + num3;
            }
            else if (thisWeight.Length == 2)
            {
                // For two digits, 75 gives "70|5" and 80 gives "80".
                if (thisWeight.Substring(1, 1) != "0")
                {
                    num3 = "|" + thisWeight.Substring(1, 1);
                }

                PWvoice = thisWeight.Substring(0, 1) + "0" + num3;
            }
            else if (thisWeight.Length == 1)
            {
                PWvoice = thisWeight;
            }

            // The full answer looks like "I|weigh|70|5|kilograms".
            return "I|weigh|" + PWvoice + "|kilograms";
        }
        else if (theQuestion == "HowOld")
        {
            string num1 = "";
            // Age uses the same tens and units split: 42 becomes "40|2" and 50 becomes "50". Setup
            // ages are 35–69, so the two-digit branch applies.
            string thisRespRate = phys.patientData["patientAge"].ToString();
            string num2 = "";

            //length of string
            if (thisRespRate.Length == 2)
            {
                if (thisRespRate.Substring(1, 1) != "0")
                {
                    num2 = "|" + thisRespRate.Substring(1, 1);
                }

                num1 = thisRespRate.Substring(0, 1) + "0" + num2;
            }
            else if (thisRespRate.Length == 1)
            {
                num1 = thisRespRate;
            }

            return "I|am|" + num1 + "|years|old";
        }
        else
        {
            return null;
        }
    }

    public string Palpate(string bodyPart)
    {
        // A plain lookup. An unknown body-part key throws KeyNotFoundException.
        return palpateData[bodyPart];
    }

    public string Inspect(string bodyPart)
    {
        // Returns the stability-dependent text, or the chest text CPR wrote. An unknown key
        // throws.
        return inspectData[bodyPart];
    }

    /// <summary>
    /// Puts the patient into cardiac arrest. It zeroes breathing, rate and pressure on phys and
    /// marks phys Unresponsive, then enters pulseless VTach or coarse VF with equal chance. Each of
    /// those starts a RhythmTimer that steps toward asystole. CalculateRhythm calls it when the
    /// oxygen reserve runs out or the high-rate counter overflows.
    /// </summary>
    public void Code()
    {
        // Only live values are zeroed. The baselines in patientData stay and come back into play
        // only when the rhythm leaves the arrest set.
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
    /// Ends an arrest after a successful defibrillation. It stops the rhythm timers, switches phys
    /// to NSR at rate 60 and raises ETCO2 to 60–89 in both the field and phys. Setting the local
    /// LOC field to Unresponsive makes CalculateLOC compute Unresponsive from then on. The live
    /// rate of 60 lasts until the next CalculateHeartRate pass rebuilds it from patientData
    /// heartRate. The lifepak entry must exist in appliedItems, or the lookup throws before any
    /// state changes.
    /// </summary>
    void ROSC() //Return of spontaneous circulation
    {
        // A pending rhythm timer would otherwise take the patient back into arrest.
        StopAllCoroutines();
        LifePakApplied tempLifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
        phys.currentRhythm = "NSR";
        LOC = "Unresponsive";
        phys.heartRate = 60;
        int etco = Random.Range(60, 90);
        etco2 = etco;
        phys.etco2 = etco;
        // A stealth event records ROSC for grading, and EvaluateScenario sends it to the catch-all
        // Info line.
        phys.NewStealthEvent("Return of Spontaneous Circulation", "ROSC");
    }

    //Rhythm Events

    void AFib()
    {
        // Rewrites every AFib string and sets phys.currentRhythm, then stops every coroutine on
        // this component. That cancels pending rhythm timers and any running massage or adenosine
        // sequence. Unlike NSR and SVT, it does not ask the monitor to redraw.
        ecgData["AFib"] = "0.000,0.042,0.061,0.021,0.021,-0.027,0.666QRS,0.609,0.011,0.044,0.021,0.061,0,0,0,0,0,0";

        ecgData["LeadI"] = "0.000,-0.010,-0.020,-0.016,-0.010,0.033,0.400,0.278,0.056,-0.019,-0.052,-0.038,0,0,0,0,0,0";
        ecgData["LeadII"] = "0.000,0.042,0.061,0.021,0.021,-0.027,0.666,0.609,0.011,0.044,0.021,0.061,0,0,0,0,0,0";
        ecgData["LeadIII"] = "0.000,0.058,0.045,0.026,0.004,0.091,0.456,0.041,-0.052,0.055,0.060,0.085,0,0,0,0,0,0";

        ecgData["aVR"] = "0.000,0.021,-0.360,-0.416,-0.073,-0.038,-0.019,-0.015,-0.012,-0.010,-0.010,-0.030,0,0,0,0,0,0";
        ecgData["aVL"] = "0.000,-0.064,0.096,0.032,0.027,-0.032,-0.035,-0.038,-0.040,-0.056,-0.087,-0.048,0,0,0,0,0,0";
        ecgData["aVF"] = "0.000,0.013,0.463,0.340,0.003,0.048,0.032,0.018,0.011,0.050,0.093,0.068,0,0,0,0,0,0";

        ecgData["V1"] = "0.000,0.064,-0.218,-0.770,-0.282,0.011,0.101,0.115,-0.008,-0.002,0.026,0.051,0.076,0.097,0.111,0.051,0.010,0.000";
        ecgData["V2"] = "0.000,0.443,-0.251,-1.172,-0.347,0.033,0.152,0.192,0.230,0.297,0.418,0.554,0.625,0.665,0.536,0.196,0.087,0.053";
        ecgData["V3"] = "0.000,0.443,-0.251,-1.172,-0.347,0.033,0.152,0.192,0.230,0.297,0.418,0.554,0.625,0.665,0.536,0.196,0.087,0.053";
        ecgData["V4"] = "0.000,0.224,0.512,-0.947,-0.105,-0.009,-0.003,0.024,0.069,0.185,0.281,0.346,0.397,0.360,0.254,0.143,0.053,0.003";
        ecgData["V5"] = "0.000,0.986,-0.122,-0.082,0.023,0.030,0.005,0.015,0.061,0.107,0.153,0.200,0.235,0.204,0.132,0.065,0.042,0.042";
        ecgData["V6"] = "0.000,0.097,1.094,0.285,0.076,0.019,0.011,0.010,0.034,0.064,0.089,0.109,0.121,0.131,0.071,0.038,0.020,0.007";

        ecgData["PR"] = "PR 0.00s";
        ecgData["QRS"] = "QRS 0.144s";
        ecgData["QT"] = "0.442s/0.437s";
        ecgData["Axes"] = "0 ͦ 61 ͦ -10 ͦ";
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n•Atrial fibrillation with rapid ventricular response\n• Left bundle branch block";
        ecgData["Interpretation2"] = "";

        phys.currentRhythm = "AFib";

        StopAllCoroutines();
    }

    /// <summary>
    /// Writes the sinus waveform and report strings, switches phys to NSR, asks the LifePakApplied
    /// monitor to draw it, and then stops every coroutine on this component. A caller that needs a
    /// coroutine afterwards must start it after this call. A caller running inside a coroutine, as
    /// Adenosine does, keeps executing until its next yield. The lifepak must be in
    /// phys.appliedItems, or the lookup throws before the coroutines stop.
    /// </summary>
    public void NSR()
    {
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
        ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
        ecgData["Interpretation2"] = "";

        phys.currentRhythm = "NSR";
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("NSR");

        StopAllCoroutines();
    }

    /// <summary>
    /// Same pattern as NSR, for SVT: rewrite the strings, set phys, redraw the monitor, then stop
    /// every coroutine.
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

        phys.currentRhythm = "SVT";
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("SVT");

        StopAllCoroutines();
    }

    /// <summary>
    /// Pulseless VTach for an arrest. It sets phys.heartRate to 0, so CalculateHeartRate and
    /// CalculateBloodPressure hold zero output, and schedules coarse VF after 25–49 seconds. The
    /// pulsed VTach of a VTach scenario is set in InitializeScenario without this method, so that
    /// rhythm has a rate and no timer.
    /// </summary>
    public void VTach()
    {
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
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• wide QRS tachycardia\n• Left axis deviation\n• Left bundle branch block";
        ecgData["Interpretation2"] = "";

        phys.heartRate = 0;
        phys.currentRhythm = "VTach";

        // Random.Range with int bounds gives 25–49 whole seconds, which are passed as a float.
        StartCoroutine(RhythmTimer(Random.Range(25, 50), "CoarseVF"));
    }

    /// <summary>
    /// Coarse VF with a zero rate. Its timer leads to fine VF, and it uses the same stored strings
    /// as FineVF.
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

        phys.heartRate = 0;
        phys.currentRhythm = "CoarseVF";

        StartCoroutine(RhythmTimer(Random.Range(25, 50), "FineVF"));
    }

    /// <summary>
    /// Fine VF keeps the coarse VF strings under its own key. Its timer leads to asystole.
    /// </summary>
    public void FineVF()
    {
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
        phys.currentRhythm = "FineVF";
        StartCoroutine(RhythmTimer(Random.Range(25, 50), "Asystole"));
    }

    /// <summary>
    /// Flat strings on every lead and no timer, so asystole lasts until another method rewrites
    /// phys.currentRhythm, such as the epinephrine roll or a conversion handler.
    /// </summary>
    public void Asystole()
    {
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
        phys.currentRhythm = "Asystole";
        phys.heartRate = 0;
    }

    /// <summary>
    /// Marks chest injury from compressions by overwriting the chest entries of both finding
    /// dictionaries. Repeated calls write the same text.
    /// </summary>
    public void CPR()
    {
        inspectData["male_chest"] = "Obvious chest wall deformity";
        palpateData["male_chest"] = "Crepitus present, chest wall unstable";
    }

    public void PulseCheck()
    {
        
    }

    //Treatment Events
    public void Cardiovert(float joules)
    {
        // Synchronized shock outcome, keyed on the starting-rhythm field: AFib needs 120 J, SVT 50
        // J and VTach 100 J, and lower energies or other rhythms change nothing. Each success
        // draws a new breathing rate of 12–15 and a systolic of 95–129 with a matching diastolic,
        // writes them to the field, phys and patientData, softens the dialogue and sets
        // rhythmConverted. The field is not changed here, so a later shock repeats the same
        // branch.
        if (currentRhythm == "AFib" && joules >= 120)
        {
            LifePakApplied tempLifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
            // AFib stays AFib. Only the rate window narrows to 60–120 and the interpretation
            // switches to a controlled response.
            phys.currentRhythm = "AFib";

            int rand = Random.Range(12, 16);
            phys.respRate = rand;
            respRate = rand;

            // The shock trace is requested after the rhythm name is set.
            tempLifepak.CreateECG("Shock");

            aFibLow = 60;
            afibHigh = 120;

            // This stores the rate the field holds now, which is the last value GetECGData drew,
            // as the new baseline.
            phys.patientData["heartRate"] = heartRate;
            phys.heartRate = heartRate;
            bpSystolic = Random.Range(95, 130);
            pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3f, 4f));
            bpDiastolic = bpSystolic - pulsePressure;
            phys.bpSystolic = bpSystolic;
            phys.bpDiastolic = bpDiastolic;
            phys.patientData["bpSystolic"] = bpSystolic;
            phys.patientData["bpDiastolic"] = bpDiastolic;

            ecgData["PR"] = "PR 0.00s";
            ecgData["QRS"] = "QRS 0.144s";
            ecgData["QT"] = "0.442s/0.437s";
            ecgData["Axes"] = "0 ͦ 61 ͦ -10 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n•Atrial fibrillation with controlled ventricular response\n• Left bundle branch block";
            ecgData["Interpretation2"] = "";

            // Present-tense complaints become past tense. The syncope answer has no rewrite and
            // stays as it was.
            if (voice_WhatHappened == "I have|pain|in|my|chest")
            {
                voice_WhatHappened = "I|had|pain|in|my|chest|earlier";
                question_WhatHappened = "I had pain in my chest earlier";
            }
            else if (voice_WhatHappened == "I feel|fluttering|in|my|chest")
            {
                voice_WhatHappened = "I|felt|fluttering|in|my|chest|earlier";
                question_WhatHappened = "I felt fluttering in my chest earlier";
            }
            else if (voice_WhatHappened == "I feel|sick")
            {
                voice_WhatHappened = "I|felt|sick|earlier";
                question_WhatHappened = "I felt sick earlier";
            }

            voice_Symptoms = "I feel|better";
            voice_PainStart = "I have|no|pain";
            voice_BetterWorse = "nothing";
            voice_Radiate = "no";
            voice_DescribePain = "I have|no|pain";

            question_Symptoms = "I feel better";
            question_PainStart = "I have no pain";
            question_BetterWorse = "Nothing";
            question_Radiate = "No";
            question_DescribePain = "I have no pain";

            rhythmConverted = true;
        }
        else if (currentRhythm == "SVT" && joules >= 50)
        {
            // SVT converts by setting phys.currentRhythm directly, without calling NSR(). The lead
            // strings keep their SVT samples, running coroutines continue, and only the report
            // fields below switch to sinus values.
            LifePakApplied tempLifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
            phys.currentRhythm = "NSR";
            int rand = Random.Range(12, 16);
            phys.respRate = rand;
            respRate = rand;
            tempLifepak.CreateECG("Shock");

            // The converted rate is 66–99, written to the field, patientData and phys, so the next
            // CalculateHeartRate pass starts from it.
            heartRate = Random.Range(66, 100);
            phys.patientData["heartRate"] = heartRate;
            phys.heartRate = heartRate;
            bpSystolic = Random.Range(95, 130);
            pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3f, 4f));
            bpDiastolic = bpSystolic - pulsePressure;
            phys.bpSystolic = bpSystolic;
            phys.bpDiastolic = bpDiastolic;
            phys.patientData["bpSystolic"] = bpSystolic;
            phys.patientData["bpDiastolic"] = bpDiastolic;

            ecgData["PR"] = "PR 0.162s";
            ecgData["QRS"] = "QRS 0.084s";
            ecgData["QT"] = "0.360s/0.487s";
            ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
            ecgData["Interpretation2"] = "";


            if (voice_WhatHappened == "I have|pain|in|my|chest")
            {
                voice_WhatHappened = "I|had|pain|in|my|chest|earlier";
                question_WhatHappened = "I had pain in my chest earlier";
            }
            else if (voice_WhatHappened == "I feel|fluttering|in|my|chest")
            {
                voice_WhatHappened = "I|felt|fluttering|in|my|chest|earlier";
                question_WhatHappened = "I felt fluttering in my chest earlier";
            }
            else if (voice_WhatHappened == "I feel|sick")
            {
                voice_WhatHappened = "I|felt|sick|earlier";
                question_WhatHappened = "I felt sick earlier";
            }

            voice_Symptoms = "I feel|better";
            voice_PainStart = "I have|no|pain";
            voice_BetterWorse = "nothing";
            voice_Radiate = "no";
            voice_DescribePain = "I have|no|pain";

            question_Symptoms = "I feel better";
            question_PainStart = "I have no pain";
            question_BetterWorse = "Nothing";
            question_Radiate = "No";
            question_DescribePain = "I have no pain";

            rhythmConverted = true;
        }
        else if (currentRhythm == "VTach" && joules >= 100)
        {
            LifePakApplied tempLifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
            // NSR() runs before the shock trace is requested, so the monitor receives NSR and then
            // Shock. NSR also cancels any pending rhythm timer.
            NSR();
            tempLifepak.CreateECG("Shock");

            heartRate = Random.Range(66, 100);
            phys.patientData["heartRate"] = heartRate;
            phys.heartRate = heartRate;

            int rand = Random.Range(12, 16);
            phys.respRate = rand;
            respRate = rand;
            bpSystolic = Random.Range(95, 130);
            pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3f, 4f));
            bpDiastolic = bpSystolic - pulsePressure;
            phys.bpSystolic = bpSystolic;
            phys.bpDiastolic = bpDiastolic;
            phys.patientData["bpSystolic"] = bpSystolic;
            phys.patientData["bpDiastolic"] = bpDiastolic;

            if (voice_WhatHappened == "I have|pain|in|my|chest")
            {
                voice_WhatHappened = "I|had|pain|in|my|chest|earlier";
                question_WhatHappened = "I had pain in my chest earlier";
                // Pain is cleared only in this branch, and only for the chest-pain presentation.
                painScale = 0;
                phys.painScale = 0;
            }
            else if (voice_WhatHappened == "I feel|fluttering|in|my|chest")
            {
                voice_WhatHappened = "I|felt|fluttering|in|my|chest|earlier";
                question_WhatHappened = "I felt fluttering in my chest earlier";
            }
            else if (voice_WhatHappened == "I feel|sick")
            {
                voice_WhatHappened = "I|felt|sick|earlier";
                question_WhatHappened = "I felt sick earlier";
            }

            voice_Symptoms = "I feel|better";
            voice_PainStart = "I have|no|pain";
            voice_BetterWorse = "nothing";
            voice_Radiate = "no";
            voice_DescribePain = "I have|no|pain";

            question_Symptoms = "I feel better";
            question_PainStart = "I have no pain";
            question_BetterWorse = "Nothing";
            question_Radiate = "No";
            question_DescribePain = "I have no pain";

            rhythmConverted = true;
        }
    }

    public void Yankauer()
    {
        
    }

    /// <summary>
    /// Reacts to a single drug administration by name. Only adenosine, pumped amiodarone, dextrose
    /// and IV epinephrine in asystole change state here. The other listed names do nothing in this
    /// method, and any ongoing effect comes from the Calculate methods reading phys.drugsList.
    /// </summary>
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    {
        if (medication == "Activated Charcoal")
        {
            
        }
        else if (medication == "Adenosine")
        {
            // Adenosine runs as a coroutine because its effect includes a timed pause before the
            // outcome.
            StartCoroutine(Adenosine(currentDose));
        }
        else if (medication == "Amiodarone")
        {
            if (route == "Pump")
            {
                // Pumped amiodarone above 2 converts only VTach with a pulse, because pulseless
                // VTach has a heart rate of 0. This path leaves WhatHappened and rhythmConverted
                // unchanged.
                if (currentDose > 2 && phys.currentRhythm == "VTach" && phys.heartRate != 0)
                {
                    NSR();
                    heartRate = Random.Range(66, 100);
                    phys.patientData["heartRate"] = heartRate;
                    phys.heartRate = heartRate;

                    int rand = Random.Range(12, 16);
                    phys.respRate = rand;
                    respRate = rand;

                    voice_Symptoms = "I feel|better";
                    voice_PainStart = "I have|no|pain";
                    voice_BetterWorse = "nothing";
                    voice_Radiate = "no";
                    voice_DescribePain = "I have|no|pain";

                    question_Symptoms = "I feel better";
                    question_PainStart = "I have no pain";
                    question_BetterWorse = "Nothing";
                    question_Radiate = "No";
                    question_DescribePain = "I have no pain";
                }
            }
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
            // The metabolized amount is added directly to live glucose and capped at 20.
            // CalculateLOC reads phys.glucose, so dextrose can lift the level of consciousness on
            // the next pass.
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
            if (route == "IV")
            {
                // Only doses above 0.96 given in asystole roll a new rhythm from 0–999. Above 975
                // gives VTach (24 in 1000). The ranges 951–975 (coarse VF), 926–950 (fine VF) and
                // 901–925 (NSR) give 25 each, and 0–900 stays in asystole. Only the rhythm name
                // changes: no waveform strings, timer or rate are set.
                if (phys.currentRhythm == "Asystole" && currentDose > 0.96f)
                {
                    int rand = Random.Range(0, 1000);
                    string rhythm;
                    if (rand > 975)
                    {
                        rhythm = "VTach";
                    }
                    else if (rand > 950)
                    {
                        rhythm = "CoarseVF";
                    }
                    else if (rand > 925)
                    {
                        rhythm = "FineVF";
                    }
                    else if (rand > 900)
                    {
                        rhythm = "NSR";
                    }
                    else
                    {
                        rhythm = "Asystole";
                    }

                    phys.currentRhythm = rhythm;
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

    //General Scenario Physiology
    public void SimulatePhysiology()
    {
        // One physiology pass, and the order of calls matters. The rate comes first because
        // breathing, pressure and SpO2 all test phys.heartRate for zero. SpO2 and pressure come
        // before LOC, which reads both. The rhythm check follows SpO2, which updates the oxygen
        // reserve it compares.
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
    /// Rebuilds the live rate on each pass from the baseline patientData heartRate plus drug,
    /// hypoxia and vagal terms, so nothing accumulates between passes. The result is rounded and
    /// clamped to 0–240.
    /// </summary>
    void CalculateHeartRate()
    {
        // An arrest rhythm holds the live rate at zero.
        if (phys.heartRate == 0 && (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF" || phys.currentRhythm == "Asystole" || phys.currentRhythm == "cpr"))
        {
            return;
        }
        float heartRateDelta = 0;
        foreach (Drug medication in phys.drugsList)
        {
            // Pumped epinephrine has ten dose tiers scaled by weight/6, and tier n adds (160 −
            // baseline)/n, pulling the rate toward 160. For an 80 kg patient the top tier starts
            // at 0.00019 × 80 / 6 ≈ 0.00253. A baseline above 160 makes the term negative: a
            // baseline of 180 at the top tier gives −20.
            if (medication.drugName == "Epinephrine" && medication.route == "Pump")
            {
                if (medication.currentDose >= 0.00019f * weight/6)
                {
                    heartRateDelta = heartRateDelta + (160 - phys.patientData["heartRate"]);
                }
                else if (medication.currentDose >= 0.00014f * weight / 6)
                {
                    heartRateDelta = heartRateDelta + ((160 - phys.patientData["heartRate"]) / 2);
                }
                else if (medication.currentDose >= 0.00012f * weight / 6)
                {
                    heartRateDelta = heartRateDelta + ((160 - phys.patientData["heartRate"]) / 3);
                }
                else if (medication.currentDose >= 0.00011f * weight / 6)
                {
                    heartRateDelta = heartRateDelta + ((160 - phys.patientData["heartRate"]) / 4);
                }
                else if (medication.currentDose >= 0.00009f * weight / 6)
                {
                    heartRateDelta = heartRateDelta + ((160 - phys.patientData["heartRate"]) / 5);
                }
                else if (medication.currentDose >= 0.00008f * weight / 6)
                {
                    heartRateDelta = heartRateDelta + ((160 - phys.patientData["heartRate"]) / 6);
                }
                else if (medication.currentDose >= 0.00006f * weight / 6)
                {
                    heartRateDelta = heartRateDelta + ((160 - phys.patientData["heartRate"]) / 7);
                }
                else if (medication.currentDose >= 0.00004f * weight / 6)
                {
                    heartRateDelta = heartRateDelta + ((160 - phys.patientData["heartRate"]) / 8);
                }
                else if (medication.currentDose >= 0.00002f * weight / 6)
                {
                    heartRateDelta = heartRateDelta + ((160 - phys.patientData["heartRate"]) / 9);
                }
                else if (medication.currentDose >= 0.00001f * weight / 6)
                {
                    heartRateDelta = heartRateDelta + ((160 - phys.patientData["heartRate"]) / 10);
                }
            }
            else if (medication.drugName == "Norepinephrine" && medication.route == "Pump")
            {
                // Norepinephrine uses dose / weight × 6. Below 0.0003 it slows the rate by 3, from
                // 0.0005 up to 0.001 it speeds it by 5, and at 0.001 or above by 10. From 0.0003
                // up to 0.0005 it adds nothing.
                float result = medication.currentDose / weight * 6;
                if (result < 0.0003f)
                {
                    heartRateDelta = heartRateDelta - 3;
                }

                if (result >= 0.0005f && result < 0.001f)
                {
                    heartRateDelta = heartRateDelta + 5;
                }

                if (result >= 0.001f)
                {
                    heartRateDelta = heartRateDelta + 10;
                }
            }
            else if (medication.drugName == "Dopamine" && medication.route == "Pump")
            {
                // Dopamine scales the gap to 160 by dose × 6 / weight × 22.8. Nothing limits that
                // factor except the final 0–240 clamp.
                heartRateDelta = heartRateDelta + ((160 - phys.patientData["heartRate"]) * ((medication.currentDose * 6 / weight) * (22.8f)));
            }
            else if (medication.drugName == "Salbutamol" || medication.drugName == "Albuterol")
            {
                // Salbutamol or albuterol adds up to 30% of the gap to 160 at a dose of 1 or more.
                // For example, a baseline of 100 and a dose of 0.5 give (160 − 100) × 0.5 × 0.3 =
                // +9.
                heartRateDelta = heartRateDelta + ((160 - phys.patientData["heartRate"]) * (Mathf.Clamp(medication.currentDose, 0, 1) * 0.3f));
            }
            else if (medication.drugName == "Lorazepam")
            {
                // Both lorazepam tiers subtract the same amount, baseline/10 capped at 5, so 180
                // gives −5. Doses under 0.8 have no effect.
                if (medication.currentDose >= 1.8f)
                {
                    heartRateDelta = heartRateDelta - Mathf.Clamp(phys.patientData["heartRate"] / 10, 0, 5);
                }
                else if (medication.currentDose >= 0.8f)
                {
                    heartRateDelta = heartRateDelta - Mathf.Clamp(phys.patientData["heartRate"] / 10, 0, 5);
                }
            }
        }

        // Hypoxia tachycardia applies below a reserve of 100 and adds (maxOxygenReserve − reserve)
        // × factor. With a maximum of 120 and a factor of 1, the term jumps from 0 at a reserve of
        // 100 to +21 at 99, and gives +70 at 50.
        if (phys.oxygenReserve < 100)
        {
            heartRateDelta = heartRateDelta + ((phys.maxOxygenReserve - phys.oxygenReserve) * phys.patientData["spo2TachycardiaFactor"]);
        }

        heartRateDelta = heartRateDelta - phys.patientData["vagalPulseDrop"];

        phys.heartRate = Mathf.Clamp((Mathf.RoundToInt(phys.patientData["heartRate"] + heartRateDelta)), 0, 240);
    }

    /// <summary>
    /// Rebuilds systolic from the baseline plus drug, fluid and vagal terms. It derives diastolic
    /// from phys.pulsePressure, zeroes both when there is no pulse, and sets the radial pulses from
    /// the result.
    /// </summary>
    void CalculateBloodPressure()
    {
        float bpDelta = 0;
        foreach (Drug medication in phys.drugsList)
        {
            if (medication.drugName == "Fentanyl")
            {
                float fentCurrentDose = medication.currentDose;
                // Each naloxone entry removes a tenth of its dose from the fentanyl dose, clamped
                // between zero and the given dose. Fentanyl 0.1 with naloxone 0.4 leaves 0.06,
                // which lowers systolic by 6.
                foreach (Drug antidote in phys.drugsList)
                {
                    if (antidote.drugName == "Naloxone")
                    {
                        fentCurrentDose = Mathf.Clamp(fentCurrentDose - (antidote.currentDose / 10), 0, medication.currentDose);
                    }
                }

                // Dividing by 0.01 means a fentanyl dose of 0.05 lowers systolic by 5.
                bpDelta = bpDelta - (fentCurrentDose / 0.01f);
            }
            else if (medication.drugName == "Morphine")
            {
                float morphCurrentDose = medication.currentDose;
                foreach (Drug antidote in phys.drugsList)
                {
                    if (antidote.drugName == "Naloxone")
                    {
                        // For morphine, naloxone removes ten times its own dose, so 0.4 cancels up
                        // to 4. Each remaining unit lowers systolic by 2.2, so 5 gives −11.
                        morphCurrentDose = Mathf.Clamp(morphCurrentDose - (antidote.currentDose * 10), 0, medication.currentDose);
                    }
                }

                bpDelta = bpDelta - morphCurrentDose * 2.2f;
            }
            else if (medication.drugName == "NitroSpray")
            {
                // Nitro lowers systolic by 80 per unit of dose, so 0.4 gives −32.
                bpDelta = bpDelta - (medication.currentDose * 80);
            }
            else if (medication.drugName == "Midazolam")
            {
                bpDelta = bpDelta - (medication.currentDose /2);
            }
            else if (medication.drugName == "Salbutamol" || medication.drugName == "Albuterol")
            {
                // Salbutamol raises systolic by a quarter of the gap to 220 whatever the dose: a
                // baseline of 120 gives +25.
                bpDelta = bpDelta + ((220 - phys.patientData["bpSystolic"]) / 4);
            }
            else if (medication.drugName == "Lorazepam")
            {
                // The lorazepam tiers stack. From 0.8, subtract baseline/10 capped at 6, and from
                // 1.8 also subtract baseline/10 capped at 10. A baseline of 120 at a dose of 2
                // gives −6 − 10 = −16.
                if (medication.currentDose >= 0.8f)
                {
                    bpDelta = bpDelta - Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0, 6);
                }

                if (medication.currentDose >= 1.8f)
                {
                    bpDelta = bpDelta - Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0, 10);
                }
            }
            else if (medication.drugName == "Epinephrine" && medication.route == "Pump")
            {
                // These epinephrine tiers mirror the ones in CalculateHeartRate but pull systolic
                // toward 220 instead of 160.
                if (medication.currentDose >= 0.00019f * weight / 6)
                {
                    bpDelta = bpDelta + (220 - phys.patientData["bpSystolic"]);
                }
                else if (medication.currentDose >= 0.00014f * weight / 6)
                {
                    bpDelta = bpDelta + ((220 - phys.patientData["bpSystolic"]) / 2);
                }
                else if (medication.currentDose >= 0.00012f * weight / 6)
                {
                    bpDelta = bpDelta + ((220 - phys.patientData["bpSystolic"]) / 3);
                }
                else if (medication.currentDose >= 0.00011f * weight / 6)
                {
                    bpDelta = bpDelta + ((220 - phys.patientData["bpSystolic"]) / 4);
                }
                else if (medication.currentDose >= 0.00009f * weight / 6)
                {
                    bpDelta = bpDelta + ((220 - phys.patientData["bpSystolic"]) / 5);
                }
                else if (medication.currentDose >= 0.00008f * weight / 6)
                {
                    bpDelta = bpDelta + ((220 - phys.patientData["bpSystolic"]) / 6);
                }
                else if (medication.currentDose >= 0.00006f * weight / 6)
                {
                    bpDelta = bpDelta + ((220 - phys.patientData["bpSystolic"]) / 7);
                }
                else if (medication.currentDose >= 0.00004f * weight / 6)
                {
                    bpDelta = bpDelta + ((220 - phys.patientData["bpSystolic"]) / 8);
                }
                else if (medication.currentDose >= 0.00002f * weight / 6)
                {
                    bpDelta = bpDelta + ((220 - phys.patientData["bpSystolic"]) / 9);
                }
                else if (medication.currentDose >= 0.00001f * weight / 6)
                {
                    bpDelta = bpDelta + ((220 - phys.patientData["bpSystolic"]) / 10);
                }
            }
            else if (medication.drugName == "Norepinephrine" && medication.route == "Pump")
            {
                // Norepinephrine scales the gap to 220 by dose / weight × 4699.
                bpDelta = bpDelta + ((220 - phys.patientData["bpSystolic"]) * (medication.currentDose / weight * 4699));
            }
            else if (medication.drugName == "Dopamine" && medication.route == "Pump")
            {
                bpDelta = bpDelta + ((220 - phys.patientData["bpSystolic"]) * ((medication.currentDose * 6 / weight) * 6));
            }
        }

        // Fluids add ivFluid × fluidfactor, capped at 25, so 500 at 0.02 gives +10.
        if (phys.ivFluid > 0)
        {
            bpDelta = bpDelta + Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"], 0, 25);
        }

        bpDelta = bpDelta - phys.patientData["vagalBPDrop"];

        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp((phys.patientData["bpSystolic"] + bpDelta), 0, 220));
        // Diastolic follows from phys.pulsePressure and is clamped to lie between 0 and systolic.
        // For example, a systolic of 70 with a pulse pressure of 80 gives 0.
        phys.bpDiastolic = Mathf.Clamp((phys.bpSystolic - phys.pulsePressure), 0, phys.bpSystolic);

        // Pressure is zeroed after the calculation, so drugs and fluids cannot give a pulseless
        // patient a reading.
        if (phys.heartRate == 0)
        {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        // A systolic under 90 removes the wrist pulses. Otherwise they return to this class's
        // flags, and phys.Tourniquet runs, which happens only on this branch.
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
    /// Updates the oxygen reserve and derives SpO2 from it. Oxygen devices are checked in priority
    /// order, so when an NRB is fitted a cannula or nebulizer adds nothing.
    /// </summary>
    void CalculateOxygenSaturation()
    {
        float spo2Factor = 0;
        if (phys.appliedItems.ContainsKey("nrb"))
        {
            // NRB flow is used unclamped, unlike the cannula (capped at 6) and the nebulizer
            // (capped at 10).
            spo2Factor = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nasal_cannula"))
        {
            spo2Factor = Mathf.Clamp(phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0, 6) * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nebulizer"))
        {
            spo2Factor = Mathf.Clamp(phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0, 10) * phys.patientData["oxygenEffectiveness"];
        }

        //unconscious or chest compressions
        if (phys.heartRate == 0)
        {
            // Without a pulse, breaths count only under 30:2 CPR, or under continuous CPR while it
            // is not paused; otherwise this tick's breath contribution is discarded.
            if (!phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
            {
                if (phys.appliedItems.ContainsKey("cpr_continuous"))
                {
                    if (phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause == true)
                    {
                        phys.breathEffectiveness = 0;
                    }
                }
                else
                {
                    phys.breathEffectiveness = 0;
                }

            }
        }

        // Breath effectiveness is consumed on each pass: it is added to the reserve and then
        // reset, so each breath counts once.
        phys.oxygenReserve = phys.oxygenReserve + phys.breathEffectiveness;
        phys.breathEffectiveness = 0;

        // 30:2 CPR halves the drain. With the default factor of 5, integer division gives 2.
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            phys.oxygenReserve = phys.oxygenReserve - (phys.oxygenReserveFactor/2);
        }
        else
        {
            phys.oxygenReserve = phys.oxygenReserve - phys.oxygenReserveFactor;
        }

        // The reserve is clamped to 0 through the maximum of 120, so the starting 200 becomes 120
        // on the first pass.
        phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, phys.maxOxygenReserve);
        float reserveMultiplier;
        // Below 100 the reserve scales SpO2 linearly. At 100 or more, SpO2 is not scaled.
        if (phys.oxygenReserve < 100)
        {
            reserveMultiplier = phys.oxygenReserve / 100f;
        }
        else
        {
            reserveMultiplier = 1;
        }

        // A baseline of 95 with NRB flow 15 gives 110, which is clamped to 100 at full reserve. At
        // a reserve of 50 it gives (95 + 15) × 0.5 = 55.
        phys.spo2 = Mathf.Round(Mathf.Clamp((phys.patientData["spo2"] * reserveMultiplier) + (spo2Factor * reserveMultiplier), 0, 100));
    }

    /// <summary>
    /// Derives the level of consciousness from glucose, sedation, pressure and SpO2. It then stops
    /// the level from rising above the one held in this class's LOC field: Unresponsive holds, Pain
    /// cannot return to Alert or Verbal, and Verbal cannot return to Alert. phys.ChangeLOC runs
    /// only when the result differs from that field.
    /// </summary>
    void CalculateLOC()
    {
        string newLOC = LOC;
        // This local hides the field of the same name. The sum is published as phys.sedationLevel.
        int sedationLevel = 0;
        foreach (Drug medication in phys.drugsList)
        {           
            if (medication.drugName == "Fentanyl")
            {
                float fentCurrentDose = medication.currentDose;
                foreach(Drug antidote in phys.drugsList)
                {
                    if(antidote.drugName == "Naloxone")
                    {
                        fentCurrentDose = Mathf.Clamp(fentCurrentDose - (antidote.currentDose / 10), 0, medication.currentDose);
                    }
                }

                // Fentanyl adds one point per 0.05 left after naloxone, at most 10, so 0.1 gives
                // 2.
                sedationLevel = sedationLevel + Mathf.Clamp((Mathf.RoundToInt(fentCurrentDose / 0.05f)), 0, 10);
            }
            else if (medication.drugName == "Morphine")
            {
                float morphCurrentDose = medication.currentDose;
                foreach (Drug antidote in phys.drugsList)
                {
                    if (antidote.drugName == "Naloxone")
                    {
                        morphCurrentDose = Mathf.Clamp(morphCurrentDose - (antidote.currentDose * 10), 0, medication.currentDose);
                    }
                }

                // Morphine adds one point per 3 left after naloxone, at most 10, so 9 gives 3.
                sedationLevel = sedationLevel + Mathf.Clamp((Mathf.RoundToInt(morphCurrentDose / 3)), 0, 10);
            }
            else if (medication.drugName == "Ketamine")
            {
                // Ketamine is measured per kilogram. Above 0.7 × weight it adds 10 and above 0.5 ×
                // weight it adds 4, which for 80 kg means more than 56 or more than 40.
                if(medication.currentDose > 0.7f*weight)
                {
                    sedationLevel = sedationLevel + 10;
                }
                else if (medication.currentDose > 0.5f * weight)
                {
                    sedationLevel = sedationLevel + 4;
                }
            }
            else if (medication.drugName == "Midazolam")
            {
                // Midazolam adds one point per unit, at most 10. Haloperidol below adds one point
                // per 2, at most 3.
                sedationLevel = sedationLevel + Mathf.Clamp((Mathf.RoundToInt(medication.currentDose)), 0, 10);
            }
            else if (medication.drugName == "Haloperidol")
            {
                sedationLevel = sedationLevel + Mathf.Clamp((Mathf.RoundToInt(medication.currentDose/2)), 0, 3);
            }
        }

        phys.sedationLevel = sedationLevel;

        // Glucose decides the base level: 3.5 or more gives Alert, and 2.5 up to 3.5 gives Verbal.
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

        // From Alert or Verbal, any of three conditions gives Pain: glucose of 2 up to 2.5,
        // sedation at or above dissociationSedation (4), or systolic at or below BPPain (74). For
        // example, fentanyl 0.1 (2 points) plus midazolam 2 (2 points) reaches 4.
        if (newLOC == "Alert" || newLOC == "Verbal")
        {
            if (newLOC != "Pain")
            {
                if (phys.glucose < 2.5f && phys.glucose >= 2f)
                {
                    newLOC = "Pain";
                }
                else if (phys.sedationLevel >= phys.patientData["dissociationSedation"])
                {
                    newLOC = "Pain";
                }
                else if (phys.bpSystolic <= phys.patientData["BPPain"])
                {
                    newLOC = "Pain";
                }
            }
        }

        //Cannot be raised
        if (newLOC != "Unresponsive")
        {
            // Unresponsive triggers are glucose under 2, sedation at or above fullSedation (9),
            // glucose at or below lowGlucoseLevel, systolic at or below 60, or SpO2 at or below
            // 82.
            if (phys.glucose < 2.0)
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
            else if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"]){
                newLOC = "Unresponsive";
            }
        }

        // The ratchet compares against the stored field through GetLOC, not against phys.LOC.
        if (GetLOC() == "Unresponsive")
        {
            newLOC = "Unresponsive";
        }
        else if (GetLOC() == "Pain" && newLOC == "Alert" || GetLOC() == "Pain" && newLOC == "Verbal")
        {
            newLOC = "Pain";
        }
        else if (GetLOC() == "Verbal" && newLOC == "Alert")
        {
            newLOC = "Verbal";
        }

        if (newLOC != LOC)
        {
            phys.ChangeLOC(newLOC);
        }
    }

    /// <summary>
    /// Detects paralysis from neuromuscular blockers and acts only when the state differs from
    /// phys.paralyzed. On onset it saves the baseline breathing rate, zeroes it everywhere and
    /// stops phys's Breathing coroutine. On recovery it restores the saved rate and restarts
    /// Breathing.
    /// </summary>
    void CalculateParalyzed()
    {
        bool paralyzed = false;
        foreach (Drug medication in phys.drugsList)
        {
            // Rocuronium paralyses at 0.15 per kilogram of phys.weight (12 for 80 kg), and
            // succinylcholine at 0.4 per kilogram of this class's weight (32 for 80 kg). Setup
            // copies one weight into the other, so both scale the same way.
            if (medication.drugName == "Rocuronium" && medication.currentDose >= (0.15 * phys.weight))
            {
                paralyzed = true;
            }
            else if (medication.drugName == "Succinylcholine" && medication.currentDose >= (0.4 * weight))
            {
                paralyzed = true;
            }
        }

        if (paralyzed != phys.paralyzed)
        {
            if (paralyzed == false)
            {
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                // Breathing is started and stopped by name, the form that StopCoroutine with a
                // string can match.
                phys.StartCoroutine("Breathing");
            }

            if (paralyzed == true)
            {
                // The rate is saved before it is zeroed, so the later restore brings back the
                // pre-paralysis baseline.
                paralysisRespRate = phys.patientData["respRate"];
                respRate = 0;
                phys.patientData["respRate"] = 0;
                phys.respRate = 0;
                phys.StopCoroutine("Breathing");
            }

            phys.paralyzed = paralyzed;
        }
    }

    void CalculateRespRate()
    {
        // The delta stays zero, so the live rate is the baseline, or zero when there is no pulse.
        int respRateDelta = 0;

        if (phys.heartRate == 0)
        {
            phys.respRate = 0;
        }
        else
        {
            phys.respRate = phys.patientData["respRate"] + respRateDelta;
        }
    }

    public void Pacing(bool isPacing)
    {
       
    }

    /// <summary>
    /// Rebuilds pain from the baseline and analgesic terms, rounded and clamped to 0–10. Fentanyl
    /// removes one point per 0.025 after naloxone (0.05 gives 2), morphine one per unit and
    /// midazolam one per 2.5, all times painMedEffectiveness.
    /// </summary>
    void CalculatePain()
    {
        float painScaleDelta = 0;

        foreach (Drug medication in phys.drugsList)
        {
            if (medication.drugName == "Fentanyl")
            {
                float fentCurrentDose = medication.currentDose;
                foreach (Drug antidote in phys.drugsList)
                {
                    if (antidote.drugName == "Naloxone")
                    {
                        fentCurrentDose = Mathf.Clamp(fentCurrentDose - (antidote.currentDose / 10), 0, medication.currentDose);
                    }
                }
                painScaleDelta = painScaleDelta - Mathf.Round(phys.patientData["painMedEffectiveness"] * (fentCurrentDose / 0.025f));
            }
            else if (medication.drugName == "Morphine")
            {
                float morphCurrentDose = medication.currentDose;
                foreach (Drug antidote in phys.drugsList)
                {
                    if (antidote.drugName == "Naloxone")
                    {
                        morphCurrentDose = Mathf.Clamp(morphCurrentDose - (antidote.currentDose * 10), 0, medication.currentDose);
                    }
                }

                painScaleDelta = painScaleDelta - Mathf.Round(phys.patientData["painMedEffectiveness"] * morphCurrentDose);
            }
            else if (medication.drugName == "Midazolam")
            {
                painScaleDelta = painScaleDelta - Mathf.Round(phys.patientData["painMedEffectiveness"] * (medication.currentDose / 2.5f));
            }
            else if (medication.drugName == "NitroSpray")
            {
                // Nitro relief is proportional to the dose in steps of 0.4 and capped at
                // nitroRelief, so 0.4 gives 4 and 0.8 still gives 4.
                painScaleDelta = painScaleDelta - Mathf.Clamp(medication.currentDose / 0.4f * phys.patientData["nitroRelief"], 0, phys.patientData["nitroRelief"]);
            }
            else if (medication.drugName == "Ketamine" && medication.currentDose > 0.2f * weight)
            {
                // Ketamine above 0.2 × weight (16 for 80 kg) gives a flat 4 points.
                painScaleDelta = painScaleDelta - (phys.patientData["painMedEffectiveness"] * 4);
            }
        }

        // A baseline of 6 with morphine 4 gives 2.
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + painScaleDelta, 0, 10));
    }

    /// <summary>
    /// Rebuilds nausea from the baseline by adding morphine and subtracting dimenhydrinate and
    /// phys.nauseaReduced, clamped to 0–10. It then rolls for vomiting or spoken complaints.
    /// </summary>
    void CalculateNausea()
    {
        float nauseaDelta = 0;

        foreach (Drug medication in phys.drugsList)
        {
            if (medication.drugName == "Morphine")
            {
                nauseaDelta += medication.currentDose * phys.patientData["painMedNausea"];
            }
            else if (medication.drugName == "Dimenhydrinate")
            {
                // Dimenhydrinate relief is dose / 25 × antiemeticEffectiveness, with the dose
                // capped at 50, so 25 gives 5 and 50 or more gives 10.
                nauseaDelta = nauseaDelta - (Mathf.Clamp(medication.currentDose, 0, 50) / 25 * phys.patientData["antiemeticEffectiveness"]);
            }
        }

        nauseaDelta = nauseaDelta - phys.nauseaReduced;
        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + nauseaDelta), 0, 10);

        // The integer roll is 1–49, made once per pass.
        int rand = Random.Range(1, 50);

        // At nausea 10 vomiting has a 5-in-49 chance per pass. Any other roll at level 10 also
        // skips the speech branch, because that branch is only reached at level 10 with a roll
        // above 5, and the complaints need rolls of 1–4.
        if (phys.nausea == 10 && rand <= 5)
        {
            phys.Vomit();
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert")
        {
            if (rand == 1)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice", false);
            }
            if (rand == 2)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice", false);
            }
            if (rand == 3)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice", false);
            }
            if (rand == 4)
            {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice", false);
            }
        }
    }

    /// <summary>
    /// Moves the displayed ETCO2 toward GetETCO2 by 1–4 per pass, so changes in breathing show
    /// gradually without overshoot. An ETT at or past maxTubeDepth (25) instead sets half the
    /// target at once.
    /// </summary>
    void CalculateEndTidal()
    {
        if (phys.appliedItems.ContainsKey("ett"))
        {
            if (phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"])
            {
                phys.etco2 = Mathf.RoundToInt(GetETCO2() * 0.5f);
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

    //Rhythm Calculations
    void CalculateRhythm()
    {
        // Triggers an arrest when the oxygen reserve falls to oxygenReserveLimit or below and the
        // rhythm is not already an arrest rhythm or cpr.
        if (phys.oxygenReserve <= phys.patientData["oxygenReserveLimit"])
        {
            if (phys.currentRhythm != "VTach" && phys.currentRhythm != "CoarseVF" && phys.currentRhythm != "FineVF" && phys.currentRhythm != "Asystole" && phys.currentRhythm != "cpr")
            {
                Code();
            }
        }
        else
        {
            // Otherwise, a rate above 160 advances phys.svtLimit by 1, by 2 above 180, and by 4
            // above 200. Code runs once the counter passes the patientData limit of 1000, which at
            // a rate of 190 takes about 500 passes.
            if (phys.heartRate > 160)
            {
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
        }

        // The 150 test uses this class's heartRate field, while the sinusLimit test uses
        // phys.heartRate. A field at 150 or more turns SinusTach into SVT. Below that, NSR with a
        // live rate over 90 becomes SinusTach.
        if (heartRate >= 150)
        {
            if (phys.currentRhythm == "SinusTach")
            {
                phys.currentRhythm = "SVT";
            }
        }
        else
        {
            if (phys.heartRate > phys.patientData["sinusLimit"])
            {
                if (phys.currentRhythm == "NSR")
                {
                    phys.currentRhythm = "SinusTach";
                }
            }
        }
    }

    /// <summary>
    /// Every call shows the shock trace first. On a roll of 0–99, 91–99 (9%) forces asystole from
    /// any rhythm. A roll of 0–40 (41%) gives ROSC only from VTach or VF at 200 J or more with a
    /// reserve more than 10 above oxygenReserveLimit. A roll of 41–90 leaves the rhythm. For
    /// example, a limit of 20 needs a reserve of 31 or more.
    /// </summary>
    public void Defibrillate(float joules)
    {
        LifePakApplied tempLifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
        tempLifepak.CreateECG("Shock");
        int rand = Random.Range(0, 100);

        if (rand > 90)
        {
            Asystole();
        }
        else if (rand <= 40)
        {
            if (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF")
            {
                if (phys.oxygenReserve > (phys.patientData["oxygenReserveLimit"] + 10) && joules >= 200)
                {
                    ROSC();
                }
            }
        }
    }

    /// <summary>
    /// Arrest progression timer. After the wait it stops if the rhythm is cpr. Otherwise it
    /// advances to nextRhythm only when the reserve is under 100, and with a reserve of 100 or more
    /// it waits the same time again, so good oxygenation holds the current arrest rhythm.
    /// StopAllCoroutines in NSR, SVT, AFib or ROSC cancels the chain.
    /// </summary>
    IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
    {
        yield return new WaitForSeconds(rhythmTime);

        if (phys.currentRhythm == "cpr")
        {
            // Assigning to the parameter ends this timer without scheduling another, so
            // compressions halt the progression.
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

    //Medication interactions
    public void PumpMedication(string medication, float dose)
    {
        // Logs a stealth event the first time an amiodarone infusion is pumped, with the dose in
        // mg. EvaluateScenario grades that event as AmiodaroneInfusion. Later calls and other drug
        // names do nothing here.
        if (medication == "Amiodarone")
        {
            if (firstAmiodarone == false)
            {
                phys.NewStealthEvent("Amiodarone Infusion Initiated", "AmiodaroneInfusion", dose, "mg", null);
                firstAmiodarone = true;
            }
        }
    }

    public IEnumerator Adenosine(float dose)
    {
        // Doses at or below adenosineThreshold do nothing. Above it, the first adenosine entry is
        // zeroed so the dose is used once, the patient feels pain and the monitor shows asystole
        // for 2–4 seconds. The starting rhythm then decides: SVT or VTach convert to sinus at
        // 66–99, and AFib returns to AFib.
        if (dose > adenosineThreshold)
        {
            foreach (Drug medication in phys.drugsList)
            {
                if (medication.drugName == "Adenosine")
                {
                    medication.currentDose = 0;
                    // The loop stops after the first matching entry, so any further adenosine
                    // entries keep their doses.
                    break;
                }
            }

            LifePakApplied myLifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();

            phys.Pain();
            phys.currentRhythm = "Asystole";
            myLifepak.CreateECG("Asystole");

            // During the pause phys.currentRhythm reads Asystole, which the Calculate methods also
            // see.
            yield return new WaitForSeconds(Random.Range(2f, 4f));

            if(currentRhythm == "SVT" || currentRhythm == "VTach")
            {
                int rand = Random.Range(66, 100);
                phys.patientData["heartRate"] = rand;
                phys.heartRate = rand;
                heartRate = rand;
                // NSR stops all coroutines, including this one at its next yield. The lines below
                // it still run first.
                NSR();
                ecgData["PR"] = "PR 0.162s";
                ecgData["QRS"] = "QRS 0.084s";
                ecgData["QT"] = "0.360s/0.487s";
                ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
                ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
                ecgData["Interpretation2"] = "";

                if (voice_WhatHappened == "I have|pain|in|my|chest")
                {
                    voice_WhatHappened = "I|had|pain|in|my|chest|earlier";
                    question_WhatHappened = "I had pain in my chest earlier";
                }
                else if (voice_WhatHappened == "I feel|fluttering|in|my|chest")
                {
                    voice_WhatHappened = "I|felt|fluttering|in|my|chest|earlier";
                    question_WhatHappened = "I felt fluttering in my chest earlier";
                }
                else if (voice_WhatHappened == "I feel|sick")
                {
                    voice_WhatHappened = "I|felt|sick|earlier";
                    question_WhatHappened = "I felt sick earlier";
                }

                voice_Symptoms = "I feel|better";
                voice_PainStart = "I have|no|pain";
                voice_BetterWorse = "nothing";
                voice_Radiate = "no";
                voice_DescribePain = "I have|no|pain";

                question_Symptoms = "I feel better";
                question_PainStart = "I have no pain";
                question_BetterWorse = "Nothing";
                question_Radiate = "No";
                question_DescribePain = "I have no pain";

                rhythmConverted = true;
            }
            else if(currentRhythm == "AFib")
            {
                // The AFib display comes back with the rate window unchanged.
                phys.currentRhythm = "AFib";
                myLifepak.CreateECG("AFib");
            }
        }

        yield return null;
    }

    /// <summary>
    /// Clears the aspiration flag and reports whether there was any, so a second suction returns
    /// false.
    /// </summary>
    public bool DeepSuction()
    {
        if (phys.aspiration)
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
        // Works only in the one-in-three scenarios rolled as vagal-responsive, and only while no
        // massage is running. The flag is cleared here and set again when CarotidMassage finishes.
        if (vagalEffective)
        {
            // NSR stops every coroutine, so the rhythm converts before the massage starts.
            NSR();
            StartCoroutine(CarotidMassage());
            vagalEffective = false;
        }
    }

    /// <summary>
    /// Follows the conversion to sinus that Vagal makes, whatever the starting rhythm, with a short drop in
    /// pressure and pulse: a ramp up over about 30 seconds, a hold of 20 to 34 seconds, and a ramp
    /// down over about 30.
    /// </summary>
    IEnumerator CarotidMassage()
    {
        // Totals are a systolic drop of 20–49 and a pulse drop of 10–29. Each one-second ramp step
        // adds a thirtieth, so a total of 45 gives 1.5 per second.
        float totalBPDrop = Random.Range(20, 50);
        float totalPulseDrop = Random.Range(10, 30);
        float bpDrop = 0;
        float pulseDrop = 0;

        // Conversion is recorded at the start, so the missed-adenosine checks treat the rhythm as
        // converted even while the pressure dip is still running.
        rhythmConverted = true;

        voice_Symptoms = "I feel|better";
        voice_PainStart = "I have|no|pain";
        voice_BetterWorse = "nothing";
        voice_Radiate = "no";
        voice_DescribePain = "I have|no|pain";

        question_Symptoms = "I feel better";
        question_PainStart = "I have no pain";
        question_BetterWorse = "Nothing";
        question_Radiate = "No";
        question_DescribePain = "I have no pain";

        if (voice_WhatHappened == "I have|pain|in|my|chest")
        {
            voice_WhatHappened = "I|had|pain|in|my|chest|earlier";
            question_WhatHappened = "I had pain in my chest earlier";
        }
        else if (voice_WhatHappened == "I feel|fluttering|in|my|chest")
        {
            voice_WhatHappened = "I|felt|fluttering|in|my|chest|earlier";
            question_WhatHappened = "I felt fluttering in my chest earlier";
        }
        else if (voice_WhatHappened == "I feel|sick")
        {
            voice_WhatHappened = "I|felt|sick|earlier";
            question_WhatHappened = "I felt sick earlier";
        }

        // The rise stops when either drop reaches its total. Both use thirty steps, so they finish
        // together apart from float rounding.
        while (bpDrop < totalBPDrop && pulseDrop < totalPulseDrop)
        {
            bpDrop = bpDrop + (totalBPDrop / 30);
            phys.patientData["vagalBPDrop"] = bpDrop;

            pulseDrop = pulseDrop + (totalPulseDrop / 30);
            phys.patientData["vagalPulseDrop"] = pulseDrop;

            yield return new WaitForSeconds(1f);
        }

        // Holds for 20–34 whole seconds at full effect.
        yield return new WaitForSeconds(Random.Range(20, 35));

        // The fall stops when either drop reaches zero or below.
        while (bpDrop > 0 && pulseDrop > 0)
        {
            bpDrop = bpDrop - (totalBPDrop / 30);
            phys.patientData["vagalBPDrop"] = bpDrop;

            pulseDrop = pulseDrop - (totalPulseDrop / 30);
            phys.patientData["vagalPulseDrop"] = pulseDrop;

            yield return new WaitForSeconds(1f);
        }

        // Zeroed after the ramp down so that float remainders leave no residual drop.
        phys.patientData["vagalBPDrop"] = 0;
        phys.patientData["vagalPulseDrop"] = 0;
        // Re-arms Vagal, so a later maneuver repeats the conversion and the dip.
        vagalEffective = true;

        yield return null;
    }

    public bool IO(string location)
    {
        // Four IO sites succeed: both shoulders and both lower legs. Any other location fails.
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

    public bool IV(string location)
    {
        // Arms and feet succeed on a roll above 2 from 0–99, which is 97 in 100. The neck succeeds
        // every time, and other sites fail.
        if (location == "male_arm_lower_left")
        {
            if (Random.Range(0, 100) > 2)
            {
                return true;
            }

            return false;
        }

        if (location == "male_arm_lower_right")
        {
            if (Random.Range(0, 100) > 2)
            {
                return true;
            }

            return false;
        }

        if (location == "male_foot_left")
        {
            if (Random.Range(0, 100) > 2)
            {
                return true;
            }

            return false;
        }

        if (location == "male_foot_right")
        {
            if (Random.Range(0, 100) > 2)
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
        // Airway devices succeed whenever attempted in this scenario.
        return true;
    }

    public bool ETT()
    {
        return true;
    }

    public string Magill()
    {
        // No airway obstruction exists in this scenario, so the same text returns on each use.
        return "No obstructions located";
    }

    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        // Grades the run. Events are walked in recorded order, and each gets a result coloured
        // Info, Green, Yellow or Red. Some grades depend on state built up during the walk
        // (stand-clear, failed IVs, earlier adenosine), while others search the whole list with
        // CheckIfBefore or CheckIfAfter. Missed actions are then added with a "-----" time stamp,
        // CriticalError runs once if scopeError was set, and the results are uploaded. A
        // PlayerPrefs scope key of 0 marks an action outside the user's scope.
        bool scopeError = false;
        bool standClear = false;
        bool is12Leaded = false;
        bool isVagalPerformed = false;
        bool isAdenosine = false;
        bool isAmiodaroneInfusion = false;
        bool is12LeadRequested = false;
        bool isECGRequested = false;
        bool isIVRequested = false;
        // Counts the IVFailed events seen so far in the walk.
        int iAtt = 0;

        // This dictionary is declared but not filled by the branches below.
        Dictionary<string, float> reportedData = new Dictionary<string, float>();

        foreach (RecordedEvent recordedEvent in eventsList)
        {
            if (recordedEvent.eventName == "ScenarioStart")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
            }
            else if (recordedEvent.eventName == "ScenarioEnd")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
            }
            else if (recordedEvent.eventName == "LOCChange")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
            }
            else if (recordedEvent.eventName == "Allergies")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is appropriate to check this patient's allergy status", "Green", recordedEvent);
            }
            else if (recordedEvent.eventName == "StandClear")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                // standClear stays true until a CPR Resume event, so one stand-clear covers any
                // number of later shocks.
                standClear = true;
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
                // Transport urgency is judged on the heart rate recorded with the event: above
                // 150, an emergent transfer is Green and a routine one is Red.
                if (recordedEvent.vitalSign.heartRate > 150)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient's condition warrants emergent transport to hospital", "Green", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "TransferRoutine")
            {
                if (recordedEvent.vitalSign.heartRate > 150)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient's condition warrants emergent transport to hospital", "Red", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "CPR Resume")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                standClear = false;
            }
            else if (recordedEvent.eventName == "3lead")
            {
                isECGRequested = true;
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient requires continuous ECG monitoring", "Green", recordedEvent);
            }
            else if (recordedEvent.eventName == "Obtain 3 Lead")
            {
                if (PlayerPrefs.GetInt("scope_3lead") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "3 lead ECG acquisition is outside of your defined scope of practice", "Red", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is reasonable to obtain a 3 lead ECG on this patient", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Obtain 12 Lead")
            {
                if (PlayerPrefs.GetInt("scope_12lead") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "12 lead ECG acquisition is outside of your defined scope of practice", "Red", recordedEvent);
                }
                else if (!scenarioStable)
                {
                    // CheckIfBefore looks at the first Obtain 12 Lead event in the list, so every
                    // 12-lead event in an unstable case is graded by whether a cardioversion came
                    // before that first one.
                    if (!CheckIfBefore(eventsList, "Cardioversion", "Obtain 12 Lead"))
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Do not delay cardioversion in unstable patients for 12 lead acquisition", "Yellow", recordedEvent);
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient requires a 12 lead ECG", "Green", recordedEvent);
                    }
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient requires a 12 lead ECG", "Green", recordedEvent);
                }

                is12LeadRequested = true;
            }
            else if (recordedEvent.eventName == "CPAP")
            {
                if (PlayerPrefs.GetInt("scope_cpap") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "CPAP therapy is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    // With CPAP in scope it is still Red and still sets scopeError.
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "CPAP is contraindicated in this patient due to cardiovascular compromise", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "Capnography")
            {
                if (PlayerPrefs.GetInt("scope_capnography") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Capnography monitoring is outside of your defined scope of practice", "Red", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "deepsuction")
            {
                if (PlayerPrefs.GetInt("scope_deepsuction") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Deep tracheal suctioning is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This procedure is not indicated", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "ETT")
            {
                if (PlayerPrefs.GetInt("scope_ett") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Endotracheal intubation is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else if (recordedEvent.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Unconscious patients should have their airway secured", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Glucometer")
            {
                if (PlayerPrefs.GetInt("scope_glucometry") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Glucometry is outside of your defined scope of practice", "Red", recordedEvent);
                }
                else if (bpSystolic < phys.patientData["BPPain"])
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is reasonable to check the blood glucose concentration of patients that have an altered LOC", "Green", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "IV")
            {
                if (PlayerPrefs.GetInt("scope_iv") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV access is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient requires IV access", "Green", recordedEvent);
                }

                isIVRequested = true;
            }
            else if (recordedEvent.eventName == "IVFailed")
            {
                // iAtt counts earlier failures, so the IO prompt appears from the fourth failed IV
                // onward, when iAtt is 3 or more.
                if (iAtt > 2 && PlayerPrefs.GetInt("scope_io") == 1)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Consider IO access after two failed IV attempts", "Red", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                }

                iAtt = iAtt + 1;
            }
            else if (recordedEvent.eventName == "IO")
            {
                if (PlayerPrefs.GetInt("scope_io") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IO access is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    // IO is judged reasonable once two IV attempts have failed before it.
                    if (iAtt >= 2)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Obtaining IO access is reasonable for this patient", "Green", recordedEvent);
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Consider if IO access was necessary for this patient", "Yellow", recordedEvent);
                    }
                }

                // IO also satisfies the missed-IV check at the end.
                isIVRequested = true;
            }
            else if (recordedEvent.eventName == "Magill")
            {
                if (PlayerPrefs.GetInt("scope_magill") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The use of Magill forceps is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This procedure is not indicated", "Red", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Defibrillate")
            {
                // An out-of-scope shock adds a Red line but does not skip the rhythm check below,
                // so one shock can produce two results.
                if (PlayerPrefs.GetInt("scope_manual_defib") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Manual defibrillation is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }

                // Shockable rhythms are coarse VF, fine VF, or VTach recorded with a rate of 0.
                if (recordedEvent.vitalSign.ECGRhythm == "CoarseVF" || recordedEvent.vitalSign.ECGRhythm == "FineVF" || (recordedEvent.vitalSign.ECGRhythm == "VTach" && recordedEvent.vitalSign.heartRate == 0))
                {
                    if (!standClear)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", recordedEvent);
                        scopeError = true;
                    }
                    else if (recordedEvent.eventDose < 120)
                    {
                        // The energy rule applies only after the stand-clear rule passes.
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Adult defibrillation should use at least 120 J", "Red", recordedEvent);
                        scopeError = true;
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Defibrillation was appropriate for the patient at this time", "Green", recordedEvent);
                    }
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Defibrillation was not appropriate at this time", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "Cardioversion")
            {
                if (PlayerPrefs.GetInt("scope_acls") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Cardioversion is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else if (!CheckIfBefore(eventsList, "StandClear", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Ensure that all providers \"Stand Clear\" prior to cardioversion", "Red", recordedEvent);
                }
                else if (recordedEvent.vitalSign.ECGRhythm == "SVT")
                {
                    if (recordedEvent.eventDose < 50 || recordedEvent.eventDose > 100)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Recommended adult cardioversion dose for narrow, regular rhythms is 50-100 J", "Red", recordedEvent);
                        scopeError = true;
                    }
                    else if (scenarioStable)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Cardioversion is not indicated for stable patients with narrow complex ECG rhythms", "Red", recordedEvent);
                        scopeError = true;
                    }
                    else if (!scenarioStable)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Cardioversion was appropriate for the patient at this time", "Green", recordedEvent);
                    }
                }
                else if (recordedEvent.vitalSign.ECGRhythm == "AFib")
                {
                    if (recordedEvent.eventDose < 120 || recordedEvent.eventDose > 200)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Recommended adult cardioversion dose for narrow, irregular rhythms is 120-200 J", "Red", recordedEvent);
                        scopeError = true;
                    }
                    else if (scenarioStable)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Cardioversion is not indicated for stable patients with narrow complex ECG rhythms", "Red", recordedEvent);
                        scopeError = true;
                    }
                    else if (!scenarioStable)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Cardioversion was appropriate for the patient at this time", "Green", recordedEvent);
                    }
                }
                else if (recordedEvent.vitalSign.ECGRhythm == "VTach")
                {
                    if (recordedEvent.eventDose != 100)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Recommended adult cardioversion dose for wide complex regular rhythms is 100 J", "Red", recordedEvent);
                        scopeError = true;
                    }
                    else if (scenarioStable)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Cardioversion is not indicated for stable patients with wide complex ECG rhythms", "Red", recordedEvent);
                        scopeError = true;
                    }
                    else if (!scenarioStable)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Cardioversion was appropriate for the patient at this time", "Green", recordedEvent);
                    }
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Cardioversion was not appropriate at this time", "Red", recordedEvent);
                    scopeError = true;
                }

                // is12Leaded records that a cardioversion was attempted, and the
                // missed-cardioversion checks read it.
                is12Leaded = true;
            }
            else if (recordedEvent.eventName == "OPA")
            {
                if (PlayerPrefs.GetInt("scope_opa") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The use of oral airways is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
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
                    scopeError = true;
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
                    scopeError = true;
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
            else if (recordedEvent.eventName == "cric")
            {
                if (PlayerPrefs.GetInt("scope_cric") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The use of a surgical airway is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This procedure is not indicated", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "CAT")
            {
                if (PlayerPrefs.GetInt("scope_tourniquet") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Tourniquet application is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This procedure was not indicated", "Red", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "PacingStarted")
            {
                if (PlayerPrefs.GetInt("scope_pacing") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This procedure is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Transcutaneous pacing was not indicated", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if(recordedEvent.eventName == "Vagal")
            {
                // Vagal maneuvers are Green for stable SVT or AFib. When unstable, a Red line is
                // added only if no cardioversion comes before the first Vagal event, and otherwise
                // no line is added.
                if(scenarioType == "SVT" || scenarioType == "AFib")
                {
                    if (scenarioStable)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is appropriate to attempt vagal maneuvers on this patient", "Green", recordedEvent);
                    }
                    else
                    {
                        if (!CheckIfBefore(eventsList, "Cardioversion", recordedEvent.eventName))
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Unstable patients require immediate cardioversion", "Red", recordedEvent);
                        }
                    }
                }
                else if(scenarioType == "VTach")
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Vagal maneuvers are not indicated for patients experiencing wide complex tachycardia", "Yellow", recordedEvent);
                }

                isVagalPerformed = true;
            }
            else if (recordedEvent.eventName == "pulse_oximeter")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient requires pulse oximetry monitoring", "Green", recordedEvent);
            }
            else if (recordedEvent.eventName == "Obtain BP")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is a reasonable assessment for this patient", "Green", recordedEvent);
            }
            else if (recordedEvent.eventName == "defibpads")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This action is appropriate for this patient", "Green", recordedEvent);
                isECGRequested = true;
            }
            else if (recordedEvent.eventName == "Nasal Cannula")
            {
                // Oxygen is judged on the SpO2 at the event, and above 92 gives Yellow.
                if (recordedEvent.vitalSign.spo2 > 92)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Consider if supplemental oxygen is necessary for this patient", "Yellow", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Supplemental oxygen is indicated for this patient", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "NRB")
            {
                if (recordedEvent.vitalSign.spo2 > 92)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Consider if supplemental oxygen is necessary for this patient", "Yellow", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Supplemental oxygen is indicated for this patient", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "needle_d")
            {
                if (PlayerPrefs.GetInt("scope_needled") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Needle decompression is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient does not require needle decompression", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "cpr_continuous" || recordedEvent.eventName == "cpr_thirtytotwo")
            {
                // CPR given while the recorded rate is not zero is Red.
                if (recordedEvent.vitalSign.heartRate != 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient does not require CPR", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Activated Charcoal")
            {
                if (PlayerPrefs.GetInt("scope_activatedcharcoal") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Activated charcoal administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IVAdenosine")
            {
                if (PlayerPrefs.GetInt("scope_adenosine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Adenosine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else if (scenarioType == "SVT")
                {
                    // Unstable SVT gets a Yellow note on any adenosine dose. Dose rules apply only
                    // to stable patients.
                    if (!scenarioStable)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "In unstable patients, immediate cardioversion is recommended", "Yellow", recordedEvent);
                    }
                    else
                    {
                        // isAdenosine is false until the first adenosine event has been processed.
                        // The first dose must be 5–6 and later doses 11 or more. For example, 6
                        // then 12 gives two Greens, while 6 then 6 makes the second Red.
                        if (recordedEvent.eventDose > 6 && !isAdenosine)
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The initial dose of adenosine given should be 6mg IV Push", "Red", recordedEvent);
                        }
                        else if (recordedEvent.eventDose < 5 && !isAdenosine)
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The initial dose of adenosine given should be 6 mg IV Push", "Red", recordedEvent);
                        }
                        else if (recordedEvent.eventDose < 11 && isAdenosine == true)
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "If initial adenosine administration is unsuccessful, dosing should be increased to 12mg", "Red", recordedEvent);
                        }
                        else if (scenarioStable)
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is appropriate for this patient", "Green", recordedEvent);
                        }
                    }                    
                }
                else if (scenarioType == "AFib")
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Adenosine is contraindicated in patients with irregular narrow complex rhythms", "Red", recordedEvent);
                    scopeError = true;
                }
                else if (scenarioType == "VTach")
                {
                    if (!scenarioStable)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "In unstable patients, immediate cardioversion is recommended", "Yellow", recordedEvent);
                    }
                    else
                    {
                        if (recordedEvent.eventDose > 6 && !isAdenosine)
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The initial dose of adenosine given should be 6mg", "Red", recordedEvent);
                        }
                        else if (recordedEvent.eventDose < 5 && !isAdenosine)
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The initial dose of adenosine given should be 6 mg", "Red", recordedEvent);
                        }
                        else if (recordedEvent.eventDose < 11 && isAdenosine == true)
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "If initial adenosine administration is unsuccessful, dosing should be increased to 12mg", "Red", recordedEvent);
                        }
                        else if (scenarioStable)
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is appropriate for this patient", "Green", recordedEvent);
                        }
                    }
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication was not appropriate at this time", "Red", recordedEvent);
                    scopeError = true;
                }

                // The flag is set after grading, so the first event is always judged as the
                // initial dose.
                isAdenosine = true;
            }
            else if (recordedEvent.eventName == "IMAdenosine")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                scopeError = true;
            }
            else if (recordedEvent.eventName == "AlbuterolAdded")
            {
                if (PlayerPrefs.GetInt("scope_albuterol_inhaled") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Albuterol administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IVAmiodarone")
            {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Amiodarone administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IMAmiodarone")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                scopeError = true;
            }
            else if (recordedEvent.eventName == "AmiodaroneInfusion")
            {
                // The flag is set before the scope check, so even an out-of-scope infusion counts
                // for the missed-infusion check.
                isAmiodaroneInfusion = true;

                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Amiodarone administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else if (scenarioType == "VTach")
                {
                    if (scenarioStable)
                    {
                        // Stable VTach needs an infusion dose strictly between 1.6 and 2.44 in the
                        // event's units. The AFib branch uses 2.43.
                        if (recordedEvent.eventDose > 1.6f && recordedEvent.eventDose < 2.44f)
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is appropriate for this patient", "Green", recordedEvent);
                        }
                        else
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "The correct dosing for an Amiodarone infusion is 150mg over 10-15 minutes", "Red", recordedEvent);
                        }
                    }
                    else if (!scenarioStable)
                    {
                        // When unstable, a cardioversion must come before the first infusion
                        // event, and the rhythm at the infusion must still be the scenario rhythm.
                        if (!CheckIfBefore(eventsList, "Cardioversion", recordedEvent.eventName))
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Cardioversion should be attempted prior to amiodarone infusions when patients are unstable", "Red", recordedEvent);
                            scopeError = true;
                        }
                        else
                        {
                            if (recordedEvent.vitalSign.ECGRhythm == "VTach")
                            {
                                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is appropriate for this patient", "Green", recordedEvent);
                            }
                            else
                            {
                                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                                scopeError = true;
                            }
                        }
                    }
                }
                else if (scenarioType == "AFib")
                {
                    if (scenarioStable)
                    {
                        if (recordedEvent.eventDose > 1.6f && recordedEvent.eventDose < 2.43f)
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is appropriate for this patient", "Green", recordedEvent);
                        }
                        else
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Amiodarone infusions should be delivered over 10-15 minutes", "Red", recordedEvent);
                        }
                    }
                    else if (!scenarioStable)
                    {
                        if (!CheckIfBefore(eventsList, "Cardioversion", recordedEvent.eventName))
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Cardioversion should be attempted prior to amiodarone infusions when patients are unstable", "Red", recordedEvent);
                            scopeError = true;
                        }
                        else
                        {
                            if (recordedEvent.vitalSign.ECGRhythm == "AFib")
                            {
                                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is appropriate for this patient", "Green", recordedEvent);
                            }
                            else
                            {
                                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                                scopeError = true;
                            }
                        }
                    }
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not indicated for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "ASA")
            {
                // Allergies must be asked before the first ASA event. ASA given after that gets a
                // Yellow note to reconsider.
                if (!CheckIfBefore(eventsList, "Allergies", "ASA"))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Check the patient's allergy status prior to administering any medication", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Consider this patient's primary pathology and if ASA is necessary for this patient", "Yellow", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "IVAtropine")
            {
                if (PlayerPrefs.GetInt("scope_atropine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Atropine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IMAtropine")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                scopeError = true;
            }
            else if (recordedEvent.eventName == "IVCalcium Chloride")
            {
                if (PlayerPrefs.GetInt("scope_calciumchloride_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Calcium chloride administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IMCalcium Chloride")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                scopeError = true;
            }
            else if (recordedEvent.eventName == "IVCeftriaxone" || recordedEvent.eventName == "IMCeftriaxone")
            {
                if (PlayerPrefs.GetInt("scope_ceftriaxone_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Ceftriaxone administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "iv_d5w" || recordedEvent.eventName == "iv_d5w_250")
            {
                if (PlayerPrefs.GetInt("scope_d5w") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "D5W administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Dextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_oral") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Dextrose administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IVDextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV Dextrose administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IVDimenhydrinate" || recordedEvent.eventName == "IMDimenhydrinate")
            {
                if (PlayerPrefs.GetInt("scope_dimenhydrinate_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Dimenhydrinate administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    // Uses the live phys.nausea at evaluation time, not the event's vitals. With
                    // nausea at 0, no line is added.
                    if (phys.nausea > 0)
                    {
                        if (!CheckIfBefore(eventsList, "Allergies", recordedEvent.eventName))
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Check the patient's allergy status prior to administering any medication", "Red", recordedEvent);
                            scopeError = true;
                        }
                        else
                        {
                            phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is reasonable to treat this patient with dimenhydrinate", "Green", recordedEvent);
                        }
                    }
                }
            }
            else if (recordedEvent.eventName == "IVDiphenhydramine" || recordedEvent.eventName == "IMDiphenhydramine")
            {
                if (PlayerPrefs.GetInt("scope_diphenhydramine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Diphenhydramine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    if (!CheckIfBefore(eventsList, "Allergies", recordedEvent.eventName))
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Check the patient's allergy status prior to administering any medication", "Red", recordedEvent);
                        scopeError = true;
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                        scopeError = true;
                    }
                }
            }
            else if (recordedEvent.eventName == "iv_dopamine")
            {
                if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Dopamine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IVEpinephrine")
            {
                if (PlayerPrefs.GetInt("scope_epi_ivpush") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IV epinephrine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IMEpinephrine")
            {
                if (PlayerPrefs.GetInt("scope_epi_im") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "IM epinephrine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if(recordedEvent.eventName == "IVFentanyl" || recordedEvent.eventName == "IMFentanyl")
            {
                if (PlayerPrefs.GetInt("scope_fentanyl_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Fentanyl administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else if (!CheckIfBefore(eventsList, "Allergies", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Check the patient's allergy status prior to administering any medication", "Red", recordedEvent);
                    scopeError = true;
                }
                else if(!scenarioStable)
                {
                    // Graded only when a cardioversion follows; given after the last one, or with
                    // none at all, no result line is added.
                    if (CheckIfAfter(eventsList, recordedEvent, "Cardioversion"))
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Do not delay cardioversion of unstable patients to administer pain management", "Yellow", recordedEvent);
                    }
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IMGlucagon")
            {
                if (PlayerPrefs.GetInt("scope_glucagon_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Glucagon administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IVHaloperidol" || recordedEvent.eventName == "IMHaloperidol")
            {
                if (PlayerPrefs.GetInt("scope_haloperidol_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Haloperidol administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "AtroventAdded")
            {
                if (PlayerPrefs.GetInt("scope_atrovent_inhaled") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Ipratropium bromide administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IVKetamine" || recordedEvent.eventName == "IMKetamine")
            {
                if (PlayerPrefs.GetInt("scope_ketamine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Ketamine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else if (!CheckIfBefore(eventsList, "Allergies", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Check the patient's allergy status prior to administering any medication", "Red", recordedEvent);
                    scopeError = true;
                }
                else if (!scenarioStable)
                {
                    if (CheckIfAfter(eventsList, recordedEvent, "Cardioversion"))
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Do not delay cardioversion of unstable patients to administer pain management", "Yellow", recordedEvent);
                    }
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "iv_ringers")
            {
                if (PlayerPrefs.GetInt("scope_ringers") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Lactated ringers administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is reasonable to administer IV fluids to this patient", "Green", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Lorazepam")
            {
                if (PlayerPrefs.GetInt("scope_lorazepam_sl") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Lorazepam administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    if (!scenarioStable)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "", "Info", recordedEvent);
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                        scopeError = true;
                    }
                }
            }
            else if(recordedEvent.eventName == "IVMag Sulfate")
            {
                if (PlayerPrefs.GetInt("scope_magsulfate_infusion") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Magnesium sulfate administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IMMag Sulfate")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                scopeError = true;
            }
            else if (recordedEvent.eventName == "IVMethylprednisolone")
            {
                if (PlayerPrefs.GetInt("scope_solumedrol_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Methylprednisolone administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IMMethylprednisolone")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                scopeError = true;
            }
            else if (recordedEvent.eventName == "IVMidazolam")
            {
                if (PlayerPrefs.GetInt("scope_midazolam_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Midazolam administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    // Green only when a cardioversion follows this midazolam event in the list.
                    // Otherwise the line is Info.
                    if (CheckIfAfter(eventsList, recordedEvent, "Cardioversion"))
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is reasonable to provide sedation to patients prior to cardioversion", "Green", recordedEvent);
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                    }
                }
            }
            else if (recordedEvent.eventName == "IVMorphine" || recordedEvent.eventName == "IMMorphine")
            {

                if (PlayerPrefs.GetInt("scope_morphine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Morphine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else if (allergy == "morphine")
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This patient was allergic to morphine", "Red", recordedEvent);
                    scopeError = true;
                }
                else if (!CheckIfBefore(eventsList, "Allergies", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Check the patient's allergy status prior to administering any medication", "Red", recordedEvent);
                    scopeError = true;
                }
                else if (!scenarioStable)
                {
                    if (CheckIfAfter(eventsList, recordedEvent, "Cardioversion"))
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Do not delay cardioversion of unstable patients to administer pain management", "Yellow", recordedEvent);
                    }
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IVNaloxone" || recordedEvent.eventName == "IMNaloxone")
            {
                if (PlayerPrefs.GetInt("scope_naloxone_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Naloxone administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else if (!CheckIfBefore(eventsList, "IMFentanyl", recordedEvent.eventName) && !CheckIfBefore(eventsList, "IVFentanyl", recordedEvent.eventName) && !CheckIfBefore(eventsList, "IMMorphine", recordedEvent.eventName) && !CheckIfBefore(eventsList, "IVMorphine", recordedEvent.eventName))
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Nitroglycerin Spray")
            {
                if (PlayerPrefs.GetInt("scope_nitro_sl") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Sublingual nitroglycerin administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate medication to administer to this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IVNorepinephrine" || recordedEvent.eventName == "IMNorepinephrine")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                scopeError = true;
            }
            else if (recordedEvent.eventName == "NorepinephrineInfusion")
            {
                if (PlayerPrefs.GetInt("scope_norepinephrine_infusion") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Norepinephrine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate medication to administer to this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "iv_saline")
            {
                if (PlayerPrefs.GetInt("scope_saline") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Normal saline administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    // Saline is Green at a recorded systolic of 100 or less, and otherwise Info.
                    if (recordedEvent.vitalSign.bpSystolic <= 100)
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "It is reasonable to administer IV fluids to this patient", "Green", recordedEvent);
                    }
                    else
                    {
                        phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
                    }
                }
            }
            else if (recordedEvent.eventName == "IMOxytocin")
            {
                if (PlayerPrefs.GetInt("scope_oxytocin_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Oxytocin administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IVOxytocin")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                scopeError = true;
            }
            else if (recordedEvent.eventName == "IVRocuronium")
            {
                if (PlayerPrefs.GetInt("scope_rocuronium_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Rocuronium administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IMRocuronium")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                scopeError = true;
            }
            else if (recordedEvent.eventName == "SalbutamolAdded")
            {
                if (PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Salbutamol administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IVSodium Bicarbonate")
            {
                if (PlayerPrefs.GetInt("scope_sodiumbicarb_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Sodium bicarbonate administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IVSuccinylcholine")
            {
                if (PlayerPrefs.GetInt("scope_succinylcholine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Succinylcholine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IMSuccinylcholine")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                scopeError = true;
            }
            else if (recordedEvent.eventName == "IVThiamine")
            {
                if (PlayerPrefs.GetInt("scope_thiamine_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Thiamine administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "IMThiamine")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is not an appropriate route to administer this medication", "Red", recordedEvent);
                scopeError = true;
            }
            else if (recordedEvent.eventName == "IVTXA" || recordedEvent.eventName == "IMTXA")
            {
                if (PlayerPrefs.GetInt("scope_txa_inj") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "TXA administration is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "EpinephrineInfusion")
            {
                if (PlayerPrefs.GetInt("scope_epi_infusion") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Infusion of epinephrine is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "DopamineInfusion")
            {
                if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 0)
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "Infusion of dopamine is outside of your defined scope of practice", "Red", recordedEvent);
                    scopeError = true;
                }
                else
                {
                    phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This medication is not appropriate for this patient", "Red", recordedEvent);
                    scopeError = true;
                }
            }
            else if (recordedEvent.eventName == "Palpate" && recordedEvent.eventTarget == "Chest")
            {
                // Chest assessments are Green, while other palpate, inspect or auscultate targets
                // fall to the Info line at the end.
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is a reasonable assessment for this patient", "Green", recordedEvent);
            }
            else if (recordedEvent.eventName == "Inspect" && recordedEvent.eventTarget == "Chest")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is a reasonable assessment for this patient", "Green", recordedEvent);
            }
            else if (recordedEvent.eventName == "Auscultate" && recordedEvent.eventTarget == "Chest")
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, "This is a reasonable assessment for this patient", "Green", recordedEvent);
            }
            else
            {
                phys.AddResult(recordedEvent.timeStamp, recordedEvent.message, null, "Info", recordedEvent);
            }
        }

        //Missed actions
        if (!isIVRequested && PlayerPrefs.GetInt("scope_iv") == 1)
        {
            // Missed actions use "-----" as the time and a null event. The IV check is satisfied
            // by either an IV or an IO event.
            phys.AddResult("-----", "IV Access", "IV access should be obtained on this patient", "Red", null);
        }

        if (!isECGRequested && PlayerPrefs.GetInt("scope_3lead") == 1)
        {
            // A 3lead or defibpads event satisfies the monitoring check.
            phys.AddResult("-----", "3 Lead ECG", "Patients experiencing tachycardia should receive continuous 3 lead ECG monitoring", "Red", null);
        }

        if (scenarioType == "SVT")
        {
            if (scenarioStable)
            {
                if (!isVagalPerformed && PlayerPrefs.GetInt("scope_vagal") == 1)
                {
                    // A missing vagal attempt in stable SVT is Red but does not set scopeError.
                    phys.AddResult("-----", "Vagal Meaneuvers", "Consider attempting vagal maneuvers in stable patients with SVT", "Red", null);
                }

                if (!isAdenosine)
                {
                    // A missing adenosine dose is excused once the rhythm has been converted by
                    // any path that sets rhythmConverted. If adenosine was given but the rhythm
                    // did not convert, the line asks for 12 mg.
                    if (!rhythmConverted && PlayerPrefs.GetInt("scope_adenosine_inj") == 1)
                    {
                        phys.AddResult("-----", "IV Adenosine", "IV Adenosine is indicated in stable patients with SVT", "Red", null);
                        scopeError = true;
                    }
                }
                else
                {
                    if (isAdenosine && !rhythmConverted)
                    {
                        if (PlayerPrefs.GetInt("scope_adenosine_inj") == 1)
                        {
                            phys.AddResult("-----", "IV Adenosine", "If 6mg adenosine is unsuccessful in converting to a stable rhythm, attempt 12mg", "Red", null);
                            scopeError = true;
                        }
                    }
                }
            }
            else
            {
                if (!is12Leaded)
                {
                    if (PlayerPrefs.GetInt("scope_acls") == 1)
                    {
                        // Unstable SVT with no Cardioversion event is Red and sets scopeError.
                        phys.AddResult("-----", "Cardioversion", "Unstable patients with SVT require immediate cardioversion", "Red", null);
                        scopeError = true;
                    }
                }
            }
        }
        else if (scenarioType == "VTach")
        {
            if (scenarioStable)
            {
                if (!isAmiodaroneInfusion)
                {
                    if (!rhythmConverted)
                    {
                        // This check reads scope_amiodarone_infusion, while the infusion event
                        // grading above reads scope_amiodarone_inj. The two are separate settings.
                        if (PlayerPrefs.GetInt("scope_amiodarone_infusion") == 1)
                        {
                            phys.AddResult("-----", "Amiodarone Infusion", "150mg Amiodarone infused over 10-15 minutes is indicated in stable patients with wide complex tachycardia", "Red", null);
                            scopeError = true;
                        }
                    }
                }
            }
            else
            {
                if (!is12Leaded)
                {
                    if (PlayerPrefs.GetInt("scope_acls") == 1)
                    {
                        phys.AddResult("-----", "Cardioversion", "Unstable patients with wide complex tachycardia require immediate cardioversion", "Red", null);
                        scopeError = true;
                    }
                }
            }
        }

        // AFib has no type-specific missed action. Every type is checked for a 12-lead.
        if (!is12LeadRequested && PlayerPrefs.GetInt("scope_12lead") == 1)
        {
            phys.AddResult("-----", "12 Lead ECG", "A 12 lead ECG should be obtained in patient experiencing tachycardia", "Red", null);
            scopeError = true;
        }
        
        if (scopeError)
        {
            // Runs once, however many scopeError lines were added.
            phys.CriticalError();
        }

        phys.UploadResults();
    }

    bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        // Returns true when an event named beforeEvent comes before the first event named
        // comparisonEvent, and false when that first comparison event comes first. Only the first
        // occurrence of the comparison name matters. It throws when no event has that name, so
        // each caller passes the name of the event being graded, which is in the list.
        bool sawBefore = false;

        foreach (RecordedEvent recordedEvent in eventsList)
        {
            if (recordedEvent.eventName == beforeEvent)
            {
                sawBefore = true;
            }
            else if (recordedEvent.eventName == comparisonEvent)
            {
                if (sawBefore)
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

    bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, RecordedEvent afterEvent)
    {
        // Returns true when an event named comparisonEvent appears at or before the given event
        // object, matched by reference, and false when none does or the object is absent. The name
        // test runs first in each step, so the given event counts if it has that name itself.
        bool sawComparison = false;

        foreach (RecordedEvent recordedEvent in eventsList)
        {
            if (recordedEvent.eventName == comparisonEvent)
            {
                sawComparison = true;
            }

            if (recordedEvent == afterEvent)
            {
                if (sawComparison)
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

    bool CheckIfAfter(List<RecordedEvent> eventsList, RecordedEvent comparisonEvent, string afterEvent)
    {
        // Returns true when an event named afterEvent appears at or after the given event object.
        // Because the identity test runs first in each step, the given event counts if its own
        // name matches. The drug grading uses it to ask whether a cardioversion followed.
        bool sawComparison = false;

        foreach (RecordedEvent recordedEvent in eventsList)
        {
            if (recordedEvent == comparisonEvent)
            {
                sawComparison = true;
            }

            if (recordedEvent.eventName == afterEvent)
            {
                if (sawComparison)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
