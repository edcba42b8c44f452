/*
 * Builds the end-of-scenario results screen. Each AddResult adds a ResultsBar to the list and
 * appends one record to dataString. SelectEvent shows the vitals of a chosen event,
 * ReturnToMainMenu loads the menu scene, and CriticalError marks the result as failed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

public class EndScenarioScreen : MonoBehaviour
{
    public GameObject resultsBar;
    public Transform resultsContent;

    public TextMeshProUGUI resultsText;
    public TextMeshProUGUI detailsText;

    public ErrorPopup errorPopup;

    /// <summary>
    /// ResultsBar receives the raw arguments, including a null recordedEvent; the null replacements
    /// that follow only affect the record written to dataString.
    /// </summary>
    public void AddResult(string timeStamp, string message, string comments,string resultColour, RecordedEvent recordedEvent)
	{
        if(comments != null)
		{
            // A non-null comment gets a leading newline so it sits on its own line below the
            // message in the bar, and the stored record keeps that newline too.
            comments = "\n" + comments; // creates the spacing of the new line
        }
        GameObject newResult = Instantiate(resultsBar, resultsContent);
        newResult.GetComponent<ResultsBar>().Initialize(timeStamp, "<font=\"Montserrat-SemiBold SDF\">"+message+"</font>" + comments, resultColour, recordedEvent);
        
        if(timeStamp == null)
		{
            timeStamp = "";
		}
        if(message == null)
		{
            message = "";
		}
        if(comments == null)
		{
            comments = "";
		}
		// With no event, a placeholder with empty strings and a new VitalSign supplies the
		// record's event and vital fields. Null strings in a real event are replaced with empty
		// ones on that event object itself.
		if (recordedEvent == null)
		{
			VitalSign vital = new VitalSign();
            recordedEvent = new RecordedEvent("", "", "", vital);
		}
		if (recordedEvent.eventName == null)
		{
			recordedEvent.eventName = "";
		}
		if (recordedEvent.eventTarget == null)
		{
			recordedEvent.eventTarget = "";
		}
		if (recordedEvent.eventUnit == null)
		{
			recordedEvent.eventUnit = "";
		}
		if (recordedEvent.vitalSign.ECGRhythm == null)
		{
			recordedEvent.vitalSign.ECGRhythm = "";
		}
		if (recordedEvent.vitalSign.LOC == null)
		{
			recordedEvent.vitalSign.LOC = "";
		}
		// Records are separated by semicolons, with none before the first.
		if(dataString != "")
		{
            dataString += ";";
		}
        // Each record has 21 fields joined by "|": time, message, comments and colour; then event
        // name, target, dose and unit; then thirteen vital signs, from heart rate to nausea.
        dataString += timeStamp + "|" + message + "|" + comments + "|" + resultColour + "|" + recordedEvent.eventName + "|" +
            recordedEvent.eventTarget + "|" + recordedEvent.eventDose + "|" + recordedEvent.eventUnit + "|" + recordedEvent.vitalSign.heartRate + "|"
            + recordedEvent.vitalSign.respRate + "|" + recordedEvent.vitalSign.bpSystolic + "|" + recordedEvent.vitalSign.bpDiastolic + "|" + recordedEvent.vitalSign.spo2 + "|"
            + recordedEvent.vitalSign.temperature + "|" + recordedEvent.vitalSign.etco2 + "|" + recordedEvent.vitalSign.ECGRhythm + "|" + recordedEvent.vitalSign.glucose + "|"
            + recordedEvent.vitalSign.LOC + "|" + recordedEvent.vitalSign.ivFluid + "|" + recordedEvent.vitalSign.painScale + "|" + recordedEvent.vitalSign.nausea;
    }

    string dataString = "";

    public void CriticalError()
	{
        resultsText.text = "<color=\"red\">FAILED</color>";
    }

    public void UploadResults()
	{
	}

    IEnumerator Upload()
	{
		yield return null;
	}

    public void SelectEvent(RecordedEvent recordedEvent)
	{
        // here, a bunch of details get displayed based on the selected event inside the results window
        if (recordedEvent != null)
        {
            // Vitals are shown with fixed units. The IV fluid line appears only when some fluid
            // was given, and uses two decimals.
            detailsText.text = "<size=36>" + recordedEvent.timeStamp + "</size>\n\n" +
                "<font=\"Montserrat-Semibold SDF\">" + recordedEvent.message + "</font>" +
                "\n\n<font=\"Montserrat-Semibold SDF\">LOC: </font >" + recordedEvent.vitalSign.LOC + "\n\n" +
                "<font=\"Montserrat-Semibold SDF\">Heart Rate: </font>" + recordedEvent.vitalSign.heartRate + " bpm\n\n" +
                "<font=\"Montserrat-Semibold SDF\">Respiratory Rate: </font>" + recordedEvent.vitalSign.respRate + " /min\n\n" +
                "<font=\"Montserrat-Semibold SDF\">Blood Pressure: </font>" + recordedEvent.vitalSign.bpSystolic + "/" + recordedEvent.vitalSign.bpDiastolic + " mmHg\n\n" +
                "<font=\"Montserrat-Semibold SDF\">SpO<sub>2</sub>: </font>" + recordedEvent.vitalSign.spo2 + "%\n\n" +
                "<font=\"Montserrat-Semibold SDF\">EtCO<sub>2</sub>: </font>" + recordedEvent.vitalSign.etco2 + " mmHg\n\n" +
                "<font=\"Montserrat-Semibold SDF\">Temperature: </font>" + recordedEvent.vitalSign.temperature + "°C\n\n" +
                "<font=\"Montserrat-Semibold SDF\">Blood Glucose: </font>" + recordedEvent.vitalSign.glucose + "mmol/L\n\n";
            if (recordedEvent.vitalSign.ivFluid > 0)
			{
                detailsText.text += "<font=\"Montserrat-Semibold SDF\">Total IV Fluid Administered: </font>" + recordedEvent.vitalSign.ivFluid.ToString("F2") + " mL\n";
            }
        }
        else
		{
            detailsText.text = "There are no details for this event";
		}
	}

    public void ReturnToMainMenu()
	{
        StartCoroutine(LoadScene());
	}

    IEnumerator LoadScene()
    {
        // Single mode replaces the loaded scenes; once loading finishes, the scene at build index
        // 1 is made active.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("Main Menu", LoadSceneMode.Single);
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
        SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(1));
    }
}
