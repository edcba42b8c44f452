/*
 * Runs a step-by-step patient assessment tutorial by polling the patient's Physiology and a few
 * public flags each frame, checking the condition for the current step. When a step's condition is
 * met, Correct stops further checks and, half a second later, plays the "Correct" animation and
 * success sound. UpdateMessage then shows the next tutorial text and re-enables checking, so
 * Correct must run before UpdateMessage for the tutorial to advance. Expand and Collapse resize
 * the text panel over 0.2 seconds, and CriticalError offers a restart that reloads the whole
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class TutorialBarAssessment : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Plays "Text In", "Correct" and "Incorrect" on this object.
    /// </summary>
    Animator textBarAnimator;
    /// <summary>
    /// Set at the start of Expand or Collapse rather than at the end, so ArrowButton toggles by the
    /// direction last requested.
    /// </summary>
    public bool textBarOpen;
    public AudioSource audioSource;
    public AudioClip clip_Success;
    public AudioClip clip_Failure;
    public AudioClip clip_scroll;

    public GameObject normalArrow;
    public GameObject flippedArrow;

    /// <summary>
    /// Step -1 passes once this exceeds 2, so at least three questions are needed.
    /// </summary>
    public int questionsAsked;

    public Dropdown dropDown;
    public EndScenarioScreen endScreen;

    Physiology phys;
    /// <summary>
    /// Holds the last non-null phys.selectedObject, so step 1 still passes after Physiology clears
    /// its selection.
    /// </summary>
    string selectedObject;

    //Text
    public TextMeshProUGUI text;
    public RectTransform textDropDown;
    RectTransform textRect;
    public RectTransform contentRect;
    public RectTransform glowRect;
    string placeholderText;

    /// <summary>
    /// -1 means the intro text set in Start is showing; otherwise it indexes the tutorialArray text
    /// currently on screen, and it also selects the case in Update.
    /// </summary>
    int arrayStep = -1;
    /// <summary>
    /// Gates Update's step checks. Correct clears it so a condition that stays true does not fire
    /// on every frame; UpdateMessage sets it again.
    /// </summary>
    bool ready = true;
    /// <summary>
    /// Entry i is shown once step i-1 passes, so step -1 leads to entry 0, and the last entry
    /// (index 9) has no check in Update.
    /// </summary>
    string[] tutorialArray =
        {
            "Well done.  You can ask patient questions at any time during a scenario.  Treatments or changes to the patient's condition may result in " +
            "different answers.  Patients with a decreased level of consciousness may be unable to answer questions.  Now let's move on to a physical assessment.\n\nYou can find <color=#E06538>Trauma Shears</color> under both the " +
            "<color=#E06538>Assessment</color> menu as well as the <color=#E06538>Other</color> menu.\n\nStart by using the <color=#E06538>Trauma Shears</color> to " +
            "remove the patient's shirt, pants, and footwear.",
            "The <color=#E06538>Check Responsiveness</color> action can be used on the patient's shirt or bare chest.\n\nSelect <color=#E06538>Check Responsiveness</color> from the <color=#E06538>Assessment</color> menu " +
            "and click on the patient's chest.",
            "If the patient has a level of consciousness of <color=#E06538>Alert To Pain</color> or higher, using the <color=#E06538>Check Responsiveness</color> action will elicit a pain " +
            "response from the patient.  If there is no response, the patient is <color=#E06538>Unresponsive</color>.\n\nNext, select <color=#E06538>Check Pulse</color> and then hover the cursor " +
            "over a highlighted body part.",
            "While <color=#E06538>Check Pulse</color> is selected and the cursor is over a highlighted pulse location, you will hear an audible indication of the patient's pulse rate " +
            "and regularity.  Depending on the patient's condition, some pulses may be absent or weak.\n\nNow select the <color=#E06538>Inspect</color> action and click a highlighted body part.",
            "The results of the <color=#E06538>Inspect</color> action are displayed in the log at the top of the screen.  The <color=#E06538>Palpate</color> action is used in the same " +
            "way as the <color=#E06538>Inspect</color> action.\n\nThis patient has a hidden injury somewhere on their body.\n\nUse the <color=#E06538>Palpate</color> action to locate the injury.",
            "Good work, you found the injury.  Palpating the injured area also resulted in a pain response from the patient.  The last action that we will cover is the " +
            "<color=#E06538>Auscultate</color> action.\n\nSelect the <color=#E06538>Auscultate</color> action now.",
            "Available sites for auscultation are now shown at the apex and base of each lung as well as over the heart and stomach.\n\nHover your mouse over some of the " +
            "<color=#E06538>Auscultation Sites</color> on the patient to listen.",
            "Well done.  Two final equipment items are available on the <color=#E06538>Assessment</color> menu.\n\nTry using the <color=#E06538>Glucometer</color> and <color=#E06538>Thermometer</color> " +
            "on the patient.",
            "Nicely done.  This concludes Patient Assessment Tutorial.  We will cover additional patient assessments in the Patient Monitor Tutorial.\n\nNavigate to the " +
            "<color=#E06538>Other</color> menu and click <color=#E06538>End Scenario</color> to conclude this tutorial.",
            "Click <color=#E06538>Return To Main Menu</color> to end the tutorial."
        };

    int currentError = 0;

    ErrorPopup errorPopup;

    CanvasGroup blackScreen;
    TopBar topBar;
    #endregion
    #region Checks
    public bool pulseChecked;
    public bool bodyPartInspected;
    public bool injuryFound;
    bool glucometerUsed;
    bool thermometerUsed;
    #endregion
    #region Errors
    void Awake()
    {
        // Runs in Awake because Start reads phys.endScenarioScreen.
        phys = PatientParts.patient.GetComponent<Physiology>();
        audioSource = GetComponentInParent<AudioSource>();
        normalArrow = transform.Find("Arrow Button").gameObject;
        // Hidden until the first Expand activates it.
        normalArrow.SetActive(false);
        flippedArrow = transform.Find("Flipped Arrow Button").gameObject;
        TutorialBar tutBar = GetComponent<TutorialBar>();
        // Reuses the sound clips of the TutorialBar on the same object instead of assigning them
        // separately.
        clip_Success = tutBar.clip_Success; clip_Failure = tutBar.clip_Failure; clip_scroll = tutBar.clip_scroll;
        GameObject canvas = GameObject.Find("Canvas");
        errorPopup = canvas.GetComponentInChildren<ErrorPopup>();
        blackScreen = GameObject.Find("Black Screen").GetComponent<CanvasGroup>();
        topBar = canvas.GetComponentInChildren<TopBar>();
    }
    void CriticalError() //Restart Tutorial
    {
        // Stops Update's checks while the failure popup is open.
        ready = false;
        // Half-dims the screen and blocks raycasts so nothing behind the popup can be clicked.
        blackScreen.alpha = 0.5f; blackScreen.blocksRaycasts = true;
        errorPopup.Initialize(null, "Tutorial Failed", "You have failed to follow the tutorial instructions and must now restart the tutorial.", "Restart");
        errorPopup.rightButton.onClick.AddListener(() => RestartTutorial());
        errorPopup.GetComponent<PopUp>().Expand();
    }
    public void RestartTutorial()
    {
        // Reloading the active scene rebuilds every object, so arrayStep, the check flags and the
        // counters all start over.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    #endregion
    void Start()
    {
        dropDown = transform.parent.GetComponentInChildren<Dropdown>();
        endScreen = phys.endScenarioScreen;
        text = GetComponentInChildren<TextMeshProUGUI>();
        textDropDown = transform.Find("TutorialDropDown").gameObject.GetComponent<RectTransform>();
        contentRect = transform.Find("TutorialContent").gameObject.GetComponent<RectTransform>();
        glowRect = textDropDown.transform.GetChild(0).gameObject.GetComponent<RectTransform>();
        textBarAnimator = GetComponent<Animator>();

        text.text = "This tutorial will familiarize you with the patient assessment features of ParamediSIM.\n\nLet's begin by learning how to speak to the patient.  Under " +
            "the <color=#E06538>Assessment</color> menu, you will find a list of <color=#E06538>General Questions</color> and <color=#E06538>Pain Questions</color>.\n\nScroll down to <color=#E06538>General " +
            "Questions</color> and ask some questions to the patient.";

        // Captured after the intro text is set; Expand sizes the panel from this rect's height.
        textRect = text.gameObject.GetComponent<RectTransform>();
        // Opens the panel without the "Text In" animation, since the intro text is already in
        // place.
        StartCoroutine(Expand(false));
    }

    public void Allergies()
    {
        // Only counts at step 7 and while checks are enabled. It also clears phys.objectClicked so
        // the click is not reused.
        if (arrayStep == 7 && ready)
        { Correct(); phys.objectClicked = null; }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if(eventData.pointerCurrentRaycast.gameObject != null)
        {
            if (eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(transform))
            { return; }
        }
    }

    /// <summary>
    /// The panel opens to the text height plus 40. The content area follows the panel's current
    /// height minus 35, so it trails the panel during the animation.
    /// </summary>
    IEnumerator Expand(bool textIn)
    {
        textBarOpen = true; normalArrow.SetActive(true); flippedArrow.SetActive(false);
        float elapsedTime = 0; float totalTime = 0.2f;
        // Each frame lerps from the current size with t = elapsed/0.2, so the size converges
        // faster than linearly. On the frame where elapsed reaches 0.2, t is clamped to 1 and the
        // size lands exactly on the target.
        while (elapsedTime <= totalTime)
        {
            elapsedTime += Time.deltaTime;
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta,
            new Vector2(textDropDown.sizeDelta.x, textRect.sizeDelta.y + 40), elapsedTime / totalTime);
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta,
           new Vector2(contentRect.sizeDelta.x, textDropDown.sizeDelta.y - 35), elapsedTime / totalTime);
            yield return null;
        }
        // The glow height is twice the panel height plus 40, so a 240 panel gives 520.
        glowRect.sizeDelta = new Vector2(1295, (textDropDown.sizeDelta.y * 2) + 40);
        // Only UpdateMessage and UpdateMessageIncorrect pass true, so new text animates in after
        // resizing.
        if (textIn) { textBarAnimator.Play("Text In"); }
    }

    /// <summary>
    /// Shrinks the panel to 60 and the content to 30 over the same 0.2 seconds.
    /// </summary>
    IEnumerator Collapse()
    {
        textBarOpen = false; normalArrow.SetActive(false); flippedArrow.SetActive(true);
        float elapsedTime = 0; float totalTime = 0.2f;
        while (elapsedTime <= totalTime)
        {
            elapsedTime += Time.deltaTime;
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta,
            new Vector2(textDropDown.sizeDelta.x, 60), elapsedTime / totalTime);
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta,
           new Vector2(contentRect.sizeDelta.x, 30), elapsedTime / (totalTime + 0.01f));
            yield return null;
        }
        glowRect.sizeDelta = new Vector2(1295, 120);
    }

    public void ArrowButton()
    {
        // The sound plays on every click, in either direction.
        audioSource.PlayOneShot(clip_scroll);
        if (textBarOpen)
        { StartCoroutine(Collapse()); }
        else
        { StartCoroutine(Expand(false)); }
    }

    IEnumerator NextText(bool successful)
    {
        // The half-second delay lets the user see the result of their action before the bar
        // reacts.
        yield return new WaitForSeconds(0.5f);
        if (successful)
        { textBarAnimator.Play("Correct"); audioSource.PlayOneShot(clip_Success); }
        else
        { textBarAnimator.Play("Incorrect"); audioSource.PlayOneShot(clip_Failure); }
    }

    void Correct()
    {
        // Clearing ready here keeps Update from calling Correct again while this step's condition
        // still holds.
        currentError = 0; ready = false;
        StartCoroutine(NextText(true));
    }
    void Incorrect()
    {
        // Leaves ready unchanged, so checks for the current step keep running.
        StartCoroutine(NextText(false));
    }

    public void UpdateMessage()
    {
        // Increments before indexing, so the first call after the intro shows entry 0. With 10
        // entries, arrayStep must be at most 8 before this runs.
        arrayStep++;
        text.text = tutorialArray[arrayStep];
        ready = true;
        StartCoroutine(Expand(true));
    }
    public void UpdateMessageIncorrect()
    {
        // Re-shows placeholderText and does not advance arrayStep, so the same step is checked
        // again.
        text.text = placeholderText;
        ready = true;
        StartCoroutine(Expand(true));
    }
    void Update()
    {
        if (ready)
        {
            // Only non-null values are cached, so a selection survives frames where Physiology
            // reports none.
            if (phys.selectedObject != null) { selectedObject = phys.selectedObject; }
            switch (arrayStep)
            {
                case -1:
                    {
                        if (questionsAsked > 2) { Correct(); }
                        break;
                    }
                case 0:
                    {
                        // Passes when the shirt, pants and shoes values are all -1 at the same
                        // time.
                        if ((phys.intShirt == -1) && (phys.intPants == -1) && (phys.intShoes == -1)) { Correct(); } 
                        break;
                    }
                case 1:
                    {
                        // Needs a click on the object named male_chest while the cached selection
                        // is "responsiveness"; the two can come from different frames.
                        if ((phys.objectClicked != null) && (phys.objectClicked.name == "male_chest") && (selectedObject == "responsiveness")) { Correct(); }
                        break;
                    }
                case 2:
                    {
                        if (pulseChecked) { Correct(); }
                        break;
                    }
                case 3:
                    {
                        if (bodyPartInspected) { Correct(); }
                        break;
                    }
                case 4:
                    {
                        if (injuryFound) { Correct(); }
                        break;
                    }
                case 5:
                    {
                        if (phys.selectedObject == "stethoscope") { Correct(); }
                        break;
                    }
                case 6:
                    {
                        // Reads the last three entries of eventList, so the list must hold at
                        // least three events before this step is reached.
                        if ((phys.eventList[phys.eventList.Count - 1].eventName == "Auscultate") && (phys.eventList[phys.eventList.Count - 2].eventName == "Auscultate") && phys.eventList[phys.eventList.Count - 3].eventName == "Auscultate")
                        { Correct(); }
                        break;
                    }
                case 7:
                    {
                        // Only the newest event is tested, and each frame records at most one
                        // tool. Correct fires on a later frame, once both flags are set.
                        if (glucometerUsed && thermometerUsed) { Correct(); }
                        else if (!glucometerUsed && phys.eventList[phys.eventList.Count - 1].eventName == "Glucometer") { glucometerUsed = true; }
                        else if (!thermometerUsed && phys.eventList[phys.eventList.Count - 1].eventName == "Temperature") { thermometerUsed = true; }
                        break;
                    }
                case 8:
                    {
                        // Passes once the end-scenario screen is active.
                        if (endScreen.gameObject.activeSelf) { Correct(); }
                        break;
                    }
                default:
                    // Step 9 and any other value do nothing, so the final "Return To Main Menu"
                    // text has no check.
                    return;
            }
        }
    }
}
