/*
 * Window for an applied nebulizer. SetTarget caches the NebulizerApplied, fills the slider and
 * both labels, and registers this window so the nebulizer's flow loop can push updates to the
 * remaining volume. The other methods forward to that cached script.
 */
using UnityEngine;
using UnityEngine.UI;

public class NebulizerWindow : MonoBehaviour
{
    public GameObject target;
    private NebulizerApplied nebScript;
    public Slider flowRate;
    public TMPro.TextMeshProUGUI volumeRemainingText;
    public TMPro.TextMeshProUGUI flowText;
    public Dropdown dropdown;

    public void UpdateFlowRate(float rate)
    {
        nebScript.UpdateFlowRate(Mathf.RoundToInt(rate));
        flowText.text = Mathf.RoundToInt(rate).ToString();

        //used to check if close button should add an event
        nebScript.flowRateChanged = true;
    }

    public void UpdateVolumeRemaining(float volumeRemaining)
    {
        // F1 shows one decimal place, so 6.28 is shown as "6.3 mL".
        volumeRemainingText.text = volumeRemaining.ToString("F1") + " mL";
    }

    public void SetTarget(GameObject targetObject)
    {
        target = targetObject;
        nebScript = target.GetComponent<NebulizerApplied>();
        flowRate.value = nebScript.flowRate;
        flowText.text = nebScript.flowRate.ToString();
        volumeRemainingText.text = nebScript.fluidVolume.ToString("F1") + " mL";
        nebScript.nebWindow = this;

        // Reset after the slider is loaded, so a Close straight after opening logs no flow event
        // unless UpdateFlowRate has run.
        nebScript.flowRateChanged = false;
    }

    public void Close()
    {
        nebScript.Close();
    }

    public void Discontinue()
    {
        nebScript.Discontinue();
        dropdown.CloseItemWindow();
    }

    public void EmptyContents()
    {
        nebScript.EmptyContents();
        // The label is set here directly, because emptying stops the flow loop that would
        // otherwise update it.
        volumeRemainingText.text = "0.0 mL";
    }
}
