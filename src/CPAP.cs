/*
 * Makes a carried CPAP mask follow the mouse. When the cursor ray hits the mouth and the mouth is
 * free, the mask snaps 0.16 units in front of the hit and turns to match the head. FixedUpdate
 * sets the target point, LateUpdate eases toward it, and UseObject destroys the mask.
 */
using UnityEngine;

public class CPAP : MonoBehaviour
{
	private Camera myCamera;
	private GameObject spine;
	private Vector3 newCoordinates;
	private Physiology phys;

	// Start is called before the first frame update
	void Start()
	{
		myCamera = Camera.main;
		phys = PatientParts.patient.GetComponent<Physiology>();
	}

	void FixedUpdate()
	{
		float dist = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;
		if (dist > 1) { dist = 1; }

		if (Physics.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
		{
			// If any of these keys is in appliedItems, another device already occupies the mouth,
			// so the mask keeps its default depth and rotation.
			if (hit.collider.name == "Mouth" && !phys.appliedItems.ContainsKey("bvm") && !phys.appliedItems.ContainsKey("opa") && !phys.appliedItems.ContainsKey("ett") && !phys.appliedItems.ContainsKey("cpap") && !phys.appliedItems.ContainsKey("cric") && !phys.appliedItems.ContainsKey("igel") && !phys.appliedItems.ContainsKey("nrb") && !phys.appliedItems.ContainsKey("nebulizer"))
			{
				transform.rotation = Quaternion.Lerp(transform.rotation, PatientParts.head.transform.rotation * Quaternion.Euler(90, 0, 0), 10 * Time.deltaTime);
				dist = hit.distance - 0.16f;
			}
		}

		Vector3 mousePoint = Input.mousePosition;

		mousePoint.z = dist;

		newCoordinates = myCamera.ScreenToWorldPoint(mousePoint);
	}

	void LateUpdate()
	{
		transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
	}

	public void UseObject()
	{
		Destroy(gameObject);
	}
}
