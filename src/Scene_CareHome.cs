/*
 * Sets up the care home incident: Awake picks a random activity line and sets the dispatch
 * address. SetPatientPosition chooses between lying on the bed and sitting, and shows or hides the
 * bed and table to match. The chosen posture is kept in the position field. GetPosition and
 * GetRotation read that field to return fixed world coordinates and rotations for the CPAP unit
 * and oxygen cylinder, with a separate CPAP placement while the patient is in the ambulance.
 * SetPatientPosition also hands Physiology the matching camera and gives that camera priority.
 * Until a posture of 1 or 2 is set, placement falls back to zero and identity.
 */
using Cinemachine;
using UnityEngine;

public class Scene_CareHome : MonoBehaviour, IScene
{
        Physiology phys;
        string whatDoing;
        string whatDoingVoice;
        public string dispatchLocation { get; set; }
    public string xStreet1 { get; set; }
    public string xStreet2 { get; set; }

        /// <summary>
        /// Posture last set by SetPatientPosition: 1 is supine on the bed, 2 is sitting. It starts
        /// at 0, which GetPosition and GetRotation treat as unknown.
        /// </summary>
        int position;
        public GameObject bed, table;
        /// <summary>
        /// Two free-look cameras; the one for the current posture gets priority 1 and is assigned
        /// to phys.patientCamera.
        /// </summary>
        public CinemachineFreeLook sittingCamera;
        public CinemachineFreeLook patientCamera;

        void Awake()
        {
                phys = GetComponent<Physiology>();
                // Gives 0 or 1, because the upper bound is excluded.
                if (Random.Range(0, 2) == 1)
                {
                        whatDoing = "I was napping";
                        whatDoingVoice = "I|was|napping";
                }
                else
                {
                        whatDoing = "I was visiting my friends";
                        // Here the voice form splits every word with '|'.
                        whatDoingVoice = "I|was|visiting|my|friends";
                }
                dispatchLocation = "37 SUNNYSIDE CRES";
                xStreet1 = "SOUTH ST";
                xStreet2 = "SOUTH ST";
        }
        public int GetClothing()
        {
                int[] clothes = new int[] { 0, 1, 3, 6, 7, 8, 9 };
                int idx = Random.Range(0, 7);
                return clothes[idx];
        }
        public Vector3 GetPosition(string item)
        {
                if (item == "cpap")
                {
                        // In ambulance
                        if (phys.inAmbulance)
                        {
                                return new Vector3(-0.5170002f, 1.353f, -0.7229996f);
                        }
                        // Outside the ambulance, placements here are fixed world points per
                        // posture, not offsets from the patient's transform.
                        if (position == 1)
                        {
                                return new Vector3(-0.802f, 0.7286f, -1.565f);
                        }
                        else if (position == 2)
                        {
                                return new Vector3(1.762f, 0.046f, -1.467f);
                        }
                        else { Debug.LogError("Unknown position"); }
                }
                else if (item == "oxygen_cylinder")
                {
                        if (position == 1)
                        {
                                return new Vector3(-0.5719f, 0.7513f, -1.5599f);
                        }
                        else if (position == 2)
                        {
                                return new Vector3(1.788f, 0.030f, -1.317f);
                        }
                }
                // Reached for unknown items and for a posture other than 1 or 2. For the CPAP unit
                // that case also logs an error; for the oxygen cylinder it returns the origin
                // silently.
                return Vector3.zero;
        }
        public Quaternion GetRotation(string item)
        {
                if (item == "cpap")
                {
                        // In ambulance
                        if (phys.inAmbulance)
                        {
                                return Quaternion.Euler(0, 90, 0);
                        }
                        if (position == 1)
                        {
                                return Quaternion.Euler(0, 270, 0);
                        }
                        else if (position == 2)
                        {
                                return Quaternion.Euler(0, 140, 0);
                        }
                        else { Debug.LogError("Unknown position"); }
                }
                else if (item == "oxygen_cylinder")
                {
                        if (position == 1)
                        {
                                return Quaternion.Euler(270, 0, 240);
                        }
                        else if (position == 2)
                        {
                                return Quaternion.Euler(270, 0, 110);
                        }
                }
                // Same fallback rule as GetPosition: an unknown posture logs an error only for the
                // CPAP unit.
                return Quaternion.identity;
        }
        /// <summary>
        /// Switches posture and keeps the position field in step, so GetPosition and GetRotation
        /// give usable results only after this has run with 1 or 2. Other values leave everything
        /// unchanged apart from the RelocateItems call.
        /// </summary>
        public void SetPatientPosition(int newPosition)
        {
                if (newPosition == 1)
                {
                        position = 1;
                        // The bed and table are shown only for the supine posture and are hidden
                        // when sitting.
                        bed.SetActive(true);
                        table.SetActive(true);
                        phys.transform.parent.position = new Vector3(-.802f, .715f, -1.047f);
                        phys.transform.parent.eulerAngles = new Vector3(0, 90, 0);
                        phys.appliedItems["lifepak"].transform.position = new Vector3(-.894f, 0.81f, -.24f);
                        phys.appliedItems["lifepak"].transform.eulerAngles = new Vector3(0, 180, 0);
                        phys.anim.Play("Supine");
                        phys.anim.Update(0);
                        phys.position = "supine";
                        phys.canvasButtons["supine"].gameObject.SetActive(false);
                        // phys.patientCamera is set to the camera that becomes live, and the
                        // priority pair makes patientCamera win.
                        phys.patientCamera = patientCamera;
                        sittingCamera.Priority = 0;
                        patientCamera.Priority = 1;
                }
                if (newPosition == 2)
                {
                        position = 2;
                        bed.SetActive(false);
                        table.SetActive(false);
                        phys.transform.parent.position = new Vector3(1.851f, 0.077f, -2.159f);
                        phys.transform.parent.eulerAngles = new Vector3(0, 299.1386f, 359.7769f);
                        phys.appliedItems["lifepak"].transform.position = new Vector3(1.445f, 0.7531f, -2.756f);
                        phys.appliedItems["lifepak"].transform.eulerAngles = new Vector3(0, 341.535f, 0);
                        phys.anim.Play("Sitting Idle");
                        phys.anim.Update(0);
                        phys.position = "sitting";
                        phys.canvasButtons["sitting"].gameObject.SetActive(false);
                        // In the sitting posture, phys gets the sitting camera and patientCamera's
                        // priority drops below it.
                        phys.patientCamera = sittingCamera;
                        patientCamera.Priority = 0;
                        sittingCamera.Priority = 1;

                        // patientCamera is no longer live after the swap, but it is still snapped
                        // to a fixed pose.
                        patientCamera.ForceCameraPosition(new Vector3(0.301f, 0.369f, -0.896f), Quaternion.Euler(0, 0, 0));
                }
                // Called after both the transform and the stored posture have been updated.
                phys.RelocateItems();
        }
        public string VoiceLocation(bool voice)
        {
                // The voice form separates every word with '|'; the plain form uses spaces.
                if (voice) { return "I|am|at|the|home"; }
                else { return "I am at the home"; }
        }
        public string VoiceDoingStart(bool voice)
        {
                if (voice) { return whatDoingVoice; }
                return whatDoing;
        }
}
