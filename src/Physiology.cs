/*
 * Drives a simulated patient in a Unity scene. Start stamps the real-world start time and runs
 * Initialize, which freezes time, wires up the canvas buttons, scenario and scene scripts, audio,
 * character clothing, the patient's child transforms and the LifePak monitor, and then starts the
 * breathing, breath-count and physiology coroutines. Every NewEvent and NewStealthEvent overload
 * snapshots the current vitals into a VitalSign and appends a timestamped RecordedEvent to
 * eventList. The NewEvent overloads also post the line to the top bar. The history-taking methods
 * answer through the scenario script and the patient voice only while LOC is "Alert", and
 * otherwise log "No response". Pain and Vomit play random sounds, and Vomit can soil the airway,
 * set every lung sound to crackles and briefly set nauseaReduced through VomitTimer. State is
 * shared with the rest of the partial class through collections such as appliedItems, lungSounds,
 * canvasButtons, patientParts and patientData.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using Michsky.UI.ModernUIPack;
using Obi;
using Cinemachine;


public partial class Physiology : MonoBehaviour {
	//Variables for External Use
	public DateTime startTime;
	/// <summary>
	/// Set in Start to the real clock time at scene start. Every log timestamp is this value plus
	/// Time.time seconds.
	/// </summary>
	public string scenarioName;
	public float weight;
	public float respRate = 0;
	/// <summary>
	/// Whole-number copy of respRate, rounded in Initialize. Mathf.RoundToInt rounds halves to
	/// even, so 14.6 gives 15 and 12.5 gives 12.
	/// </summary>
	public int actualRespRate;
	public int heartRate = 0;

	public float iTime = 1;
	public float eTime = 1;
	float currenteTime;

	public float spo2 = 0;
	public float etco2 = 0;
	public float temperature = 0;
	public float glucose = 0;
	public int bpSystolic = 0;
	public int bpDiastolic = 0;
	public int pulsePressure = 0;
	public int painScale = 0;
	public int sedationLevel = 0;
	public string currentRhythm;
	public int pacingThreshold = 0;
	public bool pulsePresent_Neck;
	public bool pulsePresent_WristLeft;
	public bool pulsePresent_WristRight;
	public bool pulsePresent_LegUpperLeft;
	public bool pulsePresent_LegUpperRight;
	public bool pulsePresent_FootLeft;
	public bool pulsePresent_FootRight;
	public string LOC;
	public int nausea;
	public bool soiledAirway;
	public bool aspiration;
	public float ivFluid = 0;
	public int maxOxygenReserve;
	public int oxygenReserve;
	public int oxygenReserveFactor;
	public int svtLimit = 200;
	public int breathEffectiveness = 0;
	public float lastBreath;
	/// <summary>
	/// Any value set in the inspector is replaced in Initialize by the component found on the
	/// "LifePak Monitor" object.
	/// </summary>
	public LifePakApplied lifepakObject;
	public bool inAmbulance;
	/// <summary>
	/// Compared in Pain: "In pain" is logged only while fewer than 60 seconds of game time have
	/// passed since this value. Initialize sets it to the start time.
	/// </summary>
	private float painTimeout;

	//Objects that are passed to the PatientParts generic item, must be identical in hierarchy, but not prefabbed
	public GameObject thermometer;
	public GameObject glucometer;
	public GameObject opa;
	public GameObject opa_applied;
	public GameObject npa;
	public GameObject npa_applied;
	public GameObject igel;
	public GameObject igel_applied;
	public GameObject traumashears;
	public GameObject bandage;
	public GameObject laryngoscope;
	public GameObject magill;
	public GameObject bpcuff;
	public GameObject bpcuff_applied;
	public GameObject ropeBPLine;
	public GameObject thomasTube;
	public GameObject endotrachealTube;
	public GameObject tourniquet;
	public GameObject tourniquet_applied;
	public GameObject nrb;
	public GameObject nrb_applied;
	public GameObject nasal_cannula;
	public GameObject nasal_cannula_applied;
	public GameObject nasal_capnography;
	public GameObject nasal_capnography_applied;
	public GameObject mainstream_capnography;
	public GameObject mainstream_capnography_applied;
	public GameObject capnography_connector;
	public GameObject nebulizer;
	public GameObject nebulizer_applied;
	public GameObject cpap;
	public GameObject cpap_applied;
	public GameObject cpap_machine;
	public GameObject cpap_rope;
	public GameObject cpap_tube;
	public GameObject bvm;
	public GameObject bvm_applied;
	public GameObject io_drill;
	public GameObject io_needle;
	public GameObject iv_cathlon;
	public GameObject saline_lock;
	public GameObject iv_large;
	public GameObject iv_large_applied;
	public GameObject iv_small;
	public GameObject iv_small_applied;
	public GameObject iv_100;
	public GameObject iv_100_applied;
	public GameObject iv_250;
	public GameObject iv_250_applied;
	public GameObject pulse_oximeter;
	public GameObject pulse_oximeter_applied;
	public GameObject ropePulseOx;
	public GameObject oxygen_cylinder;
	public GameObject electrode;
	public GameObject twelveLead;
	public GameObject cableConnector;
	public GameObject threeLeadChest;
	public GameObject threeLeadAbd;
	public GameObject defibPads;
	public GameObject defibPads_applied;
	public GameObject deepsuction;
	public GameObject yaunkauer;
	public GameObject needle_d;
	public GameObject decompression_landmarks;
	public GameObject needle_d_applied;
	public GameObject cprHands;
	public GameObject cprHands_applied;
	public GameObject palpate;
	public GameObject inspect;
	public GameObject pulse;
	public GameObject responsiveness;
	public GameObject stethoscope;
	public GameObject stethoscope_landmarks;
	public GameObject iv_pump;
	public GameObject cervical_collar;
	public GameObject cervical_collar_applied;
	public GameObject pelvicbinder;
	public GameObject pelvicbinder_applied;
	public GameObject ASA;
	public GameObject activatedCharcoal;
	public GameObject adenosine6mg;
	public GameObject adenosine12mg;
	public GameObject calciumChloride;
	public GameObject dexTabs;
	public GameObject dextrose50;
	public GameObject epiIV;
	public GameObject glucagon;
	public GameObject lorazepam;
	public GameObject nitroglycerin;
	public GameObject sodiumBicarb;
	public GameObject nebule;
	public GameObject stretcher;
	public GameObject ambulance;

	public GameObject scalpel;
	public GameObject foam;

	public GameObject spineboard;
	public GameObject genericWindow;
	public GameObject medicationCamera;
	public GameObject proFlareCamera;
	public ParticleSystem vomitEmitter;
	public CinemachineFreeLook patientCamera;
	public CinemachineVirtualCamera lifepakCamera;
	public CinemachineFreeLook stretcherCamera;
	public CinemachineVirtualCamera testCamera;
	public CinemachineFreeLook sittingCamera;
	GameObject obiSolver;
	public GameObject iv_Line;

	/// <summary>
	/// Replaced in Initialize by the canvas's AudioSource, whose volume comes from the saved
	/// sound-effect setting.
	/// </summary>
	public AudioSource aud;
	public bool selectionLocked = false;
	private CharacterCustomization characterCustomization;
	public int intPants, intShirt, intShoes, intHair, intSkin, rolled;
	public string position;
	private EventSystem eventSystem;
	private Notify notification;

	public GameObject activeObject;
	public GameObject objectClicked;
	/// <summary>
	/// Passed to Deselect by every history question before it asks. Initialize sets it to null.
	/// </summary>
	public string selectedObject;
	public int compressionCount;
	GameObject canvas;
	
	WindowManager windowManager;
	public TopBar topBar;
	public Dropdown dropDown;
	public Animator anim;
	Animator nrbAnim;
	Animator twelveLeadAnim;
	RayCastPrototype raycastProto;
	public PatientVoice patientVoice;
	/// <summary>
	/// Raised to 5 by VomitTimer and set back to 0 when its random wait ends.
	/// </summary>
	public int nauseaReduced = 0;
	public bool paralyzed;
	public bool standClear;
	public AudioClip clip_Ahh;
	public AudioClip clip_Argh;
	public AudioClip clip_Aww;
	public AudioClip clip_Groan;
	public AudioClip clip_Heawww;
	public AudioClip clip_Heh;
	public AudioClip clip_Pain1;
	public AudioClip clip_Pain2;
	public AudioClip clip_Pain3;
	public AudioClip clip_Uff;
	public AudioClip clip_Uoohhh;
	public AudioClip clip_Yahhh;
	public AudioClip clip_Gag;
	public AudioClip clip_Wretch;
	public AudioClip clip_Chew;
	public AudioClip clip_Swallow;
	public AudioClip clip_Squirt;
	public AudioClip clip_Choking1;
	public AudioClip clip_Choking2;
	public AudioClip clip_Choking3;
	public AudioClip clip_Choking4;
	public AudioClip clip_Snore;
	public AudioClip clip_PopOff;
	public AudioClip clip_Myeh;

	IScenario scenarioScript;
	IScene sceneScript;
	InGameStopwatch stopwatch;

	public CanvasGroup blackScreen;
	public Transform transportPopUp;
	public Dispatch dispatchPopUp;

	public Transform endScenarioPopUp;
	public EndScenarioScreen endScenarioScreen;

	/// <summary>
	/// Lowers alpha by 0.05 every 0.05 scaled seconds, so a full fade from 1 takes about 20 steps,
	/// or one second. The loop ends only when alpha reads exactly 0, and WaitForSeconds does not
	/// advance while Time.timeScale is 0.
	/// </summary>
	public IEnumerator FadeOut(CanvasGroup targetObject)
	{
		while(targetObject.alpha != 0)
		{
			targetObject.alpha -= 0.05f;
			yield return new WaitForSeconds(0.05f);
		}
		yield return null;
	}

	/// <summary>
	/// Raises alpha toward exactly 1 in 0.05 steps, then calls the method named by toInvoke on this
	/// component. If exitFade is true it starts FadeOut on the same group, which gives a fade to
	/// the covering image and back out.
	/// </summary>
	public IEnumerator FadeIn(CanvasGroup targetObject, string toInvoke, bool exitFade)
	{
		while(targetObject.alpha != 1)
		{
			targetObject.alpha += 0.05f;
			yield return new WaitForSeconds(0.05f);
		}
		if(toInvoke != null)
		{
			// Invoke looks the method up by name on this MonoBehaviour, so toInvoke must match a
			// method of Physiology exactly.
			Invoke(toInvoke, 0);
		}
		if(exitFade)
		{
			StartCoroutine(FadeOut(targetObject));
		}
		
		yield return null;
	}

	/// <summary>
	/// Posts a timestamped line to the top bar only. Unlike NewEvent, it adds nothing to eventList,
	/// so the message is not in the recorded log.
	/// </summary>
	public void AddToTopBarOnly(string message, bool playSound = false)
	{
		// Messages are dropped while the game is paused or frozen, as they are during Initialize.
		if(Time.timeScale != 0)
		{
			// Game time is added to the start clock. For example, a start at 14:05:00 with
			// Time.time at 75.4 gives "14:06:15".
			string stealthString = startTime.AddSeconds(Time.time).ToString("H:mm:ss");
			topBar.AddMessage("<color=#E06538><font=\"Montserrat-SemiBold SDF\">" + stealthString + "</font></color> " + message, playSound);
		}
	}

	//Add new event to the top gray area and log that has a timestamp and changes with respect to timescale
	public void NewEvent(string message, string eventName, bool playSound = false)
	{
		// Captures the vitals as they are at this moment, so each RecordedEvent keeps the
		// patient's state at the time of the action and later changes do not alter it.
		VitalSign vital = new VitalSign();
        vital.heartRate = heartRate;
        vital.respRate = respRate;
        vital.spo2 = spo2;
        vital.temperature = temperature;
        // Formatting with "F1" and parsing back keeps glucose to one decimal, so 5.46 is stored as
        // 5.5.
        String value = glucose.ToString("F1");
        vital.glucose = float.Parse(value)*10/10;
        vital.bpSystolic = bpSystolic;
        vital.bpDiastolic = bpDiastolic;
        vital.pulsePressure = pulsePressure;
        vital.etco2 = etco2;
        vital.LOC = LOC;
        vital.ECGRhythm = currentRhythm;
        vital.ivFluid = ivFluid;
        vital.painScale = painScale;
        vital.nausea = nausea;
		// The timestamp uses the same rule as AddToTopBarOnly, so the top-bar time and the
		// recorded time always match.
		string stealthString = startTime.AddSeconds(Time.time).ToString("H:mm:ss");
		// While time is frozen the event is neither shown nor recorded, not even the vitals
		// snapshot.
		if(Time.timeScale != 0)
		{
			topBar.AddMessage("<color=#E06538><font=\"Montserrat-SemiBold SDF\">" + stealthString + "</font></color> " + message, playSound);
			eventList.Add(new RecordedEvent(stealthString, message, eventName, vital));
		}
	}

	/// <summary>
	/// Same as the first overload but also records the event's target. playSound has no default, so
	/// a call with three strings resolves to this overload only when a bool is also passed.
	/// </summary>
	public void NewEvent(string message, string eventName, string eventTarget, bool playSound)
	{
		VitalSign vital = new VitalSign();
        vital.heartRate = heartRate;
        vital.respRate = respRate;
        vital.spo2 = spo2;
        vital.temperature = temperature;
        String value = (glucose * 10 / 10).ToString("F1");
        vital.glucose = float.Parse(value);
        vital.bpSystolic = bpSystolic;
        vital.bpDiastolic = bpDiastolic;
        vital.pulsePressure = pulsePressure;
        vital.etco2 = etco2;
        vital.LOC = LOC;
        vital.ECGRhythm = currentRhythm;
        vital.ivFluid = ivFluid;
        vital.painScale = painScale;
        vital.nausea = nausea;
		string stealthString = startTime.AddSeconds(Time.time).ToString("H:mm:ss");
		if(Time.timeScale != 0)
		{
			topBar.AddMessage("<color=#E06538><font=\"Montserrat-SemiBold SDF\">" + stealthString + "</font></color> " + message, playSound);
			eventList.Add(new RecordedEvent(stealthString, message, eventName, eventTarget, vital));
		}	
	}

	/// <summary>
	/// Adds a dose and unit to the event. The top bar prints the dose with default float formatting
	/// and the log uses two decimals, so a dose of 0.5 "mg" shows as "0.5 mg" and is recorded as
	/// "0.50 mg".
	/// </summary>
	public void NewEvent(string message, string eventName, float eventDose, string eventUnit, string eventTarget = null, bool playSound = false)
	{
		VitalSign vital = new VitalSign();
        vital.heartRate = heartRate;
        vital.respRate = respRate;
        vital.spo2 = spo2;
        vital.temperature = temperature;
        String value = (glucose * 10 / 10).ToString("F1");
        vital.glucose = float.Parse(value);
        vital.bpSystolic = bpSystolic;
        vital.bpDiastolic = bpDiastolic;
        vital.pulsePressure = pulsePressure;
        vital.etco2 = etco2;
        vital.LOC = LOC;
        vital.ECGRhythm = currentRhythm;
        vital.ivFluid = ivFluid;
        vital.painScale = painScale;
        vital.nausea = nausea;
		string stealthString = startTime.AddSeconds(Time.time).ToString("H:mm:ss");
		if(Time.timeScale != 0)
		{
			topBar.AddMessage("<color=#E06538><font=\"Montserrat-SemiBold SDF\">" + stealthString + "</font></color> " + message + " " + eventDose + " " + eventUnit, playSound);
			// The recorded message already contains the dose and unit, and the same values are
			// also stored in their own fields for later use.
			eventList.Add(new RecordedEvent(stealthString, message + " " + eventDose.ToString("F2") + " " + eventUnit, eventName, eventDose, eventUnit, eventTarget, vital));
		}		
	}

	//Adds an event to the chart that does not display on the log
	public void NewStealthEvent(string message, string eventName)
	{
		VitalSign vital = new VitalSign();
        vital.heartRate = heartRate;
        vital.respRate = respRate;
        vital.spo2 = spo2;
        vital.temperature = temperature;
        String value = (glucose * 10 / 10).ToString("F1");
        vital.glucose = float.Parse(value);
        vital.bpSystolic = bpSystolic;
        vital.bpDiastolic = bpDiastolic;
        vital.pulsePressure = pulsePressure;
        vital.etco2 = etco2;
        vital.LOC = LOC;
        vital.ECGRhythm = currentRhythm;
        vital.ivFluid = ivFluid;
        vital.painScale = painScale;
        vital.nausea = nausea;
		string stealthString = startTime.AddSeconds(Time.time).ToString("H:mm:ss");
		if(Time.timeScale != 0)
		{
			eventList.Add(new RecordedEvent(stealthString, message, eventName, vital));
		}
	}

	//different version of the last method
	public void NewStealthEvent(string message, string eventName, string eventTarget)
	{
		VitalSign vital = new VitalSign();
        vital.heartRate = heartRate;
        vital.respRate = respRate;
        vital.spo2 = spo2;
        vital.temperature = temperature;
        String value = (glucose * 10 / 10).ToString("F1");
        vital.glucose = float.Parse(value);
        vital.bpSystolic = bpSystolic;
        vital.bpDiastolic = bpDiastolic;
        vital.pulsePressure = pulsePressure;
        vital.etco2 = etco2;
        vital.LOC = LOC;
        vital.ECGRhythm = currentRhythm;
        vital.ivFluid = ivFluid;
        vital.painScale = painScale;
        vital.nausea = nausea;
		string stealthString = startTime.AddSeconds(Time.time).ToString("H:mm:ss");
		if(Time.timeScale != 0)
		{
			eventList.Add(new RecordedEvent(stealthString, message, eventName, eventTarget, vital));
		}
	}

	//another version of the last method
	public void NewStealthEvent(string message, string eventName, float eventDose, string eventUnit, string eventTarget = null)
	{
		VitalSign vital = new VitalSign();
        vital.heartRate = heartRate;
        vital.respRate = respRate;
        vital.spo2 = spo2;
        vital.temperature = temperature;
        String value = (glucose * 10 / 10).ToString("F1");
        vital.glucose = float.Parse(value);
        vital.bpSystolic = bpSystolic;
        vital.bpDiastolic = bpDiastolic;
        vital.pulsePressure = pulsePressure;
        vital.etco2 = etco2;
        vital.LOC = LOC;
        vital.ECGRhythm = currentRhythm;
        vital.ivFluid = ivFluid;
        vital.painScale = painScale;
        vital.nausea = nausea;
		string stealthString = startTime.AddSeconds(Time.time).ToString("H:mm:ss");
		if(Time.timeScale != 0)
		{
			eventList.Add(new RecordedEvent(stealthString, message, eventName, eventDose, eventUnit, eventTarget, vital));
		}
	}

	/// <summary>
	/// startTime must be set before Initialize, because everything Initialize starts timestamps its
	/// events from it.
	/// </summary>
	void Start () {
		startTime = DateTime.Now;
		Initialize();
	}

	/// <summary>
	/// The order of steps matters. The scenario script must be set up before the dispatch info is
	/// loaded from it. Clothing is applied before anim.Rebind, and the LifePak is registered as an
	/// applied item before anything checks appliedItems.
	/// </summary>
	private void Initialize()
	{
		//Freeze game while Initialize is happening to avoid null reference exceptions when other scripts try to fire
		Time.timeScale = 0;

		//Initialize Objects
		canvas = GameObject.Find("Canvas");
	
		// Buttons are keyed by their buttonString. When two share a string, only the first one
		// found is kept.
		foreach (ButtonScript button in canvas.GetComponentsInChildren<ButtonScript>())
		{
			if(!canvasButtons.ContainsKey(button.buttonString))
			{
				canvasButtons.Add(button.buttonString, button);
			}
		}
		// An "endscenario" button must exist under the canvas, or this lookup throws a
		// KeyNotFoundException.
		canvasButtons["endscenario"].gameObject.SetActive(false);

		// The scenario is found by interface, so any component on this object that implements
		// IScenario is used.
		scenarioScript = GetComponent(typeof(IScenario)) as IScenario;
		if(scenarioScript != null)
		{
			scenarioScript.InitializeScenario();
		}
		else
		{
			Debug.LogError("Scenario Script Not Found");
		}

		sceneScript = GetComponent(typeof(IScene)) as IScene;
		dispatchPopUp.LoadInfo(scenarioScript.GetDispatch());

		
		aud = canvas.GetComponent<AudioSource> ();
		// The saved setting is an integer from 0 to 100, scaled to Unity's 0–1 range, so 75 gives
		// 0.75. If the key has never been saved, GetInt returns 0 and effects are muted.
		aud.volume = PlayerPrefs.GetInt("soundEffectVolume")/100f;
		
		eventSystem = EventSystem.current;
		notification = GameObject.Find("Notification").GetComponent<Notify>();
		
		anim = GetComponent<Animator>();
		raycastProto = Camera.main.GetComponent<RayCastPrototype>();
		
		// The customization component sits on the parent object. The clothing, hair and skin
		// indices come from the inspector integers.
		characterCustomization = transform.parent.GetComponent<CharacterCustomization>();
					
		characterCustomization.SetElementByIndex(CharacterCustomization.ClothesPartType.TShirt, intShirt);
		characterCustomization.SetElementByIndex(CharacterCustomization.ClothesPartType.Pants, intPants);
		characterCustomization.SetElementByIndex(CharacterCustomization.ClothesPartType.Shoes, intShoes);
		characterCustomization.SetHairByIndex(intHair);
		characterCustomization.SetCharacterMaterialByIndex(intSkin);
		
		// GetComponentsInChildren includes the root itself. Dictionary.Add throws on a repeated
		// key, so every transform under the patient needs a unique name.
		foreach(Transform child in PatientParts.patient.GetComponentsInChildren<Transform>())
		{

			patientParts.Add(child.name, child);
		}

		obiSolver = GameObject.Find("Obi Solver");
		
		patientVoice = GetComponent<PatientVoice>();

			
		
		lifepakObject = GameObject.Find("LifePak Monitor").GetComponent<LifePakApplied>();
		// Every transform in the monitor's hierarchy, the root included, is given the same name. A
		// hit on any of its parts then reports one name.
		foreach(Transform child in lifepakObject.transform.GetComponentsInChildren<Transform>())
		{
			child.name = "Lifepak Monitor";
		}
		// Passing true keeps the monitor's world position, rotation and scale when it moves under
		// the patient's parent.
		lifepakObject.transform.SetParent(transform.parent, true);
		lifepakObject.InitializeLifepak(this);
		// Registering under the key "lifepak" is what OnValidate checks before it rebuilds the
		// ECG.
		AddAppliedItem("lifepak", lifepakObject.gameObject);
		
		stopwatch = canvas.transform.GetComponentInChildren<InGameStopwatch>();
							
		// Rebinds the animator after the character meshes and materials change above, so the
		// animator drives the current parts.
		anim.Rebind();
		
		// The initial position is stored in patientData and cast to an int before it goes to the
		// scene script.
		sceneScript.SetPatientPosition((int)patientData["initialPosition"]);

		//starts breathing
		StartCoroutine("Breathing");
		
		
		
		//set initial values for timing breaths per minute
		actualRespRate = Mathf.RoundToInt(respRate);
		// Seeds the breath timing so the first interval is measured from scene start.
		lastBreath = Time.time;

		painTimeout = Time.time;

		// Started by name, like Breathing, so these coroutines can also be stopped by name.
		StartCoroutine("BreathCount");

		// Only an "Alert" patient starts with open eyes and blinking. Every other LOC value starts
		// with closed eyes and the unconscious flag set.
		if(LOC == "Alert")
		{
		anim.Play("Eyes Open");
		anim.SetBool("unconscious", false);
		StartCoroutine("Blink");
		}

		else
		{
		anim.Play("Eyes Closed");
		anim.SetBool("unconscious", true);
		}

		selectedObject = null;
		
		//Start main clock coroutine
		StartCoroutine(SimulatePhysiology());
	}





	/// <summary>
	/// Upper-cases the first character and keeps the rest, so "vomit" becomes "Vomit". First throws
	/// on an empty string, and a null input throws as well.
	/// </summary>
	string FirstCharToUpper(string input)
    {
        var firstChar = input.First();
        return firstChar.ToString().ToUpper() + input.Substring(1);
    }

	/// <summary>
	/// Unity calls this when inspector values change. If the LifePak is applied, the ECG is rebuilt
	/// from currentRhythm, so editing the rhythm in the inspector updates the trace.
	/// </summary>
	void OnValidate () {
		if(appliedItems.ContainsKey("lifepak"))
		{
			lifepakObject.GetComponent<LifePakApplied>().CreateECG(currentRhythm);
		}
			
	}

	

	/// <summary>
	/// Shows the pattern shared by the history questions that follow. Each one clears the current
	/// selection first, and only an "Alert" patient answers. The spoken answer comes from
	/// QuestionVoice and the logged text from Question, both keyed by the same name.
	/// </summary>
	public void WhatHappened()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{

			// Speak is a coroutine on the voice component, so it is started there and keeps
			// running on that object rather than on this one.
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("WhatHappened")));
			NewEvent("What happened? \"" + scenarioScript.Question("WhatHappened") + "\"", "WhatHappened", false);
		}
		else
		{
			NewEvent("What happened? No response", "WhatHappened", false);
		}
	}

	public void Symptoms()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("Symptoms")));
			NewEvent("What are your symptoms? \"" + scenarioScript.Question("Symptoms") + "\"", "Symptoms", false);
		}
		else
		{
			NewEvent("What are your symptoms? No response", "Symptoms", false);
		}
	}

	public void SymptomsStart()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("SymptomsStart")));
			NewEvent("When did your symptoms start? \"" + scenarioScript.Question("SymptomsStart") + "\"", "SymptomsStart", false);
		}
		else
		{
			NewEvent("When did your symptoms start? No response", "SymptomsStart", false);
		}
	}

		public void Allergies()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("Allergies")));
			NewEvent("Do you have any allergies? \"" + scenarioScript.Question("Allergies") + "\"", "Allergies", false);
		}
		else
		{
			NewEvent("Do you have any allergies? No response", "Allergies", false);
		}
	}

	public void Medications()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("Medications")));
			NewEvent("Are you taking any medications? \"" + scenarioScript.Question("Medications") + "\"", "Medications", false);
		}
		else
		{
			NewEvent("Are you taking any medications? No response", "Medications", false);
		}
	}

	public void MedicalConditions()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("MedicalConditions")));
			NewEvent("Do you have any medical conditions? \"" + scenarioScript.Question("MedicalConditions") + "\"", "MedicalConditions", false);
		}
		else
		{
			NewEvent("Do you have any medical conditions? No response", "MedicalConditions", false);
		}
	}

	public void OralIntake()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("OralIntake")));
			NewEvent("When was your last oral intake? \"" + scenarioScript.Question("OralIntake") + "\"", "OralIntake", false);
		}
		else
		{
			NewEvent("When was your last oral intake? No response", "OralIntake", false);
		}
	}

	/// <summary>
	/// Pain questions skip the scenario answer when painScale is 0 and speak a fixed "no pain"
	/// reply. The segments passed to Speak are separated by "|".
	/// </summary>
	public void PainStart()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			if(painScale == 0)
			{
				patientVoice.StartCoroutine(patientVoice.Speak("I have|no|pain"));
				NewEvent("When did your pain start? \"I have no pain\"", "PainStart", false);
			}
			else
			{
				patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("PainStart")));
				NewEvent("When did your pain start? \"" + scenarioScript.Question("PainStart") + "\"", "PainStart", false);
			}
		}
		else
		{
			NewEvent("When did your pain start? No response", "PainStart", false);
		}
	}

	public void Location()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("Location")));
			NewEvent("Person, time, place? \"" + scenarioScript.Question("Location") + "\"", "Location", false);
		}
		else
		{
			NewEvent("Person, time, place? No response", "Location", false);
		}
		
		
	}

	public void HowOld()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("HowOld")));
			NewEvent("How old are you? \"" + scenarioScript.Question("HowOld") + "\"", "HowOld", false);
		}
		else
		{
			NewEvent("How old are you? No response", "HowOld", false);
		}
		
	}

	/// <summary>
	/// The log adds " kg" after the scenario's answer. The spoken answer has no unit.
	/// </summary>
	public void Weigh()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("Weigh")));
			NewEvent("How much do you weigh? \"" + scenarioScript.Question("Weigh") + " kg\"", "Weigh", false);
		}
		else
		{
			NewEvent("How much do you weigh? No response", "Weigh", false);
		}
		
	}

	public void DoingStart()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("DoingStart")));
			NewEvent("What were you doing before this started? \"" + scenarioScript.Question("DoingStart") + "\"", "DoingStart", false);
		}
		else
		{
			NewEvent("What were you doing before this started? No response", "DoingStart", false);
		}
		
	}

		public void BetterWorse()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			if(painScale == 0)
			{
				patientVoice.StartCoroutine(patientVoice.Speak("I have|no|pain"));
				NewEvent("What makes your pain better or worse? \"I have no pain\"", "BetterWorse", false);
			}
			else
			{
				patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("BetterWorse")));
				NewEvent("What makes your pain better or worse? \"" + scenarioScript.Question("BetterWorse") + "\"", "BetterWorse", false);
			}
		}
		else
		{
			NewEvent("What makes your pain better or worse? No response", "BetterWorse", false);
		}
	}

	public void Radiate()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			if(painScale == 0)
			{
				patientVoice.StartCoroutine(patientVoice.Speak("I have|no|pain"));
				NewEvent("Does your pain radiate anywhere? \"I have no pain\"", "Radiate", false);
			}
			else
			{
				patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("Radiate")));
				NewEvent("Does your pain radiate anywhere? \"" + scenarioScript.Question("Radiate") + "\"", "Radiate", false);
			}
			
		}
		else
		{
			NewEvent("Does your pain radiate anywhere? No response", "Radiate", false);
		}
	}

	public void RatePain()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			if(painScale == 0)
			{
				patientVoice.StartCoroutine(patientVoice.Speak("I have|no|pain"));
				NewEvent("Can you rate your pain? \"I have no pain\"", "RatePain", false);
			}
			else
			{
				// The spoken and logged answers use the live painScale, so painScale 7 gives "My
				// pain is 7 out of 10".
				patientVoice.StartCoroutine(patientVoice.Speak("my pain is|" + painScale.ToString() + "|out of ten"));
				NewEvent("Can you rate your pain? \"My pain is " + painScale.ToString() + " out of 10\"", "RatePain", false);
			}
			
		}
		else
		{
			NewEvent("Can you rate your pain? No response", "RatePain", false);
		}
	}

	/// <summary>
	/// Builds one spoken reply from three scenario answers, Person, Time and Location, joined by
	/// "|" segments. It logs under "PersonTimePlace", while Location logs the same question text
	/// under "Location".
	/// </summary>
	public void PersonTimePlace()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("Person") + "|it|*/|is|" + scenarioScript.QuestionVoice("Time") + "|" + scenarioScript.QuestionVoice("Location")));
			NewEvent("Person, time, place? \"" + scenarioScript.Question("Person") + ", it is " + scenarioScript.Question("Time") + ", " + scenarioScript.Question("Location") + "\"", "PersonTimePlace", false);
		}
		else
		{
			NewEvent("Person, time, place? No response", "PersonTimePlace", false);
		}
		
	}

	public void DescribePain()
	{
		Deselect(selectedObject);
		if(LOC == "Alert")
		{
			patientVoice.StartCoroutine(patientVoice.Speak(scenarioScript.QuestionVoice("DescribePain")));
			NewEvent("Can you describe your pain? \"" + scenarioScript.Question("DescribePain") + "\"", "DescribePain", false);
		}
		else
		{
			NewEvent("Can you describe your pain? No response", "DescribePain", false);
		}
		
	}

	/// <summary>
	/// Makes a pain noise for any patient whose LOC is "Alert", "Verbal" or "Pain". Other LOC
	/// values produce no sound and no event.
	/// </summary>
	public void Pain()
	{
		if(LOC == "Alert" || LOC == "Verbal" || LOC == "Pain")
		{

			// The integer form of Random.Range excludes its upper bound, so rnd is 0 to 6. A value
			// of 0 takes the final else and plays clip_Uff.
			int rnd = UnityEngine.Random.Range(0,7);

			if 		(rnd == 1) 
			{
				aud.PlayOneShot(clip_Argh);
			}
			else if (rnd == 2)
			{
				aud.PlayOneShot(clip_Heh);
			}
			else if (rnd == 3)
			{
				aud.PlayOneShot(clip_Yahhh);
			}
			else if (rnd == 4)
			{
				aud.PlayOneShot(clip_Pain1);
			}
			else if (rnd == 5)
			{
				aud.PlayOneShot(clip_Pain2);
			}
			else if (rnd == 6)
			{
				aud.PlayOneShot(clip_Pain3);
			}
			else if (rnd == 7)
			{
				aud.PlayOneShot(clip_Aww);
			}
			else 
			{
				aud.PlayOneShot(clip_Uff);
			}

			// Example: if painTimeout is 0, a call at 45 seconds gives 0 > -15 and logs the event,
			// while a call at 75 seconds gives 0 > 15 and logs nothing.
			if(painTimeout > Time.time - 60)
			{
				NewEvent("Patient: In pain", "InPain", false);
			}
			
		}
	}

	/// <summary>
	/// Handles a vomiting episode. It shows the particle effect, logs it, plays a sound, may soil
	/// the airway and then starts the timer that sets nauseaReduced.
	/// </summary>
	public void Vomit()
	{
		// The vomit particles appear only when none of the listed face or airway items is applied.
		if(!appliedItems.ContainsKey("bvm") && !appliedItems.ContainsKey("cpap") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("igel"))
		{
			vomitEmitter.Play();
		}

		// With an endotracheal tube or i-gel in place the event is logged as a gag, not a vomit.
		// The sound and the timer still follow.
		if(appliedItems.ContainsKey("ett") || appliedItems.ContainsKey("igel"))
		{
			NewEvent("Patient: Gags", "Gag", false);
		}
		else
		{
			NewEvent("Patient: Vomits", "Vomit", false);
		}

		int rnd = 0;
		// The range is 1 to 3, so exactly one of the three retching clips plays.
		rnd = UnityEngine.Random.Range(1,4);

			if (rnd == 1) 
			{
				aud.PlayOneShot(clip_Heawww);
			}
			if (rnd == 2)
			{
				aud.PlayOneShot(clip_Wretch);
			}
			if (rnd == 3)
			{
				aud.PlayOneShot(clip_Uoohhh);
			}

		// Only a patient whose LOC is "Unresponsive" or "Pain" and who has no ett, cric or igel
		// applied aspirates. Then both airway flags are set and all eight lung-sound entries are
		// changed to crackles.
		if(LOC == "Unresponsive" || LOC == "Pain")
		{
			if(!appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel"))
			{
				soiledAirway = true;
				aspiration = true;
				lungSounds["upper_left_inspiration"] = "crackles_inspiration";
				lungSounds["upper_right_inspiration"] = "crackles_inspiration";
				lungSounds["lower_left_inspiration"] = "crackles_inspiration";
				lungSounds["lower_right_inspiration"] = "crackles_inspiration";
				lungSounds["upper_left_expiration"] = "crackles_expiration";
				lungSounds["upper_right_expiration"] = "crackles_expiration";
				lungSounds["lower_left_expiration"] = "crackles_expiration";
				lungSounds["lower_right_expiration"] = "crackles_expiration";
			}
			
		}
		StartCoroutine(VomitTimer());
	}

	/// <summary>
	/// Holds nauseaReduced at 5 for a random whole number of seconds from 0 to 119 of scaled time,
	/// then sets it to 0. Each Vomit starts its own timer, so whichever timer ends first resets the
	/// value.
	/// </summary>
	IEnumerator VomitTimer()
	{
		nauseaReduced = 5;
		int rnd = UnityEngine.Random.Range(0,120);
		yield return new WaitForSeconds(rnd);
		nauseaReduced = 0;
	}
}
