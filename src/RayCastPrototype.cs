/*
 * Turns a left click that is not over UI into a Physiology.ObjectClicked call. Update records the
 * click and FixedUpdate runs ShootRay once before clearing the flag. ShootRay first tests collider
 * raycasts for a few named colliders, then a renderer raycast over rendArray, and maps renderer
 * hits to their nearest ancestor tagged "RootObject".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RayCastPrototype : MonoBehaviour
{
	PointerEventData pointerData;
	Camera myCamera;
	Physiology physiology;
	/// <summary>
	/// Public because PulseCheck copies it in its own Start; it is rebuilt whenever UpdateArray
	/// runs.
	/// </summary>
	public Renderer[] rendArray;
	GameObject patient;
	RaycastHitRenderer hitInfo;

	bool shootRay;

	private void Awake()
    {
		// Set in Awake so the patient reference exists when Start calls UpdateArray.
		myCamera = Camera.main;
		patient = PatientParts.patient;
		physiology = patient.GetComponent<Physiology>();
	}

	void Start()
    {
		pointerData = new PointerEventData(EventSystem.current);
		UpdateArray();
	}

	public void UpdateArray()
    {
		// Searches from the patient's parent, so sibling objects are included, and the true
		// argument also collects inactive renderers.
		var rendArrayAll = patient.transform.parent.GetComponentsInChildren<Renderer>(true);

		var tempList = new List<Renderer>();

		foreach(Renderer rend in rendArrayAll)
        {
			if(rend.gameObject.tag != "AvoidRaycast")
            {
				tempList.Add(rend);
            }
        }

		rendArray = null;
		rendArray = tempList.ToArray();
	}

	void ShootRay()
    {
		Ray ray = myCamera.ScreenPointToRay(Input.mousePosition);

		//Small colliders placed on NG Tubes and Foley Catheters since the mesh is thin voxels
		RaycastHit rayhit;
		// Each of these checks repeats the same collider raycast and looks only at the nearest
		// hit; the first matching name wins and returns. The 15 is Physics.Raycast's layer mask
		// argument, which is read as a bit mask.
		if (Physics.Raycast(ray, out rayhit, 100f, 15))
		{
			if(rayhit.collider.name == "Luer Lock Collider")
            {
				physiology.ObjectClicked(FindParentWithTag(rayhit.collider.transform, "RootObject").gameObject);
				return;
			}
		}

		if (Physics.Raycast(ray, out rayhit, 100f, 15))
		{
			if (rayhit.collider.name == "Mouth")
			{
				physiology.ObjectClicked(PatientParts.mouth);
				return;
			}
		}

		if (Physics.Raycast(ray, out rayhit, 100f, 15))
		{
			if (rayhit.collider.name == "Oxygen Cylinder(Clone)")
			{
				// Indexing appliedItems throws if "oxygen_cylinder" is absent; the same holds for
				// "cpap" below.
				physiology.ObjectClicked(physiology.appliedItems["oxygen_cylinder"]);
				return;
			}
		}

		if (Physics.Raycast(ray, out rayhit, 100f, 15))
		{
			if (rayhit.collider.name == "CPAP Machine(Clone)")
			{
				physiology.ObjectClicked(physiology.appliedItems["cpap"]);
				return;
			}
		}

		//Regular Rendered Objects
		if (SuperRaycast.Raycast(ray, rendArray, out hitInfo, float.MaxValue))
		{
			// Renderers are tested by mesh through SuperRaycast rather than by collider, then the
			// hit is passed up to its RootObject ancestor.
			physiology.ObjectClicked(FindParentWithTag(hitInfo.gameObject.transform, "RootObject").gameObject);
			return;
		}

		ray = myCamera.ScreenPointToRay(Input.mousePosition);

		if (SuperRaycast.Raycast(ray, rendArray, out hitInfo, float.MaxValue))
		{
			physiology.ObjectClicked(FindParentWithTag(hitInfo.gameObject.transform, "RootObject").gameObject);
			return;
		}
	}

	//Function to find parent with tag for RootObjects
	public static GameObject FindParentWithTag(Transform childTransform, string tag)
	{
		// Checks the transform itself first, then walks up the parents and returns the first one
		// whose tag matches. When the root is reached without a match, it logs an error and
		// returns null.
		if (childTransform.tag == tag)
		{
			return childTransform.gameObject;
		}

		while (childTransform.parent != null)
		{
			if (childTransform.parent.tag == tag)
			{
				return childTransform.parent.gameObject;
			}
			childTransform = childTransform.parent.transform;
		}

		Debug.LogError("Could not find a parent object with the given tag: " + tag + " in: " + childTransform);
		return null;
	}


	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Clicks that land on UI elements are ignored, so buttons do not also select scene
			// objects.
			if (!EventSystem.current.IsPointerOverGameObject())
			{
				// The flag carries the click from Update into the next FixedUpdate, where ShootRay
				// runs once; several clicks before that step still produce a single ray.
				shootRay = true;
			}
		}
	}


	void FixedUpdate()
	{
		if(shootRay)
        {
			ShootRay();
			shootRay = false;
		}
	}

}
