/*
 * Shows the patient camera's view inside a panel, runs a stand-clear toggle against the patient's
 * Physiology, and lists saved ECG printouts. Awake sends the camera into a render texture. Start
 * looks up the Physiology that StandClear and Close depend on. StandClear keeps isStandClear,
 * Physiology and the button label in step. Close releases a held stand-clear before hiding the
 * view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LifePakWindow : MonoBehaviour
{
    private Physiology phys;
    public Camera patientCamera;
    public AudioClip standClear;
    public AudioSource audioSource;
    public Button standClearButton;
    /// <summary>
    /// True only while a held stand-clear pause is active and the button reads "Resume"; a timed
    /// stand-clear never sets it.
    /// </summary>
    private bool isStandClear = false;
    public Transform prevECG;
    public GameObject ecgSlot;
    public GameObject myCanvas;
    public Sprite threeleadSprite;

    public TwelveLeadPopup twelveLeadWindow;

    private RawImage rawImage;
    private CustomRenderTexture rt;

    private void Awake()
    {
        // Awake runs before Start and before any frame, so the camera already draws into the
        // 320x300 texture that the child RawImage displays, not to the screen.
        rawImage = GetComponentInChildren<RawImage>();
        rt = new CustomRenderTexture(320, 300);
        patientCamera.targetTexture = rt;
        rawImage.texture = rt;
    }

    // Start is called before the first frame update
    void Start()
    {
        // StandClear and Close read phys, so they rely on this having run.
        phys = PatientParts.patient.GetComponent<Physiology>();
    }

    public void SetTarget(GameObject targetObject)
    {
        // Turning the camera on resumes drawing into the texture; Close turns it off again.
        patientCamera.enabled = true;
    }

    public void StandClear()
    {
        
        // A second press ends a held pause: Physiology is released and the label goes back to
        // "Stand Clear".
        if (isStandClear == true) {
            phys.StandClear(false);
            isStandClear = false;
            standClearButton.GetComponentInChildren<TextMeshProUGUI>().text = "Stand Clear";
        } else {
            audioSource.PlayOneShot(standClear);
            // If none of the "cpr_thirtytotwo", "cpr_continuous" or "bvm" items is applied,
            // stand-clear is one-shot: an event is logged, StandClearTimer runs, and isStandClear
            // stays false so the label doesn't change. Otherwise the pause is held until the
            // button is pressed again.
            if (phys.appliedItems.ContainsKey("cpr_thirtytotwo") == false && phys.appliedItems.ContainsKey("cpr_continuous") == false && phys.appliedItems.ContainsKey("bvm") == false) {
                phys.NewEvent("Stand Clear!","StandClear", false);
                phys.standClear = true;
                StartCoroutine(phys.StandClearTimer());
            } else {
                phys.StandClear(true);
                isStandClear = true;
                standClearButton.GetComponentInChildren<TextMeshProUGUI>().text = "Resume";
            }
        }
    }

    public void Close()
    {
        phys.ChangeCamera("patient");
        patientCamera.enabled = false;
        phys.selectionLocked = false;

        // A held pause is released through StandClear, so Physiology and the button label are
        // restored before the window closes.
        if (isStandClear == true) {
            StandClear();
        }
        twelveLeadWindow.Close();
    }

    public void AddSlot(List<float> printer1, List<float> printer2, List<float> printer3, string ecgTime, string mode, Dictionary<string, string> ecgData)
    {
        GameObject clone = Instantiate(ecgSlot, prevECG);
        ECGSlot slot = (ECGSlot)clone.GetComponent(typeof(ECGSlot));
        List<float> trimPrinter1 = new List<float>();
        List<float> trimPrinter2 = new List<float>();
        List<float> trimPrinter3 = new List<float>();

        // Copying each printer list gives the slot lists of its own, so later changes to the
        // caller's lists don't alter a saved strip.
        foreach (float point in printer1) {
            trimPrinter1.Add(point);
        }

        foreach (float point in printer2) {
            trimPrinter2.Add(point);
        }

        foreach (float point in printer3) {
            trimPrinter3.Add(point);
        }

        // The popup is looked up under myCanvas on each call rather than taken from
        // twelveLeadWindow.
        slot.Initialize(trimPrinter1, trimPrinter2, trimPrinter3, mode, ecgData, myCanvas.GetComponentInChildren<TwelveLeadPopup>());

        // Modes other than "12lead" and "3lead" keep the prefab's label; only rhythm strips also
        // swap the sprite on the first grandchild's Image.
        if (mode == "12lead") {
            clone.GetComponentInChildren<TextMeshProUGUI>().text = "12 Lead ECG\n" + ecgTime;
        } else if (mode == "3lead") {
            clone.GetComponentInChildren<TextMeshProUGUI>().text = "Rhythm Strip\n" + ecgTime; 
            clone.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = threeleadSprite;
        }
        slot = null;
        clone = null;
    }
}
