using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// Sprite-swap button. While selected, hover and exit leave the sprite alone, so the selected look
/// lasts until Deselect.
/// </summary>
public class UIButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public bool selected;
    public Image image;
    public Sprite defaultSprite;
    public Sprite hoverSprite;
    public Sprite selectedSprite;
    public Sprite disabledSprite;
    AudioSource aud;
    public AudioClip clipHover;
    public AudioClip clipClick;

    public MyEventType OnEvent;

    /// <summary>
    /// The serializable subclass lets the event be wired in the Inspector.
    /// </summary>
    [System.Serializable]
    public class MyEventType : UnityEvent
    {

    }

    public void Select()
    {
        selected = true;
        image.sprite = selectedSprite;
    }

    public void Deselect()
    {
        selected = false;
        image.sprite = defaultSprite;
    }

    /// <summary>
    /// Highlight and Default change only the sprite, not the selected flag.
    /// </summary>
    public void Highlight()
    {
        image.sprite = selectedSprite;
    }

    public void Default()
    {
        image.sprite = defaultSprite;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!selected)
        {
            image.sprite = hoverSprite;
            aud.PlayOneShot(clipHover);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!selected) image.sprite = defaultSprite;
    }

    /// <summary>
    /// A click always selects, even when already selected, and plays the sound before listeners
    /// run.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        aud.PlayOneShot(clipClick);
        Select();
        OnEvent.Invoke();
    }

    /// <summary>
    /// Any Inspector-assigned image is replaced by this object's own Image. The AudioSource may
    /// come from a parent.
    /// </summary>
    void Start()
    {
        image = GetComponent<Image>();
        aud = GetComponentInParent<AudioSource>();
    }
}
