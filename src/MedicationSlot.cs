using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// One of a pair of prepared-syringe buttons linked through partnerSlot. The copy with mainMenu
/// false sits in a MedAdminWindow list; the copy with mainMenu true spawns the syringe from the
/// main menu.
/// </summary>
public class MedicationSlot : MonoBehaviour, IPointerDownHandler
{
    public float fluidVolume, airVolume, syringeCapacity;
    public string medLabel;
    public string buttonString;
    public bool mainMenu;
    private MedAdminWindow medWindow;
    private MedAdmin medAdmin;
    public GameObject partnerSlot;
    public Dictionary<string, float> medicationContents = new Dictionary<string, float>();
    private Physiology physiology;
    private Selectable myButton;
    bool clickable = true;
    public GameObject syringe1mL, syringe3mL, syringe12mL, syringe20mL, salineFlush;
    public GameObject medicationLabel;

    
    void Start()
    {
        // Only one of medWindow and medAdmin is ever set, so code on the other branch must never
        // run for this slot.
        if (mainMenu == false)
        {
            medWindow = transform.GetComponentInParent<MedAdminWindow>();
        }
        else
        {
            medAdmin = GameObject.Find("Canvas").GetComponentInChildren<MedAdmin>();
        }
        physiology = PatientParts.patient.GetComponent<Physiology>();
        myButton = GetComponent<Button>();
    }


    /// <summary>
    /// Both copies get the same volumes so whichever one is used spawns the same syringe.
    /// medicationContents is not copied here; partnerSlot must hold a MedicationSlot.
    /// </summary>
    public void AdjustVolumes(float fluid, float air)
    {
        fluidVolume = fluid;
        airVolume = air;
        
        //set partner volumes
        partnerSlot.GetComponent<MedicationSlot>().fluidVolume = fluidVolume;
        partnerSlot.GetComponent<MedicationSlot>().airVolume = airVolume;
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        // The clickable flag blocks this handler, because OnPointerDown is separate from the
        // Button's own interactable state.
        if (clickable)
        {
            if (mainMenu == false)
            {
                // Window mode: the syringe goes back to the window first, then both copies of the
                // button are removed. Destroy takes effect at the end of the frame, so the rest of
                // this call still runs.
                medWindow.AddSlotSyringe(fluidVolume, airVolume, syringeCapacity, medicationContents, medLabel);
                medWindow.slotSyringes.Remove(this.gameObject);
                Destroy(partnerSlot);
                Destroy(gameObject);
            }
            else
            {
                // Clicking the slot that is already selected toggles it off instead of spawning
                // another syringe.
                if (physiology.selectedObject == buttonString)
                {
                    //if the selected window is already open, close it, if not, open it
                    physiology.Deselect(buttonString);
                }
                else
                {
                    //set the new active slot
                    medAdmin.activeSlot = gameObject;

                    //deselect previous selected object
                    physiology.Deselect(physiology.selectedObject);

                    //Update which device is selected
                    physiology.selectedObject = buttonString;

                    //Begin highlighting appropriate parts
                    physiology.StartHighlightPart("male_shoulder_left");
                    physiology.StartHighlightPart("male_shoulder_right");
                    physiology.StartHighlightPart("male_leg_upper_left");
                    physiology.StartHighlightPart("male_leg_upper_right");


                    myButton.Select(); //Keyboard accessbility
                    foreach (string key in physiology.appliedItems.Keys)
                    {
                        // IV and IO items only highlight while the last child of their parent is
                        // not named "Path". Each renderer gets a 1-based key, e.g. "iv_a1",
                        // "iv_a2".
                        if (key.Contains("iv_") && physiology.appliedItems[key].transform.parent.GetChild(physiology.appliedItems[key].transform.parent.childCount - 1).name.Contains("Path") == false)
                        {
                            Renderer[] RendererArray = physiology.appliedItems[key].GetComponentsInChildren<Renderer>();
                            int count = 1;
                            foreach (Renderer rend in RendererArray)
                            {
                                Coroutine highlighter = physiology.StartCoroutine("HighlightPart", rend);
                                physiology.highlightedParts.Add(key + count.ToString(), highlighter);
                                count++;
                            }
                        }


                        if (key.Contains("io_") && physiology.appliedItems[key].transform.parent.GetChild(physiology.appliedItems[key].transform.parent.childCount - 1).name.Contains("Path") == false)
                        {
                            Renderer[] RendererArray = physiology.appliedItems[key].GetComponentsInChildren<Renderer>();
                            int count = 1;
                            foreach (Renderer rend in RendererArray)
                            {
                                Coroutine highlighter = physiology.StartCoroutine("HighlightPart", rend);
                                physiology.highlightedParts.Add(key + count.ToString(), highlighter);
                                count++;
                            }
                        }


                        if (key.Contains("luerlock_"))
                        {
                            physiology.StartHighlightPart(key);
                        }

                        if (key.Contains("bag_"))
                        {
                            Renderer[] RendererArray = physiology.appliedItems[key].GetComponentsInChildren<Renderer>();
                            int count = 1;
                            foreach (Renderer rend in RendererArray)
                            {
                                Coroutine highlighter = physiology.StartCoroutine("HighlightPart", rend);
                                physiology.highlightedParts.Add(key + count.ToString(), highlighter);
                                count++;
                            }
                        }
                    }

                    //Spawn the syringe
                    GameObject spawnedSyringe = null;
                    // Precondition: syringeCapacity must be 1, 3, 12, 20 or 10 (saline flush). Any
                    // other value leaves spawnedSyringe null at SetupSyringe.
                    if (syringeCapacity == 1)
                    {
                        spawnedSyringe = Instantiate(syringe1mL);
                        // Syringes whose label reads exactly "Unlabelled Medication" get no label.
                        // The offset is in syringe-local space and differs per barrel length.
                        if (medLabel != "Unlabelled Medication")
                        {
                            GameObject currentLabel = Instantiate(medicationLabel, spawnedSyringe.transform);
                            currentLabel.transform.localPosition = new Vector3(0, 0 - 0.0582f, 0 - 0.1397f);
                            currentLabel.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
                            currentLabel.transform.GetChild(0).GetComponent<TextMeshPro>().text = medLabel;
                        }

                    }
                    if (syringeCapacity == 3)
                    {
                        spawnedSyringe = Instantiate(syringe3mL);
                        if (medLabel != "Unlabelled Medication")
                        {
                            GameObject currentLabel = Instantiate(medicationLabel, spawnedSyringe.transform);
                            currentLabel.transform.localPosition = new Vector3(0, 0 - 0.062f, 0 - 0.1237f);
                            currentLabel.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
                            currentLabel.transform.GetChild(0).GetComponent<TextMeshPro>().text = medLabel;
                        }

                    }
                    if (syringeCapacity == 12)
                    {
                        spawnedSyringe = Instantiate(syringe12mL);
                        if (medLabel != "Unlabelled Medication")
                        {
                            GameObject currentLabel = Instantiate(medicationLabel, spawnedSyringe.transform);
                            currentLabel.transform.localPosition = new Vector3(0, 0 - 0.062f, 0 - 0.1679f);
                            currentLabel.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
                            currentLabel.transform.GetChild(0).GetComponent<TextMeshPro>().text = medLabel;
                        }

                    }
                    if (syringeCapacity == 20)
                    {
                        spawnedSyringe = Instantiate(syringe20mL);
                        if (medLabel != "Unlabelled Medication")
                        {
                            GameObject currentLabel = Instantiate(medicationLabel, spawnedSyringe.transform);
                            currentLabel.transform.localPosition = new Vector3(0, 0 - 0.0674f, 0 - 0.2148f);
                            currentLabel.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
                            currentLabel.transform.GetChild(0).GetComponent<TextMeshPro>().text = medLabel;
                        }

                    }
                    // Capacity 10 selects the saline flush prefab and reuses the 12 mL label
                    // offset.
                    if (syringeCapacity == 10)
                    {
                        spawnedSyringe = Instantiate(salineFlush);
                        if (medLabel != "Unlabelled Medication")
                        {
                            GameObject currentLabel = Instantiate(medicationLabel, spawnedSyringe.transform);
                            currentLabel.transform.localPosition = new Vector3(0, 0 - 0.062f, 0 - 0.1679f);
                            currentLabel.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
                            currentLabel.transform.GetChild(0).GetComponent<TextMeshPro>().text = medLabel;
                        }
                    }

                    // The route string "IMIV" is fixed for every syringe spawned from this slot.
                    spawnedSyringe.GetComponent<SyringeApplied>().SetupSyringe(airVolume, fluidVolume, medLabel, medicationContents, "IMIV");
                    physiology.activeObject = spawnedSyringe;
                }
            }
        }
    }

    //remove button from list, including appropriatle partner button
    public void Remove()
    {
        // The main-menu copy also removes its partner. The window copy only leaves the list and
        // never calls back, so the recursion stops after one step.
        if (mainMenu == false)
        {
            medWindow.slotSyringes.Remove(this.gameObject);
        } else
        {
            partnerSlot.GetComponent<MedicationSlot>().Remove();
        }
        Destroy(gameObject);
    }

    //button managamente
    public void Deactivate()
    {
        // Clears both the handler flag and the Button, so neither pointer nor keyboard can trigger
        // the slot.
        clickable = false;
        GetComponent<Button>().interactable = false;
    }
    public void Reactivate()
    {
        clickable = true;
        GetComponent<Button>().interactable = true;
    }
}
