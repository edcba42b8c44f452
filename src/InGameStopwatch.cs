/*
 * Counts elapsed time while enabled, shows it as mm:ss and flashes orange with a single beep at
 * each whole minute. PlayPause and ResetButton are button handlers that also deselect their button
 * after 0.25 seconds, and Expand and Close play the panel's animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InGameStopwatch : MonoBehaviour
{
    public TextMeshProUGUI stopwatchText;
    float timeStart;

    //Stopwatch Paramters
    public bool stopwatchEnabled;
    /// <summary>
    /// Starts true so the 00:00 reading at start or after a reset does not beep.
    /// </summary>
    private bool soundPlayed = true;
    private float previousValue;
    public float stopwatchValue;
    Animator anim;
    public bool expanded;

    AudioSource aud;
    public AudioClip beep;

    void Awake()
    {
        anim = GetComponent<Animator>();
        aud = GetComponentInParent<AudioSource>();
    }

    public void PlayPause(UIButton button)
    {
        if (button != null) { StartCoroutine(ButtonCoolDown(button)); }
        if (stopwatchEnabled)
        {
            stopwatchEnabled = false;
            previousValue = stopwatchValue;
            stopwatchText.color = Color.white;
        }
        else
        {
            timeStart = Time.time;
            stopwatchEnabled = true;
        }
    }


    public void ResetButton(UIButton button)
    {
        if (button != null) { StartCoroutine(ButtonCoolDown(button)); }
        soundPlayed = true;
        timeStart = Time.time;
        stopwatchText.text = "00:00";
        stopwatchValue = 0;
        previousValue = 0;
    }

    IEnumerator ButtonCoolDown(UIButton button)
    {
        yield return new WaitForSeconds(0.25f);
        button.Deselect();
    }


    void Update()
    {
        if (stopwatchEnabled)
        {
            // Time since the last resume is added to the total saved at the last pause: run 10 s,
            // pause, resume, and 5 s later this reads 15. Time.time is scaled, so the count stops
            // while the game is paused.
            stopwatchValue = previousValue + Time.time - timeStart;

            System.TimeSpan time = System.TimeSpan.FromSeconds(stopwatchValue);
            string answer = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
            stopwatchText.text = answer;

            // soundPlayed is cleared on any nonzero second, so the beep fires once each time the
            // count reaches a new minute.
            if (time.Seconds == 0)
            {
                stopwatchText.color = new Color32(224, 101, 56, 255);
                if (!soundPlayed)
                {
                    aud.PlayOneShot(beep);
                    soundPlayed = true;
                }
            }
            else
            {
                stopwatchText.color = Color.white;
                soundPlayed = false;
            }
        }
    }

    public void Close()
    {
        anim.Play("Contract Notification");
        expanded = false;
    }

    public void Expand()
    {
        anim.Play("Expand Notification");
        expanded = true;
    }
}
