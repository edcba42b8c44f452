/*
 * Sets up the office incident: Awake picks one of two random activity lines and sets the dispatch
 * address, and the IScene methods place the patient and equipment. Outside the ambulance, CPAP and
 * oxygen placement follows the patient's transform, so it tracks wherever SetPatientPosition put
 * the patient. SetPatientPosition changes no camera.
 */
using Cinemachine;
using UnityEngine;

public class Scene_Office : MonoBehaviour, IScene
{
	Physiology phys;
	string whatDoing;
	string whatDoingVoice;
	public string dispatchLocation { get; set; }
    public string xStreet1 { get; set; }
    public string xStreet2 { get; set; }

	void Awake()
	{
		phys = GetComponent<Physiology>();
		// Yields 0 or 1, each about half the time.
		if (Random.Range(0, 2) == 1)
		{
			whatDoing = "I was in a meeting";
			whatDoingVoice = "I|was|in|a meeting";
		}
		else
		{
			whatDoing = "I was sitting at my desk";
			whatDoingVoice = "I|was|sitting|at|my|desk";
		}
		dispatchLocation = "457 COMMERCIAL WAY";
		xStreet1 = "4TH AVE";
		xStreet2 = "5TH AVE";
	}
	public int GetClothing()
	{
		int[] clothes = new int[] {0,1,3,6,7,8,9};
		int idx = Random.Range(0,7);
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
            // A point 0.686 along x from the patient's local position, converted to world space.
            // Only x and z are kept, and the height is fixed at 0.0375.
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
			// The parent's world rotation followed by a 180-degree yaw in the parent's own frame.
			return transform.parent.rotation * Quaternion.Euler(new Vector3(0, 180f, 0));
		}
		else if (item == "oxygen_cylinder")
		{
			return transform.parent.rotation * Quaternion.Euler(90, 0, -90);
		}
		// Unknown item names get no rotation.
		return Quaternion.identity;
	}
	public void SetPatientPosition(int position)
	{
		// Each branch sets an absolute position and angles, so repeating a call gives the same
		// result. Values other than 1 or 2 only reach RelocateItems.
		if (position == 1)
		{
			phys.transform.parent.position = new Vector3(22.200f, .046f, 6.550f);
			phys.transform.parent.eulerAngles = new Vector3(0, 0, 0);
			phys.appliedItems["lifepak"].transform.position = new Vector3(21.334f, .0022281213f, 5.656f);
			phys.appliedItems["lifepak"].transform.eulerAngles = new Vector3(0, 47, 0);
			phys.anim.Play("Supine");
			// Applies the pose in the same frame rather than the next one.
			phys.anim.Update(0);
			phys.position = "supine";
			phys.canvasButtons["supine"].gameObject.SetActive(false);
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
			// Only the button for the current posture is hidden.
			phys.canvasButtons["sitting"].gameObject.SetActive(false);
		}
		// Runs after either branch, once the patient has been moved and posed.
		phys.RelocateItems();
	}
	public string VoiceLocation(bool voice)
	{
		// The voice form keeps "the office" as one chunk between '|' separators.
		if (voice) { return "I|am|at|the office"; }
		else { return "I am at the office"; }
	}
	public string VoiceDoingStart(bool voice)
	{
		if (voice) { return whatDoingVoice; }
		return whatDoing;
	}
}
