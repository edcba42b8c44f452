using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Shows the arrival countdown and ends the scenario when the time runs out.
/// </summary>
public class ArrivalTimer : MonoBehaviour
{

    private TextMeshProUGUI countdownText;
    private Physiology phys;

    void Start()
    {
        //Grabs the arrival timer UI components from other scripts
        countdownText = transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        phys = PatientParts.patient.GetComponent<Physiology>();
    }

    //Sets UI pop up window that shows the clock that will end the scenario after a timer off a random amount of time has expired
    //The pop up windown removes itself when arrival time is reached and recalls the chosen endscenario
    //The amount of reaction time offered is dependent upon the level of care, which is chosen in a separate script
    public IEnumerator Countdown(int time)
    {
        // The end time is fixed from Time.time, which is scaled, so pausing also stops the
        // countdown.
        var endTime = Time.time + (time);

        transform.localScale = new Vector3(1, 1, 1);

        while (Time.time < endTime)
        {
            // Example: 125 seconds left shows "2:05".
            countdownText.text = TimeSpan.FromSeconds(endTime - Time.time).Minutes.ToString() + ":" + TimeSpan.FromSeconds(endTime - Time.time).Seconds.ToString("00");
            yield return new WaitForSeconds(1); 
        }

        countdownText.text = "0:00";

        transform.localScale = new Vector3(0, 0, 0);

        // Sets the time scale back to 1 and frees the cursor so the end-scenario screen can be
        // used.
        if (Time.timeScale != 1)
        {
            Time.timeScale = 1;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = (true);
        }
    
        phys.EndScenario();
    }
}
