/*
 * UI panel for a CPR hands object. SetTarget binds it to one CPRHands, fills the labels and
 * toggles from that object's state, and each button handler then forwards to it. SetTarget has to
 * run before any handler, since they all use the cached cprScript.
 */
using UnityEngine;
using TMPro;

public class CPRWindow : MonoBehaviour
{
    public GameObject target;
    private CPRHands cprScript;
    public NewToggle toggleVerbalize;
    public NewToggle togglePause;
    /// <summary>
    /// Set while SetTarget pushes state into the toggles. If MuteCPR or PauseCPR run during those
    /// updates, they do nothing instead of flipping the state back.
    /// </summary>
    bool toggleLock = false;
    public TextMeshProUGUI cprSwitch;
    public TextMeshProUGUI cprType;
    public TextMeshProUGUI cycles;
    public Dropdown dropdown;

    public void SetTarget(GameObject targetObject)
    {
        target = targetObject;
        cprScript = target.GetComponent<CPRHands>();

        if (cprScript.cprType == "CPR_Continuous")
        {
            cprType.text = "Continuous";
            cprSwitch.text = "Switch to 30:2 CPR";
        }

        else if (cprScript.cprType == "CPR_ThirtyToTwo")
        {
            cprType.text = "30:2";
            cprSwitch.text = "Switch to Continuous CPR";
        }

        toggleLock = true;
        toggleVerbalize.ToggleOn(cprScript.speak);
        togglePause.ToggleOn(cprScript.cprPause);
        toggleLock = false;

        cycles.text = cprScript.completedCycles.ToString();
    }

    public void MuteCPR()
    {
        if (!toggleLock)
        {
            if (cprScript.speak)
            {
                cprScript.speak = false;
            }

            else if (!cprScript.speak)
            {
                cprScript.speak = true;
            }
        }
    }

    public void PauseCPR()
    {
        if (!toggleLock)
        {
            cprScript.CPRPause();
        }
    }

    public void SwitchMode()
    {
        // The labels are set from the type before the switch happens, so they name the mode being
        // switched to.
        if (cprScript.cprType == "CPR_ThirtyToTwo")
        {
            cprType.text = "Continuous";
            cprSwitch.text = "Switch to 30:2 CPR";
        }

        else if (cprScript.cprType == "CPR_Continuous")
        {
            cprType.text = "30:2";
            cprSwitch.text = "Switch to Continuous CPR";
        }

        cprScript.SwitchMode();

        // CPRHands.SwitchMode clears cprPause, so the pause toggle is shown off to match.
        if (togglePause)
        {
            togglePause.ToggleOn(false);
        }
    }

    public void Close()
    {
        cprScript.Close();
    }

    public void Discontinue()
    {
        cprScript.Discontinue();
        dropdown.CloseItemWindow();
    }
}
