using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using Obi;
using HighlightingSystem;
using TMPro;
using Input = UnityEngine.Input;
using UnityEngine.EventSystems;
using System;
using UnityEngine.Networking;
using System.Reflection;
using System.Linq;

/// <summary>
/// this class is containing lots of basic methods to help the other scrips handle actions, events and physiological changes
/// </summary>
public partial class Physiology : MonoBehaviour
{
//when the button of a canvas on the table is clicked
public void ObjectClicked(GameObject objectClicked)
    {
        // Kept in the field as well as the parameter, so other methods can read the last clicked
        // object after this handler returns.
        this.objectClicked = objectClicked;
        // While a close-up window holds the selection, the only click handled is the ECG paper
        // (see the final else-if).
        if (!selectionLocked)
        {
            // With no tool selected, a click on an applied item opens its item window instead of
            // applying anything.
            if (selectedObject == null)
            {
                // Contains is used rather than equality, so every saline lock matches, whatever
                // site its name carries (e.g. "Saline Lock Left Arm" or "Saline Lock Neck", the
                // names set in the iv_cathlon branch). The checks run top to bottom and the first
                // match wins, so a new name test added below must not also match a name handled
                // further up.
                if (objectClicked.name.Contains("Saline Lock"))
                {
                    // The window gets the clicked lock itself rather than an appliedItems entry,
                    // because up to five saline locks can exist at once under different keys
                    // (iv_forearm_left, iv_forearm_right, iv_foot_left, iv_foot_right, iv_xj), and
                    // only the clicked object tells which one is meant.
                    OpenGenericWindow("IV Site", "Discontinue IV", objectClicked);
                }
                else if (objectClicked.name.Contains("IO Needle"))
                {
                    // Every child of an inserted needle is renamed to start with "IO Needle" in
                    // the io_drill branch, so a hit on any part of the needle lands here. The
                    // object passed is the part that was hit, which may be a child rather than the
                    // needle's root.
                    OpenGenericWindow("IO Site", "Discontinue IO", objectClicked);
                }
                else if (objectClicked.name.Contains("Spineboard(Clone)"))
                {
                    // Instantiate appends "(Clone)" to the prefab name, so this matches the board
                    // spawned by the spineboard branch. The window is bound to
                    // appliedItems["spineboard"], not to the hit object, so the key must exist
                    // whenever such a clone is in the scene, or the lookup throws
                    // KeyNotFoundException.
                    OpenGenericWindow("Spineboard", "Remove Spineboard", appliedItems["spineboard"]);
                }
                else if (objectClicked.name.Contains("Bag"))
                {
                    // Item window index 0 receives the clicked object. The bags hung on sites are
                    // named "Bag Neck", "Bag Left Arm" and so on, and every child of the pump bag
                    // is renamed "Bag IV Pump", so all of them match this Contains test.
                    dropDown.OpenItemWindow(0, objectClicked);
                    // The tween runs on the Highlighter of the hit object itself, so whichever
                    // piece of a bag can be hit needs that component, or GetComponent returns null
                    // and the call throws.
                    objectClicked.GetComponent<Highlighter>().TweenStart();
                }
                else if (objectClicked.name == "Pulse Oximeter Applied(Clone)")
                {
                    // This is an exact-name match, unlike the Contains tests above, so only the
                    // clone spawned by the pulse_oximeter branch qualifies; a renamed copy would
                    // fall through.
                    OpenGenericWindow("Pulse Oximeter", "Remove Pulse Oximeter", appliedItems["pulse_oximeter"]);
                }
                else if (objectClicked.name == "V1" || objectClicked.name == "V2" || objectClicked.name == "V3" || objectClicked.name == "V4" || objectClicked.name == "V5" || objectClicked.name == "V6")
                {
                    // Any of the six chest electrodes opens one shared window for the whole
                    // 12-lead set, bound to the single appliedItems["12lead"] entry.
                    OpenGenericWindow("12 Lead ECG", "Remove Electrodes", appliedItems["12lead"]);
                }
                else if (objectClicked.name == "LA" || objectClicked.name == "RA" || objectClicked.name == "LL" || objectClicked.name == "RL" || objectClicked.name == "Cable Connector")
                {
                    // The 3-lead set is stored as two entries, 3leadchest and 3leadabd, placed
                    // under the Chest and Spine2 bones by the 3lead branch. The window is bound to
                    // the chest entry, which holds the abdominal part and any 12-lead set as
                    // attachments.
                    OpenGenericWindow("3 Lead ECG", "Remove Electrodes", appliedItems["3leadchest"]);
                    // Both halves are highlighted so the user sees the set as one item even though
                    // it spans two objects.
                    appliedItems["3leadabd"].GetComponent<Highlighter>().TweenStart();
                    appliedItems["3leadchest"].GetComponent<Highlighter>().TweenStart();
                }
                else if (objectClicked.name == "Mouth" && appliedItems.ContainsKey("ett"))
                {
                    // Several branches below also test for "Mouth". Their order decides the
                    // result: with an ett entry this one wins, then opa, then nrb. For example,
                    // with both ett and opa applied, a Mouth click opens the endotracheal tube
                    // window (index 7).
                    dropDown.OpenItemWindow(7, appliedItems["ett"]);
                    // The highlight goes on the ett entry rather than the clicked mouth, so the
                    // tube lights up instead of the face.
                    appliedItems["ett"].GetComponent<Highlighter>().TweenStart();
                }
                else if (objectClicked.name == "OPA Applied(Clone)")
                {
                    // The airway model and, two branches down, the mouth both open this same
                    // window on appliedItems["opa"], so the airway can be reached even when its
                    // small model is hard to hit.
                    OpenGenericWindow("Oral Airway", "Remove Airway", appliedItems["opa"]);
                }
                else if (objectClicked.name == "Mouth" && appliedItems.ContainsKey("opa"))
                {
                    // This mouth branch is reached only when no ett entry exists, because the ETT
                    // mouth branch above is tested first.
                    OpenGenericWindow("Oral Airway", "Remove Airway", appliedItems["opa"]);
                }
                else if (objectClicked.name == "NPA Applied(Clone)")
                {
                    // Bound to appliedItems["npa"], the key the npa branch registers when it
                    // places this prefab under the head bone.
                    OpenGenericWindow("Nasal Airway", "Remove Airway", appliedItems["npa"]);
                }
                else if (objectClicked.name == "Nasal Capnography Applied")
                {
                    // This name has no "(Clone)" suffix. A second branch further down matches
                    // "Nasal Capnography Applied(Clone)" and opens the same entry under the title
                    // "Capnography", so the title shown depends on which name the hit object
                    // carries.
                    OpenGenericWindow("Nasal Capnography", "Remove Capnography", appliedItems["capnography"]);
                }
                else if (objectClicked.name == "iGel Applied(Clone)")
                {
                    // The supraglottic airway clone opens a generic removal window bound to
                    // appliedItems["igel"]; the tube-restraint branch below opens the same window
                    // when no ett entry exists.
                    OpenGenericWindow("Supraglottic Airway", "Remove Airway", appliedItems["igel"]);
                }
                else if (objectClicked.name == "Defib Pad")
                {
                    // "Defib Pad" is matched exactly, so only the pad objects that carry that
                    // name, and not the pads' parent clone, open this window.
                    OpenGenericWindow("Defb Pads", "Remove Pads", appliedItems["defibpads"]);
                }
                else if (objectClicked.name == "Blood Pressure Cuff Left")
                {
                    // These names are assigned by hand in the bpcuff branch right after the cuff
                    // is instantiated, so the left and right cuffs can be told apart here and
                    // routed to their own keys.
                    OpenGenericWindow("Blood Pressure Cuff", "Remove BP Cuff", appliedItems["bpcuff_left"]);
                }
                else if (objectClicked.name == "Blood Pressure Cuff Right")
                {
                    // Bound to bpcuff_right. A window for this cuff needs that key, which the
                    // bpcuff branch adds when it places the right cuff.
                    OpenGenericWindow("Blood Pressure Cuff", "Remove BP Cuff", appliedItems["bpcuff_right"]);
                }
                else if (objectClicked.name.Contains("Tourniquet"))
                {
                    // Every child of an applied tourniquet is renamed in the tourniquet branch
                    // (e.g. "Tourniquet Upper Arm Left"), so any hit matches. The hit object is
                    // passed instead of an appliedItems entry because up to six tourniquets can be
                    // applied at once under different keys.
                    OpenGenericWindow("Tourniquet", "Remove Tourniquet", objectClicked);
                }
                else if (objectClicked.name == "Cervical Collar Applied(Clone)")
                {
                    // Opens the removal window for the collar placed under the Neck bone by the
                    // cervical_collar branch.
                    OpenGenericWindow("Cervical Collar", "Remove Cervical Collar", appliedItems["cervical_collar"]);
                }
                else if (objectClicked.name == "Pelvic Binder Applied(Clone)")
                {
                    // Opens the removal window for the binder placed under the Root bone by the
                    // pelvicbinder branch.
                    OpenGenericWindow("Pelvic Binder", "Remove Pelvic Binder", appliedItems["pelvicbinder"]);
                }
                else if (objectClicked.name == "Nasal Capnography Applied(Clone)")
                {
                    // Same target as the earlier "Nasal Capnography Applied" test, reached when
                    // the clone keeps its "(Clone)" suffix; only the window title differs.
                    OpenGenericWindow("Capnography", "Remove Capnography", appliedItems["capnography"]);
                }
                //BVM
                else if (objectClicked.name.StartsWith("BVM"))
                {
                    if (objectClicked.name.Substring(0, 3) == "BVM")
                    {
                        // The bvm branch renames every child of the applied mask "BVM", so a hit
                        // anywhere on it reaches window index 1. The clicked part is passed, while
                        // the highlight goes on the whole bvm entry.
                        dropDown.OpenItemWindow(1, objectClicked);
                        appliedItems["bvm"].GetComponent<Highlighter>().TweenStart();
                        // The cylinder is highlighted only when its key exists, so this branch
                        // also works when no cylinder entry is present.
                        if (appliedItems.ContainsKey("oxygen_cylinder")) appliedItems["oxygen_cylinder"].GetComponent<Highlighter>().TweenStart();
                    }
                }
                else if (objectClicked.name == "Lifepak Monitor")
                {
                    // Opening the monitor view also sets selectionLocked. From then on this method
                    // ignores every click except the ECG Paper, handled in the final else-if,
                    // until the lock is cleared elsewhere.
                    ChangeCamera("lifepak");
                    // Item window index 11 is the one whose title the ECG Paper branches compare
                    // with "Patient Monitor" to tell whether the monitor view is already open.
                    dropDown.OpenItemWindow(11, objectClicked);
                    selectionLocked = true;
                }
                else if (objectClicked.name == "ECG Paper")
                {
                    // RipPaper runs on every paper click, locked or not. The same steps appear
                    // again in the locked branch at the end of this method, so a change to one
                    // copy should be made to both.
                    appliedItems["lifepak"].GetComponent<LifePakApplied>().RipPaper();
                    // Tearing off paper always happens; the monitor view only opens if it is not
                    // already showing, which avoids reopening it.
                    if (dropDown.titleText.text != "Patient Monitor")
                    {
                        ChangeCamera("lifepak");
                        // Here the monitor window is given activeObject, whereas the locked branch
                        // at the end passes the clicked paper object.
                        dropDown.OpenItemWindow(11, activeObject);
                        selectionLocked = true;
                    }
                }

                else if (objectClicked.name == "NRB Applied(Clone)")
                {
                    // The mask clone opens index 2 and highlights both the mask and, when present,
                    // the cylinder, so the user sees the whole oxygen set they are about to edit.
                    dropDown.OpenItemWindow(2, objectClicked);
                    appliedItems["nrb"].GetComponent<Highlighter>().TweenStart();
                    if (appliedItems.ContainsKey("oxygen_cylinder")) appliedItems["oxygen_cylinder"].GetComponent<Highlighter>().TweenStart();
                }
                else if (objectClicked.name == "Oxygen Cylinder(Clone)")
                {
                    // A cylinder click opens the window of the first oxygen device found, in the
                    // fixed order nrb, bvm, nasal_cannula, nebulizer, cpap. For example, with both
                    // bvm and nasal_cannula applied, the BVM window (index 1) opens. With none of
                    // them applied, the click does nothing.
                    if (appliedItems.ContainsKey("nrb"))
                    {
                        // The window is bound to the device entry, not to the cylinder, so its
                        // settings act on the mask.
                        dropDown.OpenItemWindow(2, appliedItems["nrb"]);
                        appliedItems["nrb"].GetComponent<Highlighter>().TweenStart();
                        appliedItems["oxygen_cylinder"].GetComponent<Highlighter>().TweenStart();
                    }
                    else if (appliedItems.ContainsKey("bvm"))
                    {
                        dropDown.OpenItemWindow(1, appliedItems["bvm"]);
                        appliedItems["bvm"].GetComponent<Highlighter>().TweenStart();
                        appliedItems["oxygen_cylinder"].GetComponent<Highlighter>().TweenStart();
                    }
                    else if (appliedItems.ContainsKey("nasal_cannula"))
                    {
                        // Index 3 is the window used for the nasal cannula in the no-tool branch
                        // that matches its clone directly.
                        dropDown.OpenItemWindow(3, appliedItems["nasal_cannula"]);
                        appliedItems["nasal_cannula"].GetComponent<Highlighter>().TweenStart();
                        appliedItems["oxygen_cylinder"].GetComponent<Highlighter>().TweenStart();
                    }
                    else if (appliedItems.ContainsKey("nebulizer"))
                    {
                        dropDown.OpenItemWindow(4, appliedItems["nebulizer"]);
                        appliedItems["nebulizer"].GetComponent<Highlighter>().TweenStart();
                        appliedItems["oxygen_cylinder"].GetComponent<Highlighter>().TweenStart();
                    }
                    else if (appliedItems.ContainsKey("cpap"))
                    {
                        // The cpap window also highlights cpap_machine, so both cpap keys must
                        // exist. The cpap branch always adds the machine before the mask, so they
                        // come as a pair.
                        dropDown.OpenItemWindow(5, appliedItems["cpap"]);
                        appliedItems["cpap"].GetComponent<Highlighter>().TweenStart();
                        appliedItems["oxygen_cylinder"].GetComponent<Highlighter>().TweenStart();
                        appliedItems["cpap_machine"].GetComponent<Highlighter>().TweenStart();
                    }
                }
                else if (objectClicked.name == "Mouth" && appliedItems.ContainsKey("nrb"))
                {
                    // Reached only when neither ett nor opa is applied, since the earlier Mouth
                    // branches take precedence.
                    dropDown.OpenItemWindow(2, appliedItems["nrb"]);
                    appliedItems["nrb"].GetComponent<Highlighter>().TweenStart();
                }
                else if (objectClicked.name == "Nasal Cannula Applied(Clone)")
                {
                    // Opens the nasal cannula window with the clicked clone and highlights the
                    // registered nasal_cannula entry.
                    dropDown.OpenItemWindow(3, objectClicked);
                    appliedItems["nasal_cannula"].GetComponent<Highlighter>().TweenStart();
                }
                else if (objectClicked.name == "ET Tube(Clone)")
                {
                    // Both the oral tube (key ett) and the surgical airway (key cric) are
                    // instances of the same endotrachealTube prefab, so both arrive here as "ET
                    // Tube(Clone)". The highlight picks whichever key exists, checking ett first.
                    dropDown.OpenItemWindow(7, objectClicked);
                    if (appliedItems.ContainsKey("ett"))
                    {
                        appliedItems["ett"].GetComponent<Highlighter>().TweenStart();
                    }
                    else if (appliedItems.ContainsKey("cric"))
                    {
                        appliedItems["cric"].GetComponent<Highlighter>().TweenStart();
                    }
                }
                else if (objectClicked.name == "Thomas Tube Restraint(Clone)")
                {
                    // The tube restraint is spawned both with an ETT and with the supraglottic
                    // airway, so a click on it routes to whichever airway is present, checking ett
                    // first. With neither key, nothing happens.
                    if (appliedItems.ContainsKey("ett"))
                    {
                        dropDown.OpenItemWindow(7, appliedItems["ett"]);
                        appliedItems["ett"].GetComponent<Highlighter>().TweenStart();
                    }
                    else if (appliedItems.ContainsKey("igel"))
                    {
                        OpenGenericWindow("Supraglottic Airway", "Remove Airway", appliedItems["igel"]);
                    }
                }
                else if (objectClicked.name == "Nebulizer Applied(Clone)")
                {
                    // The nebulizer window gets the clicked clone, and the nebulizer entry plus
                    // any cylinder are highlighted.
                    dropDown.OpenItemWindow(4, objectClicked);
                    appliedItems["nebulizer"].GetComponent<Highlighter>().TweenStart();
                    if (appliedItems.ContainsKey("oxygen_cylinder")) appliedItems["oxygen_cylinder"].GetComponent<Highlighter>().TweenStart();
                }
                else if (objectClicked.name == "CPAP Mask Applied(Clone)" || objectClicked.name == "CPAP Machine(Clone)")
                {
                    // Either the mask or the machine opens the same window with the clicked
                    // object, and all three parts of the set are highlighted.
                    dropDown.OpenItemWindow(5, objectClicked);
                    appliedItems["cpap"].GetComponent<Highlighter>().TweenStart();
                    if (appliedItems.ContainsKey("oxygen_cylinder")) appliedItems["oxygen_cylinder"].GetComponent<Highlighter>().TweenStart();
                    // The machine highlight has no ContainsKey guard, so it relies on the cpap
                    // branch having registered cpap_machine together with cpap.
                    appliedItems["cpap_machine"].GetComponent<Highlighter>().TweenStart();
                }
                else if (objectClicked.name == "IV Pump(Clone)")
                {
                    // The pump window (index 8) gets the clicked pump and highlights the single
                    // pump entry.
                    dropDown.OpenItemWindow(8, objectClicked);
                    appliedItems["pump"].GetComponent<Highlighter>().TweenStart();
                }
                else if (objectClicked.name == "CPR Hands Applied(Clone)")
                {
                    // The two CPR checks are separate ifs, not else-if. Applying either CPR type
                    // deactivates both CPR buttons, so normally only one key is present and the
                    // window opens once.
                    if (appliedItems.ContainsKey("cpr_thirtytotwo"))
                    {
                        dropDown.OpenItemWindow(6, objectClicked);
                        appliedItems["cpr_thirtytotwo"].GetComponent<Highlighter>().TweenStart();
                    }
                    if (appliedItems.ContainsKey("cpr_continuous"))
                    {
                        dropDown.OpenItemWindow(6, objectClicked);
                        appliedItems["cpr_continuous"].GetComponent<Highlighter>().TweenStart();
                    }
                }
            }
            else if (selectedObject == "ASA")
            {
                // Only the mouth accepts the tablet. Any other click while ASA is selected does
                // nothing and leaves the tool selected.
                if (objectClicked.name == "male_mouth" || objectClicked.name == "Mouth")
                {
                    // UseObject runs on the component of the currently held tool (activeObject),
                    // which must carry ASA.
                    activeObject.GetComponent<ASA>().UseObject();
                    aud.PlayOneShot(clip_Swallow);
                    NewEvent("Oral Medication Administration: ASA", "ASA", 80, "mg", "Oral", false);
                    // AddMedication gets the same 80 as the logged dose, as a float.
                    AddMedication("ASA", 80f);
                    // The string passed to Deselect matches the selectedObject value that led
                    // here.
                    Deselect("ASA");
                }
            }
            else if (selectedObject == "palpate")
            {
                // Every head feature (hair, ears, mouth, nose) is looked up under the single
                // scenario key "male_head", so they all report the same head finding.
                if (objectClicked.name == "male_head" || objectClicked.name == "male_hair" || objectClicked.name == "male_ear_left" || objectClicked.name == "male_ear_right" || objectClicked.name == "male_mouth" || objectClicked.name == "Mouth" || objectClicked.name == "male_nose")
                {
                    // scenarioScript.Palpate returns the finding text for the given key, and it is
                    // appended to the event label, e.g. "Palpate Head: " followed by that text.
                    NewEvent("Palpate Head: " + scenarioScript.Palpate("male_head"), "Palpate", "Head", true);
                }
                else if (objectClicked.name == "male_neck")
                {
                    NewEvent("Palpate Neck: " + scenarioScript.Palpate("male_neck"), "Palpate", "Neck", true);
                }
                else if (objectClicked.name == "male_chest")
                {
                    NewEvent("Palpate Chest: " + scenarioScript.Palpate("male_chest"), "Palpate", "Chest", true);
                }
                else if (objectClicked.name == "male_back")
                {
                    NewEvent("Palpate Back: " + scenarioScript.Palpate("male_back"), "Palpate", "Back", true);
                }
                else if (objectClicked.name == "male_shoulder_left")
                {
                    NewEvent("Palpate Left Shoulder: " + scenarioScript.Palpate("male_shoulder_left"), "Palpate", "Left Shoulder", true);
                }
                else if (objectClicked.name == "male_shoulder_right")
                {
                    NewEvent("Palpate Right Shoulder: " + scenarioScript.Palpate("male_shoulder_right"), "Palpate", "Right Shoulder", true);
                }
                else if (objectClicked.name == "male_spine")
                {
                    // The scenario key is male_spine, but the label and location logged are
                    // "Abdomen".
                    NewEvent("Palpate Abdomen: " + scenarioScript.Palpate("male_spine"), "Palpate", "Abdomen", true);
                }
                else if (objectClicked.name == "male_leg_upper_left")
                {
                    NewEvent("Palpate Left Upper Leg: " + scenarioScript.Palpate("male_leg_upper_left"), "Palpate", "Left Upper Leg", true);
                }
                else if (objectClicked.name == "male_leg_upper_right")
                {
                    NewEvent("Palpate Right Upper Leg: " + scenarioScript.Palpate("male_leg_upper_right"), "Palpate", "Right Upper Leg", true);
                }
                else if (objectClicked.name == "male_pelvis")
                {
                    NewEvent("Palpate Pelvis: " + scenarioScript.Palpate("male_pelvis"), "Palpate", "Pelvis", true);
                }
                else if (objectClicked.name == "male_leg_mid_left")
                {
                    // The mid-leg parts are reported as knees, with scenario keys
                    // male_leg_mid_left and male_leg_mid_right.
                    NewEvent("Palpate Left Knee: " + scenarioScript.Palpate("male_leg_mid_left"), "Palpate", "Left Knee", true);
                }
                else if (objectClicked.name == "male_leg_mid_right")
                {
                    NewEvent("Palpate Right Knee: " + scenarioScript.Palpate("male_leg_mid_right"), "Palpate", "Right Knee", true);
                }
                else if (objectClicked.name == "male_leg_lower_left")
                {
                    NewEvent("Palpate Left Lower Leg: " + scenarioScript.Palpate("male_leg_lower_left"), "Palpate", "Left Lower Leg", true);
                }
                else if (objectClicked.name == "male_leg_lower_right")
                {
                    NewEvent("Palpate Right Lower Leg: " + scenarioScript.Palpate("male_leg_lower_right"), "Palpate", "Right Lower Leg", true);
                }
                else if (objectClicked.name == "male_foot_left")
                {
                    NewEvent("Palpate Left Foot: " + scenarioScript.Palpate("male_foot_left"), "Palpate", "Left Foot", true);
                }
                else if (objectClicked.name == "male_foot_right")
                {
                    NewEvent("Palpate Right Foot: " + scenarioScript.Palpate("male_foot_right"), "Palpate", "Right Foot", true);
                }
                else if (objectClicked.name == "male_wrist_left" || objectClicked.name == "male_arm_lower_left")
                {
                    // The wrist and the lower arm share the lookup key male_arm_lower_left, so
                    // both report the same forearm finding.
                    NewEvent("Palpate Left Lower Arm: " + scenarioScript.Palpate("male_arm_lower_left"), "Palpate", "Left Lower Arm", true);
                }
                else if (objectClicked.name == "male_wrist_right" || objectClicked.name == "male_arm_lower_right")
                {
                    NewEvent("Palpate Right Lower Arm: " + scenarioScript.Palpate("male_arm_lower_right"), "Palpate", "Right Lower Arm", true);
                }
                else if (objectClicked.name == "male_arm_upper_left")
                {
                    NewEvent("Palpate Left Upper Arm: " + scenarioScript.Palpate("male_arm_upper_left"), "Palpate", "Left Upper Arm", true);
                }
                else if (objectClicked.name == "male_arm_upper_right")
                {
                    NewEvent("Palpate Right Upper Arm: " + scenarioScript.Palpate("male_arm_upper_right"), "Palpate", "Right Upper Arm", true);
                }
                else if (objectClicked.name == "male_hand_left")
                {
                    NewEvent("Palpate Left Hand: " + scenarioScript.Palpate("male_hand_left"), "Palpate", "Left Hand", true);
                }
                else if (objectClicked.name == "male_hand_right")
                {
                    NewEvent("Palpate Right Hand: " + scenarioScript.Palpate("male_hand_right"), "Palpate", "Right Hand", true);
                }
            }
            else if (selectedObject == "inspect")
            {
                // Inspect uses the same name-to-key mapping as palpate, including the head group
                // and the spine-to-abdomen label, but calls scenarioScript.Inspect.
                if (objectClicked.name == "male_head" || objectClicked.name == "male_hair" || objectClicked.name == "male_ear_left" || objectClicked.name == "male_ear_right" || objectClicked.name == "male_mouth" || objectClicked.name == "Mouth" || objectClicked.name == "male_nose")
                {
                    NewEvent("Inspect Head: " + scenarioScript.Inspect("male_head"), "Inspect", "Head", true);
                }
                else if (objectClicked.name == "male_neck")
                {
                    NewEvent("Inspect Neck: " + scenarioScript.Inspect("male_neck"), "Inspect", "Neck", true);
                }
                else if (objectClicked.name == "male_chest")
                {
                    NewEvent("Inspect Chest: " + scenarioScript.Inspect("male_chest"), "Inspect", "Chest", true);
                }
                else if (objectClicked.name == "male_back")
                {
                    NewEvent("Inspect Back: " + scenarioScript.Inspect("male_back"), "Inspect", "Back", true);
                }
                else if (objectClicked.name == "male_shoulder_left")
                {
                    NewEvent("Inspect Left Shoulder: " + scenarioScript.Inspect("male_shoulder_left"), "Inspect", "Left Shoulder", true);
                }
                else if (objectClicked.name == "male_shoulder_right")
                {
                    NewEvent("Inspect Right Shoulder: " + scenarioScript.Inspect("male_shoulder_right"), "Inspect", "Right Shoulder", true);
                }
                else if (objectClicked.name == "male_spine")
                {
                    // As with palpation, the spine object is logged as the abdomen.
                    NewEvent("Inspect Abdomen: " + scenarioScript.Inspect("male_spine"), "Inspect", "Abdomen", true);
                }
                else if (objectClicked.name == "male_leg_upper_left")
                {
                    NewEvent("Inspect Left Upper Leg: " + scenarioScript.Inspect("male_leg_upper_left"), "Inspect", "Left Upper Leg", true);
                }
                else if (objectClicked.name == "male_leg_upper_right")
                {
                    NewEvent("Inspect Right Upper Leg: " + scenarioScript.Inspect("male_leg_upper_right"), "Inspect", "Right Upper Leg", true);
                }
                else if (objectClicked.name == "male_pelvis")
                {
                    NewEvent("Inspect Pelvis: " + scenarioScript.Inspect("male_pelvis"), "Inspect", "Pelvis", true);
                }
                else if (objectClicked.name == "male_leg_mid_left")
                {
                    NewEvent("Inspect Left Knee: " + scenarioScript.Inspect("male_leg_mid_left"), "Inspect", "Left Knee", true);
                }
                else if (objectClicked.name == "male_leg_mid_right")
                {
                    NewEvent("Inspect Right Knee: " + scenarioScript.Inspect("male_leg_mid_right"), "Inspect", "Right Knee", true);
                }
                else if (objectClicked.name == "male_leg_lower_left")
                {
                    NewEvent("Inspect Left Lower Leg: " + scenarioScript.Inspect("male_leg_lower_left"), "Inspect", "Left Lower Leg", true);
                }
                else if (objectClicked.name == "male_leg_lower_right")
                {
                    NewEvent("Inspect Right Lower Leg: " + scenarioScript.Inspect("male_leg_lower_right"), "Inspect", "Right Lower Leg", true);
                }
                else if (objectClicked.name == "male_foot_left")
                {
                    NewEvent("Inspect Left Foot: " + scenarioScript.Inspect("male_foot_left"), "Inspect", "Left Foot", true);
                }
                else if (objectClicked.name == "male_foot_right")
                {
                    NewEvent("Inspect Right Foot: " + scenarioScript.Inspect("male_foot_right"), "Inspect", "Right Foot", true);
                }
                else if (objectClicked.name == "male_wrist_left" || objectClicked.name == "male_arm_lower_left")
                {
                    // The wrist and the forearm are merged under one inspect key, as in the
                    // palpate branch.
                    NewEvent("Inspect Left Lower Arm: " + scenarioScript.Inspect("male_arm_lower_left"), "Inspect", "Left Lower Arm", true);
                }
                else if (objectClicked.name == "male_wrist_right" || objectClicked.name == "male_arm_lower_right")
                {
                    NewEvent("Inspect Right Lower Arm: " + scenarioScript.Inspect("male_arm_lower_right"), "Inspect", "Right Lower Arm", true);
                }
                else if (objectClicked.name == "male_arm_upper_left")
                {
                    NewEvent("Inspect Left Upper Arm: " + scenarioScript.Inspect("male_arm_upper_left"), "Inspect", "Left Upper Arm", true);
                }
                else if (objectClicked.name == "male_arm_upper_right")
                {
                    NewEvent("Inspect Right Upper Arm: " + scenarioScript.Inspect("male_arm_upper_right"), "Inspect", "Right Upper Arm", true);
                }
                else if (objectClicked.name == "male_hand_left")
                {
                    NewEvent("Inspect Left Hand: " + scenarioScript.Inspect("male_hand_left"), "Inspect", "Left Hand", true);
                }
                else if (objectClicked.name == "male_hand_right")
                {
                    NewEvent("Inspect Right Hand: " + scenarioScript.Inspect("male_hand_right"), "Inspect", "Right Hand", true);
                }
            }
            else if (selectedObject == "lorazepam")
            {
                // Mouth-only, like ASA. The lorazepam tool runs through the ASA component and the
                // swallow clip, so the held object must carry ASA.
                if (objectClicked.name == "male_mouth" || objectClicked.name == "Mouth")
                {
                    activeObject.GetComponent<ASA>().UseObject();
                    aud.PlayOneShot(clip_Swallow);
                    // The event text says sublingual while the route argument is "Oral"; the dose
                    // logged is 0.5 mg.
                    NewEvent("Sublingual Medication Administration: Lorazepam Tablet", "Lorazepam", 0.5f, "mg", "Oral", false);
                    AddMedication("Lorazepam", 0.5f);
                    Deselect("lorazepam");
                }
            }
            else if (selectedObject == "activatedcharcoal")
            {
                if (objectClicked.name == "male_mouth" || objectClicked.name == "Mouth")
                {
                    // The medication is recorded before the tool's UseObject runs. Deselect is not
                    // called, so the tool stays selected and each further mouth click repeats the
                    // dose, the event and the squirt sound.
                    AddMedication("Activated Charcoal", 1);
                    activeObject.GetComponent<ActivatedCharcoal>().UseObject();
                    NewEvent("Oral Medication Administration: Activated Charcoal", "Activated Charcoal", "Oral", false);
                    aud.PlayOneShot(clip_Squirt);
                }
            }
            else if (selectedObject == "nitrospray")
            {
                if (objectClicked.name == "male_mouth" || objectClicked.name == "Mouth")
                {
                    // Each mouth click logs a 0.4 mg spray and adds it to the medications. The
                    // tool is not deselected, so repeated clicks give repeated sprays.
                    NewEvent("Sublingual Medication Administration: Nitroglycerin Spray", "Nitroglycerin Spray", 0.4f, "mg", "Oral", false);
                    AddMedication("NitroSpray", 0.4f);
                }
            }
            else if (selectedObject == "glucagon")
            {
                // Glucagon is given intramuscularly, and only the shoulders and upper legs are
                // accepted sites.
                if (objectClicked.name == "male_shoulder_left" || objectClicked.name == "male_shoulder_right" || objectClicked.name == "male_leg_upper_left" || objectClicked.name == "male_leg_upper_right")
                {
                    // SyringeApplied.Intramuscular handles the injection itself; the lines after
                    // it only frame the camera and open the syringe window.
                    activeObject.GetComponent<SyringeApplied>().Intramuscular();

                    // The close-up follows child 4 of the syringe's first child, a deeper target
                    // than the 0/0 or 0/1 used by the other syringe branches.
                    testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(4);
                    testCamera.Follow = activeObject.transform.GetChild(0).GetChild(4);
                    CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                    // LockToTarget keeps the follow offset in the target's local space, so the
                    // camera turns with the syringe; the (0.7, 0, -0.07) offset sits 0.7 out along
                    // its x axis.
                    transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTarget;
                    transposer.m_FollowOffset = new Vector3(0.7f, 0f, -0.07f);
                    CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                    // The composer offset moves the aim point 0.03 back along z from the target's
                    // origin.
                    composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.03f);
                    testCamera.Priority = 1;
                    // Disabling the patient's Animator stops its pose from updating while the
                    // injection close-up is shown.
                    anim.enabled = false;
                    dropDown.OpenItemWindow(9, activeObject);
                    // StopAllHighlightedParts(true) clears the site highlights that guided the
                    // user to the injection spots.
                    StopAllHighlightedParts(true);
                }
            }
            else if (selectedObject == "deepsuction")
            {
                // Deep suction works through the tube or its mainstream sensor, both of which sit
                // on an existing airway.
                if (objectClicked.name == "ET Tube(Clone)" || objectClicked.name == "Mainstream Capnography Applied(Clone)")
                {
                    // scenarioScript.DeepSuction decides the outcome. On true the event is logged
                    // with false and the suction tool's UseObject runs; on false the same text is
                    // logged with true and UseObject is skipped.
                    if (scenarioScript.DeepSuction())
                    {
                        NewEvent("Deep Tracheal Suctioning: Procedure completed", "deepsuction", false);
                        activeObject.GetComponent<DeepSuction>().UseObject();
                    }

                    else
                    {
                        NewEvent("Deep Tracheal Suctioning: Procedure completed", "deepsuction", true);
                    }

                }
            }
            else if (selectedObject == "adenosine6mg" || selectedObject == "adenosine12mg")
            {
                // Both adenosine doses share this block. The clicked object picks one of three
                // attach paths: a saline lock, an IO needle, or a luer lock clicked directly.
                if (objectClicked.name.Contains("Saline Lock"))
                {
                    // Derives the bag key from the site key by dropping its first three
                    // characters, e.g. "iv_forearm_left" -> "bag_forearm_left" and "io_leg_left"
                    // -> "bag_leg_left". itemLocation must be at least three characters long.
                    string str = "bag_" + objectClicked.GetComponent<GenericScript>().itemLocation.Substring(3);
                    // When the site has a bag, the syringe target is swapped for that bag's luer
                    // lock, so objectClicked no longer points at the lock the user clicked.
                    if (appliedItems.ContainsKey(str))
                    {
                        // When a bag hangs on this site, the syringe goes into the bag's luer lock
                        // rather than into the saline lock itself.
                        objectClicked = appliedItems[str].GetComponent<IVBag_Applied>().luerLock;
                        // Kinematic so physics does not move the luer lock while the syringe is
                        // attached to it; it is also lifted 0.1 to clear the line.
                        objectClicked.GetComponent<Rigidbody>().isKinematic = true;
                        objectClicked.transform.position = new Vector3(objectClicked.transform.position.x, objectClicked.transform.position.y + 0.1f, objectClicked.transform.position.z);
                        //if the bag's position is positive, the luerlock will be spawned in an unusual rotation, set it here
                        if (objectClicked.transform.localPosition.x < 0)
                        {
                            // For example, a luer lock at local x -0.05 gets a yaw of 180, and one
                            // at x 0.05 keeps a yaw of 0.
                            objectClicked.transform.localRotation = Quaternion.Euler(0, 180, 0f);
                        }
                        else
                        {
                            objectClicked.transform.localRotation = Quaternion.Euler(0, 0, 0);
                        }

                        // GenericUse attaches the syringe to the luer lock at the given local
                        // offset and rotation. The adenosine y offset of 0.0109 differs from the
                        // 0.01277 used by the push-dose drugs below, so the two sets of numbers
                        // are not interchangeable.
                        activeObject.GetComponent<SyringeApplied>().GenericUse(objectClicked, "Luer Lock", new Vector3(0.0000f, 0.0109f, 0.0003f), new Vector3(91.633f, 0.000f, 0.000f));

                        // Places the close-up camera relative to the syringe. Priority 1 makes
                        // this virtual camera win over lower-priority Cinemachine cameras.
                        testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                        // The camera targets child 0 of the syringe's first child; the 1 mL to 20
                        // mL syringe branches use child 1 instead.
                        testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(0);
                        testCamera.Follow = activeObject.transform.GetChild(0).GetChild(0);
                        CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                        // LockToTargetWithWorldUp follows the target's heading but keeps the
                        // camera's up vector aligned with world up. The -0.5 x offset places the
                        // camera on the opposite side from the 0.36 used for a bare saline lock.
                        transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTargetWithWorldUp;
                        transposer.m_FollowOffset = new Vector3(-0.5f, 0f, 0f);
                        CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                        composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.07f);
                        testCamera.Priority = 1;
                        // Index 9 is the syringe window in every syringe branch of this method; it
                        // is given the held syringe rather than the site.
                        dropDown.OpenItemWindow(9, activeObject);
                        StopHighlightIV();
                        StopAllHighlightedParts(true);
                        // Locks selection so further clicks cannot change the tool while the
                        // syringe window is open.
                        selectionLocked = true;
                    }
                    else
                    {
                        // Without a bag the syringe attaches to the saline lock itself through
                        // SalineLock, with its own offset and rotation for that model.
                        activeObject.GetComponent<SyringeApplied>().SalineLock(objectClicked, new Vector3(-0.000136f, -0.000399f, -0.000258f), new Vector3(-92.916f, 101.294f, 12.574010f));

                        testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                        testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(0);
                        testCamera.Follow = activeObject.transform.GetChild(0).GetChild(0);
                        CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                        transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTarget;
                        // A bare lock is framed with LockToTarget at 0.36 out and 0.07 back,
                        // closer than the 0.7 used for intramuscular shots.
                        transposer.m_FollowOffset = new Vector3(0.36f, 0f, -0.07f);
                        CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                        composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.03f);
                        testCamera.Priority = 1;
                        // This path disables the patient's Animator, while the bag luer lock path
                        // above leaves it running.
                        anim.enabled = false;
                        dropDown.OpenItemWindow(9, activeObject);
                        StopHighlightIV();
                        StopAllHighlightedParts(true);
                        selectionLocked = true;
                    }
                    
                }
                else if (objectClicked.name.Contains("IO Needle"))
                {
                    // The same site-to-bag key derivation as for saline locks, e.g.
                    // "io_shoulder_left".Substring(3) gives "shoulder_left", so the key is
                    // "bag_shoulder_left", the key the bag branch registers for that needle.
                    string str = "bag_" + objectClicked.GetComponent<GenericScript>().itemLocation.Substring(3);
                    if (appliedItems.ContainsKey(str))
                    {
                        objectClicked = appliedItems[str].GetComponent<IVBag_Applied>().luerLock;
                        objectClicked.GetComponent<Rigidbody>().isKinematic = true;
                        objectClicked.transform.position = new Vector3(objectClicked.transform.position.x, objectClicked.transform.position.y + 0.1f, objectClicked.transform.position.z);
                        //if the bag's position is positive, the luerlock will be spawned in an unusual rotation, set it here
                        if (objectClicked.transform.localPosition.x < 0)
                        {
                            objectClicked.transform.localRotation = Quaternion.Euler(0, 180, 0f);
                        }
                        else
                        {
                            objectClicked.transform.localRotation = Quaternion.Euler(0, 0, 0);
                        }

                        activeObject.GetComponent<SyringeApplied>().GenericUse(objectClicked, "Luer Lock", new Vector3(0.0000f, 0.0109f, 0.0003f), new Vector3(91.633f, 0.000f, 0.000f));

                        testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                        testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(0);
                        testCamera.Follow = activeObject.transform.GetChild(0).GetChild(0);
                        CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                        transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTargetWithWorldUp;
                        transposer.m_FollowOffset = new Vector3(-0.5f, 0f, 0f);
                        CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                        composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.07f);
                        testCamera.Priority = 1;
                        dropDown.OpenItemWindow(9, activeObject);
                        StopHighlightIV();
                        StopAllHighlightedParts(true);
                        selectionLocked = true;
                    }
                    else
                    {
                        // Without a bag, IOSalineLock attaches the syringe to the needle with its
                        // own offset and rotation, separate from the forearm lock numbers.
                        activeObject.GetComponent<SyringeApplied>().IOSalineLock(objectClicked, new Vector3(0.034900f, -0.000200f, -0.067300f), new Vector3(0.000f, -6.21f, 50.000f));

                        testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                        testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(0);
                        testCamera.Follow = activeObject.transform.GetChild(0).GetChild(0);
                        CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                        transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTarget;
                        transposer.m_FollowOffset = new Vector3(0.36f, 0f, -0.07f);
                        CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                        composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.03f);
                        testCamera.Priority = 1;
                        anim.enabled = false;
                        dropDown.OpenItemWindow(9, activeObject);
                        StopHighlightIV();
                        StopAllHighlightedParts(true);
                        selectionLocked = true;
                    }
                   
                }
                else if (objectClicked.name.Contains("luerlock"))
                {
                    // A luer lock clicked directly needs no bag lookup, but it gets the same
                    // kinematic lift and rotation as the swapped-in luer locks above before the
                    // syringe attaches.
                    objectClicked.GetComponent<Rigidbody>().isKinematic = true;
                    objectClicked.transform.position = new Vector3(objectClicked.transform.position.x, objectClicked.transform.position.y + 0.1f, objectClicked.transform.position.z);
                    //if the bag's position is positive, the luerlock will be spawned in an unusual rotation, set it here
                    if (objectClicked.transform.localPosition.x < 0)
                    {
                        objectClicked.transform.localRotation = Quaternion.Euler(0, 180, 0f);
                    }
                    else
                    {
                        objectClicked.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    }

                    // Same attach offsets and camera as the bag luer lock path, except that this
                    // path also disables the patient's Animator.
                    activeObject.GetComponent<SyringeApplied>().GenericUse(objectClicked, "Luer Lock", new Vector3(0.0000f, 0.0109f, 0.0003f), new Vector3(91.633f, 0.000f, 0.000f));

                    testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                    testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(0);
                    testCamera.Follow = activeObject.transform.GetChild(0).GetChild(0);
                    CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                    transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTargetWithWorldUp;
                    transposer.m_FollowOffset = new Vector3(-0.5f, 0f, 0f);
                    CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                    composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.07f);
                    testCamera.Priority = 1;
                    anim.enabled = false;
                    dropDown.OpenItemWindow(9, activeObject);
                    StopHighlightIV();
                    StopAllHighlightedParts(true);
                    selectionLocked = true;
                }
            }

            else if (selectedObject == "calciumchloride" || selectedObject == "epipushdose" || selectedObject == "D50" || selectedObject == "sodiumbicarb")
            {
                // The four push-dose drugs follow the adenosine pattern with their own attach
                // offsets, plus a bag path. They never set selectionLocked, so later clicks are
                // still routed while the syringe window is open.
                if (objectClicked.name.Contains("Saline Lock"))
                {
                    string str = "bag_" + objectClicked.GetComponent<GenericScript>().itemLocation.Substring(3);
                    if (appliedItems.ContainsKey(str))
                    {
                        objectClicked = appliedItems[str].GetComponent<IVBag_Applied>().luerLock;
                        objectClicked.GetComponent<Rigidbody>().isKinematic = true;
                        objectClicked.transform.position = new Vector3(objectClicked.transform.position.x, objectClicked.transform.position.y + 0.1f, objectClicked.transform.position.z);
                        //if the bag's position is positive, the luerlock will be spawned in an unusual rotation, set it here
                        if (objectClicked.transform.localPosition.x < 0)
                        {
                            objectClicked.transform.localRotation = Quaternion.Euler(0, 180, 0f);
                        }
                        else
                        {
                            objectClicked.transform.localRotation = Quaternion.Euler(0, 0, 0);
                        }

                        // The y offset 0.01277312 is specific to the push-dose syringe model and
                        // differs from the adenosine value.
                        activeObject.GetComponent<SyringeApplied>().GenericUse(objectClicked, "Luer Lock", new Vector3(2.910383e-11f, 0.01277312f, 0.0002994239f), new Vector3(91.633f, 0.000f, 0.000f));
                        // Child 2 of the syringe's first child is shown whenever this syringe
                        // attaches to a lock or luer lock. The bag path below hides it again.
                        activeObject.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);

                        testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                        testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(0);
                        testCamera.Follow = activeObject.transform.GetChild(0).GetChild(0);
                        CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                        transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTargetWithWorldUp;
                        transposer.m_FollowOffset = new Vector3(-0.5f, 0f, 0f);
                        CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                        composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.07f);
                        testCamera.Priority = 1;
                        dropDown.OpenItemWindow(9, activeObject);
                        StopHighlightIV();
                        StopAllHighlightedParts(true);
                    }
                    else
                    {
                        // The direct saline-lock offsets here differ only slightly from the
                        // adenosine ones and belong to this syringe model.
                        activeObject.GetComponent<SyringeApplied>().SalineLock(objectClicked, new Vector3(-0.0001335432f, -0.000392668f, -0.0002597022f), new Vector3(-92.914f, 101.253f, 12.61301f));
                        activeObject.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);


                        testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                        testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(0);
                        testCamera.Follow = activeObject.transform.GetChild(0).GetChild(0);
                        CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                        transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTarget;
                        transposer.m_FollowOffset = new Vector3(0.36f, 0f, -0.07f);
                        CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                        composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.03f);
                        testCamera.Priority = 1;
                        anim.enabled = false;
                        dropDown.OpenItemWindow(9, activeObject);
                        StopHighlightIV();
                        StopAllHighlightedParts(true);
                    }
                }
                else if (objectClicked.name.Contains("IO Needle"))
                {
                    string str = "bag_" + objectClicked.GetComponent<GenericScript>().itemLocation.Substring(3);
                    if (appliedItems.ContainsKey(str))
                    {
                        objectClicked = appliedItems[str].GetComponent<IVBag_Applied>().luerLock;
                        objectClicked.GetComponent<Rigidbody>().isKinematic = true;
                        objectClicked.transform.position = new Vector3(objectClicked.transform.position.x, objectClicked.transform.position.y + 0.1f, objectClicked.transform.position.z);
                        //if the bag's position is positive, the luerlock will be spawned in an unusual rotation, set it here
                        if (objectClicked.transform.localPosition.x < 0)
                        {
                            objectClicked.transform.localRotation = Quaternion.Euler(0, 180, 0f);
                        }
                        else
                        {
                            objectClicked.transform.localRotation = Quaternion.Euler(0, 0, 0);
                        }

                        activeObject.GetComponent<SyringeApplied>().GenericUse(objectClicked, "Luer Lock", new Vector3(2.910383e-11f, 0.01277312f, 0.0002994239f), new Vector3(91.633f, 0.000f, 0.000f));
                        activeObject.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);

                        testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                        testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(0);
                        testCamera.Follow = activeObject.transform.GetChild(0).GetChild(0);
                        CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                        transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTargetWithWorldUp;
                        transposer.m_FollowOffset = new Vector3(-0.5f, 0f, 0f);
                        CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                        composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.07f);
                        testCamera.Priority = 1;
                        dropDown.OpenItemWindow(9, activeObject);
                        StopHighlightIV();
                        StopAllHighlightedParts(true);
                    }
                    else
                    {
                        // The IO offsets for the push-dose syringe differ from the adenosine IO
                        // offsets at 645.
                        activeObject.GetComponent<SyringeApplied>().IOSalineLock(objectClicked, new Vector3(0.03042212f, -0.0006928211f, -0.03727787f), new Vector3(1.013f, -8.342f, 92.725f));
                        activeObject.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);


                        testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                        testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(0);
                        testCamera.Follow = activeObject.transform.GetChild(0).GetChild(0);
                        CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                        transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTarget;
                        transposer.m_FollowOffset = new Vector3(0.36f, 0f, -0.07f);
                        CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                        composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.03f);
                        testCamera.Priority = 1;
                        anim.enabled = false;
                        dropDown.OpenItemWindow(9, activeObject);
                        StopHighlightIV();
                        StopAllHighlightedParts(true);
                    }
                }
                else if (objectClicked.name.Contains("Bag"))
                {
                    // Injecting into a bag first attaches the syringe at an offset 0.1785 below
                    // the bag's origin, with x rotation 270 and z rotation 180, then lets
                    // SyringeApplied.Bag run its bag handling.
                    activeObject.GetComponent<SyringeApplied>().GenericUse(objectClicked, "Bag", new Vector3(0.0003002963f, -0.1785396f, -0.006900356f), new Vector3(270, 0.000f, 180f));
                    activeObject.GetComponent<SyringeApplied>().Bag(objectClicked);


                    testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                    testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(0);
                    testCamera.Follow = activeObject.transform.GetChild(0).GetChild(0);
                    CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                    transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTargetWithWorldUp;
                    // The bag is framed from +0.5 on x, the opposite side from the -0.5 used for
                    // luer locks.
                    transposer.m_FollowOffset = new Vector3(0.5f, 0f, 0f);
                    CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                    composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.07f);
                    testCamera.Priority = 1;
                    // Child 2 is hidden for bag injections, the reverse of the lock paths above.
                    activeObject.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                    dropDown.OpenItemWindow(9, activeObject);
                    StopHighlightIV();
                    StopAllHighlightedParts(true);
                }
                else if (objectClicked.name.Contains("luerlock"))
                {
                    objectClicked.GetComponent<Rigidbody>().isKinematic = true;
                    objectClicked.transform.position = new Vector3(objectClicked.transform.position.x, objectClicked.transform.position.y + 0.1f, objectClicked.transform.position.z);
                    //if the bag's position is positive, the luerlock will be spawned in an unusual rotation, set it here
                    if (objectClicked.transform.localPosition.x < 0)
                    {
                        objectClicked.transform.localRotation = Quaternion.Euler(0, 180, 0f);
                    }
                    else
                    {
                        objectClicked.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    }

                    activeObject.GetComponent<SyringeApplied>().GenericUse(objectClicked, "Luer Lock", new Vector3(2.910383e-11f, 0.01277312f, 0.0002994239f), new Vector3(91.633f, 0.000f, 0.000f));
                    activeObject.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);


                    testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                    testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(0);
                    testCamera.Follow = activeObject.transform.GetChild(0).GetChild(0);
                    CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                    transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTargetWithWorldUp;
                    transposer.m_FollowOffset = new Vector3(-0.5f, 0f, 0f);
                    CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                    composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.07f);
                    testCamera.Priority = 1;
                    anim.enabled = false;
                    dropDown.OpenItemWindow(9, activeObject);
                    StopHighlightIV();
                    StopAllHighlightedParts(true);
                }
            }


            //SYRINGE #
            else if (selectedObject == "syringe1mL" || selectedObject == "syringe3mL" || selectedObject == "syringe12mL" || selectedObject == "syringe20mL" || selectedObject == "salineflush")
            {
                // Plain syringes and the flush accept the same four intramuscular sites as
                // glucagon, but frame child 0 of the syringe rather than child 4.
                if (objectClicked.name == "male_shoulder_left" || objectClicked.name == "male_shoulder_right" || objectClicked.name == "male_leg_upper_left" || objectClicked.name == "male_leg_upper_right")
                {
                    // The rest of this block matches the glucagon framing, except for the camera
                    // target and the extra StopHighlightIV call.
                    activeObject.GetComponent<SyringeApplied>().Intramuscular();


                    testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(0);
                    testCamera.Follow = activeObject.transform.GetChild(0).GetChild(0);
                    CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                    transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTarget;
                    transposer.m_FollowOffset = new Vector3(0.7f, 0f, -0.07f);
                    CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                    composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.03f);
                    testCamera.Priority = 1;
                    anim.enabled = false;
                    dropDown.OpenItemWindow(9, activeObject);
                    StopHighlightIV();
                    StopAllHighlightedParts(true);


                }
                else if (objectClicked.name.Contains("Saline Lock"))
                {
                    string str = "bag_" + objectClicked.GetComponent<GenericScript>().itemLocation.Substring(3);
                    if (appliedItems.ContainsKey(str))
                    {
                        objectClicked = appliedItems[str].GetComponent<IVBag_Applied>().luerLock;
                        objectClicked.GetComponent<Rigidbody>().isKinematic = true;
                        objectClicked.transform.position = new Vector3(objectClicked.transform.position.x, objectClicked.transform.position.y + 0.1f, objectClicked.transform.position.z);
                        //if the bag's position is positive, the luerlock will be spawned in an unusual rotation, set it here
                        if (objectClicked.transform.localPosition.x < 0)
                        {
                            objectClicked.transform.localRotation = Quaternion.Euler(0, 180, 0f);
                        }
                        else
                        {
                            objectClicked.transform.localRotation = Quaternion.Euler(0, 0, 0);
                        }

                        // The plain syringes attach through SyringeApplied.LuerLock rather than
                        // GenericUse with explicit offsets, so the attach pose comes from that
                        // method.
                        activeObject.GetComponent<SyringeApplied>().LuerLock(objectClicked);


                        testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                        // All the plain-syringe paths frame child 1 of the syringe's first child.
                        testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(1);
                        testCamera.Follow = activeObject.transform.GetChild(0).GetChild(1);
                        CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                        transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTargetWithWorldUp;
                        transposer.m_FollowOffset = new Vector3(-0.5f, 0f, 0f);
                        CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                        composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.07f);
                        testCamera.Priority = 1;
                        dropDown.OpenItemWindow(9, activeObject);
                        StopHighlightIV();
                        StopAllHighlightedParts(true);
                    }
                    else
                    {
                        // The rotation here differs from the drug syringes' saline-lock rotation,
                        // because the plain syringe model is attached in a different orientation.
                        activeObject.GetComponent<SyringeApplied>().SalineLock(objectClicked, new Vector3(-0.0001527774f, 1.296927e-05f, -0.0002556217f), new Vector3(-87.084f, -78.706f, 192.574f));

                        testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                        testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(1);
                        testCamera.Follow = activeObject.transform.GetChild(0).GetChild(1);
                        CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                        transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTarget;
                        transposer.m_FollowOffset = new Vector3(0.36f, 0f, -0.07f);
                        CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                        composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.03f);
                        testCamera.Priority = 1;
                        anim.enabled = false;
                        dropDown.OpenItemWindow(9, activeObject);
                        StopHighlightIV();
                        StopAllHighlightedParts(true);
                    }
                }
                else if (objectClicked.name.Contains("IO Needle"))
                {
                    string str = "bag_" + objectClicked.GetComponent<GenericScript>().itemLocation.Substring(3);
                    if (appliedItems.ContainsKey(str))
                    {
                        objectClicked = appliedItems[str].GetComponent<IVBag_Applied>().luerLock;
                        objectClicked.GetComponent<Rigidbody>().isKinematic = true;
                        objectClicked.transform.position = new Vector3(objectClicked.transform.position.x, objectClicked.transform.position.y + 0.1f, objectClicked.transform.position.z);
                        //if the bag's position is positive, the luerlock will be spawned in an unusual rotation, set it here
                        if (objectClicked.transform.localPosition.x < 0)
                        {
                            objectClicked.transform.localRotation = Quaternion.Euler(0, 180, 0f);
                        }
                        else
                        {
                            objectClicked.transform.localRotation = Quaternion.Euler(0, 0, 0);
                        }

                        activeObject.GetComponent<SyringeApplied>().LuerLock(objectClicked);


                        testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                        testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(1);
                        testCamera.Follow = activeObject.transform.GetChild(0).GetChild(1);
                        CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                        transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTargetWithWorldUp;
                        transposer.m_FollowOffset = new Vector3(-0.5f, 0f, 0f);
                        CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                        composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.07f);
                        testCamera.Priority = 1;
                        dropDown.OpenItemWindow(9, activeObject);
                        StopHighlightIV();
                        StopAllHighlightedParts(true);
                    }
                    else
                    {
                        // This reuses the push-dose syringe's IO offset and rotation for the plain
                        // syringes.
                        activeObject.GetComponent<SyringeApplied>().IOSalineLock(objectClicked, new Vector3(0.03042212f, -0.0006928211f, -0.03727787f), new Vector3(1.013f, -8.342f, 92.725f));
                        testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                        testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(1);
                        testCamera.Follow = activeObject.transform.GetChild(0).GetChild(1);
                        CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                        transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTarget;
                        transposer.m_FollowOffset = new Vector3(0.36f, 0f, -0.07f);
                        CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                        composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.03f);
                        testCamera.Priority = 1;
                        anim.enabled = false;
                        dropDown.OpenItemWindow(9, activeObject);
                        StopHighlightIV();
                        StopAllHighlightedParts(true);
                    }
                }
                else if (objectClicked.name.Contains("Bag"))
                {
                    // For a bag, only SyringeApplied.Bag is called, with no GenericUse attach step
                    // before it.
                    activeObject.GetComponent<SyringeApplied>().Bag(objectClicked);


                    testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                    testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(1);
                    testCamera.Follow = activeObject.transform.GetChild(0).GetChild(1);
                    CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                    transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTargetWithWorldUp;
                    transposer.m_FollowOffset = new Vector3(0.5f, 0f, 0f);
                    CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                    composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.07f);
                    testCamera.Priority = 1;
                    dropDown.OpenItemWindow(9, activeObject);
                    StopHighlightIV();
                    StopAllHighlightedParts(true);
                }
                else if (objectClicked.name.Contains("luerlock"))
                {
                    objectClicked.GetComponent<Rigidbody>().isKinematic = true;
                    objectClicked.transform.position = new Vector3(objectClicked.transform.position.x, objectClicked.transform.position.y + 0.1f, objectClicked.transform.position.z);
                    //if the bag's position is positive, the luerlock will be spawned in an unusual rotation, set it here
                    if (objectClicked.transform.localPosition.x < 0)
                    {
                        objectClicked.transform.localRotation = Quaternion.Euler(0, 180, 0f);
                    }
                    else
                    {
                        objectClicked.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    }

                    // A directly clicked luer lock takes the same LuerLock call as the swapped-in
                    // luer locks.
                    activeObject.GetComponent<SyringeApplied>().LuerLock(objectClicked);


                    testCamera.transform.position = activeObject.transform.TransformPoint(new Vector3(0.76899976f, 0, -0.39499995f));
                    testCamera.LookAt = activeObject.transform.GetChild(0).GetChild(1);
                    testCamera.Follow = activeObject.transform.GetChild(0).GetChild(1);
                    CinemachineTransposer transposer = testCamera.GetCinemachineComponent<CinemachineTransposer>();
                    transposer.m_BindingMode = CinemachineTransposer.BindingMode.LockToTargetWithWorldUp;
                    transposer.m_FollowOffset = new Vector3(-0.5f, 0f, 0f);
                    CinemachineComposer composer = testCamera.GetCinemachineComponent<CinemachineComposer>();
                    composer.m_TrackedObjectOffset = new Vector3(0, 0, -0.07f);
                    testCamera.Priority = 1;
                    anim.enabled = false;
                    dropDown.OpenItemWindow(9, activeObject);
                    StopHighlightIV();
                    StopAllHighlightedParts(true);
                }
            }
            else if (selectedObject == "dextabs")
            {
                // Dextrose tablets go to the mouth only. Responsiveness is checked after the site,
                // so a wrong site gives no message.
                if (objectClicked.name == "male_mouth" || objectClicked.name == "Mouth")
                {
                    // Only alert or verbal patients can chew tablets.
                    if (LOC == "Alert" || LOC == "Verbal")
                    {
                        aud.PlayOneShot(clip_Chew);
                        // 4 g is both recorded and logged; the tool stays selected, so each
                        // accepted click adds another 4 g.
                        AddMedication("Dextrose", 4f);
                        NewEvent("Oral Medication Administration: Dextrose Tablet", "Dextrose", 4, "g", "Oral", false);
                    }
                    else
                    {
                        // The notification stays for 10 (the last argument), and no medication or
                        // event is recorded.
                        notification.OpenNotification("Dextrose Tablets", "Dextrose tablets cannot be administered to patients that are not responsive.", "error", 10f);
                    }

                }
            }

            else if (selectedObject == "thermometer")
            {
                // Either ear works. The thermometer receives the stored temperature value for its
                // own display.
                if (objectClicked.name == "male_ear_right" || objectClicked.name == "male_ear_left")
                {
                    activeObject.GetComponent<Thermometer>().UseObject(temperature);

                    // Only the stored value "celcius", spelled as written here, gives Celsius; any
                    // other value, or none at all, logs Fahrenheit.
                    if (PlayerPrefs.GetString("temperatureunits") == "celcius")
                    {
                        NewEvent("Tympanic Temperature Measurement: ", "Temperature", temperature, "°C", "Temperature", false);
                    }
                    else
                    {
                        // Celsius to Fahrenheit, e.g. 37 * 1.8 + 32 = 98.6.
                        NewEvent("Tympanic Temperature Measurement: ", "Temperature", temperature * 1.8f + 32, "°F", "Temperature", false);
                    }




                }
            }
            else if (selectedObject == "vagal")
            {
                if (objectClicked.name == "male_neck")
                {
                    // The scenario script is told first, so it can react before the event is
                    // logged.
                    scenarioScript.Vagal();
                    NewEvent("Vagal manoeuvres performed", "Vagal", true);
                    Deselect("vagal");
                }
            }

            else if (selectedObject == "magill")
            {
                // The forceps reach the mouth only when no tube, surgical airway, supraglottic
                // airway, mask or nebulizer is in the way; an oral airway does not block them.
                if ((objectClicked.name == "male_mouth" || objectClicked.name == "Mouth") && (!appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer")))
                {
                    // Only an unresponsive patient gets the scenario result. Otherwise the patient
                    // gags and the attempt is logged as unsuccessful. Either way the tool is
                    // deselected.
                    if (LOC == "Unresponsive")
                    {
                        NewEvent("Magill Forceps: " + scenarioScript.Magill(), "Magill", true);
                        Deselect("magill");
                    }
                    else
                    {
                        Gag();
                        NewEvent("Magill Forceps: Unsuccessful", "Magill", true);
                        Deselect("magill");
                    }
                }
            }

            else if (selectedObject == "yaunkauer")
            {
                // Suction is accepted through the mouth or through the oral airway model, and each
                // click repeats it because the tool is not deselected.
                if (objectClicked.name == "male_mouth" || objectClicked.name == "OPA Applied(Clone)" || objectClicked.name == "Mouth")
                {
                    activeObject.GetComponent<Yaunkauer>().UseObject();
                    NewEvent("Suction Oropharynx: Procedure completed", "Yankauer", false);
                    scenarioScript.Yankauer();
                    // Clearing soiledAirway here marks the airway clean for other code that reads
                    // this field.
                    soiledAirway = false;
                }

            }
            else if (selectedObject == "glucometer")
            {
                if (objectClicked.name == "male_hand_right" || objectClicked.name == "male_hand_left")
                {
                    // The glucometer displays the stored glucose value, which the code treats as
                    // mmol/L (the canadian unit is logged unchanged).
                    activeObject.GetComponent<Glucometer>().UseObject(glucose);


                    if (PlayerPrefs.GetString("glucoseunits") == "canadian")
                    {
                        // Rounds to one decimal through a string round trip, e.g. 5.46 -> "5.5" ->
                        // 5.5. ToString and Parse both use the current culture.
                        string tempstring = glucose.ToString("F1");
                        // float.Parse reads the string with the current culture, which is also the
                        // culture ToString used to write it.
                        float tempfloat = float.Parse(tempstring);
                        // The location logged is the clicked hand's object name, such as
                        // male_hand_left.
                        NewEvent("Blood Glucose Measurement: ", "Glucometer", tempfloat * 10f / 10f, "mmol/L", objectClicked.name, false);
                    }
                    else
                    {
                        // mmol/L to mg/dL by a factor of 18, rounded to a whole number, e.g. 5.5
                        // -> 99.
                        NewEvent("Blood Glucose Measurement: ", "Glucometer", (float)Mathf.RoundToInt(glucose * 18f), "mg/dL", objectClicked.name, false);
                    }

                }
            }
            else if (selectedObject == "opa")
            {
                // An oral airway needs the mouth free of an existing oral airway, any advanced
                // airway, a mask, a nebulizer and CPAP. A nasal airway or nasal cannula does not
                // block it.
                if ((objectClicked.name == "male_mouth" || objectClicked.name == "Mouth") && (!appliedItems.ContainsKey("opa") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("cpap")))
                {
                    // Only an unresponsive patient accepts the airway; any other level of
                    // consciousness makes the patient gag.
                    if (LOC == "Unresponsive")
                    {
                        // The airway is parented to the head bone, so it moves with the head
                        // animation.
                        GameObject temp = Instantiate(opa_applied, patientParts["Head"]);
                        // The item is registered before GenericScript.Initialize runs, so the key
                        // already exists when the script is set up.
                        AddAppliedItem("opa", temp);
                        GenericScript script = temp.GetComponent<GenericScript>();
                        script.Initialize("opa", "Oral airway");
                        Deselect("opa");
                        script.ButtonDisable("opa");
                        // The canvas button is deactivated, so only one oral airway can be picked
                        // until the button is turned back on.
                        canvasButtons["opa"].Deactivate();
                        NewEvent("Oral Airway Insertion: Successful", "OPA", true);
                    }
                    else
                    {
                        // After a failed attempt the tool stays selected and another mouth click
                        // tries again.
                        Gag();
                        NewEvent("Oral Airway Insertion: Failed", "OPA", false);
                    }
                }
            }
            else if (selectedObject == "npa")
            {
                // A nasal airway needs the nose free of another nasal airway and of the BVM, mask,
                // nebulizer and CPAP.
                if (objectClicked.name == "male_nose" && !appliedItems.ContainsKey("bvm") && !appliedItems.ContainsKey("npa") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("cpap"))
                {
                    // Nasal airways are accepted for every level except Alert, which gags.
                    if (LOC == "Unresponsive" || LOC == "Pain" || LOC == "Verbal")
                    {
                        GameObject temp = Instantiate(npa_applied, patientParts["Head"]);
                        AddAppliedItem("npa", temp);
                        GenericScript script = temp.GetComponent<GenericScript>();
                        script.Initialize("npa", "Nasal airway");
                        Deselect("npa");
                        script.ButtonDisable("npa");
                        canvasButtons["npa"].Deactivate();
                        NewEvent("Nasal Airway Insertion: Successful", "NPA", true);
                    }
                    else
                    {
                        Gag();
                        NewEvent("Nasal Airway Insertion: Failed", "NPA", false);
                    }
                }
            }
            else if (selectedObject == "nasal_cannula")
            {
                // A nasal cannula blocks on a nasal airway, BVM, mask, surgical airway, nebulizer,
                // CPAP or an existing cannula.
                if (objectClicked.name == "male_nose" && !appliedItems.ContainsKey("npa") && !appliedItems.ContainsKey("bvm") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("cpap") && !appliedItems.ContainsKey("nasal_cannula"))
                {
                    GameObject temp;
                    // A cylinder is spawned only if none is registered, at the position and
                    // rotation sceneScript gives for "oxygen_cylinder". Unlike the mask branch,
                    // the ambulance is not checked here.
                    if (!appliedItems.ContainsKey("oxygen_cylinder"))
                    {
                        temp = Instantiate(oxygen_cylinder);
                        temp.transform.position = sceneScript.GetPosition("oxygen_cylinder");
                        temp.transform.rotation = sceneScript.GetRotation("oxygen_cylinder");
                        AddAppliedItem("oxygen_cylinder", temp);
                    }
                    temp = Instantiate(nasal_cannula_applied, patientParts["Head"]);
                    AddAppliedItem("nasal_cannula", temp);
                    Deselect("nasal_cannula");
                    // Clearing selectedObject here as well means none of the later checks in this
                    // method can match it on this click.
                    selectedObject = null;
                    canvasButtons["nasal_cannula"].Deactivate();
                    NewEvent("Oxygen Applied: Nasal Cannula", "Nasal Cannula", true);
                }
            }
            else if (selectedObject == "capnography")
            {
                // Nasal capnography goes on the nose only when no tube, surgical airway,
                // supraglottic airway or BVM is applied; those cases take the mainstream branches
                // below.
                if (objectClicked.name == "male_nose" && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("bvm"))
                {

                    GameObject temp = Instantiate(nasal_capnography_applied, patientParts["Head"]);
                    AddAppliedItem("capnography", temp);
                    GenericScript script = temp.GetComponent<GenericScript>();
                    script.Initialize("capnography", "Capnography measurement");
                    Deselect("capnography");
                    selectedObject = null;
                    // The monitor is told that capnography is attached, and lastBreath is
                    // restamped with Time.time, so breath timing starts from this moment.
                    appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachCapnography();
                    lastBreath = Time.time;
                    // The iv_Line prefab is reused for the capnography line and spawned under the
                    // Obi solver's transform. The connector is spawned under the monitor to serve
                    // as the rope's far end.
                    GameObject ropeTemp = Instantiate(iv_Line, obiSolver.transform);
                    temp = Instantiate(capnography_connector, appliedItems["lifepak"].transform);
                    // The connector and the rope are added as attachments of the capnography
                    // item's GenericScript.
                    script.AddAttachment(temp);
                    // The rope runs from the monitor connector to child 0 of the new capnography
                    // item, with the remaining arguments 0, 0, 0.03, true and 0.1.
                    ropeTemp.GetComponent<RopeScript>().Rope(temp.transform, 0, appliedItems["capnography"].transform.GetChild(0), 0, 0.03f, true, 0.1f);
                    script.AddAttachment(ropeTemp);
                    script.ButtonDisable("capnography");
                    // The rope is also stored on CapnographyApplied.attachedRope.
                    appliedItems["capnography"].GetComponent<CapnographyApplied>().attachedRope = ropeTemp;
                    canvasButtons["capnography"].Deactivate();
                    NewEvent("Capnography measurement applied", "Capnography", true);
                }
                else if (objectClicked.name == "ET Tube(Clone)")
                {
                    // A mainstream sensor on the tube goes under the Neck bone with an explicit
                    // pose when the tube is a surgical airway, and under the Head bone with the
                    // prefab's own pose otherwise.
                    GameObject temp;
                    if (appliedItems.ContainsKey("cric"))
                    {
                        temp = Instantiate(mainstream_capnography_applied, patientParts["Neck"]);
                        temp.transform.localPosition = new Vector3(-0.00057f, 0.03769f, 0.11449f);
                        // The local rotation is reset first, so Rotate (in self space) applies the
                        // euler angles from a known zero orientation.
                        temp.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        temp.transform.Rotate(-92.482f, 0.000f, 180f);
                    }
                    else
                    {
                        temp = Instantiate(mainstream_capnography_applied, patientParts["Head"]);
                    }
                    AddAppliedItem("capnography", temp);
                    Deselect("capnography");
                    selectedObject = null;
                    appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachCapnography();
                    lastBreath = Time.time;
                    GameObject ropeTemp = Instantiate(iv_Line, obiSolver.transform);
                    temp = Instantiate(capnography_connector, appliedItems["lifepak"].transform);
                    ropeTemp.GetComponent<RopeScript>().Rope(temp.transform, 0, appliedItems["capnography"].transform.GetChild(0), 0, 0.03f, true, 0.1f);
                    appliedItems["capnography"].GetComponent<CapnographyApplied>().attachedRope = ropeTemp;
                    canvasButtons["capnography"].Deactivate();
                    NewEvent("Capnography measurement applied", "Capnography", true);
                }
                else if (objectClicked.name == "iGel Applied(Clone)")
                {
                    // On the supraglottic airway the sensor gets a fixed pose and a scale of
                    // (0.02, 0.01, 0.02). The same numbers reappear in the BVM and supraglottic
                    // insertion branches, so a change here should be repeated there.
                    GameObject temp = Instantiate(mainstream_capnography_applied, patientParts["Head"]);
                    temp.transform.localPosition = new Vector3(0.0003f, 0.0142f, 0.1595f);
                    temp.transform.localRotation = Quaternion.identity;
                    temp.transform.Rotate(102.608f, 174.084f, 173.229f);
                    temp.transform.localScale = new Vector3(0.02f, 0.01f, 0.02f);

                    AddAppliedItem("capnography", temp);
                    Deselect("capnography");
                    selectedObject = null;
                    appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachCapnography();
                    lastBreath = Time.time;
                    GameObject ropeTemp = Instantiate(iv_Line, obiSolver.transform);
                    temp = Instantiate(capnography_connector, appliedItems["lifepak"].transform);
                    ropeTemp.GetComponent<RopeScript>().Rope(temp.transform, 0, appliedItems["capnography"].transform.GetChild(0), 0, 0.03f, true, 0.1f);
                    appliedItems["capnography"].GetComponent<CapnographyApplied>().attachedRope = ropeTemp;
                    // The sensor is added as an attachment of the supraglottic airway's
                    // GenericScript, which the nasal and tube branches do not do.
                    appliedItems["igel"].GetComponent<GenericScript>().AddAttachment(appliedItems["capnography"]);
                    canvasButtons["capnography"].Deactivate();
                    NewEvent("Capnography measurement applied", "Capnography", true);
                }
                else if (objectClicked.name.Contains("BVM"))
                {
                    // With the BVM clicked, the sensor pose follows the airway beneath it: the
                    // prefab pose for a tube, the supraglottic pose, or the mask pose (0.00453,
                    // 0.02898, 0.17931) with no airway.
                    if (appliedItems.ContainsKey("ett"))
                    {
                        GameObject temp = Instantiate(mainstream_capnography_applied, patientParts["Head"]);
                        AddAppliedItem("capnography", temp);
                        // Here GenericScript.Initialize runs on the new sensor, which the
                        // tube-click and supraglottic-click branches above leave out.
                        temp.GetComponent<GenericScript>().Initialize("capnography", "Capnography measurement");
                        Deselect("capnography");
                        selectedObject = null;
                        appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachCapnography();
                        lastBreath = Time.time;
                        GameObject ropeTemp = Instantiate(iv_Line, obiSolver.transform);
                        temp = Instantiate(capnography_connector, appliedItems["lifepak"].transform);
                        ropeTemp.GetComponent<RopeScript>().Rope(temp.transform, 0, appliedItems["capnography"].transform.GetChild(0), 0, 0.03f, true, 0.1f);
                        appliedItems["capnography"].GetComponent<CapnographyApplied>().attachedRope = ropeTemp;
                        canvasButtons["capnography"].Deactivate();
                        NewEvent("Capnography measurement applied", "Capnography", true);
                    }
                    else if (appliedItems.ContainsKey("igel"))
                    {
                        GameObject temp = Instantiate(mainstream_capnography_applied, patientParts["Head"]);
                        temp.transform.localPosition = new Vector3(0.0003f, 0.0142f, 0.1595f);
                        temp.transform.localRotation = Quaternion.identity;
                        temp.transform.Rotate(102.608f, 174.084f, 173.229f);
                        temp.transform.localScale = new Vector3(0.02f, 0.01f, 0.02f);

                        AddAppliedItem("capnography", temp);
                        temp.GetComponent<GenericScript>().Initialize("capnography", "Capnography measurement");
                        Deselect("capnography");
                        selectedObject = null;
                        appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachCapnography();
                        lastBreath = Time.time;
                        GameObject ropeTemp = Instantiate(iv_Line, obiSolver.transform);
                        temp = Instantiate(capnography_connector, appliedItems["lifepak"].transform);
                        ropeTemp.GetComponent<RopeScript>().Rope(temp.transform, 0, appliedItems["capnography"].transform.GetChild(0), 0, 0.03f, true, 0.1f);
                        appliedItems["capnography"].GetComponent<CapnographyApplied>().attachedRope = ropeTemp;
                        appliedItems["igel"].GetComponent<GenericScript>().AddAttachment(appliedItems["capnography"]);
                        canvasButtons["capnography"].Deactivate();
                        NewEvent("Capnography measurement applied", "Capnography", true);
                    }
                    else
                    {
                        GameObject temp = Instantiate(mainstream_capnography_applied, patientParts["Head"]);
                        // The same mask pose is used when the BVM branch re-routes an existing
                        // capnography onto a newly applied mask.
                        temp.transform.localPosition = new Vector3(0.00453f, 0.02898f, 0.17931f);

                        AddAppliedItem("capnography", temp);
                        temp.GetComponent<GenericScript>().Initialize("capnography", "Capnography measurement");
                        Deselect("capnography");
                        selectedObject = null;
                        appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachCapnography();
                        lastBreath = Time.time;
                        GameObject ropeTemp = Instantiate(iv_Line, obiSolver.transform);
                        temp = Instantiate(capnography_connector, appliedItems["lifepak"].transform);
                        ropeTemp.GetComponent<RopeScript>().Rope(temp.transform, 0, appliedItems["capnography"].transform.GetChild(0), 0, 0.03f, true, 0.1f);
                        appliedItems["capnography"].GetComponent<CapnographyApplied>().attachedRope = ropeTemp;
                        canvasButtons["capnography"].Deactivate();
                        NewEvent("Capnography measurement applied", "Capnography", true);
                    }
                }
            }
            else if (selectedObject == "igel")
            {
                // The supraglottic airway needs the mouth free of an oral airway, BVM, any
                // advanced airway, a mask, a nebulizer and CPAP.
                if ((objectClicked.name == "male_mouth" || objectClicked.name == "Mouth") && (!appliedItems.ContainsKey("opa") && !appliedItems.ContainsKey("bvm") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("cpap")))
                {
                    // Three conditions are checked in order: supine position, then unresponsive,
                    // then the scenario's IGel() roll. Each failure has its own response.
                    if (position == "supine")
                    {
                        if (LOC == "Unresponsive")
                        {
                            // scenarioScript.IGel decides success. A false result logs a failed
                            // insertion with no gag and leaves the tool selected.
                            if (scenarioScript.IGel())
                            {
                                GameObject temp = Instantiate(igel_applied, patientParts["Head"]);
                                AddAppliedItem("igel", temp);
                                GenericScript script = temp.GetComponent<GenericScript>();
                                script.Initialize("igel", "Supraglottic airway");
                                // A tube restraint is spawned with the airway, registered under
                                // thomastube and attached to the airway's GenericScript.
                                temp = Instantiate(thomasTube, patientParts["Head"]);
                                AddAppliedItem("thomastube", temp);
                                script.AddAttachment(temp);
                                // Child 1 of the restraint is moved to fit the supraglottic
                                // airway; the laryngoscope branch leaves this child at its prefab
                                // position.
                                temp.transform.GetChild(1).transform.localPosition = new Vector3(0.0385f, -0.0044f, -0.0076f);
                                Deselect("igel");
                                script.ButtonDisable("igel");
                                canvasButtons["igel"].Deactivate();
                                NewEvent("Supraglottic Airway Insertion: Successful", "iGel", true);
                                // An existing nasal capnography is replaced with a mainstream
                                // sensor on the new airway and re-roped to the monitor.
                                if (appliedItems.ContainsKey("capnography"))
                                {
                                    // The old capnography entry is discontinued before the new
                                    // sensor is registered under the same key.
                                    appliedItems["capnography"].GetComponent<GenericScript>().Discontinue();
                                    temp = Instantiate(mainstream_capnography_applied, patientParts["Head"]);
                                    temp.transform.localPosition = new Vector3(0.0003f, 0.0142f, 0.1595f);
                                    temp.transform.localRotation = Quaternion.identity;
                                    temp.transform.Rotate(102.608f, 174.084f, 173.229f);
                                    temp.transform.localScale = new Vector3(0.02f, 0.01f, 0.02f);
                                    AddAppliedItem("capnography", temp);
                                    appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachCapnography();
                                    GameObject ropeTemp = Instantiate(iv_Line, obiSolver.transform);
                                    temp = Instantiate(capnography_connector, appliedItems["lifepak"].transform);
                                    ropeTemp.GetComponent<RopeScript>().Rope(temp.transform, 0, appliedItems["capnography"].transform.GetChild(0), 0, 0.03f, true, 0.1f);
                                    appliedItems["capnography"].GetComponent<CapnographyApplied>().attachedRope = ropeTemp;
                                    appliedItems["igel"].GetComponent<GenericScript>().AddAttachment(appliedItems["capnography"]);
                                    // The new connector is attached to the airway's GenericScript,
                                    // and the rope is stored on the sensor, so both go with the
                                    // airway.
                                    appliedItems["igel"].GetComponent<GenericScript>().AddAttachment(temp);
                                    NewEvent("Capnography attached to Supraglottic Airway", "Capnography", true);
                                }
                            }
                            else
                            {
                                NewEvent("Supraglottic Airway Insertion: Failed", "iGel", true);
                            }

                        }
                        else
                        {
                            // A patient who is not unresponsive gags, and the failure is logged
                            // with false, unlike the scenario failure above, which logs with true.
                            Gag();
                            NewEvent("Supraglottic Airway Insertion: Failed", "iGel", false);
                        }
                    }
                    else
                    {
                        notification.OpenNotification("Supraglottic Airway Insertion", "This action can only be performed while the patient is in the supine position.", "error", 10f);
                    }

                }
            }
            else if (selectedObject == "scalpel")
            {
                // The surgical airway goes in through the neck and is blocked by a supraglottic
                // airway, tube, mask, nebulizer or CPAP. An oral airway, nasal cannula or BVM is
                // allowed and removed further down.
                if (objectClicked.name == "male_neck" && (!appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("cpap")))
                {
                    if (position == "supine")
                    {
                        if (LOC == "Unresponsive")
                        {
                            // The surgical airway is an instance of the endotracheal tube prefab
                            // with isCric set, so it carries the name "ET Tube(Clone)" and goes
                            // through the tube click branches.
                            GameObject temp = Instantiate(endotrachealTube, patientParts["Neck"]);
                            temp.GetComponent<ETTApplied>().isCric = true;
                            temp.transform.localPosition = new Vector3(0.0000f, -0.0404f, -0.0534f);
                            // It is registered under cric, not ett, which is how the other
                            // branches tell it apart from an oral tube.
                            AddAppliedItem("cric", temp);
                            Deselect("scalpel");
                            canvasButtons["scalpel"].Deactivate();
                            NewEvent("Surgical Airway: Successful", "cric", true);
                            // An existing capnography is re-created as a mainstream sensor under
                            // the Neck bone with the same pose used when the tube itself is
                            // clicked with the capnography tool.
                            if (appliedItems.ContainsKey("capnography"))
                            {
                                appliedItems["capnography"].GetComponent<GenericScript>().Discontinue();
                                temp = Instantiate(mainstream_capnography_applied, patientParts["Neck"]);
                                temp.transform.localRotation = Quaternion.Euler(Vector3.zero);
                                temp.transform.localPosition = new Vector3(-0.00057f, 0.03769f, 0.11449f);
                                temp.transform.Rotate(-92.482f, 0.000f, 180f);
                                AddAppliedItem("capnography", temp);
                                GameObject ropeTemp = Instantiate(iv_Line, obiSolver.transform);
                                temp = Instantiate(capnography_connector, appliedItems["lifepak"].transform);
                                ropeTemp.GetComponent<RopeScript>().Rope(temp.transform, 0, appliedItems["capnography"].transform.GetChild(0), 0, 0.03f, true, 0.1f);
                                appliedItems["capnography"].GetComponent<CapnographyApplied>().attachedRope = ropeTemp;
                                appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachCapnography();
                                NewEvent("Capnography attached to endotracheal tube", "Capnography", true);
                            }
                            // After the surgical airway is in, the mask, nebulizer, CPAP, nasal
                            // cannula and BVM are each removed through their own Discontinue,
                            // since they no longer fit the new airway.
                            if (appliedItems.ContainsKey("cpap"))
                            {
                                appliedItems["cpap"].GetComponent<CPAPApplied>().Discontinue();
                            }
                            if (appliedItems.ContainsKey("nrb"))
                            {
                                appliedItems["nrb"].GetComponent<NRBApplied>().Discontinue();
                            }
                            if (appliedItems.ContainsKey("nebulizer"))
                            {
                                appliedItems["nebulizer"].GetComponent<NebulizerApplied>().Discontinue();
                            }
                            if (appliedItems.ContainsKey("opa"))
                            {
                                // The oral airway has no Discontinue call here. It is removed with
                                // RemoveAppliedItem, and its event is logged explicitly.
                                RemoveAppliedItem("opa");
                                NewEvent("Oral airway discontinued", "Discontinue OPA", false);
                            }
                            if (appliedItems.ContainsKey("nasal_cannula"))
                            {
                                appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().Discontinue();
                            }
                            if (appliedItems.ContainsKey("bvm"))
                            {
                                appliedItems["bvm"].GetComponent<BVMApplied>().Discontinue();
                            }
                        }
                        else
                        {
                            notification.OpenNotification("Surgical Airway", "This action can only be performed on unresponsive patients.", "error", 10f);
                        }
                    }
                    else
                    {
                        notification.OpenNotification("Surgical Airway", "This action can only be performed while the patient is in the supine position.", "error", 10f);
                    }
                }
            }
            else if (selectedObject == "laryngoscope")
            {
                // Intubation has the same mouth-blocking rules as the oral airway: no existing
                // oral airway, advanced airway, mask, nebulizer or CPAP.
                if ((objectClicked.name == "male_mouth" || objectClicked.name == "Mouth") && (!appliedItems.ContainsKey("opa") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("cpap")))
                {
                    if (position == "supine")
                    {
                        if (LOC == "Unresponsive")
                        {
                            // scenarioScript.ETT decides success once the patient is supine and
                            // unresponsive.
                            if (scenarioScript.ETT())
                            {
                                // The tube restraint is placed first, then the tube. Both sit
                                // under the Head bone and have their own keys.
                                GameObject thomasTempShadow = Instantiate(thomasTube, patientParts["Head"]);
                                AddAppliedItem("thomastube", thomasTempShadow);
                                GameObject temp = Instantiate(endotrachealTube, patientParts["Head"]);
                                AddAppliedItem("ett", temp);
                                Deselect("laryngoscope");
                                canvasButtons["laryngoscope"].Deactivate();
                                NewEvent("Endotracheal Tube Insertion: Successful", "ETT", true);
                                if (appliedItems.ContainsKey("capnography"))
                                {
                                    appliedItems["capnography"].GetComponent<GenericScript>().Discontinue();
                                    // The mainstream sensor on a new oral tube uses the prefab's
                                    // own pose under the Head bone.
                                    temp = Instantiate(mainstream_capnography_applied, patientParts["Head"]);
                                    AddAppliedItem("capnography", temp);
                                    GameObject ropeTemp = Instantiate(iv_Line, obiSolver.transform);
                                    temp = Instantiate(capnography_connector, appliedItems["lifepak"].transform);
                                    ropeTemp.GetComponent<RopeScript>().Rope(temp.transform, 0, appliedItems["capnography"].transform.GetChild(0), 0, 0.03f, true, 0.1f);
                                    appliedItems["capnography"].GetComponent<CapnographyApplied>().attachedRope = ropeTemp;
                                    appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachCapnography();
                                    NewEvent("Capnography attached to endotracheal tube", "Capnography", true);
                                }
                            }
                            else
                            {
                                NewEvent("Endotracheal Tube Insertion: Failed", "ETT", true);
                            }
                        }
                        else
                        {
                            // As with the supraglottic airway, a patient who is not unresponsive
                            // gags and the failure is logged with false.
                            Gag();
                            NewEvent("Endotracheal Tube Insertion: Failed", "ETT", false);
                        }
                    }
                    else
                    {
                        notification.OpenNotification("Endotracheal Intubation", "This action can only be performed while the patient is in the supine position.", "error", 10f);
                    }
                }
            }
            else if (selectedObject == "traumashears" || selectedObject == "traumashears2")
            {
                // intShirt set to -1 marks the shirt as removed; the 12-lead and pads checks below
                // depend on this.
                if (intShirt != -1 && objectClicked.name == "male_shirt")
                {
                    // The shirt highlight is stopped and layer 2 of the animator is sent back to
                    // Idle, so no shirt-related pose remains.
                    StopHighlightPart("male_shirt");
                    anim.Play("Idle", 2, 0f);
                    // The shirt slot is set to element 10, whereas pants and shoes below are set
                    // to -1.
                    characterCustomization.SetElementByIndex(CharacterCustomization.ClothesPartType.TShirt, 10);
                    intShirt = -1;
                    activeObject.GetComponent<TraumaShears>().UseObject();
                    if (appliedItems.ContainsKey("spineboard"))
                    {
                        // Spineboard straps are redrawn after the shirt or pants change, so they
                        // fit the body without clothes.
                        appliedItems["spineboard"].GetComponent<Spineboard>().UpdateStraps();
                    }
                    NewEvent("Remove Clothing: Shirt", "Trauma Shears", "Shirt", false);
                    // raycastProto.UpdateArray refreshes the click targets after the clothing mesh
                    // changes.
                    raycastProto.UpdateArray();

                }
                // The clothing checks are separate ifs, but one click carries a single name, so at
                // most one garment is cut per click.
                if (intPants != -1 && objectClicked.name == "male_pants")
                {
                    StopHighlightPart("male_pants");
                    characterCustomization.SetElementByIndex(CharacterCustomization.ClothesPartType.Pants, -1);
                    intPants = -1;
                    activeObject.GetComponent<TraumaShears>().UseObject();
                    if (appliedItems.ContainsKey("spineboard"))
                    {
                        appliedItems["spineboard"].GetComponent<Spineboard>().UpdateStraps();
                    }
                    NewEvent("Remove Clothing: Pants", "Trauma Shears", "Pants", false);
                    raycastProto.UpdateArray();


                }
                if (intShoes != -1 && objectClicked.name == "male_shoes")
                {
                    StopHighlightPart("male_shoes");
                    characterCustomization.SetElementByIndex(CharacterCustomization.ClothesPartType.Shoes, -1);
                    intShoes = -1;
                    activeObject.GetComponent<TraumaShears>().UseObject();
                    NewEvent("Remove Clothing: Shoes", "Trauma Shears", "Shoes", false);
                    raycastProto.UpdateArray();
                }
            }
            else if (selectedObject == "bpcuff")
            {
                // The left cuff is blocked by a tourniquet on the same upper arm or by an existing
                // left cuff.
                if (objectClicked.name == "male_arm_upper_left" && (!appliedItems.ContainsKey("tourniquet_arm_upper_left") && !appliedItems.ContainsKey("bpcuff_left")))
                {

                    GameObject temp = Instantiate(bpcuff_applied, patientParts["Bicep.L"]);
                    temp.transform.localPosition = new Vector3(-0.0156f, 0.1854f, -0.0041f);
                    temp.transform.Rotate(0.69f, 0f, 177.039f);
                    // A scale of 85 is needed because the cuff is parented to the bicep bone,
                    // whose own scale is small.
                    temp.transform.localScale = new Vector3(85, 85, 85);
                    // This name is what the no-tool branch matches to open the cuff's removal
                    // window.
                    temp.name = "Blood Pressure Cuff Left";
                    activeObject.GetComponent<BPCuff>().UseObject();
                    canvasButtons["bpcuff"].Deactivate();
                    // Clearing the EventSystem's selection drops the UI focus from the tool button
                    // that was used.
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                    selectedObject = null;

                    AddAppliedItem("bpcuff_left", temp);
                    Deselect("bpcuff");
                    GenericScript script = temp.GetComponent<GenericScript>();
                    script.Initialize("bpcuff_left", "Blood pressure cuff");
                    script.ButtonDisable("bpcuff");
                    GameObject tempBPr = Instantiate(ropeBPLine, obiSolver.transform);
                    // The left cuff's rope is built with true and 0.1 as its last two arguments;
                    // the right cuff below uses false and 0.2.
                    tempBPr.GetComponent<RopeScript>().Rope(appliedItems["lifepak"].transform, 0, appliedItems["bpcuff_left"].transform, 0, 0.03f, true, 0.1f);
                    script.AddAttachment(tempBPr);
                    NewEvent("Apply Blood Pressure Cuff: Left Arm", "BP Cuff", "Left Upper Arm", false);
                }
                // Each side has its own check and key, so both cuffs can be applied, one per
                // click.
                if (objectClicked.name == "male_arm_upper_right" && (!appliedItems.ContainsKey("tourniquet_arm_upper_right") && !appliedItems.ContainsKey("bpcuff_right")))
                {
                    GameObject temp = Instantiate(bpcuff_applied, patientParts["Bicep.R"]);
                    temp.transform.localPosition = new Vector3(0.0133f, 0.1831f, 0.0176f);
                    temp.transform.Rotate(0.69f, -174.126f, 177.039f);
                    temp.transform.localScale = new Vector3(85, 85, 85);
                    temp.name = "Blood Pressure Cuff Right";
                    activeObject.GetComponent<BPCuff>().UseObject();
                    canvasButtons["bpcuff"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                    selectedObject = null;

                    AddAppliedItem("bpcuff_right", temp);
                    Deselect("bpcuff");
                    GenericScript script = temp.GetComponent<GenericScript>();
                    script.Initialize("bpcuff_right", "Blood pressure cuff");
                    script.ButtonDisable("bpcuff");
                    GameObject tempBPr = Instantiate(ropeBPLine, obiSolver.transform);
                    tempBPr.GetComponent<RopeScript>().Rope(appliedItems["lifepak"].transform, 0, appliedItems["bpcuff_right"].transform, 0, 0.03f, false, 0.2f);
                    script.AddAttachment(tempBPr);
                    NewEvent("Apply Blood Pressure Cuff: Right Arm", "BP Cuff", "Right Upper Arm", false);
                }
            }
            else if (selectedObject == "tourniquet")
            {
                // An upper-arm tourniquet is blocked by a cuff on that side as well as by an
                // existing tourniquet; the other sites check only for their own tourniquet.
                if (objectClicked.name == "male_arm_upper_left" && (!appliedItems.ContainsKey("tourniquet_arm_upper_left") && !appliedItems.ContainsKey("bpcuff_left")))
                {
                    GameObject temp = Instantiate(tourniquet_applied, patientParts["Bicep.L"]);
                    temp.transform.localPosition = new Vector3(0.005f, 0.1064f, -0.001f);
                    temp.transform.Rotate(0f, 0f, 87.01f);
                    temp.transform.localScale = new Vector3(1.5f, 1.5f, 1.26f);
                    // Every child is renamed so any hit contains "Tourniquet" and opens the
                    // removal window.
                    foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                    {
                        child.name = "Tourniquet Upper Arm Left";
                    }
                    activeObject.GetComponent<CAT>().UseObject();
                    Deselect("tourniquet");
                    selectedObject = null;
                    AddAppliedItem("tourniquet_arm_upper_left", temp);
                    temp.GetComponent<GenericScript>().Initialize("tourniquet_arm_upper_left", "Tourniquet");
                    NewEvent("Apply Tourniquet: Left Upper Arm", "CAT", "Left Upper Arm", false);
                    // Tourniquet() runs after each application, once the new entry is registered.
                    Tourniquet();
                }
                if (objectClicked.name == "male_arm_upper_right" && (!appliedItems.ContainsKey("tourniquet_arm_upper_right") && !appliedItems.ContainsKey("bpcuff_right")))
                {
                    GameObject temp = Instantiate(tourniquet_applied, patientParts["Bicep.R"]);
                    temp.transform.localPosition = new Vector3(0.005f, 0.1064f, -0.001f);
                    temp.transform.Rotate(0f, 0f, 87.01f);
                    temp.transform.localScale = new Vector3(1.5f, 1.5f, 1.26f);
                    foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                    {
                        child.name = "Tourniquet Upper Arm Right";
                    }
                    activeObject.GetComponent<CAT>().UseObject();
                    Deselect("tourniquet");
                    selectedObject = null;
                    AddAppliedItem("tourniquet_arm_upper_right", temp);
                    temp.GetComponent<GenericScript>().Initialize("tourniquet_arm_upper_right", "Tourniquet");
                    NewEvent("Apply Tourniquet: Right Upper Arm", "CAT", "Right Upper Arm", false);
                    Tourniquet();
                }
                if (objectClicked.name == "male_arm_lower_left" && (!appliedItems.ContainsKey("tourniquet_arm_lower_left")))
                {
                    GameObject temp = Instantiate(tourniquet_applied, patientParts["Forearm.L"]);
                    temp.transform.localPosition = new Vector3(0.0023f, 0.0965f, 0.0024f);
                    temp.transform.Rotate(0f, 0f, 87.01f);
                    temp.transform.localScale = new Vector3(1.5f, 0.9f, 0.9f);
                    foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                    {
                        child.name = "Tourniquet Lower Arm Left";
                    }
                    activeObject.GetComponent<CAT>().UseObject();
                    Deselect("tourniquet");
                    selectedObject = null;
                    AddAppliedItem("tourniquet_arm_lower_left", temp);
                    temp.GetComponent<GenericScript>().Initialize("tourniquet_arm_lower_left", "Tourniquet");
                    NewEvent("Apply Tourniquet: Left Lower Arm", "CAT", "Left Lower Arm", false);
                    Tourniquet();
                }
                if (objectClicked.name == "male_arm_lower_right" && (!appliedItems.ContainsKey("tourniquet_arm_lower_right")))
                {
                    GameObject temp = Instantiate(tourniquet_applied, patientParts["Forearm.R"]);
                    temp.transform.localPosition = new Vector3(0.0030f, 0.1083f, 0.0028f);
                    // The yaw works out to 180 - 142.33 = 37.67 degrees.
                    temp.transform.Rotate(0f, 180f - 142.33f, 87.01f);
                    temp.transform.localScale = new Vector3(1.5f, 0.9f, 0.9f);
                    foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                    {
                        child.name = "Tourniquet Lower Arm Right";
                    }
                    activeObject.GetComponent<CAT>().UseObject();
                    Deselect("tourniquet");
                    selectedObject = null;
                    AddAppliedItem("tourniquet_arm_lower_right", temp);
                    temp.GetComponent<GenericScript>().Initialize("tourniquet_arm_lower_right", "Tourniquet");
                    NewEvent("Apply Tourniquet: Right Lower Arm", "CAT", "Right Lower Arm", false);
                    Tourniquet();
                }
                if (objectClicked.name == "male_leg_upper_left" && (!appliedItems.ContainsKey("tourniquet_leg_upper_left")))
                {
                    GameObject temp = Instantiate(tourniquet_applied, patientParts["Thigh.L"]);
                    temp.transform.localPosition = new Vector3(0.0082f, 0.0968f, -0.0055f);
                    // The yaw for the left thigh is -77.10 degrees.
                    temp.transform.Rotate(0f, 0f - 77.10f, 87.01f);
                    temp.transform.localScale = new Vector3(1.5f, 2.3f, 2.0f);
                    foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                    {
                        child.name = "Tourniquet Upper Leg Left";
                    }
                    activeObject.GetComponent<CAT>().UseObject();
                    Deselect("tourniquet");
                    selectedObject = null;
                    AddAppliedItem("tourniquet_leg_upper_left", temp);
                    temp.GetComponent<GenericScript>().Initialize("tourniquet_leg_upper_left", "Tourniquet");
                    NewEvent("Apply Tourniquet: Left Upper Leg", "CAT", "Left Upper Leg", false);
                    Tourniquet();
                }
                if (objectClicked.name == "male_leg_upper_right" && (!appliedItems.ContainsKey("tourniquet_leg_upper_right")))
                {
                    GameObject temp = Instantiate(tourniquet_applied, patientParts["Thigh.R"]);
                    temp.transform.localPosition = new Vector3(-0.0057f, 0.0961f, -0.0122f);
                    // A yaw of -261.8 turns the same way as +98.2.
                    temp.transform.Rotate(0f, -261.8f, 87.01f);
                    temp.transform.localScale = new Vector3(1.5f, 2.3f, 2.0f);
                    foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                    {
                        child.name = "Tourniquet Upper Leg Right";
                    }
                    activeObject.GetComponent<CAT>().UseObject();
                    Deselect("tourniquet");
                    selectedObject = null;
                    AddAppliedItem("tourniquet_leg_upper_right", temp);
                    temp.GetComponent<GenericScript>().Initialize("tourniquet_leg_upper_right", "Tourniquet");
                    NewEvent("Apply Tourniquet: Right Upper Leg", "CAT", "Right Upper Leg", false);
                    Tourniquet();
                }
                if (objectClicked.name == "male_leg_lower_left" && (!appliedItems.ContainsKey("tourniquet_leg_lower_left")))
                {
                    GameObject temp = Instantiate(tourniquet_applied, patientParts["Shin.L"]);
                    temp.transform.localPosition = new Vector3(-0.0003f, 0.0969f, 0.0034f);
                    // A yaw of 360 - 38.13 = 321.87 turns the same way as -38.13.
                    temp.transform.Rotate(0f, 360f - 38.1300f, 87.01f);
                    temp.transform.localScale = new Vector3(1.5f, 1.5f, 1.54f);
                    foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                    {
                        child.name = "Tourniquet Lower Leg Left";
                    }
                    activeObject.GetComponent<CAT>().UseObject();
                    Deselect("tourniquet");
                    selectedObject = null;
                    AddAppliedItem("tourniquet_leg_lower_left", temp);
                    temp.GetComponent<GenericScript>().Initialize("tourniquet_leg_lower_left", "Tourniquet");
                    NewEvent("Apply Tourniquet: Left Lower Leg", "CAT", "Left Lower Leg", false);
                    Tourniquet();
                }
                if (objectClicked.name == "male_leg_lower_right" && (!appliedItems.ContainsKey("tourniquet_leg_lower_right")))
                {
                    GameObject temp = Instantiate(tourniquet_applied, patientParts["Shin.R"]);
                    temp.transform.localPosition = new Vector3(0.0003f, 0.0970f, 0.0020f);
                    // The right shin turns by a yaw of +145.1.
                    temp.transform.Rotate(0f, 0f + 145.1000f, 87.01f);
                    temp.transform.localScale = new Vector3(1.5f, 1.5f, 1.54f);
                    foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                    {
                        child.name = "Tourniquet Lower Leg Right";
                    }
                    activeObject.GetComponent<CAT>().UseObject();
                    Deselect("tourniquet");
                    selectedObject = null;
                    AddAppliedItem("tourniquet_leg_lower_right", temp);
                    temp.GetComponent<GenericScript>().Initialize("tourniquet_leg_lower_right", "Tourniquet");
                    NewEvent("Apply Tourniquet: Right Lower Leg", "CAT", "Right Lower Leg", false);
                    Tourniquet();
                }
            }
            else if (selectedObject == "nrb")
            {
                if (objectClicked.name == "male_mouth" || objectClicked.name == "Mouth")
                {
                    // A mask needs no tube, surgical airway, supraglottic airway, existing mask,
                    // nebulizer or nasal cannula. An oral airway, nasal airway or BVM does not
                    // block it.
                    if (!appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("nasal_cannula"))
                    {
                        GameObject temp;
                        // No cylinder is spawned in the ambulance.
                        if (!inAmbulance && !appliedItems.ContainsKey("oxygen_cylinder"))
                        {
                            temp = Instantiate(oxygen_cylinder);
                            temp.transform.position = sceneScript.GetPosition("oxygen_cylinder");
                            temp.transform.rotation = sceneScript.GetRotation("oxygen_cylinder");
                            AddAppliedItem("oxygen_cylinder", temp);
                        }
                        temp = Instantiate(nrb_applied, patientParts["Head"]);
                        temp.transform.localPosition = new Vector3(0f, 0.012f, 0.129f);
                        // SynchronizeBreathing is called on the mask so it moves with the
                        // breathing animation.
                        SynchronizeBreathing(temp);
                        Deselect("nrb");
                        selectedObject = null;
                        AddAppliedItem("nrb", temp);
                        canvasButtons["nrb"].Deactivate();
                        NewEvent("Oxygen Applied: Non-Rebreather Mask", "NRB", true);
                    }
                }
            }
            // This is a new if rather than an else-if, so it is tested even after an earlier
            // branch has run. Branches that clear selectedObject keep it from matching.
            if (selectedObject == "salbutamol" || selectedObject == "albuterol" || selectedObject == "atrovent")
            {
                // Nebules can be added by clicking the nebulizer mask or by clicking the mouth
                // while a nebulizer is applied.
                if (objectClicked.name == "Nebulizer Applied(Clone)" || (objectClicked.name == "Mouth" && appliedItems.ContainsKey("nebulizer")))
                {

                    // UseObject gets the applied nebulizer entry, so the nebule is tied to that
                    // mask.
                    activeObject.GetComponent<Nebule>().UseObject(appliedItems["nebulizer"]);
                    // Each of the three values logs exactly one event: salbutamol matches only the
                    // first if, while albuterol and atrovent are handled by the second if and its
                    // else-if.
                    if (selectedObject == "salbutamol")
                    {
                        NewEvent("Medication Added To Nebulizer: Salbutamol", "SalbutamolAdded", 2.5f, "mg", "Nebulizer", true);
                    }
                    if (selectedObject == "albuterol")
                    {
                        NewEvent("Medication Added To Nebulizer: Albuterol", "AlbuterolAdded", 2.5f, "mg", "Nebulizer", true);
                    }
                    else if (selectedObject == "atrovent")
                    {
                        NewEvent("Medication Added To Nebulizer: Ipratropium Bromide", "AtroventAdded", 500f, "mcg", "Nebulizer", true);
                    }
                    // Deselect gets the current tool name before selectedObject is cleared, since
                    // it needs that name.
                    Deselect(selectedObject);
                    selectedObject = null;
                }
            }
            // This is a separate if, so it runs even after the nebule check above; the nebule
            // branch clears selectedObject, so both cannot act on one click.
            if (selectedObject == "nebulizer")
            {
                if (objectClicked.name == "male_mouth" || objectClicked.name == "Mouth")
                {
                    // The nebulizer uses the same blocking keys as the mask.
                    if (!appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("nasal_cannula"))
                    {
                        GameObject temp;
                        if (!appliedItems.ContainsKey("oxygen_cylinder"))
                        {
                            temp = Instantiate(oxygen_cylinder);
                            temp.transform.position = sceneScript.GetPosition("oxygen_cylinder");
                            temp.transform.rotation = sceneScript.GetRotation("oxygen_cylinder");
                            AddAppliedItem("oxygen_cylinder", temp);
                        }
                        temp = Instantiate(nebulizer_applied, patientParts["Head"]);
                        temp.transform.localPosition = new Vector3(0f, 0.012f, 0.129f);
                        // The scale is reset to 1 so the mask keeps its intended size under the
                        // head bone.
                        temp.transform.localScale = new Vector3(1, 1, 1);
                        Deselect("nebulizer");
                        selectedObject = null;
                        AddAppliedItem("nebulizer", temp);
                        canvasButtons["nebulizer"].Deactivate();
                        NewEvent("Nebulizer Mask Applied", "Nebulizer", true);
                    }
                }
            }


        // Also starts a new if chain that is tested after the nebule and nebulizer checks.
        if (selectedObject == "cpap")
            {
                // CPAP is stricter than the mask and also blocks on an oral airway, nasal airway
                // or nasal cannula.
                if ((objectClicked.name == "male_mouth" || objectClicked.name == "Mouth") && (!appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("opa") && !appliedItems.ContainsKey("npa") && !appliedItems.ContainsKey("nasal_cannula")))
                {
                    GameObject temp;
                    // In the ambulance the CPAP machine is parented to the ambulance and no
                    // cylinder is spawned.
                    if (inAmbulance)
                    {
                        // In the ambulance the machine is placed at sceneScript's "cpap" pose, and
                        // no cylinder is spawned.
                        temp = Instantiate(cpap_machine, PatientParts.ambulance.transform);
                        temp.transform.position = sceneScript.GetPosition("cpap");
                        temp.transform.rotation = sceneScript.GetRotation("cpap");
                        AddAppliedItem("cpap_machine", temp);
                    }
                    else
                    {
                        // Outside the ambulance the machine has no parent; sceneScript gives its
                        // world position and rotation, and a cylinder is added if missing.
                        temp = Instantiate(cpap_machine);
                        PatientParts.patient.transform.TransformPoint(PatientParts.patient.transform.localPosition.x + 0.686f, PatientParts.patient.transform.localPosition.y, PatientParts.patient.transform.localPosition.z);
                        temp.transform.position = sceneScript.GetPosition("cpap");
                        temp.transform.rotation = sceneScript.GetRotation("cpap");
                        AddAppliedItem("cpap_machine", temp);
                        if (!appliedItems.ContainsKey("oxygen_cylinder"))
                        {
                            temp = Instantiate(oxygen_cylinder);
                            temp.transform.position = sceneScript.GetPosition("oxygen_cylinder");
                            temp.transform.rotation = sceneScript.GetRotation("oxygen_cylinder");
                            AddAppliedItem("oxygen_cylinder", temp);
                        }
                    }
                    // The mask is fitted under the head bone at a fixed offset, with a -4.359
                    // degree tilt.
                    temp = Instantiate(cpap_applied, patientParts["Head"]);
                    temp.transform.localPosition = new Vector3(0f, 0.01854029f, 0.1387217f);
                    temp.transform.Rotate(-4.359f, 0.000f, 0.000f);
                    temp.transform.localScale = new Vector3(1, 1, 1);
                    Deselect("cpap");
                    selectedObject = null;
                    AddAppliedItem("cpap", temp);
                    canvasButtons["cpap"].Deactivate();
                    NewEvent("CPAP Mask Applied", "CPAP", true);
                    
                }
            }
            else if (selectedObject == "bvm")
            {

                // The BVM is accepted on the mouth, on an oral airway, or on an advanced airway's
                // tube, sensor or supraglottic model. The blocks below pick the fitting pose.
                if (objectClicked.name == "male_mouth" || objectClicked.name == "Mainstream Capnography Applied(Clone)" || objectClicked.name == "OPA Applied(Clone)" || objectClicked.name == "Mouth" || objectClicked.name == "ET Tube(Clone)" || objectClicked.name == "iGel Applied(Clone)")
                {
                    
                    // The mask form is used only when no advanced airway, mask, nebulizer or
                    // cannula is present. The three blocks that follow each need an ett, cric or
                    // supraglottic airway, so at most one form is applied per click.
                    if (!appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("nasal_cannula"))
                    {
                        GameObject temp;
                        if (!appliedItems.ContainsKey("oxygen_cylinder"))
                        {
                            temp = Instantiate(oxygen_cylinder);
                            temp.transform.position = sceneScript.GetPosition("oxygen_cylinder");
                            temp.transform.rotation = sceneScript.GetRotation("oxygen_cylinder");
                            AddAppliedItem("oxygen_cylinder", temp);
                        }
                        temp = Instantiate(bvm_applied, patientParts["Head"]);
                        temp.transform.localPosition = new Vector3(0f, 0.0161f, 0.1434f);
                        temp.transform.Rotate(-1.62f, 0.000f, 0.000f);
                        // Every child is renamed "BVM" so the no-tool branch, which checks the
                        // name's first three letters, opens the BVM window whatever part is hit.
                        foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                        {
                            child.name = "BVM";
                        }
                        Deselect("bvm");
                        selectedObject = null;
                        AddAppliedItem("bvm", temp);
                        activeObject.GetComponent<BVM>().UseObject();
                        canvasButtons["bvm"].Deactivate();
                        NewEvent("Manual Resuscitator Applied", "BVM", "Mouth", true);
                        // An existing capnography is re-created as a mainstream sensor at the mask
                        // pose and re-roped to the monitor.
                        if (appliedItems.ContainsKey("capnography"))
                        {
                            appliedItems["capnography"].GetComponent<GenericScript>().Discontinue();
                            temp = Instantiate(mainstream_capnography_applied, patientParts["Head"]);
                            temp.transform.localPosition = new Vector3(0.00453f, 0.02898f, 0.17931f);
                            AddAppliedItem("capnography", temp);
                            appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachCapnography();
                            GameObject ropeTemp = Instantiate(iv_Line, obiSolver.transform);
                            temp = Instantiate(capnography_connector, appliedItems["lifepak"].transform);
                            ropeTemp.GetComponent<RopeScript>().Rope(temp.transform, 0, appliedItems["capnography"].transform.GetChild(0), 0, 0.03f, true, 0.1f);
                            appliedItems["capnography"].GetComponent<CapnographyApplied>().attachedRope = ropeTemp;
                            NewEvent("Capnography attached to Manual Resuscitator", "Capnography", true);
                        }
                    }
                    // && binds tighter than ||, so both halves require an ETT to be present.
                    if (objectClicked.name == "ET Tube(Clone)" && appliedItems.ContainsKey("ett") || (objectClicked.name == "Mainstream Capnography Applied(Clone)" && appliedItems.ContainsKey("ett")))
                    {
                        GameObject temp;
                        if (!appliedItems.ContainsKey("oxygen_cylinder"))
                        {
                            temp = Instantiate(oxygen_cylinder);
                            temp.transform.position = sceneScript.GetPosition("oxygen_cylinder");
                            temp.transform.rotation = sceneScript.GetRotation("oxygen_cylinder");
                            AddAppliedItem("oxygen_cylinder", temp);
                        }
                        temp = Instantiate(bvm_applied, patientParts["Head"]);
                        // The mask top is detached before Destroy because Destroy only takes
                        // effect at the end of the frame. This way the hierarchy and the raycast
                        // array refresh without it right away.
                        Transform topPart = temp.transform.GetChild(2);
                        // Child 2 is removed because the tube form of the BVM omits that part.
                        topPart.parent = null;
                        Destroy(topPart.gameObject);
                        raycastProto.UpdateArray();
                        // The tube form sits at its own offset under the head bone, with a -3.21
                        // degree tilt.
                        temp.transform.localPosition = new Vector3(-0.006f, 0.0016f, 0.1619f);
                        temp.transform.Rotate(-3.21f, 0.000f, 0.000f);
                        foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                        {
                            child.name = "BVM";
                        }
                        Deselect("bvm");
                        selectedObject = null;
                        AddAppliedItem("bvm", temp);
                        activeObject.GetComponent<BVM>().UseObject();
                        canvasButtons["bvm"].Deactivate();
                        NewEvent("Manual Resuscitator Applied: Endotracheal Tube", "BVM", "ETT", true);
                    }
                    // On a surgical airway the BVM is parented to the Neck bone instead, with its
                    // own offset. The logged text and location are the same as for an oral tube.
                    if (objectClicked.name == "ET Tube(Clone)" && appliedItems.ContainsKey("cric") || (objectClicked.name == "Mainstream Capnography Applied(Clone)" && appliedItems.ContainsKey("cric")))
                    {
                        GameObject temp;
                        if (!appliedItems.ContainsKey("oxygen_cylinder"))
                        {
                            temp = Instantiate(oxygen_cylinder);
                            temp.transform.position = sceneScript.GetPosition("oxygen_cylinder");
                            temp.transform.rotation = sceneScript.GetRotation("oxygen_cylinder");
                            AddAppliedItem("oxygen_cylinder", temp);
                        }
                        temp = Instantiate(bvm_applied, patientParts["Neck"]);
                        Transform topPart = temp.transform.GetChild(2);
                        topPart.parent = null;
                        Destroy(topPart.gameObject);
                        raycastProto.UpdateArray();
                        temp.transform.localPosition = new Vector3(0.0015f, 0.0246f, 0.0806f);
                        temp.transform.Rotate(-3.21f, 0.000f, 0.000f);
                        foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                        {
                            child.name = "BVM";
                        }
                        Deselect("bvm");
                        selectedObject = null;
                        AddAppliedItem("bvm", temp);
                        activeObject.GetComponent<BVM>().UseObject();
                        canvasButtons["bvm"].Deactivate();
                        NewEvent("Manual Resuscitator Applied: Endotracheal Tube", "BVM", "ETT", true);
                    }
                    // The supraglottic form is taken when its model is clicked, or when the
                    // mainstream sensor is clicked while a supraglottic airway exists.
                    if (objectClicked.name == "iGel Applied(Clone)" || (objectClicked.name == "Mainstream Capnography Applied(Clone)" && appliedItems.ContainsKey("igel")))
                    {
                        GameObject temp;
                        if (!appliedItems.ContainsKey("oxygen_cylinder"))
                        {
                            temp = Instantiate(oxygen_cylinder);
                            temp.transform.position = sceneScript.GetPosition("oxygen_cylinder");
                            temp.transform.rotation = sceneScript.GetRotation("oxygen_cylinder");
                            AddAppliedItem("oxygen_cylinder", temp);
                        }
                        temp = Instantiate(bvm_applied, patientParts["Head"]);
                        Transform topPart = temp.transform.GetChild(2);
                        topPart.parent = null;
                        Destroy(topPart.gameObject);
                        raycastProto.UpdateArray();
                        // The supraglottic form sits lower (y -0.0037) and is tilted -11.74
                        // degrees.
                        temp.transform.localPosition = new Vector3(-0.0008f, -0.0037f, 0.1333f);
                        temp.transform.Rotate(-11.74f, 0.000f, 0.000f);
                        foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                        {
                            child.name = "BVM";
                        }
                        Deselect("bvm");
                        selectedObject = null;
                        AddAppliedItem("bvm", temp);
                        activeObject.GetComponent<BVM>().UseObject();
                        canvasButtons["bvm"].Deactivate();
                        NewEvent("Manual Resuscitator Applied: Supraglottic Airway", "BVM", "iGel", true);
                        // Returning ends handling here, so none of the later chains run for this
                        // click.
                        return;
                    }

                }
            }
            else if (selectedObject == "io_drill")
            {
                // The drill is consumed on the first attempt, whether or not a valid site was
                // clicked.
                if (!activeObject.GetComponent<IODrill>().used)
                {
                    // UseObject runs once for the attempt and again inside each site's outcome
                    // branch.
                    activeObject.GetComponent<IODrill>().UseObject();
                    // Each IO site has its own key, so a site that already holds a needle is
                    // skipped, while the drill is still consumed.
                    if (objectClicked.name == "male_shoulder_left" && !appliedItems.ContainsKey("io_shoulder_left"))
                    {
                        // scenarioScript.IO gets the clicked part's name and decides whether the
                        // insertion succeeds.
                        if (scenarioScript.IO(objectClicked.name))
                        {
                            GameObject temp = Instantiate(io_needle, patientParts["Clavicle.L"]);
                            // Every child is renamed "IO Needle Left Shoulder". This name is what
                            // the no-tool, syringe and bag branches match.
                            foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                            {
                                child.name = "IO Needle Left Shoulder";
                            }
                            // The Initialize key is what the syringe branches cut with
                            // Substring(3): "io_shoulder_left" gives "shoulder_left", so the bag
                            // key is "bag_shoulder_left".
                            temp.GetComponent<GenericScript>().Initialize("io_shoulder_left", "Left humeral IO site");
                            temp.transform.localPosition = new Vector3(-0.0140f, 0.1372f, -0.0141f);
                            temp.transform.Rotate(43.584f, 7.310f, 93.305f);
                            // All four IO site highlights are cleared once a needle goes in,
                            // whichever site it was.
                            StopHighlightPart("male_shoulder_left");
                            StopHighlightPart("male_shoulder_right");
                            StopHighlightPart("male_leg_lower_left");
                            StopHighlightPart("male_leg_lower_right");
                            AddAppliedItem("io_shoulder_left", temp);
                            activeObject.GetComponent<IODrill>().UseObject();
                            NewEvent("IO Needle Insertion: Left Humerus", "IO", "Left Shoulder", false);
                        }
                        else
                        {
                            activeObject.GetComponent<IODrill>().UseObject();
                            NewEvent("IO Insertion Failed: Left Humerus", "IO", "Left Shoulder", true);
                        }


                    }
                    if (objectClicked.name == "male_shoulder_right" && !appliedItems.ContainsKey("io_shoulder_right"))
                    {
                        if (scenarioScript.IO(objectClicked.name))
                        {
                            GameObject temp = Instantiate(io_needle, patientParts["Clavicle.R"]);
                            foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                            {
                                child.name = "IO Needle Right Shoulder";
                            }
                            temp.GetComponent<GenericScript>().Initialize("io_shoulder_right", "Right humeral IO site");
                            temp.transform.localPosition = new Vector3(0.01256826f, 0.1320125f, -0.02732802f);
                            temp.transform.Rotate(141.156f, 166.862f, -108.945f);
                            StopHighlightPart("male_shoulder_left");
                            StopHighlightPart("male_shoulder_right");
                            StopHighlightPart("male_leg_lower_left");
                            StopHighlightPart("male_leg_lower_right");
                            AddAppliedItem("io_shoulder_right", temp);
                            activeObject.GetComponent<IODrill>().UseObject();
                            NewEvent("IO Needle Insertion: Right Humerus", "IO", "Right Shoulder", false);
                        }
                        else
                        {
                            activeObject.GetComponent<IODrill>().UseObject();
                            NewEvent("IO Insertion Failed: Right Humerus", "IO", "Right Shoulder", true);
                        }


                    }
                    // The tibial sites use keys io_leg_left and io_leg_right, which map to
                    // bag_leg_left and bag_leg_right.
                    if (objectClicked.name == "male_leg_lower_left" && !appliedItems.ContainsKey("io_leg_left"))
                    {
                        if (scenarioScript.IO(objectClicked.name))
                        {
                            GameObject temp = Instantiate(io_needle, patientParts["Shin.L"]);
                            foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                            {
                                child.name = "IO Needle Left Leg";
                            }
                            temp.GetComponent<GenericScript>().Initialize("io_leg_left", "Left tibial IO site");
                            temp.transform.localPosition = new Vector3(0.0210f, 0.0455f, -0.0326f);
                            temp.transform.Rotate(-5.811f, -51.729f, -175.164f);
                            StopHighlightPart("male_shoulder_left");
                            StopHighlightPart("male_shoulder_right");
                            StopHighlightPart("male_leg_lower_left");
                            StopHighlightPart("male_leg_lower_right");
                            AddAppliedItem("io_leg_left", temp);
                            activeObject.GetComponent<IODrill>().UseObject();
                            NewEvent("IO Needle Insertion: Left Tibia", "IO", "Left Lower Leg", false);
                        }
                        else
                        {
                            activeObject.GetComponent<IODrill>().UseObject();
                            NewEvent("IO Insertion Failed: Left Tibia", "IO", "Left Lower Leg", true);
                        }

                    }
                    if (objectClicked.name == "male_leg_lower_right" && !appliedItems.ContainsKey("io_leg_right"))
                    {
                        if (scenarioScript.IO(objectClicked.name))
                        {
                            GameObject temp = Instantiate(io_needle, patientParts["Shin.R"]);
                            foreach (Transform child in temp.GetComponentsInChildren<Transform>())
                            {
                                child.name = "IO Needle Right Leg";
                            }
                            temp.GetComponent<GenericScript>().Initialize("io_leg_right", "Right tibial IO site");
                            temp.transform.localPosition = new Vector3(-0.0201f, 0.0509f, -0.0333f);
                            temp.transform.Rotate(-6.307f, 81.221f, -11.408f);
                            StopHighlightPart("male_shoulder_left");
                            StopHighlightPart("male_shoulder_right");
                            StopHighlightPart("male_leg_lower_left");
                            StopHighlightPart("male_leg_lower_right");
                            AddAppliedItem("io_leg_right", temp);
                            activeObject.GetComponent<IODrill>().UseObject();
                            NewEvent("IO Needle Insertion: Right Tibia", "IO", "Right Lower Leg", false);
                        }
                        else
                        {
                            activeObject.GetComponent<IODrill>().UseObject();
                            NewEvent("IO Insertion Failed: Right Tibia", "IO", "Right Lower Leg", true);
                        }


                    }
                }
            }
            else if (selectedObject == "iv_cathlon")
            {
                // Unlike the drill, the catheter's UseObject runs only inside a matching site
                // branch, so a click on any other part leaves the catheter unused and ready.
                if (!activeObject.GetComponent<IVCathlon>().used)
                {
                    if (objectClicked.name == "male_arm_lower_left" && !appliedItems.ContainsKey("iv_forearm_left"))
                    {
                        if (scenarioScript.IV(objectClicked.name))
                        {
                            GameObject temp = Instantiate(saline_lock, patientParts["Forearm.L"]);
                            // This name is matched exactly by the bag and pump branches and by
                            // Contains("Saline Lock") in the no-tool and syringe branches.
                            temp.name = "Saline Lock Left Arm";
                            // The key "iv_forearm_left" gives "forearm_left" after Substring(3),
                            // so the bag for this lock is stored under "bag_forearm_left".
                            temp.GetComponent<GenericScript>().Initialize("iv_forearm_left", "Left forearm saline lock");
                            temp.transform.localPosition = new Vector3(-0.0172f, 0.0423f, -0.0223f);
                            temp.transform.Rotate(88.97f, 202.753f, 180.341f);
                            // All five IV site highlights are cleared after a successful
                            // insertion.
                            StopHighlightPart("male_arm_lower_left");
                            StopHighlightPart("male_arm_lower_right");
                            StopHighlightPart("male_foot_left");
                            StopHighlightPart("male_foot_right");
                            StopHighlightPart("male_neck");
                            AddAppliedItem("iv_forearm_left", temp);
                            activeObject.GetComponent<IVCathlon>().UseObject();
                            NewEvent("IV Insertion: Left Forearm", "IV", "Left Lower Arm", true);
                        }
                        else
                        {
                            activeObject.GetComponent<IVCathlon>().UseObject();
                            // A failed attempt still uses up the catheter and is logged under
                            // IVFailed with the site name.
                            NewEvent("IV Failed: Left Forearm", "IVFailed", "Left Lower Arm", true);
                        }

                    }
                    if (objectClicked.name == "male_arm_lower_right" && !appliedItems.ContainsKey("iv_forearm_right"))
                    {
                        if (scenarioScript.IV(objectClicked.name))
                        {
                            GameObject temp = Instantiate(saline_lock, patientParts["Forearm.R"]);
                            temp.name = "Saline Lock Right Arm";
                            temp.GetComponent<GenericScript>().Initialize("iv_forearm_right", "Right forearm saline lock");
                            temp.transform.localPosition = new Vector3(0.01686f, 0.0491f, -0.02205f);
                            temp.transform.Rotate(89.901f, 0.000f, 22.032f);
                            StopHighlightPart("male_arm_lower_left");
                            StopHighlightPart("male_arm_lower_right");
                            StopHighlightPart("male_foot_left");
                            StopHighlightPart("male_foot_right");
                            StopHighlightPart("male_neck");
                            AddAppliedItem("iv_forearm_right", temp);
                            activeObject.GetComponent<IVCathlon>().UseObject();
                            NewEvent("IV Insertion: Right Forearm", "IV", "Right Lower Arm", true);
                        }
                        else
                        {
                            activeObject.GetComponent<IVCathlon>().UseObject();
                            NewEvent("IV Failed: Right Forearm", "IVFailed", "Right Lower Arm", true);
                        }

                    }
                    if (objectClicked.name == "male_foot_left" && !appliedItems.ContainsKey("iv_foot_left"))
                    {
                        if (scenarioScript.IV(objectClicked.name))
                        {
                            GameObject temp = Instantiate(saline_lock, patientParts["Foot.L"]);
                            temp.name = "Saline Lock Left Foot";
                            temp.GetComponent<GenericScript>().Initialize("iv_foot_left", "Left foot saline lock");
                            temp.transform.localPosition = new Vector3(-0.0042f, 0.1116f, 0.0323f);
                            temp.transform.Rotate(63.200f, -192.2f, -1.52f);
                            StopHighlightPart("male_arm_lower_left");
                            StopHighlightPart("male_arm_lower_right");
                            StopHighlightPart("male_foot_left");
                            StopHighlightPart("male_foot_right");
                            StopHighlightPart("male_neck");
                            AddAppliedItem("iv_foot_left", temp);
                            activeObject.GetComponent<IVCathlon>().UseObject();
                            NewEvent("IV Insertion: Left Foot", "IV", "Left Foot", true);
                        }
                        else
                        {
                            activeObject.GetComponent<IVCathlon>().UseObject();
                            NewEvent("IV Failed: Left Foot", "IVFailed", "Left Foot", true);
                        }

                    }
                    if (objectClicked.name == "male_foot_right" && !appliedItems.ContainsKey("iv_foot_right"))
                    {
                        if (scenarioScript.IV(objectClicked.name))
                        {
                            GameObject temp = Instantiate(saline_lock, patientParts["Foot.R"]);
                            temp.name = "Saline Lock Right Foot";
                            temp.GetComponent<GenericScript>().Initialize("iv_foot_right", "Right foot saline lock");
                            temp.transform.localPosition = new Vector3(0.0008f, 0.1068f, 0.0289f);
                            temp.transform.Rotate(73.714f, -168.4f, 0.000f);
                            StopHighlightPart("male_arm_lower_left");
                            StopHighlightPart("male_arm_lower_right");
                            StopHighlightPart("male_foot_left");
                            StopHighlightPart("male_foot_right");
                            StopHighlightPart("male_neck");
                            AddAppliedItem("iv_foot_right", temp);
                            activeObject.GetComponent<IVCathlon>().UseObject();
                            NewEvent("IV Insertion: Right Foot", "IV", "Right Foot", true);
                        }
                        else
                        {
                            activeObject.GetComponent<IVCathlon>().UseObject();
                            NewEvent("IV Failed: Right Foot", "IVFailed", "Right Foot", true);
                        }

                    }
                    if (objectClicked.name == "male_neck" && !appliedItems.ContainsKey("iv_xj"))
                    {
                        if (scenarioScript.IV(objectClicked.name))
                        {
                            GameObject temp = Instantiate(saline_lock, patientParts["Neck"]);
                            temp.name = "Saline Lock Neck";
                            temp.GetComponent<GenericScript>().Initialize("iv_xj", "External jugular saline lock");
                            temp.transform.localPosition = new Vector3(-0.0490f, 0.0370f, 0.0103f);
                            // The neck lock is scaled to 75 because the neck bone's scale differs
                            // from the forearm and foot bones.
                            temp.transform.localScale = new Vector3(75f, 75f, 75f);
                            temp.transform.Rotate(96.670f, 101.26f, 0.000f);
                            StopHighlightPart("male_arm_lower_left");
                            StopHighlightPart("male_arm_lower_right");
                            StopHighlightPart("male_foot_left");
                            StopHighlightPart("male_foot_right");
                            StopHighlightPart("male_neck");
                            AddAppliedItem("iv_xj", temp);
                            activeObject.GetComponent<IVCathlon>().UseObject();
                            NewEvent("IV Insertion: External Jugular", "IV", "Neck", true);
                        }
                        else
                        {
                            activeObject.GetComponent<IVCathlon>().UseObject();
                            NewEvent("IV Failed: External Jugular", "IVFailed", "Neck", true);
                        }
                    }

                }
            }
            else if (selectedObject == "iv_saline" || selectedObject == "iv_dopamine" || selectedObject == "iv_d5w" || selectedObject == "iv_ringers" || selectedObject == "iv_saline_100" || selectedObject == "iv_d5w_250")
            {
                // One of the six bag types always matches, because the outer condition lists the
                // same six.
                string bagName = "";
                if (selectedObject == "iv_saline")
                {
                    bagName = "0.9% Sodium Chloride 1000mL";
                }
                else if (selectedObject == "iv_saline_100")
                {
                    bagName = "0.9% Sodium Chloride 100mL";
                }
                else if (selectedObject == "iv_dopamine")
                {
                    bagName = "Dopamine 500mL";
                }
                else if (selectedObject == "iv_d5w")
                {
                    bagName = "D5W 500mL";
                }
                else if (selectedObject == "iv_d5w_250")
                {
                    bagName = "D5W 250mL";
                }
                else if (selectedObject == "iv_ringers")
                {
                    bagName = "Ringers Lactate 1000mL";
                }

                // pumpLocation stays empty when there is no pump. No site compares equal to empty,
                // so no site is blocked.
                string pumpLocation = "";
                if (appliedItems.ContainsKey("pump"))
                {
                    pumpLocation = appliedItems["pump"].GetComponent<IVPump>().pumpLocation;
                }

                // A bag cannot be hung on a site that already feeds the pump, nor on a site that
                // already holds a bag.
                if (objectClicked.name == "Saline Lock Neck" && !appliedItems.ContainsKey("bag_xj") && pumpLocation != "xj")
                {
                    // SpawnIVBag creates the bag model for the selected type; the lines below
                    // position it.
                    GameObject tempBag = SpawnIVBag(selectedObject);


                    // The bag is placed 0.3 to the side of the neck in the patient root's space.
                    // The other sites scale x by 1.5 instead, e.g. 0.2 -> 0.3, which moves the bag
                    // further from the midline.
                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.neck.transform.position).x - 0.3f;
                    // Only x is changed; y and z keep the site's coordinates in the patient root's
                    // space.
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.neck.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.neck.transform.position).z;

                    tempBag.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    // Only the yaw of the new rotation is kept, so the bag hangs upright; the 0.6
                    // lift puts it above the site.
                    tempBag.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 90f, 0f);
                    // Rotation is rebuilt from the yaw alone, e.g. euler angles (10, 90, 5) become
                    // (0, 90, 0).
                    tempBag.transform.rotation = Quaternion.Euler(0f, tempBag.transform.eulerAngles.y, 0f);
                    tempBag.transform.position = new Vector3(tempBag.transform.position.x, tempBag.transform.position.y + 0.6f, tempBag.transform.position.z);
                    // Hides child 2 of the saline lock once a bag is attached to it.
                    appliedItems["iv_xj"].transform.GetChild(2).gameObject.SetActive(false);

                    tempBag.name = "Bag Neck";
                    // SetType records the bag type and a site label ("neck", "left_arm" and so on)
                    // on the bag.
                    tempBag.GetComponent<IVBag_Applied>().SetType(selectedObject, "neck");

                    AddAppliedItem("bag_xj", tempBag);


                    // The event location is "neck" here, while the bag key is bag_xj and the pump
                    // location string is "xj".
                    NewEvent(bagName + " added to external jugular saline lock", selectedObject, "neck", true);
                    Deselect(selectedObject);
                }
                // The pump location string compared here, "forearm_left", is the value set in the
                // iv_pump branch for the same lock.
                if (objectClicked.name == "Saline Lock Left Arm" && !appliedItems.ContainsKey("bag_forearm_left") && pumpLocation != "forearm_left")
                {
                    GameObject tempBag = SpawnIVBag(selectedObject);

                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmL.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmL.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmL.transform.position).z;
                    tempBag.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempBag.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 90f, 0f);
                    tempBag.transform.rotation = Quaternion.Euler(0f, tempBag.transform.eulerAngles.y, 0f);
                    tempBag.transform.position = new Vector3(tempBag.transform.position.x, tempBag.transform.position.y + 0.6f, tempBag.transform.position.z);
                    appliedItems["iv_forearm_left"].transform.GetChild(2).gameObject.SetActive(false);

                    tempBag.name = "Bag Left Arm";
                    tempBag.GetComponent<IVBag_Applied>().SetType(selectedObject, "left_arm");

                    AddAppliedItem("bag_forearm_left", tempBag);


                    NewEvent(bagName + " added to left forearm saline lock", selectedObject, "forearm_left", true);
                    Deselect(selectedObject);
                }
                if (objectClicked.name == "Saline Lock Right Arm" && !appliedItems.ContainsKey("bag_forearm_right") && pumpLocation != "forearm_right")
                {
                    GameObject tempBag = SpawnIVBag(selectedObject);

                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmR.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmR.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmR.transform.position).z;
                    tempBag.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempBag.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 90f, 0f);
                    tempBag.transform.rotation = Quaternion.Euler(0f, tempBag.transform.eulerAngles.y, 0f);
                    tempBag.transform.position = new Vector3(tempBag.transform.position.x, tempBag.transform.position.y + 0.6f, tempBag.transform.position.z);
                    appliedItems["iv_forearm_right"].transform.GetChild(2).gameObject.SetActive(false);

                    tempBag.name = "Bag Right Arm";
                    tempBag.GetComponent<IVBag_Applied>().SetType(selectedObject, "right_arm");

                    AddAppliedItem("bag_forearm_right", tempBag);


                    NewEvent(bagName + " added to right forearm saline lock", selectedObject, "forearm_right", true);
                    Deselect(selectedObject);
                }
                if (objectClicked.name == "Saline Lock Left Foot" && !appliedItems.ContainsKey("bag_foot_left") && pumpLocation != "foot_left")
                {
                    GameObject tempBag = SpawnIVBag(selectedObject);

                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.footL.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.footL.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.footL.transform.position).z;
                    tempBag.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempBag.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 90f, 0f);
                    tempBag.transform.rotation = Quaternion.Euler(0f, tempBag.transform.eulerAngles.y, 0f);
                    tempBag.transform.position = new Vector3(tempBag.transform.position.x, tempBag.transform.position.y + 0.6f, tempBag.transform.position.z);
                    appliedItems["iv_foot_left"].transform.GetChild(2).gameObject.SetActive(false);

                    tempBag.name = "Bag Left Foot";
                    tempBag.GetComponent<IVBag_Applied>().SetType(selectedObject, "left_foot");

                    AddAppliedItem("bag_foot_left", tempBag);


                    NewEvent(bagName + " added to left foot saline lock", selectedObject, "foot_left", true);
                    Deselect(selectedObject);
                }
                if (objectClicked.name == "Saline Lock Right Foot" && !appliedItems.ContainsKey("bag_foot_right") && pumpLocation != "foot_right")
                {
                    GameObject tempBag = SpawnIVBag(selectedObject);

                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.footR.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.footR.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.footR.transform.position).z;
                    tempBag.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempBag.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 90f, 0f);
                    tempBag.transform.rotation = Quaternion.Euler(0f, tempBag.transform.eulerAngles.y, 0f);
                    tempBag.transform.position = new Vector3(tempBag.transform.position.x, tempBag.transform.position.y + 0.6f, tempBag.transform.position.z);
                    appliedItems["iv_foot_right"].transform.GetChild(2).gameObject.SetActive(false);

                    tempBag.name = "Bag Right Foot";
                    tempBag.GetComponent<IVBag_Applied>().SetType(selectedObject, "right_foot");

                    AddAppliedItem("bag_foot_right", tempBag);


                    NewEvent(bagName + " added to right foot saline lock", selectedObject, "foot_right", true);
                    Deselect(selectedObject);
                }
                // For IO needles, no lock child is hidden, unlike the saline-lock sites above.
                if (objectClicked.name == "IO Needle Left Shoulder" && !appliedItems.ContainsKey("bag_shoulder_left") && pumpLocation != "shoulder_left")
                {
                    GameObject tempBag = SpawnIVBag(selectedObject);

                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderL.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderL.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderL.transform.position).z;
                    tempBag.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempBag.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 90f, 0f);
                    tempBag.transform.rotation = Quaternion.Euler(0f, tempBag.transform.eulerAngles.y, 0f);
                    tempBag.transform.position = new Vector3(tempBag.transform.position.x, tempBag.transform.position.y + 0.6f, tempBag.transform.position.z);

                    tempBag.name = "Bag Left Shoulder";
                    tempBag.GetComponent<IVBag_Applied>().SetType(selectedObject, "left_shoulder");

                    AddAppliedItem("bag_shoulder_left", tempBag);


                    NewEvent(bagName + " added to left humeral IO", selectedObject, "shoulder_left", true);
                    Deselect(selectedObject);
                }
                if (objectClicked.name == "IO Needle Right Shoulder" && !appliedItems.ContainsKey("bag_shoulder_right") && pumpLocation != "shoulder_right")
                {
                    GameObject tempBag = SpawnIVBag(selectedObject);

                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderR.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderR.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderR.transform.position).z;
                    tempBag.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempBag.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 90f, 0f);
                    tempBag.transform.rotation = Quaternion.Euler(0f, tempBag.transform.eulerAngles.y, 0f);
                    tempBag.transform.position = new Vector3(tempBag.transform.position.x, tempBag.transform.position.y + 0.6f, tempBag.transform.position.z);

                    tempBag.name = "Bag Right Shoulder";
                    tempBag.GetComponent<IVBag_Applied>().SetType(selectedObject, "right_shoulder");

                    AddAppliedItem("bag_shoulder_right", tempBag);


                    NewEvent(bagName + " added to right humeral IO", selectedObject, "shoulder_right", true);
                    Deselect(selectedObject);
                }
                if (objectClicked.name == "IO Needle Left Leg" && !appliedItems.ContainsKey("bag_leg_left") && pumpLocation != "leg_left")
                {
                    GameObject tempBag = SpawnIVBag(selectedObject);

                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinL.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinL.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinL.transform.position).z;
                    tempBag.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempBag.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 90f, 0f);
                    tempBag.transform.rotation = Quaternion.Euler(0f, tempBag.transform.eulerAngles.y, 0f);
                    tempBag.transform.position = new Vector3(tempBag.transform.position.x, tempBag.transform.position.y + 0.6f, tempBag.transform.position.z);

                    tempBag.name = "Bag Left Leg";
                    tempBag.GetComponent<IVBag_Applied>().SetType(selectedObject, "left_tibia");

                    AddAppliedItem("bag_leg_left", tempBag);


                    // The event location is "leg_lower_left", while the key and pump location use
                    // "leg_left".
                    NewEvent(bagName + " added to left tibial IO", selectedObject, "leg_lower_left", true);
                    Deselect(selectedObject);
                }
                if (objectClicked.name == "IO Needle Right Leg" && !appliedItems.ContainsKey("bag_leg_right") && pumpLocation != "leg_right")
                {
                    GameObject tempBag = SpawnIVBag(selectedObject);

                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinR.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinR.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinR.transform.position).z;
                    tempBag.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempBag.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 90f, 0f);
                    tempBag.transform.rotation = Quaternion.Euler(0f, tempBag.transform.eulerAngles.y, 0f);
                    tempBag.transform.position = new Vector3(tempBag.transform.position.x, tempBag.transform.position.y + 0.6f, tempBag.transform.position.z);

                    tempBag.name = "Bag Right Leg";
                    tempBag.GetComponent<IVBag_Applied>().SetType(selectedObject, "right_tibia");

                    AddAppliedItem("bag_leg_right", tempBag);


                    NewEvent(bagName + " added to right tibial IO", selectedObject, "leg_lower_right", true);
                    Deselect(selectedObject);
                }
                // One bag can hang on the pump, under the key bag_pump.
                if (objectClicked.name == "IV Pump(Clone)" && !appliedItems.ContainsKey("bag_pump"))
                {
                    GameObject tempBag;
                    // The bag model is chosen by volume: saline or ringers take the large prefab,
                    // D5W or dopamine the small one, and the 100 mL and 250 mL types have their
                    // own prefabs.
                    if (selectedObject == "iv_saline" || selectedObject == "iv_ringers")
                    {
                        tempBag = Instantiate(iv_large_applied, appliedItems["pump"].transform);
                    }
                    else if (selectedObject == "iv_d5w" || selectedObject == "iv_dopamine")
                    {
                        tempBag = Instantiate(iv_small_applied, appliedItems["pump"].transform);
                    }
                    else if (selectedObject == "iv_saline_100")
                    {
                        tempBag = Instantiate(iv_100_applied, appliedItems["pump"].transform);
                    }
                    else if (selectedObject == "iv_d5w_250")
                    {
                        tempBag = Instantiate(iv_250_applied, appliedItems["pump"].transform);
                    }
                    else
                    {
                        Debug.LogError(selectedObject + " not found");
                        // An unrecognised bag type aborts the whole click, so nothing is placed.
                        return;
                    }

                    // The bag is parented to the pump and placed 0.448 above its origin, then
                    // turned 180 degrees.
                    tempBag.transform.localPosition = new Vector3(0.05099969f, 0.4480005f, -0.0600f);
                    tempBag.transform.Rotate(0f, 180f, 0f);

                    // The bag is set on the pump before InitializePump runs, so the pump starts
                    // with the bag in place.
                    appliedItems["pump"].GetComponent<IVPump>().bag = tempBag;
                    appliedItems["pump"].GetComponent<IVPump>().InitializePump();

                    // Every child is renamed so that any hit on the bag contains "Bag" and opens
                    // the bag window.
                    foreach (Transform child in tempBag.GetComponentsInChildren<Transform>())
                    {
                        child.name = "Bag IV Pump";
                    }
                    tempBag.GetComponent<IVBag_Applied>().SetType(selectedObject, "pump");
                    AddAppliedItem("bag_pump", tempBag);
                    NewEvent("IV " + bagName + " added to IV pump", selectedObject, "pump", true);
                    Deselect(selectedObject);
                }

            }
            else if (selectedObject == "iv_pump")
            {
                // A pump can go on a site that holds no bag; a site that already has a bag is
                // skipped.
                if (objectClicked.name == "Saline Lock Neck" && !appliedItems.ContainsKey("bag_xj"))
                {
                    // The pump is placed like a bag but rotated by 270 and raised only 0.3.
                    GameObject tempIVPump = Instantiate(iv_pump, PatientParts.patientOverall.transform);
                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.neck.transform.position).x - 0.3f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.neck.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.neck.transform.position).z;
                    tempIVPump.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempIVPump.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 270.000f, 0f);
                    tempIVPump.transform.rotation = Quaternion.Euler(0f, tempIVPump.transform.eulerAngles.y, 0f);
                    tempIVPump.transform.position = new Vector3(tempIVPump.transform.position.x, tempIVPump.transform.position.y + 0.3f, tempIVPump.transform.position.z);
                    IVPump ivp = tempIVPump.GetComponent<IVPump>();
                    // iv_io and pumpLocation tie the pump to its site. The bag branch compares
                    // pumpLocation so that no bag is hung on a site that feeds the pump.
                    ivp.iv_io = appliedItems["iv_xj"];
                    ivp.pumpLocation = "xj";
                    AddAppliedItem("pump", tempIVPump);


                    NewEvent("IV Pump added to external jugular saline lock", selectedObject, "neck", true);
                    Deselect(selectedObject);
                    // Deactivating the button allows one pump per scene.
                    canvasButtons["iv_pump"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                }
                if (objectClicked.name == "Saline Lock Left Arm" && !appliedItems.ContainsKey("bag_forearm_left"))
                {
                    GameObject tempIVPump = Instantiate(iv_pump, PatientParts.patientOverall.transform);
                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmL.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmL.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmL.transform.position).z;
                    tempIVPump.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempIVPump.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 270.000f, 0f);
                    tempIVPump.transform.rotation = Quaternion.Euler(0f, tempIVPump.transform.eulerAngles.y, 0f);
                    tempIVPump.transform.position = new Vector3(tempIVPump.transform.position.x, tempIVPump.transform.position.y + 0.3f, tempIVPump.transform.position.z);
                    IVPump ivp = tempIVPump.GetComponent<IVPump>();
                    ivp.iv_io = appliedItems["iv_forearm_left"];
                    ivp.pumpLocation = "forearm_left";
                    AddAppliedItem("pump", tempIVPump);


                    // The event location is the clicked lock's name here, while the neck branch
                    // logs "neck".
                    NewEvent("IV Pump added to left forearm saline lock", selectedObject, objectClicked.name, true);
                    Deselect(selectedObject);
                    canvasButtons["iv_pump"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                }
                if (objectClicked.name == "Saline Lock Right Arm" && !appliedItems.ContainsKey("bag_forearm_right"))
                {
                    GameObject tempIVPump = Instantiate(iv_pump, PatientParts.patientOverall.transform);
                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmR.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmR.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmR.transform.position).z;
                    tempIVPump.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempIVPump.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 270.000f, 0f);
                    tempIVPump.transform.rotation = Quaternion.Euler(0f, tempIVPump.transform.eulerAngles.y, 0f);
                    tempIVPump.transform.position = new Vector3(tempIVPump.transform.position.x, tempIVPump.transform.position.y + 0.3f, tempIVPump.transform.position.z);
                    IVPump ivp = tempIVPump.GetComponent<IVPump>();
                    ivp.iv_io = appliedItems["iv_forearm_right"];
                    ivp.pumpLocation = "forearm_right";
                    AddAppliedItem("pump", tempIVPump);


                    NewEvent("IV Pump added to right forearm saline lock", selectedObject, objectClicked.name, true);
                    Deselect(selectedObject);
                    canvasButtons["iv_pump"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                }
                if (objectClicked.name == "Saline Lock Left Foot" && !appliedItems.ContainsKey("bag_foot_left"))
                {
                    GameObject tempIVPump = Instantiate(iv_pump, PatientParts.patientOverall.transform);
                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.footL.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.footL.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.footL.transform.position).z;
                    tempIVPump.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempIVPump.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 270.000f, 0f);
                    tempIVPump.transform.rotation = Quaternion.Euler(0f, tempIVPump.transform.eulerAngles.y, 0f);
                    tempIVPump.transform.position = new Vector3(tempIVPump.transform.position.x, tempIVPump.transform.position.y + 0.3f, tempIVPump.transform.position.z);
                    IVPump ivp = tempIVPump.GetComponent<IVPump>();
                    ivp.iv_io = appliedItems["iv_foot_left"];
                    ivp.pumpLocation = "foot_left";
                    AddAppliedItem("pump", tempIVPump);


                    NewEvent("IV Pump added to left foot saline lock", selectedObject, objectClicked.name, true);
                    Deselect(selectedObject);
                    canvasButtons["iv_pump"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                }
                if (objectClicked.name == "Saline Lock Right Foot" && !appliedItems.ContainsKey("bag_foot_right"))
                {
                    GameObject tempIVPump = Instantiate(iv_pump, PatientParts.patientOverall.transform);
                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.footR.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.footR.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.footR.transform.position).z;
                    tempIVPump.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempIVPump.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 270.000f, 0f);
                    tempIVPump.transform.rotation = Quaternion.Euler(0f, tempIVPump.transform.eulerAngles.y, 0f);
                    tempIVPump.transform.position = new Vector3(tempIVPump.transform.position.x, tempIVPump.transform.position.y + 0.3f, tempIVPump.transform.position.z);
                    IVPump ivp = tempIVPump.GetComponent<IVPump>();
                    ivp.iv_io = appliedItems["iv_foot_right"];
                    ivp.pumpLocation = "foot_right";
                    AddAppliedItem("pump", tempIVPump);


                    NewEvent("IV Pump added to right foot saline lock", selectedObject, objectClicked.name, true);
                    Deselect(selectedObject);
                    canvasButtons["iv_pump"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                }
                if (objectClicked.name == "IO Needle Left Shoulder" && !appliedItems.ContainsKey("bag_shoulder_left"))
                {
                    GameObject tempIVPump = Instantiate(iv_pump, PatientParts.patientOverall.transform);
                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderL.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderL.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderL.transform.position).z;
                    tempIVPump.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempIVPump.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 270.000f, 0f);
                    tempIVPump.transform.rotation = Quaternion.Euler(0f, tempIVPump.transform.eulerAngles.y, 0f);
                    tempIVPump.transform.position = new Vector3(tempIVPump.transform.position.x, tempIVPump.transform.position.y + 0.3f, tempIVPump.transform.position.z);
                    IVPump ivp = tempIVPump.GetComponent<IVPump>();
                    // The IO pump sites take their iv_io from the io_ keys, for example
                    // io_shoulder_left.
                    ivp.iv_io = appliedItems["io_shoulder_left"];
                    ivp.pumpLocation = "shoulder_left";
                    AddAppliedItem("pump", tempIVPump);


                    NewEvent("IV Pump added to left humeral IO", selectedObject, objectClicked.name, true);
                    Deselect(selectedObject);
                    canvasButtons["iv_pump"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                }
                if (objectClicked.name == "IO Needle Right Shoulder" && !appliedItems.ContainsKey("bag_shoulder_right"))
                {
                    GameObject tempIVPump = Instantiate(iv_pump, PatientParts.patientOverall.transform);
                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderR.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderR.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderR.transform.position).z;
                    tempIVPump.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempIVPump.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 270.000f, 0f);
                    tempIVPump.transform.rotation = Quaternion.Euler(0f, tempIVPump.transform.eulerAngles.y, 0f);
                    tempIVPump.transform.position = new Vector3(tempIVPump.transform.position.x, tempIVPump.transform.position.y + 0.3f, tempIVPump.transform.position.z);
                    IVPump ivp = tempIVPump.GetComponent<IVPump>();
                    ivp.iv_io = appliedItems["io_shoulder_right"];
                    ivp.pumpLocation = "shoulder_right";
                    AddAppliedItem("pump", tempIVPump);


                    NewEvent("IV Pump added to right humeral IO", selectedObject, objectClicked.name, true);
                    Deselect(selectedObject);
                    canvasButtons["iv_pump"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                }
                if (objectClicked.name == "IO Needle Left Leg" && !appliedItems.ContainsKey("bag_leg_left"))
                {
                    GameObject tempIVPump = Instantiate(iv_pump, PatientParts.patientOverall.transform);
                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinL.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinL.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinL.transform.position).z;
                    tempIVPump.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempIVPump.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 270.000f, 0f);
                    tempIVPump.transform.rotation = Quaternion.Euler(0f, tempIVPump.transform.eulerAngles.y, 0f);
                    tempIVPump.transform.position = new Vector3(tempIVPump.transform.position.x, tempIVPump.transform.position.y + 0.3f, tempIVPump.transform.position.z);
                    IVPump ivp = tempIVPump.GetComponent<IVPump>();
                    ivp.iv_io = appliedItems["io_leg_left"];
                    ivp.pumpLocation = "leg_left";
                    AddAppliedItem("pump", tempIVPump);


                    NewEvent("IV Pump added to left tibial IO", selectedObject, objectClicked.name, true);
                    Deselect(selectedObject);
                    canvasButtons["iv_pump"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                }
                if (objectClicked.name == "IO Needle Right Leg" && !appliedItems.ContainsKey("bag_leg_right"))
                {
                    GameObject tempIVPump = Instantiate(iv_pump, PatientParts.patientOverall.transform);
                    float tempPosX = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinR.transform.position).x * 1.5f;
                    float tempPosY = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinR.transform.position).y;
                    float tempPosZ = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinR.transform.position).z;
                    tempIVPump.transform.position = PatientParts.root.transform.TransformPoint(new Vector3(tempPosX, tempPosY, tempPosZ));
                    tempIVPump.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 270.000f, 0f);
                    tempIVPump.transform.rotation = Quaternion.Euler(0f, tempIVPump.transform.eulerAngles.y, 0f);
                    tempIVPump.transform.position = new Vector3(tempIVPump.transform.position.x, tempIVPump.transform.position.y + 0.3f, tempIVPump.transform.position.z);
                    IVPump ivp = tempIVPump.GetComponent<IVPump>();
                    ivp.iv_io = appliedItems["io_leg_right"];
                    ivp.pumpLocation = "leg_right";
                    AddAppliedItem("pump", tempIVPump);


                    NewEvent("IV Pump added to right tibial IO", selectedObject, objectClicked.name, true);
                    Deselect(selectedObject);
                    canvasButtons["iv_pump"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                }
            }

            else if (selectedObject == "pulse_oximeter")
            {
                // The pulse oximeter goes on either hand. The pulse_oximeter key allows one device
                // in total.
                if (objectClicked.name == "male_hand_left" && !appliedItems.ContainsKey("pulse_oximeter"))
                {
                    NewEvent("Pulse oximeter applied: Left Hand", selectedObject, objectClicked.name, true);
                    // The probe is parented to the end bone of the index finger, so it follows the
                    // finger.
                    GameObject temp = Instantiate(pulse_oximeter_applied, patientParts["Index.3.L_end"]);
                    temp.transform.localPosition = new Vector3(0.00149630148f, -0.00624897f, 0.004463921f);
                    temp.transform.Rotate(84.39001f, -25.06100f, -25.40500f);
                    temp.transform.localScale = new Vector3(.5f, .5f, .5f);
                    Deselect("pulse_oximeter");
                    selectedObject = null;
                    AddAppliedItem("pulse_oximeter", temp);
                    // The monitor is told the probe is attached.
                    appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachPulseOx();
                    canvasButtons["pulse_oximeter"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                    // A copy of the monitor's child 2 is made at the same world position with no
                    // parent. Its renderer is turned on, and it is renamed as the probe's plug.
                    GameObject busTemp = Instantiate(appliedItems["lifepak"].transform.GetChild(2).gameObject, appliedItems["lifepak"].transform.GetChild(2).transform.position, Quaternion.identity, null);
                    busTemp.GetComponent<MeshRenderer>().enabled = true;
                    busTemp.name = "Pulse Oximeter Plug";
                    GameObject ropeTemp = Instantiate(ropePulseOx, obiSolver.transform);
                    // PulseOxLine routes the cable from the monitor to the probe; "left" selects
                    // the left-hand route.
                    ropeTemp.GetComponent<RopeScript>().PulseOxLine(appliedItems["lifepak"].transform, appliedItems["pulse_oximeter"].transform, "left");
                    GenericScript script = temp.GetComponent<GenericScript>();
                    script.Initialize("pulse_oximeter", "Pulse oximeter");
                    // The rope and the plug copy are registered as attachments of the probe's
                    // GenericScript.
                    script.AddAttachment(ropeTemp);
                    script.AddAttachment(busTemp);
                    script.ButtonDisable("pulse_oximeter");
                }
                if (objectClicked.name == "male_hand_right" && !appliedItems.ContainsKey("pulse_oximeter"))
                {
                    NewEvent("Pulse oximeter applied: Right Hand", selectedObject, objectClicked.name, true);
                    GameObject temp = Instantiate(pulse_oximeter_applied, patientParts["Index.3.R_end"]);
                    temp.transform.localPosition = new Vector3(0.00007773819f, -0.008327694f, 0.005541417f);
                    temp.transform.Rotate(84.60600f, 58.02200f, 48.99100f);
                    temp.transform.localScale = new Vector3(.5f, .5f, .5f);
                    Deselect("pulse_oximeter");
                    selectedObject = null;
                    AddAppliedItem("pulse_oximeter", temp);
                    appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachPulseOx();
                    canvasButtons["pulse_oximeter"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                    GameObject busTemp = Instantiate(appliedItems["lifepak"].transform.GetChild(2).gameObject, appliedItems["lifepak"].transform.GetChild(2).transform.position, Quaternion.identity, null);
                    busTemp.GetComponent<MeshRenderer>().enabled = true;
                    busTemp.name = "Pulse Oximeter Plug";
                    GameObject ropeTemp = Instantiate(ropePulseOx, obiSolver.transform);
                    ropeTemp.GetComponent<RopeScript>().PulseOxLine(appliedItems["lifepak"].transform, appliedItems["pulse_oximeter"].transform, "right");
                    GenericScript script = temp.GetComponent<GenericScript>();
                    script.Initialize("pulse_oximeter", "Pulse oximeter");
                    script.AddAttachment(ropeTemp);
                    script.AddAttachment(busTemp);
                    script.ButtonDisable("pulse_oximeter");
                }
            }
            else if (selectedObject == "12lead")
            {
                // 12-lead electrodes need the chest click and intShirt at -1, which the
                // trauma-shears branch sets when the shirt is cut.
                if (objectClicked.name == "male_chest" && intShirt == -1)
                {
                    GameObject temp = Instantiate(twelveLead, patientParts["Chest"]);
                    Deselect("12lead");
                    selectedObject = null;
                    AddAppliedItem("12lead", temp);
                    canvasButtons["12lead"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                    SynchronizeBreathing(temp);
                    GenericScript script = temp.GetComponent<GenericScript>();
                    script.Initialize("12lead", "12 lead ECG electrodes");
                    script.ButtonDisable("12lead");
                    // twelveLeadAttached is set on the monitor before the 3-lead check below.
                    appliedItems["lifepak"].GetComponent<LifePakApplied>().twelveLeadAttached = true;
                    // Placing 12-lead electrodes also places the 3-lead set if it is absent. The
                    // 3-lead chest item owns the 12-lead as an attachment, so removing it also
                    // removes the 12-lead.
                    if (!appliedItems.ContainsKey("3leadchest"))
                    {
                        // With no 3-lead set present, one is created here: chest part under Chest,
                        // abdominal part under Spine2, and the ECG attached to the monitor.
                        temp = Instantiate(threeLeadChest, patientParts["Chest"]);
                        GenericScript script3leadChest = temp.GetComponent<GenericScript>();
                        AddAppliedItem("3leadchest", temp);
                        temp = Instantiate(threeLeadAbd, patientParts["Spine2"]);
                        AddAppliedItem("3leadabd", temp);
                        appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachECG();
                        canvasButtons["3lead"].Deactivate();
                        script3leadChest.Initialize("3leadchest", "3 lead ECG electrodes");
                        script3leadChest.AddAttachment(appliedItems["3leadabd"]);
                        script3leadChest.AddAttachment(appliedItems["12lead"]);
                        GameObject ropeTemp = Instantiate(ropeBPLine, obiSolver.transform);
                        // The ECG rope runs from the monitor to child 0 of child 2 of the 3-lead
                        // chest part.
                        ropeTemp.GetComponent<RopeScript>().TwelveLeadLine(appliedItems["lifepak"].transform, appliedItems["3leadchest"].transform.GetChild(2).GetChild(0));
                        script3leadChest.AddAttachment(ropeTemp);
                        script3leadChest.ButtonDisable("3lead");
                        // Both the 3lead and 12lead buttons are disabled through the chest part's
                        // GenericScript.
                        script3leadChest.ButtonDisable("12lead");
                    }
                    else
                    {
                        // When a 3-lead set already exists, the new 12-lead entry is attached to
                        // its chest part, and the 12lead button is disabled.
                        GenericScript script3leadChest = appliedItems["3leadchest"].GetComponent<GenericScript>();
                        script3leadChest.AddAttachment(appliedItems["12lead"]);
                        script3leadChest.ButtonDisable("12lead");

                    }
                    // The 3-lead application is logged silently here; only the 12-lead event is
                    // recorded normally.
                    NewStealthEvent("3 lead ECG electrodes applied", "3lead");
                    NewEvent("12 lead ECG electrodes applied", "12lead", true);
                }

            }
            else if (selectedObject == "3lead")
            {
                // Unlike the 12-lead branch, the 3-lead set does not check intShirt.
                if (objectClicked.name == "male_chest")
                {
                    GameObject temp = Instantiate(threeLeadChest, patientParts["Chest"]);
                    GenericScript script = temp.GetComponent<GenericScript>();
                    AddAppliedItem("3leadchest", temp);
                    temp = Instantiate(threeLeadAbd, patientParts["Spine2"]);
                    appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachECG();
                    AddAppliedItem("3leadabd", temp);
                    Deselect("3lead");
                    selectedObject = null;
                    canvasButtons["3lead"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                    script.Initialize("3leadchest", "3 lead ECG electrodes");
                    script.AddAttachment(appliedItems["3leadabd"]);
                    script.ButtonDisable("3lead");
                    // An existing 12-lead entry is attached to the new chest part.
                    if (appliedItems.ContainsKey("12lead"))
                    {
                        script.AddAttachment(appliedItems["12lead"]);
                    }
                    GameObject ropeTemp = Instantiate(ropeBPLine, obiSolver.transform);
                    // The rope uses the same endpoint as in the 12-lead branch.
                    ropeTemp.GetComponent<RopeScript>().TwelveLeadLine(appliedItems["lifepak"].transform, appliedItems["3leadchest"].transform.GetChild(2).GetChild(0));
                    script.AddAttachment(ropeTemp);
                    NewEvent("3 lead ECG electrodes applied", "3lead", true);
                }

            }
            else if (selectedObject == "cervical_collar")
            {
                if (objectClicked.name == "male_neck")
                {
                    // The collar is parented to the Neck bone at the prefab's own pose.
                    GameObject temp = Instantiate(cervical_collar_applied, patientParts["Neck"]);
                    AddAppliedItem("cervical_collar", temp);
                    GenericScript script = temp.GetComponent<GenericScript>();
                    script.Initialize("cervical_collar", "Cervical Collar");
                    script.ButtonDisable("cervical_collar");
                    canvasButtons["cervical_collar"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                    // With a spineboard in place, the collar gets the pose the spineboard branch
                    // gives, so both orders of applying them end the same way.
                    if (appliedItems.ContainsKey("spineboard"))
                    {
                        appliedItems["cervical_collar"].transform.localPosition = new Vector3(0.0007f, -0.0062f, 0.0543f);
                        appliedItems["cervical_collar"].transform.localEulerAngles = new Vector3(332.956f, 0f, 0f);
                    }
                    NewEvent("Cervical collar applied", selectedObject, "neck", true);
                    Deselect("cervical_collar");
                    selectedObject = null;
                }
            }
            else if (selectedObject == "defibpads")
            {
                // Defib pads also need intShirt at -1.
                if (objectClicked.name == "male_chest" && intShirt == -1)
                {
                    canvasButtons["defibpads"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);

                    GameObject temp = Instantiate(defibPads_applied, patientParts["Chest"]);
                    AddAppliedItem("defibpads", temp);
                    // defibPadsAttached is set on the monitor.
                    appliedItems["lifepak"].GetComponent<LifePakApplied>().defibPadsAttached = true;
                    GenericScript script = temp.GetComponent<GenericScript>();
                    script.Initialize("defibpads", "Defib pads");
                    script.ButtonDisable("defibpads");
                    Deselect("defibpads");
                    selectedObject = null;
                    // Pads only follow the breathing animation while no CPR is running.
                    if (!appliedItems.ContainsKey("cpr_continuous") && !appliedItems.ContainsKey("cpr_thirtytotwo"))
                    {
                        SynchronizeBreathing(temp.transform.GetChild(0).gameObject);
                    }
                    // The renderer of the monitor's child 6 is turned on once pads are attached.
                    appliedItems["lifepak"].transform.GetChild(6).GetComponent<MeshRenderer>().enabled = true;
                    GameObject ropeTemp = Instantiate(ropeBPLine, obiSolver.transform);
                    ropeTemp.GetComponent<RopeScript>().DefibLine(appliedItems["lifepak"].transform, appliedItems["defibpads"].transform);
                    script.AddAttachment(ropeTemp);
                    // With a spineboard, the pad animator is disabled, and child 0 gets the same
                    // pose as in the spineboard branch.
                    if (appliedItems.ContainsKey("spineboard"))
                    {
                        appliedItems["defibpads"].transform.GetChild(0).GetComponent<Animator>().enabled = false;
                        appliedItems["defibpads"].transform.GetChild(0).localPosition = new Vector3(0.0579f, 0.0583f, 0.1131f);
                        appliedItems["defibpads"].transform.GetChild(0).localEulerAngles = new Vector3(-86.47201f, 13.19600f, -12.69200f);

                    }
                    if (appliedItems.ContainsKey("needle_d_right"))
                    {
                        // The right needle is detached and removed before the pads go on, then the
                        // raycast targets are refreshed.
                        appliedItems["needle_d_right"].transform.parent = null;
                        // Destroy is called after the needle is unparented.
                        Destroy(appliedItems["needle_d_right"]);
                        appliedItems.Remove("needle_d_right");
                        raycastProto.UpdateArray();
                    }
                    NewEvent("Defib pads applied", "defibpads", objectClicked.name, true);
                    // AttachECG runs last, after the pads and their rope are in place.
                    appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachECG();
                }
            }

            else if (selectedObject == "cpr_continuous")
            {
                if (objectClicked.name == "male_chest" || objectClicked.name == "male_shirt")
                {
                    // compressionCount is reset before the coroutine starts, so counting begins
                    // from zero.
                    compressionCount = 0;
                    canvasButtons["cpr_continuous"].Deactivate();
                    // Both CPR buttons are deactivated, so only one CPR mode can be picked.
                    canvasButtons["cpr_thirtytotwo"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                    GameObject temp = Instantiate(cprHands_applied, patientParts["Chest"]);
                    temp.GetComponent<CPRHands>().SetType("CPR_Continuous");
                    AddAppliedItem("cpr_continuous", temp);
                    Deselect("cpr_continuous");
                    selectedObject = null;
                    // StartCoroutine with a string looks up the IEnumerator method by name, so the
                    // coroutine can be stopped later with StopCoroutine using the same string.
                    StartCoroutine("CPR_Continuous");
                    NewEvent("Continuous CPR initiated", "cpr_continuous", true);
                }
            }
            else if (selectedObject == "cpr_thirtytotwo")
            {
                if (objectClicked.name == "male_chest" || objectClicked.name == "male_shirt")
                {
                    compressionCount = 0;
                    canvasButtons["cpr_continuous"].Deactivate();
                    canvasButtons["cpr_thirtytotwo"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                    GameObject temp = Instantiate(cprHands_applied, patientParts["Chest"]);
                    // The hands are set to the "CPR_ThirtyToTwo" type, matching the coroutine name
                    // used below.
                    temp.GetComponent<CPRHands>().SetType("CPR_ThirtyToTwo");
                    AddAppliedItem("cpr_thirtytotwo", temp);
                    Deselect("cpr_thirtytotwo");
                    selectedObject = null;
                    StartCoroutine("CPR_ThirtyToTwo");
                    NewEvent("30:2 CPR initiated", "cpr_thirtytotwo", true);
                }
            }
            else if (selectedObject == "needle_d")
            {
                // Each decompression landmark has its own key, so a site that already has a needle
                // is skipped.
                if (objectClicked.name == "landmark_left" && !appliedItems.ContainsKey("needle_d_left"))
                {

                    GameObject temp = Instantiate(needle_d_applied, patientParts["Chest"]);
                    AddAppliedItem("needle_d_left", temp);
                    temp.transform.localPosition = new Vector3(-0.0891f, 0.0755f, 0.1061f);
                    // This local shadows the iTime field. Its fractional part is the phase within
                    // the current breath, e.g. 2.3 -> 0.3.
                    float iTime = anim.GetCurrentAnimatorStateInfo(1).normalizedTime;
                    Animator needleAnim = temp.GetComponent<Animator>();
                    // Animator speed is 10 divided by the breath-phase field, e.g. 2 -> 5.
                    needleAnim.SetFloat("iTime", ((float)10 / this.iTime));
                    needleAnim.SetFloat("eTime", ((float)10 / this.eTime));
                    if (this.anim.GetCurrentAnimatorStateInfo(1).IsName("Male Inspiration"))
                    {
                        // Play with layer -1 starts the first state of that name, at the
                        // fractional phase of the chest's breath, so the needle joins mid-breath.
                        needleAnim.Play("Left Needle Inspiration", -1, iTime - Mathf.Floor(iTime));
                    }
                    else if (this.anim.GetCurrentAnimatorStateInfo(1).IsName("Male Expiration"))
                    {
                        needleAnim.Play("Left Needle Expiration", -1, iTime - Mathf.Floor(iTime));
                    }
                    else if (this.anim.GetCurrentAnimatorStateInfo(1).IsName("Idle"))
                    {
                        // When the chest is idle, the needle starts at the end of expiration, so
                        // it rests in the exhaled pose.
                        needleAnim.Play("Left Needle Expiration", -1, 0.99f);
                    }
                    Deselect("needle_d");
                    selectedObject = null;
                    activeObject.GetComponent<DecompressionNeedle>().UseObject();
                    NewEvent("Needle Decompression: Left Anterior Chest", "needle_d", objectClicked.name, true);
                }
                if (objectClicked.name == "landmark_right" && !appliedItems.ContainsKey("needle_d_right"))
                {
                    GameObject temp = Instantiate(needle_d_applied, patientParts["Chest"]);
                    AddAppliedItem("needle_d_right", temp);
                    temp.transform.localPosition = new Vector3(0.0873f, 0.0755f, 0.1154f);
                    float iTime = anim.GetCurrentAnimatorStateInfo(1).normalizedTime;
                    Animator needleAnim = temp.GetComponent<Animator>();
                    needleAnim.SetFloat("iTime", ((float)10 / this.iTime));
                    needleAnim.SetFloat("eTime", ((float)10 / this.eTime));
                    if (this.anim.GetCurrentAnimatorStateInfo(1).IsName("Male Inspiration"))
                    {
                        needleAnim.Play("Right Needle Inspiration", -1, iTime - Mathf.Floor(iTime));
                    }
                    else if (this.anim.GetCurrentAnimatorStateInfo(1).IsName("Male Expiration"))
                    {
                        needleAnim.Play("Right Needle Expiration", -1, iTime - Mathf.Floor(iTime));
                    }
                    else if (this.anim.GetCurrentAnimatorStateInfo(1).IsName("Idle"))
                    {
                        needleAnim.Play("Right Needle Expiration", -1, 0.99f);
                    }
                    Deselect("needle_d");
                    selectedObject = null;
                    activeObject.GetComponent<DecompressionNeedle>().UseObject();
                    NewEvent("Needle Decompression: Right Anterior Chest", "needle_d", objectClicked.name, true);
                }
                if (objectClicked.name == "landmark_lower_left" && !appliedItems.ContainsKey("needle_d_lower_left"))
                {

                    GameObject temp = Instantiate(needle_d_applied, patientParts["Chest"]);
                    AddAppliedItem("needle_d_lower_left", temp);
                    // The lower-left needle shares the right needle's local position and is turned
                    // by yaw 270; the lower-right one uses yaw 90.
                    temp.transform.localPosition = new Vector3(0.0873f, 0.0755f, 0.1154f);
                    temp.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
                    float iTime = anim.GetCurrentAnimatorStateInfo(1).normalizedTime;
                    Animator needleAnim = temp.GetComponent<Animator>();
                    needleAnim.SetFloat("iTime", ((float)10 / this.iTime));
                    needleAnim.SetFloat("eTime", ((float)10 / this.eTime));
                    if (this.anim.GetCurrentAnimatorStateInfo(1).IsName("Male Inspiration"))
                    {
                        needleAnim.Play("Lower Left Needle Inspiration", -1, iTime - Mathf.Floor(iTime));
                    }
                    else if (this.anim.GetCurrentAnimatorStateInfo(1).IsName("Male Expiration"))
                    {
                        needleAnim.Play("Lower Left Needle Expiration", -1, iTime - Mathf.Floor(iTime));
                    }
                    else if (this.anim.GetCurrentAnimatorStateInfo(1).IsName("Idle"))
                    {
                        needleAnim.Play("Lower Left Needle Expiration", -1, 0.99f);
                    }
                    Deselect("needle_d");
                    selectedObject = null;
                    activeObject.GetComponent<DecompressionNeedle>().UseObject();
                    NewEvent("Needle Decompression: Left Mid-Axillary", "needle_d", objectClicked.name, true);
                }
                if (objectClicked.name == "landmark_lower_right" && !appliedItems.ContainsKey("needle_d_lower_right"))
                {

                    GameObject temp = Instantiate(needle_d_applied, patientParts["Chest"]);
                    AddAppliedItem("needle_d_lower_right", temp);
                    temp.transform.localPosition = new Vector3(0.0873f, 0.0755f, 0.1154f);
                    temp.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
                    float iTime = anim.GetCurrentAnimatorStateInfo(1).normalizedTime;
                    Animator needleAnim = temp.GetComponent<Animator>();
                    needleAnim.SetFloat("iTime", ((float)10 / this.iTime));
                    needleAnim.SetFloat("eTime", ((float)10 / this.eTime));
                    if (this.anim.GetCurrentAnimatorStateInfo(1).IsName("Male Inspiration"))
                    {
                        needleAnim.Play("Lower Right Needle Inspiration", -1, iTime - Mathf.Floor(iTime));
                    }
                    else if (this.anim.GetCurrentAnimatorStateInfo(1).IsName("Male Expiration"))
                    {
                        needleAnim.Play("Lower Right Needle Expiration", -1, iTime - Mathf.Floor(iTime));
                    }
                    else if (this.anim.GetCurrentAnimatorStateInfo(1).IsName("Idle"))
                    {
                        needleAnim.Play("Lower Right Needle Expiration", -1, 0.99f);
                    }
                    Deselect("needle_d");
                    selectedObject = null;
                    activeObject.GetComponent<DecompressionNeedle>().UseObject();
                    NewEvent("Needle Decompression: Right Mid-Axillary", "needle_d", objectClicked.name, true);
                }
            }
            else if (selectedObject == "pelvicbinder")
            {
                // The binder is accepted on either upper leg.
                if (objectClicked.name == "male_leg_upper_left" || objectClicked.name == "male_leg_upper_right")
                {
                    canvasButtons["pelvicbinder"].Deactivate();
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                    if (!appliedItems.ContainsKey("spineboard"))
                    {
                        // Layer 4 plays the binder animation from its start, except when a
                        // spineboard is present.
                        anim.Play("Pelvic Binder", 4, 0.000f);
                    }
                    // The binder is parented to the Root bone.
                    GameObject temp = Instantiate(pelvicbinder_applied, patientParts["Root"]);
                    AddAppliedItem("pelvicbinder", temp);
                    GenericScript script = temp.GetComponent<GenericScript>();
                    script.Initialize("pelvicbinder", "Pelvic binder");
                    script.ButtonDisable("pelvicbinder");
                    NewEvent("Pelvic binder applied", selectedObject, objectClicked.name, true);
                    Deselect("pelvicbinder");
                    selectedObject = null;

                }
            }
            else if (selectedObject == "responsiveness")
            {
                if (objectClicked.name == "male_chest" || objectClicked.name == "male_shirt")
                {
                    // Alert, verbal and pain-responsive patients play one of four sounds chosen at
                    // random.
                    if (LOC == "Alert" || LOC == "Verbal" || LOC == "Pain")
                    {
                        // The maximum of the int Range is exclusive, so the result is 0 to 3, one
                        // value per sound.
                        int testaud = UnityEngine.Random.Range(0, 4);
                        if (testaud == 0)
                        {
                            aud.PlayOneShot(clip_Argh);
                        }
                        if (testaud == 1)
                        {
                            aud.PlayOneShot(clip_Heh);
                        }
                        if (testaud == 2)
                        {
                            aud.PlayOneShot(clip_Yahhh);
                        }
                        if (testaud == 3)
                        {
                            aud.PlayOneShot(clip_Pain2);
                        }

                        // The top bar always shows pain for any responsive level; the real level
                        // is logged silently.
                        AddToTopBarOnly("Check Responsiveness (AVPU): Patient in pain", true);

                        NewStealthEvent("Check Responsiveness (AVPU): " + LOC, "CheckResponsiveness", objectClicked.name);
                    }
                    else
                    {
                        // An unresponsive patient's event is logged normally, with no sound.
                        NewEvent("Check Responsiveness (AVPU): Unresponsive", "CheckResponsiveness", objectClicked.name, true);
                    }
                }
            }
            else if (selectedObject == "spineboard")
            {
                // The spineboard branch does not check the clicked name, so any click while the
                // spineboard is selected applies it.
                canvasButtons["spineboard"].Deactivate();
                eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                // Play with layer -1 starts the first "Supine" state found, from its start.
                anim.Play("Supine", -1, 0f);
                // An unrolled patient plays immobilization from its start; a rolled patient jumps
                // to the end of the roll.
                if (rolled == 0)
                {
                    anim.Play("Spinal Immobilize", 0, 0f);
                }
                else
                {
                    anim.Play("Spinal Roll Patient", 0, 1f);
                }
                // The board is parented to the hips bone.
                GameObject temp = Instantiate(spineboard, patientParts["hips"]);
                AddAppliedItem("spineboard", temp);
                GenericScript script = temp.GetComponent<GenericScript>();
                script.Initialize("spineboard", "Spineboard");
                script.ButtonDisable("spineboard");
                // The collar and pads get the same poses as in their own branches when a
                // spineboard is present.
                if (appliedItems.ContainsKey("cervical_collar"))
                {
                    appliedItems["cervical_collar"].transform.localPosition = new Vector3(0.0007f, -0.0062f, 0.0543f);
                    appliedItems["cervical_collar"].transform.localEulerAngles = new Vector3(332.956f, 0f, 0f);
                }
                if (appliedItems.ContainsKey("defibpads"))
                {
                    appliedItems["defibpads"].transform.GetChild(0).GetComponent<Animator>().enabled = false;
                    appliedItems["defibpads"].transform.GetChild(0).localPosition = new Vector3(0.0579f, 0.0583f, 0.1131f);
                    appliedItems["defibpads"].transform.GetChild(0).localEulerAngles = new Vector3(-86.47201f, 13.19600f, -12.69200f);

                }

                // Only the left and right anterior needles are removed; the lower needle keys are
                // not checked here.
                if (appliedItems.ContainsKey("needle_d_left"))
                {
                    appliedItems["needle_d_left"].transform.parent = null;
                    Destroy(appliedItems["needle_d_left"]);
                    appliedItems.Remove("needle_d_left");
                    raycastProto.UpdateArray();
                }
                if (appliedItems.ContainsKey("needle_d_right"))
                {
                    appliedItems["needle_d_right"].transform.parent = null;
                    Destroy(appliedItems["needle_d_right"]);
                    appliedItems.Remove("needle_d_right");
                    raycastProto.UpdateArray();
                }

                // The event uses the tool name "spineboard" as its key, and the tool is deselected
                // and cleared afterwards.
                NewEvent("Spinal Immobilization", selectedObject, true);
                Deselect("spineboard");
                selectedObject = null;
            }

        }
        else if (selectionLocked && objectClicked.name == "ECG Paper")
        {
            // The locked branch repeats the ECG Paper handling from the no-tool branch, but passes
            // the clicked paper object to the monitor window.
            appliedItems["lifepak"].GetComponent<LifePakApplied>().RipPaper();
            if (dropDown.titleText.text != "Patient Monitor")
            {
                ChangeCamera("lifepak");
                dropDown.OpenItemWindow(11, objectClicked);
                // The lock is set again here.
                selectionLocked = true;
            }
        }
    }
}
