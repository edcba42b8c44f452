using UnityEngine;
using Shapes;
using UnityEngine.UI;

/// <summary>
/// Sweep-style trace. The points are laid out once across the width, and each sample overwrites the
/// y of the next point, wrapping to the start. coverBar marks the write head.
/// </summary>
public class MonitorRenderer : MonoBehaviour
{
    Polyline polyLine;
    public float yMin;
    public float yMax = 100;
    public float xRange = 10;
    RectTransform T;

    Transform coverBar;
    float previousX;
    int linePlace = 0;
    public GameObject qrsTriangle;

    private void Awake()
    {
        T = (RectTransform)transform;
        polyLine = GetComponent<Polyline>();

        // Points are spaced 0.02 s of xRange apart. Width 500 with xRange 10 gives dx =
        // 0.02/10*500 = 1, so about 500 points.
        previousX = (0 + T.pivot.x) * T.rect.width;
        float dx = DeltaTimeToDeltaX(0.02f);
        float right = T.rect.width;
        float previousY = ValueToY(Mathf.Clamp(0, yMin, yMax));
        do
        {
            polyLine.AddPoint(new Vector3(previousX + dx, previousY, 0), 0.1f);
            previousX += dx;
        } while (previousX + dx <= right);

        coverBar = transform.GetChild(0);

    }

    public void AddPoint(float t, float val)
    {
        //move the cover
        if (linePlace < (polyLine.Count - 1)){
            // On the last point the cover returns to x 0, ready for the wrap.
            coverBar.localPosition = new Vector3(polyLine.points[linePlace].point.x, 0f);
        }
        else
        {
            coverBar.localPosition = new Vector3(0, 0, 0);
        }

        float currentY = ValueToY(Mathf.Clamp(val, yMin, yMax));

        polyLine.SetPointPosition(linePlace, new Vector3(polyLine.points[linePlace].point.x, currentY, 0));
        linePlace++;
        if (linePlace == polyLine.Count)
        {
            linePlace = 0;
        }
        
    }

    public void AddSyncPoint(float t, float val)
    {
        //move the cover
        if (linePlace < (polyLine.Count - 1))
        {
            coverBar.localPosition = new Vector3(polyLine.points[linePlace].point.x, 0f);
        }
        else
        {
            coverBar.localPosition = new Vector3(0, 0, 0);
        }

        float currentY = ValueToY(Mathf.Clamp(val, yMin, yMax));

        polyLine.SetPointPosition(linePlace, new Vector3(polyLine.points[linePlace].point.x, currentY, 0));

        //qrsTriangle to sit on the point, 1 if on the sync, height of line if doesn't exist
        GameObject currentObject = Instantiate(qrsTriangle, transform);

        // A sync value below 0.5 puts the marker at the height of value 1 instead of on the trace.
        if(val <0.5)
        {
            currentObject.transform.localPosition = new Vector3(polyLine.points[linePlace].point.x, (ValueToY(Mathf.Clamp(1, yMin, yMax))), 0);
         } else
        {
            currentObject.transform.localPosition = new Vector3(polyLine.points[linePlace].point.x, currentY, 0);
        }

        linePlace++;
        if (linePlace == polyLine.Count)
        {
            linePlace = 0;
        }
    }

        float DeltaTimeToDeltaX(float t)
    {
        return t / xRange * T.rect.width;
    }
    float ValueToY(float val)
    {
        // Maps yMin..yMax onto the rect height relative to the pivot. With 0..100, pivot 0.5 and
        // height 200, the value 75 gives (0.75-0.5)*200 = 50. yMax must differ from yMin.
        return ((val - yMin) / (yMax - yMin) - T.pivot.y) * T.rect.height;
    }
}
