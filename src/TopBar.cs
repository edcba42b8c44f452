/*
 * Drives an expandable top message bar through its Animator states "Open", "Close" and "New
 * Message". textBarOpen and the two arrow objects track whether it is expanded. AddMessage
 * prepends text to a private log, which reaches the visible textBox only when UpdateMessage runs.
 * PointerExit collapses the bar and is also called by TextDropDown.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TopBar : MonoBehaviour, IPointerExitHandler
{
    private Animator textBarAnimator;
    public bool textBarOpen = false;
    public TextMeshProUGUI textBox;

    private string localLog;

    //Sound Effects
    public AudioSource audioSource;
    public AudioClip clip_Message;
    public AudioClip clip_scroll;

    private bool playSound;

    public GameObject normalArrow;
    public GameObject flippedArrow;

    void Awake()
    {
        textBarAnimator = GetComponent<Animator>();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving into one of the bar's own children is not a real exit, so the bar stays open.
        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            if (eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(this.transform))
            {
                return;
            }
        }
        
        PointerExit();
    }

    public void PointerExit()
    {

        // Only an open bar collapses, so repeated exits do not replay the scroll sound.
        if (textBarOpen)
        {
            audioSource.PlayOneShot(clip_scroll);

            textBarAnimator.Play("Close");
            textBarOpen = false;
            normalArrow.SetActive(true);
            flippedArrow.SetActive(false);
        }
    }

    void ExpandMenu()
    {
        textBarAnimator.Play("Open");
    }

    void CollapseMenu()
    {
        textBarAnimator.Play("Close");
    }
    //Called by button on the topbar, toggles topbar state between expanded or collapsed.
    public void ArrowButton()
    {
        audioSource.PlayOneShot(clip_scroll);

        //animation
        if (textBarOpen)
        {
            CollapseMenu();
            textBarOpen = false;
            normalArrow.SetActive(true);
            flippedArrow.SetActive(false);
        }
        else
        {
            ExpandMenu();
            textBarOpen = true;
            normalArrow.SetActive(false);
            flippedArrow.SetActive(true);
        }
    }

    public void AddMessage(string message, bool playSound)
    {
        this.playSound = playSound;
        textBarAnimator.Play("New Message");
        // The newest message goes first. Starting from no log, "A" then "B" gives "B\nA\n".
        localLog = message + "\n" + localLog;
    }
    public void UpdateMessage()
    {
        // Only the flag from the latest AddMessage counts. Earlier values are overwritten if
        // several messages arrive before this runs.
        if (playSound)
        {
            audioSource.PlayOneShot(clip_Message);
        }

        textBox.text = localLog;
    }
}
