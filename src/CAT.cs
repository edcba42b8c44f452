/*
 * Makes a carried object follow the mouse cursor through the 3D scene, and plays a clip and
 * removes the object when it is used. FixedUpdate works out a target point by choosing a depth and
 * projecting the cursor to that depth, and LateUpdate eases the transform toward that point every
 * frame. Start must run first so that the camera and the renderer array used for raycasting are
 * cached.
 */
using UnityEngine;

public class CAT : MonoBehaviour
{
	private Camera myCamera;
	private Vector3 newCoordinates;
	public AudioClip catClip;
	private Renderer[] rendArray;

	// Start is called before the first frame update
	void Start()
    {
		myCamera = Camera.main;
		rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
	}

	void FixedUpdate()
	{
		// The default depth is a third of the distance from the hips to the camera, capped at 1;
		// for example, hips 4.5 units away give 1.5, which is clamped to 1.
		float dist = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;
		if (dist > 1) { dist = 1; }

		if(SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out RaycastHitRenderer hit, float.MaxValue))
		{
			// A hit on a leg places the object 0.2 units in front of the hit point and a hit on an
			// arm places it 0.1 units in front; any other renderer keeps the default depth.
			if (hit.renderer.name == "male_leg_upper_left")
			{
				dist = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.2f;
			}
			else if (hit.renderer.name == "male_leg_upper_right")
			{
				dist = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.2f;
			}
			else if (hit.renderer.name == "male_leg_lower_left")
			{
				dist = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.2f;
			}
			else if (hit.renderer.name == "male_leg_lower_right")
			{
				dist = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.2f;
			}
			else if (hit.renderer.name == "male_arm_upper_left")
			{
				dist = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
			}
			else if (hit.renderer.name == "male_arm_upper_right")
			{
				dist = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
			}
			else if (hit.renderer.name == "male_arm_lower_left")
			{
				dist = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
			}
			else if (hit.renderer.name == "male_arm_lower_right")
			{
				dist = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
			}
		}

		Vector3 mousePoint = Input.mousePosition;

		// ScreenToWorldPoint reads z as the distance from the camera, so the chosen depth decides
		// how far into the scene the cursor is projected.
		mousePoint.z = dist;

		newCoordinates = myCamera.ScreenToWorldPoint(mousePoint);
	}

	void LateUpdate()
	{
		transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
	}

	public void UseObject()
	{
		AudioSource.PlayClipAtPoint(catClip, transform.position);
		Destroy(gameObject);
	}
}
