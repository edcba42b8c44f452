/*
 * Holds one patient's CPR state and drives it by starting and stopping a coroutine on the
 * Physiology component, named by the string in cprType. Pause, stand-clear, mode switch and
 * discontinue all stop or restart that same named coroutine, so cprType has to be set through
 * SetType before any of them runs. A mode change moves the applied-item entry from one key to the
 * other and logs an event through Physiology. The completed-cycle count is mirrored into the CPR
 * window's text.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CPRHands : MonoBehaviour
{
    private Physiology phys;

    public AudioClip[] cprVoice;
    private AudioSource voice;

    public bool cprPause;
    public bool cprOngoing;
    public bool standClear;
    /// <summary>
    /// Either "CPR_ThirtyToTwo" or "CPR_Continuous". It serves as the name passed to both
    /// StartCoroutine and StopCoroutine on Physiology.
    /// </summary>
    public string cprType;
    public int completedCycles;

    private CPRWindow cprWindow;

    void Awake()
    {
        phys = PatientParts.patient.GetComponent<Physiology>();
        voice = GetComponent<AudioSource>();
        cprWindow = GameObject.Find("Canvas").GetComponentInChildren<CPRWindow>();
    }

    public void AddCycle()
    {
        completedCycles++;
        cprWindow.cycles.text = completedCycles.ToString();
    }

    public void PlayVoice(int voiceNumber)
    {
        // A clip plays only while speak is true and the index is under 31. The index must also
        // exist in cprVoice.
        if (speak && voiceNumber < 31)
        {
            voice.PlayOneShot(cprVoice[voiceNumber]);
        }
    }

    public bool speak = true;

    public void CPRPause()
    {
        // When paused, this restarts the named coroutine and logs a resume. Otherwise it stops the
        // coroutine and logs a pause.
        if (cprPause)
        {
            phys.StartCoroutine(cprType);
            cprPause = false;
            phys.NewEvent("CPR Resumed", "CPR Resume", false);
            cprOngoing = true;
        }

        else if (!cprPause)
        {
            phys.StopCoroutine(cprType);
            cprPause = true;
            phys.NewEvent("CPR Paused", "CPR Pause", false);
            cprOngoing = false;
        }
    }

    public void StandClear()
    {
        // Stand-clear stops and restarts compressions without touching cprPause or cprOngoing, so
        // the pause state is left as it was.
        if (standClear)
        {
            phys.StartCoroutine(cprType);
            standClear = false;
        }
        else if (!standClear)
        {
            phys.StopCoroutine(cprType);
            standClear = true;
        }
    }

    public void SwitchMode()
    {
        // The old coroutine has to stop before cprType changes, because StopCoroutine with the new
        // name would not match it.
        phys.StopCoroutine(cprType);
        if (cprType == "CPR_ThirtyToTwo")
        {
            // The same applied object is registered under the new key, and only then is the old
            // key removed.
            phys.AddAppliedItem("cpr_continuous", phys.appliedItems["cpr_thirtytotwo"]);
            phys.appliedItems.Remove("cpr_thirtytotwo");
            cprType = "CPR_Continuous";
            phys.NewEvent("Change CPR Type: Continuous", "change_cpr_continuous", false);

        }
        else if (cprType == "CPR_Continuous")
        {
            phys.AddAppliedItem("cpr_thirtytotwo", phys.appliedItems["cpr_continuous"]);
            phys.appliedItems.Remove("cpr_continuous");
            cprType = "CPR_ThirtyToTwo";
            phys.NewEvent("Change CPR Type: 30:2", "change_cpr_thirtytotwo", false);
        }

        // A count above 30 resets to 0, so 34 becomes 0 while 30 is kept.
        if (phys.compressionCount > 30)
        {
            phys.compressionCount = 0;
        }
        phys.StartCoroutine(cprType);
        // Compressions restart, so a pause before the switch is over.
        cprPause = false;
        cprOngoing = true;
    }

    public void Discontinue()
    {
        phys.StopCoroutine(cprType);
        
        // Only the 30:2 branch touches an applied "bvm" item, switching it to continuous.
        if (cprType == "CPR_ThirtyToTwo")
        {
            phys.RemoveAppliedItem("cpr_thirtytotwo");
            phys.NewEvent("30:2 CPR Discontinued", "Discontinue 30:2 CPR", true);
            if (phys.appliedItems.ContainsKey("bvm"))
            {
                phys.appliedItems["bvm"].GetComponent<BVMApplied>().SetContinuous();
            }
        }

        else if (cprType == "CPR_Continuous")
        {
            phys.RemoveAppliedItem("cpr_continuous");
            phys.NewEvent("Continuous CPR Discontinued", "Discontinue Continuous CPR", true);
        }

        // Reactivate the other CPR button
        phys.canvasButtons["cpr_thirtytotwo"].Reactivate();
        phys.canvasButtons["cpr_continuous"].Reactivate();
    }

    public void Close()
    {
        GetComponent<HighlightingSystem.Highlighter>().TweenStop();
    }

    public void SetType(string type)
    {
        // Marks CPR as ongoing but starts no coroutine here.
        cprType = type;
        cprOngoing = true;
    }
}
