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

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        StartCoroutine(Blink());
    }

    IEnumerator Blink()
    {
        // Disabling the object stops the coroutine, and Start does not run again, so blinking does
        // not resume on re-enable.
        while (true)
        {
            spriteRenderer.enabled = true;
            yield return new WaitForSeconds(blinkRate);
            spriteRenderer.enabled = false;
            yield return new WaitForSeconds(blinkRate);
        }
    }
}
