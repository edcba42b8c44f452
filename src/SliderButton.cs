/*
 * Swaps a button's sprite between default, hover and selected states, plays hover and click
 * sounds, and invokes OnEvent when pressed. selected outranks hovering: while selected, entering
 * or leaving changes neither the sprite nor plays the hover sound, and Deselect falls back to
 * hover or default based on hovering. Highlight and Default change only the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SliderButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public bool selected;
    private bool hovering;
    public Image image;
    public Sprite defaultSprite, hoverSprite, selectedSprite, disabledSprite;
    AudioSource aud;
    public AudioClip clipHover, clipClick;

    [System.Serializable] public class MyEventType:UnityEvent { }
    public MyEventType OnEvent;

    public void Select() {
        selected = true;
        image.sprite = selectedSprite;
    }
    public void Deselect() {
        selected = false;
        if (hovering)
            image.sprite = hoverSprite;
        else
            image.sprite = defaultSprite;
    }

    public void Highlight() {
        image.sprite = selectedSprite;  
    }
    public void Default() {
        image.sprite = defaultSprite;
    }

    public void OnPointerEnter(PointerEventData eventData) {
        hovering = true;
        if (!selected) {
            image.sprite = hoverSprite;
            aud.PlayOneShot(clipHover);
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        hovering = false;
        if (!selected)
            image.sprite = defaultSprite;
    }

    public void OnPointerDown(PointerEventData eventData) {
        aud.PlayOneShot(clipClick);
        Select();
        OnEvent.Invoke();
    }
    public void OnPointerUp(PointerEventData eventData) {
        // Deselects on release only if the left mouse button is no longer held.
        if (!Input.GetMouseButton(0))
            Deselect();
    }

    private void Start() {
        // Start overwrites any inspector-assigned image with the Image on this object.
        image = GetComponent<Image>();
        aud = GetComponentInParent<AudioSource>();
    }
}
