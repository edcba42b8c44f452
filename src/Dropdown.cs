/*
 * Drives the side panel's dropdown menu and the content window below it. A string state machine
 * coordinates pointer enter, exit and click with the expand and collapse coroutines, so a pointer
 * that leaves during the 0.2 s expand still ends with the menu collapsed. OptionClick swaps one
 * content window for another. OpenItemWindow shows a per-item window bound to a target object and
 * remembers the window to go back to, which CloseItemWindow restores. Scroll keeps the content's
 * anchored y within the visible range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class Dropdown : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Takes the values collapsed, expanding, expanded, open, close or item.
    /// </summary>
    string state = "collapsed";
    public Transform currentWindow;
    public Image image;
    public Transform dropdownContent;

    public Sprite defaultSprite;
    public Sprite hoverSprite;
    public Sprite selectedSprite;

    public ArrowScript arrow;

    AudioSource aud;
    public AudioClip clipHover;
    public AudioClip clipClick;
    public AudioClip clipExpand;
    public AudioClip clipCollapse;

    // Window Stuff
    public Transform windowAssessment;
    public TextMeshProUGUI titleText;
    public Scrollbar scrollbar;
    Animator anim;

    PreventDrag scrollRect;
    public Transform[] itemWindows;
    public GameObject closeButton;
    /// <summary>
    /// The window to return to when an item window closes. It is set only when entering item mode
    /// from another state, so opening one item window over another keeps the first saved window.
    /// </summary>
    Transform lastWindow;
    RectTransform contentRef;
    public RectTransform transRef;

    void Start()
    {
        aud = GetComponentInParent<AudioSource>();
        currentWindow = windowAssessment;
        lastWindow = currentWindow;
        anim = GetComponentInParent<Animator>();
        scrollRect = windowAssessment.GetComponentInParent<PreventDrag>();
        contentRef = windowAssessment.GetComponent<RectTransform>();
    }

    public void Scroll(Vector2 scrollDelta)
    {
        float newScrollUp = 0;
        float newScrollDown;
        // The largest offset is content height minus viewport height, or 0 when the content fits.
        if (contentRef.rect.height < transRef.rect.height) //If content is smaller than window
        {
            newScrollDown = 0;
        }
        else
        {
            newScrollDown = (contentRef.rect.height - transRef.rect.height);
        }

        // Each scroll unit moves 100 units, and a positive delta lowers y. For content 500 high in
        // a 300 view, the range is 0 to 200; at y 150, a delta of -1 gives 250, which is clamped
        // to 200.
        float newY = (contentRef.anchoredPosition + new Vector2(0.0f, -scrollDelta.y * 100)).y;
        if (newY < newScrollUp)
        {
            contentRef.anchoredPosition = new Vector2(contentRef.anchoredPosition.x, newScrollUp);
        }
        else if (newY > newScrollDown)
        {
            contentRef.anchoredPosition = new Vector2(contentRef.anchoredPosition.x, newScrollDown);
        }
        else
        {
            contentRef.anchoredPosition += new Vector2(0.0f, -scrollDelta.y * 100);
        }
    }

    // Open Transform Window
    public void OpenItemWindow(int window, GameObject targetObject)
    {
        // If an item window is already showing, it is closed and lastWindow is kept. Otherwise the
        // current window is saved as the one to return to.
        if (state == "item")
        {
            currentWindow.SendMessage("Close");
        }
        else
        {
            lastWindow = currentWindow;
        }
        // SetTarget is sent by SendMessage, so each item window needs a component with that
        // method. The window argument is an index into itemWindows.
        itemWindows[window].SendMessage("SetTarget", targetObject);
        arrow.gameObject.SetActive(false);
        closeButton.SetActive(true);
        // The visual swap waits 0.1 s inside the coroutine, while the title, scroll content and
        // state change immediately.
        StartCoroutine(OpenItemWindowCoroutine(itemWindows[window]));
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.GetComponent<RectTransform>());
        scrollRect.content = itemWindows[window].GetComponent<RectTransform>();
        contentRef = itemWindows[window].GetComponent<RectTransform>();
        titleText.text = itemWindows[window].name;
        state = "item";
    }
    // Coroutine to open to the transform window
    IEnumerator OpenItemWindowCoroutine(Transform window)
    {
        anim.Play("Collapse Menu", 1);
        yield return new WaitForSeconds(0.1f);
        currentWindow.localScale = new Vector3(0, 0, 0);
        window.localScale = new Vector3(1, 1, 1);
        anim.Play("Expand Menu", 1);
        // currentWindow changes only after the delay, so until then it still refers to the
        // previous window.
        currentWindow = window;
    }

    // Close Item Window
    public void CloseItemWindow()
    {
        // Close goes to currentWindow, which is the item window once its 0.1 s open delay has
        // passed.
        currentWindow.SendMessage("Close");
        arrow.gameObject.SetActive(true);
        closeButton.SetActive(false);
        titleText.text = lastWindow.name;
        StartCoroutine(CloseItemWindowCoroutine());
        contentRef = lastWindow.GetComponent<RectTransform>();
        state = "collapsed";
    }
    // Coroutine to close to the transform window
    IEnumerator CloseItemWindowCoroutine()
    {
        scrollbar.value = 1;
        anim.Play("Collapse Menu", 1);
        yield return new WaitForSeconds(0.1f);
        currentWindow.localScale = new Vector3(0, 0, 0);
        lastWindow.localScale = new Vector3(1, 1, 1);
        anim.Play("Expand Menu", 1);
        scrollRect.content = lastWindow.GetComponent<RectTransform>();
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.GetComponent<RectTransform>());
        currentWindow = lastWindow;
        yield return null;
    }

    // Coroutines
    IEnumerator OpenWindow(Transform window)
    {
        scrollbar.value = 1;
        anim.Play("Expand Menu", 1);
        window.localScale = new Vector3(1, 1, 1);
        scrollRect.content = window.GetComponent<RectTransform>();
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.GetComponent<RectTransform>());
        yield return null;
    }
    IEnumerator CloseWindow(Transform window)
    {
        anim.Play("Collapse Menu", 1);
        window.localScale = new Vector3(0, 0, 0);
        yield return null;
    }
    IEnumerator Option(Transform window)
    {
        // contentRef switches at once, so Scroll acts on the new window even during the
        // transition.
        contentRef = window.GetComponent<RectTransform>();
        yield return StartCoroutine(CloseWindow(currentWindow));
        yield return StartCoroutine(OpenWindow(window));
        // This runs after both coroutines finish, leaving lastWindow as the window just left.
        lastWindow = currentWindow;
        currentWindow = window;
    }
    // Register user clicking on the option.
    public void OptionClick(Transform window)
    {
        // Clicking an option first collapses an expanded menu. Choosing the window already shown
        // changes nothing further.
        if (state == "expanded")
        {
            StartCoroutine(CollapseMenu());
        }
        if (window != currentWindow)
        {
            titleText.text = window.name;
            StartCoroutine(Option(window));
        }
    }

    //Expanding the dropdown menu.
    IEnumerator ExpandMenu()
    {
        state = "expanding";
        image.sprite = selectedSprite;

        arrow.Rotate();

        anim.Play("Expand Dropdown", 0);
        yield return new WaitForSeconds(0.2f);

        // If the pointer left during the 0.2 s animation, OnPointerExit set the state to close, so
        // the menu collapses here. If the pointer came back, the state is open and becomes
        // expanded.
        if (state == "close")
        {
            StartCoroutine(CollapseMenu());
        }
        else
        {
            state = "expanded";
        }

        yield return null;
    }

    //Collapsing dropdown menu
    IEnumerator CollapseMenu()
    {
        anim.Play("Collapse Dropdown", 0);
        state = "collapsed";
        EventSystem.current.GetComponent<EventSystem>().SetSelectedGameObject(null);
        image.sprite = defaultSprite;
        arrow.Default();

        yield return null;
    }

    public void Highlight()
    {
        image.sprite = selectedSprite;
    }
    public void Default()
    {
        image.sprite = defaultSprite;
    }

    //Events for highlighting the image, changing colours and toggling the menu.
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
            // Re-entering during the expand cancels a pending close.
            state = "open";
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
            // Leaving an expanded menu collapses it at once. Leaving mid-expand only marks it to
            // close when ExpandMenu finishes.
            StartCoroutine(CollapseMenu());
        }
        else if (state == "expanding" || state == "open")
        {
            state = "close";
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        aud.PlayOneShot(clipClick);
        // In transitional or item states, a click only plays the sound.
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
