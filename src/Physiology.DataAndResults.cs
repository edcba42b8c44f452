/*
 * Holds the patient's shared state for the partial Physiology class and the routines that act on
 * it at runtime and at the end of a run. Stats, applied equipment, medications and the recorded
 * event list live in string-keyed collections that other methods read and fill. appliedItems is
 * the registry that RelocateItems and Tourniquet test by key to decide which equipment to move or
 * which pulses to remove. ChangeCamera picks the active view by Cinemachine priority.
 * FinalizeScenario hands eventList to the scenario script for scoring and then tears the scene
 * down, while the result methods pass straight through to the end-of-scenario screen.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Cinemachine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MHLab.Patch.Core.Client;
using MHLab.Patch.Core.Client.Model;
using MHLab.Patch.Core.Client.Originators.Model;
using MHLab.Patch.Core.Model;
using MHLab.Patch.Core.Utilities;
using MHLab.Patch.Core.Client.Utilities;
using MHLab.Patch.Core.Client.Background;

public partial class Physiology : MonoBehaviour {
    //Patient Variables, intializing patient stats. Will have more later that probaby won't be rewritable like respitory rate and heart rate as well as pumpmedications.
    public Dictionary<string, float> patientData = new Dictionary<string, float>();
    public Dictionary<string, string> lungSounds = new Dictionary<string, string>();
    public Dictionary<string, float> lungVolume = new Dictionary<string, float>();
    /// <summary>
    /// Keeps the Coroutine handle under each key, which is the value StopCoroutine needs to cancel
    /// that routine later.
    /// </summary>
    public Dictionary<string, Coroutine> highlightedParts = new Dictionary<string, Coroutine>();
    public Dictionary<string, Transform> patientParts = new Dictionary<string, Transform>();
    /// <summary>
    /// Keys are item names such as "lifepak", "bpcuff_left", "bag_forearm_left" or
    /// "tourniquet_leg_upper_left". RelocateItems and Tourniquet treat a key being present as that
    /// item being in place on the patient.
    /// </summary>
    public Dictionary<string, GameObject> appliedItems = new Dictionary<string, GameObject>();
    public List<GameObject> preparedMedications = new List<GameObject>();
    public Dictionary<string, float> medicationsIM = new Dictionary<string, float>();
    public Dictionary<string, float> medicationsIV = new Dictionary<string, float>();
    public Dictionary<string, float> pumpMedications = new Dictionary<string, float>();
    public Dictionary<string, ButtonScript> canvasButtons = new Dictionary<string, ButtonScript>();

    private List<float> breathList = new List<float>();

    //All events here, either log events (since classroom session) are also put here for assessment
    public List<RecordedEvent> eventList = new List<RecordedEvent>();
    public List<Drug> drugsList = new List<Drug>();

    /// <summary>
    /// Cinemachine shows the live virtual camera with the highest priority, so the method zeroes
    /// every camera and then raises exactly one to 1. Any newCamera string other than the three
    /// handled leaves every listed camera at 0.
    /// </summary>
    public void ChangeCamera(string newCamera) {
        //I hate this whole camera setup currently, thing is it's about making it effective and if I have time making it not suck
        if (testCamera.Priority == 1) {
            testCamera.Follow = null;
            testCamera.LookAt = null;
        }
        patientCamera.Priority = 0;
        lifepakCamera.Priority = 0;
        stretcherCamera.Priority = 0;
        testCamera.Priority = 0;
        // sittingCamera can be unassigned, so it is only touched when present.
        if (sittingCamera != null) {
            sittingCamera.Priority = 0;
        }

        //currently only used by the holders
        if (newCamera == "patient") {
            // "patient" is mapped to the stretcher view inside the ambulance and to the patient
            // view otherwise.
            if (inAmbulance == true) {
                stretcherCamera.Priority = 1;
            } else {
                patientCamera.Priority = 1;
            }
        } else if (newCamera == "lifepak") {
            lifepakCamera.Priority = 1;
        } else if (newCamera == "stretcher") {
            //only one usage currently in this current one, Can grab it rom the buttons, but some default locations could be handy maybe
            stretcherCamera.Priority = 1;
        }
    }

    //I hate everything I did with this mess
    private void Gag() {
        // Gag only reacts while sedationLevel is below the "fullSedation" stat. That key must
        // already be in patientData, or the indexer throws KeyNotFoundException.
        if (sedationLevel < patientData["fullSedation"]) {
            // The supine wretch only plays when the patient is not rolled. Other positions get no
            // animation, but the sound and the vomit roll below still happen.
            if (position == "supine" && rolled == 0) {
                anim.Play("Supine Wretch");
            } else if (position == "sitting") {
                anim.Play("Sitting Wretch");
            }

            // The integer Random.Range excludes its maximum, so choice is 0 or 1, and gag and
            // wretch each play half the time.
            int choice = Random.Range(0, 2);
            if (choice == 0) {
                aud.PlayOneShot(clip_Gag);
            } else if (choice == 1) {
                aud.PlayOneShot(clip_Wretch);
            }

            // choice is 0 to 9 and only 8 or 9 pass, so Vomit runs on 2 of 10 gags.
            choice = Random.Range(0, 10);
            if (choice > 7) {
                Vomit();
            }
        }
    }

    //Spawns an IV bag and refereces it under its name to the PAtient proxiier variablews
    private GameObject SpawnIVBag(string selectedObject) {
        // Saline and Ringer's share the large bag prefab. Any name not listed here, including
        // typos, falls through to the small bag. Each bag is parented to the overall patient
        // object.
        if (selectedObject == "iv_saline" || selectedObject == "iv_ringers") {
            return Instantiate(iv_large_applied, PatientParts.patientOverall.transform);
        } else if (selectedObject == "iv_saline_100") {
            return Instantiate(iv_100_applied, PatientParts.patientOverall.transform);
        } else if (selectedObject == "iv_d5w_250") {
            return Instantiate(iv_250_applied, PatientParts.patientOverall.transform);
        } else {
            return Instantiate(iv_small_applied, PatientParts.patientOverall.transform);
        }
    }

    //Relcates items from their initial holder positions to the treatment locations
    public void RelocateItems() {
        // The oxygen cylinder is only repositioned outside the ambulance.
        if (!inAmbulance && appliedItems.ContainsKey("oxygen_cylinder")) {
            // Builds an offset point in the patient's local space (0.57 to the side, 0.5 forward)
            // and converts it to world space. Only its x and z are kept, and the height is fixed
            // at 0.063.
            Vector3 rope1 = PatientParts.patient.transform.TransformPoint(PatientParts.patient.transform.localPosition.x + 0.57f, PatientParts.patient.transform.localPosition.y, PatientParts.patient.transform.localPosition.z + 0.5f);
            appliedItems["oxygen_cylinder"].transform.position = new Vector3(rope1.x, 0.063f, rope1.z);
            // The rotation follows this object's parent, turned by fixed Euler angles, so the
            // cylinder lines up with the scene rather than with the patient's pose.
            appliedItems["oxygen_cylinder"].transform.rotation = base.transform.parent.rotation * Quaternion.Euler(90f, 0f, -90);
        }

        if (appliedItems.ContainsKey("bpcuff_left")) {
            //Kind of confusing I'll admit, like the BPCUFF obviously gets treated like a defibrillator, which is what the Physiology script considers it. So hence why it's applied via the handle. Literally everything else goes to the handle script after that even though referenced as the same
            //Gets the BPCuff Script
            GenericScript bp_cuff_Script = appliedItems["bpcuff_left"].GetComponent<GenericScript>();
            bp_cuff_Script.RemoveAttachments();

            //Ropes the BP cuff to the Lifepak, on the left side attached to the top handle above the TV screen
            GameObject ropePointL = Instantiate(ropeBPLine, obiSolver.transform);
            // Both cuff branches require a "lifepak" entry in appliedItems, or the lookup throws.
            // The rope is spawned under the Obi solver. The left and right ropes differ only in
            // the last two Rope arguments.
            ropePointL.GetComponent<RopeScript>().Rope(appliedItems["lifepak"].transform, 0, appliedItems["bpcuff_left"].transform, 0, 0.03f, false, 0.2f);
            bp_cuff_Script.AddAttachment(ropePointL);
        }

        if (appliedItems.ContainsKey("bpcuff_right")) {
            //Does the same as above, but on the right side
            GenericScript bp_cuff_Script = appliedItems["bpcuff_right"].GetComponent<GenericScript>();
            bp_cuff_Script.RemoveAttachments();
            GameObject ropePointR = Instantiate(ropeBPLine, obiSolver.transform);
            ropePointR.GetComponent<RopeScript>().Rope(appliedItems["lifepak"].transform, 0, appliedItems["bpcuff_right"].transform, 0, 0.03f, true, 0);
            bp_cuff_Script.AddAttachment(ropePointR);
        }

        //The simpler treatment options have their own script dedicated to refreshing all items that would be attached to them
        //It probably could have been done in a single script rather than as is, but was easier at the time to throw it in its own script attached to the applied item prefab
        if (appliedItems.ContainsKey("nrb")) {
            // The mask, cannula, nebulizer, BVM and CPAP each reposition themselves through their
            // own component. A prefab missing that component makes GetComponent return null and
            // Refresh throw.
            appliedItems["nrb"].GetComponent<NRBApplied>().Refresh();
        }

        if (appliedItems.ContainsKey("nasal_cannula")) {
            appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().Refresh();
        }

        if (appliedItems.ContainsKey("nebulizer")) {
            appliedItems["nebulizer"].GetComponent<NebulizerApplied>().Refresh();
        }

        if (appliedItems.ContainsKey("bvm")) {
            appliedItems["bvm"].GetComponent<BVMApplied>().Refresh();
        }

        if (appliedItems.ContainsKey("cpap")) {
            appliedItems["cpap"].GetComponent<CPAPApplied>().Refresh();
        }

        if (appliedItems.ContainsKey("bag_xj")) {
            Transform appliedBag = appliedItems["bag_xj"].transform;
            // The neck position is converted into the root's local space, moved 0.3 along the
            // root's x axis and converted back. For example, local x 0.1 becomes -0.2.
            float x = PatientParts.root.transform.InverseTransformPoint(PatientParts.neck.transform.position).x - 0.3f;
            float y = PatientParts.root.transform.InverseTransformPoint(PatientParts.neck.transform.position).y;
            float z = PatientParts.root.transform.InverseTransformPoint(PatientParts.neck.transform.position).z;
            appliedBag.position = PatientParts.root.transform.TransformPoint(new Vector3(x, y, z));
            // The 0.6 lift is added after converting back, so it is straight up in world space
            // whatever the root's rotation.
            appliedBag.position = new Vector3(appliedBag.position.x, appliedBag.position.y + 0.6f, appliedBag.position.z);
            appliedBag.GetComponent<IVBag_Applied>().RefreshBag();
        }

        if (appliedItems.ContainsKey("bag_forearm_left")) {
            Transform appliedBag = appliedItems["bag_forearm_left"].transform;
            // The limb bags instead scale the local x by 1.5, which pushes them outward from the
            // root's centre line on their own side. A forearm at local x 0.4 gives 0.6, and one at
            // -0.4 gives -0.6. A limb at x 0 gets no sideways shift.
            float x = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmL.transform.position).x * 1.5f;
            float y = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmL.transform.position).y;
            float z = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmL.transform.position).z;
            appliedBag.position = PatientParts.root.transform.TransformPoint(new Vector3(x, y, z));
            appliedBag.position = new Vector3(appliedBag.position.x, appliedBag.position.y + 0.6f, appliedBag.position.z);
            // RefreshBag runs only after the bag's final position is set, so it works from the
            // moved transform.
            appliedBag.GetComponent<IVBag_Applied>().RefreshBag();
        }

        if (appliedItems.ContainsKey("bag_forearm_right")) {
            Transform appliedBag = appliedItems["bag_forearm_right"].transform;
            float x = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmR.transform.position).x * 1.5f;
            float y = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmR.transform.position).y;
            float z = PatientParts.root.transform.InverseTransformPoint(PatientParts.forearmR.transform.position).z;
            appliedBag.position = PatientParts.root.transform.TransformPoint(new Vector3(x, y, z));
            appliedBag.position = new Vector3(appliedBag.position.x, appliedBag.position.y + 0.6f, appliedBag.position.z);
            appliedBag.GetComponent<IVBag_Applied>().RefreshBag();
        }

        // The foot bags follow the same scale-and-lift rule, anchored on each foot.
        if (appliedItems.ContainsKey("bag_foot_left")) {
            Transform appliedBag = appliedItems["bag_foot_left"].transform;
            float x = PatientParts.root.transform.InverseTransformPoint(PatientParts.footL.transform.position).x * 1.5f;
            float y = PatientParts.root.transform.InverseTransformPoint(PatientParts.footL.transform.position).y;
            float z = PatientParts.root.transform.InverseTransformPoint(PatientParts.footL.transform.position).z;
            appliedBag.position = PatientParts.root.transform.TransformPoint(new Vector3(x, y, z));
            appliedBag.position = new Vector3(appliedBag.position.x, appliedBag.position.y + 0.6f, appliedBag.position.z);
            appliedBag.GetComponent<IVBag_Applied>().RefreshBag();
        }

        if (appliedItems.ContainsKey("bag_foot_right")) {
            Transform appliedBag = appliedItems["bag_foot_right"].transform;
            float x = PatientParts.root.transform.InverseTransformPoint(PatientParts.footR.transform.position).x * 1.5f;
            float y = PatientParts.root.transform.InverseTransformPoint(PatientParts.footR.transform.position).y;
            float z = PatientParts.root.transform.InverseTransformPoint(PatientParts.footR.transform.position).z;
            appliedBag.position = PatientParts.root.transform.TransformPoint(new Vector3(x, y, z));
            appliedBag.position = new Vector3(appliedBag.position.x, appliedBag.position.y + 0.6f, appliedBag.position.z);
            appliedBag.GetComponent<IVBag_Applied>().RefreshBag();
        }

        // The shoulder bags follow the same rule, anchored on each shoulder.
        if (appliedItems.ContainsKey("bag_shoulder_left")) {
            Transform appliedBag = appliedItems["bag_shoulder_left"].transform;
            float x = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderL.transform.position).x * 1.5f;
            float y = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderL.transform.position).y;
            float z = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderL.transform.position).z;
            appliedBag.position = PatientParts.root.transform.TransformPoint(new Vector3(x, y, z));
            appliedBag.position = new Vector3(appliedBag.position.x, appliedBag.position.y + 0.6f, appliedBag.position.z);
            appliedBag.GetComponent<IVBag_Applied>().RefreshBag();
        }

        if (appliedItems.ContainsKey("bag_shoulder_right")) {
            Transform appliedBag = appliedItems["bag_shoulder_right"].transform;
            float x = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderR.transform.position).x * 1.5f;
            float y = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderR.transform.position).y;
            float z = PatientParts.root.transform.InverseTransformPoint(PatientParts.shoulderR.transform.position).z;
            appliedBag.position = PatientParts.root.transform.TransformPoint(new Vector3(x, y, z));
            appliedBag.position = new Vector3(appliedBag.position.x, appliedBag.position.y + 0.6f, appliedBag.position.z);
            appliedBag.GetComponent<IVBag_Applied>().RefreshBag();
        }

        // The leg bags follow the same rule, anchored on the shin of that side.
        if (appliedItems.ContainsKey("bag_leg_left")) {
            Transform appliedBag = appliedItems["bag_leg_left"].transform;
            float x = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinL.transform.position).x * 1.5f;
            float y = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinL.transform.position).y;
            float z = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinL.transform.position).z;
            appliedBag.position = PatientParts.root.transform.TransformPoint(new Vector3(x, y, z));
            appliedBag.position = new Vector3(appliedBag.position.x, appliedBag.position.y + 0.6f, appliedBag.position.z);
            appliedBag.GetComponent<IVBag_Applied>().RefreshBag();
        }

        if (appliedItems.ContainsKey("bag_leg_right")) {
            Transform appliedBag = appliedItems["bag_leg_right"].transform;
            float x = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinR.transform.position).x * 1.5f;
            float y = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinR.transform.position).y;
            float z = PatientParts.root.transform.InverseTransformPoint(PatientParts.shinR.transform.position).z;
            appliedBag.position = PatientParts.root.transform.TransformPoint(new Vector3(x, y, z));
            appliedBag.position = new Vector3(appliedBag.position.x, appliedBag.position.y + 0.6f, appliedBag.position.z);
            appliedBag.GetComponent<IVBag_Applied>().RefreshBag();
        }
        // UpdateArray is called last, once every item above has been moved.
        raycastProto.UpdateArray();
    }

    public void EndScenario() {
        // Only shows the pop-up by setting its scale to one. The scenario does not end until
        // FinalizeScenario is called.
        endScenarioPopUp.localScale = new Vector3(1, 1, 1);
    }

    public void FinalizeScenario() {
        ambulance.GetComponent<Ambulance>().EndTransport();
        // Selection is locked before the end event is logged and the UI is torn down.
        selectionLocked = true;

        // NewEvent runs before EvaluateScenario receives eventList below.
        NewEvent("Scenario Ended", "ScenarioEnd", false);

        ambulance.GetComponent<Ambulance>().EndTransport();
        // GameObject.Find only returns active objects. If "New UI" is already inactive or missing,
        // this line throws NullReferenceException.
        GameObject.Find("New UI").SetActive(false);
        endScenarioScreen.gameObject.SetActive(true);
        // Evaluation happens while the patient still exists. The objects destroyed below are only
        // removed at the end of the frame.
        scenarioScript.EvaluateScenario(eventList);
        lifepakObject.gameObject.GetComponent<AudioSource>().mute = true;

        // The Obi solver object is found by name, and the ropes created in RelocateItems live
        // under it.
        Destroy(GameObject.Find("Obi Solver"));
        Destroy(PatientParts.patientOverall);
        // Camera.main resolves the camera tagged MainCamera. Once that camera is disabled, the end
        // screen shown above is what remains visible.
        Camera.main.enabled = false;
    }

    /// <summary>
    /// UploadResults, AddResult and CriticalError pass their arguments straight through to
    /// endScenarioScreen without checks.
    /// </summary>
    public void UploadResults() {
        endScenarioScreen.UploadResults();
    }

    public void AddResult(string timeStamp, string message, string comments, string resultColour, RecordedEvent recordedEvent = null) {
        endScenarioScreen.AddResult(timeStamp, message, comments, resultColour, recordedEvent);
    }

    public void CriticalError() {
        endScenarioScreen.CriticalError();
    }

    /// <summary>
    /// Tourniquet only ever clears pulse flags and never sets one back to true. An upper or lower
    /// arm tourniquet removes the wrist pulse on that side. An upper leg tourniquet removes both
    /// the upper leg and foot pulses, while a lower leg one removes only the foot pulse.
    /// </summary>
    public void Tourniquet() {
        if (appliedItems.ContainsKey("tourniquet_arm_upper_left") || appliedItems.ContainsKey("tourniquet_arm_lower_left")) {
            pulsePresent_WristLeft = false;
        }
        if (appliedItems.ContainsKey("tourniquet_arm_upper_right") || appliedItems.ContainsKey("tourniquet_arm_lower_right")) {
            pulsePresent_WristRight = false;
        }

        if (appliedItems.ContainsKey("tourniquet_leg_upper_left")) {
            pulsePresent_LegUpperLeft = false;
            pulsePresent_FootLeft = false;
        }

        if (appliedItems.ContainsKey("tourniquet_leg_upper_right")) {
            pulsePresent_LegUpperRight = false;
            pulsePresent_FootRight = false;
        }

        if (appliedItems.ContainsKey("tourniquet_leg_lower_left")) {
            pulsePresent_FootLeft = false;
        }

        if (appliedItems.ContainsKey("tourniquet_leg_lower_right")) {
            pulsePresent_FootRight = false;
        }
    }
}
