/*
 * Sets up the restaurant incident: Awake chooses the meal the patient was eating from the local
 * clock hour and sets the dispatch address. SetPatientPosition switches between lying down and
 * sitting in a chair, and stores the choice in position. GetPosition and GetRotation place the
 * CPAP unit and oxygen cylinder relative to the patient's transform in both postures, differing
 * only in the fixed height, with a set CPAP placement in the ambulance. The chosen posture also
 * decides which free-look camera phys uses and whether the chair is shown.
 */
using System;
using Cinemachine;
using UnityEngine;

public class Scene_Restaurant : MonoBehaviour, IScene
{
	Physiology phys;
	string whatDoing;
	string whatDoingVoice;
	public string dispatchLocation { get; set; }
    public string xStreet1 { get; set; }
    public string xStreet2 { get; set; }
    /// <summary>
    /// 0 until SetPatientPosition stores 1 (supine) or 2 (sitting).
    /// </summary>
    int position;
	public CinemachineFreeLook sittingCamera;
	public CinemachineFreeLook patientCamera;
	public GameObject chair;

	void Awake()
	{
		phys = GetComponent<Physiology>();
		// The hour comes from the local system clock, from 0 to 23. Hours 6 to 9 give breakfast,
		// 10 to 15 give lunch, and every other hour, such as 16 or 3, gives supper.
		if (System.DateTime.Now.Hour >= 6 && System.DateTime.Now.Hour < 10)
		{
			whatDoing = "I was eating breakfast";
			whatDoingVoice = "I|was|eating|breakfast";
		}
		else if (System.DateTime.Now.Hour >= 10 && System.DateTime.Now.Hour < 16)
		{
			whatDoing = "I was eating lunch";
			whatDoingVoice = "I|was|eating|lunch";
		}
		else
		{
			whatDoing = "I was eating supper";
			whatDoingVoice = "I|was|eating|supper";
		}
		dispatchLocation = "100 EARL AVE";
		xStreet1 = "HENRY STREET";
		xStreet2 = "LANCASTER WAY";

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
			// Both postures use the same offset from the patient; only the height differs, 0.071
			// lying down and 0.0375 sitting.
			if (position == 1)
			{
				Vector3 pos =
					PatientParts.patient.transform.TransformPoint(PatientParts.patient.transform.localPosition.x + .686f, PatientParts.patient.transform.localPosition.y, PatientParts.patient.transform.localPosition.z);
				return new Vector3(pos.x, .071f, pos.z);
			}
			else if (position == 2)
			{
                Vector3 pos =
                    PatientParts.patient.transform.TransformPoint(PatientParts.patient.transform.localPosition.x + .686f, PatientParts.patient.transform.localPosition.y, PatientParts.patient.transform.localPosition.z);
				return new Vector3(pos.x, 0.0375f, pos.z);
			}
			else { Debug.LogError("Unknown position"); }
		}
		else if (item == "oxygen_cylinder")
		{
			// The oxygen cylinder follows the same pattern, at height 0.088 lying down and 0.063
			// sitting.
			if (position == 1)
			{
                Vector3 pos =
                    PatientParts.patient.transform.TransformPoint(PatientParts.patient.transform.localPosition.x + .570f, PatientParts.patient.transform.localPosition.y, PatientParts.patient.transform.localPosition.z + .5f);
				return new Vector3(pos.x, .088f, pos.z);
			}
			else if (position == 2)
			{
                Vector3 pos =
                    PatientParts.patient.transform.TransformPoint(PatientParts.patient.transform.localPosition.x + .570f, PatientParts.patient.transform.localPosition.y, PatientParts.patient.transform.localPosition.z + .5f);
				return new Vector3(pos.x, 0.063f, pos.z);
			}
		}
		// Reached for an unknown item or posture; only the CPAP branch logs an error.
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
			// The rotation is the same in both postures: for the CPAP unit, the parent's rotation
			// plus a 180-degree yaw.
			if (position == 1)
			{
				return transform.parent.rotation * Quaternion.Euler(new Vector3(0, 180, 0));
			}
			else if (position == 2)
			{
				return transform.parent.rotation * Quaternion.Euler(new Vector3(0, 180, 0));
			}
			else { Debug.LogError("Unknown position"); }
		}
		else if (item == "oxygen_cylinder")
		{
			if (position == 1)
			{
				// For the oxygen cylinder, both postures likewise compose the parent's rotation
				// with the same fixed turn.
				return transform.parent.rotation * Quaternion.Euler(90, 0, -90);
			}
			else if (position == 2)
			{
				return transform.parent.rotation * Quaternion.Euler(90, 0, -90);
			}
		}
		return Quaternion.identity;
	}
	public void SetPatientPosition(int newPosition)
	{
		if (newPosition == 1)
		{
			// The chair is hidden while lying down and shown while sitting.
			chair.SetActive(false);
			position = 1;
			phys.transform.parent.position = new Vector3(0.954f, 0.07f, 2.24f);
			phys.transform.parent.eulerAngles = new Vector3(0, 125f, 0);
			phys.appliedItems["lifepak"].transform.position = new Vector3(0.847f, .005f, 3.182f);
			phys.appliedItems["lifepak"].transform.eulerAngles = new Vector3(0, 190, 0);
			phys.anim.Play("Supine");
			phys.anim.Update(0);
			phys.position = "supine";
			phys.canvasButtons["supine"].gameObject.SetActive(false);
			phys.patientCamera = patientCamera;
			sittingCamera.Priority = 0;
			patientCamera.Priority = 1;
		}
		if (newPosition == 2)
		{
			chair.SetActive(true);
			position = 2;
			phys.transform.parent.position = new Vector3(-2.084f, 0.085f, 3.236f);
			phys.transform.parent.eulerAngles = new Vector3(-5.7f, 80, 0);
			phys.appliedItems["lifepak"].transform.position = new Vector3(-2.072f, .96f, 4.05f);
			// 493 degrees is past a full turn and gives the same heading as 133.
			phys.appliedItems["lifepak"].transform.eulerAngles = new Vector3(0, 493, 0);
			phys.anim.Play("Sitting Idle");
			phys.anim.Update(0);
			phys.position = "sitting";
			phys.canvasButtons["sitting"].gameObject.SetActive(false);
			phys.patientCamera = sittingCamera;
			patientCamera.Priority = 0;
			sittingCamera.Priority = 1;

			// Snaps the non-live patientCamera to a set pose.
			patientCamera.ForceCameraPosition(new Vector3(0.301f, 0.369f, -0.896f), Quaternion.Euler(0, 0, 0));
		}
		// Runs after either branch, or on its own for values other than 1 or 2.
		phys.RelocateItems();
	}
	public string VoiceLocation(bool voice)
	{
		if (voice) { return "I|am|at|a|restaurant"; }
		else { return "I am at a restaurant"; }
	}
	public string VoiceDoingStart(bool voice)
	{
		if (voice) { return whatDoingVoice; }
		return whatDoing;
	}
	public int GetClothing()
	{
		int[] clothes = new int[] { 0, 1, 3, 6, 7, 8, 9 };
		// Qualified because using System also brings System.Random into scope, which would make a
		// bare Random ambiguous. Range(0, 7) returns 0 to 6.
		int idx = UnityEngine.Random.Range(0, 7);
		return clothes[idx];
	}
}
