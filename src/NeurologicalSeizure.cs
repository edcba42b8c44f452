/*
 * Runs one randomised seizure patient for the simulator. InitializeScenario draws the history,
 * vitals, exam findings, dispatch text and ECG reports, then copies the vitals into the shared
 * Physiology component; its patientData dictionary then holds the baseline that every later
 * calculation reads. One of three starts (awake, postictal or already seizing) launches the
 * SeizureTimer coroutine chain, which moves the patient through seizure, recovery, possible
 * relapse, waking and lucidity, with one live state kept in activeCoroutines. Each
 * SimulatePhysiology call first lets CheckMeds end or restart a seizure from the midazolam dose
 * that MedicationGiven records, then recomputes the displayed vitals and level of consciousness
 * from the baselines and the drug list. Arrest rhythms step forward through RhythmTimer once the
 * oxygen reserve is spent, and EvaluateScenario grades the recorded events against the PlayerPrefs
 * scope settings and the flags kept during play.
 */
using UnityEngine;
using System;
using System.Linq; 
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The private fields hold the scenario's own baseline values. InitializeScenario copies most of
/// them into phys once; after that the seizure code changes both copies together, while the
/// Calculate methods write only phys. Keep the two in step when adding a new state change, because
/// CalculateLOC and CalculateEndTidal read the local LOC and etco2 back through GetLOC and GetETCO2
/// and treat them as targets or floors.
/// </summary>
public class NeurologicalSeizure : MonoBehaviour, IScenario
{
    #region Dictionaries
    Dictionary<string, string> patientData = new Dictionary<string, string>();
    /// <summary>
    /// Maps a body-part key to its palpation finding, returned by Palpate. InitializeScenario
    /// replaces the whole dictionary for the chosen start, and CPR adds the only 'male_chest'
    /// entry.
    /// </summary>
    Dictionary<string, string> palpateData = new Dictionary<string, string>();
    /// <summary>
    /// Maps a body-part key to its inspection finding, returned by Inspect. Every seizure onset
    /// rewrites the 'male_head' entry to show secretions in the airway, and Yankauer resets it when
    /// it removes the foam.
    /// </summary>
    Dictionary<string, string> inspectData = new Dictionary<string, string>();
    /// <summary>
    /// Named monitor data read through GetECGData. It holds comma-separated waveform strings keyed
    /// by rhythm or lead, and report text keyed by PR, QRS, QT, Axes and Interpretation1/2. Every
    /// rhythm method overwrites the shared lead and report keys, so those keys always describe the
    /// rhythm set most recently.
    /// </summary>
    Dictionary<string, string> ecgData = new Dictionary<string, string>();
    /// <summary>
    /// Snapshot of the first-drawn allergy, oral intake, medical condition and medication answers.
    /// The seizure code overwrites the live answers with confused speech, and the 'aware' step of
    /// SeizureTimer reads the intake, condition and medication entries back. Dictionary.Add throws
    /// on a duplicate key, so each key may be written only once.
    /// </summary>
    Dictionary<string, string> originalQuestions = new Dictionary<string, string>();
    /// <summary>
    /// Names of infusions that PumpMedication has already announced. Each drug's start event is
    /// therefore logged once, however often its rate is changed afterwards.
    /// </summary>
    List<string> infusionsList = new List<string>();
    /// <summary>
    /// Handle of the seizure-state coroutine that is running now, keyed by the state's name. Every
    /// transition clears the map and adds the next state, so it holds at most one entry. CheckMeds
    /// uses the 'stopseizure' entry to stop that timer when midazolam ends a seizure.
    /// </summary>
    Dictionary<string, Coroutine> activeCoroutines = new Dictionary<string, Coroutine>();
    #endregion

    #region Template interface variables

    /// <summary>
    /// Scene component that supplies the dispatch location, the cross streets, clothing indices and
    /// the location and activity answers. It is fetched in InitializeScenario, so it is null before
    /// that call.
    /// </summary>
    IScene sceneScript;
    /// <summary>
    /// Physiology component on the same GameObject, fetched by Awake. The Calculate methods write
    /// its displayed values and read their baselines from its patientData dictionary.
    /// </summary>
    public Physiology phys;
    /// <summary>
    /// Monitor component that Awake finds in the scene. InitializeScenario and most rhythm methods
    /// write its thirdDegreeBlock flag, and Pacing reads its calculatedHR.
    /// </summary>
    LifePakApplied lifepak;

    /// <summary>
    /// Copied to phys.iTime and phys.eTime during initialisation; this class does not read either
    /// value again afterwards.
    /// </summary>
    public float iTime = 1;
    public float eTime = 1;

    #region Patient narrative variables
    /// <summary>
    /// Records which of the three starts was drawn: 'conscious', 'postictal' or 'seizing'.
    /// </summary>
    string scenarioType;
    /// <summary>
    /// Set by ETT when the random failure draw hits. EvaluateScenario reads it to grade a surgical
    /// airway yellow instead of red.
    /// </summary>
    bool ettFailed = false;

    /// <summary>
    /// Body weight in whole kilograms from 70 to 89, drawn at initialisation. The drug thresholds
    /// in the Calculate methods scale with it, and QuestionVoice speaks it digit group by digit
    /// group.
    /// </summary>
    float weight;
    /// <summary>
    /// Baseline pulse sites, all present by default. CalculateBloodPressure copies them to phys
    /// while systolic pressure is high enough, and switches the distal sites off as the pressure
    /// falls.
    /// </summary>
    public bool pulsePresent_Neck { get; set; } = true;
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;

    /// <summary>
    /// The scenario's level of consciousness. The seizure code sets it, and CalculateLOC uses it as
    /// a floor: the displayed level can be worse than this value but never better.
    /// </summary>
    public string LOC = "Alert";
    /// <summary>
    /// respRate, heartRate, spo2, etco2 and the blood-pressure fields are the scenario's current
    /// baselines. The seizure code rewrites each of them together with the matching phys field and
    /// patientData entry.
    /// </summary>
    float respRate;
    /// <summary>
    /// Breathing rate that CalculateParalyzed saves when a paralytic takes effect and restores when
    /// it wears off.
    /// </summary>
    float paralysisRespRate;
    int heartRate;
    float spo2;
    int etco2;
    float temperature;
    float glucose;
    int bpSystolic;
    int bpDiastolic;
    int pulsePressure;
    /// <summary>
    /// Baseline pain score, 0 here. When pacing stops, Pacing writes this value back into phys and
    /// patientData, undoing the 8 it set when pacing pain began.
    /// </summary>
    public int painScale;
    public int nausea;
    public bool soiledAirway;
    public int sedationLevel;

    // ETT valid tube depth 21 - 25

    public string currentRhythm = "NSR";

    /// <summary>
    /// Sedation thresholds that are copied into patientData. CalculateLOC drops the patient to
    /// 'Pain' when the summed drug sedation points reach 4, and to 'Unresponsive' when they reach
    /// 9.
    /// </summary>
    public float dissociationSedation = 4f;
    public float fullSedation = 9f;

    /// <summary>
    /// Scaling factors copied into patientData and read by the Calculate methods: pain relief per
    /// drug unit, nausea per unit of morphine, saturation gain per unit of oxygen flow, antiemetic
    /// strength, and pressure gain per unit of IV fluid.
    /// </summary>
    public float painMedEffectiveness = 3f;
    public float painMedNausea = 1f;
    public float oxygenEffectiveness = 1f;
    public float antiemeticEffectiveness = 5f;
    public float fluidFactor = 0.02f;
    /// <summary>
    /// Oxygen reserve settings copied into phys. CalculateOxygenSaturation subtracts
    /// oxygenReserveFactor on each call, or half of it during 30:2 CPR. RhythmTimer holds an arrest
    /// rhythm in place until phys.oxygenReserve reaches 0.
    /// </summary>
    public int oxygenReserveFactor = 2;
    public int oxygenReserve = 10;
    public  int maxOxygenReserve = 120;


    /// <summary>
    /// Baseline lung sounds for each zone and phase. They are loaded into phys.lungSounds at
    /// initialisation, and DeepSuction restores them after an aspiration has been cleared.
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
    /// The drawn allergen, or null when there is none. The 'aware' step rebuilds both allergy
    /// answers from this field.
    /// </summary>
    string allergy;
    /// <summary>
    /// Glucose level at or below which CalculateLOC makes the patient unresponsive. It is drawn
    /// from 1.2 to 1.9 and stored in patientData under the key 'lowGlucoseLevel'.
    /// </summary>
    float lowGlugoseLevel;
    /// <summary>
    /// Adenosine dose above which the Adenosine coroutine shows asystole. It is drawn from 2 to 7.
    /// </summary>
    public float adenosineThreshold;
    public int oxygenSatUnresponsive;

    /// <summary>
    /// Dispatch text returned by GetDispatch. InitializeScenario builds it, and the postictal and
    /// seizing starts may replace it.
    /// </summary>
    public string dispatchInfo;

    // Scenario specific variables
    string timeAgo;
    /// <summary>
    /// Drawn from 2 to 4. An IV succeeds when a roll from 0 to 99 exceeds this value, so a
    /// difficulty of 3 gives 96 successes in 100.
    /// </summary>
    int ivDifficulty;

    /// <summary>
    /// Display answers returned by Question, one for each history prompt. The voice_ fields below
    /// hold the spoken form of the same answers for QuestionVoice, and each state change must
    /// update both sets.
    /// </summary>
    string question_WhatHappened;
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
    string question_Time;

    /// <summary>
    /// Spoken answers returned by QuestionVoice. A '|' separates the phrase pieces, the same format
    /// CalculateNausea passes to patientVoice.Speak, and '*' marks appear in the confused replies
    /// given during and after a seizure.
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
    string voice_Time;

    /// <summary>
    /// Pupil size in millimetres, drawn from 2 to 4 and shown in every head inspection text,
    /// including the seizure version.
    /// </summary>
    int pupilSize;
    #endregion
    #endregion

    #region Miscellaneous variables
    /// <summary>
    /// The latest midazolam currentDose reported to MedicationGiven. A value of 0.4 or more stops
    /// seizures in CheckMeds and prevents them in SeizureTimer.
    /// </summary>
    float versedDose = 0f;
    /// <summary>
    /// Remembers which side of the 0.4 threshold CheckMeds last acted on. Crossing upward therefore
    /// ends a seizure only once, and falling back below starts one only once.
    /// </summary>
    bool versedThresholdMet = false;
    /// <summary>
    /// Set at every seizure onset. EvaluateScenario expects an anticonvulsant only when this flag
    /// is true.
    /// </summary>
    bool hadSeizure = false;
    /// <summary>
    /// Particle instance for the foam at the mouth. It is created at the first seizure, paused when
    /// a seizure ends, resumed at the next one, and destroyed by Yankauer.
    /// </summary>
    GameObject foamApplied;
    #endregion

    /// <summary>
    /// Unity calls Awake before the scenario can be initialised, so phys and lifepak are ready when
    /// InitializeScenario writes to them. FindObjectOfType returns the first active monitor
    /// component in the scene, or null if there is none.
    /// </summary>
    private void Awake()
    {
        phys = GetComponent<Physiology>();
        lifepak = FindObjectOfType<LifePakApplied>();
    }

    #region Methods
    #region Interface Methods

    /// <summary>
    /// Builds the whole patient in one pass: history answers, age, weight and intake, a randomly
    /// drawn start with its vitals and exam findings, and then the copies into phys and its
    /// dictionaries. It calls Add on phys.patientData, phys.lungSounds and originalQuestions, which
    /// throws ArgumentException on an existing key, so it can run only once for a given set of
    /// components.
    /// </summary>
    public void InitializeScenario()
    {
        /* Sets the initial patient conditions when the scenario starts.
        */ 
        phys.scenarioName = "NeurologicalSeizure";
        // GetComponent(typeof(IScene)) returns whichever component on this GameObject implements
        // the scene interface; all the location, clothing and dispatch values below come from it.
        sceneScript = (IScene)GetComponent(typeof(IScene));


        #region Drug allergies
        // Each branch writes the live answers and stores the same text in originalQuestions, while
        // the allergy field keeps the bare allergen name for rebuilding the answer after a
        // seizure.
        string[] possibleAllergies = { "penicillin", "bees", "morphine", "aspirin", "ibuprofen", "peanuts", "shellfish", "sulfa drugs" };
        int randomIndex = UnityEngine.Random.Range(0, possibleAllergies.Length);
        if(randomIndex == possibleAllergies.Length)
        {
            voice_Allergies = "no";
            question_Allergies = "No";
            originalQuestions.Add("voice_Allergies", "no");
            originalQuestions.Add("question_Allergies", "No");
            allergy = null;
        }
        else
        {
            // A '|' splits the spoken answer into pieces, and the display form joins the same
            // words with spaces; every pair below follows this pattern.
            voice_Allergies = "I am allergic to|" + possibleAllergies[randomIndex];
            question_Allergies = "I am allergic to " + possibleAllergies[randomIndex];
            originalQuestions.Add("voice_Allergies", "I am allergic to|" + possibleAllergies[randomIndex]);
            originalQuestions.Add("question_Allergies", "I am allergic to " + possibleAllergies[randomIndex]);
            allergy = possibleAllergies[randomIndex];

        }
        #endregion

        // true asks the scene for the spoken form and false for the display text. The conscious
        // start and the 'aware' step request both forms again.
        voice_Location = sceneScript.VoiceLocation(true);
        question_Location = sceneScript.VoiceLocation(false);

        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        question_DoingStart = sceneScript.VoiceDoingStart(false);

        #region Patient timing values
        // Minutes since symptoms began, kept as text and turned into the SymptomsStart answers.
        // int.Parse followed by ToString gives back the same digits.
        string[] patientTimes = { "5", "10", "15", "20", "30", "40" };
        randomIndex = UnityEngine.Random.Range(0, patientTimes.Length);
        timeAgo = patientTimes[randomIndex];
        #endregion

        #region Patient age
        // Age is a whole number from 40 to 59, stored as a float. Its ToString gives two digits
        // such as '47', which the HowOld answers and the dispatch text rely on.
        phys.patientData.Add("patientAge", (float)UnityEngine.Random.Range(40, 60));
        #endregion

        #region Oral intake
        // Six equally likely intake answers. Index 5 gives lobster, or chicken when shellfish was
        // drawn as the allergy, so the history never contradicts itself.
        randomIndex = UnityEngine.Random.Range(0, 6);
        if (randomIndex == 0)
        {
            voice_OralIntake = "I drank|coffee|1|hour|ago";
            question_OralIntake = "I drank coffee 1 hour ago";
            originalQuestions.Add("voice_OralIntake", "I drank|coffee|1|hour|ago");
            originalQuestions.Add("question_OralIntake", "I drank coffee 1 hour ago");
        }
        else if (randomIndex == 1)
        {
            voice_OralIntake = "I drank|juice|30|minutes|ago";
            question_OralIntake = "I drank juice 30 minutes ago";
            originalQuestions.Add("voice_OralIntake", "I drank|juice|30|minutes|ago");
            originalQuestions.Add("question_OralIntake", "I drank juice 30 minutes ago");
        }
        else if (randomIndex == 2)
        {
            // The spoken form builds 45 from a '40' piece and a '5' piece, the same tens-plus-ones
            // pattern QuestionVoice uses for weight and age.
            voice_OralIntake = "I drank|water|40|5|minutes|ago";
            question_OralIntake = "I drank water 45 minutes ago";
            originalQuestions.Add("voice_OralIntake", "I drank|water|40|5|minutes|ago");
            originalQuestions.Add("question_OralIntake", "I drank water 45 minutes ago");
        }
        else if (randomIndex == 3)
        {
            voice_OralIntake = "I ate|salad|1|hour|ago";
            question_OralIntake = "I ate salad 1 hour ago";
            originalQuestions.Add("voice_OralIntake", "I ate|salad|1|hour|ago");
            originalQuestions.Add("question_OralIntake", "I ate salad 1 hour ago");
        }
        else if (randomIndex == 4)
        {
            voice_OralIntake = "I ate|candy|3|hours|ago";
            question_OralIntake = "I ate candy 3 hours ago";
            originalQuestions.Add("voice_OralIntake", "I ate|candy|3|hours|ago");
            originalQuestions.Add("question_OralIntake", "I ate candy 3 hours ago");
        }
        else if (allergy != "shellfish")
        {
            voice_OralIntake = "I ate|lobster|6|hours|ago";
            question_OralIntake = "I ate lobster 6 hours ago";
            originalQuestions.Add("voice_OralIntake", "I ate|lobster|6|hours|ago");
            originalQuestions.Add("question_OralIntake", "I ate lobster 6 hours ago");
        }
        else if(allergy == "shellfish")
        {
            voice_OralIntake = "I ate|chicken|6|hours|ago";
            question_OralIntake = "I ate chicken 6 hours ago";
            originalQuestions.Add("voice_OralIntake", "I ate|chicken|6|hours|ago");
            originalQuestions.Add("question_OralIntake", "I ate chicken 6 hours ago");
        }

        #endregion

        #region Medical conditions
        // Draws from 31 to 99, 69 of every 100, give epilepsy with a regular medication; draws
        // from 0 to 30 give no history and no medications.
        randomIndex = UnityEngine.Random.Range(0, 100);
        if (randomIndex > 30)
        {
            voice_MedicalConditions = "I have|epilepsy";
            question_MedicalConditions = "I have epilepsy";
            originalQuestions.Add("voice_MedicalConditions", "I have|epilepsy");
            originalQuestions.Add("question_MedicalConditions", "I have epilepsy");
            voice_Medications = "I take|dilantin";
            question_Medications = "I take dilantin";
            originalQuestions.Add("voice_Medications", "I take|dilantin");
            originalQuestions.Add("question_Medications", "I take dilantin");
        }
        else
        {
            voice_MedicalConditions = "no";
            question_MedicalConditions = "No";
            originalQuestions.Add("voice_MedicalConditions", "no");
            originalQuestions.Add("question_MedicalConditions", "No");
            voice_Medications = "no";
            question_Medications = "No";
            originalQuestions.Add("voice_Medications", "no");
            originalQuestions.Add("question_Medications", "No");
        }
        #endregion

        // The integer Range excludes its upper bound, so weight lies between 70 and 89 and
        // pupilSize below lies between 2 and 4.
        weight = UnityEngine.Random.Range(70, 90);

        pupilSize = UnityEngine.Random.Range(2, 5);

        phys.patientData.Add("initialPosition", 1f);

        // Default dispatch text. The postictal and seizing starts may replace it below with an
        // unconscious, ineffective-breathing call. The age is read back from phys.patientData, so
        // the age entry must be added before this line.
        dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: CONVULSIONS/SEIZURES - CONTINUOUS or MULTIPLE seizures\nSubtype: ALS-HOT\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male\nPatient is NOT alert\nPatient NOT breathing normally\nGENERALIZED (grand mal) seizure\nUnkown patient history";


        #region Scenario type - postictal, actively seizing, sick
        // Three equally likely starts: 0 is awake after a seizure, 1 is postictal and 2 is seizing
        // now. Each start registers its first SeizureTimer state in activeCoroutines.
        randomIndex = UnityEngine.Random.Range(0, 3);

        if (randomIndex == 0)
        {
            scenarioType = "conscious";

            // The 'conscious' timer waits 20 to 59 seconds and then starts a seizure, unless the
            // midazolam dose has reached 0.4 in the meantime.
            activeCoroutines.Add("conscious", StartCoroutine(SeizureTimer("conscious")));

            #region initialization of starting values
            // Awake baselines: end-tidal CO2 from 35 to 44, heart rate from 80 to 129 and
            // breathing from 12 to 19 a minute.
            etco2 = UnityEngine.Random.Range(35, 45);
            heartRate = UnityEngine.Random.Range(80, 130);
            respRate = UnityEngine.Random.Range(12, 20);

            bpSystolic = UnityEngine.Random.Range(110, 130);
            // Pulse pressure is the systolic pressure divided by a random 3.0 to 4.0. For 120 and
            // 3.5 that is 34.29, rounded to 34, which leaves a diastolic of 86.
            pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3.0f, 4.0f));
            bpDiastolic = bpSystolic - pulsePressure;
            #endregion

            #region Narrative
            // Each symptom has a one-in-three chance. The rest of the narrative is the lucid set
            // that the 'aware' step also restores after a seizure.
            randomIndex = UnityEngine.Random.Range(0, 3);
            if (randomIndex == 0)
            {
                voice_Symptoms = "I|feel|dizzy";
                question_Symptoms = "I feel dizzy";
            }
            else if (randomIndex == 1)
            {
                voice_Symptoms = "I|feel|tired";
                question_Symptoms = "I feel tired";
            }
            else
            {
                voice_Symptoms = "I|feel|weak";
                question_Symptoms = "I feel weak";
            }
            voice_WhatHappened = "I|had|a|seizure";
            voice_SymptomsStart = int.Parse(timeAgo).ToString() + "|minutes|ago";
            voice_Location = sceneScript.VoiceLocation(true);
            voice_Person = "my|name is|Greg";
            voice_DoingStart = sceneScript.VoiceDoingStart(true);
            voice_PainStart = "I have|no|pain";
            voice_BetterWorse = "no";
            voice_Radiate = "no";
            voice_DescribePain = "I have|no|pain";
            // Both time answers give the current day of the week from the system clock at the
            // moment of initialisation.
            voice_Time = System.DateTime.Now.DayOfWeek.ToString();

            question_WhatHappened = "I had a seizure";
            question_SymptomsStart = int.Parse(timeAgo).ToString() + " minutes ago";
            question_Location = sceneScript.VoiceLocation(false);
            question_Person = "My name is Greg";
            question_DoingStart = sceneScript.VoiceDoingStart(false);
            question_PainStart = "I have no pain";
            question_BetterWorse = "No";
            question_Radiate = "No";
            question_DescribePain = "I have no pain";
            question_Time = System.DateTime.Now.DayOfWeek.ToString();
            #endregion

            // Awake saturation lies between 92 and 98, above the 82 at which CalculateLOC makes
            // the patient unresponsive.
            spo2 = UnityEngine.Random.Range(92, 99);


            // The palpation set is the same for all three starts; only the head inspection text,
            // the vitals and the narrative differ between them.
            palpateData = new Dictionary<string, string>
            {
                {"male_head", "No signs of trauma"},
                {"male_neck", "no signs of trauma"},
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
                {"male_hand_right", "No signs of trauma"},
            };

            // The head inspection shows pupil size. A seizure onset replaces this entry with the
            // secretion finding, and Yankauer restores the unremarkable version.
            inspectData = new Dictionary<string, string>
            {
                {"male_head", "Unremarkable. Pupils " + pupilSize.ToString() + "mm" },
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
                {"male_hand_right", "Unremarkable" }
            };

        } else if(randomIndex == 1)
        {
            // On half of the postictal draws, the dispatch text is replaced with an unconscious,
            // ineffective-breathing report.
            if(UnityEngine.Random.Range(0, 2) == 1)
            {
                dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: UNCONSCIOUS / FAINTING - NOT EFFECTIVE BREATHING\nSubtype: ALS-HOT\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Not Conscious, Breathing NOT Effective\nPatient is NOT ALERT\nPatient NOT BREATHING NORMALLY\nUnknown extent of injuries";
            }
            scenarioType = "postictal";
            // The 'postictal' timer behaves like 'conscious': it waits 20 to 59 seconds and then
            // starts a seizure, unless midazolam has reached 0.4 by then.
            activeCoroutines.Add("postictal", StartCoroutine(SeizureTimer("postictal")));

            #region initialization of starting values
            // The postictal baselines match the awake start, except that saturation is lower, from
            // 89 to 93.
            spo2 = UnityEngine.Random.Range(89, 94);
            etco2 = UnityEngine.Random.Range(35, 45);
            heartRate = UnityEngine.Random.Range(80, 130);
            respRate = UnityEngine.Random.Range(12, 20);


            bpSystolic = UnityEngine.Random.Range(110, 130);
            pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3.0f, 4.0f));
            bpDiastolic = bpSystolic - pulsePressure;
            #endregion

            #region Narrative
            // Dizzy or weak with even odds; the other answers set here are confused replies, which
            // stay until the 'aware' step restores the lucid set.
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                voice_Symptoms = "I|feel|dizzy";
                question_Symptoms = "I feel dizzy";
            }
            else
            {
                voice_Symptoms = "I|feel|weak";
                question_Symptoms = "I feel weak";
            }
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
            #endregion

            palpateData = new Dictionary<string, string>
            {
                {"male_head", "No signs of trauma"},
                {"male_neck", "no signs of trauma"},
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
                {"male_hand_right", "No signs of trauma"},
            };

            inspectData = new Dictionary<string, string>
            {
                {"male_head", "Unremarkable. . Pupils " + pupilSize.ToString() + "mm" },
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
                {"male_hand_right", "Unremarkable" }
            };
        } else if (randomIndex == 2)
        {
            // In the seizing start, this branch sets no vitals and no narrative. The 'seizing'
            // timer supplies them, and LOC starts as 'Unresponsive' so CalculateLOC keeps that as
            // the floor.
            scenarioType = "seizing";
            LOC = "Unresponsive";

            // The 'seizing' timer only waits for an unpaused game. When the game is not paused,
            // its whole onset runs inside this StartCoroutine call, before the copies into phys
            // further down.
            activeCoroutines.Add("conscious", StartCoroutine(SeizureTimer("seizing")));

            // On half of the seizing draws, the dispatch text is replaced in the same way as in
            // the postictal start.
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                dispatchInfo = "Location: " + sceneScript.dispatchLocation + "\nType: UNCONSCIOUS / FAINTING - NOT EFFECTIVE BREATHING\nSubtype: ALS-HOT\nXStreet1: " + sceneScript.xStreet1 + "\nXStreet2: " + sceneScript.xStreet2 + "\nAssigned Units: 1\n\n" + phys.patientData["patientAge"].ToString() + "-year-old, Male, Not Conscious, Breathing NOT Effective\nPatient is NOT ALERT\nPatient NOT BREATHING NORMALLY\nUnknown extent of injuries";
            }


            palpateData = new Dictionary<string, string>
            {
                {"male_head", "No signs of trauma"},
                {"male_neck", "no signs of trauma"},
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
                {"male_hand_right", "No signs of trauma"},
            };

            inspectData = new Dictionary<string, string>
            {
                {"male_head", "Unremarkable. . Pupils " + pupilSize.ToString() + "mm" },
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
                {"male_hand_right", "Unremarkable" }
            };

        }
        #endregion



        ivDifficulty = UnityEngine.Random.Range(2, 5);

        // Rounds to one decimal by scaling by 10: 37.46 becomes 374.6, rounds to 375 and comes
        // back as 37.5.
        temperature = Mathf.Round(UnityEngine.Random.Range(36.2f, 37.9f) * 10) / 10;

        // Glucose lies between 4.0 and 10.0, to one decimal. That is above both the 2.0 verbal
        // threshold and the 1.2 to 1.9 unresponsive threshold that CalculateLOC applies.
        glucose = Mathf.Round(UnityEngine.Random.Range(4.0f, 10.0f) * 10) / 10;

        // The float Range includes both ends, so the level lies anywhere from 1.2 to 1.9.
        lowGlugoseLevel = UnityEngine.Random.Range(1.2f, 1.9f);
        

        // Sets the victim's visuals based on passed parameters
        phys.weight = weight;
        // Each clothing slot asks the scene separately, so the shirt, pants and shoes indices can
        // differ.
        phys.intShirt = sceneScript.GetClothing();
        phys.intPants = sceneScript.GetClothing();
        phys.intShoes = sceneScript.GetClothing();
        // Nine hair indices, with 1 left out of the list. Range(0, 9) yields 0 to 8, so every
        // entry can be picked.
        int[] hairColourOptions = { 0, 2, 3, 4, 5, 6, 7, 8, 9 };
        int randomNumber = UnityEngine.Random.Range(0, 9);
        int hairColour = hairColourOptions[randomNumber];
        phys.intHair = hairColour;
        randomNumber = UnityEngine.Random.Range(0, 6);
        // Six skin indices, picked with Range(0, 6), which covers indices 0 to 5 of the array.
        int[] skinColourOptions = { 4, 5, 6, 7, 8, 9 };
        phys.intSkin = skinColourOptions[randomNumber];
        // Adenosine threshold from 2 to 7; the Adenosine coroutine compares the metabolised dose
        // against it.
        adenosineThreshold = UnityEngine.Random.Range(2.0f, 7.0f);
        painScale = 0;

        // Copies the baselines into phys. These are the values shown before the first
        // SimulatePhysiology call replaces them with calculated ones.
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
        // Pacing threshold drawn from 70 to 99 and stored on phys; nothing in this class reads it
        // back.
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


        #region Phys.patientData
        // These patientData entries are the baselines the Calculate methods start from on each
        // call, for example CalculateHeartRate adds drug effects to 'heartRate'. The seizure code
        // later rewrites the same keys through the indexer.
        phys.patientData.Add("heartRate", heartRate);
        phys.patientData.Add("respRate", respRate);
        phys.patientData.Add("spo2", spo2);
        phys.patientData.Add("etco2", etco2);
        phys.patientData.Add("glucose", glucose);
        phys.patientData.Add("bpSystolic", bpSystolic);
        phys.patientData.Add("bpDiastolic", bpDiastolic);
        phys.patientData.Add("painScale", painScale);
        // dissociationSedation of 4 and fullSedation of 9 are the sedation thresholds CalculateLOC
        // compares the summed sedation points against.
        phys.patientData.Add("dissociationSedation", dissociationSedation);
        phys.patientData.Add("fullSedation", fullSedation);
        phys.patientData.Add("painMedEffectiveness", painMedEffectiveness);
        phys.patientData.Add("oxygenEffectiveness", oxygenEffectiveness);
        // nitroRelief caps the pain reduction from nitroglycerin spray in CalculatePain at 4
        // points.
        phys.patientData.Add("nitroRelief", 4);

        // Stored under 'lowGlucoseLevel', the key CalculateLOC reads for the unresponsive glucose
        // threshold.
        phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);

        phys.patientData.Add("nausea", nausea);
        phys.patientData.Add("painMedNausea", painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);
        // The key is the all-lowercase 'fluidfactor'; CalculateBloodPressure reads it with exactly
        // this spelling.
        phys.patientData.Add("fluidfactor", fluidFactor);

        phys.patientData.Add("breathEffectiveness", 10);
        phys.patientData.Add("bvmEffectiveness", 10);

        // A displayed saturation at or below 82 makes CalculateLOC report the patient as
        // unresponsive.
        phys.patientData.Add("oxygenSatUnresponsive", 82);

        phys.patientData.Add("spo2TachycardiaFactor", 1);

        // Random limits for phys to use: an oxygen reserve limit from 1 to 39 and a saturation
        // strength from 70 to 98. This class does not read them.
        phys.patientData.Add("oxygenReserveLimit", UnityEngine.Random.Range(1, 40));
        phys.patientData.Add("spo2Strength", UnityEngine.Random.Range(70, 99));

        // The vagal drops start at zero. CalculateHeartRate and CalculateBloodPressure subtract
        // them on every call.
        phys.patientData.Add("vagalBPDrop", 0.0f);
        phys.patientData.Add("vagalPulseDrop", 0.0f);

        phys.patientData.Add("peepMultiplier", 0f);
        // Valid tube depths run from 21 to 25. CalculateEndTidal halves the end-tidal reading once
        // the tube sits at or beyond 25.
        phys.patientData.Add("maxTubeDepth", 25f);
        phys.patientData.Add("minTubeDepth", 21f);

        // BPPain of 74 and BPUnresponsive of 60 are the systolic thresholds used in CalculateLOC.
        // At or below 74 the patient responds only to pain, at or below 60 not at all, and above
        // 74 a low level can be lifted back to Alert.
        phys.patientData.Add("BPPain", 74);

        phys.patientData.Add("BPUnresponsive", 60);

        // Set through the indexer, so unlike the Add calls above it replaces any existing value
        // instead of throwing.
        phys.patientData["svtLimit"] = 200;



        #endregion

        #region Phys.lungSounds
        // Baseline lung sounds go in through Add. DeepSuction later restores the same eight keys
        // through the indexer.
        phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);

        phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);
        #endregion

        #region phys.lungVolume
        // All lung zones, the heart and the stomach start at 100. They are written through the
        // indexer, so existing keys are overwritten rather than rejected.
        phys.lungVolume["lungUpperLeft"] = 100f;
        phys.lungVolume["lungUpperRight"] = 100f;
        phys.lungVolume["lungLowerLeft"] = 100f;
        phys.lungVolume["lungLowerRight"] = 100f;

        phys.lungVolume["heart"] = 100f;
        phys.lungVolume["stomach"] = 100f;
        #endregion

        #region ECG Data
        // Normal ECG
        ecgData["NSR"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
        // Waveform strings are comma-separated samples. In the rhythm keys one token carries a
        // 'QRS' suffix, while the per-lead keys further down have none.
        ecgData["SinusTach"] = "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.212,-0.17,-0.03,0.065,0.075,0.068,-0.028,-0.052";
        // Shock sequence
        ecgData["Shock"] = "0.00,0.00,2.00,2.00,2.00,2.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
        // Agonal 
        ecgData["Agonal"] = "0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04";
        // AFlutter
        ecgData["AFlutter"] = "0.065,0.075,0.068,-0.028";
        // Paced Beat
        ecgData["PacedBeat"] = "1.5,-1.5,0,-0.037,-0.327,-0.614,-0.752,-0.568,-0.344,-0.136,0.080QRS,0.111,0.131,0.164,0.217,0.273,0.326,0.461,0.498,0.489,0.474,0.399,0.309,0.235,0.162,0.098,0.036,0.018,0.029,0.041,0.033,0.023,-0.003,-0.025,-0.031,-0.031";

        // CPR
        ecgData["cpr"] = "0.034,0.069,0.103,0.143,0.184,0.252,0.340,0.433,0.495,0.535,0.565,0.578,0.591,0.604,0.617,0.630QRS,0.641,0.647,0.641,0.631,0.620,0.590,0.560,0.510,0.280,0.137,0.015,-0.057";

        // Asystole
        ecgData["Asystole"] = "0.00,0.00,0.00";


        // Clears the monitor's third-degree block flag. NSR, PEA, the arrest rhythms and
        // Idioventricular clear it as well, while SVT and Junctional leave it as they find it.
        lifepak.thirdDegreeBlock = false;

        // NSR
        ecgData["NSR"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
        // The 12-lead and report keys are shared by all rhythms. NSR and PEA rewrite them with
        // this same set, and the other rhythm methods replace them with their own.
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
        // The report text follows the baseline heartRate: 60 or less reads as bradycardia, 61 to
        // 100 as normal and above 100 as tachycardia. An awake start with a rate of 110 gets the
        // tachycardia line.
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

        #region Paced beat
        // The paced lead keys are set only here. Pacing later changes just the report keys and
        // leaves these strings as they are.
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
        #endregion
        #endregion
    }

    /// <summary>
    /// Seizure state machine run as coroutines. Each state does its work, then clears
    /// activeCoroutines and starts the next one. 'conscious' and 'postictal' wait and then seize,
    /// while 'seizing' seizes at once; both lead to 'stopseizure', which ends the seizure and goes
    /// either to 'wakeup' and then 'aware', or back to 'seizing' after another wait. If the
    /// midazolam dose is 0.4 or more when a seizure state starts, no branch matches and the
    /// coroutine ends without effect.
    /// </summary>
    IEnumerator SeizureTimer(string timerOption)
    {
        // Immediate onset. The only wait is for an unpaused game, so on an unpaused start
        // everything below runs inside the StartCoroutine call, before that call returns.
        if (timerOption == "seizing" && versedDose < 0.4f)
        {
            hadSeizure = true;
            // Wait until game is no longer paused
            while (Time.timeScale == 0)
            {
                yield return null;
            }
            
            // Activate animation
            phys.anim.SetBool("isSeizing", true);

            // Roll patient to their side so that facemask rim doesn't clip with the table
            phys.rolled = 0;

            // Set patient's head findings
            inspectData["male_head"] = "Oral secretions obstructing airway. Pupils " + pupilSize.ToString() + "mm";

            // Initialize the foam coming out of the patient's mouth
            if (foamApplied == null)
            {
                // The foam is parented to the mouth so it follows the animated head. Later
                // seizures resume this instance instead of creating another one.
                foamApplied = Instantiate(phys.foam, PatientParts.mouth.transform);
            }
            else
            {
                // Pause(false) resumes the particle system that the end of the previous seizure
                // paused.
                foamApplied.GetComponent<ParticleSystem>().Pause(false);
            }
            // Logs a stealth event named 'SeizureBegins', which EvaluateScenario treats as a
            // reason to suction the airway.
            phys.NewStealthEvent("Patient is seizing", "SeizureBegins");

            // Set CO2
            etco2 = UnityEngine.Random.Range(40, 50);
            // Each vital is written three times: to the scenario field, to the displayed phys
            // value and to the patientData baseline. The next SimulatePhysiology call then starts
            // from the seizure values instead of pulling back to the old baseline.
            phys.etco2 = etco2;
            phys.patientData["etco2"] = etco2;

            // Set O2
            spo2 = UnityEngine.Random.Range(86, 90);
            phys.spo2 = (int)spo2;
            phys.patientData["spo2"] = spo2;

            // Set high heart rate (120 - 140)
            heartRate = UnityEngine.Random.Range(120, 140);
            phys.heartRate = heartRate;
            phys.patientData["heartRate"] = (int)heartRate;

            // Set respirations. Patient not breathing earning 0
            respRate = 0;
            // A rate of zero also marks the seizure in the event record. EvaluateScenario reads a
            // recorded rate of 0 as active seizing when it grades IV attempts, failed IVs and bag
            // ventilation.
            phys.respRate = (int)respRate;
            phys.patientData["respRate"] = respRate;

            // Set high blood pressure (110 - 130)
            bpSystolic = UnityEngine.Random.Range(110, 130);
            pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3.0f, 4.0f));
            bpDiastolic = bpSystolic - pulsePressure;
            phys.bpSystolic = bpSystolic;
            phys.bpDiastolic = bpDiastolic;
            phys.pulsePressure = pulsePressure;
            phys.patientData["bpSystolic"] = (int)bpSystolic;
            phys.patientData["bpDiastolic"] = (int)bpDiastolic;


            // Voice and Question
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                // The symptoms are rerolled even though the other answers become confused. This
                // text stays until the 'aware' step replaces it.
                voice_Symptoms = "I|feel|dizzy";
                question_Symptoms = "I feel dizzy";
            }
            else
            {
                voice_Symptoms = "I|feel|weak";
                question_Symptoms = "I feel weak";
            }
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
            // The allergy answers turn confused as well. The 'aware' step rebuilds them from the
            // allergy field, not from originalQuestions.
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


            // Clearing removes this state's own handle before the next one is registered, so
            // CheckMeds always finds the current timer under its state name.
            activeCoroutines.Clear();
            activeCoroutines.Add("stopseizure", StartCoroutine(SeizureTimer("stopseizure")));
        }
        else if ((timerOption == "postictal" && versedDose < 0.4f) || (timerOption == "conscious" && versedDose < 0.4f))
        {
            // Wait random number of seconds before onset of next seizure
            int randomNumber = UnityEngine.Random.Range(20, 60);
            // The integer Range means the wait lasts from 20 to 59 seconds.
            yield return new WaitForSeconds(randomNumber);

            // A midazolam dose given during the wait prevents this seizure.
            if (versedDose >= 0.4f)
            {
                yield break;
            }

            // From here the onset matches the 'seizing' state, except that LOC also goes through
            // phys.ChangeLOC and the narrative answers are left as they were.
            hadSeizure = true;
            LOC = "Unresponsive";
            phys.ChangeLOC("Unresponsive");

            // Set CO2
            etco2 = UnityEngine.Random.Range(40, 50);
            phys.etco2 = etco2;
            phys.patientData["etco2"] = etco2;

            // Set O2
            spo2 = UnityEngine.Random.Range(86, 90);
            phys.spo2 = (int)spo2;
            phys.patientData["spo2"] = spo2;

            // Set high heart rate (120 - 140)
            heartRate = UnityEngine.Random.Range(120, 140);
            phys.heartRate = heartRate;
            phys.patientData["heartRate"] = (int)heartRate;

            // Set respirations. Patient not breathing earning 0
            respRate = 0;
            phys.respRate = (int)respRate;
            phys.patientData["respRate"] = respRate;

            // Set high blood pressure (110 - 130)
            bpSystolic = UnityEngine.Random.Range(110, 130);
            pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3.0f, 4.0f));
            bpDiastolic = bpSystolic - pulsePressure;
            phys.bpSystolic = bpSystolic;
            phys.bpDiastolic = bpDiastolic;
            phys.pulsePressure = pulsePressure;
            phys.patientData["bpSystolic"] = (int)bpSystolic;
            phys.patientData["bpDiastolic"] = (int)bpDiastolic;

            // Patient starts seizing
            phys.NewStealthEvent("Patient is seizing", "SeizureBegins");
            phys.anim.SetBool("isSeizing", true);
            // Roll patient to their side
            phys.rolled = 0;
            // Set patient's head findings
            inspectData["male_head"] = "Oral secretions obstructing airway. Pupils " + pupilSize.ToString() + "mm";

            // Initialize the foam coming out of the patient's mouth
            if (foamApplied == null)
            {
                foamApplied = Instantiate(phys.foam, PatientParts.mouth.transform);
            }
            else
            {
                foamApplied.GetComponent<ParticleSystem>().Pause(false);
            }

            activeCoroutines.Clear();
            activeCoroutines.Add("stopseizure", StartCoroutine(SeizureTimer("stopseizure")));
        }
        else if (timerOption == "stopseizure")
        {
            // In 'stopseizure' the seizure lasts a further 120 to 199 seconds. The logged wait can
            // be checked in the console.
            int randomNumber = UnityEngine.Random.Range(120, 200);
            Debug.Log("Stopping seizure in " + randomNumber.ToString() + " seconds");
            yield return new WaitForSeconds(randomNumber);
            Debug.Log("Stopping seizure");
            #region Change the patient's stats
            // The recovery below matches the midazolam path in CheckMeds; a change to one of them
            // should be mirrored in the other.
            phys.anim.SetBool("isSeizing", false);
            phys.NewStealthEvent("Seizure ended", "SeizureEnded");

            // Don't remove the foam entirely as user may not have had a chance to use suction before seizure ended
            if(foamApplied != null)
            {
                foamApplied.GetComponent<ParticleSystem>().Pause(true);
            }

            // Gradually lower heart rate (60 - 100)
            StartCoroutine(GradualHeartRate(UnityEngine.Random.Range(60, 100)));
            
            // End-tidal is redrawn between 35 and 45 only when it is above 45; a reading of 45 or
            // less is kept as it is.
            if (etco2 > 45)
            {
                etco2 = UnityEngine.Random.Range(35, 46);
                phys.etco2 = etco2;
                phys.patientData["etco2"] = etco2;
            }



            // Set O2
            spo2 = UnityEngine.Random.Range(92, 98);
            // Saturation recovers to 92 to 97 and breathing to 12 to 19, replacing the seizure
            // values of 86 to 89 and zero.
            phys.spo2 = (int)spo2;
            phys.patientData["spo2"] = spo2;

            respRate = UnityEngine.Random.Range(12, 20);
            phys.respRate = (int)respRate;
            phys.patientData["respRate"] = respRate;

            // Set high blood pressure (110 - 130)
            bpSystolic = UnityEngine.Random.Range(110, 130);
            pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3.0f, 4.0f));
            bpDiastolic = bpSystolic - pulsePressure;
            phys.bpSystolic = bpSystolic;
            phys.bpDiastolic = bpDiastolic;
            phys.pulsePressure = pulsePressure;
            phys.patientData["bpSystolic"] = (int)bpSystolic;
            phys.patientData["bpDiastolic"] = (int)bpDiastolic;

            // Set LOC to Pain
            LOC = "Pain";
            // LOC 'Pain' becomes the floor that CalculateLOC applies until 'wakeup' raises it.
            phys.ChangeLOC("Pain");
            #endregion

            // We decide randomly if this patient will wake up or go into another seizure -- 50% odds
            if (UnityEngine.Random.Range(0,11) > 5)
            {
                // Range(0, 11) gives 0 to 10, and only 6 to 10 pass. The patient therefore heads
                // toward waking on 5 draws in 11 and relapses otherwise.
                activeCoroutines.Clear();
                activeCoroutines.Add("wakeup", StartCoroutine(SeizureTimer("wakeup")));
            }
            else
            {
                // Wait to go back into seizure again between 30 and 60 seconds
                randomNumber = UnityEngine.Random.Range(30, 60);
                Debug.Log("Another seizure in " + randomNumber.ToString() + " seconds");
                // During this wait activeCoroutines still holds the running 'stopseizure' timer
                // and the seizing animation is off. A midazolam dose that reaches 0.4 now only
                // sets versedThresholdMet in CheckMeds, and the 'seizing' state started afterwards
                // finds the dose high enough and does nothing.
                yield return new WaitForSeconds(randomNumber);
                // Restart the seizure
                activeCoroutines.Clear();
                activeCoroutines.Add("seizing", StartCoroutine(SeizureTimer("seizing")));
            }

        }
        else if (timerOption == "wakeup")
        {
            // 'wakeup' lasts 60 to 119 seconds, and the LOC stays at 'Pain' for that time.
            int randomNumber = UnityEngine.Random.Range(60, 120);
            Debug.Log("Waking up in " + randomNumber.ToString() + " seconds");
            yield return new WaitForSeconds(randomNumber);
            Debug.Log("Waking up");
            

            // Set O2
            spo2 = UnityEngine.Random.Range(97, 101);
            // The integer Range(97, 101) gives a saturation from 97 to 100.
            phys.spo2 = (int)spo2;
            phys.patientData["spo2"] = spo2;

            // Set LOC to Alert
            LOC = "Alert";
            // LOC 'Alert' lifts the CalculateLOC floor, so from now on the displayed level follows
            // the patient's signs alone.
            phys.ChangeLOC("Alert");

            // Plays the animator state named 'Supine Look' directly, rather than through an
            // animator parameter.
            phys.anim.Play("Supine Look");

            // Wait to become aware
            activeCoroutines.Clear();
            activeCoroutines.Add("aware", StartCoroutine(SeizureTimer("aware")));

        } else if (timerOption == "aware")
        {
            // 'aware' follows 30 to 79 seconds later; until then the patient is alert but still
            // gives the confused answers.
            int randomNumber = UnityEngine.Random.Range(30, 80);
            Debug.Log("Aware in " + randomNumber.ToString() + " seconds");
            yield return new WaitForSeconds(randomNumber);
            Debug.Log("Aware");
            // Voice and Question
            int randomIndex = UnityEngine.Random.Range(0, 3);
            // The lucid narrative returns, with a symptom drawn fresh at one-in-three odds, as in
            // the conscious start.
            if (randomIndex == 0)
            {
                voice_Symptoms = "I|feel|dizzy";
                question_Symptoms = "I feel dizzy";
            }
            else if (randomIndex == 1)
            {
                voice_Symptoms = "I|feel|tired";
                question_Symptoms = "I feel tired";
            }
            else
            {
                voice_Symptoms = "I|feel|weak";
                question_Symptoms = "I feel weak";
            }
            voice_WhatHappened = "I|had|a|seizure";
            voice_SymptomsStart = int.Parse(timeAgo).ToString() + "|minutes|ago";
            voice_Location = sceneScript.VoiceLocation(true);
            voice_Person = "my|name is|Greg";
            voice_DoingStart = sceneScript.VoiceDoingStart(true);
            voice_PainStart = "I have|no|pain";
            voice_BetterWorse = "no";
            voice_Radiate = "no";
            voice_DescribePain = "I have|no|pain";
            voice_Time = System.DateTime.Now.DayOfWeek.ToString();

            question_WhatHappened = "I had a seizure";
            question_SymptomsStart = int.Parse(timeAgo).ToString() + " minutes ago";
            question_Location = sceneScript.VoiceLocation(false);
            question_Person = "My name is Greg";
            question_DoingStart = sceneScript.VoiceDoingStart(false);
            question_PainStart = "I have no pain";
            question_BetterWorse = "No";
            question_Radiate = "No";
            question_DescribePain = "I have no pain";
            question_Time = System.DateTime.Now.DayOfWeek.ToString();


            // Oral intake, conditions and medications come back from the snapshot taken at
            // initialisation, so the recovered patient repeats the original story.
            voice_OralIntake = originalQuestions["voice_OralIntake"];
            question_OralIntake = originalQuestions["question_OralIntake"];
            voice_MedicalConditions = originalQuestions["voice_MedicalConditions"];
            question_MedicalConditions = originalQuestions["question_MedicalConditions"];
            voice_Medications = originalQuestions["voice_Medications"];
            question_Medications = originalQuestions["question_Medications"];
            // The allergy answers are rebuilt from the allergen name, or set to 'no' when none was
            // drawn.
            if (allergy != null)
            {
                voice_Allergies = "I am allergic to|" + allergy;
                question_Allergies = "I am allergic to " + allergy;
            }
            else
            {
                voice_Allergies = "no";
                question_Allergies = "No";
            }


            // Clearing without adding a new entry ends the chain. Nothing more happens in
            // SeizureTimer unless CheckMeds later sees the midazolam dose fall back below 0.4
            // after it had crossed that threshold.
            activeCoroutines.Clear();
        }
    }

    /// <summary>
    /// Returns the stored string for a rhythm or lead key. The indexer throws KeyNotFoundException
    /// for a key no rhythm method has written yet, such as 'VTach' before VTach has run.
    /// </summary>
    public string GetECGData(string ecgRhythm)
    {
        return ecgData[ecgRhythm];
    }

    /// <summary>
    /// Returns the scenario LOC, not phys.LOC; CalculateLOC uses it as the minimum severity.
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
    /// Returns the scenario's end-tidal baseline, the target that CalculateEndTidal moves the
    /// displayed value toward.
    /// </summary>
    public float GetETCO2()
    {
        return etco2;
    }

    /// <summary>
    /// Maps a prompt key to the display text of the current answer. The answers change as the
    /// seizure states rewrite the question_ fields, and an unknown key returns null.
    /// </summary>
    public string Question(string theQuestion)
    {
        #region Question switch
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
            string strWeight = weight.ToString();
            string weightOnes = "";
            if (strWeight.Length == 3)
            {
                string weightTens = "";
                if (strWeight.Substring(2, 1) != "0" && strWeight.Substring(1, 1) != "1")
                {
                    weightOnes = "|" + strWeight.Substring(2, 1);
                }
                if (strWeight.Substring(1, 1) != "0" && strWeight.Substring(1, 1) != "1")
                {
                    weightTens = "|" + strWeight.Substring(1, 1) + "0";
                }
                else if (strWeight.Substring(1, 1) == "1")
                {
                    weightTens = "|" + strWeight.Substring(1, 2);
                }
                string weightHundreds = strWeight.Substring(0, 1) + "|hundred" + weightTens + weightOnes;
            }
            else if (strWeight.Length == 2)
            {
                if (strWeight.Substring(1, 1) != "0")
                {
                    weightOnes = "|" + strWeight.Substring(1, 1);
                }
                string weightTens = strWeight.Substring(0, 1) + "0" + weightOnes;
            }
            else if (strWeight.Length == 1)
            {
                string weightTens = strWeight;
            }
            // Returns the plain text form, for example 'I weigh 84' for 84 kg. Unlike the spoken
            // form, no unit is added.
            return "I weigh " + weight.ToString();
        }
        if (theQuestion == "HowOld")
        {
            // The age comes from phys.patientData, for example 'I am 47 years old'.
            return "I am " + phys.patientData["patientAge"].ToString() + " years old";
        }
        return null;
        #endregion
    }


    /// <summary>
    /// Spoken counterpart of Question. It returns the '|'-separated voice_ answer for a prompt key,
    /// builds the weight and age answers from number pieces, and returns null for an unknown key.
    /// </summary>
    public string QuestionVoice(string theQuestion)
    {
        #region Question switch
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
        // Builds the number from spoken pieces: a round tens piece plus a separate ones digit, or
        // for three digits a hundreds piece with 10 to 19 kept whole. 84 gives
        // 'I|weigh|80|4|kilograms', 80 gives '80' and 115 gives '1|hundred|15'.
        if (theQuestion == "Weigh")
        {
            string weightOutput = "";
            string strWeight = weight.ToString();
            string weightOnes = "";
            if (strWeight.Length == 3)
            {
                string weightTens = "";
                // For three digits the ones digit is skipped when it is 0, or when the tens digit
                // is 1 because the teen number is spoken as one piece below. For 123 this adds
                // '|3'.
                if (strWeight.Substring(2, 1) != "0" && strWeight.Substring(1, 1) != "1")
                {
                    weightOnes = "|" + strWeight.Substring(2, 1);
                }
                // A tens digit from 2 to 9 adds a round piece such as '|20', a tens digit of 1
                // adds the last two digits together such as '|15', and 0 adds nothing, so 105
                // gives '1|hundred|5'.
                if (strWeight.Substring(1, 1) != "0" && strWeight.Substring(1, 1) != "1")
                {
                    weightTens = "|" + strWeight.Substring(1, 1) + "0";
                }
                else if (strWeight.Substring(1, 1) == "1")
                {
                    weightTens = "|" + strWeight.Substring(1, 2);
                }
                weightOutput = strWeight.Substring(0, 1) + "|hundred" + weightTens + weightOnes;
            }
            else if (strWeight.Length == 2)
            {
                // For two digits a nonzero ones digit becomes its own piece, so 76 gives '70|6'
                // and 70 gives just '70'.
                if (strWeight.Substring(1, 1) != "0")
                {
                    weightOnes = "|" + strWeight.Substring(1, 1);
                }
                weightOutput = strWeight.Substring(0, 1) + "0" + weightOnes;
            }
            else if (strWeight.Length == 1)
            {
                weightOutput = strWeight;
            }
            return "I|weigh|" + weightOutput + "|kilograms";
        }
        if (theQuestion == "HowOld")
        {
            // Ages from initialisation run from 40 to 59, so only the two-digit path applies. 47
            // gives 'I|am|40|7|years|old', and 50 gives '50' with no ones piece.
            string ageOutput = "";
            string strAge = phys.patientData["patientAge"].ToString();
            string ageOnes = "";
            if (strAge.Length == 2)
            {
                if (strAge.Substring(1, 1) != "0")
                {
                    ageOnes = "|" + strAge.Substring(1, 1);
                }
                ageOutput = strAge.Substring(0, 1) + "0" + ageOnes;
            }
            else if (strAge.Length == 1)
            {
                ageOutput = strAge;
            }
            return "I|am|" + ageOutput + "|years|old";
        }
        return null;
        #endregion
    }

    /// <summary>
    /// Nothing updates while Time.timeScale is 0. CheckMeds runs first, so a seizure it ends or
    /// starts already shows in this pass. CalculateLOC runs after the pressure and saturation
    /// steps, so it reads the phys.bpSystolic and phys.spo2 values written moments earlier.
    /// </summary>
    public void SimulatePhysiology()
    {
        /*
        * Intended to simulate delayed changes in the patient's physiology based on certain factors
        * (drugs received, oxygen, breathing, and so on). 
        */
        if (Time.timeScale != 0)
        {
            CheckMeds();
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
    /// Acts when the midazolam dose crosses 0.4, once in each direction. Upward: if the patient is
    /// seizing, the seizure ends with the same recovery as 'stopseizure', that timer is stopped,
    /// and on 5 draws in 11 waking begins. Downward, only after an upward crossing and while not
    /// seizing: a new seizure starts at once.
    /// </summary>
    private void CheckMeds()
    {
        if (versedThresholdMet == false && versedDose >= 0.4f)
        {
            Debug.Log("Seizure stopped by meds");

            // Make sure the patient was actually seizing
            if (phys.anim.GetBool("isSeizing"))
            {
                phys.anim.SetBool("isSeizing", false);
                phys.NewStealthEvent("Seizure ended", "SeizureEnded");

                // Don't remove the foam entirely as user may not have had a chance to use suction before seizure ended
                if (foamApplied != null)
                {
                    foamApplied.GetComponent<ParticleSystem>().Pause(true);
                }

                // Gradually lower heart rate (60 - 100)
                StartCoroutine(GradualHeartRate(UnityEngine.Random.Range(60, 100)));

                // As in 'stopseizure', end-tidal is redrawn only when it is above 45.
                if (etco2 > 45)
                {
                    etco2 = UnityEngine.Random.Range(35, 46);
                    phys.etco2 = etco2;
                    phys.patientData["etco2"] = etco2;
                }



                // Set O2
                spo2 = UnityEngine.Random.Range(92, 98);
                phys.spo2 = (int)spo2;
                phys.patientData["spo2"] = spo2;

                respRate = UnityEngine.Random.Range(12, 20);
                phys.respRate = (int)respRate;
                phys.patientData["respRate"] = respRate;

                // Set high blood pressure (110 - 130)
                bpSystolic = UnityEngine.Random.Range(110, 130);
                pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3.0f, 4.0f));
                bpDiastolic = bpSystolic - pulsePressure;
                phys.bpSystolic = bpSystolic;
                phys.bpDiastolic = bpDiastolic;
                phys.pulsePressure = pulsePressure;
                phys.patientData["bpSystolic"] = (int)bpSystolic;
                phys.patientData["bpDiastolic"] = (int)bpDiastolic;

                // Set LOC to Pain
                LOC = "Pain";
                phys.ChangeLOC("Pain");

                // Requires a 'stopseizure' entry. That entry exists whenever the seizing animation
                // is on, because each onset in this class registers that state right after turning
                // the animation on. Clearing afterwards removes the stopped handle.
                StopCoroutine(activeCoroutines["stopseizure"]);
                activeCoroutines.Clear();

                // We decide randomly if this patient will wake up or go into another seizure -- 50% odds
                if (UnityEngine.Random.Range(0, 11) > 5)
                {
                    
                    // On the other 6 draws in 11 no state is scheduled: LOC stays at 'Pain' and
                    // the chain halts until the dose falls back below 0.4.
                    activeCoroutines.Add("wakeup", StartCoroutine(SeizureTimer("wakeup")));
                }

                
                
            }

            // Set even when no seizure was running, so a dose given between seizures still arms
            // the relapse check below.
            versedThresholdMet = true;
        } else if (versedThresholdMet && versedDose < 0.4f && !phys.anim.GetBool("isSeizing"))
        {
            // Relapse once the dose drops back below 0.4. It is the same onset as the 'seizing'
            // state, without the wait for an unpaused game, because SimulatePhysiology only calls
            // this method while the game runs.
            hadSeizure = true;
            phys.anim.SetBool("isSeizing", true);

            // Roll patient to their side so that facemask rim doesn't clip with the table
            phys.rolled = 0;

            // Set patient's head findings
            inspectData["male_head"] = "Oral secretions obstructing airway. Pupils " + pupilSize.ToString() + "mm";

            // Initialize the foam coming out of the patient's mouth
            if (foamApplied == null)
            {
                foamApplied = Instantiate(phys.foam, PatientParts.mouth.transform);
            }
            else
            {
                foamApplied.GetComponent<ParticleSystem>().Pause(false);
            }
            phys.NewStealthEvent("Patient is seizing", "SeizureBegins");

            // Set CO2
            etco2 = UnityEngine.Random.Range(40, 50);
            phys.etco2 = etco2;
            phys.patientData["etco2"] = etco2;

            // Set O2
            spo2 = UnityEngine.Random.Range(86, 90);
            phys.spo2 = (int)spo2;
            phys.patientData["spo2"] = spo2;

            // Set high heart rate (120 - 140)
            heartRate = UnityEngine.Random.Range(120, 140);
            phys.heartRate = heartRate;
            phys.patientData["heartRate"] = (int)heartRate;

            // Set respirations. Patient not breathing earning 0
            respRate = 0;
            phys.respRate = (int)respRate;
            phys.patientData["respRate"] = respRate;

            // Set high blood pressure (110 - 130)
            bpSystolic = UnityEngine.Random.Range(110, 130);
            pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3.0f, 4.0f));
            bpDiastolic = bpSystolic - pulsePressure;
            phys.bpSystolic = bpSystolic;
            phys.bpDiastolic = bpDiastolic;
            phys.pulsePressure = pulsePressure;
            phys.patientData["bpSystolic"] = (int)bpSystolic;
            phys.patientData["bpDiastolic"] = (int)bpDiastolic;


            // Voice and Question
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                voice_Symptoms = "I|feel|dizzy";
                question_Symptoms = "I feel dizzy";
            }
            else
            {
                voice_Symptoms = "I|feel|weak";
                question_Symptoms = "I feel weak";
            }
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

            activeCoroutines.Clear();
            activeCoroutines.Add("stopseizure", StartCoroutine(SeizureTimer("stopseizure")));

            // Resetting the flag lets a later dose above 0.4 end this seizure through the first
            // branch.
            versedThresholdMet = false;
        }
    }

    /// <summary>
    /// Started without being registered in activeCoroutines, so clearing that map or stopping
    /// "stopseizure" leaves it running. It ends early when a new seizure starts, or on
    /// StopAllCoroutines in NSR, PEA or SVT.
    /// </summary>
    IEnumerator GradualHeartRate(int targetHeartRate)
    {
        while (true)
        {
            // Integer Range, so each step waits 4 to 9 seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(4,10));
            // A new seizure sets its own rate, so the easing ends here.
            if (phys.anim.GetBool("isSeizing"))
            {
                yield break;
            }
            // Each step drops the rate by 0 to 8 beats. For 130 heading to 80, the rate falls step
            // by step until the next drop would land at or below 80, for example 85 with a draw of
            // 6, and then it snaps to exactly 80.
            int randomNumber = UnityEngine.Random.Range(0, 9);
            if (heartRate - randomNumber > targetHeartRate)
            {
                heartRate = heartRate - randomNumber;
                phys.patientData["heartRate"] = (int)heartRate;
                phys.heartRate = heartRate;
            }
            else
            { break; }
        }
        // Reached only through the break, never through the isSeizing exit, so an interrupted
        // easing leaves the seizure's own rate in place.
        heartRate = targetHeartRate;
        phys.patientData["heartRate"] = (int)heartRate;
        phys.heartRate = heartRate;
    }

    /// <summary>
    /// Recomputes the displayed rate on each call from the patientData baseline plus the summed
    /// effects of every drug in phys.drugsList. Nothing accumulates between calls, so an effect
    /// lasts only while its drug stays in the list with a nonzero currentDose.
    /// </summary>
    private void CalculateHeartRate()
    {
        /*
        *  Affects the patient's heart rate based on receiving certain medications. Called by the SimulatePhysiology
        *  method. 
        */

        float heartRateChange = 0;
        foreach (Drug med in phys.drugsList)
        {
            #region Epinephrine IV
            if (med.drugName == "Epinephrine" && med.route == "IV")
            {
                // IV epinephrine adds 1000 beats per unit of currentDose, capped at 15, so a dose
                // of 0.01 adds 10.
                heartRateChange += Mathf.Clamp(med.currentDose * 1000f, 0, 15);
            }
            #endregion
            #region Epinephrine infusion
            else if (med.drugName == "Epinephrine" && med.route == "Pump")
            {
                // The infusion tiers compare the dose against a coefficient times weight / 6, and
                // each closes a fraction of the gap to 160. For 80 kg the top tier starts at
                // 0.00019 × 80 / 6 ≈ 0.00253; a dose of 0.0016 exactly meets the 0.00012 tier, so
                // with a baseline of 100 the rate gains (160 − 100) / 3 = 20. Below the last tier
                // nothing is added.
                if (med.currentDose >= 0.00019f * weight / 6f)
                {
                    heartRateChange += (160 - phys.patientData["heartRate"]);
                }
                else if (med.currentDose >= 0.00014f * weight / 6f)
                {
                    heartRateChange += (160 - phys.patientData["heartRate"]) / 2f;
                }
                else if (med.currentDose >= 0.00012f * weight / 6f)
                {
                    heartRateChange += (160 - phys.patientData["heartRate"]) / 3f;
                }
                else if (med.currentDose >= 0.00011f * weight / 6f)
                {
                    heartRateChange += (160 - phys.patientData["heartRate"]) / 4f;
                }
                else if (med.currentDose >= 0.00009f * weight / 6f)
                {
                    heartRateChange += (160 - phys.patientData["heartRate"]) / 5f;
                }
                else if (med.currentDose >= 0.00008f * weight / 6f)
                {
                    heartRateChange += (160 - phys.patientData["heartRate"]) / 6f;
                }
                else if (med.currentDose >= 0.00006f * weight / 6f)
                {
                    heartRateChange += (160 - phys.patientData["heartRate"]) / 7f;
                }
                else if (med.currentDose >= 0.00004f * weight / 6f)
                {
                    heartRateChange += (160 - phys.patientData["heartRate"]) / 8f;
                }
                else if (med.currentDose >= 0.00002f * weight / 6f)
                {
                    heartRateChange += (160 - phys.patientData["heartRate"]) / 9f;
                }
                else if (med.currentDose >= 0.00001f * weight / 6f)
                {
                    heartRateChange += (160 - phys.patientData["heartRate"]) / 10f;
                }
            }
            #endregion


            #region Norepinephrine infusion
            else if (med.drugName == "Norepinephrine" && med.route == "Pump")
            {
                // Weight-normalised dose. Below 0.0003 the rate falls by 3, from 0.0005 to just
                // under 0.001 it rises by 5, and from 0.001 upward it rises by 10; between 0.0003
                // and 0.0005 it stays unchanged.
                float calculatedDose = (med.currentDose / weight) * 6f;
                if (calculatedDose < .0003)
                {
                    heartRateChange -= 3;
                }
                if (calculatedDose >= .0005 && calculatedDose < 0.001f)
                {
                    heartRateChange += 5f;
                }
                if (calculatedDose >= .001f)
                {
                    heartRateChange += 10f;
                }
            }
            #endregion

            #region Dopamine Infusion
            else if (med.drugName == "Dopamine" && med.route == "Pump")
            {
                // Closes a share of the gap to 160 equal to the weight-normalised dose times 22.8.
                // The share has no cap of its own, so only the final 0 to 240 clamp limits the
                // result.
                heartRateChange += (160 - phys.patientData["heartRate"]) * ((med.currentDose * 6f / weight) * 22.8f);
            }
            #endregion

            #region Salbutamol
            else if (med.drugName == "Salbutamol" || med.drugName == "Albuterol")
            {
                // Salbutamol and albuterol are treated alike. The dose is clamped to 0 to 1, and
                // 30% of that share of the gap to 160 is added: 0.5 at a baseline of 100 adds 60 ×
                // 0.15 = 9.
                heartRateChange += (160 - phys.patientData["heartRate"]) * (Mathf.Clamp(med.currentDose, 0f, 1f) * 0.3f);
            }
            #endregion

            #region Lorazepam
            else if (med.drugName == "Lorazepam")
            {
                // From 0.8 upward the rate falls by a tenth of the baseline, capped at 5, so a
                // baseline of 120 loses 5 in either tier.
                if (med.currentDose >= 1.8f)
                {
                    heartRateChange -= Mathf.Clamp(phys.patientData["heartRate"] / 10f, 0f, 5f);
                }
                else if (med.currentDose >= 0.8f)
                {
                    heartRateChange -= Mathf.Clamp(phys.patientData["heartRate"] / 10f, 0f, 5f);
                }
            }
            #endregion
        }

        // The vagal drop subtracts after all drug effects, so it can pull the rate below the
        // baseline even without drugs.
        heartRateChange -= phys.patientData["vagalPulseDrop"];

        // A stopped heart or a PEA rhythm is left alone, so no drug effect here can restart a rate
        // of 0. The result is rounded and clamped to 0 to 240.
        if (phys.heartRate != 0 && phys.currentRhythm != "PEA")
        {
            phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + heartRateChange), 0, 240);
        }
    }

    /// <summary>
    /// Same pattern as CalculateHeartRate, applied to systolic pressure: the patientData baseline
    /// plus per-drug changes, IV fluid and the vagal drop, clamped to 0 to 220. The diastolic value
    /// follows from phys.pulsePressure, and the result decides which pulse sites can be felt.
    /// </summary>
    private void CalculateBloodPressure()
    {
        
            float bpChange = 0f;

            foreach (Drug med in phys.drugsList)
            {
                #region Morphine
                if (med.drugName == "Morphine")
                {
                    float morphineDose = med.currentDose;
                    // If naloxone has been given
                    foreach (Drug naloxoneCheck in phys.drugsList)
                    {

                        if (naloxoneCheck.drugName == "Naloxone")
                        {
                            // Naloxone cancels 10 units of morphine per unit: 5 of morphine with
                            // 0.4 of naloxone leaves 1, which lowers the pressure by 2.2. The
                            // clamp keeps the effective dose between 0 and the given dose, and
                            // several naloxone entries are applied one after another.
                            morphineDose = Mathf.Clamp(morphineDose - (naloxoneCheck.currentDose * 10f), 0f, med.currentDose);
                        }
                    }
                    bpChange -= morphineDose * 2.2f;
                }
            #endregion

            #region Nitro Spray
            else if (med.drugName == "NitroSpray")
            {
                // Nitroglycerin spray lowers the pressure by 80 per unit, so 0.4 drops it by 32.
                bpChange -= med.currentDose * 80f;
            }
            #endregion

            #region Midazolam
            else if (med.drugName == "Midazolam")
            {
                // Midazolam lowers the pressure by half its dose, so 5 lowers it by 2.5.
                bpChange -= med.currentDose / 2f;
            }
            #endregion

            #region Salbutamol
            else if (med.drugName == "Salbutamol" || med.drugName == "Albuterol")
            {
                // Adds a quarter of the gap to 220 whatever the dose, which is 25 at a baseline of
                // 120.
                bpChange += (220 - phys.patientData["bpSystolic"]) / 4;
            }
            #endregion


            #region Lorazepam
            else if (med.drugName == "Lorazepam")
            {
                // Both lorazepam tiers can apply together: from 0.8 a tenth of the systolic
                // pressure capped at 6, and from 1.8 another tenth capped at 10. A baseline of 120
                // loses 6, and then 16 in total.
                if (med.currentDose >= 0.8f)
                {
                    bpChange -= Mathf.Clamp(phys.patientData["bpSystolic"] / 10f, 0f, 6f);
                }
                if (med.currentDose >= 1.8f)
                {
                    bpChange -= Mathf.Clamp(phys.patientData["bpSystolic"] / 10f, 0f, 10f);
                }
                
            }
            #endregion
            #region Epinephrine IV
            else if (med.drugName == "Epinephrine" && med.route == "IV")
            {
                // Adds 2000 per unit, capped by the room left below 170 and never more than 102. A
                // dose of 0.01 at a baseline of 120 adds min(20, 50) = 20; at 170 or above it adds
                // nothing.
                bpChange += Mathf.Clamp(med.currentDose * 2000f, 0f, Mathf.Clamp(170f - phys.patientData["bpSystolic"], 0f, 102f));
            }
            #endregion
            #region Epinephrine infusion
            else if (med.drugName == "Epinephrine" && med.route == "Pump")
            {

                // Same ten tiers as the heart-rate infusion, but each closes a fraction of the gap
                // to 220. For 80 kg at the top tier, a baseline of 120 jumps by the full 100.
                if (med.currentDose >= 0.00019f * weight / 6f)
                {
                    bpChange += (220 - phys.patientData["bpSystolic"]);
                }
                else if (med.currentDose >= 0.00014f * weight / 6f)
                {
                    bpChange += (220 - phys.patientData["bpSystolic"]) / 2f;
                }
                else if (med.currentDose >= 0.00012f * weight / 6f)
                {
                    bpChange += (220 - phys.patientData["bpSystolic"]) / 3f;
                }
                else if (med.currentDose >= 0.00011f * weight / 6f)
                {
                    bpChange += (220 - phys.patientData["bpSystolic"]) / 4f;
                }
                else if (med.currentDose >= 0.00009f * weight / 6f)
                {
                    bpChange += (220 - phys.patientData["bpSystolic"]) / 5f;
                }
                else if (med.currentDose >= 0.00008f * weight / 6f)
                {
                    bpChange += (220 - phys.patientData["bpSystolic"]) / 6f;
                }
                else if (med.currentDose >= 0.00006f * weight / 6f)
                {
                    bpChange += (220 - phys.patientData["bpSystolic"]) / 7f;
                }
                else if (med.currentDose >= 0.00004f * weight / 6f)
                {
                    bpChange += (220 - phys.patientData["bpSystolic"]) / 8f;
                }
                else if (med.currentDose >= 0.00002f * weight / 6f)
                {
                    bpChange += (220 - phys.patientData["bpSystolic"]) / 9f;
                }
                else if (med.currentDose >= 0.00001f * weight / 6f)
                {
                    bpChange += (220 - phys.patientData["bpSystolic"]) / 10f;
                }
            }
            #endregion

            #region Norepinephrine infusion
            else if (med.drugName == "Norepinephrine" && med.route == "Pump")
            {
                // Closes a share of the gap to 220 equal to dose / weight × 4699, with no cap
                // before the final clamp.
                bpChange += (220 - phys.patientData["bpSystolic"]) * ((med.currentDose / weight) * 4699f);
            }
            #endregion

            #region Dopamine Infusion
            else if (med.drugName == "Dopamine" && med.route == "Pump")
            {
                // Closes a share of the gap to 220 equal to the weight-normalised dose times 6.
                bpChange += (220 - phys.patientData["bpSystolic"]) * ((med.currentDose * 6f / weight) * 6f);
            }
                #endregion
        }

            // Fluid raises the pressure by fluidfactor for each unit of phys.ivFluid, capped at
            // 25. With 0.02, a volume of 500 adds 10, and 1250 or more reaches the cap.
            if (phys.ivFluid > 0)
            {
                bpChange += Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"], 0, 25);
            }

        bpChange -= phys.patientData["vagalBPDrop"];

        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + bpChange, 0, 220));
        // The diastolic value is the systolic minus the stored pulse pressure, kept between 0 and
        // the systolic.
        phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure, 0, phys.bpSystolic);

        // A stopped heart overrides every drug and fluid effect with zero pressures.
        if (phys.heartRate == 0)
        {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }


        // Set pulse presence
        if (phys.bpSystolic >= 90)
        {
            // At 90 or more every site takes its scenario baseline. The later checks are not
            // else-branches and stack: below 90 the radial and pedal pulses disappear, below 70
            // the femoral ones too, and below 60 the carotid. At 65, only the neck pulse remains.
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
    /// Works on two values. patientData['spo2'] is the saturation before supplemental oxygen, and
    /// phys.spo2 is the displayed reading, which each call moves by a random 1 to 9 points toward
    /// that base plus any oxygen gain.
    /// </summary>
    private void CalculateOxygenSaturation()
    {
        float spo2Change = 0;

        #region Calculating passive oxygen therapy
        // Only one passive oxygen source counts, in the order mask, cannula, nebuliser. The mask
        // flow is used without a cap, the cannula is capped at 6 and the nebuliser at 10, and each
        // is multiplied by oxygenEffectiveness.
        if (phys.appliedItems.ContainsKey("nrb"))
        {
            spo2Change = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nasal_cannula"))
        {
            spo2Change = Mathf.Clamp(phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0, 6) * phys.patientData["oxygenEffectiveness"];
        }
        else if (phys.appliedItems.ContainsKey("nebulizer"))
        {
            spo2Change = Mathf.Clamp(phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0, 10) * phys.patientData["oxygenEffectiveness"];
        }
        else if (!phys.appliedItems.ContainsKey("cpap"))
        {
            // With no passive source and no CPAP, a BVM at an effective rate of 9 or more adds 1
            // to 19 to the base on each call, capped at 100. Below 9, the base falls back to the
            // scenario spo2.
            if (phys.appliedItems.ContainsKey("bvm"))
            {
                if (phys.actualRespRate >= 9)
                {
                    phys.patientData["spo2"] = Mathf.Clamp(phys.patientData["spo2"] + UnityEngine.Random.Range(1, 20), 0, 100);
                }
                else
                {
                    phys.patientData["spo2"] = spo2;
                }
            }
        }
        #endregion

        // Without a BVM the base is reset to the scenario spo2 on every call, so any gain from
        // bagging disappears once the bag is removed.
        if (!phys.appliedItems.ContainsKey("bvm"))
        {
            phys.patientData["spo2"] = spo2;
        }

        // In arrest, breathEffectiveness drops to 0 unless 30:2 CPR is applied, or continuous CPR
        // is applied and not paused.
        if (phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            if (!phys.appliedItems.ContainsKey("cpr_continuous") || phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause)
            {
                phys.breathEffectiveness = 0;
            }
        }



        // Deplete the oxygen reserve
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            // 30:2 CPR halves the drain through integer division: with the default factor of 2,
            // the reserve falls by 1 per call instead of 2.
            phys.oxygenReserve -= phys.oxygenReserveFactor/2;
        } else
        {
            phys.oxygenReserve -= phys.oxygenReserveFactor;
        }
        


        // Variability in O2 readings
        int strengthFactor = UnityEngine.Random.Range(1,10);
        // Example: a displayed 88, a base of 90 and a mask at 15 give a target of 105, clamped to
        // 100; a draw of 4 then shows 92.
        phys.spo2 = Mathf.MoveTowards(phys.spo2, Mathf.Round(Mathf.Clamp(phys.patientData["spo2"] + spo2Change, 0f, 100f)), strengthFactor);
    }

    /// <summary>
    /// Computes a level from the current signs, then makes it no better than the scenario LOC.
    /// Sedation points come from fentanyl per 0.05, morphine per 3, ketamine by weight band,
    /// midazolam per unit and haloperidol per 2 (capped at 3). Each drug is capped at 10, and
    /// phys.sedationLevel receives the total.
    /// </summary>
    private void CalculateLOC()
    {
        string originalLOC = phys.LOC;
        int sedationLevel = 0;
        foreach (Drug med in phys.drugsList)
        {
            #region Fentanyl
            if (med.drugName == "Fentanyl")
            {
                // 0.05mg increments of fentanyl cause decreasing levels of consciousness

                float fentanylDose = med.currentDose;

                // If naloxone has been given
                foreach (Drug naloxoneCheck in phys.drugsList)
                {

                    if (naloxoneCheck.drugName == "Naloxone")
                    {
                        // For sedation, naloxone cancels half a unit of fentanyl per unit: 0.1 of
                        // fentanyl with 0.1 of naloxone leaves 0.05, which is one sedation point.
                        fentanylDose = Mathf.Clamp(fentanylDose - (naloxoneCheck.currentDose / 2f), 0f, med.currentDose);
                    }
                }

                sedationLevel += Mathf.Clamp(Mathf.RoundToInt(fentanylDose / 0.05f), 0, 10);
            }
            #endregion

            #region Morphine
            else if (med.drugName == "Morphine")
            {
                float morphineDose = med.currentDose;
                // If naloxone has been given
                foreach (Drug naloxoneCheck in phys.drugsList)
                {

                    if (naloxoneCheck.drugName == "Naloxone")
                    {
                        // Here naloxone cancels 35 units of morphine per unit, against 10 in the
                        // pressure and pain calculations. 10 of morphine alone gives round(3.33) =
                        // 3 points.
                        morphineDose = Mathf.Clamp(morphineDose - (naloxoneCheck.currentDose * 35f), 0f, med.currentDose);
                    }
                }
                sedationLevel += Mathf.Clamp(Mathf.RoundToInt(morphineDose / 3f), 0, 10);
            }
            #endregion

            #region Ketamine
            else if (med.drugName == "Ketamine")
            {
                // For 80 kg, more than 56 gives 10 points and more than 40 gives 4. The comparison
                // is strict, so exactly 40 adds nothing.
                if (med.currentDose > 0.7 * weight)
                {
                    sedationLevel += 10;
                }
                else if (med.currentDose > 0.5 * weight)
                {
                    sedationLevel += 4;
                }
            }
            #endregion
            #region Midazolam
            else if (med.drugName == "Midazolam")
            {
                // 10mg of midazolam causes full sedation
                sedationLevel += Mathf.Clamp(Mathf.RoundToInt(med.currentDose), 0, 10);
            }
            #endregion

            #region Haloperidol
            else if (med.drugName == "Haloperidol")
            {
                // 6mg of haloperidol benefits maximally so unconsciousness can likely never be achieved
                sedationLevel += Mathf.Clamp(Mathf.RoundToInt(med.currentDose / 2), 0, 3);
            }
            #endregion
        }

        // The total is published before any LOC decision, so phys.sedationLevel is updated on
        // every call even when the level does not change.
        phys.sedationLevel = sedationLevel;
        // The checks run in order, and the last one that applies wins. A level other than Alert is
        // lifted to Alert when glucose is at least 2 or systolic pressure is above BPPain;
        // otherwise it carries over from phys.LOC into the worsening checks below.
        if (originalLOC != "Alert")
        {
            // Glucose must be above 2.0 if conscious
            if (phys.glucose >= 2f)
            {
                originalLOC = "Alert";
            }


            // Must have systolic blood pressure above certain level to avoid unresponsiveness
            if (phys.bpSystolic > phys.patientData["BPPain"])
            {
                originalLOC = "Alert";
            }
        }
        // Glucose below 2 sets Verbal, unless the level is already Verbal.
        if (originalLOC != "Verbal")
        {
            // If glucose is below 2.0, patient is no longer verbally responsive.
            if (phys.glucose < 2f)
            {
                originalLOC = "Verbal";
            }
        }

        if (originalLOC != "Pain")
        {
            // A sedation total of at least dissociationSedation, or a systolic pressure at or
            // below BPPain, sets Pain.
            if (sedationLevel >= phys.patientData["dissociationSedation"])
            {
                originalLOC = "Pain";
            }

            if (phys.bpSystolic <= phys.patientData["BPPain"])
            {
                originalLOC = "Pain";
            }
        }


        // Check if the patient has slipped into unresponsiveness
        if (originalLOC != "Unresponsive")
        {
            // Any one of full sedation, glucose at or below lowGlucoseLevel, systolic at or below
            // BPUnresponsive, or displayed saturation at or below oxygenSatUnresponsive sets
            // Unresponsive.
            if (sedationLevel >= phys.patientData["fullSedation"])
            {
                originalLOC = "Unresponsive";
            }
            // Check if patient has slipped into unresponsiveness based on low glucose
            if (phys.glucose <= phys.patientData["lowGlucoseLevel"])
            {
                originalLOC = "Unresponsive";
            }
            // Check if the patient has slipped into unresponsiveness due to low BP
            if (phys.bpSystolic <= phys.patientData["BPUnresponsive"])
            {
                originalLOC = "Unresponsive";
            }
            // Check if the patient has slipped into unresponsiveness due to low O2
            if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"])
            {
                originalLOC = "Unresponsive";
            }   
        }

        // Applies the scenario LOC as a floor. A seizure that set 'Pain' keeps the patient at Pain
        // even when the signs alone would give Alert, while a worse computed level still shows.
        if (GetLOC() == "Unresponsive")
        {
            originalLOC = "Unresponsive";
        }
        else if ((GetLOC() == "Pain" && originalLOC == "Alert") || (GetLOC() == "Pain" && originalLOC == "Verbal"))
        {
            originalLOC = "Pain";
        }
        else if ((GetLOC() == "Verbal" && originalLOC == "Alert"))
        {
            originalLOC = "Verbal";
        }

        // ChangeLOC is called only on a change, so a steady level does not repeat whatever
        // ChangeLOC triggers.
        if (originalLOC != phys.LOC)
        {
            phys.ChangeLOC(originalLOC);
        }
    }

    /// <summary>
    /// The patient is paralysed when rocuronium reaches 0.15 per kg of phys.weight or
    /// succinylcholine reaches 0.4 per kg of the scenario weight; for 80 kg that is 12 and 32. The
    /// method acts only when the result differs from phys.paralyzed.
    /// </summary>
    private void CalculateParalyzed()
    {
        bool paralyzed = false;
        foreach (Drug med in phys.drugsList)
        {
            if (med.drugName == "Rocuronium" && med.currentDose >= 0.15f * phys.weight)
            {
                paralyzed = true;
            }
            else if (med.drugName == "Succinylcholine" && med.currentDose >= 0.4f * weight)
            {
                paralyzed = true;
            }
        }

        if (paralyzed != phys.paralyzed)
        {
            if (paralyzed == false)
            {
                // Restores the rate saved at onset and restarts phys's 'Breathing' coroutine by
                // name.
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                phys.StartCoroutine("Breathing");
            }
            if (paralyzed == true)
            {
                // Saves the current baseline before zeroing it, so recovery returns whatever rate
                // the patient had, including a seizure's 0.
                paralysisRespRate = phys.patientData["respRate"];
                respRate = 0;
                phys.patientData["respRate"] = 0;
                phys.respRate = 0;
                phys.StopCoroutine("Breathing");
            }
            phys.paralyzed = paralyzed;
        }
    }

    /// <summary>
    /// Copies the baseline breathing rate to the display, or 0 in arrest. respModifier stays 0, so
    /// no adjustment is added.
    /// </summary>
    private void CalculateRespRate()
    {
        int respModifier = 0;

        if (phys.heartRate == 0)
        {
            phys.respRate = 0;
            return;
        }
        else
        {
            phys.respRate = phys.patientData["respRate"] + respModifier;
        }
        
    }

    /// <summary>
    /// Recomputes the displayed pain from the patientData baseline, which is 0 until Pacing sets 8,
    /// minus drug relief. Fentanyl gives 3 points per 0.025, morphine 3 per unit, midazolam 3 per
    /// 2.5, spray up to nitroRelief, and ketamine above 0.2 per kg gives 12. With pacing pain of 8
    /// and 0.05 of fentanyl, 8 − 6 leaves 2.
    /// </summary>
    private void CalculatePain()
    {
        float painChange = 0;
        foreach (Drug med in phys.drugsList)
        {
            #region Fentanyl
            if (med.drugName == "Fentanyl")
            {
                float fentanylDose = med.currentDose;
                // If naloxone has been given
                foreach (Drug naloxoneCheck in phys.drugsList)
                {

                    if (naloxoneCheck.drugName == "Naloxone")
                    {
                        // For pain, naloxone cancels a tenth of a unit of fentanyl per unit, a
                        // different ratio from the one used in CalculateLOC.
                        fentanylDose = Mathf.Clamp(fentanylDose - (naloxoneCheck.currentDose / 10f), 0f, med.currentDose);
                    }
                }
                painChange -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (fentanylDose / 0.025f));
            }
            #endregion

            #region Morphine
            else if (med.drugName == "Morphine")
            {
                float morphineDose = med.currentDose;
                // If naloxone has been given
                foreach (Drug naloxoneCheck in phys.drugsList)
                {

                    if (naloxoneCheck.drugName == "Naloxone")
                    {
                        morphineDose = Mathf.Clamp(morphineDose - (naloxoneCheck.currentDose * 10f), 0f, med.currentDose);
                    }
                }
                painChange -= Mathf.Round(phys.patientData["painMedEffectiveness"] * morphineDose);
            }
            #endregion

            #region Midazolam
            else if (med.drugName == "Midazolam")
            {
                // Midazolam relieves 3 points per 2.5, so 5 gives 6 points of relief.
                painChange -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (med.currentDose / 2.5f));
            }
            #endregion

            #region NitroSpray
            else if (med.drugName == "NitroSpray")
            {
                // The spray scales to 4 points at 0.4, and the clamp stops further spray from
                // adding more relief.
                painChange -= Mathf.Clamp((med.currentDose / 0.4f) * phys.patientData["nitroRelief"], 0f, phys.patientData["nitroRelief"]);
            }
            #endregion

            #region Ketamine
            else if (med.drugName == "Ketamine" && med.currentDose > 0.2f * weight)
            {
                // Ketamine above 0.2 per kg of weight, 16 for 80 kg, relieves a flat 12 points,
                // enough to clear any score.
                painChange -= phys.patientData["painMedEffectiveness"] * 4f;
            }
            #endregion
        }
        // Rounded and clamped to 0 to 10, so relief greater than the baseline leaves 0 rather than
        // a negative score.
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + painChange, 0f, 10f));
    }

    /// <summary>
    /// Displayed nausea is the patientData baseline plus morphine (1 point per unit), minus
    /// dimenhydrinate (at most 50 counted, 10 points at 50), minus phys.nauseaReduced, rounded and
    /// clamped to 0 to 10.
    /// </summary>
    private void CalculateNausea()
    {
        float nauseaChange = 0f;

        foreach (Drug med in phys.drugsList)
        {
            if (med.drugName == "Morphine")
            {
                nauseaChange += med.currentDose * phys.patientData["painMedNausea"];
            } else if (med.drugName == "Dimenhydrinate")
            {
                nauseaChange -= Mathf.Clamp(med.currentDose, 0, 50) / 25 * phys.patientData["antiemeticEffectiveness"];
            }
        }

        

        // phys.nauseaReduced is subtracted on top of the drug effects, so anything phys
        // accumulates there lowers the score on every call.
        nauseaChange -= phys.nauseaReduced;


        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + nauseaChange), 0, 10);

        // The integer Range gives 1 to 49. At nausea 10 the patient vomits on draws of 1 to 5,
        // about one call in ten. Otherwise an alert patient at 5 or more says one of four lines on
        // draws of 1 to 4; at 10 the else branch only runs with draws above 5, so those lines
        // never play then.
        int randomNumber = UnityEngine.Random.Range(1, 50);

        if (phys.nausea == 10 && randomNumber <= 5)
        {
            phys.Vomit();
        } else
        {
            if(phys.nausea >= 5 && phys.LOC == "Alert")
            {
                if (randomNumber == 1)
                {
                    phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                    phys.NewEvent("Patient: \"I feel sick\"", "PatientVoice", false);
                }
                if (randomNumber == 2)
                {
                    phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                    phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice", false);
                }
                if (randomNumber == 3)
                {
                    phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                    phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice", false);
                }
                if (randomNumber == 4)
                {
                    phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                    phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice", false);
                }
            }
        }
    }

    /// <summary>
    /// Moves the displayed end-tidal 1 to 4 points toward the scenario baseline on each call. A
    /// tube at or beyond maxTubeDepth instead shows half the baseline at once, so 40 reads as 20.
    /// </summary>
    private void CalculateEndTidal()
    {
        // If the patient has an ETT applied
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

    private void CalculateRhythm()
    {
    }

    /// <summary>
    /// Looks up the finding for the chosen start. The indexer throws KeyNotFoundException for a
    /// body part that has no entry in palpateData.
    /// </summary>
    public string Palpate(string bodyPart)
    {
        return palpateData[bodyPart];
    }

    /// <summary>
    /// Looks up the inspection text, which reflects the current seizure state for 'male_head'. An
    /// unknown key throws KeyNotFoundException.
    /// </summary>
    public string Inspect(string bodyPart)
    {
        return inspectData[bodyPart];
    }

    /// <summary>
    /// Enters cardiac arrest: vitals go to zero through phys, then VTach or coarse VF is chosen
    /// with even odds, and their timers step down through fine VF to asystole. LOC changes only on
    /// phys; the scenario LOC keeps its value.
    /// </summary>
    public void Code()
    {
        // Set vitals for cardiac arrest
        phys.respRate = 0;
        phys.heartRate = 0;
        phys.bpSystolic = 0;
        phys.bpDiastolic = 0;
        phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");
        // With even odds the arrest starts in VTach, which adds one more 25 to 49 second stage
        // before coarse VF.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            VTach();
        }
        else
        {
            CoarseVF();
        }
    }

    /// <summary>
    /// Sets sinus rhythm at a rate of 60 with end-tidal from 60 to 89, and logs a stealth event
    /// tagged 'ROSC', the name EvaluateScenario looks for before grading infusions.
    /// </summary>
    private void ROSC()
    {
        phys.currentRhythm = "NSR";
        LOC = "Unresponsive";
        phys.heartRate = 60;
        int randomNumber = UnityEngine.Random.Range(60, 90);
        etco2 = randomNumber;
        phys.etco2 = randomNumber;
        phys.NewStealthEvent("Return of Spontaneous Circulation", "ROSC");
    }

    /// <summary>
    /// Rewrites the normal 12-lead set and report, sets NSR and draws it on the monitor.
    /// </summary>
    public void NSR()
    {
        lifepak.thirdDegreeBlock = false;
        #region ECG data initialization
        // Normal ECG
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
        #endregion

        currentRhythm = "NSR";
        phys.currentRhythm = currentRhythm;

        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("NSR");
        // StopAllCoroutines ends every coroutine this component started, which includes the arrest
        // RhythmTimer chain and any live SeizureTimer state, so no further seizures or waking
        // follow.
        StopAllCoroutines();
    }

    /// <summary>
    /// Stores the normal complex under the 'PEA' key along with the normal 12-lead set and report.
    /// CalculateHeartRate leaves the rate alone in PEA, and unlike NSR this method does not call
    /// CreateECG.
    /// </summary>
    public void PEA()
    {
        lifepak.thirdDegreeBlock = false;
        #region ECG data initialization
        // Normal ECG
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
        #endregion

        currentRhythm = "PEA";
        phys.currentRhythm = currentRhythm;
        StopAllCoroutines();
    }

    /// <summary>
    /// Loads the wide-complex 12-lead set, shows a rate of 0 and schedules coarse VF after 25 to 49
    /// seconds, delayed further until the oxygen reserve is spent.
    /// </summary>
    public void VTach()
    {
        lifepak.thirdDegreeBlock = false;
        #region ECG data initialization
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
        #endregion

        phys.heartRate = 0;
        currentRhythm = "VTach";
        phys.currentRhythm = currentRhythm;
        // The next stage is started as a plain coroutine, not through activeCoroutines, so only
        // StopAllCoroutines in NSR, PEA or SVT halts the chain.
        StartCoroutine(RhythmTimer(UnityEngine.Random.Range(25, 50), "CoarseVF"));
    }

    /// <summary>
    /// Loads the coarse VF set, shows a rate of 0 and schedules fine VF after 25 to 49 seconds,
    /// again gated on the oxygen reserve.
    /// </summary>
    public void CoarseVF()
    {
        lifepak.thirdDegreeBlock = false;
        #region ECG data initialization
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
        #endregion

        phys.heartRate = 0;
        currentRhythm = "CoarseVF";
        phys.currentRhythm = currentRhythm;
        StartCoroutine(RhythmTimer(UnityEngine.Random.Range(25, 50), "FineVF"));
    }

    /// <summary>
    /// Loads the fine VF set, shows a rate of 0 and schedules the final step to asystole after 25
    /// to 49 seconds.
    /// </summary>
    public void FineVF()
    {
        lifepak.thirdDegreeBlock = false;
        #region ECG data initialization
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
        #endregion

        phys.heartRate = 0;
        currentRhythm = "FineVF";
        phys.currentRhythm = currentRhythm;
        StartCoroutine(RhythmTimer(UnityEngine.Random.Range(25, 50), "Asystole"));
    }

    /// <summary>
    /// Flat lines for every lead and a flat report. The chain ends here, because no further timer
    /// is started.
    /// </summary>
    public void Asystole()
    {
        lifepak.thirdDegreeBlock = false;
        #region ECG data initialization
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
        #endregion

        

        currentRhythm = "Asystole";
        phys.currentRhythm = currentRhythm;
        phys.heartRate = 0;
    }

    /// <summary>
    /// Loads the SVT data, draws it and calls StopAllCoroutines, which ends any arrest timer or
    /// seizure state just as NSR does.
    /// </summary>
    public void SVT()
    {
        #region ECG data initialization
        // Supraventricular Tachycardia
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
        #endregion

        currentRhythm = "SVT";
        phys.currentRhythm = currentRhythm;
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("SVT");
        StopAllCoroutines();
    }

    public void AFib()
    {

    }

    /// <summary>
    /// Sets the junctional complex and rhythm without drawing it on the monitor or stopping
    /// coroutines.
    /// </summary>
    public void Junctional()
    {
        #region ECG data initialization
        // Junctional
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
        // The report follows heartRate: up to 40 reads as junctional bradycardia, 41 to 60 as an
        // escape rhythm, 61 to 100 as accelerated, and above 100 as tachycardia.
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
        #endregion

        currentRhythm = "Junctional";
        phys.currentRhythm = currentRhythm;
    }

    /// <summary>
    /// Loads the ventricular escape complex plus separate P-wave strings for each lead under keys
    /// prefixed with 'P'. It sets the rhythm without drawing it or stopping coroutines.
    /// </summary>
    public void Idioventricular()
    {
        #region ECG data initialization
        // Idioventricular Rhythm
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
        // P-waves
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
        #endregion

        currentRhythm = "Idioventricular";
        phys.currentRhythm = currentRhythm;
        lifepak.thirdDegreeBlock = false;
    }

    public void PulseCheck()
    {

    }

    /// <summary>
    /// Compressions leave a chest wall injury in both exam dictionaries; this also creates the
    /// 'male_chest' palpation entry.
    /// </summary>
    public void CPR()
    {
        inspectData["male_chest"] = "Obvious chest wall deformity";
        palpateData["male_chest"] = "Crepitus present, chest wall unstable";
    }

    /// <summary>
    /// Clears the secretions only when foam exists. After Destroy, Unity's overloaded equality
    /// makes foamApplied compare equal to null, so the next seizure creates a fresh instance.
    /// </summary>
    public void Yankauer()
    {
        if (foamApplied != null)
        {
            inspectData["male_head"] = "Unremarkable. Pupils " + pupilSize.ToString() + "mm";
            Destroy(foamApplied);
        }
            
    }

    /// <summary>
    /// Draws the shock trace on the monitor; the rhythm stays as it is.
    /// </summary>
    public void Cardiovert(float joules)
    {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock"); // Shock wave
    }

    /// <summary>
    /// As with Cardiovert, only the shock trace is drawn, and the current rhythm and vitals are
    /// left unchanged.
    /// </summary>
    public void Defibrillate(float joules)
    {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock"); // Shock wave
    }

    /// <summary>
    /// After rhythmTime seconds, moves to nextRhythm if phys.oxygenReserve is exactly 0. Any name
    /// other than the four handled does nothing.
    /// </summary>
    IEnumerator RhythmTimer(float rhythmTime, string nextRhythm)
    {
        yield return new WaitForSeconds(rhythmTime);
        // We wait until any residual oxygen reserves are depleted before moving into the next rhythm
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
        } else
        {
            // Otherwise it starts itself again with the same delay, so a 30-second timer rechecks
            // the reserve every 30 seconds.
            StartCoroutine(RhythmTimer(rhythmTime, nextRhythm));
        }

    }

    /// <summary>
    /// Logs one start event per infusion drug. Later calls for the same drug, such as rate changes,
    /// log nothing, and other drug names are ignored.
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
    /// Returns the first entry in phys.drugsList with that name, or null when none is listed.
    /// </summary>
    Drug GetMedication(string medication)
    {
        foreach (Drug med in phys.drugsList)
        {
            if (med.drugName == medication)
            {
                return med;
            }
        }

        return null;
    }

    /// <summary>
    /// Only a few drugs act directly here: adenosine starts its coroutine, dextrose and glucagon
    /// raise glucose, IV epinephrine adjusts its pending absorption, and midazolam records
    /// versedDose. Every other effect comes from the drug list in the Calculate methods.
    /// </summary>
    public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
    {
        /*
        * Implements the pharmacodynamics of a medication that was just administered
        * (or any new changes in the infusion rate or dose of a current infusion).
        * It is supplied with the name of the medication administered, the route of administration, the dose, and the amount metabolized
        * so far. 
        */

        if (medication == "Activated Charcoal")
        {
        }
        if (medication == "Adenosine")
        {
            StartCoroutine(Adenosine(metabolized));
        }
        if (medication == "Amiodarone")
        {

        }
        if (medication == "Atropine")
        {

        }
        if (medication == "Atrovent")
        {

        }
        if (medication == "ASA")
        {

        }
        if (medication == "Calcium Chloride")
        {

        }
        if (medication == "Ceftriaxone")
        {

        }
        if (medication == "Dextrose")
        {
            // Adds the metabolised amount to glucose and clamps the result to 0 to 20, so 3.0 plus
            // 5 gives 8.0.
            phys.glucose += metabolized;
            phys.glucose = Mathf.Clamp(phys.glucose, 0, 20);
        }
        if (medication == "Dimenhydrinate")
        {

        }
        if (medication == "Diphenhydramine")
        {

        }
        if (medication == "Dopamine")
        {

        }
        if (medication == "Epinephrine" && route == "IV")
        {
            Drug epiDrug = GetMedication("Epinephrine");
            // Above 0.95, the amount still to be absorbed drops by 1, with a floor of 0, so 1.2
            // becomes 0.2.
            if (epiDrug.amountToBeAbsorbed > 0.95f)
            {
                epiDrug.amountToBeAbsorbed = Mathf.Clamp(epiDrug.amountToBeAbsorbed - 1, 0, 100);
            }
        }
        if (medication == "Fentanyl")
        {

        }
        if (medication == "Glucagon")
        {
            // Each unit of metabolised glucagon raises glucose by 5; the result is clamped to 0 to
            // 20.
            phys.glucose += metabolized / 0.2f;
            phys.glucose = Mathf.Clamp(phys.glucose, 0, 20);
        }
        if (medication == "Haloperidol")
        {

        }

        if (medication == "Ketamine")
        {

        }
        if (medication == "Lorazepam")
        {

        }
        if (medication == "Mag Sulfate")
        {

        }
        if (medication == "Methylprednisolone")
        {

        }
        if (medication == "Midazolam")
        {
            // Assigns rather than adds, so versedDose follows the drug's currentDose as reported.
            // CheckMeds and SeizureTimer compare it with 0.4.
            versedDose = currentDose;
        }
        if (medication == "Morphine")
        {

        }
        if (medication == "Naloxone")
        {

        }
        if (medication == "NitroSpray")
        {

        }
        if (medication == "Norepinephrine")
        {

        }
        if (medication == "Oxytocin")
        {

        }
        if (medication == "Rocuronium")
        {

        }

        if (medication == "Salbutamol")
        {

        }
        if (medication == "Sodium Bicarbonate")
        {

        }
        if (medication == "Succinylcholine")
        {

        }
        if (medication == "Thiamine")
        {

        }

        if (medication == "TXA")
        {

        }
    }

    /// <summary>
    /// Above the drawn threshold the patient feels pain and the rhythm shows asystole while a 2 to
    /// 4 second wait runs. At or below the threshold nothing happens.
    /// </summary>
    public IEnumerator Adenosine(float dose)
    {
        if (dose > adenosineThreshold)
        {
            LifePakApplied lp = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
            phys.Pain();
            phys.currentRhythm = "Asystole";
            lp.CreateECG("Asystole");
            yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
        }
        yield return null;
    }

    /// <summary>
    /// Succeeds only when phys.aspiration is set: it clears the flag and restores the baseline lung
    /// sounds. Otherwise it returns false and leaves the sounds untouched.
    /// </summary>
    public bool DeepSuction()
    {
        if (phys.aspiration == true)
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
    /// Deterministic: succeeds at either shoulder or either lower leg, and fails everywhere else.
    /// </summary>
    public bool IO(string location)
    {
        if (location == "male_shoulder_left" || location == "male_shoulder_right" || location == "male_leg_lower_left" || location == "male_leg_lower_right")
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Determines whether an intravenous catheter placement attempt succeeds.
    /// </summary>
    /// <param name="location"> The body part where the IV catheter was inserted</param>
    /// <returns> bool indicating if the IV catheter was placed successfully.</returns>
    public bool IV(string location)
    {
        // Every attempt fails while the seizing animation is on.
        if (phys.anim.GetBool("isSeizing"))
        {
            return false;
        }
        else if (location == "male_arm_lower_left")
        {
            // Arm and foot sites succeed when a roll from 0 to 99 exceeds ivDifficulty, which for
            // 3 is 96 rolls in 100.
            if (UnityEngine.Random.Range(0, 100) > ivDifficulty)
            {
                return true;
            }
            return false;
        }
        else if (location == "male_arm_lower_right")
        {
            if (UnityEngine.Random.Range(0, 100) > ivDifficulty)
            {
                return true;
            }
            return false;
        }
        else if (location == "male_foot_left")
        {
            if (UnityEngine.Random.Range(0, 100) > ivDifficulty)
            {
                return true;
            }
            return false;
        }
        else if (location == "male_foot_right")
        {
            if (UnityEngine.Random.Range(0, 100) > ivDifficulty)
            {
                return true;
            }
            return false;
        }

        else if (location == "male_neck")
        {
            // The neck halves the difficulty with integer division, so 3 becomes 1 and 98 rolls in
            // 100 succeed.
            if (UnityEngine.Random.Range(0, 100) > (ivDifficulty / 2))
            {
                return true;
            }
            return false;
        }

        
        // Any other site fails.
        return false;
    }

    public bool IGel()
    {
        return true;
    }

    /// <summary>
    /// Determines whether an endotracheal intubation attempt succeeds.
    /// </summary>
    /// <returns> bool indicating if the ETT was placed successfully.</returns>
    public bool ETT()
    {
        // Fails on a soiled airway or during a seizure, without setting ettFailed.
        if (phys.soiledAirway == true)
        {
            return false;
        }
        if (phys.anim.GetBool("isSeizing"))
        {
            return false;
        }
        else if (UnityEngine.Random.Range(0, 11) > 9)
        {
            // Range(0, 11) exceeds 9 only on 10, so 1 attempt in 11 fails and sets ettFailed for
            // the surgical airway grading in EvaluateScenario.
            ettFailed = true;
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Always the same finding; the evaluation separately grades Magill use as not indicated or out
    /// of scope.
    /// </summary>
    public string Magill()
    {
        return "No obstructions located";
    }

    public void Pacing(bool isPacing)
    {
        /*
        * Indicates that the Lifepak defibrillator was placed in or taken out of pacing mode. Makes the patient
        * report pacing pain and updates the ECG report to a paced rhythm while pacing.
        */
        if (isPacing && lifepak.calculatedHR >= 60)
        {
            // The narrative switches to pacing pain only while the pain answer is still the lucid
            // 'no pain' one. With the confused answers it stays as it is, and no pain score is
            // set.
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
                // Raises the pain baseline to 8, which CalculatePain then reduces by any analgesia
                // given.
                phys.patientData["painScale"] = 8;
            }


            // Only the report keys change; the paced lead strings written during initialisation
            // already exist.
            ecgData["PR"] = "PR 0.000s";
            ecgData["QRS"] = "QRS 0.00";
            ecgData["QT"] = "0.000s/0.000s";
            ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular paced rhythm";
            ecgData["Interpretation2"] = "";
        }
        if (!isPacing)
        {
            // Stopping writes the 0 baseline into both patientData and phys, so the pain clears at
            // once instead of on the next CalculatePain call.
            phys.patientData["painScale"] = painScale;
            phys.painScale = painScale;
        }
    }

    /// <summary>
    /// Evaluates the user's actions during the scenario to determine if the treatment was appropriate and reasonable.
    /// </summary>
    /// <param name="eventsList"> All of the events and actions the user performed during the scenario.</param>
    public void EvaluateScenario(List<RecordedEvent> eventsList)
    {
        Dictionary<string, float> dosesGiven = new Dictionary<string, float>();

        // Critical error
        bool criticalError = false;

        // Determine if the user stopped CPR for monitoring left
        bool heardStandClear = false;

        // Determine if we've checked BP
        bool checkedBP = false;

        // Determine if we've checked O2
        bool checkedO2 = false;

        // Determine if supplemental oxygen was provided
        bool checkedLOC = false;

        // Determine if the patient's temperature has been checked
        bool checkedTemperature = false;

        // Determine if the patient's glucose level has been checked
        bool checkedGlucose = false;

        // Determine IV / IO access
        int ivCount = 0;

        // Counts the failed IV attempts seen so far in the loop, so each IV-related grade depends
        // only on the events before it.
        int ivFailedCount = 0;

        // Determine if suctioning indicated
        bool suctioningIndicated = false;

        // Determine if the patient was hypoxic
        bool airwayCompromised = false;

        // Determine if a head inspection was performed
        bool headInspect = false;

        // Determine if a head palpation was performed
        bool headPalpate = false;

        // Determine if we administered seizure meds
        bool anticonvulsantGiven = false;
        // From here we will evaluate individual actions
        foreach (RecordedEvent actionTaken in eventsList)
        {

            // Hypoxia check
            if (actionTaken.vitalSign.spo2 < 92)
            {
                // Any recorded saturation below 92 marks hypoxia. Together with no oxygen event,
                // it adds a red line after the loop.
                airwayCompromised = true;
            }

            // Scenario generic ones

            // These actions always occur - can't evaluate them
            // Check responsiveness
            if (actionTaken.eventName == "CheckResponsiveness")
            {
                // Each AddResult call passes the event's time and message, a feedback text or
                // null, and one of the grades Info, Green, Yellow or Red used throughout.
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
            }
            else if (actionTaken.eventName == "ScenarioStart")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
            }

            // Check if we've heard the patient's medication allergies
            else if (actionTaken.eventName == "Allergies")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is appropriate to check this patient's allergy status", "Green", actionTaken);
            }
            // Check if we've heard what medications the patient takes
            else if (actionTaken.eventName == "Medications")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is appropriate to check if this patient has taken any medications", "Green", actionTaken);
            }
            // Check if we've heard the patient's past medical history
            else if (actionTaken.eventName == "MedicalConditions")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is appropriate to check this patient's past medical history", "Green", actionTaken);
            }

            // Check if we've heard the history of present illness from the patient
            else if (actionTaken.eventName == "WhatHappened")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is appropriate to obtain a full history form the patient", "Green", actionTaken);
            }

            // Check if we've stopped CPR for monitoring / pads left
            else if (actionTaken.eventName == "StandClear")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                // heardStandClear stays on from a StandClear event until the next 'CPR Resume',
                // and each defibrillation is graded against its state at that point in the list.
                heardStandClear = true;
            }

            // Patient positioning
            else if (actionTaken.eventName == "Supine")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
            }
            else if (actionTaken.eventName == "Sitting")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
            }

            // Transport decisions
            else if (actionTaken.eventName == "TransferEmergent")
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, so an unset scope counts as out
                // of scope in both the == 1 and the == 0 checks. With injectable midazolam in
                // scope, emergent transport is graded yellow.
                if (PlayerPrefs.GetInt("scope_midazolam_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Consider if emergent transport is necessary for this patient once appropriately treated", "Yellow", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is reasonable to transport this patient emergently", "Green", actionTaken);
                }
            }
            else if (actionTaken.eventName == "TransferRoutine")
            {
                // The routine transport grade is the reverse: yellow without injectable midazolam
                // in scope, green with it.
                if (PlayerPrefs.GetInt("scope_midazolam_inj") == 0)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Consider emergent transport of this patient if administration of anticonvulsant medicatio is not possible", "Yellow", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This transport decision is reasonable", "Green", actionTaken);
                }
            }

            // Stopping CPR for monitoring/pads
            else if (actionTaken.eventName == "CPR Resume")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                heardStandClear = false;
            }

            // ALS / Paramedic procedures. Crew should not perform anything out of their scope
            // Implies these scenarios are generalizable to all levels of providers

            // Attach lifepak
            else if (actionTaken.eventName == "Obtain 12 Lead")
            {
                // A 12-lead out of scope is red but not critical; in scope it is only recorded.
                if (PlayerPrefs.GetInt("scope_12lead") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "12 lead ECG acquisition is outside of your defined scope of practice", "Red", actionTaken);
                }
            }

            // Attach 3 lead
            else if (actionTaken.eventName == "Obtain 3 Lead")
            {
                if (PlayerPrefs.GetInt("scope_3lead") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "3 lead ECG acquisition is outside of your defined scope of practice", "Red", actionTaken);
                }
            }

            // CPAP
            else if (actionTaken.eventName == "CPAP")
            {
                // CPAP is red and critical whatever the scope.
                if (PlayerPrefs.GetInt("scope_cpap") == 0)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "CPAP therapy is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "CPAP is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
            }

            // Capnography
            else if (actionTaken.eventName == "Capnography")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is important to monitor this patient's capnography", "Green", actionTaken);
            }

            // Discontinue capnography
            else if (actionTaken.eventName == "Discontinue Capnography")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
            }

            // Deep Suction
            else if (actionTaken.eventName == "deepsuction")
            {
                // Deep suction is graded red and critical whatever the scope.
                if (PlayerPrefs.GetInt("scope_deepsuction") == 0)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Deep tracheal suctioning is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This procedure is not indicated", "Red", actionTaken);
                    criticalError = true;
                }
            }

            // ETT
            else if (actionTaken.eventName == "ETT")
            {
                // Out of scope is red and critical. With a gag reflex it is red without being
                // critical, and an unresponsive patient gets yellow.
                if (PlayerPrefs.GetInt("scope_ett") == 0)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Endotracheal intubation is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
                else if (actionTaken.vitalSign.LOC != "Unresponsive")
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Red", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Consider other airway interventions prior to endotracheal intubation", "Yellow", actionTaken);
                }
            }

            // Glucometer
            else if (actionTaken.eventName == "Glucometer")
            {
                checkedGlucose = true;
                // Out of scope is red but not critical. The flag is set either way, so the final
                // glucose check is satisfied.
                if (PlayerPrefs.GetInt("scope_glucometry") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is important to check this patient's blood glucose level", "Green", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Glucometry is outside of your defined scope of practice", "Red", actionTaken);
                }
            }

            // IV
            else if (actionTaken.eventName == "IV")
            {
                // The grades are checked in order: out of scope (critical), then a recorded
                // breathing rate of 0 during a seizure, then too many failures without IO, then
                // green for the first access.
                if (PlayerPrefs.GetInt("scope_iv") == 0)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "IV access is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
                else if (actionTaken.vitalSign.respRate == 0)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "During active seizures, IM anticonvulsant therapy is preferred over IV initiation", "Red", actionTaken);
                }
                else if (ivFailedCount > 2 && !CheckIfAfter(eventsList, "IO", actionTaken) && PlayerPrefs.GetInt("scope_io") == 1)
                {
                    // Yellow when more than two earlier IV failures exist, IO is in scope and no
                    // IO was placed before this IV.
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Consider IO access after multiple failed IV attempts", "Yellow", actionTaken);
                }
                else if (ivCount == 0)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This patient requires IV access", "Green", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                }
                // IV and IO both count toward ivCount, which the final IV-access check reads.
                ivCount++;
            }

            // IO
            else if (actionTaken.eventName == "IO")
            {
                if (PlayerPrefs.GetInt("scope_io") == 0)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "IO access is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
                else if (ivFailedCount >= 2)
                {
                    // IO is green after two or more earlier IV failures and yellow before that.
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Obtaining IO access is reasonable for this patient", "Green", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Consider if IO access was necessary for this patient", "Yellow", actionTaken);
                }
                ivCount++;
            }

            // IV Failed
            else if (actionTaken.eventName == "IVFailed")
            {
                // Failures are graded against the count of earlier failures, before this one is
                // added. From the fourth failure on, the grade is red when IO is in scope, and the
                // third failure is green only while no access exists yet.
                if (ivFailedCount > 2 && PlayerPrefs.GetInt("scope_io") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Consider IO access after two failed IV attempts", "Red", actionTaken);
                }
                else if (actionTaken.vitalSign.respRate == 0)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "During active seizures, IM anticonvulsant therapy is preferred over IV initiation", "Red", actionTaken);
                }
                else if (ivCount == 0 && ivFailedCount >= 2 && PlayerPrefs.GetInt("scope_io") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This patient requires IO access", "Green", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                }
                ivFailedCount++;
            }

            // Magill
            else if (actionTaken.eventName == "Magill")
            {
                // Magill use is red either way, and critical only when out of scope.
                if (PlayerPrefs.GetInt("scope_magill") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This procedure is not indicated", "Red", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "The use of Magill forceps is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }

            // Manual Defib
            else if (actionTaken.eventName == "Defibrillate")
            {
                // A shock is appropriate only in VF, or in VTach recorded with a heart rate of 0.
                // It then needs a StandClear before it and at least 120 J, checked against
                // eventDose.
                if (PlayerPrefs.GetInt("scope_manual_defib") == 0)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Manual defibrillation is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
                else if (actionTaken.vitalSign.ECGRhythm == "CoarseVF" || actionTaken.vitalSign.ECGRhythm == "FineVF" || (actionTaken.vitalSign.ECGRhythm == "VTach" && actionTaken.vitalSign.heartRate == 0))
                {
                    if (!heardStandClear)
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", actionTaken);
                        criticalError = true;
                    }
                    else if (actionTaken.eventDose < 120)
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Adult defibrillation doses should use at least 120 J", "Red", actionTaken);
                    }
                    else
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Defibrillation was appropriate for the patient at this time", "Green", actionTaken);
                    }
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Defibrillation was not appropriate at this time", "Red", actionTaken);
                    criticalError = true;
                }
            }

            // Cardioversion
            else if (actionTaken.eventName == "Cardioversion")
            {
                // Cardioversion is red and critical whatever the scope.
                if (PlayerPrefs.GetInt("scope_acls") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It was not appropriate to cardiovert this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Cardioversion is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }

            else if (actionTaken.eventName == "OPA")
            {
                if (PlayerPrefs.GetInt("scope_opa") == 1)
                {
                    // An oral airway is green when the recorded LOC is Unresponsive or Pain, and
                    // only recorded otherwise.
                    if (actionTaken.vitalSign.LOC == "Unresponsive" || actionTaken.vitalSign.LOC == "Pain")
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is reasonable to secure this patient's airway", "Green", actionTaken);
                    }
                    else
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                    }
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "The use of oral airways is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "Discontinue Oral airway")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
            }

            else if (actionTaken.eventName == "NPA")
            {
                if (PlayerPrefs.GetInt("scope_npa") == 1)
                {
                    if (actionTaken.vitalSign.LOC == "Unresponsive" || actionTaken.vitalSign.LOC == "Pain")
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is reasonable to secure this patient's airway", "Green", actionTaken);
                    }
                    else
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                    }
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "The use of nasal airways is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "iGel")
            {
                // A supraglottic airway is yellow whatever the scope.
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Consider other airway interventions prior to using a supraglottic airway on this patient", "Yellow", actionTaken);
            }

            else if (actionTaken.eventName == "cric")
            {
                if (PlayerPrefs.GetInt("scope_cric") == 1)
                {
                    // Graded from ettFailed, the live result of the ETT attempts during play, not
                    // from the event list.
                    if (ettFailed)
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Consider supraglottic airways in lieu of placing a surgical airway in this patient", "Yellow", actionTaken);
                    }
                    else
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This procedure is not indicated", "Red", actionTaken);
                        criticalError = true;
                    }
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "The use of a surgical airway is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }

            // Tourniquet
            else if (actionTaken.eventName == "CAT")
            {
                // A tourniquet is red either way, and critical only when out of scope.
                if (PlayerPrefs.GetInt("scope_tourniquet") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This procedure was not indicated", "Red", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Tourniquet application is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }

            // Temperature
            else if (actionTaken.eventName == "Temperature")
            {
                // Temperature is always green, and the flag satisfies the final temperature check.
                checkedTemperature = true;
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is important to obtain a full set of vital signs from this patient", "Green", actionTaken);
            }

            // Cardiac pacing
            else if (actionTaken.eventName == "PacingStarted")
            {
                if (PlayerPrefs.GetInt("scope_pacing") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This procedure is not indicated", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This procedure is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }

            // Vagal maneuvers
            else if (actionTaken.eventName == "Vagal")
            {
                // Vagal manoeuvres are red and critical whatever the scope.
                if (PlayerPrefs.GetInt("scope_vagal") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This action is contraindicated in patients experiencing cardiac arrest", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This procedure is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }


            // Pulse Ox
            else if (actionTaken.eventName == "pulse_oximeter")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is important to obtain a full set of vital signs from this patient", "Green", actionTaken);
                checkedO2 = true;
            }

            // Blood pressure
            else if (actionTaken.eventName == "Obtain BP")
            {
                checkedBP = true;
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is important to obtain a full set of vital signs from this patient", "Green", actionTaken);
            }

            // Oxygen
            else if (actionTaken.eventName == "Nasal Cannula")
            {
                // Both oxygen events set checkedLOC, which the post-loop check pairs with
                // airwayCompromised.
                checkedLOC = true;
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Providing supplemental oxygen is reasonable for this patient", "Green", actionTaken);
            }

            // Oxygen
            else if (actionTaken.eventName == "NRB")
            {
                checkedLOC = true;
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Providing supplemental oxygen is reasonable for this patient", "Green", actionTaken);
            }

            // Needle D
            else if (actionTaken.eventName == "needle_d")
            {
                if (PlayerPrefs.GetInt("scope_needled") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This patient does not require needle decompression", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Needle decompression is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }

            // CPR
            else if (actionTaken.eventName == "cpr_continuous" || actionTaken.eventName == "cpr_thirtytotwo")
            {
                // CPR is red and critical when the recorded heart rate is nonzero, and only
                // recorded in arrest.
                if (actionTaken.vitalSign.heartRate != 0)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This patient does not require CPR", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                }
            }

            // Medication Administration
            else if (actionTaken.eventName == "Activated Charcoal")
            {
                // The medication branches share one pattern: in scope the drug is graded for this
                // patient, and out of scope it is red and critical.
                if (PlayerPrefs.GetInt("scope_activatedcharcoal") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Activated charcoal administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVAdenosine")
            {
                if (PlayerPrefs.GetInt("scope_adenosine_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Adenosine administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IMAdenosine")
            {
                // Routes listed separately, such as IM forms of IV-only drugs, are red and
                // critical whatever the scope.
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This is not an appropriate route to administer this medication", "Red", actionTaken);
                criticalError = true;
            }
            else if (actionTaken.eventName == "AlbuterolAdded")
            {
                if (PlayerPrefs.GetInt("scope_albuterol_inhaled") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Albuterol administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVAmiodarone")
            {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Amiodarone administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "AmiodaroneInfusion")
            {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Amiodarone administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IMAmiodarone")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This is not an appropriate route to administer this medication", "Red", actionTaken);
                criticalError = true;
            }
            else if (actionTaken.eventName == "ASA")
            {
                if (PlayerPrefs.GetInt("scope_asa_oral") == 1)
                {
                    // In scope, ASA is red without being marked as a critical error.
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not indicated for this patient", "Red", actionTaken);
                    
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Oral ASA administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }

            }
            else if (actionTaken.eventName == "IVAtropine")
            {
                if (PlayerPrefs.GetInt("scope_atropine_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Atropine administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IMAtropine")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This is not an appropriate route to administer this medication", "Red", actionTaken);
                criticalError = true;
            }
            else if (actionTaken.eventName == "IVCalcium Chloride")
            {
                if (PlayerPrefs.GetInt("scope_calciumchloride_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Calcium chloride administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IMCalcium Chloride")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This is not an appropriate route to administer this medication", "Red", actionTaken);
                criticalError = true;
            }
            else if (actionTaken.eventName == "IVCeftriaxone" || actionTaken.eventName == "IMCeftriaxone")
            {
                if (PlayerPrefs.GetInt("scope_ceftriaxone_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Ceftriaxone administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "iv_d5w" || actionTaken.eventName == "iv_d5w_250")
            {
                if (PlayerPrefs.GetInt("scope_d5w") == 1)
                {
                    // D5W in scope is recorded as Info with an empty feedback string rather than
                    // null.
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "", "Info", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "D5W administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "Dextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_oral") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Dextrose administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVDextrose")
            {
                if (PlayerPrefs.GetInt("scope_dextrose_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "IV Dextrose administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVDimenhydrinate" || actionTaken.eventName == "IMDimenhydrinate")
            {
                if (PlayerPrefs.GetInt("scope_dimenhydrinate_inj") == 1)
                {
                    // CheckIfBefore matches by name, so the verdict comes from the first event
                    // with this name and applies to every such event: Info when an Allergies event
                    // comes before it.
                    if (CheckIfBefore(eventsList, "Allergies", actionTaken.eventName))
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                    }
                    else
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Check the patient's allergy status prior to administering any medication", "Red", actionTaken);
                        criticalError = true;
                    }
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Dimenhydrinate administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVDiphenhydramine" || actionTaken.eventName == "IMDiphenhydramine")
            {
                if (PlayerPrefs.GetInt("scope_diphenhydramine_inj") == 1)
                {
                    // Diphenhydramine in scope is red and critical whether or not allergies were
                    // checked first; only the feedback text differs.
                    if (CheckIfBefore(eventsList, "Allergies", actionTaken.eventName))
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Check the patient's allergy status prior to administering any medication", "Red", actionTaken);
                        criticalError = true;
                    }
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Diphenhydramine administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "iv_dopamine")
            {
                if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 1)
                {
                    // A dopamine event by this name is red in scope as well, with feedback
                    // pointing to a pump or microdrip set.
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication should be administered using an IV pump or microdrip IV solution set", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Dopamine administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVEpinephrine")
            {
                if (PlayerPrefs.GetInt("scope_epi_ivpush") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "IV epinephrine administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IMEpinephrine")
            {
                if (PlayerPrefs.GetInt("scope_epi_im") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "IV epinephrine administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVFentanyl" || actionTaken.eventName == "IMFentanyl")
            {
                if (PlayerPrefs.GetInt("scope_fentanyl_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Fentanyl administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IMGlucagon")
            {
                if (PlayerPrefs.GetInt("scope_glucagon_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Glucagon administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVHaloperidol" || actionTaken.eventName == "IMHaloperidol")
            {
                if (PlayerPrefs.GetInt("scope_haloperidol_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Haloperidol administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "AtroventAdded")
            {
                if (PlayerPrefs.GetInt("scope_atrovent_inhaled") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Ipratropium bromide administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVKetamine" || actionTaken.eventName == "IMKetamine")
            {
                if (PlayerPrefs.GetInt("scope_ketamine_inj") == 1)
                {
                    // In scope, ketamine is red without being marked as a critical error.
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Ketamine administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }

            else if (actionTaken.eventName == "iv_ringers")
            {
                if (PlayerPrefs.GetInt("scope_ringers") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Lactated ringers administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "Lorazepam")
            {
                if (PlayerPrefs.GetInt("scope_lorazepam_sl") == 1)
                {
                    // Sublingual lorazepam needs a patient recorded as Alert. When injectable
                    // midazolam is also in scope it is yellow, and otherwise Info.
                    if (actionTaken.vitalSign.LOC != "Alert")
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Sublingual medications should not be administered to patients with a decreased LOC", "Red", actionTaken);
                        criticalError = true;
                    }
                    else if (PlayerPrefs.GetInt("scope_midazolam_inj") == 1)
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Consider the use of injectable benzodiazepines for control of seizures", "Yellow", actionTaken);
                    }
                    else
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                    }
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Lorazepam administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVMag Sulfate")
            {
                if (PlayerPrefs.GetInt("scope_magsulfate_infusion") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Magnesium sulfate administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IMMag Sulfate")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This is not an appropriate route to administer this medication", "Red", actionTaken);
                criticalError = true;
            }
            else if (actionTaken.eventName == "IVMethylprednisolone")
            {
                if (PlayerPrefs.GetInt("scope_solumedrol_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Methylprednisolone administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IMMethylprednisolone")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This is not an appropriate route to administer this medication", "Red", actionTaken);
                criticalError = true;
            }

            else if (actionTaken.eventName == "IMMidazolam")
            {
                // Either midazolam route counts as an anticonvulsant, even when the dose is over
                // the limit or the drug is out of scope.
                anticonvulsantGiven = true;
                if (PlayerPrefs.GetInt("scope_midazolam_inj") == 1)
                {
                    // The limits of 10.1 for IM and 5.1 for IV leave room for entry rounding: 10
                    // mg IM is green, while 10.2 is red and critical.
                    if (actionTaken.eventDose > 10.1f)
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This dose exceeds the maximum recommended dose for IM midazolam", "Red", actionTaken);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is appropriate for patients experiencing status epilepsy", "Green", actionTaken);
                    }
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Midazolam administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVMidazolam")
            {
                anticonvulsantGiven = true;
                if (PlayerPrefs.GetInt("scope_midazolam_inj") == 1)
                {
                    if (actionTaken.eventDose > 5.1f)
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This dose exceeds the maximum recommended dose for IV midazolam", "Red", actionTaken);
                        criticalError = true;
                    }
                    else
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is appropriate for patients experiencing status epilepsy", "Green", actionTaken);
                    }
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Midazolam administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVMorphine" || actionTaken.eventName == "IMMorphine")
            {
                if (PlayerPrefs.GetInt("scope_morphine_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Morphine administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVNaloxone" || actionTaken.eventName == "IMNaloxone")
            {
                if (PlayerPrefs.GetInt("scope_naloxone_inj") == 1)
                {
                    // In scope, naloxone is red without being marked as a critical error.
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Naloxone administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "Nitroglycerin Spray")
            {
                if (PlayerPrefs.GetInt("scope_nitro_sl") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not indicated for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Sublingual nitroglycerin administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVNorepinephrine" || actionTaken.eventName == "IMNorepinephrine")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This is not an appropriate route to administer this medication", "Red", actionTaken);
                criticalError = true;
            }
            else if (actionTaken.eventName == "NorepinephrineInfusion")
            {
                if (PlayerPrefs.GetInt("scope_norepinephrine_infusion") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Norepinephrine administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "iv_saline")
            {
                if (PlayerPrefs.GetInt("scope_saline") == 1)
                {
                    // Saline is green when the recorded systolic pressure is 100 or less, and only
                    // recorded otherwise.
                    if (actionTaken.vitalSign.bpSystolic <= 100)
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is reasonable to administer IV fluids to this patient", "Green", actionTaken);
                    }
                    else
                    {
                        phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                    }
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Normal saline administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }

            else if (actionTaken.eventName == "IMOxytocin")
            {
                if (PlayerPrefs.GetInt("scope_oxytocin_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Oxytocin administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVOxytocin")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This is not an appropriate route to administer this medication", "Red", actionTaken);
                criticalError = true;
            }
            else if (actionTaken.eventName == "IVRocuronium")
            {
                if (PlayerPrefs.GetInt("scope_rocuronium_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Rocuronium administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IMRocuronium")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This is not an appropriate route to administer this medication", "Red", actionTaken);
                criticalError = true;
            }
            else if (actionTaken.eventName == "SalbutamolAdded")
            {
                if (PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Salbutamol administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVSodium Bicarbonate")
            {
                if (PlayerPrefs.GetInt("scope_sodiumbicarb_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Sodium bicarbonate administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IVSuccinylcholine")
            {
                if (PlayerPrefs.GetInt("scope_succinylcholine_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Succinylcholine administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IMSuccinylcholine")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This is not an appropriate route to administer this medication", "Red", actionTaken);
                criticalError = true;
            }
            else if (actionTaken.eventName == "IVThiamine")
            {
                if (PlayerPrefs.GetInt("scope_thiamine_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Thiamine administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            else if (actionTaken.eventName == "IMThiamine")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This is not an appropriate route to administer this medication", "Red", actionTaken);
                criticalError = true;
            }
            else if (actionTaken.eventName == "IVTXA" || actionTaken.eventName == "IMTXA")
            {
                if (PlayerPrefs.GetInt("scope_txa_inj") == 1)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This medication is not appropriate for this patient", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "TXA administration is outside of your defined scope of practice", "Red", actionTaken);
                    criticalError = true;
                }
            }
            // Suctioning
            else if (actionTaken.eventName == "Vomit")
            {
                // A vomit sets the pending suction need, which only a later Yankauer event clears.
                suctioningIndicated = true;
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
            }

            // Suctioning
            else if (actionTaken.eventName == "SeizureBegins")
            {
                // Each seizure onset also sets the pending suction need.
                suctioningIndicated = true;
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
            }

            else if (actionTaken.eventName == "BVM")
            {
                // Bag ventilation is red either way, never critical; the text depends on whether
                // the recorded breathing rate was 0.
                if (actionTaken.vitalSign.respRate == 0)
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Providing manual ventilations while a patient is actively seizing is not recommended", "Red", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "This patient does not require mechanical ventilation", "Red", actionTaken);
                }
            }

            else if (actionTaken.eventName == "Yankauer")
            {
                // One Yankauer event clears one pending need; a later seizure or vomit sets it
                // again.
                if (suctioningIndicated)
                {
                    suctioningIndicated = false;
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Suctioning secretions from this patient's airway is a critical intervention", "Green", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                }
            }
            // Auscultation
            else if (actionTaken.eventName == "Auscultate" && actionTaken.eventTarget == "Chest")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "", "Info", actionTaken);
            }

            // Palpation head
            else if (actionTaken.eventName == "Palpate" && actionTaken.eventTarget == "Head")
            {
                // Palpation and inspection of the head are each tracked separately for the
                // post-loop head assessment checks.
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is important to assess this patient for signs of head trauma", "Green", actionTaken);
                headPalpate = true;
            }

            // Inspection head
            else if (actionTaken.eventName == "Inspect" && actionTaken.eventTarget == "Head")
            {
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is important to assess this patient for signs of head trauma", "Green", actionTaken);
                headInspect = true;
            }
            else if (actionTaken.eventName == "deepsuction")
            {
                if (CheckIfAfter(eventsList, "Vomit", actionTaken))
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "It is resonable to perform this procedure after suspected aspiration", "Green", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
                }
            }
            // Epi infusion
            else if (actionTaken.eventName == "EpinephrineInfusion")
            {
                // Yellow unless an event named 'ROSC' comes before the first EpinephrineInfusion
                // event.
                if (!CheckIfBefore(eventsList, "ROSC", actionTaken.eventName))
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "IV epinephrine infusion is not routinely indicated for patient's in cardiac arrest", "Yellow", actionTaken);
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "", "Info", actionTaken);
                }
                
            }

            // Dopamine infusion
            else if (actionTaken.eventName == "DopamineInfusion")
            {
                // Red and critical unless an event named 'ROSC' comes before the first
                // DopamineInfusion event.
                if (!CheckIfBefore(eventsList, "ROSC", actionTaken.eventName))
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "Dopamine infusion is not indicated for patient's in cardiac arrest", "Red", actionTaken);
                    criticalError = true;
                }
                else
                {
                    phys.AddResult(actionTaken.timeStamp, actionTaken.message, "", "Info", actionTaken);
                }
                
            }

            // Catch-all for events that we don't care about - information only
            else
            {
                // Any event name not matched above is recorded as Info with no feedback.
                phys.AddResult(actionTaken.timeStamp, actionTaken.message, null, "Info", actionTaken);
            }
        }

        // Was head palpated
        if (!headPalpate)
        {
            // Each missing head assessment adds its own red line, but only missing both is
            // critical.
            phys.AddResult("-----", "Palpation", "Patients experiencing a seizure should be assessed for possible head injury", "Red", null);
        }

        // Was head inspected
        if (!headInspect)
        {
            phys.AddResult("-----", "Inspection", "Patients experiencing a seizure should be assessed for possible head injury", "Red", null);
        }

        // Only the absence of both head assessments counts as critical.
        if (!headInspect && !headPalpate)
        {
            criticalError = true;
        }
        
        // Was suctioning indicated
        if (suctioningIndicated == true)
        {
            // A need still pending here means the last seizure or vomit was never followed by
            // suction.
            phys.AddResult("-----", "Suctioning", "Immediately suction secretions from a patient's airway", "Red", null);
        }

        // Was supplemental oxygen needed
        if (airwayCompromised && !checkedLOC)
        {
            // Flags hypoxia only when no oxygen event occurred anywhere in the list, even if
            // oxygen came after the low reading.
            phys.AddResult("-----", "Supplemental Oxygen", "Patients with oxygen saturations below 92% should receive supplemental oxygen", "Red", null);
        }

        // Did we check BP
        if (checkedBP == false)
        {
            // Missing blood pressure, pulse oximetry or temperature is always critical, whatever
            // the scope settings.
            phys.AddResult("-----", "Blood Pressure", "A full set of vital signs should be obtained from all patients", "Red", null);
            criticalError = true;
        }

        // Did we check O2
        if (checkedO2 == false)
        {
            phys.AddResult("-----", "Pulse Oximetry", "A full set of vital signs should be obtained from all patients", "Red", null);
            criticalError = true;
        }

        // Missing temperature is always red and critical, regardless of scope.
        if (checkedTemperature == false)
        {
            phys.AddResult("-----", "Temperature", "Measurement of a patient's temperature when the patient is experiencing seizures", "Red", null);
            criticalError = true;
        }

        // Missing glucose and missing IV access count only when the matching scope is enabled.
        if (!checkedGlucose && PlayerPrefs.GetInt("scope_glucometry") == 1)
        {
            phys.AddResult("-----", "Blood Glucometry", "This patient requires blood glucose monitoring", "Red", null);
            criticalError = true;
        }

        // ivCount includes IO placements, so an IO alone satisfies this check.
        if (ivCount == 0 && PlayerPrefs.GetInt("scope_iv") == 1)
        {
            phys.AddResult("-----", "IV Access", "This patient requires IV access", "Red", null);
            criticalError = true;
        }

        // hadSeizure is the live field set during play. A patient who never seized, such as a
        // conscious start given midazolam early, does not need an anticonvulsant.
        if (hadSeizure && anticonvulsantGiven == false && PlayerPrefs.GetInt("scope_midazolam_inj") == 1)
        {
            phys.AddResult("-----", "Anticonvulsant Medication", "Active seizures should be treated with anticonvulsant medication", "Red", null);
            criticalError = true;
        }

        // The critical flag is applied before the upload, so the uploaded results include it.
        if (criticalError)
        {
            phys.CriticalError();
        }

        // Uploads all results collected above, including the post-loop lines with the '-----'
        // timestamp.
        phys.UploadResults();
    }

    /// <summary>
    /// True when an event named beforeEvent comes before the first event named comparisonEvent. It
    /// returns false when the comparison event comes first or never appears, and later events with
    /// the comparison name are not examined.
    /// </summary>
    bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
    {
        bool alreadyStopped = false;
        foreach (RecordedEvent evnt in eventsList)
        {
            if (evnt.eventName == beforeEvent)
            {
                alreadyStopped = true;
            }
            else if (evnt.eventName == comparisonEvent)
            {
                if (alreadyStopped)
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
    /// Same scan as the name-based version, but the before event is matched with == against the
    /// given object.
    /// </summary>
    bool CheckIfBefore(List<RecordedEvent> eventsList, RecordedEvent beforeEvent, string comparisonEvent)
    {
        bool alreadyStopped = false;
        foreach (RecordedEvent evnt in eventsList)
        {
            if (evnt == beforeEvent)
            {
                alreadyStopped = true;
            }
            else if (evnt.eventName == comparisonEvent)
            {
                if (alreadyStopped)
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
    /// True when an event named comparisonEvent appears before or at the first event named
    /// afterEvent, and that first afterEvent decides. An event carrying both names counts as after,
    /// because the flag is set before the check.
    /// </summary>
    bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, string afterEvent)
    {
        bool alreadyResumed = false;
        foreach (RecordedEvent evnt in eventsList)
        {
            if (evnt.eventName == comparisonEvent)
            {
                alreadyResumed = true;
            }
            if (evnt.eventName == afterEvent)
            {
                if (alreadyResumed)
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
    /// Decides at the given event object: true if an event named comparisonEvent appeared at or
    /// before it. The IV grading uses this to ask whether an IO was placed before that IV.
    /// </summary>
    bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, RecordedEvent afterEvent)
    {
        bool alreadyResumed = false;
        foreach (RecordedEvent evnt in eventsList)
        {
            if (evnt.eventName == comparisonEvent)
            {
                alreadyResumed = true;
            }
            if (evnt == afterEvent)
            {
                if (alreadyResumed)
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
    /// Unlike the other overloads, an afterEvent seen before the comparison object does not end the
    /// scan. It therefore returns true if any event named afterEvent occurs at or after the given
    /// event.
    /// </summary>
    bool CheckIfAfter(List<RecordedEvent> eventsList, RecordedEvent comparisonEvent, string afterEvent)
    {
        bool alreadyResumed = false;
        foreach (RecordedEvent evnt in eventsList)
        {
            if (evnt == comparisonEvent)
            {
                alreadyResumed = true;
            }
            if (evnt.eventName == afterEvent)
            {
                if (alreadyResumed)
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
