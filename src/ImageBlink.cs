using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Toggles the sprite on and off every blinkRate seconds for as long as the object is active.
/// </summary>
public class ImageBlink : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    public float blinkRate;

    void OnEnable()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        StartCoroutine(Blink());
    }

    IEnumerator Blink()
    {
        // Disabling the object stops the coroutine, and OnEnable starts it again, so blinking
        // resumes on re-enable.
        while (true)
        {
            spriteRenderer.enabled = true;
            yield return new WaitForSeconds(blinkRate);
            spriteRenderer.enabled = false;
            yield return new WaitForSeconds(blinkRate);
        }
    }
}
