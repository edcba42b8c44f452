/*
 * Runs a step-by-step vascular access tutorial: Update polls the Physiology component, the
 * dropdown's current window and the infusion panel every frame, and checks them against the
 * instruction at index arrayStep of tutorialArray. When a step's condition is met, Correct blocks
 * further checks and plays a success animation and sound after half a second; UpdateMessage then
 * advances arrayStep and shows the next instruction. A wrong action calls Incorrect, and
 * UpdateMessageIncorrect shows placeholderText instead. Recovery from an error steps arrayStep
 * back by one and calls Correct, so UpdateMessage shows the same instruction again. Items the
 * learner places go into mandatoryItems, which a coroutine started in Start checks every five
 * seconds, showing a restart popup if one has been removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Shapes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Cinemachine;
using TMPro;
using UnityEngine.Events;



public class TutorialBarIVAccess : MonoBehaviour
{

    private Animator textBarAnimator;
    
    /// <summary>
    /// Current tutorial step and index into tutorialArray. It starts at -1 because Start shows the
    /// intro text itself, and the first UpdateMessage call raises it to 0. UpdateMessage is the
    /// only place it increases; error recovery branches decrement it just before Correct so the
    /// following increment lands back on the same step.
    /// </summary>
    int arrayStep = -1;
    /// <summary>
    /// Gates every check in Update. Correct and CriticalError clear it, and it stays false until
    /// UpdateMessage or UpdateMessageIncorrect sets it again. This keeps a satisfied condition from
    /// firing Correct on every frame while the animation plays.
    /// </summary>
    bool ready = true; 

    public bool textBarOpen;
    public AudioSource audioSource;
    public AudioClip clip_Success;
    public AudioClip clip_Failure;
    public AudioClip clip_scroll;
    public GameObject normalArrow;
    public GameObject flippedArrow;
    public int questionsAsked;

    public Dropdown dropDown;
    public EndScenarioScreen endScreen;
    Physiology phys;


    /// <summary>
    /// Last non-null value of phys.selectedObject, refreshed at the top of Update. It keeps the
    /// previous selection after the learner deselects, so the steps that read this field instead of
    /// phys.selectedObject see the earlier choice until a branch clears it.
    /// </summary>
    string selectedObject;

    public TextMeshProUGUI text;
    public RectTransform textDropDown;
    RectTransform textRect;
    public RectTransform contentRect;
    public RectTransform glowRect;

    string placeholderText;
    /// <summary>
    /// Error state of the current step. The placeholder texts show that 1 means a wrong menu is
    /// open and 2 means a wrong item is selected. Correct resets it to 0. Each error branch first
    /// checks that it is 0, so a mistake is reported only once until the learner recovers.
    /// </summary>
    int currentError;

    ErrorPopup errorPopup;
    CanvasGroup blackScreen;

    /// <summary>
    /// Keys that must remain in phys.appliedItems. Steps 5, 7 and 12 add to it, and step 14 clears
    /// it. Duplicates do no harm, since each key is only checked for presence.
    /// </summary>
    List<string> mandatoryItems = new List<string>();

    IVInfusions fluidInfusions;
    IVBag_Applied ivScript;
    string[] tutorialArray = {
        "Great, now select the <color=#E06538>IV/IO</color> menu.",
        "Now select the <color=#E06538>IV</color> item from the <color=#E06538>IV/IO</color> menu.",
        "In ParamediSIM, the sites available for IV access are the antecubital fossa and the dorsal arches bilaterally.  The external jugular vein is also an available IV site.  All available IV sites are highlighted on the patient in green.\n\nWith the <color=#E06538>IV</color> selected, click on an available site.",
        "This vascular access attempt was unsuccessful.  The log at the top of the screen indicates that the <color=#E06538>IV</color> attempt has failed.  <color=#E06538>IV</color> attempts will not always be successful and the patient's condition may decrease the liklihood of successful <color=#E06538>IV</color> cannulation.\n\nDeselect the <color=#E06538>IV</color> item by clicking the <color=#E06538>IV</color> button under the <color=#E06538>IV/IO</color> menu.",
        "Let's make another <color=#E06538>IV</color> attempt.\n\nSelect the <color=#E06538>IV</color> item from the <color=#E06538>IV/IO</color> menu.",
        "Now click on an available <color=#E06538>IV</color> site.",
        "Well done, the <color=#E06538>IV</color> cannulation was successful.  A <color=#E06538>Saline Lock</color> has been initiated.  Medications can be administered through the <color=#E06538>Saline Lock</color> or it can be used as a route to administer <color=#E06538>IV Infusions</color>.\n\nScroll down on the <color=#E06538>IV/IO</color> menu and select the <color=#E06538>Normal Saline 1000mL</color> item.",
        "While an <color=#E06538>IV Infusion</color> is selected, available <color=#E06538>IV</color> and <color=#E06538>IO</color> sites are indicated in green.\n\nClick on the <color=#E06538>Saline Lock</color> that you initiated earlier to attach the <color=#E06538>Normal Saline 1000mL</color> bag.",
        "The <color=#E06538>IV Infusion</color> is now running.  By default, infusions are started at a <color=#E06538>Keep Vein Open</color> rate.\n\nTo change the flow rate, click on the <color=#E06538>IV Bag</color> that was applied to the patient.",
        "The <color=#E06538>Fluid Infusions</color> menu is now displayed with options for the selected <color=#E06538>IV Bag</color>.  The original contents of the <color=#E06538>IV Bag</color> are shown along with the remaining volume of fluid inside the <color=#E06538>IV Bag</color>.  Options are available for adding a <color=#E06538>Medication Label</color> to the <color=#E06538>IV Bag</color>.  Medications will be discussed in a later tutorial.\n\nThe <color=#E06538>Flow Rate</color> component displays a view of the drip chamber.  The drip rate can be adjusted by using the <color=#E06538>Flow Rate</color> slider.  The <color=#E06538>Flow Rate</color> of a gravity-fed <color=#E06538>IV</color> can be set using drip rate calculations.\n\nUse the slider to increase the <color=#E06538>Flow Rate</color> now.",
        "Good work.  We will now discuss <color=#E06538>IO</color> access.\n\nClose the <color=#E06538>Fluid Infusions</color> menu.",
        "Select the <color=#E06538>IO</color> item from the <color=#E06538>IV/IO</color> menu.",
        "Available <color=#E06538>IO</color> sites are now highlighted in green.  ParamediSIM supports <color=#E06538>IO</color> access at the head of the humerus and the proximal tibia bilaterally.\n\nClick on an available <color=#E06538>IO</color> site.",
        "<color=#E06538>IO</color> sites include a <color=#E06538>Saline Lock</color> that can be used for medication administration or for an <color=#E06538>IV Infusion</color>.\n\nAttach a bag of <color=#E06538>Lactated Ringers 1000mL</color> to the <color=#E06538>IO</color> site that you previously initiated.",
        "<color=#E06538>IO Infusions</color> allow the same options as <color=#E06538>IV Infusions</color>.  These options are accessed by clicking on the desired <color=#E06538>IV Bag</color>.\n\nClick on the <color=#E06538>IV Bag</color> that is attached to the patient's <color=#E06538>IO</color>.",
        "The options available for this <color=#E06538>Fluid Infusion</color> are now displayed.\n\nWhen you are finished exploring, close the <color=#E06538>Fluid Infusions</color> window.",
        "This concludes the Vascular Access Tutorial.\n\nNavigate to the <color=#E06538>Other</color> menu and click <color=#E06538>End Scenario</color> to conclude this tutorial.",
        "Tutorial Completed.  Click <color=#E06538>Return To Main Menu</color> to end the tutorial."
        };

    /// <summary>
    /// Caches references by exact child and scene object names. It hides the normal arrow at first
    /// and copies the three sound clips from the sibling TutorialBar, so both components play the
    /// same sounds. PatientParts.patient must already exist when this runs.
    /// </summary>
    private void Awake() 
    {
        phys = PatientParts.patient.GetComponent<Physiology>();
        audioSource = GetComponentInParent<AudioSource>();
        normalArrow = transform.Find("Arrow Button").gameObject;
        normalArrow.SetActive(false);
        flippedArrow = transform.Find("Flipped Arrow Button").gameObject;

        TutorialBar tutorialBar = GetComponent<TutorialBar>();
        clip_Success = tutorialBar.clip_Success;
        clip_Failure = tutorialBar.clip_Failure;
        clip_scroll = tutorialBar.clip_scroll;

        GameObject canvas = GameObject.Find("Canvas");
        errorPopup = canvas.GetComponentInChildren<ErrorPopup>();

        blackScreen = GameObject.Find("Black Screen").GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Stops the tutorial for good. Clearing ready halts every step check in Update. The black
    /// screen is half faded in and blocks raycasts so nothing behind the popup can be clicked, and
    /// the popup's right button reloads the scene.
    /// </summary>
    void CriticalError(){
        ready = false;
        blackScreen.alpha = 0.5f;
        blackScreen.blocksRaycasts = true;

        errorPopup.Initialize(null, "Tutorial Failed", "You have failed to follow the tutorial instructions and must now restart the tutorial.", "Restart");

        errorPopup.rightButton.onClick.AddListener(() => {
            RestartTutorial();
        });

        errorPopup.GetComponent<PopUp>().Expand();
    }

    /// <summary>
    /// Reloading the active scene by name resets every field here, including arrayStep back to -1
    /// and an empty mandatoryItems.
    /// </summary>
    public void RestartTutorial(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Runs after Awake, so phys is already set when endScenarioScreen is read. The intro text is
    /// assigned before textRect is taken and before Expand starts, so the first expansion sizes the
    /// panel for that text. Expand is passed false, so the "Text In" animation is not played for
    /// the intro.
    /// </summary>
    private void Start() 
    {
        dropDown = transform.parent.GetComponentInChildren<Dropdown>();
        endScreen = phys.endScenarioScreen;
        text = GetComponentInChildren<TextMeshProUGUI>();
        textDropDown = transform.Find("TutorialDropDown").gameObject.GetComponent<RectTransform>();
        contentRect = transform.Find("TutorialContent").gameObject.GetComponent<RectTransform>();
        glowRect = textDropDown.transform.GetChild(0).gameObject.GetComponent<RectTransform>();

        textBarAnimator = GetComponent<Animator>();

        text.text = "This tutorial will familiarize you with the details of establishing vascular access in ParamediSIM.\n\nLet's begin by removing the patient's <color=#E06538>Shirt</color>,<color=#E06538>Pants</color>, and <color=#E06538>Shoes</color> using the <color=#E06538>Trauma Shears</color>.";
        textRect = text.gameObject.GetComponent<RectTransform>();

        fluidInfusions = GameObject.Find("Fluid Infusions").GetComponent<IVInfusions>();

        StartCoroutine(Expand(false));

        // Started once here. It keeps running for the life of the scene and stops only when an
        // item is found missing.
        StartCoroutine(CheckMandatoryItems());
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
    /// Grows the panel over about 0.2 seconds to fit the text. Each frame lerps from the current
    /// size toward the target with t = elapsed/0.2. Vector2.Lerp clamps t to at most 1, so the
    /// final frame lands exactly on the target. For example, a text height of 200 gives a dropdown
    /// height of 240, a content height of 205 and a glow height of 240*2+40 = 520. textIn plays the
    /// "Text In" animation only after the resize finishes.
    /// </summary>
    IEnumerator Expand(bool textIn)
    {
        textBarOpen = true;
        normalArrow.SetActive(true);
        flippedArrow.SetActive(false);
        float elapsedTime = 0f;
        while (elapsedTime <= 0.2f) 
        {
            elapsedTime += Time.deltaTime;
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, textRect.sizeDelta.y + 40), elapsedTime / 0.2f);
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, textDropDown.sizeDelta.y - 35), elapsedTime / 0.2f);
            yield return null;
        }
        glowRect.sizeDelta = new Vector2(1295, textDropDown.sizeDelta.y * 2 + 40);
        if (textIn == true) 
        {
            textBarAnimator.Play("Text In");
        }
    }

    /// <summary>
    /// Mirror of Expand with fixed targets: the dropdown shrinks to 60 and the content to 30 over
    /// about 0.2 seconds. The glow is set to 120 once the loop ends. The arrow objects swap so the
    /// flipped arrow shows while the panel is closed.
    /// </summary>
    IEnumerator Collapse() 
    {
        textBarOpen = false;
        normalArrow.SetActive(false);
        flippedArrow.SetActive(true);
        float elapsedTime = 0f;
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
    /// Toggles the panel. textBarOpen is set at the start of each coroutine, so a second click
    /// during an animation already sees the new state and starts the opposite coroutine.
    /// </summary>
    public void ArrowButton() 
    {
        audioSource.PlayOneShot(clip_scroll);
        if (textBarOpen == true) 
        {
            StartCoroutine(Collapse());
        }
        else 
        {
            StartCoroutine(Expand(false));
        }
    }

    /// <summary>
    /// The half-second delay comes before the animator state changes, so the learner sees the
    /// result of the action briefly before the feedback plays. Only the animation and sound are
    /// started here; the text does not change.
    /// </summary>
    IEnumerator NextText(bool successful) 
    {
        yield return new WaitForSeconds(0.5f);
        if (successful == true) 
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
    /// Resets the error state, so recovering from an error also clears it. It disables checks until
    /// UpdateMessage runs, which keeps this step's condition from being counted again.
    /// </summary>
    void Correct() 
    {
        currentError = 0;
        ready = false;
        StartCoroutine(NextText(true));
    }

    /// <summary>
    /// Unlike Correct, this leaves ready true and currentError unchanged. Update keeps checking
    /// during the feedback, and the caller's currentError change keeps the same error branch from
    /// firing again.
    /// </summary>
    void Incorrect() 
    {
        StartCoroutine(NextText(false));
    }

    /// <summary>
    /// Shows the instruction for the new step. For example, after the intro step -1 is satisfied,
    /// arrayStep becomes 0 and tutorialArray[0] asks for the IV/IO menu, which is the condition
    /// Update's step 0 branch then checks. Calling it again after step 17 would index past the 18
    /// entries.
    /// </summary>
    public void UpdateMessage() 
    {
        arrayStep += 1;
        text.text = tutorialArray[arrayStep];
        ready = true;
        StartCoroutine(Expand(true));
    }

    /// <summary>
    /// Shows the error text without touching arrayStep. Any decrement made by the error branch, as
    /// in steps 5 and 9, stays in effect, so the previous step's checks run from then on.
    /// </summary>
    public void UpdateMessageIncorrect() 
    {
        text.text = placeholderText;
        ready = true;
        StartCoroutine(Expand(true));
    }

    /// <summary>
    /// Every five seconds, checks each key in mandatoryItems against phys.appliedItems. The first
    /// missing key triggers CriticalError and ends the coroutine, so the popup is set up only once.
    /// With an empty list, nothing happens and the loop keeps waiting.
    /// </summary>
    IEnumerator CheckMandatoryItems(){
        while(true){
            yield return new WaitForSeconds(5f);
            foreach(string item in mandatoryItems){
                CheckMandatoryItems();
                if(!phys.appliedItems.ContainsKey(item)){
                    CriticalError();
                    yield break;
                }
            }
        }
    }

    void Update()
    {
        // The branches below share one pattern. Each step has one success condition, and error
        // branches set currentError and a placeholder message. Recovery branches decrement
        // arrayStep and call Correct so the same instruction is shown again. For example, at step
        // 2 with currentError 1, returning to IV/IO sets arrayStep to 1, Correct resets
        // currentError, and UpdateMessage raises it back to 2.
        if (ready == true) 
        {
            if(phys.selectedObject != null){
                selectedObject = phys.selectedObject;
            }

            // Intro
            if (arrayStep == -1) // Remove Clothes
            {
                // The step advances only when all three of phys.intShirt, intPants and intShoes
                // read -1 in the same frame.
                if (phys.intShirt == -1 && phys.intPants == -1 && phys.intShoes == -1)
                {
                    Correct();
                }
            }
            // Select IV/IO menu
            else if (arrayStep == 0) 
            {
                if (dropDown.currentWindow.name == "IV/IO") 
                {
                    Correct();
                }
            }
            // select IV item
            else if(arrayStep == 1) 
            {
                if (phys.selectedObject == "iv_cathlon") 
                {
                    Correct();
                    // Clearing objectClicked here stops a click made before the IV was selected
                    // from satisfying step 2's site check on the next pass.
                    phys.objectClicked = null;
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "IV/IO") 
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "IV/IO") 
                {
                    arrayStep -= 1;
                    Correct();
                }
                else if (currentError == 0 && phys.selectedObject != null && phys.selectedObject != "iv_cathlon") 
                {
                    currentError = 2;
                    placeholderText = "You have selected the incorrect item.\n\nSelect the <color=#E06538>IV</color> item from the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
            }
            // Place IV
            else if (arrayStep == 2) // select site
            {
                // The menu and item checks come before the site check. With the wrong menu open or
                // the IV not selected, a site click is not counted until the learner recovers.
                if (currentError == 0 && dropDown.currentWindow.name != "IV/IO") 
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "IV/IO") 
                {
                    arrayStep -= 1;
                    Correct();
                }
                else if (currentError == 0 && phys.selectedObject != "iv_cathlon") 
                {
                    currentError = 2;
                    placeholderText = "Select the <color=#E06538>IV</color> item from the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 2 && phys.selectedObject == "iv_cathlon") 
                {
                    arrayStep -= 1;
                    Correct();
                }
                else if (phys.objectClicked != null && (phys.objectClicked.name == "male_arm_lower_left" || phys.objectClicked.name == "male_arm_lower_right" || phys.objectClicked.name == "male_foot_left" || phys.objectClicked.name == "male_foot_right" || phys.objectClicked.name == "male_neck")) 
                {
                    Correct();
                }
            }
             // Fail IV attempt
            else if (arrayStep == 3) // fail iv
            {
                // This checks phys.selectedObject rather than the cached field. A null value means
                // the learner has deselected the IV, as step 3's instruction asks, so this branch
                // comes first. It also clears the cache so step 4 does not see the old IV
                // selection.
                if(phys.selectedObject == null){
                    selectedObject = null;
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "IV/IO") 
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "IV/IO") 
                {
                    arrayStep -= 1;
                    Correct();
                }
                else if (currentError == 0 && phys.selectedObject != "iv_cathlon") 
                {
                    currentError = 2;
                    placeholderText = "You have selected the incorrect item.\n\nSelect the <color=#E06538>IV</color> item from the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 2 && phys.selectedObject == "iv_cathlon") 
                {
                    Correct();
                }
            }
            else if (arrayStep == 4) // select iv
            {
                // Reads the cached selectedObject, which step 3 set to null. Only a new selection
                // of iv_cathlon made after step 3 advances this step.
                if (selectedObject == "iv_cathlon") 
                {
                    phys.objectClicked = null;
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "IV/IO") 
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "IV/IO") 
                {
                    arrayStep -= 1;
                    Correct();
                }
                else if (currentError == 0 && selectedObject != null && selectedObject != "iv_cathlon") 
                {
                    currentError = 2;
                    placeholderText = "You have selected the incorrect item.\n\nSelect the <color=#E06538>IV</color> item from the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
            }
            else if (arrayStep == 5) // select site
            {
                // Each site maps to the applied item key recorded as mandatory. For example,
                // clicking male_neck adds "iv_xj", and from then on the five-second check restarts
                // the tutorial if that key leaves phys.appliedItems. Correct runs before the key
                // is added, but both happen in the same frame.
                if (phys.objectClicked != null && phys.objectClicked.name == "male_arm_lower_left") 
                {
                    Correct();
                    mandatoryItems.Add("iv_forearm_left");
                }
                else if (phys.objectClicked != null && phys.objectClicked.name == "male_arm_lower_right") 
                {
                    Correct();
                    mandatoryItems.Add("iv_forearm_right");
                }
                else if (phys.objectClicked != null && phys.objectClicked.name == "male_foot_left") 
                {
                    Correct();
                    mandatoryItems.Add("iv_foot_left");
                }
                else if (phys.objectClicked != null && phys.objectClicked.name == "male_foot_right") 
                {
                    Correct();
                    mandatoryItems.Add("iv_foot_right");
                }

                else if (phys.objectClicked != null && phys.objectClicked.name == "male_neck") 
                {
                    Correct();
                    mandatoryItems.Add("iv_xj");
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "IV/IO") 
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "IV/IO") 
                {
                    arrayStep -= 1;
                    Correct();
                }
                else if (currentError == 0 && phys.selectedObject != "iv_cathlon") 
                {
                    // This branch moves arrayStep back to 4 and calls Incorrect, not Correct, so
                    // currentError stays 0 and the placeholder text is shown. On the following
                    // frames, step 4's checks apply; selecting iv_cathlon there advances to 5
                    // again with the normal step 5 text.
                    arrayStep -= 1;
                    placeholderText = "You have selected the incorrect item.\n\nSelect the <color=#E06538>IV</color> item from the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
            }
            // Explore infusions
            else if (arrayStep == 6) 
            {
                // Uses the cached selection, so a previously selected item still counts until a
                // new non-null selection replaces it. The error branch below accepts iv_cathlon as
                // well as iv_saline, so a leftover IV selection is not reported as a wrong item.
                if (selectedObject == "iv_saline") 
                {
                    Correct();
                    phys.objectClicked = null;
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "IV/IO") 
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "IV/IO") 
                {
                    arrayStep -= 1;
                    Correct();
                }
                else if (currentError == 0 && selectedObject != "iv_cathlon" && selectedObject != "iv_saline") 
                {
                    currentError = 2;
                    placeholderText = "You have selected the incorrect item.\n\nSelect the <color=#E06538>Normal Saline 1000mL</color> item from the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
            }
            else if (arrayStep == 7) 
            {
                // Matches any clicked object whose name contains "Saline Lock". After success,
                // every applied item key beginning with "bag" is made mandatory, so removing the
                // new bag restarts the tutorial.
                if (phys.objectClicked != null && phys.objectClicked.name.Contains("Saline Lock")) 
                {
                    Correct();
                    foreach(KeyValuePair<string, GameObject> item in phys.appliedItems){
                        if(item.Key.Substring(0,3)== "bag"){
                            mandatoryItems.Add(item.Key);
                        }
                    }
                    
                }
                else 
                {
                    if (currentError == 0 && dropDown.currentWindow.name != "IV/IO") 
                    {
                        currentError = 1;
                        placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>IV/IO</color> menu.";
                        Incorrect();
                    }
                    else if (currentError == 1 && dropDown.currentWindow.name == "IV/IO") 
                    {
                        arrayStep -= 1;
                        Correct();
                    }
                    else if (currentError == 0 && phys.selectedObject != "iv_saline") 
                    {
                        currentError = 2;
                        placeholderText = "Select the <color=#E06538>Normal Saline 1000mL</color> item from the <color=#E06538>IV/IO</color> menu.";
                        Incorrect();
                    }
                    else if (currentError == 2 && phys.selectedObject != null && phys.selectedObject == "iv_saline") {
                        arrayStep -= 1;
                        Correct();
                    }
                }
            }
            else if (arrayStep == 8) 
            {
                // The IVBag_Applied of the bag being shown is cached here because step 9 reads its
                // gttPerMin every frame. Step 9 can only be reached through this assignment, so
                // ivScript is set before it is used.
                if (dropDown.currentWindow.name == "Fluid Infusions") 
                {
                    ivScript = fluidInfusions.targetIV.GetComponent<IVBag_Applied>();
                    Correct();
                }
                else if (currentError == 0 && phys.selectedObject != null) 
                {
                    currentError = 1;
                    placeholderText = "You have performed an incorrect action.  Deselect the currently selected item.";
                    Incorrect();
                }
                else if (currentError == 1 && phys.selectedObject == null) {
                    arrayStep -= 1;
                    Correct();
                }
            }
            else if (arrayStep == 9) 
            {
                // The check is strictly greater than 61: a reading of 62 advances, and 61 does
                // not.
                if (ivScript.gttPerMin > 61) 
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Fluid Infusions") 
                {
                    arrayStep -= 1;
                    placeholderText = "You have performed an incorrect acion.\n\nClick on the <color=#E06538>IV Bag</color> that was applied to the patient.";
                    Incorrect();
                }
            }
            else if (arrayStep == 10) 
            {
                // Any window other than Fluid Infusions counts as closing it.
                if (dropDown.currentWindow.name != "Fluid Infusions") 
                {
                    Correct();
                }
            }
            // IO
            else if (arrayStep == 11) // select IO item
            {
                if (phys.selectedObject == "io_drill") 
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "IV/IO") 
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "IV/IO") 
                {
                    arrayStep -= 1;
                    Correct();
                }
                else if (currentError == 0 && phys.selectedObject != null && phys.selectedObject != "io_drill") 
                {
                    currentError = 2;
                    placeholderText = "You have selected the incorrect item.\n\nSelect the <color=#E06538>IO</color> item from the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
            }
            else if (arrayStep == 12) // select IO
            {
                // Same ordering as step 2: menu and item errors are checked before the IO site
                // click is accepted. Valid IO sites are the two shoulders and the two lower legs.
                if (currentError == 0 && dropDown.currentWindow.name != "IV/IO") 
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "IV/IO") 
                {
                    arrayStep -= 1;
                    Correct();
                }
                else if (currentError == 0 && phys.selectedObject != "io_drill") 
                {
                    currentError = 2;
                    placeholderText = "You have selected the incorrect item.\n\nSelect the <color=#E06538>IO</color> item from the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 2 && phys.selectedObject == "io_drill") 
                {
                    arrayStep -= 1;
                    Correct();
                }
                else if (phys.objectClicked != null && (phys.objectClicked.name == "male_shoulder_left" || phys.objectClicked.name == "male_shoulder_right" || phys.objectClicked.name == "male_leg_lower_left" || phys.objectClicked.name == "male_leg_lower_right")) 
                {

                    Correct();
                    // Every applied IO ("io_" key) becomes mandatory, so removing
                    // the new IO needle also triggers a restart.
                    foreach(KeyValuePair<string, GameObject> item in phys.appliedItems){
                        if(item.Key.StartsWith("io_")){
                            mandatoryItems.Add(item.Key);
                        }
                    }
                    // Clears the cached selection so step 13 needs a fresh selection of the
                    // Ringers bag and does not act on the IO drill still held in the cache.
                    selectedObject = null;
                }
            }
            else if (arrayStep == 13) // attach bag to IO
            {
                // Both conditions must hold in the same frame: the cached selection is iv_ringers,
                // and the clicked object's name contains "IO Needle".
                if (selectedObject == "iv_ringers" && phys.objectClicked.name.Contains("IO Needle")) 
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "IV/IO") 
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "IV/IO") 
                {
                    arrayStep -= 1;
                    Correct();
                }
                else if (currentError == 0 && selectedObject != null && selectedObject != "iv_ringers" && selectedObject != "io_drill") 
                {
                    currentError = 2;
                    placeholderText = "You have selected the wrong item.\n\nSelect the <color=#E06538>Lactated Ringers 1000mL</color> item from the <color=#E06538>IV/IO</color> menu.";
                    Incorrect();
                }
                else if (currentError == 2 && selectedObject == "iv_ringers") 
                {
                    arrayStep -= 1;
                    Correct();
                }
            }
            else if (arrayStep == 14) // click iv bag attached to io
            {
                // The bag counts as the IO bag when the target's name contains "Leg" or
                // "Shoulder", matching the IO sites accepted in step 12. Clearing mandatoryItems
                // stops the five-second check from restarting the tutorial for items removed from
                // now on.
                if (dropDown.currentWindow.name == "Fluid Infusions" && (fluidInfusions.targetIV.name.Contains("Leg") || fluidInfusions.targetIV.name.Contains("Shoulder"))) 
                {
                    Correct();
                    mandatoryItems.Clear();
                }
                else if (dropDown.currentWindow.name == "Fluid Infusions" && currentError == 0) 
                {
                    currentError = 1;
                    placeholderText = "You have selected the wrong <color=#E06538>IV Bag</color>.\n\nSelect the <color=#E06538>IV Bag</color> attached to the patient's <color=#E06538>IO Site</color>.";
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name != "Fluid Infusions") {
                    arrayStep -= 1;
                    Correct();
                }
            }
            else if (arrayStep == 15) // explore
            {
                // Any window other than Fluid Infusions counts as closing it.
                if (dropDown.currentWindow.name != "Fluid Infusions") {
                    Correct();
                }
            }
            // End
            else if (arrayStep == 16) {
                // Advances once the end scenario screen is active, showing the final entry,
                // tutorialArray[17]. Update has no branch for step 17, so no further checks run
                // after that.
                if (endScreen.gameObject.activeSelf) {
                    Correct();
                }
            }
        }
    }
}
