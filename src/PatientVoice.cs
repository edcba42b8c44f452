/*
 * Turns a pipe-separated phrase into a sequence of prerecorded audio clips, played one after
 * another on the patient's audio source with timed pauses between them. Awake builds a lookup from
 * each phrase fragment to a clip field, Start fetches the audio source from the patient's
 * Physiology component, and the Speak coroutine walks the tokens. For each token it plays the clip
 * and waits most of its length before moving on. The public isSpeaking flag is the shared state:
 * it blocks a second Speak while one is running and is cleared in a finally block. Speak must be
 * run with StartCoroutine, after both Awake and Start have run on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The public clip fields are serialized by Unity and assigned in the inspector; a field left
/// unassigned stays null, and its key then maps to null.
/// </summary>
public class PatientVoice : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than Awake, so it is null until this component's Start has run; a
    /// Speak started before then fails at PlayOneShot.
    /// </summary>
    AudioSource audioSource;

    /// <summary>
    /// Maps each spoken fragment to its clip. Keys match exactly and case-sensitively, so "I",
    /// "Greg", "COPD", "Type I" and the weekdays must be capitalized while the rest are lower case;
    /// "i" or "greg" will not match. Multi-word keys such as "it feels like" are one clip and must
    /// appear as a single token between pipes.
    /// </summary>
    Dictionary<string, AudioClip> audioClips;
    /// <summary>
    /// True from the moment Speak begins playing until its loop ends or fails. A Speak call made
    /// while it is true plays nothing, and its phrase is dropped rather than queued. Because the
    /// flag is public, other code can read it to wait for silence, and setting it by hand can block
    /// or unblock speech.
    /// </summary>
    public bool isSpeaking;

    //Your phrase re-written into its constituent clips.
    public AudioClip clip_MyPainIs, clip_OutOfTen, clip_1, clip_2, clip_3, clip_4, clip_5, clip_6, clip_7, clip_8, clip_9, clip_10, clip_11, clip_12, clip_13,
        clip_14, clip_15, clip_16, clip_17, clip_18, clip_19, clip_20, clip_30, clip_40, clip_50, clip_60, clip_70, clip_80, clip_90, clip_About, clip_Aching,
        clip_Am, clip_Ago, clip_AnAmbulance, clip_And, clip_Angina, clip_aspirin, clip_Asthma, clip_At, clip_Bees, clip_Breakfast, clip_Breathe, clip_Burning,
        clip_COPD, clip_Crushing, clip_Diabetes, clip_Dull, clip_Epilepsy, clip_HeartIsRacing, clip_Hour, clip_Hours, clip_IAmAllergicTo, clip_ICantCatchMyBreath,
        clip_IHave, clip_ItFeelsBetterWhen, clip_ItFeelsLike, clip_ItIsWorseWhen, clip_ItRadiatesTo, clip_ItStarted, clip_Minutes, clip_Morphine, clip_Move, clip_MyLeftArm,
        clip_MyRightArm, clip_No, clip_NotBad, clip_Pain, clip_Peanuts, clip_Penicillin, clip_PushOnIt, clip_Rest, clip_Sharp, clip_Stand, clip_SulfaDrugs, clip_TypeI, clip_TypeII,
        clip_Yes, clip_Coffee, clip_DontKnow, clip_Down, clip_Home, clip_Hurts, clip_I, clip_IAte, clip_IDrank, clip_In, clip_Left, clip_Lunch, clip_My, clip_Outside, clip_Right, clip_Supper,
        clip_TheOffice, clip_Up, clip_Greg, clip_NameIs, clip_It, clip_Is, clip_Monday, clip_Tuesday, clip_Wednesday, clip_Thursday, clip_Friday, clip_Saturday, clip_Sunday, clip_Chest, clip_Jaw,
        clip_Stomach, clip_Was, clip_Sitting, clip_Desk, clip_Better, clip_Worse, clip_When, clip_Arm, clip_GoingTo, clip_IFeel, clip_Im, clip_Sick, clip_ThrowUp, clip_Be, clip_Any, clip_DoNot,
        clip_Fine, clip_Have, clip_Nothing, clip_TheClassroom, clip_Years, clip_Old, clip_Weigh, clip_Kilograms, clip_Pounds, clip_Hundred, clip_Dizzy, clip_Ibuprofen, clip_PassedOut,
        clip_Shellfish, clip_AMeeting, clip_Candy, clip_Chicken, clip_Eliquis, clip_Feels, clip_Fluttering, clip_Funny, clip_Heart, clip_IMight, clip_ITake, clip_Insulin, clip_Juice, clip_Lobster, clip_Metformin,
        clip_Metoprolol, clip_Problems, clip_Rosuvastatin, clip_Salad, clip_Squeezing, clip_Tightness, clip_Ventolin, clip_Water, clip_Xarelto, clip_Had, clip_Felt, clip_Earlier, clip_Sleepy, clip_Tired,
        clip_This, clip_Hurting, clip_Me, clip_Just, clip_Now, clip_Shocking, clip_Cant, clip_Inhaler, clip_Accidentally, clip_EpiPen, clip_Stung, clip_By, clip_Skin, clip_Itchy, clip_Feel, clip_Good,
        clip_Bad, clip_Suddenly, clip_Started, clip_Terrible, clip_After, clip_Eating, clip_Taking, clip_Severe, clip_Allergies, clip_A, clip_Breathing, clip_HangingOut, clip_WalkingHome, clip_Alley, clip_Napping, clip_Visiting, clip_Friends,
        clip_The, clip_Bench, clip_On, clip_Run, clip_For, clip_Out, clip_Park, clip_Downtown, clip_Weak, clip_Low, clip_BloodSugar, clip_Uhh, clip_Umm, clip_Restaurant, clip_Dilantin, clip_Seizure;

    /// <summary>
    /// The table is built in Awake, so it exists before any Start runs. It stores the clip
    /// references as they are at that moment, and reassigning a field later does not change the
    /// dictionary. Every key must be distinct: a repeated key in this initializer throws
    /// ArgumentException and leaves audioClips null, after which every Speak fails at the lookup.
    /// </summary>
    private void Awake()
        {
            //We load the audio clips for the script.
            audioClips = new Dictionary<string, AudioClip>
            {
                { "my pain is", clip_MyPainIs },
                { "out of ten", clip_OutOfTen },
                { "1", clip_1 },
                { "2", clip_2 },
                { "3", clip_3 },
                { "4", clip_4 },
                { "5", clip_5 },
                { "6", clip_6 },
                { "7", clip_7 },
                { "8", clip_8 },
                { "9", clip_9 },
                { "10", clip_10 },
                { "11", clip_11 },
                { "12", clip_12 },
                { "13", clip_13 },
                { "14", clip_14 },
                { "15", clip_15 },
                { "16", clip_16 },
                { "17", clip_17 },
                { "18", clip_18 },
                { "19", clip_19 },
                { "20", clip_20 },
                { "30", clip_30 },
                { "40", clip_40 },
                { "50", clip_50 },
                { "60", clip_60 },
                { "70", clip_70 },
                { "80", clip_80 },
                { "90", clip_90 },
                { "a", clip_A },
                { "about", clip_About },
                { "accidentally", clip_Accidentally },
                { "aching", clip_Aching },
                { "after", clip_After },
                { "ago", clip_Ago },
                { "allergies", clip_Allergies },
                { "alley", clip_Alley },
                { "am", clip_Am },
                { "and", clip_And },
                { "an ambulance", clip_AnAmbulance },
                { "angina", clip_Angina },
                { "any", clip_Any },
                { "arm", clip_Arm },
                { "aspirin", clip_aspirin },
                { "asthma", clip_Asthma },
                { "at", clip_At },
                { "a meeting", clip_AMeeting },
                { "bad", clip_Bad },
                { "be", clip_Be },
                { "by", clip_By },
                { "bees", clip_Bees },
                { "bench", clip_Bench },
                { "better", clip_Better },
                { "blood sugar", clip_BloodSugar },
                { "breakfast", clip_Breakfast },
                { "breathe", clip_Breathe },
                { "breathing", clip_Breathing },
                { "burning", clip_Burning },
                { "cant", clip_Cant },
                { "candy", clip_Candy },
                { "chest", clip_Chest },
                { "chicken", clip_Chicken },
                { "coffee", clip_Coffee },
                { "COPD", clip_COPD },
                { "crushing", clip_Crushing },
                { "diabetes", clip_Diabetes },
                { "dilantin", clip_Dilantin },
                { "dizzy", clip_Dizzy },
                { "desk", clip_Desk },
                { "don't know", clip_DontKnow },
                { "do not", clip_DoNot },
                { "down", clip_Down },
                { "downtown", clip_Downtown },
                { "dull", clip_Dull },
                { "eating", clip_Eating },
                { "earlier", clip_Earlier },
                { "eliquis", clip_Eliquis },
                { "epilepsy", clip_Epilepsy },
                { "epipen", clip_EpiPen },
                { "feel", clip_Feel },
                { "feels", clip_Feels },
                { "felt", clip_Felt },
                { "fine", clip_Fine },
                { "fluttering", clip_Fluttering },
                { "for", clip_For },
                { "friends", clip_Friends },
                { "funny", clip_Funny },
                { "going to", clip_GoingTo },
                { "good", clip_Good },
                { "Greg", clip_Greg },
                { "had", clip_Had },
                { "hanging out", clip_HangingOut },
                { "have", clip_Have },
                { "heart", clip_Heart },
                { "heart is racing", clip_HeartIsRacing },
                { "home", clip_Home },
                { "hour", clip_Hour },
                { "hours", clip_Hours },
                { "hundred", clip_Hundred },
                { "hurting", clip_Hurting },
                { "hurts", clip_Hurts },
                { "I", clip_I },
                { "ibuprofen", clip_Ibuprofen },
                { "insulin", clip_Insulin },
                { "inhaler", clip_Inhaler },
                { "I am allergic to", clip_IAmAllergicTo },
                { "I ate", clip_IAte },
                { "I can't catch my breath", clip_ICantCatchMyBreath },
                { "I drank", clip_IDrank },
                { "I feel", clip_IFeel },
                { "I have", clip_IHave },
                { "I might", clip_IMight },
                { "I take", clip_ITake },
                { "I'm", clip_Im },
                { "in", clip_In },
                { "is", clip_Is },
                { "it", clip_It },
                { "itchy", clip_Itchy },
                { "it feels better when", clip_ItFeelsBetterWhen },
                { "it feels like", clip_ItFeelsLike },
                { "it is worse when", clip_ItIsWorseWhen },
                { "it radiates to", clip_ItRadiatesTo },
                { "it started", clip_ItStarted },
                { "jaw", clip_Jaw },
                { "juice", clip_Juice },
                { "just", clip_Just },
                { "kilograms", clip_Kilograms },
                { "left", clip_Left },
                { "low", clip_Low },
                { "lobster", clip_Lobster },
                { "lunch", clip_Lunch },
                { "me", clip_Me },
                { "metformin", clip_Metformin },
                { "metoprolol", clip_Metoprolol },
                { "minutes", clip_Minutes },
                { "morphine", clip_Morphine },
                { "move", clip_Move },
                { "my", clip_My },
                { "my left arm", clip_MyLeftArm },
                { "my right arm", clip_MyRightArm },
                { "name is", clip_NameIs },
                { "napping", clip_Napping },
                { "no", clip_No },
                { "not bad", clip_NotBad },
                { "nothing", clip_Nothing },
                { "now", clip_Now },
                { "old", clip_Old },
                { "on", clip_On },
                { "out", clip_Out },
                { "outside", clip_Outside },
                { "pain", clip_Pain },
                { "park", clip_Park },
                { "passed out", clip_PassedOut },
                { "peanuts", clip_Peanuts },
                { "penicillin", clip_Penicillin },
                { "pounds", clip_Pounds },
                { "problems", clip_Problems },
                { "push on it", clip_PushOnIt },
                { "rosuvastatin", clip_Rosuvastatin },
                { "rest", clip_Rest },
                { "restaurant", clip_Restaurant },
                { "right", clip_Right },
                { "run", clip_Run },
                { "salad", clip_Salad },
                { "seizure", clip_Seizure },
                { "severe", clip_Severe },
                { "sharp", clip_Sharp },
                { "shellfish", clip_Shellfish },
                { "shocking", clip_Shocking },
                { "sick", clip_Sick },
                { "sitting", clip_Sitting },
                { "skin", clip_Skin },
                { "sleepy", clip_Sleepy },
                { "squeezing", clip_Squeezing },
                { "stand", clip_Stand },
                { "started", clip_Started },
                { "stomach", clip_Stomach },
                { "stung", clip_Stung },
                { "suddenly", clip_Suddenly },
                { "sulfa drugs", clip_SulfaDrugs },
                { "supper", clip_Supper },
                { "taking", clip_Taking },
                { "terrible", clip_Terrible },
                { "tightness", clip_Tightness },
                { "tired", clip_Tired },
                { "the classroom", clip_TheClassroom },
                { "the", clip_The },
                { "the office", clip_TheOffice },
                { "this", clip_This },
                { "throw up", clip_ThrowUp },
                { "Type I", clip_TypeI },
                { "Type II", clip_TypeII },
                { "uhh", clip_Uhh },
                { "umm", clip_Umm },
                { "up", clip_Up },
                { "visiting", clip_Visiting },
                { "ventolin", clip_Ventolin },
                { "walking home", clip_WalkingHome },
                { "was", clip_Was },
                { "water", clip_Water },
                { "weak", clip_Weak },
                { "weigh", clip_Weigh },
                { "when", clip_When },
                { "worse", clip_Worse },
                { "xarelto", clip_Xarelto },
                { "years", clip_Years },
                { "yes", clip_Yes },
                { "Monday", clip_Monday },
                { "Tuesday", clip_Tuesday },
                { "Wednesday", clip_Wednesday },
                { "Thursday", clip_Thursday },
                { "Friday", clip_Friday },
                { "Saturday", clip_Saturday },
                { "Sunday", clip_Sunday }
            };
        }

    //Coroutine for speaking.  Meant to be done with StartCoroutine, so it can play over time rather than *all at once*.  If speech lines are files, say, it will play all at once - not good!
    public IEnumerator Speak(string speakString)
    {
        string[] clipsToPlay = speakString.Split('|');

        // The split has already happened, but if another Speak is in progress this coroutine ends
        // at once without playing anything.
        if (!this.isSpeaking)
        {
            // The flag is set before the first yield, so a second Speak started in the same frame
            // already sees it.
            this.isSpeaking = true;
            try
            {
            for (int i = 0; i < clipsToPlay.Length; i++)
            {
                if (clipsToPlay[i] == "*/")
                {
                    yield return new WaitForSeconds(0.5f);
                }
                else if (clipsToPlay[i] == "*")
                {
                    yield return new WaitForSeconds(1f);
                }
                else if (clipsToPlay[i] == "**")
                {
                    yield return new WaitForSeconds(2f);
                }
                else if (clipsToPlay[i] == "--")
                {
                    // This moves to the next token without yielding a frame, so the clips on
                    // either side play exactly as if the "--" token were absent.
                    continue;
                }
                else
                {
                    // Any other token must be an exact key. An unknown one throws
                    // KeyNotFoundException here and ends the coroutine after the earlier clips
                    // have played; the finally block still clears isSpeaking. PlayOneShot layers
                    // the new clip on the source rather than cutting off one that is still
                    // sounding.
                    this.audioSource.PlayOneShot(audioClips[clipsToPlay[i]]);
                    // Waiting 0.15 s less than the clip's length starts the next clip just before
                    // this one ends, which closes the gap between words. For example, a 0.8 s clip
                    // waits 0.65 s, so it overlaps the next clip by 0.15 s. A clip shorter than
                    // 0.15 s gives a negative wait time.
                    yield return new WaitForSeconds(audioClips[clipsToPlay[i]].length - .15f);
                }
            }
            }
            finally
            {
                // This runs when the loop finishes or the coroutine throws partway through.
                this.isSpeaking = false;
            }
        }
    }

    private void Start()
    {
        // The source is taken from the Physiology component on the object held by
        // PatientParts.patient, so speech plays through that component's audio source. That object
        // must exist and carry Physiology when this Start runs; otherwise this line throws and
        // audioSource stays null.
        this.audioSource = PatientParts.patient.GetComponent<Physiology>().aud;
    }
}
