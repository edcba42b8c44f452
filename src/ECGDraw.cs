/*
 * Lets a user trace a waveform by clicking, then turns it into evenly spaced samples. Each click
 * inside the canvas adds a point to lineRenderer and rewrites textOutput as "x,y" pairs joined by
 * semicolons. Convert then resamples that text into comma-separated y values spaced 0.02 apart,
 * and DrawOutput plots such a list on lineOutput. The text field is the only hand-off between
 * these steps, so Convert expects the semicolon format, DrawOutput expects the comma format, and
 * each one overwrites the field.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

public class ECGDraw : MonoBehaviour
{
    private NewUILineRenderer lineRenderer;
    public RectTransform myRect;
    public RectTransform myCanvas;
    public TMP_InputField textOutput;
    public TextMeshProUGUI outputLength;
    public UILineRenderer lineOutput;

    // Start is called before the first frame update
    void Start()
    {
        lineRenderer = GetComponent<NewUILineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            // The click counts only if it lands inside myCanvas's own rect, measured in that
            // rect's local space.
            Vector2 mouse = myCanvas.InverseTransformPoint(Input.mousePosition);
            if (myCanvas.rect.Contains(mouse))
            {
                // A null camera is what this conversion takes for a screen-space overlay canvas;
                // the result is the click in myRect's local coordinates.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(myRect, Input.mousePosition, null, out var mousePos);
                List<Vector2> points = new List<Vector2>(lineRenderer.Points);

                points.Add(new Vector2(mousePos.x, mousePos.y));


                lineRenderer.Points = points.ToArray();

                string output = "";
                int counter = 0;
                foreach (Vector2 vector in lineRenderer.Points)
                {
                    if (counter != 0)
                    {
                        output += ";";
                    }
                    // x is divided by 250, and y is measured from the first point and divided by
                    // 100, so the first point's y is always 0. For example, a first y of 50 and a
                    // click at (500, 150) give "2,1". Invariant culture keeps the decimal mark a
                    // dot, since commas separate the values.
                    output += (vector.x / 250).ToString(CultureInfo.InvariantCulture) + "," + ((vector.y - lineRenderer.Points[0].y) / 100).ToString(CultureInfo.InvariantCulture);
                    
                    counter++;
                }

                textOutput.text = output;
            }
        }
    }

    public void Convert()
	{
        int arrayLength = 0;
        string[] pointStrings = textOutput.text.Split(';');
        Vector2[] points = new Vector2[pointStrings.Length];
        for(int i = 0; i < points.Length; i++)
		{
            string[] xy = pointStrings[i].Split(',');
            points[i] = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
		}


        string output = "";

        float startX = points[0].x;
        float endX = points[points.Length - 1].x;

        float count = 0;
        // Samples run from the first x towards the last x in steps of 0.02, and the last x itself
        // is never sampled.
        while (startX + count < endX)
        {
            Vector2 A = Vector2.zero;
            Vector2 B = Vector2.zero;
            // Takes the first point to the right of the sample and the point before it, then
            // interpolates on the line through them. For example, (0,0) and (0.1,1) give slope 10
            // and intercept 0, so the sample at 0.04 yields 0.400.
            for (int i = 1; i < points.Length; i++)
            {
                if (points[i].x > startX + count)
                {
                    B = new Vector2(points[i].x, points[i].y - points[0].y);
                    A = new Vector2(points[i - 1].x, points[i - 1].y - points[0].y);
                    break;
                }
            }

            Vector2 ab = B - A;

            float slope = ab.y / ab.x;

            float intercept = B.y - slope * B.x;


            float testY = slope * (startX + count) + intercept;

            arrayLength++;
            if (count != 0)
            {
                output += ",";
            }
            output += testY.ToString("F3", CultureInfo.InvariantCulture);
            count += 0.02f;
        }

        textOutput.text = output;
        // The reported length is the sample count times 0.02.
        outputLength.text = (arrayLength * 0.02f).ToString() + " ms";
    }

    public void DrawOutput()
	{
        ClearDraw();
        string[] yPoints = textOutput.text.Split(',');
        // Each value is plotted at x = index × 0.02, so n values span (n−1) × 0.02.
        outputLength.text = ((yPoints.Length - 1) * 0.02f).ToString() + " ms";
        for (int i = 0; i < yPoints.Length; i++)
		{
            AddPoint(i * 0.02f, float.Parse(yPoints[i], CultureInfo.InvariantCulture));
		}
	}

    private void AddPoint(float x, float y)
	{
        List<Vector2> points = new List<Vector2>(lineOutput.Points);


        points.Add(new Vector2(x, y));


        lineOutput.Points = points.ToArray();
    }
    public void ClearDraw()
	{
        outputLength.text = "";
        // Resets the line to a single origin point, which stays as the first vertex ahead of any
        // points DrawOutput adds.
        lineOutput.Points = new Vector2[] { new Vector2(0,0) };
    }
}
