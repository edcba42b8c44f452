// Stand-in for the Obi rope package: solver, ropes, blueprints, paths, cursors and attachments keep their data; nothing is simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    /// <summary>
    /// ObiSolver is empty here; in Obi it holds and simulates the particles of the ropes that use
    /// it.
    /// </summary>
    public class ObiSolver : MonoBehaviour { }

    public class ObiParticleGroup : ScriptableObject { }

    public class ObiPath
    {
        public struct ControlPoint
        {
            public Vector3 position, inTangent, outTangent, normal;
            public float mass, rotationalMass, thickness;
            public int filter;
            public Color color;
            public string name;
        }

        public readonly List<ControlPoint> controlPoints = new List<ControlPoint>();
        public event Action OnPathChanged;
        public int ControlPointCount => controlPoints.Count;

        public void Clear() => controlPoints.Clear();

        public void AddControlPoint(Vector3 position, Vector3 inTangentVector, Vector3 outTangentVector, Vector3 normal, float mass, float rotationalMass, float thickness, int filter, Color color, string name)
        {
            controlPoints.Add(new ControlPoint { position = position, inTangent = inTangentVector, outTangent = outTangentVector, normal = normal, mass = mass, rotationalMass = rotationalMass, thickness = thickness, filter = filter, color = color, name = name });
        }

        // Tells listeners (the blueprint) that the control points changed.
        public void FlushEvents() => OnPathChanged?.Invoke();
    }

    public class ObiRopeBlueprint : ScriptableObject
    {
        public float resolution = 1f;
        public int pooledParticles = 100;
        public readonly ObiPath path = new ObiPath();
        public List<ObiParticleGroup> groups = new List<ObiParticleGroup>();
        public float restLength { get; private set; }

        public ObiRopeBlueprint() { path.OnPathChanged += SyncGroups; }

        // One particle group per control point, in path order and named after it.
        void SyncGroups()
        {
            var cps = path.controlPoints;
            while (groups.Count > cps.Count) groups.RemoveAt(groups.Count - 1);
            while (groups.Count < cps.Count) groups.Add(new ObiParticleGroup());
            for (int i = 0; i < cps.Count; i++) groups[i].name = cps[i].name;
        }

        // Builds the rope over a frame: groups as above, rest length along the control points.
        public IEnumerator Generate()
        {
            yield return null;
            SyncGroups();
            float length = 0;
            // Rest length is the sum of straight distances between control points, with the
            // tangents ignored; Obi measures the rope along its curved path.
            for (int i = 1; i < path.controlPoints.Count; i++)
                length += Vector3.Distance(path.controlPoints[i - 1].position, path.controlPoints[i].position);
            restLength = length;
        }
    }

    public class ObiRope : MonoBehaviour
    {
        ObiRopeBlueprint blueprint;
        float length;
        public bool surfaceCollisions, selfCollisions;

        public ObiRopeBlueprint ropeBlueprint
        {
            get => blueprint;
            set { blueprint = value; length = value != null ? value.restLength : 0; }
        }
        public float restLength => length;
        internal void SetRestLength(float l) => length = Mathf.Max(0, l);
    }

    public class ObiRopeCursor : MonoBehaviour
    {
        /// <summary>
        /// Only the stored rest length changes, floored at zero; the Obi cursor adds or removes
        /// particles to change the rope's length.
        /// </summary>
        public void ChangeLength(float newLength) => GetComponent<ObiRope>()?.SetRestLength(newLength);
    }

    public class ObiParticleAttachment : MonoBehaviour
    {
        public enum AttachmentType { Static, Dynamic }
        public AttachmentType attachmentType = AttachmentType.Static;
        public Transform target;
        public ObiParticleGroup particleGroup;
    }
}
