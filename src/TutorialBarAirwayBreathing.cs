/*
 * Runs a guided airway and breathing tutorial as a step machine. While `ready` is set, Update
 * reads the patient's Physiology state and the active menu each frame and compares them with the
 * goal of the current `arrayStep`. A met goal calls Correct and a wrong move calls Incorrect; each
 * plays an animator state and a sound after half a second. UpdateMessage then shows the next
 * step's text, or UpdateMessageIncorrect shows the error text, and the bar is expanded again. A
 * five-second check, started in Awake, watches a list of devices that must stay applied; a missing
 * device, or an advanced airway device applied too early, fails the tutorial with a popup whose
 * button reloads the scene.
 */
using Shapes;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialBarAirwayBreathing : MonoBehaviour
{
    /// <summary>
    /// Plays the "Text In", "Correct" and "Incorrect" states; it is fetched in Start, so Expand
    /// must not reach its end before Start has run.
    /// </summary>
    private Animator textBarAnimator;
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
    private Physiology phys;
    /// <summary>
    /// Latched copy of phys.selectedObject. Update copies it only when the live value is non-null,
    /// so it keeps the last selection after the user deselects. Some steps clear it on purpose so
    /// an old selection is not judged at the next step.
    /// </summary>
    private string selectedObject;
    public TextMeshProUGUI text;
    public RectTransform textDropDown;
    private RectTransform textRect;
    public RectTransform contentRect;
    public RectTransform glowRect;
    /// <summary>
    /// Error text chosen by the branch that called Incorrect; UpdateMessageIncorrect displays it.
    /// </summary>
    private string placeholderText;
    /// <summary>
    /// 0 means no error is showing, 1 a wrong menu, 2 a wrong item or action. Each error branch
    /// needs 0, so only one error is raised until Correct resets it.
    /// </summary>
    private int currentError;
    private ErrorPopup errorPopup;
    /// <summary>
    /// Half-dimmed by CriticalError so it covers the scene and catches clicks behind the failure
    /// popup.
    /// </summary>
    private CanvasGroup blackScreen;
    private TopBar topBar;
    public bool pulseChecked;
    public bool bodyPartInspected;
    public bool injuryFound;
    bool glucometerUsed;
    bool thermometerUsed;
    bool didVomit;
    /// <summary>
    /// Taken from the applied mask at step 0 and read at step 2; step 2 depends on step 0 having
    /// set it.
    /// </summary>
    NRBApplied nrbScript;
    /// <summary>
    /// Set only at step 10 and read at step 18, so deep suction can be checked only after step 10
    /// has run.
    /// </summary>
    TutorialAirwayBreathing scenarioscript;

    /// <summary>
    /// Resolves the references the other methods rely on. Values set in the Inspector for the
    /// public fields assigned here are replaced. A child or scene object missing under the searched
    /// name makes the following `.gameObject` or GetComponent call throw.
    /// </summary>
    void Awake()
    {
        // Every later step reads patient state through this Physiology component.
        phys = PatientParts.patient.GetComponent<Physiology>();
        audioSource = GetComponentInParent<AudioSource>();
        normalArrow = transform.Find("Arrow Button").gameObject;
        normalArrow.SetActive(false);
        flippedArrow = transform.Find("Flipped Arrow Button").gameObject;
        // The three clips are copied from the TutorialBar on the same object, so that component
        // must be present.
        TutorialBar TutorialScript = GetComponent<TutorialBar>();
        clip_Success = TutorialScript.clip_Success;
        clip_Failure = TutorialScript.clip_Failure;
        clip_scroll = TutorialScript.clip_scroll;
        GameObject parent = GameObject.Find("Canvas");
        errorPopup = parent.GetComponentInChildren<ErrorPopup>();
        // "Black Screen" and "Canvas" are looked up by name across the whole scene.
        blackScreen = GameObject.Find("Black Screen").GetComponent<CanvasGroup>();
        topBar = parent.GetComponentInChildren<TopBar>();

        // The mandatory-item check starts here and runs until it reports a missing item.
        StartCoroutine(CheckMandatoryItems());
    }

    /// <summary>
    /// The list starts empty, so the loop only waits until items are added at steps 0, 5, 12, 13,
    /// 14 and 19. Steps 2, 10 and 15 remove an item before the tutorial tells the user to take it
    /// off, and step 20 clears the list. Without those removals a planned removal would fail the
    /// tutorial within five seconds.
    /// </summary>
    IEnumerator CheckMandatoryItems()
    {
        while (true)
        {
            // The check runs at most once per five seconds, so a removed device is caught up to
            // five seconds late.
            yield return new WaitForSeconds(5.0f);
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

    /// <summary>
    /// Fails the tutorial. It is reached from the mandatory-item check and from steps 5 and 6 when
    /// an advanced airway or oxygen device is applied.
    /// </summary>
    void CriticalError()
    {
        // With `ready` false, Update stops checking steps, so nothing advances behind the popup.
        ready = false;
        blackScreen.alpha = 0.5f;
        blackScreen.blocksRaycasts = true;

        errorPopup.Initialize(null, "Tutorial Failed", "You have failed to follow the tutorial instructions and must now restart the tutorial.", "Restart");
        // The popup's right button reloads the scene.
        errorPopup.rightButton.onClick.AddListener(() => { RestartTutorial(); });
        errorPopup.GetComponent<PopUp>().Expand();
    }

    /// <summary>
    /// Reloading the active scene by name rebuilds all objects, so `arrayStep`, `mandatoryItems`
    /// and every flag start over.
    /// </summary>
    public void RestartTutorial()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Runs after Awake, so `phys` is already set when `endScenarioScreen` is read from it.
    /// </summary>
    void Start()
    {
        dropDown = transform.parent.GetComponentInChildren<Dropdown>();
        // Step 21 ends when this screen's GameObject becomes active.
        endScreen = phys.endScenarioScreen;
        text = GetComponentInChildren<TextMeshProUGUI>();
        textDropDown = transform.Find("TutorialDropDown").gameObject.GetComponent<RectTransform>();
        contentRect = transform.Find("TutorialContent").gameObject.GetComponent<RectTransform>();
        // The glow is the first child of the drop-down; Expand and Collapse set its size.
        glowRect = textDropDown.transform.GetChild(0).gameObject.GetComponent<RectTransform>();
        textBarAnimator = GetComponent<Animator>();
        text.text = "This tutorial will familiarize you with airway management and breathing interventions in ParamediSIM.\n\n" +
            "To begin, navigate to the <color=#E06538>Breathing</color> menu.";
        textRect = text.gameObject.GetComponent<RectTransform>();
        // Opens the bar around the intro text; passing false skips the "Text In" animation because
        // the text is already in place.
        StartCoroutine(Expand(false));
    }


    /// <summary>
    /// -1 stands for the intro text in Start, which sits outside `tutorialArray`. UpdateMessage is
    /// the only place that adds one. Error recovery in Update subtracts one before calling Correct,
    /// so the next UpdateMessage lands on the same step and shows its text again.
    /// </summary>
    int arrayStep = -1; // start at -1, then increments to 0.  Increments manually elsewhere
    /// <summary>
    /// Gate for Update: Correct clears it and UpdateMessage or UpdateMessageIncorrect sets it
    /// again. Incorrect leaves it set, so checks keep running while the error animation plays.
    /// </summary>
    bool ready = true;
    /// <summary>
    /// Names of devices that must stay in `phys.appliedItems`; CheckMandatoryItems reads it and
    /// Update adds and removes entries.
    /// </summary>
    List<string> mandatoryItems = new List<string>();

    /// <summary>
    /// Indexed by `arrayStep` after UpdateMessage adds one; entries run from 0 to 22. Update has a
    /// branch for each step up to 21 only, so step 22's text is shown and nothing in Update moves
    /// past it.
    /// </summary>
    string[] tutorialArray = new string[] {
        "This menu displays available breathing interventions.  The <color=#E06538>Nasal Cannula</color>, <color=#E06538>Nebulizer Mask</color>, and <color=#E06538>Non-Rebreather Mask</color> all have similar options.  The <color=#E06538>Nebulizer Mask</color> has the additional capability to accept inhaled medications from the <color=#E06538>Medications</color> menu.\n\n" +
        "Apply a <color=#E06538>Non-Rebreather Mask</color> to the patient now.", // arrayStep = 0
        "The <color=#E06538>Non-Rebreather Mask</color> has a default flow rate of 12L/min.\n\n" +
        "Click on the applied <color=#E06538>Non-Rebreather Mask</color> to change its options.", // arrayStep = 1
        "Change the flow rate to 15L/min.", // arrayStep = 2
        "Well done!  We won't need this item any longer during the tutorial.\n\n" +
        "Click the <color=#E06538>Remove Non-Rebreather Mask</color> button.", // arrayStep = 3
        "Now navigate to the <color=#E06538>Airway</color> menu", // arrayStep = 4
        "Snoring respirations are an indication of airway obstruction.  Patients with a decreased level of consciousness may require assistance in maintaining airway patency.\n\n" +
        "The <color=#E06538>Airway</color> menu contains basic airway adjuncts such as the <color=#E06538>Oral Airway</color> and the <color=#E06538>Nasal Airway</color>.\n\n" +
        "Apply an <color=#E06538>Oral Airway</color> or <color=#E06538>Nasal Airway</color> to the patient.", // arrayStep = 5
        "Well done, the use of this basic adjunct has helped the patient maintain a patent airway.  Unfortunately, basic airway adjuncts do not protect the patient from aspiration.  A patient with a decreased level of consciousness that vomits is at risk of aspiration of stomach contents.\n\n" +
        "This patient has now vomitted and now has a compromised airway.\n\n" +
        "Use the <color=#E06538>Suction Oropharynx</color> item to clear the patient's airway.", // arrayStep = 6
        "Good job.  Unfortunately, the patient likely aspirated some stomach contents.\n\n" +
        "Navigate back to the <color=#E06538>Assessment</color> menu.", // arrayStep = 7
        "Use the <color=#E06538>Trauma Shears</color> to remove the patient's shirt.", // arrayStep = 8
        "Now, select the <color=#E06538>Auscultate</color> tool and listen to the patient's lung sounds bilaterally.", // arrayStep = 9
        "The audible ronchii suggests that this patient has aspirated some stomach contents into their lungs.\n\nDeselect the <color=#E06538>Auscultate</color> tool and navigate back to the <color=#E06538>Airway</color> menu.", // arrayStep = 10
        "The patient is now apneic.  For the purpose of this tutorial we will immediately intubate this patient.\n\n" +
        "Remove the <color=#E06538>Oral Airway</color> or <color=#E06538>Nasal Airway</color> that was inserted into the patient earlier.", // arrayStep = 11
        "Now, select the <color=#E06538>Endotracheal Tube</color> from the <color=#E06538>Airway</color> menu and click on the patient's mouth.", // arrayStep = 12
        "Navigate to the <color=#E06538>Assessment</color> menu and apply <color=#E06538>Capnography</color> to the <color=#E06538>Endotracheal Tube</color>.", // arrayStep = 13
        "Now nagivate to the <color=#E06538>Breathing</color> menu.\n\n" +
        "Select the <color=#E06538>Manual Resuscitator</color>, and click on the applied <color=#E06538>Endotracheal Tube</color>.", // arrayStep = 14
        "The <color=#E06538>Manual Resuscitator</color> will default to providing 10 breaths per minute.\n\n" +
        "Click on the applied <color=#E06538>Manual Resuscitator</color> to explore more options.", // arrayStep = 15
        "The <color=#E06538>Manual Resuscitator</color> menu allows users to set the Ventilation Rate and PEEP.\n\n" +
        "We will now demonstrate deep tracheal suctioning.  This requires the momentary removal of the <color=#E06538>Manual Resuscitator</color>.\n\n" +
        "Click the <color=#E06538>Remove Manual Resuscitator</color> button.", // arrayStep = 16
        "Navigate to the <color=#E06538>Airway</color> menu", // arrayStep = 17
        "Select <color=#E06538>Deep Tracheal Suctioning</color> and click on the applied <color=#E06538>Endotracheal Tube</color>.", // arrayStep = 18
        "Navigate back to the <color=#E06538>Breathing</color> menu.\n\n" +
        "Reapply the <color=#E06538>Manual Resuscitator</color> to the applied <color=#E06538>Endotracheal Tube</color>.", // arrayStep = 19
        "Now return to the <color=#E06538>Assessment</color> menu and <color=#E06538>Auscultate</color> the patient's lungs bilaterally.", // arrayStep = 20
        "Good work, the audible ronchi have diminished after suctioning the aspirated stomach contents.\n\n" +
        "This concludes the tutorial.\n\n" +
        "When you are ready, navigate to the <color=#E06538>Other</color> menu and click <color=#E06538>End Scenario</color>.",  // arrayStep = 21
        "Click <color=#E06538>Return To Main Menu</color> to end the tutorial." // arrayStep = 22
    };

    /// <summary>
    /// A second way to finish step 7 besides opening the Assessment menu. It does nothing at other
    /// steps or while a transition is pending.
    /// </summary>
    public void Allergies()
    {
        if (arrayStep == 7 && ready == true)
        {
            Correct();
            // Clears the click so later steps that read `phys.objectClicked` do not see it.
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
    /// Grows the bar to fit the current text. Each frame it lerps from the current size toward the
    /// target, so movement eases out. When `textIn` is true, the "Text In" state plays once
    /// resizing ends.
    /// </summary>
    IEnumerator Expand(bool textIn)
    {
        textBarOpen = true;
        normalArrow.SetActive(true);
        flippedArrow.SetActive(false);
        float elapsedTime = 0f;

        // The last pass can push elapsed past 0.2; Vector2.Lerp clamps t to 1, so that frame snaps
        // to the target.
        while (elapsedTime <= .2f)
        {
            elapsedTime += Time.deltaTime;
            // Target height is the text height plus 40; text 200 high gives 240.
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, textRect.sizeDelta.y + 40), elapsedTime / .2f);
            // Uses the drop-down height just set this frame, minus 35; with the example above the
            // content aims at 205.
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, textDropDown.sizeDelta.y - 35), elapsedTime / .2f);

            yield return null;
        }

        // The glow height is twice the bar height plus 40; a 240-high bar gives 520.
        glowRect.sizeDelta = new Vector2(1295, textDropDown.sizeDelta.y * 2 + 40);
        if (textIn == true) { textBarAnimator.Play("Text In"); }
    }

    /// <summary>
    /// Shrinks the bar toward a fixed 60-high drop-down and 30-high content, then sets the glow to
    /// 120.
    /// </summary>
    IEnumerator Collapse()
    {
        textBarOpen = false;
        normalArrow.SetActive(false);
        flippedArrow.SetActive(true);
        float elapsedTime = 0f;

        while (elapsedTime <= .2f)
        {
            elapsedTime += Time.deltaTime;
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, 60), elapsedTime / .2f);
            // Dividing by 0.21 makes t stay just under 1 on the last frame, so the content height
            // ends a little short of 30.
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, 30), elapsedTime / .21f);

            yield return null;
        }

        glowRect.sizeDelta = new Vector2(1295, 120);
    }

    /// <summary>
    /// Toggles the bar.
    /// </summary>
    public void ArrowButton()
    {
        audioSource.PlayOneShot(clip_scroll);
        // `textBarOpen` changes as soon as Expand or Collapse starts, so a second press during the
        // animation reverses the direction.
        if (textBarOpen == true)
        {
            StartCoroutine(Collapse());
            return;
        }

        StartCoroutine(Expand(false));
    }

    /// <summary>
    /// Shared by Correct and Incorrect; after a fixed delay it plays the result animation and
    /// sound. It never changes the text or the step itself.
    /// </summary>
    IEnumerator NextText(bool successful)
    {
        // Half-second pause before feedback, measured in scaled game time.
        yield return new WaitForSeconds(.5f);
        if (successful == true) { textBarAnimator.Play("Correct"); audioSource.PlayOneShot(clip_Success); }
        else { textBarAnimator.Play("Incorrect"); audioSource.PlayOneShot(clip_Failure); }
    }

    /// <summary>
    /// Clearing `currentError` lets the next step raise its own error. Clearing `ready` stops
    /// Update from firing Correct again for the same goal on later frames.
    /// </summary>
    void Correct()
    {
        currentError = 0;
        // Stays false until UpdateMessage runs.
        ready = false;
        StartCoroutine(NextText(true));
    }

    /// <summary>
    /// Leaves `ready` and `currentError` untouched; the caller sets `currentError` first so the
    /// same error does not repeat.
    /// </summary>
    void Incorrect()
    {
        StartCoroutine(NextText(false));
    }

    /// <summary>
    /// Moves to the next step and shows its text. From -1 it goes to 0; after an error recovery
    /// that subtracted one, it goes back to the same step.
    /// </summary>
    public void UpdateMessage()
    {
        arrayStep++;
        // An index past 22 would be out of range for `tutorialArray`.
        this.text.text = tutorialArray[arrayStep];
        ready = true;
        StartCoroutine(Expand(true));
    }

    /// <summary>
    /// Shows the error text from the branch that raised it, without moving `arrayStep`.
    /// </summary>
    public void UpdateMessageIncorrect()
    {
        // Holds whichever error text the last Incorrect caller stored.
        this.text.text = placeholderText;
        ready = true;
        StartCoroutine(Expand(true));
    }

    /// <summary>
    /// Started at step 5 once an airway adjunct is placed.
    /// </summary>
    IEnumerator VomitTimer()
    {
        yield return new WaitForSeconds(3.0f);
        phys.Vomit();
        // Step 6 requires this flag, so suctioning before the patient vomits does not count.
        didVomit = true;
    }

    /// <summary>
    /// In each step the check for the step's goal comes first and returns on success, so a correct
    /// action wins even while an error is showing. Error branches need `currentError` 0. Recovery
    /// branches need the matching error code, subtract one from `arrayStep` and call Correct, so
    /// the same step's text returns.
    /// </summary>
    void Update()
    {
        if (ready == true)
        {
            // Latches only non-null selections; see `selectedObject`.
            if (phys.selectedObject != null)
            {
                selectedObject = phys.selectedObject;
            }

            // Intro step: the user must open Breathing. Assessment is also tolerated, and no
            // recovery branch is needed because reaching Breathing hits the goal check first.
            if (arrayStep == -1)
            {
                if (dropDown.currentWindow.name == "Breathing")
                {
                    Correct();
                    return;
                }
                // Any menu other than Breathing or Assessment shows a one-time hint.
                if (currentError == 0 && dropDown.currentWindow.name != "Assessment")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>Breathing</color> menu.";
                    Incorrect();
                    return;
                }
            }
            else if (arrayStep == 0)
            {
                // Applying the mask finishes the step. It must then stay applied, and its script
                // is cached for the flow-rate check at step 2.
                if (phys.appliedItems.ContainsKey("nrb"))
                {
                    Correct();
                    mandatoryItems.Add("nrb");
                    // Needs the applied mask's GameObject to carry NRBApplied; step 2 reads its
                    // `flowRate`.
                    nrbScript = phys.appliedItems["nrb"].GetComponent<NRBApplied>();
                    return;
                }
                if (currentError == 0 && dropDown.currentWindow.name != "Breathing")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>Breathing</color> menu.";
                    Incorrect();
                    return;
                }

                // Example: at step 0 with error 1, opening Breathing sets `arrayStep` to -1 and
                // calls Correct. UpdateMessage then returns to 0 and shows the step 0 text again.
                if (currentError == 1 && dropDown.currentWindow.name == "Breathing")
                {
                    arrayStep--;
                    Correct();
                    return;
                }

                // Uses the latched selection, so an item that was selected and then dropped still
                // counts as wrong.
                if (currentError == 0 && selectedObject != null && selectedObject != "nrb")
                {
                    currentError = 2;
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Non-Rebreather Mask</color>.";
                    Incorrect();
                    return;
                }

                if (currentError == 2 && selectedObject != null && selectedObject == "nrb")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 1)
            {
                // Opening the mask's own options window is the goal. Any current selection is
                // treated as a wrong action until it is dropped.
                if (dropDown.currentWindow.name == "Non-Rebreather Mask")
                {
                    Correct();
                    return;
                }
                // Reads the live `phys.selectedObject`, not the latch, so deselecting is seen at
                // once.
                if (currentError == 0 && phys.selectedObject != null)
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action.\n\nDeselect the currently selected item.";
                    Incorrect();
                    return;
                }
                if (currentError == 2 && phys.selectedObject == null)
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 2)
            {
                // Finishes when the cached mask reports 15. The mask leaves the mandatory list
                // here because step 3 asks the user to remove it.
                if (nrbScript.flowRate == 15)
                {
                    Correct();
                    // Without this, removing the mask at step 3 would fail the tutorial at the
                    // next five-second check.
                    mandatoryItems.Remove("nrb");
                    return;
                }

                if (currentError == 0 && dropDown.currentWindow.name != "Non-Rebreather Mask")
                {
                    currentError = 1;
                    placeholderText = "You have performed an incorrect action.\n\nClick on the <color=#E06538>Non-Rebreather Mask</color> that was applied to the patient.";
                    Incorrect();
                    return;
                }

                if (currentError == 1 && dropDown.currentWindow.name == "Non-Rebreather Mask")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 3)
            {
                // Finishes once the mask is gone; any menu other than the mask's options window
                // raises a hint.
                if (phys.appliedItems.ContainsKey("nrb") == false)
                {
                    Correct();
                    return;
                }

                if (currentError == 0 && dropDown.currentWindow.name != "Non-Rebreather Mask")
                {
                    currentError = 1;
                    placeholderText = "You have performed an incorrect action.\n\nClick on the <color=#E06538>Non-Rebreather Mask</color> that was applied to the patient.";
                    Incorrect();
                    return;
                }

                if (currentError == 1 && dropDown.currentWindow.name == "Non-Rebreather Mask")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 4)
            {
                // Opening Airway finishes the step and makes the patient unresponsive for the
                // adjunct section.
                if (dropDown.currentWindow.name == "Airway")
                {
                    Correct();
                    // Clears the latch so the mask selected earlier is not read as a wrong item at
                    // step 5.
                    selectedObject = null;
                    phys.ChangeLOC("Unresponsive");
                    return;
                }
                // Staying on Breathing is tolerated; any other non-Airway menu shows a hint. No
                // recovery branch is needed because opening Airway hits the goal check.
                if (currentError == 0 && dropDown.currentWindow.name != "Breathing")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nSelect the <color=#E06538>Airway</color> menu.";
                    Incorrect();
                    return;
                }
            }
            else if (arrayStep == 5)
            {
                // The nasal airway is checked before the oral one. Whichever is found becomes
                // mandatory and starts the three-second vomit timer.
                if (phys.appliedItems.ContainsKey("npa"))
                {
                    Correct();
                    phys.objectClicked = null;
                    selectedObject = null;
                    mandatoryItems.Add("npa");
                    StartCoroutine(VomitTimer());
                    return;
                }

                // Same handling as the nasal airway, for the oral airway.
                if (phys.appliedItems.ContainsKey("opa"))
                {
                    Correct();
                    phys.objectClicked = null;
                    selectedObject = null;
                    mandatoryItems.Add("opa");
                    StartCoroutine(VomitTimer());
                    return;
                }
                // Any of these seven devices ends the tutorial at once rather than showing a hint.
                if (phys.appliedItems.ContainsKey("cric") || phys.appliedItems.ContainsKey("ett") || phys.appliedItems.ContainsKey("igel") || phys.appliedItems.ContainsKey("cpap") ||
                    phys.appliedItems.ContainsKey("nebulizer") || phys.appliedItems.ContainsKey("nrb") || phys.appliedItems.ContainsKey("nasal_cannula"))
                {
                    CriticalError();
                    return;
                }


                if (currentError == 0 && dropDown.currentWindow.name != "Airway")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>Airway</color> menu.";
                    Incorrect();
                    return;
                }

                if (currentError == 1 && dropDown.currentWindow.name == "Airway")
                {
                    arrayStep--;
                    Correct();
                    return;
                }

                if (currentError == 0 && selectedObject != null && selectedObject != "opa" && selectedObject != "npa")
                {
                    currentError = 2;
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Oral Airway</color> or <color=#E06538>Nasal Airway</color>.";
                    Incorrect();
                    return;
                }

                // `&&` binds tighter than `||`, so this reads as error 2 with either adjunct
                // latched.
                if (currentError == 2 && selectedObject == "npa" || currentError == 2 && selectedObject == "opa")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 6)
            {
                // Needs the suction tool latched, a click on a mouth object under either of the
                // two names shown, and the vomit already triggered. `phys.objectClicked` was
                // cleared at step 5, so the click that placed the adjunct does not count.
                if (selectedObject == "yaunkauer" && phys.objectClicked != null && phys.objectClicked.name == "male_mouth" && didVomit == true ||
                    selectedObject == "yaunkauer" && phys.objectClicked != null && phys.objectClicked.name == "Mouth" && didVomit == true)
                {
                    Correct();
                    return;
                }
                // Same seven-device rule as step 5.
                if (phys.appliedItems.ContainsKey("cric") || phys.appliedItems.ContainsKey("ett") || phys.appliedItems.ContainsKey("igel") || phys.appliedItems.ContainsKey("cpap") ||
                   phys.appliedItems.ContainsKey("nebulizer") || phys.appliedItems.ContainsKey("nrb") || phys.appliedItems.ContainsKey("nasal_cannula"))
                {
                    CriticalError();
                    return;
                }

                if (currentError == 0 && selectedObject != null && selectedObject != "yaunkauer")
                {
                    currentError = 2;
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Suction Oropharynx</color> item.";
                    Incorrect();
                    return;
                }

                if (currentError == 2 && selectedObject == "yaunkauer")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 7)
            {
                // Opening Assessment finishes the step; Allergies can also finish it.
                if (dropDown.currentWindow.name == "Assessment")
                {
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 8)
            {
                // -1 for `intShirt` is the value this step treats as the shirt being removed.
                if (phys.intShirt == -1)
                {
                    Correct();
                    return;
                }

                // The suction tool is still latched from step 6, so it is excused here along with
                // both shears names.
                if (currentError == 0 && selectedObject != null && selectedObject != "yaunkauer" && selectedObject != "traumashears" && selectedObject != "traumashears2")
                {
                    currentError = 2;
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Trauma Shears</color> item.";
                    Incorrect();
                    return;
                }

                if (currentError == 2 && selectedObject == "traumashears" || currentError == 2 && selectedObject == "traumashears2")
                {
                    arrayStep--;
                    Correct();
                    return;
                }

                if (currentError == 0 && dropDown.currentWindow.name != "Assessment")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>Assessment</color> menu.";
                    Incorrect();
                    return;
                }

                if (currentError == 1 && dropDown.currentWindow.name == "Assessment")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 9)
            {
                // The last two entries of `phys.eventList` must both be "Auscultate", which
                // matches the text's demand to listen on both sides. This indexing needs at least
                // two events in the list.
                if (phys.eventList[phys.eventList.Count - 1].eventName == "Auscultate" && phys.eventList[phys.eventList.Count - 2].eventName == "Auscultate")
                {
                    Correct();
                    return;
                }

                if (currentError == 0 && dropDown.currentWindow.name != "Assessment")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>Assessment</color> menu.";
                    Incorrect();
                    return;
                }

                if (currentError == 1 && dropDown.currentWindow.name == "Assessment")
                {
                    arrayStep--;
                    Correct();
                    return;
                }

                // The shears are excused because the latch may still hold them from step 8.
                if (currentError == 0 && selectedObject != null && selectedObject != "stethoscope" && selectedObject != "traumashears" && selectedObject != "traumashears2")
                {
                    currentError = 2;
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Auscultate</color> tool.";
                    Incorrect();
                    return;
                }

                if (currentError == 2 && selectedObject != null && selectedObject == "stethoscope")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 10)
            {
                // Requires Airway open with nothing currently selected, which matches "Deselect
                // the Auscultate tool".
                if (dropDown.currentWindow.name == "Airway" && phys.selectedObject == null)
                {
                    Correct();

                    // make apneic
                    scenarioscript = phys.GetComponent<TutorialAirwayBreathing>();
                    // Code() runs on the TutorialAirwayBreathing component beside Physiology; the
                    // same reference is later read at step 18.
                    scenarioscript.Code();
                    // Only one adjunct was added at step 5, so the return skips the second check
                    // once the oral airway is removed. The adjunct leaves the list because step 11
                    // asks the user to remove it.
                    if (mandatoryItems.Contains("opa")) { mandatoryItems.Remove("opa"); return; }
                    if (mandatoryItems.Contains("npa")) { mandatoryItems.Remove("npa"); }
                }
            }
            else if (arrayStep == 11)
            {
                // Finishes when neither adjunct remains applied.
                if (!(phys.appliedItems.ContainsKey("npa") || phys.appliedItems.ContainsKey("opa")))
                {
                    Correct();
                    return;
                }

                // A stethoscope still selected is excused; any other selection is a wrong action
                // until it is dropped.
                if (currentError == 0 && phys.selectedObject != null && phys.selectedObject != "stethoscope")
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action.\n\nDeselect the currently selected item.";
                    Incorrect();
                    return;
                }
                if (currentError == 2 && phys.selectedObject == null)
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 12)
            {
                // Finishes once the tube is applied; it stays mandatory for the rest of the
                // tutorial.
                if (phys.appliedItems.ContainsKey("ett"))
                {
                    Correct();
                    mandatoryItems.Add("ett");
                    return;
                }

                if (currentError == 0 && dropDown.currentWindow.name != "Airway")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>Airway</color> menu.";
                    Incorrect();
                    return;
                }
                if (currentError == 1 && dropDown.currentWindow.name == "Airway")
                {
                    arrayStep--;
                    Correct();
                    return;
                }

                // "laryngoscope" is the only selection accepted for this step.
                if (currentError == 0 && phys.selectedObject != null && phys.selectedObject != "laryngoscope")
                {
                    currentError = 2;
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Endotracheal Tube</color> item.";
                    Incorrect();
                    return;
                }

                if (currentError == 2 && phys.selectedObject != null && phys.selectedObject == "laryngoscope")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 13)
            {
                if (phys.appliedItems.ContainsKey("capnography"))
                {
                    Correct();
                    mandatoryItems.Add("capnography");
                    return;
                }

                // Airway is excused because the user arrives from there; recovery then requires
                // Assessment.
                if (currentError == 0 && dropDown.currentWindow.name != "Airway" && dropDown.currentWindow.name != "Assessment")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nSelect the <color=#E06538>Assessment</color> menu.";
                    Incorrect();
                    return;
                }
                if (currentError == 1 && dropDown.currentWindow.name == "Assessment")
                {
                    arrayStep--;
                    Correct();
                    return;
                }

                if (currentError == 0 && phys.selectedObject != null && phys.selectedObject != "capnography")
                {
                    currentError = 2;
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Capnography</color> item.";
                    Incorrect();
                    return;
                }

                if (currentError == 2 && phys.selectedObject != null && phys.selectedObject == "capnography")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 14)
            {
                if (phys.appliedItems.ContainsKey("bvm"))
                {
                    Correct();
                    mandatoryItems.Add("bvm");
                    return;
                }

                // Assessment is excused because the user arrives from there; recovery then
                // requires Breathing.
                if (currentError == 0 && dropDown.currentWindow.name != "Breathing" && dropDown.currentWindow.name != "Assessment")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nSelect the <color=#E06538>Breathing</color> menu.";
                    Incorrect();
                    return;
                }
                if (currentError == 1 && dropDown.currentWindow.name == "Breathing")
                {
                    arrayStep--;
                    Correct();
                    return;
                }

                if (currentError == 0 && phys.selectedObject != null && phys.selectedObject != "bvm")
                {
                    currentError = 2;
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Manual Resuscitator</color> item.";
                    Incorrect();
                    return;
                }

                if (currentError == 2 && phys.selectedObject != null && phys.selectedObject == "bvm")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 15)
            {
                // Opening the resuscitator's options window is the goal.
                if (dropDown.currentWindow.name == "Manual Resuscitator")
                {
                    Correct();
                    // Removed before step 16 asks the user to take the resuscitator off.
                    mandatoryItems.Remove("bvm");
                    return;
                }

                if (currentError == 0 && phys.selectedObject != null)
                {
                    currentError = 2;
                    placeholderText = "You have performed an incorrect action.\n\nDeselect the currently selected item.";
                    Incorrect();
                    return;
                }
                if (currentError == 2 && phys.selectedObject == null)
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 16)
            {
                // Finishes once the resuscitator is removed; any menu other than its options
                // window raises a hint.
                if (phys.appliedItems.ContainsKey("bvm") == false)
                {
                    Correct();
                    return;
                }

                if (currentError == 0 && dropDown.currentWindow.name != "Manual Resuscitator")
                {
                    currentError = 1;
                    placeholderText = "You have performed an incorrect action.\n\nClick on the <color=#E06538>Manual Resuscitator</color> that was applied to the patient.";
                    Incorrect();
                    return;
                }

                if (currentError == 1 && dropDown.currentWindow.name == "Manual Resuscitator")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 17)
            {
                if (dropDown.currentWindow.name == "Airway")
                {
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 18)
            {
                // Reads the flag on the component set at step 10.
                if (scenarioscript.deepSuctioned == true)
                {
                    Correct();
                    return;
                }
                if (currentError == 0 && dropDown.currentWindow.name != "Airway")
                {
                    currentError = 1;
                    placeholderText = "You have selected an incorrect menu.\n\nReturn to the <color=#E06538>Airway</color> menu.";
                    Incorrect();
                    return;
                }
                if (currentError == 1 && dropDown.currentWindow.name == "Airway")
                {
                    arrayStep--;
                    Correct();
                    return;
                }

                if (currentError == 0 && phys.selectedObject != null && phys.selectedObject != "deepsuction")
                {
                    currentError = 2;
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Deep Tracheal Suctioning</color> item.";
                    Incorrect();
                    return;
                }

                if (currentError == 2 && phys.selectedObject == "deepsuction")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 19)
            {
                // Re-applying the resuscitator finishes the step, and it becomes mandatory again.
                if (phys.appliedItems.ContainsKey("bvm"))
                {
                    Correct();
                    // Clears the latch so the resuscitator is not judged a wrong item at step 20.
                    selectedObject = null;
                    mandatoryItems.Add("bvm");
                    return;
                }
            }
            else if (arrayStep == 20)
            {
                // Same two-latest-events rule as step 9.
                if (phys.eventList[phys.eventList.Count - 1].eventName == "Auscultate" && phys.eventList[phys.eventList.Count - 2].eventName == "Auscultate")
                {
                    Correct();
                    // Clearing the list lets the user end the scenario without tripping the
                    // five-second check.
                    mandatoryItems.Clear();
                    return;
                }

                if (currentError == 0 && selectedObject != null && selectedObject != "stethoscope")
                {
                    currentError = 2;
                    placeholderText = "You have selected an incorrect item.\n\nSelect the <color=#E06538>Auscultate</color> tool.";
                    Incorrect();
                    return;
                }

                if (currentError == 2 && selectedObject != null && selectedObject == "stethoscope")
                {
                    arrayStep--;
                    Correct();
                    return;
                }
            }
            else if (arrayStep == 21)
            {
                // Finishes when the end screen is active; UpdateMessage then shows step 22, which
                // has no branch here.
                if (endScreen.gameObject.activeSelf)
                {
                    Correct();
                    return;
                }
            }
        }
    }
}
