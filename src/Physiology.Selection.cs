/*
 * Routes a tool or action picked in the UI to its setup in a patient simulation. NewSelection
 * hands any previous selection to Deselect, records the new key, and then tests the key against a
 * run of independent string checks. A matching block usually instantiates the tool prefab into
 * activeObject and highlights the body parts or applied devices where the tool can be used.
 * Eligibility comes from the shared appliedItems map, the clothing values intShirt and intPants,
 * position, and animator flags, and conflicts are reported through notification.OpenNotification.
 * Unless a branch returns early, the method ends by activating the canvas button registered under
 * the same key.
 */
using MHLab.Patch.Core.Utilities;
using Obi;
using Shapes;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.EventSystems.EventTrigger;

public partial class Physiology : MonoBehaviour
{
    /// <summary>
    /// Entry point for every selection key. The checks below are separate if statements, not an
    /// else-if chain, so a key runs every block whose test it matches; the keys tested here are
    /// distinct, so one block runs. Five branches return early and skip the final canvasButtons
    /// activation: patient transfer outside the ambulance, the stopwatch, the roll, a bpcuff
    /// blocked by clothing, and a pelvic binder off the supine position.
    /// </summary>
    public void NewSelection(string selection)
    {
        // The old key is passed to Deselect before selectedObject is overwritten, because after
        // the assignment below it can no longer be reached. A null selectedObject means nothing
        // was selected.
        if (selectedObject != null)
        {
            Deselect(selectedObject);
        }

        // The key is stored before the branches run, so a branch that calls
        // Deselect(selectedObject) deselects this same new selection.
        selectedObject = selection;

        // Oral medications share one pattern: highlight the mouth and spawn the medication prefab
        // as the held tool. Lorazepam, activated charcoal, dextrose tablets and nitro spray below
        // follow the same pattern.
        if (selection == "ASA")
        {
            StartHighlightPart("male_mouth");
            activeObject = Instantiate(ASA);
        }
        if (selection == "lorazepam")
        {
            StartHighlightPart("male_mouth");
            activeObject = Instantiate(lorazepam);
        }
        if (selection == "activatedcharcoal")
        {
            StartHighlightPart("male_mouth");
            activeObject = Instantiate(activatedCharcoal);
        }
        if (selection == "dextabs")
        {
            StartHighlightPart("male_mouth");
            activeObject = Instantiate(dexTabs);
        }
        // Both adenosine doses share the IV site highlighting and differ only in which prefab is
        // spawned.
        if (selection == "adenosine6mg" || selection == "adenosine12mg")
        {
            HighlightIVSites(true, true);

            if (selection == "adenosine6mg")
            {
                activeObject = Instantiate(adenosine6mg);
            }
            else if (selection == "adenosine12mg")
            {
                activeObject = Instantiate(adenosine12mg);
            }
        }
        // Each IV push drug calls HighlightIVSites with both flags set and then spawns its own
        // prefab.
        if (selection == "calciumchloride")
        {
            HighlightIVSites(true, true);
            activeObject = Instantiate(calciumChloride);
        }
        if (selection == "epipushdose")
        {
            HighlightIVSites(true, true);
            activeObject = Instantiate(epiIV);
        }
        if (selection == "D50")
        {
            HighlightIVSites(true, true);
            activeObject = Instantiate(dextrose50);
        }
        if (selection == "sodiumbicarb")
        {
            HighlightIVSites(true, true);
            activeObject = Instantiate(sodiumBicarb);
        }
        if (selection == "nitrospray")
        {
            StartHighlightPart("male_mouth");
            activeObject = Instantiate(nitroglycerin);
        }
        // Glucagon is offered at four sites: both shoulders and both upper legs.
        if (selection == "glucagon")
        {
            StartHighlightPart("male_shoulder_left");
            StartHighlightPart("male_shoulder_right");
            StartHighlightPart("male_leg_upper_left");
            StartHighlightPart("male_leg_upper_right");
            activeObject = Instantiate(glucagon);
        }

        // Capnography picks its prefab from the airway already in place. With none of igel, bvm,
        // ett or cric applied, the nose is highlighted and the nasal version is spawned. Each of
        // those four airways instead highlights its own device and sets isActiveCapnography, so
        // the mainstream version is spawned. Exactly one of the two prefabs results. Example: with
        // only bvm applied, the nasal block is skipped, the BVM renderers light up and
        // mainstream_capnography becomes activeObject.
        if (selection == "capnography")
        {
            var isActiveCapnography = false;

            if (!appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("bvm") && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric"))
            {
                StartHighlightPart("male_nose");
                activeObject = Instantiate(nasal_capnography);
            }

            if (appliedItems.ContainsKey("ett"))
            {
                // An endotracheal tube and a surgical airway are both found by the name "ET
                // Tube(Clone)", the name Unity gives an instantiated copy of a prefab.
                StartHighlightPart("ET Tube(Clone)");
                isActiveCapnography = true;
            }

            if (appliedItems.ContainsKey("cric"))
            {
                StartHighlightPart("ET Tube(Clone)");
                isActiveCapnography = true;
            }
            
            if (appliedItems.ContainsKey("bvm"))
            {
                // Each renderer under the applied BVM is renamed BVM1, BVM2 and so on, and its
                // coroutine is stored in highlightedParts under that same string, so each object's
                // name matches its key.
                var bvmSensors = appliedItems["bvm"].GetComponentsInChildren<Renderer>();
                var i = 1;

                foreach (var sensor in bvmSensors)
                {
                    sensor.transform.name = "BVM" + i;
                    // The string form of StartCoroutine passes the renderer as the single argument
                    // of the HighlightPart coroutine.
                    var coroutine = StartCoroutine("HighlightPart", sensor);
                    highlightedParts.Add("BVM" + i, coroutine);
                    i++;
                }

                isActiveCapnography = true;
            }

            if (appliedItems.ContainsKey("igel"))
            {
                StartHighlightPart("iGel Applied(Clone)");
                isActiveCapnography = true;
            }
            
            if (isActiveCapnography)
            {
                activeObject = Instantiate(mainstream_capnography);
            }
        }

        // Outside the ambulance, transfer shows transportPopUp by setting its scale to (1,1,1),
        // then deselects and returns before any canvas button is activated. When inAmbulance is
        // true this block is skipped and the method falls through to the button activation at the
        // end.
        if (selection == "transferpatient" && !inAmbulance)
        {
            transportPopUp.localScale = new Vector3(1, 1, 1);

            Deselect(selectedObject); 
            return;
        }

        // Ending the scenario does not return, so the endscenario canvas button is still activated
        // after EndScenario and Deselect.
        if (selection == "endscenario")
        {
            EndScenario();
            Deselect(selectedObject);
        }

        // The stopwatch is not a held tool: it toggles on its expanded flag, is deselected at once
        // under its fixed key, and returns.
        if (selection == "stopwatch")
        {
            if (stopwatch.expanded)
            {
                stopwatch.Close();
            }
            else
            {
                stopwatch.Expand();
            }
            Deselect("stopwatch");
            return;
        }
        // A roll is refused while either CPR mode is applied or the animator's isSeizing flag is
        // set, and is allowed only in the supine position. Every outcome deselects, and the block
        // returns in all cases.
        if (selection == "rollpatient")
        {
            if (appliedItems.ContainsKey("cpr_continuous") || appliedItems.ContainsKey("cpr_thirtytotwo"))
            {
                notification.OpenNotification("Roll Patient", "This action cannot be performed while CPR is in progress.", "error");
                Deselect(selectedObject);
            }
            else if (anim.GetBool("isSeizing"))
            {
                notification.OpenNotification("Roll Patient", "This action cannot be performed while a patient is actively seizing.", "error");
                Deselect(selectedObject);
            }
            else
            {
                if (position == "supine")
                {
                    // rolled alternates between 0 and 1. From 0, the rollTrigger parameter starts
                    // the roll. From 1, a roll-back state is played from normalized time 0, with
                    // layer -1 letting the animator find the layer that holds that state; the
                    // spinal variant is used when a spineboard is applied.
                    if (rolled == 0)
                    {
                        anim.SetTrigger("rollTrigger");
                        rolled = 1;
                    }
                    else
                    {
                        if (!appliedItems.ContainsKey("spineboard"))
                        {
                            anim.Play("Roll Back", -1, 0f);
                        }
                        else
                        {
                            anim.Play("Spinal Roll Back", -1, 0f);
                        }
                        rolled = 0;
                    }

                    Deselect(selectedObject);
                }
                else
                {
                    notification.OpenNotification("Roll Patient", "This action can only be performed while the patient is in the supine position.", "error");
                    Deselect(selectedObject);
                }
            }
            return;
        }
        // Spine board placement spawns no tool here. In the supine position it highlights the full
        // set of 28 body parts and leaves the selection active so the user can pick a part. In any
        // other position it reports an error and deselects.
        if (selection == "spineboard")
        {
            if (position == "supine")
            {
                StartHighlightPart("male_head");
                StartHighlightPart("male_ear_left");
                StartHighlightPart("male_ear_right");
                StartHighlightPart("male_nose");
                StartHighlightPart("male_mouth");
                StartHighlightPart("male_neck");
                StartHighlightPart("male_chest");
                StartHighlightPart("male_spine");
                StartHighlightPart("male_shoulder_left");
                StartHighlightPart("male_shoulder_right");
                StartHighlightPart("male_arm_upper_left");
                StartHighlightPart("male_arm_upper_right");
                StartHighlightPart("male_arm_lower_left");
                StartHighlightPart("male_arm_lower_right");
                StartHighlightPart("male_wrist_left");
                StartHighlightPart("male_wrist_right");
                StartHighlightPart("male_hand_left");
                StartHighlightPart("male_hand_right");
                StartHighlightPart("male_leg_upper_left");
                StartHighlightPart("male_leg_upper_right");
                StartHighlightPart("male_leg_mid_left");
                StartHighlightPart("male_leg_mid_right");
                StartHighlightPart("male_leg_lower_left");
                StartHighlightPart("male_leg_lower_right");
                StartHighlightPart("male_foot_left");
                StartHighlightPart("male_foot_right");
                StartHighlightPart("male_back");
                StartHighlightPart("male_pelvis");
            }
            else
            {
                notification.OpenNotification("Spine Board", "This action can only be performed while the patient is in the supine position.", "error");
                Deselect(selectedObject);
            }
        }
        // The responsiveness check spawns its prefab and highlights both the chest and the shirt
        // mesh.
        if (selection == "responsiveness")
        {
            activeObject = Instantiate(responsiveness);
            StartHighlightPart("male_chest");
            StartHighlightPart("male_shirt");
        }
        // Palpation, and inspection below, spawn their prefab and offer the same 28 body parts as
        // the spine board.
        if (selection == "palpate")
        {
            activeObject = Instantiate(palpate);
            StartHighlightPart("male_head");
            StartHighlightPart("male_ear_left");
            StartHighlightPart("male_ear_right");
            StartHighlightPart("male_nose");
            StartHighlightPart("male_mouth");
            StartHighlightPart("male_neck");
            StartHighlightPart("male_chest");
            StartHighlightPart("male_spine");
            StartHighlightPart("male_shoulder_left");
            StartHighlightPart("male_shoulder_right");
            StartHighlightPart("male_arm_upper_left");
            StartHighlightPart("male_arm_upper_right");
            StartHighlightPart("male_arm_lower_left");
            StartHighlightPart("male_arm_lower_right");
            StartHighlightPart("male_wrist_left");
            StartHighlightPart("male_wrist_right");
            StartHighlightPart("male_hand_left");
            StartHighlightPart("male_hand_right");
            StartHighlightPart("male_leg_upper_left");
            StartHighlightPart("male_leg_upper_right");
            StartHighlightPart("male_leg_mid_left");
            StartHighlightPart("male_leg_mid_right");
            StartHighlightPart("male_leg_lower_left");
            StartHighlightPart("male_leg_lower_right");
            StartHighlightPart("male_foot_left");
            StartHighlightPart("male_foot_right");
            StartHighlightPart("male_back");
            StartHighlightPart("male_pelvis");
        }
        if (selection == "inspect")
        {
            activeObject = Instantiate(inspect);
            StartHighlightPart("male_head");
            StartHighlightPart("male_ear_left");
            StartHighlightPart("male_ear_right");
            StartHighlightPart("male_nose");
            StartHighlightPart("male_mouth");
            StartHighlightPart("male_neck");
            StartHighlightPart("male_chest");
            StartHighlightPart("male_spine");
            StartHighlightPart("male_shoulder_left");
            StartHighlightPart("male_shoulder_right");
            StartHighlightPart("male_arm_upper_left");
            StartHighlightPart("male_arm_upper_right");
            StartHighlightPart("male_arm_lower_left");
            StartHighlightPart("male_arm_lower_right");
            StartHighlightPart("male_wrist_left");
            StartHighlightPart("male_wrist_right");
            StartHighlightPart("male_hand_left");
            StartHighlightPart("male_hand_right");
            StartHighlightPart("male_leg_upper_left");
            StartHighlightPart("male_leg_upper_right");
            StartHighlightPart("male_leg_mid_left");
            StartHighlightPart("male_leg_mid_right");
            StartHighlightPart("male_leg_lower_left");
            StartHighlightPart("male_leg_lower_right");
            StartHighlightPart("male_foot_left");
            StartHighlightPart("male_foot_right");
            StartHighlightPart("male_back");
            StartHighlightPart("male_pelvis");
        }
        // Pulse checks are offered at the neck, both wrists, both upper legs and both feet.
        if (selection == "pulse")
        {
            activeObject = Instantiate(pulse);
            StartHighlightPart("male_neck");
            StartHighlightPart("male_wrist_left");
            StartHighlightPart("male_wrist_right");
            StartHighlightPart("male_leg_upper_left");
            StartHighlightPart("male_leg_upper_right");
            StartHighlightPart("male_foot_left");
            StartHighlightPart("male_foot_right");
        }
        // CheckShirt runs first so that intShirt is current; -1 is the value this code treats as a
        // bare chest. Only then are auscultation landmarks instantiated under
        // patientParts["Chest"] and registered as stethoscope_landmarks.
        if (selection == "stethoscope")
        {
            CheckShirt();

            if (intShirt == -1)
            {
                var landmarktemp = Instantiate(stethoscope_landmarks, patientParts["Chest"]);
                AddAppliedItem("stethoscope_landmarks", landmarktemp);
            }

            activeObject = Instantiate(stethoscope);

            // The same intShirt test decides whether the new stethoscope receives the landmarks.
            // They are read back from appliedItems under the key just passed to AddAppliedItem;
            // with a shirt on, SetLandmarks is not called.
            if (intShirt == -1)
            {
                //This refers to the Stethoscope script on the prefab stethoscope
                activeObject.GetComponent<Stethoscope>().SetLandmarks(appliedItems["stethoscope_landmarks"]);
            }
        }
        // Vagal maneuvers reuse the pulse prefab but offer only the neck.
        if (selection == "vagal")
        {
            activeObject = Instantiate(pulse);
            StartHighlightPart("male_neck");
        }
        if (selection == "cervical_collar")
        {
            activeObject = Instantiate(cervical_collar);
            StartHighlightPart("male_neck");
        }
        if (selection == "thermometer")
        {
            activeObject = Instantiate(thermometer);
            StartHighlightPart("male_ear_left");
            StartHighlightPart("male_ear_right");
        }
        if (selection == "glucometer")
        {
            activeObject = Instantiate(glucometer);
            StartHighlightPart("male_hand_left");
            StartHighlightPart("male_hand_right");
        }
        if (selection == "pulse_oximeter")
        {
            activeObject = Instantiate(pulse_oximeter);
            StartHighlightPart("male_hand_left");
            StartHighlightPart("male_hand_right");
        }
        // The OPA prefab is spawned in every case, but the mouth is highlighted only when none of
        // opa, igel, cric, ett, nrb, nebulizer or cpap is applied. The blocked case shows no
        // message.
        if (selection == "opa")
        {
            activeObject = Instantiate(opa);

            if (!appliedItems.ContainsKey("opa") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("cpap"))
            {
                StartHighlightPart("male_mouth");
            }
        }
        // NPA works the same way with the nose. Its blockers are another npa, nrb, cpap, nebulizer
        // and bvm.
        if (selection == "npa")
        {
            activeObject = Instantiate(npa);

            if (!appliedItems.ContainsKey("npa") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("cpap") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("bvm"))
            {
                StartHighlightPart("male_nose");
            }
        }
        // Nebulized drugs spawn a nebule prefab tagged with its drug name. With a nebulizer
        // applied, the mask's children at index 2 and 3 are highlighted under the keys Nebulizer1
        // and Nebulizer2. Without one, an error is shown but the nebule is still spawned.
        if (selection == "salbutamol")
        {
            activeObject = Instantiate(nebule);
            activeObject.GetComponent<Nebule>().SetType("Salbutamol");

            if (appliedItems.ContainsKey("nebulizer"))
            {
                var coroutine1 = StartCoroutine("HighlightPart", appliedItems["nebulizer"].transform.GetChild(2).GetComponent<Renderer>());
                highlightedParts.Add("Nebulizer1", coroutine1);
                coroutine1 = StartCoroutine("HighlightPart", appliedItems["nebulizer"].transform.GetChild(3).GetComponent<Renderer>());
                highlightedParts.Add("Nebulizer2", coroutine1);
            }
            else
            {
                notification.OpenNotification("Salbutamol", "To use nebulized medication, a nebulizer mask must first be applied to the patient.", "error");
            }
        }
        // Same flow as salbutamol, with the nebule typed as Albuterol.
        if (selection == "albuterol")
        {
            activeObject = Instantiate(nebule);
            activeObject.GetComponent<Nebule>().SetType("Albuterol");

            if (appliedItems.ContainsKey("nebulizer"))
            {
                var coroutine1 = StartCoroutine("HighlightPart", appliedItems["nebulizer"].transform.GetChild(2).GetComponent<Renderer>());
                highlightedParts.Add("Nebulizer1", coroutine1);
                coroutine1 = StartCoroutine("HighlightPart", appliedItems["nebulizer"].transform.GetChild(3).GetComponent<Renderer>());
                highlightedParts.Add("Nebulizer2", coroutine1);
            }
            else
            {
                notification.OpenNotification("Albuterol", "To use nebulized medication, a nebulizer mask must first be applied to the patient.", "error");
            }
        }
        // Same flow, typed Atrovent; the error title uses the name Ipratropium Bromide.
        if (selection == "atrovent")
        {
            activeObject = Instantiate(nebule);
            activeObject.GetComponent<Nebule>().SetType("Atrovent");

            if (appliedItems.ContainsKey("nebulizer"))
            {
                var coroutine1 = StartCoroutine("HighlightPart", appliedItems["nebulizer"].transform.GetChild(2).GetComponent<Renderer>());
                highlightedParts.Add("Nebulizer1", coroutine1);
                coroutine1 = StartCoroutine("HighlightPart", appliedItems["nebulizer"].transform.GetChild(3).GetComponent<Renderer>());
                highlightedParts.Add("Nebulizer2", coroutine1);
            }
            else
            {
                notification.OpenNotification("Ipratropium Bromide", "To use nebulized medication, a nebulizer mask must first be applied to the patient.", "error");
            }
        }
        // The nose is highlighted when none of six blockers is applied. Otherwise a single message
        // names the first blocker found, in the order npa, bvm, nrb, cpap, nebulizer, cric.
        // Example: with both npa and nrb applied, only the nasal airway message appears.
        if (selection == "nasal_cannula")
        {
            activeObject = Instantiate(nasal_cannula);

            if (!appliedItems.ContainsKey("npa") && !appliedItems.ContainsKey("bvm") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("cpap") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("cric"))
            {
                StartHighlightPart("male_nose");
            }
            else
            {
                if (appliedItems.ContainsKey("npa"))
                {
                    notification.OpenNotification("Nasal Cannula", "This item cannot be applied while a nasal airway is applied.", "error");
                }
                else if (appliedItems.ContainsKey("bvm"))
                {
                    notification.OpenNotification("Nasal Cannula", "This item cannot be applied while the manual resuscitator is applied.", "error");
                }
                else if (appliedItems.ContainsKey("nrb"))
                {
                    notification.OpenNotification("Nasal Cannula", "This item cannot be applied while a non-rebreather mask is applied.", "error");
                }
                else if (appliedItems.ContainsKey("cpap"))
                {
                    notification.OpenNotification("Nasal Cannula", "This item cannot be applied while CPAP is applied.", "error");
                }
                else if (appliedItems.ContainsKey("nebulizer"))
                {
                    notification.OpenNotification("Nasal Cannula", "This item cannot be applied while a nebulizer is applied.", "error");
                }
                else if (appliedItems.ContainsKey("cric"))
                {
                    notification.OpenNotification("Nasal Cannula", "This item cannot be applied while a surgical airway is applied.", "error");
                }
            }
        }
        // The iGel uses the same mouth gating as the OPA: the prefab is always spawned, and the
        // highlight depends on the same blocker list.
        if (selection == "igel")
        {
            activeObject = Instantiate(igel);

            if (!appliedItems.ContainsKey("opa") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("cpap"))
            {
                StartHighlightPart("male_mouth");
            }
        }
        // Both 3-lead and 12-lead refresh intShirt, spawn the shared electrode prefab, and
        // highlight the chest only when intShirt is -1.
        if (selection == "3lead")
        {
            CheckShirt();
            activeObject = Instantiate(electrode);

            if (intShirt == -1)
            {
                StartHighlightPart("male_chest");
            }
        }
        if (selection == "12lead")
        {
            CheckShirt();
            activeObject = Instantiate(electrode);
            if (intShirt == -1)
            {
                StartHighlightPart("male_chest");
            }
        }
        // Defib pads follow the electrode pattern, with their own prefab and the chest highlighted
        // only when intShirt is -1.
        if (selection == "defibpads")
        {
            CheckShirt();
            activeObject = Instantiate(defibPads);
            if (intShirt == -1)
            {
                StartHighlightPart("male_chest");
            }
        }
        // A decompression landmark set is instantiated under the chest, registered as
        // decompression_landmarks, and passed to SynchronizeBreathing. Each of its first four
        // children is then switched on when its site is free. Children left out are not switched
        // off; they stay in whatever state the prefab gives them.
        if (selection == "needle_d")
        {
            CheckShirt();

            activeObject = Instantiate(needle_d);

            var landmarkTemp = Instantiate(decompression_landmarks, patientParts["Chest"]);
            AddAppliedItem("decompression_landmarks", landmarkTemp);
            SynchronizeBreathing(landmarkTemp);

            // Children 0 and 1 are also held back by an applied spineboard, and child 1 by
            // defibpads as well. Children 2 and 3 depend only on their own needle_d key. Example:
            // with a spineboard applied and no needles placed, only children 2 and 3 are activated
            // here.
            if (!appliedItems.ContainsKey("needle_d_left") && !appliedItems.ContainsKey("spineboard"))
            {
                landmarkTemp.transform.GetChild(0).gameObject.SetActive(true);
            }

            if (!appliedItems.ContainsKey("needle_d_right") && !appliedItems.ContainsKey("spineboard") && !appliedItems.ContainsKey("defibpads"))
            {
                landmarkTemp.transform.GetChild(1).gameObject.SetActive(true);
            }

            if (!appliedItems.ContainsKey("needle_d_lower_left"))
            {
                landmarkTemp.transform.GetChild(2).gameObject.SetActive(true);
            }

            if (!appliedItems.ContainsKey("needle_d_lower_right"))
            {
                landmarkTemp.transform.GetChild(3).gameObject.SetActive(true);
            }
        }
        // Both shears keys spawn the same prefab and highlight each garment whose value is not -1,
        // meaning it is still worn. The current intShirt, intPants and intShoes are used without
        // calling CheckShirt.
        if (selection == "traumashears" || selection == "traumashears2")
        {
            activeObject = Instantiate(traumashears);

            if (intShirt != -1)
            {
                StartHighlightPart("male_shirt");
            }

            if (intPants != -1)
            {
                StartHighlightPart("male_pants");
            }

            if (intShoes != -1)
            {
                StartHighlightPart("male_shoes");
            }
        }
        // The bandage spawns its prefab with no highlight.
        if (selection == "bandage")
        {
            activeObject = Instantiate(bandage);
        }
        // The laryngoscope uses the same mouth gating and blocker list as the OPA.
        if (selection == "laryngoscope")
        {
            activeObject = Instantiate(laryngoscope);

            if (!appliedItems.ContainsKey("opa") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("cpap"))
            {
                StartHighlightPart("male_mouth");
            }
        }

        // The scalpel prefab is spawned in every case. The neck is highlighted only when no
        // conflict exists; otherwise the first conflict is reported, in the order igel, ett, nrb,
        // nebulizer, cpap.
        if (selection == "scalpel")
        {
            activeObject = Instantiate(scalpel);

            if (appliedItems.ContainsKey("igel"))
            {
                notification.OpenNotification("Surgical Airway", "This action cannot be applied while a Supgraglottic Airway is applied.", "error");
            }
            else if (appliedItems.ContainsKey("ett"))
            {
                notification.OpenNotification("Surgical Airway", "This action cannot be applied while an Endotracheal Tube is applied.", "error");
            }
            else if (appliedItems.ContainsKey("nrb"))
            {
                notification.OpenNotification("Surgical Airway", "This action cannot be applied while a Non-Rebreather Mask is applied.", "error");
            }
            else if (appliedItems.ContainsKey("nebulizer"))
            {
                notification.OpenNotification("Surgical Airway", "This action cannot be applied while a Nebulizer Mask is applied.", "error");
            }
            else if (appliedItems.ContainsKey("cpap"))
            {
                notification.OpenNotification("Surgical Airway", "This action cannot be applied while CPAP is applied.", "error");
            }
            else
            {
                StartHighlightPart("male_neck");
            }
        }

        // Magill forceps highlight the mouth under the same gating as the OPA.
        if (selection == "magill")
        {
            activeObject = Instantiate(magill);

            if (!appliedItems.ContainsKey("opa") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("cpap"))
            {
                StartHighlightPart("male_mouth");
            }
        }

        // Deep suction needs an ett or cric. It highlights the tube and, when capnography is
        // applied, also the mainstream sensor clone on it.
        if (selection == "deepsuction")
        {
            activeObject = Instantiate(deepsuction);

            if (appliedItems.ContainsKey("ett") || appliedItems.ContainsKey("cric"))
            {
                StartHighlightPart("ET Tube(Clone)");
                if (appliedItems.ContainsKey("capnography"))
                {
                    StartHighlightPart("Mainstream Capnography Applied(Clone)");
                }
            }
            else
            {
                notification.OpenNotification("Deep Suctioning", "This action can only be performed while the patient is intubated.", "error");
            }
        }

        // For the Yankauer, the mouth highlight is blocked by igel, ett, nrb, nebulizer or cpap;
        // opa and cric are not in this list.
        if (selection == "yaunkauer")
        {
            activeObject = Instantiate(yaunkauer);

            if (!appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("cpap"))
            {
                StartHighlightPart("male_mouth");
            }
        }

        // The cuff prefab is spawned before the clothing test. intShirt values -1, 0 and 1 pass.
        // Any other value shows the shirt message and returns before the upper arms are
        // highlighted or the canvas button is activated. Example: intShirt 2 gives the message and
        // returns.
        if (selection == "bpcuff")
        {
            activeObject = Instantiate(bpcuff);

            if (intShirt != -1 && intShirt != 1 && intShirt != 0)
            {
                notification.OpenNotification("Clothing", "This action cannot be performed while the patient is wearing a shirt.", "error");
                return;
            }

            // Each upper arm is shared by the cuff and the upper-arm tourniquet, so either one
            // applied on a side removes that side from the highlights.
            if (!appliedItems.ContainsKey("bpcuff_left") && !appliedItems.ContainsKey("tourniquet_arm_upper_left"))
            {
                StartHighlightPart("male_arm_upper_left");
            }

            if (!appliedItems.ContainsKey("bpcuff_right") && !appliedItems.ContainsKey("tourniquet_arm_upper_right"))
            {
                StartHighlightPart("male_arm_upper_right");
            }
        }

        // A tourniquet needs the shirt or the pants at -1. The limb highlights are not filtered by
        // garment: with intShirt at -1 and the pants still on, the leg sites are still offered.
        // When neither is -1, an error is shown and the tourniquet is deselected without being
        // spawned.
        if (selection == "tourniquet")
        {
            if (intShirt == -1 || intPants == -1)
            {
                activeObject = Instantiate(tourniquet);

                if (!appliedItems.ContainsKey("bpcuff_left") && !appliedItems.ContainsKey("tourniquet_arm_upper_left"))
                {
                    StartHighlightPart("male_arm_upper_left");
                }

                if (!appliedItems.ContainsKey("bpcuff_right") && !appliedItems.ContainsKey("tourniquet_arm_upper_right"))
                {
                    StartHighlightPart("male_arm_upper_right");
                }

                if (!appliedItems.ContainsKey("tourniquet_arm_lower_left"))
                {
                    StartHighlightPart("male_arm_lower_left");
                }

                if (!appliedItems.ContainsKey("tourniquet_arm_lower_right"))
                {
                    StartHighlightPart("male_arm_lower_right");
                }

                if (!appliedItems.ContainsKey("tourniquet_leg_upper_left"))
                {
                    StartHighlightPart("male_leg_upper_left");
                }

                if (!appliedItems.ContainsKey("tourniquet_leg_upper_right"))
                {
                    StartHighlightPart("male_leg_upper_right");
                }

                if (!appliedItems.ContainsKey("tourniquet_leg_lower_left"))
                {
                    StartHighlightPart("male_leg_lower_left");
                }

                if (!appliedItems.ContainsKey("tourniquet_leg_lower_right"))
                {
                    StartHighlightPart("male_leg_lower_right");
                }
            }
            else
            {
                notification.OpenNotification("Clothing", "There are no available locations to use this item.  Remove patient clothing to expose tourniquet application sites.", "error");

                Deselect(selectedObject);
            }
        }

        // The mouth is highlighted when none of ett, cric, igel, nrb, nebulizer or nasal_cannula
        // is applied. Otherwise the first of ett, cric, igel, nebulizer, nasal_cannula is
        // reported. An nrb that is already applied blocks the highlight but has no message branch,
        // so nothing is shown.
        if (selection == "nrb")
        {
            activeObject = Instantiate(nrb);

            if (!appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("nasal_cannula"))
            {
                StartHighlightPart("male_mouth");
            }
            else
            {
                if (appliedItems.ContainsKey("ett"))
                {
                    notification.OpenNotification("Non-Rebreather Mask", "This item cannot be applied while an endotracheal tube is applied.", "error");
                }
                else if (appliedItems.ContainsKey("cric"))
                {
                    notification.OpenNotification("Non-Rebreather Mask", "This item cannot be applied while a surgical airway is applied.", "error");
                }
                else if (appliedItems.ContainsKey("igel"))
                {
                    notification.OpenNotification("Non-Rebreather Mask", "This item cannot be applied while a supraglottic airway is applied.", "error");
                }
                else if (appliedItems.ContainsKey("nebulizer"))
                {
                    notification.OpenNotification("Non-Rebreather Mask", "This item cannot be applied while a nebulizer is applied.", "error");
                }
                else if (appliedItems.ContainsKey("nasal_cannula"))
                {
                    notification.OpenNotification("Non-Rebreather Mask", "This item cannot be applied while a nasal cannula is applied.", "error");
                }
            }
        }

        // The nebulizer mask uses the same blocker list as the NRB, but only the nasal cannula
        // conflict produces a message.
        if (selection == "nebulizer")
        {
            activeObject = Instantiate(nebulizer);

            if (!appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("nasal_cannula"))
            {
                StartHighlightPart("male_mouth");
            }
            else
            {
                if (appliedItems.ContainsKey("nasal_cannula"))
                {
                    notification.OpenNotification("Nebulizer Mask", "This item cannot be applied while a nasal cannula is applied.", "error");
                }
            }
        }

        // CPAP adds opa and npa to that blocker list, and again only a nasal cannula produces a
        // message.
        if (selection == "cpap")
        {
            activeObject = Instantiate(cpap);

            if (!appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("opa") && !appliedItems.ContainsKey("npa") && !appliedItems.ContainsKey("nasal_cannula"))
            {
                StartHighlightPart("male_mouth");
            }
            else
            {
                if (appliedItems.ContainsKey("nasal_cannula"))
                {
                    notification.OpenNotification("CPAP", "This item cannot be applied while a nasal cannula is applied.", "error");
                }
            }
        }

        // In the supine position, both CPR modes spawn cprHands and highlight the shirt and chest.
        // Off supine they show an error and the selection stays active.
        if (selection == "cpr_thirtytotwo")
        {
            if (position == "supine")
            {
                activeObject = Instantiate(cprHands);
                StartHighlightPart("male_shirt");
                StartHighlightPart("male_chest");
            }
            else
            {
                notification.OpenNotification("CPR", "This action can only be performed while the patient is in the supine position.", "error");
            }
        }

        // Continuous CPR follows the 30:2 flow exactly.
        if (selection == "cpr_continuous")
        {
            if (position == "supine")
            {
                activeObject = Instantiate(cprHands);
                StartHighlightPart("male_shirt");
                StartHighlightPart("male_chest");
            }
            else
            {
                notification.OpenNotification("CPR", "This action can only be performed while the patient is in the supine position.", "error");
            }
        }

        // The pants message does not stop the action. Only the supine test deselects and returns.
        // Example: supine with pants on shows the clothing message, then the binder is spawned and
        // both upper legs are highlighted.
        if (selection == "pelvicbinder")
        {
            if (intPants != -1)
            {
                notification.OpenNotification("Clothing", "This action cannot be performed while the patient is wearing pants.", "error");
            }
            if (position != "supine")
            {
                notification.OpenNotification("Pelvic Binder", "This action can only be performed while the patient is in the supine position.", "error");
                Deselect(selectedObject);
                return;
            }

            activeObject = Instantiate(pelvicbinder);
            StartHighlightPart("male_leg_upper_left");
            StartHighlightPart("male_leg_upper_right");
        }

        // The BVM starts in mouth mode when no advanced airway or mask is applied. Each advanced
        // airway branch highlights its device, destroys the first grandchild of the spawned BVM
        // (child 0 of child 0), and switches the mode. The SetMode calls run in order, so the last
        // matching branch decides the mode. Example: with ett only, the mouth block is skipped and
        // the mode ends as "ett".
        if (selection == "bvm")
        {
            activeObject = Instantiate(bvm);
            if (!appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("nrb") && !appliedItems.ContainsKey("nebulizer") && !appliedItems.ContainsKey("nasal_cannula"))
            {
                StartHighlightPart("male_mouth");
                activeObject.GetComponent<BVM>().SetMode("mouth");
            }

            if (appliedItems.ContainsKey("ett"))
            {
                StartHighlightPart("ET Tube(Clone)");
                Destroy(activeObject.transform.GetChild(0).GetChild(0).gameObject);
                activeObject.GetComponent<BVM>().SetMode("ett");
                if (appliedItems.ContainsKey("capnography"))
                {
                    StartHighlightPart("Mainstream Capnography Applied(Clone)");
                }
            }

            if (appliedItems.ContainsKey("cric"))
            {
                StartHighlightPart("ET Tube(Clone)");
                Destroy(activeObject.transform.GetChild(0).GetChild(0).gameObject);
                activeObject.GetComponent<BVM>().SetMode("ett");
                if (appliedItems.ContainsKey("capnography"))
                {
                    StartHighlightPart("Mainstream Capnography Applied(Clone)");
                }
            }

            if (appliedItems.ContainsKey("igel"))
            {
                StartHighlightPart("iGel Applied(Clone)");
                Destroy(activeObject.transform.GetChild(0).GetChild(0).gameObject);
                activeObject.GetComponent<BVM>().SetMode("igel");
                if (appliedItems.ContainsKey("capnography"))
                {
                    StartHighlightPart("Mainstream Capnography Applied(Clone)");
                }
            }

            // With an OPA applied, the OPA clone is highlighted and the mode set to mouth. The
            // else-if means the nasal cannula message appears only when no OPA is applied.
            if (appliedItems.ContainsKey("opa"))
            {
                StartHighlightPart("OPA Applied(Clone)");
                activeObject.GetComponent<BVM>().SetMode("mouth");
            }
            else if (appliedItems.ContainsKey("nasal_cannula"))
            {
                notification.OpenNotification("Manual Resuscitator", "This item cannot be applied while a nasal cannula is applied.", "error");
            }
        }

        // The IO drill offers four sites, and each is dropped once its io_ key is in appliedItems.
        if (selection == "io_drill")
        {
            activeObject = Instantiate(io_drill);

            if (!appliedItems.ContainsKey("io_shoulder_left"))
            {
                StartHighlightPart("male_shoulder_left");
            }

            if (!appliedItems.ContainsKey("io_shoulder_right"))
            {
                StartHighlightPart("male_shoulder_right");
            }

            if (!appliedItems.ContainsKey("io_leg_left"))
            {
                StartHighlightPart("male_leg_lower_left");
            }

            if (!appliedItems.ContainsKey("io_leg_right"))
            {
                StartHighlightPart("male_leg_lower_right");
            }
        }

        // The IV pump spawns no tool; it scans appliedItems for keys containing iv_ or io_.
        // Substring(3, ...) removes the first three characters, so "iv_forearm_left" gives
        // "forearm_left", which is then checked against "bag_forearm_left" and
        // "pump_forearm_left". Each qualifying site adds to count and has each of its renderers
        // highlighted under the key plus an index, for example "iv_forearm_left1".
        if (selection == "iv_pump")
        {
            var count = 0;

            foreach (var key in appliedItems.Keys)
            {
                if (key.Contains("iv_"))
                {
                    // A site qualifies when it has no bag and no pump attached and the last child
                    // of its parent does not have "Path" in its name.
                    if (!appliedItems.ContainsKey("bag_" + key.Substring(3, key.Length - 3)) && !appliedItems.ContainsKey("pump_" + key.Substring(3, key.Length - 3)) && !appliedItems[key].transform.parent.GetChild(appliedItems[key].transform.parent.childCount - 1).name.Contains("Path"))
                    {
                        count++;

                        var ivRender = appliedItems[key].GetComponentsInChildren<Renderer>();
                        var i = 1;

                        foreach (var part in ivRender)
                        {
                            var coroutine = StartCoroutine("HighlightPart", part);
                            highlightedParts.Add(key + i, coroutine);
                            i++;
                        }
                    }
                }

                if (key.Contains("io_"))
                {
                    if (!appliedItems.ContainsKey("bag_" + key.Substring(3, key.Length - 3)) && !appliedItems.ContainsKey("pump_" + key.Substring(3, key.Length - 3)) && !appliedItems[key].transform.parent.GetChild(appliedItems[key].transform.parent.childCount - 1).name.Contains("Path"))
                    {
                        count++;

                        var ioRender = appliedItems[key].GetComponentsInChildren<Renderer>();
                        var i = 1;

                        foreach (var part in ioRender)
                        {
                            var coroutine = StartCoroutine("HighlightPart", part);
                            highlightedParts.Add(key + i, coroutine);
                            i++;
                        }
                    }
                }
            }

            // With no qualifying site an error is shown; otherwise a prompt to pick a site is
            // opened, passing 0f as an extra argument.
            if (count == 0)
            {
                notification.OpenNotification("IV Pump", "There are no available IV or IO sites.  To use the IV Pump, establish an available saline lock or IO site.", "error");
            }
            else
            {
                notification.OpenNotification("IV Pump", "To use the IV Pump, select an available IV or IO site.", "notification", 0f);
            }
        }

        // The catheter offers five IV sites, and each is dropped once its iv_ key exists. The key
        // iv_xj corresponds to the neck.
        if (selection == "iv_cathlon")
        {
            activeObject = Instantiate(iv_cathlon);

            if (!appliedItems.ContainsKey("iv_forearm_left"))
            {
                StartHighlightPart("male_arm_lower_left");
            }

            if (!appliedItems.ContainsKey("iv_forearm_right"))
            {
                StartHighlightPart("male_arm_lower_right");
            }

            if (!appliedItems.ContainsKey("iv_foot_left"))
            {
                StartHighlightPart("male_foot_left");
            }

            if (!appliedItems.ContainsKey("iv_foot_right"))
            {
                StartHighlightPart("male_foot_right");
            }

            if (!appliedItems.ContainsKey("iv_xj"))
            {
                StartHighlightPart("male_neck");
            }
        }

        // The bag prefab depends on the product: saline and ringers use iv_large, d5w and dopamine
        // use iv_small, and saline_100 and d5w_250 use their own prefabs. SetType receives the
        // selection key unchanged.
        if (selection == "iv_saline" || selection == "iv_ringers" || selection == "iv_d5w" || selection == "iv_dopamine" || selection == "iv_saline_100" || selection == "iv_d5w_250")//Establish IV Bag
        {
            if (selection == "iv_saline")
            {
                activeObject = Instantiate(iv_large);
                activeObject.GetComponent<IVBag>().SetType("iv_saline");
            }

            if (selection == "iv_ringers")
            {
                activeObject = Instantiate(iv_large);
                activeObject.GetComponent<IVBag>().SetType("iv_ringers");
            }

            if (selection == "iv_d5w")
            {
                activeObject = Instantiate(iv_small);
                activeObject.GetComponent<IVBag>().SetType("iv_d5w");
            }

            if (selection == "iv_dopamine")
            {
                activeObject = Instantiate(iv_small);
                activeObject.GetComponent<IVBag>().SetType("iv_dopamine");
            }

            if (selection == "iv_saline_100")
            {
                activeObject = Instantiate(iv_100);
                activeObject.GetComponent<IVBag>().SetType("iv_saline_100");
            }

            if (selection == "iv_d5w_250")
            {
                activeObject = Instantiate(iv_250);
                activeObject.GetComponent<IVBag>().SetType("iv_d5w_250");
            }

            // ivpumpLocation stays empty when no pump is applied. Otherwise it holds the site
            // suffix the pump occupies, and that site is left out of the bag targets below.
            string ivpumpLocation = "";
            if (appliedItems.ContainsKey("pump"))
            {//if an iv pump is applied
                ivpumpLocation = appliedItems["pump"].GetComponent<IVPump>().pumpLocation;
            }

            var count = 0;

            foreach (var key in appliedItems.Keys)
            {
                if (key.Contains("iv_"))
                {
                    // Unlike the pump scan, a site whose parent's last child contains "Path" still
                    // adds to count here; it is just not highlighted.
                    if (!appliedItems.ContainsKey("bag_" + key.Substring(3, key.Length - 3)) && ivpumpLocation != key.Substring(3, key.Length - 3))
                    {
                        count++;

                        if (!appliedItems[key].transform.parent.GetChild(appliedItems[key].transform.parent.childCount - 1).name.Contains("Path"))
                        {
                            var ivRender = appliedItems[key].GetComponentsInChildren<Renderer>();
                            var i = 1;

                            foreach (var part in ivRender)
                            {
                                var coroutine = StartCoroutine("HighlightPart", part);
                                highlightedParts.Add(key + i, coroutine);
                                i++;
                            }
                        }
                    }
                }
                // IO sites get the same suffix tests and the same Path-gated highlighting as IV
                // sites.
                if (key.Contains("io_"))
                {
                    if (!appliedItems.ContainsKey("bag_" + key.Substring(3, key.Length - 3)) && ivpumpLocation != key.Substring(3, key.Length - 3))
                    {
                        count++;

                        if (!appliedItems[key].transform.parent.GetChild(appliedItems[key].transform.parent.childCount - 1).name.Contains("Path"))
                        {
                            var ioRender = appliedItems[key].GetComponentsInChildren<Renderer>();
                            var i = 1;

                            foreach (var part in ioRender)
                            {
                                var coroutine = StartCoroutine("HighlightPart", part);
                                highlightedParts.Add(key + i, coroutine);
                                i++;
                            }
                        }
                    }
                }
                // Any key containing "pump", the pump entry included, is counted and highlighted
                // while no bag_pump entry exists, so a bag can be hung on the pump.
                if (key.Contains("pump") && !appliedItems.ContainsKey("bag_pump"))
                {
                    count++;

                    var render = appliedItems[key].GetComponentsInChildren<Renderer>();
                    var i = 1;

                    foreach (var part in render)
                    {
                        var coroutine = StartCoroutine("HighlightPart", part);
                        highlightedParts.Add(key + i, coroutine);
                        i++;
                    }
                }
            }

            // Only the empty case gets a message; when targets exist, no prompt is opened.
            if (count == 0)
            {
                notification.OpenNotification("IV/IO Sites", "There are no available IV or IO sites.  To infuse IV fluid, establish an available saline lock or IO site.", "error");
            }
        }

        // Opens item window 10 for this object and disables every UI button on the applied
        // lifepak, which means a lifepak entry must already be in appliedItems. The current
        // medication and syringe held by MedAdminWindow are then reactivated when they are set.
        if (selection == "medicationmanager")
        {
            dropDown.OpenItemWindow(10, this.gameObject);

            var monitor = appliedItems["lifepak"].transform.GetComponentsInChildren<UnityEngine.UI.Button>();

            foreach (var item in monitor)
            {
                item.interactable = false;
            }
            MedAdminWindow medWindow = canvas.GetComponentInChildren<MedAdminWindow>();
            if (medWindow.currentMed != null)
            {
                medWindow.currentMed.SetActive(true);
            }
            if (medWindow.currentSyringe != null)
            {
                medWindow.currentSyringe.SetActive(true);
            }
            // The scene camera is switched off through Camera.main before medicationCamera takes
            // the MainCamera tag and is activated. Later Camera.main lookups can then find the
            // medication camera, and the optional proFlareCamera is turned off along with the
            // scene camera.
            Camera.main.gameObject.SetActive(false);

            if (proFlareCamera != null)
            {
                proFlareCamera.SetActive(false);
            }
            medicationCamera.tag = "MainCamera";

            medicationCamera.SetActive(true);

            // The manager is deselected under its fixed key but does not return, so its canvas
            // button is still activated below.
            Deselect("medicationmanager");
        }

        // Position changes start the FadeIn coroutine on blackScreen with the target position
        // label, then deselect.
        if (selection == "supine")
        {
            StartCoroutine(FadeIn(blackScreen, "Supine", true));

            Deselect(selectedObject);
        }
        // The sitting position starts the same FadeIn coroutine with the Sitting label, then
        // deselects.
        if (selection == "sitting")
        {
            StartCoroutine(FadeIn(blackScreen, "Sitting", true));

            Deselect(selectedObject);
        }

        // Activates the button registered under the selection key. Every branch without an early
        // return reaches this line, including branches that only showed an error.
        canvasButtons[selection].Activate();
    }
}
