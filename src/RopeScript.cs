/*
 * Builds Obi ropes at runtime between pairs of scene transforms, using child transforms of each
 * end as anchor positions. Each public entry method fetches the ObiRope and ObiRopeCursor on this
 * GameObject and creates a new blueprint. It stores the line's thickness and extra length in
 * fields, then starts a matching coroutine. The coroutine waits a frame and lays control points
 * along the path. It then generates the blueprint, assigns it to the rope and adjusts length
 * through the cursor. Finally it adds static or dynamic attachments that pin chosen particle
 * groups to the end transforms. Group indices follow the order in which control points were added,
 * so inserting a slack point shifts every later group by one.
 */
using System.Collections;
using Obi;
using UnityEngine;

/// <summary>
/// Expects an ObiRope and an ObiRopeCursor on the same GameObject; every entry method looks both up
/// with GetComponent and uses them without a null check.
/// </summary>
public class RopeScript : MonoBehaviour
{
	/// <summary>
	/// Caches the patient object from the static PatientParts holder once, when Unity starts this
	/// component.
	/// </summary>
	private void Start()
	{
		this.patient = PatientParts.patient;
	}

	/// <summary>
	/// Generic entry point. The coroutine receives every setting as an argument, so unlike the
	/// other entries it does not read the lineSize or addLength fields.
	/// </summary>
	public void Rope(Transform startPoint, int startPhase, Transform endPoint, int endPhase, float size, bool addPoint, float length)
	{
		this.rope = base.gameObject.GetComponent<ObiRope>();
		this.cursor = base.gameObject.GetComponent<ObiRopeCursor>();
		// A fresh blueprint is created on every call and replaces the field's reference; the
		// coroutine then fills and generates this instance.
		this.blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
		// Resolution controls how densely the blueprint places particles along the path.
		this.blueprint.resolution = 0.5f;
		// Pooled particles are spare particles the cursor can draw on when ChangeLength makes the
		// rope longer than its generated length.
		this.blueprint.pooledParticles = 20;
		base.StartCoroutine(this.CreateRope(startPoint, startPhase, endPoint, endPhase, size, addPoint, length));
	}

	/// <summary>
	/// Builds a path of four control points, or five when addPoint is true. The path runs from the
	/// start's child 0 to its child 1, through the optional slack point, then to the end's child 1
	/// and child 0. Both start groups are pinned to startPoint and the last two groups to endPoint.
	/// </summary>
	private IEnumerator CreateRope(Transform startPoint, int startPhase, Transform endPoint, int endPhase, float lineSize, bool addPoint, float length)
	{
		// Waits one frame before touching the path, so anchor positions are read on that frame
		// rather than at call time.
		yield return 0;
		// Clearing first ensures the blueprint holds only the points added below.
		this.blueprint.path.Clear();
		// This generic path uses 0.1 for the per-point value held in width, where the specialised
		// lines use 0.01.
		float width = 0.1f;

		// add control points to the path.
		this.blueprint.path.AddControlPoint(startPoint.GetChild(0).position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, lineSize, startPhase, Color.white, "Start");
		// Child 0 and child 1 of startPoint give two points, so the rope leaves the start along
		// the direction from child 0 to child 1.
		this.blueprint.path.AddControlPoint(startPoint.GetChild(1).position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, lineSize, 0, Color.white, "Start 1");
		if (addPoint)
		{
			// The slack point lies half a unit along spine1's forward axis from spine1's position,
			// pulling the path out and away before it reaches the end.
			this.blueprint.path.AddControlPoint(PatientParts.spine1.transform.position + PatientParts.spine1.transform.forward * 0.5f, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, lineSize, 0, Color.white, "Extra Slack Point");
		}
		// The end's children are added in reverse order (child 1, then child 0), so the rope
		// arrives along the direction from child 1 to child 0.
		this.blueprint.path.AddControlPoint(endPoint.GetChild(1).position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, lineSize, 0, Color.white, "End 1");
		this.blueprint.path.AddControlPoint(endPoint.GetChild(0).position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, lineSize, endPhase, Color.white, "End");

		// apply all modifications and regenerate the path.
		this.blueprint.path.FlushEvents();

		// generate the rope geometry for this blueprint. This takes one frame or longer
		yield return this.blueprint.Generate();

		// load the generated blueprint into the rope.
		this.rope.ropeBlueprint = this.blueprint;
		// Surface collisions make the rope collide using the surface between particles rather than
		// only at the particles themselves.
		this.rope.surfaceCollisions = true;

		// An exact zero skips the resize. Otherwise the new length is the generated rest length
		// plus the argument: a rest length of 0.8 with length 0.1 becomes 0.9, and a negative
		// value shortens the rope.
		if (length != 0)
		{
			// Stretch rope by the desired amount
			this.cursor.ChangeLength(this.rope.restLength + length);
		}

		// Start location
		ObiParticleAttachment attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		// Static attachments hold the group's particles fixed relative to the target transform as
		// it moves.
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = startPoint;
		// Group 0 is the first control point (the start's child 0).
		attach.particleGroup = this.blueprint.groups[0];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = startPoint;
		// Group 1 is the start's child 1; it also follows startPoint itself rather than that
		// child.
		attach.particleGroup = this.blueprint.groups[1];

		// End location
		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = endPoint;
		// The end's two groups are the last two control points. With the slack point there are
		// five points, so the groups are 3 and 4; without it there are four, so they are 2 and 3.
		if (addPoint)
		{
			attach.particleGroup = this.blueprint.groups[3];
		}
		else
		{
			attach.particleGroup = this.blueprint.groups[2];
		}

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = endPoint;
		if (addPoint)
		{
			attach.particleGroup = this.blueprint.groups[4];
		}
		else
		{
			attach.particleGroup = this.blueprint.groups[3];
		}
		// Attachments are added while the rope already uses the resized length set above.
		yield break;
	}

	/// <summary>
	/// Entry for a three-point line. It stores thickness 0.01 and extra length 0.1 in fields, which
	/// CreateIVLine reads after its one-frame wait.
	/// </summary>
	public void IVLine(Transform startPos, Transform leurLockPos)
	{
		this.rope = base.gameObject.GetComponent<ObiRope>();
		this.cursor = base.gameObject.GetComponent<ObiRopeCursor>();
		this.blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
		this.blueprint.resolution = 0.5f;
		// Ten pooled particles here, against twenty in Rope, limit how far ChangeLength can extend
		// this line.
		this.blueprint.pooledParticles = 10;
		this.lineSize = 0.01f;
		// The coroutine reads this field after its first yield, so a later entry call on this
		// component before then would change the value it sees.
		this.addLength = 0.1f;
		base.StartCoroutine(this.CreateIVLine(startPos, leurLockPos));
	}

	/// <summary>
	/// Same setup as IVLine except the extra length, 0.05, and the four-point path built by
	/// CreateIOLine.
	/// </summary>
	public void IOLine(Transform startPos, Transform leurLockPos)
	{
		this.rope = base.gameObject.GetComponent<ObiRope>();
		this.cursor = base.gameObject.GetComponent<ObiRopeCursor>();
		this.blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
		this.blueprint.resolution = 0.5f;
		this.blueprint.pooledParticles = 10;
		this.lineSize = 0.01f;
		this.addLength = 0.05f;
		base.StartCoroutine(this.CreateIOLine(startPos, leurLockPos));
	}

	/// <summary>
	/// Unlike IVLine and IOLine, this entry leaves pooledParticles at the blueprint's own setting.
	/// </summary>
	public void IVPump1(Transform ivBag, Transform ivPump)
	{
		this.rope = base.gameObject.GetComponent<ObiRope>();
		this.cursor = base.gameObject.GetComponent<ObiRopeCursor>();
		this.blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
		this.blueprint.resolution = 0.5f;
		this.lineSize = 0.01f;
		// With 0.3 added, a generated rest length of 1.0 becomes 1.3 once CreateIVPump1 resizes
		// the rope.
		this.addLength = 0.3f;
		base.StartCoroutine(this.CreateIVPump1(ivBag, ivPump));
	}

	/// <summary>
	/// Entry for the second pump segment. It shares IVPump1's thickness and extra length but routes
	/// to CreateIVPump2, whose end points depend on the target's name.
	/// </summary>
	public void IVPump2(Transform ivPump, Transform salineLock)
	{
		this.rope = base.gameObject.GetComponent<ObiRope>();
		this.cursor = base.gameObject.GetComponent<ObiRopeCursor>();
		this.blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
		this.blueprint.resolution = 0.5f;
		this.lineSize = 0.01f;
		this.addLength = 0.3f;
		base.StartCoroutine(this.CreateIVPump2(ivPump, salineLock));
	}

	/// <summary>
	/// The caller-supplied length is stored as addLength; CreateOxygenLine resizes the rope only
	/// when it is not exactly zero.
	/// </summary>
	public void OxygenLine(Transform cylinder, Transform mask, float length)
	{
		this.rope = base.gameObject.GetComponent<ObiRope>();
		this.cursor = base.gameObject.GetComponent<ObiRopeCursor>();
		this.blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
		this.blueprint.resolution = 0.5f;
		// Thickness 0.03 is three times that of the IV lines.
		this.lineSize = 0.03f;
		this.addLength = length;
		base.StartCoroutine(this.CreateOxygenLine(cylinder, mask));
	}

	/// <summary>
	/// Reuses the generic CreateRope path with phases 0, no slack point and 0.1 extra length. The
	/// lineSize field is set and then passed along as an argument.
	/// </summary>
	public void CPAPLine(Transform cylinder, Transform machine)
	{
		this.rope = base.gameObject.GetComponent<ObiRope>();
		this.cursor = base.gameObject.GetComponent<ObiRopeCursor>();
		this.blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
		this.blueprint.resolution = 0.5f;
		// Thickness 0.06 here, against 0.15 for CPAPTube.
		this.lineSize = 0.06f;
		base.StartCoroutine(this.CreateRope(cylinder, 0, machine, 0, this.lineSize, false, 0.1f));
	}

	/// <summary>
	/// Entry for the thickest line in this class, at 0.15. It uses a four-point path built by
	/// CreateCPAPTube.
	/// </summary>
	public void CPAPTube(Transform cylinder, Transform mask)
	{
		this.rope = base.gameObject.GetComponent<ObiRope>();
		this.cursor = base.gameObject.GetComponent<ObiRopeCursor>();
		this.blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
		this.blueprint.resolution = 0.5f;
		this.lineSize = 0.15f;
		this.addLength = 0.2f;
		base.StartCoroutine(this.CreateCPAPTube(cylinder, mask));
	}

	/// <summary>
	/// The side string is passed through unchanged; CreatePulseOxLine adds a slack point only when
	/// it equals "left".
	/// </summary>
	public void PulseOxLine(Transform monitor, Transform cuff, string side)
	{
		this.rope = base.gameObject.GetComponent<ObiRope>();
		this.cursor = base.gameObject.GetComponent<ObiRopeCursor>();
		this.blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
		this.blueprint.resolution = 0.5f;
		this.lineSize = 0.03f;
		// A negative extra length makes ChangeLength shorten the rope: a rest length of 1.0
		// becomes 0.9.
		this.addLength = -0.1f;
		base.StartCoroutine(this.CreatePulseOxLine(monitor, cuff, side));
	}

	public void TwelveLeadLine(Transform monitor, Transform cable)
	{
		this.rope = base.gameObject.GetComponent<ObiRope>();
		this.cursor = base.gameObject.GetComponent<ObiRopeCursor>();
		this.blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
		this.blueprint.resolution = 0.5f;
		this.lineSize = 0.03f;
		// Shortens by 0.2, so a generated rest length of 1.5 ends at 1.3.
		this.addLength = -0.2f;
		base.StartCoroutine(this.CreateTwelveLeadLine(monitor, cable));
	}

	/// <summary>
	/// Entry whose coroutine pins its end groups to grandchildren of the target transform rather
	/// than the target itself.
	/// </summary>
	public void DefibLine(Transform monitor, Transform cable)
	{
		this.rope = base.gameObject.GetComponent<ObiRope>();
		this.cursor = base.gameObject.GetComponent<ObiRopeCursor>();
		this.blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
		this.blueprint.resolution = 0.5f;
		this.lineSize = 0.03f;
		this.addLength = 0.2f;
		base.StartCoroutine(this.CreateDefibLine(monitor, cable));
	}

	/// <summary>
	/// Takes the extra length as a parameter and forwards it to the coroutine; the addLength field
	/// is only set there, after the one-frame wait.
	/// </summary>
	public void TwoPointLine(Transform startPoint, Transform endPoint, float length)
	{
		this.rope = base.gameObject.GetComponent<ObiRope>();
		this.cursor = base.gameObject.GetComponent<ObiRopeCursor>();
		this.blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
		this.blueprint.resolution = 0.5f;
		this.lineSize = 0.01f;
		base.StartCoroutine(this.CreateTwoPointLine(startPoint, endPoint, length));
	}

	/// <summary>
	/// Path of three points: startPos, its child 0, and leurLockPos. The two start groups are
	/// pinned statically and the end group dynamically.
	/// </summary>
	private IEnumerator CreateIVLine(Transform startPos, Transform leurLockPos)
	{
		yield return 0;
		this.blueprint.path.Clear();
		// This value and lineSize are the same for all three points.
		float width = 0.01f;

		// add control points to the path.
		this.blueprint.path.AddControlPoint(startPos.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Start");
		// The second point comes from startPos's child 0, setting the direction in which the rope
		// leaves the start.
		this.blueprint.path.AddControlPoint(startPos.GetChild(0).position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Start 2");
		// The path ends exactly at leurLockPos's position, yet the attachment below targets its
		// parent.
		this.blueprint.path.AddControlPoint(leurLockPos.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Port");

		// apply all modifications and regenerate the path.
		this.blueprint.path.FlushEvents();

		// generate the rope geometry for this blueprint. This takes one frame or longer
		yield return this.blueprint.Generate();

		// load the generated blueprint into the rope.
		this.rope.ropeBlueprint = this.blueprint;
		this.rope.surfaceCollisions = true;

		// The resize happens before any attachment is added, as in CreateRope.
		if (this.addLength != 0)
		{
			// Stretch rope by the desired amount
			this.cursor.ChangeLength(this.rope.restLength + this.addLength);
		}

		// Start location
		ObiParticleAttachment attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		// Group 0 sits on startPos itself, matching the first control point's position.
		attach.target = startPos;
		attach.particleGroup = this.blueprint.groups[0];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		// Group 1 follows startPos's child 0, the transform its control point was taken from.
		attach.target = startPos.GetChild(0);
		attach.particleGroup = this.blueprint.groups[1];

		// End location
		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		// A dynamic attachment, unlike the static ones, lets the rope and the target's physics act
		// on each other; it is the only one in this class.
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Dynamic;
		// Targeting the parent means the end moves with whatever object holds leurLockPos.
		attach.target = leurLockPos.parent;
		attach.particleGroup = this.blueprint.groups[2];
		yield break;
	}

	/// <summary>
	/// Path of four points: startPos, its child 0, then leurLockPos's child 0 and leurLockPos. Both
	/// start groups follow startPos and both end groups follow leurLockPos's parent.
	/// </summary>
	private IEnumerator CreateIOLine(Transform startPos, Transform leurLockPos)
	{
		yield return 0;
		this.blueprint.path.Clear();
		float width = 0.01f;

		// add control points to the path.
		this.blueprint.path.AddControlPoint(startPos.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Start");
		this.blueprint.path.AddControlPoint(startPos.GetChild(0).position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Start 2");
		// The end pair is added child first, so the rope approaches leurLockPos along the
		// direction from its child 0.
		this.blueprint.path.AddControlPoint(leurLockPos.GetChild(0).position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Syringe");
		this.blueprint.path.AddControlPoint(leurLockPos.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Syringe2");

		// apply all modifications and regenerate the path.
		this.blueprint.path.FlushEvents();

		// generate the rope geometry for this blueprint. This takes one frame or longer
		yield return this.blueprint.Generate();

		// load the generated blueprint into the rope.
		this.rope.ropeBlueprint = this.blueprint;
		this.rope.surfaceCollisions = true;

		if (this.addLength != 0)
		{
			// Stretch rope by the desired amount
			this.cursor.ChangeLength(this.rope.restLength + this.addLength);
		}

		// Start location
		ObiParticleAttachment attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = startPos;
		attach.particleGroup = this.blueprint.groups[0];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = startPos;
		// Group 1 comes from startPos's child 0, but here it is pinned to startPos itself, unlike
		// CreateIVLine.
		attach.particleGroup = this.blueprint.groups[1];

		// End location
		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		// Groups 2 and 3 are both static on the parent, so the last segment stays rigid relative
		// to that object.
		attach.target = leurLockPos.parent;
		attach.particleGroup = this.blueprint.groups[2];
		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = leurLockPos.parent;
		attach.particleGroup = this.blueprint.groups[3];
		yield break;
	}

	/// <summary>
	/// Path of four points from a child of the bag to two children of the pump. Group 0 follows
	/// that bag child, group 1 is left free, and groups 2 and 3 follow the pump.
	/// </summary>
	private IEnumerator CreateIVPump1(Transform ivBag, Transform ivPump)
	{
		yield return 0;
		this.blueprint.path.Clear();
		// The bag must have at least five children; the fifth one (index 4) is the anchor and also
		// the attachment target below.
		Transform ivLine = ivBag.GetChild(4);

		float width = 0.01f;

		// add control points to the path.
		this.blueprint.path.AddControlPoint(ivLine.transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "start");
		this.blueprint.path.AddControlPoint(ivLine.GetChild(0).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Point 1");
		// The pump's children 0 and 1 set where and in which direction the rope enters the pump.
		this.blueprint.path.AddControlPoint(ivPump.GetChild(0).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Point 3");
		this.blueprint.path.AddControlPoint(ivPump.GetChild(1).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "End");

		// apply all modifications and regenerate the path.
		this.blueprint.path.FlushEvents();

		// generate the rope geometry for this blueprint. This takes one frame or longer
		yield return this.blueprint.Generate();

		// load the generated blueprint into the rope.
		this.rope.ropeBlueprint = this.blueprint;
		this.rope.surfaceCollisions = true;

		// Start location
		ObiParticleAttachment attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		// Only group 0 is pinned at the start end, so the particles of group 1 can move with the
		// rope.
		attach.target = ivLine;
		attach.particleGroup = this.blueprint.groups[0];

		// End location
		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = ivPump;
		attach.particleGroup = this.blueprint.groups[2];
		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = ivPump;
		// Group 3 is the last point, the pump's child 1, but it is attached to the pump transform
		// itself.
		attach.particleGroup = this.blueprint.groups[3];

		// Here the resize runs after all attachments are in place, the reverse of the order in
		// CreateRope and CreateIVLine.
		if (this.addLength != 0)
		{
			// Stretch rope by the desired amount
			this.cursor.ChangeLength(this.rope.restLength + this.addLength);
		}
		yield break;
	}

	/// <summary>
	/// Starts from the pump's children 2 and 3 and ends at two children of the target. Which
	/// children depends on the target's name, so the target must carry one of the two name
	/// fragments tested below.
	/// </summary>
	private IEnumerator CreateIVPump2(Transform ivPump, Transform salineLock)
	{
		yield return 0;
		this.blueprint.path.Clear();
		float num = 0.01f;
		// Pump children 2 and 3 are used here because children 0 and 1 serve as the entry for the
		// first pump segment.
		this.blueprint.path.AddControlPoint(ivPump.GetChild(2).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, num, 0.1f, this.lineSize, 0, Color.white, "start");
		this.blueprint.path.AddControlPoint(ivPump.GetChild(3).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, num, 0.1f, this.lineSize, 0, Color.white, "Point 1");
		// A name containing "Saline Lock" uses children 2 and 3 of the target.
		if (salineLock.name.Contains("Saline Lock"))
		{
			this.blueprint.path.AddControlPoint(salineLock.GetChild(2).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, num, 0.1f, this.lineSize, 0, Color.white, "Point 3");
			this.blueprint.path.AddControlPoint(salineLock.GetChild(3).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, num, 0.1f, this.lineSize, 0, Color.white, "End");
		}
		// This check is separate rather than an else. A name containing both fragments adds four
		// end points, giving six groups in all. A name containing neither leaves only two points,
		// so groups[2] below is out of range.
		if (salineLock.name.Contains("IO Needle"))
		{
			this.blueprint.path.AddControlPoint(salineLock.GetChild(1).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, num, 0.1f, this.lineSize, 0, Color.white, "Point 3");
			this.blueprint.path.AddControlPoint(salineLock.GetChild(2).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, num, 0.1f, this.lineSize, 0, Color.white, "End");
		}
		this.blueprint.path.FlushEvents();
		yield return this.blueprint.Generate();
		this.rope.ropeBlueprint = this.blueprint;
		this.rope.surfaceCollisions = true;
		ObiParticleAttachment obiParticleAttachment = base.gameObject.AddComponent<ObiParticleAttachment>();
		obiParticleAttachment.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		obiParticleAttachment.target = ivPump;
		// As in CreateIVPump1, only group 0 is pinned at the start end, so group 1 is free.
		obiParticleAttachment.particleGroup = this.blueprint.groups[0];
		obiParticleAttachment = base.gameObject.AddComponent<ObiParticleAttachment>();
		obiParticleAttachment.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		obiParticleAttachment.target = salineLock;
		obiParticleAttachment.particleGroup = this.blueprint.groups[2];
		obiParticleAttachment = base.gameObject.AddComponent<ObiParticleAttachment>();
		obiParticleAttachment.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		obiParticleAttachment.target = salineLock;
		// With exactly two end points, groups 2 and 3 are the last two points and both follow the
		// target transform.
		obiParticleAttachment.particleGroup = this.blueprint.groups[3];
		// The resize runs after the attachments, as in CreateIVPump1.
		if (this.addLength != 0f)
		{
			this.cursor.ChangeLength(this.rope.restLength + this.addLength);
		}
		yield break;
	}

	/// <summary>
	/// Path of five points that always includes the slack point in front of spine1. The start and
	/// end pairs are pinned to origin and target; group 2, the slack point, stays free.
	/// </summary>
	private IEnumerator CreateOxygenLine(Transform origin, Transform target)
	{
		yield return 0;
		this.blueprint.path.Clear();
		float width = 0.01f;

		// add control points to the path.
		this.blueprint.path.AddControlPoint(origin.GetChild(0).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "start");
		this.blueprint.path.AddControlPoint(origin.GetChild(1).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Point 1");
		// The slack point sits half a unit along spine1's forward axis. It only shapes the initial
		// path, since its group gets no attachment.
		this.blueprint.path.AddControlPoint(PatientParts.spine1.transform.position + PatientParts.spine1.transform.forward * 0.5f, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Extra Slack Point");
		this.blueprint.path.AddControlPoint(target.GetChild(0).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Point 3");
		this.blueprint.path.AddControlPoint(target.GetChild(1).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "End");

		// apply all modifications and regenerate the path.
		this.blueprint.path.FlushEvents();

		// generate the rope geometry for this blueprint. This takes one frame or longer
		yield return this.blueprint.Generate();

		// load the generated blueprint into the rope.
		this.rope.ropeBlueprint = this.blueprint;
		this.rope.surfaceCollisions = true;

		// Start location
		ObiParticleAttachment attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = origin;
		attach.particleGroup = this.blueprint.groups[0];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = origin;
		attach.particleGroup = this.blueprint.groups[1];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = target;
		// Group 3 is the target's child 0, pinned to the target transform; index 2 is skipped
		// because it is the slack point.
		attach.particleGroup = this.blueprint.groups[3];

		// End location
		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = target;
		attach.particleGroup = this.blueprint.groups[4];
		// A length of exactly zero from OxygenLine leaves the generated rest length unchanged.
		if (this.addLength != 0)
		{
			// Stretch rope by the desired amount
			this.cursor.ChangeLength(this.rope.restLength + this.addLength);
		}
		yield break;
	}

	/// <summary>
	/// Path of four points: origin's children 4 and 5, the slack point, and the target's own
	/// position. Group 2, the slack point, is left free, and the end has a single attachment.
	/// </summary>
	private IEnumerator CreateTwelveLeadLine(Transform origin, Transform target)
	{
		yield return 0;
		this.blueprint.path.Clear();
		float width = 0.01f;

		// add control points to the path.
		this.blueprint.path.AddControlPoint(origin.GetChild(4).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "start");
		this.blueprint.path.AddControlPoint(origin.GetChild(5).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Point 1");
		this.blueprint.path.AddControlPoint(PatientParts.spine1.transform.position + PatientParts.spine1.transform.forward * 0.5f, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Extra Slack Point");
		// The end uses the target's position directly, not a child pair, so no arrival direction
		// is set.
		this.blueprint.path.AddControlPoint(target.transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "End");

		// apply all modifications and regenerate the path.
		this.blueprint.path.FlushEvents();

		// generate the rope geometry for this blueprint. This takes one frame or longer
		yield return this.blueprint.Generate();

		// load the generated blueprint into the rope.
		this.rope.ropeBlueprint = this.blueprint;
		this.rope.surfaceCollisions = true;
		// Self-collisions are turned off, so the rope's particles do not collide with one another.
		this.rope.selfCollisions = false;

		// Start location
		ObiParticleAttachment attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = origin;
		attach.particleGroup = this.blueprint.groups[0];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = origin;
		attach.particleGroup = this.blueprint.groups[1];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = target;
		// Group 3 is the last of the four points; it is the only group pinned to the target.
		attach.particleGroup = this.blueprint.groups[3];

		if (this.addLength != 0)
		{
			// Stretch rope by the desired amount
			this.cursor.ChangeLength(this.rope.restLength + this.addLength);
		}
		yield break;
	}

	/// <summary>
	/// Both ends are defined by nested children: origin's child 6 and target's child 2 each supply
	/// a pair of points. The end particles are pinned to those grandchildren, not to target.
	/// </summary>
	private IEnumerator CreateDefibLine(Transform origin, Transform target)
	{
		yield return 0;
		this.blueprint.path.Clear();
		float width = 0.01f;

		// add control points to the path.
		this.blueprint.path.AddControlPoint(origin.GetChild(6).GetChild(0).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "start");
		this.blueprint.path.AddControlPoint(origin.GetChild(6).GetChild(1).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Point 1");
		this.blueprint.path.AddControlPoint(target.GetChild(2).GetChild(0).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Point2");
		this.blueprint.path.AddControlPoint(target.GetChild(2).GetChild(1).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "End");

		// apply all modifications and regenerate the path.
		this.blueprint.path.FlushEvents();

		// generate the rope geometry for this blueprint. This takes one frame or longer
		yield return this.blueprint.Generate();

		// load the generated blueprint into the rope.
		this.rope.ropeBlueprint = this.blueprint;
		this.rope.surfaceCollisions = true;
		// As in the twelve-lead line, self-collisions are disabled.
		this.rope.selfCollisions = false;

		// Start location
		ObiParticleAttachment attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = origin;
		attach.particleGroup = this.blueprint.groups[0];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = origin;
		// Group 1 comes from origin's grandchild, but like group 0 it follows origin itself.
		attach.particleGroup = this.blueprint.groups[1];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		// Each end group follows the exact grandchild its control point came from, so the end
		// tracks those two transforms separately.
		attach.target = target.GetChild(2).GetChild(0);
		attach.particleGroup = this.blueprint.groups[2];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = target.GetChild(2).GetChild(1);
		// Group 3 is the last point, target's child 2's child 1.
		attach.particleGroup = this.blueprint.groups[3];

		if (this.addLength != 0)
		{
			// Stretch rope by the desired amount
			this.cursor.ChangeLength(this.rope.restLength + this.addLength);
		}
		yield break;
	}

	/// <summary>
	/// Path of four points, or five when side is "left". Origin's children 2 and 3 start it, an
	/// optional slack point follows, and target's children 0 and 1 end it.
	/// </summary>
	private IEnumerator CreatePulseOxLine(Transform origin, Transform target, string side)
	{
		yield return 0;
		this.blueprint.path.Clear();
		float width = 0.01f;

		// Origin's children 2 and 3 are the start pair here, while the twelve-lead line uses 4 and
		// 5 and the defib line uses child 6.
		this.blueprint.path.AddControlPoint(origin.GetChild(2).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "start");
		this.blueprint.path.AddControlPoint(origin.GetChild(3).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Point 1");
		// The comparison is exact and case-sensitive, so "Left" gets no slack point.
		if (side == "left")
		{
			this.blueprint.path.AddControlPoint(PatientParts.spine1.transform.position + PatientParts.spine1.transform.forward * 0.5f, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Extra Slack Point");
		}
		this.blueprint.path.AddControlPoint(target.GetChild(0).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Point 3");
		this.blueprint.path.AddControlPoint(target.GetChild(1).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "End");

		// apply all modifications and regenerate the path.
		this.blueprint.path.FlushEvents();

		// generate the rope geometry for this blueprint. This takes one frame or longer
		yield return this.blueprint.Generate();

		// load the generated blueprint into the rope.
		this.rope.ropeBlueprint = this.blueprint;
		this.rope.surfaceCollisions = true;
		// Self-collisions off, matching the other lines that run to the same origin.
		this.rope.selfCollisions = false;

		// Start location
		ObiParticleAttachment attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = origin;
		attach.particleGroup = this.blueprint.groups[0];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = origin;
		// Both start groups follow origin, whichever side is used.
		attach.particleGroup = this.blueprint.groups[1];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = target;
		// Only the left side's path has the slack point, so its last two groups are 3 and 4. Any
		// other side value, including null, has no slack point and its last two are 2 and 3.
		if (side == "left")
		{
			attach.particleGroup = this.blueprint.groups[3];
		}
		else
		{
			attach.particleGroup = this.blueprint.groups[2];
		}

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = target;
			
		// Same rule as the branch above: the second end group is the last control point, index 4
		// with the slack point or 3 without.
		if (side == "left")
		{
			attach.particleGroup = this.blueprint.groups[4];
		}
		else
		{
			attach.particleGroup = this.blueprint.groups[3];
		}


		// With addLength -0.1 from PulseOxLine, a rest length of 1.2 becomes 1.1.
		if (this.addLength != 0)
		{
			// Stretch rope by the desired amount
			this.cursor.ChangeLength(this.rope.restLength + this.addLength);
		}
		yield break;
	}

	/// <summary>
	/// Path of four points from the cylinder's children 2 and 3 to the mask's children 0 and 1.
	/// Both groups at each end follow that end's transform.
	/// </summary>
	private IEnumerator CreateCPAPTube(Transform cylinder, Transform mask)
	{
		yield return 0;
		this.blueprint.path.Clear();
		float width = 0.01f;

		// The cylinder must have at least four children.
		this.blueprint.path.AddControlPoint(cylinder.GetChild(2).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "start");
		this.blueprint.path.AddControlPoint(cylinder.GetChild(3).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Point 1");
		this.blueprint.path.AddControlPoint(mask.GetChild(0).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "Point 3");
		this.blueprint.path.AddControlPoint(mask.GetChild(1).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 0, Color.white, "End");

		// apply all modifications and regenerate the path.
		this.blueprint.path.FlushEvents();

		// generate the rope geometry for this blueprint. This takes one frame or longer
		yield return this.blueprint.Generate();

		// load the generated blueprint into the rope.
		this.rope.ropeBlueprint = this.blueprint;
		this.rope.surfaceCollisions = true;

		// Start location
		ObiParticleAttachment attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = cylinder;
		attach.particleGroup = this.blueprint.groups[0];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = cylinder;
		attach.particleGroup = this.blueprint.groups[1];

		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = mask;
		// Group 2 comes from the mask's child 0, but it is pinned to the mask transform itself.
		attach.particleGroup = this.blueprint.groups[2];

		// End location
		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = mask;
		attach.particleGroup = this.blueprint.groups[3];
		// With 0.2 from CPAPTube, a rest length of 0.9 becomes 1.1.
		if (this.addLength != 0)
		{
			// Stretch rope by the desired amount
			this.cursor.ChangeLength(this.rope.restLength + this.addLength);
		}
		yield break;
	}

	/// <summary>
	/// Path of three points: the start, a point 0.03 above the end, then the end. Only the first
	/// and last groups are pinned, so the middle group hangs free.
	/// </summary>
	private IEnumerator CreateTwoPointLine(Transform startPoint, Transform endPoint, float length)
	{
		yield return 0;
		this.blueprint.path.Clear();

		// Uses 0.1 for this per-point value, like CreateRope, rather than the 0.01 of the other
		// lines.
		float width = 0.1f;

		// add control points to the path.
		this.blueprint.path.AddControlPoint(startPoint.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 1, Color.white, "Start");

		// The mid point copies the end's x and z and adds 0.03 to y, so the rope drops straight
		// down onto the end.
		this.blueprint.path.AddControlPoint(new Vector3(endPoint.position.x, endPoint.position.y + 0.03f, endPoint.position.z), Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 1, Color.white, "Mid");
		// The end point is given 2 in the integer argument, while the start and mid points get 1.
		this.blueprint.path.AddControlPoint(endPoint.position, Vector3.zero, Vector3.zero, Vector3.zero, width, 0.1f, this.lineSize, 2, Color.white, "End");

		// The length is copied into the field here, after the one-frame wait, and read by the
		// check below.
		this.addLength = length;

		// apply all modifications and regenerate the path.
		this.blueprint.path.FlushEvents();

		// generate the rope geometry for this blueprint. This takes one frame or longer
		yield return this.blueprint.Generate();

		// load the generated blueprint into the rope.
		this.rope.ropeBlueprint = this.blueprint;
		this.rope.surfaceCollisions = true;

		// A length of exactly zero keeps the generated rest length.
		if (this.addLength != 0)
		{
			// Stretch rope by the desired amount
			this.cursor.ChangeLength(this.rope.restLength + this.addLength);
		}

		// Start location
		ObiParticleAttachment attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = startPoint;
		// Group 0 is the start point, pinned to startPoint.
		attach.particleGroup = this.blueprint.groups[0];

		// End location
		attach = base.gameObject.AddComponent<ObiParticleAttachment>();
		attach.attachmentType = ObiParticleAttachment.AttachmentType.Static;
		attach.target = endPoint;
		// Group 2 is the end point, while group 1, the raised mid point, has no attachment.
		attach.particleGroup = this.blueprint.groups[2];

		yield break;
	}

	/// <summary>
	/// Destroys the blueprint the field refers to when this component is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		// DestroyImmediate removes the blueprint at once rather than at the end of the frame.
		UnityEngine.Object.DestroyImmediate(this.blueprint);
	}

	/// <summary>
	/// Set by every entry method from this GameObject's components; it receives the generated
	/// blueprint.
	/// </summary>
	private ObiRope rope;

	/// <summary>
	/// Replaced by every entry call, and the most recent instance is the one OnDestroy destroys.
	/// </summary>
	private ObiRopeBlueprint blueprint;

	/// <summary>
	/// Used only to call ChangeLength after generation.
	/// </summary>
	private ObiRopeCursor cursor;

	/// <summary>
	/// Thickness for the current line. Set by every entry method except Rope, and read by the
	/// coroutines when they add control points after the first yield.
	/// </summary>
	private float lineSize;

	/// <summary>
	/// Extra length for the current line; an exact zero skips the resize. Set by the entry methods
	/// (or by CreateTwoPointLine) and read after generation.
	/// </summary>
	private float addLength;

	/// <summary>
	/// Filled in Start from PatientParts.patient.
	/// </summary>
	private GameObject patient;
}
