/*
 * Plays ambulance road noise and, for emergent transport, a cycling siren, while a coroutine adds
 * random road bumps with a camera shake. BeginTransport starts all of this plus the arrival
 * countdown, and EndTransport stops it. Both audio sources are created in Start, so BeginTransport
 * only works once Start has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ambulance : MonoBehaviour
{
    private AudioSource audioSourceRoadNoise;
    private AudioSource audioSourceSiren;
    public AudioClip roadNoise, sirenWail, sirenYelp, sirenPhaser, sirenHorn;
    public AudioClip[] bumpArray;
    public float magnitude, roughness, fadeIn, fadeOut;
    public ArrivalTimer arrivalTimer;

    private ShakeCamera shakeCamera;

    void Start()
    {
        shakeCamera = GetComponentInChildren<ShakeCamera>();

        //Sets the AudioSource of the ambulance object (Which contains the ShakeCamera script)
        audioSourceRoadNoise = gameObject.AddComponent<AudioSource>();
        audioSourceRoadNoise.volume = 0.6f;
        audioSourceRoadNoise.loop = true;
        audioSourceRoadNoise.clip = roadNoise; //Sets the roadNoise audio clip

        // A second source lets the siren loop and change clips without interrupting the looping
        // road noise or the bump one-shots played on the first source.
        audioSourceSiren = gameObject.AddComponent<AudioSource>();
        audioSourceSiren.volume = 0.2f;
        audioSourceSiren.loop = true;
    }

    //Sets the routine and emergent audio clips based on the level of care
    public void BeginTransport(string transportMode)
    {
        audioSourceRoadNoise.Play();
        StartCoroutine(Driving());
        // Any mode other than the exact string "emergent" gets road noise, bumps and the
        // countdown, but no siren.
        if (transportMode == "emergent")
        {
            StartCoroutine(Siren());
        }
        // Integer Random.Range excludes the upper bound, so the countdown lasts 200 to 299
        // seconds. It runs on arrivalTimer's own behaviour, so StopAllCoroutines in EndTransport
        // does not stop it.
        arrivalTimer.StartCoroutine(arrivalTimer.Countdown(Random.Range(200, 300)));
    }

    //Reset audio clips for next transport
    public void EndTransport()
    {
        // Setting the Scenery animator's speed to 0 freezes the moving background. The object is
        // looked up by name on each call.
        GameObject.Find("Scenery").GetComponent<Animator>().speed = 0;
        audioSourceSiren.Stop();
        audioSourceRoadNoise.Stop();
        StopAllCoroutines();
    }

    private IEnumerator Driving()
    {
        while(true)
        {
            // The upper bound is excluded, so waits are 8 to 24 whole seconds.
            int temp = Random.Range(8,25);
            yield return new WaitForSeconds(temp);
            //Traffic bump every 8 to 25 seconds
            if(Time.timeScale == 1)
            {
                // The index is drawn from 0 to 13, so bumpArray needs at least 14 clips.
                audioSourceRoadNoise.PlayOneShot(bumpArray[Random.Range(0,14)]);
                shakeCamera.Shake(); //Shakes the camera along with the bump sound
            }
        }
    }

    //Holds random siren audio clip type for a random amount of time
    private IEnumerator Siren()
    {
        audioSourceSiren.clip = sirenWail;
        audioSourceSiren.Play();
        int sirenTime = 0; 
        // The wail plays for 5 to 14 seconds before the random cycle starts.
        yield return new WaitForSeconds(Random.Range(5,15));
        while(true)
        {
            // Values 1 to 4 pick wail, yelp, phaser or horn with equal chance. A clip is restarted
            // only when it differs from the current one, so a repeated choice keeps playing
            // without a restart.
            int temp = Random.Range(1,5);
            
            if(temp == 1)
            {
                if(audioSourceSiren.clip != sirenWail)
                {
                    audioSourceSiren.clip = sirenWail;
                    audioSourceSiren.Play();
                }
                sirenTime = Random.Range(10,30);
            }
            else if(temp == 2)
            {
                if(audioSourceSiren.clip != sirenYelp)
                {
                    audioSourceSiren.clip = sirenYelp;
                    audioSourceSiren.Play();
                }
                sirenTime = Random.Range(4,9);
            }
            else if(temp == 3)
            {
                if(audioSourceSiren.clip != sirenPhaser)
                {
                    audioSourceSiren.clip = sirenPhaser;
                    audioSourceSiren.Play();
                }
                sirenTime = Random.Range(1,5);
            }
            else if(temp == 4)
            {
                if(audioSourceSiren.clip != sirenHorn)
                {
                    audioSourceSiren.clip = sirenHorn;
                    audioSourceSiren.Play();
                }
                // Random.Range(1,2) always yields 1, so the horn holds for exactly one second. The
                // other holds are wail 10 to 29, yelp 4 to 8 and phaser 1 to 4 seconds.
                sirenTime = Random.Range(1,2);
            }
            yield return new WaitForSeconds(sirenTime);
        }
    }
}
