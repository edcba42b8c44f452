/*
 * In-game console, toggled with the backquote key, for reading and overriding patient vitals.
 * Opening it copies the current values from Physiology into the input fields. ApplySettings parses
 * them back into patientData and the matching Physiology fields, then hides the panel. While the
 * console is open, the read-only labels are rewritten every frame. It can also force ECG rhythms
 * through the scenario interface and toggle an end screen that the scenario fills from the event
 * list.
 */
using UnityEngine;
using TMPro;

public class DevelopmentConsole : MonoBehaviour
{
    /// <summary>
    /// Hiding sets alpha, interactable, blocksRaycasts and scale to zero or false together, and
    /// opening reverses all four.
    /// </summary>
    CanvasGroup canvasGroup;
    bool windowOpen;
    Physiology phys;
    /// <summary>
    /// The scenario component, found on the patient by interface. NewRhythm and ShowEndScreen call
    /// into it.
    /// </summary>
    IScenario scenarioScript;

    private int heartRate;
    private int respRate;
    private int bpSystolic;
    private int bpDiastolic;
    private int spo2;
    private int etco2;
    private float temperature;
    private float glucose;
    private string ecgRhythm;

    public TMP_InputField input_heartRate;
    public TMP_InputField input_respRate;
    public TMP_InputField input_bpSystolic;
    public TMP_InputField input_bpDiastolic;
    public TMP_InputField input_spo2;
    public TMP_InputField input_etco2;
    public TMP_InputField input_temperature;
    public TMP_InputField input_glucose;
    public TextMeshProUGUI input_ecgRhythm;
    public TMP_InputField input_svtLimit;

    // Labels
    public TextMeshProUGUI loc;
    public TextMeshProUGUI sedationLevel;
    public TextMeshProUGUI dissociationSedation;
    public TextMeshProUGUI fullSedation;
    public TextMeshProUGUI oxygenReserve;
    public TextMeshProUGUI oxygenReserveFactor;
    public TextMeshProUGUI oxygenSatUnresponsive;
    public TextMeshProUGUI svtCount;
    public TextMeshProUGUI bloodPressure;

    bool showEndScreen;
    public GameObject endScreen;
    public Transform endScreenContent;

    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        phys = PatientParts.patient.GetComponent<Physiology>();
        // The as cast leaves null when no component implements IScenario, and the later calls on
        // it would then throw.
        scenarioScript = PatientParts.patient.GetComponent(typeof(IScenario)) as IScenario;
    }

    public void ShowEndScreen()
    {
        // Closing destroys every child of the end-screen content, so the next evaluation starts
        // from an empty list. Opening asks the scenario to evaluate the event list.
        if (showEndScreen)
        {
            endScreen.SetActive(false);
            showEndScreen = false;
            // With 3 children, i runs 3, 2, 1 and destroys children 2, 1 and 0.
            for (int i = endScreenContent.childCount; i > 0;i--)
            {
                Destroy(endScreenContent.GetChild(i - 1).gameObject);                
            }
        }
        else
        {
            endScreen.SetActive(true);
            scenarioScript.EvaluateScenario(phys.eventList);
            showEndScreen = true;
        }
    }

    public void NewRhythm(string rhythm)
    {
        // A name that matches no branch does nothing.
        if (rhythm == "VTach")
        {
            scenarioScript.VTach();
        }
        else if (rhythm == "SVT")
        {
            scenarioScript.SVT();
        }
        else if (rhythm == "NSR")
        {
            scenarioScript.NSR();
        }
        else if (rhythm == "CoarseVF")
        {
            scenarioScript.CoarseVF();
        }
        else if (rhythm == "FineVF")
        {
            scenarioScript.FineVF();
        }
        else if (rhythm == "Asystole")
        {
            scenarioScript.Asystole();
        }

    }

    // Refresh the values shown in the console with what they are in game.
    void RefreshValues()
    {
        // Most values come from the keyed patientData table. Temperature, glucose and rhythm come
        // from Physiology fields instead.
        input_heartRate.text = phys.patientData["heartRate"].ToString();
        input_respRate.text = phys.patientData["respRate"].ToString();
        input_bpSystolic.text = phys.patientData["bpSystolic"].ToString();
        input_bpDiastolic.text = phys.patientData["bpDiastolic"].ToString();
        input_spo2.text = phys.patientData["spo2"].ToString();
        input_etco2.text = phys.patientData["etco2"].ToString();
        input_temperature.text = phys.temperature.ToString();
        input_glucose.text = phys.glucose.ToString();
        input_ecgRhythm.text = phys.currentRhythm;
        input_svtLimit.text = phys.patientData["svtLimit"].ToString();
    }

    // Set the values that were put in the console into the game.
    public void ApplySettings()
    {
        // Heart rate, resp rate and both pressures go to patientData and to the matching
        // Physiology field. Spo2, etco2 and svtLimit go only to patientData. int.Parse throws on
        // empty or non-numeric text; when it does, every value after the bad one keeps its old
        // value and the panel stays open.
        phys.patientData["heartRate"] = int.Parse(input_heartRate.text);
        phys.heartRate = int.Parse(input_heartRate.text);
        phys.patientData["respRate"] = int.Parse(input_respRate.text);
        phys.respRate = int.Parse(input_respRate.text);
        phys.patientData["bpSystolic"] = int.Parse(input_bpSystolic.text);
        phys.bpSystolic = int.Parse(input_bpSystolic.text);
        phys.patientData["bpDiastolic"] = int.Parse(input_bpDiastolic.text);
        phys.bpDiastolic = int.Parse(input_bpDiastolic.text);
        phys.patientData["spo2"] = int.Parse(input_spo2.text);
        phys.patientData["etco2"] = int.Parse(input_etco2.text);
        // float.Parse follows the current culture, so the decimal separator depends on the system
        // locale.
        phys.temperature = float.Parse(input_temperature.text);
        phys.glucose = float.Parse(input_glucose.text);
        phys.patientData["svtLimit"] = int.Parse(input_svtLimit.text);

        // These are the same hiding steps as the backquote toggle. windowOpen is left false, so
        // the next backquote press reopens the console and refreshes it.
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        transform.localScale = new Vector3(0, 0, 0);
        windowOpen = false;
    }

    void Update()
    {
        // Toggle the console being open/closed and refresh the values if opening.
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            if (windowOpen)
            {
                canvasGroup.alpha = 0;
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
                transform.localScale = new Vector3(0, 0, 0);
                windowOpen = false;
            }
            else
            {
                RefreshValues();
                canvasGroup.alpha = 1;
                canvasGroup.interactable = true;
                canvasGroup.blocksRaycasts = true;
                transform.localScale = new Vector3(1, 1, 1);
                windowOpen = true;
            }
        }

        // Show these values that cannot be changed (they are also constantly updated throughout the game).
        if (windowOpen)
        {
            loc.text = "LOC: " + phys.LOC;
            sedationLevel.text = "Sedation Level: " + phys.sedationLevel.ToString();
            dissociationSedation.text = "Dissociation Sedation: " + phys.patientData["dissociationSedation"].ToString();
            fullSedation.text = "Full Sedation: " + phys.patientData["fullSedation"].ToString();
            // Shows current and maximum reserve plus the limit, for example "Oxygen Reserve:
            // 80/100 (Limit: 20)".
            oxygenReserve.text = "Oxygen Reserve: " + phys.oxygenReserve.ToString() + "/" + phys.maxOxygenReserve.ToString() + " (Limit: " + phys.patientData["oxygenReserveLimit"] + ")";
            oxygenReserveFactor.text = "Oxygen Reserve Factor: " + phys.oxygenReserveFactor.ToString();
            oxygenSatUnresponsive.text = "Oxygen Sat Unresponsive: " + phys.patientData["oxygenSatUnresponsive"].ToString();
            svtCount.text = "SVT Count: " + phys.svtLimit.ToString();
            bloodPressure.text = "Blood Pressure: " + phys.bpSystolic.ToString() + "/" + phys.bpDiastolic.ToString();
        }
    }
}
