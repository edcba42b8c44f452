/*
 * When clicked, the lid plays a pop sound through the Dropdown object's audio source and removes
 * itself.
 */
using UnityEngine;

public class Lid : MonoBehaviour
{
	AudioSource audioSource;
	public AudioClip capPop;

    void Start()
    {
		audioSource = GameObject.Find("Dropdown").GetComponent<AudioSource>();
    }

    void OnMouseDown()
    {
		audioSource.PlayOneShot(capPop);
		Destroy(gameObject);
    }
}
