/*
 * Simulates an infusion pump placed between a bag and an IV site. InitializePump spawns a cassette
 * and two rope links, one from the bag to the pump and one from the pump to iv_io. StartPump then
 * runs the Pump coroutine, which every 10 seconds moves rate/360 from the bag's volume into
 * volumeInfused and refreshes the displays. A missing bag, or a bag that would run dry, stops the
 * pump and starts an Alarm coroutine that beeps and blinks the screen until StopAlarm runs.
 * Coroutines are started and stopped by name so other methods can cancel them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IVPump : MonoBehaviour
{
    private Physiology phys;
    public GameObject iv_io;

    public GameObject bag;
    IVBag_Applied bagScript;
    GameObject obiSolver;
    public GameObject ropeObject;
    public GameObject cassette;

    GameObject rope;
    GameObject rope2;

    public string pumpLocation;
    public float rate;
    Animator anim;
    public float volumeInfused;
    public IVPumpWindow pumpWindow;
    bool isAlarming;
    AudioSource audioSource;
    public AudioClip alarmBeep;
    public AudioClip pumpSound;
    public Image topFlash;
    public Image bottomFlash;
    public TextMeshProUGUI pumpAStatus;
    public TextMeshProUGUI selectLine;
    public TextMeshProUGUI pumpAResults;

    public GameObject myCanvas;

    public void Clicked()
    {
        phys.ObjectClicked(gameObject);
    }
    void Awake()
    {
        phys = PatientParts.patient.GetComponent<Physiology>();
        obiSolver = GameObject.Find("Obi Solver");

        anim = GetComponent<Animator>();
        audioSource = GameObject.Find("Canvas").GetComponent<AudioSource>();
    }

    public void InitializePump()
    {
        // Needs bag and iv_io assigned and the Obi Solver found in Awake. The ropes are parented
        // to that solver, and bagScript is cached here for Pump.
        Instantiate(cassette, transform);
        rope = Instantiate(ropeObject, obiSolver.transform);
        rope.GetComponent<RopeScript>().IVPump1(bag.transform, transform);
        rope2 = Instantiate(ropeObject, obiSolver.transform);
        rope2.GetComponent<RopeScript>().IVPump2(transform, iv_io.transform);
        bagScript = bag.GetComponent<IVBag_Applied>();
    }

    /// <summary>
    /// Started by name so StopAlarm can cancel it. It beeps, waits 2 s, beeps again, waits 4 s and
    /// repeats until stopped.
    /// </summary>
    IEnumerator Alarm()
    {
        StartCoroutine("ScreenBlink");
        isAlarming = true;
        while (true)
        {
            audioSource.PlayOneShot(alarmBeep);
            yield return new WaitForSeconds(2f);
            audioSource.PlayOneShot(alarmBeep);
            yield return new WaitForSeconds(4f);
        }
    }

    void StopAlarm()
    {
        // Leaves the display in the same state as the second half of each ScreenBlink cycle, so
        // the screen stays steady after blinking stops.
        StopCoroutine("Alarm");
        StopCoroutine("ScreenBlink");
        topFlash.enabled = false;
        pumpAStatus.color = new Color(0f, 0f, 0f);
        bottomFlash.enabled = true;
        selectLine.color = new Color(134f / 255f, 187f / 255f, 217f / 255f);
    }

    IEnumerator ScreenBlink()
    {
        while (true)
        {
            yield return new WaitForSeconds(.3f);
            topFlash.enabled = true;
            pumpAStatus.color = new Color(134f / 255f, 187f / 255f, 217f / 255f);
            bottomFlash.enabled = false;
            selectLine.color = new Color(0, 0, 0);
            yield return new WaitForSeconds(.3f);
            topFlash.enabled = false;
            pumpAStatus.color = new Color(0, 0, 0);
            bottomFlash.enabled = true;
            selectLine.color = new Color(134f / 255f, 187f / 255f, 217f / 255f);
        }
    }

    public void StartPump()
    {
        // The first line shows the rate with no decimals and the second line the volume with one
        // decimal, so 125 and 3.47 become 125 and 3.5.
        pumpAResults.text = rate.ToString("0") + "\n" + volumeInfused.ToString("F1");
        if (bag == null)
        {
            StopPump();
            StartCoroutine("Alarm");
            return;
        }

        if (isAlarming)
        {
            StopAlarm();
        }
        pumpAStatus.text = "PUMPING";

        // A normalized time of 0 restarts the light animation from its beginning even if it is
        // already playing.
        anim.Play("On Light", -1, 0);
        StartCoroutine("Pump");
    }

    public void StopPump()
    {
        if (isAlarming)
        {
            StopAlarm();
        }
        pumpAStatus.text = "STOPPED";

        pumpWindow.displayStatus.GetComponent<TextMeshProUGUI>().text = "Status: Stopped";
        pumpWindow.startPump.interactable = true;
        pumpWindow.stopPump.interactable = false;

        anim.Play("Idle", -1, 0);
        StopCoroutine("Pump");
    }

    IEnumerator Pump()
    {
        while (true)
        {
            yield return new WaitForSeconds(10);
            if (bag == null)
            {
                StopPump();
                StartCoroutine("Alarm");
                yield break;
            }
            // Moving rate/360 on each 10-second tick adds up to rate over an hour, so at 120 each
            // tick moves about 0.333.
            float drip = rate / 360f;
            // A tick that would leave the bag at zero or below is not delivered. With 0.3 left and
            // a 0.333 drip, the pump stops and alarms with the volume unchanged.
            if (bagScript.volumeRemaining - drip <= 0)
            {
                StopPump();
                StartCoroutine("Alarm");
                yield break;
            }
            bagScript.PumpDrip(drip);
            volumeInfused += drip;
            pumpWindow.volumeInfusedText.text = "Volume Infused: " + volumeInfused.ToString("F2") + " mL";
            audioSource.PlayOneShot(pumpSound);
            pumpAResults.text = rate.ToString("0") + "\n" + volumeInfused.ToString("F1");
            pumpAStatus.text = "PUMPING";
        }
    }

    public void DiscontinueFluid()
    {
        // Removes only the fluid links and the bag_pump item, and the pump itself stays applied.
        Destroy(rope);
        Destroy(rope2);
        phys.RemoveAppliedItem("bag_pump");
    }

    public void Discontinue()
    {
        phys.RemoveAppliedItem("pump");
        // The bag_pump item is removed only while a bag is still attached.
        if (bag != null)
        {
            phys.RemoveAppliedItem("bag_pump");
        }
        Destroy(rope);
        Destroy(rope2);
        Destroy(bag);
        
        // Makes the pump available again from its canvas button and records the discontinuation as
        // an event.
        phys.canvasButtons["iv_pump"].Reactivate();
        phys.NewEvent("IV Pump discontinued", "Discontinue IV Pump", true);
    }

    public void Close()
    {
        GetComponent<HighlightingSystem.Highlighter>().TweenStop();
    }
}
