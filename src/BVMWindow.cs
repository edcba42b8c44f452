/*
 * Binds the resuscitator settings window to one applied BVM. SetTarget loads its rate and PEEP
 * into the sliders and labels, the slider handlers write back to the BVMApplied fields and set
 * change flags, and Close, Discontinue and Squeeze forward to it. SetTarget must run first, since
 * every other method uses the cached script.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BVMWindow : MonoBehaviour
{
    public GameObject targetBVM;
    private BVMApplied bvmScript; //We need get the local part of the prefab/applied object
    public Slider ventRate, peepLevel;
    public TextMeshProUGUI ventText, peepText;

    public Dropdown dropdown;

    public void SetTarget(GameObject targetObject)
    {
        //Get the script from the GameObject
        targetBVM = targetObject;
        bvmScript = targetObject.GetComponent<BVMApplied>();
        //Set the Slider values based on the selected manual resuscitator
        
        peepLevel.value = bvmScript.peepLevel;
        // In 30:2 CPR mode, compressions drive the breaths, so the rate slider is hidden and the
        // label shows "--".
        if(bvmScript.thirtyToTwo)
        {   
            ventText.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "(Controlled by CPR)";
            ventText.text = "--";
            ventRate.gameObject.SetActive(false);
        }
        else
        {
            ventRate.value = bvmScript.ventRate;
            ventText.text = bvmScript.ventRate.ToString();

            peepLevel.value = bvmScript.peepLevel;
            peepText.text = bvmScript.peepLevel.ToString();
            ventText.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "breaths per minute";

            ventRate.gameObject.SetActive(true);
        }
        
    }

    public void UpdateVentRate(float rate) 
    {
        bvmScript.StopCoroutine(bvmScript.Ventilations());
        bvmScript.ventRate = Mathf.RoundToInt(rate);
        ventText.text = Mathf.RoundToInt(rate).ToString();
        bvmScript.StartCoroutine(bvmScript.Ventilations());

        // This flag makes BVMApplied.Close log the new rate once and then clear it.
        bvmScript.ventRateChanged = true;

        // Restarting all of the BVM's coroutines begins a fresh cycle at the new rate; for
        // example, 12 gives a breath every 5 seconds. A rate that rounds to 0 ends the loop with
        // no breaths.
        bvmScript.StopAllCoroutines();
        bvmScript.StartCoroutine(bvmScript.Ventilations());
    }

    public void UpdatePEEP(float peep) 
    {
        bvmScript.peepLevel = Mathf.RoundToInt(peep);
        peepText.text = Mathf.RoundToInt(peep).ToString();

        // PEEP is only stored and flagged here, and the change is logged when the window closes.
        bvmScript.peepChanged = true;
    }

    public void Close() 
    {
        bvmScript.Close();
    }

    public void Discontinue() 
    {
        bvmScript.Discontinue();
        dropdown.CloseItemWindow();
    }

    public void Squeeze()
    {
        // A manual squeeze also resets the automatic ventilation timer.
        bvmScript.Squeeze();
    }
}
