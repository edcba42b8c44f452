using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Orbit camera around target. LateUpdate applies mouse orbit and zoom while interactable; Focus
/// and Return glide to a fixed pose and back, with user input locked until the camera is back.
/// </summary>
[AddComponentMenu("Camera-Control/3dsMax Camera Style")]
public class RotateCamera : MonoBehaviour
{
    public Transform target;
    public Vector3 targetOffset;
    private float xDeg;
    private float yDeg;
    private float currentDistance;
    public float desiredDistance;
    public float maxDistance = 20.0f;
    public float minDistance = 0.6f;
    public float xSpeed = 200.0f;
    public float ySpeed = 200.0f;
    public int yMinLimit = -80;
    public int yMaxLimit = 80;
    public int zoomRate = 40;
    public float panSpeed = 0.3f;
    public float zoomDampening = 5.0f;
    private bool interactable = true;

    private float[] safeDistanceArray = new float[10];
    private Quaternion[] safeRotationArray = new Quaternion[10];
    private Vector3[] safePositionArray = new Vector3[10];

    private Quaternion currentRotation;
    private Quaternion desiredRotation;
    private Quaternion rotation;
    private Vector3 position;
    private float isOrbiting = 0f;

    private bool moveCamera;
    private Vector3 prevPosition;
    private Quaternion prevRotation;
    private bool zoomed;

    public bool rightMouseClicked;

    void OnDisable()
    {
        StopAllCoroutines();
    }

    private Physiology phys;

    void Start() 
    {
        // Requires PatientParts.patient to carry a Physiology; Return uses it.
        phys = PatientParts.patient.GetComponent<Physiology>();
    }

    /// <summary>
    /// Narrows the zoom range to 0.75..1.25. It takes effect at the next clamp in LateUpdate, so an
    /// out-of-range desiredDistance is pulled in at once.
    /// </summary>
    public void EnterAmbulance()
    {
        maxDistance = 1.25f;
        minDistance = 0.75f;
    }


    private bool leftCollision = false;
    private bool rightCollision = false;
    private Collider myCollider;
    private Quaternion safeRotation;
    private float safeDistance;
    private Vector3 safePosition;
    private int safeIndex;
    public float raysize;
    /// <summary>
    /// Side raycasts of length raysize. A hit on one side lets LateUpdate allow horizontal orbit
    /// only away from that side; the right ray is checked first, so it wins when both sides hit.
    /// </summary>
    void FixedUpdate()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.right, out hit, raysize))
        {
            rightCollision = true;
            leftCollision = false;
        }
        else if (Physics.Raycast(transform.position, -transform.right * raysize, out hit, raysize))
        {
            leftCollision = true;
            rightCollision = false;
        }
        else
        {
            leftCollision = false;
            rightCollision = false;
        }
    }

    void LateUpdate()
    {
        //// Orbit camera around object
        if (interactable)
        {
            // Zoom with middle mouse button in or out
            if (Input.GetMouseButton(2))
                desiredDistance -= Input.GetAxis("Mouse Y") * Time.deltaTime * zoomRate * 0.125f * Mathf.Abs(desiredDistance);

            // Right-click to rotate camera
            if (Input.GetMouseButton(1) && !EventSystem.current.IsPointerOverGameObject())
            {
                // Used as a 0/1 multiplier on the speeds, so mouse motion without the right button
                // leaves xDeg/yDeg unchanged.
                isOrbiting = 1f;
                rightMouseClicked = true;
            }
            else
            {
                isOrbiting = 0f;
            }

            if (rightCollision == false && leftCollision == false)
            {
                // With xSpeed 200, one unit of Mouse X turns 200*0.02 = 4 degrees.
                xDeg += Input.GetAxis("Mouse X") * (xSpeed * isOrbiting) * 0.02f;
                yDeg -= Input.GetAxis("Mouse Y") * (ySpeed * isOrbiting) * 0.02f;
                yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit); // Clamp the vertical position of the camera

                desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
                currentRotation = transform.rotation;
                // Eases a fraction of the gap each frame; at 60 fps with dampening 5, that is 5/60
                // ≈ 8%.
                rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
            }
            else
            {
                if (rightCollision)
                {
                    // Right side blocked: negative steps become 0, so xDeg can only grow.
                    xDeg += Mathf.Clamp(Input.GetAxis("Mouse X") * (xSpeed * isOrbiting) * 0.02f, 0, 100);

                    yDeg -= Input.GetAxis("Mouse Y") * (ySpeed * isOrbiting) * 0.02f;
                    yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit); // Clamp the vertical position of the camera

                    desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
                    currentRotation = transform.rotation;
                    rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
                }
                else if (leftCollision)
                {
                    // Mirror of the right case: only decreases of xDeg are kept.
                    xDeg += Mathf.Clamp(Input.GetAxis("Mouse X") * (xSpeed * isOrbiting) * 0.02f, -100, 0);

                    yDeg -= Input.GetAxis("Mouse Y") * (ySpeed * isOrbiting) * 0.02f;
                    yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit); // Clamp the vertical position of the camera

                    desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
                    currentRotation = transform.rotation;
                    rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
                }
            }

            transform.rotation = rotation;

            // Zoom in or out
            if (!EventSystem.current.IsPointerOverGameObject())
                desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);

            // Restrict the zoom distance of the camera
            desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
            // Eases toward desiredDistance, at the same rate as the rotation.
            currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * zoomDampening);

            // Camera sits currentDistance behind the target along its own forward axis, shifted by
            // -targetOffset.
            position = target.position - (rotation * Vector3.forward * currentDistance + targetOffset);
            transform.position = position;
        }

        // Runs after the orbit block. While interactable is false, that block is skipped, so only
        // MoveCamera moves the transform.
        if (moveCamera)
        {
            MoveCamera();
        }

        // Exact match ends the glide. Input returns only when not zoomed, so after Focus the
        // camera stays locked until Return.
        if (transform.position == position && transform.rotation == desiredRotation)
        {
            moveCamera = false;

            if (!zoomed)
                interactable = true;
        }
    }

    private void MoveCamera()
    {
        // Within 0.008 units, a much larger factor closes the remaining gap quickly.
        if (Vector3.Distance(transform.position, position) < 0.008f)
        {
            transform.position = Vector3.Lerp(transform.position, position, 50f * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, 50f * Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, position, zoomDampening * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, zoomDampening * Time.deltaTime);
        }
    }

    /// <summary>
    /// Saves the current pose for Return and locks orbit input before gliding.
    /// </summary>
    public void Focus(Quaternion focusRotation, Vector3 focusPosition)
    {
        prevPosition = transform.position;
        prevRotation = transform.rotation;

        interactable = false;

        desiredRotation = focusRotation;
        position = focusPosition;
        zoomed = true;
        moveCamera = true;

    }

    /// <summary>
    /// Restores the saved pose. Input unlocks in LateUpdate once the pose is reached, because
    /// zoomed is false.
    /// </summary>
    public void Return()
    {
        if (!phys.anim.isActiveAndEnabled)
            phys.anim.enabled = true;

        desiredRotation = prevRotation;
        position = prevPosition;
        zoomed = false;
        moveCamera = true;
    }

    /// <summary>
    /// Wraps by a single 360 step, then clamps; for example, 370 becomes 10 and is then clamped to
    /// the limits.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
