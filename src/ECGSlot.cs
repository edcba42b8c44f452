using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stores one recorded ECG printout and reopens it in the shared twelve-lead window when clicked.
/// </summary>
public class ECGSlot : MonoBehaviour
{
	List<float> lineList1 = new List<float>();
	List<float> lineList2 = new List<float>();
	List<float> lineList3 = new List<float>();

	string printMode;
	TwelveLeadPopup windowScript;
	
	string dataPR;
	string dataQRS;
	string dataQT;
	string dataAxes;
	string dataInterpretation1;
	string dataInterpretation2;
	string dataAge;
	string dataSex;
	string dataDate;
	string dataHR;
	string dataCount;
	string dataTime;
	string dataRecordID;

	string dataETCO2;
	string dataRespRate;
	string dataSpO2;

	/*
	 * this stores the corresponding go object twelvelead your clicking on so that it draws the text images correct. Example: for 12-lead item lying around, printMode would be twelveLead
	 * for when you check the ecg machine (so it draws the graph independent of which slot was clicked), use the PrintMode function for both buttons.
	 */
	public void Initialize(List<float> myLineList1, List<float> myLineList2, List<float> myLineList3, string myPrintMode, Dictionary<string,string> myEcgData, TwelveLeadPopup myWindowScript)
	{
		// The vital-sign keys are optional and default to "--"; every other key listed below is
		// required, or the indexer throws KeyNotFoundException. The caller's dictionary is
		// modified in place.
		if (!myEcgData.ContainsKey("spo2"))
			myEcgData["spo2"] = "--";
		if (!myEcgData.ContainsKey("etco2"))
			myEcgData["etco2"] = "--";
		if (!myEcgData.ContainsKey("respRate"))
			myEcgData["respRate"] = "--";

		// The lists are kept by reference, so later changes by the caller show up when the slot is
		// opened.
		lineList1 = myLineList1;
		lineList2 = myLineList2;
		lineList3 = myLineList3;
		printMode = myPrintMode;
		windowScript = myWindowScript;

		dataPR = myEcgData["PR"];
		dataQRS = myEcgData["QRS"];
		dataQT = myEcgData["QT"];
		dataAxes = myEcgData["Axes"];
		dataInterpretation1 = myEcgData["Interpretation1"];
		dataInterpretation2 = myEcgData["Interpretation2"];
		dataAge = myEcgData["Age"];
		dataSex = myEcgData["Sex"];
		dataDate = myEcgData["Date"];
		dataHR = myEcgData["HR"];
		dataCount = myEcgData["Count"];
		dataTime = myEcgData["Time"];
		dataRecordID = myEcgData["RecordID"];
		dataETCO2 = myEcgData["etco2"];
		dataSpO2 = myEcgData["spo2"];
		dataRespRate = myEcgData["respRate"];

	}


	public void Clicked()
	{
		// printMode is set before Open so the window draws in this slot's mode.
		windowScript.printMode = printMode;
        // The argument order is respiratory rate, EtCO2, SpO2, which differs from the order the
        // fields are declared in.
        windowScript.Open(lineList1, lineList2, lineList3, dataPR, dataQRS, dataQT, dataAxes, dataInterpretation1, dataInterpretation2, dataAge, dataSex, dataDate, dataHR, dataCount, dataTime, dataRecordID, dataRespRate, dataETCO2, dataSpO2);
	}
}
