/*
 * Publishes scene objects, assigned in the Inspector, as static fields so that any script can
 * reach the patient's bones and the ambulance equipment by name. Cursor-following tools read
 * PatientParts.hips and PatientParts.head, and OPA gets Physiology from PatientParts.patient. The
 * statics stay null until Awake runs. If more than one instance exists, the last one to wake wins.
 */
using UnityEngine;

public class PatientParts : MonoBehaviour
{
    /// <summary>
    /// These Inspector slots are only source values. Other scripts should read the static copies
    /// below, not these fields.
    /// </summary>
    [Header("Patient Parts References")]
    public GameObject patientOverallReference;
    public GameObject patientReference;
    public GameObject hipsReference;
    public GameObject thighLReference;
    public GameObject thighRReference;
    public GameObject shinLReference;
    public GameObject shinRReference;
    public GameObject footLReference;
    public GameObject footRReference;
    public GameObject rootReference;
    public GameObject spine1Reference;
    public GameObject spine2Reference;
    public GameObject neckReference;
    public GameObject headReference;
    public GameObject headEndReference;
    public GameObject earLReference;
    public GameObject earRReference;
    public GameObject noseReference;
    public GameObject mouthReference;
    public GameObject chestReference;
    public GameObject clavicleLReference;
    public GameObject clavicleRReference;
    public GameObject shoulderLReference;
    public GameObject shoulderRReference;
    public GameObject forearmLReference;
    public GameObject forearmRReference;
    public GameObject bicepLReference;
    public GameObject bicepRReference;
    /// <summary>
    /// The capitalised Hand field names differ from the static handL and handR they feed, so keep
    /// the Awake mapping in step when renaming.
    /// </summary>
    public GameObject HandLReference;
    public GameObject HandRReference;

    /// <summary>
    /// Equipment slots go through the same copy-to-static step as the body parts.
    /// </summary>
    [Header("Equipment References")]
    public GameObject ambulanceOxygenReference;
    public GameObject ambulanceReference;

    //Public patient references
    public static GameObject patientOverall;
    /// <summary>
    /// A static holds its object for the lifetime of the program. After the object is destroyed,
    /// Unity's null comparison reports it as null until another Awake overwrites it.
    /// </summary>
    public static GameObject patient;
    public static GameObject hips;
    public static GameObject thighL;
    public static GameObject thighR;
    public static GameObject shinL;
    public static GameObject shinR;
    public static GameObject footL;
    public static GameObject footR;
    public static GameObject root;
    public static GameObject spine1;
    public static GameObject spine2;
    public static GameObject neck;
    public static GameObject head;
    public static GameObject headEnd;
    public static GameObject earL;
    public static GameObject earR;
    public static GameObject nose;
    public static GameObject mouth;
    public static GameObject chest;
    public static GameObject clavicleL;
    public static GameObject clavicleR;
    public static GameObject shoulderL;
    public static GameObject shoulderR;
    public static GameObject forearmL;
    public static GameObject forearmR;
    public static GameObject bicepL;
    public static GameObject bicepR;
    public static GameObject handL;
    public static GameObject handR;

    //Public equipment References
    public static GameObject ambulanceOxygen;
    public static GameObject ambulance;

    /// <summary>
    /// Awake is used rather than Start so that the statics are filled before other objects in the
    /// same scene load run their Start methods, such as OPA reading patient.
    /// </summary>
    private void Awake()
    {
        patientOverall = patientOverallReference;
        patient = patientReference;
        hips = hipsReference;
        thighL = thighLReference;
        thighR = thighRReference;
        shinL = shinLReference;
        shinR = shinRReference;
        footL = footLReference;
        footR = footRReference;
        root = rootReference;
        spine1 = spine1Reference;
        spine2 = spine2Reference;
        neck = neckReference;
        head = headReference;
        headEnd = headEndReference;
        earL = earLReference;
        earR = earRReference;
        nose = noseReference;
        mouth = mouthReference;
        chest = chestReference;
        clavicleL = clavicleLReference;
        clavicleR = clavicleRReference;
        shoulderL = shoulderLReference;
        shoulderR = shoulderRReference;
        forearmL = forearmLReference;
        forearmR = forearmRReference;
        bicepL = bicepLReference;
        bicepR = bicepRReference;
        // The left and right hands map from the capitalised Inspector fields.
        handL = HandLReference;
        handR = HandRReference;
        // If either equipment reference is left unassigned in the Inspector, the static receives
        // null.
        ambulanceOxygen = ambulanceOxygenReference;
        ambulance = ambulanceReference;
    }
}
