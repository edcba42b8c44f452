/*
 * Runs a scripted tutorial patient on top of the Physiology component. InitializeScenario rolls
 * baseline vitals and appearance, writes them into phys and phys.patientData, and fills the text,
 * voice, palpation, inspection and ECG tables that the query methods answer from. Each
 * SimulatePhysiology call rebuilds the displayed vitals from those patientData baselines plus the
 * current drug list, applied devices and vagal offsets, in a fixed order so later steps see
 * earlier results. Low oxygen reserve or a sustained rate above 160 calls Code, which starts a
 * timed coroutine chain of arrest rhythms that shocks, adenosine and the NSR/SVT setters can
 * interrupt. EvaluateScenario grades the recorded events at the end and saves tutorial completion
 * only when no critical error was found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour, IScenario
{
	/// <summary>
	/// Filled in Awake from the same GameObject. Every calculation reads its baselines from this
	/// component and writes the displayed values back to it, so Awake must have run before
	/// InitializeScenario or SimulatePhysiology.
	/// </summary>
	public Physiology phys = null;
	/// <summary>
	/// Looked up in InitializeScenario, not Awake. It supplies the scene-dependent Location and
	/// DoingStart answers, so an IScene component must be on this GameObject by the time
	/// InitializeScenario runs.
	/// </summary>
	IScene sceneScript;

	Dictionary<string, string> patientData = new Dictionary<string, string>();
	/// <summary>
	/// Maps a body-part key to palpation text. It is replaced whole in InitializeScenario and read
	/// by Palpate, which throws for any key it lacks.
	/// </summary>
	Dictionary<string, string> palpateData = new Dictionary<string, string>();
	Dictionary<string, string> inspectData = new Dictionary<string, string>();
	/// <summary>
	/// Maps lead and rhythm names to comma-separated sample strings, plus report text under the PR,
	/// QRS, QT, Axes and Interpretation keys. InitializeScenario seeds it and the rhythm methods
	/// overwrite it lead by lead, so what GetECGData returns depends on the last rhythm method that
	/// ran.
	/// </summary>
	Dictionary<string, string> ecgData = new Dictionary<string, string>();

	// Patient Data
	float weight;

	// Vital Signs---------------
	float respRate;
	/// <summary>
	/// Holds the baseline respiratory rate while a paralytic is active, so CalculateParalyzed has a
	/// rate to restore when paralysis ends. It stays 0 until the first paralysis.
	/// </summary>
	float paralysisRespRate;
	int heartRate;
	float spo2;
	/// <summary>
	/// The baseline for GetETCO2. Unlike the other rolled vitals it keeps being read after
	/// start-up, and ROSC replaces it, so every later end-tidal target moves with it.
	/// </summary>
	int etco2;
	float temperature;
	float glucose;
	int bpSystolic;
	int bpDiastolic;
	int pulsePressure;
	// --------------------------

	public float iTime = 1f;
	public float eTime = 2f;

	/// <summary>
	/// Only the starting label handed to phys. After InitializeScenario the rhythm lives in
	/// phys.currentRhythm, and every rhythm check in this class reads that field instead.
	/// </summary>
	public string currentRhythm = "NSR";
	public int pacingThreshold = 80;

	public int painScale;
	public int nausea;
	public bool soiledAirway;

	/// <summary>
	/// Baseline pulse-site flags. CalculateBloodPressure copies the two wrist flags back to phys
	/// whenever systolic is 90 or more, so setting one false here keeps that wrist pulseless even
	/// with a good pressure.
	/// </summary>
	public bool pulsePresent_Neck { get; set; } = true;
	public bool pulsePresent_WristLeft { get; set; } = true;
	public bool pulsePresent_WristRight { get; set; } = true;
	public bool pulsePresent_LegUpperLeft { get; set; } = true;
	public bool pulsePresent_LegUpperRight { get; set; } = true;
	public bool pulsePresent_FootLeft { get; set; } = true;
	public bool pulsePresent_FootRight { get; set; } = true;

	/// <summary>
	/// The level of consciousness CalculateLOC compares against through GetLOC. CalculateLOC
	/// reports changes through phys.ChangeLOC and never assigns this field itself.
	/// </summary>
	public string LOC = "Alert";
	public int sedationLevel;
	/// <summary>
	/// Sedation-score thresholds copied into patientData. A score of 4 or more drops an Alert or
	/// Verbal patient to Pain, and 9 or more makes the patient Unresponsive.
	/// </summary>
	public float dissociationSedation = 4;
	public float fullSedation = 9;
	public float painMedEffectiveness = 1;
	public float painMedNausea = 1;
	/// <summary>
	/// Rolled between 1.2 and 1.9 and stored in patientData as lowGlucoseLevel, where CalculateLOC
	/// compares glucose against it.
	/// </summary>
	float lowGlugoseLevel;
	public int oxygenSatUnresponsive;
	/// <summary>
	/// Extra end-tidal added when spontaneous breathing is 0 and there is no advanced airway. It is
	/// rolled from 23 to 42, so a baseline of 40 gives an apnea target of 63 to 82.
	/// </summary>
	int etco2Factor;
	public float oxygenEffectiveness = 1f;
	/// <summary>
	/// Rolled true with one chance in three at start. Vagal consumes the flag and CarotidMassage
	/// sets it true again when it finishes, so a non-responder never responds and a responder gets
	/// one maneuver at a time.
	/// </summary>
	bool vagalEffective = false;

	public float adenosineThreshold = 5.4f;
	public float antiemeticEffectiveness = 5;
	/// <summary>
	/// Blood pressure gained per unit of phys.ivFluid. At 0.02, 500 units add 10 mmHg, and the gain
	/// caps at 25 from 1250 units on.
	/// </summary>
	public float fluidFactor = 0.02f;

	/// <summary>
	/// Reserve drained on each SimulatePhysiology call. During 30:2 CPR it is halved by integer
	/// division, so 5 becomes 2.
	/// </summary>
	public int oxygenReserveFactor = 5;
	/// <summary>
	/// The starting reserve is above maxOxygenReserve, so the first CalculateOxygenSaturation call
	/// clamps it down to 120.
	/// </summary>
	public int oxygenReserve = 200;
	/// <summary>
	/// Ceiling for the reserve and the reference for hypoxic tachycardia. Below a reserve of 100,
	/// the heart rate gains this maximum minus the current reserve.
	/// </summary>
	public int maxOxygenReserve = 120;

	/// <summary>
	/// Per-zone breath-sound names. InitializeScenario copies them into phys.lungSounds under keys
	/// that match the field names.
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
	/// Text returned by GetDispatch. It is set at the end of InitializeScenario and is null before
	/// that.
	/// </summary>
	public string dispatchInfo;

	/// <summary>
	/// Plain-text answers for display, read by Question. Each one pairs with a voice_ field below
	/// that carries the same answer in spoken form.
	/// </summary>
	string question_WhatHappened = "";
	string question_Symptoms = "";
	string question_SymptomsStart = "";
	string question_Allergies = "";
	string question_Medications = "";
	string question_MedicalConditions = "";
	string question_OralIntake = "";
	string question_Location = "";
	string question_Person = "";
	string question_DoingStart = "";
	string question_PainStart = "";
	string question_BetterWorse = "";
	string question_Radiate = "";
	string question_DescribePain = "";

	/// <summary>
	/// Voice answers split into pipe-separated segments, the same form CalculateNausea passes to
	/// patientVoice.Speak. QuestionVoice reads them.
	/// </summary>
	string voice_WhatHappened = "";
	string voice_Symptoms = "";
	string voice_SymptomsStart = "";
	string voice_Allergies = "";
	string voice_Medications = "";
	string voice_MedicalConditions = "";
	string voice_OralIntake = "";
	string voice_Location = "";
	string voice_Person = "";
	string voice_DoingStart = "";
	string voice_PainStart = "";
	string voice_BetterWorse = "";
	string voice_Radiate = "";
	string voice_DescribePain = "";

	/// <summary>
	/// GameObject.Find returns null when no object named Tutorial Bar exists, and the AddComponent
	/// call then throws. QuestionVoice later finds the same object again to reach the component
	/// added here.
	/// </summary>
	void Awake()
	{
		phys = GetComponent<Physiology>();
		GameObject.Find("Tutorial Bar").AddComponent<TutorialBarMain>();
	}

	/// <summary>
	/// Must run after Awake and before any SimulatePhysiology call. Every Calculate method indexes
	/// patientData keys added here and throws if one is missing.
	/// </summary>
	public void InitializeScenario()
	{

		phys.scenarioName = "Tutorial";
		sceneScript = (IScene)GetComponent(typeof(IScene));
		
		// Integer Random.Range excludes its maximum, so systolic runs from 82 to 141. Pulse
		// pressure is systolic divided by a random 3 to 4: 120 over 3.5 gives 34 and a diastolic
		// of 86.
		bpSystolic = UnityEngine.Random.Range(82, 142);
		pulsePressure = Mathf.RoundToInt(bpSystolic / UnityEngine.Random.Range(3f, 4f));
		bpDiastolic = bpSystolic - pulsePressure;
		// Integer draws again: heart rate 60 to 98, respiration 12 to 15, SpO2 92 to 99, end-tidal
		// 35 to 44. Temperature and glucose are float draws rounded to one decimal place by
		// multiplying by ten, rounding and dividing back.
		heartRate = UnityEngine.Random.Range(60, 99);
		respRate = UnityEngine.Random.Range(12, 16);
		spo2 = UnityEngine.Random.Range(92, 100);
		etco2 = UnityEngine.Random.Range(35, 45);
		etco2Factor = UnityEngine.Random.Range(23, 43);
		temperature = Mathf.Round(UnityEngine.Random.Range(36.6f, 37.4f) * 10) / 10;
		glucose = Mathf.Round(UnityEngine.Random.Range(4.0f, 7.0f) * 10) / 10f;
		// An integer draw from 70 to 89, stored as a float. It scales the drug thresholds and
		// feeds both Weigh answers.
		weight = UnityEngine.Random.Range(70, 90);
		lowGlugoseLevel = UnityEngine.Random.Range(1.2f, 1.9f);

		// Range(1, 4) yields 1, 2 or 3, so vagal maneuvers work in one scenario out of three.
		if (UnityEngine.Random.Range(1, 4) == 1)
		{
			vagalEffective = true;
		}

		phys.weight = weight;

		// Shirt and pants share one index drawn from {0, 4, 7}. Shoes are 4 only with outfit 4 and
		// 0 otherwise.
		int[] clothingArray = {0,4,7};
		int randomInt = UnityEngine.Random.Range(0, 3);
		int randomShirt = clothingArray[randomInt];

		phys.intShirt = randomShirt;
		phys.intPants = randomShirt;

		if(randomShirt == 4)
		{
			phys.intShoes = 4;
		}
		else
		{
			phys.intShoes = 0;
		}

		clothingArray = new int[]{0,2,3,4,5,6,7,8,9};
		// Range(0, 9) covers indices 0 to 8, so each of the nine hair options can be drawn. Skin
		// draws the same way from its six options.
		randomInt = UnityEngine.Random.Range(0, 9);
		int randomHair = clothingArray[randomInt];

		phys.intHair = randomHair;

		randomInt = UnityEngine.Random.Range(0, 6);
		clothingArray = new int[]{4,5,6,7,8,9};
		phys.intSkin = clothingArray[randomInt];
		// Copies the rolled and inspector values into phys as the starting displayed state. The
		// Calculate methods overwrite most of these on every call.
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
		phys.pulsePresent_WristRight =  pulsePresent_WristRight;
		phys.pulsePresent_LegUpperLeft =pulsePresent_LegUpperLeft;
		phys.pulsePresent_LegUpperRight = pulsePresent_LegUpperRight;
		phys.pulsePresent_FootLeft = pulsePresent_FootLeft;
		phys.pulsePresent_FootRight = pulsePresent_FootRight;
		phys.LOC = LOC;
		phys.painScale = painScale;
		phys.soiledAirway = soiledAirway;
		phys.oxygenReserveFactor = oxygenReserveFactor;
		phys.oxygenReserve = oxygenReserve;
		phys.maxOxygenReserve = maxOxygenReserve;

		// The voice and text forms answer the same questions and must be edited together. Only
		// Location and DoingStart vary by scene; they come from IScene, with true for the voice
		// form and false for the text form.
		voice_WhatHappened = "I|don't know";
		voice_Symptoms = "I feel|fine";
		voice_SymptomsStart = "I feel|fine";

		voice_Allergies = "I am allergic to|penicillin";
		voice_Medications = "no";
		voice_MedicalConditions = "no";
		voice_OralIntake = "I drank|coffee|30|minutes|ago";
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

		// Vital Signs
		phys.patientData.Add("heartRate", (float)heartRate);
		// These patientData entries are baselines. Each tick recomputes the displayed vital from
		// its baseline plus the current effects, so effects never accumulate across ticks.
		// Cardiovert and Adenosine move the heart-rate baseline itself.
		phys.patientData.Add("respRate", (float)respRate);
		phys.patientData.Add("spo2", (float)spo2);
		phys.patientData.Add("etco2", (float)etco2);
		phys.patientData.Add("glucose", glucose);
		phys.patientData.Add("bpSystolic", (float)bpSystolic);
		phys.patientData.Add("bpDiastolic", (float)bpDiastolic);

		// Drug-response tunables read by the Calculate methods. For example, nitroRelief 4 caps
		// the pain relief from nitro spray at 4 points.
		phys.patientData.Add("painScale", painScale);
		phys.patientData.Add("dissociationSedation", dissociationSedation);
		phys.patientData.Add("fullSedation", fullSedation);
		phys.patientData.Add("painMedEffectiveness",painMedEffectiveness);
		phys.patientData.Add("oxygenEffectiveness", oxygenEffectiveness);
		phys.patientData.Add("nitroSprayEffect", 12f);
		phys.patientData.Add("nitroRelief",4f);

		// A systolic at or below 74 drops an Alert or Verbal patient to Pain. At or below 60 the
		// patient becomes Unresponsive.
		phys.patientData.Add("BPUnresponsive", 60f);
		phys.patientData.Add("BPPain",74f);

		phys.patientData.Add("lowGlucoseLevel", lowGlugoseLevel);
		phys.patientData.Add("nausea", (float)nausea);
		phys.patientData.Add("painMedNausea", painMedNausea);
		phys.patientData.Add("antiemeticEffectiveness", antiemeticEffectiveness);
		phys.patientData.Add("adenosineThreshold", adenosineThreshold);
		phys.patientData.Add("fluidfactor", fluidFactor);

		phys.patientData.Add("breathEffectiveness", 10f);
		phys.patientData.Add("bvmEffectiveness", 10f);

		// CalculateLOC compares the current SpO2 against oxygenSatUnresponsive.
		// spo2TachycardiaFactor multiplies the hypoxic heart-rate gain.
		phys.patientData.Add("oxygenSatUnresponsive",82f);
		phys.patientData.Add("spo2TachycardiaFactor",1f);
		// An integer draw from 1 to 39. A reserve at or below it triggers Code, and Defibrillate
		// needs the reserve above it plus 10.
		phys.patientData.Add("oxygenReserveLimit", UnityEngine.Random.Range(1, 40));
		phys.patientData.Add("spo2Strength", UnityEngine.Random.Range(70, 99));

		// Above a heart rate of 90, CalculateRhythm relabels NSR as SinusTach.
		phys.patientData.Add("sinusLimit", 90f);

		// These start at 0. CarotidMassage ramps them up and down, and the heart-rate and
		// blood-pressure steps subtract them every tick.
		phys.patientData.Add("vagalBPDrop", 0f);
		phys.patientData.Add("vagalPulseDrop", 0f);

		phys.patientData.Add("peepMultiplier", 0f);
		
		// An ETT at 25 or deeper halves the end-tidal reading in CalculateEndTidal. svtLimit 7 is
		// how far the phys.svtLimit counter may climb before a rate above 160 triggers Code.
		phys.patientData.Add("maxTubeDepth", 25f);
		phys.patientData.Add("minTubeDepth", 21f);
		phys.patientData.Add("svtLimit", 7f);

		phys.patientData.Add("initialPosition", 2f);

		// Each zone key maps to the sound name held in the matching field.
		phys.lungSounds.Add("upper_left_inspiration", upper_left_inspiration);
		phys.lungSounds.Add("upper_right_inspiration", upper_right_inspiration);
		phys.lungSounds.Add("lower_left_inspiration", lower_left_inspiration);
		phys.lungSounds.Add("lower_right_inspiration", lower_right_inspiration);
		phys.lungSounds.Add("upper_left_expiration", upper_left_expiration);
		phys.lungSounds.Add("upper_right_expiration", upper_right_expiration);
		phys.lungSounds.Add("lower_left_expiration", lower_left_expiration);
		phys.lungSounds.Add("lower_right_expiration", lower_right_expiration);

		phys.lungVolume["lungUpperLeft"] = 100;
		phys.lungVolume["lungUpperRight"] = 100;
		phys.lungVolume["lungLowerLeft"] = 100;
		phys.lungVolume["lungLowerRight"] = 100;
		phys.lungVolume["heart"] = 100;
		phys.lungVolume["stomach"] = 100;

		// Each lead or rhythm entry is a comma-separated list of sample amplitudes. The QRS suffix
		// on one sample in several rhythm strings is part of the data and stays attached to that
		// number.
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

		// Report text for the 12-lead printout. VTach, CoarseVF, FineVF and Asystole replace these
		// keys; NSR and SVT do not.
		ecgData["PR"] = "PR 0.162s";
		ecgData["QRS"] = "QRS 0.084s";
		ecgData["QT"] = "0.360s/0.487s";
		ecgData["Axes"] = "48 ͦ 54 ͦ 49 ͦ";
		// The interpretation text carries <b> rich-text tags and newline separators inside the
		// string.
		ecgData["Interpretation1"] = "• <b>Normal ECG **Unconfirmed**</b>\n• Normal sinus rhythm\n";
		ecgData["Interpretation2"] = "";

		// The palpation table has no male_back key while the inspection table does, so
		// Palpate("male_back") throws KeyNotFoundException.
		palpateData = new Dictionary<string, string>
		{
			{ "male_head" , "No signs of trauma" },
			{ "male_neck" , "No signs of trauma, trachea midline, no JVD" },
			{ "male_chest" , "No signs of trauma, equal chest expansion bilaterally" },
			{ "male_shoulder_left" , "No signs of trauma" },
			{ "male_shoulder_right" , "No signs of trauma" },
			{ "male_spine" , "Abdomen soft, no distension noted" },
			{ "male_leg_upper_left" , "No signs of trauma" },
			{ "male_leg_upper_right" , "No signs of trauma" },
			{ "male_pelvis" , "No signs of trauma, pelvis stable" },
			{ "male_leg_mid_left", "No signs of trauma" },
			{ "male_leg_mid_right" , "No signs of trauma" },
			{ "male_leg_lower_left" , "No signs of trauma, no signs of peripheral edema" },
			{ "male_leg_lower_right" , "No signs of trauma, no signs of peripheral edema" },
			{ "male_foot_left" , "No signs of trauma, no signs of peripheral edema" },
			{ "male_foot_right" , "No signs of trauma, no signs of peripheral edema" },
			{ "male_arm_lower_left" , "No signs of trauma" },
			{ "male_arm_lower_right" , "No signs of trauma" },
			{ "male_arm_upper_left" , "No signs of trauma" },
			{ "male_arm_upper_right" , "No signs of trauma" },
			{ "male_hand_left" , "No signs of trauma" },
			{ "male_hand_right" , "No signs of trauma" }
		};

		inspectData = new Dictionary<string, string>
		{
			{ "male_head" , "Unremarkable" },
			{ "male_neck" , "Trachea midline, no JVD" },
			{ "male_chest" , "Unremarkable" },
			{ "male_back" , "Unremarkable" },
			{ "male_shoulder_left" , "Unremarkable" },
			{ "male_shoulder_right" , "Unremarkable" },
			{ "male_spine" , "Unremarkable" },
			{ "male_leg_upper_left" , "Unremarkable" },
			{ "male_leg_upper_right" , "Unremarkable" },
			{ "male_pelvis" , "Unremarkable" },
			{ "male_leg_mid_left", "Unremarkable" },
			{ "male_leg_mid_right" , "Unremarkable" },
			{ "male_leg_lower_left" , "Colour normal, no signs of peripheral edema" },
			{ "male_leg_lower_right" , "Colour normal, no signs of peripheral edema" },
			{ "male_foot_left" , "Colour normal, no signs of peripheral edema" },
			{ "male_foot_right" , "Colour normal, no signs of peripheral edema" },
			{ "male_arm_lower_left" , "Unremarkable" },
			{ "male_arm_lower_right" , "Unremarkable" },
			{ "male_arm_upper_left" , "Unremarkable" },
			{ "male_arm_upper_right" , "Unremarkable" },
			{ "male_hand_left" , "Unremarkable" },
			{ "male_hand_right" , "Unremarkable" }
		};

		// Age is added last and read back by both HowOld answers.
		phys.patientData.Add("patientAge",(float)36);

		dispatchInfo = "Welcome to the ParamediSIM tutorial.  This tutorial will guide you through the basics of a virtual patient care scenario.\n\nDuring a ParamediSIM scenario, this screen will normally display call and patient information from your current scenario.\n\nClick START SCENARIO to begin the tutorial and follow along with the step by step at the bottom of the screen.";
	}

	/// <summary>
	/// A plain dictionary lookup, so an unknown lead or rhythm name throws KeyNotFoundException.
	/// The value reflects whichever rhythm method last rewrote that entry.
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
	/// Computes the end-tidal target from phys.actualRespRate and the etco2 baseline, clamping the
	/// adjusted cases to 2–100. Without an advanced airway, every rate from 10 to 20 returns the
	/// baseline. Below 10, each missing breath adds 2, so a rate of 6 with a baseline of 40 gives
	/// 48. Above 20, each extra breath subtracts 1, so 25 gives 35.
	/// </summary>
	public float GetETCO2()
	{
		float calcETCO2 = 0;
		
		// With neither an ett nor an igel entry applied, the normal band is 10 to 20 and apnea has
		// its own rule below.
		if(phys.appliedItems.ContainsKey("ett") == false && phys.appliedItems.ContainsKey("igel") == false )
		{
			if (phys.actualRespRate >= 10 && phys.actualRespRate <= 20)
			{
				calcETCO2 = etco2;
			}
			else  if (phys.actualRespRate < 10 && phys.actualRespRate >= 8)
			{
				calcETCO2 = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
			}
			else if (phys.actualRespRate < 8 && phys.actualRespRate != 0)
			{
				calcETCO2 = Mathf.Clamp(etco2 + ((10 - phys.actualRespRate) * 2), 2, 100);
			}
			else if (phys.actualRespRate > 20)
			{
				calcETCO2 = Mathf.Clamp(etco2 - (Mathf.Abs(phys.actualRespRate - 20)), 2, 100);
			}
			else if (phys.actualRespRate == 0)
			{
				// Apnea without an airway adds etco2Factor instead of the per-breath slope: a
				// baseline of 40 plus a factor of 30 gives 70.
				calcETCO2 = Mathf.Clamp(etco2 + etco2Factor, 2, 100);
			}
			return calcETCO2;
		}
		else
		{
			// With an ett or igel only exactly 10 counts as normal. A rate of 12 gives 40 − 2 =
			// 38, and a rate of 0 follows the slope rule, giving 40 + 20 = 60 rather than using
			// etco2Factor.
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
				return Mathf.Clamp(etco2 - (Mathf.Abs(phys.actualRespRate - 10)), 2, 100);
			}
			return 0;
		}
	}

	/// <summary>
	/// Maps a question key to its text answer; unknown keys return null. Time is read live as the
	/// system clock's day of the week, and Weigh and HowOld are built from weight and patientData.
	/// </summary>
	public string Question(string theQuestion)
	{
		string reply = null;
		if (theQuestion == "WhatHappened")
		{
			reply = question_WhatHappened;
		}
		else if (theQuestion == "Symptoms")
		{
			reply = question_Symptoms;
		}
		else if (theQuestion == "SymptomsStart")
		{
			reply = question_SymptomsStart;
		}
		else if (theQuestion == "Allergies")
		{
			reply = question_Allergies;
		}
		else if (theQuestion == "Medications")
		{
			reply = question_Medications;
		}
		else if (theQuestion == "MedicalConditions")
		{
			reply = question_MedicalConditions;
		}
		else if (theQuestion == "OralIntake")
		{
			reply = question_OralIntake;
		}
		else if (theQuestion == "Location")
		{
			reply = question_Location;
		}
		else if (theQuestion == "Person")
		{
			reply = question_Person;
		}
		else if (theQuestion == "Time")
		{
			reply = System.DateTime.Now.DayOfWeek.ToString();
		}
		else if (theQuestion == "DoingStart")
		{
			reply = question_DoingStart;
		}

		else if (theQuestion == "PainStart")
		{
			reply = question_PainStart;
		}
		else if (theQuestion == "BetterWorse")
		{
			reply = question_BetterWorse;
		}
		else if (theQuestion == "Radiate")
		{
			reply = question_Radiate;
		}
		else if (theQuestion == "DescribePain")
		{
			reply = question_DescribePain;
		}

		else if (theQuestion == "Weigh")
		{
			reply = "I weigh " + weight.ToString();
		}
		else if (theQuestion == "HowOld")
		{
			// Throws KeyNotFoundException if called before InitializeScenario has added
			// patientAge.
			reply = "I am " + phys.patientData["patientAge"].ToString() + " years old";
		}
		return reply;
	}

	/// <summary>
	/// The voice counterpart of Question, returning pipe-separated segments. Unknown keys return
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
			// The voice form of this question also calls Allergies on the TutorialBarMain added in
			// Awake; the text form makes no such call.
			GameObject.Find("Tutorial Bar").GetComponent<TutorialBarMain> ().Allergies ();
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
			// Spells the weight out as spoken segments. Two digits become the tens word and then
			// the units: "87" gives "80|7", while "80" gives "80" alone.
			string reply1 = "";
			string first1 = weight.ToString();
			string second1 = "";
			// Three digits give the hundreds digit, then "hundred", then the tens word, then the
			// units: "123" gives "1|hundred|20|3". A tens digit of 1 keeps the last two digits
			// together, so "115" gives "1|hundred|15", and "100" gives "1|hundred".
			if (first1.Length == 3)
  			{
				string final1 = "";
				if (first1.Substring(2,1) != "0" && first1.Substring(1,1) != "1"){
					second1 = "|" + first1.Substring(2,1);
				}

				if (first1.Substring(1,1) != "0" && first1.Substring(1,1) != "1") {
					final1 = "|" + first1.Substring(1,1) + "0";
				} else if (first1.Substring(1,1) == "1"){
					final1 = "|" + first1.Substring(1,2);
				}
				reply1 = first1.Substring(0,1) + "|hundred" + final1 + second1;
			} 
			else if (first1.Length == 2)
  			{
				if (first1.Substring(1,1) != "0") 
				{
					second1 = "|" + first1.Substring(1,1);
				}

				reply1 = first1.Substring(0,1) + "0" + second1;
			}
			else if (first1.Length == 1) {
				reply1 = first1;
			}
			return "I|weigh|" + reply1 + "|kilograms";
		}
		else if (theQuestion == "HowOld")
		{
			string reply2 = "";
			// Uses the same two-digit rule as Weigh, so age 36 gives "30|6". Other lengths leave
			// the number segment empty.
			string first2 = phys.patientData["patientAge"].ToString();
			string second2 = "";
			if (first2.Length == 2)
  			{ 
				if (first2.Substring(1,1) != "0") 
				{
					second2 = "|" + first2.Substring(1,1);
				}

				reply2 = first2.Substring(0,1) + "0" + second2;
			}
			else if (first2.Length == 1) {
				reply2 = first2;
			}
			return "I|am|" + reply2 + "|years|old";
		}
		return null;
	}

	/// <summary>
	/// A direct lookup that throws for a body part missing from the palpation table.
	/// </summary>
	public string Palpate(string bodyPart)
	{
		return (palpateData[bodyPart]);
	}

	/// <summary>
	/// The same lookup on the inspection table, which also has the male_back key.
	/// </summary>
	public string Inspect(string bodyPart)
	{
		return (inspectData[bodyPart]);
	}

	//This is where physiologic reactions such as heart rate, blood pressure, and respiratory rate is adjusted.
	public void SimulatePhysiology()
	{
		// The order matters. Blood pressure reads the heart rate set just before it, LOC reads
		// this tick's pressure and SpO2, and CalculateRhythm reads the oxygen reserve that
		// CalculateOxygenSaturation has just updated.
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
	/// Rebuilds phys.heartRate from the patientData baseline plus the summed effects of every drug
	/// entry, hypoxia and the vagal drop, then rounds and clamps the result to 0–240. Only the
	/// baseline carries over from one call to the next.
	/// </summary>
	private void CalculateHeartRate()
	{
		// An arrest rhythm holds the live rate at zero.
		if (phys.heartRate == 0 && (phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF" || phys.currentRhythm == "Asystole" || phys.currentRhythm == "cpr"))
		{
			return;
		}
		float hrChange = 0;
		foreach (Drug drugEntry in phys.drugsList)
		{
			// Pump epinephrine takes the first tier whose threshold its dose meets; each threshold
			// is a rate times weight/6. At 80 kg the top tier starts at about 0.00253 and adds the
			// whole gap to 160, so a baseline of 80 reaches 160. Lower tiers add a half, a third,
			// and so on down to a tenth.
			if (drugEntry.drugName == "Epinephrine" && drugEntry.route == "Pump")
			{
				if(drugEntry.currentDose >= 0.00019f * weight / 6)
				{
					hrChange += 160 - phys.patientData["heartRate"];
				}
				else if(drugEntry.currentDose >= 0.00014f * weight / 6)
				{
					hrChange += (160 - phys.patientData["heartRate"])/2;
				}
				else if(drugEntry.currentDose >= 0.00012f * weight / 6)
				{
					hrChange += (160 - phys.patientData["heartRate"])/3;
				}
				else if(drugEntry.currentDose >= 0.00011f * weight / 6)
				{
					hrChange += (160 - phys.patientData["heartRate"])/4;
				}
				else if(drugEntry.currentDose >= 0.00009f * weight / 6)
				{
					hrChange += (160 - phys.patientData["heartRate"])/5;
				}
				else if(drugEntry.currentDose >= 0.00008f * weight / 6)
				{
					hrChange += (160 - phys.patientData["heartRate"])/6;
				}
				else if(drugEntry.currentDose >= 0.00006f * weight / 6)
				{
					hrChange += (160 - phys.patientData["heartRate"])/7;
				}
				else if(drugEntry.currentDose >= 0.00004f * weight / 6)
				{
					hrChange += (160 - phys.patientData["heartRate"])/8;
				}
				else if(drugEntry.currentDose >= 0.00002f * weight / 6)
				{
					hrChange += (160 - phys.patientData["heartRate"])/9;
				}
				else if(drugEntry.currentDose >= 0.00001f * weight / 6)
				{
					hrChange += (160 - phys.patientData["heartRate"])/10;
				}
			}
			else if (drugEntry.drugName == "Norepinephrine" && drugEntry.route == "Pump")
			{
				// Norepinephrine is judged by dose over weight times 6. Below 0.0003 it slows the
				// rate by 3, from 0.0005 to just under 0.001 it adds 5, and from 0.001 it adds 10.
				// From 0.0003 to 0.0005 it has no effect.
				float mcgkgmin = (drugEntry.currentDose / weight) * 6;
				if (mcgkgmin < 0.0003)
				{
					hrChange -= 3;
				}
				if (mcgkgmin >= 0.0005 && mcgkgmin < 0.001f)
				{
					hrChange += 5;
				}
				if (mcgkgmin >= 0.001f)
				{
					hrChange += 10;
				}
			}
			else if (drugEntry.drugName == "Dopamine" && drugEntry.route == "Pump")
			{
				// Dopamine scales the gap to 160 by dose×6/weight×22.8. A dose of 0.05 at 80 kg
				// gives 0.0855, so a baseline of 80 gains about 7.
				hrChange += (160 - phys.patientData["heartRate"]) * ((drugEntry.currentDose * 6 / weight * 22.8f));
			}
			else if (drugEntry.drugName == "Salbutamol" || drugEntry.drugName == "Albuterol")
			{
				// Salbutamol or albuterol adds 30% of the gap to 160 per unit of dose, with the
				// dose capped at 1, so a baseline of 80 gains up to 24.
				hrChange += (160-phys.patientData["heartRate"]) * Mathf.Clamp(drugEntry.currentDose, 0, 1) * 0.3f;
			}
			else if (drugEntry.drugName == "Lorazepam")
			{
				// Either lorazepam tier slows the rate by a tenth of the baseline, capped at 5. A
				// baseline of 80 gives 8, which clamps to 5.
				if (drugEntry.currentDose >= 1.8f)
				{
					hrChange -= Mathf.Clamp(phys.patientData["heartRate"] / 10, 0, 5);
				}
				else if (drugEntry.currentDose >= 0.8f)
				{
					hrChange -= Mathf.Clamp(phys.patientData["heartRate"] / 10, 0, 5);
				}
			}
		}

		// Hypoxic tachycardia begins once the reserve falls below 100. With a maximum of 120 and a
		// reserve of 60, the rate gains 60 × spo2TachycardiaFactor.
		if(phys.oxygenReserve < 100)
		{
			hrChange += ((phys.maxOxygenReserve - phys.oxygenReserve) * phys.patientData["spo2TachycardiaFactor"]);
		}

		// vagalPulseDrop is 0 except while CarotidMassage is running.
		hrChange -= phys.patientData["vagalPulseDrop"];

		// A result above 160 feeds the SVT counter in CalculateRhythm, and 150 or more turns a
		// SinusTach label into SVT.
		phys.heartRate = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["heartRate"] + hrChange), 0,240);
	}

	/// <summary>
	/// Builds systolic from the patientData baseline plus drug, fluid and vagal effects and clamps
	/// it to 0–220. It then derives diastolic from phys.pulsePressure and updates the wrist pulses.
	/// </summary>
	private void CalculateBloodPressure()
	{
		float bpChange = 0;
		foreach (Drug drugEntry in phys.drugsList)
		{
			if (drugEntry.drugName == "Fentanyl")
			{
				float drugTotal = drugEntry.currentDose;
				// Naloxone offsets fentanyl at a tenth of its own dose, clamped so the effective
				// amount stays between 0 and the given dose. The remainder lowers systolic by 1
				// mmHg per 0.01, so 0.1 unreversed gives −10.
				foreach (Drug naloxEntry in phys.drugsList)
				{
					if (naloxEntry.drugName == "Naloxone")
					{
						drugTotal = Mathf.Clamp(drugTotal - (naloxEntry.currentDose / 10),0,drugEntry.currentDose);
					}
				}
				bpChange -= drugTotal / 0.01f;
			}
			else if (drugEntry.drugName == "Morphine")
			{
				float drugTotal = drugEntry.currentDose;
				// Morphine is reversed at ten times the naloxone dose, so 0.4 naloxone cancels up
				// to 4. Each remaining unit lowers systolic by 2.2, so 5 unreversed gives −11.
				foreach (Drug naloEntry in phys.drugsList)
				{
					if (naloEntry.drugName == "Naloxone")
					{
						drugTotal = Mathf.Clamp(drugTotal - (naloEntry.currentDose * 10),0,drugEntry.currentDose);
					}
				}
				bpChange -= drugTotal * 2.2f;
			}
			else if (drugEntry.drugName == "NitroSpray")
			{
				// Nitro spray lowers systolic by 80 per unit, so 0.4 gives −32. Midazolam below
				// lowers it by half its dose.
				bpChange -= drugEntry.currentDose * 80;
			}
			else if (drugEntry.drugName == "Midazolam")
			{
				bpChange -= drugEntry.currentDose / 2;
			}
			else if (drugEntry.drugName == "Salbutamol" || drugEntry.drugName == "Albuterol")
			{
				// Salbutamol or albuterol adds a quarter of the gap to 220 whatever the dose, so a
				// baseline of 120 gains 25.
				bpChange += (220 - phys.patientData["bpSystolic"]) / 4;
			}
			else if (drugEntry.drugName == "Lorazepam")
			{
				// The lorazepam tiers stack. At 0.8 up to 6 is subtracted, and at 1.8 up to 10
				// more, each as a tenth of the baseline systolic. A baseline of 120 with a dose of
				// 2.0 loses 12 clamped to 6, plus 12 clamped to 10, for 16 in all.
				if (drugEntry.currentDose >= 0.8f)
				{
					bpChange -= Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0, 6);
				}
				if (drugEntry.currentDose >= 1.8f)
				{
					bpChange -= Mathf.Clamp(phys.patientData["bpSystolic"] / 10, 0, 10);
				}
			}
			else if (drugEntry.drugName == "Epinephrine" && drugEntry.route == "Pump")
			{
				// Uses the same tier table as epinephrine in CalculateHeartRate, but aims at a
				// ceiling of 220, so the top tier lifts a baseline of 120 by 100.
				if(drugEntry.currentDose >= 0.00019f * weight / 6)
				{
					bpChange += 220 - phys.patientData["bpSystolic"];
				}
				else if(drugEntry.currentDose >= 0.00014f * weight / 6)
				{
					bpChange += (220 - phys.patientData["bpSystolic"])/2;
				}
				else if(drugEntry.currentDose >= 0.00012f * weight / 6)
				{
					bpChange += (220 - phys.patientData["bpSystolic"])/3;
				}
				else if(drugEntry.currentDose >= 0.00011f * weight / 6)
				{
					bpChange += (220 - phys.patientData["bpSystolic"])/4;
				}
				else if(drugEntry.currentDose >= 0.00009f * weight / 6)
				{
					bpChange += (220 - phys.patientData["bpSystolic"])/5;
				}
				else if(drugEntry.currentDose >= 0.00008f * weight / 6)
				{
					bpChange += (220 - phys.patientData["bpSystolic"])/6;
				}
				else if(drugEntry.currentDose >= 0.00006f * weight / 6)
				{
					bpChange += (220 - phys.patientData["bpSystolic"])/7;
				}
				else if(drugEntry.currentDose >= 0.00004f * weight / 6)
				{
					bpChange += (220 - phys.patientData["bpSystolic"])/8;
				}
				else if(drugEntry.currentDose >= 0.00002f * weight / 6)
				{
					bpChange += (220 - phys.patientData["bpSystolic"])/9;
				}
				else if(drugEntry.currentDose >= 0.00001f * weight / 6)
				{
					bpChange += (220 - phys.patientData["bpSystolic"])/10;
				}
			}
			else if (drugEntry.drugName == "Norepinephrine" && drugEntry.route == "Pump")
			{
				// Norepinephrine scales the gap to 220 by dose/weight×4699. Dopamine below scales
				// it by dose×6/weight×6.
				bpChange += (220 - phys.patientData["bpSystolic"]) * ((drugEntry.currentDose / weight) * 4699);
			}
			else if (drugEntry.drugName == "Dopamine" && drugEntry.route == "Pump")
			{
				bpChange += (220 - phys.patientData["bpSystolic"]) * ((drugEntry.currentDose * 6 / weight * 6));
			}
		}
		// Fluids add ivFluid × fluidfactor, capped at 25: 500 at 0.02 adds 10.
		if (phys.ivFluid > 0)
		{
			bpChange += Mathf.Clamp(phys.ivFluid * phys.patientData["fluidfactor"], 0, 25);
		}
		bpChange -= phys.patientData["vagalBPDrop"];
		phys.bpSystolic = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["bpSystolic"] + bpChange, 0, 220));

		// Diastolic keeps the pulse pressure but stays between 0 and systolic. A systolic of 60
		// with a pulse pressure of 34 gives 26; a systolic of 20 gives 0.
		phys.bpDiastolic = Mathf.Clamp(phys.bpSystolic - phys.pulsePressure, 0, phys.bpSystolic);
		// A heart rate of 0 zeroes both pressures after the calculation, so no drug can produce a
		// pressure during arrest.
		if (phys.heartRate == 0)
		{
			phys.bpSystolic = 0;
			phys.bpDiastolic = 0;
		}
		// Below 90 systolic the wrist pulses are hidden. Otherwise the baseline flags are
		// restored, and phys.Tourniquet is called only on that branch, after the restore.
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
	/// Moves the oxygen reserve by this tick's breaths minus the drain. Once the reserve is under
	/// 100, it then scales both the SpO2 baseline and any supplemental oxygen by reserve/100.
	/// </summary>
	private void CalculateOxygenSaturation()
	{
		float spoO2Change = 0;
		// Only one oxygen device counts, checked in the order NRB, nasal cannula, nebulizer. NRB
		// flow is not clamped, while the cannula caps at 6 and the nebulizer at 10.
		if (phys.appliedItems.ContainsKey("nrb") == true)
		{
			spoO2Change += (phys.appliedItems["nrb"].GetComponent<NRBApplied>().flowRate * phys.patientData["oxygenEffectiveness"]);
		}
		else if (phys.appliedItems.ContainsKey("nasal_cannula") == true)
		{
			spoO2Change += Mathf.Clamp(phys.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate, 0, 6) * phys.patientData["oxygenEffectiveness"];
		}
		else if (phys.appliedItems.ContainsKey("nebulizer") == true)
		{
			spoO2Change += Mathf.Clamp(phys.appliedItems["nebulizer"].GetComponent<NebulizerApplied>().flowRate, 0, 10) *
				phys.patientData["oxygenEffectiveness"];
		}
		// In arrest, delivered breaths count only during 30:2 CPR or unpaused continuous CPR.
		// Otherwise the pending breath effectiveness is thrown away.
		if (phys.heartRate == 0 && phys.appliedItems.ContainsKey("cpr_thirtytotwo") == false)
		{
			if (phys.appliedItems.ContainsKey("cpr_continuous") == false)
			{
				phys.breathEffectiveness = 0;
			}
			else if (phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause == true)
			{
				phys.breathEffectiveness = 0;
			}
		}
		// breathEffectiveness is consumed and reset on each call, so each delivered breath adds to
		// the reserve exactly once.
		phys.oxygenReserve += phys.breathEffectiveness;
		phys.breathEffectiveness = 0;

		if (phys.appliedItems.ContainsKey("cpr_thirtytotwo") == true)
		{
			// Integer division: with a factor of 5, the 30:2 drain is 2 per call instead of 5.
			phys.oxygenReserve -= (phys.oxygenReserveFactor / 2);
		}
		else 
		{
			phys.oxygenReserve -= (phys.oxygenReserveFactor);
		}

			// Clamping after the drain keeps the reserve between 0 and maxOxygenReserve. A
			// starting reserve of 200 becomes 120 here on the first call.
			phys.oxygenReserve = Mathf.Clamp(phys.oxygenReserve, 0, phys.maxOxygenReserve);

		float multiplier;
		if (phys.oxygenReserve < 100)
		{
			multiplier = (phys.oxygenReserve / 100f);
		}
		else
		{
			multiplier = 1;
		}
		// A baseline of 96 with a 4 L cannula at effectiveness 1 and a reserve of 80 gives (96 +
		// 4) × 0.8 = 80. At a reserve of 100 or more the same inputs give 100 after clamping.
		phys.spo2 = Mathf.Round(Mathf.Clamp(((phys.patientData["spo2"] * multiplier) + (spoO2Change * multiplier)), 0, 100));
	}

	/// <summary>
	/// Derives a candidate level from glucose, sedation score, systolic pressure and SpO2. It never
	/// reports a level better than this component's current LOC, and it calls phys.ChangeLOC only
	/// when the result differs from that field.
	/// </summary>
	private void CalculateLOC()
	{
		string checkedLOC = LOC;
		int calculatedSedation = 0;
		// Each sedating drug adds a capped score. Fentanyl scores 1 per 0.05 after naloxone,
		// morphine 1 per 3, midazolam 1 per unit, and haloperidol 1 per 2 up to 3. Ketamine scores
		// 4 above 0.5×weight or 10 above 0.7×weight, so at 80 kg a dose of 50 scores 4.
		foreach (Drug drugEntry in phys.drugsList)
		{
			if (drugEntry.drugName == "Fentanyl")
			{
				float drugTotal = drugEntry.currentDose;
				foreach (Drug naloxEntry in phys.drugsList)
				{
					if (naloxEntry.drugName == "Naloxone")
					{
						drugTotal = Mathf.Clamp(drugTotal - (naloxEntry.currentDose / 10),0,drugEntry.currentDose);
					}
				}
				calculatedSedation += Mathf.Clamp(Mathf.RoundToInt(drugTotal / 0.05f), 0, 10);
			}
			else if (drugEntry.drugName == "Morphine")
			{
				float drugTotal = drugEntry.currentDose;
				foreach (Drug naloxEntry in phys.drugsList)
				{
					if (naloxEntry.drugName == "Naloxone")
					{
						drugTotal = Mathf.Clamp(drugTotal - (naloxEntry.currentDose * 10),0,drugEntry.currentDose);
					}
				}
				calculatedSedation += Mathf.Clamp(Mathf.RoundToInt(drugTotal / 3), 0, 10);
			}
			else if (drugEntry.drugName == "Ketamine")
			{
				if (drugEntry.currentDose > 0.7 * weight)
				{
					calculatedSedation += 10;
				}
				else if (drugEntry.currentDose > 0.5 * weight)
				{
					calculatedSedation += 4;
				}
			}
			else if (drugEntry.drugName == "Midazolam")
			{
				calculatedSedation += Mathf.Clamp(Mathf.RoundToInt(drugEntry.currentDose), 0, 10);
			}
			else if (drugEntry.drugName == "Haloperidol")
			{
				calculatedSedation += Mathf.Clamp(Mathf.RoundToInt(drugEntry.currentDose / 2), 0, 3);
			}
		}

			phys.sedationLevel = calculatedSedation;
			// Glucose sets the starting point: 3.5 or more gives Alert, and 2.5 to under 3.5 gives
			// Verbal. Below 2.5 the starting point stays this component's LOC.
			if (checkedLOC != "Alert" && phys.glucose >= 3.5f)
			{
				checkedLOC = "Alert";
			}
			if (checkedLOC != "Verbal" && phys.glucose < 3.5f && phys.glucose >= 2.5f)
			{
				checkedLOC = "Verbal";
			}

			// An Alert or Verbal candidate becomes Pain at a sedation score of 4 or more, at
			// glucose from 2 to under 2.5, or at a systolic at or below 74.
			if (checkedLOC == "Alert" || checkedLOC == "Verbal" && checkedLOC != "Pain")
			{
				if (phys.sedationLevel >= phys.patientData["dissociationSedation"])
				{
					checkedLOC = "Pain";
				}
				else if (phys.glucose < 2.5f && phys.glucose >= 2f)
				{
					checkedLOC = "Pain";
				}
				else if (phys.bpSystolic <= phys.patientData["BPPain"])
				{
					checkedLOC = "Pain";
				}
			}
			// Any one of these makes the patient Unresponsive: glucose below 2, a sedation score
			// of 9 or more, glucose at or below lowGlucoseLevel, systolic at or below 60, or SpO2
			// at or below 82.
			if (checkedLOC != "Unresponsive")
			{
				if (phys.glucose < 2f)
				{
					checkedLOC = "Unresponsive";
				}
				else if (phys.sedationLevel >= phys.patientData["fullSedation"])
				{
					checkedLOC = "Unresponsive";
				}
				else if (checkedLOC != "Unresponsive" && phys.glucose <= phys.patientData["lowGlucoseLevel"])
				{
					checkedLOC = "Unresponsive";
				}
				else if (phys.bpSystolic <= phys.patientData["BPUnresponsive"])
				{
					checkedLOC = "Unresponsive";
				}
				else if (phys.spo2 <= phys.patientData["oxygenSatUnresponsive"])
				{
					checkedLOC = "Unresponsive";
				}
			}
			// The candidate may not be better than GetLOC. Unresponsive stays Unresponsive, Pain
			// holds against Alert or Verbal, and Verbal holds against Alert. For example, with LOC
			// Verbal and glucose back at 5, the result stays Verbal.
			if (GetLOC() == "Unresponsive")
			{
				checkedLOC = "Unresponsive";
			}
			else if (GetLOC() == "Pain" && checkedLOC == "Alert" || GetLOC() == "Pain" && checkedLOC == "Verbal")
			{
				checkedLOC = "Pain";
			}
			else if (GetLOC() == "Verbal" && checkedLOC == "Alert")
			{
				checkedLOC = "Verbal";
			}

			// The comparison is with this component's field, so ChangeLOC is called on every tick
			// on which the candidate differs from it.
			if (checkedLOC != LOC)
			{
				phys.ChangeLOC(checkedLOC);
			}
	}

	/// <summary>
	/// Sets phys.paralyzed from the drug list and acts only when the value changes, so breathing is
	/// stopped or restarted once per transition rather than on every tick.
	/// </summary>
	private void CalculateParalyzed()
	{
		bool paralyzed = false;

		foreach (Drug drugEntry in phys.drugsList)
		{
			// Rocuronium paralyzes at 0.15 × weight (12 at 80 kg) and succinylcholine at 0.4 ×
			// weight (32 at 80 kg). Any single entry is enough.
			if (drugEntry.drugName == "Rocuronium" && drugEntry.currentDose >= 0.15f * phys.weight)
			{
				paralyzed = true;
			}
			else if (drugEntry.drugName == "Succinylcholine" && drugEntry.currentDose >= 0.4f * weight)
			{
				paralyzed = true;
			}
		}

		if (paralyzed != phys.paralyzed)
		{
			if (paralyzed == false)
			{
				// Ending paralysis restores the saved baseline rate to the field, patientData and
				// phys before restarting phys's Breathing coroutine by name.
				respRate = paralysisRespRate;
				phys.patientData["respRate"] = paralysisRespRate;
				phys.respRate = phys.patientData["respRate"];
				phys.StartCoroutine("Breathing");
			}
			if (paralyzed == true)
			{
				// The baseline is saved before it is zeroed, so the restore branch has a rate to
				// return to.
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
	/// The displayed rate is the patientData baseline, or 0 whenever the heart rate is 0. Because
	/// this runs after CalculateHeartRate, an arrest on this tick stops breathing on the same tick.
	/// </summary>
	private void CalculateRespRate()
	{
		int respChange = 0;
		if (phys.heartRate == 0)
		{
			phys.respRate = 0;
		}
		else
		{
			phys.respRate = phys.patientData["respRate"] + respChange;
		}
	}

	/// <summary>
	/// Subtracts each analgesic's effect from the patientData pain baseline, then rounds and clamps
	/// the result to 0–10.
	/// </summary>
	private void CalculatePain()
	{
		float scaleChange = 0;
		foreach (Drug drugEntry in phys.drugsList)
		{
			if (drugEntry.drugName == "Fentanyl")
			{
				float drugTotal = drugEntry.currentDose;
				foreach (Drug naloxEntry in phys.drugsList)
				{
					if (naloxEntry.drugName == "Naloxone")
					{
						drugTotal = Mathf.Clamp(drugTotal - (naloxEntry.currentDose / 10),0,drugEntry.currentDose);
					}
				}
				// Fentanyl after naloxone removes one point per 0.025 times painMedEffectiveness,
				// so 0.05 removes 2. Morphine removes one point per unit and midazolam one per
				// 2.5.
				scaleChange -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (drugTotal / 0.025f));
			}
			else if (drugEntry.drugName == "Morphine")
			{
				float drugTotal = drugEntry.currentDose;
				foreach (Drug naloxEntry in phys.drugsList)
				{
					if (naloxEntry.drugName == "Naloxone")
					{
						drugTotal = Mathf.Clamp(drugTotal - (naloxEntry.currentDose * 10),0,drugEntry.currentDose);
					}
				}
				scaleChange -= Mathf.Round(phys.patientData["painMedEffectiveness"] * drugTotal);
			}
			else if (drugEntry.drugName == "Midazolam")
			{
				scaleChange -= Mathf.Round(phys.patientData["painMedEffectiveness"] * (drugEntry.currentDose / 2.5f));
			}
			else if (drugEntry.drugName == "NitroSpray")
			{
				// Nitro relief scales with dose/0.4 and is capped at nitroRelief, so 0.4 removes 4
				// and 0.8 still removes 4.
				scaleChange -= (Mathf.Clamp((drugEntry.currentDose / 0.4f) * phys.patientData["nitroRelief"], 0,
					phys.patientData["nitroRelief"]));
			}
			else if (drugEntry.drugName == "Ketamine")
			{
				// Ketamine above 0.2 × weight (16 at 80 kg) removes a flat 4 ×
				// painMedEffectiveness.
				if(drugEntry.currentDose > 0.2f * weight)
				{
					scaleChange -= phys.patientData["painMedEffectiveness"] * 4;
				}
			}
		}
		phys.painScale = Mathf.RoundToInt(Mathf.Clamp(phys.patientData["painScale"] + scaleChange, 0, 10));
	}

	/// <summary>
	/// Nausea is the patientData baseline plus morphine dose × painMedNausea, minus dimenhydrinate
	/// and phys.nauseaReduced, clamped to 0–10. One roll then decides whether the patient vomits or
	/// complains.
	/// </summary>
	private void CalculateNausea()
	{
		float scaleChange = 0;
		foreach (Drug drugEntry in phys.drugsList)
		{
			if (drugEntry.drugName == "Morphine")
			{
				scaleChange += drugEntry.currentDose * phys.patientData["painMedNausea"];
			}
			else if (drugEntry.drugName == "Dimenhydrinate")
			{
				// Dimenhydrinate counts up to 50 of its dose: 50 / 25 × 5 removes 10.
				scaleChange -= (Mathf.Clamp(drugEntry.currentDose, 0, 50) / 25) * phys.patientData["antiemeticEffectiveness"];
			}
		}
		scaleChange -= phys.nauseaReduced;
		phys.nausea = Mathf.Clamp(Mathf.RoundToInt(phys.patientData["nausea"] + scaleChange), 0, 10);
		// Integer Range(1, 50) rolls 1 to 49. At nausea 10, a roll of 5 or less vomits. At 5 or
		// more while Alert, rolls 1 to 4 each speak one line and log it, so a patient at 10 never
		// speaks, because those rolls have already vomited.
		int nauseaSound = UnityEngine.Random.Range(1, 50);
		if (phys.nausea == 10 && nauseaSound <= 5)
		{
			phys.Vomit();
		}
		else if (phys.nausea >= 5 && phys.LOC == "Alert")
		{
			if (nauseaSound == 1)
			{
				phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I feel|sick"));
				phys.NewEvent("Patient: \"I feel sick\"","PatientVoice", false);
			}
			if (nauseaSound == 2)
			{
				phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|be|sick"));
				phys.NewEvent("Patient: \"I'm going to be sick\"", "PatientVoice", false);
			}
			if (nauseaSound == 3)
			{
				phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("I'm|going to|throw up"));
				phys.NewEvent("Patient: \"I'm going to throw up\"", "PatientVoice", false);
			}
			if (nauseaSound == 4)
			{
				phys.patientVoice.StartCoroutine(phys.patientVoice.Speak("my|stomach|is|sick"));
				phys.NewEvent("Patient: \"My stomach is sick\"", "PatientVoice", false);
			}
		}
	}

	/// <summary>
	/// Steers phys.etco2 toward GetETCO2 by a random 1 to 4 per call instead of jumping. The
	/// exception is an ETT at or past maxTubeDepth, which sets half the target at once.
	/// </summary>
	private void CalculateEndTidal()
	{
		if (phys.appliedItems.ContainsKey("ett") == true) //Due to the need to have an accurate end tidal carbon dioxide
		{												 //When eculating the viable depth of an ET tube has been added
			if (phys.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= phys.patientData["maxTubeDepth"])
			{
				phys.etco2 = Mathf.RoundToInt(0.5f * (GetETCO2()));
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
	/// Checks the arrest triggers, then relabels sinus rhythms from the rate. The relabel changes
	/// only phys.currentRhythm; the ECG strings are not rewritten.
	/// </summary>
	private void CalculateRhythm()
	{
		// A reserve at or below oxygenReserveLimit arrests the patient unless an arrest rhythm is
		// already set, so Code is not restarted on every tick.
		if (phys.oxygenReserve <= phys.patientData["oxygenReserveLimit"])
		{
			if (phys.currentRhythm != "VTach" && phys.currentRhythm != "CoarseVF" && phys.currentRhythm != "FineVF" &&
				phys.currentRhythm != "Asystole" && phys.currentRhythm != "cpr")
			{
				Code();
			}
		}
		else if (phys.heartRate > 160)
		{
			// Above 160 the phys.svtLimit counter grows by 1, by 2 above 180, or by 4 above 200.
			// Code fires on the first call where the counter already exceeds 7, so at a rate of
			// 190 from 0 that is the fifth such call.
			if (phys.svtLimit > phys.patientData["svtLimit"])
			{
				Code();
			}

			phys.svtLimit++;
			if (phys.heartRate > 180) {
				phys.svtLimit++;
			}
			if (phys.heartRate > 200) {
				phys.svtLimit += 2;
			}
		}
		
		// SVT is reached only from SinusTach, and SinusTach only from NSR above sinusLimit.
		if (phys.heartRate >= 150) {
			if (phys.currentRhythm == "SinusTach") {
				phys.currentRhythm = "SVT";
			}
		}
		else if (phys.heartRate > phys.patientData["sinusLimit"] && phys.currentRhythm == "NSR")
		{
			phys.currentRhythm = "SinusTach";
		}
	}

	/// <summary>
	/// Zeroes the displayed vitals, forces Unresponsive and enters VTach or CoarseVF. That starts
	/// the 20-second chain VTach → CoarseVF → FineVF → Asystole from there.
	/// </summary>
	public void Code() {
		phys.respRate = 0;
		phys.heartRate = 0;
		phys.bpSystolic = 0;
		phys.bpDiastolic = 0;
		phys.pulsePressure = 0;
		phys.ChangeLOC("Unresponsive");

		// Even odds between the two arrest entry points.
		if (UnityEngine.Random.Range(0, 2) == 0) {
			VTach();
		}
		else {
			CoarseVF();
		}
	}

	private void ROSC()
	{
		// A pending rhythm timer would otherwise take the patient back into arrest.
		StopAllCoroutines();
		// Needs a lifepak entry in phys.appliedItems and sets that monitor's nextRhythm to NSR.
		phys.appliedItems ["lifepak"].GetComponent<LifePakApplied> ().nextRhythm = "NSR";
		// Only phys.heartRate is set here. Because it is no longer 0, the next CalculateHeartRate
		// recomputes the rate from the patientData baseline.
		phys.heartRate = 60;
		int etco2Random = UnityEngine.Random.Range(60,90);
		// Both the live value and the etco2 baseline move to a value from 60 to 89, so later
		// GetETCO2 targets start from this baseline.
		etco2 = etco2Random;
		phys.etco2 = etco2Random;
		phys.NewStealthEvent("Return of Sponeantous Circulation", "ROSC");
	}

	/// <summary>
	/// Rewrites the twelve leads, relabels the rhythm and redraws the monitor. StopAllCoroutines
	/// then ends every coroutine this component started, including pending RhythmTimer, Adenosine
	/// and CarotidMassage runs.
	/// </summary>
	public void NSR() {
		ecgData["LeadI"] = ("0.000,0.000,0.015,0.065,0.064,-0.008,-0.022,-0.033,-0.038,-0.090,0.116,0.538,0.434,0.143,0.110,0.097,0.116,0.140,0.173,0.248,0.291,0.398,0.485,0.527,0.513,0.489,0.378,0.255,0.117,0.043,0.006,0.000,0.000,0.000");
		ecgData["LeadII"] = ("0.000,0.060,0.097,0.104,0.082,-0.006,-0.039,-0.061,-0.054,-0.052,0.195,0.480,-0.034,-0.104,-0.071,-0.056,-0.041,-0.025,-0.004,0.017,0.072,0.131,0.175,0.246,0.316,0.347,0.362,0.335,0.267,0.154,0.096,0.050,0.036,0.049");
		ecgData["LeadIII"] = ("0.000,0.025,0.097,0.122,0.070,0.020,0.015,0.010,0.006,0.002,0.048,0.056,-0.050,-0.450,-0.175,-0.147,-0.135,-0.135,-0.175,-0.211,-0.239,-0.269,-0.305,-0.342,-0.292,-0.203,-0.089,0.038,0.130,0.147,0.128,0.079,0.062,0.062");
		ecgData["aVR"] = ("0.000,-0.028,-0.056,-0.090,-0.118,-0.098,-0.014,0.019,0.012,0.019,0.031,-0.064,-0.467,-0.084,-0.030,-0.022,-0.028,-0.040,-0.065,-0.102,-0.144,-0.187,-0.261,-0.331,-0.386,-0.394,-0.387,-0.277,-0.185,-0.052,-0.017,-0.002,0.008,0.010");
		ecgData["aVL"] = ("0,0.000,-0.008,-0.015,-0.009,0.021,0.010,-0.040,-0.031,-0.003,-0.018,-0.038,0.199,0.499,0.334,0.145,0.136,0.127,0.141,0.176,0.240,0.279,0.313,0.348,0.360,0.329,0.239,0.145,0.037,0.03,0.00,0,0,0");
		ecgData["aVF"] = ("0.000,0.029,0.065,0.102,0.081,0.047,0.002,-0.031,-0.031,-0.020,0.005,0.156,-0.062,-0.290,-0.142,-0.133,-0.125,-0.125,-0.125,-0.125,-0.125,-0.117,-0.099,-0.039,0.037,0.115,0.163,0.184,0.166,0.127,0.076,0.048,0.027,0");
		ecgData["V1"] = ("0.000,0.008,0.015,0.006,-0.044,-0.086,-0.118,-0.106,-0.013,0.007,0.022,0.036,0.049,-0.273,-0.673,-0.250,0.090,0.067,0.051,0.047,0.044,0.035,0.018,-0.003,-0.028,-0.053,-0.078,-0.157,-0.183,-0.208,-0.203,-0.142,-0.081,0");
		ecgData["V2"] = ("0.000,0.004,0.008,0.001,-0.033,-0.078,-0.098,-0.070,-0.029,-0.010,-0.005,-0.005,-0.036,-0.153,-0.264,0.284,0.306,0.265,0.277,0.296,0.318,0.388,0.483,0.583,0.683,0.742,0.670,0.535,0.380,0.225,0.070,0.000,0,0");
		ecgData["V3"] = ("0.000,-0.005,-0.010,0.003,0.034,0.048,0.019,0.007,0.002,-0.008,-0.017,-0.027,-0.128,-0.060,0.130,0.375,0.361,0.448,0.519,0.610,0.701,0.869,1.087,1.362,1.631,1.868,1.912,1.733,1.451,1.031,0.596,0.172,0,0");
		ecgData["V4"] = ("0.000,0.013,0.031,0.049,0.037,0.019,0.003,-0.010,-0.010,-0.010,-0.091,0.545,1.022,0.775,0.389,0.336,0.359,0.403,0.493,0.586,0.728,0.961,1.182,1.353,1.428,1.349,1.181,0.939,0.576,0.300,0.162,0.099,0,0");
		ecgData["V5"] = ("0.000,0.027,0.057,0.067,0.055,0.036,0.003,0.000,0.000,-0.019,-0.105,0.562,1.021,0.610,0.333,0.347,0.360,0.437,0.540,0.653,0.792,0.948,1.167,1.378,1.443,1.318,1.160,0.834,0.528,0.288,0.188,0,0,0");
		ecgData["V6"] = ("0,0.027,0.044,0.062,0.068,0.033,-0.010,-0.010,-0.007,-0.018,-0.004,0.481,0.668,0.356,0.075,0.032,0.031,0.038,0.061,0.085,0.149,0.205,0.255,0.305,0.323,0.330,0.316,0.275,0.213,0.123,0.073,0.042,0.029,0");
		phys.currentRhythm = "NSR";
		phys.appliedItems ["lifepak"].GetComponent<LifePakApplied> ().CreateECG ("NSR");
		StopAllCoroutines ();
	}

    /// <summary>
    /// Writes the same lead set as NSR; only the label and the monitor rhythm differ. It also stops
    /// all of this component's coroutines.
    /// </summary>
    public void SVT() {
		ecgData["LeadI"] = ("0.000,0.000,0.015,0.065,0.064,-0.008,-0.022,-0.033,-0.038,-0.090,0.116,0.538,0.434,0.143,0.110,0.097,0.116,0.140,0.173,0.248,0.291,0.398,0.485,0.527,0.513,0.489,0.378,0.255,0.117,0.043,0.006,0.000,0.000,0.000");
		ecgData["LeadII"] = ("0.000,0.060,0.097,0.104,0.082,-0.006,-0.039,-0.061,-0.054,-0.052,0.195,0.480,-0.034,-0.104,-0.071,-0.056,-0.041,-0.025,-0.004,0.017,0.072,0.131,0.175,0.246,0.316,0.347,0.362,0.335,0.267,0.154,0.096,0.050,0.036,0.049");
		ecgData["LeadIII"] = ("0.000,0.025,0.097,0.122,0.070,0.020,0.015,0.010,0.006,0.002,0.048,0.056,-0.050,-0.450,-0.175,-0.147,-0.135,-0.135,-0.175,-0.211,-0.239,-0.269,-0.305,-0.342,-0.292,-0.203,-0.089,0.038,0.130,0.147,0.128,0.079,0.062,0.062");
		ecgData["aVR"] = ("0.000,-0.028,-0.056,-0.090,-0.118,-0.098,-0.014,0.019,0.012,0.019,0.031,-0.064,-0.467,-0.084,-0.030,-0.022,-0.028,-0.040,-0.065,-0.102,-0.144,-0.187,-0.261,-0.331,-0.386,-0.394,-0.387,-0.277,-0.185,-0.052,-0.017,-0.002,0.008,0.010");
		ecgData["aVL"] = ("0,0.000,-0.008,-0.015,-0.009,0.021,0.010,-0.040,-0.031,-0.003,-0.018,-0.038,0.199,0.499,0.334,0.145,0.136,0.127,0.141,0.176,0.240,0.279,0.313,0.348,0.360,0.329,0.239,0.145,0.037,0.03,0.00,0,0,0");
		ecgData["aVF"] = ("0.000,0.029,0.065,0.102,0.081,0.047,0.002,-0.031,-0.031,-0.020,0.005,0.156,-0.062,-0.290,-0.142,-0.133,-0.125,-0.125,-0.125,-0.125,-0.125,-0.117,-0.099,-0.039,0.037,0.115,0.163,0.184,0.166,0.127,0.076,0.048,0.027,0");
		ecgData["V1"] = ("0.000,0.008,0.015,0.006,-0.044,-0.086,-0.118,-0.106,-0.013,0.007,0.022,0.036,0.049,-0.273,-0.673,-0.250,0.090,0.067,0.051,0.047,0.044,0.035,0.018,-0.003,-0.028,-0.053,-0.078,-0.157,-0.183,-0.208,-0.203,-0.142,-0.081,0");
		ecgData["V2"] = ("0.000,0.004,0.008,0.001,-0.033,-0.078,-0.098,-0.070,-0.029,-0.010,-0.005,-0.005,-0.036,-0.153,-0.264,0.284,0.306,0.265,0.277,0.296,0.318,0.388,0.483,0.583,0.683,0.742,0.670,0.535,0.380,0.225,0.070,0.000,0,0");
		ecgData["V3"] = ("0.000,-0.005,-0.010,0.003,0.034,0.048,0.019,0.007,0.002,-0.008,-0.017,-0.027,-0.128,-0.060,0.130,0.375,0.361,0.448,0.519,0.610,0.701,0.869,1.087,1.362,1.631,1.868,1.912,1.733,1.451,1.031,0.596,0.172,0,0");
		ecgData["V4"] = ("0.000,0.013,0.031,0.049,0.037,0.019,0.003,-0.010,-0.010,-0.010,-0.091,0.545,1.022,0.775,0.389,0.336,0.359,0.403,0.493,0.586,0.728,0.961,1.182,1.353,1.428,1.349,1.181,0.939,0.576,0.300,0.162,0.099,0,0");
		ecgData["V5"] = ("0.000,0.027,0.057,0.067,0.055,0.036,0.003,0.000,0.000,-0.019,-0.105,0.562,1.021,0.610,0.333,0.347,0.360,0.437,0.540,0.653,0.792,0.948,1.167,1.378,1.443,1.318,1.160,0.834,0.528,0.288,0.188,0,0,0");
		ecgData["V6"] = ("0,0.027,0.044,0.062,0.068,0.033,-0.010,-0.010,-0.007,-0.018,-0.004,0.481,0.668,0.356,0.075,0.032,0.031,0.038,0.061,0.085,0.149,0.205,0.255,0.305,0.323,0.330,0.316,0.275,0.213,0.123,0.073,0.042,0.029,0");
		phys.currentRhythm = "SVT";
		phys.appliedItems ["lifepak"].GetComponent<LifePakApplied> ().CreateECG ("SVT");
		StopAllCoroutines ();
	}

    public void VTach() {
		ecgData["LeadI"] = ("0.000,0.020,0.058,0.046,0.024,0.042,0.082,0.103,0.180,0.155,0.136,0.196,0.242,0.167,0.071,-0.026,0.00");
		ecgData["LeadII"] = ("0.000,0.275,0.528,0.720,0.756,0.822,0.892,0.907,0.773,0.642,0.600,0.572,0.399,0.154,0.122,0.00,0.00");
		ecgData["LeadIII"] = ("0.000,0.117,0.271,0.492,0.711,0.840,0.883,0.933,0.938,0.906,0.748,0.648,0.586,0.498,0.210,0.1,0.00");
		ecgData["aVR"] = ("0.000,-0.025,0.066,0.098,0.130,0.215,0.349,0.464,0.514,0.429,0.265,0.189,0.117,0.037,-0.014,0.00,0.00");
		ecgData["aVL"] = ("0.000,0.067,0.087,0.091,0.150,0.270,0.391,0.319,0.239,0.160,0.072,-0.019,-0.067,-0.112,-0.072,-0.052,0.00");
		ecgData["aVF"] = ("0.000,0.008,0.242,0.471,0.619,0.736,0.865,0.871,0.849,0.745,0.661,0.544,0.368,0.097,0.002,0.000");
		ecgData["V1"] = ("0.000,0.075,0.235,0.192,0.218,0.219,0.249,0.223,0.192,0.140,0.131,0.160,0.075,-0.023,-0.076,0.019,0.00");
		ecgData["V2"] = ("0.000,0.400,0.800,1.112,1.212,1.324,1.452,1.486,1.444,1.272,1.144,1.072,0.943,0.676,0.064,-0.04,0.00");
		ecgData["V3"] = ("0.000,0.333,0.828,1.419,1.590,1.761,1.912,1.954,1.886,1.665,1.507,1.340,1.139,0.409,-0.019,-0.1,0.00");
		ecgData["V4"] = ("0.000,0.257,0.728,1.140,1.329,1.501,1.648,1.784,1.781,1.594,1.427,1.283,1.202,0.644,0.097,0.01,0.00");
		ecgData["V5"] = ("0.000,0.404,0.807,1.195,1.420,1.554,1.740,1.811,1.770,1.553,1.341,1.264,1.145,0.129,-0.073,-0.022,0.00");
		ecgData["V6"] = ("0.000,0.000,0.034,0.134,0.234,0.318,0.392,0.450,0.495,0.481,0.436,0.398,0.415,0.312,0.158,0.064");

		ecgData["PR"] = "PR 0.000s";
		ecgData["QRS"] = "QRS 0.174s";
		ecgData["QT"] = "0.300s/0.543s";
		ecgData["Axes"] = "0 ͦ -53 ͦ 256 ͦ";
		ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• wide QRS tachycardia\n• Left axis deviation\n• Left bundle branch block";
		ecgData["Interpretation2"] = "";

		phys.currentRhythm = "VTach";
		// A timer started here is ended by ROSC, NSR or SVT through StopAllCoroutines.
		StartCoroutine (RhythmTimer (20, "CoarseVF"));
	}

	/// <summary>
	/// CoarseVF and FineVF write identical lead and report strings. They differ in the label, the
	/// monitor rhythm and the next step scheduled.
	/// </summary>
	public void CoarseVF() {
		ecgData["LeadI"] = ("0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091");
		ecgData["LeadII"] = ("0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003");
		ecgData["LeadIII"] = ("0.000,0.194,0.388,0.581,0.493,0.266,0.039,0.246,0.447,0.454,0.569,0.294,0.019,0.116,0.330,0.586,0.574,0.420,-0.130,0.016,0.280,0.561,0.729,0.790,0.371,-0.212,0.011,0.233,0.447,0.609,0.545,0.484,0");
		ecgData["aVR"] = ("0.000,-0.140,-0.280,-0.420,-0.481,-0.366,-0.212,-0.139,-0.166,-0.231,-0.291,-0.291,-0.319,-0.226,-0.212,-0.267,-0.423,-0.346,-0.295,-0.191,-0.099,-0.174,-0.287,-0.308,-0.242,-0.173,-0.052,-0.057,-0.157,-0.257,-0.272,-0.217,-0.186");
		ecgData["aVL"] = ("0.000,-0.058,-0.057,-0.088,-0.245,-0.284,-0.123,0.011,0.022,0.030,0.033,-0.192,-0.271,-0.199,-0.050,0.038,0.052,-0.019,-0.220,-0.185,-0.185,-0.106,-0.110,0.001,-0.154,-0.214,-0.188,-0.166,-0.164,-0.139,-0.292,-0.359,0");
		ecgData["aVF"] = ("0.000,0.131,0.275,0.487,0.743,0.700,0.392,0.149,0.166,0.172,0.429,0.546,0.573,0.438,0.284,0.218,0.320,0.530,0.574,0.402,0.333,0.272,0.293,0.377,0.437,0.377,0.303,0.194,0.413,0.408,0.584,0.576,0.382");
		ecgData["V1"] = ("0.000,0.117,0.283,0.293,0.215,0.091,0.003,0.011,0.099,0.260,0.323,0.244,0.153,0.056,0.030,0.095,0.194,0.347,0.329,0.123,-0.001,-0.061,-0.041,0.257,0.324,0.300,0.095,-0.068,-0.108,-0.113,0.108,0.194,0.153");
		ecgData["V2"] = ("0.000,0.250,0.482,0.522,0.438,0.325,0.114,0.081,0.218,0.463,0.551,0.482,0.399,0.228,0.190,0.325,0.441,0.553,0.524,0.362,0.194,0.052,0.293,0.464,0.596,0.442,0.242,0.092,-0.019,0.004,0.284,0.418,0.367");
		ecgData["V3"] = ("0.000,0.181,0.362,0.489,0.414,0.369,0.312,0.134,0.209,0.335,0.503,0.522,0.449,0.348,0.196,0.167,0.282,0.439,0.596,0.508,0.308,0.108,-0.024,0.229,0.483,0.678,0.685,0.417,0.163,-0.091,-0.067,0.282,0.391");
		ecgData["V4"] = ("0.000,0.208,0.359,0.385,0.355,0.103,-0.241,-0.387,-0.150,-0.115,-0.067,0.001,0.042,-0.200,-0.109,0.114,0.256,0.168,-0.042,-0.138,-0.302,-0.110,0.207,0.310,0.217,-0.016,-0.301,-0.236,-0.092,0.171,0.276,0.271,0.121");
		ecgData["V5"] = ("0.000,0.192,0.304,0.367,0.363,0.112,-0.144,-0.253,-0.081,-0.025,-0.006,0.067,0.014,-0.275,-0.317,-0.086,0.144,0.111,0.003,-0.081,-0.359,-0.122,0.114,0.226,0.220,0.079,-0.246,-0.253,-0.021,0.095,0.199,0.185,0.098");
		ecgData["V6"] = ("0.000,0.121,0.241,0.360,0.368,0.294,0.041,-0.089,0.100,0.131,0.195,0.260,0.200,-0.094,-0.051,0.149,0.316,0.324,0.264,0.179,-0.137,0.034,0.195,0.330,0.324,0.165,-0.118,-0.138,0.038,0.215,0.380,0.251,0.122");

		ecgData["PR"] = "PR 0.000s";
		ecgData["QRS"] = "QRS 0.00";
		ecgData["QT"] = "0.000s/0.000s";
		ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
		ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
		ecgData["Interpretation2"] = "";

		phys.currentRhythm = "CoarseVF";
		phys.appliedItems ["lifepak"].GetComponent<LifePakApplied> ().CreateECG ("CoarseVF");
		StartCoroutine (RhythmTimer (20, "FineVF"));
	}

	public void FineVF() {
		ecgData["LeadI"] = ("0.000,-0.029,-0.042,0.083,0.183,0.040,-0.073,-0.073,-0.047,0.014,0.207,0.147,0.035,-0.002,-0.079,-0.082,0.032,0.149,0.125,-0.022,-0.049,-0.124,-0.129,0.064,0.125,0.048,-0.036,-0.085,-0.091,0.039,0.125,0.070,-0.091");
		ecgData["LeadII"] = ("0.000,0.209,0.418,0.626,0.739,0.356,0.016,0.231,0.429,0.468,0.668,0.481,0.199,0.163,0.359,0.552,0.592,0.428,0.119,0.051,0.244,0.437,0.624,0.715,0.401,-0.042,-0.036,0.207,0.411,0.614,0.694,0.474,-0.003");
		ecgData["LeadIII"] = ("0.000,0.194,0.388,0.581,0.493,0.266,0.039,0.246,0.447,0.454,0.569,0.294,0.019,0.116,0.330,0.586,0.574,0.420,-0.130,0.016,0.280,0.561,0.729,0.790,0.371,-0.212,0.011,0.233,0.447,0.609,0.545,0.484,0");
		ecgData["aVR"] = ("0.000,-0.140,-0.280,-0.420,-0.481,-0.366,-0.212,-0.139,-0.166,-0.231,-0.291,-0.291,-0.319,-0.226,-0.212,-0.267,-0.423,-0.346,-0.295,-0.191,-0.099,-0.174,-0.287,-0.308,-0.242,-0.173,-0.052,-0.057,-0.157,-0.257,-0.272,-0.217,-0.186");
		ecgData["aVL"] = ("0.000,-0.058,-0.057,-0.088,-0.245,-0.284,-0.123,0.011,0.022,0.030,0.033,-0.192,-0.271,-0.199,-0.050,0.038,0.052,-0.019,-0.220,-0.185,-0.185,-0.106,-0.110,0.001,-0.154,-0.214,-0.188,-0.166,-0.164,-0.139,-0.292,-0.359,0");
		ecgData["aVF"] = ("0.000,0.131,0.275,0.487,0.743,0.700,0.392,0.149,0.166,0.172,0.429,0.546,0.573,0.438,0.284,0.218,0.320,0.530,0.574,0.402,0.333,0.272,0.293,0.377,0.437,0.377,0.303,0.194,0.413,0.408,0.584,0.576,0.382");
		ecgData["V1"] = ("0.000,0.117,0.283,0.293,0.215,0.091,0.003,0.011,0.099,0.260,0.323,0.244,0.153,0.056,0.030,0.095,0.194,0.347,0.329,0.123,-0.001,-0.061,-0.041,0.257,0.324,0.300,0.095,-0.068,-0.108,-0.113,0.108,0.194,0.153");
		ecgData["V2"] = ("0.000,0.250,0.482,0.522,0.438,0.325,0.114,0.081,0.218,0.463,0.551,0.482,0.399,0.228,0.190,0.325,0.441,0.553,0.524,0.362,0.194,0.052,0.293,0.464,0.596,0.442,0.242,0.092,-0.019,0.004,0.284,0.418,0.367");
		ecgData["V3"] = ("0.000,0.181,0.362,0.489,0.414,0.369,0.312,0.134,0.209,0.335,0.503,0.522,0.449,0.348,0.196,0.167,0.282,0.439,0.596,0.508,0.308,0.108,-0.024,0.229,0.483,0.678,0.685,0.417,0.163,-0.091,-0.067,0.282,0.391");
		ecgData["V4"] = ("0.000,0.208,0.359,0.385,0.355,0.103,-0.241,-0.387,-0.150,-0.115,-0.067,0.001,0.042,-0.200,-0.109,0.114,0.256,0.168,-0.042,-0.138,-0.302,-0.110,0.207,0.310,0.217,-0.016,-0.301,-0.236,-0.092,0.171,0.276,0.271,0.121");
		ecgData["V5"] = ("0.000,0.192,0.304,0.367,0.363,0.112,-0.144,-0.253,-0.081,-0.025,-0.006,0.067,0.014,-0.275,-0.317,-0.086,0.144,0.111,0.003,-0.081,-0.359,-0.122,0.114,0.226,0.220,0.079,-0.246,-0.253,-0.021,0.095,0.199,0.185,0.098");
		ecgData["V6"] = ("0.000,0.121,0.241,0.360,0.368,0.294,0.041,-0.089,0.100,0.131,0.195,0.260,0.200,-0.094,-0.051,0.149,0.316,0.324,0.264,0.179,-0.137,0.034,0.195,0.330,0.324,0.165,-0.118,-0.138,0.038,0.215,0.380,0.251,0.122");

		ecgData["PR"] = "PR 0.000s";
		ecgData["QRS"] = "QRS 0.00";
		ecgData["QT"] = "0.000s/0.000s";
		ecgData["Axes"] = "0 ͦ 0 ͦ 0 ͦ";
		ecgData["Interpretation1"] = "• <b>Abnormal ECG *Unconfirmed **</b>\n• Ventricular fibrillation";
		ecgData["Interpretation2"] = "";

		phys.currentRhythm = "FineVF";
		phys.appliedItems ["lifepak"].GetComponent<LifePakApplied> ().CreateECG ("FineVF");
		StartCoroutine (RhythmTimer (20, "Asystole"));
	}

	/// <summary>
	/// The end of the chain: no further timer is started. Defibrillate's 25% branch also lands here
	/// from any rhythm.
	/// </summary>
	public void Asystole() {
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
		phys.appliedItems ["lifepak"].GetComponent<LifePakApplied> ().CreateECG ("Asystole");
	}

	public void CPR() {

	}

	public void PulseCheck() {

	}

	/// <summary>
	/// Moves the heart-rate baseline itself to 72, so later ticks stay near 72 instead of returning
	/// to the rolled rate. The monitor shows the shock and gets NSR as its nextRhythm.
	/// </summary>
	public void Cardiovert(float joules) {
		LifePakApplied myLifepak = phys.appliedItems ["lifepak"].GetComponent<LifePakApplied> ();
		myLifepak.nextRhythm = "NSR";
		myLifepak.CreateECG ("Shock");
		phys.patientData["heartRate"] = 72;
		phys.heartRate = 72;
	}

	public void Yankauer()
	{

	}

	/// <summary>
	/// A draw above 25 out of 100, about three times in four, lets a shock work. ROSC then needs
	/// VTach, CoarseVF or FineVF, at least 200 J, and a reserve above oxygenReserveLimit + 10, so a
	/// limit of 20 needs more than 30. If those conditions fail, nothing changes; the other quarter
	/// of draws drops to Asystole whatever the rhythm.
	/// </summary>
	public void Defibrillate(float joules) {
		phys.appliedItems ["lifepak"].GetComponent<LifePakApplied> ().CreateECG ("Shock");
		if (UnityEngine.Random.Range (0f, 100f) > 25f) {
			if ((phys.currentRhythm == "VTach" || phys.currentRhythm == "CoarseVF" || phys.currentRhythm == "FineVF") && (phys.oxygenReserve > phys.patientData ["oxygenReserveLimit"] + 10f && joules >= 200f)) {
				ROSC ();
			}
		}
		else {
			Asystole ();
		}
	}

	/// <summary>
	/// Waits rhythmTime seconds, then calls the named rhythm method. If phys.currentRhythm is cpr
	/// at that moment, no transition happens and the chain stops there.
	/// </summary>
	IEnumerator RhythmTimer(float rhythmTime, string nextRhythm) {
		yield return new WaitForSeconds (rhythmTime);
		if (phys.currentRhythm == "cpr") {
			nextRhythm = phys.currentRhythm;
		} else if (nextRhythm == "VTach") {
			VTach ();
		} else if (nextRhythm == "CoarseVF") {
			CoarseVF ();
		} else if (nextRhythm == "FineVF") {
			FineVF ();
		} else if (nextRhythm == "Asystole") {
			Asystole ();
		}
	}

	public void PumpMedication(string medication,float dose)
	{

	}

	/// <summary>
	/// Reacts to a single administration; of the listed names, Adenosine and Dextrose act here. The
	/// ongoing effects of the other drugs come from phys.drugsList in the Calculate methods.
	/// </summary>
	public void MedicationGiven(string medication, string route, float currentDose, float metabolized)
	{
		if (medication == "Activated Charcoal")
		{
		}
		else if (medication == "Adenosine")
		{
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
			// Dextrose raises glucose directly by the metabolized amount, clamped to 0–20, and
			// CalculateLOC reads the new value on the next tick.
			phys.glucose += metabolized;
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

	public void Pacing(bool isPacing)
	{

	}

	/// <summary>
	/// Shows asystole, moves the heart-rate baseline to 72, waits 2 to 4 seconds and then shows
	/// NSR. As a coroutine on this component, it is cut short by StopAllCoroutines in NSR, SVT and
	/// ROSC.
	/// </summary>
	public IEnumerator Adenosine(float dose)
	{
		LifePakApplied myLifepak = phys.appliedItems ["lifepak"].GetComponent<LifePakApplied> ();
		phys.currentRhythm = "Asystole";
		myLifepak.CreateECG ("Asystole");
		phys.patientData["heartRate"] = 72;
		yield return new WaitForSeconds (UnityEngine.Random.Range (2f, 4f));
		phys.currentRhythm = "NSR";
		myLifepak.CreateECG ("NSR");

		yield return null;
	}

	/// <summary>
	/// Clears phys.aspiration and returns true only when there was aspiration to clear, so a second
	/// call returns false.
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

	/// <summary>
	/// Does nothing unless vagalEffective is set. Clearing the flag while the massage runs keeps
	/// repeated maneuvers from stacking their drops.
	/// </summary>
	public void Vagal()
	{
		if (vagalEffective == true)
		{
			StartCoroutine(CarotidMassage());
			vagalEffective = false;
		}
	}

	/// <summary>
	/// Ramps the vagal offsets up over about 30 one-second steps, holds them for 20 to 34 seconds,
	/// and ramps them down the same way. It then zeroes them to clear rounding leftovers and
	/// re-arms vagalEffective. With a 30 mmHg total, the pressure falls by 1 each second.
	/// </summary>
	IEnumerator CarotidMassage()
	{
		float totalBPDrop = (float)UnityEngine.Random.Range(20, 50);
		float totalPulseDrop = (float)UnityEngine.Random.Range(10, 30);

		float bpDrop = 0;
		float pulseDrop = 0;
		// Both offsets grow by a thirtieth of their totals per step, so they reach their totals
		// together; the loop stops when either one does.
		while (bpDrop < totalBPDrop && pulseDrop < totalPulseDrop)
		{
			bpDrop += (totalBPDrop / 30f);
			phys.patientData["vagalBPDrop"] = bpDrop;
			pulseDrop += (totalPulseDrop / 30);
			phys.patientData["vagalPulseDrop"] = pulseDrop;
			yield return new WaitForSeconds(1);
		}
		yield return new WaitForSeconds(UnityEngine.Random.Range(20, 35));
		while (bpDrop > 0 && pulseDrop > 0)
		{
			bpDrop -= (totalBPDrop / 30f);
			phys.patientData["vagalBPDrop"] = bpDrop;
			pulseDrop -= (totalPulseDrop / 30);
			phys.patientData["vagalPulseDrop"] = pulseDrop;
			yield return new WaitForSeconds(1);
		}
		phys.patientData["vagalBPDrop"] = 0;
		phys.patientData["vagalPulseDrop"] = 0;

		vagalEffective = true;
		yield return null;
	}

	/// <summary>
	/// Every access and airway attempt below succeeds, and Magill always reports that nothing was
	/// found.
	/// </summary>
	public bool IO(string location)
	{
		return true;
	}

	public bool IV(string location)
	{
		return true;
	}

	public bool IGel()
	{
		return true;
	}

	public bool ETT()
	{
		return true;
	}
	
	public string Magill()
	{
		return "No obstructions located";
	}

	/// <summary>
	/// Turns each recorded event into one graded result and tracks the steps the tutorial requires,
	/// adding a red result for each missing one. It then either reports a critical error or saves
	/// completion, and uploads the results in both cases.
	/// </summary>
	public void EvaluateScenario(List<RecordedEvent> eventsList)
	{
		bool criticalError = false;
		bool responseCheck = false;
		bool iv = false;
		bool twelveLead = false;
		bool trauma = false;
		bool cpr = false;

		// The branches are tested in order and the first match wins. An event that matches none,
		// such as Nasal Cannula at an SpO2 of 92 or less, is logged as Info.
		foreach(RecordedEvent vitalCopy in eventsList)
		{
			if(vitalCopy.eventName == "ScenarioStart")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
			}
			else if (vitalCopy.eventName == "ScenarioEnd")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
			}
			else if (vitalCopy.eventName == "LOCChange")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
			}
			else if (vitalCopy.eventName == "Allergies")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This action was performed correctly", "Green", vitalCopy);
			}
			else if (vitalCopy.eventName == "CheckResponsiveness")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This action was performed correctly", "Green", vitalCopy);
				responseCheck = true;
			}
			else if (vitalCopy.eventName == "Trauma Shears" && vitalCopy.eventTarget == "Shirt")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This action was performed correctly", "Green", vitalCopy);
				trauma = true;
			}
			else if (vitalCopy.eventName == "StandClear")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
				// The cpr flag records whether StandClear came after the last CPR Resume, and
				// shocks are graded against it.
				cpr = true;
			}
			else if (vitalCopy.eventName == "Supine")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
			}
			else if (vitalCopy.eventName == "Sitting")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
			}
			else if (vitalCopy.eventName == "TransferEmergent")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This action was performed correctly", "Green", vitalCopy);
			}
			else if (vitalCopy.eventName == "TransferRoutine")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This action was performed correctly", "Green", vitalCopy);
			}
			else if (vitalCopy.eventName == "12lead")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This action was performed correctly", "Green", vitalCopy);
			}

			else if (vitalCopy.eventName == "CPR Resume")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
				cpr = false;
			}
			else if (vitalCopy.eventName == "Defibrillate")
			{
				// A shock in a shockable rhythm is graded first for stand-clear, then for energy.
				// A shock in any other rhythm is a critical error.
				if(vitalCopy.vitalSign.ECGRhythm == "CoarseVF" || vitalCopy.vitalSign.ECGRhythm == "FineVF" || vitalCopy.vitalSign.ECGRhythm == "VTach")
				{
					if (cpr == false)
					{
						phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", vitalCopy);
					}
					else if (vitalCopy.eventDose < 120)
					{
						phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Adult defibrillation should use at least 120 J", "Red", vitalCopy);
					}
					else
					{
						phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Defibrillation was appropriate for the patient at this time", "Green", vitalCopy);
					}
				}
				else
				{
					phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Defibrillation was not appropriate at this time", "Red", vitalCopy);
					criticalError = true;
				}
			}
			else if (vitalCopy.eventName == "Cardioversion")
			{
				// Cardioversion in SVT is graded the same way, within 50 to 200 J.
				if(vitalCopy.vitalSign.ECGRhythm == "SVT")
				{
					if (cpr == false)
					{
						phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Ensure that all providers \"Stand Clear\" prior to delivering a shock", "Red", vitalCopy);
					}
					else if (vitalCopy.eventDose < 50)
					{
						phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Adult cardioversion should use at least 50 J", "Red", vitalCopy);
					}
					else if (vitalCopy.eventDose > 200)
					{
						phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Adult cardioversion should not exceed 200 J", "Red", vitalCopy);
					}
					else
					{
						phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Cardioversion was appropriate for the patient at this time", "Green", vitalCopy);
					}
				}
				else
				{
					phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Cardioversion was not appropriate at this time", "Red", vitalCopy);
					criticalError = true;
				}
			}
			else if (vitalCopy.eventName == "IO")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "IO access was not appropriate for this patient", "Red", vitalCopy);
				// IO is marked red but still satisfies the IV requirement.
				iv = true;
			}
			else if (vitalCopy.eventName == "IV")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This action was performed correctly", "Green", vitalCopy);
				iv = true;
			}
			else if (vitalCopy.eventName == "iv_saline")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This action was performed correctly", "Green", vitalCopy);
				iv = true;
			}
			else if (vitalCopy.eventName == "OPA")
			{
				// Airway adjuncts are judged by the LOC in the recorded vital signs. OPA, i-gel
				// and ETT warn unless the patient was Unresponsive; NPA warns only when the
				// patient was Alert.
				if (vitalCopy.vitalSign.LOC != "Unresponsive")
				{
					phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "OPA's should not be inserted into patients with an intact gag reflex", "Yellow", vitalCopy);
				}
				else
				{
					phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
				}
			}
			else if (vitalCopy.eventName == "NPA")
			{
				if (vitalCopy.vitalSign.LOC == "Alert")
				{
					phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "NPA's should not be inserted into patients with a fully intact gag reflex", "Yellow", vitalCopy);
				}
				else
				{
					phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
				}
			}
			else if (vitalCopy.eventName == "iGel")
			{
				if (vitalCopy.vitalSign.LOC != "Unresponsive")
				{
					phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Supraglottic airways should not be inserted into patients with an intact gag reflex", "Yellow", vitalCopy);
				}
				else
				{
					phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
				}
			}
			else if (vitalCopy.eventName == "ETT")
			{
				if (vitalCopy.vitalSign.LOC != "Unresponsive")
				{
					phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Endotracheal tubes should not be inserted into patients with an intact gag reflex", "Yellow", vitalCopy);
				}
				else
				{
					phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
				}
			}
			else if (vitalCopy.eventName == "Magill")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This procedure is not indicated", "Red", vitalCopy);
			}
			else if (vitalCopy.eventName == "pulse_oximeter")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This patient requires pulse oximetry monitoring", "Green", vitalCopy);
			}
			else if (vitalCopy.eventName == "Obtain 12 Lead")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This action was performed correctly", "Green", vitalCopy);
				twelveLead = true;
			}
			else if (vitalCopy.eventName == "CAT")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This intervention is unecessary", "Red", vitalCopy);
			}
			else if (vitalCopy.eventName == "Nasal Cannula" && vitalCopy.vitalSign.spo2 > 92)
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Consider if supplemental oxygen is necessary for this patient", "Yellow", vitalCopy);
			}
			else if (vitalCopy.eventName == "NRB" && vitalCopy.vitalSign.spo2 > 92)
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "Consider if supplemental oxygen is necessary for this patient", "Yellow", vitalCopy);
			}
			else if (vitalCopy.eventName == "CPAP")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This patient does not require CPAP therapy", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "needle_d")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This patient does not require needle decompression", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "cpr_continuous" || vitalCopy.eventName == "cpr_thirtytotwo")
			{
				// CPR is a critical error whenever the recorded heart rate is not 0.
				if (vitalCopy.vitalSign.heartRate != 0)
				{
					phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This patient does not require CPR", "Red", vitalCopy);
					criticalError = true;
				}
				else
				{
					phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
				}
			}
			else if (vitalCopy.eventName == "IVAmiodarone" || vitalCopy.eventName == "IMAmiodarone")
			{
				// Each drug named from here down to iv_dopamine is a critical error in this
				// tutorial.
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVAtropine" || vitalCopy.eventName == "IMAtropine")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVCeftriaxone" || vitalCopy.eventName == "IMCeftriaxone")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVDiphenhydramine" || vitalCopy.eventName == "IMDiphenhydramine")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVEpinephrine" || vitalCopy.eventName == "IMEpinephrine")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVHaloperidol" || vitalCopy.eventName == "IMHaloperidol")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVKetamine" || vitalCopy.eventName == "IMKetamine")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVFentanyl" || vitalCopy.eventName == "IMFentanyl")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVMorphine" || vitalCopy.eventName == "IMMorphine")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVDimenhydrinate" || vitalCopy.eventName == "IMDimenhydrinate")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVMag Sulfate" || vitalCopy.eventName == "IMMag Sulfate")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVMethylprednisolone" || vitalCopy.eventName == "IMMethylprednisolone")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVNorepinephrine" || vitalCopy.eventName == "IMNorepinephrine")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVOxytocin" || vitalCopy.eventName == "IMOxytocin")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVTXA" || vitalCopy.eventName == "IMTXA")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVThiamine" || vitalCopy.eventName == "IMThiamine")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVAdenosine")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "Activated Charcoal")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVCalcium Chloride")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "Dextrose")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IMGlucagon")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "Atrovent")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "Salbutamol")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "IVSodium Bicarbonate")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "iv_dopamine")
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not appropriate for this patient", "Red", vitalCopy);
				criticalError = true;
			}
			else if (vitalCopy.eventName == "iv_d5w" || vitalCopy.eventName == "iv_d5w_250" || vitalCopy.eventName == "iv_saline_100" || vitalCopy.eventName == "iv_ringers")
			{
				// Non-saline fluids are marked red but do not count as critical.
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, "This medication is not indicated within the tutorial", "Red", vitalCopy);
			}
			else
			{
				phys.AddResult(vitalCopy.timeStamp, vitalCopy.message, null, "Info", vitalCopy);
			}
		}

		// The required steps are CheckResponsiveness, Trauma Shears on the shirt, Obtain 12 Lead,
		// and one of IV, IO or iv_saline. Each missing step adds a red result and a critical
		// error.
		if(responseCheck != true)
		{
			phys.AddResult("-----", "Check Responsiveness", "This tutorial requires the investigation of the patient's LOC", "Red", null);
			criticalError = true;
		} 
		if (trauma != true)
		{
			phys.AddResult("-----", "12 Lead ECG", "This tutorial requires the removal of the patient's shirt", "Red", null);
			criticalError = true;
		}
		if (twelveLead != true)
		{
			phys.AddResult("-----", "12 Lead ECG", "This tutorial requires an acquisition of a 12 lead ECG", "Red", null);
			criticalError = true;
		}
		if (iv != true)
		{
			phys.AddResult("-----", "IV Access", "This tutorial requires an establishment of an IV infusion", "Red", null);
			criticalError = true;
		}

		if (criticalError == true)
		{
			phys.CriticalError();
		}
		else
		{
			// The TutorialMain flag is set to 1 and saved only when no critical error occurred.
			PlayerPrefs.SetInt("TutorialMain", 1);
			PlayerPrefs.Save();
		}

		phys.UploadResults();
	}

	/// <summary>
	/// Scans the events in order. It returns true if beforeEvent occurs before the first
	/// comparisonEvent and false if comparisonEvent comes first. It throws when comparisonEvent
	/// never occurs, and also when both names are the same, since the first branch always matches.
	/// </summary>
	private bool CheckIfBefore(List<RecordedEvent> eventsList, string beforeEvent, string comparisonEvent)
	{
		bool checkTrue = false;
		foreach (RecordedEvent vitalCopy in eventsList)
		{
			if (vitalCopy.eventName == beforeEvent)
			{
				checkTrue = true;
			}
			else if (vitalCopy.eventName == comparisonEvent)
			{
				if (checkTrue == true)
				{
					return (true);
				}
				else
				{
					return(false);
				}
			}
		}
		throw new Exception("Comparison event not found in CheckIfBefore");
	}
}
