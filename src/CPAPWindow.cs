/*
 * Connects a slider, a label and a dropdown to the CPAPApplied on the selected target. SetTarget
 * must be called first, because every other method uses the cached script.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CPAPWindow : MonoBehaviour
{
	public GameObject target;
	private CPAPApplied cpapScript;
	public Slider flowRate;
	public TextMeshProUGUI flowText;
	public Dropdown dropdown;

	public void UpdateFlowRate(float rate)
	{
		// The slider value is rounded for the mask, and the label shows the rounded value.
		cpapScript.UpdateFlowRate(Mathf.RoundToInt(rate));
		flowText.text = Mathf.RoundToInt(rate).ToString();
	}

	public void SetTarget(GameObject targetObject)
	{
		target = targetObject;
		cpapScript = target.GetComponent<CPAPApplied>();
		// The slider and the label start at the mask's current PEEP level.
		flowRate.value = cpapScript.peepLevel;
		flowText.text = cpapScript.peepLevel.ToString();
	}

	public void Close()
	{
		cpapScript.Close();
	}

	public void Discontinue()
	{
		cpapScript.Discontinue();
		// The item window is closed because the mask is no longer applied.
		dropdown.CloseItemWindow();
	}
}
