/*
 * Moves a stethoscope model after the mouse cursor and lets it listen at fixed landmarks on the
 * patient. Each physics step FixedUpdate casts a ray from the main camera through the cursor. When
 * the ray hits one of six named landmark colliders, it snaps the bell onto a set pose on the
 * chest, fades that collider's renderer out, unmutes the matching sound through
 * StethoscopeLandmarks and logs an event. On any other result it restores the rest pose and mutes
 * everything. FixedUpdate only computes the target point, which LateUpdate then eases toward each
 * frame, and sound calls do nothing until SetLandmarks has been called.
 */
using UnityEngine;

public class Stethoscope : MonoBehaviour
{
    Physiology phys;
    Camera myCamera;
    /// <summary>
    /// Target position, written in FixedUpdate and read in LateUpdate.
    /// </summary>
    Vector3 newCoordinates;
    /// <summary>
    /// Child 0 and child 1 of this object; both are moved between a rest pose and the per-landmark
    /// poses.
    /// </summary>
    GameObject bell, top;
    /// <summary>
    /// Renderer of the landmark under the cursor, whose _Alpha is set to 0, or null when none is
    /// hidden; it tells the code what to restore and when to mute.
    /// </summary>
    Renderer lastRenderer;
    StethoscopeLandmarks landmarks;
    // Start is called before the first frame update
    void Start()
    {
        phys = PatientParts.patient.GetComponent<Physiology>();
        myCamera = Camera.main;
        bell = transform.GetChild(0).gameObject;
        top = transform.GetChild(1).gameObject;
    }

    private void FixedUpdate()
    {
        float distance;
        // Default depth of the stethoscope in front of the camera: a third of the hips-to-camera
        // distance, capped at 1. Example: hips 2.4 units away give 0.8, while hips 4.5 away give
        // 1.5, which is clamped to 1.0.
        distance = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 3;
        if (distance > 1.0f)
        {
            distance = 1.0f;
        }
        Ray ray = myCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out RaycastHit hit))
        {
            // Moving off the hidden landmark onto any other collider restores its alpha and mutes
            // all sources before the new hit is handled, so at most one landmark is audible.
            // Staying on the same collider returns the same renderer and skips this block.
            if (lastRenderer != null && lastRenderer != hit.collider.GetComponent<Renderer>())
            {
                lastRenderer.material.SetFloat("_Alpha", 1.0f);
                lastRenderer = null;
                MuteAll();
            }
            if (hit.collider.name == "auscultate_heart")
            {
                // calculate distance from camera to the point that is hit
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
                lastRenderer = hit.collider.GetComponent<Renderer>();
                // TransformPoint turns the chest-local offset into a world position, so the bell
                // sits on the same spot of the chest whatever the patient's pose; the rotation is
                // likewise composed onto the chest's rotation.
                bell.transform.position = PatientParts.chest.transform.TransformPoint(0.0003f, -0.0136f, 0.1546f);
                bell.transform.rotation = PatientParts.chest.transform.rotation * Quaternion.Euler(0.661f, -1.115f, -94.738f);
                top.transform.localPosition = new Vector3(-0.38f, -0.098f, -0.07f);
                lastRenderer.material.SetFloat("_Alpha", 0.0f);
                UnMute("heart");
                // Reads the latest entry, so eventList must hold at least one event. Only the last
                // message is compared: hovering the heart for many steps logs once, but moving
                // heart, stomach, heart logs three events.
                if (phys.eventList[phys.eventList.Count - 1].message != "Auscultate: Heart sounds")
                {
                    phys.NewStealthEvent("Auscultate: Heart sounds", "Auscultate", "Heart");
                }
            }
            else if (hit.collider.name == "auscultate_stomach")
            {
                // calculate distance from camera to the point that is hit
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
                lastRenderer = hit.collider.GetComponent<Renderer>();
                bell.transform.position = PatientParts.chest.transform.TransformPoint(0.0015f, -0.1892f, 0.1411f);
                bell.transform.rotation = PatientParts.chest.transform.rotation * Quaternion.Euler(0.661f, -1.115f, 63.009f);
                top.transform.localPosition = new Vector3(-0.38f, -0.098f, -0.07f);
                lastRenderer.material.SetFloat("_Alpha", 0.0f);
                UnMute("stomach");
                if (phys.eventList[phys.eventList.Count - 1].message != "Auscultate: Stomach")
                {
                    phys.NewStealthEvent("Auscultate: Stomach", "Auscultate", "Stomach");
                }
            }
            else if (hit.collider.name == "auscultate_upper_left")
            {
                // calculate distance from camera to the point that is hit
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
                lastRenderer = hit.collider.GetComponent<Renderer>();
                bell.transform.position = PatientParts.chest.transform.TransformPoint(-0.0926f, 0.1023f, 0.0886f);
                bell.transform.rotation = PatientParts.chest.transform.rotation * Quaternion.Euler(-50.467f, -6.753f, 39.055f);
                top.transform.localPosition = new Vector3(-0.38f, -0.098f, 0.07f);
                lastRenderer.material.SetFloat("_Alpha", 0.0f);
                UnMute("upper_left");
                if (phys.eventList[phys.eventList.Count - 1].message != "Auscultate: Left Lung Apex")
                {
                    phys.NewStealthEvent("Auscultate: Left Lung Apex", "Auscultate", "Chest");
                }
            }
            else if (hit.collider.name == "auscultate_upper_right")
            {
                // calculate distance from camera to the point that is hit
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
                lastRenderer = hit.collider.GetComponent<Renderer>();
                bell.transform.position = PatientParts.chest.transform.TransformPoint(0.09273271f, 0.09773171f, 0.1013283f);
                bell.transform.rotation = PatientParts.chest.transform.rotation * Quaternion.Euler(-43.21f, -1.122f, 167.874f);
                top.transform.localPosition = new Vector3(-0.38f, -0.098f, -0.07f);
                lastRenderer.material.SetFloat("_Alpha", 0.0f);
                UnMute("upper_right");
                if (phys.eventList[phys.eventList.Count - 1].message != "Auscultate: Right Lung Apex")
                {
                    phys.NewStealthEvent("Auscultate: Right Lung Apex", "Auscultate", "Chest");
                }
            }
            else if (hit.collider.name == "auscultate_lower_right")
            {
                // calculate distance from camera to the point that is hit
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
                lastRenderer = hit.collider.GetComponent<Renderer>();
                bell.transform.position = PatientParts.chest.transform.TransformPoint(0.1302655f, -0.1272429f, -0.01474788f);
                bell.transform.rotation = PatientParts.chest.transform.rotation * Quaternion.Euler(18.276f, 92.288f, -22.704f);
                top.transform.localPosition = new Vector3(-0.38f, -0.098f, 0.07f);
                lastRenderer.material.SetFloat("_Alpha", 0.0f);
                UnMute("lower_right");
                if (phys.eventList[phys.eventList.Count - 1].message != "Auscultate: Right Lung Base")
                {
                    phys.NewStealthEvent("Auscultate: Right Lung Base", "Auscultate", "Chest");
                }
            }
            else if (hit.collider.name == "auscultate_lower_left")
            {
                // calculate distance from camera to the point that is hit
                distance = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;
                lastRenderer = hit.collider.GetComponent<Renderer>();
                bell.transform.position = PatientParts.chest.transform.TransformPoint(-0.1385874f, -0.1307463f, -0.007182983f);
                bell.transform.rotation = PatientParts.chest.transform.rotation * Quaternion.Euler(3.264f, -96.125f, 141.306f);
                top.transform.localPosition = new Vector3(-0.38f, 0.0f, 0.1f);
                lastRenderer.material.SetFloat("_Alpha", 0.0f);
                UnMute("lower_left");
                if (phys.eventList[phys.eventList.Count - 1].message != "Auscultate: Left Lung Base")
                {
                    phys.NewStealthEvent("Auscultate: Left Lung Base", "Auscultate", "Chest");
                }
            }
            else
            {
                // The ray hit a collider that is not a landmark: the bell and top are put back at
                // their rest pose on every such step and everything is muted.
                if (lastRenderer != null)
                {
                    lastRenderer.material.SetFloat("_Alpha", 1.0f);
                    lastRenderer = null;
                }
                bell.transform.localPosition = new Vector3(-0.007756531f, 0f, 0f);
                bell.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
                top.transform.localPosition = new Vector3(-0.4943f, 0f, 0f);

                MuteAll();
            }
        }
        else
        {
            // Nothing was hit: the rest pose is restored only when a landmark was hidden, and
            // distance keeps the hips-based value.
            if (lastRenderer != null)
            {
                bell.transform.localPosition = new Vector3(-0.007756531f, 0f, 0f);
                bell.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
                top.transform.localPosition = new Vector3(-0.4943f, 0f, 0f);
                lastRenderer.material.SetFloat("_Alpha", 1.0f);
                lastRenderer = null;
                MuteAll();
            }
        }

        Vector3 mouse = Input.mousePosition;
        mouse.z = distance; //Set this to be the distance you want the object to be placed in front of the camera.
        // The z of the screen point is a depth in world units in front of the camera, so on a
        // landmark the target lands at about 0.1 units short of the hit point.
        newCoordinates = myCamera.ScreenToWorldPoint(mouse);
    }
    private void LateUpdate()
    {
        // Eases toward the target. At 60 fps t is 20/60 ≈ 0.33, closing a third of the gap per
        // frame; at 20 fps or slower t reaches 1, and Vector3.Lerp, which clamps t, jumps straight
        // there.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20 * Time.deltaTime);
        // LookAt supplies only the yaw. The next line turns the local y by 90 degrees and forces x
        // to 0 and z to 270, so a y of 30 becomes (0, 120, 270).
        transform.LookAt(Camera.main.transform.position, -Vector3.up);
        transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + 90, 270);
    }
    public void SetLandmarks(GameObject spawn)
    {
        // If spawn has no StethoscopeLandmarks, landmarks becomes null and MuteAll and UnMute keep
        // doing nothing.
        landmarks = spawn.GetComponent<StethoscopeLandmarks>();
    }
    private void MuteAll()
    {
        if(landmarks != null)
            landmarks.MuteAll();
    }
    private void UnMute(string bodypart)
    {
        if (landmarks != null)
            landmarks.UnMute(bodypart);
    }
}
