using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NasalCannulaWindow : MonoBehaviour
{
    public GameObject target;
    private NasalCannulaApplied ncScript;
    public Slider flowRate;
    public TextMeshProUGUI flowText;
    public Dropdown dropdown;



    //access the nasal cannula script - set flow rate, remove, etc. 
    public void UpdateFlowRate(float rate)
    {
        // The slider float is rounded to whole L/min, in the text too.
        // SetTarget must run first, since only it sets ncScript.
        ncScript.UpdateFlowRate(Mathf.RoundToInt(rate));
        flowText.text = Mathf.RoundToInt(rate).ToString();
    }

    public void SetTarget(GameObject targetObject)
    {
        target = targetObject;
        ncScript = target.GetComponent<NasalCannulaApplied>();

        //set up the UI elements
        flowRate.value = ncScript.flowRate;
        flowText.text = ncScript.flowRate.ToString();
    }


    public void Close()
    {
        ncScript.Close();
    }

    public void Discontinue()
    {
        ncScript.Discontinue();
        dropdown.CloseItemWindow();
    }
}
