/*
 * Handles patient positioning, transfer onto the ambulance stretcher, and the pulsing colour
 * highlights on body parts and applied IV, IO, bag and pump items. Each highlight is a
 * HighlightPart coroutine whose handle is stored in highlightedParts, keyed either by the object's
 * name or by an item key plus a renderer index. The stop methods look those keys up, stop the
 * coroutines and write fixed colours back onto the renderers. Deselect picks which stop methods to
 * run from the selection name, then unlocks the selection and destroys the active object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Cinemachine;
using MHLab.Patch.Core.Utilities;
using Patch;
using Shapes;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Physiology : MonoBehaviour 
{
    /// <summary>
    /// Shows the sitting button, hides the supine one and passes 1 to SetPatientPosition; Sitting
    /// mirrors this with 2, so exactly one of the two buttons is visible after either call.
    /// </summary>
    void Supine()
    {
        canvasButtons["sitting"].gameObject.SetActive(true);
        canvasButtons["supine"].gameObject.SetActive(false);
        sceneScript.SetPatientPosition(1);

        NewEvent("Position Patient: Supine", "Supine", true);
    }

    void Sitting()
    {
        canvasButtons["sitting"].gameObject.SetActive(false);
        canvasButtons["supine"].gameObject.SetActive(true);
        sceneScript.SetPatientPosition(2);
        // Sitting and TransferAmbulance both reset rolled to 0, but Supine leaves it unchanged.
        rolled = 0;

        NewEvent("Position Patient: Sitting", "Sitting", true);
    }

    /// <summary>
    /// priority is compared to "emergent" and "routine" only; any other string skips BeginTransport
    /// and the event, but the reparenting, item moves and button changes below still happen.
    /// </summary>
    public void TransferAmbulance(string priority) //allows player to transfer patient to ambulance
    {
        inAmbulance = true;
        position = "supine";
        rolled = 0;
        canvasButtons["sitting"].gameObject.SetActive(false);
        // Both position buttons are hidden, so neither Supine nor Sitting is offered once the
        // patient is on the stretcher.
        canvasButtons["supine"].gameObject.SetActive(false);

        // Plays the normal supine animation unless a spineboard or pelvic binder is applied
        if (!appliedItems.ContainsKey("spineboard") && !appliedItems.ContainsKey("pelvicbinder")) {
            anim.Play("Supine");
            // Update(0) makes the animator apply the Supine state in this frame, before the
            // patient's parent is moved onto the stretcher.
            anim.Update(0);
        }

        // Changes the parenting and position of patient
        transform.parent.SetParent(stretcher.transform);
        // The patient's parent transform is moved, not the patient itself, so these offsets are
        // local to the stretcher.
        transform.parent.localPosition = new Vector3(0f, 0.512f, 0.153f);
        transform.parent.localRotation = Quaternion.Euler(0f, 180f, 0f);

        //Teleports Lifepak over patient
        appliedItems["lifepak"].transform.localPosition = new Vector3(-0.938f, 0.018f, -0.201f);
        appliedItems["lifepak"].transform.localRotation = Quaternion.Euler(0f, 90f, 0f);

        // Assigns the camera an initial position
        patientCamera.ForceCameraPosition(transform.parent.position, Quaternion.Euler(0f, 0f, 0f));
        ChangeCamera("stretcher");

        // Send a warning to ambulance script so it knows the priority level

        if (priority == "emergent")
        {
            ambulance.GetComponent<Ambulance>().BeginTransport("emergent");
            NewEvent("Patient transferred to ambulance (Emergent)", "TransferEmergent", false);
        }
        else if (priority == "routine")
        {
            ambulance.GetComponent<Ambulance>().BeginTransport("routine");
            NewEvent("Patient transferred to ambulance (Routine)", "TransferRoutine", false);
        }

        // RelocateItems runs after the reparenting; the oxygen cylinder is then removed only if it
        // was applied.
        RelocateItems();
        if (appliedItems.ContainsKey("oxygen_cylinder")) {
            RemoveAppliedItem("oxygen_cylinder");
        }

        canvasButtons["transferpatient"].gameObject.SetActive(false);
        canvasButtons["endscenario"].gameObject.SetActive(true);
        // Scaling to zero hides the transport pop-up without deactivating it.
        transportPopUp.localScale = new Vector3(0,0,0);
    }

    /// <summary>
    /// GameObject.Find only finds active objects, so part must name an active object with a
    /// Renderer. Dictionary.Add throws if part is already highlighted, so call StopHighlightPart
    /// first when restarting one.
    /// </summary>
    public void StartHighlightPart(string part) 
    {
        UnityEngine.Coroutine highlightCoroutine = StartCoroutine("HighlightPart", GameObject.Find(part).GetComponent<Renderer>());
        highlightedParts.Add(part, highlightCoroutine);
    }

    /// <summary>
    /// With reColour, each key is looked up as an object name and painted white. Keys created by
    /// HighlightIVSites are item name plus index, so callers remove those through StopHighlightIV
    /// before this runs.
    /// </summary>
    void StopAllHighlightedParts(bool reColour) {
        foreach(KeyValuePair<string, UnityEngine.Coroutine> entry in highlightedParts)
        {
            if (reColour) {
                GameObject.Find(entry.Key).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
            }
            StopCoroutine(entry.Value);
        }
        // The dictionary is cleared after the loop because it cannot be changed while it is being
        // enumerated.
        highlightedParts.Clear();
    }

    /// <summary>
    /// The part is painted white even when it had no running highlight.
    /// </summary>
    void StopHighlightPart(string part) {
        UnityEngine.Coroutine highlightedCoroutine;
        if (highlightedParts.TryGetValue(part, out highlightedCoroutine)) {
            highlightedParts.Remove(part);
            StopCoroutine(highlightedCoroutine);
        }
        GameObject.Find(part).GetComponent<Renderer>().material.color = new Color(1,1,1,1);
    }

    /// <summary>
    /// Runs until stopped with StopCoroutine. t = sin(6·time) + 1 spans 0 to 2, and Color.Lerp
    /// clamps t to 1. The colour therefore stays full green while the sine is non-negative and
    /// fades to white and back in the other half of each cycle of about 1.05 s. For example, time 0
    /// gives t = 1 (green), and time ≈ 0.785 gives t = 0 (white).
    /// </summary>
    IEnumerator HighlightPart(Renderer part) {
        var time = Time.time;
        while (true) {
            var t = Mathf.Sin(Time.time * 6) + 1;
            part.material.color = Color.Lerp(new Color(1,1,1,1), new Color(0.11268f, 1, 0, 1), t);     
            yield return null;
        }
    }

    /// <summary>
    /// Highlights every renderer under each free IV or IO site, and under bags when bagIncluded is
    /// set. Each handle is keyed as item plus a 1-based index, so an item with two renderers yields
    /// "iv_x1" and "iv_x2". Calling this twice without stopping throws on the duplicate keys.
    /// </summary>
    public void HighlightIVSites(bool bagIncluded, bool luerLockIncluded) 
    {
        int numAvailableSites = 0;
        foreach(string item in appliedItems.Keys)
        {
            if (item.Contains("iv_")) 
            {
                // A site counts as free only when the last child of its parent has no "Path" in
                // its name. Otherwise it is skipped entirely: not counted and not highlighted.
                if (!appliedItems[item].transform.parent.GetChild(appliedItems[item].transform.parent.childCount - 1).name.Contains("Path")) 
                {
                    numAvailableSites++;
                    var itemRenderers = appliedItems[item].GetComponentsInChildren<Renderer>();
                    int j = 1;
                    foreach (Renderer rend in itemRenderers) {
                        UnityEngine.Coroutine intriguingIVRight = StartCoroutine("HighlightPart", rend);
                        highlightedParts.Add(item + j.ToString(), intriguingIVRight);
                        j++;
                    }
                }
            }
            else if (item.Contains("io_")) 
            {
                if (!appliedItems[item].transform.parent.GetChild(appliedItems[item].transform.parent.childCount - 1).name.Contains("Path")) 
                {
                    numAvailableSites++;
                    var itemRenderers = appliedItems[item].GetComponentsInChildren<Renderer>();
                    int j = 1;
                    foreach (Renderer rend in itemRenderers) {
                        UnityEngine.Coroutine intriguingIV = StartCoroutine("HighlightPart", rend);
                        highlightedParts.Add(item + j.ToString(), intriguingIV);
                        j++;
                    }
                }
            } 
            else if (bagIncluded && item.Contains("bag_")) 
            {
                var itemRenderers = appliedItems[item].GetComponentsInChildren<Renderer>();
                int j = 1;
                foreach (Renderer rend in itemRenderers) {
                    UnityEngine.Coroutine intriguingBag = StartCoroutine("HighlightPart", rend);
                    highlightedParts.Add(item + j.ToString(), intriguingBag);
                    j++;
                }
            }
            // This check is separate from the chain above, so a luer lock is highlighted through
            // StartHighlightPart under its own name whatever branch ran. The non-short-circuit &
            // gives the same result as && here.
            if (item.Contains("luerlock_") & luerLockIncluded) 
            {
                StartHighlightPart(item);
            }
        }
        // Only IV and IO sites are counted, so zero means none were free.
        if (numAvailableSites == 0) 
        {
            notification.OpenNotification("IV Sites", "There are no available IV or IO sites.  To use this item, establish an available saline lock or IO site.", "error", 10);
        }
    }

    /// <summary>
    /// For each applied item of a known type, this removes every highlight key containing that
    /// type's substring and restores fixed colours on the item's children. Keys are collected first
    /// because the dictionary cannot be modified while it is being enumerated.
    /// </summary>
    public void StopHighlightIV() 
    {
        foreach (string item in appliedItems.Keys) 
        {
            if (item.Contains("iv_")) 
            {
                List<string> keysToRemove = new List<string>();
                // Remove IV highlights from all keys containing "iv_"
                foreach(KeyValuePair<string, UnityEngine.Coroutine> entry in highlightedParts)
                {
                    if (entry.Key.Contains("iv_")) {
                        keysToRemove.Add(entry.Key);
                    }
                }
                foreach(string entry in keysToRemove)
                {
                    StopCoroutine(highlightedParts[entry]);
                    highlightedParts.Remove(entry);
                }
                // These child indices assume a fixed child order under the IV item; a different
                // hierarchy makes GetChild throw or recolours the wrong renderer.
                appliedItems[item].transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
                appliedItems[item].transform.GetChild(1).GetComponent<Renderer>().materials[1].color = new Color(0.8679245f, 0.8679245f, 0.8679245f, 0.4627451f); //0.4627451f is 118/255
                appliedItems[item].transform.GetChild(1).GetComponent<Renderer>().materials[0].color = new Color(0.5683072f, 0.9142559f, 0.9339623f, 0.4627451f);
                // The true argument lets GetComponentInChildren also find a Renderer on an
                // inactive object.
                appliedItems[item].transform.GetChild(2).GetChild(0).GetComponentInChildren<Renderer>(true).material.color = new Color(0.08410466f, 0.3163374f, 0.8490566f, 1);
                appliedItems[item].transform.GetChild(2).GetChild(1).GetComponent<Renderer>().material.color = new Color(1,1,1,1);
                appliedItems[item].transform.GetChild(2).GetChild(2).GetComponent<Renderer>().material.color = new Color(1,1,1,1);
                // Alpha 0 leaves this child fully transparent after the reset.
                appliedItems[item].transform.GetChild(3).GetComponent<Renderer>().material.color = new Color(0, 0, 0, 0);
            } 
            if (item.Contains("io_")) 
            {
                List<string> keysToRemove = new List<string>();
                // Remove IO highlights from all keys containing "io_"
                foreach(KeyValuePair<string, UnityEngine.Coroutine> entry in highlightedParts)
                {
                    if (entry.Key.Contains("io_")) {
                        keysToRemove.Add(entry.Key);
                    }
                }
                foreach(string entry in keysToRemove)
                {
                    StopCoroutine(highlightedParts[entry]);
                    highlightedParts.Remove(entry);
                }
                appliedItems[item].transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
                appliedItems[item].transform.GetChild(1).GetChild(0).GetComponentInChildren<Renderer>().material.color = new Color(0.08410466f, 0.3163374f, 0.8490566f, 1);
                appliedItems[item].transform.GetChild(1).GetChild(1).GetComponent<Renderer>().material.color = new Color(0.03328587f, 0.5839409f, 0.6415094f, 0.6980392f); //0.6980392f is 178/255
                appliedItems[item].transform.GetChild(1).GetChild(2).GetComponent<Renderer>().material.color = new Color(0.03328587f, 0.5839409f, 0.6415094f, 0.6980392f); //0.6980392f is 178/255
                appliedItems[item].transform.GetChild(2).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.3490196f); //0.3490196f is 89/255
            }
            if (item.Contains("bag_")) 
            {
                List<string> keysToRemove = new List<string>();
                // Remove bag highlights from all keys containing "bag_"
                foreach(KeyValuePair<string, UnityEngine.Coroutine> entry in highlightedParts)
                {
                    if (entry.Key.Contains("bag_")) {
                        keysToRemove.Add(entry.Key);
                    }
                }
                foreach(string entry in keysToRemove)
                {
                    StopCoroutine(highlightedParts[entry]);
                    highlightedParts.Remove(entry);
                }
                appliedItems[item].transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
                appliedItems[item].transform.GetChild(1).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
                appliedItems[item].transform.GetChild(2).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
                appliedItems[item].transform.GetChild(3).GetChild(0).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
                appliedItems[item].transform.GetChild(3).GetChild(1).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.5f);
                appliedItems[item].transform.GetChild(3).GetChild(2).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.5f);
                appliedItems[item].transform.GetChild(3).GetChild(3).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
                // Child 6 is reset to an orange-red rather than white, unlike the bag's other
                // children.
                appliedItems[item].transform.GetChild(6).GetComponent<Renderer>().material.color = new Color(0.9490196f, 0.2124386f, 0, 1);
            }
            // The pump is matched by exact key, not by substring. The sweep below also removes any
            // key containing "pump", such as numbered "bag_pump" keys.
            if (item == "pump") 
            {
                List<string> keysToRemove = new List<string>();
                // Remove pump highlights from all keys containing "pump"
                foreach(KeyValuePair<string, UnityEngine.Coroutine> entry in highlightedParts)
                {
                    if (entry.Key.Contains("pump")) {
                        keysToRemove.Add(entry.Key);
                    }
                }
                foreach(string entry in keysToRemove)
                {
                    StopCoroutine(highlightedParts[entry]);
                    highlightedParts.Remove(entry);
                }
                // Every renderer under the pump is set to white, whatever colour it had before
                // highlighting.
                var itemRenderers = appliedItems[item].GetComponentsInChildren<Renderer>();
                int j = 1;
                foreach (Renderer rend in itemRenderers) {
                    rend.material.color = new Color(1, 1, 1, 1);
                    j++;
                }
            }
        }
    }

    public void Deselect(string selection) //stops highlighting related to the selection, destroys the active object and clears the selection
    {
        // The stethoscope branch checks for its landmarks first, while the needle_d branch
        // requires "decompression_landmarks" to be present and throws otherwise.
        if (selection == "stethoscope")
        {
            StopAllHighlightedParts(true);
            if (appliedItems.ContainsKey("stethoscope_landmarks"))
            {
                // Destroy takes effect only at the end of the frame, so the object is detached
                // first to take it out of its parent's hierarchy at once.
                appliedItems["stethoscope_landmarks"].transform.parent = null;
                Destroy(appliedItems["stethoscope_landmarks"]);
                appliedItems.Remove("stethoscope_landmarks");
                raycastProto.UpdateArray();
            }
        } 
        else if (selection == "needle_d") 
        {
            StopAllHighlightedParts(false);
            appliedItems["decompression_landmarks"].transform.parent = null;
            Destroy(appliedItems["decompression_landmarks"]);
            appliedItems.Remove("decompression_landmarks");
            raycastProto.UpdateArray();
        }
        else if (selection == "iv_saline" || selection == "iv_ringers" || selection == "iv_d5w" || selection == "iv_dopamine" || selection == "iv_saline_100" || selection == "iv_d5w_250") 
        {
            // StopHighlightIV must run first: it removes the numbered IV, IO and bag keys so
            // StopAllHighlightedParts only looks up keys that are object names.
            StopHighlightIV();
            StopAllHighlightedParts(true);
            if (notification.activeNotification) 
                notification.CloseNotification();
        }
        else if (selection == "iv_pump" ) 
        {
            // StopAllHighlightedParts is not called here, so highlights keyed outside the IV, IO,
            // bag and pump sweeps keep running.
            StopHighlightIV();
            if (notification.activeNotification) 
                notification.CloseNotification();

            // The hint appears only when a pump is applied but no fluid bag has been hung on it.
            if (appliedItems.ContainsKey("pump") && !appliedItems.ContainsKey("bag_pump")) {
                notification.OpenNotification("IV Pump", "To use the IV Pump, select a fluid to infuse and then hang it on the pump.", "Notification", 10);
            }
                
        }
        else if (selection == "syringe1mL" || selection == "syringe3mL" || selection == "syringe12mL" || selection == "syringe20mL" || selection == "salineflush" || selection == "adenosine6mg" || selection == "adenosine12mg" || selection == "calciumchloride" || selection == "epipushdose" || selection == "D50" || selection == "sodiumbicarb") 
        {
            StopHighlightIV();
            StopAllHighlightedParts(true);
        }
        else if (selection == "salbutamol" || selection == "albuterol" || selection == "atrovent")
        {
            if (appliedItems.ContainsKey("nebulizer")) 
            {
                // When a nebulizer is applied, "Nebulizer1" and "Nebulizer2" must both be in
                // highlightedParts; the indexer throws if either is missing. Children 2 and 3 are
                // then painted white.
                StopCoroutine(highlightedParts["Nebulizer1"]);
                highlightedParts.Remove("Nebulizer1");
                StopCoroutine(highlightedParts["Nebulizer2"]);
                highlightedParts.Remove("Nebulizer2");
                appliedItems["nebulizer"].transform.GetChild(2).GetComponent<Renderer>().material.color = new Color(1,1,1,1);
                appliedItems["nebulizer"].transform.GetChild(3).GetComponent<Renderer>().material.color = new Color(1,1,1,1);
            }
        }
        else 
        {
            StopAllHighlightedParts(true);
        }
        // Every branch ends here: the selection is unlocked, the active object is destroyed and
        // the UI selection is cleared.
        selectionLocked = false;
        Destroy(activeObject);
        eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
        selectedObject = null;
    }

    /// <summary>
    /// Renames the shared window, sets its title and button label, opens it through dropDown with
    /// 12, and starts the item's highlighter tween. The item must carry a Highlighter component,
    /// and the label is found at child path 0/1/0.
    /// </summary>
    private void OpenGenericWindow(string windowTitle, string buttonTitle, GameObject item) 
    {
        genericWindow.name = windowTitle;
        dropDown.titleText.text = windowTitle;
        genericWindow.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = buttonTitle;
        dropDown.OpenItemWindow(12, item);
        item.GetComponent<HighlightingSystem.Highlighter>().TweenStart();
    }
}
