/*
 * Makes a carried cervical collar follow the mouse. When the cursor ray hits the neck renderer,
 * the collar turns toward the neck's rotation flipped 180 degrees about x and sits 0.3 units in
 * front of the hit point. FixedUpdate sets the target point and LateUpdate eases toward it.
 */
using UnityEngine;

public class CervicalCollar : MonoBehaviour
{
	private Camera myCamera;
	private Vector3 newCoordinates;
	private Renderer[] rendArray;

	// Start is called before the first frame update
	void Start()
	{
		myCamera = Camera.main;
		rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
	}

	void FixedUpdate()
	{
		// The default depth divides by 4 instead of 3, and is capped at 1.
		float dist = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 4;
		if (dist > 1) { dist = 1; }

		if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out RaycastHitRenderer hit, float.MaxValue))
		{
			if (hit.renderer.name == "male_neck")
			{
				transform.rotation = Quaternion.Lerp(transform.rotation, PatientParts.neck.transform.rotation * Quaternion.Euler(180, 0, 0), 10 * Time.deltaTime);
				dist = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.3f;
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
}
