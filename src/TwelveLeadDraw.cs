using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class TwelveLeadDraw : MonoBehaviour
{
    UILineRenderer lineRenderer;
    public List<float> lineList = new List<float>();
    public Shapes.Polyline polyLine;

    // Start is called before the first frame update
    void Start()
    {
        lineRenderer = GetComponent<UILineRenderer>();
    }

    /// <summary>
    /// Samples are spaced 0.02 units on x, so 500 samples span 10 units. The same trace feeds both
    /// the polyline and the UI line.
    /// </summary>
    public void PrintECG()
    {
        int i = 0;
        List<Vector2> points = new List<Vector2>();
        foreach (float line in lineList)
        {
            points.Add(new Vector2(i * 0.02f, line));
            polyLine.AddPoint(new Vector3(i * 0.02f, line, 0), Color.black);
            i += 1;
        }
        // Shapes only rebuilds the polyline mesh once it is flagged out of date.
        polyLine.meshOutOfDate = true;
        lineRenderer.Points = points.ToArray();
    }

    /// <summary>
    /// PrintECG appends to the polyline, so call this before printing again or traces accumulate.
    /// </summary>
    public void ClearPrintout()
    {
        polyLine.points.Clear();
        polyLine.meshOutOfDate = true;
        lineList.Clear();
    }
}
