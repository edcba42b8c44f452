/*
 * Connects the flow-rate window to one applied mask. SetTarget must run first, because it caches
 * the NRBApplied that the other methods forward to and loads the slider and label from its rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class NRBWindow : MonoBehaviour
{
    public GameObject target;
    private NRBApplied nrbScript;

    public Slider flowRate;
    public TMPro.TextMeshProUGUI flowText;
    public Dropdown dropdown;

    public void UpdateFlowRate(float rate)
    {
        // Whole L/min only, in the text too.
        nrbScript.UpdateFlowRate(Mathf.RoundToInt(rate));
        flowText.text = Mathf.RoundToInt(rate).ToString();
    }

    public void SetTarget(GameObject targetObject)
    {
        target = targetObject;
        nrbScript = target.GetComponent<NRBApplied>();
        flowRate.value = nrbScript.flowRate;
        flowText.text = nrbScript.flowRate.ToString();
    }

    public void Close()
    {
        nrbScript.Close();
    }

    public void Discontinue()
    {
        nrbScript.Discontinue();
        // The item window is closed after the mask has been discontinued.
        dropdown.CloseItemWindow();
    }
}
