/*
 * Dispatch pop-up that shows scenario info and starts the scenario on the first button press. That
 * first press reveals the top bar, right panel and dropdown, records the start time, sets
 * timeScale to 1, logs a stealth start event, fades out the black screen and relabels the button
 * "Continue". Every later press only contracts the pop-up.
 */
using UnityEngine;
using TMPro;

public class Dispatch : MonoBehaviour {
    
    public TextMeshProUGUI dispatchText;
    public Transform topBar;
    public Transform rightPanel;
    public Transform dropdown;
    Physiology phys;
    bool scenarioStarted;

    public TextMeshProUGUI buttonText;
    PopUp myPopUp;

    // Use this for initialization
    void Start () {
        phys = PatientParts.patient.GetComponent<Physiology>();
        scenarioStarted = false;
        myPopUp = GetComponent<PopUp>();
	}

    public void LoadInfo(string info)
    {
        dispatchText.text = info;
    }
    
    public void StartScenario()
    {
        if(!scenarioStarted)
        {
            myPopUp.Contract();
            topBar.localScale = new Vector3(1f, 1f, 1f);
            rightPanel.localScale = new Vector3(1f, 1f, 1f);
            dropdown.localScale = new Vector3(1f, 1f, 1f);
            phys.startTime = System.DateTime.Now;
            Time.timeScale = 1f;
            phys.NewStealthEvent("Scenario Started: " + ScenarioVariables.scenarioFullName, "ScenarioStart");
            phys.StartCoroutine(phys.FadeOut(phys.blackScreen));

            buttonText.text = "Continue";
            scenarioStarted = true;
        }
        else
        {
            myPopUp.Contract();
        }
    }
}
