/*
 * A custom pull-down header driven by a string state machine over pointer events. A click on a
 * collapsed header expands it, and leaving it, clicking again or choosing an item collapses it.
 * The states expanding, open, close and off record pointer moves during the 0.2 s expand
 * animation, or a drag out with the button held. ExpandMenu and Update then finish the change
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NewDropdown : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public string selection;
    public Image image;

    public Sprite defaultSprite;
    public Sprite hoverSprite;
    public Sprite selectedSprite;

    string state = "collapsed";
    public ArrowScript arrow;

    AudioSource aud;
    public AudioClip clipHover;
    public AudioClip clipClick;
    public AudioClip clipExpand;
    public AudioClip clipCollapse;

    public TMPro.TextMeshProUGUI titleText;
    Animator anim;
    CanvasGroup canvasGroup;

    void Start()
    {
        // Audio, animator and canvas group are taken from parent objects, so the header must sit
        // under objects that carry them.
        aud = GetComponentInParent<AudioSource>();
        anim = GetComponentInParent<Animator>();
        canvasGroup = GetComponentInParent<CanvasGroup>();
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (state == "off")
            {
                StartCoroutine(CollapseMenu());
            }
        }
    }

    IEnumerator ExpandMenu()

    {
        state = "expanding";
        image.sprite = selectedSprite;
        arrow.Rotate();

        anim.Play("Pulldown Expand");

        // This is a realtime wait, so the expand still finishes when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.2f);

        // If the pointer left during the animation, the state is close and the menu collapses now.
        // If something already collapsed it, it stays collapsed.
        if (state == "close")
            StartCoroutine(CollapseMenu());
        else if (state != "collapsed")
            state = "expanded";

        yield return null;
    }

    IEnumerator CollapseMenu()
    {
        anim.Play("Pulldown Collapse");
        state = "collapsed";

        EventSystem.current.GetComponent<EventSystem>().SetSelectedGameObject(null);
        image.sprite = defaultSprite;
        arrow.Default();

        yield return null;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (state == "collapsed")
        {
            image.sprite = hoverSprite;
            arrow.Hover();
            aud.PlayOneShot(clipHover);
        }
        else if (state == "expanding" || state == "close")
        {
            state = "open";
        }
        else if (state == "off")
        {
            state = "expanded";
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (state == "collapsed")
        {
            image.sprite = defaultSprite;
            arrow.Default();
        }
        else if (state == "expanded")
        {
            if (Input.GetMouseButton(0))
            {
                // Leaving with the button held sets off, and Update collapses the menu on release.
                // If the pointer returns first, OnPointerEnter restores expanded.
                state = "off";
            }
            else
            {
                StartCoroutine(CollapseMenu());
            }
        }
        else if (state == "expanding" || state == "open")
        {
            state = "close";
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks pressed on an object named Handle are ignored, so using the handle does not
        // toggle the menu.
        if (eventData.rawPointerPress.name != "Handle")
        {
            aud.PlayOneShot(clipClick);
            if (state == "collapsed")
            {
                StartCoroutine(ExpandMenu());
            }
            else if (state == "expanded")
            {
                StartCoroutine(CollapseMenu());
            }
        }
    }

    public void Selection(string selection)
    {
        this.selection = selection;
        StartCoroutine(CollapseMenu());
        titleText.text = selection;
    }
}
