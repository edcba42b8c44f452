/*
 * Runs a step-by-step IV pump tutorial by polling scene state each frame and checking whether the
 * learner has finished the current instruction, made a mistake they can undo, or must restart.
 * Update reads the patient's Physiology, the menu dropdown, the medication manager and the pump
 * window, and branches on arrayStep. A finished step calls Correct, which pauses polling and plays
 * the bar's "Correct" animation after half a second; UpdateMessage then advances arrayStep, shows
 * the next string in tutorialArray and reopens the bar. A mistake stores text in placeholderText
 * and calls Incorrect, which plays "Incorrect" without pausing polling, and UpdateMessageIncorrect
 * shows that text. A separate coroutine checks every five seconds that the IV site placed in step
 * 0 still exists, and CriticalError offers a scene reload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class TutorialBarPump : MonoBehaviour, IPointerExitHandler
{
	/// <summary>
	/// The animator's states "Correct", "Incorrect" and "Text In" are played by name in NextText
	/// and Expand.
	/// </summary>
	private Animator textBarAnimator;
	/// <summary>
	/// Set true when Expand starts and false when Collapse starts, so ArrowButton picks the
	/// opposite direction even while an animation is still running.
	/// </summary>
	public bool textBarOpen;

	private string localLog;

	public AudioSource audioSource;
	public AudioClip clip_Success;
	public AudioClip clip_Failure;
	public AudioClip clip_scroll;
	private bool playSound;

	public GameObject normalArrow;
	public GameObject flippedArrow;

	/// <summary>
	/// Cached in step 10 from phys.activeObject when the syringe is clicked onto a location; its
	/// fluidVolume decides step 10's restart check and step 11's completion, and step 11 clears it
	/// when the learner leaves the administration window.
	/// </summary>
	private SyringeApplied syringeApplied;

	private MedAdminWindow medAdmin;
	/// <summary>
	/// The vial is cached in step 4 and the syringe in step 5 (or in step 6's recovery branch);
	/// steps 6 and 7 read their inVial, fluidVolume and airVolume.
	/// </summary>
	private MedAdminVial vial;
	private MedAdminSyringe syringe;

	public LifePakApplied lifepak;
	public RectTransform patientMonitor;

	public Dropdown dropDown;

	public RectTransform ivPumpWindow;
	/// <summary>
	/// pumpScript.medPreset is read in step 14, pumpSettings being active means the settings panel
	/// is showing in steps 15 and 16, and ivPump is cached in step 15 so step 16 can read its rate.
	/// </summary>
	private IVPumpWindow pumpScript;
	private IVPump ivPump;
	private GameObject pumpSettings;

	public RectTransform medicationManager;

	/// <summary>
	/// Step 18 waits until this object, taken from phys.endScenarioScreen, becomes active.
	/// </summary>
	private GameObject endScreen;

	private Physiology phys;

	/// <summary>
	/// Gates all of Update: Correct sets it false, so nothing is polled during the delay and
	/// animation, and UpdateMessage or UpdateMessageIncorrect set it true again; Incorrect leaves
	/// it unchanged.
	/// </summary>
	private bool ready = true;
	/// <summary>
	/// Both the index into tutorialArray and the selector for Update's branches; steps 0 to 18 have
	/// branches and 19 is the closing text. CheckIVBag sets 100, which matches no branch and is at
	/// or above Correct's limit, so the tutorial stops on the restart message.
	/// </summary>
	private int arrayStep;

	/// <summary>
	/// Keys of phys.appliedItems that must stay present; step 0 adds the IV site key that matches
	/// the body part clicked.
	/// </summary>
	private List<string> mandatoryItems = new List<string>();
	/// <summary>
	/// Holds the last non-null phys.selectedObject, so it keeps its value after the learner
	/// deselects; several recovery branches set it to null by hand.
	/// </summary>
	private string selectedObject;

	public TextMeshProUGUI text;
	public RectTransform textDropDown;

	private RectTransform textRect;
	public RectTransform contentRect;
	public RectTransform glowRect;
	public RectTransform transportPopUp;

	/// <summary>
	/// Error text that UpdateMessageIncorrect shows in place of the current instruction.
	/// </summary>
	private string placeholderText;

	/// <summary>
	/// 0 means no mistake is pending, and Correct resets it to 0. Other codes only mean something
	/// inside the step that set them, except 9: step 0 sets it after Correct has already reset the
	/// value, so step 1 can tell that an IV was placed.
	/// </summary>
	private int currentError;

	private ErrorPopup errorPopup;
	private CanvasGroup blackScreen;

	/// <summary>
	/// Twenty instructions indexed by arrayStep; the color tags are TextMeshPro rich text. Entry i
	/// appears once step i-1 is complete, e.g. finishing step 2 moves arrayStep to 3 and shows the
	/// text about adding a medication to the 100mL bag.
	/// </summary>
	private string[] tutorialArray = new string[]
	{
		"This tutorial will guide you through how to deliver an IV medication through an <color=#E06538>IV Pump</color>. Follow the instructions in this popup to proceed through the tutorial.\n\n" +
		"To begin, initiate an <color=#E06538>IV</color> on this patient.  Remove clothing if necessary.",
		"Now select the <color=#E06538>IV Pump</color> from the <color=#E06538>IV/IO</color> menu and click on the <color=#E06538>Saline Lock</color>.",
		"For this tutorial, we will prepare an infusion of <color=#E06538>2g Magnesium Sulfate</color>.  This will require a 100mL bag of Normal Saline.\n\n" +
		"Select <color=#E06538>Normal Saline 100mL</color> and click on the <color=#E06538>IV Pump</color> to hang the bag.",
		"We are now ready to add a medication to the <color=#E06538>100mL IV Bag</color>.\n\n" +
		"Select the <color=#E06538>Medications</color> menu and then click <color=#E06538>Medication Manager</color>.",
		"From the <color=#E06538>Choose Medication</color> dropdown, select <color=#E06538>Magnesium Sulfate</color>, then click <color=#E06538>Add Medication.</color>",
		"Since the concentration of this medication is 5g in 10mL, we will need 4mL of solution drawn up to give 2g of medication.\n\n" +
		"From the <color=#E06538>Choose Syringe</color> dropdown, select the <color=#E06538>12mL Syringe</color>.",
		"Remove the cap from the vial and draw up 4mL of the medication into the syringe.",
		"Remove the syringe from the vial and add a medication label if you wish.\n\n" +
		"When you are finished, add the syringe to the <color=#E06538>Prepared Medications</color> slot.",
		"Close the <color=#E06538>Medication Manager</color> window.",
		"Now select the syringe that you just prepared from the <color=#E06538>Prepared Medications</color> slot.",
		"Click the syringe on the <color=#E06538>100mL IV Bag</color> that is attached to the <color=#E06538>IV pump</color>.",
		"Inject the entire contents of the syringe into the <color=#E06538>100mL IV Bag</color>.",
		"Since this syringe is now empty, it can be discarded.  Click the <color=#E06538>Discard Syringe</color> button.",
		"Now click the <color=#E06538>IV Pump</color> in the scene view.",
		"Click the <color=#E06538>Choose Medication Preset</color> dropdown and select the <color=#E06538>Magnesium Sulfate</color> preset.",
		"The preset values for <color=#E06538>Magnesium Sulfate</color> are now entered.\n\n" +
		"Click <color=#E06538>Apply Settings</color> to continue.",
		"Accept the settings and start the infusion by clicking the <color=#E06538>Start</color> button.",
		"The infusion is now running.\n\n" +
		"Click the <color=#E06538>X</color> in the top right corner of the screen to close the <color=#E06538>IV Pump</color> window.",
		"This concludes the IV Pump tutorial.\n\n" +
		"Navigate to the <color=#E06538>Other</color> menu and click <color=#E06538>End Scenario</color> to conclude this tutorial.",
		"Tutorial Completed.  Click <color=#E06538>Return To Main Menu</color> to end the tutorial."
	};

	/// <summary>
	/// Called at the start of steps 3 to 16. If the "pump" key or the "bag_pump" key is missing
	/// from appliedItems, it shows the restart text; the else-if means one call raises at most one
	/// Incorrect.
	/// </summary>
	private void CheckIVBag()
	{
		if (!phys.appliedItems.ContainsKey("pump"))
		{
			placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\n" +
				"Click <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
			// After this the rest of the current step's branch still runs in the same frame, but
			// any Correct it reaches returns early because 100 is past the last index.
			arrayStep = 100;
			Incorrect();
		}
		else if (!phys.appliedItems.ContainsKey("bag_pump"))
		{
			placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\n" +
				"Click <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
			arrayStep = 100;
			Incorrect();
		}
	}

	/// <summary>
	/// Used in steps 4 to 7, which need the manager open, and reserves error code 4. Scale zero
	/// counts as closed and scale one as open; a scale partway through an animation matches
	/// neither, so nothing happens until it settles.
	/// </summary>
	private void IsMedManagerOpen()
	{
		if (currentError != 4 && medicationManager.localScale == new Vector3(0, 0, 0))
		{
			placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
			currentError = 4;
			Incorrect();
		}
		else if (currentError == 4 && medicationManager.localScale == new Vector3(1, 1, 1))
		{
			// Decrementing before Correct makes UpdateMessage re-show the same instruction: at
			// step 5, arrayStep becomes 4, Correct runs, and UpdateMessage raises it back to 5 and
			// shows tutorialArray[5] again.
			arrayStep -= 1;
			Correct();
		}
	}

	private void Awake()
	{
		// Awake finds its scene objects by name ("LifePak Monitor", "Canvas", "Black Screen") or
		// by type, and overwrites several public fields, so values assigned in the inspector are
		// replaced.
		phys = PatientParts.patient.GetComponent<Physiology>();
		lifepak = GameObject.Find("LifePak Monitor").GetComponent<LifePakApplied>();

		ivPumpWindow = FindObjectOfType<IVPumpWindow>().GetComponent<RectTransform>();

		endScreen = phys.endScenarioScreen.gameObject;
		pumpScript = ivPumpWindow.gameObject.GetComponent<IVPumpWindow>();
		// The settings panel is child index 1 of the pump window; steps 15 and 16 watch its active
		// state, so reordering the window's children changes what they see.
		pumpSettings = ivPumpWindow.transform.GetChild(1).gameObject;

		audioSource = GetComponentInParent<AudioSource>();

		normalArrow = transform.Find("Arrow Button").gameObject;
		// Hidden here; the Expand started in Start shows it again and hides the flipped arrow.
		normalArrow.SetActive(false);
		flippedArrow = transform.Find("Flipped Arrow Button").gameObject;

		var canvas = GameObject.Find("Canvas");
		errorPopup = canvas.GetComponentInChildren<ErrorPopup>();
		blackScreen = GameObject.Find("Black Screen").GetComponent<CanvasGroup>();

		TutorialBar tutorialBarRef = GetComponent<TutorialBar>();

		//Sounds
		clip_Success = tutorialBarRef.clip_Success;
		clip_Failure = tutorialBarRef.clip_Failure;
		clip_scroll = tutorialBarRef.clip_scroll;
	}

	private void Start()
	{
		dropDown = transform.parent.GetComponentInChildren<Dropdown>();

		text = GetComponentInChildren<TextMeshProUGUI>();
		textDropDown = transform.Find("TutorialDropDown").gameObject.GetComponent<RectTransform>();
		contentRect = transform.Find("TutorialContent").gameObject.GetComponent<RectTransform>();

		glowRect = textDropDown.transform.GetChild(0).gameObject.GetComponent<RectTransform>();

		textBarAnimator = GetComponent<Animator>();
		transportPopUp = GameObject.Find("Transport Popup").gameObject.GetComponent<RectTransform>();
		// textRect is assigned before the Expand coroutine starts below, because Expand reads its
		// height on its first frame.
		text.text = tutorialArray[0];

		textRect = text.gameObject.GetComponent<RectTransform>();

		// The scale of this RectTransform is what every step treats as the manager being open
		// (one) or closed (zero).
		medicationManager = FindObjectOfType<MedAdminWindow>().gameObject.GetComponent<RectTransform>();
		medAdmin = medicationManager.gameObject.GetComponent<MedAdminWindow>();

		StartCoroutine(Expand(false));
	
		StartCoroutine(CheckMandatoryItems());
	}

	//Periodically verifies that the items placed during the tutorial are still applied
	private IEnumerator CheckMandatoryItems()
	{
		// This loop runs until a critical error. Any site recorded in mandatoryItems that
		// later disappears from appliedItems triggers the restart popup.
		while (true)
		{
			// The first check runs five seconds after Start, and a removed item can go unnoticed
			// for up to five seconds.
			yield return new WaitForSeconds(5);

			// The first missing item triggers CriticalError once, and the check then stops.
			foreach (string item in mandatoryItems)
			{
				if (phys.appliedItems.ContainsKey(item) == false)
				{
					CriticalError();
					yield break;
				}
			}
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (eventData.pointerCurrentRaycast.gameObject != null)
		{
			if (eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(transform))
			{
				return;
			}
		}
	}

	//Called when the bar is instantiated and animation needs to start.  Expands box and text
	private IEnumerator Expand(bool textIn)
	{
		textBarOpen = true;
		normalArrow.SetActive(true);
		flippedArrow.SetActive(false);

		// Over 0.2 seconds each frame moves the size from its current value toward the target by t
		// = elapsed / 0.2. The body runs once more after elapsed passes 0.2, when Lerp clamps t to
		// 1, so the final size equals the target; at 60 fps that takes 13 frames, the last at
		// about 0.208 s.
		float elapsedTime = 0f;
		while (elapsedTime <= .2f)
		{
			elapsedTime += Time.deltaTime;
			// The box height is the text height plus 40, so it fits whatever message is currently
			// shown; the content area opens to a fixed 215.
			textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, textRect.sizeDelta.y + 40f), elapsedTime / 0.2f);
			contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, 215), elapsedTime / 0.2f);
			yield return null;
		}

		// The glow is 1295 wide and twice the box height plus 40 tall: text 100 high gives a box
		// of 140 and a glow of 320.
		glowRect.sizeDelta = new Vector2(1295, (textDropDown.sizeDelta.y * 2) + 40f);

		if (textIn)
		{
			// Only UpdateMessage and UpdateMessageIncorrect pass true, so the text animation plays
			// when the message changes but not when Start or the arrow opens the bar.
			textBarAnimator.Play("Text In");
		}
	}

	//When the user clicks the box, tutorial contents collapse
	private IEnumerator Collapse()
	{
		textBarOpen = false;
		normalArrow.SetActive(false);
		flippedArrow.SetActive(true);

		float elapsedTime = 0f;
		while (elapsedTime <= .2f)
		{
			elapsedTime += Time.deltaTime;
			// When collapsed, the box is 60 high and the content 30, and the glow becomes 120,
			// twice the box height.
			textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, 60), elapsedTime / 0.2f);
			contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, 30), elapsedTime / 0.2f);
			yield return null;
		}

		glowRect.sizeDelta = new Vector2(1295, 120);
	}

	//User button functions
	public void ArrowButton()
	{
		audioSource.PlayOneShot(clip_scroll);
		if (textBarOpen)
		{
			StartCoroutine(Collapse());
		}
		else
		{
			StartCoroutine(Expand(false));
		}
	}

	private IEnumerator NextText(bool successful)
	{
		// Feedback waits half a second, and Update stays paused all that time when Correct started
		// it.
		yield return new WaitForSeconds(.5f);

		if (successful)
		{
			textBarAnimator.Play("Correct");
			audioSource.PlayOneShot(clip_Success);
		}
		else
		{
			textBarAnimator.Play("Incorrect");
			audioSource.PlayOneShot(clip_Failure);
		}
	}

	private void Correct()
	{
		// With 20 entries, this returns at index 19, the closing text, and at 100, the restart
		// state, so neither can be advanced.
		if (arrayStep >= tutorialArray.Length - 1)
		{
			return;
		}
		currentError = 0;
		ready = false;
		StartCoroutine(NextText(true));
	}

	private void Incorrect()
	{
		// Leaves ready, arrayStep and currentError as they are; callers set currentError first so
		// the same branch does not fire again on the next frame.
		StartCoroutine(NextText(false));
	}

	//Called by text bar when final action is complete and eases to next instruction
	public void UpdateMessage()
	{
		// Because Correct refuses at 19, this increment reaches 19 at most and the array index
		// stays in range.
		arrayStep++;

		text.text = tutorialArray[arrayStep];

		ready = true;

		StartCoroutine(Expand(true));
	}

	public void UpdateMessageIncorrect()
	{
		// arrayStep is left alone, so the step that raised the error, or the earlier step it
		// dropped back to, keeps being polled.
		text.text = placeholderText;
		ready = true;

		StartCoroutine(Expand(true));
	}

	//If a critical error is occurred, instruct user to restart the tutorial
	private void CriticalError()
	{
		// Stops Update's polling, dims the screen to half opacity and blocks raycasts so the scene
		// behind the popup can't be clicked.
		ready = false;

		blackScreen.alpha = .5f;
		blackScreen.blocksRaycasts = true;

		errorPopup.Initialize(null, "Tutorial Failed", "You have failed to follow the tutorial instructions and must now restart the tutorial.", "Restart");
		// The popup's right button, labelled Restart, reloads the scene through RestartTutorial.
		errorPopup.rightButton.onClick.AddListener(delegate { RestartTutorial(); });
		errorPopup.GetComponent<PopUp>().Expand();
	}

	public void RestartTutorial()
	{
		// Reloading the active scene by name recreates this component, so every field, list and
		// coroutine starts fresh.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	private void Update()
	{
		// Within each step the else-if chain runs in order and only the first matching branch
		// acts, so the order decides which of several conditions counts.
		if (ready == true)
		{
			if (phys.selectedObject != null)
			{
				// phys.selectedObject is the live selection; selectedObject keeps the last one
				// seen, which is why branches test both.
				selectedObject = phys.selectedObject;
			}

			if (arrayStep == 0)
			{
				//Second instruction - Select the IV/Pump from the IV/IO menu
				if (currentError == 0 && phys.selectedObject != null && selectedObject != "iv_cathlon" && selectedObject != "traumashears" && selectedObject != "traumashears2")
				{
					// The trauma shears are exempt, matching the first instruction's allowance to
					// remove clothing.
					placeholderText = "You have selected an incorrect item or action.\n\n" +
						"Select <color=#E06538>IV</color> from the <color=#E06538>IV/IO</color> menu on the right side of the screen.";
					currentError = 1;
					Incorrect();
				}
				else if (currentError == 1 && phys.selectedObject == null || currentError == 1 && selectedObject == "iv_cathlon")
				{
					// Deselecting or choosing the IV catheter undoes error 1, and the step is
					// shown again.
					selectedObject = null;
					arrayStep -= 1;
					Correct();
				}

				//Third instruction - Click on a peripheral limb to initiate an IV
				if (selectedObject == "iv_cathlon" && phys.objectClicked != null)
				{
					// The name of the clicked body part chooses which IV site key must persist.
					// Correct runs first and resets currentError, then 9 is set so that it carries
					// into step 1; a click on any other part does nothing.
					if (phys.objectClicked.name == "male_arm_lower_left")
					{
						Correct();
						mandatoryItems.Add("iv_forearm_left");
						currentError = 9;
					}
					else if (phys.objectClicked.name == "male_arm_lower_right")
					{
						Correct();
						mandatoryItems.Add("iv_forearm_right");
						currentError = 9;
					}
					else if (phys.objectClicked.name == "male_foot_left")
					{
						Correct();
						mandatoryItems.Add("iv_foot_left");
						currentError = 9;
					}
					else if (phys.objectClicked.name == "male_foot_right")
					{
						Correct();
						mandatoryItems.Add("iv_foot_right");
						currentError = 9;
					}
					else if (phys.objectClicked.name == "male_neck")
					{
						Correct();
						mandatoryItems.Add("iv_xj");
						currentError = 9;
					}
				}
			}
			else if (arrayStep == 1)
			{
				//Fourth instruction - Select the IV Pump from the IV/IO menu
				if (selectedObject == "iv_pump" && phys.objectClicked != null && phys.objectClicked.name.Contains("Saline Lock"))
				{
					Correct();
					// Clearing the click stops later steps from reading this same click as a new
					// one.
					phys.objectClicked = null;
				}
				else if (currentError == 0 && phys.selectedObject != null && selectedObject != "iv_pump")
				{
					placeholderText = "You have selected an incorrect item or action.\n\n" +
						"Select <color=#E06538>IV Pump</color> from the <color=#E06538>IV/IO</color> menu on the right side of the screen.";
					currentError = 1;
					Incorrect();
				}
				else if (currentError == 1 && phys.selectedObject == null || currentError == 1 && selectedObject == "iv_pump")
				{
					selectedObject = null;
					arrayStep -= 1;
					Correct();
				}
				//Incorrect tutorial action - clicked on wrong location
				else if (currentError == 9 && phys.selectedObject != null && selectedObject != "iv_pump" && selectedObject != "iv_cathlon")
				{
					// Error 9, carried over from step 0, lets a wrong selection here be flagged
					// even though currentError is not 0.
					placeholderText = "You have selected an incorrect item or action.\n\n" +
						"Select <color=#E06538>IV Pump</color> from the <color=#E06538>IV/IO</color> menu on the right side of the screen.";
					currentError = 1;
					Incorrect();
				}
				//Error control - select IV/IO menu
				else if (currentError != 2 && dropDown.currentWindow.name != "IV/IO")
				{
					// Reached only when none of the selection branches above matched, so menu
					// errors come after item errors.
					placeholderText = "You have selected the incorrect menu.\n\n" +
										"Return to the <color=#E06538>IV/IO</color> menu.";
					currentError = 2;
					Incorrect();
				}
				else if (currentError == 2 && dropDown.currentWindow.name == "IV/IO")
				{
					currentError = 0;
					arrayStep -= 1;
					Correct();
				}
			}
			else if (arrayStep == 2)
			{
				//Sixth instruction - Select the Normal Saline 100mL from the IV/IO menu
				if (selectedObject == "iv_saline_100" && phys.objectClicked != null && phys.objectClicked.name.Contains("IV Pump"))
				{
					// The IV Pump must be the clicked object while the 100mL saline is selected,
					// which hangs the bag.
					Correct();
					phys.objectClicked = null;
				}
				else if (currentError == 0 && phys.selectedObject != null && selectedObject != "iv_saline_100")
				{
					placeholderText = "You have selected an incorrect item or action.\n\n" +
						"Select <color=#E06538>Normal Saline 100mL</color> from the <color=#E06538>IV/IO</color> menu on the right side of the screen.";
					currentError = 1;
					Incorrect();
				}
				else if (currentError == 1 && phys.selectedObject == null || currentError == 1 && selectedObject == "iv_saline_100")
				{
					selectedObject = null;
					arrayStep -= 1;
					Correct();
				}
				//Error control - select IV/IO menu
				else if (currentError != 2 && dropDown.currentWindow.name != "IV/IO")
				{
					placeholderText = "You have selected the incorrect menu.\n\n" +
									  "Return to the <color=#E06538>IV/IO</color> menu.";
					currentError = 2;
					Incorrect();
				}
				else if (currentError == 2 && dropDown.currentWindow.name == "IV/IO")
				{
					currentError = 0;
					arrayStep -= 1;
					Correct();
				}
			}
			else if (arrayStep == 3)
			{
				CheckIVBag();

				//Seventh instruction - Make sure user opens up the Medication Manager
				if (medicationManager.localScale == new Vector3(1, 1, 1))
				{
					// Scale one means the manager window is fully open.
					Correct();
				}
			}
			else if (arrayStep == 4)
			{
				//Eighth instruction - Dropdown - Magnesium Sulfate
				CheckIVBag();
				IsMedManagerOpen();

				// Unity adds "(Clone)" to the names of instantiated copies. The step advances only
				// if no syringe has been added yet, and the vial is cached for step 7's inVial
				// check.
				if (medAdmin.currentMed != null && medAdmin.currentMed.name == "Magnesium Sulfate Vial(Clone)" && medAdmin.currentSyringe == null)
				{
					vial = medAdmin.currentMed.GetComponent<MedAdminVial>();
					Correct();
				}
				else if (currentError == 0 && currentError != 2 && medAdmin.currentMed != null && medAdmin.currentMed.name != "Normal Saline(Clone)")
				{
					placeholderText = "You have added the incorrect medication.  Click <color=#E06538>Discard Current Medication</color>.";
					currentError = 2;
					Incorrect();
				}
				else if (currentError == 2 && medAdmin.currentMed == null)
				{
					arrayStep -= 1;
					Correct();
				}
				//Error - Set a syringe before preparation
				else if (currentError == 0 && currentError != 3 && medAdmin.currentSyringe != null)
				{
					placeholderText = "Do not add a syringe at this time.  Click <color=#E06538>Discard Current Syringe</color>.";
					currentError = 3;
					Incorrect();
				}
				else if (currentError == 3 && medAdmin.currentSyringe == null)
				{
					arrayStep -= 1;
					Correct();
				}
			}
			else if (arrayStep == 5)
			{
				//Ninth instruction - Dropdown - syringe
				CheckIVBag();
				IsMedManagerOpen();

				if (medAdmin.currentMed == null)
				{
					// With no medication, the state drops back to step 4 at once, since Incorrect
					// does not pause Update, and step 4's checks resume under this message.
					placeholderText = "From the <color=#E06538>Choose Medication</color> dropdown, choose <color=#E06538>Magnesium Sulfate</color> then click <color=#E06538>Add Medication</color>.";
					arrayStep -= 1;
					Incorrect();
				}
				else if (currentError != 2 && medAdmin.currentSyringe != null && medAdmin.currentSyringe.name != "12mL Syringe(Clone)")
				{
					placeholderText = "You have selected the incorrect syringe.  Click <color=#E06538>Discard Current Syringe</color>.";
					currentError = 2;
					Incorrect();
				}
				else if (currentError == 2 && medAdmin.currentSyringe == null)
				{
					arrayStep -= 1;
					Correct();
				}
				else if (medAdmin.currentSyringe != null && medAdmin.currentSyringe.name == "12mL Syringe(Clone)")
				{
					// The syringe is cached here for the volume checks in steps 6 and 7.
					syringe = medAdmin.currentSyringe.GetComponent<MedAdminSyringe>();
					Correct();
				}
			}
			else if (arrayStep == 6)
			{
				//Tenth instruction - Drag medication onto syringe slot
				CheckIVBag();
				IsMedManagerOpen();

				// No current syringe and an empty prepared slot means the syringe was discarded,
				// so the state returns to step 5.
				if (medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count == 0)
				{
					placeholderText = "Do not discard the added syringe. Add a <color=#E06538>12mL Syringe</color>.";
					arrayStep -= 1;
					Incorrect();
				}
				else if (medAdmin.currentMed == null)
				{
					CriticalError();
				}
				else if (currentError == 0 && medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count >= 1)
				{
					placeholderText = "Do not add syringes to <color=#E06538>Prepared Medications</color> at this time.\n\n" +
						"Scroll the menu down and click the syringe under <color=#E06538>Prepared Medications</color> to continue.";
					currentError = 3;
					Incorrect();


				}
				else if (currentError == 3 && medAdmin.currentSyringe != null && medAdmin.slotSyringes.Count == 0)
				{
					syringe = medAdmin.currentSyringe.GetComponent<MedAdminSyringe>();
					arrayStep -= 1;
					Correct();
				}
				else if (syringe.fluidVolume > 3.7f)
				{
					Correct();
				}
			}
			else if (arrayStep == 7)
			{
				//Eleventh instruction - Remove needle cap from medication vial
				CheckIVBag();
				IsMedManagerOpen();

				// The slot check comes first, so once the syringe is in the prepared slot the
				// volume checks below no longer run.
				if (currentError == 0 && medAdmin.slotSyringes.Count >= 1)
				{
					Correct();
				}
				else if (medAdmin.currentSyringe == null)
				{
					CriticalError();
				}
				else if (currentError == 0 && syringe.airVolume >= .1f)
				{
					placeholderText = "Do not draw air into the syringe.  Push the plunger inward until the air has been removed from the syringe.";
					currentError = 3;
					Incorrect();
				}
				else if (currentError == 3 && syringe.airVolume < 0.1f)
				{
					arrayStep -= 1;
					Correct();
				}
				else if (vial.inVial == false && syringe.fluidVolume < 3.7f)
				{
					CriticalError();
				}
				else if (currentError != 2 && vial.inVial == false && syringe.fluidVolume > 4.3f)
				{
					placeholderText = "You have drawn up too much medication.  Draw up only 4mL of medication.";
					currentError = 2;
					Incorrect();
				}
				else if (currentError == 2 && syringe.fluidVolume < 4.3f)
				{
					arrayStep -= 1;
					Correct();
				}
			}
			else if (arrayStep == 8)
			{
				//Tenth instruction - Close Medication Menu - drag syringe into slot
				CheckIVBag();

				if (medicationManager.localScale == new Vector3(0, 0, 0))
				{
					// The click is cleared so step 9 starts without a leftover target.
					phys.objectClicked = null;
					Correct();
				}
				else if (medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count < 1)
				{
					// No current syringe and no prepared syringe means it is gone entirely, so a
					// restart is required.
					CriticalError();
				}
				else if (medAdmin.slotSyringes.Count == 0)
				{
					placeholderText = "Click the syringe and drag it to the <color=#E06538>Add To Prepared Medications</color> window with the text <color=#E06538>Drop Here</color>.";
					// The syringe still exists but is not in the slot, so the state drops back to
					// step 7, which advances as soon as the slot is filled.
					arrayStep -= 1;
					Incorrect();
				}
			}
			else if (arrayStep == 9)
			{
				//User can accidentally drag syringe out of prepared medication slot.  This will fix that
				CheckIVBag();

				// Error 2 is set below while the manager is open; if the slot empties meanwhile,
				// the state goes back to step 8 with the drag instructions.
				if (currentError == 2 && medAdmin.slotSyringes.Count == 0)
				{
					currentError = 0;
					placeholderText = "Click the syringe and drag it to the <color=#E06538>Add To Prepared Medications</color> window with the text <color=#E06538>Drop Here</color>.";
					arrayStep -= 1;
					Incorrect();
				}

				//Thirteenth instruction - Select the prepared syringe menu
				else if (selectedObject == "syringe12mL")
				{
					phys.objectClicked = null;
					Correct();
				}
				//Error control - close medication menu
				else if (currentError == 0 && medicationManager.localScale != Vector3.zero)
				{
					placeholderText = "Close the <color=#E06538>Medication Manager</color> window.";
					currentError = 2;
					Incorrect();
				}
				else if (currentError == 2 && medicationManager.localScale == Vector3.zero)
				{
					arrayStep -= 1;
					Correct();
				}
				//Error control - select medication menu
				else if (currentError == 0 && dropDown.currentWindow.name != "Medications")
				{
					placeholderText = "You have selected the incorrect menu.\n\n" +
										"Return to the <color=#E06538>Medications</color> menu.";
					currentError = 3;
					Incorrect();
				}
				else if (currentError == 3 && dropDown.currentWindow.name == "Medications")
				{
					arrayStep -= 1;
					Correct();
				}
				//Error control - If user selects wrong item
				else if (currentError == 0 && phys.selectedObject != null && selectedObject != "syringe12mL")
				{
					placeholderText = "You have selected an incorrect item.\n\n" +
										"Click the syringe on the <color=#E06538>Medications</color> menu under the <color=#E06538>Prepared Medications</color> heading.";
					currentError = 4;
					Incorrect();
				}
				else if (currentError == 4 && phys.selectedObject == null)
				{
					arrayStep -= 1;
					Correct();
				}
			}
			else if (arrayStep == 10)
			{
				//User can accidentally drag syringe out of prepared medication slot.  This will fix that
				CheckIVBag();

				if (currentError == 2 && medAdmin.slotSyringes.Count == 0)
				{
					currentError = 0;
					placeholderText = "Click the syringe and drag it to the <color=#E06538>Add To Prepared Medications</color> window with the text <color=#E06538>Drop Here</color>.";
					arrayStep -= 1;
					Incorrect();
				}
				//Error control - close medication menu
				else if (currentError == 0 && medicationManager.localScale != Vector3.zero)
				{
					placeholderText = "Close the <color=#E06538>Medication Manager</color> window.";
					currentError = 2;
					Incorrect();
				}
				else if (currentError == 2 && medicationManager.localScale == Vector3.zero)
				{
					arrayStep -= 1;
					Correct();
				}
				//Fiftheenth instruction - Deposit syringe into IV Bag
				else if (currentError == 0 && phys.objectClicked != null && selectedObject == "syringe12mL" || currentError == 0 && phys.objectClicked != null && selectedObject == "syringeApplied")
				{

					// Any clicked object whose name contains "Bag" counts, and phys.activeObject's
					// SyringeApplied is cached for step 11.
					if (phys.objectClicked.name.Contains("Bag"))
					{
						syringeApplied = phys.activeObject.GetComponent<SyringeApplied>();
						Correct();
					}
					else if (phys.objectClicked.name == "male_shoulder_left" ||
						phys.objectClicked.name == "male_shoulder_right" ||
						phys.objectClicked.name == "male_leg_upper_left" ||
						phys.objectClicked.name == "male_leg_upper_right" ||
						phys.objectClicked.name.Contains("Saline Lock") ||
						phys.objectClicked.name.Contains("luerlock"))
					{

						//Torso regions medicines
						if (dropDown.currentWindow.name == "Medication Administration")
						{
							syringeApplied = phys.activeObject.GetComponent<SyringeApplied>();
							placeholderText = "You have clicked on an incorrect location.\n\n" +
												  "Click the <color=#E06538>X</color> to return to the scene view.";
							currentError = 3;
							phys.objectClicked = null;
							Incorrect();

						}
					}
					else
					{
						placeholderText = "You have clicked on an incorrect location.\n\n" +
											  "Click on the <color=#E06538>100mL IV Bag</color> attached to the <color=#E06538>V Pump</color>.";
						phys.objectClicked = null;
						Incorrect();
					}
				}
				//Error where player clicks off syringe.  Restore tutorial bar error control to default
				else
				{
					//Special case for Magneseum Only this keeps the play from continuing if the syringe is drained on wrong location
					if (syringeApplied != null && syringeApplied.fluidVolume < 3.8)
					{
						// syringeApplied is non-null here only after a wrong-site click cached it;
						// a 4 mL syringe with 0.3 mL pushed holds 3.7 mL, under 3.8, so the
						// tutorial must restart.
						CriticalError();
					}
					else if (currentError == 3 && dropDown.currentWindow.name != "Medication Administration")
					{
						// Error 3 is undone once the learner leaves the administration window, as
						// its message asks.
						arrayStep -= 1;
						Correct();
					}
					else if (currentError == 0 && phys.selectedObject != "syringe12mL" && phys.selectedObject != "syringeApplied")
					{
						placeholderText = "Do not deselect the prepared syringe.\n\n" +
											  "Click the syringe on the <color=#E06538>Medications</color> menu under the <color=#E06538>Prepared Medications</color> heading.";
						currentError = 4;
						Incorrect();
					}
					else if (currentError == 4 && (phys.selectedObject == "syringe12mL" || phys.selectedObject == "syringeApplied"))
					{
						arrayStep -= 1;
						Correct();
					}
				}
			}
			else if (arrayStep == 11)
			{
				CheckIVBag();

				//If the player closes the med preparation window and deploys the syringe to the
				//bag, his code restores the syringe into the medtray and fixes the script
				if (dropDown.currentWindow.name != "Medication Administration")
				{
					phys.objectClicked = null;
					// Clearing the reference keeps step 10's volume check from firing on this
					// syringe after the drop back.
					syringeApplied = null;
					placeholderText = "Return to the <color=#E06538>Medication Administration</color> window.\n\n" +
										  "Click on the <color=#E06538>100mL Normal Saline IV Bag</color>.";
					arrayStep -= 1;
					Incorrect();
				}
				//Sixteenth instruction - Push plunger completely down
				else if (syringeApplied != null && syringeApplied.fluidVolume < .1f)
				{
					Correct();
				}
				else if (dropDown.currentWindow.name == "Medication Administration" && syringeApplied == null)
				{
					// Staying in the window without a cached syringe leaves no way to finish the
					// push, so the tutorial must restart.
					CriticalError();
				}
			}
			else if (arrayStep == 12)
			{
				CheckIVBag();

				//Error where user dumps medication and syringe in one go
				if (medAdmin.slotSyringes.Count == 0)
				{
					// The Discard Syringe button empties the prepared slot, which completes this
					// step.
					Correct();
				}
				//Seventeenth instruction - Return
				else if (currentError == 0 && dropDown.currentWindow.name != "Medication Administration")
				{
					placeholderText = "Return to the <color=#E06538>Medication Administration</color> window.\n\n" +
										  "Click on the medication port of the IV line or the saline lock to attach the syringe.";
					currentError = 1;
					Incorrect();
				}
				else if (currentError == 1 && dropDown.currentWindow.name == "Medication Administration")
				{
					arrayStep -= 1;
					Correct();
				}
				else if (currentError == 1)
				{
					// Error 1 moves to error 2 when no prepared syringe is selected; selecting one
					// again moves back to error 1 in the branch below.
					if (phys.selectedObject == null || selectedObject != "syringeApplied" && selectedObject != "syringe12mL")
					{
						placeholderText = "Select your prepared syringe from the <color=#E06538>Medications</color>menu.";
						currentError = 2;
						Incorrect();
					}
				}
				else if (currentError == 2 && selectedObject == "syringe12mL" || currentError == 2 && selectedObject == "syringeApplied")
				{
					placeholderText = "Return to the <color=#E06538>Medication Administration</color> window.\n\n" +
										  "Click on the medication port of the IV line or the saline lock to attach the syringe.";
					currentError = 1;
					Incorrect();
				}
			}
			else if (arrayStep == 13)
			{
				CheckIVBag();

				// Scale one on the pump window means it was opened by clicking the pump.
				if (ivPumpWindow.localScale == new Vector3(1, 1, 1))
				{
					Correct();
				}
				//if user selects med while bag is attached
				else if (currentError == 0 && phys.selectedObject != null)
				{
					placeholderText = "Deselect the currently selected item.";
					currentError = 1;
					Incorrect();
				}
				else if (currentError == 1 && phys.selectedObject == null)
				{
					selectedObject = null;
					currentError = 0;
					arrayStep -= 1;
					Correct();
				}
				//Error control - if user clicks medication manager
				else if (currentError == 0 && medicationManager.localScale != Vector3.zero)
				{
					placeholderText = "Close the <color=#E06538>Medication Manager</color> window.";
					currentError = 2;
					Incorrect();
				}
				else if (currentError == 2 && medicationManager.localScale == Vector3.zero)
				{
					currentError = 0;
					arrayStep -= 1;
					Correct();
				}
			}
			else if (arrayStep == 14)
			{
				CheckIVBag();

				//if user has navigated away but has not clicked on the IV Pump
				if (currentError != 3 && ivPumpWindow.localScale == new Vector3(0, 0, 0))
				{
					placeholderText = "Click the <color=#E06538>IV Pump</color> and return to the <color=#E06538>IV Pump</color> window.";
					currentError = 3;
					Incorrect();
				}
				else if (currentError == 3 && ivPumpWindow.localScale == new Vector3(1, 1, 1))
				{
					arrayStep -= 1;
					Correct();
				}
				else if (pumpScript.medPreset == "magsulfate")
				{
					Correct();
				}
				else if (currentError == 0 && pumpScript.medPreset != "none")
				{
					placeholderText = "You have selected the wrong <color=#E06538>Medication Preset</color>.\n\n" +
										"Select the <color=#E06538>Magnesium Sulfate</color> Medication Preset from <color=#E06538>Pump Settings</color>";
					currentError = 1;
					Incorrect();
				}
				else if (currentError == 0 && ivPumpWindow.localScale != new Vector3(1, 1, 1))
				{
					placeholderText = "Click on the <color=#E06538>IV Pump</color> to continue the tutorial.";
					currentError = 2;
					Incorrect();
				}
				else if (currentError == 2 && ivPumpWindow.localScale == new Vector3(1, 1, 1))
				{
					arrayStep -= 1;
					Correct();
				}
			}
			else if (arrayStep == 15)
			{
				CheckIVBag();

				//This will make sure that users who are following check prompts will not fall back to before they open
				  //pump settings in the following step
				if (currentError != 3 && ivPumpWindow.localScale == new Vector3(0, 0, 0))
				{
					placeholderText = "Click the <color=#E06538>IV Pumpr</color> and return to the <color=#E06538>IV Pumpr</color> window.";
					currentError = 3;
					Incorrect();
				}
				else if (currentError == 3 && ivPumpWindow.localScale == new Vector3(1, 1, 1))
				{
					arrayStep -= 1;
					Correct();
				}
				//Get IV pump component for next step
				else if (pumpSettings.activeInHierarchy == false && phys.appliedItems.ContainsKey("pump"))
				{
					// The settings panel is child 1 of the pump window, as set in Awake. Once it
					// is hidden, Apply Settings has been pressed, and the pump is looked up for
					// step 16's rate check. The lookup only runs while the "pump" key exists.
					ivPump = phys.appliedItems["pump"].transform.GetComponent<IVPump>();
					Correct();
				}

			}
			else if (arrayStep == 16)
			{
				CheckIVBag();

				//This will make sure that users who are following check prompts will not fall back to before they open
				  //pump settings in the following step
				if (currentError != 3 && ivPumpWindow.localScale == new Vector3(0, 0, 0))
				{
					placeholderText = "Click the <color=#E06538>IV Pumpr</color> and return to the <color=#E06538>IV Pumpr</color> window.";
					currentError = 3;
					Incorrect();
				}
				else if (currentError == 3 && ivPumpWindow.localScale == new Vector3(1, 1, 1))
				{
					arrayStep -= 1;
					Correct();
				}
				else if (pumpSettings.activeInHierarchy == true)
				{
					placeholderText = "You have performed an incorrect action.\n\nClick the <color=#E06538>Apply Settings</color> button to continue.";
					arrayStep -= 1;
					Incorrect();
				}
				else if (ivPump.rate != 0)
				{
					Correct();
				}
			}
			else if (arrayStep == 17)
			{
				if (ivPumpWindow.localScale == new Vector3(0, 0, 0))
				{
					// Scale zero means the pump window has been closed.
					Correct();
				}
			}
			else if (arrayStep == 18)
			{
				//This is just trouble shooting - endscenario window appears.
				if (endScreen.activeInHierarchy)
				{
					// This shows index 19, the closing text; no branch handles 19 and Correct's
					// guard stops further advances.
					Correct();
				}
			}
		}
	}
}
