// Stand-in for the Shapes package's Polyline and Rectangle: they hold their values and draw nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Shapes
{
    public struct PolylinePoint
    {
        public Vector3 point;
        public float thickness;
        public Color color;
        public PolylinePoint(Vector3 point, float thickness = 1f) : this(point, Color.white, thickness) { }
        public PolylinePoint(Vector3 point, Color color, float thickness = 1f) { this.point = point; this.color = color; this.thickness = thickness; }
    }

    public class Polyline : MonoBehaviour
    {
        public List<PolylinePoint> points = new List<PolylinePoint>();
        public int Count => points.Count;
        public bool meshOutOfDate;
        public void AddPoint(Vector3 position, float thickness = 1f) { points.Add(new PolylinePoint(position, thickness)); meshOutOfDate = true; }
        public void AddPoint(Vector3 position, Color color) { points.Add(new PolylinePoint(position, color)); meshOutOfDate = true; }
        public void SetPointPosition(int index, Vector3 position)
        {
            PolylinePoint p = points[index];
            p.point = position;
            points[index] = p;
            meshOutOfDate = true;
        }
    }

    /// <summary>
    /// Rectangle is empty here, unlike the Shapes class, which carries size, color and other
    /// drawing settings.
    /// </summary>
    public class Rectangle : MonoBehaviour { }
}
