/*
 * Runs a scripted patient-monitor tutorial as a step machine. arrayStep selects both the
 * instruction shown from tutorialArray and the Update branch that tests whether the player has
 * done it. While ready is true, Update polls Physiology, the monitor component, the menu dropdown
 * and the strip popup every frame. A met goal calls Correct, which pauses checking and plays
 * success feedback until UpdateMessage advances the step. A mistake stores a hint and an error
 * code, and a matching recovery branch usually replays the step. Removed equipment, caught by a
 * five-second watcher, and some irreversible actions end the tutorial through CriticalError.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class TutorialBarPatientMonitor : MonoBehaviour
{
    /// <summary>
    /// Animator on this object. NextText plays its Correct and Incorrect states, and Expand plays
    /// its Text In state.
    /// </summary>
    private Animator textBarAnimator;
    /// <summary>
    /// True while the bar is expanded. Expand sets it and Collapse clears it, and ArrowButton reads
    /// it to decide which of the two to start.
    /// </summary>
    public bool textBarOpen;
    /// <summary>
    /// Replaced in Awake by the AudioSource found on this object or one of its parents, so a value
    /// assigned in the Inspector does not survive.
    /// </summary>
    public AudioSource audioSource;
    /// <summary>
    /// The three clips are copied in Awake from the TutorialBar component on the same object, so
    /// they follow that component's settings rather than anything set here.
    /// </summary>
    public AudioClip clip_Success;
    public AudioClip clip_Failure;
    public AudioClip clip_scroll;
    /// <summary>
    /// Found by child name in Awake together with flippedArrow. Each resize coroutine shows one of
    /// the pair and hides the other: normal while expanded, flipped while collapsed.
    /// </summary>
    public GameObject normalArrow;
    public GameObject flippedArrow;
    public int questionsAsked = 0;
    /// <summary>
    /// Found in Start among the parent's children. Most steps compare its currentWindow name, such
    /// as Assessment, Circulation or Patient Monitor, to tell which menu or view the player is in.
    /// </summary>
    public Dropdown dropDown;
    /// <summary>
    /// Taken from Physiology in Start. Step 44 completes when its GameObject becomes active.
    /// </summary>
    public EndScenarioScreen endScreen;
    private Physiology phys;
    /// <summary>
    /// Overwritten each frame while ready, but only with non-null values, so it keeps the last
    /// object Physiology reported as selected.
    /// </summary>
    private string selectedObject;
    public TextMeshProUGUI text;
    /// <summary>
    /// The drop-down panel, the content area and the glow image (the panel's first child) are
    /// resized together by Expand and Collapse. All three are looked up by name or child index in
    /// Start.
    /// </summary>
    public RectTransform textDropDown;
    /// <summary>
    /// RectTransform of the message text. Expand sizes the panel from its height, so the new text
    /// must be in place before Expand starts.
    /// </summary>
    private RectTransform textRect;
    public RectTransform contentRect;
    public RectTransform glowRect;
    /// <summary>
    /// Index of the current step. It starts at -1, the pulse oximeter step, whose instruction comes
    /// from Start rather than tutorialArray. UpdateMessage increments it before reading the array,
    /// so step 0 is the first entry. Recovery branches move it back one or more steps before
    /// calling Correct or Incorrect.
    /// </summary>
    private int arrayStep = -1;
    /// <summary>
    /// Hint for the current mistake. It is written just before Incorrect and shown by
    /// UpdateMessageIncorrect in place of the step text.
    /// </summary>
    private string placeholderText;
    /// <summary>
    /// Outstanding mistake in the current step, where 0 means none. Each step gives its own meaning
    /// to 1, 2 and 3, though 1 is almost always the wrong window. Error branches fire only at 0 and
    /// recovery branches only at their own code, so a mistake is reported once and only its
    /// matching recovery undoes it. Correct resets it to 0.
    /// </summary>
    private int currentError = 0;
    private ErrorPopup errorPopup;
    /// <summary>
    /// CriticalError sets it to half opacity and makes it block raycasts, so clicks cannot reach
    /// the objects underneath it.
    /// </summary>
    private CanvasGroup blackScreen;
    /// <summary>
    /// Monitor state polled by most steps: bpCycling, menu, knobValue, bpInterval, mode, pacing,
    /// sync, energyLevel and the print flags.
    /// </summary>
    private LifePakApplied lifepak;
    /// <summary>
    /// Never assigned in this class, so it keeps the default 0, and step 7 passes as soon as
    /// knobValue differs from 0.
    /// </summary>
    private int prevKnobValue;
    /// <summary>
    /// Viewer for printed strips. Steps treat a localScale of (1,1,1) as open and (0,0,0) as
    /// closed.
    /// </summary>
    private Transform twelveLeadPopUp;
    /// <summary>
    /// Animator on the monitor object. Steps 17 and 23 read its layer 0 state to wait for a print
    /// animation to near its end.
    /// </summary>
    private Animator lifepakAnim;
    /// <summary>
    /// wasPaced, wasCardioverted and wasDefibrillated are public. This class only reads them,
    /// except for step 32, which clears wasPaced when pacing has to be restarted.
    /// </summary>
    public bool wasPaced = false;
    public bool wasCardioverted = false;
    public bool wasDefibrillated = false;
    /// <summary>
    /// Looked up on the Physiology object in Start. Its NSR, SVT and CoarseVF methods are called at
    /// steps 27, 33 and 38, each in the same branch as that step's Correct.
    /// </summary>
    private IScenario scenarioScript;
    /// <summary>
    /// Gate for all checks in Update. Correct and CriticalError set it false, and UpdateMessage and
    /// UpdateMessageIncorrect set it true. Incorrect leaves it alone, so a step keeps being checked
    /// while its hint is shown.
    /// </summary>
    private bool ready = true;
    /// <summary>
    /// Keys from phys.appliedItems that the player has attached and must keep on. Steps -1, 1, 2, 3
    /// and 27 add to it, step 42 clears it, and CheckMandatoryItems fails the tutorial if any key
    /// goes missing.
    /// </summary>
    List<string> mandatoryItems = new List<string>();
 
    
    /// <summary>
    /// Instruction per step: entry k is shown while arrayStep is k, and the Update branch for k
    /// checks the action it asks for. For example, entry 5 asks for NIBP and step 5 waits for
    /// bpCycling. There are 46 entries, 0 to 45. Entry 45 is shown after step 44 and has no branch,
    /// so nothing is checked after it. Inserting or removing an entry shifts every later step, so
    /// the branches in Update and their arithmetic on arrayStep must shift with it.
    /// </summary>
    string[] tutorialArray = new string[]
    {
        "Now use the <color=#E06538>Right Mouse Button</color> to rotate your view toward the patient monitor." +
             "\n\nYou will see that a blue waveform is now displayed on the monitor along with the patient's heart rate and oxygen saturation." +          
             "  Before we explore the functions of the patient monitor further, let's expose the patient's chest." + 
             "\n\nUse the <color=#E06538>Trauma Shears</color> to remove the patient's shirt.",

        "From the <color=#E06538>Assessment</color> menu, select and apply the <color=#E06538>Blood Pressure Cuff</color> to the patient's arm.",

        "Good.  We will now attach ECG electrodes to the patient.  <color=#E06538>3 Lead ECG Elecrodes</color> and <color=#E06538>12 Lead ECG Elecrodes</color> are available." +
            "  Attaching <color=#E06538>12 Lead ECG Elecrodes</color> will automatically add <color=#E06538>3 Lead ECG Elecrodes</color> to the patient's chest." + 
            "\n\nFrom the <color=#E06538>Assessment</color> menu, select and apply the <color=#E06538>12 Lead ECG Elecrodes</color>.",
        
        "Excellent.  The last item that we will attach to the patient is <color=#E06538>Capnography</color>." +
            "  <color=#E06538>Capnography</color> can be applied to the patient's nose or, if manual ventilations are being provided, <color=#E06538>Capnography</color> can be attached to the <color=#E06538>Manual Resuscitator</color>." +
            "\n\nFrom the <color=#E06538>Assessment</color> menu, select and apply <color=#E06538>Capnography</color> to the patient.",
        
        "Now, click on the screen of the <color=#E06538>Patient Monitor</color> to select it.",

        "From top to bottom, ECG, pulse oximetry, and capnography waveforms are displayed along with their respective values." +
            "\n\nOnce the <color=#E06538>Blood Pressure Cuff</color> has been attached to the patient, you can obtain the patient's current blood pressure by pressing the <color=#E06538>NIBP</color> button on the patient monitor." +
            "  This button is located above the yellow <color=#E06538>ALARMS</color> button." + 
            "\n\nPress the <color=#E06538>NIBP</color> button now to measure the patient's blood pressure.",

        "Pressing the <color=#E06538>NIBP</color> button will always take a STAT blood pressure." +
            "\n\nThe tutorial will continue when the blood pressure measurement is finished.",

        "Now let's find the <color=#E06538>SPEED DIAL</color>, the large black circle on the bottom right corner of the <color=#E06538>Patient Monitor</color>." + 
            "\n\nSpin the <color=#E06538>SPEED DIAL</color> by clicking it and dragging your mouse in a circle.", 
                
        "You will see that the <color=#E06538>SPEED DIAL</color> moves a yellow selection box on the <color=#E06538>Patient Monitor</color> screen." +
            "\n\nSpin the <color=#E06538>SPEED DIAL</color> until the green <color=#E06538>HR</color> box is selected.",

        "Now, let go of the mouse button and click the <color=#E06538>SPEED DIAL</color> once to confirm your selection.",

        "This menu contains an option to set the QRS volume on the <color=#E06538>Patient Monitor</color>." +
            "  If you want to exit any menu on the <color=#E06538>Patient Monitor</color>, you can use the <color=#E06538>HOME SCREEN</color> button located on the right side of the <color=#E06538>Patient Monitor</color>." + 
            "\n\nPress the <color=#E06538>HOME SCREEN</color> button now.",

        "Use the <color=#E06538>SPEED DIAL</color> to select the <color=#E06538>NIBP</color> box.",

        "Click the <color=#E06538>SPEED DIAL</color> to confirm this selection.",

        "Options for <color=#E06538>NIBP</color> are now displayed." +
            "\n\nUse the <color=#E06538>SPEED DIAL</color> to select <color=#E06538>Interval</color> then click the <color=#E06538>SPEED DIAL</color> to confirm.",

        "Use the <color=#E06538>SPEED DIAL</color> to select an interval time then click the <color=#E06538>SPEED DIAL</color> to confirm.",

        "Now use the <color=#E06538>SPEED DIAL</color> to select <color=#E06538>Start</color> then click the <color=#E06538>SPEED DIAL</color> to confirm.",

        "The <color=#E06538>Patient Monitor</color> will now start a blood pressure measurement immediately and a countdown will begin." +
            "  Another blood pressure measurement will automatically be obtained at the interval time that you selected." + 
            "\n\nNow let's learn about how to obtain an ECG printout using the <color=#E06538>Patient Monitor</color>." +
            "  Since <color=#E06538>3 Lead ECG Electrodes</color> are already attached, we can print a <color=#E06538>Rhythm Strip</color>." +
            "\n\nClick the <color=#E06538>PRINT</color> button on the left side of the <color=#E06538>Patient Monitor</color>.",

        "Wait until the <color=#E06538>Rhythm Strip</color> has finished printing.",

        "Click on the <color=#E06538>Rhythm Strip</color> to view it.",

        "Printing a <color=#E06538>Rhythm Strip</color> saves a copy of the patient's current cardiac rhythm along with the patient's oxygen saturation and capnograpghy if available." +
            "  Rhythm strips and be reviewed at a later time if needed." + 
            "\n\nClose the <color=#E06538>Rhythm Strip</color> window for now.",

        "Now let's obtain a <color=#E06538>12 Lead ECG</color>." +
            "\n\nClick the <color=#E06538>12 LEAD</color> button on the left side of the patient monitor.",

        "Use the <color=#E06538>SPEED DIAL</color> to set the patient's age to <color=#E06538>36</color> then confirm.",

        "Use the <color=#E06538>SPEED DIAL</color> to set the patient's sex to <color=#E06538>Male</color> then confirm.",

        "Wait until the ECG has finished printing.",

        "Click on the ECG strip to view it.",

        "The <color=#E06538>12 Lead ECG</color> is now displayed.  You will notice that the <color=#E06538>Rhythm Strip</color> that you previously printed is shown on the right side of the screen along the new <color=#E06538>12 Lead ECG</color>." +
            "  You can review these at any time while using the <color=#E06538>Patient Monitor</color>." +
            "\n\nFor now, close the <color=#E06538>Patient Monitor</color> window",

        "Let's navigate to the <color=#E06538>Circulation</color> menu." +
            "\n\nUse the menu dropdown to change from <color=#E06538>Assessment</color> to <color=#E06538>Circulation</color>.",

        "We will now discuss the electrical therapy functions of the <color=#E06538>Patient Monitor</color>" +
            "\n\nThis tutorial is designed only to demonstrate the functions of the <color=#E06538>Patient Monitor</color> and does not reflect the full spectrum of patient care." + 
            "\n\nSelect the <color=#E06538>Defib Pads</color> and apply them to the patient's chest.",

        "The first electrical therapy that we will cover is <color=#E06538>Transcutaneous Pacing</color>." +
            "\n\nClick on the <color=#E06538>Patient Monitor</color> to continue.",

        "In this example, the patient is now unresponsive and the <color=#E06538>Patient Monitor</color> is displaying a bradyarrhythmia." +
            "\n\nPress the <color=#E06538>PACER</color> button on the right side of the <color=#E06538>Patient Monitor</color>.",

        "In <color=#E06538>Pacing Mode</color>, the <color=#E06538>Patient Monitor</color> places arrows above interpreted QRS complexes and the <color=#E06538>PACER</color> button is illuminated." +
            "\n\nUse the <color=#E06538>RATE</color> button or the <color=#E06538>SPEED DIAL</color> to set the rate to <color=#E06538>70 PPM</color>.",
        
        "Increasing the electrical current will create pacer spikes on the ECG waveform.  Electrical capture occurs once each pacer spike is immediately followed by a QRS complex." +
            "  Current is increased using the <color=#E06538>CURRENT</color> button on the <color=#E06538>Patient Monitor</color>." + 
            "\n\nUse <color=#E06538>CURRENT</color> to increase the current until electrical capture is achieved.",

        "Good work.  If you want to check the patient's underlying rhythm during <color=#E06538>Transcutaneous Pacing</color>, you can use the <color=#E06538>PAUSE</color> button on the right side of the <color=#E06538>Patient Monitor</color>." +
            "  While the <color=#E06538>PAUSE</color> button is held, the current pacing rate will be slowed by 75%." + 
                "\n\nHold down the <color=#E06538>PAUSE</color> button now.",
        
        "Great, now release the <color=#E06538>PAUSE</color> button.  When the <color=#E06538>PAUSE</color> button is released, pacing continues at the specified rate." +
            "\n\nTurn off pacing by pressing the <color=#E06538>PACER</color> button.",

        "For the next example, the patient has been placed into a regular, narrow complex tachyarrhythmia and remains unconscious." +
            "\n\nPress the <color=#E06538>SYNC</color> button on the <color=#E06538>Patient Monitor</color> to prepare for <color=#E06538>Synchronized Cardioversion</color>.",

        "In <color=#E06538>Sync Mode</color>, arrows indicate identified QRS complexes and the <color=#E06538>SYNC</color> button is illuminated." +
            "  The <color=#E06538>ENERGY SELECT</color> buttons on the <color=#E06538>Patient Monitor</color> set the energy dose for <color=#E06538>Synchronized Cardioversion</color>." + 
            "\n\nFor this example, use the <color=#E06538>ENERGY SELECT</color> buttons to set the energy to <color=#E06538>100J</color>.",
        
        "Click the <color=#E06538>CHARGE</color> button on the <color=#E06538>Patient Monitor</color> to begin charging.",

        "Prior to <color=#E06538>Synchronized Cardioversion</color>, ensure that no one is touching the patient." +
            "\n\nClick the <color=#E06538>Stand Clear</color> button located below the <color=#E06538>Patient View</color> area.",

        "Confirm that the ECG rhythm still requires <color=#E06538>Synchronized Cardioversion</color>." +
            "\n\nClick and hold the red <color=#E06538>Shock</color> button on the <color=#E06538>Patient Monitor</color> until the energy is delivered.",

        "After <color=#E06538>Synchronized Cardioversion</color>, the <color=#E06538>Patient Monitor </color> will exit <color=#E06538>Sync Mode</color>." +
            "\n\nThe last therapy that we will discuss is <color=#E06538>Unsynchronized Defibrillation</color>." +
            "  The patient's ECG rhythm has now been changed to a rhythm that requires immediate defibrillation." +
            "  Prior to defibrillation, ensure that the <color=#E06538>Patient Monitor</color> is not in <color=#E06538>Pacing Mode</color> or <color=#E06538>Sync Mode</color>." + 
            "\n\nUse the <color=#E06538>ENERGY SELECT</color> to set the <color=#E06538>Energy Level</color> to 360J.",
        
        "Press <color=#E06538>CHARGE</color> to begin charging.",

        "Prior to synchronized defibrillation, ensure that no one is touching the patient." +
            "\n\nClick the <color=#E06538>Stand Clear</color> button located below the <color=#E06538>Patient View</color> area.",

        "Confirm that the ECG rhythm still requires <color=#E06538>Unsynchronized Defibrillation</color>." +
            "\n\nWhen ready, click the red <color=#E06538>Shock</color> button on the <color=#E06538>Patient Monitor</color>.",
        
        "Well done.  You may now close the <color=#E06538>Patient Monitor</color> window.",

        "This concludes the <color=#E06538>Patient Monitor</color> tutorial." +
            "\n\nNavigate to the <color=#E06538>Other</color> menu and click <color=#E06538>End Scenario</color> to conclude this tutorial.",

        "Tutorial Completed.  Click <color=#E06538>Return To Main Menu</color> to end the tutorial."
     };
    
    /// <summary>
    /// Gathers references: the patient's Physiology, the audio source, the arrow buttons, the
    /// sounds from TutorialBar, and scene objects found by name (Canvas, Black Screen, LifePak
    /// Monitor, 12 Lead Popup). GameObject.Find only returns active objects, so each named object
    /// must be active when this runs, or the chained calls that follow throw.
    /// </summary>
    private void Awake()
    {
        phys = PatientParts.patient.GetComponent<Physiology>();
        audioSource = GetComponentInParent<AudioSource>();
        normalArrow = transform.Find("Arrow Button").gameObject;
        // Hidden here and shown again by the Expand that Start begins.
        normalArrow.SetActive(false);
        flippedArrow = transform.Find("Flipped Arrow Button").gameObject;
        TutorialBar tutorialBar = GetComponent<TutorialBar>();
        clip_Success = tutorialBar.clip_Success;
        clip_Failure = tutorialBar.clip_Failure;
        clip_scroll = tutorialBar.clip_scroll;
        GameObject canvasGO = GameObject.Find("Canvas");
        errorPopup = canvasGO.GetComponentInChildren<ErrorPopup>();
        blackScreen = GameObject.Find("Black Screen").GetComponent<CanvasGroup>();
        lifepak = GameObject.Find("LifePak Monitor").GetComponent<LifePakApplied>();
        lifepakAnim = lifepak.GetComponent<Animator>();
        // The result of Find is already a GameObject, so the .gameObject step returns the same
        // object before its RectTransform is taken.
        twelveLeadPopUp = GameObject.Find("12 Lead Popup").gameObject.GetComponent<RectTransform>();
    }
    
    /// <summary>
    /// Ends the tutorial with no way to continue. Setting ready false stops every check in Update,
    /// the black screen dims and blocks input, and the error popup offers only a Restart button
    /// that reloads the scene.
    /// </summary>
    private void CriticalError()
    {
        ready = false;  
        blackScreen.alpha = 0.5f;
        blackScreen.blocksRaycasts = true;
        errorPopup.Initialize(null, "Tutorial Failed", "You have failed to follow the tutorial instructions and must now restart the tutorial.", "Restart");
        errorPopup.rightButton.onClick.AddListener(() => RestartTutorial());
        errorPopup.GetComponent<PopUp>().Expand();
    }

    /// <summary>
    /// Reloads the active scene by name. This rebuilds every object in it, so the tutorial starts
    /// again at step -1 with mandatoryItems empty and all flags at their defaults.
    /// </summary>
    public void RestartTutorial()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Finishes setup by finding the UI parts by child name, showing the introductory
    /// pulse-oximeter instruction for step -1, opening the bar, starting the mandatory-item
    /// watcher, and finding the scenario component.
    /// </summary>
    void Start()
    {
        dropDown = transform.parent.GetComponentInChildren<Dropdown>();
        endScreen = phys.endScenarioScreen;
        text = GetComponentInChildren<TextMeshProUGUI>();
        textDropDown = transform.Find("TutorialDropDown").gameObject.GetComponent<RectTransform>();
        contentRect = transform.Find("TutorialContent").gameObject.GetComponent<RectTransform>();
        glowRect = textDropDown.transform.GetChild(0).gameObject.GetComponent<RectTransform>();
        textBarAnimator = GetComponent<Animator>();
        text.text = "This tutorial will familiarize you with the <color=#E06538>Patient Monitor</color> featured in ParamediSIM." +
                    "\n\nThe <color=#E06538>Patient Monitor</color> provides a number of tools used in patient assessment but also provides patient therapies such as pacing, cardioversion, and defibrillation." +
                    "\n\nTo start, select the <color=#E06538>Pulse Oximeter</color> from the <color=#E06538>Assessment</color> menu and attach it to the patient.";
        // Must be assigned before the Expand on the next line, because StartCoroutine runs
        // Expand's first loop pass immediately and that pass reads textRect's height.
        textRect = text.gameObject.GetComponent<RectTransform>();
        // Passing false opens the first message without the Text In animation.
        StartCoroutine(Expand(false));
        // Starts the watcher, which runs for the rest of the scene. While the list is still empty
        // its checks do nothing.
        StartCoroutine(CheckMandatoryItems());
        // Takes any component implementing IScenario on the Physiology object. When none exists
        // the error is only logged, and the calls at steps 27, 33 and 38 then have no object to
        // run on.
        scenarioScript = (IScenario)phys.GetComponent(typeof(IScenario));
        if (scenarioScript == null)
        {
            Debug.LogError("scenarioScript not found");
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

    /// <summary>
    /// Grows the panel over about 0.2 seconds to fit the current text. The panel's target height is
    /// the text height plus 40, and the content's target is the panel's new height minus 35. Each
    /// frame lerps from the current size rather than the start size, so the motion eases out. The
    /// last pass has elapsedTime above 0.2, Vector2.Lerp clamps t to 1, and both sizes land exactly
    /// on target. Example: a text 200 high gives a panel of 240, content of 205 and a glow of
    /// 240*2+40 = 520.
    /// </summary>
    IEnumerator Expand(bool textIn)
    {
        textBarOpen = true;
        normalArrow.SetActive(true);
        flippedArrow.SetActive(false);
        float elapsedTime = 0;

        while (elapsedTime <= 0.2f)
        {
            elapsedTime += Time.deltaTime;
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, textRect.sizeDelta.y + 40), elapsedTime / 0.2f);
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, textDropDown.sizeDelta.y - 35), elapsedTime / 0.2f);
            yield return null;
        }
        // The glow is set once, after the loop, from the panel's final height.
        glowRect.sizeDelta = new Vector2(1295, textDropDown.sizeDelta.y * 2 + 40);
        // With textIn set, the Text In animation plays only after resizing has finished. Start and
        // ArrowButton pass false and skip it.
        if (textIn)
        {
            textBarAnimator.Play("Text In");
        }
    }
    
    /// <summary>
    /// Shrinks the panel to fixed collapsed sizes (panel 60, content 30, glow 120) with the same
    /// eased 0.2 second lerp as Expand, and swaps which arrow is shown.
    /// </summary>
    IEnumerator Collapse()
    {
        textBarOpen = false;
        normalArrow.SetActive(false);
        flippedArrow.SetActive(true);
        float elapsedTime = 0;

        while (elapsedTime <= 0.2f)
        {
            elapsedTime += Time.deltaTime;
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, 60), elapsedTime / 0.2f);
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, 30), elapsedTime / 0.2f);
            yield return null;
        }
        glowRect.sizeDelta = new Vector2(1295, 120);
    }

    /// <summary>
    /// Toggle for the arrow buttons. It plays the scroll sound, then collapses or expands depending
    /// on textBarOpen. The flag flips as soon as either coroutine starts, so the next click always
    /// picks the opposite one.
    /// </summary>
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
    
    /// <summary>
    /// Feedback after a check: waits half a second, then plays the Correct or Incorrect animator
    /// state with the matching sound. It changes neither the text nor the step; UpdateMessage and
    /// UpdateMessageIncorrect do that.
    /// </summary>
    IEnumerator NextText(bool successful)
    {
        yield return new WaitForSeconds(0.5f);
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

    /// <summary>
    /// Marks the current step as passed. Clearing currentError starts the next step with no
    /// outstanding mistake. Setting ready false stops Update from checking again, so the goal, and
    /// any call in the same branch such as scenarioScript.SVT, is acted on once even though its
    /// condition stays true on later frames.
    /// </summary>
    void Correct()
    {
        currentError = 0;
        ready = false;
        StartCoroutine(NextText(true));
    }

    /// <summary>
    /// Plays the failure feedback only. ready stays true, so each caller first sets currentError or
    /// moves arrayStep. Otherwise the same error branch would match on the next frame and start the
    /// feedback again.
    /// </summary>
    void Incorrect()
    {
        StartCoroutine(NextText(false));
    }
    
    /// <summary>
    /// Advances to the next step, shows its text, re-enables checking and re-expands the bar with
    /// the Text In animation. Nothing in this class calls it. Because it increments before reading,
    /// a branch that did arrayStep-- before Correct lands on the same step again, and one that
    /// subtracted 2 lands on the step after its target. arrayStep must be below 45 when it runs, or
    /// the read passes the end of tutorialArray.
    /// </summary>
    public void UpdateMessage()
    {
        arrayStep++;
        text.text = tutorialArray[arrayStep];
        ready = true;
        StartCoroutine(Expand(true));
    }

    /// <summary>
    /// Shows the hint stored in placeholderText instead of a step's text, leaves arrayStep
    /// unchanged and expands the bar with Text In. Nothing in this class calls it.
    /// </summary>
    public void UpdateMessageIncorrect()
    {
        text.text = placeholderText;
        ready = true;
        StartCoroutine(Expand(true));
    }

    /// <summary>
    /// Runs until a critical error. Every 5 seconds it checks that each item added so far is
    /// still applied. Removing any of them, for example taking off the pulse oximeter after step
    /// -1, forces a restart through CriticalError.
    /// </summary>
    IEnumerator CheckMandatoryItems()
    {
        while (true)
        {
            // Checked every five seconds rather than every frame, so a removed item can stay off
            // for up to five seconds before the tutorial fails. An empty list, as before step -1
            // passes or after step 42 clears it, just waits again.
            yield return new WaitForSeconds(5);
            // If several items are missing, CriticalError is called once and the checks stop.
            foreach (string item in mandatoryItems)
            {
                CheckMandatoryItems();
                if (!phys.appliedItems.ContainsKey(item))
                {
                    CriticalError();
                    yield break;
                }
            }
        }
    }
    
    /// <summary>
    /// Checks the current step each frame while ready. Within a step the if-else order sets
    /// priority: the success test usually comes first, then pairs of mistake and recovery branches,
    /// so a frame that meets the goal never also reports an error. Most steps share one pair: with
    /// no outstanding error, being outside the expected window sets currentError to 1 and shows a
    /// hint. Returning with currentError at 1 does arrayStep-- and Correct, which replays the same
    /// step's text.
    /// </summary>
    void Update()
    {
        if (ready)
        {
            if (phys.selectedObject != null) 
            {
                selectedObject = phys.selectedObject;
            }
            
            // Step -1, whose instruction comes from Start, waits for the pulse oximeter. Adding it
            // to mandatoryItems means it must stay on for the rest of the tutorial.
            if (arrayStep == -1)
            {
                if (phys.appliedItems.ContainsKey("pulse_oximeter"))
                {
                    Correct();
                    mandatoryItems.Add("pulse_oximeter");
                }
            }

            else if (arrayStep == 0)
            {
                // Step 0 passes when phys.intShirt is -1, the state this step accepts after the
                // shears instruction. The menu checks below follow the shared wrong-window
                // pattern, with Assessment as the expected menu.
                if (phys.intShirt == -1)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Assessment")
                {
                    // Error 1 makes this branch fire only once, and the hint asks for a return to
                    // Assessment.
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu." +
                                      "\n\nReturn to the <color=#E06538>Assessment</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Assessment")
                {
                    // Back in Assessment: arrayStep goes from 0 to -1 here, and UpdateMessage's
                    // increment brings it back to 0, so step 0's instruction is shown again.
                    arrayStep--;
                    Correct();
                }
            }
            
                    
            else if (arrayStep == 1)
            {
                // Step 1 accepts a cuff on either arm, and only the applied one becomes mandatory.
                // If both are on, the right one is checked first and is the one recorded.
                if (phys.appliedItems.ContainsKey("bpcuff_right"))
                {
                    mandatoryItems.Add("bpcuff_right");
                    Correct();
                }
                else if (phys.appliedItems.ContainsKey("bpcuff_left"))
                {
                    mandatoryItems.Add("bpcuff_left");
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Assessment")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu." +
                                      "\n\nReturn to the <color=#E06538>Assessment</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Assessment")
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 2) 
            {
                // Step 2 wants the 12 lead electrodes. Per the step text, applying them also adds
                // the 3 lead set, so the wrong-item branch fires only when 3leadchest is present
                // without 12lead.
                if (phys.appliedItems.ContainsKey("12lead"))
                {
                    mandatoryItems.Add("12lead");
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Assessment")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu." +
                                      "\n\nReturn to the <color=#E06538>Assessment</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Assessment")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && phys.appliedItems.ContainsKey("3leadchest") && !phys.appliedItems.ContainsKey("12lead"))
                {
                    // Error 2 has no recovery branch in this step. Once set, only the success test
                    // above clears it, by way of Correct.
                    currentError = 2;
                    placeholderText = "You have applied the incorrect item." +
                                      "\n\nAttach the <color=#E06538>12 Lead ECG Elecrodes</color>.";
                    Incorrect();
                }
            }
            
            else if (arrayStep == 3)
            {
                // Step 3 passes on capnography. Applying the manual resuscitator (bvm) instead
                // ends the tutorial. That branch is checked last and has no currentError
                // condition.
                if (phys.appliedItems.ContainsKey("capnography"))
                {
                    mandatoryItems.Add("capnography");
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Assessment")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu." +
                                      "\n\nReturn to the <color=#E06538>Assessment</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Assessment")
                {
                    arrayStep--;
                    Correct();
                }
                else if (phys.appliedItems.ContainsKey("bvm"))
                {
                    CriticalError();
                }
            }
            
            else if (arrayStep == 4)
            {
                // Step 4 passes as soon as the Patient Monitor view is open. It has no error
                // checks, so other windows are simply waited out.
                if (dropDown.currentWindow.name == "Patient Monitor")
                {
                    Correct();
                }
            }
            
            else if (arrayStep == 5)
            {
                // Step 5: pressing NIBP shows up as bpCycling turning true. The expected window is
                // now Patient Monitor. An open monitor menu is error 2, undone when menu returns
                // to null, which the hint asks for through HOME SCREEN.
                if (lifepak.bpCycling)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.menu != null)
                {
                    currentError =2;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nClick the <color=#E06538>HOME SCREEN</color> button on the <color=#E06538>Patient Monitor</color>.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.menu == null)
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 6)
            {
                // Step 6 waits for the STAT measurement to finish, seen as bpCycling going back to
                // false. Its error checks mirror step 5.
                if (!lifepak.bpCycling)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.menu != null)
                {
                    currentError =2;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nClick the <color=#E06538>HOME SCREEN</color> button on the <color=#E06538>Patient Monitor</color>.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.menu == null)
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 7) 
            {
                // Step 7 passes on any dial movement away from prevKnobValue. Since that stays 0,
                // a knob already away from 0 passes at once.
                if (lifepak.knobValue != prevKnobValue)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.menu != null)
                {
                    currentError =2;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nClick the <color=#E06538>HOME SCREEN</color> button on the <color=#E06538>Patient Monitor</color>.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.menu == null)
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 8)
            {
                // Step 8 wants knobValue 1, the value step 9's hint ties to the green HR box.
                if (lifepak.knobValue == 1)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.menu != null)
                {
                    currentError =2;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nClick the <color=#E06538>HOME SCREEN</color> button on the <color=#E06538>Patient Monitor</color>.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.menu == null)
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 9)
            {
                // Step 9: clicking the dial opens a menu, and the title text at child 0 of child 0
                // tells which one. A title of HR passes. Any other title is error 3, undone in the
                // else branch below once the menu is closed.
                if (lifepak.menu != null)
                {
                    if (lifepak.menu.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text == "HR")
                    {
                        Correct();
                    }
                    else if (currentError == 0 && lifepak.menu.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text != "HR")
                    {
                        currentError = 3;
                        placeholderText = "You have performed an incorrect action." +
                                          "\n\nClick the <color=#E06538>HOME SCREEN</color> button on the <color=#E06538>Patient Monitor</color>.";
                        Incorrect();
                    }
                }
                else 
                {
                    if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                    {
                        currentError = 1;
                        placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                        Incorrect();
                    }
                    else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                    {
                        arrayStep--;
                        Correct();
                    }
                    else if (currentError == 0 && lifepak.knobValue != 1 )
                    {
                        currentError = 2;
                        placeholderText = "You have made an incorrect selection." +
                                          "\n\nSpin the <color=#E06538>SPEED DIAL</color> until the green <color=#E06538>HR</color> box is selected.";
                        Incorrect();
                    }
                    else if (currentError == 2 && lifepak.knobValue == 1)
                    {
                        arrayStep--;
                        Correct();
                    }
                    else if (currentError == 3 && lifepak.menu == null)
                    {
                        arrayStep--;
                        Correct();
                    }
                }
            }

            
            else if (arrayStep == 10)
            {
                // Step 10: HOME SCREEN closes the menu, so menu returning to null passes.
                if (lifepak.menu == null)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 11)
            {
                // Step 11 wants knobValue 4, which step 12's hint ties to the NIBP box. Pressing
                // NIBP here starts a cycle (error 3), and the player must press NIBP again to stop
                // it before the step resumes.
                if (lifepak.knobValue == 4)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.menu != null)
                {
                    currentError =2;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nClick the <color=#E06538>HOME SCREEN</color> button on the <color=#E06538>Patient Monitor</color>.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.menu == null)
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.bpCycling)
                {
                    currentError = 3;
                    placeholderText = "Do not press the <color=#E06538>NIBP</color> button at this time." +
                                      "\n\nPress the <color=#E06538>NIBP</color> button to stop the current cycle.";
                    Incorrect();
                }
                else if (currentError == 3 && !lifepak.bpCycling)
                {
                    arrayStep--;
                    Correct();
                }
            }
                        
            else if (arrayStep == 12)
            {
                // Step 12 passes when any menu opens. The menu's title is not checked here.
                if (lifepak.menu != null)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.knobValue != 4 )
                {
                    currentError = 2;
                    placeholderText = "You have made an incorrect selection." +
                                      "\n\nSpin the <color=#E06538>SPEED DIAL</color> until the white <color=#E06538>NIBP</color> box is selected.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.knobValue == 4)
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 13)
            {
                // Step 13 passes once a menu is open with more than six child objects.
                if (lifepak.menu != null && lifepak.menu.transform.childCount > 6)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (lifepak.menu == null)
                {
                    // Menu closed: no error code is set. arrayStep drops by 2 to 11, and with
                    // ready still true the next frame checks step 11 (dial to NIBP), as the hint
                    // asks. The Correct that follows then shows step 12's text.
                    placeholderText = "You have performed an incorrect action.  Select the <color=#E06538>NIBP</color> box using the <color=#E06538>SPEED DIAL</color>.";
                    arrayStep = arrayStep - 2;
                    Incorrect();
                }
                else if (lifepak.bpCycling)
                {
                    // Starting a blood pressure cycle at this point cannot be undone and ends the
                    // tutorial.
                    CriticalError();
                }
            }
            
            else if (arrayStep == 14)
            {
                // Step 14 passes on any interval other than 0, which step 15's hint names as the
                // Off setting.
                if (lifepak.bpInterval != 0)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (lifepak.menu == null)
                {
                    placeholderText = "You have performed an incorrect action.  Select the <color=#E06538>NIBP</color> box using the <color=#E06538>SPEED DIAL</color>.";
                    // Menu closed: 14 - 3 = 11, the same dial-to-NIBP step that step 13 returns
                    // to.
                    arrayStep = arrayStep - 3;
                    Incorrect();
                }
                else if (lifepak.bpCycling)
                {
                    CriticalError();
                }
            }
            
            else if (arrayStep == 15)
            {
                // Step 15: a cycle started with an interval set passes, and one started with
                // interval 0 ends the tutorial at once. Error 2 covers the interval being reset to
                // 0 before starting, and error 3 covers the menu being closed.
                if (lifepak.bpCycling && lifepak.bpInterval != 0)
                {
                    Correct();
                }
                else if (lifepak.bpCycling && lifepak.bpInterval == 0)
                {
                    CriticalError();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.bpInterval == 0)
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nSelect an Interval time other than <color=#E06538>Off</color>.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.bpInterval != 0)
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.menu == null)
                {
                    currentError = 3;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nUse the <color=#E06538>SPEED DIAL</color> to select the <color=#E06538>NIBP</color> box then click the <color=#E06538>SPEED DIAL</color> to confirm.";
                    Incorrect();
                }

                else if (currentError == 3 && lifepak.menu != null)
                {
                    // With the menu reopened after error 3, an NIBP title returns the player to
                    // this step. Any other title ends the tutorial.
                    if (lifepak.menu.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text == "NIBP")
                    {
                        arrayStep--;
                        Correct();
                    }
                    else
                    {
                        CriticalError();
                    }
                }
            }
            
            else if (arrayStep == 16)
            {
                // Step 16: PRINT raises obtainThreeLead and passes. Pressing 12 LEAD instead
                // raises obtainTwelveLead and ends the tutorial.
                if (lifepak.obtainThreeLead)
                {
                    Correct();
                }
                else if (lifepak.obtainTwelveLead)
                {
                    CriticalError();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 17)
            {
                // Step 17: printing counts as over when obtainThreeLead has cleared and the
                // monitor animator's layer 0 state is past 90 percent of its length.
                if (!lifepak.obtainThreeLead && lifepakAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 18)
            {
                // Step 18: the popup at full scale means it was opened. Unity's Vector3 equality
                // allows only a tiny tolerance, so a scale still growing toward 1 does not count
                // yet.
                if (twelveLeadPopUp.localScale == new Vector3(1, 1, 1))
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 19)
            {
                // Step 19 has no success test first. The window checks come before the close test,
                // so closing the popup outside the Patient Monitor view does not pass until the
                // player has returned.
                if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && twelveLeadPopUp.localScale == new Vector3(0, 0, 0))
                {
                    Correct();
                }
            }
            
            else if (arrayStep == 20)
            {
                // Step 20: pressing 12 LEAD puts the monitor in mode age. Sync or pacing turned on
                // ends the tutorial. Any other non-null mode is error 2, recovered when mode
                // returns to null.
                if (lifepak.mode == "age")
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (lifepak.sync || lifepak.pacing)
                {
                    CriticalError();
                }
                else if (currentError == 0 && lifepak.mode != "age" && lifepak.mode != null)
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nClick the <color=#E06538>HOME SCREEN</color> button on the <color=#E06538>Patient Monitor</color>.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.mode == null)
                {
                    arrayStep--;
                    Correct();
                }
                
                // Outside the if-else chain, so it runs even on a frame where another branch
                // matched, Correct included. Printing a rhythm strip during this step always ends
                // the tutorial.
                if (lifepak.obtainThreeLead)
                {
                    CriticalError();
                }
            }
            
            else if (arrayStep == 21)
            {
                // Step 21: confirming the age moves mode to sex. While mode is still age nothing
                // happens. Any other mode, null included, returns to step 20 with a hint and no
                // error code, so the next frame checks step 20 again.
                if (lifepak.mode == "sex")
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (lifepak.mode != "age")
                {
                    arrayStep--;
                    placeholderText = "You have failed to follow the tutorial instructions." +
                                      "\n\nPress <color=#E06538>12 LEAD</color> to obtain a <color=#E06538>12 Lead ECG</color>.";
                    Incorrect();
                }
            }
            
            else if (arrayStep == 22)
            {
                // Step 22: confirming the sex sets obtainTwelveLead. Success also needs no
                // outstanding error, so a player who opened the rhythm strip (error 2) must close
                // it first.
                if (currentError == 0 && lifepak.obtainTwelveLead)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && twelveLeadPopUp.localScale == new Vector3(1, 1, 1))
                {
                    currentError = 2;
                    placeholderText = "Close the <color=#E06538>Rhythm Strip</color> window.";
                    Incorrect();
                }
                else if (currentError == 2 && twelveLeadPopUp.localScale == new Vector3(0, 0, 0))
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 23) 
            {
                // Step 23: the 12 lead print counts as done when layer 0 is in the state named
                // Print 12 Lead and past 90 percent of it.
                if (currentError == 0 && lifepakAnim.GetCurrentAnimatorStateInfo(0).IsName("Print 12 Lead") && lifepakAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && twelveLeadPopUp.localScale == new Vector3(1, 1, 1))
                {
                    currentError = 2;
                    placeholderText = "Close the <color=#E06538>Rhythm Strip</color> window.";
                    Incorrect();
                }
                else if (currentError == 2 && twelveLeadPopUp.localScale == new Vector3(0, 0, 0))
                {
                    arrayStep--;
                    Correct();
                }
            }
        
            else if (arrayStep == 24)
            {
                // Step 24: the popup title, the text of its first child, tells the two printouts
                // apart. 12 Lead ECG passes. Any other title is treated as the rhythm strip and
                // must be closed (error 2). This step has no window check.
                if (currentError == 0 && twelveLeadPopUp.localScale == new Vector3(1, 1, 1))
                {
                    if (twelveLeadPopUp.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text == "12 Lead ECG")
                    {
                        Correct();
                    }
                    else
                    {
                        currentError = 2;
                        placeholderText = "Close the <color=#E06538>Rhythm Strip</color> window.";
                        Incorrect();
                    }
                }
                else if (currentError == 2 && twelveLeadPopUp.localScale == new Vector3(0, 0, 0))
                {
                    arrayStep--;
                    Correct();
                }
            }

            else if (arrayStep == 25)
            {
                // Step 25 passes when the player leaves the monitor for any other window.
                if (dropDown.currentWindow.name != "Patient Monitor")
                {
                    Correct();
                }
            }
            
            else if (arrayStep == 26)
            {
                // Step 26 waits for the Circulation menu and has no error handling.
                if (dropDown.currentWindow.name == "Circulation")
                {
                    Correct();
                }
            }
            
            else if (arrayStep == 27)
            {
                // Step 27 passes when the defib pads are applied. NSR is called in the same frame
                // as Correct, and only once because Correct stops further checks. The pads join
                // the items that must stay on.
                if (phys.appliedItems.ContainsKey("defibpads"))
                {
                    Correct();
                    scenarioScript.NSR();
                    mandatoryItems.Add("defibpads");
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Circulation")
                {
                    currentError = 1;
                    placeholderText = "You have made an incorrect selection." +
                                      "\n\nUse the dropdown to select the <color=#E06538>Circulation</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Circulation")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    currentError = 2;
                    placeholderText = "Close the <color=#E06538>Patient Monitor</color> window.";
                    Incorrect();
                }
                else if (currentError == 2 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 28)
            {
                // Step 28 passes when the Patient Monitor view is opened.
                if (dropDown.currentWindow.name == "Patient Monitor")
                {
                    Correct();
                }
            }
            
            else if (arrayStep == 29)
            {
                // Step 29 passes when PACER is on. Sync left on (error 2) or any non-null mode
                // (error 3) must be cleared before the step resumes.
                if (lifepak.pacing)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.sync)
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action.\n\nTurn off <color=#E06538>Sync Mode</color>.";
                    Incorrect();
                }
                else if (currentError == 2 && !lifepak.sync)
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.mode != null)
                {
                    currentError = 3;
                    placeholderText = "You have performed an incorrect action. " +
                                      "\n\nPress the <color=#E06538>Home Screen</color> button.";
                    Incorrect();
                }
                else if (currentError == 3 && lifepak.mode == null)
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            
            else if (arrayStep == 30)
            {
                // Step 30 needs a rate of exactly 70. Pacing switched off meanwhile is error 2,
                // recovered by switching it back on.
                if (lifepak.pacingRate == 70)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && !lifepak.pacing)
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action. " +
                                      "\n\nPress the <color=#E06538>PACER</color> button.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.pacing)
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 31)
            {
                // Step 31 waits for wasPaced, which this class never sets true. If pacing is
                // switched off, turning it back on does arrayStep - 2 and then Correct, so 31
                // becomes 29 and the next text is step 30's rate instruction.
                if (wasPaced)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && !lifepak.pacing) 
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action. " +
                                      "\n\nPress the <color=#E06538>PACER</color> button.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.pacing)
                {
                    arrayStep = arrayStep - 2;
                    Correct();
                }
            }
            
            else if (arrayStep == 32)
            {
                // Step 32: holding PAUSE sets pacingPause. Turning pacing off here sends the
                // player further back. wasPaced is cleared so capture has to be reached again, and
                // 32 - 3 = 29, plus UpdateMessage's increment, resumes at step 30.
                if (lifepak.pacingPause)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && !lifepak.pacing)
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action. " +
                                      "\n\nPress the <color=#E06538>PACER</color> button.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.pacing)
                {
                    wasPaced = false;
                    arrayStep = arrayStep - 3;
                    Correct();
                }
            }
            
            else if (arrayStep == 33)
            {
                // Step 33 passes when pacing is off. The scenario's SVT is called before Correct
                // stops the checks, which matches the next step's text about a narrow complex
                // tachyarrhythmia.
                if (!lifepak.pacing)
                {
                    scenarioScript.SVT();
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 34)
            {
                // Step 34 passes when Sync mode is on. Only the window check applies.
                if (lifepak.sync)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 35)
            {
                // Step 35 needs energy of exactly 100. Sync turned off meanwhile is error 2.
                if (lifepak.energyLevel == 100)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && !lifepak.sync)
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nPress the <color=#E06538>Sync</color> button on the <color=#E06538>Patient Monitor</color>.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.sync)
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            else if (arrayStep == 36)
            {
                // Step 36: charging in sync mode shows as mode synccharging. The errors cover sync
                // turned off (2) and energy no longer at 100 (3), and each is cleared by putting
                // that setting back.
                if (lifepak.mode == "synccharging")
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && !lifepak.sync)
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nPress the <color=#E06538>Sync</color> button on the <color=#E06538>Patient Monitor</color>.";
                    Incorrect();
                }
                else if (currentError == 2 && lifepak.sync)
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.energyLevel != 100)
                {
                    currentError = 3;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nUse the <color=#E06538>ENERGY SELECT</color> buttons to set the energy to <color=#E06538>100J</color>..";
                    Incorrect();
                }
                else if (currentError == 3 && lifepak.energyLevel == 100)
                {
                    arrayStep--;
                    Correct();
                }
            }
            
            
            
            else if (arrayStep == 37)
            {
                // Step 37 passes once phys.standClear is set by Stand Clear. A shock already given
                // (wasCardioverted) or mode falling to null ends the tutorial.
                if (phys.standClear)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (wasCardioverted)
                {
                    CriticalError();
                }
                else if (lifepak.mode == null)
                {
                    CriticalError();
                }
            }
            
            else if (arrayStep == 38)
            {
                // Step 38: the synchronized shock sets wasCardioverted, and the scenario's
                // CoarseVF is then called, matching the next step's text about a rhythm that needs
                // defibrillation. Mode falling to null before the shock ends the tutorial.
                if (wasCardioverted)
                {
                    scenarioScript.CoarseVF();
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (lifepak.mode == null)
                {
                    CriticalError();
                }
            }
            
            else if (arrayStep == 39)
            {
                // Step 39 needs energy of 360. Sync or pacing left on are errors 2 and 3. Pressing
                // CHARGE early, seen as mode charging, is checked last and ends the tutorial.
                if (lifepak.energyLevel == 360)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.sync)
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nTurn off <color=#E06538>Sync Mode</color>.";
                    Incorrect();
                }
                else if (currentError == 2 && !lifepak.sync)
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.pacing)
                {
                    currentError = 3;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nTurn off <color=#E06538>Pacing Mode</color>.";
                    Incorrect();
                }
                else if (currentError == 3 && !lifepak.pacing)
                {
                    arrayStep--;
                    Correct();
                }                
                else if (lifepak.mode == "charging")
                {
                    CriticalError();
                }


            }
            
            else if (arrayStep == 40)
            {
                // Step 40 passes on mode charging. If the energy is no longer 360, the step drops
                // back to 39 with no error code, so the next frame checks the energy again.
                if (lifepak.mode == "charging")
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.sync)
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nTurn off <color=#E06538>Sync Mode</color>.";
                    Incorrect();
                }
                else if (currentError == 2 && !lifepak.sync)
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && lifepak.pacing)
                {
                    currentError = 3;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nTurn off <color=#E06538>Pacing Mode</color>.";
                    Incorrect();
                }
                else if (currentError == 3 && !lifepak.pacing)
                {
                    arrayStep--;
                    Correct();
                }
                else if (lifepak.energyLevel != 360)
                {
                    arrayStep--;
                    placeholderText = "You have performed an incorrect action." +
                                      "\n\nUse the <color=#E06538>ENERGY SELECT</color> to set the <color=#E06538>Energy Level</color> to 360J.";
                    Incorrect();
                }
            }

            else if (arrayStep == 41)
            {
                // Step 41 repeats step 37 for the unsynchronized shock, keyed on wasDefibrillated.
                if (phys.standClear)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (wasDefibrillated)
                {
                    CriticalError();
                }
                else if (lifepak.mode == null)
                {
                    CriticalError();
                }
            }
            
            else if (arrayStep == 42)
            {
                // Step 42: once defibrillation is done, mandatoryItems is emptied, so removing the
                // patient's equipment no longer fails the tutorial.
                if (wasDefibrillated)
                {
                    mandatoryItems.Clear();
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Patient Monitor")
                {
                    currentError = 1;
                    placeholderText = "Return to the <color=#E06538>Patient Monitor</color> view.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Patient Monitor")
                {
                    arrayStep--;
                    Correct();
                }
                else if (lifepak.mode == null)
                {
                    CriticalError();
                }
            }
            
            else if (arrayStep == 43)
            {
                // Step 43 passes when the player leaves the Patient Monitor view.
                if (dropDown.currentWindow.name != "Patient Monitor")
                {
                    Correct();
                }
            }
            
            else if (arrayStep == 44)
            {
                // Step 44 passes when the end-scenario screen becomes active. UpdateMessage then
                // shows entry 45, and no branch is left to check.
                if (endScreen.gameObject.activeSelf)
                {
                    Correct();
                }
            }


        }
    }
}
