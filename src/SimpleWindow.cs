/*
 * Fades a window in or out by cross-fading its Animator to the "Fade-in" or "Fade-out" state over
 * a 0.1 transition.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleWindow : MonoBehaviour
{
    private Animator mwAnimator;

    // Start is called before the first frame update
    void Start()
    {
        mwAnimator = this.gameObject.GetComponent<Animator>();
    }

    public void OpenWindow()
    {
        mwAnimator.CrossFade("Fade-in", 0.1f);
    }

    public void CloseWindow()
    {
        mwAnimator.CrossFade("Fade-out", 0.1f);
    }

    
}
