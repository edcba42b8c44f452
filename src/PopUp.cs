/*
 * Animates a pop-up panel open or closed by scaling it over 0.2 seconds of unscaled time, playing
 * a sound for each. OpenNext closes this panel and expands another after a one-second realtime
 * pause. After each animation any child scroll view is reset to its start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PopUp : MonoBehaviour {
    private AudioSource aud;
    public AudioClip clip_Open;
    public AudioClip clip_Close;
    private ScrollRect myScrollRect;

    public bool isExpanded = false;

    void Awake() {
        aud = transform.GetComponentInParent<AudioSource>();
        myScrollRect = GetComponentInChildren<ScrollRect>();
    }
    public void Expand() {
        aud.PlayOneShot(clip_Open);
        StartCoroutine(ScaleUpAndDown(new Vector3(1f, 1f, 1f)));
        // isExpanded changes immediately, while the scaling is still running.
        isExpanded = true;
    }

    public void Contract() {
        aud.PlayOneShot(clip_Close);
        StartCoroutine(ScaleUpAndDown(new Vector3(0, 0, 0)));
        isExpanded = false;
    }

    public void OpenNext(PopUp toOpen) {
        StartCoroutine(OpenNextCoroutine(toOpen));
    }

    public IEnumerator OpenNextCoroutine(PopUp toOpen) {
        aud.PlayOneShot(clip_Close);
        StartCoroutine(ScaleUpAndDown(new Vector3(0, 0, 0)));
        // A realtime wait is used so the hand-off still happens when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1f);
        toOpen.Expand();
    }

    private IEnumerator ScaleUpAndDown(Vector3 newScale) {
        float elapsedTime = 0;
        float timeTakes = 0.2f;

        while (elapsedTime < timeTakes) {
            // Each step lerps from the current scale rather than the start, so the panel eases
            // toward the target and is snapped exactly once the time is up.
            transform.localScale = Vector3.Lerp(transform.localScale, newScale, (elapsedTime / timeTakes));
            elapsedTime += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }

        transform.localScale = newScale;

        if (myScrollRect != null) {
            // Resetting anchoredPosition returns the scroll view to its origin, so a reopened
            // panel starts at the top.
            myScrollRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }
    }
}
