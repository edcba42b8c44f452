/*
 * Owns the six stethoscope audio sources and plays breath and heart sounds on them in time with
 * the physiology. Start binds the sources to the first six children in a fixed order and copies
 * volumes from physiology.lungVolume. It also uses ChangeSounds to map each lung location's sound
 * name from physiology.lungSounds onto one of the inspector clip arrays. Inspiration and
 * Expiration are then called with a breath time and play one quarter clip per lung source, while
 * Heartbeat plays the heart clip. Sources play whether muted or not; Stethoscope only toggles
 * mute, so a sound becomes audible mid-breath when the cursor reaches its landmark.
 */
using UnityEngine;

public class StethoscopeLandmarks : MonoBehaviour
{
    Physiology physiology;
    /// <summary>
    /// Bound in Start to children 0 to 5 in the order listed here, so the child order in the
    /// hierarchy must match.
    /// </summary>
    AudioSource lungUpperLeft, lungUpperRight, lungLowerLeft, lungLowerRight, heart, stomach;
    /// <summary>
    /// Per-location clip arrays. ChangeSounds points each one at one of the public arrays, so they
    /// share that array rather than holding a copy.
    /// </summary>
    AudioClip[] upper_left_inspiration;
    AudioClip[] upper_right_inspiration;
    AudioClip[] lower_left_inspiration;
    AudioClip[] lower_right_inspiration;
    AudioClip[] upper_left_expiration;
    AudioClip[] upper_right_expiration;
    AudioClip[] lower_left_expiration;
    AudioClip[] lower_right_expiration;
    // Quartiles
    public AudioClip[] normal_inspiration;
    /// <summary>
    /// Every public array here is indexed 0 to 3 by quarter of the breath and needs at least four
    /// clips, or the playback calls go out of range.
    /// </summary>
    public AudioClip[] normal_expiration;

    public AudioClip[] crackles_inspiration;
    public AudioClip[] crackles_expiration;

    public AudioClip[] wheezing_inspiration;
    public AudioClip[] wheezing_expiration;
    public AudioClip heartSoundNormal;

    //Start is called before the first frame update
    void Start()
    {
        physiology = PatientParts.patient.GetComponent<Physiology>();

        //Set Audio sources to corresponsing child
        lungUpperLeft = transform.GetChild(0).GetComponent<AudioSource>();
        lungUpperRight = transform.GetChild(1).GetComponent<AudioSource>();
        lungLowerLeft = transform.GetChild(2).GetComponent<AudioSource>();
        lungLowerRight = transform.GetChild(3).GetComponent<AudioSource>();
        heart = transform.GetChild(4).GetComponent<AudioSource>();
        stomach = transform.GetChild(5).GetComponent<AudioSource>();

        //Setup sounds
        ChangeSounds("upper_left_inspiration", physiology.lungSounds["upper_left_inspiration"]);
        ChangeSounds("upper_right_inspiration", physiology.lungSounds["upper_right_inspiration"]);
        ChangeSounds("lower_left_inspiration", physiology.lungSounds["lower_left_inspiration"]);
        ChangeSounds("lower_right_inspiration", physiology.lungSounds["lower_right_inspiration"]);

        ChangeSounds("upper_left_expiration", physiology.lungSounds["upper_left_expiration"]);
        ChangeSounds("upper_right_expiration", physiology.lungSounds["upper_right_expiration"]);
        ChangeSounds("lower_left_expiration", physiology.lungSounds["lower_left_expiration"]);
        ChangeSounds("lower_right_expiration", physiology.lungSounds["lower_right_expiration"]);

        //Make volume dependent on physiology
        lungUpperLeft.volume = physiology.lungVolume["lungUpperLeft"];
        lungUpperRight.volume = physiology.lungVolume["lungUpperRight"];
        lungLowerLeft.volume = physiology.lungVolume["lungLowerLeft"];
        lungLowerRight.volume = physiology.lungVolume["lungLowerRight"];
        heart.volume = physiology.lungVolume["heart"];
        stomach.volume = physiology.lungVolume["stomach"];
    }

    public void ChangeSounds(string location, string sounds)
    {
        // A sounds value matching none of the six names leaves state null, and that null is still
        // stored for the location, so the next playback of that location indexes null and throws.
        AudioClip[] state = null;

        if (sounds == "normal_inspiration")
        {
            state = normal_inspiration;
        }
        else if (sounds == "normal_expiration")
        {
            state = normal_expiration;
        }
        else if (sounds == "crackles_inspiration")
        {
            state = crackles_inspiration;
        }
        else if (sounds == "crackles_expiration")
        {
            state = crackles_expiration;
        }
        else if (sounds == "wheezing_inspiration")
        {
            state = wheezing_inspiration;
        }
        else if (sounds == "wheezing_expiration")
        {
            state = wheezing_expiration;
        }

        // A location matching none of the eight names changes nothing.
        if (location == "upper_left_inspiration")
        {
            upper_left_inspiration = state;
        }
        else if (location == "upper_left_expiration")
        {
            upper_left_expiration = state;
        }
        else if (location == "upper_right_inspiration")
        {
            upper_right_inspiration = state;
        }
        else if (location == "upper_right_expiration")
        {
            upper_right_expiration = state;
        }
        else if (location == "lower_left_inspiration")
        {
            lower_left_inspiration = state;
        }
        else if (location == "lower_left_expiration")
        {
            lower_left_expiration = state;
        }
        else if (location == "lower_right_inspiration")
        {
            lower_right_inspiration = state;
        }
        else if (location == "lower_right_expiration")
        {
            lower_right_expiration = state;
        }
    }

    public void Inspiration(float breathTime)
    {
        //Update the volume while the engine is running
        lungUpperLeft.volume = physiology.lungVolume["lungUpperLeft"];
        lungUpperRight.volume = physiology.lungVolume["lungUpperRight"];
        lungLowerLeft.volume = physiology.lungVolume["lungLowerLeft"];
        lungLowerRight.volume = physiology.lungVolume["lungLowerRight"];
        heart.volume = physiology.lungVolume["heart"];
        stomach.volume = physiology.lungVolume["stomach"];

        // Sound choices are refreshed only at inspiration. Expiration plays whatever arrays the
        // last Inspiration or Start selected, so a change in lungSounds during exhalation is heard
        // from the next breath.
        ChangeSounds("upper_left_inspiration",physiology.lungSounds["upper_left_inspiration"]);
        ChangeSounds("upper_right_inspiration",physiology.lungSounds["upper_right_inspiration"]);
        ChangeSounds("lower_left_inspiration",physiology.lungSounds["lower_left_inspiration"]);
        ChangeSounds("lower_right_inspiration",physiology.lungSounds["lower_right_inspiration"]);

        ChangeSounds("upper_left_expiration", physiology.lungSounds["upper_left_expiration"]);
        ChangeSounds("upper_right_expiration", physiology.lungSounds["upper_right_expiration"]);
        ChangeSounds("lower_left_expiration", physiology.lungSounds["lower_left_expiration"]);
        ChangeSounds("lower_right_expiration", physiology.lungSounds["lower_right_expiration"]);

        // These are exact float comparisons: only 0.5, 1.0, 1.5 and 2.0 play anything, and each
        // selects a quarter, so 1.5 plays clip 2, the third quarter. Any other value only updates
        // volumes and sound choices.
        if (breathTime == 0.5f)
        {
            lungUpperLeft.PlayOneShot(upper_left_inspiration[0]);
            lungUpperRight.PlayOneShot(upper_right_inspiration[0]);
            lungLowerLeft.PlayOneShot(lower_left_inspiration[0]);
            lungLowerRight.PlayOneShot(lower_right_inspiration[0]);
        }
        if (breathTime == 1.0f)
        {
            lungUpperLeft.PlayOneShot(upper_left_inspiration[1]);
            lungUpperRight.PlayOneShot(upper_right_inspiration[1]);
            lungLowerLeft.PlayOneShot(lower_left_inspiration[1]);
            lungLowerRight.PlayOneShot(lower_right_inspiration[1]);
        }
        if (breathTime == 1.5f)
        {
            lungUpperLeft.PlayOneShot(upper_left_inspiration[2]);
            lungUpperRight.PlayOneShot(upper_right_inspiration[2]);
            lungLowerLeft.PlayOneShot(lower_left_inspiration[2]);
            lungLowerRight.PlayOneShot(lower_right_inspiration[2]);
        }
        if (breathTime == 2.0f)
        {
            lungUpperLeft.PlayOneShot(upper_left_inspiration[3]);
            lungUpperRight.PlayOneShot(upper_right_inspiration[3]);
            lungLowerLeft.PlayOneShot(lower_left_inspiration[3]);
            lungLowerRight.PlayOneShot(lower_right_inspiration[3]);
        }

    }


    public void Expiration(float breathTime)
    {
        //Update the volume while the engine is running
        lungUpperLeft.volume = physiology.lungVolume["lungUpperLeft"];
        lungUpperRight.volume = physiology.lungVolume["lungUpperRight"];
        lungLowerLeft.volume = physiology.lungVolume["lungLowerLeft"];
        lungLowerRight.volume = physiology.lungVolume["lungLowerRight"];
        heart.volume = physiology.lungVolume["heart"];
        stomach.volume = physiology.lungVolume["stomach"];

        // Same quarter mapping as in Inspiration, applied to the expiration arrays: 0.5 plays clip
        // 0 and 2.0 plays clip 3.
        if (breathTime == 0.5f)
        {
            lungUpperLeft.PlayOneShot(upper_left_expiration[0]);
            lungUpperRight.PlayOneShot(upper_right_expiration[0]);
            lungLowerLeft.PlayOneShot(lower_left_expiration[0]);
            lungLowerRight.PlayOneShot(lower_right_expiration[0]);
        }
        if (breathTime == 1.0f)
        {
            lungUpperLeft.PlayOneShot(upper_left_expiration[1]);
            lungUpperRight.PlayOneShot(upper_right_expiration[1]);
            lungLowerLeft.PlayOneShot(lower_left_expiration[1]);
            lungLowerRight.PlayOneShot(lower_right_expiration[1]);
        }
        if (breathTime == 1.5f)
        {
            lungUpperLeft.PlayOneShot(upper_left_expiration[2]);
            lungUpperRight.PlayOneShot(upper_right_expiration[2]);
            lungLowerLeft.PlayOneShot(lower_left_expiration[2]);
            lungLowerRight.PlayOneShot(lower_right_expiration[2]);
        }
        if (breathTime == 2.0f)
        {
            lungUpperLeft.PlayOneShot(upper_left_expiration[3]);
            lungUpperRight.PlayOneShot(upper_right_expiration[3]);
            lungLowerLeft.PlayOneShot(lower_left_expiration[3]);
            lungLowerRight.PlayOneShot(lower_right_expiration[3]);
        }

    }

    public void Heartbeat()
    {
        // Plays nothing while the rhythm is PEA; otherwise each call plays one clip, so the caller
        // sets the beat rate. The clip is audible only while the heart source is unmuted.
        if (physiology.currentRhythm != "PEA")
            heart.PlayOneShot(heartSoundNormal);
    }

    public void MuteAll()
    {
        // Called whenever the stethoscope leaves a landmark. Mute keeps the sources running, so
        // they stay in step with breathing.
        lungUpperLeft.mute = true;
        lungUpperRight.mute = true;
        lungLowerLeft.mute = true;
        lungLowerRight.mute = true;
        heart.mute = true;
        stomach.mute = true;
    }

    /// <summary>
    /// Each name unmutes one source. An unknown name unmutes nothing, and sources that are already
    /// unmuted stay so until MuteAll.
    /// </summary>
    public void UnMute(string part) {
        if(part == "upper_left")
            lungUpperLeft.mute = false;
        if (part == "upper_right")
            lungUpperRight.mute = false;
        if (part == "lower_left")
            lungLowerLeft.mute = false;
        if (part == "lower_right")
            lungLowerRight.mute = false;
        if (part == "heart")
            heart.mute = false;
        if (part == "stomach")
            stomach.mute = false;
    }
}
