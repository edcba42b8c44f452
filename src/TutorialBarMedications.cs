/*
 * Runs a step-by-step medications tutorial: an expanding text bar shows instructions from a fixed
 * string array, and Update polls the patient's Physiology, the menu dropdown and the medication
 * administration window every frame to judge whether the player did what the current step asks.
 * arrayStep indexes both the instruction text and the Update branch that checks it. Correct and
 * Incorrect queue a delayed animation and sound, and the public UpdateMessage and
 * UpdateMessageIncorrect, which the class never calls itself, show the next instruction or a
 * corrective message and resume polling. A wrong action stores a currentError code and placeholder
 * text, and the matching recovery usually steps arrayStep back one and calls Correct, so the same
 * instruction is shown again. Some mistakes, and a five-second check that required IV items are
 * still applied, end the run through CriticalError, whose popup offers a Restart button that
 * reloads the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.GraphicsBuffer;

/// <summary>
/// Awake and Start expect a TutorialBar and an Animator on this GameObject, an AudioSource here or
/// on a parent, children named "Arrow Button", "Flipped Arrow Button", "TutorialDropDown" and
/// "TutorialContent", and scene objects named "Canvas" and "Black Screen"; if any is missing, the
/// lookup chain fails with a null reference before the tutorial starts.
/// </summary>
public class TutorialBarMedications : MonoBehaviour
{

    //Animator that controls the UI transitions
    private Animator textBarAnimator;

    //Boolean indicating whether the text bar is open
    public bool textBarOpen;

    //Audio source component for the text bar
    public AudioSource audioSource;

    //Audio clip that is played when you click the correct item/button
    public AudioClip clip_Success;

    //Audio clip that is played when you click the wrong item/button
    public AudioClip clip_Failure;

    //Audiop clip that is played when you click the arrow to scroll through the text
    public AudioClip clip_scroll;

    //Expansion arrow
    public GameObject normalArrow;

    //Reverse expansion arrow
    public GameObject flippedArrow;

    //Counter of how many objects you have asked about
    public int questionsAsked = 0;

    //Reference to the dropdown menu
    public Dropdown dropDown;

    //Reference to end screen
    public EndScenarioScreen endScreen;

    //Reference to Physiology
    Physiology phys;

    //String representing the selected object
    string selectedObject;

    //TextMeshPro component of the tutorial bar
    public TextMeshProUGUI text;

    //RectTransform component of the tutorial bar
    public RectTransform textDropDown;

    //RectTransform component of the text
    RectTransform textRect;

    //RectTransform component of the tutorial panel
    public RectTransform contentRect;

    //RectTransform component of the glow of the selected item
    public RectTransform glowRect;

    //Placeholder text
    string placeholderText;

    //Int for controlling flow of information within the tutorial
    int arrayStep = -1;

    //Boolean indicating whether the tutorial is checking the player's actions
    bool ready = true;

    //Int for a minor or critical error type
    int currentError = 0;

    //List for the mandatory items the player needs to use in the tutorial
    List<string> mandatoryItems = new List<string>();

    //Error popup message
    ErrorPopup errorPopup;

    //BlackScreen
    CanvasGroup blackScreen;

    //Reference to syringeApplied for the administered medication
    SyringeApplied syringeApplied;

    //RectTransform representing MedicationManager
    private RectTransform medicationManager;

    //Vial for MedAdminVial
    private MedAdminVial vial;

    //Vial for MedAdminSyringe
    private MedAdminSyringe syringe;

    //Reference to medAdmin for MedAdminWindow
    private MedAdminWindow medAdmin;

    //Array storing the various tutorial steps
    string[] tutorialArray =
    {
    "The <color=#E06538>Medications</color> menu consists of two components: <color=#E06538>Prepared Medications</color> and <color=#E06538>Other Medications</color>."
    + "\n\nIn ParamediSIM, any medication that must be prepared by drawing up the medication from a container such as an ampoule or vial is considered a <color=#E06538>Prepared Medication</color>."
    + "\n\nAny medication that is a preload medication or is otherwise immediately available for administration is found under the <color=#E06538>Other Medications</color> component."
    + "\n\nSelect <color=#E06538>Dextrose 4mg Tablet</color> from <color=#E06538>Medications</color> and click the patient's mouth.",

    "Well done, you have administered an oral medication.  Let's try administering an IM medication.  We will need to expose a suitable injection site."
    + "\n\nUse the <color=#E06538>Trauma Shears</color> from the <color=#E06538>Assessment</color> menu to remove the patient's clothing.",

    "Great, now return to the <color=#E06538>Medications</color> menu.",

    "<color=#E06538>Glucagon 1mg/1mL</color> is an intramuscular medication that is listed under the <color=#E06538>Other Medications</color> component of the <color=#E06538>Medications</color> menu."
    + "\n\nSelect the <color=#E06538>Glucagon 1mg/1mL</color> item now.",

    "Available intramuscular injection sites are now shown.\n\nWith <color=#E06538>Glucagon 1mg/1mL</color> selected, click on an available injection site.",

    "Now click and drag the plunger of the syringe to administer the full dose of the the medication.",

    "Well done.  Since this syringe is now empty, it can be discarded.\n\nClick the <color=#E06538>Discard Syringe</color> button under the displayed <color=#E06538>Medcation Administration</color> menu.",

    "For the next step in this tutorial, we will administer an IV Push medication.\n\nNavigate to the <color=#E06538>IV/IO</color> menu.",

    "Initiate a <color=#E06538>Saline Lock</color> by selecting the <color=#E06538>IV</color> item and clicking an available site.",

    "Great work.  Medications can be administered directly through a <color=#E06538>Saline Lock</color>.\n\nFrom the <color=#E06538>Medications</color> menu, select the <color=#E06538>Epinephrine 1:10,000</color> item.",

    "Since this medication is administered via IV Push, only available IV sites are highlighted.\n\nClick on the <color=#E06538>Saline Lock</color> that you initiated earlier.",

    "Use your mouse to drag the plunger and administer the full contents of the medication.",

    "Click the <color=#E06538>Discard Syringe</color> button under the dispalyed <color=#E06538>Medication Administration</color> menu.",

    "Good work.\n\nReturn to the <color=#E06538>IV/IO</color> menu for the next step.",

    "Add a bag of <color=#E06538>Normal Saline 1000mL</color> to the <color=#E06538>Saline Lock</color> that was initiated earlier.",

    "Now return to the <color=#E06538>Medications</color> menu.",

    "So far, we have learned how to use oral and preload medications.  We will now learn how to draw up specific concentrations of a desired medication using the <color=#E06538>Medication Manager</color>.\n\nClick the <color=#E06538>Medication Manager</color> button at the top of the <color=#E06538>Medications</color> menu.",

    "The <color=#E06538>Medication Manager</color> allows you to prepare medications that are contained in a vial or ampoule.  This allows you to prepare a desired dosage of medication and provides the option of diluting the medication to reach the desired concentration if required."
    + "\n\nLet's try preparing an injection of normal saline using the <color=#E06538>Choose Medication</color> dropdown."
    + "\n\nSelect <color=#E06538>Normal Saline 10mL</color> then click <color=#E06538>Add Selected Medication</color>.",

    "Click on the lid of the normal saline vial to remove it.",

    "Now add an appropriately sized syringe from the <color=#E06538>Choose Syringe</color> dropdown.\n\nSelect a <color=#E06538>12mL Syringe</color> and click <color=#E06538>Add Selected Syringe</color>",

    "Let's practice by drawing up 6mL of normal saline from the vial.  Since you are withdrawing medication from a vial, you will first need to draw up an equivalent amount of air to the amount of fluid that you plan to withdraw from the vial.\n\nYou may need to minimize this popup to see the syringe."
    + "\n\nPull the plunger of the syringe back until the syringe contains 6mL of air.",

    "Now drag the syringe so that the needle enters the vial of normal saline.",

    "Good, the needle is now inserted into the vial.\n\nPush the 6mL volume of air into the vial and then withdraw 6mL of normal saline.",

    "Now click the barrel of the syringe and drag the syringe out of the vial.",

    "In the event that you withdrew too much medication, you can waste some of the medication by pushing the plunger in.\n\nPush the plunger in until there is 5mL of solution in the syringe.",

    "You should now have 5mL of solution remaining in the syringe.  Once you have prepared a medication, you should label it appropriately."
    + "\n\nIf you scroll down the <color=#E06538>Medication Manager</color> menu, you will see the <color=#E06538>Add Medication Label</color> button.  Clicking this button will allow you to type a medication label to be placed onto the syringe."
    + "\n\nCreate an appropriate label for this medication.",

    "Your medication is now ready.\n\nClick the syringe and drag it to the <color=#E06538>Add To Prepared Medications</color> window with the text <color=#E06538>Drop Here</color>.",

    "The syringe that you just prepared is now located at the bottom of the <color=#E06538>Medication Manager</color> menu under the heading <color=#E06538>Prepared Medications</color> with the label that you created."
    + "\n\nClicking the button representing your syringe will bring it back onto the screen and allow you to discard the syringe or add/remove from its contents."
    + "\n\nTo continue the tutorial, close the <color=#E06538>Medication Manager</color> by clicking the <color=#E06538>X</color>.",

    "The syringe that you just prepared is now shown under the <color=#E06538>Prepared Medications</color> component of the <color=#E06538>Medications</color> menu.\n\nClick your prepared syringe to select it.",

    "All available locations for administration are now highlighted in green.  The syringe will automatically switch to the appropriate needle or needleless luer lock based on the location selected.\n\nFor this example, we will add this medication to the IV Infusion that was started earlier."
    + "\n\nClick on the <color=#E06538>IV Bag</color> that is attached to the patient.",

    "Click and drag the plunger to administer 2mL of its contents into the IV Bag.",

    "To retain this syringe for future use, press <color=#E06538>X</color> to close the <color=#E06538>Medication Administration</color> window.",

    "This syringe will now remain in the <color=#E06538>Prepared Medications</color> component under the <color=#E06538>Medications</color> menu.  It can be accessed from this location to administer the remaining medication.\n\nDeselect the currently selected syringe to continue.",

    "This concludes the Medications tutorial.\n\nNavigate to the <color=#E06538>Other</color> menu and click <color=#E06538>End Scenario</color> to conclude this tutorial.",

    "Tutorial Completed.  Click <color=#E06538>Return To Main Menu</color> to end the tutorial.",

    };

    /// <summary>
    /// Awake caches scene references. Start runs after every Awake in the scene, so the phys
    /// reference set here is ready when Start reads its end screen.
    /// </summary>
    private void Awake()
    {
        // PatientParts.patient must already be assigned when this Awake runs. Almost every step
        // reads selectedObject, objectClicked, activeObject, appliedItems, intShirt or intPants
        // from this Physiology.
        phys = PatientParts.patient.GetComponent<Physiology>();

        // GetComponentInParent searches this GameObject first and then its parents, so one
        // AudioSource can be shared by the whole bar.
        audioSource = GetComponentInParent<AudioSource>();

        normalArrow = transform.Find("Arrow Button").gameObject;

        // The expand arrow starts hidden; Expand shows it and hides the flipped arrow, and
        // Collapse does the reverse, so after either coroutine starts exactly one arrow is
        // visible.
        normalArrow.SetActive(false);

        flippedArrow = transform.Find("Flipped Arrow Button").gameObject;

        // The sounds are copied from the TutorialBar component on the same object, which
        // overwrites whatever was assigned to the public clip fields in the Inspector.
        TutorialBar tutorialBar = GetComponent<TutorialBar>();

        clip_Success = tutorialBar.clip_Success;

        clip_Failure = tutorialBar.clip_Failure;

        clip_scroll = tutorialBar.clip_scroll;

        GameObject canvas = GameObject.Find("Canvas");

        // The first ErrorPopup found under the Canvas; only CriticalError uses it.
        errorPopup = canvas.GetComponentInChildren<ErrorPopup>();

        // The CanvasGroup that CriticalError dims and sets to block raycasts while the failure
        // popup is shown.
        blackScreen = GameObject.Find("Black Screen").GetComponent<CanvasGroup>();

        // This window supplies currentMed, currentSyringe and slotSyringes, which steps 17 to 30
        // read to follow the Medication Manager work.
        medAdmin = FindObjectOfType<MedAdminWindow>().GetComponent<MedAdminWindow>();

        // The steps read this transform's localScale, treating (1,1,1) as the Medication Manager
        // being shown and Vector3.zero as it being closed. Vector3 equality only tolerates tiny
        // float differences, so a scale between the two matches neither test.
        medicationManager = medAdmin.GetComponent<RectTransform>();
    }

    //Method that is called when the user fails to follow the tutorial
    private void CriticalError()
    {
        // Clearing ready stops Update from evaluating any step, so no further Correct or Incorrect
        // is queued behind the failure popup.
        ready = false;

        // Half-dims the scene behind the popup.
        blackScreen.alpha = .5f;
        
        // With blocksRaycasts on, the black screen's graphics take pointer raycasts.
        blackScreen.blocksRaycasts = true;

        errorPopup.Initialize(null, "Tutorial Failed", "You have failed to follow the tutorial instructions and must now restart the tutorial.", "Restart");

        // A new listener is added on each call, and pressing the right button reloads the scene.
        errorPopup.rightButton.onClick.AddListener(() =>
        {
            RestartTutorial();
        });

        // Opens the popup once its text and button are set.
        errorPopup.GetComponent<PopUp>().Expand();
    }

    //Method that restarts the tutorial
    public void RestartTutorial()
    {
        // Reloading the active scene by name recreates this component and the objects it polls, so
        // arrayStep, currentError, mandatoryItems and the cached vial and syringes all start over.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Start gathers the UI references, shows the welcome text and starts the two coroutines; it
    /// relies on phys from Awake.
    /// </summary>
    void Start()
    {
        // Nearly every step reads dropDown.currentWindow.name to learn which menu is open, so a
        // window must be set whenever a step reads it.
        dropDown = transform.parent.GetComponentInChildren<Dropdown>();

        // Step 33 finishes the tutorial when this end screen's GameObject becomes active.
        endScreen = phys.endScenarioScreen;

        // The first TextMeshProUGUI under the bar; UpdateMessage and UpdateMessageIncorrect write
        // into it.
        text = GetComponentInChildren<TextMeshProUGUI>();

        textDropDown = transform.Find("TutorialDropDown").gameObject.GetComponent<RectTransform>();

        contentRect = transform.Find("TutorialContent").gameObject.GetComponent<RectTransform>();

        // The glow is the first child of the drop-down panel; Expand and Collapse resize it to
        // match the panel.
        glowRect = textDropDown.transform.GetChild(0).gameObject.GetComponent<RectTransform>();

        textBarAnimator = GetComponent<Animator>();

        // This welcome text belongs to arrayStep -1; tutorialArray[0] appears only after the first
        // Correct, when UpdateMessage raises arrayStep to 0.
        text.text = "Welcome to the Medications tutorial." +
            "\n\nParamediSIM uses a flexible and versatile system that allows users to administer medications as they choose.  Medication administration routes include Intramuscular, IV Push, IV Infusion, Oral, Sublingual, and Inhalation." +
            "\n\nTo begin, navigate to the <color=#E06538>Medications</color> menu.";

        // textRect has to be assigned before Expand starts on the next line, because Expand sizes
        // the panel from the text's height.
        textRect = text.gameObject.GetComponent<RectTransform>();

        // Expand(false) opens the bar at start without playing the Text In animation.
        StartCoroutine(Expand(false));

        // This coroutine runs for as long as the object lives, but its list stays empty until step
        // 8 adds an IV site, so it cannot fail earlier.
        StartCoroutine(CheckMandatoryItems());
    }

    //Method called when the cursor moves away from the text bar
    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            if (eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(this.transform))
            {
                return;
            }
        }
    }

    //Expands the textbar and displays the text
    IEnumerator Expand(bool textIn)
    {
        // ArrowButton reads this flag to decide whether a click collapses or expands.
        textBarOpen = true;

        normalArrow.SetActive(true);

        flippedArrow.SetActive(false);

        // Elapsed time drives a 0.2 second resize.
        float elapsedTime = 0;

        while (elapsedTime <= 0.2f)
        {
            elapsedTime += Time.deltaTime;

            // Each frame lerps from the current height toward the text height plus 40. The loop
            // exits only after elapsedTime passes 0.2, so the last pass uses t above 1, which Lerp
            // clamps to 1, and the panel always ends exactly on the target. Example: text 200 high
            // gives a panel 240 high.
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, textRect.sizeDelta.y + 40), elapsedTime / 0.2f);

            // The content rect follows the panel minus 35, using the panel height already updated
            // this frame, so in the example above it ends at 205.
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, textDropDown.sizeDelta.y - 35), elapsedTime / 0.2f);

            yield return null;
        }

        // The glow is set once the resize finishes: twice the panel height plus 40, so a 240 panel
        // gives a 1295 by 520 glow.
        glowRect.sizeDelta = new Vector2(1295, textDropDown.sizeDelta.y * 2 + 40);

        if (textIn == true)
        {
            // Text In only plays when a new message was written, which is the call from
            // UpdateMessage or UpdateMessageIncorrect.
            textBarAnimator.Play("Text In");
        }
    }

    //Collapses the text bar to hide the text
    IEnumerator Collapse()
    {
        textBarOpen = false;

        normalArrow.SetActive(false);

        flippedArrow.SetActive(true);

        float elapsedTime = 0;

        while (elapsedTime <= 0.2f)
        {
            elapsedTime += Time.deltaTime;

            // Collapsing shrinks the panel to a fixed 60, whatever the text height.
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, 60), elapsedTime / 0.2f);

            // The content rect shrinks to a fixed 30 alongside the panel.
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, 30), elapsedTime / 0.2f);

            yield return null;
        }

        // The collapsed glow uses a fixed 1295 by 120 size.
        glowRect.sizeDelta = new Vector2(1295, 120);
    }

    //When you click on the box at the bottom open/closes the textbar
    public void ArrowButton()
    {
        // The scroll sound plays on every click, both when opening and when closing.
        audioSource.PlayOneShot(clip_scroll);

        // Branches on textBarOpen, which the coroutine it starts flips straight away.
        if (textBarOpen == true)
        {
            StartCoroutine(Collapse());
        }
        else
        {
            StartCoroutine(Expand(false));
        }
    }

    //Next text that plays after a delay and either a sucess or fail animation
    IEnumerator NextText(bool successful)
    {
        // Feedback comes half a second after the action was detected.
        yield return new WaitForSeconds(.5f);

        if (successful == true)
        {
            // Plays the success animation; the next instruction appears only when UpdateMessage
            // runs.
            textBarAnimator.Play("Correct");

            audioSource.PlayOneShot(clip_Success);
        }
        else
        {
            // Plays the failure animation; the corrective text appears only when
            // UpdateMessageIncorrect runs.
            textBarAnimator.Play("Incorrect");

            audioSource.PlayOneShot(clip_Failure);
        }
    }

    //Method that plays correct animation and bool
    private void Correct()
    {
        // Clearing the error code gives every new or repeated step a clean start; this is also why
        // a recovery that does arrayStep-- then Correct re-enters the same step with currentError
        // 0.
        currentError = 0;

        // Polling pauses until UpdateMessage sets ready again; without this, Update would call
        // Correct on every frame while the step's condition still held.
        ready = false;

        StartCoroutine(NextText(true));
    }

    //Method that plays incorrect animation and bool
    private void Incorrect()
    {
        // Unlike Correct, ready stays true, so Update keeps polling. The caller has already
        // changed currentError, so the same error branch does not fire again on the next frame.
        StartCoroutine(NextText(false));
    }

    //Updates tbe text
    public void UpdateMessage()
    {
        // Incrementing before indexing makes the first call move from the welcome step -1 to
        // tutorialArray[0]. The array has 35 entries, 0 to 34; step 33's Correct leads to 34, the
        // closing message, which has no Update branch, so nothing moves on after it.
        arrayStep = arrayStep + 1;

        text.text = tutorialArray[arrayStep];

        // Resumes polling for the step whose text was just shown.
        ready = true;

        // Re-expands the bar around the new text and plays Text In.
        StartCoroutine(Expand(true));
    }

    //Updates the text to the placeholder text
    public void UpdateMessageIncorrect()
    {
        // arrayStep is left unchanged here, so when an error branch has already decremented it,
        // the earlier step's checks run under this corrective message until that step passes and
        // UpdateMessage moves forward again.
        text.text = placeholderText;

        ready = true;

        StartCoroutine(Expand(true));
    }

    //Coorutine that checks if the required items are still in use by the tutorial
    IEnumerator CheckMandatoryItems()
    {
        // Checks every five seconds that each IV site added at step 8 is still a key in
        // phys.appliedItems.
        while (true)
        {
            yield return new WaitForSeconds(5);

            // The loop has no yield inside except the yield break, so it finishes within one frame
            // and Update cannot add to the list while it is being enumerated.
            foreach (string item in mandatoryItems)
            {
                CheckMandatoryItems();

                // A missing key means the required IV site is no longer applied, which ends the
                // tutorial.
                if (!phys.appliedItems.ContainsKey(item))
                {
                    CriticalError();
                    // Stops the coroutine so the failure is raised only once.
                    yield break;
                }
            }
        }
    }

    //Update function that checks whether the player has followed the tutorial instructions to proceed
    void Update()
    {
        // When ready is false, such as after Correct or CriticalError, the step checks are skipped
        // entirely.
        if (ready == true)
        {
            if (phys.selectedObject != null)
            {
                // selectedObject keeps the last non-null selection, so after a deselect it still
                // holds the old item. Branches that test selectedObject see this remembered value,
                // while branches that test phys.selectedObject see the live one, which may be
                // null.
                selectedObject = phys.selectedObject;
            }

            if (arrayStep == -1)
            {
                // Step -1 passes as soon as the Medications menu is open.
                if (dropDown.currentWindow.name == "Medications")
                {
                    Correct();
                }
            }

            else if (arrayStep == 0)
            {
                // && binds tighter than ||: this passes when the remembered selection is the
                // dextrose tablets and the clicked object is named either "male_mouth" or "Mouth".
                if (selectedObject == "dextabs" && phys.objectClicked != null && phys.objectClicked.name == "male_mouth" || selectedObject == "dextabs" && phys.objectClicked != null && phys.objectClicked.name == "Mouth")
                {
                    Correct();
                }

                else if (currentError == 0 && dropDown.currentWindow.name != "Medications")
                {
                    // Error code 1 marks a wrong menu, so the wrong-menu message is queued only
                    // once.
                    currentError = 1;

                    placeholderText = "You have selected an incorrect menu." +
                        "\n\nReturn to the <color=#E06538>Medications</color> menu.";

                    Incorrect();
                }

                else if (currentError == 1 && dropDown.currentWindow.name == "Medications")
                {
                    // Stepping back then calling Correct re-shows the same step. Here arrayStep
                    // goes from 0 to -1, Correct queues feedback, and UpdateMessage then raises it
                    // to 0 and shows tutorialArray[0] again with currentError cleared.
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && phys.selectedObject != null && selectedObject != "dextabs")
                {
                    // Fires only when something is actually selected now, but compares the
                    // remembered selection, so picking any item other than the tablets sets error
                    // 2.
                    currentError = 2;

                    placeholderText = "Select the <color=#E06538>Dextrose 4mg Tablet</color> item from the <color=#E06538>Medications</color> menu.";;

                    Incorrect();
                }

                else if (currentError == 2 && phys.selectedObject != null && selectedObject == "dextabs")
                {
                    // Selecting the tablets clears error 2 and re-shows the step's instruction.
                    arrayStep--;

                    Correct();
                }
            }

            else if (arrayStep == 1)
            {
                // Cutting either the shirt or the pants, shown by -1 in either field, is enough.
                if (phys.intShirt == -1 || phys.intPants == -1)
                {
                    Correct();
                }
            }

            else if (arrayStep == 2)
            {
                if (dropDown.currentWindow.name == "Medications")
                {
                    Correct();
                }
            }

            else if (arrayStep == 3)
            {
                if (phys.selectedObject == "glucagon")
                {
                    // Uses the live selection, so glucagon must still be selected at the moment of
                    // the check.
                    Correct();

                    // Clearing the last click means step 4's injection-site test needs a fresh
                    // click after glucagon is picked.
                    phys.objectClicked = null;
                }

                else if (currentError == 0 && dropDown.currentWindow.name != "Medications")
                {
                    // Same wrong-menu handling as step 0: error 1 now, then a re-show once
                    // Medications is open again.
                    currentError = 1;

                    placeholderText = "You have selected an incorrect menu." +
                        "\n\nReturn to the <color=#E06538>Medications</color> menu.";

                    Incorrect();
                }

                else if (currentError == 1 && dropDown.currentWindow.name == "Medications")
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && selectedObject != "traumashears" && currentError == 0 && selectedObject != "traumashears2")
                {
                    // The remembered selection still holds the trauma shears from step 1 until
                    // something else is picked, so both shear names are tolerated. Any other item
                    // sets error 2, and selecting glucagon, the first branch, is also the way out
                    // of it.
                    currentError = 2;

                    placeholderText = "Select the <color=#E06538>Glucagon 1mg/1mL</color> item from the <color=#E06538>Medications</color> menu.";

                    Incorrect();
                }
            }

            else if (arrayStep == 4)
            {
                if (currentError == 3 && dropDown.currentWindow.name != "Medication Administration")
                {
                    arrayStep--;

                    Correct();
                    
                }               

                else if (currentError == 0 && phys.selectedObject != "glucagon" && phys.selectedObject != "syringeApplied")
                {
                    // Both glucagon and "syringeApplied" count as valid selections while the
                    // player picks a site; anything else, including no selection, raises error 2.
                    currentError = 2;

                    placeholderText = "Select the <color=#E06538>Glucagon 1mg/1mL</color> item from the <color=#E06538>Medications</color> menu.";

                    Incorrect();
                }

                else if (currentError == 2 && phys.selectedObject == "glucagon")
                {
                    // Re-selecting glucagon clears error 2 and re-shows the site instruction.
                    arrayStep--;

                    Correct();
                }

                else if (phys.objectClicked != null && (phys.objectClicked.name == "male_shoulder_left" || phys.objectClicked.name == "male_shoulder_right" || phys.objectClicked.name == "male_leg_upper_left" || phys.objectClicked.name == "male_leg_upper_right") && dropDown.currentWindow.name == "Medication Administration")
                {
                    // One of the four intramuscular site names, clicked with the Medication
                    // Administration window open, passes. The SyringeApplied on phys.activeObject
                    // is cached so step 5 can watch its volume.
                    syringeApplied = phys.activeObject.GetComponent<SyringeApplied>();

                    Correct();
                    
                }
            }

            else if (arrayStep == 5)
            {
                 if (dropDown.currentWindow.name != "Medication Administration")
                {
                    // Leaving the window discards the cached click and syringe, so the next site
                    // click has to come through step 4 again and caches a fresh SyringeApplied.
                    phys.objectClicked = null;

                    syringeApplied = null;

                    placeholderText = "Return to the <color=#E06538>Medication Administration</color> window." +
                        "\n\nClick on an available IM injection site.";

                    // Stepping back with Incorrect, unlike with Correct, really runs the earlier
                    // step: step 4's checks now apply under this corrective message, and passing
                    // them moves straight on to step 5.
                    arrayStep--;

                    Incorrect();
                }

                else if (syringeApplied != null && syringeApplied.fluidVolume < 0.1f)
                {
                    // Below 0.1 counts as the full dose pushed, so the syringe is treated as
                    // empty.
                    Correct();
                }

                else if (dropDown.currentWindow.name == "Medication Administration" && syringeApplied == null)
                {
                    // With the window open but no cached syringe, the step cannot be checked and
                    // the tutorial fails.
                    CriticalError();
                }
            }

            else if (arrayStep == 6)
            {
                // No live selection means the syringe was discarded; this test comes first, so a
                // deselect always passes whatever error is pending.
                if (phys.selectedObject == null)
                {
                    Correct();
                }

                else if (currentError == 0 && dropDown.currentWindow.name != "Medication Administration" && phys.selectedObject == "glucagon")
                {
                    // Leaving the window while glucagon is still selected is recoverable: error 1,
                    // then a re-show once the window is open again.
                    placeholderText = "Return to the <color=#E06538>Medication Administration</color> window." +
                        "\n\nClick on an available IM injection site.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && dropDown.currentWindow.name == "Medication Administration")
                {
                    arrayStep--;

                    Correct();
                }

                else if (dropDown.currentWindow.name != "Medication Administration" && phys.selectedObject != "glucagon")
                {
                    // Leaving the window with anything other than glucagon still selected fails
                    // the tutorial.
                    CriticalError();
                }
            }

            else if (arrayStep == 7)
            {
                // Step 7 passes as soon as the IV/IO menu is open.
                if (dropDown.currentWindow.name == "IV/IO")
                {
                    Correct();
                }
            }

            else if (arrayStep == 8)
            {
                // Needs both the remembered IV catheter selection and a click; only the five named
                // sites pass, and any other click is ignored, with no error raised.
                if (selectedObject == "iv_cathlon" && phys.objectClicked != null)
                {
                    if (phys.objectClicked.name == "male_arm_lower_left")
                    {
                        Correct();
                        // Each site adds the appliedItems key that CheckMandatoryItems will look
                        // for from now on. Correct pauses polling at once, so only one site is
                        // added per pass.
                        mandatoryItems.Add("iv_forearm_left");
                    }
                    else if (phys.objectClicked.name == "male_arm_lower_right")
                    {
                        Correct();
                        mandatoryItems.Add("iv_forearm_right");
                    }
                    else if (phys.objectClicked.name == "male_foot_left")
                    {
                        Correct();
                        mandatoryItems.Add("iv_foot_left");
                    }
                    else if (phys.objectClicked.name == "male_foot_right")
                    {
                        Correct();
                        mandatoryItems.Add("iv_foot_right");
                    }
                    else if (phys.objectClicked.name == "male_neck")
                    {
                        Correct();
                        mandatoryItems.Add("iv_xj");
                    }
                }

                else
                {
                    // Only reached when the catheter and click condition above fails; being in the
                    // wrong menu then raises error 1.
                    if (currentError == 0 && dropDown.currentWindow.name != "IV/IO")
                    {
                        currentError = 1;

                        placeholderText = "You have selected an incorrect menu." +
                        "\n\nReturn to the <color=#E06538>IV/IO</color> menu.";

                        Incorrect();
                    }

                    else if (currentError == 1 && dropDown.currentWindow.name == "IV/IO")
                    {
                        arrayStep--;

                        Correct();
                    }
                }
            }

            else if (arrayStep == 9)
            {
                // Step 9 passes on a live selection of the epinephrine push dose.
                if (phys.selectedObject == "epipushdose")
                {
                    Correct();
                }

                else if (currentError == 0 && dropDown.currentWindow.name != "Medications" && dropDown.currentWindow.name != "IV/IO")
                {
                    // The IV/IO menu is tolerated as well as Medications, since the previous step
                    // ended there.
                    placeholderText = "Return to the <color=#E06538>Medications</color> menu.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && dropDown.currentWindow.name == "Medications")
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && phys.selectedObject != null && phys.selectedObject != "epipushdose" && phys.selectedObject != "iv_cathlon")
                {
                    // iv_cathlon, the item used in step 8, is tolerated too; any other selection
                    // raises error 2, and choosing epinephrine through the first branch clears it.
                    currentError = 2;

                    placeholderText = "You have selected an incorrect item." +
                        "\n\nSelect the <color=#E06538>Epinephrine 1:10,000</color> item from the <color=#E06538>Medications</color> menu.";

                    Incorrect();
                }
            }

            else if (arrayStep == 10)
            {
                if (dropDown.currentWindow.name == "Medication Administration" && selectedObject == "syringeApplied")
                {
                    // Caches the SyringeApplied pushed through the saline lock so step 11 can
                    // watch its volume.
                    syringeApplied = phys.activeObject.GetComponent<SyringeApplied>();

                    Correct();
                }

                else if (currentError == 0 && dropDown.currentWindow.name != "Medications" && dropDown.currentWindow.name != "Medication Administration")
                {
                    // Any window other than Medications or Medication Administration raises error
                    // 1, which clears once Medications is open again.
                    placeholderText = "Return to the <color=#E06538>Medications</color> menu.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && dropDown.currentWindow.name == "Medications")
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && phys.selectedObject != "epipushdose" && phys.selectedObject != "syringeApplied")
                {
                    // A live selection that is neither the epinephrine dose nor "syringeApplied",
                    // including no selection, raises error 2; re-selecting epinephrine clears it.
                    currentError = 2;

                    placeholderText = "You have selected an incorrect item." +
                        "\n\nSelect the <color=#E06538>Epinephrine 1:10,000</color> item from the <color=#E06538>Medications</color> menu.";

                    Incorrect();
                }

                else if (currentError == 2 && phys.selectedObject == "epipushdose")
                {
                    arrayStep--;

                    Correct();
                }
            }

            else if (arrayStep == 11)
            {
                // Same as step 5: leaving the window clears the cached click and syringe and steps
                // back so step 10's checks run again.
                if (dropDown.currentWindow.name != "Medication Administration")
                {
                    phys.objectClicked = null;

                    syringeApplied = null;

                    placeholderText = "Return to the <color=#E06538>Medication Administration</color> window." +
                        "\n\nClick on the <color=#E06538>Saline Lock</color>.";

                    arrayStep--;

                    Incorrect();
                }

                else if (syringeApplied != null && syringeApplied.fluidVolume < 0.1f)
                {
                    // Below 0.1 counts as the full epinephrine dose pushed.
                    Correct();
                }

                else if (dropDown.currentWindow.name == "Medication Administration" && phys.selectedObject != "syringeApplied" && phys.selectedObject != "epipushdose")
                {
                    // With the window open but a selection that is neither syringe name, the
                    // tutorial fails.
                    CriticalError();
                }
            }

            else if (arrayStep == 12)
            {
                // No live selection means the epinephrine syringe was discarded.
                if (phys.selectedObject == null)
                {
                    Correct();
                }

                else if (currentError == 0 && dropDown.currentWindow.name != "Medication Administration" && phys.selectedObject == "epipushdose")
                {
                    // Leaving the window with the dose still selected raises error 1; returning to
                    // the window with "syringeApplied" selected clears it.
                    currentError = 1;

                    placeholderText = "You have performed an incorrect action." +
                        "\n\nReturn to the <color=#E06538>Medication Administration</color> menu by clicking on the <color=#E06538>Saline Lock</color>.";

                    Incorrect();
                }

                else if (currentError == 1 && dropDown.currentWindow.name == "Medication Administration" && phys.selectedObject == "syringeApplied")
                {
                    arrayStep--;

                    Correct();
                }

                else if (dropDown.currentWindow.name != "Medications" && dropDown.currentWindow.name != "Medication Administration")
                {
                    // Any other menu, such as IV/IO, while something is still selected fails the
                    // tutorial, because the deselect test above comes first.
                    CriticalError();
                }
            }

            else if (arrayStep == 13)
            {
                if (dropDown.currentWindow.name == "IV/IO")
                {
                    // Clears the last click so a click left over from earlier steps cannot satisfy
                    // step 14's clicked-object tests.
                    phys.objectClicked = null;

                    Correct();
                }
            }

            else if (arrayStep == 14)
            {
                // Needs the remembered normal saline bag selection and a click on an object whose
                // name contains "Saline".
                if (selectedObject == "iv_saline" && phys.objectClicked != null && phys.objectClicked.name.Contains("Saline"))
                {
                    Correct();
                }

                else if (selectedObject != "iv_saline" && phys.objectClicked != null && phys.objectClicked.name.Contains("Saline"))
                {
                    // Clicking the saline object with any other item remembered fails the
                    // tutorial.
                    CriticalError();
                }

                else if (currentError == 0 && phys.selectedObject != null && phys.selectedObject != "iv_saline")
                {
                    // A wrong live selection raises error 1; selecting the saline bag clears it
                    // and re-shows the step.
                    currentError = 1;

                    placeholderText = "You have selected an incorrect item." +
                        "\n\nSelect the <color=#E06538>Normal Saline 1000mL</color> item from the <color=#E06538>Medications</color> menu.";

                    Incorrect();
                }

                else if (currentError == 1 && phys.selectedObject == "iv_saline")
                {
                    arrayStep--;

                    Correct();
                }
            }

            else if (arrayStep == 15)
            {
                if (dropDown.currentWindow.name == "Medications")
                {
                    Correct();
                }
            }

            else if (arrayStep == 16)
            {
                // A full scale on the window transform is taken as the Medication Manager being
                // opened.
                if (medicationManager.localScale == new Vector3(1, 1, 1))
                {
                    Correct();
                }

                else if(dropDown.currentWindow.name != "Medications")
                {
                    // Leaving the Medications menu before opening the manager fails the tutorial.
                    CriticalError();
                }
            }

            else if (arrayStep == 17)
            {
                // Instantiated objects get "(Clone)" appended to their names, so this matches the
                // normal saline vial that was added. It passes only while no syringe has been
                // added.
                if (medAdmin.currentMed !=null && medAdmin.currentMed.name == "Normal Saline(Clone)" && medAdmin.currentSyringe == null)
                {
                    // The vial is cached for steps 18 to 26, which read lastClicked and inVial
                    // from it.
                    vial = medAdmin.currentMed.GetComponent<MedAdminVial>();

                    Correct();
                }

                else if (currentError == 0 && medAdmin.currentMed != null && medAdmin.currentMed.name != "Normal Saline(Clone)")
                {
                    // A different medication raises error 2; once it is discarded and currentMed
                    // is null, the next branch re-shows the step.
                    placeholderText = "You have added the incorrect medication.  Click <color=#E06538>Discard Current Medication</color>.";

                    currentError = 2;

                    Incorrect();
                }

                else if (currentError == 2 && medAdmin.currentMed == null)
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && medAdmin.currentSyringe != null)
                {
                    // Adding a syringe this early raises error 3; discarding it clears the error.
                    placeholderText = "Do not add a syringe at this time.  Click <color=#E06538>Discard Current Syringe</color>.";

                    currentError = 3;

                    Incorrect();
                }

                else if (currentError == 3 && medAdmin.currentSyringe == null)
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(1, 1, 1))
                {
                    // Error 1 covers the manager being closed; reopening it to full scale clears
                    // the error.
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && medicationManager.localScale == new Vector3(1, 1, 1))
                {
                    arrayStep--;

                    Correct();
                }
            }

            else if (arrayStep == 18)
            {
                // If the vial is gone, the step drops back to 17 under this message, and step 17's
                // first branch re-caches the vial when normal saline is added again.
                if (medAdmin.currentMed == null)
                {
                    placeholderText = "From the <color=#E06538>Choose Medication</color> dropdown, choose <color=#E06538>Normal Saline 10mL</color> then click <color=#E06538>Add Medication</color>.";

                    arrayStep--;

                    Incorrect();
                }

                else if (currentError == 0 && medAdmin.currentSyringe != null)
                {
                    placeholderText = "Do not add a syringe at this time.  Click <color=#E06538>Discard Current Syringe</color>.";

                    currentError = 3;

                    Incorrect();
                }

                else if (currentError == 3 && medAdmin.currentSyringe == null)
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(1, 1, 1))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && medicationManager.localScale == new Vector3(1, 1, 1))
                {
                    arrayStep--;

                    Correct();
                }

                else if (vial.lastClicked == "Lid" && medAdmin.currentSyringe == null)
                {
                    // Passes once the cached vial reports its lid as the last part clicked, as
                    // long as there is still no syringe. This test is last, so any pending error
                    // has to clear first.
                    Correct();
                }
            }

            else if (arrayStep == 19)
            {
                // Same vial-removed handling as step 18.
                if (medAdmin.currentMed == null)
                {
                    placeholderText = "From the <color=#E06538>Choose Medication</color> dropdown, choose <color=#E06538>Normal Saline 10mL</color> then click <color=#E06538>Add Medication</color>.";

                    arrayStep--;

                    Incorrect();
                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(1, 1, 1))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && medicationManager.localScale == new Vector3(1, 1, 1))
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && medAdmin.currentSyringe != null && medAdmin.currentSyringe.name != "12mL Syringe(Clone)")
                {
                    // A syringe other than the 12 mL one raises error 2; discarding it clears the
                    // error.
                    placeholderText = "You have selected the incorrect syringe.  Click <color=#E06538>Discard Current Syringe</color>.";

                    currentError = 2;

                    Incorrect();
                }

                else if (currentError == 2 && medAdmin.currentSyringe == null)
                {
                    arrayStep--;

                    Correct();
                }

                else if (medAdmin.currentSyringe != null && medAdmin.currentSyringe.name == "12mL Syringe(Clone)")
                {
                    // The 12 mL syringe's MedAdminSyringe is cached for the air and fluid checks
                    // in steps 20 to 26.
                    syringe = medAdmin.currentSyringe.GetComponent<MedAdminSyringe>();

                    Correct();
                }
            }

            else if (arrayStep == 20)
            {
                // More than 5.7 counts as the 6 mL of air; for example 5.8 passes and 5.7 does
                // not. There is no upper bound here, since step 21 catches 6.5 or more.
                if (syringe.airVolume > 5.7f)
                {
                    Correct();
                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(1, 1, 1))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && medicationManager.localScale == new Vector3(1, 1, 1))
                {
                    arrayStep--;

                    Correct();
                }

                else if (medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count == 0)
                {
                    // No current syringe and nothing in the prepared slots means the syringe was
                    // discarded, which fails the tutorial.
                    CriticalError();
                }

                else if (currentError == 0 && medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count >= 1)
                {
                    // No current syringe but at least one prepared slot is read as the syringe
                    // having been moved to Prepared Medications; this raises error 3.
                    placeholderText = "Do not add syringes to <color=#E06538>Prepared Medications</color> at this time." +
                        "\n\nScroll to and click the syringe under <color=#E06538>Prepared Medications</color> to continue.";

                    currentError = 3;

                    Incorrect();
                }

                else if (currentError == 3 && medAdmin.currentSyringe != null && medAdmin.slotSyringes.Count == 0)
                {
                    // Bringing the syringe back from the slots re-caches its MedAdminSyringe so
                    // later checks read the object now on the bench.
                    syringe = medAdmin.currentSyringe.GetComponent<MedAdminSyringe>();

                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && vial.inVial == true)
                {
                    // Inserting the needle before the air is drawn raises error 2; withdrawing it
                    // clears the error.
                    placeholderText = "Remove the syringe from the vial.";

                    currentError = 2;

                    Incorrect();
                }

                else if (currentError == 2 && vial.inVial == false)
                {
                    arrayStep--;

                    Correct();
                }

                else if (medAdmin.currentMed == null)
                {
                    // Discarding the vial at this point fails the tutorial.
                    CriticalError();
                }
            }

            else if (arrayStep == 21)
            {
                // Inserting the needle passes at once; the air limits below are enforced only
                // while the needle is still outside the vial.
                if (vial.inVial == true)
                {
                    Correct();
                }

                else if (medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count == 0)
                {
                    CriticalError();
                }

                else if (medAdmin.currentMed == null)
                {
                    CriticalError();
                }

                else if (currentError == 0 && medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count >= 1)
                {
                    placeholderText = "Do not add syringes to <color=#E06538>Prepared Medications</color> at this time." +
                        "\n\nScroll the menu down and click the syringe under <color=#E06538>Prepared Medications</color> to continue.";

                    currentError = 3;

                    Incorrect();
                }

                else if (currentError == 3 && medAdmin.currentSyringe != null && medAdmin.slotSyringes.Count == 0)
                {
                    syringe = medAdmin.currentSyringe.GetComponent<MedAdminSyringe>();

                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(1, 1, 1))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && medicationManager.localScale == new Vector3(1, 1, 1))
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && syringe.airVolume >= 6.5f)
                {
                    // Example: with 7 mL of air and the needle outside, error 4 is raised. Pushing
                    // down to 6.4 steps arrayStep back to 20 and calls Correct, so UpdateMessage
                    // shows step 21's instruction again with the error cleared.
                    placeholderText = "You have drawn up too much air into the syringe." +
                        "\n\nPush the plunger inward until the syringe contains only 6mL of air.";

                    currentError = 4;

                    Incorrect();
                }

                else if (currentError == 4 && syringe.airVolume < 6.5f)
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && syringe.airVolume <= 5.7f)
                {
                    // At 5.7 or less, error 5 is raised and asks for more air; going above 5.7
                    // clears it.
                    placeholderText = "There is now too little air in the sryinge." +
                        "\n\n Pull the plunger back until it contains 6mL of air.";

                    currentError = 5;

                    Incorrect();
                }

                else if (currentError == 5 && syringe.airVolume > 5.7f)
                {
                    arrayStep--;

                    Correct();
                }
            }

            else if (arrayStep == 22)
            {
                // As in step 20, a discarded syringe or a discarded vial fails the tutorial.
                if (medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count == 0)
                {
                    CriticalError();
                }

                else if (medAdmin.currentMed == null)
                {
                    CriticalError();
                }

                else if (currentError == 0 && vial.inVial == false)
                {
                    // Pulling the needle out during this step raises error 4; reinserting it
                    // clears the error.
                    placeholderText = "Do not remove the syringe from the vial." +
                        "\n\nInsert the needle of the syringe back into the vial.";

                    currentError = 4;

                    Incorrect();
                }

                else if (currentError == 4 && vial.inVial == true)
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count >= 1)
                {
                    placeholderText = "Do not add syringes to <color=#E06538>Prepared Medications</color> at this time." +
                        "\n\nScroll the menu down and click the syringe under <color=#E06538>Prepared Medications</color> to continue.";

                    currentError = 3;

                    Incorrect();
                }

                else if (currentError == 3 && medAdmin.currentSyringe != null && medAdmin.slotSyringes.Count == 0)
                {
                    syringe = medAdmin.currentSyringe.GetComponent<MedAdminSyringe>();

                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && syringe.airVolume > 0.1f && syringe.fluidVolume > 0.1f)
                {
                    // Both air and fluid above 0.1 means fluid was drawn before all the air was
                    // pushed into the vial; error 2 then waits until the air is at 0.1 or less.
                    placeholderText = "Before drawing back on the plunger, push the air from the syringe into the medication vial." +
                        "\n\nPush all the air out of the syringe and draw up 6mL of Normal Saline from the vial.";

                    currentError = 2;

                    Incorrect();

                }

                else if (currentError == 2 && syringe.airVolume <= 0.1f)
                {
                    arrayStep--;

                    Correct();
                }

                else if (syringe.fluidVolume > 5.7f && syringe.airVolume < 0.1f)
                {
                    // Passes with more than 5.7 of fluid and practically no air; this comes after
                    // the error-2 test, so drawing fluid with air still inside raises the error
                    // first.
                    Correct();
                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(1, 1, 1))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && medicationManager.localScale == new Vector3(1, 1, 1))
                {
                    arrayStep--;

                    Correct();
                }
            }

            else if (arrayStep == 23)
            {
                // Unlike steps 20 to 22, a missing current syringe fails the tutorial here even if
                // it went to the prepared slots.
                if (medAdmin.currentSyringe == null)
                {
                    CriticalError();
                }

                else if (medAdmin.currentMed == null)
                {
                    CriticalError();
                }

                else if (currentError == 0 && syringe.fluidVolume >= 6.5f)
                {
                    // 6.5 or more of fluid raises error 2; pushing it below 6.5 re-shows the step.
                    placeholderText = "You have drawn up too much medication." +
                        "\n\nPush the plunger inward so that the syringe contains 6mL of Normal Saline.";

                    currentError = 2;

                    Incorrect();
                }

                else if (currentError == 2 && syringe.fluidVolume < 6.5f)
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && syringe.fluidVolume <= 5.7f)
                {
                    // 5.7 or less raises error 3; drawing more than 5.7 re-shows the step.
                    placeholderText = "The syringe does not contain enough medication." +
                        "\n\nPull the plunger back so that the syringe contains 6mL of Normal Saline.";

                    currentError = 3;

                    Incorrect();
                }

                else if (currentError == 3 && syringe.fluidVolume > 5.7f)
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(1, 1, 1))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && medicationManager.localScale == new Vector3(1, 1, 1))
                {
                    arrayStep--;

                    Correct();
                }

                else if (vial.inVial == false && currentError == 0)
                {
                    // With no pending error, the volume window above (between 5.7 and 6.5) and the
                    // manager open, withdrawing the needle passes.
                    Correct();
                }

                else if (vial.inVial == false && currentError != 0 && currentError != 5)
                {
                    // Withdrawing the needle while another error is still pending, for example too
                    // much fluid, replaces that error with 5 and asks to reinsert.
                    placeholderText = "Insert the needle of the syringe back into the vial to draw the correct amount of medication.";

                    currentError = 5;

                    Incorrect();
                }

                else if (vial.inVial == true && currentError == 5)
                {
                    // Reinserting only clears the code and changes no text; on the next frame the
                    // volume checks run afresh under the message still shown.
                    currentError = 0;
                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(1, 1, 1))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && medicationManager.localScale == new Vector3(1, 1, 1))
                {
                    arrayStep--;

                    Correct();
                }
            }

            else if (arrayStep == 24)
            {
                if (medAdmin.currentSyringe == null)
                {
                    CriticalError();
                }

                else if (medAdmin.currentMed == null)
                {
                    CriticalError();
                }

                else if (vial.inVial == true && currentError == 0)
                {
                    // A needle still in the vial raises error 2; taking it out re-shows the step.
                    placeholderText = "Remove the syringe from the medication vial.";

                    currentError = 2;

                    Incorrect();
                }

                else if (vial.inVial == false && currentError == 2)
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && syringe.airVolume >= .1f)
                {
                    // Any air of 0.1 or more raises error 3; pushing it out re-shows the step.
                    placeholderText = "Do not draw air into the syringe.  Push the plunger inward until the air has been removed from the syringe.";

                    currentError = 3;

                    Incorrect();
                }

                else if (currentError == 3 && syringe.airVolume < .1f)
                {
                    arrayStep--;

                    Correct();
                }

                else if (syringe.fluidVolume < 4f)
                {
                    // Below 4 mL too much was wasted and the tutorial fails; the same test is
                    // repeated in steps 25 and 26, so pushing past 4 after this step passes still
                    // fails once polling resumes.
                    CriticalError();
                }

                else if (currentError == 0 && syringe.fluidVolume < 5.2f)
                {
                    // Because the test for less than 4 comes first, this passes between 4 and 5.2.
                    // Example: starting near 6, pushing to 5.5 does nothing and 5.1 passes.
                    Correct();
                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(1, 1, 1))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && medicationManager.localScale == new Vector3(1, 1, 1))
                {
                    arrayStep--;

                    Correct();
                }
            }

            else if (arrayStep == 25)
            {
                if (medAdmin.currentSyringe == null)
                {
                    CriticalError();
                }

                else if (medAdmin.currentMed == null)
                {
                    CriticalError();
                }

                else if (vial.inVial == true && currentError == 0)
                {
                    placeholderText = "Remove the syringe from the medication vial.";

                    currentError = 2;

                    Incorrect();
                }

                else if (currentError == 2 && vial.inVial == false)
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && syringe.airVolume >= .1f)
                {
                    placeholderText = "Do not draw air into the syringe.  Push the plunger inward until the air has been removed from the syringe.";

                    currentError = 3;

                    Incorrect();
                }

                else if (currentError == 3 && syringe.airVolume < .1f)
                {
                    arrayStep--;

                    Correct();
                }

                else if (syringe.fluidVolume < 4f)
                {
                    CriticalError();
                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(1, 1, 1))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && medicationManager.localScale == new Vector3(1, 1, 1))
                {
                    arrayStep--;

                    Correct();
                }

                else if (syringe.medLabel != "")
                {
                    // Passes once the syringe's label is no longer empty; step 26's last branch
                    // steps back here if the label is missing.
                    Correct();
                }
            }

            else if (arrayStep == 26)
            {
                // Steps 20 to 22 read no current syringe with a filled slot as the syringe having
                // gone to Prepared Medications, so this success test has to come before the
                // null-syringe failure below.
                if (currentError == 0 && medAdmin.slotSyringes.Count >= 1)
                {
                    Correct();
                }
                else if (medAdmin.currentSyringe == null)
                {
                    CriticalError();
                }

                else if (medAdmin.currentMed == null)
                {
                    CriticalError();
                }

                else if (currentError == 0 && vial.inVial == true)
                {
                    placeholderText = "Remove the syringe from the medication vial.";

                    currentError = 2;

                    Incorrect();
                }

                else if (vial.inVial == false && currentError == 2)
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && syringe.airVolume >= .1f)
                {
                    placeholderText = "Do not draw air into the syringe.  Push the plunger inward until the air has been removed from the syringe.";

                    currentError = 3;

                    Incorrect();
                }

                else if (currentError == 3 && syringe.airVolume < .1f)
                {
                    arrayStep--;

                    Correct();
                }

                else if (syringe.fluidVolume < 4f)
                {
                    CriticalError();
                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(1, 1, 1))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";

                    currentError = 1;

                    Incorrect();
                }

                else if (currentError == 1 && medicationManager.localScale == new Vector3(1, 1, 1))
                {
                    arrayStep--;

                    Correct();
                }

                else if (syringe.medLabel == null || syringe.medLabel == "")
                {
                    // A missing label drops back to step 25 under this prompt, and step 25 passes
                    // once a label is typed.
                    placeholderText = "Click <color=#E06538>Add Medication Label</color>and create a medication label.";

                    arrayStep--;

                    Incorrect();
                }
            }

            else if (arrayStep == 27)
            {
                // A zero scale means the Medication Manager was closed; the last click is cleared
                // so step 29 only reacts to a new click.
                if (medicationManager.localScale == new Vector3(0, 0, 0))
                {
                    phys.objectClicked = null;

                    Correct();
                }

                else if (medAdmin.slotSyringes.Count == 0)
                {
                    // If the prepared slots empty again, the step drops back to 26, which passes
                    // when a syringe is dropped there again.
                    placeholderText = "Click the syringe and drag it to the <color=#E06538>Add To Prepared Medications</color> window with the text <color=#E06538>Drop Here</color>.";

                    arrayStep--;

                    Incorrect();
                }
            }

            else if (arrayStep == 28)
            {
                if (currentError == 2 && medAdmin.slotSyringes.Count == 0)
                {
                    // currentError is cleared first because step 26's success test requires 0.
                    currentError = 0;

                    placeholderText = "Click the syringe and drag it to the <color=#E06538>Add To Prepared Medications</color> window with the text <color=#E06538>Drop Here</color>.";

                    // Steps back two, from 28 to 26; when step 26 passes, UpdateMessage raises
                    // arrayStep to 27 and shows the close-the-manager instruction.
                    arrayStep -= 2;

                    Incorrect();
                }

                else if (selectedObject == "syringe12mL")
                {
                    // Uses the remembered selection, so the prepared 12 mL syringe passes even if
                    // it has since been deselected.
                    phys.objectClicked = null;

                    Correct();
                }

                else if (currentError == 0 && medicationManager.localScale != Vector3.zero)
                {
                    // A manager still open raises error 2; closing it re-shows the step, and an
                    // empty slot list while that error is pending is handled by the first branch.
                    placeholderText = "Close the <color=#E06538>Medication Manager</color> window.";

                    currentError = 2;

                    Incorrect();
                }

                else if (currentError == 2 && medicationManager.localScale == Vector3.zero)
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && dropDown.currentWindow.name != "Medications")
                {
                    placeholderText = "You have selected the incorrect menu." +
                        "\n\nReturn to the <color=#E06538>Medications</color> menu.";

                    currentError = 3;

                    Incorrect();
                }

                else if (currentError == 3 && dropDown.currentWindow.name == "Medications")
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && phys.selectedObject != null && selectedObject != "syringe12mL")
                {
                    // A wrong live selection raises error 4, which clears when nothing is
                    // selected.
                    placeholderText = "You have selected an incorrect item." +
                        "\n\nClick the syringe on the <color=#E06538>Medications</color> menu under the <color=#E06538>Prepared Medications</color> heading.";

                    currentError = 4;

                    Incorrect();
                }

                else if (currentError == 4 && phys.selectedObject == null)
                {
                    arrayStep--;

                    Correct();
                }
            }

            else if (arrayStep == 29)
            {
                if (currentError == 2 && medAdmin.slotSyringes.Count == 0)
                {
                    currentError= 0;

                    placeholderText = "Click the syringe and drag it to the <color=#E06538>Add To Prepared Medications</color> window with the text <color=#E06538>Drop Here</color>.";

                    // Steps back three, from 29 to 26, for the same reason as the two-step return
                    // in step 28.
                    arrayStep -= 3;

                    Incorrect();
                }             

                else if (currentError == 0 && medicationManager.localScale != Vector3.zero)
                {
                    placeholderText = "Close the <color=#E06538>Medication Manager</color> window.";

                    currentError = 2;

                    Incorrect();
                }

                else if (currentError == 2 && medicationManager.localScale == Vector3.zero)
                {
                    // Steps back two, from 29 to 27; Correct then leads UpdateMessage to 28, so
                    // the player is asked again to select the prepared syringe.
                    arrayStep -= 2;

                    Correct();
                }

                else if (currentError == 0 && phys.objectClicked != null && selectedObject == "syringe12mL" || currentError == 0 && phys.objectClicked != null && selectedObject == "syringeApplied")
                {

                    if (currentError == 0 && phys.objectClicked.name.Contains("Bag"))
                    {
                        // A clicked object whose name contains "Bag" is the IV bag; its
                        // SyringeApplied is cached for step 30's volume check.
                        syringeApplied = phys.activeObject.GetComponent < SyringeApplied >();

                        Correct();
                    }

                    else if ((phys.objectClicked.name == "male_shoulder_left" || phys.objectClicked.name == "male_shoulder_right" || phys.objectClicked.name == "male_leg_upper_left" || phys.objectClicked.name == "male_leg_upper_right" || phys.objectClicked.name.Contains("Saline")) && dropDown.currentWindow.name == "Medication Administration")
                    {
                        // Any intramuscular site or the saline lock counts as a wrong location.
                        // The syringe there is still cached, so the volume check at the end of
                        // this step watches it too.
                        syringeApplied = phys.activeObject.GetComponent<SyringeApplied>();

                        placeholderText = "You have clicked on an incorrect location." +
                            "\n\nClick the <color=#E06538>X</color> to return to the scene view.";

                        currentError = 3;

                        // The click is cleared so the same wrong click cannot be matched again.
                        phys.objectClicked = null;

                        Incorrect();
                    }
                }

                else if (currentError == 3 && dropDown.currentWindow.name != "Medication Administration")
                {
                    arrayStep--;

                    Correct();
                }

                else if (currentError == 0 && selectedObject != "syringe12mL" && selectedObject != "syringeApplied")
                {
                    // Losing the remembered syringe selection raises error 4; re-selecting either
                    // syringe name clears it.
                    placeholderText = "Do not deselect the prepared syringe." +
                        "\n\nClick the syringe on the <color=#E06538>Medications</color> menu under the <color=#E06538>Prepared Medications</color> heading.";

                    currentError = 4;

                    Incorrect();
                }

                else if (currentError == 4 && (selectedObject == "syringe12mL" || selectedObject == "syringeApplied"))
                {
                    arrayStep--;

                    Correct();
                }

                // This runs after the branch chain on every frame of step 29, even in the frame
                // where Correct was just called. Dropping below 4 mL, for example by pushing more
                // than about 1 mL into the wrong site, fails the tutorial.
                if (syringeApplied != null && syringeApplied.fluidVolume < 4)
                {
                    CriticalError();
                }
            }

            else if (arrayStep == 30)
            {
                if (dropDown.currentWindow.name != "Medication Administration" && selectedObject == "syringe12mL")
                {
                    // Leaving the window with the prepared syringe remembered clears the click and
                    // cached syringe, and the Incorrect below sends the player back to step 29's
                    // bag click.
                    phys.objectClicked = null;

                    syringeApplied = null;

                    placeholderText = "Return to the <color=#E06538>Medication Administration</color> window." +
                        "\n\nClick on the IV Bag that is attached to the patient.";

                    arrayStep--;

                    Incorrect();
                }           

                else if (dropDown.currentWindow.name != "Medication Administration" && selectedObject != "syringe12mL")
                {
                    // Leaving the window with any other item remembered fails the tutorial.
                    CriticalError();
                }

                else if (syringeApplied != null && syringeApplied.fluidVolume < 3.1f)
                {
                    // Below 3.1 counts as 2 mL given; starting from about 5 mL, pushing 2 leaves
                    // 3.0, which passes.
                    Correct();
                }

                else if (dropDown.currentWindow.name == "Medication Administration" && syringeApplied == null)
                {
                    // With the window open, the step needs the syringe cached at step 29; without
                    // it the tutorial fails.
                    CriticalError();
                }
            }

            else if (arrayStep == 31)
            {
                // Closing the Medication Administration window by any means passes.
                if (dropDown.currentWindow.name != "Medication Administration")
                {
                    Correct();
                }
            }

            else if (arrayStep == 32)
            {
                // Passes once nothing is selected.
                if (phys.selectedObject == null)
                {
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name == "Medication Administration")
                {
                    // Staying in the Medication Administration window raises error 1; leaving it
                    // re-shows the step.
                    currentError = 1;

                    placeholderText = "Exit the <color=#E06538>Medication Administration</color> window.";

                    Incorrect();
                }

                else if (currentError == 1 && dropDown.currentWindow.name != "Medication Administration")
                {
                    arrayStep--;

                    Correct();

                }
            }

            else if (arrayStep == 33)
            {
                // Step 33 passes when the end screen is shown; UpdateMessage then shows the final
                // entry, which has no check of its own.
                if (endScreen.gameObject.activeSelf)
                {
                    Correct();
                }
            }
        }
    }
}
