/*
 * Fixed setup for the classroom scene: the patient is always supine, clothing is always 0,
 * equipment sits at fixed world points, and nothing is chosen at random.
 */
using Cinemachine;
using UnityEngine;

public class Scene_Tutorial : MonoBehaviour, IScene
{
	Physiology phys;
	public string dispatchLocation { get; set; }
    public string xStreet1 { get; set; }
    public string xStreet2 { get; set; }
    public CinemachineFreeLook patientCamera;

	/// <summary>
	/// Only caches phys. dispatchLocation and the cross streets are not assigned here, so they stay
	/// null unless set elsewhere.
	/// </summary>
	void Awake()
	{
		phys = GetComponent<Physiology>();
	}
	public int GetClothing()
	{
		return 0;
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

			// Outside the ambulance, the CPAP unit goes to a fixed world point that does not
			// follow the patient.
			return new Vector3(-1.106f, 1.162f, 1.447f);
		}
		else if (item == "oxygen_cylinder")
		{
			return new Vector3(-1.165f, 1.1839f, 1.236f);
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
					return Quaternion.Euler(0, 270, 0);
			}
			return Quaternion.Euler(0, 0, 0);
		}
		else if (item == "oxygen_cylinder")
		{
			return Quaternion.Euler(-90, -180, 166);
		}
		return Quaternion.identity;
	}
	/// <summary>
	/// The position argument is ignored: every call applies the supine pose, hides both posture
	/// buttons and makes patientCamera live.
	/// </summary>
	public void SetPatientPosition(int position)
	{
		phys.anim.Play("Supine");
		phys.anim.Update(0);
		phys.position = "supine";
		phys.canvasButtons["supine"].gameObject.SetActive(false);
		phys.canvasButtons["sitting"].gameObject.SetActive(false);
		// Discards the camera's previous state, so the forced pose below is taken without damping
		// or blending from the old one.
		patientCamera.PreviousStateIsValid = false;
		patientCamera.ForceCameraPosition(new Vector3(1.9999999f, -0.008f, 0.0000001192093f), Quaternion.Euler(0, 0, 0));
		patientCamera.Priority = 1;
	}
	public string VoiceLocation(bool voice)
	{
		if (voice) { return "I|am|in|the classroom"; }
		else { return "I am in the classroom"; }
	}
	public string VoiceDoingStart(bool voice)
	{
		// With no activity line stored, the lowercase word is the voice form and the capitalised
		// one is the plain form.
		if (voice) { return "nothing"; }
		return "Nothing";
	}
}
