using UnityEngine;

/// <summary>
/// Assigns the clip before each play, replacing whatever the source had.
/// </summary>
public class SoundPlay : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip audioClip;
    
    // Start is called before the first frame update
    void Start()
    {

    }

    public void Play() {
        audioSource.clip = audioClip;
        audioSource.Play();
    }

}
