/*
 * Plays the clip at a given index of an assigned array as a one-shot, through the AudioSource
 * found on this object or a parent in Start. An index outside the array throws.
 */
using UnityEngine;

public class PlayAudio : MonoBehaviour {
    private AudioSource aud;
    public AudioClip[] clip;
    void Start() {
        aud = GetComponentInParent<AudioSource>();
    }

    public void Play(int clipNumber) {
        aud.PlayOneShot(clip[clipNumber]);
    }
}
