/*
 * Drives a UI panel for one IV bag. SetTarget binds the panel to the bag's IVBag_Applied script
 * and copies its fluid, label, drip rate and running state into the controls, and the other
 * handlers then forward user actions to that script. The label popup is shown and hidden by
 * scaling popUpWindow, and PopUpOK writes an entered label both to the script and to a text object
 * on the bag. Handlers that touch the bag need SetTarget to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IVInfusions : MonoBehaviour
{
    public GameObject targetIV;
    private IVBag_Applied ivScript;

    public TextMeshProUGUI contents;
    public TextMeshProUGUI volumeRemaining;
    public TextMeshProUGUI medLabel;

    public GameObject flowRateBox;
    public Slider slider;
    public NewToggle toggle;
    bool flowLock;

    public Transform popUpWindow;
    public Button addLabelButton;
    public Button removeLabelButton;

    public TMP_InputField labelInput;
    public Dropdown dropdown;

    public void SetTarget(GameObject targetObject)
    {   
        targetIV = targetObject;
        ivScript = targetObject.GetComponent<IVBag_Applied>();
        contents.text = ivScript.fluidType;
        // An empty label means none is set, so only the add button is enabled; otherwise only the
        // remove button is.
        if (ivScript.medLabel == "")
        {
            medLabel.text = "None";
            addLabelButton.interactable = true;
            removeLabelButton.interactable = false;
        }
        else
        {
            medLabel.text = ivScript.medLabel;
            addLabelButton.interactable = false;
            removeLabelButton.interactable = true;
        }
        slider.value = ivScript.gttPerMin;
        // flowLock is raised around ToggleOn so that a ToggleFlow call made while the toggle is
        // being synced is ignored and does not flip the bag's running state.
        flowLock = true;
        toggle.ToggleOn(ivScript.ivRunning);
        flowLock = false;
        // Pump-fed bags hide the manual flow-rate box. Other bags show it and turn on the bag's
        // camera, so its render texture rt can be shown in the panel's RawImage.
        if (ivScript.ivLocation == "pump")
        {
            flowRateBox.SetActive(false);
        }
        else
        {
            flowRateBox.SetActive(true);
            ivScript.myCamera.gameObject.SetActive(true);
            GetComponentInChildren<RawImage>().texture = ivScript.rt;
        }
        // Forces the panel to resize now, after the text changes above, instead of at the next
        // layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }

    public void UpdateDripRate(float dripRate)
    {   
        ivScript.SetDripRate(dripRate);
    }

    public void ToggleFlow()
    {
        if (flowLock == false)
        {
            ivScript.ToggleFlow();
        }
    }

    public void AddLabel()
    {
        popUpWindow.localScale = new Vector3(1, 1, 1);
        StartCoroutine(GiveFocus());
    }

    /// <summary>
    /// Waits one frame, then selects and activates the popup's input field so typing goes into it
    /// as soon as the popup opens.
    /// </summary>
    IEnumerator GiveFocus()
    {
        yield return null;
        popUpWindow.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<TMP_InputField>().Select();
        popUpWindow.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<TMP_InputField>().ActivateInputField();
    }

    public void RemoveLabel()
    {
        // Children 6 and 7 of the bag are the label visuals, and child 7 carries the TextMeshPro
        // text set in PopUpOK.
        targetIV.transform.GetChild(6).gameObject.SetActive(false);
        targetIV.transform.GetChild(7).gameObject.SetActive(false);
        ivScript.medLabel = "";
        medLabel.text = "None";
        addLabelButton.interactable = true;
        removeLabelButton.interactable = false;
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }

    public void PopUpOK()
    {
        // An empty entry leaves the current label untouched, but the popup is still closed below.
        if (labelInput.text != "")
        {
            targetIV.transform.GetChild(6).gameObject.SetActive(true);
            GameObject text = targetIV.transform.GetChild(7).gameObject;
            text.SetActive(true);
            text.GetComponent<TextMeshPro>().text = labelInput.text;
            ivScript.medLabel = labelInput.text;
            medLabel.text = ivScript.medLabel;
            labelInput.text = "";
            addLabelButton.interactable = false;
            removeLabelButton.interactable = true;
        }
        popUpWindow.localScale = new Vector3(0, 0, 0);
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }

    public void ClosePopUp()
    {
        // Cancelling discards the typed text without applying it.
        labelInput.text = "";
        popUpWindow.localScale = new Vector3(0, 0, 0);
    }

    public void Close()
    {
        ivScript.Close();
    }
    public void Discontinue()
    {
        ivScript.Discontinue();
        dropdown.CloseItemWindow();
    }

    void Update()
    {
        if (targetIV != null)
        {
            // Rounded to whole millilitres, so 249.6 shows as 250 mL.
            volumeRemaining.text = Mathf.Round(ivScript.volumeRemaining).ToString() + " mL";
        }  
    }
}
