using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenario keeps its own baseline fields for setup, but after InitializeScenario the per-tick
/// calculations read phys.patientData. A baseline change during play therefore has to go into that
/// dictionary, as CheckAsthma does. Changing the field alone only reaches the few places that read
/// fields directly, such as the weight replies, the PEA and Junctional labels and CheckAsthma's
/// blood-pressure steps.
/// </summary>
public class RespiratoryAsthma : MonoBehaviour, IScenario {   
    /// <summary>
    /// The IScene component on the same GameObject, fetched in InitializeScenario. It supplies the
    /// location and activity phrases, the dispatch address fields and the clothing indices. It must
    /// be attached before setup, and CheckAsthma asks it for phrases again during play.
    /// </summary>
    private IScene sceneScript;
    /// <summary>
    /// Shared patient state: baselines in patientData, live vitals, drugsList, appliedItems, lung
    /// sounds and volumes. Every Calculate method reads it and writes its result back into it.
    /// </summary>
    public Physiology phys;
    /// <summary>
    /// Resolved once in Awake with FindObjectOfType; this class sets the component's etco2Waveform
    /// and thirdDegreeBlock. SVT, Cardiovert, Defibrillate and Adenosine reach the monitor through
    /// phys.appliedItems instead, which only holds it once the device has been applied to the
    /// patient.
    /// </summary>
    private LifePakApplied lifepak;
    /// <summary>
    /// Holds "Severe", "Moderate" or "Mild", chosen in InitializeScenario. It selects the exam text
    /// and vitals, the CheckAsthma branch, the terse or full-sentence weight and age replies, and
    /// much of the grading in EvaluateScenario.
    /// </summary>
    private string scenarioType;
    private float weight;
    /// <summary>
    /// Starting breathing rate. CalculateParalyzed zeroes it when a paralytic takes effect and
    /// restores it afterwards, together with phys.patientData["respRate"].
    /// </summary>
    private float respRate;
    /// <summary>
    /// Holds the baseline rate saved when a paralytic takes effect, so the same rate can be put
    /// back once the dose drops below the paralysis cut-off.
    /// </summary>
    private float paralysisRespRate;
    private int heartRate;
    /// <summary>
    /// Inspiration and expiration durations in seconds, handed to phys at setup. When the patient
    /// improves, CheckAsthma writes phys.iTime and phys.eTime directly and leaves these fields
    /// unchanged.
    /// </summary>
    public float iTime;
    public float eTime;
    /// <summary>
    /// Starting saturation. It seeds phys.patientData["spo2"], which CheckAsthma raises and
    /// CalculateOxygenSaturation scales by the oxygen reserve.
    /// </summary>
    private float spo2;        
    private int etco2;
    private float temperature;
    private float glucose;
    private int bpSystolic;
    private int bpDiastolic;
    /// <summary>
    /// Systolic minus diastolic at setup. CheckAsthma keeps it so it can recompute diastolic after
    /// moving systolic: with a pulse pressure of 24, raising systolic from 84 to 93 sets diastolic
    /// to 69.
    /// </summary>
    private int pulsePressure;
    public int painScale;
    public int nausea;
    public bool soiledAirway;
    public int sedationLevel;
    private string allergy;
    /// <summary>
    /// Glucose level at or below which CalculateLOC makes the patient unresponsive. It is rolled
    /// between 1.2 and 1.9 and stored in patientData under "lowGlucoseLevel".
    /// </summary>
    private float lowGlugoseLevel;
    /// <summary>
    /// Dose the Adenosine coroutine compares the metabolized amount against. It is public and is
    /// not assigned anywhere in this class.
    /// </summary>
    public float adenosineThreshold;
    public int oxygenSatUnresponsive;
    /// <summary>
    /// Amount added to the baseline end-tidal value in GetETCO2 when the patient is apneic without
    /// an airway device. It is rolled as an int from 23 to 42.
    /// </summary>
    private int etco2Factor;
    /// <summary>
    /// Dispatch text built in InitializeScenario and returned by GetDispatch. Its wording and
    /// priority differ between the Mild call and the other two severities.
    /// </summary>
    public string dispatchInfo;

    /// <summary>
    /// Running totals of salbutamol or albuterol, ipratropium and magnesium. MedicationGiven adds
    /// to them and CheckAsthma compares them with the thresholds below. Nothing here subtracts from
    /// them, so once a threshold is reached it stays reached for the rest of the run.
    /// </summary>
    private float salbutamolGiven;
    private float atroventGiven;
    /// <summary>
    /// Largest single IM epinephrine dose seen, not a sum. MedicationGiven keeps the bigger value,
    /// so two 0.3 doses leave it at 0.3.
    /// </summary>
    private float epiGiven;
    private float magSulfateGiven;
    /// <summary>
    /// Per-run amounts CheckAsthma needs before each improvement stage. They are drawn in the
    /// severity blocks of InitializeScenario, and epiThreshold is set only for Severe. Mild sets no
    /// magnesium target, and its CheckAsthma branch does not read one.
    /// </summary>
    private float salbutamolThreshold;
    private float atroventThreshold;
    private float epiThreshold;
    private float magSulfateThreshold;
    /// <summary>
    /// One-time saturation bump from partial bronchodilator dosing, rolled from 1 to 3. CheckAsthma
    /// adds it once and then sets it to 0, so later ticks add nothing.
    /// </summary>
    private int spo2Improvement;
    /// <summary>
    /// Text replies shown on screen for each history question. Question returns them by key, and
    /// CheckAsthma and Pacing rewrite some of them during play.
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
    /// Voice replies as pipe-separated phrases, the same form as the strings passed to the patient
    /// voice's Speak calls in CalculateNausea. QuestionVoice returns them by key.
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
    private Dictionary<string,string> patientData = new Dictionary<string, string>();
    /// <summary>
    /// Palpation findings per body part, the same for all severities; CPR replaces the chest entry.
    /// Palpate indexes the dictionary directly, so an unknown part name throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string,string> palpateData = new Dictionary<string,string>();
    /// <summary>
    /// Inspection findings per body part, rebuilt in InitializeScenario from the severity.
    /// CheckAsthma and CPR overwrite single entries later.
    /// </summary>
    private Dictionary<string,string> inspectData = new Dictionary<string,string>();
    /// <summary>
    /// Maps rhythm and lead names to comma-separated waveform strings, plus text keys such as "PR",
    /// "QRS", "QT", "Axes" and "Interpretation1". The rhythm methods share and overwrite the
    /// per-lead keys, so those keys describe whichever rhythm method ran last.
    /// </summary>
    private Dictionary<string,string> ecgData = new Dictionary<string,string>();
    /// <summary>
    /// Names of infusions already started. PumpMedication logs each infusion's start event only the
    /// first time a name is seen.
    /// </summary>
    private List<string> infusionsList = new List<string>();
    /// <summary>
    /// Auscultation sound names for each lung zone and phase, set by severity and copied into
    /// phys.lungSounds at the end of setup. Later changes are made in phys.lungSounds, not in these
    /// fields.
    /// </summary>
    public string upper_left_inspiration;
    public string upper_right_inspiration;
    public string lower_left_inspiration;
    public string lower_right_inspiration;
    public string upper_left_expiration;
    public string upper_right_expiration;
    public string lower_left_expiration;
    public string lower_right_expiration;

    /// <summary>
    /// Label of the active rhythm. Each rhythm method sets it and copies it to phys.currentRhythm.
    /// </summary>
    public string currentRhythm = "NSR";
    /// <summary>
    /// Reference pulse availability for each site. CalculateBloodPressure copies these into phys
    /// when pressure allows and forces sites to false as systolic pressure drops. These values are
    /// therefore the best case for each site.
    /// </summary>
    public bool pulsePresent_Neck { get; set; } = true;
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;
    /// <summary>
    /// Scenario's own consciousness level, kept apart from phys.LOC. GetLOC returns it, and
    /// CalculateLOC uses it to stop a worse level from improving.
    /// </summary>
    public string LOC = "Alert";
    /// <summary>
    /// Sedation scores that CalculateLOC compares with phys.sedationLevel: 4 or more gives "Pain",
    /// 9 or more gives "Unresponsive".
    /// </summary>
    public float dissociationSedation = 4f;
    public float fullSedation = 9f;
    /// <summary>
    /// Scales pain relief per opioid unit in CalculatePain. painMedNausea is the nausea added per
    /// unit of morphine in CalculateNausea.
    /// </summary>
    public float painMedEffectiveness = 3f;
    public float painMedNausea = 1f;
    public float oxygenEffectiveness = 1f;
    /// <summary>
    /// Nausea removed per 25 units of dimenhydrinate; CalculateNausea counts at most 50 units.
    /// </summary>
    public float antiemeticEffectiveness = 5f;
    /// <summary>
    /// Blood-pressure gain per unit of phys.ivFluid. An ivFluid of 500 gives +10, and the gain is
    /// capped at 25.
    /// </summary>
    public float fluidFactor = 0.02f;
    /// <summary>
    /// Oxygen reserve model. The reserve starts at 110, can reach 120, and drops by the factor on
    /// each tick, or by half of it during 30:2 CPR. Saturation only starts to fall once the reserve
    /// is below 100.
    /// </summary>
    public int oxygenReserveFactor = 2;
    public int oxygenReserve = 110;
    public int maxOxygenReserve = 120;

    /// <summary>
    /// Resolves phys and the monitor before InitializeScenario can use them. Setup writes the
    /// monitor's etco2Waveform, so a LifePakApplied component must already exist in the scene when
    /// Awake runs.
    /// </summary>
    void Awake() {
        phys = GetComponent<Physiology>();
        lifepak = FindObjectOfType<LifePakApplied> ();
    }

    /// <summary>
    /// Rolls the whole patient in a fixed order. The allergy comes first so oral intake can avoid
    /// lobster for a shellfish allergy, and age comes before the dispatch text that prints it.
    /// Severity comes before the exam and vitals, and the vitals come before they are copied into
    /// phys. Most patientData and lungSounds keys are written with Add, so the method is meant to
    /// run once against a fresh Physiology.
    /// </summary>
    public void InitializeScenario()
    {
        phys.scenarioName = "RespiratoryAsthma";
        // Cast to IScene through the non-generic GetComponent. Every sceneScript call below
        // depends on this component being present.
        sceneScript = (IScene)GetComponent(typeof(IScene));
        // ALLERGIES //
        string[] allergyList = new string[] {"penicillin","bees","morphine","aspirin","ibuprofen","peanuts","shellfish","sulfa drugs"};
        int index = Random.Range(0,allergyList.Length);
        if (index == allergyList.Length) {
            voice_Allergies = "no";
            question_Allergies = "No";
            allergy = null;
        }
        else {
            // The voice form puts a pipe between the phrase and the allergen; the text form is a
            // plain sentence. The severity blocks below do not touch the allergy answers.
            voice_Allergies = "I am allergic to|"+allergyList[index];
            question_Allergies = "I am allergic to "+allergyList[index];
            // Kept so the oral-intake roll below can avoid naming a food the patient is allergic
            // to.
            allergy = allergyList[index];
        }

        // LOCATION //
        voice_Location = sceneScript.VoiceLocation(true);
        // Location answers from the scene. The Severe and Moderate blocks later replace them with
        // breathless placeholders, and the Mild block asks the scene again.
        question_Location = sceneScript.VoiceLocation(false);

        // DOING START //
        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        question_DoingStart = sceneScript.VoiceDoingStart(false);
        
        // The onset time is used only by the Mild block's onset answer, for example "About 15
        // minutes ago".
        string[] attackTimeList = new string[] {"5","10","15","20","30","40"};
        index = Random.Range(0,attackTimeList.Length);
        string attackTime = attackTimeList[index];

        // AGE //
        phys.patientData.Add("patientAge",Random.Range(35,70));

        // ORAL INTAKE //
        index = Random.Range(0,6);
        // Six equally likely intakes (index 0..5). Only the Mild block leaves these answers in
        // place; Severe and Moderate overwrite oral intake with "Can't breathe".
        if (index == 0) {
            voice_OralIntake = "I drank|coffee|1|hour|ago";
            question_OralIntake = "I drank coffee 1 hour ago";
        }
        else if (index == 1) {
            voice_OralIntake = "I drank|juice|30|minutes|ago";
            question_OralIntake = "I drank juice 30 minutes ago";
        }
        else if (index == 2) {
            voice_OralIntake = "I drank|water|40|5|minutes|ago";
            question_OralIntake = "I drank water 45 minutes ago";
        }
        else if (index == 3) {
            voice_OralIntake = "I ate|salad|1|hour|ago";
            question_OralIntake = "I ate salad 1 hour ago";
        }
        else if (index == 4) {
            voice_OralIntake = "I ate|candy|3|hours|ago";
            question_OralIntake = "I ate candy 3 hours ago";
        }
        else if (index == 5) {
            // With a shellfish allergy the lobster meal becomes chicken, so the history does not
            // contradict itself.
            if (allergy != "shellfish") {
                voice_OralIntake = "I ate|lobster|6|hours|ago";
                question_OralIntake = "I ate lobster 6 hours ago";
            }
            else {
                voice_OralIntake = "I ate|chicken|6|hours|ago";
                question_OralIntake = "I ate chicken 6 hours ago";
            }
        }

        // SCENARIO TYPE //
        index = Random.Range(0,100);
        // The index runs from 0 to 99 and splits as follows: 66..99 is Severe (34%), 26..65 is
        // Moderate (40%) and 0..25 is Mild (26%).
        if (index > 65) scenarioType = "Severe";
        else if (index > 25 && index <= 65) scenarioType = "Moderate";
        else if (index <= 25) scenarioType = "Mild";

        // MEDICAL CONDITIONS //
        index = Random.Range(0,6);
        if (index == 1) {
            voice_MedicalConditions = "I have|Type I|diabetes";
            question_MedicalConditions = "I have Type I diabetes";
            voice_Medications = "I take|insulin";
            question_Medications = "I take insulin";
        }
        else if (index == 2) {
            voice_MedicalConditions = "I have|Type II|diabetes";
            question_MedicalConditions = "I have Type II diabetes";
            voice_Medications = "I take|metformin";
            question_Medications = "I take metformin";
        }
        else if (index == 3) {
            voice_MedicalConditions = "I have|asthma";
            question_MedicalConditions = "I have asthma";
            voice_Medications = "I take|ventolin";
            question_Medications = "I take ventolin";
        }
        else {
            voice_MedicalConditions = "no";
            question_MedicalConditions = "No";
            voice_Medications = "no";
            question_Medications = "No";
        }

        // INSPECT //
        palpateData = new Dictionary<string,string>{
            {"male_head","No signs of trauma, no edema"},
            {"male_neck","no signs of trauma, no edema, trachea midline, no JVD"},
            {"male_chest","No signs of trauma, equal chest expansion bilaterally"},
            {"male_back","No signs of trauma"},
            {"male_shoulder_left","No signs of trauma"},
            {"male_shoulder_right","No signs of trauma"},
            {"male_spine","Abdomen soft, no distension noted"},
            {"male_leg_upper_left","No signs of trauma"},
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
            {"male_hand_right","No signs of trauma"}
        };
        // Inspection wording worsens with severity, while palpation stays the same for all three.
        if (scenarioType == "Severe") {
            inspectData = new Dictionary<string,string>{
                {"male_head","Diaphoretic, lips cyanotic"},
                {"male_neck","Trachea midline, no JVD"},
                {"male_chest","Suprasternal retractions present"},
                {"male_back","Diaphoretic"},
                {"male_shoulder_left","Unremarkable"},
                {"male_shoulder_right","Unremarkable"},
                {"male_spine","Diaphoretic"},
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
                {"male_hand_right","Unremarkable"}
            };
        }
        else if (scenarioType == "Moderate") {
            inspectData = new Dictionary<string,string>{
                {"male_head","Diaphoretic, no discolouration noted"},
                {"male_neck","Trachea midline, no JVD"},
                {"male_chest","Equal chest rise, suprasternal retractions present, diaphoretic"},
                {"male_back","Equal chest expansion, accessory muscle use noted, diaphoretic"},
                {"male_shoulder_left","Unremarkable"},
                {"male_shoulder_right","Unremarkable"},
                {"male_spine","Diaphoretic"},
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
                {"male_hand_right","Unremarkable"}
            };
        }
        else if (scenarioType == "Mild") {
            inspectData = new Dictionary<string,string>{
                {"male_head","No discolouration, no diaphoresis, unremarkable"},
                {"male_neck","Trachea midline, no JVD"},
                {"male_chest","Equal chest rise, no accessory muscle use"},
                {"male_back","Equal chest expansion, no accessory muscle use"},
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
                {"male_hand_right","Unremarkable"}
            };
        }

        // VITALS //
        if (scenarioType == "Severe") {
            // Int ranges exclude the top value. Severe gives a heart rate of 50..59, systolic
            // 80..89, saturation 83..87 and end-tidal 50..59, with a fixed rate of 20 and a 2 s
            // expiration.
            heartRate = Random.Range(50, 60);
            bpSystolic = Random.Range(80, 90);
            respRate = 20;
            iTime = 0.5f;
            eTime = 2f;
            spo2 = Random.Range(83, 88);        
            etco2 = Random.Range(50, 60);
            etco2Factor = Random.Range(23,43);

            // Monitor capnography shape while bronchospasm lasts. CheckAsthma switches it to
            // "normal" at the improvement stage.
            lifepak.etco2Waveform = "sharkfin";

            upper_left_inspiration = "wheezing_inspiration";
            upper_right_inspiration = "wheezing_inspiration";
            lower_left_inspiration = "wheezing_inspiration";
            lower_right_inspiration = "wheezing_inspiration";
            upper_left_expiration = "wheezing_expiration";
            upper_right_expiration = "wheezing_expiration";
            lower_left_expiration = "wheezing_expiration";
            lower_right_expiration = "wheezing_expiration";

            // Severe starts with all four lung zones at volume 0. CheckAsthma reopens the upper
            // zones once epinephrine passes its threshold, and all four zones at the magnesium
            // stage.
            phys.lungVolume["lungUpperLeft"] = 0;
            phys.lungVolume["lungUpperRight"] = 0;
            phys.lungVolume["lungLowerLeft"] = 0;
            phys.lungVolume["lungLowerRight"] = 0;

            // Until treatment works, every history question gets a short breathless reply.
            // CheckAsthma swaps in full sentences once both bronchodilators reach their targets.
            voice_WhatHappened = "cant|breathe";
            voice_Symptoms = "cant|breathe";
            voice_SymptomsStart = "just|now";
            voice_Medications = "my|inhaler";
            voice_MedicalConditions = "asthma";
            voice_OralIntake = "cant|breathe";
            voice_Location = "--";
            voice_Person = "cant|breathe";
            voice_DoingStart = "cant|breathe";
            voice_PainStart = "no|pain";
            voice_BetterWorse = "no";
            voice_Radiate = "no";
            voice_DescribePain = "no|pain";

            question_WhatHappened = "Can't breathe";
            question_Symptoms = "Can't breathe";
            question_SymptomsStart = "Just now";
            question_Medications = "My inhaler";
            question_MedicalConditions = "Asthma";
            question_OralIntake = "Can't breathe";
            question_Location = "";
            question_Person = "Can't breathe";
            question_DoingStart = "Can't breathe";
            question_PainStart = "No pain";
            question_BetterWorse = "No";
            question_Radiate = "No";
            question_DescribePain = "No pain";

            // CheckAsthma requires epiGiven to be strictly above this value. A single 0.4 dose
            // does not unlock the later stages, while 0.5 does.
            epiThreshold = 0.4f;
            // Float Random.Range includes both ends. The salbutamol target falls between 0.5 and
            // 1.4, and the ipratropium target between 0.3 and 0.45.
            salbutamolThreshold = Random.Range(0.5f,1.4f);
            atroventThreshold = Random.Range(0.3f,0.45f);
            // Magnesium total needed for the final Severe stage, drawn between 300 and 500.
            magSulfateThreshold = Random.Range(300,500f);
            // Int range 1..3, the size of the one-time saturation gain from a partial dose.
            spo2Improvement = Random.Range(1,4);

            // The age read here was added to phys.patientData just above. Moving the age roll
            // below this line would make this lookup throw KeyNotFoundException.
            dispatchInfo = "Location: "+sceneScript.dispatchLocation+"\nType: BREATHING PROBLEMS - DIFFICULTY SPEAKING BETWEEN BREATHS\nSubtype: BLS-HOT\nXStreet1: "+sceneScript.xStreet1+"\nXStreet2: "+sceneScript.xStreet2+"\nAssigned Units: 1\n\n"+phys.patientData["patientAge"].ToString()+"-year-old, Male, Conscious, Breathing\nDifficulty speaking between breaths\nSkin is clammy\nUnknown if asthma or lung problems\n";
        }
        else if (scenarioType == "Moderate") {
            // Moderate gives a heart rate of 90..119 and systolic 98..119.
            heartRate = Random.Range(90,120);
            bpSystolic = Random.Range(98, 120);
            // Rolls of 6..9 (40%) give a fixed rate of 24 with a 2 s expiration. Rolls of 0..5
            // (60%) give a rate of 25..29 with a 1.5 s expiration.
            if (Random.Range(0,10) >= 6) {
                respRate = 24;
                iTime = 0.5f;
                eTime = 2f;
            }
            else {
                respRate = Random.Range(25,30);
                iTime = 0.5f;
                eTime = 1.5f;
            }
            // Saturation is 90 or 91, and end-tidal is 40..54.
            spo2 = Random.Range(90, 92);        
            etco2 = Random.Range(40,55);
            etco2Factor = Random.Range(23,43);

            lifepak.etco2Waveform = "sharkfin";

            upper_left_inspiration = "wheezing_inspiration";
            upper_right_inspiration = "wheezing_inspiration";
            lower_left_inspiration = "wheezing_inspiration";
            lower_right_inspiration = "wheezing_inspiration";
            upper_left_expiration = "wheezing_expiration";
            upper_right_expiration = "wheezing_expiration";
            lower_left_expiration = "wheezing_expiration";
            lower_right_expiration = "wheezing_expiration";

            // Moderate and Mild keep full lung volume in every zone; only Severe starts collapsed.
            phys.lungVolume["lungUpperLeft"] = 100;
            phys.lungVolume["lungUpperRight"] = 100;
            phys.lungVolume["lungLowerLeft"] = 100;
            phys.lungVolume["lungLowerRight"] = 100;

            voice_WhatHappened = "cant|breathe";
            voice_Symptoms = "cant|breathe";
            voice_SymptomsStart = "just|now";
            voice_Medications = "my|inhaler";
            voice_MedicalConditions = "asthma";
            voice_OralIntake = "cant|breathe";
            voice_Location = "--";
            voice_Person = "cant|breathe";
            voice_DoingStart = "cant|breathe";
            voice_PainStart = "no|pain";
            voice_BetterWorse = "no";
            voice_Radiate = "no";
            voice_DescribePain = "no|pain";

            question_WhatHappened = "Can't breathe";
            question_Symptoms = "Can't breathe";
            question_SymptomsStart = "Just now";
            question_Medications = "My inhaler";
            question_MedicalConditions = "Asthma";
            question_OralIntake = "Can't breathe";
            question_Location = "";
            question_Person = "Can't breathe";
            question_DoingStart = "Can't breathe";
            question_PainStart = "No pain";
            question_BetterWorse = "No";
            question_Radiate = "No";
            question_DescribePain = "No pain";

            // Moderate needs less salbutamol than Severe (0.4..1.0) and 0.1..0.25 of ipratropium.
            // Its magnesium target is 0.3..0.5.
            salbutamolThreshold = Random.Range(0.4f,1.0f);
            atroventThreshold = Random.Range(0.1f,0.25f);
            magSulfateThreshold = Random.Range(0.3f,0.5f);
            spo2Improvement = Random.Range(1,4);

            // Same dispatch text as Severe, with the patient's age inserted.
            dispatchInfo = "Location: "+sceneScript.dispatchLocation+"\nType: BREATHING PROBLEMS - DIFFICULTY SPEAKING BETWEEN BREATHS\nSubtype: BLS-HOT\nXStreet1: "+sceneScript.xStreet1+"\nXStreet2: "+sceneScript.xStreet2+"\nAssigned Units: 1\n\n"+phys.patientData["patientAge"].ToString()+"-year-old, Male, Conscious, Breathing\nDifficulty speaking between breaths\nSkin is clammy\nUnknown if asthma or lung problems\n";
        }
        else if (scenarioType == "Mild") {
            // Mild gives a heart rate of 100..119, systolic 98..119 and a breathing rate of
            // 16..23.
            heartRate = Random.Range(100,120);
            bpSystolic = Random.Range(98, 120);
            respRate = Random.Range(16,24);
            // There is a 40% chance of a 2 s expiration, otherwise 1.5 s; inspiration is 0.5 s in
            // both cases.
            if (Random.Range(0,10) >= 6) {
                iTime = 0.5f;
                eTime = 2f;
            }
            else {
                iTime = 0.5f;
                eTime = 1.5f;
            }
            // Saturation is 92..94, and end-tidal is 35..44.
            spo2 = Random.Range(92, 95);        
            etco2 = Random.Range(35,45);
            etco2Factor = Random.Range(23,43);

            // Index 1..3 picks one of three wheeze patterns: expiratory wheeze in every zone,
            // wheeze only in the lower zones, or wheeze in both phases everywhere.
            index = Random.Range(1,4);
            if (index == 1) {
                upper_left_inspiration = "normal_inspiration";
                upper_right_inspiration = "normal_inspiration";
                lower_left_inspiration = "normal_inspiration";
                lower_right_inspiration = "normal_inspiration";
                upper_left_expiration = "wheezing_expiration";
                upper_right_expiration = "wheezing_expiration";
                lower_left_expiration = "wheezing_expiration";
                lower_right_expiration = "wheezing_expiration";
            }
            else if (index == 2) {
                upper_left_inspiration = "normal_inspiration";
                upper_right_inspiration = "normal_inspiration";
                lower_left_inspiration = "wheezing_inspiration";
                lower_right_inspiration = "wheezing_inspiration";
                upper_left_expiration = "normal_expiration";
                upper_right_expiration = "normal_expiration";
                lower_left_expiration = "wheezing_expiration";
                lower_right_expiration = "wheezing_expiration";
            }
            if (index == 3) {
                upper_left_inspiration = "wheezing_inspiration";
                upper_right_inspiration = "wheezing_inspiration";
                lower_left_inspiration = "wheezing_inspiration";
                lower_right_inspiration = "wheezing_inspiration";
                upper_left_expiration = "wheezing_expiration";
                upper_right_expiration = "wheezing_expiration";
                lower_left_expiration = "wheezing_expiration";
                lower_right_expiration = "wheezing_expiration";
            }
            
            phys.lungVolume["lungUpperLeft"] = 100;
            phys.lungVolume["lungUpperRight"] = 100;
            phys.lungVolume["lungLowerLeft"] = 100;
            phys.lungVolume["lungLowerRight"] = 100;

            // Mild patients answer in full sentences from the start, including the rolled onset
            // time and the scene-based location and activity.
            voice_WhatHappened = "I can't catch my breath";
            voice_Symptoms = "I|cant|breathe";
            // The onset time is spliced in as its own token, for example "about|15|minutes|ago".
            voice_SymptomsStart = "about|"+attackTime+"|minutes|ago";
            voice_Medications = "I take|ventolin";
            voice_MedicalConditions = "I|have|asthma";
            voice_Location = sceneScript.VoiceLocation(true);
            voice_Person = "my|name is|Greg";
            voice_DoingStart = sceneScript.VoiceDoingStart(true);
            voice_PainStart = "I have|no|pain";
            voice_BetterWorse = "no";
            voice_Radiate = "no";
            voice_DescribePain = "I have|no|pain";

            question_WhatHappened = "I can't catch my breath";
            question_Symptoms = "I can't breathe";
            question_SymptomsStart = "About "+attackTime+" minutes ago";
            question_Medications = "I take Ventolin";
            question_MedicalConditions = "I have asthma";
            question_Location = sceneScript.VoiceLocation(false);
            question_Person = "My name is Greg";
            question_DoingStart = sceneScript.VoiceDoingStart(false);
            question_PainStart = "I have no pain";
            question_BetterWorse = "No";
            question_Radiate = "No";
            question_DescribePain = "I have no pain";

            // Mild needs the smallest bronchodilator doses (salbutamol 0.1..0.4, ipratropium
            // 0.1..0.25) and has no magnesium stage.
            salbutamolThreshold = Random.Range(0.1f,0.4f);
            atroventThreshold = Random.Range(0.1f,0.25f);
            spo2Improvement = Random.Range(1,4);

            // Lower-priority dispatch wording, describing a patient who can talk between breaths
            // and has no pain.
            dispatchInfo = "Location: "+sceneScript.dispatchLocation+"\nType: BREATHING PROBLEMS - NO DIFFICULTY SPEAKING BETWEEN BREATHS\nSubtype: BLS-COLD\nXStreet1: "+sceneScript.xStreet1+"\nXStreet2: "+sceneScript.xStreet2+"\nAssigned Units: 1\n\n"+phys.patientData["patientAge"].ToString()+"-year-old, Male, Conscious, Breathing\nCompletely alert\nNo pain\nSkin is normal\nUnknown if asthma or lung problems\n";
        }

        painScale = 0;
        // Pulse pressure is systolic divided by a random 3..4, then rounded. Systolic 84 with a
        // divisor of 3.5 gives 24, so diastolic is 60.
        pulsePressure = Mathf.RoundToInt(bpSystolic / Random.Range(3f, 4f));
        bpDiastolic = bpSystolic - pulsePressure;
        // Rounded to one decimal: 36.23 becomes 362.3, rounds to 362, and divides back to 36.2.
        temperature = Mathf.Round(Random.Range(35.9f, 36.5f) * 10) / 10;
        glucose = Mathf.Round(Random.Range(4f, 7f) * 10) / 10;        
        // Int range 70..89 stored as a float. It prints as two digits, so QuestionVoice takes its
        // two-digit path for weight.
        weight = Random.Range(70, 90);
        lowGlugoseLevel = Random.Range(1.2f,1.9f);

        phys.weight = weight;
        // Three independent clothing rolls from the scene.
        phys.intShirt = sceneScript.GetClothing();
        phys.intPants = sceneScript.GetClothing();
        phys.intShoes = sceneScript.GetClothing();
        
        // The hair index is drawn from this list, so the value 1 is never chosen; idx 0..8 covers
        // all nine entries.
        int[] trueInt = {0,2,3,4,5,6,7,8,9};
        int idx = Random.Range(0,9);
        int hairInt = trueInt[idx];
        phys.intHair = hairInt;

        // Skin index 4..9, chosen through the lookup array.
        idx = Random.Range(0,6);
        int[] skinColourIndex = new int[] {4,5,6,7,8,9};
        phys.intSkin = skinColourIndex[idx];

        // Loads the sinus ECG strings and sets currentRhythm, which is copied to phys a few lines
        // below.
        NSR();
        // The scenario's rolled vitals become phys's live values. From here on, the Calculate
        // methods overwrite them on each tick from the baselines in patientData.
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
        // Pacing threshold rolled from 70 to 99 and stored on phys.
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
        // Heart and stomach volumes are set to full, alongside the lung zones set by severity.
        phys.lungVolume["heart"] = 100;
        phys.lungVolume["stomach"] = 100;

        // Baselines the Calculate methods start from on each tick. These entries are added with
        // Add, so the keys must not already be present.
        phys.patientData.Add("initialPosition",2);
        phys.patientData.Add("heartRate",heartRate);
        phys.patientData.Add("respRate",respRate);
        phys.patientData.Add("spo2",spo2);
        phys.patientData.Add("etco2",etco2);
        phys.patientData.Add("glucose",glucose);
        phys.patientData.Add("bpSystolic",bpSystolic);
        phys.patientData.Add("bpDiastolic",bpDiastolic);
        phys.patientData.Add("painScale",painScale);
        // Sedation thresholds and the pain and oxygen effect scales come from the public fields
        // above. Inspector values therefore reach the tick calculations through these keys.
        phys.patientData.Add("dissociationSedation",dissociationSedation);
        phys.patientData.Add("fullSedation",fullSedation);
        phys.patientData.Add("painMedEffectiveness",painMedEffectiveness);
        phys.patientData.Add("oxygenEffectiveness",oxygenEffectiveness);
        // nitroRelief caps the pain relief from nitro spray in CalculatePain at 4.
        phys.patientData.Add("nitroRelief",4f);
        // CalculateLOC reads the threshold back under this exact key.
        phys.patientData.Add("lowGlucoseLevel",lowGlugoseLevel);
        phys.patientData.Add("nausea",nausea);
        phys.patientData.Add("painMedNausea",painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness",antiemeticEffectiveness);
        // The key is the lowercase "fluidfactor", and CalculateBloodPressure reads it under that
        // exact spelling.
        phys.patientData.Add("fluidfactor",fluidFactor);
        // Stored per-patient effect values; breathEffectiveness on phys, not this key, is what
        // CalculateOxygenSaturation adds to the reserve.
        phys.patientData.Add("breathEffectiveness",10);
        phys.patientData.Add("bvmEffectiveness",10);
        // A saturation at or below 82 makes CalculateLOC report "Unresponsive".
        phys.patientData.Add("oxygenSatUnresponsive",82);
        // Multiplier on the oxygen-reserve deficit that is added to heart rate. At 1, each point
        // of reserve below the maximum adds one beat.
        phys.patientData.Add("spo2TachycardiaFactor",1);
        phys.patientData.Add("oxygenReserveLimit",Random.Range(1,40));
        phys.patientData.Add("spo2Strength",Random.Range(70,99));
        // Vagal drops are subtracted on every tick in the heart-rate and pressure calculations;
        // they start at 0.
        phys.patientData.Add("vagalBPDrop",0);
        phys.patientData.Add("vagalPulseDrop",0);
        phys.patientData.Add("peepMultiplier",0);
        // CalculateEndTidal halves the end-tidal reading once an endotracheal tube sits at a depth
        // of 25 or more.
        phys.patientData.Add("maxTubeDepth",25);
        phys.patientData.Add("minTubeDepth",21);
        // In CalculateLOC, systolic at or below 74 drops the patient to "Pain" and at or below 60
        // to "Unresponsive". Systolic above 74 allows recovery to "Alert".
        phys.patientData.Add("BPPain",74);
        phys.patientData.Add("BPUnresponsive",60);
        // Uses indexer assignment rather than Add, so this line replaces any value already stored
        // under "svtLimit".
        phys.patientData["svtLimit"] = 200f;
        // Initial auscultation results. CheckAsthma later rewrites these entries by key, so the
        // eight key names must match exactly.
        phys.lungSounds.Add("upper_left_inspiration",upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration",upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration",lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration",lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration",upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration",upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration",lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration",lower_right_expiration);

        // ECG DATA //
        ecgData["NSR"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
        // Reference waveforms keyed by rhythm name. The rhythm methods below add to and overwrite
        // the per-lead keys.
        ecgData["SinusTach"] = "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.212,-0.17,-0.03,0.065,0.075,0.068,-0.028,-0.052";
        ecgData["Shock"] = "0.00,0.00,2.00,2.00,2.00,2.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
        ecgData["Agonal"] = "0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04";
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
    }

    /// <summary>
    /// Direct indexer lookup. A rhythm or lead name not yet written to ecgData throws
    /// KeyNotFoundException.
    /// </summary>
    public string GetECGData (string ecgRhythm) {
        return this.ecgData[ecgRhythm];
    }

    /// <summary>
    /// Returns this class's LOC field, not phys.LOC; CalculateLOC uses it as the level to hold.
    /// </summary>
    public string GetLOC () {
        return this.LOC;
    }

    public string GetDispatch () {
        return this.dispatchInfo;
    }

    /// <summary>
    /// Target end-tidal value for the current breathing rate; CalculateEndTidal eases phys.etco2
    /// toward it. Without an airway device the neutral band is 10..20 breaths. With an "ett" or
    /// "igel" entry in appliedItems, the neutral point is exactly 10. Every adjusted result is
    /// clamped to 2..100.
    /// </summary>
    public float GetETCO2 () {
        float etco2 = 0;
        if (!phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("igel")) {
            // In the 10..20 band the baseline is returned unchanged.
            if (phys.actualRespRate >= 10 && phys.actualRespRate <= 20) {
                etco2 = this.etco2;
            }
            else if (phys.actualRespRate < 10 && phys.actualRespRate >= 8) {
                // Slow breathing retains CO2, adding two points per breath below 10: a baseline of
                // 52 at 9 breaths gives 54.
                etco2 = Mathf.Clamp(this.etco2+((10-phys.actualRespRate)*2),2,100);
            }
            else if (phys.actualRespRate < 8 && phys.actualRespRate != 0) {
                // The same formula applies below 8: at 6 breaths, a baseline of 52 gives 60.
                etco2 = Mathf.Clamp(this.etco2+((10-phys.actualRespRate)*2),2,100);
            }
            else if (phys.actualRespRate > 20) {
                // Fast breathing lowers the value by one point per breath above 20: a baseline of
                // 52 at 26 breaths gives 46.
                etco2 = Mathf.Clamp(this.etco2-Mathf.Abs(phys.actualRespRate-20),2,100);
            }
            else if (phys.actualRespRate == 0) {
                // Apnea adds the rolled etco2Factor: 55 plus 30 gives 85.
                etco2 = Mathf.Clamp(this.etco2+this.etco2Factor,2,100);
            }
            return etco2;
        }
        else {
            // With an airway device, 10 breaths is the neutral rate. On a baseline of 50, 6
            // breaths gives 58 and 14 breaths gives 46.
            if (phys.actualRespRate == 10) {
                return this.etco2;
            }
            else if (phys.actualRespRate < 10) {
                return Mathf.Clamp(this.etco2+((10-phys.actualRespRate)*2),2,100);
            }
            else if (phys.actualRespRate > 10) {
                return Mathf.Clamp(this.etco2-Mathf.Abs(phys.actualRespRate-10),2,100);
            }
        }
        return 0;
    }

    /// <summary>
    /// Maps a question key to its text answer. "Time" reads the day of the week from the system
    /// clock. "Weigh" and "HowOld" are built from the weight field and the stored age. Any
    /// unrecognized key returns null.
    /// </summary>
    public string Question(string theQuestion) {
        if (theQuestion == "WhatHappened") {
            return question_WhatHappened;
        }
        else if (theQuestion == "Symptoms") {
            return question_Symptoms;
        }
        else if (theQuestion == "SymptomsStart") {
            return question_SymptomsStart;
        }
        else if (theQuestion == "Allergies") {
            return question_Allergies;
        }
        else if (theQuestion == "Medications") {
            return question_Medications;
        }
        else if (theQuestion == "MedicalConditions") {
            return question_MedicalConditions;
        }
        else if (theQuestion == "OralIntake") {
            return question_OralIntake;
        }
        else if (theQuestion == "Location") {
            return question_Location;
        }
        else if (theQuestion == "Person") {
            return question_Person;
        }
        else if (theQuestion == "Time") {
            return System.DateTime.Now.DayOfWeek.ToString();
        }
        else if (theQuestion == "DoingStart") {
            return question_DoingStart;
        }
        else if (theQuestion == "PainStart") {
            return question_PainStart;
        }
        else if (theQuestion == "BetterWorse") {
            return question_BetterWorse;
        }
        else if (theQuestion == "Radiate") {
            return question_Radiate;
        }
        else if (theQuestion == "DescribePain") {
            return question_DescribePain;
        }
        else if (theQuestion == "Weigh") {
            if (this.scenarioType == "Severe" || this.scenarioType == "Moderate") {
                return this.weight.ToString();
            }
            else {
                return "I weigh "+this.weight.ToString();
            }
        }
        else if (theQuestion == "HowOld") {
            if (this.scenarioType == "Severe" || this.scenarioType == "Moderate") {
                return this.phys.patientData["patientAge"].ToString();
            }
            else {
                return "I am "+this.phys.patientData["patientAge"].ToString()+" years old";
            }
        }
        return null;
    }

    /// <summary>
    /// Voice counterpart of Question: it uses the same keys and pipe-separated replies, and returns
    /// null for unknown keys. Weight and age are turned into spoken number tokens.
    /// </summary>
    public string QuestionVoice(string theQuestion) {
        if (theQuestion == "WhatHappened") {
            return voice_WhatHappened;
        }
        else if (theQuestion == "Symptoms") {
            return voice_Symptoms;
        }
        else if (theQuestion == "SymptomsStart") {
            return voice_SymptomsStart;
        }
        else if (theQuestion == "Allergies") {
            return voice_Allergies;
        }
        else if (theQuestion == "Medications") {
            return voice_Medications;
        }
        else if (theQuestion == "MedicalConditions") {
            return voice_MedicalConditions;
        }
        else if (theQuestion == "OralIntake") {
            return voice_OralIntake;
        }
        else if (theQuestion == "Location") {
            return voice_Location;
        }
        else if (theQuestion == "Person") {
            return voice_Person;
        }
        else if (theQuestion == "Time") {
            return System.DateTime.Now.DayOfWeek.ToString();
        }
        else if (theQuestion == "DoingStart") {
            return voice_DoingStart;
        }
        else if (theQuestion == "PainStart") {
            return voice_PainStart;
        }
        else if (theQuestion == "BetterWorse") {
            return voice_BetterWorse;
        }
        else if (theQuestion == "Radiate") {
            return voice_Radiate;
        }
        else if (theQuestion == "DescribePain") {
            return voice_DescribePain;
        }
        else if (theQuestion == "Weigh") {
            // Splits the weight's decimal digits into spoken tokens: a tens word, followed by the
            // units digit unless it is zero.
            string weightText = "";
            string weigh = this.weight.ToString();
            string weightSmall = "";
            // Three-digit weights give hundreds, then tens or a teen number. 125 gives
            // "1|hundred|20|5" and 105 gives "1|hundred|5". 115 gives "1|hundred|15", because a
            // tens digit of 1 takes both digits as one token.
            if (weigh.Length == 3) {
                string weightMed = "";
                if (weigh.Substring(2,1) != "0" && weigh.Substring(1,1) != "1") {
                    weightSmall = "|"+weigh.Substring(2,1);
                }
                if (weigh.Substring(1,1) != "0" && weigh.Substring(1,1) != "1") {
                    weightMed = "|"+weigh.Substring(1,1)+"0";
                }
                else if (weigh.Substring(1,1) == "1") {
                    weightMed = "|"+weigh.Substring(1,2);
                }
                weightText = weigh.Substring(0,1)+"|hundred"+weightMed+weightSmall;
            }
            else if (weigh.Length == 2) {
                // Two digits: 85 becomes "80|5" and 70 becomes "70".
                if (weigh.Substring(1,1) != "0") {
                    weightSmall = "|"+weigh.Substring(1,1);
                }
                weightText = weigh.Substring(0,1)+"0"+weightSmall;
            }
            else if (weigh.Length == 1) {
                weightText = weigh;
            }

            // Appends the unit token; the Mild form wraps the result in "I|weigh|...".
            if (this.scenarioType == "Severe" || this.scenarioType == "Moderate") {
                return weightText+"|kilograms";
            }
            else {
                return "I|weigh|"+weightText+"|kilograms";
            }
        }
        else if (theQuestion == "HowOld") {
            // Ages are 35..69, so they always have two digits: 47 becomes "40|7" and 50 becomes
            // "50".
            string ageText = "";
            string age = this.phys.patientData["patientAge"].ToString();
            string ageSmall = "";
            if (age.Length == 2) {
                if (age.Substring(1,1) != "0") {
                    ageSmall = "|"+age.Substring(1,1);
                }
                ageText = age.Substring(0,1)+"0"+ageSmall;
            }
            else if (age.Length == 1) {
                ageText = age;
            }
            
            if (this.scenarioType == "Severe" || this.scenarioType == "Moderate") {
                return ageText;
            }
            else {
                // Mild form, for example "I|am|40|7|years|old".
                return "I|am|"+ageText+"|years|old";
            }
        }
        return null;
    }   
    
    /// <summary>
    /// Applies the treatment response on each tick. SimulatePhysiology calls it repeatedly, so any
    /// step whose conditions still hold fires again on the next tick. The guarded increments below
    /// therefore walk values toward their limits one tick at a time, while the answer and sound
    /// assignments simply repeat.
    /// </summary>
    private void CheckAsthma () {
        if (this.scenarioType == "Severe") {
            // The Severe response is gated on epinephrine: nothing changes until the largest IM
            // dose exceeds 0.4. After that, the upper lung zones are reopened on every tick.
            if (epiGiven > epiThreshold) {
                phys.lungVolume["lungUpperLeft"] = 100;
                phys.lungVolume["lungUpperRight"] = 100;
                // Once both bronchodilators reach their targets, the patient can speak in
                // sentences and the magnesium stage becomes reachable.
                if (salbutamolGiven >= salbutamolThreshold && atroventGiven >= atroventThreshold) {
                    voice_WhatHappened = "I can't catch my breath";
                    voice_Symptoms = "I|cant|breathe";
                    voice_SymptomsStart = "I|don't know";
                    voice_Medications = "I take|ventolin";
                    voice_MedicalConditions = "I|have|asthma";
                    voice_Location = sceneScript.VoiceLocation(true);
                    voice_Person = "my|name is|Greg";
                    voice_DoingStart = sceneScript.VoiceDoingStart(true);
                    voice_PainStart = "I have|no|pain";
                    voice_BetterWorse = "no";
                    voice_Radiate = "no";
                    voice_DescribePain = "I have|no|pain";

                    question_WhatHappened = "I can't catch my breath";
                    question_Symptoms = "I can't breathe";
                    question_SymptomsStart = "I don't know";
                    question_Medications = "I take Ventolin";
                    question_MedicalConditions = "I have asthma";
                    question_Location = sceneScript.VoiceLocation(false);
                    question_Person = "My name is Greg";
                    question_DoingStart = sceneScript.VoiceDoingStart(false);
                    question_PainStart = "I have no pain";
                    question_BetterWorse = "No";
                    question_Radiate = "No";
                    question_DescribePain = "I have no pain";
                    // Final Severe stage. On each tick while saturation is under 96 it adds 3: 85,
                    // 88, 91, 94, 97, and then it stops.
                    if (magSulfateGiven >= magSulfateThreshold) {
                        lifepak.etco2Waveform = "normal";
                        if (phys.patientData["spo2"] < 96) {
                            phys.patientData["spo2"] += 3;
                        }
                        // The rate falls by 2 per tick while above 16, so 20 goes to 18, then 16,
                        // and stops.
                        if (phys.patientData["respRate"] > 16) {
                            phys.patientData["respRate"] -= 2;
                        }
                        // End-tidal falls by 5 per tick while above 45: 55, 50, 45.
                        if (phys.patientData["etco2"] > 45) {
                            phys.patientData["etco2"] -= 5;
                        }
                        phys.lungSounds["upper_left_inspiration"] = "normal_inspiration";
                        phys.lungSounds["upper_right_inspiration"] = "normal_inspiration";
                        phys.lungSounds["lower_left_inspiration"] = "normal_inspiration";
                        phys.lungSounds["lower_right_inspiration"] = "normal_inspiration";
                        phys.lungSounds["upper_left_expiration"] = "normal_expiration";
                        phys.lungSounds["upper_right_expiration"] = "normal_expiration";
                        phys.lungSounds["lower_left_expiration"] = "normal_expiration";
                        phys.lungSounds["lower_right_expiration"] = "normal_expiration";
                        // The exam findings change together with the lung sounds, so inspection
                        // matches auscultation.
                        this.inspectData["male_head"] = "Diaphoretic, otherwise unremarkable";
                        this.inspectData["male_chest"] = "Equal chest rise, no suprasternal retractions present, diaphoretic";
                        this.inspectData["male_back"] = "Equal chest expansion, no accessory muscle use noted, diaphoretic";
                        // Writes phys timing directly rather than a patientData baseline.
                        phys.iTime = 1f;
                        phys.eTime = 1.5f;
                        phys.lungVolume["lungUpperLeft"] = 100;
                        phys.lungVolume["lungUpperRight"] = 100;
                        phys.lungVolume["lungLowerLeft"] = 100;
                        phys.lungVolume["lungLowerRight"] = 100;
                        // Raises the scenario's own systolic field by 9 per tick while it is under
                        // 100, and mirrors it into patientData using the stored pulse pressure. 84
                        // goes to 93, then 102, and stops.
                        if (bpSystolic < 100) {
                            bpSystolic += 9;
                            phys.patientData["bpSystolic"] = bpSystolic;
                            phys.patientData["bpDiastolic"] = bpSystolic - pulsePressure;
                        }
                        voice_Symptoms = "I feel|better";
                        question_Symptoms = "I feel better";
                    }
                }
                else {
                    // A partial salbutamol dose (half the target, for example 0.5 of 1.0) gives
                    // the one-time saturation bump if saturation is below 89. spo2Improvement is
                    // zeroed after its first use, so later ticks add nothing.
                    if (salbutamolGiven >= salbutamolThreshold*0.5f) {
                        if (phys.patientData["spo2"] < 89) {
                            phys.patientData["spo2"] += spo2Improvement;
                            spo2Improvement = 0;
                        }                        
                    }
                }
            }
        }
        else if (this.scenarioType == "Moderate") {
            // Moderate needs no epinephrine. Once both bronchodilators reach their targets, the
            // upper zones clear and capnography returns to normal; the lower zones wait for
            // magnesium.
            if (salbutamolGiven >= salbutamolThreshold && atroventGiven >= atroventThreshold) {
                lifepak.etco2Waveform = "normal";
                phys.lungSounds["upper_left_inspiration"] = "normal_inspiration";
                phys.lungSounds["upper_right_inspiration"] = "normal_inspiration";
                phys.lungSounds["upper_left_expiration"] = "normal_expiration";
                phys.lungSounds["upper_right_expiration"] = "normal_expiration";
                voice_WhatHappened = "I can't catch my breath";
                voice_Symptoms = "I|cant|breathe";
                voice_SymptomsStart = "I|don't know";
                voice_Medications = "I take|ventolin";
                voice_MedicalConditions = "I|have|asthma";
                voice_Location = sceneScript.VoiceLocation(true);
                voice_Person = "my|name is|Greg";
                voice_DoingStart = sceneScript.VoiceDoingStart(true);
                voice_PainStart = "I have|no|pain";
                voice_BetterWorse = "no";
                voice_Radiate = "no";
                voice_DescribePain = "I have|no|pain";

                question_WhatHappened = "I can't catch my breath";
                question_Symptoms = "I can't breathe";
                question_SymptomsStart = "I don't know";
                question_Medications = "I take Ventolin";
                question_MedicalConditions = "I have asthma";
                question_Location = sceneScript.VoiceLocation(false);
                question_Person = "My name is Greg";
                question_DoingStart = sceneScript.VoiceDoingStart(false);
                question_PainStart = "I have no pain";
                question_BetterWorse = "No";
                question_Radiate = "No";
                question_DescribePain = "I have no pain";

                if (magSulfateGiven >= magSulfateThreshold) {
                    if (phys.patientData["spo2"] < 96) {
                        phys.patientData["spo2"] += 3;
                    }
                    // The timing check runs before the rate is lowered, so the new timing appears
                    // only on a tick that starts at 16 or less. 27 drops by 3 per tick to 24, 21,
                    // 18 and 15, and the tick after it reaches 15 switches the timing.
                    if (phys.patientData["respRate"] <= 16) {
                        phys.iTime = 1f;
                        phys.eTime = 1.5f;
                    }
                    if (phys.patientData["respRate"] > 15) {
                        phys.patientData["respRate"] -= 3;
                    }
                    // End-tidal drops by 10 per tick while above 45, so 52 becomes 42 and stops.
                    if (phys.patientData["etco2"] > 45) {
                        phys.patientData["etco2"] -= 10;
                    }
                    phys.lungSounds["upper_left_inspiration"] = "normal_inspiration";
                    phys.lungSounds["upper_right_inspiration"] = "normal_inspiration";
                    phys.lungSounds["lower_left_inspiration"] = "normal_inspiration";
                    phys.lungSounds["lower_right_inspiration"] = "normal_inspiration";
                    phys.lungSounds["upper_left_expiration"] = "normal_expiration";
                    phys.lungSounds["upper_right_expiration"] = "normal_expiration";
                    phys.lungSounds["lower_left_expiration"] = "normal_expiration";
                    phys.lungSounds["lower_right_expiration"] = "normal_expiration";
                    voice_Symptoms = "I feel|better";
                    question_Symptoms = "I feel better";
                }
            }
            else {
                // The same one-time partial-dose bump as Severe, applied below 89.
                if (salbutamolGiven >= salbutamolThreshold*0.5f) {
                    if (phys.patientData["spo2"] < 89) {
                        phys.patientData["spo2"] += spo2Improvement;
                        spo2Improvement = 0;
                    }                        
                }
            }
        }
        else if (this.scenarioType == "Mild") {
            // Mild resolves on bronchodilators alone, with no epinephrine or magnesium stage.
            if (salbutamolGiven >= salbutamolThreshold && atroventGiven >= atroventThreshold) {
                lifepak.etco2Waveform = "normal";
                // Saturation climbs by 3 per tick while under 98: 93, 96, 99.
                if (phys.patientData["spo2"] < 98) {
                    phys.patientData["spo2"] += 3;
                }
                // The rate drops by 3 per tick while above 14: 20, 17, 14.
                if (phys.patientData["respRate"] > 14) {
                    phys.patientData["respRate"] -= 3;
                }
                if (phys.patientData["etco2"] > 45) {
                    phys.patientData["etco2"] -= 10;
                }
                phys.lungSounds["upper_left_inspiration"] = "normal_inspiration";
                phys.lungSounds["upper_right_inspiration"] = "normal_inspiration";
                phys.lungSounds["lower_left_inspiration"] = "normal_inspiration";
                phys.lungSounds["lower_right_inspiration"] = "normal_inspiration";
                phys.lungSounds["upper_left_expiration"] = "normal_expiration";
                phys.lungSounds["upper_right_expiration"] = "normal_expiration";
                phys.lungSounds["lower_left_expiration"] = "normal_expiration";
                phys.lungSounds["lower_right_expiration"] = "normal_expiration";
                // Expiration shortens to 1 s, the same as inspiration.
                phys.iTime = 1f;
                phys.eTime = 1f;
                // Systolic falls by 8 per tick while above 100: 115 goes to 107, then 99.
                if (bpSystolic > 100) {
                    bpSystolic -= 8;
                    phys.patientData["bpSystolic"] = bpSystolic;
                    phys.patientData["bpDiastolic"] = bpSystolic - pulsePressure;
                }
                voice_Symptoms = "I feel|better";
                question_Symptoms = "I feel better";
            }
            else {
                // The partial-dose bump here applies below 94 rather than 89.
                if (salbutamolGiven >= salbutamolThreshold*0.5) {
                    if (phys.patientData["spo2"] < 94) {
                        phys.patientData["spo2"] += spo2Improvement;
                        spo2Improvement = 0;
                    }   
                }
            }
        }
    }

    /// <summary>
    /// One physiology tick, and the order matters. Heart rate comes first because the respiration,
    /// pressure and rhythm steps read phys.heartRate. Blood pressure and saturation come before
    /// consciousness, which reads both. CheckAsthma runs last, so the baselines it changes take
    /// effect on the next call.
    /// </summary>
    public void SimulatePhysiology () {
        // A time scale of zero means the game is paused. The whole tick is skipped, so no drug,
        // oxygen or treatment effects advance.
        if (Time.timeScale != 0) {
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
            CheckAsthma();
        }
    }

    /// <summary>
    /// Rebuilds heart rate from the baseline on each tick. Drug and hypoxia effects are summed into
    /// newHeartRate and added to patientData["heartRate"], so effects follow each drug's
    /// currentDose rather than building up across ticks.
    /// </summary>
    private void CalculateHeartRate () {
        float newHeartRate = 0;
        foreach (Drug med in phys.drugsList) {
            if (med.drugName == "Epinephrine" && med.route == "IV") {
                // IV epinephrine adds 1000 beats per unit of current dose, capped at 15: a dose of
                // 0.01 adds 10.
                newHeartRate += Mathf.Clamp(med.currentDose*1000,0,15);
            }
            else if (med.drugName == "Epinephrine" && med.route == "Pump") {
                // Infusion tiers compare the dose with weight-scaled cut-offs and close a fraction
                // of the gap to 160. At a weight of 80, the top cut-off is 0.00019 × 80 / 6 ≈
                // 0.00253. A dose in the second tier with a baseline of 56 adds (160 − 56) / 2 =
                // 52.
                if (med.currentDose >= ((0.00019f)*weight)/6) {
                    newHeartRate += 160-phys.patientData["heartRate"];
                }
                else if (med.currentDose >= ((0.00014f)*weight)/6) {
                    newHeartRate += (160-phys.patientData["heartRate"])/2;
                }
                else if (med.currentDose >= ((0.00012f)*weight)/6) {
                    newHeartRate += (160-phys.patientData["heartRate"])/3;
                }
                else if (med.currentDose >= ((0.00011f)*weight)/6) {
                    newHeartRate += (160-phys.patientData["heartRate"])/4;
                }
                else if (med.currentDose >= ((0.00009f)*weight)/6) {
                    newHeartRate += (160-phys.patientData["heartRate"])/5;
                }
                else if (med.currentDose >= ((0.00008f)*weight)/6) {
                    newHeartRate += (160-phys.patientData["heartRate"])/6;
                }
                else if (med.currentDose >= ((0.00006f)*weight)/6) {
                    newHeartRate += (160-phys.patientData["heartRate"])/7;
                }
                else if (med.currentDose >= ((0.00004f)*weight)/6) {
                    newHeartRate += (160-phys.patientData["heartRate"])/8;
                }
                else if (med.currentDose >= ((0.00002f)*weight)/6) {
                    newHeartRate += (160-phys.patientData["heartRate"])/9;
                }
                else if (med.currentDose >= ((0.00001f)*weight)/6) {
                    newHeartRate += (160-phys.patientData["heartRate"])/10;
                }
            }
            else if (med.drugName == "Norepinephrine" && med.route == "Pump") {
                // Norepinephrine dose per unit of weight, times 6. Below 0.0003 it slows the rate
                // by 3, from 0.0005 it adds 5, and from 0.001 it adds 10.
                float npDose = (med.currentDose/weight)*6;
                if (npDose < 0.0003f) {
                    newHeartRate -= 3;
                }
                else if (npDose >= 0.0003f && npDose < 0.0005f) {
                    newHeartRate += 0;
                }
                else if (npDose >= 0.0005f && npDose < 0.001f) {
                    newHeartRate += 5;
                }
                else if (npDose >= 0.001f) {
                    newHeartRate += 10;
                }
            }
            else if (med.drugName == "Dopamine" && med.route == "Pump") {
                // Dopamine closes the gap to 160 in proportion to dose × 6 / weight × 22.8.
                newHeartRate += (160-phys.patientData["heartRate"])*((med.currentDose*6)/weight*22.8f);
            }
            else if (med.drugName == "Salbutamol" || med.drugName == "Albuterol") {
                // Salbutamol or albuterol speeds the heart by up to 30% of the gap to 160, and
                // doses above 1 count as 1. A baseline of 100 with a dose of 0.5 adds 60 × 0.15 =
                // 9.
                newHeartRate += (160-phys.patientData["heartRate"])*(Mathf.Clamp(med.currentDose,0,1)*0.3f);
            }
            else if (med.drugName == "Lorazepam") {
                // Lorazepam from 0.8 removes a tenth of the baseline rate, at most 5; both tiers
                // subtract the same amount.
                if (med.currentDose >= 1.8f) {
                    newHeartRate -= Mathf.Clamp(phys.patientData["heartRate"]/10,0,5);
                }
                else if (med.currentDose >= 0.8f) {
                    newHeartRate -= Mathf.Clamp(phys.patientData["heartRate"]/10,0,5);
                }
            }
        }
        // Below a reserve of 100, the heart speeds up by the deficit from the maximum times
        // spo2TachycardiaFactor. A reserve of 90 with a maximum of 120 adds 30.
        if (phys.oxygenReserve < 100) {
            newHeartRate += (phys.maxOxygenReserve-phys.oxygenReserve)*phys.patientData["spo2TachycardiaFactor"];
        }
        // Vagal slowing taken from patientData; setup stores 0.
        newHeartRate -= phys.patientData["vagalPulseDrop"];

        // The rate is recalculated only while the heart is beating and the rhythm is not PEA. Once
        // phys.heartRate is 0, as after Code or the VT, VF and asystole methods, this method
        // leaves it at 0. Results are rounded and clamped to 0..240.
        if (phys.heartRate != 0 && phys.currentRhythm != "PEA") {
            phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + newHeartRate),0,240);
        }
    }

    /// <summary>
    /// Rebuilds systolic from its baseline on each tick in the same way, then derives diastolic and
    /// the palpable pulse sites from the result.
    /// </summary>
    private void CalculateBloodPressure () {
        float newBPS = 0;
        foreach (Drug med in phys.drugsList) {
            if (med.drugName == "Fentanyl") {
                float fentOpioids = med.currentDose;
                foreach (Drug naloxone in phys.drugsList) {
                    if (naloxone.drugName == "Naloxone") {
                        // Each naloxone entry cancels a tenth of its dose in fentanyl, clamped to
                        // 0..dose. Fentanyl 0.1 with naloxone 0.4 leaves 0.06.
                        fentOpioids = Mathf.Clamp(fentOpioids-(naloxone.currentDose/10),0,med.currentDose);
                    }
                }
                // The remaining fentanyl lowers systolic by 100 points per unit, so 0.06 removes
                // 6.
                newBPS -= fentOpioids/0.01f;
            }
            else if (med.drugName == "Morphine") {
                float morphineOpioids = med.currentDose;
                foreach (Drug naloxone in phys.drugsList) {
                    if (naloxone.drugName == "Naloxone") {
                        // For morphine, naloxone counts at ten times its dose. Morphine 5 with
                        // naloxone 0.4 leaves 1, which removes 2.2 below.
                        morphineOpioids = Mathf.Clamp(morphineOpioids-(naloxone.currentDose*10),0,med.currentDose);
                    }
                }
                newBPS -= morphineOpioids*2.2f;
            } 
            else if (med.drugName == "NitroSpray") {
                // Nitro spray lowers systolic by 80 per unit, so 0.4 removes 32.
                newBPS -= med.currentDose*80;
            }
            else if (med.drugName == "Midazolam") {
                newBPS -= med.currentDose/2;
            }
            else if (med.drugName == "Salbutamol" || med.drugName == "Albuterol") {
                // Salbutamol or albuterol raises systolic by its rounded current dose.
                newBPS += Mathf.RoundToInt(med.currentDose);
            }
            else if (med.drugName == "Lorazepam") {
                if (med.currentDose >= 0.8f) {
                    // The two lorazepam tiers are separate ifs, so they add up. A dose of 2 at
                    // systolic 120 removes 6 and then 10, 16 in all.
                    newBPS -= Mathf.Clamp(phys.patientData["bpSystolic"]/10,0,6);
                }
                if (med.currentDose >= 1.8f) {
                    newBPS -= Mathf.Clamp(phys.patientData["bpSystolic"]/10,0,10);
                }
            }
            else if (med.drugName == "Epinephrine" && med.route == "IV") {
                // IV epinephrine adds 2000 per unit, capped by the headroom to 170 and never more
                // than 102. A dose of 0.01 adds 20, but at systolic 160 it adds only 10.
                newBPS += Mathf.Clamp(med.currentDose*2000,0,Mathf.Clamp(170-phys.patientData["bpSystolic"],0,102));
            }
            else if (med.drugName == "Epinephrine" && med.route == "Pump") {
                // The same weight-scaled tiers as for heart rate, here closing a fraction of the
                // gap to 220.
                if (med.currentDose >= ((0.00019f)*weight)/6) {
                    newBPS += 220-phys.patientData["bpSystolic"];
                }
                else if (med.currentDose >= ((0.00014f)*weight)/6) {
                    newBPS += (220-phys.patientData["bpSystolic"])/2;
                }
                else if (med.currentDose >= ((0.00012f)*weight)/6) {
                    newBPS += (220-phys.patientData["bpSystolic"])/3;
                }
                else if (med.currentDose >= ((0.00011f)*weight)/6) {
                    newBPS += (220-phys.patientData["bpSystolic"])/4;
                }
                else if (med.currentDose >= ((0.00009f)*weight)/6) {
                    newBPS += (220-phys.patientData["bpSystolic"])/5;
                }
                else if (med.currentDose >= ((0.00008f)*weight)/6) {
                    newBPS += (220-phys.patientData["bpSystolic"])/6;
                }
                else if (med.currentDose >= ((0.00006f)*weight)/6) {
                    newBPS += (220-phys.patientData["bpSystolic"])/7;
                }
                else if (med.currentDose >= ((0.00004f)*weight)/6) {
                    newBPS += (220-phys.patientData["bpSystolic"])/8;
                }
                else if (med.currentDose >= ((0.00002f)*weight)/6) {
                    newBPS += (220-phys.patientData["bpSystolic"])/9;
                }
                else if (med.currentDose >= ((0.00001f)*weight)/6) {
                    newBPS += (220-phys.patientData["bpSystolic"])/10;
                }
            }
            else if (med.drugName == "Norepinephrine" && med.route == "Pump") {
                // Norepinephrine closes the gap to 220 in proportion to dose per unit of weight ×
                // 4699.
                newBPS += (220-phys.patientData["bpSystolic"])*((med.currentDose/weight)*(4.699f*1000));
            }
            else if (med.drugName == "Dopamine" && med.route == "Pump") {
                newBPS += (220-phys.patientData["bpSystolic"])*((med.currentDose*6)/weight)*6;
            }
        }
        // Fluids add ivFluid × fluidfactor, capped at 25: 500 adds 10, and 2000 adds 25.
        if (phys.ivFluid > 0) {
            newBPS += Mathf.Clamp(phys.ivFluid*phys.patientData["fluidfactor"],0,25);
        }
        newBPS -= phys.patientData["vagalBPDrop"];

        // Systolic is rounded and clamped to 0..220. Diastolic uses phys.pulsePressure and stays
        // between 0 and systolic.
        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + newBPS,0,220));
        phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure,0,phys.bpSystolic);
        // No heartbeat means no pressure, whatever the drugs add.
        if (phys.heartRate == 0) {
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }
        // Pulse sites fade as pressure falls. From 90 up, every site follows its reference flag.
        // Below 90 the wrists and feet are lost, below 70 the femoral sites too, and below 60 the
        // neck. At 65, only the neck can still be felt.
        if (phys.bpSystolic >= 90) {
            phys.pulsePresent_WristLeft = this.pulsePresent_WristLeft;
            phys.pulsePresent_WristRight = this.pulsePresent_WristRight;
            phys.pulsePresent_LegUpperLeft = this.pulsePresent_LegUpperLeft;
            phys.pulsePresent_LegUpperRight = this.pulsePresent_LegUpperRight;
            phys.pulsePresent_FootLeft = this.pulsePresent_FootLeft;
            phys.pulsePresent_FootRight = this.pulsePresent_FootRight;
            phys.pulsePresent_Neck = this.pulsePresent_Neck;
        }
        if (phys.bpSystolic < 90) {
            phys.pulsePresent_Neck = this.pulsePresent_Neck;
            phys.pulsePresent_LegUpperLeft = this.pulsePresent_LegUpperLeft;
            phys.pulsePresent_LegUpperRight = this.pulsePresent_LegUpperRight;
            phys.pulsePresent_WristLeft = false;
            phys.pulsePresent_WristRight = false;
            phys.pulsePresent_FootLeft = false;
            phys.pulsePresent_FootRight = false;
        }
        if (phys.bpSystolic < 70) {
            phys.pulsePresent_Neck = this.pulsePresent_Neck;
            phys.pulsePresent_LegUpperLeft = false;
            phys.pulsePresent_LegUpperRight = false;
        }
        if (phys.bpSystolic < 60) {
            phys.pulsePresent_Neck = false;
        }
        // Called after the pulse flags for this tick have been written.
        phys.Tourniquet();
    }

    /// <summary>
    /// Saturation follows an oxygen reserve rather than a direct formula. On each tick the reserve
    /// gains whatever breathEffectiveness ventilation has stored since the last tick, loses
    /// oxygenReserveFactor, and is clamped to 0..max. Saturation is the baseline, scaled by
    /// reserve/100 once the reserve is below 100.
    /// </summary>
    private void CalculateOxygenSaturation () {
        float newSpo2 = 0;

        // In arrest, stored breaths count only during 30:2 CPR, or during continuous CPR that is
        // not paused.
        if (phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo")) {
            if (!phys.appliedItems.ContainsKey("cpr_continuous")) {
                phys.breathEffectiveness = 0;
            }
            else {
                if (phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause) phys.breathEffectiveness = 0;
            }
        }
        // breathEffectiveness is consumed here and reset, so each stored amount is applied once.
        phys.oxygenReserve += phys.breathEffectiveness;
        phys.breathEffectiveness = 0;
        // 30:2 CPR halves the drain using integer division: a factor of 2 drains 1, and a factor
        // of 3 would also drain 1.
        if (phys.appliedItems.ContainsKey("cpr_thirtytotwo")) phys.oxygenReserve -= phys.oxygenReserveFactor/2;
        else phys.oxygenReserve -= phys.oxygenReserveFactor;
        
        phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve,0,phys.maxOxygenReserve);
        float oReserve;
        // A reserve from 100 up to the maximum leaves saturation at its baseline. Below 100 it
        // scales linearly: a baseline of 90 with a reserve of 80 gives 72.
        if (phys.oxygenReserve < 100) {
            oReserve = phys.oxygenReserve/100f;
        }
        else {
            oReserve = 1;
        }

        // Rounded and clamped to 0..100.
        phys.spo2 = Mathf.Round(Mathf.Clamp(phys.patientData["spo2"]*(oReserve)+(newSpo2*(oReserve)),0,100));
    }

    /// <summary>
    /// Derives consciousness on each tick. Sedation is summed from the drugs. The level then passes
    /// through four checks in order: recovery to Alert, Verbal, Pain and Unresponsive, with later
    /// checks overriding earlier ones. The result is held at the scenario's LOC when that is worse,
    /// and ChangeLOC is called only on a real change.
    /// </summary>
    private void CalculateLOC () {
        string newLOC = phys.LOC;

        int sedation = 0;
        foreach (Drug med in phys.drugsList) {
            
            if (med.drugName == "Fentanyl") {
                float fentOpioids = med.currentDose;
                foreach (Drug naloxone in phys.drugsList) {
                    if (naloxone.drugName == "Naloxone") {
                        fentOpioids = Mathf.Clamp(fentOpioids-(naloxone.currentDose/10),0,med.currentDose);
                    }
                }
                // Fentanyl left after naloxone gives one sedation point per 0.05, up to 10: 0.1
                // gives 2.
                sedation += Mathf.Clamp(Mathf.RoundToInt(fentOpioids/(0.05f)),0,10);
            }
            else if (med.drugName == "Morphine") {
                float morphineOpioids = med.currentDose;
                foreach (Drug naloxone in phys.drugsList) {
                    if (naloxone.drugName == "Naloxone") {
                        morphineOpioids = Mathf.Clamp(morphineOpioids-(naloxone.currentDose*10),0,med.currentDose);
                    }
                }
                // Morphine gives one point per 3 units, so 9 gives 3.
                sedation += Mathf.Clamp(Mathf.RoundToInt(morphineOpioids/(3)),0,10);
            }
            else if (med.drugName == "Ketamine") {
                // Ketamine above 0.7 × weight adds 10, enough for full sedation; above 0.5 ×
                // weight it adds 4, exactly the dissociation level. At a weight of 80, those
                // cut-offs are 56 and 40.
                if (med.currentDose > 0.7*weight) {
                    sedation += 10;
                }
                else if (med.currentDose > 0.5*weight) {
                    sedation += 4;
                }
            }
            else if (med.drugName == "Midazolam") {
                // Midazolam gives one point per rounded unit, up to 10.
                sedation += Mathf.Clamp(Mathf.RoundToInt(med.currentDose),0,10);
            }
            else if (med.drugName == "Haloperidol") {
                // Haloperidol gives one point per 2 units, at most 3, so on its own it never
                // reaches the dissociation level of 4.
                sedation += Mathf.Clamp(Mathf.RoundToInt(med.currentDose/2),0,3);
            }
        }
        // Stored on phys; the checks below compare it with the thresholds in patientData.
        phys.sedationLevel = sedation;
        
        // Recovery to Alert needs a glucose of at least 3.5 or a systolic above BPPain. The checks
        // below can still lower the result in the same tick.
        if (newLOC != "Alert") {
            if (phys.glucose >= 3.5f) {
                newLOC = "Alert";
            }
            else if (phys.bpSystolic > phys.patientData["BPPain"]) {
                newLOC = "Alert";
            }
        }
        // A glucose from 2.5 up to 3.5 gives "Verbal".
        if (newLOC != "Verbal" && phys.glucose < 3.5f && phys.glucose >= 2.5f) {
            newLOC = "Verbal";
        }
        // The dissociation sedation level, a glucose of 2..2.5, or a systolic at or below BPPain
        // gives "Pain".
        if (newLOC != "Pain") {
            if (phys.sedationLevel >= phys.patientData["dissociationSedation"]) {
                newLOC = "Pain";
            }
            else if (phys.glucose < 2.5f && phys.glucose >= 2f) {
                newLOC = "Pain";
            }
            else if (phys.bpSystolic <= phys.patientData["BPPain"]) {
                newLOC = "Pain";
            }
        }
        // Any of these gives "Unresponsive": glucose below 2, full sedation, glucose at or below
        // lowGlucoseLevel, systolic at or below BPUnresponsive, or saturation at or below 82.
        if (newLOC != "Unresponsive") {
            if (phys.glucose < 2f) {
                newLOC = "Unresponsive";
            }
            else if (phys.sedationLevel >= phys.patientData["fullSedation"]) {
                newLOC = "Unresponsive";
            }
            else if (newLOC != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"]) {
                newLOC = "Unresponsive";
            }
            else if (phys.bpSystolic <= phys.patientData["BPUnresponsive"]) {
                newLOC = "Unresponsive";
            }
            else if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"]) {
                newLOC = "Unresponsive";
            }
        }
        // Latches the level. GetLOC reads the scenario's LOC field, and a worse level recorded
        // there is kept even if this tick's checks would improve it.
        if (GetLOC() == "Unresponsive") {
            newLOC = "Unresponsive";
        }
        else if (GetLOC() == "Pain" && newLOC == "Alert" || GetLOC() == "Pain" && newLOC == "Verbal") {
            newLOC = "Pain";
        }
        else if (GetLOC() == "Verbal" && newLOC == "Alert") {
            newLOC = "Verbal";
        }
        // ChangeLOC runs only when the result differs from phys.LOC.
        if (newLOC != phys.LOC) {
            phys.ChangeLOC(newLOC);
        }
    }

    /// <summary>
    /// Tracks neuromuscular blockade. Rocuronium at 0.15 × phys.weight or succinylcholine at 0.4 ×
    /// weight paralyses; at a weight of 80, those cut-offs are 12 and 32. Only transitions act. At
    /// onset it saves the baseline rate, zeroes it and stops phys's "Breathing" coroutine. When the
    /// blockade wears off it restores the saved rate and restarts the coroutine.
    /// </summary>
    private void CalculateParalyzed () {
        bool newParalyzed = false;
        foreach (Drug med in phys.drugsList) {
            if (med.drugName == "Rocuronium" && med.currentDose >= (0.15f)*phys.weight) {
                newParalyzed = true;
            }
            else if (med.drugName == "Succinylcholine" && med.currentDose >= (0.4f)*weight) {
                newParalyzed = true;
            }
        }
        if (newParalyzed != phys.paralyzed) {
            if (!newParalyzed) {
                // Restores the rate saved at onset into the field, the baseline and the live
                // value.
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                phys.StartCoroutine("Breathing");
            }
            if (newParalyzed) {
                // The rate must be saved before it is zeroed, or the later restore would put back
                // 0.
                paralysisRespRate = phys.patientData["respRate"];
                respRate = 0;
                phys.patientData["respRate"] = 0;
                phys.respRate = 0;
                // StopCoroutine with a string stops only coroutines that were started on phys with
                // the same string name.
                phys.StopCoroutine("Breathing");
            }
            phys.paralyzed = newParalyzed;
        }
    }

    /// <summary>
    /// Respiration follows the baseline directly, so CheckAsthma's decrements appear here on the
    /// next tick; arrest forces the rate to 0.
    /// </summary>
    private void CalculateRespRate () {
        int respModifier = 0;
        
        if (phys.heartRate == 0) {
            phys.respRate = 0;
            return;
        }
        
        phys.respRate = phys.patientData["respRate"] + respModifier;
    }

    /// <summary>
    /// Pain is the baseline minus the relief from analgesics, rounded and clamped to 0..10. The
    /// baseline is 0 here, so relief only has an effect after Pacing raises it to 8.
    /// </summary>
    private void CalculatePain () {
        float newPain = 0;
        foreach (Drug med in phys.drugsList) {
            if (med.drugName == "Fentanyl") {
                float fentOpioids = med.currentDose;
                foreach (Drug naloxone in phys.drugsList) {
                    if (naloxone.drugName == "Naloxone") {
                        fentOpioids = Mathf.Clamp(fentOpioids-(naloxone.currentDose/10),0,med.currentDose);
                    }
                }
                // Fentanyl relief is effectiveness × dose / 0.025: 0.05 with the default
                // effectiveness of 3 removes 6.
                newPain -= Mathf.Round(phys.patientData["painMedEffectiveness"]*(fentOpioids/0.025f));
            }
            else if (med.drugName == "Morphine") {
                float morphineOpioids = med.currentDose;
                foreach (Drug naloxone in phys.drugsList) {
                    if (naloxone.drugName == "Naloxone") {
                        morphineOpioids = Mathf.Clamp(morphineOpioids-(naloxone.currentDose*10),0,med.currentDose);
                    }
                }
                // Morphine relief is effectiveness × dose, so 2 removes 6.
                newPain -= Mathf.Round(phys.patientData["painMedEffectiveness"]*(morphineOpioids));
            }
            else if (med.drugName == "Midazolam") {
                newPain -= Mathf.Round(phys.patientData["painMedEffectiveness"]*(med.currentDose/2.5f));
            }
            else if (med.drugName == "NitroSpray") {
                // Nitro relief scales with dose/0.4 and is capped at nitroRelief: 0.4 removes 4,
                // and 0.8 still removes 4.
                newPain -= Mathf.Clamp((med.currentDose/0.4f)*phys.patientData["nitroRelief"],0,phys.patientData["nitroRelief"]);
            }
            else if (med.drugName == "Ketamine" && med.currentDose > 0.2f*weight) {
                // Ketamine above 0.2 × weight removes a flat 4 × effectiveness, 12 by default.
                newPain -= phys.patientData["painMedEffectiveness"]*4;
            }
        }
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"]+newPain,0,10));
    }

    /// <summary>
    /// Nausea is the baseline plus morphine, minus antiemetics and phys.nauseaReduced, clamped to
    /// 0..10. A roll from 1 to 49 then decides whether the patient vomits or speaks a complaint.
    /// </summary>
    private void CalculateNausea () {
        float newNausea = 0;
        foreach (Drug med in phys.drugsList) {
            if (med.drugName == "Morphine") {
                // Each unit of morphine adds painMedNausea, which is 1 by default.
                newNausea += med.currentDose*phys.patientData["painMedNausea"];
            }
            else if (med.drugName == "Dimenhydrinate") {
                // Dimenhydrinate counts up to 50 units, and each 25 units remove
                // antiemeticEffectiveness, so 50 or more removes 10.
                newNausea -= Mathf.Clamp(med.currentDose,0,50)/(25)*phys.patientData["antiemeticEffectiveness"];
            }
            
        }
        newNausea -= phys.nauseaReduced;
        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"]+newNausea),0,10);
        int nauseaVomit = Random.Range(1,50);
        // At full nausea, rolls of 1..5 (5 in 49) make the patient vomit. Every other roll is
        // above 4, so no complaint is spoken at that level.
        if (phys.nausea == 10 && nauseaVomit <= 5) {
            phys.Vomit();
        }
        else if (phys.nausea >= 5 && phys.LOC == "Alert") {
            if (nauseaVomit == 1) {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
                phys.NewEvent("Patient: \"I feel sick\"","PatientVoice",false);
            }
            if (nauseaVomit == 2) {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
                phys.NewEvent("Patient: \"I'm going to be sick\"","PatientVoice",false);
            }
            if (nauseaVomit == 3) {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
                phys.NewEvent("Patient: \"I'm going to throw up\"","PatientVoice",false);
            }
            if (nauseaVomit == 4) {
                phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
                phys.NewEvent("Patient: \"My stomach is sick\"","PatientVoice",false);
            }
        }
    }

    /// <summary>
    /// Eases phys.etco2 toward the target from GetETCO2 by 1..4 per tick. MoveTowards does not
    /// overshoot, so 40 moving toward 55 with a step of 3 gives 43.
    /// </summary>
    private void CalculateEndTidal () {
        if (phys.appliedItems.ContainsKey("ett")) {
            // A tube at or past maxTubeDepth halves the target and applies it at once instead of
            // easing toward it.
            if (phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"]) {
                phys.etco2 = Mathf.RoundToInt(0.5f * GetETCO2());
            }
            else {
                phys.etco2 = Mathf.MoveTowards(phys.etco2,Mathf.RoundToInt(GetETCO2()),Random.Range(1,5));
            }
        }
        else {
            phys.etco2 = Mathf.MoveTowards(phys.etco2,Mathf.RoundToInt(GetETCO2()),Random.Range(1,5));               
        }
    }

    /// <summary>
    /// SVT is entered once, when the rate reaches 150. Below 150, NSR runs on every tick and
    /// relabels bradycardia, normal rhythm or tachycardia from the current rate; a rate of 0 is an
    /// arrest and keeps its rhythm. A rate at or above 150 while already in SVT changes nothing.
    /// </summary>
    private void CalculateRhythm () {
        if (phys.heartRate >= 150 && phys.currentRhythm != "SVT") {
            // SVT draws through the monitor entry in phys.appliedItems, so that entry must exist
            // when the rate first reaches 150.
            SVT();
        }
        else if (phys.heartRate < 150 && phys.heartRate != 0) {
            NSR();
        }
    }

    /// <summary>
    /// Direct lookup: an unknown body part name throws KeyNotFoundException.
    /// </summary>
    public string Palpate (string bodyPart) {
        return this.palpateData[bodyPart];
    }

    public string Inspect (string bodyPart) {
        return this.inspectData[bodyPart];
    }

    /// <summary>
    /// Puts the patient into pulseless arrest. Vitals and pulse pressure are zeroed and
    /// consciousness is set to "Unresponsive". VTach or CoarseVF is then chosen with equal odds,
    /// since Random.Range(0,2) yields 0 or 1.
    /// </summary>
    public void Code () {
        phys.respRate = 0;
        phys.heartRate = 0;
        phys.bpSystolic = 0;
        phys.bpDiastolic = 0;
        phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");
        int randomChance = Random.Range(0,2);
        if (randomChance == 0) {
            VTach();
        }
        else {
            CoarseVF();
        }
    }

    /// <summary>
    /// Loads the sinus waveform set and picks the label from phys.heartRate: 60 or less reads as
    /// sinus bradycardia, 61..100 as normal, and above 100 as "SinusTach". It ends with
    /// StopAllCoroutines, which cancels any RhythmTimer chain and every other coroutine started on
    /// this component.
    /// </summary>
    public void NSR () {
        // Clears the monitor's third-degree block flag.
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
        
        if (phys.heartRate <= 60) {
            currentRhythm = "NSR";
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus bradycardia\n";
        }
        else if (phys.heartRate <= 100) {
            currentRhythm = "NSR";
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
        }
        else if (phys.heartRate > 100) {
            currentRhythm = "SinusTach";
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus tachycardia\n";
        }
        ecgData["Interpretation2"] = "";
        phys.currentRhythm = currentRhythm;
        // CalculateRhythm calls NSR on every tick the rate is 1..149, so this stop also runs on
        // each of those ticks.
        StopAllCoroutines();
    }

    /// <summary>
    /// PEA keeps the sinus waveforms but labels the rhythm "PEA". CalculateHeartRate leaves the
    /// rate alone while this label is set.
    /// </summary>
    public void PEA () {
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

        // The interpretation text here is chosen from the scenario's starting heartRate field.
        if (this.heartRate <= 60) {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus bradycardia\n";
        }
        else if (this.heartRate <= 100) {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
        }
        else if (this.heartRate > 100) {
            ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus tachycardia\n";
        }
        ecgData["Interpretation2"] = "";
        currentRhythm = "PEA";
        phys.currentRhythm = currentRhythm;
        StopAllCoroutines();
    }

    /// <summary>
    /// Pulseless ventricular tachycardia. phys.heartRate is set to 0, and after 25..49 s
    /// RhythmTimer moves on to CoarseVF once the oxygen reserve is exhausted.
    /// </summary>
    public void VTach () {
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
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• wide QRS tachycardia\n• Left axis deviation\n• Left bundle branch block";
        ecgData["Interpretation2"] = "";
        // With phys.heartRate at 0, CalculateHeartRate stops recalculating it and
        // CalculateBloodPressure zeroes pressure on each tick.
        phys.heartRate = 0;
        currentRhythm = "VTach";
        phys.currentRhythm = currentRhythm;
        // The int range 25..49 is passed as the wait in seconds.
        StartCoroutine(RhythmTimer(Random.Range(25,50),"CoarseVF"));
    }

    /// <summary>
    /// Second step of the arrest chain: coarse VF, followed by FineVF after another 25..49 s with
    /// an empty reserve.
    /// </summary>
    public void CoarseVF () {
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
        ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
        ecgData["Interpretation2"] = "";
        phys.heartRate = 0;
        currentRhythm = "CoarseVF";
        phys.currentRhythm = currentRhythm;
        StartCoroutine(RhythmTimer(Random.Range(25,50),"FineVF"));
    }

    /// <summary>
    /// Third step: fine VF, followed by Asystole under the same timer rule.
    /// </summary>
    public void FineVF () {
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
        StartCoroutine(RhythmTimer(Random.Range(25,50),"Asystole"));
    }

    /// <summary>
    /// End of the chain: flat lines on every lead and no further timer.
    /// </summary>
    public void Asystole () {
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
        currentRhythm = "Asystole";
        phys.currentRhythm = currentRhythm;
        phys.heartRate = 0;
    }

    /// <summary>
    /// Entered when CalculateRhythm sees a rate of 150 or more. Loads the SVT set, has the applied
    /// monitor draw it at once, and stops all coroutines on this component, including pending
    /// arrest timers.
    /// </summary>
    public void SVT () {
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
        currentRhythm = "SVT";
        phys.currentRhythm = currentRhythm;
        // Requires the monitor entry in phys.appliedItems to be present.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("SVT");
        StopAllCoroutines();
    }

    public void AFib () {

    }

    /// <summary>
    /// Loads the paced waveform keys and lead strings; it does not change currentRhythm.
    /// </summary>
    public void PacedBeat () {
        ecgData["PacedBeat"] = "1.5,-1.5,0,-0.037,-0.327,-0.614,-0.752,-0.568,-0.344,-0.136,0.080QRS,0.111,0.131,0.164,0.217,0.273,0.326,0.461,0.498,0.489,0.474,0.399,0.309,0.235,0.162,0.098,0.036,0.018,0.029,0.041,0.033,0.023,-0.003,-0.025,-0.031,-0.031";
        
        ecgData["LeadI"] = "0.7,-0.7,0.000,-0.007,0.011,0.120,0.187,0.171,0.077,0.020,0.003,-0.004,-0.010,-0.010,-0.010,-0.010,-0.010,-0.010,-0.010,-0.015,-0.021,-0.017,-0.012,-0.007,-0.001,0.000,-0.001,-0.002,-0.004,-0.005,-0.007,-0.009,-0.010,0,0,0";
        ecgData["LeadII"] = "0.7,-0.7,0,-0.037,-0.327,-0.614,-0.752,-0.568,-0.344,-0.136,0.080,0.111,0.131,0.164,0.217,0.273,0.326,0.461,0.498,0.489,0.474,0.399,0.309,0.235,0.162,0.098,0.036,0.018,0.029,0.041,0.033,0.023,-0.003,-0.025,-0.031,-0.031";
        ecgData["LeadIII"] = "0.7,-0.7,0,-0.042,-0.457,-0.861,-0.856,-0.734,-0.460,-0.094,0.049,0.079,0.129,0.154,0.189,0.276,0.363,0.471,0.482,0.479,0.439,0.337,0.264,0.177,0.109,0.057,0.004,-0.010,-0.002,0.006,0.005,-0.018,-0.053,-0.082,-0.059,-0.032,-0.005";
        ecgData["PacedaVR"] = "0.7,-0.7,-0.003,0.086,0.210,0.245,0.171,0.080,0.043,-0.029,-0.058,-0.072,-0.084,-0.094,-0.094,-0.167,-0.197,-0.227,-0.291,-0.271,-0.201,-0.145,-0.116,-0.099,-0.084,-0.093,-0.068,-0.040,-0.017,-0.006,0.002,0.007,0.010,0.010,0.010,0.010";
        ecgData["PacedaVL"] = "0.7,-0.7,0.047,0.239,0.450,0.510,0.480,0.309,0.142,0.018,-0.042,-0.086,-0.103,-0.116,-0.123,-0.151,-0.227,-0.284,-0.302,-0.288,-0.238,-0.184,-0.125,-0.073,-0.052,-0.052,-0.052,-0.052,-0.045,-0.022,0.003,0.008,0.010,0.003,-0.018,-0.027";
        ecgData["PacedaVF"] = "0.7,-0.7,-0.019,-0.308,-0.621,-0.759,-0.666,-0.418,-0.176,0.080,0.146,0.183,0.198,0.214,0.225,0.345,0.432,0.566,0.590,0.556,0.380,0.233,0.192,0.152,0.119,0.114,0.108,0.086,0.039,-0.005,-0.021,-0.021,-0.007,0.008,0.023,0.044";
        ecgData["PacedV1"] = "0.7,-0.7,-0.056,-0.085,-0.094,-0.078,-0.156,-0.366,-0.260,-0.103,-0.041,-0.001,0.000,-0.043,-0.097,-0.083,-0.083,-0.083,-0.083,-0.031,-0.031,-0.031,-0.059,-0.084,-0.091,-0.089,-0.073,-0.032,0.003,0.032,0.014,-0.060,-0.073,-0.066,-0.054,-0.047";
        ecgData["PacedV2"] = "0.7,-0.7,-0.094,-0.341,-0.422,-0.354,-0.301,-0.424,-0.280,-0.018,0.031,0.040,0.049,0.064,0.105,0.174,0.248,0.300,0.323,0.309,0.215,0.095,0.058,0.042,0.042,0.042,0.042,0.042,0.042,0.042,0.018,-0.043,-0.048,-0.050,-0.035,-0.020";
        ecgData["PacedV3"] = "0.7,-0.7,-0.508,-0.916,-0.994,-0.956,-0.997,-0.841,-0.355,-0.042,0.092,0.141,0.168,0.216,0.310,0.504,0.642,0.753,0.786,0.749,0.507,0.365,0.197,0.131,0.108,0.085,0.049,0.042,0.042,0.017,-0.031,-0.036,-0.041,-0.042,-0.036,-0.025";
        ecgData["PacedV4"] = "0.7,-0.7,-0.274,-1.093,-1.296,-1.196,-1.088,-0.872,-0.437,0.073,0.198,0.223,0.286,0.373,0.564,0.705,0.858,0.946,0.957,0.712,0.478,0.322,0.196,0.146,0.118,0.114,0.092,0.064,0.021,-0.008,-0.001,0.004,0.008,0.009,0.005,0.002";
        ecgData["PacedV5"] = "0.7,-0.7,-0.023,-1.160,-1.331,-1.233,-1.029,-0.846,-0.443,0.081,0.144,0.159,0.176,0.293,0.406,0.551,0.725,0.806,0.794,0.716,0.455,0.320,0.202,0.185,0.166,0.125,0.076,0.057,0.026,-0.006,-0.004,0.003,0.010,0.010,0.009,0.004";
        ecgData["PacedV6"] = "0.7,-0.7,-0.004,-0.001,0.112,0.209,0.243,0.085,-0.001,-0.010,-0.010,-0.010,-0.010,-0.003,0.019,0.042,0.047,0.045,0.001,-0.027,-0.031,-0.022,0.000,0.014,0.020,0.003,-0.018,-0.031,-0.032,-0.041,-0.035,-0.024,-0.012,-0.019,-0.030,-0.044";
    }

    /// <summary>
    /// Loads the junctional waveforms and labels; the interpretation is chosen from the scenario's
    /// starting heartRate field.
    /// </summary>
    public void Junctional () {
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

        // 40 or less labels junctional bradycardia, 41..60 an escape rhythm, and above 60 an
        // accelerated junctional rhythm.
        if (this.heartRate <= 40) {
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Junctional bradycardia\n";
        }
        else if (this.heartRate <= 60) {
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Junctional escape rhythm\n";
        }
        else if (this.heartRate > 60) {
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Accelerated junctional rhythm\n";
        }
        else if (this.heartRate > 100) {
            ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Junctional tachycardia\n";
        }
        ecgData["Interpretation2"] = "";
        currentRhythm = "Junctional";
        phys.currentRhythm = currentRhythm;
    }

    /// <summary>
    /// Loads the idioventricular set, which also fills separate "P..." waveform keys alongside the
    /// usual leads.
    /// </summary>
    public void Idioventricular () {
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
        ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Ventricular escape rhythm\n";
        ecgData["Interpretation2"] = "";
        currentRhythm = "Idioventricular";
        phys.currentRhythm = currentRhythm;
        lifepak.thirdDegreeBlock = false;
    }

    public void PulseCheck () {
        
    }

    /// <summary>
    /// After CPR, the chest inspection and palpation answers report chest wall damage for the rest
    /// of the run.
    /// </summary>
    public void CPR () {
        this.inspectData["male_chest"] = "Obvious chest wall deformity";
        this.palpateData["male_chest"] = "Crepitus present, chest wall unstable";
    }

    /// <summary>
    /// Only draws the shock strip on the applied monitor; no rhythm is changed here.
    /// </summary>
    public void Cardiovert (float joules) {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }

    public void Yankauer () {
        
    }

    /// <summary>
    /// Same as Cardiovert: draws "Shock" on the applied monitor and changes no rhythm here.
    /// </summary>
    public void Defibrillate (float joules) {
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }

    /// <summary>
    /// Advances the arrest chain. After the wait, the next rhythm starts only if phys.oxygenReserve
    /// is exactly 0. Otherwise a new timer with the same delay starts, so the check repeats until
    /// the reserve runs out or a coroutine stop cancels it. A name other than the four listed does
    /// nothing.
    /// </summary>
    private IEnumerator RhythmTimer (float rhythmTime, string nextRhythm) {
        // WaitForSeconds uses scaled time, so pausing with a time scale of 0 also pauses the
        // countdown.
        yield return new WaitForSeconds(rhythmTime);
        if (phys.oxygenReserve == 0) {
            if (nextRhythm == "VTach") {
                VTach();
            }
            else if (nextRhythm == "CoarseVF") {
                CoarseVF();
            }
            else if (nextRhythm == "FineVF") {
                FineVF();
            }
            else if (nextRhythm == "Asystole") {
                Asystole();
            }
        }
        else {
            // Restarting through a new coroutine keeps one pending check per chain;
            // StopAllCoroutines in NSR or SVT ends it.
            StartCoroutine(RhythmTimer(rhythmTime,nextRhythm));
        }
    }

    /* INFUSIONS */
    public void PumpMedication (string medication, float dose) {
        // Logs the start of an infusion through NewStealthEvent once per drug name. Repeat calls
        // for a running infusion, and unlisted medications, do nothing. The event names are the
        // ones EvaluateScenario grades.
        if (medication == "Epinephrine") {
            if (!infusionsList.Contains("Epinephrine")) {
                infusionsList.Add("Epinephrine");
                phys.NewStealthEvent("Epinephrine Infusion Initiated","EpinephrineInfusion",dose,"mg",null);
            }
        }
        if (medication == "Dopamine") {
            if (!infusionsList.Contains("Dopamine")) {
                infusionsList.Add("Dopamine");
                phys.NewStealthEvent("Dopamine Infusion Initiated","DopamineInfusion",dose,"mg",null);
            }
        }
        if (medication == "Norepinephrine") {
            if (!infusionsList.Contains("Norepinephrine")) {
                infusionsList.Add("Norepinephrine");
                phys.NewStealthEvent("Norepinephrine Infusion Initiated","NorepinephrineInfusion",dose,"mg",null);
            }
        }
        // "MagSulfateInfusion" is the event EvaluateScenario checks when grading magnesium.
        if (medication == "Mag Sulfate") {
            if (!infusionsList.Contains("Mag Sulfate")) {
                infusionsList.Add("Mag Sulfate");
                phys.NewStealthEvent("Magnesium Sulfate Infusion Initiated","MagSulfateInfusion",dose,"mg",null);
            }
        }
    }
    
    /* MEDICATIONS */
    private Drug GetMedication (string medication) {
        // Returns the first drug in phys.drugsList whose name matches exactly, or null if none
        // does.
        foreach (Drug med in phys.drugsList) {
            if (med.drugName == medication) {
                return med;
            }
        }
        return null;
    }
    /// <summary>
    /// Records the doses that drive this scenario's treatment logic. Most branches are empty
    /// because drug effects are computed on each tick from phys.drugsList instead. Adenosine starts
    /// its coroutine, and ipratropium, salbutamol or albuterol and magnesium add to running totals.
    /// IM epinephrine keeps the largest dose, and dextrose raises glucose.
    /// </summary>
    public void MedicationGiven (string medication, string route, float currentDose, float metabolized) {
        if (medication == "Activated Charcoal") {
        }
        else if (medication == "Adenosine") {
            // The coroutine runs on this component, so NSR, SVT or any other StopAllCoroutines
            // call cancels its wait.
            StartCoroutine(Adenosine(metabolized));
        }
        else if (medication == "Amiodarone") {
        }
        else if (medication == "Atropine") {
        }
        else if (medication == "Atrovent") {
            // currentDose is added on each call, so the total grows with each administration.
            this.atroventGiven += currentDose;
        }
        else if (medication == "ASA") {
            
        }
        else if (medication == "Calcium Chloride") {
            
        }
        else if (medication == "Ceftriaxone") {
            
        }
        else if (medication == "Dextrose") {
            // Adds the metabolized amount and clamps glucose to 0..20.
            phys.glucose += metabolized;
            phys.glucose = Mathf.Clamp(phys.glucose,0,20);
        }
        else if (medication == "Dimenhydrinate") {
        }
        else if (medication == "Diphenhydramine") {
        }
        else if (medication == "Dopamine") {
           
        }
        else if (medication == "Epinephrine" && route == "IM") {
            // Keeps only the largest single dose: 0.3 then 0.5 gives 0.5, but two doses of 0.3
            // stay at 0.3, below the Severe threshold.
            if (currentDose > epiGiven) {
                this.epiGiven = currentDose;
            }
        }
        else if (medication == "Fentanyl") {
            
        }
        else if (medication == "Glucagon") {
            
        }
        else if (medication == "Haloperidol") {
            
        }
        else if (medication == "Ketamine") {
            
        }
        else if (medication == "Lorazepam") {
            
        }
        else if (medication == "Mag Sulfate") {
            this.magSulfateGiven += currentDose;
        }
        else if (medication == "Midazolam") {
            
        }
        else if (medication == "Morphine") {
            
        }
        else if (medication == "Naloxone") {
            
        }
        else if (medication == "NitroSpray") {
            
        }
        else if (medication == "Norepinephrine") {
            
        }
        else if (medication == "Oxytocin") {
            
        }
        else if (medication == "Rocuronium") {
            
        }
        else if (medication == "Salbutamol" || medication == "Albuterol") {
            this.salbutamolGiven += currentDose;
        }
        else if (medication == "Sodium Bicarbonate") {
            
        }
        else if (medication == "Methylprednisolone") {
            
        }
        else if (medication == "Succinylcholine") {
            
        }
        else if (medication == "Thiamine") {
           
        }
        else if (medication == "TXA") {
            
        }
    }

    /// <summary>
    /// A dose above adenosineThreshold causes pain, relabels the rhythm "Asystole", draws it, and
    /// then waits 2..4 s. Nothing in the coroutine restores the rhythm; CalculateRhythm relabels it
    /// on a later tick if phys.heartRate is between 1 and 149.
    /// </summary>
    public IEnumerator Adenosine (float dose) {
        if (dose > adenosineThreshold) {
            LifePakApplied lifePak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
            phys.Pain();
            phys.currentRhythm = "Asystole";
            lifePak.CreateECG("Asystole");
            // The wait is the last step, and nothing after it undoes the relabel.
            yield return new WaitForSeconds(Random.Range(2f,4f));
        }
        yield return null;
    }

    /// <summary>
    /// Clears aspiration and reports success only when aspiration is present.
    /// </summary>
    public bool DeepSuction () {
        if (phys.aspiration) {
            phys.aspiration = false;
            return true;
        }
        return false;
    }

    public void Vagal () {

    }

    private IEnumerator CarotidMassage () {
        
        yield return null;
    }

    /// <summary>
    /// Only the two shoulders and the two lower legs accept IO access.
    /// </summary>
    public bool IO (string location) {
        if (location == "male_shoulder_left") {
            return true;
        }
        if (location == "male_shoulder_right") {
            return true;
        }
        if (location == "male_leg_lower_left") {
            return true;
        }
        if (location == "male_leg_lower_right") {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Arm and foot sites succeed on rolls of 3..99, 97 in 100. The neck always succeeds, and any
    /// other site fails.
    /// </summary>
    public bool IV (string location) {
        if (location == "male_arm_lower_left") {
            if (Random.Range(0,100) > 2) {
                return true;
            }
            return false;
        }
        if (location == "male_arm_lower_right") {
            if (Random.Range(0,100) > 2) {
                return true;
            }
            return false;
        }
        if (location == "male_foot_left") {
            if (Random.Range(0,100) > 2) {
                return true;
            }
            return false;
        }
        if (location == "male_foot_right") {
            if (Random.Range(0,100) > 2) {
                return true;
            }
            return false;
        }
        if (location == "male_neck") {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Airway devices always seat in this scenario.
    /// </summary>
    public bool IGel () {
        return true;
    }

    public bool ETT () {
        return true;
    }

    /// <summary>
    /// Fixed reply: this patient has nothing to remove.
    /// </summary>
    public string Magill () {
        return "No obstructions located";
    }

    public void Pacing (bool isPacing) {
        if (isPacing && lifepak.calculatedHR >= 60) {
            if (voice_PainStart == "I have|no|pain") {
                voice_PainStart = "just|now";
                question_PainStart = "Just now";
                voice_BetterWorse = "nothing";
                question_BetterWorse = "Nothing";
                voice_DescribePain = "it feels like|shocking|in|my|chest";
                question_DescribePain = "It feels like shocking in my chest";
                voice_Radiate = "no";
                question_Radiate = "No";
                // The raised baseline feeds CalculatePain on the next tick.
                phys.patientData["painScale"] = 8;
            }
            ecgData["PR"] = "PR 0.000s";
            ecgData["QRS"] = "QRS 0.00";
            ecgData["QT"] = "0.000s/0.000s";
            ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
            ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular paced rhythm";
            ecgData["Interpretation2"] = "";
        }
        if (!isPacing) {
            phys.patientData["painScale"] = painScale;
            this.phys.painScale = painScale;
        }
    }

    /* SCENARIO */
    private bool CheckIfBefore (List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent) {
        // Scans in list order and stops at the first comparisonEvent; it returns true only if
        // beforeEvent appeared earlier. [A, B] with A as beforeEvent and B as comparisonEvent
        // gives true, while [B, A] gives false.
        bool hasEvent = false;
        foreach (RecordedEvent recordedEvent in eventsList) {
            if (recordedEvent.eventName == beforeEvent) {
                hasEvent = true;
            }
            else if (recordedEvent.eventName == comparisonEvent) {
                if (hasEvent == true) {
                    return true;
                }
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// Same rule, but the earlier event is matched with == on the event object rather than by name.
    /// </summary>
    private bool CheckIfBefore (List<RecordedEvent> eventsList, RecordedEvent beforeEvent, string comparisonEvent) {
        bool hasEvent = false;
        foreach (RecordedEvent recordedEvent in eventsList) {
            if (recordedEvent == beforeEvent) {
                hasEvent = true;
            }
            else if (recordedEvent.eventName == comparisonEvent) {
                if (hasEvent == true) {
                    return true;
                }
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// Scans the whole list and returns true once an afterEvent occurs at or after any
    /// comparisonEvent. [Nebulizer, CPAP] with "Nebulizer" as comparisonEvent and "CPAP" as
    /// afterEvent is true; [CPAP, Nebulizer] is false.
    /// </summary>
    private bool CheckIfAfter (List<RecordedEvent> eventsList, string comparisonEvent, string afterEvent) {
        bool hasEvent = false;
        foreach (RecordedEvent recordedEvent in eventsList) {
            if (recordedEvent.eventName == comparisonEvent) {
                hasEvent = true;
            }
            if (recordedEvent.eventName == afterEvent) {
                if (hasEvent == true) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Lets grading ask whether something was done before a particular event. It returns true only
    /// if an event named comparisonEvent occurs at or before the given event in the list, where the
    /// given event is matched with ==.
    /// </summary>
    private bool CheckIfAfter (List<RecordedEvent> eventsList, string comparisonEvent, RecordedEvent afterEvent) {
        bool hasEvent = false;
        foreach (RecordedEvent recordedEvent in eventsList) {
            if (recordedEvent.eventName == comparisonEvent) {
                hasEvent = true;
            }
            if (recordedEvent == afterEvent) {
                if (hasEvent == true) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Mirror of the overload above, with the earlier event given as an object and the later one
    /// given by name.
    /// </summary>
    private bool CheckIfAfter (List<RecordedEvent> eventsList, RecordedEvent comparisonEvent, string afterEvent) {
        bool hasEvent = false;
        foreach (RecordedEvent recordedEvent in eventsList) {
            if (recordedEvent == comparisonEvent) {
                hasEvent = true;
            }
            if (recordedEvent.eventName == afterEvent) {
                if (hasEvent == true) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Grades the recorded events in one pass. Each event adds one result with a colour (Green,
    /// Yellow, Red or Info) and may set a flag or criticalError. Many grades depend on severity, on
    /// the vital signs captured with the event, or on event order checked with CheckIfAfter. After
    /// the loop, missing required actions and excessive total doses add undated "-----" results,
    /// and the results are uploaded.
    /// </summary>
    public void EvaluateScenario (List<RecordedEvent> eventsList) {
        // Any single critical mistake marks the whole run; CriticalError is called once, after all
        // results have been added.
        bool criticalError = false;
        bool requireSTANDCLEAR = false;
        bool doesCapnography = false;
        bool doesPulseOx = false;
        bool doesBP = false;
        bool doesILA = false;
        bool givesAsthmaMeds = false;
        bool givesAtrovent = false;
        bool givesMagSulfate = false;
        bool givesMethypred = false;
        bool givesIMEpi = false;
        // Counts the IVFailed events seen so far in the pass, so only failures listed before an IO
        // event count toward it.
        int ivAttempts = 0;
        foreach (RecordedEvent recordedEvent in eventsList) {
            // Logs every event name to the Unity console while grading.
            Debug.Log(recordedEvent.eventName);
            if (recordedEvent.eventName == "CheckResponsiveness") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
            }
            else if (recordedEvent.eventName == "Allergies") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"It is appropriate to check this patient's allergy status","Green",recordedEvent);
            }
            else if (recordedEvent.eventName == "Medications") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"It is important to check if this patient has taken any medications","Green",recordedEvent);
            }
            else if (recordedEvent.eventName == "WhatHappened") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"It is important to obtain a full history form the patient","Green",recordedEvent);
            }
            else if (recordedEvent.eventName == "StandClear") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                // One "StandClear" covers every later shock until a "CPR Resume" event clears it.
                requireSTANDCLEAR = true;
            }
            else if (recordedEvent.eventName == "Supine") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
            }
            else if (recordedEvent.eventName == "Sitting") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
            }
            else if (recordedEvent.eventName == "TransferEmergent") {
                // Graded from the saturation captured with the event, not the current value: below
                // 92, emergent transport is correct.
                if (recordedEvent.vitalSign.spo2 < 92) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This patient's condition warrants emergent transport to hospital","Green",recordedEvent);
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "TransferRoutine") {
                if (recordedEvent.vitalSign.spo2 < 92) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Consider emergently transporting this patient to the hospital","Yellow",recordedEvent);
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "CPR Resume") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                requireSTANDCLEAR = false;
            }
            else if (recordedEvent.eventName == "Obtain 3 Lead") {
                // PlayerPrefs.GetInt returns 0 for a missing key, so a scope that was never set is
                // treated as out of scope.
                if (PlayerPrefs.GetInt("scope_3lead") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"3 lead ECG acquisition is outside of your defined scope of practice","Red",recordedEvent);
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"It is reasonable to obtain a 3 lead ECG on this patient","Green",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "3lead") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This patient requires continuous ECG monitoring","Green",recordedEvent);
            }
            else if (recordedEvent.eventName == "12lead") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This patient requires continuous ECG monitoring","Green",recordedEvent);
            }
            else if (recordedEvent.eventName == "Obtain 12 Lead") {
                if (PlayerPrefs.GetInt("scope_12lead") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"12 lead ECG acquisition is outside of your defined scope of practice","Red",recordedEvent);
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"It is reasonable to obtain a 12 lead ECG from this patient","Green",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "CPAP") {
                if (PlayerPrefs.GetInt("scope_cpap") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"CPAP therapy is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    // In Severe, CPAP is acceptable only after IM epinephrine and a nebulizer,
                    // both earlier in the list than this event. In the other severities it is a
                    // critical error.
                    if (scenarioType == "Severe") {
                        // Passing this event object makes CheckIfAfter ask whether IM epinephrine
                        // was recorded before this particular CPAP event.
                        if (!CheckIfAfter(eventsList,"IMEpinephrine",recordedEvent)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Consider IM epinephrine prior to initiating CPAP therapy on this patient","Red",recordedEvent);
                        }
                        else if (!CheckIfAfter(eventsList,"Nebulizer",recordedEvent)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Consider nebulized bronchodilators prior to initiating CPAP therapy on this patient","Red",recordedEvent);
                        }
                        else {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"CPAP therapy may be attempted in decompensating asthma patients when other therapies have failed","Green",recordedEvent);
                        }
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"CPAP is not a first line treatment for asthma","Red",recordedEvent);
                        criticalError = true;
                    }
                }
            }
            else if (recordedEvent.eventName == "Capnography") {
                if (PlayerPrefs.GetInt("scope_capnography") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Capnography monitoring is outside of your defined scope of practice","Red",recordedEvent);
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This patient requires capnography monitoring","Green",recordedEvent);
                    doesCapnography = true;
                }
            }
            else if (recordedEvent.eventName == "deepsuction") {
                if (PlayerPrefs.GetInt("scope_deepsuction") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Deep tracheal suctioning is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This procedure is not indicated","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "ETT") {
                if (PlayerPrefs.GetInt("scope_ett") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Endotracheal intubation is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    // Graded on consciousness at the time of intubation: any level other than
                    // "Unresponsive" is treated as an intact gag reflex.
                    if (recordedEvent.vitalSign.LOC != "Unresponsive") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Endotracheal tubes should not be inserted into patients with an intact gag reflex","Yellow",recordedEvent);
                    }
                    else if (this.scenarioType == "Severe") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Green",recordedEvent);
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Endotracheal intubation is not indicated for this patient","Red",recordedEvent);
                        criticalError = true;
                    }
                }
            }
            else if (recordedEvent.eventName == "Glucometer") {
                if (PlayerPrefs.GetInt("scope_glucometry") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Glucometry is outside of your defined scope of practice","Red",recordedEvent);
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                } 
            }
            else if (recordedEvent.eventName == "IV") {
                if (PlayerPrefs.GetInt("scope_iv") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"IV access is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    // IV access is reasonable in Mild and required in Moderate. In Severe it is
                    // graded correct only when IM epinephrine came first.
                    if (scenarioType == "Mild") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Obtaining IV access on this patient is reasonable","Green",recordedEvent);
                    }
                    else if (scenarioType == "Moderate") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This patient requires IV access","Green",recordedEvent);
                    }
                    else if (scenarioType == "Severe") {
                        if (CheckIfAfter(eventsList,"IMEpinephrine",recordedEvent)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This patient requires IV access","Green",recordedEvent);
                        }
                        else {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"In cases of status asthma, IV access should not delay other treatments","Yellow",recordedEvent);
                        }
                    }
                }
            }
            else if (recordedEvent.eventName == "IO") {
                if (PlayerPrefs.GetInt("scope_io") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"IO access is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    // IVFailed, IVFailed, IO grades green; IVFailed, IO, IVFailed grades red.
                    if (ivAttempts >= 2) {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Obtaining IO access is reasonable for this patient","Green",recordedEvent);
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Consider IO access after two failed IV attempts","Red",recordedEvent);
                    }
                }
            }
            else if (recordedEvent.eventName == "Magill") {
                if (PlayerPrefs.GetInt("scope_magill") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"The use of Magill forceps is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This procedure is not indicated","Red",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Defibrillate") {
                if (PlayerPrefs.GetInt("scope_manual_defib") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Manual defibrillation is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    // && binds tighter than ||. Coarse or fine VF is shockable at any recorded
                    // rate, and VTach only with a recorded rate of 0.
                    if (recordedEvent.vitalSign.ECGRhythm == "CoarseVF" || recordedEvent.vitalSign.ECGRhythm == "FineVF" || recordedEvent.vitalSign.ECGRhythm == "VTach" && recordedEvent.vitalSign.heartRate == 0) {
                        // Shocking without an earlier Stand Clear is critical even when the rhythm
                        // is shockable.
                        if (!requireSTANDCLEAR) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Ensure that all providers \"Stand Clear\" prior to delivering a shock","Red",recordedEvent);
                            criticalError = true;
                        }
                        else if (recordedEvent.eventDose < 120) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Adult defibrillation doses should use at least 120 J","Red",recordedEvent);
                        }
                        else {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Defibrillation was appropriate for the patient at this time","Green",recordedEvent);
                        }
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Defibrillation was not appropriate at this time","Red",recordedEvent);
                        criticalError = true;
                    } 
                }
            }
            else if (recordedEvent.eventName == "Cardioversion") {
                if (PlayerPrefs.GetInt("scope_acls") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Cardioversion is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"It was not appropriate to cardiovert this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "OPA") {
                if (PlayerPrefs.GetInt("scope_opa") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"The use of oral airways is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    if (recordedEvent.vitalSign.LOC != "Unresponsive") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"OPA's should not be inserted into patients with an intact gag reflex","Yellow",recordedEvent);
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Unconscious patients should have their airway secured","Green",recordedEvent);
                    }
                }
            }
            else if (recordedEvent.eventName == "NPA") {
                if (PlayerPrefs.GetInt("scope_npa") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"The use of nasal airways is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    // Unlike the OPA and supraglottic checks, only a fully alert patient makes the
                    // nasal airway yellow.
                    if (recordedEvent.vitalSign.LOC == "Alert") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"NPA's should not be inserted into patients with a fully intact gag reflex","Yellow",recordedEvent);
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Unconscious patients should have their airway secured","Green",recordedEvent);
                    }
                }
            }
            else if (recordedEvent.eventName == "iGel") {
                if (PlayerPrefs.GetInt("scope_igel") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"The use of supraglottic airways is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    if (recordedEvent.vitalSign.LOC != "Unresponsive") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Supraglottic airways should not be inserted into patients with an intact gag reflex","Yellow",recordedEvent);
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Unconscious patients should have their airway secured","Green",recordedEvent);
                    }
                }
            }
            else if (recordedEvent.eventName == "cric") {
                if (PlayerPrefs.GetInt("scope_cric") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"The use of a surgical airway is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This procedure is not indicated","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "CAT") {
                if (PlayerPrefs.GetInt("scope_tourniquet") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Tourniquet application is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This procedure was not indicated","Red",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Temperature") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"It is important to obtain a full set of vital signs from this patient","Green",recordedEvent);
            }
            else if (recordedEvent.eventName == "PacingStarted") {
                if (PlayerPrefs.GetInt("scope_pacing") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This procedure is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Transcutaneous pacing is not indicated","Red",recordedEvent);
                    criticalError = true;
                } 
            }
            else if (recordedEvent.eventName == "Vagal") {
                if (PlayerPrefs.GetInt("scope_vagal") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This procedure is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This action is contraindicated in patients experiencing bradycardia","Red",recordedEvent);
                    criticalError = true;
                } 
            }
            else if (recordedEvent.eventName == "pulse_oximeter") {
                doesPulseOx = true;
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This patient requires pulse oximetry monitoring","Green",recordedEvent);
            }
            else if (recordedEvent.eventName == "Obtain BP") {
                doesBP = true;
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"It is important to obtain a full set of vital signs from this patient","Green",recordedEvent);
            }
            else if (recordedEvent.eventName == "defibpads") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"","Info",recordedEvent);
            }
            else if (recordedEvent.eventName == "Palpate" && recordedEvent.eventTarget == "Chest") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is a reasonable assessment for this patient","Green",recordedEvent);
            }
            else if (recordedEvent.eventName == "Inspect" && recordedEvent.eventTarget == "Chest") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is a reasonable assessment for this patient","Green",recordedEvent);
            }
            else if (recordedEvent.eventName == "Auscultate" && recordedEvent.eventTarget == "Chest") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"It is important to assess this patient's lung sounds","Green",recordedEvent);
                doesILA = true;
            }
            else if (recordedEvent.eventName == "Nasal Cannula") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"It is reasonable to use supplemental oxygen as a bridge to other therapies with this patient","Green",recordedEvent);
            }
            else if (recordedEvent.eventName == "NRB") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"It is reasonable to use supplemental oxygen as a bridge to other therapies with this patient","Green",recordedEvent);
            }
            else if (recordedEvent.eventName == "needle_d") {
                if (PlayerPrefs.GetInt("scope_needled") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Needle decompression is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This patient does not require needle decompression","Red",recordedEvent);
                    criticalError = true;
                }  
            }
            else if (recordedEvent.eventName == "cpr_thirtytotwo" || recordedEvent.eventName == "cpr_continuous") {
                // CPR events are a critical error whatever vital signs were captured with them.
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Do not initiate CPR on adult patients that have a pulse","Red",recordedEvent);
                criticalError = true;
            }
            else if (recordedEvent.eventName == "IVFailed") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                ivAttempts++;
            }
            else if (recordedEvent.eventName == "BVM") {
                // Bag-valve ventilation is accepted only in Severe.
                if (this.scenarioType != "Severe") {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This patient does not require mechanical ventilation","Red",recordedEvent);
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Green",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Discontinue Capnography") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"","Info",recordedEvent);
                // Stopping capnography clears the flag, so a later Capnography event is needed to
                // avoid the reminder at the end.
                doesCapnography = false;
            }
            /* MEDICATIONS */
            else if (recordedEvent.eventName == "Activated Charcoal") {
                if (PlayerPrefs.GetInt("scope_activatedcharcoal") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Activated charcoal administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IVAdenosine") {
                if (PlayerPrefs.GetInt("scope_adenosine_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Adenosine administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IMAdenosine") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate route to administer this medication","Red",recordedEvent);
                criticalError = true;
            }
            else if (recordedEvent.eventName == "AlbuterolAdded") {
                // The flag is set even when the drug is out of scope, so the out-of-scope red and
                // the missing-bronchodilator red are not both issued.
                givesAsthmaMeds = true;
                if (PlayerPrefs.GetInt("scope_albuterol_inhaled") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Albuterol administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is indicated","Green",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "IVAmiodarone") {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Amiodarone administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "AmiodaroneInfusion") {
                if (PlayerPrefs.GetInt("scope_amiodarone_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Amiodarone administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IMAmiodarone") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate route to administer this medication","Red",recordedEvent);
                criticalError = true;
            }
            else if (recordedEvent.eventName == "ASA") {
                if (PlayerPrefs.GetInt("scope_asa_oral") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Oral ASA administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not indicated for this patient","Red",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "IVAtropine") {
                if (PlayerPrefs.GetInt("scope_atropine_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Atropine administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IMAtropine") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate route to administer this medication","Red",recordedEvent);
                criticalError = true;
            }
            else if (recordedEvent.eventName == "IVCalcium Chloride") {
                if (PlayerPrefs.GetInt("scope_calciumchloride_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Calcium chloride administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IMCalcium Chloride") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate route to administer this medication","Red",recordedEvent);
                criticalError = true;
            }
            else if (recordedEvent.eventName == "IVCeftriaxone" || recordedEvent.eventName == "IMCeftriaxone") {
                if (PlayerPrefs.GetInt("scope_ceftriaxone_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Ceftriaxone administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "iv_d5w" || recordedEvent.eventName == "iv_d5w_250") {
                if (PlayerPrefs.GetInt("scope_d5w") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"D5W administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"","Info",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Dextrose") {
                if (PlayerPrefs.GetInt("scope_dextrose_oral") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Dextrose administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IVDextrose") {
                if (PlayerPrefs.GetInt("scope_dextrose_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"IV Dextrose administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IVDimenhydrinate" || recordedEvent.eventName == "IMDimenhydrinate") {
                if (PlayerPrefs.GetInt("scope_dimenhydrinate_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Dimenhydrinate administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IVDiphenhydramine" || recordedEvent.eventName == "IMDiphenhydramine") {
                if (PlayerPrefs.GetInt("scope_diphenhydramine_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Diphenhydramine administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "iv_dopamine") {
                if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Dopamine administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IVEpinephrine") {
                if (PlayerPrefs.GetInt("scope_epi_ivpush") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"IV epinephrine administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    // IV epinephrine is a critical error in every severity; only the message
                    // differs.
                    if (scenarioType == "Severe") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate route to deliver this medication","Red",recordedEvent);
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    }
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IMEpinephrine") {
                // Set before the scope check, like the bronchodilator flags.
                givesIMEpi = true;
                if (PlayerPrefs.GetInt("scope_epi_im") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"IM epinephrine administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    if (scenarioType == "Severe") {
                        // Both bounds are exclusive: 0.5 is green, while 0.4 and 0.6 are red.
                        if (recordedEvent.eventDose > 0.4f && recordedEvent.eventDose < 0.6) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is an appropriate intervention","Green",recordedEvent);
                        }
                        else {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"The appropriate adult dose for IM epinephrine is 0.5mg","Red",recordedEvent);
                        }
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication was not indicated","Red",recordedEvent);
                        criticalError = true;
                    }
                }
            }
            else if (recordedEvent.eventName == "IVFentanyl" || recordedEvent.eventName == "IMFentanyl") {
                if (PlayerPrefs.GetInt("scope_fentanyl_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Fentanyl administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    if (scenarioType == "Severe") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                        criticalError = true;
                    }
                }
            }
            else if (recordedEvent.eventName == "IMGlucagon") {
                if (PlayerPrefs.GetInt("scope_glucagon_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Glucagon administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IVHaloperidol"|| recordedEvent.eventName == "IMHaloperidol") {
                if (PlayerPrefs.GetInt("scope_haloperidol_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Haloperidol administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "AtroventAdded") {
                givesAtrovent = true;
                if (PlayerPrefs.GetInt("scope_atrovent_inhaled") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Ipratropium bromide administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is indicated","Green",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "IVKetamine" || recordedEvent.eventName == "IMKetamine") {
                if (PlayerPrefs.GetInt("scope_ketamine_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Ketamine administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    if (scenarioType == "Severe") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                        criticalError = true;
                    }
                }
            }
            else if (recordedEvent.eventName == "iv_ringers") {
                if (PlayerPrefs.GetInt("scope_ringers") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Lactated ringers administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "Lorazepam") {
                if (PlayerPrefs.GetInt("scope_lorazepam_sl") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Lorazepam administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IVMag Sulfate" || recordedEvent.eventName == "IMMag Sulfate") {
                // Bolus magnesium by either route is critical; only the infusion event is graded
                // on its merits.
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Magnesium sulfate should be administered via an infusion","Red",recordedEvent);
                criticalError = true;
            }
            else if (recordedEvent.eventName == "MagSulfateInfusion") {
                givesMagSulfate = true;
                if (PlayerPrefs.GetInt("scope_magsulfate_infusion") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Magnesium sulfate administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    // In Mild, any magnesium infusion is marked red. In Moderate it needs an
                    // earlier SalbutamolAdded event, and in Severe an earlier IMEpinephrine and
                    // SalbutamolAdded.
                    if (scenarioType == "Mild") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Evaluate the success of inhaled bronchodilator medications before administering magnesium sulfate","Red",recordedEvent);
                    }
                    else if (scenarioType == "Moderate") {
                        // Needs a SalbutamolAdded event earlier in the list than this infusion.
                        if (!CheckIfAfter(eventsList,"SalbutamolAdded",recordedEvent)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Evaluate the success of inhaled bronchodilator medications before administering magnesium sulfate","Red",recordedEvent);
                        }
                        else {
                            // The dose is checked against exclusive bounds of 10 and 22.
                            if (recordedEvent.eventDose > 10f && recordedEvent.eventDose < 22f) {
                                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is an appropriate intervention","Green",recordedEvent);
                            }
                            else {
                                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"The correct dosing for a magnesium sulfate infusion is 2g over 15-30 minutes","Green",recordedEvent);
                            }
                        }
                    }
                    else if (scenarioType == "Severe") {
                        // Severe checks epinephrine first, so a missing epinephrine dose hides the
                        // bronchodilator message.
                        if (!CheckIfAfter(eventsList,"IMEpinephrine",recordedEvent)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Consider the immediate administration of IM epinephrine in cases of severe asthma","Red",recordedEvent);
                        }
                        else if (!CheckIfAfter(eventsList,"SalbutamolAdded",recordedEvent)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Evaluate the success of inhaled bronchodilator medications before administering magnesium sulfate","Red",recordedEvent);
                        }
                        else {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is an appropriate intervention","Green",recordedEvent);
                        }
                    }
                }
            }
            else if (recordedEvent.eventName == "IMMag Sulfate") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate route to administer this medication","Red",recordedEvent);
                criticalError = true;
            }
            else if (recordedEvent.eventName == "IVMethylprednisolone") {
                // Order for the steroid in Severe: IM epinephrine, then salbutamol, then magnesium
                // must all come before it, and missing either of the first two is critical.
                // Moderate drops the epinephrine step.
                givesMethypred = true;
                if (PlayerPrefs.GetInt("scope_solumedrol_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Methylprednisolone administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    if (scenarioType == "Mild") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Consider if this medication is necessary in cases of a mild asthma that is resolved with bronchodilator therapy","Red",recordedEvent);
                    }
                    else if (scenarioType == "Moderate") {
                        if (!CheckIfAfter(eventsList,"SalbutamolAdded",recordedEvent)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication should not take priority over bronchodilator therapy","Red",recordedEvent);
                            criticalError = true;
                        }
                        else if (!CheckIfAfter(eventsList,"MagSulfateInfusion",recordedEvent)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication should not take priority over magnesium sulfate administration","Red",recordedEvent);
                        }
                        else if (recordedEvent.eventDose >= 126 || recordedEvent.eventDose < (weight-1)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate dose of this medication","Red",recordedEvent);
                        }
                        else {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is indicated","Green",recordedEvent);
                        }
                    }
                    else if (scenarioType == "Severe") {
                        if (!CheckIfAfter(eventsList,"IMEpinephrine",recordedEvent)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication should not take priority over the immediate administration of IM epinephrine in cases of severe asthma","Red",recordedEvent);
                            criticalError = true;
                        }
                        else if (!CheckIfAfter(eventsList,"SalbutamolAdded",recordedEvent)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication should not take priority over bronchodilator therapy","Red",recordedEvent);
                            criticalError = true;
                        }
                        else if (!CheckIfAfter(eventsList,"MagSulfateInfusion",recordedEvent)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication should not take priority over magnesium sulfate administration","Red",recordedEvent);
                        }
                        else if (recordedEvent.eventDose >= 126 || recordedEvent.eventDose < (weight-1)) {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate dose of this medication","Red",recordedEvent);
                        }
                        else {
                            phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is indicated","Green",recordedEvent);
                        }
                    }
                }
            }
            else if (recordedEvent.eventName == "IMMethylprednisolone") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate route for this medication","Red",recordedEvent);
                criticalError = true;
            }
            else if (recordedEvent.eventName == "IVMidazolam" || recordedEvent.eventName == "IMMidazolam") {
                if (PlayerPrefs.GetInt("scope_midazolam_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Midazolam administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    if (scenarioType == "Severe") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                        criticalError = true;
                    }
                }
            }
            else if (recordedEvent.eventName == "IVMorphine" || recordedEvent.eventName == "IMMorphine") {
                if (PlayerPrefs.GetInt("scope_morphine_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Morphine administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IVNaloxone" || recordedEvent.eventName == "IMNaloxone") {
                if (PlayerPrefs.GetInt("scope_naloxone_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Naloxone administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                }  
            }
            else if (recordedEvent.eventName == "Nitroglycerin Spray") {
                if (PlayerPrefs.GetInt("scope_nitro_sl") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Sublingual nitroglycerin administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate medication to administer to this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IVNorepinephrine" || recordedEvent.eventName == "IMNorepinephrine") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate route to administer this medication","Red",recordedEvent);
                criticalError = true;
            }
            else if (recordedEvent.eventName == "NorepinephrineInfusion") {
                if (PlayerPrefs.GetInt("scope_norepinephrine_infusion") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Norepinephrine administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "iv_saline") {
                if (PlayerPrefs.GetInt("scope_saline") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Normal saline administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                }  
            }
            else if (recordedEvent.eventName == "IMOxytocin") {
                if (PlayerPrefs.GetInt("scope_oxytocin_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Oxytocin administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IVOxytocin") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate route to administer this medication","Red",recordedEvent);
                criticalError = true;
            }
            else if (recordedEvent.eventName == "IVRocuronium") {
                if (PlayerPrefs.GetInt("scope_rocuronium_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Rocuronium administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    if (scenarioType == "Severe") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                        criticalError = true;
                    }
                }
            }
            else if (recordedEvent.eventName == "IMRocuronium") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate route to administer this medication","Red",recordedEvent);
                criticalError = true;
            }
            else if (recordedEvent.eventName == "SalbutamolAdded") {
                givesAsthmaMeds = true;
                if (PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Salbutamol administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is indicated","Green",recordedEvent);
                }
            }
            else if (recordedEvent.eventName == "IVSodium Bicarbonate") {
                if (PlayerPrefs.GetInt("scope_sodiumbicarb_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Sodium bicarbonate administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IVSuccinylcholine") {
                if (PlayerPrefs.GetInt("scope_succinylcholine_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Succinylcholine administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    if (scenarioType == "Severe") {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
                    }
                    else {
                        phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                        criticalError = true;
                    }
                }
            }
            else if (recordedEvent.eventName == "IVThiamine") {
                if (PlayerPrefs.GetInt("scope_thiamine_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Thiamine administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "IMThiamine") {
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This is not an appropriate route to administer this medication","Red",recordedEvent);
                criticalError = true;
            }
            else if (recordedEvent.eventName == "IVTXA" || recordedEvent.eventName == "IMTXA") {
                if (PlayerPrefs.GetInt("scope_txa_inj") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"TXA administration is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "EpinephrineInfusion") {
                if (PlayerPrefs.GetInt("scope_epi_infusion") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Infusion of epinephrine is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"An epinephrine infusion is not indicated for this patient","Red",recordedEvent);
                    criticalError = true;
                }
            }
            else if (recordedEvent.eventName == "DopamineInfusion") {
                if (PlayerPrefs.GetInt("scope_dopamine_infusion") == 0) {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"Infusion of dopamine is outside of your defined scope of practice","Red",recordedEvent);
                    criticalError = true;
                }
                else {
                    phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,"This medication is not appropriate for this patient","Red",recordedEvent);
                    criticalError = true;
                }  
            }
            else {
                // Any event not listed above is recorded as Info with no message.
                phys.AddResult(recordedEvent.timeStamp,recordedEvent.message,null,"Info",recordedEvent);
            }
        }
        // Missing blood pressure, pulse oximetry or lung auscultation is critical in every
        // severity.
        if (!doesBP) {
            phys.AddResult("-----","Blood Pressure Measurement","A full set of vital signs should be obtained on all patients","Red",null);
            criticalError = true;
        }
        if (!doesPulseOx) {
            phys.AddResult("-----","Pulse Oximetry","Measurement of oxygen saturation is critical when a patient is experiencing respiratory distress","Red",null);
            criticalError = true;
        }
        // The capnography reminder appears only when capnography is in scope, and it is yellow,
        // not critical.
        if (!doesCapnography && PlayerPrefs.GetInt("scope_capnography") == 1) {
            phys.AddResult("-----","Capnography","Consider the use of capnography in any patient experiencing respiratory distress","Yellow",null);
        }
        if (!doesILA) {
            phys.AddResult("-----","Lung Auscultation","It is critical that lung auscultation be performed on patients experiencing respiratory distress","Red",null);
            criticalError = true;
        }
        // In Severe, the absence of any IM epinephrine event is critical when that scope is
        // enabled.
        if (this.scenarioType == "Severe") {
            if (!givesIMEpi) {
                if (PlayerPrefs.GetInt("scope_epi_1000_inj") == 1) {
                    phys.AddResult("-----","IM Epinephrine","Immediate administration of IM epinephrine is indicated in patients experiencing status asthma","Red",null);
                    criticalError = true;
                }
            }
        }
        // Either an AlbuterolAdded or a SalbutamolAdded event satisfies this check.
        if (!givesAsthmaMeds) {
            if (PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 1) {
                phys.AddResult("-----","Inhaled Bronchodilators","Inhaled bronchodilators should be administered to patients experiencing an acute asthma exacerbation","Red",null);
                criticalError = true;
            }
        }
        if (!givesAtrovent) {
            if (PlayerPrefs.GetInt("scope_atrovent_inhaled") == 1) {
                phys.AddResult("-----","Inhaled Ipratropium Bromide","Ipratropium bromide should be administered to patients experiencing an acute asthma exacerbation","Red",null);
                criticalError = true;
            }
        }
        // Missing magnesium in Moderate or Severe, and a missing steroid in Severe, are reported
        // red but do not set criticalError.
        if (scenarioType != "Mild") {
            if (!givesMagSulfate) {
                if (PlayerPrefs.GetInt("scope_magsulfate_infusion") == 1) {
                    phys.AddResult("-----","Magnesium Sulfate","Consider an infusion of magnesium sulfate when asthma patients are refractory to inhaled bronchodilators","Red",null);
                }
            }
        }
        if (scenarioType == "Severe") {
            if (!givesMethypred) {
                if (PlayerPrefs.GetInt("scope_solumedrol_inj") == 1) {
                    phys.AddResult("-----","Methylprednisolone","Consider the administration of a corticosteroid in cases of moderate to severe asthma exacerbation","Red",null);
                }
            }
        }
        // Total dose caps checked against phys.drugsList: methylprednisolone over 126, magnesium
        // over 2000 and ipratropium over 0.5.
        foreach (Drug drug in phys.drugsList) {
            if (drug.drugName == "Methylprednisolone" && drug.totalDose > 126) {
                phys.AddResult("-----","Methylprednisolone","The total dose administered of "+drug.totalDose.ToString()+"mg exceeds the recommended dose for this medication","Red",null);
            }
            else if (drug.drugName == "Mag Sulfate" && drug.totalDose > 2000) {
                phys.AddResult("-----","Magnesium Sulfate","The total dose administered of "+drug.totalDose.ToString()+"mg exceeds the recommended dose for this medication","Red",null);
            }
            else if (drug.drugName == "Ipratropium Bromide" && drug.totalDose > 0.5f) {
                // The ipratropium total is printed multiplied by 1000 with "mcg", so a total of
                // 0.75 prints as 750mcg.
                phys.AddResult("-----","Ipratropium Bromide","The total dose administered of "+(drug.totalDose*1000).ToString()+"mcg exceeds the recommended dose for this medication","Red",null);
            }
        }
        // CriticalError runs before UploadResults, and the upload happens whether or not an error
        // was found.
        if (criticalError) {
            phys.CriticalError();
        }
        phys.UploadResults();
    }
}
