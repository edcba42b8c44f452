/*
 * Runs a hypoglycemia patient scenario on top of a shared Physiology component. InitializeScenario
 * rolls the patient's vitals, history answers, exam findings and ECG traces, copies them into
 * phys, and picks an unconscious or a conscious variant from the rolled glucose.
 * SimulatePhysiology then derives the displayed vitals each step from the baselines in
 * phys.patientData, adding drug, device and vagal effects. CheckGlucose moves the patient through
 * recovery as phys.glucose rises from dextrose or glucagon given through MedicationGiven, and it
 * rewrites the answers that Question and QuestionVoice return. The rhythm methods rewrite ecgData
 * and step toward asystole through timed coroutines, and EvaluateScenario grades the recorded
 * events against scope-of-practice flags stored in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Awake must run before InitializeScenario, because setup writes through phys and lifepak straight
/// away. Baseline values held in fields here are copied into phys and phys.patientData, and some
/// tick methods read the fields again later (spo2 in CalculateOxygenSaturation, heartRate in the
/// rhythm interpretations). A field change that isn't mirrored into phys may therefore only show up
/// on a later tick.
/// </summary>
public class EndocrineHypoglycemia : MonoBehaviour, IScenario{

    /// <summary>
    /// The IScene component on this same GameObject, fetched in InitializeScenario. It supplies the
    /// location and activity answers, the clothing indices and the dispatch address lines.
    /// </summary>
    private IScene sceneScript;
    /// <summary>
    /// The Physiology component on the same GameObject, fetched in Awake. It holds the live vitals,
    /// the patientData baselines, the applied items and the drug list that every calculation reads
    /// and writes.
    /// </summary>
    public Physiology phys;
    /// <summary>
    /// The first LifePakApplied found in the scene when Awake ran. Rhythm methods clear its
    /// thirdDegreeBlock flag and Pacing reads its calculatedHR. NSR, SVT, the shock methods and
    /// Adenosine instead reach the monitor through phys.appliedItems["lifepak"].
    /// </summary>
    private LifePakApplied lifepak;
    private Dictionary<string,string> patientData = new Dictionary<string,string>();
    /// <summary>
    /// Maps a body-part key to palpation text for Palpate. InitializeScenario fills it from one of
    /// two sets, CheckGlucose replaces it on recovery, and CPR overwrites only the chest entry.
    /// </summary>
    private Dictionary<string,string> palpateData = new Dictionary<string,string>();
    /// <summary>
    /// Maps a body-part key to inspection text for Inspect. It is always built together with
    /// palpateData, so both come from the same set, and its head entry includes pupilSize.
    /// </summary>
    private Dictionary<string,string> inspectData = new Dictionary<string,string>();
    /// <summary>
    /// Trace and report strings keyed by rhythm or lead name, read through GetECGData. Every rhythm
    /// method overwrites the shared lead and report keys (LeadI, V1, PR, Interpretation1 and so
    /// on), so those keys describe whichever rhythm was set last.
    /// </summary>
    private Dictionary<string,string> ecgData = new Dictionary<string,string>();
    /// <summary>
    /// Holds "unconscious" or "conscious", fixed in InitializeScenario by the rolled glucose.
    /// EvaluateScenario reads it to decide which summary findings apply.
    /// </summary>
    private string scenarioType;
    /// <summary>
    /// Set when ETT rolls a failure. EvaluateScenario grades a cric as not indicated unless this is
    /// true.
    /// </summary>
    private bool ettFailed;
    /// <summary>
    /// Whole kilograms from 70 to 89. The drug thresholds in CalculateHeartRate,
    /// CalculateBloodPressure, CalculateLOC and CalculatePain scale with it.
    /// </summary>
    private float weight;
    /// <summary>
    /// Respiratory-rate baseline, mirrored into patientData and phys. CheckGlucose and
    /// CalculateParalyzed change it.
    /// </summary>
    private float respRate;
    /// <summary>
    /// Holds the resting respiratory rate while a paralytic is active, so CalculateParalyzed can
    /// restore it when the paralysis ends.
    /// </summary>
    private float paralysisRespRate;
    /// <summary>
    /// Heart-rate baseline, mirrored into patientData. GradualHeartRate lowers it, and the sinus
    /// and junctional interpretations read this field rather than phys.heartRate.
    /// </summary>
    private int heartRate;
    private float spo2;
    private int etco2;
    /// <summary>
    /// Extra end-tidal rise that GetETCO2 adds when the patient has stopped breathing and no
    /// advanced airway is in place.
    /// </summary>
    private int etco2Factor;
    /// <summary>
    /// Gate for Vagal: a carotid massage starts only while this is true. CarotidMassage sets it
    /// back to true once the effect has fully worn off.
    /// </summary>
    private bool vagalEffective;
    private float temperature;
    /// <summary>
    /// Initial blood glucose rolled in InitializeScenario. Later changes live in phys.glucose,
    /// which dextrose and glucagon raise through MedicationGiven.
    /// </summary>
    private float glucose;
    private int bpSystolic;
    private int bpDiastolic;
    /// <summary>
    /// Systolic minus diastolic. CalculateBloodPressure derives each tick's diastolic by
    /// subtracting phys.pulsePressure from the computed systolic.
    /// </summary>
    private int pulsePressure;
    /// <summary>
    /// Inspiration and expiration timing, copied into phys during setup. Nothing in this class
    /// changes them afterward.
    /// </summary>
    public float iTime = 1f;
    public float eTime = 1f;
    /// <summary>
    /// Scenario-side record of the rhythm name. Each rhythm method sets it and then copies it into
    /// phys.currentRhythm, which is what CalculateHeartRate and the grader's vital-sign snapshots
    /// read.
    /// </summary>
    public string currentRhythm = "NSR";
    /// <summary>
    /// Scenario baseline for each pulse site. CalculateBloodPressure copies these back into phys
    /// whenever the systolic pressure allows, so a site lost to low pressure returns to this value
    /// once the pressure recovers.
    /// </summary>
    public bool pulsePresent_Neck { get; set; } = true;
    public bool pulsePresent_WristLeft { get; set; } = true;
    public bool pulsePresent_WristRight { get; set; } = true;
    public bool pulsePresent_LegUpperLeft { get; set; } = true;
    public bool pulsePresent_LegUpperRight { get; set; } = true;
    public bool pulsePresent_FootLeft { get; set; } = true;
    public bool pulsePresent_FootRight { get; set; } = true;
    /// <summary>
    /// CalculateLOC reads this field through GetLOC as a ratchet. While it holds "Alert", the
    /// computed level stands. "Pain" or "Verbal" stop the patient from rising above that level, and
    /// "Unresponsive" pins the patient there. Only ROSC changes it in this class.
    /// </summary>
    public string LOC = "Alert";
    public int painScale;
    public int nausea;
    public bool soiledAirway;
    public int sedationLevel;
    /// <summary>
    /// Sedation-level thresholds stored into patientData. In CalculateLOC, reaching
    /// dissociationSedation lowers LOC to Pain and reaching fullSedation makes the patient
    /// Unresponsive.
    /// </summary>
    public float dissociationSedation = 4f;
    public float fullSedation = 9f;
    /// <summary>
    /// Multipliers stored into patientData and read by CalculatePain, CalculateNausea and
    /// CalculateOxygenSaturation. Changing them here only matters before InitializeScenario copies
    /// them.
    /// </summary>
    public float painMedEffectiveness = 3f;
    public float painMedNausea = 1f;
    public float oxygenEffectiveness = 1f;
    public float antiemeticEffectiveness = 5f;
    /// <summary>
    /// Systolic points gained per unit of phys.ivFluid in CalculateBloodPressure, capped at 25.
    /// With 0.02, an ivFluid of 500 adds 10.
    /// </summary>
    public float fluidFactor = .02f;
    /// <summary>
    /// Oxygen reserve values copied into phys during setup. CalculateOxygenSaturation subtracts
    /// oxygenReserveFactor each tick (half during 30:2 CPR). RhythmTimer advances an arrest rhythm
    /// only when phys.oxygenReserve is exactly 0.
    /// </summary>
    public int oxygenReserveFactor = 2;
    public int oxygenReserve = 10;
    public int maxOxygenReserve = 120;
    /// <summary>
    /// Per-zone lung sound names copied into phys.lungSounds. All eight are normal in this
    /// scenario.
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
    /// The rolled allergen. It is checked against shellfish when choosing the oral-intake answer,
    /// and reused when CheckGlucose rebuilds the allergy answer after recovery.
    /// </summary>
    private string allergy;
    /// <summary>
    /// Glucose at or below this makes CalculateLOC return Unresponsive. It is rolled between 1.2
    /// and 1.9 and stored in patientData as lowGlucoseLevel.
    /// </summary>
    private float lowGlugoseLevel;
    /// <summary>
    /// Glucose above this completes recovery in CheckGlucose (stage 1 to stage 2). It is rolled
    /// between 3.5 and 4.
    /// </summary>
    private float normalGlucoseLevel;
    /// <summary>
    /// Rolled between 2 and 7. An adenosine dose above it briefly forces asystole in the Adenosine
    /// coroutine.
    /// </summary>
    public float adenosineThreshold;
    /// <summary>
    /// Infusion names PumpMedication has already reported, so each infusion type raises its start
    /// event only once.
    /// </summary>
    private List<string> infusionsList = new List<string>();
    public int oxygenSatUnresponsive;
    /// <summary>
    /// Dispatch text built at the end of InitializeScenario and returned by GetDispatch. Its
    /// wording depends on which variant was chosen.
    /// </summary>
    public string dispatchInfo;
    /// <summary>
    /// A minutes value, kept as a string, that is inserted into the symptom-onset answers.
    /// </summary>
    private string timeAgo;
    /// <summary>
    /// Failure threshold for IV: a site succeeds when a 0–99 roll exceeds it, or exceeds half of it
    /// at the neck.
    /// </summary>
    private int ivDifficulty;
    /// <summary>
    /// The question_* fields hold the on-screen answer text. The voice_* fields hold the matching
    /// pipe-separated phrase tokens, the same format CalculateNausea passes to patientVoice.Speak.
    /// Question and QuestionVoice return them, and the setup branches and the recovery step rewrite
    /// them in pairs.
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
    /// Recovery stage used by CheckGlucose: 0 below the first glucose threshold, 1 after it, 2 once
    /// glucose is normal. The unconscious variant starts at the default 0 and the conscious variant
    /// starts at 1.
    /// </summary>
    private int glucoseThresholdMet;
    /// <summary>
    /// Pupil diameter in mm, from 2 to 4, written into the head inspection text of every exam set.
    /// </summary>
    private int pupilSize;

    /// <summary>
    /// Runs before InitializeScenario is called. phys must be on the same GameObject. A
    /// LifePakApplied must already exist in the scene, because FindObjectOfType returns null
    /// otherwise and the later thirdDegreeBlock writes need the object.
    /// </summary>
    private void Awake()
    {
        phys = GetComponent<Physiology>();
        lifepak = FindObjectOfType<LifePakApplied>();
    }

    /// <summary>
    /// Rolls the whole patient and publishes it into phys. The order of steps matters. patientAge
    /// goes into patientData before the dispatch text reads it back. heartRate is rolled before the
    /// ECG interpretation picks its wording. glucose is rolled before the final branch that splits
    /// the unconscious and conscious variants. The conscious branch replaces most of the history
    /// answers set earlier with confused replies.
    /// </summary>
    public void InitializeScenario(){
        phys.scenarioName = "EndocrineHypoglycemia";
        // Fetched here rather than in Awake, so the IScene component must be on this GameObject by
        // the time the scenario starts.
        sceneScript = (IScene) GetComponent(typeof(IScene));
        string[] allergy_array = {"penicillin","bees","morphine","aspirin","ibuprofen","peanuts","shellfish","sulfa drugs"};
        // The integer Random.Range excludes its upper bound, so this index runs from 0 to 7.
        int random_allergy = UnityEngine.Random.Range(0,allergy_array.Length);
        if(random_allergy == allergy_array.Length){
            voice_Allergies = "no";
            question_Allergies = "No";
            allergy = null;
        }else{
            // The voice form puts a pipe between the fixed phrase and the allergen so each is a
            // separate token. The question form is plain text.
            voice_Allergies = "I am allergic to|"+ allergy_array[random_allergy];
            question_Allergies = "I am allergic to "+ allergy_array[random_allergy];
            allergy = allergy_array[random_allergy];
        }

        // Passing true asks IScene for the voice token form and false for the display form. Every
        // answer taken from sceneScript follows this pattern.
        voice_Location = sceneScript.VoiceLocation(true);
        question_Location = sceneScript.VoiceLocation(false);
        voice_DoingStart = sceneScript.VoiceDoingStart(true);
        question_DoingStart = sceneScript.VoiceDoingStart(false);
        
        // From here on random_allergy is reused as a general scratch roll, and its value has
        // nothing to do with the allergy.
        string[] timeAgo_array = {"5","10","15","20","30","40"};
        random_allergy = UnityEngine.Random.Range(0,timeAgo_array.Length);
        timeAgo = timeAgo_array[random_allergy];
        
        // Age from 40 to 59 (integer range). The dispatch text and both HowOld answers read it
        // back from patientData.
        phys.patientData.Add("patientAge",UnityEngine.Random.Range(40,60));
        // Six equally likely oral-intake answers, numbered 0 to 5. The last one uses chicken
        // instead of lobster when the rolled allergy is shellfish.
        random_allergy = UnityEngine.Random.Range(0,6);
        if(random_allergy == 0){
            voice_OralIntake = "I drank|coffee|1|hour|ago";
            question_OralIntake = "I drank coffee 1 hour ago";
        }else if(random_allergy == 1){
            voice_OralIntake = "I drank|juice|30|minutes|ago";
            question_OralIntake = "I drank juice 30 minutes ago";
        }else if(random_allergy == 2){
            voice_OralIntake = "I drank|water|40|5|minutes|ago";
            question_OralIntake = "I drank water 45 minutes ago";
        }else if(random_allergy == 3){
            voice_OralIntake = "I ate|salad|1|hour|ago";
            question_OralIntake = "I ate salad 1 hour ago";
        }else if(random_allergy == 4){
            voice_OralIntake = "I ate|candy|3|hours|ago";
            question_OralIntake = "I ate candy 3 hours ago";
        }else{
            if(allergy != "shellfish"){
            voice_OralIntake = "I ate|lobster|6|hours|ago";
            question_OralIntake = "I ate lobster 6 hours ago";
            }else{
                voice_OralIntake = "I ate|chicken|6|hours|ago";
                question_OralIntake = "I ate chicken 6 hours ago";
            }
        }

        random_allergy = UnityEngine.Random.Range(0,100);
        if(random_allergy > 30){
            voice_MedicalConditions = "I have|Type I|diabetes";
            question_MedicalConditions = "I have Type I diabetes";
        voice_Medications = "I take|insulin";
        question_Medications = "I take insulin";
        }else{
            voice_MedicalConditions = "I have|Type II|diabetes";
            question_MedicalConditions = "I have Type II diabetes";
        voice_Medications = "I take|insulin";
        question_Medications = "I take insulin";
        }
        pupilSize = UnityEngine.Random.Range(2,5);

        // Coin flip between two exam sets. A roll of 1 gives pale, cool, clammy skin everywhere. A
        // roll of 0 gives the unremarkable findings that are also used after recovery.
        random_allergy = UnityEngine.Random.Range(0,2);

        if(random_allergy == 1){
            palpateData = new Dictionary<string, string>(){
            {"male_head","Skin cool to touch, no signs of trauma"},
            {"male_neck","Skin cool to touch, no signs of trauma"},
            {"male_chest","Skin cool to touch, no signs of trauma"},
            {"male_back","Skin cool to touch, no signs of trauma"},
            {"male_shoulder_left","Skin cool to touch, no signs of trauma"},
            {"male_shoulder_right","Skin cool to touch, no signs of trauma"},
            {"male_spine","Skin cool to touch, abdomen soft, no distension noted"},
            {"male_leg_upper_left","Skin cool to touch, no signs of trauma"},
            {"male_leg_upper_right","Skin cool to touch, no signs of trauma"},
            {"male_pelvis","Skin cool to touch, no signs of trauma, pelvis stable"},
            {"male_leg_mid_left","Skin cool to touch, no signs of trauma"},
            {"male_leg_mid_right","Skin cool to touch, no signs of trauma"},
            {"male_leg_lower_left","Skin cool to touch, no signs of peripheral edema"},
            {"male_leg_lower_right","Skin cool to touch, no signs of peripheral edema"},
            {"male_foot_left","Skin cool to touch, no signs of peripheral edema"},
            {"male_foot_right","Skin cool to touch, no signs of peripheral edema"},
            {"male_arm_lower_left","Skin cool to touch, no signs of trauma"},
            {"male_arm_lower_right","Skin cool to touch, no signs of trauma"},
            {"male_arm_upper_left","Skin cool to touch, no signs of trauma"},
            {"male_arm_upper_right","Skin cool to touch, no signs of trauma"},
            {"male_hand_left","Skin cool to touch, no signs of trauma"},
            {"male_hand_right","Skin cool to touch, no signs of trauma"}
            };
            // The clammy inspection set. Only the head entry varies, because it carries the pupil
            // size.
            inspectData = new Dictionary<string, string>(){
            {"male_head","Skin condition: Pale, cool, clammy. Pupils "+pupilSize+"mm"},
            {"male_neck","Skin condition: Pale, cool, clammy. Trachea midline, no JVD"},
            {"male_chest","Skin condition: Pale, cool, clammy"},
            {"male_back","Skin condition: Pale, cool, clammy"},
            {"male_shoulder_left","Skin condition: Pale, cool, clammy"},
            {"male_shoulder_right","Skin condition: Pale, cool, clammy"},
            {"male_spine","Skin condition: Pale, cool, clammy"},
            {"male_leg_upper_left","Skin condition: Pale, cool, clammy"},
            {"male_leg_upper_right","Skin condition: Pale, cool, clammy"},
            {"male_pelvis","Unremarkable, no priapism"},
            {"male_leg_mid_left","Skin condition: Pale, cool, clammy"},
            {"male_leg_mid_right","Skin condition: Pale, cool, clammy"},
            {"male_leg_lower_left","Skin condition: Pale, cool, clammy, no signs of peripheral edema"},
            {"male_leg_lower_right","Skin condition: Pale, cool, clammy, no signs of peripheral edema"},
            {"male_foot_left","Skin condition: Pale, cool, clammy, no signs of peripheral edema"},
            {"male_foot_right","Skin condition: Pale, cool, clammy, no signs of peripheral edema"},
            {"male_arm_lower_left","Skin condition: Pale, cool, clammy"},
            {"male_arm_lower_right","Skin condition: Pale, cool, clammy"},
            {"male_arm_upper_left","Skin condition: Pale, cool, clammy"},
            {"male_arm_upper_right","Skin condition: Pale, cool, clammy"},
            {"male_hand_left","Skin condition: Pale, cool, clammy"},
            {"male_hand_right","Skin condition: Pale, cool, clammy"}
            };
        }else{
            // The unremarkable palpation set. CheckGlucose rebuilds almost the same text after
            // recovery.
            palpateData = new Dictionary<string, string>(){
            {"male_head","No signs of trauma"},
            {"male_neck","No signs of trauma, trachea midline, no JVD"},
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
            inspectData = new Dictionary<string, string>(){
            {"male_head","Unremarkable. Pupils "+pupilSize+"mm"},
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
            {"male_hand_right","Unremarkable"}
            };
        }

        // A value from 2 to 29. At 20, an IV succeeds on rolls 21 to 99, about 79 percent per
        // attempt.
        ivDifficulty = UnityEngine.Random.Range(2,30);

        // Rounds to one decimal by scaling by 10. For example, 36.87 becomes 368.7, rounds to 369,
        // and divides back to 36.9.
        temperature = Mathf.Round(UnityEngine.Random.Range(36.2f,37.9f)*10)/10;
        // Glucose from 1.0 to 3.5 at one decimal. A value below 2.0 selects the unconscious
        // variant further down.
        glucose = Mathf.Round(UnityEngine.Random.Range(1f,3.5f)*10)/10;
        // The integer overload is used, so weight is a whole number from 70 to 89.
        weight = UnityEngine.Random.Range(70,90);
        lowGlugoseLevel = UnityEngine.Random.Range(1.2f,1.9f);
        normalGlucoseLevel = UnityEngine.Random.Range(3.5f,4f);
        phys.weight = weight;
        // Appearance indices from IScene. Each call to GetClothing is a separate pick.
        phys.intShirt = sceneScript.GetClothing();
        phys.intPants = sceneScript.GetClothing();
        phys.intShoes = sceneScript.GetClothing();
        // Index 1 is not in this list. Range(0,9) picks a position from 0 to 8, so every listed
        // value can be chosen.
        int[] hair = { 0, 2, 3, 4, 5, 6, 7, 8, 9};
        int randomNumber = UnityEngine.Random.Range(0,9);
        int chosenHair = hair[randomNumber];
        phys.intHair = chosenHair;
        randomNumber = UnityEngine.Random.Range(0,6);
        // Skin indices from 4 to 9 only.
        int[] skin = {4,5,6,7,8,9};
        phys.intSkin = skin[randomNumber];
        
        adenosineThreshold = UnityEngine.Random.Range(2f,7f);

        // SpO2 from 94 to 98. CalculateOxygenSaturation restores this field into patientData each
        // tick when no BVM is in use.
        spo2 = UnityEngine.Random.Range(94,99);
        // End-tidal baseline from 35 to 44, which GetETCO2 adjusts for respiratory rate. The
        // etco2Factor of 23 to 42 is added only when breathing has stopped.
        etco2 = UnityEngine.Random.Range(35,45);
        etco2Factor = UnityEngine.Random.Range(23,43);
        painScale = 0;

        // Heart rate from 100 to 139, so the first ECG interpretation reads tachycardia unless the
        // roll is exactly 100.
        heartRate = UnityEngine.Random.Range(100,140);
        respRate = UnityEngine.Random.Range(16,26);
        bpSystolic = UnityEngine.Random.Range(90,110);
        // Pulse pressure is a third to a quarter of systolic. For example, systolic 100 divided by
        // 3.5 gives 28.57, which rounds to 29, so diastolic is 71.
        pulsePressure = Mathf.RoundToInt(bpSystolic/UnityEngine.Random.Range(3f,4f));
        bpDiastolic = bpSystolic - pulsePressure;
        // From here to the lung volumes, the rolled state is copied into phys. The Calculate*
        // methods later derive the displayed vitals from these values.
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
        // A random 70 to 99, stored on phys for pacing. This class does not read it back.
        phys.pacingThreshold = UnityEngine.Random.Range(70,100);
        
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

        // Baselines the Calculate* methods start from on every tick. Drug, device and vagal
        // effects are mostly layered on top each tick without being written back, so they don't
        // build up over time. CalculateOxygenSaturation is the exception: it raises the spo2 entry
        // itself while a BVM is used.
        phys.patientData.Add("heartRate",heartRate);
        phys.patientData.Add("respRate",respRate);
        phys.patientData.Add("spo2",spo2);
        phys.patientData.Add("etco2",etco2);
        phys.patientData.Add("glucose",glucose);
        phys.patientData.Add("bpSystolic",bpSystolic);
        phys.patientData.Add("bpDiastolic",bpDiastolic);
        phys.patientData.Add("painScale",painScale);
        // Sedation thresholds and effectiveness factors read by CalculateLOC and CalculatePain.
        phys.patientData.Add("dissociationSedation",dissociationSedation);
        phys.patientData.Add("fullSedation",fullSedation);
        phys.patientData.Add("painMedEffectiveness",painMedEffectiveness);
        phys.patientData.Add("oxygenEffectiveness",oxygenEffectiveness);
        // The most pain relief nitro spray can give in CalculatePain.
        phys.patientData.Add("nitroRelief",4);
        phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);
        phys.patientData.Add("nausea",nausea);
        phys.patientData.Add("painMedNausea",painMedNausea);
        phys.patientData.Add("antiemeticEffectiveness",antiemeticEffectiveness);
        // Stored under the lowercase key "fluidfactor", which is the spelling
        // CalculateBloodPressure reads.
        phys.patientData.Add("fluidfactor",fluidFactor);
        phys.patientData.Add("breathEffectiveness",10);
        phys.patientData.Add("bvmEffectiveness",10);
        // In CalculateLOC, SpO2 at or below 82 makes the patient Unresponsive.
        phys.patientData.Add("oxygenSatUnresponsive",82);
        phys.patientData.Add("spo2TachycardiaFactor",1);
        phys.patientData.Add("oxygenReserveLimit",UnityEngine.Random.Range(1,40));
        phys.patientData.Add("spo2Strength",UnityEngine.Random.Range(70,99));
        // CarotidMassage ramps these two entries up and back down to 0. CalculateHeartRate and
        // CalculateBloodPressure subtract them on every tick.
        phys.patientData.Add("vagalBPDrop",0);
        phys.patientData.Add("vagalPulseDrop",0);
        phys.patientData.Add("peepMultiplier",0);
        // ETT depth limit. CalculateEndTidal halves the end-tidal reading once the tube depth
        // reaches maxTubeDepth.
        phys.patientData.Add("maxTubeDepth",25);
        phys.patientData.Add("minTubeDepth",21);
        // In CalculateLOC, systolic at or below 74 leaves the patient responding only to pain, and
        // at or below 60 makes the patient unresponsive.
        phys.patientData.Add("BPPain",74);
        phys.patientData.Add("BPUnresponsive",60);
        phys.patientData["svtLimit"] = 200;

        // Keys name the lung zone and the breath phase. Values come from the public fields above.
        phys.lungSounds.Add("upper_left_inspiration",upper_left_inspiration);
        phys.lungSounds.Add("upper_right_inspiration",upper_right_inspiration);
        phys.lungSounds.Add("lower_left_inspiration",lower_left_inspiration);
        phys.lungSounds.Add("lower_right_inspiration",lower_right_inspiration);
        phys.lungSounds.Add("upper_left_expiration",upper_left_expiration);
        phys.lungSounds.Add("upper_right_expiration",upper_right_expiration);
        phys.lungSounds.Add("lower_left_expiration",lower_left_expiration);
        phys.lungSounds.Add("lower_right_expiration",lower_right_expiration);
        
        // Every region starts at 100.
        phys.lungVolume["lungUpperLeft"] = 100f;
        phys.lungVolume["lungUpperRight"] = 100f;
        phys.lungVolume["lungLowerLeft"] = 100f;
        phys.lungVolume["lungLowerRight"] = 100f;
        phys.lungVolume["heart"] = 100f;
        phys.lungVolume["stomach"] = 100f;

        //ECG SETUP
        ecgData["NSR"] = "0.000,0.030,0.042,0.042,0.015,-0.016,-0.030,-0.041,-0.075,0.575QRS,0.471,0.023,0.027,0.031,0.044,0.074,0.124,0.185,0.235,0.266,0.295,0.277,0.183,0.075,0.055";
        // Each trace is a comma-separated list of samples. In these rhythm-named entries one
        // sample carries a QRS suffix, while the per-lead entries set below have no marker.
        ecgData["SinusTach"] = "-0.05,-0.102,-0.075,0.007,0.025,-0.043,-0.115,-0.135,-0.46,0.958QRS,0.882,-0.107,-0.212,-0.17,-0.03,0.065,0.075,0.068,-0.028,-0.052";
        ecgData["Shock"] = "0.00,0.00,2.00,2.00,2.00,2.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00";
        ecgData["Agonal"] = "0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.04,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,0.00,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04,-0.04";
        ecgData["AFlutter"] = "0.065,0.075,0.068,-0.028";
        ecgData["PacedBeat"] = "1.5,-1.5,0,-0.037,-0.327,-0.614,-0.752,-0.568,-0.344,-0.136,0.080QRS,0.111,0.131,0.164,0.217,0.273,0.326,0.461,0.498,0.489,0.474,0.399,0.309,0.235,0.162,0.098,0.036,0.018,0.029,0.041,0.033,0.023,-0.003,-0.025,-0.031,-0.031";
        ecgData["cpr"] = "0.034,0.069,0.103,0.143,0.184,0.252,0.340,0.433,0.495,0.535,0.565,0.578,0.591,0.604,0.617,0.630QRS,0.641,0.647,0.641,0.631,0.620,0.590,0.560,0.510,0.280,0.137,0.015,-0.057";
        ecgData["Asystole"] = "0.00,0.00,0.00";

        // The scenario starts without third-degree block on the monitor, which is also what every
        // arrest and sinus rhythm method below sets.
        lifepak.thirdDegreeBlock = false;
        // The NSR entry is repeated here, followed by the twelve lead traces and the report
        // fields. NSR rebuilds exactly this block later.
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
        // The interpretation follows the rolled heart rate: 60 or below reads bradycardia, 61 to
        // 100 reads normal, and above 100 reads tachycardia.
        if (heartRate <= 60){ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus bradycardia\n";}
        else if (heartRate <= 100){ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";}
        else if (heartRate > 100){ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus tachycardia\n";}

        // The second interpretation line is empty for this rhythm. Every rhythm method sets it, so
        // text from an earlier rhythm never remains.
        ecgData["Interpretation2"] = "";
        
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

        // Glucose below 2.0 gives the unconscious variant: a hot ALS dispatch, and lucid answers
        // for when the patient can talk. Glucose of 2.0 or above gives the conscious variant: a
        // cold BLS dispatch, confused answers and recovery stage 1.
        if(glucose < 2f){
            scenarioType = "unconscious";
            phys.patientData.Add("initialPosition",1f);
            // The dispatch text joins the IScene address fields with the age read back from
            // patientData, so patientAge must already be stored.
            dispatchInfo = "Location: "+sceneScript.dispatchLocation+"\nType: UNCONSCIOUS / FAINTING - NOT EFFECTIVE BREATHING\nSubtype: ALS-HOT\nXStreet1: "+sceneScript.xStreet1+"\nXStreet2: "+sceneScript.xStreet2+"\nAssigned Units: 1\n\n"+phys.patientData["patientAge"]+"-year-old, Male, Not Conscious, Breathing IS Effective\nPatient is NOT ALERT\nPatient BREATHING NORMALLY\nUnknown extent of injuries";
            voice_Symptoms = "I feel|dizzy";
            voice_WhatHappened = "I|had|low|blood sugar";
            voice_SymptomsStart = "about|"+timeAgo+"|minutes|ago";
            voice_Location = sceneScript.VoiceLocation(true);
            voice_Person = "my|name is|Greg";
            voice_PainStart = "I have|no|pain";
            voice_BetterWorse = "nothing";
            voice_Radiate = "no";
            voice_DescribePain = "I have|no|pain";
            // The answer to the time question is today's weekday name from the system clock, for
            // example "Tuesday".
            voice_Time = DateTime.Now.DayOfWeek.ToString();
            
            question_Symptoms = "I feel dizzy";
            question_WhatHappened = "I had low blood sugar";
            question_SymptomsStart = "About "+timeAgo+" minutes ago";
            question_Location = sceneScript.VoiceLocation(false);
            question_Person = "My name is Greg";
            question_PainStart = "I have no pain";
            question_BetterWorse = "Nothing";
            question_Radiate = "No";
            question_DescribePain = "I have no pain";
            question_Time = DateTime.Now.DayOfWeek.ToString();
        }else{
            scenarioType = "conscious";
            // Starting at stage 1 skips the first CheckGlucose transition. The conscious patient
            // never plays the wake-up animation and recovers fully once glucose exceeds
            // normalGlucoseLevel.
            glucoseThresholdMet = 1;
            phys.patientData.Add("initialPosition",2f);
            dispatchInfo = "Location: "+sceneScript.dispatchLocation+"\nType: WEAKNESS - DIABETIC PROBLEMS\nSubtype: BLS-COLD\nXStreet1: "+sceneScript.xStreet1+"\nXStreet2: "+sceneScript.xStreet2+"\nAssigned Units: 1\n\n"+phys.patientData["patientAge"]+"-year-old, Male, Conscious, Breathing\nPatient is alert\nPatient breathing normally\nBehaving normally now";
            // Coin flip between dizzy and weak for the symptom answer. This is the only history
            // answer in the conscious branch that gives real information.
            if(UnityEngine.Random.Range(0,2) == 1){
                voice_Symptoms = "dizzy";
                question_Symptoms = "Dizzy";
            }else{
                voice_Symptoms = "weak";
                question_Symptoms = "Weak";
            }
            
            // Confused answers that replace the ones rolled earlier. CheckGlucose's stage-2 block
            // restores lucid answers: it re-rolls location and activity from IScene and uses fixed
            // text for oral intake and medical conditions.
            voice_WhatHappened = "I|*|uhh";
            voice_SymptomsStart = "I|*|don't know";

            voice_Medications = "umm";
            voice_MedicalConditions = "yes"; 
            voice_Allergies = "uhh|*/|allergies";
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
            question_Allergies = "Uhh.. Allergies...";
            question_OralIntake = "Uhh..";
            question_Location = "Umm...";
            question_Person = "I...";
            question_DoingStart = "I... Uhh";
            question_PainStart = "Uhh...";
            question_BetterWorse = "Nothing";
            question_Radiate = "No";
            question_DescribePain = "Pain, uhh..";
            question_Time = "...";
        }
    }

    /// <summary>
    /// A direct dictionary lookup. A rhythm or lead key that hasn't been written yet throws
    /// KeyNotFoundException, so callers rely on InitializeScenario or a rhythm method having filled
    /// it.
    /// </summary>
    public string GetECGData(string ecgRhythm){return ecgData[ecgRhythm];}
    /// <summary>
    /// Returns this component's LOC field, not phys.LOC. CalculateLOC uses it as a ratchet.
    /// </summary>
    public string GetLOC(){return LOC;}
    
    public string GetDispatch(){return dispatchInfo;}

    /// <summary>
    /// Returns an end-tidal target for CalculateEndTidal, based on the etco2 baseline and
    /// phys.actualRespRate and clamped to 2–100. Without an ETT or i-gel: 10–20 breaths keeps the
    /// baseline, each breath below 10 adds 2, each breath above 20 subtracts 1, and apnea adds
    /// etco2Factor. With an advanced airway the reference point is a rate of exactly 10 instead of
    /// a band.
    /// </summary>
    public float GetETCO2(){
        float curEtco2 = 0f;

        if(!phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("igel")){
            // With a baseline of 40: rate 6 gives 40 + 4×2 = 48, rate 26 gives 40 − 6 = 34, and
            // rate 0 with etco2Factor 30 gives 70.
            if(phys.actualRespRate >= 10 && phys.actualRespRate <= 20){
                curEtco2 = etco2;
            }else if(phys.actualRespRate < 10 && phys.actualRespRate >= 8){
                curEtco2 = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2),2,100);
            }else if(phys.actualRespRate < 8 && phys.actualRespRate != 0){
                curEtco2 = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2),2,100);
            }else if(phys.actualRespRate > 20){
                curEtco2 = Mathf.Clamp(etco2 - (Mathf.Abs(phys.actualRespRate - 20)),2,100);
            }else if(phys.actualRespRate == 0){
                curEtco2 = Mathf.Clamp(etco2 + etco2Factor,2,100);
            }
            return curEtco2;
        }else{
            // With an airway and a baseline of 40: rate 14 gives 36, rate 7 gives 46, and rate 0
            // falls in the below-10 branch, giving 60.
            if(phys.actualRespRate == 10){
                return etco2;
            }else if(phys.actualRespRate < 10){
                return Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2),2,100);
            }else if(phys.actualRespRate > 10){
                return Mathf.Clamp(etco2 - (Mathf.Abs(phys.actualRespRate - 10)),2,100);
            }else{
                return 0f;
            }
        }
    }

    /// <summary>
    /// Returns the display text for a history question by key. Unknown keys return null, so callers
    /// must handle a missing answer. Answers reflect whichever branch last wrote the question_*
    /// fields.
    /// </summary>
    public string Question(string theQuestion){
        if(theQuestion == "WhatHappened"){return question_WhatHappened;}
        if(theQuestion == "Symptoms"){return question_Symptoms;}
        if(theQuestion == "SymptomsStart"){return question_SymptomsStart;}
        if(theQuestion == "Allergies"){return question_Allergies;}
        if(theQuestion == "Medications"){return question_Medications;}
        if(theQuestion == "MedicalConditions"){return question_MedicalConditions;}
        if(theQuestion == "OralIntake"){return question_OralIntake;}
        if(theQuestion == "Location"){return question_Location;}
        if(theQuestion == "Person"){return question_Person;}
        if(theQuestion == "Time"){return question_Time;}
        if(theQuestion == "DoingStart"){return question_DoingStart;}
        if(theQuestion == "PainStart"){return question_PainStart;}
        if(theQuestion == "BetterWorse"){return question_BetterWorse;}
        if(theQuestion == "Radiate"){return question_Radiate;}
        if(theQuestion == "DescribePain"){return question_DescribePain;}
        if(theQuestion == "Weigh"){
            string unit = weight.ToString();
            string space1 = "";
            string space2 = "";
            if(unit.Length == 3){
                string tens = "";
                if(unit.Substring(2,1) != "0" && unit.Substring(1,1) != "1"){space1 = "|"+unit.Substring(2,1);}
                if(unit.Substring(1,1) != "0" && unit.Substring(1,1) != "1"){tens = "|"+unit.Substring(1,1)+"0";}
                else if(unit.Substring(1,1) == "1"){tens = "|"+unit.Substring(1,2);}
                space2 = unit.Substring(0,1)+"|hundred"+tens+space1;
            }else if(unit.Length == 2){
                if(unit.Substring(1,1) != "0"){space1 = "|"+unit.Substring(1,1);}
                space2 = unit.Substring(0,1)+"0"+space1;
            }else if(unit.Length == 1){
                space2 = unit;
            }
            return "I weigh "+weight;
        }
        if(theQuestion == "HowOld"){return "I am "+phys.patientData["patientAge"]+" years old";}
        return null;
    }

    /// <summary>
    /// Voice counterpart of Question. It takes the same keys and returns pipe-separated tokens, or
    /// null for an unknown key. Weigh and HowOld are built digit by digit, so numbers are spoken as
    /// tens and units.
    /// </summary>
    public string QuestionVoice(string theQuestion){
        if(theQuestion == "WhatHappened"){return voice_WhatHappened;}
        if(theQuestion == "Symptoms"){return voice_Symptoms;}
        if(theQuestion == "SymptomsStart"){return voice_SymptomsStart;}
        if(theQuestion == "Allergies"){return voice_Allergies;}
        if(theQuestion == "Medications"){return voice_Medications;}
        if(theQuestion == "MedicalConditions"){return voice_MedicalConditions;}
        if(theQuestion == "OralIntake"){return voice_OralIntake;}
        if(theQuestion == "Location"){return voice_Location;}
        if(theQuestion == "Person"){return voice_Person;}
        if(theQuestion == "Time"){return voice_Time;}
        if(theQuestion == "DoingStart"){return voice_DoingStart;}
        if(theQuestion == "PainStart"){return voice_PainStart;}
        if(theQuestion == "BetterWorse"){return voice_BetterWorse;}
        if(theQuestion == "Radiate"){return voice_Radiate;}
        if(theQuestion == "DescribePain"){return voice_DescribePain;}
        // Splits the weight string into spoken tokens. Two digits: 82 gives "80|2" and 80 gives
        // "80". Three digits: 125 gives "1|hundred|20|5", 115 gives "1|hundred|15", and 105 gives
        // "1|hundred|5". Weights here are 70 to 89, so only the two-digit path runs in this
        // scenario.
        if(theQuestion == "Weigh"){
            string weigh_answer = "";
            string unit = weight.ToString();
            string space1 = "";
            if(unit.Length == 3){
                string tens = "";
                // The units digit is skipped when the tens digit is 1, because the teens case
                // below takes both digits together.
                if(unit.Substring(2,1) != "0" && unit.Substring(1,1) != "1"){space1 = "|"+unit.Substring(2,1);}
                if(unit.Substring(1,1) != "0" && unit.Substring(1,1) != "1"){tens = "|"+unit.Substring(1,1)+"0";}
                else if(unit.Substring(1,1) == "1"){tens = "|"+unit.Substring(1,2);}
                weigh_answer = unit.Substring(0,1)+"|hundred"+tens+space1;
            }else if(unit.Length == 2){
                if(unit.Substring(1,1) != "0"){space1 = "|"+unit.Substring(1,1);}
                weigh_answer = unit.Substring(0,1)+"0"+space1;
            }else if(unit.Length == 1){
                weigh_answer = unit;
            }
            // For example, weight 82 gives "I|weigh|80|2|kilograms".
            return "I|weigh|"+weigh_answer+"|kilograms";
        }
        // The same two-digit split is used for age: 47 gives "I|am|40|7|years|old" and 50 gives
        // "I|am|50|years|old".
        if(theQuestion == "HowOld"){
            string howOld_answer = "";
            string unit = phys.patientData["patientAge"].ToString();
            string space1 = "";
            if(unit.Length == 2){
                    if(unit.Substring(1,1) != "0"){space1 = "|"+unit.Substring(1,1);}
                    howOld_answer = unit.Substring(0,1)+"0"+space1;
                }else if(unit.Length == 1){
                    howOld_answer = unit;
                }
            return "I|am|"+howOld_answer+"|years|old";
        }
        return null;
    }

    /// <summary>
    /// One simulation step, skipped entirely while Time.timeScale is 0. Heart rate goes first,
    /// because CalculateRespRate and CalculateBloodPressure zero their outputs when phys.heartRate
    /// is 0. CalculateLOC runs after blood pressure and saturation because it reads both.
    /// CheckGlucose runs last, and any baseline changes it makes take effect on the next step.
    /// </summary>
    public void SimulatePhysiology(){
        if(Time.timeScale != 0){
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
            CheckGlucose();
        }
    }

    /// <summary>
    /// Lowers the heart-rate baseline toward a target in random steps. Every 4 to 9 seconds it
    /// subtracts 0 to 8. When the next step would reach or pass the target, it sets the target and
    /// ends. If the baseline is already at or below the target, the first step sets it to the
    /// target. For example, 120 with steps of 8 toward 80 goes 112, 104, 96, 88, then snaps to 80.
    /// </summary>
    private IEnumerator GradualHeartRate(int targetHeartRate){
        while(true){
            yield return new WaitForSeconds(UnityEngine.Random.Range(4,10));
            int reducedHeartRate = UnityEngine.Random.Range(0,9);
            if(heartRate-reducedHeartRate <= targetHeartRate){
                heartRate = targetHeartRate;
                // Writes both the patientData baseline, which CalculateHeartRate builds on, and
                // phys.heartRate, so the change shows before the next tick.
                phys.patientData["heartRate"] = heartRate;
                phys.heartRate = heartRate;
                yield break;
            }else{
                heartRate -= reducedHeartRate;
                phys.patientData["heartRate"] = heartRate;
                phys.heartRate = heartRate;
            }
        }
    }

    /// <summary>
    /// Recovery state machine driven by phys.glucose. Stage 0 moves to 1 when glucose exceeds 2.0:
    /// saturation rises, breathing slows slightly, and the patient either springs up or looks
    /// around. Stage 1 moves to 2 when glucose exceeds normalGlucoseLevel: vitals are re-rolled in
    /// normal ranges, heart rate is walked down, the exam returns to unremarkable and lucid answers
    /// come back. Stage 2 does nothing further, so each transition happens only once.
    /// </summary>
    private void CheckGlucose(){
        if(glucoseThresholdMet == 0){
            if(phys.glucose > 2f){
            glucoseThresholdMet = 1;
            // Sets the spo2 field as well as patientData, because CalculateOxygenSaturation copies
            // the field back over patientData each tick when no BVM is applied.
            spo2 = UnityEngine.Random.Range(96,101);
            phys.patientData["spo2"] = spo2;
            // Subtracts 0 to 2 breaths from the current rate.
            respRate = respRate - UnityEngine.Random.Range(0,3);
            phys.patientData["respRate"] = respRate;
            phys.respRate = respRate;
            // A roll of 0–9. Values 6 to 9 (4 in 10) fire the spring-up trigger. Otherwise the
            // supine look state plays directly.
            if(UnityEngine.Random.Range(0,10) > 5){
                phys.anim.SetTrigger("SpringUpTrigger");
            }else{
                phys.anim.Play("Supine Look");
            }
            }
        }else if(glucoseThresholdMet == 1){
            if(phys.glucose > normalGlucoseLevel){
            glucoseThresholdMet = 2;
            // Rate 12 to 16 and SpO2 98 to 100. Here spo2 is written only to the field and reaches
            // patientData through CalculateOxygenSaturation.
            respRate = UnityEngine.Random.Range(12,17);
            phys.patientData["respRate"] = respRate;
            phys.respRate = respRate;
            spo2 = UnityEngine.Random.Range(98,101);
            // Heart-rate target of 60 to 99, reached gradually. NSR, PEA and SVT call
            // StopAllCoroutines, which would also end this walk.
            StartCoroutine(GradualHeartRate(UnityEngine.Random.Range(60,100)));
            // Systolic of 90 to 119, with the same pulse-pressure rule as setup, written to phys
            // and to the patientData baselines.
            bpSystolic = UnityEngine.Random.Range(90,120);
            pulsePressure = Mathf.RoundToInt(bpSystolic/UnityEngine.Random.Range(3f,4f));
            bpDiastolic = bpSystolic - pulsePressure;
            phys.bpSystolic = bpSystolic;
            phys.bpDiastolic = bpDiastolic;
            phys.pulsePressure = pulsePressure;
            phys.patientData["bpSystolic"] = bpSystolic;
            phys.patientData["bpDiastolic"] = bpDiastolic;
            // Replaces both exam dictionaries entirely, which also discards any chest finding CPR
            // may have written.
            palpateData = new Dictionary<string, string>(){
            {"male_head","No signs of trauma"},
            {"male_neck","no signs of trauma"},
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
            inspectData = new Dictionary<string, string>(){
            {"male_head","Unremarkable. . Pupils "+pupilSize+"mm"},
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
            {"male_hand_right","Unremarkable"}
            };
            // Lucid answers after recovery. The allergy comes from the allergy field rolled at
            // setup.
            voice_Symptoms = "I feel|better";
            voice_WhatHappened = "I|had|low|blood sugar";
            voice_SymptomsStart = "about|"+timeAgo+"|minutes|ago";
            voice_Location = sceneScript.VoiceLocation(true);
            voice_Medications = "I take|insulin";
            voice_Person = "my|name is|Greg";
            voice_PainStart = "I have|no|pain";
            voice_BetterWorse = "nothing";
            voice_Radiate = "no";
            voice_DescribePain = "I have|no|pain";
            voice_Time = DateTime.Now.DayOfWeek.ToString();
            voice_Allergies = "I am allergic to|"+allergy;

            question_Symptoms = "I feel better";
            question_WhatHappened = "I had low blood sugar";
            question_SymptomsStart = "About "+timeAgo+" minutes ago";
            question_Medications = "I take insulin";
            question_Location = sceneScript.VoiceLocation(false);
            question_Person = "My name is Greg";
            question_PainStart = "I have no pain";
            question_BetterWorse = "Nothing";
            question_Radiate = "No";
            question_DescribePain = "I have no pain";
            question_Time = DateTime.Now.DayOfWeek.ToString();
            question_Allergies = "I am allergic to "+allergy;

            // The conscious branch set these three answers to placeholders. Each is replaced only
            // if it still holds its placeholder, so answers rolled at setup for the unconscious
            // variant stay as they were.
            if(voice_OralIntake == "uhh"){
            voice_OralIntake = "I ate|lobster|6|hours|ago";
            question_OralIntake = "I ate lobster 6 hours ago";
            }
            if(voice_MedicalConditions == "yes"){
                voice_MedicalConditions = "I have|Type I|diabetes";
                question_MedicalConditions = "I have Type I diabetes";
            }
            if(voice_DoingStart == "I|*|uhh"){
            voice_DoingStart = sceneScript.VoiceDoingStart(true);
            question_DoingStart = sceneScript.VoiceDoingStart(false);
            }
            
        }
        }
    }

    /// <summary>
    /// Computes the displayed heart rate as the patientData baseline plus a drug effect summed over
    /// phys.drugsList, minus any vagal drop, clamped to 0–240. It starts from the baseline every
    /// tick, so removing a drug removes its effect at once. Nothing is written while phys.heartRate
    /// is 0 or the rhythm is PEA, so drugs don't undo an arrest here.
    /// </summary>
    private void CalculateHeartRate(){
        float drugEffect = 0;
        foreach(Drug med in phys.drugsList){
            // IV epinephrine adds 1000 per unit of currentDose, capped at 15. A current dose of
            // 0.01 adds 10.
            if(med.drugName == "Epinephrine" && med.route == "IV"){
                drugEffect += Mathf.Clamp(med.currentDose*1000,0,15);
                continue;
            }
            // Pump epinephrine uses weight-scaled tiers checked from the highest down, and the
            // first tier met adds a fraction of the gap to 160. At 80 kg the top tier is
            // 0.00019×80/6 ≈ 0.00253 and closes the whole gap, taking a baseline of 100 to 160.
            // The lowest tier, about 0.000133, adds a tenth, which is 6. Doses below it add
            // nothing.
            if(med.drugName == "Epinephrine" && med.route == "Pump"){
                if(med.currentDose >= (0.00019f * weight)/6){
                    drugEffect += 160f - phys.patientData["heartRate"];
                    continue;
                }else if(med.currentDose >= (0.00014f * weight)/6){
                    drugEffect += (160f - phys.patientData["heartRate"])/2;
                    continue;
                }else if(med.currentDose >= (0.00012f * weight)/6){
                    drugEffect += (160f - phys.patientData["heartRate"])/3;
                    continue;
                }else if(med.currentDose >= (0.00011f * weight)/6){
                    drugEffect += (160f - phys.patientData["heartRate"])/4;
                    continue;
                }else if(med.currentDose >= (0.00009f * weight)/6){
                    drugEffect += (160f - phys.patientData["heartRate"])/5;
                    continue;
                }else if(med.currentDose >= (0.00008f * weight)/6){
                    drugEffect += (160f - phys.patientData["heartRate"])/6;
                    continue;
                }else if(med.currentDose >= (0.00006f * weight)/6){
                    drugEffect += (160f - phys.patientData["heartRate"])/7;
                    continue;
                }else if(med.currentDose >= (0.00004f * weight)/6){
                    drugEffect += (160f - phys.patientData["heartRate"])/8;
                    continue;
                }else if(med.currentDose >= (0.00002f * weight)/6){
                    drugEffect += (160f - phys.patientData["heartRate"])/9;
                    continue;
                }else if(med.currentDose >= (0.00001f * weight)/6){
                    drugEffect += (160f - phys.patientData["heartRate"])/10;
                    continue;
                }
            }
            // Norepinephrine uses dose per weight times 6. Below 0.0003 it slows the rate by 3.
            // From 0.0005 to under 0.001 it adds 5, and from 0.001 up it adds 10. From 0.0003 to
            // under 0.0005 it changes nothing.
            if(med.drugName == "Norepinephrine" && med.route == "Pump"){
                float inFluid = (med.currentDose/weight)*6;
                if(inFluid < 0.0003){drugEffect -= 3;}
                if(inFluid >= 0.0005 && inFluid < .001f){drugEffect += 5;}
                if(inFluid >= 0.001f){drugEffect+=10;}
            }else if(med.drugName == "Dopamine" && med.route == "Pump"){
                // Dopamine closes the gap to 160 in proportion to dose×6/weight, scaled by 22.8.
                // Nothing caps this term, so only the final clamp to 240 limits it.
                drugEffect += (160f-phys.patientData["heartRate"])*((med.currentDose*6)/weight)*22.8f;
            }else if(med.drugName == "Salbutamol" || med.drugName == "Albuterol"){
                // Salbutamol or albuterol closes 30 percent of the gap to 160 once the dose is 1
                // or more. A baseline of 120 gives +12.
                drugEffect += (160f-phys.patientData["heartRate"])*(Mathf.Clamp(med.currentDose,0f,1f)*(0.3f));
            }else if(med.drugName == "Lorazepam"){
                // At 0.8 or more, lorazepam subtracts a tenth of the baseline, capped at 5. A
                // baseline of 120 gives −5 and a baseline of 40 gives −4.
                if(med.currentDose >= 1.8f){
                    drugEffect -= Mathf.Clamp(phys.patientData["heartRate"]/10,0,5);
                }else if(med.currentDose >= .8f){
                    drugEffect -= Mathf.Clamp(phys.patientData["heartRate"]/10,0,5);
                }
            }
        }

        // The carotid massage drop ramped by CarotidMassage. It is 0 when no massage is running.
        drugEffect -= phys.patientData["vagalPulseDrop"];

        // Rounds before clamping. A baseline of 120 with an effect of 12.4 displays 132.
        if(phys.heartRate != 0 && phys.currentRhythm != "PEA"){
        phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + drugEffect),0,240);
        }
    }

    /// <summary>
    /// Derives the displayed systolic from the patientData baseline plus a summed modifier for
    /// CPAP, drugs and IV fluid, minus any vagal drop, clamped to 0–220. Diastolic follows from
    /// pulse pressure, and a stopped heart zeroes both. The result then decides which pulse sites
    /// phys reports.
    /// </summary>
    private void CalculateBloodPressure(){
        var systolicMod = 0.0f;

        if(phys.appliedItems.ContainsKey("cpap")){
            // CPAP lowers systolic by a tenth of the baseline, so 10 at a baseline of 100.
            systolicMod -= (phys.patientData["bpSystolic"] * 0.1f);
        }

        foreach(Drug med in phys.drugsList){
            // Each naloxone entry cancels ten times its dose of morphine before the drop of 2.2
            // per unit. Morphine 5 with naloxone 0.4 leaves 1, which lowers systolic by 2.2.
            if(med.drugName == "Morphine"){
                float morphineActive = med.currentDose;
                foreach(Drug narcan in phys.drugsList){
                    if(narcan.drugName == "Naloxone"){
                        morphineActive = Mathf.Clamp(morphineActive - narcan.currentDose*10,0,med.currentDose);
                    }
                }
                systolicMod -= morphineActive * 2.2f;
            }else if(med.drugName == "NitroSpray"){
                // Nitro spray lowers systolic by 80 per unit of dose, so 0.4 gives −32.
                systolicMod -= med.currentDose*80;
            }else if(med.drugName == "Midazolam"){
                systolicMod -= med.currentDose/2;
            }else if(med.drugName == "Salbutamol" || med.drugName == "Albuterol"){
                systolicMod += (220-phys.patientData["bpSystolic"])/4;
            }else if(med.drugName == "Lorazepam"){
                if(med.currentDose >= 0.8f){
                    systolicMod -= Mathf.Clamp(phys.patientData["bpSystolic"]/10,0,6);
                }
                if(med.currentDose >= 1.8f){
                    systolicMod -= Mathf.Clamp(phys.patientData["bpSystolic"]/10,0,10);
                }
            }else if(med.drugName == "Epinephrine" && med.route == "IV"){
                // IV epinephrine adds 2000 per unit of dose, capped by the gap to 170, which is
                // itself kept within 0–102. A dose of 0.01 at a baseline of 100 adds 20.
                systolicMod+=Mathf.Clamp(med.currentDose*2000,0,Mathf.Clamp(170-phys.patientData["bpSystolic"],0,102));
            }else if(med.drugName == "Epinephrine" && med.route == "Pump"){
                if(med.currentDose >= (0.00019f * weight)/6){
                    systolicMod += 220 - phys.patientData["bpSystolic"];
                }else if(med.currentDose >= (0.00014f * weight)/6){
                    systolicMod += (220 - phys.patientData["bpSystolic"])/2;
                }else if(med.currentDose >= (0.00012f * weight)/6){
                    systolicMod += (220 - phys.patientData["bpSystolic"])/3;
                }else if(med.currentDose >= (0.00011f * weight)/6){
                    systolicMod += (220 - phys.patientData["bpSystolic"])/4;
                }else if(med.currentDose >= (0.00009f * weight)/6){
                    systolicMod += (220 - phys.patientData["bpSystolic"])/5;
                }else if(med.currentDose >= (0.00008f * weight)/6){
                    systolicMod += (220 - phys.patientData["bpSystolic"])/6;
                }else if(med.currentDose >= (0.00006f * weight)/6){
                    systolicMod += (220 - phys.patientData["bpSystolic"])/7;
                }else if(med.currentDose >= (0.00004f * weight)/6){
                    systolicMod += (220 - phys.patientData["bpSystolic"])/8;
                }else if(med.currentDose >= (0.00002f * weight)/6){
                    systolicMod += (220 - phys.patientData["bpSystolic"])/9;
                }else if(med.currentDose >= (0.00001f * weight)/6){
                    systolicMod += (220 - phys.patientData["bpSystolic"])/10;
                }
            }else if(med.drugName == "Norepinephrine" && med.route == "Pump"){
                // Norepinephrine scales the gap to 220 by dose/weight×4699.
                systolicMod += (220 - phys.patientData["bpSystolic"]) * (med.currentDose / weight * 4699);
            }else if(med.drugName == "Dopamine" && med.route == "Pump"){
                systolicMod +=(220-phys.patientData["bpSystolic"])*((med.currentDose*6)/weight*6);
            }
        }

        // Fluid raises systolic by ivFluid times fluidfactor, capped at 25. With 0.02, an ivFluid
        // of 500 adds 10, and anything from 1250 up adds 25.
        if(phys.ivFluid > 0){systolicMod += Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"],0,25);}
        
        systolicMod -= phys.patientData["vagalBPDrop"];

        phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + systolicMod,0,220));
        // Diastolic is systolic minus pulse pressure, kept between 0 and the systolic value.
        phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure,0,phys.bpSystolic);

        if(phys.heartRate == 0){
            phys.bpSystolic = 0;
            phys.bpDiastolic = 0;
        }

        // Pulse sites work as cumulative bands. At 90 or above, every site gets its scenario
        // baseline. Below 90, the wrists and feet are lost. Below 70, the femorals are lost too,
        // and below 60 the carotid. For example, systolic 65 leaves only the carotid at its
        // baseline.
        if(phys.bpSystolic >= 90){
            phys.pulsePresent_WristLeft = pulsePresent_WristLeft;
            phys.pulsePresent_WristRight = pulsePresent_WristRight;
            phys.pulsePresent_LegUpperLeft = pulsePresent_LegUpperLeft;
            phys.pulsePresent_LegUpperRight = pulsePresent_LegUpperRight;
            phys.pulsePresent_FootLeft = pulsePresent_FootLeft;
            phys.pulsePresent_FootRight = pulsePresent_FootRight;
            phys.pulsePresent_Neck = pulsePresent_Neck;
        }

        if(phys.bpSystolic < 90){
            phys.pulsePresent_Neck = pulsePresent_Neck;
            phys.pulsePresent_LegUpperLeft = pulsePresent_LegUpperLeft;
            phys.pulsePresent_LegUpperRight = pulsePresent_LegUpperRight;
            phys.pulsePresent_WristLeft = false;
            phys.pulsePresent_WristRight = false;
            phys.pulsePresent_FootLeft = false;
            phys.pulsePresent_FootRight = false;
        }

        if(phys.bpSystolic < 70){
            phys.pulsePresent_Neck = pulsePresent_Neck;
            phys.pulsePresent_LegUpperLeft = false;
            phys.pulsePresent_LegUpperRight = false;
        }

        if(phys.bpSystolic < 60){
            phys.pulsePresent_Neck = false;
        }
        phys.Tourniquet();
    }

    /// <summary>
    /// Computes a target saturation from the patientData spo2 entry plus oxygen from the applied
    /// device, then moves phys.spo2 toward it by 1 to 9 points per tick. Only the first device
    /// found in the order NRB, nasal cannula, nebulizer, BVM is counted. It also drains the oxygen
    /// reserve on every tick.
    /// </summary>
    private void CalculateOxygenSaturation(){
        float dO2 = 0f;
        if(phys.appliedItems.ContainsKey("nrb")){
            // NRB flow is used without a limit. Nasal cannula counts at most 6 and nebulizer at
            // most 10, each multiplied by oxygenEffectiveness.
            dO2 = phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"];
        }else if(phys.appliedItems.ContainsKey("nasal_cannula")){
            dO2 = Mathf.Clamp(phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate,0f,6f) * phys.patientData["oxygenEffectiveness"];
        }else if(phys.appliedItems.ContainsKey("nebulizer")){
            dO2 = Mathf.Clamp(phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate,0f,10f) * phys.patientData["oxygenEffectiveness"];
        }else if(!phys.appliedItems.ContainsKey("cpap") && phys.appliedItems.ContainsKey("bvm")){
            // BVM without CPAP adds no dO2. Instead, at an actual rate of 9 or more, it raises the
            // patientData spo2 entry itself by 1 to 19 per tick, up to 100, so the gain builds up
            // while the BVM stays on. Below 9 the entry resets to the spo2 field.
            if(phys.actualRespRate >= 9){
                phys.patientData["spo2"] = Mathf.Clamp(phys.patientData["spo2"] + UnityEngine.Random.Range(1,20),0,100);
            }else{
                phys.patientData["spo2"] = spo2;
            }
        }

        // Without a BVM the entry is reset to the spo2 field every tick, which discards any gain
        // from an earlier BVM.
        if(!phys.appliedItems.ContainsKey("bvm")){phys.patientData["spo2"] = spo2;}

        // With no pulse and no effective CPR (no CPR at all, or continuous CPR that is paused),
        // breath effectiveness drops to 0.
        if(phys.heartRate == 0 && !phys.appliedItems.ContainsKey("cpr_thirtytotwo")){
            if(!phys.appliedItems.ContainsKey("cpr_continuous") || phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause){
                phys.breathEffectiveness = 0;
            }
        }

        // 30:2 CPR halves the drain. With a factor of 2, the reserve falls by 1 per tick instead
        // of 2.
        if(phys.appliedItems.ContainsKey("cpr_thirtytotwo")){
            phys.oxygenReserve -= phys.oxygenReserveFactor/2;
        }else{
            phys.oxygenReserve -= phys.oxygenReserveFactor;
        }

        int randomFactor = UnityEngine.Random.Range(1,10);
        // For example, phys.spo2 of 90 with a baseline of 95 and an NRB at 15 gives a target of
        // 100, so the display rises by up to 9 this tick.
        phys.spo2 = Mathf.MoveTowards(phys.spo2,Mathf.Round(Mathf.Clamp(phys.patientData["spo2"]+dO2,0,100)),randomFactor);
    }

    /// <summary>
    /// Sets phys.sedationLevel from sedating drugs, then walks a ladder of checks starting from the
    /// current phys.LOC, where each later rule overrides an earlier one. The ladder runs: back to
    /// Alert, Verbal for glucose below 2, Pain for dissociative sedation or low pressure, then
    /// Unresponsive. The LOC field then caps the result, and phys.ChangeLOC is called only when the
    /// level actually changes.
    /// </summary>
    private void CalculateLOC(){
        var newLOC = phys.LOC;
        var newSedationLevel = 0;
        foreach(Drug med in phys.drugsList){
            if(med.drugName == "Fentanyl"){
                float fentActive = med.currentDose;
                foreach(Drug narcan in phys.drugsList){
                    if(narcan.drugName == "Naloxone"){
                        // For sedation, each naloxone entry cancels half its dose of fentanyl. The
                        // level is the active dose divided by 0.05, rounded and capped at 10, so
                        // 0.1 gives 2.
                        fentActive = Mathf.Clamp(fentActive - narcan.currentDose/2,0,med.currentDose);
                    }
                }
                newSedationLevel += Mathf.Clamp(Mathf.RoundToInt(fentActive/.05f),0,10);
            }else if(med.drugName == "Morphine"){
                float morphActive = med.currentDose;
                foreach(Drug narcan in phys.drugsList){
                    if(narcan.drugName == "Naloxone"){
                        // Here naloxone cancels 35 times its dose of morphine. The level is the
                        // active dose divided by 3, so 10 gives 3.
                        morphActive = Mathf.Clamp(morphActive - narcan.currentDose*35,0,med.currentDose);
                    }
                }
                newSedationLevel += Mathf.Clamp(Mathf.RoundToInt(morphActive/3),0,10);
            }else if(med.drugName == "Ketamine"){
                // Ketamine above 0.7 times weight (56 at 80 kg) gives full sedation of 10. Above
                // 0.5 times weight it adds 4, which equals the dissociation threshold.
                if(med.currentDose > (0.7*weight)){newSedationLevel += 10;}
                else if(med.currentDose > (0.5*weight)){newSedationLevel += 4;}
            }else if(med.drugName == "Midazolam"){
                newSedationLevel += Mathf.Clamp(Mathf.RoundToInt(med.currentDose),0,10);
            }else if(med.drugName == "Haloperidol"){
                newSedationLevel += Mathf.Clamp(Mathf.RoundToInt(med.currentDose/2),0,3);
            }
        }
        phys.sedationLevel = newSedationLevel;
        // A patient below Alert is raised to Alert when glucose is at least 2 or systolic is above
        // BPPain. The checks below can still lower the level again.
        if(newLOC != "Alert"){
            if(phys.glucose >= 2f){
                newLOC = "Alert";
            }else if(phys.bpSystolic > phys.patientData["BPPain"]){
                newLOC = "Alert";
            }
        }
        // Glucose below 2 forces Verbal, overriding the recovery step above.
        if(newLOC != "Verbal" && phys.glucose < 2f){
            newLOC = "Verbal";
        }
        if(newLOC != "Pain"){
            if(phys.sedationLevel >= phys.patientData["dissociationSedation"]){
                newLOC = "Pain";
            }else if(phys.bpSystolic <= phys.patientData["BPPain"]){
                newLOC = "Pain";
            }
        }
        // For example, glucose 1.5 with a lowGlucoseLevel of 1.7 passes Verbal and ends
        // Unresponsive. Glucose 2.5 with systolic 100 and no sedation ends Alert.
        if(newLOC != "Unresponsive"){
            if(phys.sedationLevel >= phys.patientData["fullSedation"]){
                newLOC = "Unresponsive";
            }else if(phys.glucose <= phys.patientData["lowGlucoseLevel"]){
                newLOC = "Unresponsive";
            }else if(phys.bpSystolic <= phys.patientData["BPUnresponsive"]){
                newLOC = "Unresponsive";
            }else if(phys.spo2 <= phys.patientData["oxygenSatUnresponsive"]){
                newLOC = "Unresponsive";
            }
        }
        // The LOC field acts as a ratchet. Unresponsive holds. Pain blocks Alert and Verbal.
        // Verbal blocks Alert. While the field is "Alert", none of these branches applies.
        if(GetLOC() == "Unresponsive"){
            newLOC = "Unresponsive";
        }else if(GetLOC() == "Pain" && newLOC == "Alert" || GetLOC() == "Pain" && newLOC == "Verbal"){
            newLOC = "Pain";
        }else if(GetLOC() == "Verbal" && newLOC == "Alert"){
            newLOC = "Verbal";
        }
        if(newLOC != phys.LOC){
            phys.ChangeLOC(newLOC);
        }
    }

    /// <summary>
    /// Paralysis is on while any rocuronium entry reaches 0.15 per kg (12 at 80 kg) or any
    /// succinylcholine entry reaches 0.4 per kg (32). Work happens only when the state changes. On
    /// entry the current rate is saved and breathing is stopped at 0. On exit the saved rate is
    /// restored and phys's Breathing coroutine is restarted.
    /// </summary>
    private void CalculateParalyzed(){
        bool newParalyzed = false;
        foreach(Drug med in phys.drugsList){
            // Rocuronium is compared with phys.weight and succinylcholine with the weight field.
            // InitializeScenario sets both to the same value.
            if(med.drugName == "Rocuronium" && med.currentDose >= phys.weight*0.15f){
                newParalyzed = true;
            }else if(med.drugName == "Succinylcholine" && med.currentDose >= weight * 0.4f){
                newParalyzed = true;
            }
        }
        if(newParalyzed != phys.paralyzed){
            if(!newParalyzed){
                respRate = paralysisRespRate;
                phys.patientData["respRate"] = paralysisRespRate;
                phys.respRate = phys.patientData["respRate"];
                // The string forms of StartCoroutine and StopCoroutine are matched by method name,
                // so Breathing has to be started by name for the stop below to find it.
                phys.StartCoroutine("Breathing");
            }
            if(newParalyzed){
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
    /// Respiratory rate follows the patientData baseline, or is 0 while phys.heartRate is 0. The
    /// added dRR is always 0.
    /// </summary>
    private void CalculateRespRate(){
        var dRR = 0;
        if(phys.heartRate == 0){
            phys.respRate = 0;
        }else{
            phys.respRate = phys.patientData["respRate"] + dRR;
        }
    }
    
    /// <summary>
    /// Pain is the patientData baseline minus drug relief, clamped to 0–10. The baseline is 0 in
    /// this scenario unless Pacing raises it to 8.
    /// </summary>
    private void CalculatePain(){
        float newPainScale = 0;
        foreach(Drug med in phys.drugsList){
            if(med.drugName == "Fentanyl"){
                float fentActive = med.currentDose;
                foreach(Drug narcan in phys.drugsList){
                    if(narcan.drugName == "Naloxone"){
                        // The naloxone factors here differ from CalculateLOC: each naloxone
                        // cancels a tenth of its dose of fentanyl and ten times its dose of
                        // morphine. Fentanyl 0.05 with an effectiveness of 3 gives 3×2 = 6 points
                        // of relief.
                        fentActive = Mathf.Clamp(fentActive - narcan.currentDose/10,0,med.currentDose);
                    }
                }
                newPainScale -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (fentActive/.025f));
            }else if(med.drugName == "Morphine"){
                float morphActive = med.currentDose;
                foreach(Drug narcan in phys.drugsList){
                    if(narcan.drugName == "Naloxone"){
                        morphActive = Mathf.Clamp(morphActive - narcan.currentDose*10,0,med.currentDose);
                    }
                }
                newPainScale -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (morphActive));
            }else if(med.drugName == "Midazolam"){
                newPainScale -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (med.currentDose/2.5f));
            }else if(med.drugName == "NitroSpray"){
                // Nitro relief is proportional to the dose divided by 0.4 and capped at
                // nitroRelief, so 0.4 gives the full 4.
                newPainScale -= Mathf.Clamp(med.currentDose/.4f * phys.patientData["nitroRelief"],0,phys.patientData["nitroRelief"]);
            }else if(med.drugName == "Ketamine" && med.currentDose > (0.2f*weight)){
                // Ketamine above 0.2 times weight (16 at 80 kg) gives four times
                // painMedEffectiveness, which is 12, enough to clear the whole scale.
                newPainScale -= phys.patientData["painMedEffectiveness"]*4;
            }
        }
        phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"]+newPainScale,0,10));
    }

    /// <summary>
    /// Nausea is the baseline plus morphine, minus antiemetic and phys.nauseaReduced, clamped to
    /// 0–10. One roll from 1 to 49 then decides between vomiting and a spoken complaint.
    /// </summary>
    private void CalculateNausea(){
        float newNausea = 0;
        foreach(Drug med in phys.drugsList){
            if(med.drugName == "Morphine"){
                newNausea += med.currentDose * phys.patientData["painMedNausea"];
            }else if(med.drugName == "Dimenhydrinate"){
                // Dimenhydrinate counts up to 50. A dose of 50 divided by 25 and multiplied by 5
                // removes 10.
                newNausea -= Mathf.Clamp(med.currentDose,0,50)/25 * phys.patientData["antiemeticEffectiveness"];
            }
        }

        newNausea -= phys.nauseaReduced;

        phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + newNausea),0,10);
        int roll = UnityEngine.Random.Range(1,50);
        // At nausea 10, rolls of 1–5 (5 in 49) trigger Vomit. Any other roll goes to the else
        // branch, where rolls 1–4 can no longer occur, so at 10 the patient either vomits or says
        // nothing. From 5 to 9, and only while Alert, rolls 1–4 each speak a line and log it.
        if(phys.nausea == 10 && roll <= 5){phys.Vomit();}else{
        if(phys.nausea >= 5 && phys.LOC == "Alert"){
            // Each line is spoken from pipe-separated tokens and logged as a PatientVoice event
            // with the matching quoted text.
            if(roll == 1){phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick")); phys.NewEvent("Patient: \"I feel sick\"","PatientVoice",false);}
            if(roll == 2){phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick")); phys.NewEvent("Patient: \"I'm going to be sick\"","PatientVoice",false);}
            if(roll == 3){phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up")); phys.NewEvent("Patient: \"I'm going to throw up\"","PatientVoice",false);}
            if(roll == 4){phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick")); phys.NewEvent("Patient: \"My stomach is sick\"","PatientVoice",false);}
        }}
    }

    /// <summary>
    /// With an ETT at or beyond maxTubeDepth, the reading jumps straight to half the GetETCO2
    /// value. Otherwise the display moves toward GetETCO2 by 1 to 4 per tick.
    /// </summary>
    private void CalculateEndTidal(){
        if(phys.appliedItems.ContainsKey("ett")){
            if(phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"]){
                phys.etco2 = Mathf.RoundToInt(0.5f * GetETCO2());
            }else{
                phys.etco2 = Mathf.MoveTowards(phys.etco2,Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1,5));
            }
        }else{phys.etco2 = Mathf.MoveTowards(phys.etco2,Mathf.RoundToInt(GetETCO2()), UnityEngine.Random.Range(1,5));}
    }

    private void CalculateRhythm(){
    }

	/// <summary>
	/// Plain lookups in the exam dictionaries. The keys are the 22 male_* body-part names, and any
	/// other key throws KeyNotFoundException.
	/// </summary>
	public string Palpate(string bodyPart){return palpateData[bodyPart];}
    public string Inspect(string bodyPart){return inspectData[bodyPart];}

    
	
	/// <summary>
	/// Cardiac arrest. It zeroes rate, pressure and pulse pressure, sets Unresponsive, and starts
	/// either VTach or CoarseVF with equal chance. Both of those begin the timed deterioration
	/// chain.
	/// </summary>
	public void Code(){
		phys.respRate = 0;
		phys.heartRate = 0;
		phys.bpSystolic = 0;
		phys.bpDiastolic = 0;
		phys.pulsePressure = 0;
        phys.ChangeLOC("Unresponsive");
        if(UnityEngine.Random.Range(0,2) == 0){
            VTach();
        }else{
            CoarseVF();
        }
	}

	/// <summary>
	/// Sets NSR at a rate of 60 and raises the end-tidal baseline to 60–89. Writing "Unresponsive"
	/// to the LOC field makes CalculateLOC hold the patient Unresponsive from then on.
	/// </summary>
	private void ROSC(){
        phys.currentRhythm = "NSR";
        LOC = "Unresponsive";
        phys.heartRate = 60;
        int newEtco2 = UnityEngine.Random.Range(60,90);
        // Sets both the etco2 field, which GetETCO2 uses as its baseline, and the displayed
        // phys.etco2.
        etco2 = newEtco2;
        phys.etco2 = newEtco2;
        phys.NewStealthEvent("Return of Spontaneous Circulation","ROSC");
	}

    /// <summary>
    /// Restores sinus rhythm. It rewrites the same trace and report block as InitializeScenario and
    /// tells the monitor in phys.appliedItems to draw NSR. It needs a "lifepak" entry in
    /// phys.appliedItems, or the lookup throws.
    /// </summary>
    public void NSR(){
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
        // The interpretation uses the heartRate field, which is the baseline GradualHeartRate
        // walks down, not phys.heartRate.
        if (heartRate <= 60){ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus bradycardia\n";}
        else if (heartRate <= 100){ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";}
        else if (heartRate > 100){ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus tachycardia\n";}

        ecgData["Interpretation2"] = "";
        currentRhythm = "NSR";
        phys.currentRhythm = currentRhythm;
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("NSR");
        // Stops every coroutine this component started: RhythmTimer chains, GradualHeartRate and
        // CarotidMassage alike.
        StopAllCoroutines();
    }
    /// <summary>
    /// Writes a PEA entry with the sinus trace and the sinus lead set, marks the rhythm PEA and
    /// stops all coroutines. Unlike NSR it doesn't call CreateECG, and it leaves phys.heartRate as
    /// it is. CalculateHeartRate stops updating the rate while the rhythm is PEA.
    /// </summary>
    public void PEA(){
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
        if (heartRate <= 60){ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus bradycardia\n";}
        else if (heartRate <= 100){ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";}
        else if (heartRate > 100){ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Sinus tachycardia\n";}

        ecgData["Interpretation2"] = "";
        currentRhythm = "PEA";
        phys.currentRhythm = currentRhythm;
        StopAllCoroutines();
    }
    /// <summary>
    /// Pulseless wide-complex rhythm. Lead and report entries are replaced, phys.heartRate is set
    /// to 0, and a RhythmTimer starts toward CoarseVF.
    /// </summary>
    public void VTach(){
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
        phys.heartRate = 0;
        currentRhythm = "VTach";
        phys.currentRhythm = currentRhythm;
        // The integer Random.Range gives a whole number of seconds from 25 to 49.
        StartCoroutine(RhythmTimer(UnityEngine.Random.Range(25,50), "CoarseVF"));
    }
    /// <summary>
    /// Same shape as VTach, but its timer moves on to FineVF.
    /// </summary>
    public void CoarseVF(){
        lifepak.thirdDegreeBlock = false;
        // CoarseVF and FineVF use identical sample strings. They differ only in the key, the
        // rhythm name and the next step in the chain.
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
        StartCoroutine(RhythmTimer(UnityEngine.Random.Range(25,50),"FineVF"));
    }
    /// <summary>
    /// The last VF step before asystole.
    /// </summary>
    public void FineVF(){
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
        StartCoroutine(RhythmTimer(UnityEngine.Random.Range(25,50),"Asystole"));
    }
    /// <summary>
    /// Every lead gets a flat three-sample trace. No timer is started, so asystole ends the chain.
    /// </summary>
    public void Asystole(){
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
    /// Sets a supraventricular tachycardia trace and report, draws it on the monitor found in
    /// phys.appliedItems, and stops all coroutines. Unlike NSR, PEA and the arrest rhythms, it
    /// doesn't write lifepak.thirdDegreeBlock.
    /// </summary>
    public void SVT(){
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
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("SVT");
        StopAllCoroutines();
    }

    public void AFib(){}

    /// <summary>
    /// Junctional trace and report. The interpretation follows the heartRate field: 40 or less
    /// reads bradycardia, 41 to 60 reads escape rhythm, and anything higher reads accelerated. It
    /// doesn't draw on the monitor or stop coroutines.
    /// </summary>
    public void Junctional(){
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
        if (heartRate <= 40){ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Junctional bradycardia\n";}
        else if (heartRate <= 60){ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Junctional escape rhythm\n";}
        else if (heartRate > 60){ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Accelerated junctional rhythm\n";}
        else if (heartRate > 100){ecgData["Interpretation1"] = "• <b>Abnormal ECG **Unconfirmed**</b>\n• Junctional tachycardia\n";}
        ecgData["Interpretation2"] = "";
        currentRhythm = "Junctional";
        phys.currentRhythm = currentRhythm;
    }

    /// <summary>
    /// Ventricular escape trace, plus a separate P-wave entry for each lead under P-prefixed keys.
    /// </summary>
    public void Idioventricular(){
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
        // P-wave samples, kept apart from the QRS traces, 8 samples per lead.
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

    public void PulseCheck(){}

    /// <summary>
    /// Changes the chest exam findings after compressions. A later CheckGlucose recovery rebuilds
    /// both dictionaries and removes these entries.
    /// </summary>
    public void CPR(){
        inspectData["male_chest"] = "Obvious chest wall deformity";
        palpateData["male_chest"] = "Crepitus present, chest wall unstable";
    }

    /// <summary>
    /// Shows the shock artifact on the monitor. The rhythm and vitals are not changed here.
    /// </summary>
    public void Cardiovert(float joules){
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }

    public void Yankauer(){}

    public void Defibrillate(float joules){
        // Same as Cardiovert: only the shock artifact is drawn, and the rhythm is left for
        // RhythmTimer and the other rhythm methods.
        phys.appliedItems["lifepak"].GetComponent<LifePakApplied>().CreateECG("Shock");
    }

    /// <summary>
    /// Waits rhythmTime seconds, then moves to nextRhythm only if phys.oxygenReserve is exactly 0.
    /// Otherwise it starts a new timer with the same delay, so the arrest stays in its current
    /// rhythm until the reserve runs out.
    /// </summary>
    private IEnumerator RhythmTimer(float rhythmTime, string nextRhythm){
        yield return new WaitForSeconds(rhythmTime);
        if(phys.oxygenReserve == 0){
            // Only these four names are recognized. Any other name ends the chain.
            if(nextRhythm == "VTach"){VTach();}
            else if(nextRhythm == "CoarseVF"){CoarseVF();}
            else if(nextRhythm == "FineVF"){FineVF();}
            else if(nextRhythm == "Asystole"){Asystole();}
        }else{StartCoroutine(RhythmTimer(rhythmTime,nextRhythm));}
    }

	/// <summary>
	/// Logs each infusion type once as a stealth event named like EpinephrineInfusion, which
	/// EvaluateScenario has a grading branch for. Later calls for the same drug, and any other drug
	/// name, do nothing here.
	/// </summary>
	public void PumpMedication(string medication, float dose){
        if(medication == "Epinephrine"){
            if(!infusionsList.Contains("Epinephrine")){
                infusionsList.Add("Epinephrine");
                phys.NewStealthEvent("Epinephrine Infusion Initiated","EpinephrineInfusion",dose,"mg");
            }
        }else if(medication == "Dopamine"){
            if(!infusionsList.Contains("Dopamine")){
                infusionsList.Add("Dopamine");
                phys.NewStealthEvent("Dopamine Infusion Initiated","DopamineInfusion",dose,"mg");
            }
        }else if(medication == "Norepinephrine"){
            if(!infusionsList.Contains("Norepinephrine")){
                infusionsList.Add("Norepinephrine");
                phys.NewStealthEvent("Norepinephrine Infusion Initiated","NorepinephrineInfusion",dose,"mg");
            }
        }
    }

    /// <summary>
    /// Returns the first entry with this name in phys.drugsList, or null if there is none.
    /// </summary>
    private Drug GetMedication(string medication){
        foreach(Drug drug in phys.drugsList){
            if(drug.drugName == medication){
                return drug;
            }
        }
        return null;
    }

	/// <summary>
	/// Per-dose hook. Only adenosine, dextrose, glucagon and IV epinephrine change anything here.
	/// The other names fall through with no effect in this method.
	/// </summary>
	public void MedicationGiven(string medication, string route, float currentDose, float metabolized){
        if(medication == "Activated Charcoal"){
            return;
        }else if(medication == "Adenosine"){
            // metabolized is passed to the Adenosine coroutine and compared with
            // adenosineThreshold.
            StartCoroutine(Adenosine(metabolized));
        }else if(medication == "Amiodarone"){
            
        }
        else if(medication == "Atropine"){
            
        }
        else if(medication == "Atrovent"){
            
        }
        else if(medication == "ASA"){
            
        }
        else if(medication == "Calcium Chloride"){
            
        }
        else if(medication == "Ceftriaxone"){
            
        }
        else if(medication == "Dextrose"){
            // Dextrose raises glucose by the metabolized amount, capped at 20. CheckGlucose and
            // CalculateLOC see the new value on the next tick.
            phys.glucose += metabolized;
            phys.glucose = Mathf.Clamp(phys.glucose,0,20);
            return;
        }
        else if(medication == "Dimenhydrinate"){
            
        }
        else if(medication == "Diphenhydramine"){
            
        }
        else if(medication == "Dopamine"){
            
        }
        else if(medication == "Epinephrine" && route == "IV"){
            // Expects an Epinephrine entry to already be in phys.drugsList, because GetMedication
            // returns null otherwise. An amount above 0.95 is reduced by 1 with a floor of 0: 1.5
            // becomes 0.5 and 0.96 becomes 0.
            Drug epi = GetMedication("Epinephrine");
            if(epi.amountToBeAbsorbed > 0.95f){
                epi.amountToBeAbsorbed = Mathf.Clamp(epi.amountToBeAbsorbed - 1,0,100);
                return;
            }
        }
        else if(medication == "Fentanyl"){
            
        }
        else if(medication == "Glucagon"){
            // Glucagon counts five times its metabolized amount, so 0.2 raises glucose by 1.
            phys.glucose += metabolized/0.2f;
            phys.glucose = Mathf.Clamp(phys.glucose,0,20);
            return;
        }
        else if(medication == "Haloperidol"){
            
        }
        else if(medication == "Ketamine"){
            
        }
        else if(medication == "Lorazepam"){
            
        }
        else if(medication == "Mag Sulfate"){
            
        }
        else if(medication == "Midazolam"){
            
        }
        else if(medication == "Morphine"){
            
        }
        else if(medication == "Naloxone"){
            
        }
        else if(medication == "NitroSpray"){
            
        }
        else if(medication == "Norepinephrine"){
            
        }
        else if(medication == "Oxytocin"){
            
        }
        else if(medication == "Rocuronium"){
            
        }
        else if(medication == "Salbutamol"){
            
        }
        else if(medication == "Sodium Bicarbonate"){
            
        }
        else if(medication == "Methylprednisolone"){
            
        }
        else if(medication == "Succinylcholine"){
            
        }
        else if(medication == "Thiamine"){
            
        }
        else if(medication == "TXA"){
            
        }
	}

    /// <summary>
    /// Above the threshold, it causes pain, sets phys.currentRhythm to asystole, draws it, then
    /// waits 2 to 4 seconds. Nothing here restores the previous rhythm, and the currentRhythm field
    /// is not changed.
    /// </summary>
    public IEnumerator Adenosine(float dose){
        if(dose > adenosineThreshold){
            // A local monitor reference taken from phys.appliedItems, separate from the lifepak
            // field.
            LifePakApplied lifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
            phys.Pain();
            phys.currentRhythm = "Asystole";
            lifepak.CreateECG("Asystole");
            yield return new WaitForSeconds(UnityEngine.Random.Range(2f,4f));
        }
        yield return null;
    }

	/// <summary>
	/// Clears aspiration and reports whether there was any to clear.
	/// </summary>
	public bool DeepSuction(){
        if(phys.aspiration){
            phys.aspiration = false;
            return true;
        }else{return false;}
	}

    /// <summary>
    /// Runs one massage at a time. Clearing vagalEffective makes repeated calls do nothing until
    /// CarotidMassage finishes.
    /// </summary>
    public void Vagal(){
        if(vagalEffective){
            StartCoroutine(CarotidMassage());
            vagalEffective = false;
        }
    }

    /// <summary>
    /// Ramps vagalBPDrop and vagalPulseDrop up in 30 one-second steps toward totals of 20–49 and
    /// 10–29. It then holds for 20–34 seconds, ramps back down the same way, zeroes both and
    /// re-arms vagalEffective. For example, a total of 30 rises by 1 per second.
    /// </summary>
    private IEnumerator CarotidMassage(){
        float totalBPDrop = UnityEngine.Random.Range(20,50);
        float totalPulseDrop = UnityEngine.Random.Range(10,30);
        float bpDrop = 0f;
        float pulseDrop = 0f;
        // The ramp stops as soon as either value reaches its total.
        while(bpDrop < totalBPDrop && pulseDrop < totalPulseDrop){
            bpDrop += totalBPDrop/30;
            phys.patientData["vagalBPDrop"] = bpDrop;
            pulseDrop += totalPulseDrop/30;
            phys.patientData["vagalPulseDrop"] = pulseDrop;
            yield return new WaitForSeconds(1);
        }
        yield return new WaitForSeconds(UnityEngine.Random.Range(20,35));
        while(bpDrop > 0 && pulseDrop > 0){
            bpDrop -= totalBPDrop/30;
            phys.patientData["vagalBPDrop"] = bpDrop;
            pulseDrop -= totalPulseDrop/30;
            phys.patientData["vagalPulseDrop"] = pulseDrop;
            yield return new WaitForSeconds(1);
        }
        phys.patientData["vagalBPDrop"] = 0;
        phys.patientData["vagalPulseDrop"] = 0;
        vagalEffective = true;
        yield return null;
    }

    /// <summary>
    /// IO succeeds at either shoulder or either lower leg and fails everywhere else. There is no
    /// random roll.
    /// </summary>
    public bool IO(string location){
        if(location == "male_shoulder_left"){
            return true;
        }else if(location == "male_shoulder_right"){
            return true;
        }else if(location == "male_leg_lower_left"){
            return true;
        }else if(location == "male_leg_lower_right"){
            return true;
        }
        return false;
    }

    /// <summary>
    /// At the forearms and feet, an IV succeeds when a 0–99 roll exceeds ivDifficulty. At the neck
    /// the threshold is halved with integer division, so a difficulty of 21 becomes 10 and rolls of
    /// 11–99 succeed. Any other site fails.
    /// </summary>
    public bool IV(string location){
        if (location == "male_arm_lower_left"){
            if(UnityEngine.Random.Range(0,100) > ivDifficulty){return true;}else{return false;}
        }else if(location == "male_arm_lower_right"){
            if(UnityEngine.Random.Range(0,100) > ivDifficulty){return true;}else{return false;}
        }else if(location == "male_foot_left"){
            if(UnityEngine.Random.Range(0,100) > ivDifficulty){return true;}else{return false;}
        }else if(location == "male_foot_right"){
            if(UnityEngine.Random.Range(0,100) > ivDifficulty){return true;}else{return false;}
        }else if(location == "male_neck"){
            if(UnityEngine.Random.Range(0,100) > ivDifficulty/2){return true;}else{return false;}
        }
        return false;
    }

    public bool IGel(){return true;}
    /// <summary>
    /// A roll of 0–10 fails only on 10, a 1-in-11 chance, and records the failure for the cric
    /// grading.
    /// </summary>
    public bool ETT(){
        if(UnityEngine.Random.Range(0,11) > 9){
            ettFailed = true;
            return false;
        }else{
            return true;
        }
    }
    /// <summary>
    /// Always reports that no obstruction was found.
    /// </summary>
    public string Magill(){
        return ("No obstructions located");
    }

    /// <summary>
    /// When pacing is on and the monitor's calculated rate is 60 or more, the first such call
    /// changes the pain answers to shocking chest pain and sets the pain baseline to 8. Checking
    /// voice_PainStart stops this from repeating. The 12-lead report fields switch to a paced
    /// rhythm on every such call. Turning pacing off restores the pain baseline and display to
    /// painScale but leaves the pain answers changed.
    /// </summary>
    public void Pacing(bool isPacing){
        if(isPacing && lifepak.calculatedHR >= 60){
            if(voice_PainStart == "I have|no|pain"){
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
        if(!isPacing){phys.patientData["painScale"] = painScale; phys.painScale = painScale;}
    }

    /// <summary>
    /// Grades the recorded events in list order, adding one result per event, then adds summary
    /// results for skills that were never done. Counters such as failedIVCount, glucometerSkill and
    /// dextroseSkill only reflect events earlier in the list, so the same action can grade
    /// differently depending on its position. PlayerPrefs.GetInt returns 0 for a missing key, so an
    /// unset scope flag counts as outside the scope of practice.
    /// </summary>
    public void EvaluateScenario(List<RecordedEvent> eventsList){
        // Set by any finding marked critical. A single call to phys.CriticalError at the end
        // reports them all.
        bool isCriticalError = false;
        bool ivSkill = false;
        bool bpSkill = false;
        // These skill flags record that a vital sign or access attempt happened at least once. The
        // summary after the loop adds a finding for each one that is missing.
        bool pulseOxSkill = false;
        // Running total of IV dextrose doses in event order, compared against 25 at each event.
        float dextroseSkill = 0;
        // True after a StandClear event and false again after CPR Resume, so each defibrillation
        // is graded against whichever of the two came last.
        bool standClear = false;
        // failedIVCount counts the IVFailed events seen so far, and the IV and IO grading reads it.
        int failedIVCount = 0;
        bool oralSkill = false;
        bool dextroseSkill2 = false;
        bool glucagonSkill = false;
        // Number of glucometer events seen so far. The first is graded as checking and later ones
        // as monitoring.
        int glucometerSkill = 0;
        // Glucose at the ScenarioEnd event. It stays 0 if the list has no such event, which
        // triggers the end-of-care glucose findings below.
        float totalGlucose = 0;
        // LOC recorded at ScenarioStart, used for the airway summary.
        string wasUnconscious = "";
        // Becomes true on any OPA, NPA or i-gel, on an ETT in an unresponsive patient, or on a
        // cric after a failed ETT. It suppresses the missing-airway finding.
        bool unnecessaryAirways = false;
        foreach(RecordedEvent myEvent in eventsList){
            if (myEvent.eventName == "CheckResponsiveness"){
                phys.AddResult(myEvent.timeStamp,myEvent.message,null,"Info",myEvent);
            }else if(myEvent.eventName == "LOCChange"){
                phys.AddResult(myEvent.timeStamp,myEvent.message,null,"Info",myEvent);
            }else if (myEvent.eventName == "ScenarioStart"){
                phys.AddResult(myEvent.timeStamp,myEvent.message,null,"Info",myEvent);
                wasUnconscious = myEvent.vitalSign.LOC;
            }else if (myEvent.eventName == "Allergies"){
                phys.AddResult(myEvent.timeStamp,myEvent.message,"It is appropriate to check this patient's allergy status","Green",myEvent);
            }else if (myEvent.eventName == "Medications"){
                phys.AddResult(myEvent.timeStamp,myEvent.message,"It is appropriate to check if this patient has taken any medications","Green",myEvent);
            }else if (myEvent.eventName == "MedicalConditions"){
                phys.AddResult(myEvent.timeStamp,myEvent.message,"It is appropriate to check this patient's past medical history","Green",myEvent);
            }else if (myEvent.eventName == "WhatHappened"){
                phys.AddResult(myEvent.timeStamp,myEvent.message,"It is appropriate to obtain a full history form the patient","Green",myEvent);
            }else if (myEvent.eventName == "StandClear"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,null,"Info",myEvent);
                standClear = true;
            }else if (myEvent.eventName == "Supine"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,null,"Info",myEvent);
            }else if (myEvent.eventName == "Sitting"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,null,"Info",myEvent);
            }else if(myEvent.eventName == "TransferEmergent"){
                // Emergent transport is correct unless the patient was Alert when it was recorded.
                // Routine transport is graded the other way round.
                if(myEvent.vitalSign.LOC == "Alert"){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"It is not necessary to transport this patient emergently","Red",myEvent);
                } else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This patient's condition warrants emergent transport to hospital","Green",myEvent);
                }
            }else if(myEvent.eventName == "TransferRoutine"){
                   if(myEvent.vitalSign.LOC != "Alert"){
                        phys.AddResult(myEvent.timeStamp,myEvent.message,"This patient's condition warrants emergent transport to hospital","Red",myEvent);
                    } else{
                        phys.AddResult(myEvent.timeStamp,myEvent.message,null,"Info",myEvent);
                    } 
            }else if (myEvent.eventName == "CPR Resume"){
                phys.AddResult(myEvent.timeStamp,myEvent.message,null,"Info",myEvent);
                standClear = false;
            }else if (myEvent.eventName == "Obtain 3 Lead"){
                // A value of 0 marks the action out of scope. Any nonzero value counts as in scope
                // here and the action is graded clinically.
                if(PlayerPrefs.GetInt("scope_3lead") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"3 lead ECG acquisition is outside of your defined scope of practice","Red",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"It is reasonable to obtain a 3 lead ECG on this patient","Green",myEvent);
                }
            }else if (myEvent.eventName == "Obtain 12 Lead"){
                if(PlayerPrefs.GetInt("scope_12lead") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"12 lead ECG acquisition is outside of your defined scope of practice","Red",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"It is reasonable to obtain a 12 lead ECG on this patient","Green",myEvent);
                }
            }else if (myEvent.eventName == "CPAP"){
                if(PlayerPrefs.GetInt("scope_cpap") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"CPAP therapy is outside of your defined scope of practice","Red",myEvent);
                    // Out-of-scope CPAP and CPAP with a reduced LOC are critical. CPAP in an alert
                    // patient is only marked red.
                    isCriticalError = true;
                }else if(myEvent.vitalSign.LOC != "Alert"){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"CPAP is contraindicated in patients with a decreased LOC","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"CPAP is not indicated for this patient","Red",myEvent);
                }
            }else if(myEvent.eventName == "Capnography"){
                if(PlayerPrefs.GetInt("scope_capnography") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Capnography monitoring is outside of your defined scope of practice","Red",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"It is reasonable to monitor this patient's capnography","Green",myEvent);
                }
            }else if(myEvent.eventName == "deepsuction"){
                if(PlayerPrefs.GetInt("scope_deepsuction") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Deep tracheal suctioning is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This procedure is not indicated","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "ETT"){
                if(PlayerPrefs.GetInt("scope_ett") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Endotracheal intubation is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else if(myEvent.vitalSign.LOC != "Unresponsive"){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Endotracheal tubes should not be inserted into patients with an intact gag reflex","Red",myEvent);
                }else{
                    unnecessaryAirways = true;
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Consider if intubation was necessary for this patient","Yellow",myEvent);
                }
            }else if(myEvent.eventName == "Glucometer"){
                if(PlayerPrefs.GetInt("scope_glucometry") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Glucometry is outside of your defined scope of practice","Red",myEvent);
                }else{
                    if(glucometerSkill == 0){
                        phys.AddResult(myEvent.timeStamp,myEvent.message,"It is important to check this patient's blood glucose level","Green",myEvent);
                    }else{
                        phys.AddResult(myEvent.timeStamp,myEvent.message,"It is important to continually monitor this patient's blood glucose level","Green",myEvent);
                    }
                }
                // The counter goes up even when glucometry is out of scope, so an out-of-scope
                // check still satisfies the summary rule below.
                glucometerSkill++;
            }else if(myEvent.eventName == "IV"){
                if(PlayerPrefs.GetInt("scope_iv") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"IV access is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    // IO is suggested when no IO event appears before this IV event.
                    if(!CheckIfAfter(eventsList,"IO", myEvent) && failedIVCount > 2){
                        // Reached when three or more IVFailed events came earlier and none of the
                        // earlier events was IO.
                        phys.AddResult(myEvent.timeStamp,myEvent.message,"Consider IO access after multiple failed IV attempts","Red",myEvent);
                    }else{
                        phys.AddResult(myEvent.timeStamp,myEvent.message,"This patient requires IV access","Green",myEvent);
                    }

                }
                ivSkill = true;
            }else if(myEvent.eventName == "IO"){
                if(PlayerPrefs.GetInt("scope_io") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"IO access is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    // Two or more earlier failed IVs make IO reasonable. Fewer make it
                    // questionable.
                    if(failedIVCount >= 2){
                        phys.AddResult(myEvent.timeStamp, myEvent.message,"Obtaining IO access is reasonable for this patient","Green",myEvent);
                    }else{
                        phys.AddResult(myEvent.timeStamp, myEvent.message,"Consider if IO access was necessary for this patient","Yellow",myEvent);
                    }
                }
                ivSkill = true;
            }else if(myEvent.eventName == "Magill"){
                if(PlayerPrefs.GetInt("scope_magill") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"The use of Magill forceps is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This procedure is not indicated","Red",myEvent);
                }
            }else if(myEvent.eventName == "Defibrillate"){
                if(PlayerPrefs.GetInt("scope_manual_defib") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Manual defibrillation is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    // Shockable means coarse or fine VF, or VTach with no pulse rate. A shock then
                    // also needs a prior Stand Clear and at least 120 J, given as eventDose.
                    if(myEvent.vitalSign.ECGRhythm == "CoarseVF" || myEvent.vitalSign.ECGRhythm == "FineVF" || (myEvent.vitalSign.ECGRhythm == "VTach" && myEvent.vitalSign.heartRate == 0)){
                        if(!standClear){
                            phys.AddResult(myEvent.timeStamp, myEvent.message,"Ensure that all providers \"Stand Clear\" prior to delivering a shock","Red",myEvent);
                            isCriticalError = true;
                        }else{
                            if(myEvent.eventDose < 120){
                                phys.AddResult(myEvent.timeStamp,myEvent.message,"Adult defibrillation doses should use at least 120 J","Red",myEvent);
                            }else{
                                phys.AddResult(myEvent.timeStamp,myEvent.message,"Defibrillation was appropriate for the patient at this time","Green",myEvent);
                            }
                        }
                    }else{
                        phys.AddResult(myEvent.timeStamp,myEvent.message,"Defibrillation was not appropriate at this time","Red",myEvent);
                        isCriticalError = true;
                    }
                }
            }else if(myEvent.eventName == "Cardioversion"){
                if(PlayerPrefs.GetInt("scope_acls") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Cardioversion is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"It was not appropriate to cardiovert this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "OPA"){
                // The flag is set before the scope check, so even an out-of-scope OPA counts as
                // airway management in the summary.
                unnecessaryAirways = true;
                if(PlayerPrefs.GetInt("scope_opa") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"The use of oral airways is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else if(myEvent.vitalSign.LOC != "Unresponsive"){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"OPA's should not be inserted into patients with an intact gag reflex","Yellow",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Unconscious patients should have their airway secured","Green",myEvent);
                }
            }else if(myEvent.eventName == "NPA"){
                unnecessaryAirways = true;
                if(PlayerPrefs.GetInt("scope_npa") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"The use of nasal airways is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else if(myEvent.vitalSign.LOC == "Alert"){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,null,"Info",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Unconscious patients should have their airway secured","Green",myEvent);
                }
            }else if(myEvent.eventName == "iGel"){
                unnecessaryAirways = true;
                if(PlayerPrefs.GetInt("scope_igel") == 0){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"The use of supraglottic airways is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else if(myEvent.vitalSign.LOC != "Unresponsive"){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"Supraglottic airways should not be inserted into patients with an intact gag reflex","Yellow",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp, myEvent.message,null,"Info",myEvent);
                }
            }else if(myEvent.eventName == "cric"){
                if(PlayerPrefs.GetInt("scope_cric") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"The use of a surgical airway is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else if(!ettFailed){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This procedure is not indicated","Red",myEvent);
                    isCriticalError = true;
                }else{
                    unnecessaryAirways = true; 
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Consider supraglottic airways in lieu of placing a surgical airway in this patient","Yellow",myEvent);
                }
            }else if(myEvent.eventName == "CAT"){
                if(PlayerPrefs.GetInt("scope_tourniquet") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Tourniquet application is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This procedure was not indicated","Red",myEvent);
                }
            }else if(myEvent.eventName == "Temperature"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"It is important to obtain a full set of vital signs from this patient","Green",myEvent);
            }else if(myEvent.eventName == "PacingStarted"){
                if(PlayerPrefs.GetInt("scope_pacing") == 0){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"This procedure is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"This procedure is not indicated","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "Vagal"){
                if(PlayerPrefs.GetInt("scope_vagal") == 0){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"This procedure is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"This action is contraindicated in patients experiencing bradycardia","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "pulse_oximeter"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"It is important to obtain a full set of vital signs from this patient","Green",myEvent);
                pulseOxSkill = true;
            }else if(myEvent.eventName == "Obtain BP"){
                bpSkill = true;
                phys.AddResult(myEvent.timeStamp, myEvent.message,"It is important to obtain a full set of vital signs from this patient","Green",myEvent);
            }else if(myEvent.eventName == "Nasal Cannula"){
                // SpO2 above 92 when oxygen was applied makes it questionable rather than
                // appropriate.
                if(myEvent.vitalSign.spo2 > 92)
                {
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"Consider if supplemental oxygen is necessary for this patient","Yellow",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"Providing supplemental oxygen is reasonable for this patient","Green",myEvent);
                }
            }else if(myEvent.eventName == "NRB"){
                if(myEvent.vitalSign.spo2 > 92)
                {
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"Consider if supplemental oxygen is necessary for this patient","Yellow",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"Providing supplemental oxygen is reasonable for this patient","Green",myEvent);
                }
            }else if(myEvent.eventName == "needle_d"){
                if(PlayerPrefs.GetInt("scope_needled") == 0){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"Needle decompression is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"This patient does not require needle decompression","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "cpr_continuous" || myEvent.eventName == "cpr_thirtytotwo"){
                // CPR is graded on the heart-rate snapshot in the event. Any nonzero rate is a
                // critical error.
                if(myEvent.vitalSign.heartRate != 0){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"This patient does not require CPR","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp, myEvent.message,null,"Info",myEvent);
                }
            }else if(myEvent.eventName == "Activated Charcoal"){
                if(PlayerPrefs.GetInt("scope_activatedcharcoal") == 0){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"Activated charcoal administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVAdenosine"){
                if(PlayerPrefs.GetInt("scope_adenosine_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Adenosine administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IMAdenosine"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This is not an appropriate route to administer this medication","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "AlbuterolAdded"){
                if(PlayerPrefs.GetInt("scope_albuterol_inhaled") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Albuterol administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVAmiodarone"){
                if(PlayerPrefs.GetInt("scope_amiodarone_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Amiodarone administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "AmiodaroneInfusion"){
                if(PlayerPrefs.GetInt("scope_amiodarone_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Amiodarone administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IMAmiodarone"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This is not an appropriate route to administer this medication","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "ASA"){
                if(PlayerPrefs.GetInt("scope_asa_oral") == 0){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"Oral ASA administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"This medication is not indicated for this patient","Red",myEvent);
                }
            }else if(myEvent.eventName == "IVAtropine"){
                if(PlayerPrefs.GetInt("scope_atropine_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Atropine administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IMAtropine"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This is not an appropriate route to administer this medication","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "IVCalcium Chloride"){
                if(PlayerPrefs.GetInt("scope_calciumchloride_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Calcium chloride administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IMCalcium Chloride"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This is not an appropriate route to administer this medication","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "IVCeftriaxone" || myEvent.eventName == "IMCeftriaxone"){
                if(PlayerPrefs.GetInt("scope_ceftriaxone_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Ceftriaxone administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "iv_d5w" || myEvent.eventName == "iv_d5w_250"){
                if(PlayerPrefs.GetInt("scope_d5w") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"D5W administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"","Info",myEvent);
                }
            }else if(myEvent.eventName == "Dextrose"){
                oralSkill = true;
                if(PlayerPrefs.GetInt("scope_dextrose_oral") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Dextrose administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else if(myEvent.vitalSign.LOC == "Alert"){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"It is appropriate to provide oral dextrose to patients that are alert","Green",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Oral medications should not be provided to patients that are not alert","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVDextrose"){
                dextroseSkill2 = true;
                // Added before grading, so this event's own dose counts. Two doses of 25 grade the
                // second at 50: red if glucose is above 4, info otherwise.
                dextroseSkill += myEvent.eventDose;
                if(PlayerPrefs.GetInt("scope_dextrose_inj") == 0){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"IV Dextrose administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else if(dextroseSkill <= 25){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"It is appropriate to treat hypoglycemic patients with IV dextrose","Green",myEvent);
                }else if(dextroseSkill > 25 && myEvent.vitalSign.glucose > 4){
                    phys.AddResult(myEvent.timeStamp, myEvent.message, "This medication was not indicated at this time","Red",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp, myEvent.message, null, "Info",myEvent);
                }
            }else if(myEvent.eventName == "IVDimenhydrinate" || myEvent.eventName == "IMDimenhydrinate"){
                if(PlayerPrefs.GetInt("scope_dimenhydrinate_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Dimenhydrinate administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVDiphenhydramine" || myEvent.eventName == "IMDiphenhydramine"){
                if(PlayerPrefs.GetInt("scope_diphenhydramine_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Diphenhydramine administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "iv_dopamine"){
                if(PlayerPrefs.GetInt("scope_dopamine_infusion") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Dopamine administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVEpinephrine"){
                if(PlayerPrefs.GetInt("scope_epi_ivpush") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"IV epinephrine administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IMEpinephrine"){
                if(PlayerPrefs.GetInt("scope_epi_im") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"IM epinephrine administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This is not an appropriate route to administer this medication","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVFentanyl" || myEvent.eventName == "IMFentanyl"){
                if(PlayerPrefs.GetInt("scope_fentanyl_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Fentanyl administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IMGlucagon"){
                glucagonSkill = true;
                if(PlayerPrefs.GetInt("scope_glucagon_inj") == 0){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"Glucagon administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else if(myEvent.vitalSign.LOC != "Alert"){
                    phys.AddResult(myEvent.timeStamp, myEvent.message, "It is reasonable to administer IM glucagon to unresponsive patients", "Green",myEvent);
                }else if(failedIVCount >= 1){
                    phys.AddResult(myEvent.timeStamp, myEvent.message, "It is reasonable to administer IM glucagon to patients with di", "Green",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Whenever possible, conscious hypoglycemic patients should receive oral glucose","Red",myEvent);
                }
            }else if(myEvent.eventName == "IVHaloperidol" || myEvent.eventName == "IMHaloperidol"){
                if(PlayerPrefs.GetInt("scope_haloperidol_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Haloperidol administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "AtroventAdded"){
                if(PlayerPrefs.GetInt("scope_atrovent_inhaled") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Ipratropium bromide administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVKetamine" || myEvent.eventName == "IMKetamine"){
                if(PlayerPrefs.GetInt("scope_ketamine_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Ketamine administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "iv_ringers"){
                if(PlayerPrefs.GetInt("scope_ringers") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Lactated ringers administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,null,"Info",myEvent);
                }
            }else if(myEvent.eventName == "Lorazepam"){
                if(PlayerPrefs.GetInt("scope_lorazepam_sl") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Lorazepam administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVMag Sulfate"){
                if(PlayerPrefs.GetInt("scope_magsulfate_infusion") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Magnesium sulfate administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IMMag Sulfate"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This is not an appropriate route to administer this medication","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "IVMethylprednisolone"){
                if(PlayerPrefs.GetInt("scope_solumedrol_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Methylprednisolone administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IMMethylprednisolone"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This is not an appropriate route to administer this medication","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "IVMidazolam" || myEvent.eventName == "IMMidazolam"){
                if(PlayerPrefs.GetInt("scope_midazolam_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Midazolam administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVMorphine" || myEvent.eventName == "IMMorphine"){
                if(PlayerPrefs.GetInt("scope_morphine_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Morphine administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVNaloxone" || myEvent.eventName == "IMNaloxone"){
                if(PlayerPrefs.GetInt("scope_naloxone_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Naloxone administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,null,"Info",myEvent);
                }
            }else if(myEvent.eventName == "Nitroglycerin Spray"){
                if(PlayerPrefs.GetInt("scope_nitro_sl") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Sublingual nitroglycerin administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not indicated for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVNorepinephrine" || myEvent.eventName == "IMNorepinephrine"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This is not an appropriate route to administer this medication","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "NorepinephrineInfusion"){
                if(PlayerPrefs.GetInt("scope_norepinephrine_infusion") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Norepinephrine administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This is not an appropriate medication to administer to this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "iv_saline"){
                if(PlayerPrefs.GetInt("scope_saline") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Normal saline administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,null,"Info",myEvent);
                }
            }else if(myEvent.eventName == "IMOxytocin"){
                if(PlayerPrefs.GetInt("scope_oxytocin_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Oxytocin administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVOxytocin"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This is not an appropriate route to administer this medication","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "IVRocuronium"){
                if(PlayerPrefs.GetInt("scope_rocuronium_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Rocuronium administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IMRocuronium"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This is not an appropriate route to administer this medication","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "SalbutamolAdded"){
                if(PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Salbutamol administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVSodium Bicarbonate"){
                if(PlayerPrefs.GetInt("scope_sodiumbicarb_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Sodium bicarbonate administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVSuccinylcholine"){
                if(PlayerPrefs.GetInt("scope_succinylcholine_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Succinylcholine administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IMSuccinylcholine"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This is not an appropriate route to administer this medication","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "IVThiamine"){
                if(PlayerPrefs.GetInt("scope_thiamine_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Thiamine administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IMThiamine"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This is not an appropriate route to administer this medication","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "IVTXA" || myEvent.eventName == "IMTXA"){
                if(PlayerPrefs.GetInt("scope_txa_inj") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"TXA administration is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "EpinephrineInfusion"){
                if(PlayerPrefs.GetInt("scope_epi_infusion") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Infusion of epinephrine is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "DopamineInfusion"){
                if(PlayerPrefs.GetInt("scope_dopamine_infusion") == 0){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Infusion of dopamine is outside of your defined scope of practice","Red",myEvent);
                    isCriticalError = true;
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                    isCriticalError = true;
                }
            }else if(myEvent.eventName == "IVFailed"){
                // Compares before adding to the count. The first three failures are info and the
                // fourth onward are red, but only when scope_io is exactly 1.
                if(failedIVCount > 2 && PlayerPrefs.GetInt("scope_io") == 1){
                    phys.AddResult(myEvent.timeStamp,myEvent.message,"Consider IO access after two failed IV attempts","Red",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp,myEvent.message,null,"Info",myEvent);
                }
                failedIVCount++;
            }else if(myEvent.eventName == "Vomit"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,null,"Info",myEvent);
            }else if(myEvent.eventName == "Yankauer"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,null,"Info",myEvent);
            }else if(myEvent.eventName == "Discontinue Oral airway"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,null,"Info",myEvent);
            }else if(myEvent.eventName == "Discontinue Capnography"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,null,"Info",myEvent);
            }else if(myEvent.eventName == "Set BVM Rate"){
                // BVM rates from 8 to 12 add no result line at all. Only rates outside that range
                // appear in the results.
                if(myEvent.eventDose > 12){
                    phys.AddResult(myEvent.timeStamp, myEvent.message, "Hyperventilation is not recommended","Red",myEvent);
                }else if(myEvent.eventDose < 8){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"Patients should receive approximately one ventilation every 6 seconds","Red",myEvent);
                }
            }else if(myEvent.eventName == "Set BVM PEEP"){
                // PEEP of 20 or more is red, any other nonzero value is green, and 0 is info.
                if(myEvent.eventDose >= 20){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"This may be an excessive level of PEEP","Red",myEvent);
                }else if(myEvent.eventDose != 0){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"Employing PEEP will help improve oxygenation in this patient","Green",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp, myEvent.message,null,"Info",myEvent);
                }
            }else if(myEvent.eventName == "Auscultate" && myEvent.eventTarget == "Chest"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"","Info",myEvent);
            }else if(myEvent.eventName == "Atrovent"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "Salbutamol"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"This medication is not appropriate for this patient","Red",myEvent);
                isCriticalError = true;
            }else if(myEvent.eventName == "iv_d5w" || myEvent.eventName == "iv_d5w_250"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,"It is appropriate to provide hypoglycemic patients with IV dextrose","Green",myEvent);
            }else if(myEvent.eventName == "Pulse Check"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,null,"Info",myEvent);
            }else if(myEvent.eventName == "WhatHappened"){
                if(myEvent.vitalSign.LOC == "Alert"){
                    phys.AddResult(myEvent.timeStamp, myEvent.message,"It is important to obtain a history of events from the patient","Green",myEvent);
                }else{
                    phys.AddResult(myEvent.timeStamp, myEvent.message, null,"Info",myEvent);
                }
            }else if(myEvent.eventName == "ScenarioEnd"){
                phys.AddResult(myEvent.timeStamp, myEvent.message,null,"Info",myEvent);
                // If several ScenarioEnd events are present, the last one decides.
                totalGlucose = myEvent.vitalSign.glucose;
            }else{
                // Events with no specific rule still appear in the results as info.
                phys.AddResult(myEvent.timeStamp, myEvent.message, null,"Info",myEvent);
            }
        }
        // Reached only if the scenario started Unresponsive and no airway adjunct or ETT event was
        // recorded.
        if(wasUnconscious == "Unresponsive" & !unnecessaryAirways){
            // The missing-airway finding applies only when OPA or NPA is in scope (flag exactly
            // 1).
            if(PlayerPrefs.GetInt("scope_opa") == 1 || PlayerPrefs.GetInt("scope_npa") == 1){
                phys.AddResult("-----","Airway Management","Patients with snoring respirations should receive airway management","Red");
            }
        }
        // Missing blood pressure or pulse oximetry is always critical, whatever the scope flags
        // say.
        if(!bpSkill){phys.AddResult("-----","Blood Pressure","A full set of vital signs should be obtained from all patients","Red");isCriticalError=true;}
        if(!pulseOxSkill){phys.AddResult("-----", "Pulse Oximetry", "A full set of vital signs should be obtained from all patients","Red");isCriticalError=true;}
        // Glucometry is required only where it is in scope.
        if(glucometerSkill == 0 && PlayerPrefs.GetInt("scope_glucometry")==1){phys.AddResult("-----", "Blood Glucometry", "This patient requires blood glucose monitoring","Red");isCriticalError=true;}
        // A conscious patient who got no oral dextrose gets a red finding when oral dextrose is in
        // scope, but it isn't critical.
        if(scenarioType == "conscious" && !oralSkill && PlayerPrefs.GetInt("scope_dextrose_oral")==1){phys.AddResult("-----", "Oral Dextrose", "Whenever posisble, conscious hypoglycemic patients should receive oral glucose","Red");}
        if(!ivSkill && PlayerPrefs.GetInt("scope_iv") == 1){phys.AddResult("-----", "IV Access", "This patient requires IV access","Red");}
        // Only IVDextrose events set dextroseSkill2; D5W events don't. An unconscious patient with
        // neither IV dextrose nor glucagon gets a critical finding when an IV glucose route is in
        // scope. With glucagon alone, the next block gives a yellow reminder instead.
        if(scenarioType == "unconscious" && !dextroseSkill2 && !glucagonSkill){
            if(PlayerPrefs.GetInt("scope_d5w") == 1 || PlayerPrefs.GetInt("scope_dextrose_inj") == 1){
                phys.AddResult("-----", "IV Dextrose", "Unresponsive hypoglycemic patients should receive intravenous glucose","Red");
                isCriticalError = true;
            }
        }
        if(scenarioType == "unconscious" && !dextroseSkill2){
            if(glucagonSkill){
                if(PlayerPrefs.GetInt("scope_d5w") == 1 || PlayerPrefs.GetInt("scope_dextrose_inj") == 1){
                phys.AddResult("-----", "IV Dextrose", "Unresponsive hypoglycemic patients should receive intravenous glucose","Yellow");
                }
            }
        }
        // A final glucose below 4 is critical in either variant whenever any listed glucose
        // treatment is in scope. The conscious check also counts oral dextrose.
        if(totalGlucose < 4 && scenarioType == "unconscious"){
            if(PlayerPrefs.GetInt("scope_d5w") == 1 || PlayerPrefs.GetInt("scope_dextrose_inj") == 1 || PlayerPrefs.GetInt("scope_glucagon_inj") == 1){
                phys.AddResult("-----", "Blood Glucose", "Providers should attempt to correct the blood glucose of hypoglycemic patients to at least 4.0mmol/L","Red");
                isCriticalError = true;
            }
        }
        if(totalGlucose < 4 && scenarioType == "conscious"){
            if(PlayerPrefs.GetInt("scope_dextrose_oral") == 1 || PlayerPrefs.GetInt("scope_d5w") == 1 || PlayerPrefs.GetInt("scope_dextrose_inj") == 1 || PlayerPrefs.GetInt("scope_glucagon_inj") == 1){
                phys.AddResult("-----", "Blood Glucose", "Providers should attempt to correct the blood glucose of hypoglycemic patients to at least 4.0mmol/L","Red");
                isCriticalError = true;
            }
        }
        // The critical flag is raised before the results are uploaded.
        if(isCriticalError){phys.CriticalError();}
        phys.UploadResults();
    }

    /// <summary>
    /// Finds the first event named comparisonEvent and reports whether an event named beforeEvent
    /// came earlier. Later occurrences are ignored. [A, B] gives true for A before B, while [B, A,
    /// B] gives false because the first B decides.
    /// </summary>
    private bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent){
        bool hasBeforeHappened = false;
        foreach(RecordedEvent currentEvent in eventsList){
            if(currentEvent.eventName == beforeEvent){hasBeforeHappened = true;}
            else if(currentEvent.eventName == comparisonEvent){
                if(hasBeforeHappened){return true;}else{return false;}
            }
        }
        return false;
    }

    /// <summary>
    /// Same as above, but the earlier event is matched by reference to one specific RecordedEvent.
    /// </summary>
    private bool CheckIfBefore(List<RecordedEvent> eventsList, RecordedEvent beforeEvent, string comparisonEvent){
        bool hasBeforeHappened = false;
        foreach(RecordedEvent currentEvent in eventsList){
            if(currentEvent == beforeEvent){hasBeforeHappened = true;}
            else if(currentEvent.eventName == comparisonEvent){
                if(hasBeforeHappened){return true;}else{return false;}
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike CheckIfBefore, keeps scanning past an early afterEvent. [B, A, B] with comparison A
    /// and after B returns true at the second B. Returns false if no afterEvent follows a
    /// comparisonEvent.
    /// </summary>
    private bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, string afterEvent){
        bool hasBeforeHappened = false;
        foreach(RecordedEvent currentEvent in eventsList){
            if(currentEvent.eventName == comparisonEvent){hasBeforeHappened = true;}
            if(currentEvent.eventName == afterEvent){if(hasBeforeHappened){return true;}}
        }
        return false;
    }

    /// <summary>
    /// Reports whether any event named comparisonEvent comes at or before the given event object.
    /// EvaluateScenario uses it to look for IO before an IV attempt.
    /// </summary>
    private bool CheckIfAfter(List<RecordedEvent> eventsList, string comparisonEvent, RecordedEvent afterEvent){
        bool hasBeforeHappened = false;
        foreach(RecordedEvent currentEvent in eventsList){
            if(currentEvent.eventName == comparisonEvent){hasBeforeHappened = true;}
            if(currentEvent == afterEvent){if(hasBeforeHappened){return true;}}
        }
        return false;
    }

    /// <summary>
    /// Reports whether any event named afterEvent comes at or after the given event object. The
    /// given event counts for itself if its own name equals afterEvent.
    /// </summary>
    private bool CheckIfAfter(List<RecordedEvent> eventsList, RecordedEvent comparisonEvent, string afterEvent){
        bool hasBeforeHappened = false;
        foreach(RecordedEvent currentEvent in eventsList){
            if(currentEvent == comparisonEvent){hasBeforeHappened = true;}
            if(currentEvent.eventName == afterEvent){if(hasBeforeHappened){return true;}}
        }
        return false;
    }
}
