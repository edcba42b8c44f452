using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

/// <summary>
/// Report popup with three traces. printMode "3lead" or "12lead" selects the header layout; any
/// other value still draws the traces.
/// </summary>
public class TwelveLeadPopup : MonoBehaviour
{
    public UILineRenderer printer1, printer2, printer3;
    public Scrollbar scrollBar;
    public string printMode;
    public GameObject threeLeadText, twelveLeadText, headingText;
    public TextMeshProUGUI heading1, heading2, heading3, heading4, heading5, heading6;
    public TextMeshProUGUI titleText;
    public Image lineImage;

    public void Open(List<float> lineList1, List<float> lineList2, List<float> lineList3, string dataPR, string dataQRS, string dataQT, string dataAxes, string dataInterpretation1, string dataInterpretation2, string dataAge, string dataSex, string dataDate, string dataHR, string dataCount, string dataTime, string dataRecordID, string dataRespRate, string dataETCO2, string dataSpO2)
    {
        // Showing and hiding use scale 1 and 0 instead of deactivation, so the object stays
        // active.
        transform.localScale = new Vector3(1, 1, 1);
        // Clears UI focus so the control that opened the popup isn't left selected.
        EventSystem.current.SetSelectedGameObject(null);

        int i = 0;
        List<Vector2> points = new List<Vector2>();
        if(printMode == "3lead")
        {
            titleText.text = "Rhythm Strip";
            threeLeadText.SetActive(true);
            twelveLeadText.SetActive(false);
            headingText.SetActive(false);

            string headingStr = "<b>Record ID: " + dataRecordID + "</b> " + dataDate + " " + dataTime + " HR:" + dataHR;
            // "--" marks a missing reading. The value is left out of the heading and the channel
            // label shows a sensor message instead.
            if (dataSpO2 != "--")
            {
                headingStr += " SpO2:" + dataSpO2;
                // Relies on child order under threeLeadText: 0 is the heading, 2 the SpO2 label
                // and 3 the CO2 label.
                threeLeadText.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "SpO2";
            }
            else
            {
                threeLeadText.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "SpO2 Check Sensor";
            }
            if (dataETCO2 != "--")
            {
                headingStr += " EtCO2(mmHg)•RR:" + dataETCO2 + "•" + dataRespRate;
                threeLeadText.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "CO2";
            }
            else
            {
                threeLeadText.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "CO2FilterLineOff";
            }
            threeLeadText.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = headingStr;
        }
        else if(printMode == "12lead")
        {
            titleText.text = "12 Lead ECG";
            headingText.SetActive(true);
            threeLeadText.SetActive(false);
            twelveLeadText.SetActive(true);

            heading1.text = "<b>Name:</b>\nID:\nPatient ID:\nIncident:\nAge: " + dataAge;
            heading2.text = "\n" + dataRecordID + "\n\n\nSex: " + dataSex;
            heading3.text = "<b>12-Lead" + dataCount + "</b>\n" + dataDate + "\n" + dataPR + "\nQT/QTc\nP-QRS-T Axes";
            heading4.text = "<b>HR " + dataHR + " bpm</b>\n" + dataTime + "\n" + dataQRS + "\n" + dataQT + "\n" + dataAxes;
            heading5.text = dataInterpretation1;
            heading6.text = dataInterpretation2;
            // The divider is shown only when a second interpretation line exists.
            if(dataInterpretation2 == "")
            {
                lineImage.enabled = false;
            }
            else
            {
                lineImage.enabled = true;
            }
        }

        // Every trace uses 0.02 units per sample on x, matching TwelveLeadDraw.
        i = 0;
        points = new List<Vector2>();
        foreach (float line in lineList1)
        {
            points.Add(new Vector2(i * 0.02f, line));
            i += 1;
        }
        printer1.Points = points.ToArray();

        i = 0;
        points = new List<Vector2>();
        foreach (float line in lineList2)
        {
            points.Add(new Vector2(i * 0.02f, line));
            i += 1;
        }
        printer2.Points = points.ToArray();

        i = 0;
        points = new List<Vector2>();
        foreach (float line in lineList3)
        {
            if (printMode == "12lead")
            {
                points.Add(new Vector2(i * 0.02f, line));
            }
            else
            {
                // On the rhythm strip the third trace is divided by 100, so a raw 40 plots at 0.4.
                points.Add(new Vector2(i * 0.02f, line / 100f));
            }
            i += 1;
        }
        printer3.Points = points.ToArray();
        // Each report opens scrolled back to its start.
        scrollBar.value = 0;
    }

    public void Close()
    {
        // Empties traces and heading text so nothing from this report carries into the next Open.
        transform.localScale = new Vector3(0, 0, 0);
        printer1.Points = new Vector2[0];
        printer2.Points = new Vector2[0];
        printer3.Points = new Vector2[0];
        heading1.text = "";
        heading2.text = "";
        heading3.text = "";
        heading4.text = "";
        heading5.text = "";
        heading6.text = "";
    }
}
