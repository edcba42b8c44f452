using UnityEngine;

/// <summary>
/// Orbits target. The right button rotates, the wheel and a middle-button drag zoom. Focus and
/// Return animate to a set pose and back with orbit input locked.
/// </summary>
public class MenuCamera : MonoBehaviour
{

    public Transform target;
    public Vector3 targetOffset;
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

    private float xDeg = 0.0f;
    private float yDeg = 0.0f;
    private float currentDistance;
    public float desiredDistance;
    private Quaternion currentRotation;
    private Quaternion desiredRotation;
    private Quaternion rotation;
    private Vector3 position;
    private float isOrbiting = 0f;
    GameObject solver;

    private bool moveCamera = false;
    private Vector3 prevPosition;
    private Quaternion prevRotation;
    private bool zoomed = false;

    // Start is called before the first frame update
    void Start()
    {
        solver = GameObject.Find("Obi Solver");
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (interactable)
        {
            //Zooming by dragging with the mouse wheel button held
            if (Input.GetMouseButton(2))
            {
                // The step scales with the current distance, so zoom feels proportional. At
                // distance 10, Mouse Y 1 and dt 0.02, it moves 1*0.02*5*10 = 1 unit.
                desiredDistance -= Input.GetAxis("Mouse Y") * Time.deltaTime * (zoomRate * 0.125f) * Mathf.Abs(desiredDistance);
            }

            if (Input.GetMouseButton(1))
            {
                // A 0/1 multiplier: without the right button, mouse movement adds nothing to xDeg
                // or yDeg.
                isOrbiting = 1f;
            }
            else
            {
                isOrbiting = 0f;
            }

            //Handles rotating the camera by holding down the right mouse button
            //Stores x/y rotation in floats based on mouse movement.
            xDeg += Input.GetAxis("Mouse X") * (xSpeed * isOrbiting) * 0.02f;
            yDeg -= Input.GetAxis("Mouse Y") * (ySpeed * isOrbiting) * 0.02f;


            ////////OrbitAngle

            //Clamp the vertical axis for the orbit
            yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
            // yDeg stays within yMinLimit..yMaxLimit; xDeg is never wrapped or clamped.
            desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
            currentRotation = transform.rotation;

            rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
            transform.rotation = rotation;

            ////////Orbit Position

            //Zoom with the scroll wheel
            desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);
            //Limit how close the camera can zoom
            desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
            currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * zoomDampening);
            // The camera sits currentDistance back along the rotation's forward, shifted by
            // targetOffset.
            position = target.position - (rotation * Vector3.forward * currentDistance + targetOffset);
            transform.position = position;
        }
        if (moveCamera)
        {
            MoveCamera();
        }
        // Vector3 and Quaternion == compare within a small tolerance. Input comes back only after
        // Return (zoomed false), not when Focus arrives.
        if (transform.position == position && transform.rotation == desiredRotation)
        {
            moveCamera = false;
            if (zoomed == false)
            {
                interactable = true;
            }
        }

    }
    void MoveCamera()
    {
        // Within 0.008 units the lerp factor rises to 50*dt (about 0.83 at 60 fps), so the camera
        // closes in and the equality check can pass.
        if (Vector3.Distance(transform.position, position) < 0.008f)
        {
            transform.position = Vector3.Lerp(transform.position, position, 50.0f * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, 50.0f * Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, position, zoomDampening * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, zoomDampening * Time.deltaTime);
        }
    }

    public void Focus(Quaternion focusRotation, Vector3 focusPosition)
    {
        prevPosition = transform.position;
        prevRotation = transform.rotation;
        // The previous pose is saved only here. Calling Focus twice before Return makes Return go
        // back to the first focused pose.
        interactable = false;
        desiredRotation = focusRotation;
        position = focusPosition;
        zoomed = true;
        moveCamera = true;
    }
    public void Return()
    {
        desiredRotation = prevRotation;
        position = prevPosition;
        zoomed = false;
        moveCamera = true;
    }
    static float ClampAngle(float angle, float min, float max)
    {

        // Only one turn is unwrapped before clamping, e.g. 400 becomes 40.
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
