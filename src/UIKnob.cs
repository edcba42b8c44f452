using UnityEngine;
using UnityEngine.EventSystems;

public class UIKnob : MonoBehaviour, IDragHandler, IBeginDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public AudioClip clickClip, pressClip;
    AudioSource audioSource;
    float startAngle;
    public LifePakApplied lifepakScript;
    bool dragging;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = PatientParts.patient.GetComponent<Physiology>().aud;
    }

    /// <summary>
    /// dragging resets on every press, so a release with no drag counts as a press.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        dragging = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!dragging)
        {
            audioSource.PlayOneShot(pressClip);
            lifepakScript.KnobPress();
        }
    }

    /// <summary>
    /// Pointer angle around the knob centre in screen space, in degrees within -180 to 180.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        Vector3 objectPos = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 diff = Input.mousePosition - objectPos;
        startAngle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
    }

    public void OnDrag(PointerEventData eventData)
    {
        dragging = true;
        Vector3 objectPos = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 diff = Input.mousePosition - objectPos;
        float curAngle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        float angleDiff = curAngle - startAngle;

        // Unwraps across the ±180 seam: moving from 170 to -170 gives a raw -340, which becomes
        // +20.
        if(angleDiff > 180f)
        {
            angleDiff -= 360f;
        }
        else if (angleDiff < -180f)
        {
            angleDiff += 360f;
        }

        // Every 30° is one detent, with counterclockwise giving +1. Resetting startAngle measures
        // the next detent from here.
        if (angleDiff > 30f)
        {
            lifepakScript.KnobTurn(1f);
            startAngle = curAngle;
            audioSource.PlayOneShot(clickClip);
        }
        if (angleDiff < -30f)
        {
            lifepakScript.KnobTurn(-1f);
            startAngle = curAngle;
            audioSource.PlayOneShot(clickClip);
        }
    }
}
