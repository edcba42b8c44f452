/*
 * A sliding on/off switch. A click flips selected, animates the knob between x -30 and 30 while
 * two masks trade 60 units of width, and then invokes OnEvent. ToggleOn sets either end state
 * instantly. cursorExit tracks hover so the hover or default sprites can be chosen, and locked
 * drops clicks while a slide is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NewToggle : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public bool selected;
    public Image circle;
    private Image background;
    public Sprite defaultBackground;
    public Sprite hoverBackground;
    public Sprite selectedBackground;
    public Sprite defaultCircle;
    public Sprite hoverCircle;
    public Sprite selectedCircle;
    /// <summary>
    /// True while the pointer is outside. Select reads it to choose between hover and default
    /// sprites.
    /// </summary>
    private bool cursorExit = true;
    AudioSource aud;
    public AudioClip clipHover;
    public AudioClip clipClick;
    public RectTransform offMask;
    public RectTransform onMask;

    /// <summary>
    /// Set for the whole length of a slide coroutine. OnPointerClick ignores clicks while it is
    /// set.
    /// </summary>
    bool locked;

    /// <summary>
    /// Serializable, so listeners can be wired in the Inspector.
    /// </summary>
    [System.Serializable]
    public class MyEventType : UnityEvent { };

    public MyEventType OnEvent;

    /// <summary>
    /// Jumps straight to an end state with no animation, sound or OnEvent call. It uses background,
    /// which is set in Awake, so it must not run before Awake.
    /// </summary>
    public void ToggleOn(bool toggleState)
    {
        if (toggleState)
        {
            selected = true;
            background.sprite = selectedBackground;
            circle.sprite = defaultCircle;
            circle.rectTransform.anchoredPosition = new Vector2(30, circle.rectTransform.anchoredPosition.y);
            onMask.sizeDelta = new Vector2(60, onMask.sizeDelta.y);
            offMask.sizeDelta = new Vector2(0, offMask.sizeDelta.y);
        }
        else
        {

            selected = false;
            background.sprite = defaultBackground;
            circle.sprite = defaultCircle;
            circle.rectTransform.anchoredPosition = new Vector2(-30, circle.rectTransform.anchoredPosition.y);
            onMask.sizeDelta = new Vector2(0, onMask.sizeDelta.y);
            offMask.sizeDelta = new Vector2(60, offMask.sizeDelta.y);
        }
    }

    IEnumerator SlideOn()
    {
        locked = true;

        RectTransform circleTransform = circle.rectTransform;

        // Each step moves the knob 10 and each mask 1. Starting from -30, this takes 6 steps (-20,
        // -10, 0, 10, 20, 30), and each wait lasts at least one frame. By the end the masks have
        // only shifted 6 units.
        while (circleTransform.anchoredPosition.x < 30f)
        {
            onMask.sizeDelta += new Vector2(1, 0);
            offMask.sizeDelta -= new Vector2(1, 0);

            circleTransform.anchoredPosition += new Vector2(10, 0);
            yield return new WaitForSeconds(0.01f);
        }

        // End values are set outright: the masks jump to the full 60/0 split, and the knob lands
        // exactly on 30 even if it started off the 10-unit grid.
        circleTransform.anchoredPosition = new Vector2(30, circleTransform.anchoredPosition.y);
        onMask.sizeDelta = new Vector2(60, onMask.sizeDelta.y);
        offMask.sizeDelta = new Vector2(0, offMask.sizeDelta.y);

        locked = false;

        yield return null;
    }

    IEnumerator SlideOff()
    {
        locked = true;

        RectTransform circleTransform = circle.rectTransform;

        // Mirrors SlideOn, moving the knob left 10 per step until it reaches -30, then snapping
        // the knob and masks to the off layout.
        while (circleTransform.anchoredPosition.x > -30f)
        {
            onMask.sizeDelta -= new Vector2(1, 0);
            offMask.sizeDelta += new Vector2(1, 0);

            circleTransform.anchoredPosition -= new Vector2(10, 0);
            yield return new WaitForSeconds(0.01f);
        }

        circleTransform.anchoredPosition = new Vector2(-30, circleTransform.anchoredPosition.y);
        onMask.sizeDelta = new Vector2(0, onMask.sizeDelta.y);
        offMask.sizeDelta = new Vector2(60, offMask.sizeDelta.y);

        locked = false;
        yield return null;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        cursorExit = false;
        // While selected, the background keeps its selected sprite and only the knob shows hover.
        if (!selected)
        {
            background.sprite = hoverBackground;
            circle.sprite = hoverCircle;
            aud.PlayOneShot(clipHover);
        }
        else
        {
            circle.sprite = hoverCircle;
            aud.PlayOneShot(clipHover);
        }

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        cursorExit = true;
        if (!selected)
        {
            // Unselected, both the background and the knob return to default. Selected, only the
            // knob does.
            background.sprite = defaultBackground;
            circle.sprite = defaultCircle;
        }
        else
        {
            circle.sprite = defaultCircle;
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks during a slide are dropped completely, with no sound, no Select and no OnEvent.
        if (!locked)
        {
            aud.PlayOneShot(clipClick);
            Select();

            // OnEvent runs after Select, so listeners see the new value of selected.
            OnEvent.Invoke();
        }
    }

    private void Awake()
    {
        aud = GetComponentInParent<AudioSource>();
        background = GetComponent<Image>();
    }

    /// <summary>
    /// Flips selected, picks sprites based on whether the pointer is over the switch, and starts
    /// the matching slide. It does not check locked itself.
    /// </summary>
    public void Select()
    {
        if (selected == true)
        {
            selected = false;

            if (cursorExit == true)
            {
                background.sprite = defaultBackground;
                circle.sprite = defaultCircle;
            }
            else
            {
                background.sprite = hoverBackground;
                circle.sprite = hoverCircle;
            }
            StartCoroutine(SlideOff());
        }
        else
        {
            selected = true;
            background.sprite = selectedBackground;
            if (cursorExit == true)
            {
                circle.sprite = defaultCircle;
            }
            else
            {
                circle.sprite = hoverCircle;
            }

            StartCoroutine(SlideOn());
        }
    }

    /// <summary>
    /// Changes only the flag and the sprites. The knob and masks stay where they are.
    /// </summary>
    public void Deselect()
    {
        selected = false;
        background.sprite = defaultBackground;
        circle.sprite = defaultCircle;
    }
}
