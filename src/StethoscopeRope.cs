/*
 * Builds a simulated rope for the stethoscope tubing at start. It instantiates the ropeObject
 * prefab under the scene object named Obi Solver and generates an ObiRopeBlueprint through four
 * child points. It then pins the rope's four particle groups statically, the first two to child 1
 * and the last two to child 0, so the rope ends follow those children. Surface and self collisions
 * are turned off, and OnDestroy removes both the rope instance and the runtime blueprint.
 */
using UnityEngine;
using Obi;

public class StethoscopeRope : MonoBehaviour
{
    public GameObject ropeObject;
    GameObject newRope;
    GameObject solver;
    ObiRopeBlueprint blueprint;

    // Start is called before the first frame update
    void Start()
    {
        // Expects a scene object with this exact name; if none exists, Find returns null and the
        // next line throws.
        solver = GameObject.Find("Obi Solver");
        newRope = Instantiate(ropeObject, solver.transform);

        newRope.GetComponent<ObiRope>();


        var rope = CreateRope();

        rope.surfaceCollisions = false;
        rope.selfCollisions = false;
    }

    private ObiRope CreateRope()
    {
        var rope = newRope.GetComponent<ObiRope>();

        // Create the rope blueprint:
        blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
        blueprint.resolution = .1f;

        // Procedurally generated path through four control points:
        blueprint.path.Clear();
        // Control points are taken from the children's world positions once, at start; the
        // attachments below keep the ends pinned afterwards.
        blueprint.path.AddControlPoint(transform.GetChild(2).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, 0.01f, 0.1f, 0.1f, 1, Color.white, "start");
        blueprint.path.AddControlPoint(transform.GetChild(3).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, 0.01f, 0.1f, 0.1f, 1, Color.white, "mid");
        blueprint.path.AddControlPoint(transform.GetChild(0).GetChild(0).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, 0.01f, 0.1f, 0.1f, 1, Color.white, "mid2");
        blueprint.path.AddControlPoint(transform.GetChild(0).GetChild(1).transform.position, Vector3.zero, Vector3.zero, Vector3.zero, 0.01f, 0.1f, 0.1f, 1, Color.white, "end");

        // Flushes the path changes and generates the blueprint so its groups exist before they are read below.
        blueprint.path.FlushEvents();
        var generator = blueprint.Generate();
        // Generate returns an enumerator; draining it here finishes generation synchronously
        // within Start.
        while (generator.MoveNext()) { }

        rope.ropeBlueprint = blueprint;

        // Left head mapping
        var leftHeadMapping = newRope.AddComponent<ObiParticleAttachment>();
        leftHeadMapping.attachmentType = ObiParticleAttachment.AttachmentType.Static;
        leftHeadMapping.target = transform.GetChild(1);
        // The attachments read groups[0] to groups[3] in the order of the four control points
        // added above.
        leftHeadMapping.particleGroup = blueprint.groups[0];

        // Right head mapping
        var rightHeadMapping = newRope.AddComponent<ObiParticleAttachment>();

        rightHeadMapping.attachmentType = ObiParticleAttachment.AttachmentType.Static;
        rightHeadMapping.target = transform.GetChild(1);
        rightHeadMapping.particleGroup = blueprint.groups[1];

        var tailMapping = newRope.AddComponent<ObiParticleAttachment>();
        tailMapping.attachmentType = ObiParticleAttachment.AttachmentType.Static;
        tailMapping.target = transform.GetChild(0);
        tailMapping.particleGroup = blueprint.groups[2];


        var tailMapping2 = newRope.AddComponent<ObiParticleAttachment>();
        tailMapping2.attachmentType = ObiParticleAttachment.AttachmentType.Static;
        tailMapping2.target = transform.GetChild(0);
        tailMapping2.particleGroup = blueprint.groups[3];

        return rope;
    }

    private void OnDestroy()
    {
        // The blueprint came from CreateInstance and belongs to no asset or object, so it is
        // destroyed explicitly along with the rope.
        DestroyImmediate(newRope);
        DestroyImmediate(blueprint);
    }
}
