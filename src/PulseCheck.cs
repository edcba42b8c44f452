/*
 * Drives a pointer-following pulse-check cursor over the patient and, while the "pulse" tool is
 * selected, reports pulse findings for the body part under the mouse. Each FixedUpdate casts a ray
 * from the main camera against the renderer list copied from RayCastPrototype. It branches on the
 * hit renderer's name, calls Physiology.PulseCheck, sets the two audible flags and appends a log
 * event. Heartbeat and CPRHeartbeat, called from elsewhere, play the sound and animation only when
 * those flags allow. FixedUpdate computes a target world point and LateUpdate eases the transform
 * toward it.
 */
using UnityEngine;

public class PulseCheck : MonoBehaviour
{
    Camera myCamera;
    Renderer[] rendArray;
    Physiology phys;
    AudioSource audioSource;
    public AudioClip heartbeatNormal;
    LifePakApplied lifepak;
    /// <summary>
    /// Set true when the hovered site reports a pulse; gates Heartbeat. Cleared when the ray hits a
    /// renderer outside the seven pulse sites or hits nothing.
    /// </summary>
    bool audible;
    /// <summary>
    /// Gates CPRHeartbeat. The neck sets it whether or not a pulse is present, the femoral sites
    /// only when one is present, and the radial and pedal sites never touch it.
    /// </summary>
    bool cprAudible;
    /// <summary>
    /// World point written in FixedUpdate and read by LateUpdate, so the cursor moves every
    /// rendered frame even when several frames fall between physics steps.
    /// </summary>
    Vector3 newCoordinates;

    /// <summary>
    /// Needs an Animator on this object with a state named "PulseCheck Heartbeat", which both
    /// heartbeat methods play.
    /// </summary>
    Animator anim;

    void Start()
    {
        myCamera = Camera.main;
        // Reads RayCastPrototype's public rendArray, so that component's Start must already have
        // filled it, or this field holds null.
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
        phys = PatientParts.patient.GetComponent<Physiology>();
        // Requires Physiology.appliedItems to hold a "lifepak" entry by the time Start runs;
        // indexing a missing key throws.
        lifepak = phys.appliedItems["lifepak"].GetComponent<LifePakApplied>();
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
    }

    public void Heartbeat()
    {
        // Even with a felt pulse, no beat is played while the lifepak's currentRhythm is the
        // string "PEA".
        if (audible && lifepak.currentRhythm != "PEA")
        {
            audioSource.PlayOneShot(heartbeatNormal);
            anim.Play("PulseCheck Heartbeat");
        }
    }

    public void CPRHeartbeat()
    {
        // Unlike Heartbeat, this skips the rhythm check and depends only on cprAudible.
        if (cprAudible == true)
        {
            audioSource.PlayOneShot(heartbeatNormal);
            anim.Play("PulseCheck Heartbeat");
        }
    }

    void FixedUpdate()
    {
        // Default cursor depth when no pulse site is hit: a quarter of the hips-to-camera
        // distance, capped at 1. For example, a distance of 2.4 gives 0.6, and a distance of 6
        // gives 1.5, which is capped to 1.
        float localYValue = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 4;
        if (localYValue > 1f)
        {
            localYValue = 1f;
        }

        RaycastHitRenderer hit;
        // Renderer-based raycast over the cached list with no distance limit; when it misses, the
        // else branch at the end clears both audible flags.
        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out hit, float.MaxValue))
        {
            if (phys.selectedObject == "pulse")
            {
                // Only these seven renderer names count as pulse sites; any other hit falls to the
                // else branch that silences both flags.
                if (hit.renderer.name == "male_neck" || hit.renderer.name == "male_wrist_left" || hit.renderer.name == "male_wrist_right"
                    || hit.renderer.name == "male_leg_upper_left" || hit.renderer.name == "male_leg_upper_right" || hit.renderer.name == "male_foot_left"
                    || hit.renderer.name == "male_foot_right")
                {
                    // Each site runs PulseCheck first and then reads its own pulsePresent_ flag,
                    // so the flag is read after that call in the same step.
                    if (hit.renderer.name == "male_neck")
                    {
                        phys.PulseCheck();
                        cprAudible = true;
                        if (phys.pulsePresent_Neck == true)
                        {
                            audible = true;
                            // Because this runs every physics step while the pointer rests here,
                            // the event is logged only if the newest entry does not already name
                            // this site. For example, hovering for 50 steps logs once, but a
                            // different event appended in between lets the next step log again.
                            // eventList must be non-empty, or Count - 1 indexes out of range.
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Carotid"))
                            {
                                phys.NewStealthEvent("Pulse Check Carotid: Present, Rate " + phys.heartRate.ToString(), "Pulse Check", "Neck");
                            }
                        }
                        else if ((phys.appliedItems.ContainsKey("cpr_continuous") && phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause == false)
                            || (phys.appliedItems.ContainsKey("cpr_thirtytotwo") && phys.appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>().cprPause == false))
                        {
                            // Reached when no pulse is found but either CPR item is applied and
                            // not paused; ContainsKey guards each lookup before it is indexed.
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Carotid"))
                            {
                                phys.NewEvent("Pulse Check Carotid: CPR in progress", "Pulse Check", (hit.renderer.name), true);
                            }
                        }
                        else
                        {
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Carotid"))
                            {
                                phys.NewEvent("Pulse Check Carotid: Absent", "Pulse Check", hit.renderer.name, true);
                            }
                        }
                    }
                    else if (hit.renderer.name == "male_wrist_left")
                    {
                        // The radial and pedal sites have no CPR-in-progress branch and only ever
                        // report Present or Absent.
                        phys.PulseCheck();
                        if (phys.pulsePresent_WristLeft == true)
                        {
                            audible = true;
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Left Radial"))
                            {
                                phys.NewStealthEvent("Pulse Check Left Radial: Present, Rate " + phys.heartRate.ToString(), "Pulse Check", hit.renderer.name);
                            }
                        }
                        else
                        {
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Left Radial"))
                            {
                                phys.NewEvent("Pulse Check Left Radial: Absent", "Pulse Check", hit.renderer.name, true);
                            }
                        }
                    }
                    else if (hit.renderer.name == "male_wrist_right")
                    {
                        phys.PulseCheck();
                        if (phys.pulsePresent_WristRight == true)
                        {
                            audible = true;
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Right Radial"))
                            {
                                phys.NewStealthEvent("Pulse Check Right Radial: Present, Rate " + phys.heartRate.ToString(), "Pulse Check", hit.renderer.name);
                            }
                        }
                        else
                        {
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Right Radial"))
                            {
                                phys.NewEvent("Pulse Check Right Radial: Absent", "Pulse Check", hit.renderer.name, true);
                            }
                        }
                    }
                    else if (hit.renderer.name == "male_leg_upper_left")
                    {
                        phys.PulseCheck();
                        if (phys.pulsePresent_LegUpperLeft == true)
                        {
                            // At the femoral sites, CPR sound is tied to the presence of a pulse,
                            // unlike the neck, which enables it unconditionally.
                            cprAudible = true;
                            audible = true;
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Left Femoral"))
                            {
                                phys.NewStealthEvent("Pulse Check Left Femoral: Present, Rate " + phys.heartRate.ToString(), "Pulse Check", hit.renderer.name);
                            }
                        }
                        else if (phys.appliedItems.ContainsKey("cpr_continuous") && phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause == false
                               || (phys.appliedItems.ContainsKey("cpr_thirtytotwo") && phys.appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>().cprPause == false))
                        {
                            // The condition above has no outer parentheses, but && binds tighter
                            // than ||, so it groups the same way as the neck's CPR test.
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Left Femoral"))
                            {
                                phys.NewEvent("Pulse Check Left Femoral: CPR in progress", "Pulse Check", hit.renderer.name, true);
                            }
                        }
                        else
                        {
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Left Femoral"))
                            {
                                phys.NewEvent("Pulse Check Left Femoral: Absent", "Pulse Check", hit.renderer.name, true);
                            }
                        }
                    }
                    else if (hit.renderer.name == "male_leg_upper_right")
                    {
                        phys.PulseCheck();
                        if (phys.pulsePresent_LegUpperRight == true)
                        {
                            cprAudible = true;
                            audible = true;
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Right Femoral"))
                            {
                                phys.NewStealthEvent("Pulse Check Right Femoral: Present, Rate " + phys.heartRate.ToString(), "Pulse Check", hit.renderer.name);
                            }
                        }
                        else if (phys.appliedItems.ContainsKey("cpr_continuous") && phys.appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause == false
                               || (phys.appliedItems.ContainsKey("cpr_thirtytotwo") && phys.appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>().cprPause == false))   

                        {
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Right Femoral"))
                            {
                                phys.NewEvent("Pulse Check Right Femoral: CPR in progress", "Pulse Check", hit.renderer.name, true);
                            }
                        }
                        else
                        {
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Right Femoral"))
                            {
                                // Absent findings go through NewEvent with a final true argument,
                                // while present findings use NewStealthEvent.
                                phys.NewEvent("Pulse Check Right Femoral: Absent", "Pulse Check", hit.renderer.name, true);
                            }
                        }
                    }
                    else if (hit.renderer.name == "male_foot_left")
                    {
                        phys.PulseCheck();
                        if (phys.pulsePresent_FootLeft == true)
                        {
                            audible = true;
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Left Dorsal Pedal"))
                            {
                                phys.NewStealthEvent("Pulse Check Left Dorsal Pedal: Present, Rate " + phys.heartRate.ToString(), "Pulse Check", hit.renderer.name);
                            }
                        }
                        else
                        {
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Left Dorsal Pedal"))
                            {
                                phys.NewEvent("Pulse Check Left Dorsal Pedal: Absent", "Pulse Check", hit.renderer.name, true);
                            }
                        }
                    }
                    else if (hit.renderer.name == "male_foot_right")
                    {
                        phys.PulseCheck();
                        if (phys.pulsePresent_FootRight == true)
                        {
                            audible = true;
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Right Dorsal Pedal"))
                            {
                                phys.NewStealthEvent("Pulse Check Right Dorsal Pedal: Present, Rate " + phys.heartRate.ToString(), "Pulse Check", hit.renderer.name);
                            }
                        }
                        else
                        {
                            if (!phys.eventList[phys.eventList.Count - 1].message.Contains("Pulse Check Right Dorsal Pedal"))
                            {
                                phys.NewEvent("Pulse Check Right Dorsal Pedal: Absent", "Pulse Check", hit.renderer.name, true);
                            }
                        }
                    }
                    else
                    {
                        audible = false;
                    }

                    // Turns the cursor toward the hit point by at most 5 radians per second.
                    // Inside FixedUpdate, Time.deltaTime is the fixed step, so a 0.02 step allows
                    // 0.1 radians. A magnitude delta of 0 keeps the forward vector's length.
                    Vector3 targetDir = (hit.point) - transform.position;
                    float step = 5f * Time.deltaTime;
                    Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
                    transform.rotation = Quaternion.LookRotation(newDir);

                    // The new depth sits 0.3 short of the hit distance: a hit 1.8 away gives 1.5.
                    // ScreenToWorldPoint treats z as depth along the camera's forward axis, so
                    // off-centre hits land near the surface rather than exactly 0.3 from it.
                    localYValue = (Vector3.Distance(hit.point, Camera.main.transform.position) - .3f);
                }
                else
                {
                    cprAudible = false;
                    audible = false;
                }
            }
            // The "vagal" tool only aims the cursor and sets its depth over the neck; it leaves
            // both audible flags as they were.
            if (phys.selectedObject == "vagal")
            {
                if (hit.renderer.name == "male_neck")
                {
                    Vector3 targetDir = (hit.point) - transform.position;
                    float step = 5f * Time.deltaTime;
                    Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
                    transform.rotation = Quaternion.LookRotation(newDir);

                    localYValue = (Vector3.Distance(hit.point, Camera.main.transform.position) - .3f);
                }
            }
        }
        else
        {
            audible = false;
            cprAudible = false;
        }

        Vector3 mousePos = Input.mousePosition;
        // The screen point's z is the depth chosen above, so the cursor stays under the mouse at
        // that distance from the camera.
        mousePos.z = localYValue;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }

    void LateUpdate()
    {
        // Lerp factor 20 × deltaTime moves about a third of the gap per frame at 60 fps. Lerp
        // clamps t at 1, so frames longer than 0.05 s snap straight to the target.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20f * Time.deltaTime);
    }

}
