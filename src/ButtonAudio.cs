/*
 * Plays hover and click sounds through the parent's AudioSource for a Button or Scrollbar on the
 * same object, but only while that control is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonAudio : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    private AudioSource aud;
    private Button button;
    private Scrollbar scrollBar;
    public AudioClip clipHover, clipClick;

    void Start()
    {
        aud = GetComponentInParent<AudioSource>();
        // Lets these sounds play even while the AudioListener is paused.
        aud.ignoreListenerPause = true;
        button = GetComponent<Button>();
        scrollBar = GetComponent<Scrollbar>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Hover();  
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Click();        
    }

    public void Hover()
    {
        // A non-interactable Button falls through to the Scrollbar check, so a Scrollbar on the
        // same object can still play its sound.
        if(button != null && button.interactable)
        {
            aud.PlayOneShot(clipHover);
        }
        else if(scrollBar != null && scrollBar.interactable)
        {
            aud.PlayOneShot(clipHover);
        }
    }

    public void Click()
    {
        if(button != null && button.interactable)
        {
            aud.PlayOneShot(clipClick);
        }
        else if(scrollBar != null && scrollBar.interactable)
        {
            aud.PlayOneShot(clipClick);
        }
    }
}
