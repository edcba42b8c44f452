/*
 * Sets up the park incident: Awake picks a random activity line and sets the dispatch address.
 * SetPatientPosition stores the posture in position, moves the patient and an applied item, plays
 * the matching pose and gives the matching free-look camera priority. GetPosition and GetRotation
 * read that stored posture. When the patient is lying down, the CPAP unit and oxygen cylinder are
 * placed relative to the patient's transform; when sitting, they go to fixed world points. Before
 * any posture is set, position is 0 and placement falls back to zero and identity.
 */
using Cinemachine;
using UnityEngine;

public class Scene_Park : MonoBehaviour, IScene
{
	Physiology phys;
	string whatDoing;
	string whatDoingVoice;
	public string dispatchLocation { get; set; }
    public string xStreet1 { get; set; }
    public string xStreet2 { get; set; }
    /// <summary>
    /// 0 until SetPatientPosition sets 1 (supine) or 2 (sitting).
    /// </summary>
    int position;
    public CinemachineFreeLook sittingCamera;
	public CinemachineFreeLook patientCamera;

	void Awake()
	{
		phys = GetComponent<Physiology>();
        // Range(0, 2) yields 0 or 1.
        if (Random.Range(0, 2) == 1)
        {
            whatDoing = "I was out for a run";
            whatDoingVoice = "I|was|out|for|a|run";
        }
        else
        {
            whatDoing = "I was sitting on a bench";
            whatDoingVoice = "I|was|sitting|on|a|bench";
        }
        dispatchLocation = "100 VALLEY WAY";
        xStreet1 = "WESTSIDE DRIVE";
        xStreet2 = "HWY 12";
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
			if (position == 1)
			{
				// An offset of 0.686 along x from the patient's local position, mapped to world
				// space; the height is then replaced by 0.071.
				Vector3 pos =
					PatientParts.patient.transform.TransformPoint(PatientParts.patient.transform.localPosition.x + .686f, PatientParts.patient.transform.localPosition.y, PatientParts.patient.transform.localPosition.z);
				return new Vector3(pos.x, .071f, pos.z);
			}
			else if (position == 2)
			{
				// The sitting posture uses fixed world coordinates that do not follow the patient.
				return new Vector3(5.896f, 0.652f, 1.085f);
			}
			else { Debug.LogError("Unknown position"); }
		}
		else if (item == "oxygen_cylinder")
		{
			if (position == 1)
			{
				Vector3 pos =
					PatientParts.patient.transform.TransformPoint(PatientParts.patient.transform.localPosition.x + .570f, PatientParts.patient.transform.localPosition.y, PatientParts.patient.transform.localPosition.z + .5f);
				return new Vector3(pos.x, .088f, pos.z);
			}
			else if (position == 2)
			{
				return new Vector3(6.150f, 0.671f, 1.375f);
			}
		}
		// Reached for an unknown item or posture; only the CPAP path logs an error first.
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
				// When lying down, the CPAP unit takes the parent's rotation plus a 180-degree
				// yaw; when sitting, it uses a fixed world yaw.
				return transform.parent.rotation * Quaternion.Euler(new Vector3(0, 180, 0));
			}
			else if (position == 2)
			{
				return Quaternion.Euler(0, 130, 0);
			}
			else { Debug.LogError("Unknown position"); }
		}
		else if (item == "oxygen_cylinder")
		{
			if (position == 1)
			{
				return transform.parent.rotation * Quaternion.Euler(90, 0, -90);
			}
			else if (position == 2)
			{
				return Quaternion.Euler(270, 0, 90);
			}
		}
		return Quaternion.identity;
	}
	/// <summary>
	/// Each branch sets the stored posture first, so the placement methods agree with the new pose.
	/// </summary>
	public void SetPatientPosition(int newPosition)
	{
		if (newPosition == 1)
		{
			position = 1;
			phys.transform.parent.position = new Vector3(2.580f, 0.1f, 2.45f);
			phys.transform.parent.eulerAngles = new Vector3(0, 40f, 0);
			phys.appliedItems["lifepak"].transform.position = new Vector3(1.631f, .06f, 2.439f);
			phys.appliedItems["lifepak"].transform.eulerAngles = new Vector3(0, 110, 0);
			phys.anim.Play("Supine");
			phys.anim.Update(0);
			phys.position = "supine";
			phys.canvasButtons["supine"].gameObject.SetActive(false);
			// Gives phys the camera that is about to receive priority.
			phys.patientCamera = patientCamera;
			sittingCamera.Priority = 0;
			patientCamera.Priority = 1;
		}
		if (newPosition == 2)
		{
			position = 2;
			phys.transform.parent.position = new Vector3(5.957f, 0.134f, 0.61f);
			phys.transform.parent.eulerAngles = new Vector3(0, 270, 0);
			phys.appliedItems["lifepak"].transform.position = new Vector3(5.884f, .614f, -.069f);
			phys.appliedItems["lifepak"].transform.eulerAngles = new Vector3(0, 310, 0);
			phys.anim.Play("Sitting Idle");
			phys.anim.Update(0);
			phys.position = "sitting";
			phys.canvasButtons["sitting"].gameObject.SetActive(false);
			phys.patientCamera = sittingCamera;
			patientCamera.Priority = 0;
			sittingCamera.Priority = 1;

			// Snaps the now lower-priority patientCamera to a set pose.
			patientCamera.ForceCameraPosition(new Vector3(0.301f, 0.369f, -0.896f), Quaternion.Euler(0, 0, 0));
		}
		// Runs after either branch, or on its own for values other than 1 or 2.
		phys.RelocateItems();
	}
	public string VoiceLocation(bool voice)
	{
		if (voice) { return "I|am|at|the|park"; }
		else { return "I am at the park"; }
	}
	public string VoiceDoingStart(bool voice)
	{
		if (voice) { return whatDoingVoice; }
		return whatDoing;
	}
	public int GetClothing()
	{
		int[] clothes = new int[] { 0, 1, 3, 6, 7, 8, 9 };
		int idx = Random.Range(0, 7);
		return clothes[idx];
	}
}
