/*
 * Runs a step-by-step tutorial by checking game state every frame to see whether the player has
 * done what the current message asks. arrayStep picks both the message from tutorialArray and the
 * branch of Update that checks it. Correct or Incorrect ends or flags the step and, after half a
 * second, plays a feedback animation and sound. arrayStep is only incremented by UpdateMessage,
 * which also shows the next string and sets ready again; UpdateMessageIncorrect instead shows
 * placeholderText at whatever index arrayStep holds. Expand and Collapse resize the text bar, and
 * CriticalError stops the checks and offers a scene reload.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialBarBasics : MonoBehaviour
{
    /// <summary>
    /// Index into tutorialArray of the current step; -1 is the introduction text set in Start,
    /// which comes before the first array entry. Branches that decrement it before calling Correct
    /// make the following UpdateMessage land on the same index again, e.g. 4 becomes 3 and then 4,
    /// so the same instruction is shown again.
    /// </summary>
    int arrayStep = -1;
    /// <summary>
    /// Gate for Update: while false, no step is checked. Correct and CriticalError clear it;
    /// UpdateMessage and UpdateMessageIncorrect set it again. Incorrect leaves it true, so error
    /// branches rely on currentError or on changing arrayStep to keep from firing again every
    /// frame.
    /// </summary>
    bool ready = true;
    //Tutorial Steps
    string[] tutorialArray = {
        //Write the entire tutorial that the player will follow before any changes.
        "Good job!\n\nNow let's learn how to change your camera view.\n\nTo rotate around the patient, hold the <color=#E06538>Right Mouse Button</color> and move the mouse side to side.",  //0
        "The camera system in ParamediSIM is quite unique.\n\nTo focus your view on the patient's head, hold the <color=#E06538>Right Mouse Button</color> and move the mouse up.",  //1
        "Now focus on the patient's feet.\n\nHold the <color=#E06538>Right Mouse Button</color> and move the mouse toward the bottom of the screen.", //2
        "Using this method, you can rotate the camera around the patient while controling the focus on the patient's head, feet, or somewhere in between. Take some time to try this out.\n\nWhen you are ready, we will move on to the menu system. The <color=#E06538>Assessment</color> menu is currently displayed.\n\nChange the selected menu by clicking <color=#E06538>Assessment</color>, then choose <color=#E06538>Other</color>.", //3
        "Items are categorized under each menu.  Scroll through the items available on the <color=#E06538>Other</color> menu.\n\nClick <color=#E06538>Trauma Shears</color> once to select them.",    //4
        "Once an action or equipment item is selected, available locations for its use are highlighted in green.\n\nClick the <color=#E06538>Trauma Shears</color> on the patient's chest to remove his shirt.",   //5
        "Good work.\n\nAll actions and equipment in ParamediSIM are used in this way.  To deselect an action or item, simply click the currently selected item or action that is highlighted in orange.\n\nDeselect <color=#E06538>Trauma Shears</color> item by clicking the <color=#E06538>Trauma Shears</color> button on the right side of the screen.",  //6
        "Now select the <color=#E06538>Tourniquet</color> from the <color=#E06538>Other</color> menu.",    //7
        "Apply the <color=#E06538>Tourniquet</color> to the patient by clicking one of the available locations highlighted in green.", //8
        "You can see that the <color=#E06538>Tourniquet</color> is no longer selected on the menu because it has been used on the patient.\n\nIn ParamediSIM, you can select items that you have placed on the patient by clicking directly on them in the scene view.  This allows you to access options for the item if available.\n\nClick the <color=#E06538>Tourniquet</color> that you applied to the patient to select it.",  //9
        "This item only has one available option.  Other items have many more options.\n\nClick the <color=#E06538>Remove Tourniquet</color> button.", //10
        "Good work, this covers the basics of how to interact with items in ParamediSIM.  You will notice that the latest action that you have performed is displayed at the top of the screen.  As you progress through a scenario, a history of the actions that you have completed is shown here.\n\nThe log can be expanded to see more history by clicking the <color=#E06538>Down Arrow</color> next to it.  Try this now.", //11
        "The log will close if you move your mouse away from it.\n\nNext, we will discuss the <color=#E06538>Stopwatch</color> item.  The <color=#E06538>Stopwatch</color> will assist you when performing time sensitive procedures such as medication administration or the resuscitation of a patient in cardiac arrest.\n\nClick the <color=#E06538>Stopwatch</color> item located on the <color=#E06538>Other</color> menu.", //12
        "The <color=#E06538>Play/Pause</color> button on the <color=#E06538>Stopwatch</color> will start and stop the <color=#E06538>Stopwatch</color>\n\nPress the <color=#E06538>Play/Pause</color> button to start the <color=#E06538>Stopwatch</color> now.",  //13
        "The <color=#E06538>Stopwatch</color> will now begin counting.  To help you during multitasking, the <color=#E06538>Stopwatch</color> will beep every minute and the displayed time will flash orange.\n\nReset the <color=#E06538>Stopwatch</color> to zero by clicking the <color=#E06538>Reset</color> button beside the <color=#E06538>Play/Pause</color> button.", //14
        "Just above the <color=#E06538>Stopwatch</color>, you will see the <color=#E06538>Fast Forward</color> button.  This button can be used to speed up the simulated time withinin ParamediSIM.  Clicking the <color=#E06538>Fast Forward</color> button will advance time by 30 seconds.  As time is being advanced, you will be unable to interact with the simulation.\n\nPress the <color=#E06538>Fast Forward</color> button to advance time by 30 seconds.",  //15
        "Well done.  Closing the <color=#E06538>Stopwatch</color> dialog will remove it from view but the <color=#E06538>Stopwatch</color> will still continue counting until the <color=#E06538>Play/Pause</color> button is pressed.\n\nPause the <color=#E06538>Stopwatch</color> then click the <color=#E06538>X</color> button on its dialog to remove it from view.",    //16
        "Scenarios within ParamediSIM take place at the scene and also inside the ambulance.  During some scenarios, the decision of when to begin transport of a patient is critical.\n\nClick the <color=#E06538>Transfer To Ambulance</color> button under the <color=#E06538>Other</color> menu.", //17
        "You must now choose between transporting the patient <color=#E06538>Emergent</color> (With lights and sirens) or <color=#E06538>Routine</color> (No lights or sirens).  The severity of your patient's condition will determine what transport mode you choose.\n\nSelect the transport mode of your choice to continue.",  //18
        "Your patient has now been loaded into the ambulance and is being driven to the hospital.\n\nA countdown indicating the estimated time to arrival at the hospital is shown.  You can continue to perform assesments and treatments while enroute to the hospital and your patient's condition may change during this time.\n\nTo skip ahead to arrival at the hospital, click the <color=#E06538>End Scenario</color> button under the <color=#E06538>Other</color> menu.",   //19
        "This screen scores your performance during the scenario.  Correct actions display a green checkmark, warnings are shown with a yellow triangle, and incorrect actions are shown with a red X.\n\nClicking any item within the list of scenario results actions will display detailed information about the patient's condition at the time of that action.\n\nClick on any item in the <color=#E06538>Scenario Results</color> list.",  //20
        "Details such as patient vital signs are displayed as they were at the timestamp of the event that was clicked.\n\nCertain incorrect actions or missed actions may result in a critical failure of the scenario.  The <color=#E06538>Overall Result</color> is displayed under this popup.  If all critical scenario objectives were met, the scenario receives a passing score.\n\nThis concludes the ParamediSIM tutorial.  You should now understand the basics of a ParamediSIM scenario.\n\nMinimize this tutorial popup and click <color=#E06538>Return To Main Menu</color> to end the tutorial."   //21
    };
    /// <summary>
    /// Set true when Expand starts and false when Collapse starts; the intro step passes once the
    /// player has collapsed the bar.
    /// </summary>
    public bool textBarOpen;

    Animator textBarAnimator;

    /// <summary>
    /// The public references from here through transportPopUp are all reassigned in Awake or Start,
    /// so values set in the inspector are replaced at runtime.
    /// </summary>
    public AudioSource audioSource;
    public AudioClip clip_Success;
    public AudioClip clip_Failure;
    public AudioClip clip_scroll;
    public GameObject normalArrow;
    public GameObject flippedArrow;
    public Dropdown dropDown;
    public EndScenarioScreen endScreen;
    /// <summary>
    /// Assigned from the end screen at step 19 and read at step 20, so step 20 depends on step 19
    /// having run first.
    /// </summary>
    TextMeshProUGUI detailsText;
    /// <summary>
    /// Accumulated mouse-axis input for camera steps 0 to 2; reset to 0 each time one of those
    /// steps passes.
    /// </summary>
    float amountTurned;
    Physiology phys;
    /// <summary>
    /// Last non-null selection copied from the physiology component; Update never copies a null
    /// into it, so it keeps the previous item after phys.selectedObject is cleared.
    /// </summary>
    string selectedObject;
    public TextMeshProUGUI text;
    public RectTransform textDropDown;
    RectTransform textRect;
    public RectTransform contentRect;
    public RectTransform glowRect;
    public RectTransform transportPopUp;
    /// <summary>
    /// Corrective message that UpdateMessageIncorrect shows in place of the step's normal text.
    /// </summary>
    string placeholderText;
    /// <summary>
    /// Error code for the current step: 0 means none, and the meaning of 1 and 2 differs from step
    /// to step. Error branches test it so that one mistake is reported once, and recovery branches
    /// match the code to the fix. Correct resets it to 0.
    /// </summary>
    int currentError;
    ErrorPopup errorPopup;
    CanvasGroup blackScreen;
    TopBar topBar;
    InGameStopwatch stopWatch;
    /// <summary>
    /// Latch for step 15, set when Time.timeScale leaves 1 so the step can detect the later return
    /// to 1.
    /// </summary>
    bool fastForwarding;

    private void Awake()
    {
        // Awake runs before Start, so phys is already set when Start reads its endScenarioScreen.
        phys = PatientParts.patient.GetComponent<Physiology>();
        // GameObject.Find returns null when no object has that name, and the chained GetComponent
        // calls then throw.
        errorPopup = GameObject.Find("Canvas").GetComponentInChildren<ErrorPopup>();
        blackScreen = GameObject.Find("Black Screen").GetComponent<CanvasGroup>();
        audioSource = GetComponentInParent<AudioSource>();
        normalArrow = transform.Find("Arrow Button").gameObject;
        // The arrow starts hidden; Expand, started from Start, shows it and hides the flipped
        // arrow.
        normalArrow.SetActive(false);
        flippedArrow = transform.Find("Flipped Arrow Button").gameObject;
        topBar = GameObject.Find("Canvas").GetComponentInChildren<TopBar>();
        stopWatch = GameObject.Find("Canvas").GetComponentInChildren<InGameStopwatch>();

        //Grab references to the tutorial audio clips so we don't have to have a reference in every tutorial object prefab.
        clip_Success = GetComponent<TutorialBar>().clip_Success;
        clip_Failure = GetComponent<TutorialBar>().clip_Failure;
        clip_scroll = GetComponent<TutorialBar>().clip_scroll;
    }
    /// <summary>
    /// Ends the tutorial after a mistake it cannot recover from. It clears ready so Update stops
    /// checking steps. It sets the black screen to half alpha and lets it block raycasts, so the
    /// scene behind cannot be clicked. It then shows the error popup, whose right button reloads
    /// the scene.
    /// </summary>
    private void CriticalError()
    {
        ready = false;
        blackScreen.alpha = 0.5f;
        blackScreen.blocksRaycasts = true;
        errorPopup.Initialize(null, "Tutorial Failed", "You have failed to follow the tutorial instructions and must now restart the tutorial.", "Restart");
        errorPopup.rightButton.onClick.AddListener(delegate { RestartTutorial(); });
        errorPopup.GetComponent<PopUp>().Expand();
    }
    /// <summary>
    /// Reloading the active scene by name rebuilds this component, so arrayStep, currentError and
    /// the other fields return to their starting values.
    /// </summary>
    public void RestartTutorial()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    // Start is called before the first frame update
    void Start()
    {
        // GetComponentInChildren called on the parent searches the parent and everything under it,
        // not only this object.
        dropDown = transform.parent.GetComponentInChildren<Dropdown>();
        endScreen = phys.endScenarioScreen;
        // The first TextMeshProUGUI under this object; Expand sizes the bar to the height of its
        // RectTransform.
        text = GetComponentInChildren<TextMeshProUGUI>();
        textDropDown = transform.Find("TutorialDropDown").gameObject.GetComponent<RectTransform>();
        contentRect = transform.Find("TutorialContent").gameObject.GetComponent<RectTransform>();
        // The glow is the drop-down's first child.
        glowRect = textDropDown.transform.GetChild(0).gameObject.GetComponent<RectTransform>();
        transportPopUp = GameObject.Find("Transport Popup").gameObject.GetComponent<RectTransform>();
        textBarAnimator = GetComponent<Animator>();
        // Introductory text for step -1, which is not part of tutorialArray; it asks the player to
        // minimise the bar, and Update's step -1 detects this through textBarOpen.
        text.text = "This tutorial will guide you through how to use various features within scenarios. Follow the instructions in this popup to proceed through the tutorial.  If this popup message ever in your way, click the <color=#E06538>Minimize Button</color> to the right to collapse it.\n\nTry minimizing this popup now.";
        textRect = text.gameObject.GetComponent<RectTransform>();
        // Opens the bar without playing the Text In animation.
        StartCoroutine(Expand(false));
    }
    /// <summary>
    /// Public entry that passes step 7 when called while ready; it also clears phys.objectClicked
    /// so that click cannot satisfy a later step's check.
    /// </summary>
    public void Allergies()
    {
        if (arrayStep == 7 && ready)
        {
            Correct();
            phys.objectClicked = null;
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
    /// Animates the bar open over 0.2 seconds. Each frame lerps from the current size toward the
    /// target with t = elapsed / 0.2, so the motion eases out. The loop tests elapsed before adding
    /// deltaTime, so on the last pass t is above 1. Vector2.Lerp clamps t, so the size ends exactly
    /// on the target.
    /// </summary>
    IEnumerator Expand(bool textIn)
    {
        textBarOpen = true;
        normalArrow.SetActive(true);
        flippedArrow.SetActive(false);
        float elapsedTime = 0;
        while (elapsedTime <= (0.2f))
        {
            elapsedTime += Time.deltaTime;
            // The target height is the text height plus 40; the content height follows the
            // drop-down minus 35, using the drop-down value set on the line above in the same
            // frame. For a text height of 200, the drop-down reaches 240 and the content reaches
            // 205.
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, textRect.sizeDelta.y + 40), elapsedTime / 0.2f);
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, textDropDown.sizeDelta.y - 35), elapsedTime / 0.2f);

            yield return null;
        }
        // The glow is set once after the loop, to twice the final drop-down height plus 40: 520
        // for a 240-high drop-down.
        glowRect.sizeDelta = new Vector2(1295, (textDropDown.sizeDelta.y * 2) + 40);
        if (textIn)
        {
            // Only UpdateMessage and UpdateMessageIncorrect pass true, so only a message change
            // replays the text animation.
            textBarAnimator.Play("Text In");
        }
    }
    /// <summary>
    /// Same timing as Expand, but toward a fixed drop-down height of 60 and content height of 30.
    /// </summary>
    IEnumerator Collapse()
    {
        textBarOpen = false;
        normalArrow.SetActive(false);
        flippedArrow.SetActive(true);
        float elapsedTime = 0;
        while (elapsedTime <= (0.2f))
        {
            elapsedTime += Time.deltaTime;
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, 60), elapsedTime / 0.2f);
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, 30), elapsedTime / 0.2f);

            yield return null;
        }
        // A glow height of 120 to match the collapsed bar.
        glowRect.sizeDelta = new Vector2(1295, 120);
    }
    /// <summary>
    /// Minimise button handler. StartCoroutine runs each coroutine up to its first yield at once,
    /// so textBarOpen has already flipped before the next click is handled.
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
    /// Waits half a second, then plays the Correct or Incorrect animator state with the matching
    /// clip. Nothing here changes the message; that happens in UpdateMessage or
    /// UpdateMessageIncorrect.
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
    /// Marks the step as passed. It clears the error code and ready, so Update stops checking until
    /// the next message sets ready again. It then starts the delayed feedback.
    /// </summary>
    void Correct()
    {
        currentError = 0;
        ready = false;
        StartCoroutine(NextText(true));
    }
    /// <summary>
    /// Unlike Correct, this leaves ready and currentError as they are; callers set currentError or
    /// change arrayStep themselves.
    /// </summary>
    void Incorrect()
    {
        StartCoroutine(NextText(false));
    }
    /// <summary>
    /// arrayStep is incremented before the lookup, so from -1 the first string shown is index 0. If
    /// a branch stepped arrayStep back, the same step's text is shown again.
    /// </summary>
    public void UpdateMessage()
    {
        arrayStep++;
        text.text = tutorialArray[arrayStep];
        ready = true;
        StartCoroutine(Expand(true));
    }
    /// <summary>
    /// Shows the corrective message without changing arrayStep. Checking then resumes at whatever
    /// step arrayStep holds, which for stepped-back branches is the previous step.
    /// </summary>
    public void UpdateMessageIncorrect()
    {
        text.text = placeholderText;
        ready = true;
        StartCoroutine(Expand(true));
    }
    // Update is called once per frame
    void Update()
    {
        if (ready)
        {
            // Cache the selection only when one exists, so selectedObject keeps the last item
            // picked.
            if (phys.selectedObject != null)
            {
                selectedObject = phys.selectedObject;
            }
            // Intro step: passes as soon as the bar has been collapsed.
            if (arrayStep == -1)
            {
                if (textBarOpen == false)
                {
                    Correct();
                }
            }
            else if (arrayStep == 0)  //rotate camera around the patient
            {
                if (Input.GetMouseButton(1))
                {
                    // Uses the absolute value, so left and right movement both count. With 0.5
                    // units of Mouse X per frame while the right button is held, the total passes
                    // 10 after 21 frames.
                    amountTurned += Mathf.Abs(Input.GetAxis("Mouse X"));
                }
                if (amountTurned > 10)
                {
                    amountTurned = 0;
                    Correct();
                }
            }
            else if (arrayStep == 1)  //rotate camera up
            {
                if (Input.GetMouseButton(1))
                {
                    // A signed sum: upward movement adds and downward movement subtracts, so the
                    // net upward travel must exceed 10.
                    amountTurned += Input.GetAxis("Mouse Y");
                }
                if (amountTurned > 10)
                {
                    amountTurned = 0;
                    Correct();
                }
            }
            else if (arrayStep == 2)  //rotate camera down
            {
                if (Input.GetMouseButton(1))
                {
                    amountTurned += Input.GetAxis("Mouse Y");
                }
                // More than 5 units of net downward travel is enough here; amountTurned was reset
                // to 0 when step 1 passed.
                if (amountTurned < -5)
                {
                    amountTurned = 0;
                    Correct();
                }
            }
            else if (arrayStep == 3)  //select other menu
            {
                // Passes only with the Other menu open and nothing selected.
                if ((dropDown.currentWindow.name == "Other") && phys.selectedObject == null)
                {
                    Correct();
                }
                else if ((currentError == 0) && (phys.selectedObject != null))  //created error because trauma shears were selected.
                {
                    // Error 1: something is selected during step 3.
                    placeholderText = "Do not select an equipment item or action at this time.\n\nClick the currently selected item to deselect it.";
                    currentError = 1;
                    Incorrect();
                }
                else if ((currentError == 1) && (phys.selectedObject == null))
                {
                    // Recovery from error 1: stepping back to 2 means the UpdateMessage that
                    // follows Correct shows step 3's instruction again.
                    arrayStep--;
                    Correct();
                }
                else if ((currentError == 0) && (dropDown.currentWindow.name != "Assessment") && (dropDown.currentWindow.name != "Other"))
                {
                    // Error 2 fires for any menu other than Assessment and Other, and the message
                    // names the menu now open. Once Other is open, the first branch passes the
                    // step and Correct clears the error.
                    placeholderText = "You have selected the incorrect menu.\n\nClick the <color=#E06538>" + dropDown.currentWindow.name + "</color> menu and then select <color=#E06538>Other</color>.";
                    currentError = 2;
                    Incorrect();
                }
            }
            else if (arrayStep == 4)  //select trauma shears
            {
                // Either shears identifier counts, but only while the Other menu is open.
                // objectClicked is cleared so a click recorded now cannot satisfy step 5's shirt
                // check.
                if (((dropDown.currentWindow.name == "Other") && (phys.selectedObject == "traumashears")) || ((dropDown.currentWindow.name == "Other") && phys.selectedObject == "traumashears2"))
                {
                    Correct();
                    phys.objectClicked = null;
                }
                else if ((currentError == 0) && (phys.selectedObject != null && phys.selectedObject != "traumashears" && phys.selectedObject != "traumashears2"))
                {
                    placeholderText = "You have selected an incorrect item or action.\n\nSelect <color=#E06538>Trauma Shears</color> from the <color=#E06538>Other</color> menu on the right side of the screen.";
                    currentError = 1;
                    Incorrect();
                }
                else if ((currentError == 1) && (phys.selectedObject == null))
                {
                    // Deselecting after picking the wrong item steps back, so step 4's text is
                    // shown again.
                    arrayStep--;
                    Correct();
                }
                else if ((currentError == 0) && (dropDown.currentWindow.name != "Other"))
                {
                    placeholderText = "You have selected the incorrect menu.\n\nClick the <color=#E06538>" + dropDown.currentWindow.name + "</color> menu and then select <color=#E06538>Other</color>.";
                    currentError = 2;
                    Incorrect();
                }
                else if ((currentError == 2) && (dropDown.currentWindow.name == "Other"))
                {
                    // Returning to the Other menu after error 2 does the same.
                    arrayStep--;
                    Correct();
                }
            }
            else if (arrayStep == 5)  //use trauma shears on patient
            {
                // Needs one of the shears selected and the last clicked object named male_shirt.
                // On success the cached selectedObject is cleared, so the shears are not carried
                // into later steps.
                if (((phys.selectedObject == "traumashears") && (phys.objectClicked != null) && ((phys.objectClicked.name == "male_shirt"))) || ((phys.selectedObject == "traumashears2") && (phys.objectClicked != null) && ((phys.objectClicked.name == "male_shirt"))))
                {
                    Correct();
                    selectedObject = null;
                    phys.objectClicked = null;
                }
                else if ((currentError == 0) && (phys.selectedObject != "traumashears" && phys.selectedObject != "traumashears2"))
                {
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Trauma Shears</color> from the <color=#E06538>Other</color> menu on the right side of the screen.";
                    currentError = 1;
                    Incorrect();
                }
                else if ((currentError == 0) && (dropDown.currentWindow.name != "Other"))
                {
                    placeholderText = "You have selected the incorrect menu.\n\nClick the <color=#E06538>" + dropDown.currentWindow.name + "</color> menu and then select <color=#E06538>Other</color>.";
                    currentError = 2;
                    Incorrect();
                }
                else if ((currentError == 2) && (dropDown.currentWindow.name == "Other"))
                {
                    arrayStep--;
                    Correct();
                }
                else if ((currentError == 1) && (phys.selectedObject == "traumashears") || (currentError == 1) && (phys.selectedObject == "traumashears2"))
                {
                    // The && operators bind tighter than ||, so this branch means error 1 with
                    // either shears identifier selected.
                    arrayStep--;
                    Correct();
                }
                else if (phys.objectClicked != null && (phys.objectClicked.name != "male_shirt"))
                {
                    // A click on anything other than the shirt gets a hint without an error code;
                    // clearing objectClicked keeps the same click from repeating the hint every
                    // frame.
                    placeholderText = "Use the <color=#E06538>Trauma Shears</color> on the patient's shirt.";
                    phys.objectClicked = null;
                    Incorrect();
                }
            }
            else if (arrayStep == 6)  //deslect shears
            {
                // Having nothing selected passes the step, even when the item that was deselected
                // was not the shears.
                if (phys.selectedObject == null)
                {
                    Correct();
                }
                else if ((currentError != 1) && ((phys.selectedObject != null && phys.selectedObject != "traumashears" && phys.selectedObject != "traumashears2")))
                {
                    // The test is currentError != 1 rather than == 0, so this error can also
                    // replace error 2.
                    currentError = 1;
                    placeholderText = "You have performed an incorrect action.\n\nClick on the currently selected item on the right side of the screen to deselect it.";
                    Incorrect();
                }
                else if ((currentError == 0) && (dropDown.currentWindow.name != "Other"))
                {
                    placeholderText = "You have selected the incorrect menu.\n\nClick the <color=#E06538>" + dropDown.currentWindow.name + "</color> menu and then select <color=#E06538>Other</color>.";
                    currentError = 2;
                    Incorrect();
                }
                else if ((currentError == 2) && (dropDown.currentWindow.name == "Other"))
                {
                    arrayStep--;
                    Correct();
                }
            }
            else if (arrayStep == 7)  //Select Tourniquet
            {
                // Passes as soon as the tourniquet is selected; the public Allergies method can
                // also pass this step.
                if ((phys.selectedObject != null) && (phys.selectedObject == "tourniquet"))
                {
                    Correct();
                }
                else if ((currentError == 0) && (phys.selectedObject != null && phys.selectedObject != "tourniquet"))
                {
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Tourniquet</color> from the <color=#E06538>Other</color> menu on the right side of the screen.";
                    currentError = 1;
                    Incorrect();
                }
                else if ((currentError == 1) && (phys.selectedObject == null))
                {
                    arrayStep--;
                    Correct();
                }
                else if ((currentError == 0) && (dropDown.currentWindow.name != "Other"))
                {
                    placeholderText = "You have selected the incorrect menu.\n\nClick the <color=#E06538>" + dropDown.currentWindow.name + "</color> menu and then select <color=#E06538>Other</color>.";
                    currentError = 2;
                    Incorrect();
                }
                else if ((currentError == 2) && (dropDown.currentWindow.name == "Other"))
                {
                    arrayStep--;
                    Correct();
                }
            }
            else if (arrayStep == 8)  //Use Tourniquet on patient
            {
                // Reads the cached selectedObject, which still holds "tourniquet" in a frame where
                // phys.selectedObject has already gone back to null. Once this outer condition
                // holds, the error branches below are skipped even if the click is not on a limb.
                if (selectedObject == "tourniquet" && phys.objectClicked != null)
                {
                    // Any of the eight upper or lower arm and leg segments on either side is
                    // accepted.
                    if ((phys.objectClicked.name == "male_arm_upper_left") || (phys.objectClicked.name == "male_arm_upper_right") || (phys.objectClicked.name == "male_arm_lower_left") || (phys.objectClicked.name == "male_arm_lower_right") || (phys.objectClicked.name == "male_leg_upper_left") || (phys.objectClicked.name == "male_leg_upper_right") || (phys.objectClicked.name == "male_leg_lower_left") || (phys.objectClicked.name == "male_leg_lower_right"))
                    {
                        Correct();
                    }
                }
                else if ((currentError == 0) && (phys.selectedObject != null && phys.selectedObject != "tourniquet"))
                {
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Tourniquet</color> from the <color=#E06538>Other</color> menu on the right side of the screen.";
                    currentError = 1;
                    Incorrect();
                }
                else if ((currentError == 1) && (phys.selectedObject == null))
                {
                    arrayStep--;
                    Correct();
                }
                else if ((currentError == 0) && (dropDown.currentWindow.name != "Other"))
                {
                    placeholderText = "You have selected the incorrect menu.\n\nClick the <color=#E06538>" + dropDown.currentWindow.name + "</color> menu and then select <color=#E06538>Other</color>.";
                    currentError = 2;
                    Incorrect();
                }
                else if ((currentError == 2) && (dropDown.currentWindow.name == "Other"))
                {
                    arrayStep--;
                    Correct();
                }
            }
            else if (arrayStep == 9) //Select Tourniquet on patient
            {
                //added code to prevent the tutorial from being impossibly failed if the player uses the tourniquet too many times.
                int tQCount = 0;
                // Counts applied items whose key contains "tourniquet". More than one, such as one
                // on each arm, triggers CriticalError after the step checks below.
                foreach (var appliedObj in phys.appliedItems)
                {
                    if (appliedObj.Key.Contains("tourniquet"))
                    {
                        tQCount++;
                    }
                }
                //actual response
                if (((phys.selectedObject == null) && (phys.objectClicked != null) && (phys.objectClicked.name.Contains("Tourniquet"))))
                {
                    // Passes when nothing is selected from the menu and the clicked object's name
                    // contains "Tourniquet" with a capital T, unlike the lowercase applied-item
                    // keys counted above.
                    Correct();
                    phys.objectClicked = null;
                }
                else if ((currentError == 0) && (phys.selectedObject != null))
                {
                    placeholderText = "Do not select an item or action from the menu.  Click the selected item to deselect it now.";
                    currentError = 1;
                    Incorrect();
                }
                else if ((currentError == 1) && (phys.selectedObject == null))
                {
                    arrayStep--;
                    Correct();
                }
                if (tQCount > 1)
                {
                    // This runs after the branches above, even in a frame where one of them has
                    // already called Correct.
                    CriticalError();
                }
            }
            else if (arrayStep == 10)  //remove Tourniquet
            {
                if (!phys.appliedItems.ContainsKey("tourniquet_arm_upper_left") && !phys.appliedItems.ContainsKey("tourniquet_arm_upper_right") && !phys.appliedItems.ContainsKey("tourniquet_arm_lower_left") && !phys.appliedItems.ContainsKey("tourniquet_arm_lower_right") && !phys.appliedItems.ContainsKey("tourniquet_leg_upper_left") && !phys.appliedItems.ContainsKey("tourniquet_leg_upper_right") && !phys.appliedItems.ContainsKey("tourniquet_leg_lower_left") && !phys.appliedItems.ContainsKey("tourniquet_leg_lower_right"))
                {
                    // Passes once none of the eight limb-segment tourniquet keys remains in
                    // appliedItems.
                    Correct();
                }
                else if (dropDown.currentWindow.name != "Tourniquet")
                {
                    // While a tourniquet remains and the open window is not the one named
                    // Tourniquet, the step falls back to 9 without an error code. Because ready
                    // stays true, the next frames run step 9's checks, and clicking the tourniquet
                    // again passes 9 and returns to 10.
                    placeholderText = "You have performed an incorrect action.\n\nClick the <color=#E06538>Tourniquet</color> that you applied to the patient to select it.";
                    arrayStep--;
                    Incorrect();
                }
            }
            else if (arrayStep == 11)  //Expand log
            {
                if (topBar.textBarOpen == true)
                {
                    // Passes once the top bar's textBarOpen flag is true.
                    Correct();
                }
            }
            else if (arrayStep == 12)  //Add sotpwatch
            {
                if (stopWatch.expanded == true)
                {
                    // Passes once the stopwatch reports that it is expanded.
                    Correct();
                }
            }
            else if (arrayStep == 13) //start stopwatch
            {
                if (stopWatch.stopwatchEnabled == true)
                {
                    Correct();
                }
                else
                {
                    if (stopWatch.expanded == false)
                    {
                        // Closing the dialog steps back to 12, whose check passes again as soon as
                        // the dialog is reopened.
                        placeholderText = "Do not close the <color=#E06538>Stopwatch</color> dialog.\n\nClick the <color=#E06538>Stopwatch</color> item from the <color=#E06538>Other</color> menu.";
                        arrayStep--;
                        Incorrect();
                    }
                }
            }
            else if (arrayStep == 14)  //Reset Stopwatch
            {
                if (stopWatch.stopwatchValue == 0)
                {
                    // Passes only when the stopwatch value equals exactly 0.
                    Correct();
                }
                else if (currentError == 0 && stopWatch.expanded == false)
                {
                    placeholderText = "Do not close the <color=#E06538>Stopwatch</color> dialog.\n\nClick the <color=#E06538>Stopwatch</color> item from the <color=#E06538>Other</color> menu.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && stopWatch.expanded == true)
                {
                    // Reopening the dialog after error 1 steps back, so step 14's text is shown
                    // again.
                    arrayStep--;
                    Correct();
                }
                else if (stopWatch.stopwatchEnabled == false)
                {
                    // A paused stopwatch steps back to 13, so the player is asked to start it
                    // again.
                    placeholderText = "You have performed an incorrect action.\n\nPress the <color=#E06538>Play/Pause</color> button to start the stopwatch";
                    arrayStep--;
                    Incorrect();
                }
            }
            else if (arrayStep == 15)  //Fast foward time
            {
                if (Time.timeScale != 1 && fastForwarding == false)
                {
                    // Fast forward is detected as the time scale leaving 1 and later returning to
                    // 1; the latch keeps the first half across frames.
                    fastForwarding = true;
                }
                if (Time.timeScale == 1 && fastForwarding == true)
                {
                    // This is checked before the error branches, so the step passes in the frame
                    // the time scale returns to 1.
                    Correct();
                }
                else if (currentError == 0 && stopWatch.stopwatchEnabled == false)
                {
                    placeholderText = "You have performed an incorrect action.\n\nPress the <color=#E06538>Play/Pause</color> button to start the stopwatch";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && stopWatch.stopwatchEnabled == true)
                {
                    arrayStep--;
                    Correct();
                }
                else if (currentError == 0 && stopWatch.expanded == false)
                {
                    placeholderText = "Do not close the <color=#E06538>Stopwatch</color> dialog.\n\nClick the <color=#E06538>Stopwatch</color> item from the <color=#E06538>Other</color> menu.";
                    currentError = 2;
                    Incorrect();
                }
                else if (currentError == 2 && stopWatch.expanded == true)
                {
                    arrayStep--;
                    Correct();
                }
            }
            else if (arrayStep == 16)  //Pause & close sotpwatch
            {
                if (stopWatch.stopwatchEnabled == false && stopWatch.expanded == false)
                {
                    // Paused and closed passes directly.
                    Correct();
                }
                else if (stopWatch.stopwatchEnabled == true && stopWatch.expanded == false)
                {
                    // Closing the dialog while the stopwatch still runs is also accepted; the
                    // stopwatch is paused here before the step passes.
                    stopWatch.PlayPause(null);
                    Correct();
                }
            }
            else if (arrayStep == 17)  //Transfer to ambulance
            {
                // A popup scale of exactly one counts as the popup being shown. Unity's Vector3
                // equality allows a tiny tolerance.
                if (transportPopUp.localScale == new Vector3(1, 1, 1))
                {
                    Correct();
                }
            }
            else if (arrayStep == 18) //transport to hospital
            {
                if (phys.inAmbulance)
                {
                    // Passes once the patient is flagged as being in the ambulance.
                    Correct();
                }
                else if (transportPopUp.localScale == new Vector3(0, 0, 0))
                {
                    // A popup scaled to zero means it was closed without a choice; the step falls
                    // back to 17 without an error code.
                    placeholderText = "When you are ready to move on, click the <color=#E06538>Transfer To Ambulance</color> button under the <color=#E06538>Other</color> menu.";
                    arrayStep--;
                    Incorrect();
                }
            }
            else if (arrayStep == 19)  //Click End Scenario
            {
                if (endScreen.gameObject.activeSelf)
                {
                    // Caches the end screen's details text for step 20.
                    detailsText = endScreen.detailsText;
                    Correct();
                }
            }
            else if (arrayStep == 20 && detailsText.text != "Click an event for more details")  //click in End scenario result list
            {
                // Step 20 passes once the details text no longer reads "Click an event for more
                // details". Step 21 has no branch, so once its message is shown, Update only
                // refreshes the selection cache.
                Correct();
            }        

        }
    }
}
