/*
 * Shows a notification box with a title and a message. OpenNotification fills two child texts,
 * plays a sound chosen by type, runs the expand animation and starts a timer to close the box.
 * Opening again while a box is shown stops the old timer, so the new message gets its full
 * duration. CloseNotification contracts the box only when it is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Notify : MonoBehaviour
{
    AudioSource audioSource;

    public AudioClip errorClip;
    public AudioClip notifyClip;
    TMPro.TextMeshProUGUI titleText;
    TMPro.TextMeshProUGUI messageText;

    public bool activeNotification;

    Animator anim;
    Coroutine notifyTimer;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponentInParent<AudioSource>();
        // The title and message texts must be the first and second children.
        titleText = transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
        messageText = transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>();
        anim = GetComponent<Animator>();
    }

    public void OpenNotification(string title, string description, string notifyType, float notifyDuration = 10f)
    {
        activeNotification = true;
        titleText.text = title;
        messageText.text = description;

        // Any type other than notification or error plays no sound.
        if (notifyType == "notification") //change sound effect for notification
            audioSource.PlayOneShot(notifyClip);
        if (notifyType == "error") //change sound effect for error
            audioSource.PlayOneShot(errorClip);

        anim.Play("Expand Notification");

        if (notifyTimer != null)
        {
            StopCoroutine(notifyTimer);
            notifyTimer = null;
        }
        // A duration of 0 starts no timer, so the box stays open until CloseNotification is
        // called.
        if (notifyDuration != 0)
        {
            notifyTimer = StartCoroutine(NotifyTimer(notifyDuration));
        }
    }

    IEnumerator NotifyTimer(float duration)
    {
        yield return new WaitForSeconds(duration);
        CloseNotification();
    }

    public void CloseNotification()
    {
        // The flag stops a repeat close from replaying the contract animation.
        if (activeNotification == true)
        {
            anim.Play("Contract Notification");
            activeNotification = false;
        }
    }
}
