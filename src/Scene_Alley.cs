/*
 * Sets up the alley incident on the same GameObject as a Physiology component. Awake picks one of
 * two activity lines at random and sets the dispatch address and cross streets. The IScene methods
 * then serve the rest of the program: GetPosition and GetRotation place the CPAP unit and oxygen
 * cylinder, and SetPatientPosition moves the patient, an applied item, the pose and the cameras
 * for one of two postures. Awake must run first, since phys and the activity strings are set
 * there.
 */
using Cinemachine;
using UnityEngine;

public class Scene_Alley : MonoBehaviour, IScene
{
        /// <summary>
        /// Physiology on this same GameObject, fetched in Awake; GetPosition, GetRotation and
        /// SetPatientPosition all read or change it.
        /// </summary>
        Physiology phys;
        public string dispatchLocation { get; set; }
    public string xStreet1 { get; set; }
    public string xStreet2 { get; set; }
    /// <summary>
    /// Activity line in two forms: whatDoing is plain text, and whatDoingVoice separates chunks
    /// with '|', keeping phrases such as "hanging out" as one chunk.
    /// </summary>
    string whatDoing;
    string whatDoingVoice;
    public CinemachineFreeLook patientCamera;
    public CinemachineVirtualCamera startingCamera;

        void Awake()
        {
                phys = GetComponent<Physiology>();
                // Random.Range with int bounds excludes the maximum, so this yields 0 or 1 and
                // each activity is picked about half the time.
                if (Random.Range(0, 2) == 1)
                {
                        whatDoing = "I was hanging out";
                        whatDoingVoice = "I|was|hanging out";
                }
                else
                {
                        whatDoing = "I was walking home";
                        whatDoingVoice = "I|was|walking home";
                }
                dispatchLocation = "23 EAST AVE";
                xStreet1 = "CENTRAL ST";
                xStreet2 = "MAPLE ST";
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
                        // Shifts the patient's local position 0.686 along x and converts that
                        // point to world space through the patient's transform. Only x and z are
                        // kept, and the height is fixed at 0.0375.
                        Vector3 pos =
                            PatientParts.patient.transform.TransformPoint(PatientParts.patient.transform.localPosition.x + .686f, PatientParts.patient.transform.localPosition.y, PatientParts.patient.transform.localPosition.z);
                        return new Vector3(pos.x, .0375f, pos.z);
                }
                else if (item == "oxygen_cylinder")
                {
                        Vector3 pos =
                            PatientParts.patient.transform.TransformPoint(PatientParts.patient.transform.localPosition.x + .570f, PatientParts.patient.transform.localPosition.y, PatientParts.patient.transform.localPosition.z + .5f);
                        return new Vector3(pos.x, 0.063f, pos.z);
                }
                // Any other item name gets the origin; GetRotation falls back to identity the same
                // way.
                return Vector3.zero;
        }
        public Quaternion GetRotation(string item)
        {
                if (item == "cpap")
                {
                        // In ambulance
                        if (phys.inAmbulance)
                        {
                                return Quaternion.Euler(0, 270f, 0);
                        }
                        // Composes the parent's world rotation with a 180-degree yaw in the
                        // parent's frame, so the unit faces opposite the parent's forward
                        // direction.
                        return transform.parent.rotation * Quaternion.Euler(new Vector3(0, 180f, 0));
                }
                else if (item == "oxygen_cylinder")
                {
                        return transform.parent.rotation * Quaternion.Euler(90, 0, -90);
                }
                return Quaternion.identity;
        }
        public int GetClothing()
        {
                // Seven clothing indices; Random.Range(0, 7) returns 0 to 6, so each is equally
                // likely. For example, idx 3 gives clothing 6.
                int[] clothes = new int[] { 0, 1, 3, 6, 7, 8, 9 };
                int idx = Random.Range(0, 7);
                return clothes[idx];
        }
        public void SetPatientPosition(int position)
        {
                // Only 1 and 2 are handled; any other value changes nothing but still reaches
                // RelocateItems.
                if (position == 1)
                {
                        phys.transform.parent.position = new Vector3(0, 0f, 61);
                        // Rotate turns relative to the current heading, unlike the absolute
                        // eulerAngles assignment in branch 2, so each call with 1 adds another -51
                        // degrees.
                        phys.transform.parent.Rotate(new Vector3(0, -51, 0));
                        phys.appliedItems["lifepak"].transform.position = new Vector3(-.05232039f, 0, 59.93822f);
                        phys.appliedItems["lifepak"].transform.eulerAngles = new Vector3(0, -1.355f, 0);
                        phys.anim.Play("Supine");
                        // Update(0) evaluates the animator with no time step, so the new pose
                        // takes effect now instead of on the next frame.
                        phys.anim.Update(0);
                        phys.position = "supine";
                        // In this posture both posture buttons are hidden.
                        phys.canvasButtons["supine"].gameObject.SetActive(false);
                        phys.canvasButtons["sitting"].gameObject.SetActive(false);
                        // Snaps the free-look camera to a set pose; the priority swap then makes
                        // it live over startingCamera.
                        patientCamera.ForceCameraPosition(new Vector3(0.636f, 0.551f, 63.77f), Quaternion.Euler(0, 0.98f, -0.17f));
                        patientCamera.Priority = 1;
                        startingCamera.Priority = 0;
                }
                if (position == 2)
                {
                        phys.transform.parent.position = new Vector3(20.422f, 0.157f, 8.152f);
                        phys.transform.parent.eulerAngles = new Vector3(-6.4f, 121.11f, 0);
                        phys.appliedItems["lifepak"].transform.position = new Vector3(21.13f, 0.81f, 8.9f);
                        phys.appliedItems["lifepak"].transform.eulerAngles = new Vector3(0, 180, 0);
                        phys.anim.Play("Sitting Idle");
                        phys.anim.Update(0);
                        phys.position = "sitting";
                        // Only the sitting button is hidden here, and the cameras keep their
                        // current priorities.
                        phys.canvasButtons["sitting"].gameObject.SetActive(false);
                }
                // Runs for every call, after the patient has been moved and posed.
                phys.RelocateItems();
        }
        public string VoiceLocation(bool voice)
        {
                // The voice form uses '|' between chunks; the plain form is the same sentence with
                // spaces.
                if (voice) { return "I|am|downtown"; }
                else { return "I am downtown"; }
        }
        public string VoiceDoingStart(bool voice)
        {
                if (voice) { return whatDoingVoice; }
                return whatDoing;
        }
}
