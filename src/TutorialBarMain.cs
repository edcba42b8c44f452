/*
 * Runs an interactive walkthrough as a step machine. arrayStep indexes tutorialArray, and while
 * ready is true, Update polls Physiology, the monitor, the dropdown's current window, the
 * medication manager and panel scales to judge the current instruction. A met goal calls Correct,
 * which clears currentError, sets ready false and queues the success animation and sound;
 * UpdateMessage then shows the next entry. A wrong action stores placeholderText and an error
 * code, then calls Incorrect so UpdateMessageIncorrect can show that text. To resume a step, the
 * code sets arrayStep one below it and calls Correct, so UpdateMessage's increment lands back on
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Plays the Animator states Correct, Incorrect and Text In on this object, reads a TutorialBar on
/// this object and an AudioSource on a parent, and swaps two child arrow buttons to show whether
/// the message panel is open.
/// </summary>
public class TutorialBarMain : MonoBehaviour, IPointerExitHandler
{
    /// <summary>
    /// Drives the panel feedback; NextText plays Correct or Incorrect on it, and Expand plays Text
    /// In when new text arrives.
    /// </summary>
    Animator textBarAnimator;
    /// <summary>
    /// True while the message panel is expanded. Expand sets it and Collapse clears it on their
    /// first frame, and step -1 waits for it to become false as the sign that the player minimized
    /// the intro message.
    /// </summary>
    public bool textBarOpen = false;
    string localLog;
    public AudioSource audioSource;
    /// <summary>
    /// These clips are public, but Awake overwrites all three with the clips held by the
    /// TutorialBar on the same object.
    /// </summary>
    public AudioClip clip_Success;
    public AudioClip clip_Failure;
    public AudioClip clip_scroll;
    private bool playSound;
    /// <summary>
    /// Current step. -1 is the intro text set in Start, 0 to 43 index tutorialArray and select the
    /// matching branch in Update, 100 is the medication-manager recovery state, and 666 marks a
    /// dead patient. No branch matches 666, so after death polling does nothing useful.
    /// </summary>
    private int arrayStep = -1;
    /// <summary>
    /// Gate for Update's checks. Correct sets it false so a met goal is reported once, and
    /// UpdateMessage or UpdateMessageIncorrect set it true again when new text is shown. Incorrect
    /// leaves it true, so error branches rely on currentError to avoid firing on every frame.
    /// </summary>
    private bool ready = true;

    /// <summary>
    /// Only one arrow is visible at a time: Expand shows normalArrow and hides flippedArrow, and
    /// Collapse does the reverse.
    /// </summary>
    public GameObject normalArrow;
    public GameObject flippedArrow;

    /// <summary>
    /// Reassigned in Awake from the object named LifePak Monitor; steps 10 to 13 read its mode
    /// string and its obtainTwelveLead flag.
    /// </summary>
    public LifePakApplied lifepak;
    /// <summary>
    /// Panel references replaced in Start by name lookups. Their localScale is the open or closed
    /// signal the steps test: (1,1,1) counts as open and (0,0,0) as closed.
    /// </summary>
    public RectTransform twelveLeadPopUp;
    public RectTransform patientMonitor;
    public Dropdown dropDown;
    public RectTransform fluidInfusions;
    public RectTransform medicationManager;
    /// <summary>
    /// Medication manager state. vial is cached at step 24, syringe at step 26 or when a prepared
    /// syringe is restored, and syringeApplied at step 36. Later steps read volumes, lid state and
    /// labels from these cached components.
    /// </summary>
    private MedAdminWindow medAdmin;
    private MedAdminVial vial;
    private MedAdminSyringe syringe;
    private SyringeApplied syringeApplied;
    public EndScenarioScreen endScreen;
    /// <summary>
    /// End-screen text cached at step 41. Step 42 compares it with its default prompt to learn that
    /// the player clicked a result entry.
    /// </summary>
    TextMeshProUGUI detailsText;
    /// <summary>
    /// Sum of absolute mouse-axis motion for camera steps 0 and 1. It is reset to zero when either
    /// step passes, so step 1 starts counting from nothing.
    /// </summary>
    private float amountTurned;
    private Physiology phys;
    /// <summary>
    /// Copy of phys.selectedObject taken only when that value is non-null, so it keeps the last
    /// selection after the player deselects. Checks that need the live value read
    /// phys.selectedObject instead, and several branches null this copy by hand.
    /// </summary>
    private string selectedObject;
    public TextMeshProUGUI text;
    public RectTransform textDropDown;
    private RectTransform textRect;
    public RectTransform contentRect;
    public RectTransform glowRect;

    public RectTransform transportPopUp;

    /// <summary>
    /// Message shown by UpdateMessageIncorrect. Error branches assign it before calling Incorrect,
    /// so the next incorrect display uses whatever was stored most recently.
    /// </summary>
    private string placeholderText;
    /// <summary>
    /// Per-step error latch. 0 means no pending error, and small values name which mistake the
    /// current step reported. 10 marks wasted medication, and 100 marks a failed tutorial that the
    /// bag checks skip. Branches report an error only when the latch differs and recover when the
    /// matching condition clears; Correct resets it to 0.
    /// </summary>
    private int currentError;

    /// <summary>
    /// Instruction texts in step order. Entry N is shown when UpdateMessage raises arrayStep to N,
    /// and it is judged by the arrayStep == N branch of Update. The colour tags are TextMeshPro
    /// rich text.
    /// </summary>
    private string[] tutorialArray =
    {
        // Camera orientation at start of tutorial
        "Good job!\n\nNow let's learn how to change your camera view.\n\nTo rotate your view around the patient, hold down the <color=#E06538>Right Mouse Button</color> and move the mouse.",
        "Well done!\n\nYou can also zoom your view in and out by using your <color=#E06538>Mouse Scroll Wheel</color> or by moving your mouse forward and backward while holding down the <color=#E06538>Middle Mouse Button</color>.\n\nUse your <color=#E06538>Middle Mouse Button</color> or <color=#E06538>Mouse Scroll Wheel</color> mouse to zoom in and out now.",

        //Assessments
        "Great!  Now that you know how to change the camera view, let's learn how to interact with your patient.  Available actions and equipment are shown on the right side of your screen.\n\nSelect <color=#E06538>Check Responsiveness</color> from the <color=#E06538>Assessment</color> menu on the right side of the screen.",
        // Wait for player to select Check Responsiveness
        "Once an action or equipment item is selected, available locations for its use are shown in green.\n\nClick on the patient's chest to check his level of responsiveness.",
        // Wait for player click on responsiveness target
        "Your patient is responsive to pain.\n\nAll actions and equipment in ParamediSIM are used in this way.  To deselect an action or item, simply click the currently selected item or action that is highlighted in orange.\n\nDeselect the <color=#E06538>Check Responsiveness</color> action by clicking its button on the right side of the screen.",
        // Wait for deselect Check Responsiveness
        "Next, remove the patient's shirt.\n\nTo do this, scroll down within the <color=#E06538>Assessment</color> menu and click <color=#E06538>Trauma Shears</color>.",
        // Wait for player to select Trauma Shears
        "Now click the patient's shirt to remove it.",
        // Wait for patient shirt click
        "You will notice that the action you just performed was logged at the top of the screen.  The log can be expanded by clicking the arrow next to it.  Try this now if you would like to.\n\nOnce you have finished exploring the log, continue scrolling down the <color=#E06538>Assessment</color> menu on the right side of the screen until you see the <color=#E06538>General Questions</color> heading.  These questions allow you to interact with conscious and alert patients.\n\nAsk the patient if he has any allergies.",
        // Wait for player "ask about allergies"
        //EKG Popup
        "Using the patient monitor is also an important part of ParamediSIM.\n\nFrom the <color=#E06538>Assessment</color> menu, select and apply <color=#E06538>12 Lead ECG Electrodes</color> to the patient's chest.",
        // Wait for 12 lead EKG electrodes to be applied to torso
        "You should now see that the 12 lead ECG electrodes and cables are connected to the patient monitor.  During the next steps in the tutorial, we will interact with the patient monitor.\n\nYou may need to rotate your view using the <color=#E06538>Right Mouse Button</color> in order to see the patient monitor in the scene view.\n\nClick on the patient monitor now.",
        // Wait for patient monitor click
        "From this view, you can interact with the patient monitor.  Most functions of this monitor are accurately simulated within ParamediSIM.  Try obtaining a 12 lead ECG from this patient.\n\nPress the <color=#E06538>12 Lead</color> button on the left side of the patient monitor.",
        // Wait for 12 Lead button click
        "Use the selector wheel on the lower right of the patient monitor to select the patient's age.  Click and drag the selection wheel in circles to change the values.\n\nSet the patient's age to <color=#E06538>36</color> and then click the center of the selector wheel to confirm.",
        // Wait for age = 36 
        "Set the patient's sex to <color=#E06538>Male</color> then click the center of the selector wheel to confirm.",
        // Wait for male selection
        "Please wait while the 12 lead ECG is obtained.",
        "Once the 12 lead ECG has been printed, click on the ECG paper to view the ECG more closely.",
        // Wait for EKG printout to be viewed
        "Each time you print an ECG, it will be available for review on the <color=#E06538>Patient Monitor</color> menu on the right side of the screen.\n\nClick the <color=#E06538>X</color> to close the ECG printout window and return to the view of the patient monitor.",
        "Exit the view of the <color=#E06538>Patient Monitor</color> by clicking the <color=#E06538>X</color> near the top right corner of the screen.",
        "You now know the basics of using the patient monitor.  There are still many more features that you can explore at a later time.  Let's move on to learning how to access different menus.\n\nIn the top right corner of the screen, click the <color=#E06538>Assessment</color> menu heading, then select <color=#E06538>IV/IO</color>.",
        // wait for IV/IO dropdown selection
        "Now try initiating a saline lock on this patient.  In ParamediSIM, an IV can be inserted in a patient's arms, feet, or external jugular vein.  Some IV starts may be unsuccessful, particularly in patients with conditions that affect their vasculature.\n\nSelect the <color=#E06538>IV</color> item from <color=#E06538>Equipment</color> and click an available IV start location on the patient.",
        // wait for saline lock
        "Scroll to the bottom of the <color=#E06538>IV/IO</color> menu and select a <color=#E06538>Normal Saline 1000mL</color> bag.\n\nWith the bag selected, click your cursor on the saline lock that you placed in the previous step.",
        // wait for iv bag on patient
        "Just like with the patient monitor, you can interact with other items in the scene view.\n\nFrom the scene view, click on the IV bag to access IV the available fluid infusion settings.",
        // Fluid infusions window pops out, close fluid infusions
        "From the <color=#E06538>Fluid Infusions</color> menu, you can set the drip rate, turn IV flow on and off, add medication labels, and discontinue the infusion.\n\nMany equipment items have specific settings that can be accessed by clicking on them after they have been applied to the patient.\n\nClose the fluid infusion menu by clicking the <color=#E06538>X</color> in the top right corner.",
        // fluid infusions close button
        "Now select <color=#E06538>Medications</color> from dropdown menu.",
        // wait for medication menu in dropdown
        "Within the <color=#E06538>Medications</color> menu, you will find different oral and preload medications.  Any medication that must be drawn up in a syringe is found within the <color=#E06538>Medication Manager</color>.\n\nClick the <color=#E06538>Medication Manager</color> button at the top of the <color=#E06538>Medication</color> menu.",
        // clicked medication manager
        "The <color=#E06538>Medication Manager</color> allows you to prepare medications that are contained in a vial or ampoule.  This allows you to prepare a desired dosage of medication and provides the option of diluting the medication to reach the desired concentration if required.\n\nLet's try preparing an injection of normal saline using the <color=#E06538>Choose Medication</color> dropdown.\n\nSelect <color=#E06538>Normal Saline 10mL</color> then click <color=#E06538>Add Selected Medication</color>.",
        "Click on the lid of the normal saline vial to remove it.",
        "Now add an appropriately sized syringe from the <color=#E06538>Choose Syringe</color> dropdown.\n\nSelect a <color=#E06538>12mL Syringe</color> and click <color=#E06538>Add Selected Syringe</color>",
        "Let's practice by drawing up 6mL of normal saline from the vial.  Since you are withdrawing medication from a vial, you will first need to draw up an equivalent amount of air to the amount of fluid that you plan to withdraw from the vial.\n\nYou may need to minimize this popup to see the syringe.\n\nPull the plunger of the syringe back until the syringe contains 6mL of air.",
        // wait for syringe to contain 6mL of air
        "Now drag the syringe so that the needle enters the vial of normal saline.",
        // wait for syringe to reach vial
        "Good, the needle is now inserted into the vial.\n\nPush the 6mL volume of air into the vial and then withdraw 6mL of normal saline.",
        // wait for syringe to contain 6mL of saline
        "Now click the barrel of the syringe and drag it out of the vial.",
        // wait for syringe to be removed from vial
        "In the event that you withdrew too much medication, you can waste some of the medication by pushing the plunger in.\n\nPush the plunger in until there is 5mL of solution in the syringe.",
        // wait for syringe to be decreased back to 5 mL
        "You should now have 5mL of solution remaining in the syringe.  Once you have prepared a medication, you should label it appropriately.\n\nIf you scroll down the <color=#E06538>Medication Manager</color> menu, you will see the <color=#E06538>Add Medication Label</color> button.  Clicking this button will allow you to type a medication label to be placed onto the syringe.\n\nCreate an appropriate label for this medication.",
        // wait for syringe label to be created
        "Your medication is now ready to be administered to the patient.\n\nClick the syringe and drag it to the <color=#E06538>Add To Prepared Medications</color> window with the text <color=#E06538>Drop Here</color>.",
        // wait for syringe to be added to prepared medications
        "The syringe that you just prepared is now located at the bottom of the <color=#E06538>Medication Manager</color> menu under the heading <color=#E06538>Prepared Medications</color> with the label that you created.\n\nClicking the button representing your syringe will bring it back onto the screen and allow you to discard the syringe or add/remove from its contents.  You can try this now if you would like to.\n\nTo continue on, close the <color=#E06538>Medication Manager</color> by clicking the <color=#E06538>X</color>.",
        // wait for medication manager close button
        "The syringe that you just prepared is now shown under the <color=#E06538>Prepared Medications</color> heading on the <color=#E06538>Medications</color> menu.\n\nClick your prepared syringe to select it.",
        "Syringes can be administered by intramuscular or intravenous injection based on the site that you click.  The syringe will automatically switch to the appropriate needle or needleless luer lock.  All available sites are shown in green.\n\nFor this example, administer the medication via IV push.\n\nClick on the medication port of the IV line or the saline lock to attach the syringe.",
        // wait for patient click
        "Click and drag the plunger to administer the full contents of the syringe into the IV line.",
        "Since this syringe is now empty, it can be discarded.  Click the <color=#E06538>Discard Syringe</color> button.",
        // wait for discard button press
        "Now that you know the basics of ParamediSIM, take some time to explore the available equipment items and actions available under each menu.  Try applying various equipment items to the patient, then clicking on them to familiarize yourself with the unique settings available to each item.\n\nWhen you are ready to move on, click the <color=#E06538>Transfer To Ambulance</color> button under the <color=#E06538>Other</color> menu.",
        "You can choose between transporting the patient <color=#E06538>Emergent</color> (With lights and sirens) or <color=#E06538>Routine</color> (No lights or sirens).\n\nSelect the transport priority of your choice.",
        "Your patient has now been loaded into the ambulance.\n\nNow that transport has started, a countdown indicating the estimated time to arrival at the hospital is shown.  You can continue to perform assesments and treatments while enroute to the hospital and your patient's status may chage during this time.\n\nTo skip ahead to arrival at the hospital, click the <color=#E06538>End Scenario</color> button under the <color=#E06538>Other</color> menu.",
        // wait for end scenario screen
        "This screen scores your performance during the scenario.  Correct actions display a green checkmark, warnings are shown with a yellow triangle, and incorrect actions are shown with a red X.\n\nClicking any item within the list of scenario results actions will display detailed information about the patient's condition at the time of that action.\n\nClick on any item in the scenario results list.",
        "Certain actions or missed actions may result in a critical failure of the scenario.  If all critical scenario objectives were met, the scenario receives a passing score.\n\nThis concludes the ParamediSIM tutorial.  You should now understand the basics of a ParamediSIM scenario.\n\nMinimize this tutorial popup and click <color=#E06538>Return To Main Menu</color> to end the tutorial.",
        // End of tutorial

    };

    /// <summary>
    /// Resolves references that do not depend on other objects' Start: the patient's Physiology,
    /// the LifePak found by name, the parent AudioSource, both arrow buttons and the three clips
    /// copied from TutorialBar. The normal arrow starts hidden until Expand shows it.
    /// </summary>
    void Awake()
    {

        phys = PatientParts.patient.GetComponent<Physiology>();
        lifepak = GameObject.Find("LifePak Monitor").GetComponent<LifePakApplied>();
        // GetComponentInParent also checks this object before its parents, so a local AudioSource
        // would be picked first.
        audioSource = GetComponentInParent<AudioSource>();        
        normalArrow = transform.Find("Arrow Button").gameObject;
        normalArrow.SetActive(false);
        flippedArrow = transform.Find("Flipped Arrow Button").gameObject;
       

        TutorialBar tutorialBar = GetComponent<TutorialBar>();

        clip_Success = tutorialBar.clip_Success;
        clip_Failure = tutorialBar.clip_Failure;
        clip_scroll = tutorialBar.clip_scroll;

    }

    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find only returns active objects, so these panels must be active when Start
        // runs. The steps then track whether a panel is open or closed through its localScale
        // rather than through whether it is active.
        twelveLeadPopUp = GameObject.Find("12 Lead Popup").gameObject.GetComponent<RectTransform>();
        patientMonitor = GameObject.Find("Patient Monitor").gameObject.GetComponent<RectTransform>();
        dropDown = transform.parent.GetComponentInChildren<Dropdown>();
        fluidInfusions = GameObject.Find("Fluid Infusions").gameObject.GetComponent<RectTransform>();
        // The medication manager is found by its MedAdminWindow component, and that component is
        // cached as medAdmin below for the vial, syringe and prepared-syringe checks.
        medicationManager = FindObjectOfType<MedAdminWindow>().gameObject.GetComponent<RectTransform>();
        // endScreen comes from phys, which Awake filled, and step 41 watches whether its
        // GameObject is active.
        endScreen = phys.endScenarioScreen;

        // The first TextMeshProUGUI among the children becomes the message text; its RectTransform
        // height sets the expanded panel height in Expand.
        text = GetComponentInChildren<TextMeshProUGUI>();
        textDropDown = GameObject.Find("TextDropDown").gameObject.GetComponent<RectTransform>();
        contentRect = GameObject.Find("Content").gameObject.GetComponent<RectTransform>();
        glowRect = GameObject.Find("Glow").gameObject.GetComponent<RectTransform>();
        transportPopUp = GameObject.Find("Transport Popup").gameObject.GetComponent<RectTransform>();
        textBarAnimator = GetComponent<Animator>();

        // The intro text is not part of tutorialArray. It belongs to arrayStep -1, whose branch
        // waits for the player to minimize the panel.
        text.text = "This tutorial will guide you through how to use various features within scenarios. Follow the instructions in this popup to proceed through the tutorial.  If this popup message ever in your way, click the <color=#E06538>Minimize Button</color> to the right to collapse it.\n\nTry minimizing this popup now.";

        medAdmin = medicationManager.gameObject.GetComponent<MedAdminWindow>();
        textRect = text.gameObject.GetComponent<RectTransform>();
        // StartCoroutine runs Expand up to its first yield at once, so textBarOpen is already true
        // before the first Update. Otherwise step -1 would see a closed bar and pass immediately.
        StartCoroutine(Expand(false));     
        
    }

    //these are for the buttons
    public void Allergies()
    {
        // Button handler for the allergies question. It counts only at step 7 while ready is true,
        // and clearing objectClicked keeps an earlier scene click from being seen by a later step.
        if (arrayStep == 7 && ready)
        {
            Correct();
            phys.objectClicked = null;
        }

    }

    /// <summary>
    /// Implements IPointerExitHandler so the event system reports when the pointer leaves this
    /// object. If the raycast hit is this transform or one of its children, the method returns at
    /// once.
    /// </summary>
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
    /// Opens the message panel over about 0.2 seconds. Each frame, Lerp moves from the current size
    /// toward the target with t = elapsed / 0.2, so the motion eases out, and t reaching 1 on the
    /// last pass sets the exact target. The panel height follows the text: a text rect 200 high
    /// gives a panel 240 high.
    /// </summary>
    IEnumerator Expand(bool textIn)
    {

        textBarOpen = true;
        normalArrow.SetActive(true);
        flippedArrow.SetActive(false);

        float elapsedTime = 0f;

        // The test comes before the increment, so the final pass has elapsedTime above 0.2 and
        // Lerp clamps t to 1. For example, at 0.19 seconds a 0.02 frame gives t = 1.05, which is
        // clamped to 1.
        while (elapsedTime <= .2f)
        {
            elapsedTime += Time.deltaTime;
            // The target height is read from textRect on every frame, so text that reflows during
            // the animation is still followed.
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, textRect.sizeDelta.y + 40), elapsedTime / .2f);
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, 215), elapsedTime / .2f);

            yield return null;
        }

        // The glow is sized once, after the loop: twice the panel height plus 40 by a fixed 1295
        // width. A 240-high panel gives a 520-high glow.
        glowRect.sizeDelta = new Vector2(1295, textDropDown.sizeDelta.y * 2 + 40);
        if (textIn)
        {
            // textIn is true only when new text arrives through UpdateMessage or
            // UpdateMessageIncorrect, so reopening by the arrow button does not replay the
            // animation.
            textBarAnimator.Play("Text In");
        }
    }

    //Coroutine to shrink the message box back to collapsed form.
    IEnumerator Collapse()
    {

        // State and arrows flip before any animation, so step -1 in Update sees textBarOpen false
        // on the same frame the player minimizes.
        textBarOpen = false;
        normalArrow.SetActive(false);
        flippedArrow.SetActive(true);

        float elapsedTime = 0f;

        while (elapsedTime <= .2f)
        {

            elapsedTime += Time.deltaTime;
            // Shrinks the panel toward 60 high and the content toward 30, with the same
            // from-current easing Expand uses.
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, 60), elapsedTime / .2f);
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, 30), elapsedTime / .21f);

            yield return null;
        }

        // The collapsed glow uses a fixed height of 120 rather than one derived from the panel.
        glowRect.sizeDelta = new Vector2(1295, 120);

    }

    /// <summary>
    /// Minimize button handler. It plays the scroll clip and toggles between Collapse and
    /// Expand(false) based on textBarOpen; false means the Text In animation does not replay for
    /// unchanged text.
    /// </summary>
    public void ArrowButton()
    {

        audioSource.PlayOneShot(clip_scroll);

        if (textBarOpen == true)
        {
            StartCoroutine(Collapse());
        }

        else if (textBarOpen == false)
        {
            StartCoroutine(Expand(false));
        }

    }

    //IEnumerator used to delay text, sound, and animation.
    IEnumerator NextText(bool successful)
    {

        // Waits half a second before playing the Correct or Incorrect animation and the matching
        // clip, so feedback trails the player's action slightly.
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

        /// <summary>
        /// Reports a met goal: clears the error latch, stops Update's checks by setting ready
        /// false, and starts the delayed success feedback. Jump-back branches set arrayStep one
        /// below the target before calling this, because UpdateMessage increments it. For example,
        /// arrayStep = 1 followed by Correct leads back to step 2 and its message.
        /// </summary>
        private void Correct()
    {

        currentError = 0;

        //Play appropriate animations and plays sound effects.
        ready = false;
        StartCoroutine(NextText(true));

    }

    /// <summary>
    /// Starts the delayed failure feedback only. ready and arrayStep are left as they are, so
    /// callers set placeholderText, currentError and any step change before calling it.
    /// </summary>
    private void Incorrect()
    {

        //Play appropriate animations and plays sound effects.
        StartCoroutine(NextText(false));


    }

    /// <summary>
    /// Advances to the next instruction. It increments arrayStep, shows the tutorialArray entry at
    /// the new index, re-enables Update's checks and expands the panel with Text In. The array is
    /// indexed directly, so arrayStep must be below the last index before the call.
    /// </summary>
    public void UpdateMessage()
    {

        arrayStep++;

        //Change to new text.
        text.text = tutorialArray[arrayStep];

        //Bool for buttons to check to result in correct message or run other methods.
        ready = true;
        StartCoroutine(Expand(true));
    }

    /// <summary>
    /// Shows the error message stored in placeholderText with the same expansion. ready also
    /// becomes true here, which is why the terminal failure branches mark currentError 100 and the
    /// bag checks skip that value.
    /// </summary>
    public void UpdateMessageIncorrect()
    {

        //Change to new text.
        text.text = placeholderText;

        //Bool for buttons to check to result in correct message or run other methods.
        ready = true;
        StartCoroutine(Expand(true));
    }

    // Update is called once per frame
    void Update()
    {

        //Will only run checks when reading instructions
        if (ready)
        {
            //Grabbing the variables from the physiology script related to the player's actions.
            if (phys.selectedObject != null)
            {
                // Copies only non-null selections, so a deselect leaves the previous name in
                // selectedObject.
                selectedObject = phys.selectedObject;
            }

            //If the patient dies during the tutorial, you must start again
            if (phys.heartRate == 0 && arrayStep != 666)
            {
                // Runs before the step branches on every polled frame, and a heart rate of 0 ends
                // the tutorial. Setting arrayStep to 666 makes this test false and matches no
                // branch below, so the failure is reported once.
                placeholderText = "You have managed to kill your patient during the tutorial.  The tutorial has ended.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                Incorrect();
                arrayStep = 666;
            }


            //Camera orientation
            if (arrayStep == -1)
            {
                // Step -1 passes once the player minimizes the intro panel that Start opened.
                if (!textBarOpen)
                {
                    Correct();
                }
            }
            //step 0
            else if (arrayStep == 0 && Input.GetMouseButton(1))
            {

                // Adds horizontal mouse motion only while the right button is held; because of the
                // else-if, step 0 does nothing on frames without that button.
                amountTurned += Mathf.Abs(Input.GetAxis("Mouse X"));

                // Ten units of summed absolute Mouse X motion count as a rotation. For example, 25
                // frames of 0.5 sum to 12.5, which passes.
                if (amountTurned > 10f)
                {
                    amountTurned = 0f;
                    Correct();
                }

            }
            //step 1
            else if (arrayStep == 1)
            {

                if (Input.GetAxis("Mouse ScrollWheel") != 0)
                {
                    // Scroll and middle-button drag feed the same total, so either zoom method, or
                    // a mix of both, passes the step.
                    amountTurned += Mathf.Abs(Input.GetAxis("Mouse ScrollWheel"));
                }
                if (Input.GetMouseButton(2))
                {
                    amountTurned += Mathf.Abs(Input.GetAxis("Mouse Y"));

                }

                // Passes once the summed motion exceeds 1; for example, eleven scroll readings of
                // 0.1 sum to 1.1.
                if (amountTurned > 1f)
                {
                    amountTurned = 0f;
                    Correct();
                }
            }
            //Select check responsiveness
            else if (arrayStep == 2)
            {

                //Deselect current object
                if (phys.selectedObject == null)
                {
                    // With nothing selected, the step only checks the menu. Returning to
                    // Assessment after a menu error (currentError 2) replays step 2 through
                    // arrayStep 1 plus Correct; otherwise the latch is cleared.
                    if (dropDown.currentWindow.name == "Assessment")
                    {
                        if (currentError == 2)
                        {
                            arrayStep = 1;
                            Correct();
                        }
                        else
                        {
                            currentError = 0;
                        }
                    }
                    else if (currentError != 2 && dropDown.currentWindow.name != "Assessment")
                    {
                        // Reported once, because currentError 2 blocks this branch until the
                        // player returns to Assessment.
                        placeholderText = "You have selected the incorrect menu.\n\nReturn to the <color=#E06538>Assessment</color> menu.";
                        currentError = 2;
                        Incorrect();
                    }

                }
                //Player selects the Check Responsiveness button on the right side of the screen
                else
                {
                    // The cached name equals the live selection here, because the copy at the top
                    // of Update ran on this frame with a non-null value.
                    if (selectedObject == "responsiveness")
                    {
                        Correct();
                    }
                    else if (currentError != 1 && selectedObject != "responsiveness")
                    {
                        // A wrong selection latches currentError 1. The step passes once Check
                        // Responsiveness is selected, and Correct clears the latch.
                        placeholderText = "You have selected an incorrect item or action.\n\nSelect <color=#E06538>Check Responsiveness</color> from the <color=#E06538>Assessment</color> menu on the right side of the screen.";
                        currentError = 1;
                        Incorrect();
                    }

                }
            }

            //click on the chest
            else if (arrayStep == 3)
            {
                //Player clicks on the patient to check responsiveness
                if (phys.objectClicked != null && phys.objectClicked.name == "male_shirt")
                {
                    // The chest target is recognised by the name male_shirt. Clearing
                    // objectClicked stops the same click from satisfying a later step.
                    Correct();
                    phys.objectClicked = null;
                }
                else if (selectedObject != "responsiveness")
                {
                    placeholderText = "You have selected an incorrect item or action.\n\nSelect <color=#E06538>Check Responsiveness</color> from the <color=#E06538>Assessment</color> menu on the right side of the screen.";
                    // Instead of latching an error, this sends the player back to step 2, whose
                    // checks run from the next frame while the error text is shown.
                    arrayStep = 2;
                    Incorrect();
                }
                else if (phys.selectedObject == null)
                {
                    // A deselect is caught through the live phys value, because the cached
                    // selectedObject still holds responsiveness after deselection.
                    placeholderText = "You have deselected <color=#E06538>Check Responsiveness</color>.\n\nSelect <color=#E06538>Check Responsiveness</color> from the <color=#E06538>Assessment</color> menu on the right side of the screen.";
                    arrayStep = 2;
                    Incorrect();
                }

            }
            //deselect responsiveness
            else if (arrayStep == 4)
            {
                // Passes when Physiology has nothing selected. The cached selection and the
                // clicked object are cleared so step 5 and later clicks start fresh.
                if (phys.selectedObject == null)
                {
                    Correct();
                    selectedObject = null;
                    phys.objectClicked = null;
                }
                else if (currentError != 1 && selectedObject != "responsiveness")
                {
                    // Fires only when the cached selection has changed to another item, meaning a
                    // new item was picked instead of deselecting.
                    placeholderText = "You have selected a new item instead of deselecting the current item.\n\nDeselect the currently selected item by clicking it on the menu on the right side of the screen.";
                    currentError = 1;
                    Incorrect();
                }
            }
            //Select trauma shears
            else if (arrayStep == 5)
            {

                //Deselect current object
                if (phys.selectedObject == null)
                {
                    if (dropDown.currentWindow.name == "Assessment")
                    {
                        if (currentError == 2)
                        {
                            // Uses the same menu recovery as step 2: arrayStep 4 plus Correct
                            // returns to step 5 and shows its message again.
                            arrayStep = 4;
                            Correct();
                        }
                        else
                        {
                            currentError = 0;
                        }
                    }
                    else if (currentError != 2 && dropDown.currentWindow.name != "Assessment")
                    {
                        placeholderText = "You have selected the incorrect menu.\n\nReturn to the <color=#E06538>Assessment</color> menu.";
                        currentError = 2;
                        Incorrect();
                    }

                }
                //Player selects the Trauma Shears button on the right side of the screen
                else
                {
                    // Two selection names are accepted for the trauma shears, and the clicked
                    // object is cleared so step 6 waits for a fresh shirt click.
                    if (selectedObject == "traumashears" || selectedObject == "traumashears2")
                    {
                        Correct();
                        phys.objectClicked = null;
                    }
                    else if (currentError != 1 && selectedObject != "traumashears" && selectedObject != "traumashears2")
                    {
                        placeholderText = "You have selected an incorrect item or action.\n\nSelect <color=#E06538>Trauma Shears</color> from the <color=#E06538>Assessment</color> menu on the right side of the screen.";
                        currentError = 1;
                        Incorrect();
                    }

                }
            }

            //remove the shirt
            else if (arrayStep == 6)
            {
                //Player clicks on the patient's shirt
                if (phys.objectClicked != null && phys.objectClicked.name == "male_shirt")
                {
                    Correct();
                    phys.objectClicked.name = null;
                }

            }

            //allergies
            else if (arrayStep == 7)
            {
                // Step 7 passes through the Allergies button, so Update only watches the menu
                // here. Leaving Assessment latches error 2, and coming back replays step 7 through
                // arrayStep 6.
                if (currentError == 0 && dropDown.currentWindow.name != "Assessment")
                {
                    placeholderText = "You have selected the incorrect menu.\n\nReturn to the <color=#E06538>Assessment</color> menu.";
                    currentError = 2;
                    Incorrect();
                }

                if (currentError == 2 && dropDown.currentWindow.name == "Assessment")
                {
                    currentError = 0;
                    arrayStep = 6;
                    Correct();
                }


            }

            // 12l lead ekg electrodes to chest
            else if (arrayStep == 8)
            {

                // Passes on a chest click with the electrodes selected, or whenever 12lead already
                // appears in appliedItems, so electrodes placed earlier also count.
                if (phys.objectClicked != null && selectedObject == "12lead" && phys.objectClicked.name == "male_chest")
                {
                    Correct();
                }
                else if (phys.appliedItems.ContainsKey("12lead"))
                {
                    Correct();
                }
                else
                {
                    //Deselect current object
                    if (phys.selectedObject == null)
                    {
                        if (dropDown.currentWindow.name == "Assessment")
                        {
                            // Returning to Assessment with nothing selected clears either pending
                            // error by replaying step 8 through arrayStep 7.
                            if (currentError == 1 || currentError == 2)
                            {
                                arrayStep = 7;
                                Correct();
                            }
                            else
                            {
                                currentError = 0;
                            }
                        }
                        else if (currentError != 2 && dropDown.currentWindow.name != "Assessment")
                        {
                            placeholderText = "You have selected the incorrect menu.\n\nReturn to the <color=#E06538>Assessment</color> menu.";
                            currentError = 2;
                            Incorrect();
                        }

                    }
                    else
                    {
                        if (currentError != 1 && selectedObject != "12lead")
                        {
                            placeholderText = "You have selected an incorrect item or action.\n\nSelect <color=#E06538>12 Lead ECG Electrodes</color> from the <color=#E06538>Assessment</color> menu on the right side of the screen.";
                            currentError = 1;
                            Incorrect();
                        }
                        else if (currentError == 1 && selectedObject == "12lead")
                        {
                            // Selecting the electrodes after a wrong-item error also replays step
                            // 8, which restores its original instruction text.
                            arrayStep = 7;
                            Correct();
                        }



                    }

                }
            }

            //close action for equipment tab & click on lifepak
            else if (arrayStep == 9)
            {
                // Removing the electrodes sends the player back to step 8 with all selection state
                // cleared and the error latch reset.
                if (phys.appliedItems.ContainsKey("12lead") == false)
                {
                    placeholderText = "Attach 12 lead ECG electrodes to the patient's chest to continue the tutorial.";
                    selectedObject = null;
                    phys.objectClicked = null;
                    phys.selectedObject = null;
                    currentError = 0;
                    arrayStep = 8;
                    // The current window's name is overwritten with Assessment so that step 8's
                    // menu test, which compares window names, does not report a wrong menu on its
                    // first frame back.
                    dropDown.currentWindow.name = "Assessment";
                    Incorrect();
                }
                else
                {
                    // Passes only on a click on the Lifepak Monitor object with nothing selected
                    // and no pending error. An active selection latches error 1, and deselecting
                    // then replays step 9.
                    if (currentError == 0 && phys.selectedObject == null && phys.objectClicked != null && phys.objectClicked.name == "Lifepak Monitor")
                    {
                        Correct();
                    }

                    else if (currentError == 0 && phys.selectedObject != null)
                    {
                        placeholderText = "Deselect the currently selected item to continue to the tutorial.";
                        currentError = 1;
                        Incorrect();

                    }

                    else if (currentError == 1 && phys.selectedObject == null)
                    {

                        arrayStep = 8;
                        Correct();

                    }
                }

            }


            //click on the 12 lead ekg button
            else if (arrayStep == 10)
            {
                // Leaving the Patient Monitor window sends the player back to step 9. Otherwise
                // the step waits for the LifePak mode to become age.
                if (dropDown.currentWindow.name != "Patient Monitor")
                {
                    placeholderText = "Click on the patient monitor to continue the tutorial.";
                    phys.objectClicked = null;
                    currentError = 0;
                    arrayStep = 9;
                    Incorrect();
                }
                else
                {
                    if (lifepak.mode == "age")
                    {
                        Correct();
                    }
                }
            }

            //set age to 36
            else if (arrayStep == 11)
            {
                // Passes when the LifePak mode becomes sex; the age value itself is not checked.
                // Any mode other than age or sex restarts from step 10.
                if (lifepak.mode == "sex")
                {
                    Correct();
                }
                else if (lifepak.mode != "age")
                {
                    placeholderText = "Press the <color=#E06538>12 Lead</color> button on the left side of the patient monitor.";
                    arrayStep = 10;
                    Incorrect();
                }
            }
            //Set sex to male
            else if (arrayStep == 12)
            {
                // obtainTwelveLead turning true passes step 12, and step 13 then waits for it to
                // return to false.
                if (lifepak.obtainTwelveLead)
                {
                    Correct();
                }
                //Wrong mode check
                else if (lifepak.mode != "sex")
                {
                    placeholderText = "Press the <color=#E06538>12 Lead</color> button on the left side of the patient monitor.";
                    arrayStep = 10;
                    Incorrect();
                }
            }
            //wait for ekg to be done printing
            else if (arrayStep == 13)
            {
                if (lifepak.obtainTwelveLead == false)
                {
                    Correct();
                }
            }

            //click the ekg to view it
            else if (arrayStep == 14)
            {
                // Vector3 equality in Unity uses a tiny tolerance, so a popup scaled partway
                // through a transition matches neither (1,1,1) nor (0,0,0) and the step keeps
                // waiting.
                if (twelveLeadPopUp.localScale == new Vector3(1f, 1f, 1f))
                {
                    Correct();
                }
            }

            //click the x to close the EKG window
            else if (arrayStep == 15)
            {
                if (twelveLeadPopUp.localScale == new Vector3(0f, 0f, 0f))
                {
                    Correct();
                }
            }

            //click the x to close the patient monitor
            else if (arrayStep == 16)
            {
                if (patientMonitor.localScale == new Vector3(0f, 0f, 0f))
                {
                    Correct();
                }
            }
            //Finish with patient monitor and go to iv/io
            else if (arrayStep == 17)
            {
                // Opening IV/IO passes at once. Before that, an open patient monitor (error 1) or
                // medication manager (error 2) is reported, and closing it replays step 17 through
                // arrayStep 16.
                if (dropDown.currentWindow.name == "IV/IO")
                {
                    Correct();
                    selectedObject = null;
                }
                else if (currentError == 0 && patientMonitor.localScale != new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "Close the patient monitor window.";
                    currentError = 1;
                    Incorrect();

                }
                else if (currentError == 1 && patientMonitor.localScale == new Vector3(0f, 0f, 0f))
                {

                    currentError = 0;
                    arrayStep = 16;
                    Correct();

                }
                else if (currentError == 0 && medicationManager.localScale != new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "Close the medication manager window.";
                    currentError = 2;
                    Incorrect();


                }
                else if (currentError == 2 && medicationManager.localScale == new Vector3(0f, 0f, 0f))
                {

                    currentError = 0;
                    arrayStep = 16;
                    Correct();

                }

            }
            //saline lock to arm
            else if (arrayStep == 18)
            {
                //Correct object has been clicked with item selected
                if (selectedObject == "iv_cathlon" && phys.objectClicked != null)
                {
                    //Patient IV sites
                    if (phys.objectClicked.name == "male_arm_lower_right" || phys.objectClicked.name == "male_arm_lower_left" || phys.objectClicked.name == "male_neck"
                        || phys.objectClicked.name == "male_foot_right" || phys.objectClicked.name == "male_foot_left")
                    {
                        // Any of the five listed patient locations counts as an IV site while
                        // iv_cathlon is the cached selection.
                        Correct();
                    }

                }
                //Attempt to deselect IV
                else
                {
                    // Selecting another item latches error 1, and deselecting or picking the IV
                    // again replays step 18. Because && binds tighter than ||, the recovery test
                    // reads as (error 1 and nothing selected) or (error 1 and IV selected).
                    if (currentError == 0 && phys.selectedObject != null && selectedObject != "iv_cathlon")
                    {
                        placeholderText = "You have selected an incorrect item or action.\n\nSelect <color=#E06538>IV</color> from the <color=#E06538>IV/IO</color> menu on the right side of the screen.";
                        currentError = 1;
                        Incorrect();

                    }
                    else if (currentError == 1 && phys.selectedObject == null || (currentError == 1 && selectedObject == "iv_cathlon"))
                    {
                        selectedObject = null;
                        arrayStep = 17;
                        Correct();

                    }
                    else if (currentError == 0 && dropDown.currentWindow.name != "IV/IO")
                    {
                        // A wrong menu with nothing else pending latches error 2, and returning to
                        // IV/IO replays step 18.
                        placeholderText = "Return to the <color=#E06538>IV/IO</color> menu.";
                        currentError = 2;
                        Incorrect();
                    }
                    else if (currentError == 2 && dropDown.currentWindow.name == "IV/IO")
                    {

                        arrayStep = 17;
                        Correct();
                    }
                }



            }
            //saline lock clicked on
            else if (arrayStep == 19)
            {
                // Passes when the saline bag is applied to an object whose name contains Saline
                // Lock. The cached selection is cleared so step 20 does not treat the bag as a
                // leftover selection that must be deselected.
                if (currentError == 0 && phys.objectClicked != null && selectedObject == "iv_saline" && phys.objectClicked.name.Contains("Saline Lock"))
                {
                    selectedObject = null;
                    Correct();
                }

                else if (currentError == 0 && !phys.appliedItems.ContainsKey("iv_xj") && !phys.appliedItems.ContainsKey("iv_forearm_right") && !phys.appliedItems.ContainsKey("iv_forearm_left") && !phys.appliedItems.ContainsKey("iv_foot_left") && !phys.appliedItems.ContainsKey("iv_foot_right"))
                {
                    // None of the five IV keys in appliedItems means the saline lock from step 18
                    // is gone. Error 2 holds until one of the keys returns, and then step 19 is
                    // replayed.
                    phys.objectClicked = null;
                    placeholderText = "Do not remove the established saline lock.\n\nSelect the <color=#E06538>IV</color> item from <color=#E06538>Equipment</color> and click an available IV start location on the patient.";
                    currentError = 2;
                    Incorrect();
                }

                else if (currentError == 2)
                {
                    if (phys.appliedItems.ContainsKey("iv_xj") || phys.appliedItems.ContainsKey("iv_forearm_right") || phys.appliedItems.ContainsKey("iv_forearm_left") || phys.appliedItems.ContainsKey("iv_foot_left") || phys.appliedItems.ContainsKey("iv_foot_right"))
                    {

                        arrayStep = 18;
                        Correct();

                    }

                }

                else if (currentError == 0 && selectedObject != null)
                {

                    // IV and saline selections are tolerated here. Any other item latches error 1,
                    // which is cleared by deselecting or by picking the saline bag.
                    if (selectedObject != "iv_cathlon" && selectedObject != "iv_saline")
                    {
                        placeholderText = "You have selected an incorrect item or action.\n\nSelect <color=#E06538>Normal Saline 1000mL</color> from the <color=#E06538>IV/IO</color> menu on the right side of the screen.";
                        currentError = 1;
                        Incorrect();

                    }

                }

                else
                {
                    if (currentError == 1 && phys.selectedObject == null || (currentError == 1 && selectedObject == "iv_saline"))
                    {
                        selectedObject = null;
                        arrayStep = 18;
                        Correct();

                    }
                    //Incorrect menu is selected
                    else if (dropDown.currentWindow.name != "IV/IO")
                    {
                        // A wrong menu drops back to step 18 without a latch; the step change
                        // alone changes which checks run.
                        placeholderText = "Return to the <color=#E06538>IV/IO</color> menu.";
                        arrayStep = 18;
                        Incorrect();
                    }
                }
            }

            else if (arrayStep == 20)
            {
                //wait for fluid infusions to come down
                if (fluidInfusions.localScale == new Vector3(1f, 1f, 1f))
                {
                    // The fluid infusions panel at full scale means the player clicked the bag,
                    // which passes step 20.
                    Correct();
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    // No bag key in appliedItems means the IV bag was removed, which ends the
                    // tutorial. currentError 100 keeps this check from repeating, and ready false
                    // stops polling until a message update sets it true again.
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (currentError == 0 && selectedObject != null)
                {
                    placeholderText = "Deselect the currently selected item.";
                    currentError = 1;
                    Incorrect();
                }

                else if (currentError == 1 && phys.selectedObject == null)
                {
                    // Deselecting clears both the cached selection and the latch, and replays step
                    // 20.
                    selectedObject = null;
                    currentError = 0;
                    arrayStep = 19;
                    Correct();

                }
                else if (currentError == 0 && patientMonitor.localScale != new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "Close the patient monitor window.";
                    currentError = 3;
                    Incorrect();

                }
                else if (currentError == 3 && patientMonitor.localScale == new Vector3(0f, 0f, 0f))
                {

                    currentError = 0;
                    arrayStep = 19;
                    Correct();


                }
                else if (currentError == 0 && medicationManager.localScale != new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "Close the medication manager window.";
                    currentError = 2;
                    Incorrect();


                }
                else if (currentError == 2 && medicationManager.localScale == new Vector3(0f, 0f, 0f))
                {

                    currentError = 0;
                    arrayStep = 19;
                    Correct();

                }
            }

            //wait for fluid infusions
            else if (arrayStep == 21)
            {
                // Step 21 waits for the fluid infusions panel to close while the monitor and
                // manager are also closed. Either of those open first latches error 3 or 2, and
                // closing it replays step 21 through arrayStep 20.
                if (currentError == 0 && patientMonitor.localScale != new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "Close the patient monitor window.";
                    currentError = 3;
                    Incorrect();

                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (currentError == 3 && patientMonitor.localScale == new Vector3(0f, 0f, 0f))
                {
                    arrayStep = 20;
                    Correct();

                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "Close the medication manager window.";
                    currentError = 2;
                    Incorrect();


                }
                else if (currentError == 2 && medicationManager.localScale == new Vector3(0f, 0f, 0f))
                {

                    arrayStep = 20;
                    Correct();

                }
                //if player closes fluid infusions at wrong time
                else if (fluidInfusions.localScale == new Vector3(0f, 0f, 0f) && medicationManager.localScale == new Vector3(0f, 0f, 0f) && patientMonitor.localScale == new Vector3(0f, 0f, 0f))
                {
                    currentError = 5;
                    Correct();
                }
                else if (!phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
            }

            //wait for medications to come down
            else if (arrayStep == 22)
            {
                // Step 22 reports open panels and stray selections before it looks at the menu,
                // and each cleared error replays the step through arrayStep 21.
                if (currentError == 0 && patientMonitor.localScale != new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "Close the patient monitor window.";
                    currentError = 3;
                    Incorrect();

                }
                else if (currentError == 3 && patientMonitor.localScale == new Vector3(0f, 0f, 0f))
                {
                    arrayStep = 21;
                    Correct();

                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (currentError == 0 && medicationManager.localScale != new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "Close the medication manager window.";
                    currentError = 2;
                    Incorrect();


                }
                else if (currentError == 2 && medicationManager.localScale == new Vector3(0f, 0f, 0f))
                {

                    arrayStep = 21;
                    Correct();

                }
                else if (currentError == 0 && selectedObject != null)
                {
                    placeholderText = "Deselect the currently selected item.";
                    currentError = 1;
                    Incorrect();
                }

                else if (currentError == 1 && phys.selectedObject == null)
                {
                    selectedObject = null;
                    currentError = 0;
                    arrayStep = 21;
                    Correct();

                }
                else if (dropDown.currentWindow.name == "Medications")
                {
                    // Reaching the Medications menu passes only when every earlier test in this
                    // chain is false, so open panels and selections are handled first.
                    Correct();
                }
            }
            //click the medication manager button
            else if (arrayStep == 23)
            {
                // The manager at full scale passes step 23. Leaving the Medications menu drops
                // back to step 22 without a latch.
                if (medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    Correct();
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (dropDown.currentWindow.name != "Medications")
                {
                    arrayStep = 22;
                    Incorrect();
                }

            }

            //add normal saline vial
            else if (arrayStep == 24)
            {

                // The vial is recognised by the name of an instantiated copy, with the (Clone)
                // suffix Unity appends, and no syringe may be present yet. The vial component is
                // cached because steps 25 to 33 read its lid and needle state.
                if (medAdmin.currentMed != null && (medAdmin.currentMed.name == "Normal Saline(Clone)") && medAdmin.currentSyringe == null)
                {
                    vial = medAdmin.currentMed.GetComponent<MedAdminVial>();
                    Correct();
                }
                else if (currentError != 3 && currentError != 2 && medAdmin.currentMed != null && medAdmin.currentMed.name != "Normal Saline(Clone)")
                {
                    // A wrong medication latches error 2, and discarding it (currentMed null)
                    // replays step 24. A syringe added early latches error 3 with the same replay,
                    // and a closed manager latches error 1.
                    placeholderText = "You have added the incorrect medication.  Click <color=#E06538>Discard Current Medication</color>.";
                    currentError = 2;
                    Incorrect();
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {

                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (currentError == 2 && medAdmin.currentMed == null)
                {

                    arrayStep = 23;
                    Correct();
                }

                else if (currentError != 2 && currentError != 3 && medAdmin.currentSyringe != null)
                {
                    placeholderText = "Do not add a syringe at this time.  Click <color=#E06538>Discard Current Syringe</color>.";
                    currentError = 3;
                    Incorrect();
                }
                else if (currentError == 3 && medAdmin.currentSyringe == null)
                {
                    arrayStep = 23;
                    Correct();
                }

                else if (currentError != 1 && medicationManager.localScale != new Vector3(1f, 1f, 1f))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    arrayStep = 23;
                    Correct();
                }


            }

            //remove vial lid
            else if (arrayStep == 25)
            {

                // Discarding the vial sends the player back to step 24 with instructions to add it
                // again.
                if (medAdmin.currentMed == null)
                {
                    placeholderText = "From the <color=#E06538>Choose Medication</color> dropdown, choose <color=#E06538>Normal Saline 10mL</color> then click <color=#E06538>Add Medication</color>.";
                    arrayStep = 24;
                    Incorrect();
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {

                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }

                else if (currentError != 1 && currentError != 3 && medAdmin.currentSyringe != null)
                {
                    placeholderText = "Do not add a syringe at this time.  Click <color=#E06538>Discard Current Syringe</color>.";
                    currentError = 3;
                    Incorrect();
                }
                else if (currentError == 3 && medAdmin.currentSyringe == null)
                {
                    arrayStep = 24;
                    Correct();
                }

                else if (currentError != 1 && medicationManager.localScale != new Vector3(1f, 1f, 1f))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    arrayStep = 24;
                    Correct();
                }

                else if (vial.lastClicked == "Lid" && medAdmin.currentSyringe == null)
                {
                    // The lid counts as removed when the vial reports Lid as its last clicked part
                    // and no syringe is present. This test comes last so the error checks take
                    // priority.
                    Correct();
                }
            }

            //add syringe
            else if (arrayStep == 26)
            {
                if (medAdmin.currentMed == null)
                {
                    placeholderText = "From the <color=#E06538>Choose Medication</color> dropdown, choose <color=#E06538>Normal Saline 10mL</color> then click <color=#E06538>Add Medication</color>.";
                    arrayStep = 24;
                    Incorrect();
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {

                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }

                else if (currentError != 1 && medicationManager.localScale != new Vector3(1f, 1f, 1f))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    arrayStep = 25;
                    Correct();
                }

                else if (currentError != 2 && medAdmin.currentSyringe != null && medAdmin.currentSyringe.name != "12mL Syringe(Clone)")
                {
                    placeholderText = "You have selected the incorrect syringe.  Click <color=#E06538>Discard Current Syringe</color>.";
                    currentError = 2;
                    Incorrect();
                }
                else if (currentError == 2 && medAdmin.currentSyringe == null)
                {
                    arrayStep = 25;
                    Correct();
                }
                else if (medAdmin.currentSyringe != null && medAdmin.currentSyringe.name == "12mL Syringe(Clone)")
                {
                    // Only the 12 mL syringe passes. Its component is cached because steps 27 to
                    // 33 read its air volume, fluid volume and label.
                    syringe = medAdmin.currentSyringe.GetComponent<MedAdminSyringe>();
                    Correct();
                }

            }

            //pull 6 mL 
            else if (arrayStep == 27)
            {
                // Six millilitres of air is accepted from just above 5.7; the 6.5 upper limit is
                // enforced at step 28 while the needle is still outside the vial.
                if (syringe.airVolume > 5.7f)
                {
                    Correct();
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (currentError != 1 && medicationManager.localScale != new Vector3(1f, 1f, 1f))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    arrayStep = 26;
                    Correct();
                }
                else if (medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count == 0)
                {
                    // No current syringe and no prepared syringes is read as a discarded syringe,
                    // so the step moves to recovery state 100 without any feedback.
                    arrayStep = 100;
                    ready = true;
                }
                else if (currentError != 3 && medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count >= 1)
                {
                    // A syringe moved into Prepared Medications too early leaves currentSyringe
                    // null with slots filled. Error 3 waits until it is taken back out, then
                    // re-caches the component from the restored syringe.
                    placeholderText = "Do not add syringes to <color=#E06538>Prepared Medications</color> at this time.\n\nScroll to and click the syringe under <color=#E06538>Prepared Medications</color> to continue.";
                    currentError = 3;
                    Incorrect();
                }
                else if (currentError == 3 && medAdmin.currentSyringe != null && medAdmin.slotSyringes.Count == 0)
                {
                    syringe = medAdmin.currentSyringe.GetComponent<MedAdminSyringe>();
                    arrayStep = 26;
                    Correct();
                }
                else if (currentError != 2 && vial.inVial)
                {
                    placeholderText = "Remove the syringe from the vial.";
                    currentError = 2;
                    Incorrect();
                }
                else if (currentError == 2 && vial.inVial == false)
                {
                    arrayStep = 26;
                    Correct();
                }
                else if (medAdmin.currentMed == null)
                {
                    // A discarded vial also sends the player to recovery state 100, which leads
                    // back to adding the vial at step 24.
                    arrayStep = 100;
                    ready = true;
                }

            }

            //insert syringe into vial
            else if (arrayStep == 28)
            {
                // The needle entering the vial passes step 28 before any volume test, so the air
                // range checks below apply only while the needle is outside.
                if (vial.inVial == true)
                {
                    Correct();
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count == 0)
                {
                    arrayStep = 100;
                    ready = true;
                }

                else if (medAdmin.currentMed == null)
                {
                    arrayStep = 100;
                    ready = true;
                }
                else if (currentError == 0 && medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count >= 1)
                {
                    placeholderText = "Do not add syringes to <color=#E06538>Prepared Medications</color> at this time.\n\nScroll the menu down and click the syringe under <color=#E06538>Prepared Medications</color> to continue.";
                    currentError = 3;
                    Incorrect();
                }
                else if (currentError == 3 && medAdmin.currentSyringe != null && medAdmin.slotSyringes.Count == 0)
                {
                    syringe = medAdmin.currentSyringe.GetComponent<MedAdminSyringe>();
                    arrayStep = 27;
                    Correct();
                }
                else if (currentError == 0 && medicationManager.localScale != new Vector3(1f, 1f, 1f))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    arrayStep = 27;
                    Correct();
                }
                else if (currentError == 0 && syringe.airVolume >= 6.5f)
                {
                    // Accepted air before insertion is above 5.7 and below 6.5. For example, 6.6
                    // latches error 4, and pushing back to 6.2 replays step 28.
                    placeholderText = "You have drawn up too much air into the syringe.\n\nPush the plunger inward until the syringe contains only 6mL of air.";
                    currentError = 4;
                    Incorrect();
                }
                else if (currentError == 4 && syringe.airVolume < 6.5f)
                {
                    arrayStep = 27;
                    Correct();
                }
                else if (currentError == 0 && syringe.airVolume <= 5.7f)
                {
                    placeholderText = "There is now too little air in the sryinge.\n\n Pull the plunger back until it contains 6mL of air.";
                    currentError = 5;
                    Incorrect();
                }
                else if (currentError == 5 && syringe.airVolume > 5.7f)
                {
                    arrayStep = 27;
                    Correct();
                }
            }

            //draw up 6 mL from the vial
            else if (arrayStep == 29)
            {
                if (medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count == 0)
                {
                    arrayStep = 100;
                    ready = true;
                }
                else if (medAdmin.currentMed == null)
                {
                    arrayStep = 100;
                    ready = true;
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (currentError == 0 && vial.inVial == false)
                {
                    placeholderText = "Do not remove the syringe from the vial.\n\nInsert the needle of the syringe back into the vial.";
                    currentError = 4;
                    Incorrect();
                }
                else if (currentError == 4 && vial.inVial == true)
                {
                    arrayStep = 28;
                    Correct();
                }
                else if (currentError == 0 && medAdmin.currentSyringe == null && medAdmin.slotSyringes.Count >= 1)
                {
                    placeholderText = "Do not add syringes to <color=#E06538>Prepared Medications</color> at this time.\n\nScroll the menu down and click the syringe under <color=#E06538>Prepared Medications</color> to continue.";
                    currentError = 3;
                    Incorrect();
                }
                else if (currentError == 3 && medAdmin.currentSyringe != null && medAdmin.slotSyringes.Count == 0)
                {
                    syringe = medAdmin.currentSyringe.GetComponent<MedAdminSyringe>();
                    arrayStep = 27;
                    Correct();
                }
                else if (currentError == 0 && syringe.airVolume > .1f && syringe.fluidVolume > .1f)
                {
                    // Both air and fluid above 0.1 means fluid was drawn before all the air was
                    // pushed in. Error 2 clears once air falls to 0.1 or less, which replays step
                    // 29.
                    placeholderText = "Before drawing back on the plunger, push the air from the syringe into the medication vial.\n\nPush all the air out of the syringe and draw up 6mL of Normal Saline from the vial.";
                    currentError = 2;
                    Incorrect();
                }
                else if (currentError == 2 && syringe.airVolume <= .1f)
                {
                    arrayStep = 28;
                    Correct();
                }
                else if (syringe.fluidVolume > 5.7f && syringe.airVolume < .1f)
                {
                    // Passes with more than 5.7 mL of fluid and less than 0.1 mL of air; step 30
                    // adds the 6.5 upper limit before the needle may leave the vial.
                    Correct();
                }
                else if (currentError == 0 && medicationManager.localScale != new Vector3(1f, 1f, 1f))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    arrayStep = 28;
                    Correct();
                }
            }

            //remove syringe from vial
            else if (arrayStep == 30)
            {
                if (medAdmin.currentSyringe == null)
                {
                    arrayStep = 100;
                    ready = true;
                }
                else if (medAdmin.currentMed == null)
                {
                    arrayStep = 100;
                    ready = true;
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (currentError == 0 && syringe.fluidVolume >= 6.5f)
                {
                    // Fluid must lie above 5.7 and below 6.5 before removal counts. For example,
                    // 6.8 latches error 2, and 6.0 afterwards replays step 30 through arrayStep
                    // 29.
                    placeholderText = "You have drawn up too much medication.\n\nPush the plunger inward so that the syringe contains 6mL of Normal Saline.";
                    currentError = 2;
                    Incorrect();
                }
                else if (currentError == 2 && syringe.fluidVolume < 6.5f)
                {
                    arrayStep = 29;
                    Correct();
                }
                else if (currentError == 0 && syringe.fluidVolume <= 5.7f)
                {
                    placeholderText = "The syringe does not contain enough medication.\n\nPull the plunger back so that the syringe contains 6mL of Normal Saline.";
                    currentError = 3;
                    Incorrect();
                }
                else if (currentError == 3 && syringe.fluidVolume > 5.7f)
                {
                    arrayStep = 29;
                    Correct();
                }
                else if (currentError == 0 && medicationManager.localScale != new Vector3(1f, 1f, 1f))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    arrayStep = 29;
                    Correct();
                }
                else if (!vial.inVial && currentError == 0)
                {
                    // With the volume in range and no pending error, pulling the needle out passes
                    // the step.
                    Correct();
                }
                else if (!vial.inVial && currentError != 0 && currentError != 5)
                {
                    // If the needle leaves while an error is still pending, error 5 asks for it to
                    // go back in. Reinserting only clears the latch, so the volume checks above
                    // run again on later frames.
                    placeholderText = "Insert the needle of the syringe back into the vial to draw the correct amount of medication.";
                    currentError = 5;
                    Incorrect();
                }
                else if ((vial.inVial && currentError == 5))
                {
                    currentError = 0;
                }

                else if (currentError == 0 && medicationManager.localScale != new Vector3(1f, 1f, 1f))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    arrayStep = 29;
                    Correct();
                }


            }



            //waste down to 5 mL
            else if (arrayStep == 31)
            {
                if (medAdmin.currentSyringe == null)
                {
                    currentError = 0;
                    arrayStep = 100;
                    ready = true;
                }
                else if (medAdmin.currentMed == null)
                {
                    currentError = 0;
                    arrayStep = 100;
                    ready = true;
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (vial.inVial == true && currentError == 0)
                {
                    placeholderText = "Remove the syringe from the medication vial.";
                    currentError = 2;
                    Incorrect();
                }
                else if (vial.inVial == false && currentError == 2)
                {
                    arrayStep = 30;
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
                    arrayStep = 30;
                    Correct();
                }
                else if (currentError != 10 && syringe.fluidVolume < 4f)
                {
                    // Dropping below 4 mL ends this attempt: error 10 asks for the syringe to be
                    // discarded, and the currentSyringe null test at the top then moves to
                    // recovery state 100 with the latch cleared.
                    placeholderText = "You have wasted too much medication and must restart this portion of the tutorial.  Click <color=#E06538>Discard Current Syringe</color>.";
                    currentError = 10;
                    Incorrect();

                }
                else if (currentError == 0 && syringe.fluidVolume < 5.2f)
                {
                    // The 5 mL target is met below 5.2, so accepted fluid runs from 4 up to 5.2.
                    // For example, 4.9 passes and 3.8 takes the wasted-medication path above.
                    Correct();
                }
                //medication manager closed at the wrong time
                else if (currentError != 1 && medicationManager.localScale != new Vector3(1f, 1f, 1f))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    arrayStep = 30;
                    Correct();
                }
            }

            //label syringe
            else if (arrayStep == 32)
            {
                if (medAdmin.currentSyringe == null)
                {
                    currentError = 0;
                    arrayStep = 100;
                    ready = true;
                }
                else if (medAdmin.currentMed == null)
                {
                    currentError = 0;
                    arrayStep = 100;
                    ready = true;
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (vial.inVial == true && currentError == 0)
                {
                    placeholderText = "Remove the syringe from the medication vial.";
                    currentError = 2;
                    Incorrect();
                }
                else if (vial.inVial == false && currentError == 2)
                {
                    arrayStep = 31;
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
                    arrayStep = 31;
                    Correct();
                }
                else if (currentError != 10 && syringe.fluidVolume < 4f)
                {
                    placeholderText = "You have wasted too much medication and must restart this portion of the tutorial.  Click <color=#E06538>Discard Current Syringe</color>.";
                    currentError = 10;
                    Incorrect();

                }
                //medication manager closed at the wrong time
                else if (currentError != 1 && medicationManager.localScale != new Vector3(1f, 1f, 1f))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    arrayStep = 31;
                    Correct();
                }
                else if (syringe.medLabel != "")
                {
                    // Passes once medLabel differs from the empty string. The checks above still
                    // catch a needle back in the vial, new air or extra wasting while the label is
                    // made.
                    Correct();
                }
            }

            //drag syringe
            else if (arrayStep == 33)
            {
                // A filled slotSyringes list means the syringe was dropped into Prepared
                // Medications. This test comes first because the code elsewhere treats a null
                // currentSyringe with filled slots as a syringe moved there, which the null test
                // below would otherwise read as a discard.
                if (currentError == 0 && medAdmin.slotSyringes.Count >= 1)
                {
                    Correct();
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                //No syringe to add
                else if (medAdmin.currentSyringe == null)
                {
                    currentError = 0;
                    arrayStep = 100;
                    ready = true;
                }
                //No medication to add
                else if (medAdmin.currentMed == null)
                {
                    currentError = 0;
                    arrayStep = 100;
                    ready = true;
                }

                else if (vial.inVial == true && currentError == 0)
                {
                    placeholderText = "Remove the syringe from the medication vial.";
                    currentError = 2;
                    Incorrect();
                }
                else if (vial.inVial == false && currentError == 2)
                {
                    arrayStep = 32;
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
                    arrayStep = 32;
                    Correct();
                }
                else if (currentError != 10 && syringe.fluidVolume < 4f)
                {
                    placeholderText = "You have wasted too much medication and must restart this portion of the tutorial.  Click <color=#E06538>Discard Current Syringe</color>.";
                    currentError = 10;
                    Incorrect();

                }

                //medication manager closed at the wrong time
                else if (currentError != 1 && medicationManager.localScale != new Vector3(1f, 1f, 1f))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    arrayStep = 32;
                    Correct();
                }

                else if (syringe.medLabel == null || syringe.medLabel == "")
                {
                    // Without a label, the player is sent back to step 32.
                    placeholderText = "Click <color=#E06538>Add Medication Label</color>and create a medication label.";
                    arrayStep = 32;
                    Incorrect();
                }

            }

            //close medication manager
            else if (arrayStep == 34)
            {

                // Passes when the manager closes. Removing the syringe from Prepared Medications
                // first sends the player back to step 33.
                if (medicationManager.localScale == new Vector3(0f, 0f, 0f))
                {
                    phys.objectClicked = null;
                    Correct();
                }

                else if (medAdmin.slotSyringes.Count == 0)
                {
                    placeholderText = "Click the syringe and drag it to the <color=#E06538>Add To Prepared Medications</color> window with the text <color=#E06538>Drop Here</color>.";
                    arrayStep = 33;
                    Incorrect();
                }
            }

            //select syringe
            else if (arrayStep == 35)
            {

                // After a close-manager error, an empty prepared list means the syringe was taken
                // back out, so the player returns to step 33 with the latch cleared.
                if (currentError == 2 && medAdmin.slotSyringes.Count == 0)
                {
                    currentError = 0;
                    placeholderText = "Click the syringe and drag it to the <color=#E06538>Add To Prepared Medications</color> window with the text <color=#E06538>Drop Here</color>.";
                    arrayStep = 33;
                    Incorrect();
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (selectedObject == "syringe12mL")
                {
                    // Selecting the prepared syringe, named syringe12mL, passes. Clearing
                    // objectClicked keeps an older click from reaching step 36's site checks.
                    phys.objectClicked = null;
                    Correct();
                }
                else if (currentError == 0 && medicationManager.localScale != new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "Close the medication manager window.";
                    currentError = 2;
                    Incorrect();
                }
                else if (currentError == 2 && medicationManager.localScale == new Vector3(0f, 0f, 0f))
                {
                    arrayStep = 34;
                    Correct();
                }
                else if (currentError == 0 && patientMonitor.localScale != new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "Close the patient monitor window.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && patientMonitor.localScale == new Vector3(0f, 0f, 0f))
                {
                    arrayStep = 34;
                    Correct();
                }
                else if (currentError == 0 && dropDown.currentWindow.name != "Medications")
                {
                    placeholderText = "You have selected the incorrect menu.\n\nReturn to the <color=#E06538>Medications</color> menu.";
                    currentError = 3;
                    Incorrect();
                }
                else if (currentError == 3 && dropDown.currentWindow.name == "Medications")
                {
                    arrayStep = 34;
                    Correct();
                }
                else if (currentError == 0 && phys.selectedObject != null && selectedObject != "syringe12mL")
                {
                    placeholderText = "You have selected an incorrect item.\n\nClick the syringe on the <color=#E06538>Medications</color> menu under the <color=#E06538>Prepared Medications</color> heading.";
                    currentError = 4;
                    Incorrect();
                }

                else if (currentError == 4 && phys.selectedObject == null)
                {
                    arrayStep = 34;
                    Correct();
                }

            }

            //add syringe medication admin
            else if (arrayStep == 36)
            {

                if (currentError == 2 && medAdmin.slotSyringes.Count == 0)
                {
                    currentError = 0;
                    placeholderText = "Click the syringe and drag it to the <color=#E06538>Add To Prepared Medications</color> window with the text <color=#E06538>Drop Here</color>.";
                    arrayStep = 33;
                    Incorrect();
                }
                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (currentError == 0 && medicationManager.localScale != new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "Close the medication manager window.";
                    currentError = 2;
                    Incorrect();
                }
                else if (currentError == 2 && medicationManager.localScale == new Vector3(0f, 0f, 0f))
                {
                    arrayStep = 34;
                    Correct();
                }
                else if (currentError == 0 && patientMonitor.localScale != new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "Close the patient monitor window.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && patientMonitor.localScale == new Vector3(0f, 0f, 0f))
                {
                    currentError = 0;
                    arrayStep = 34;
                    Correct();
                }
                //Player selects IV/IO or IM injection
                else if ((currentError == 0 && phys.objectClicked != null && selectedObject == "syringe12mL") || (currentError == 0 && phys.objectClicked != null && selectedObject == "syringeApplied"))
                {
                    // The syringe counts as attached on a click whose object name contains Saline
                    // Lock or luerlock. The SyringeApplied on phys.activeObject is cached for the
                    // volume checks, and the return skips the waste check on this frame.
                    if (phys.objectClicked.name.Contains("Saline Lock") || phys.objectClicked.name.Contains("luerlock"))
                    {
                        syringeApplied = phys.activeObject.GetComponent<SyringeApplied>();
                        Correct();
                        return;
                    }
                    else if (phys.objectClicked.name == "male_shoulder_left" || phys.objectClicked.name == "male_shoulder_right" || phys.objectClicked.name == "male_leg_upper_left"
                           || phys.objectClicked.name == "male_leg_upper_right" || phys.objectClicked.name.Contains("Bag"))
                    {
                        if (dropDown.currentWindow.name == "Medication Administration")
                        {
                            // Shoulder, thigh and bag clicks are treated as the wrong site only
                            // once the Medication Administration window is open. Error 3 then
                            // waits for the player to leave that window, which replays step 36.
                            syringeApplied = phys.activeObject.GetComponent<SyringeApplied>();
                            placeholderText = "You have clicked on an incorrect location.\n\nClick the <color=#E06538>X</color> to return to the scene view.";
                            currentError = 3;
                            phys.objectClicked = null;
                            Incorrect();
                        }
                    }
                    else
                    {
                        // Any other clicked object is rejected without a latch, and clearing
                        // objectClicked keeps the same click from repeating on the next frame.
                        placeholderText = "You have clicked on an incorrect location.\n\nClick on the medication port of the IV line or the saline lock to attach the syringe.";
                        phys.objectClicked = null;
                        Incorrect();
                    }
                }

                else if (currentError == 3 && dropDown.currentWindow.name != "Medication Administration")
                {
                    arrayStep = 35;
                    Correct();
                }

                else if (currentError == 0 && selectedObject != "syringe12mL" && selectedObject != "syringeApplied")
                {
                    placeholderText = "Do not deselect the prepared syringe.\n\nClick the syringe on the <color=#E06538>Medications</color> menu under the <color=#E06538>Prepared Medications</color> heading.";
                    currentError = 4;
                    Incorrect();
                }
                else if (currentError == 4 && (selectedObject == "syringe12mL" || selectedObject == "syringeApplied"))
                {

                    arrayStep = 35;
                    Correct();
                }

                // Runs after the chain on every frame except the one that attaches the syringe.
                // Less than 4 mL left in the attached syringe fails the tutorial, and currentError
                // 100 keeps this from repeating.
                if (currentError != 100 && syringeApplied != null && syringeApplied.fluidVolume < 4f)
                {
                    placeholderText = "You have wasted too much medication and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
            }

            //administer syringe
            else if (arrayStep == 37)
            {
                // Leaving the administration window drops the cached syringe and returns to step
                // 36, so it must be attached again.
                if (dropDown.currentWindow.name != "Medication Administration")
                {
                    phys.objectClicked = null;
                    syringeApplied = null;
                    placeholderText = "Return to the <color=#E06538>Medication Administration</color> window.\n\nClick on the medication port of the IV line or the saline lock to attach the syringe.";
                    arrayStep = 36;
                    Incorrect();
                }

                else if (currentError != 100 && !phys.appliedItems.ContainsKey("bag_xj") && !phys.appliedItems.ContainsKey("bag_forearm_left") && !phys.appliedItems.ContainsKey("bag_forearm_right") && !phys.appliedItems.ContainsKey("bag_foot_left") && !phys.appliedItems.ContainsKey("bag_foot_right"))
                {
                    placeholderText = "You have failed to follow tutorial directions and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 100;
                    Incorrect();
                    ready = false;
                }
                else if (syringeApplied != null && syringeApplied.fluidVolume < .1f)
                {
                    // An attached syringe holding under 0.1 mL counts as fully pushed.
                    Correct();
                }

                else if (dropDown.currentWindow.name == "Medication Administration" && syringeApplied == null)
                {
                    // Being inside the window with no cached syringe is treated as discarding too
                    // soon, which ends the tutorial and stops polling.
                    placeholderText = "You have discarded the medication too soon and must restart the tutorial.\n\nClick <color=#E06538>Menu</color> at the top left of your screen and select <color=#E06538>Return To Main Menu</color>.";
                    currentError = 10;
                    Incorrect();
                    ready = false;
                }
            }
            //end admin screen
            else if (arrayStep == 38)
            {
                // An empty prepared list passes step 38. Otherwise, a selection other than
                // syringeApplied latches error 2.
                if (medAdmin.slotSyringes.Count == 0)
                {
                    Correct();
                }
                else if (currentError != 2)
                {
                    if (phys.selectedObject == null || selectedObject != "syringeApplied")
                    {
                        placeholderText = "Select your prepared syringe from the <color=#E06538>Medications</color>menu.";
                        currentError = 2;
                        Incorrect();
                    }

                }
                // This window check is a separate if, so it runs on the same frames as the test
                // above. With no pending error, leaving Medication Administration latches error 1,
                // and returning replays step 38 through arrayStep 37.
                if (currentError == 0 && dropDown.currentWindow.name != "Medication Administration")
                {
                    placeholderText = "You have performed an incorrect action.  Return to the <color=#E06538>Medication Administration</color> window.\n\nClick on the medication port of the IV line or the saline lock to attach the syringe.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && dropDown.currentWindow.name == "Medication Administration")
                {
                    arrayStep = 37;
                    Correct();
                }
            }

            else if (arrayStep == 39)
            {
                // The transport popup at full scale means the transfer button was pressed.
                if (transportPopUp.localScale == new Vector3(1f, 1f, 1f))
                {
                    Correct();
                }
            }

            else if (arrayStep == 40)
            {
                // phys.inAmbulance passes the step. Closing the popup without choosing returns to
                // step 39.
                if (phys.inAmbulance)
                {
                    Correct();
                }
                //Pop-up closed early
                else if (transportPopUp.localScale == new Vector3(0f, 0f, 0f))
                {
                    placeholderText = "When you are ready to move on, click the <color=#E06538>Transfer To Ambulance</color> button under the <color=#E06538>Other</color> menu.";
                    arrayStep = 39;
                    Incorrect();
                }

            }

            else if (arrayStep == 41)
            {
                if (endScreen.gameObject.activeSelf)
                {
                    // The details text is cached when the end screen becomes active so step 42 can
                    // watch it.
                    detailsText = endScreen.detailsText;
                    Correct();
                }
            }

            else if (arrayStep == 42)
            {
                // Any change from the default prompt means a result entry was clicked. After this
                // Correct, the final message at index 43 shows, and no branch follows it.
                if (detailsText.text != "Click an event for more details")
                {
                    Correct();
                }
            }
            else if (arrayStep == 100)
            {

                // Recovery state entered when the vial or syringe was lost mid-procedure. It asks
                // for the manager to be reopened (error 1), prepared syringes removed (error 4),
                // the current syringe discarded (error 2) and the current medication discarded
                // (error 3); each latch clears when its condition does.
                if (currentError == 0 && medicationManager.localScale != new Vector3(1f, 1f, 1f))
                {
                    placeholderText = "Return to the <color=#E06538>Medication Manager</color>.";
                    currentError = 1;
                    Incorrect();
                }
                else if (currentError == 1 && medicationManager.localScale == new Vector3(1f, 1f, 1f))
                {
                    // Reopening the manager after error 1 leaves recovery at once and restarts at
                    // step 24 through arrayStep 23, even if a syringe or vial remains.
                    arrayStep = 23;
                    Correct();
                }
                else if (currentError == 0 && medAdmin.slotSyringes.Count != 0)
                {
                    placeholderText = "Do not add syringes to <color=#E06538>Prepared Medications</color> at this time.\n\nScroll the menu down and click the syringe under <color=#E06538>Prepared Medications</color> to continue.";
                    currentError = 4;
                    Incorrect();
                }
                else if (currentError == 4 && medAdmin.slotSyringes.Count == 0)
                {
                    currentError = 0;
                }
                else if (currentError == 0 && medAdmin.currentSyringe != null)
                {
                    placeholderText = "Click <color=#E06538>Discard Current Syringe</color> to continue to the tutorial.";
                    currentError = 2;
                    Incorrect();
                }
                else if (currentError == 0 && medAdmin.currentMed != null)
                {
                    placeholderText = "Click <color=#E06538>Discard Current Medication</color> to continue to the tutorial.";
                    currentError = 3;
                    Incorrect();
                }
                else if (currentError == 2 && medAdmin.currentSyringe == null)
                {
                    currentError = 0;
                }
                else if (currentError == 3 && medAdmin.currentMed == null)
                {
                    currentError = 0;
                }

                else if (medAdmin.currentMed == null && medAdmin.currentSyringe == null && medicationManager.localScale == new Vector3(1f, 1f, 1f) && medAdmin.slotSyringes.Count == 0)
                {
                    // With the manager open and the vial, syringe and prepared list all empty,
                    // arrayStep 23 plus Correct restarts the procedure at step 24.
                    arrayStep = 23;
                    Correct();
                }
            }
        }


    }
}
