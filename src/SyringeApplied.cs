/*
 * Drives a syringe that follows the mouse until the user picks a target, then stays mounted on
 * that target while the plunger is dragged to push or draw fluid. FixedUpdate ray-casts to choose
 * a route and stores a target point, and LateUpdate eases the syringe toward it. SalineLock,
 * IOSalineLock, Bag, LuerLock, Intramuscular or GenericUse then stop cursor tracking and fix
 * currentRoute, orientation and the connected objects. OnMouseDown and OnMouseDrag turn plunger
 * travel into volumes, and UpdateConcentrations moves medication amounts between the syringe, an
 * IV bag and the shared Physiology. EnableObject returns the syringe to cursor tracking, and
 * Disconnect clears the per-connection totals.
 */
using System.Collections;
using System.Collections.Generic;
using Obi;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class SyringeApplied : MonoBehaviour
{

    private bool clicked = false;  //true when user mousebuttons down, set to false at mouse up
    /// <summary>
    /// Shared Physiology on the patient. Pushes into lines add to its ivFluid and call
    /// AddMedicationIV or AddMedicationIM, and EnableObject drives its highlights and selection
    /// lock.
    /// </summary>
    private Physiology phys;

    /// <summary>
    /// True while the syringe tracks the mouse. The attach methods set it false, which stops
    /// FixedUpdate and LateUpdate from moving the syringe and enables plunger input in OnMouseDown,
    /// OnMouseDrag and Update. EnableObject sets it back.
    /// </summary>
    bool followCursor = true;
    /// <summary>
    /// Amount of each medication now in the syringe, keyed by name. A push removes each amount in
    /// proportion to displaced volume over fluidVolume, and a draw adds amounts taken from the bag.
    /// </summary>
    public Dictionary<string, float> medicationContents = new Dictionary<string, float>();
    /// <summary>
    /// Running amount of each medication given since the last Disconnect. UpdateConcentrations
    /// reads it through the indexer, which throws for a missing key, so every medicationContents
    /// key must be present here. SetupSyringe and each attach method ensure this by adding zero
    /// entries.
    /// </summary>
    public Dictionary<string, float> administeredMedication = new Dictionary<string, float>();
    private Camera myCamera;
    private Renderer[] rendArray;
    /// <summary>
    /// Point insertionDepth behind the last intramuscular surface hit; Intramuscular moves the
    /// syringe here.
    /// </summary>
    private Vector3 lastHit;
    public string medLabel;

    /// <summary>
    /// The fluid mesh sits at the plunger's local y minus this value, keeping its top against the
    /// plunger.
    /// </summary>
    public float plungerOffset;

    /// <summary>
    /// Volume that matches full plunger travel from syringeTop to syringeBottom. Every conversion
    /// between plunger position and volume scales by it.
    /// </summary>
    public float syringeCapacity;

    /// <summary>
    /// fluidVolume plus airVolume sets the plunger rest position: y = syringeTop -
    /// syringeDifference * (fluid + air) / syringeCapacity.
    /// </summary>
    public float fluidVolume;
    public float airVolume;

    public float insertionDepth;

    /// <summary>
    /// Local plunger travel length, set once in Awake. With top 1 and bottom 0 it is 1, so with
    /// capacity 10 a move of 0.1 equals 1 volume unit.
    /// </summary>
    float syringeDifference;

    /// <summary>
    /// Set to "Plunger" by OnMouseDown when the click lands on that collider; OnMouseDrag acts only
    /// while it holds that value.
    /// </summary>
    private string selectedChild;
    /// <summary>
    /// Volume pulled against a route with no reservoir (saline lock, IO lock, intramuscular).
    /// Update eases the plunger back and lowers this by the volume the return covers, until it is
    /// no longer positive.
    /// </summary>
    float pressure;

    public Transform plunger;
    public Transform fluid;
    public GameObject hub;
    public GameObject needle;

    /// <summary>
    /// Viewport position of the previous mouse sample. Each drag step measures from it and then
    /// replaces it, so plunger movement is incremental.
    /// </summary>
    private Vector3 mouseDown;

    /// <summary>
    /// Plunger local y when the syringe is empty; syringeBottom is its y when it holds
    /// syringeCapacity. The clamps below expect syringeBottom to be no greater than syringeTop.
    /// </summary>
    public float syringeTop;
    public float syringeBottom;

    /// <summary>
    /// Seeded into medicationContents in Awake; a later SetupSyringe replaces that dictionary.
    /// </summary>
    public string originalMedication;
    public float originalMedicationAmount;

    /// <summary>
    /// Choose which targets FixedUpdate aims at and EnableObject highlights. SetupSyringe can set
    /// the first two from its mode string but does not clear them.
    /// </summary>
    public bool IVmed;
    public bool IMmed;
    public bool bagMed;

    /// <summary>
    /// Controls how plunger moves are routed. While the syringe follows the cursor, FixedUpdate
    /// stores "IV" or "IM" to track hub and needle visibility. Once attached it holds "Saline
    /// Lock", "IO Saline Lock", "Bag", "Luer Lock", "Intramuscular" or the route given to
    /// GenericUse. Disconnect sets it to null.
    /// </summary>
    public string currentRoute;

    /// <summary>
    /// Fluid pushed into the patient's IV since the last Disconnect. Both push paths add to it
    /// together with phys.ivFluid.
    /// </summary>
    public float administeredFluid;

    /// <summary>
    /// Lock or port the syringe is mounted on. Disconnect and EnableObject act on it by route, and
    /// the rope is tied to its fifth child.
    /// </summary>
    private GameObject currentConnected = null ;

    private IVBag_Applied currentIVBag;   // IV bag the syringe is drawing from or pushing into

    string orientation; //Syringe orientation when using the plunger

    /// <summary>
    /// Plunger y before the current drag step; comparing it with the new y decides between push and
    /// draw.
    /// </summary>
    float oldPos = 0f;

    /// <summary>
    /// Sum of every push displacement, air included, over all routes.
    /// </summary>
    public float totalDisplacedVolume=0f;

    private GameObject obiSolver;
    public ObiRope ropeObject;
    public Transform attachmentPoint; //IO needle through sock child

    private ObiRope rope; // instance after spawning from solver

    public GameObject port; //Capped port on the saline lock for an end cap material

    /// <summary>
    /// Degrees turned about the y axis while searching for a clear orientation, in 30 degree steps.
    /// </summary>
    int travelledDegrees;
    /// <summary>
    /// Number of current collision contacts. The orientation search completes when OnCollisionExit
    /// brings it back to zero.
    /// </summary>
    int collisions;
    /// <summary>
    /// Set once a lock connection has settled its orientation. SalineLock and IOSalineLock reset it
    /// so the search runs again.
    /// </summary>
    bool positionFound;

    /// <summary>
    /// syringeTop and syringeBottom must already hold their values here, because syringeDifference
    /// is derived once. Camera.main must carry a RayCastPrototype whose rendArray is the renderer
    /// set that SuperRaycast tests.
    /// </summary>
    private void Awake() {
        syringeDifference = syringeTop - syringeBottom;
        medicationContents.Add(originalMedication, originalMedicationAmount);
        phys = PatientParts.patient.GetComponent<Physiology>();
        myCamera = Camera.main;
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
        obiSolver = GameObject.Find("Obi Solver");
    }

    /// <summary>
    /// World point the syringe should move to; FixedUpdate writes it and LateUpdate eases toward
    /// it.
    /// </summary>
    private Vector3 newCoordinates;

    private void FixedUpdate() { //Update syringe using physics, should allow interaction with Obi rope. Also sets the position used for applied IM medications
        // If the player is selecting a location to administer a medication
        if (followCursor)  {

            // The default distance is a quarter of the camera-to-hips distance, capped at 1. At 2
            // m this gives 0.5, and at 8 m it gives 2, which is capped to 1. A matching target
            // below overrides it; with no match it stands.
            float syringeDistanceFromCam=5f;

            //Calculate the new distance between the camera and the syringe
            syringeDistanceFromCam = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 4f;

            // Clamp the distance between the camera and the syringe
            if (syringeDistanceFromCam > 1)
                syringeDistanceFromCam = 1f;

            Ray ray = myCamera.ScreenPointToRay(Input.mousePosition);

            RaycastHitRenderer hit;

            #region Positional Selection

            // Tested before the renderer ray. When this collider lies under the cursor, the
            // syringe aims at it instead of whatever SuperRaycast would find, and the syringe is
            // held 0.2 short of the hit point.
            if (IVmed && Physics.Raycast (ray, out var hit2, 100, 11) && hit2.collider.name == "Luer Lock Collider") {
                // Raycast consistently fails to detect this collider - attempt to improve raycast detection of one specific collider
                if (currentRoute != "IV") {
                    // Hub and needle are hidden for IV-style targets and shown for intramuscular
                    // and bag targets. The route check makes the toggle run once per change
                    // instead of every physics step.
                    if (hub != null)
                        hub.SetActive(false);
                    if (needle != null)
                        needle.SetActive(false);

                    currentRoute="IV";
                }

                Vector3 targetDir = hit2.point - Camera.main.transform.position;
                // Turning by at most 5 * deltaTime radians per physics step makes the syringe
                // swing gradually toward the target instead of snapping.
                float step = 5 * Time.deltaTime;

                Vector3 newDirIV = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDirIV);
 
                syringeDistanceFromCam = Vector3.Distance(hit2.point, Camera.main.transform.position)-0.2f;

            }
            else if (SuperRaycast.Raycast(ray, rendArray, out hit, float.MaxValue)) {
                // Only the four limb renderers that EnableObject also highlights count as
                // intramuscular sites.
                if (IMmed && (hit.renderer.name=="male_shoulder_left" || hit.renderer.name=="male_shoulder_right" || hit.renderer.name=="male_leg_upper_left" || hit.renderer.name=="male_leg_upper_right")) { 
                    // If the camera ray hits the player model and the route is IM...

                    if (currentRoute != "IM") {
                        if (hub != null)
                            hub.SetActive(true);
                        if (needle != null)
                            needle.SetActive(true);

                        currentRoute="IM";
                    }

                    // Example: a normal of (0,1,0) and a depth of 0.02 put lastHit 0.02 below the
                    // surface point.
                    lastHit=hit.point-hit.normal*insertionDepth;


                    // Aims along the inward surface normal, so the needle points into the skin
                    // rather than along the view ray.
                    Vector3 targetDir2 = -hit.normal;
                    float step = 5 * Time.deltaTime;

                    Vector3 newDirIM = Vector3.RotateTowards(transform.forward, targetDir2, step, 0.0f);

                    transform.rotation = Quaternion.LookRotation(newDirIM);
                

                    // Held 0.1 in front of the surface, closer than the 0.2 used for IV and bag
                    // targets.
                    syringeDistanceFromCam = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.1f;

                }
                else if ((IVmed && (hit.renderer.name.Contains("IO Needle")) || (IVmed && hit.renderer.name.Contains("Saline Lock")))) {
                    if (currentRoute != "IV") {
                        if (hub != null)
                            hub.SetActive(false);
                        if (needle != null)
                            needle.SetActive(false);

                        currentRoute="IV";
                    }


                    Vector3 targetDir = hit.point - Camera.main.transform.position;
                    float step = 5 * Time.deltaTime;

                    Vector3 newDirIV = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);

                    transform.rotation = Quaternion.LookRotation(newDirIV);


                    syringeDistanceFromCam = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.2f;
                }
                else if (bagMed) {

                    // A bag is recognised by walking up to the parent tagged RootObject and
                    // checking its name. Any other hit leaves the route and the default distance
                    // unchanged.
                    var type = RayCastPrototype.FindParentWithTag(hit.gameObject.transform, "RootObject");

                    if (type!=null && type.name.Contains("Bag")) {

                        if (currentRoute != "IM") {
                            if (hub != null)
                                hub.SetActive(true);
                            if (needle != null)
                                needle.SetActive(true);

                            currentRoute="IM";
                        }


                        Vector3 targetDir = hit.point - Camera.main.transform.position;
                        float step = 5 * Time.deltaTime;

                        Vector3 newDirIV = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);

                        transform.rotation = Quaternion.LookRotation(newDirIV);


                        syringeDistanceFromCam = Vector3.Distance(hit.point, Camera.main.transform.position) - 0.2f;
                    }

                }
            }


            #endregion

            // Calculate the target position of the syringe in front of the camera

            Vector3 mousePos = Input.mousePosition;
            // ScreenToWorldPoint reads z as distance in front of the camera, so the target lies on
            // the mouse ray at the chosen distance.
            mousePos.z = syringeDistanceFromCam; // distance of the plane from the camera

            newCoordinates = myCamera.ScreenToWorldPoint(mousePos);

        }


    }

    /// <summary>
    /// Spring-back after a draw against a closed route. The plunger eases toward the position its
    /// fluid and air volumes imply, and pressure falls by the volume the return covers.
    /// </summary>
    private void Update() { // A lot of graphical elements are done in Update
        if (!followCursor) { // If a location has been selected and the syringe is in use
            if (pressure > 0) {

                float oldPlungerPos = plunger.transform.localPosition.y;

                // Example: capacity 10, top 1, bottom 0, fluid 5 and air 0 give a target y of 0.5.
                // Each frame the plunger covers deltaTime * 5 of the remaining gap.
                plunger.transform.localPosition = Vector3.Lerp(plunger.transform.localPosition, new Vector3(plunger.transform.localPosition.x, Mathf.Clamp((-syringeDifference * ((fluidVolume + airVolume) / syringeCapacity)) + syringeTop, syringeBottom, syringeTop), plunger.transform.localPosition.z), Time.deltaTime * 5);

                fluid.transform.localPosition = new Vector3(fluid.transform.localPosition.x, plunger.transform.localPosition.y - plungerOffset, fluid.transform.localPosition.z);

                // The frame's upward plunger move expressed as volume. A move of 0.05 with travel
                // 1 and capacity 10 is 0.5, so pressure falls by 0.5.
                float newVolume = ((plunger.transform.localPosition.y - oldPlungerPos) / syringeDifference) * syringeCapacity;

                pressure = pressure - newVolume;
            }
        }

    }

    /// <summary>
    /// The easing factor deltaTime * 20 smooths the motion between the physics steps that update
    /// newCoordinates.
    /// </summary>
    private void LateUpdate() {
        // Update the position
        if (followCursor) {
            transform.position = Vector3.Lerp(transform.position, newCoordinates, Time.deltaTime * 20);
        }
    }


    /// <summary>
    /// mode is matched by substring, so a mode containing both "IV" and "IM" enables both routes.
    /// Example: air 1, fluid 4, capacity 10, top 1, bottom 0 put the plunger at y 0.5 and scale the
    /// fluid to 0.4 along its local z.
    /// </summary>
    public void SetupSyringe(float syringeAirVolume, float syringeFluidVolume, string syringeMedLabel, Dictionary<string, float> syringeMedContents, string mode) {

        if (mode.Contains("IV"))
            IVmed= true;
        if (mode.Contains("IM"))
            IMmed = true;

        airVolume = syringeAirVolume;
        fluidVolume = syringeFluidVolume;
        medLabel = syringeMedLabel;
        // Keeps the caller's dictionary object itself, so later changes here also appear in that
        // dictionary.
        medicationContents = syringeMedContents;

        // Adds a zero entry per medication so that later UpdateConcentrations calls can index
        // administeredMedication.
        foreach (KeyValuePair<string, float> item in medicationContents) {
            if (!administeredMedication.ContainsKey(item.Key))
                administeredMedication.Add(item.Key,0f);
        }

        //Create the new position
        var newPos = -(syringeDifference * ((fluidVolume + airVolume) / syringeCapacity)) + syringeTop;

        //fluidVolume is the volume of the fluid that we want to pick up

        //The syringe plunger is linked to the y location of the syringe
        plunger.localPosition = new Vector3(plunger.localPosition.x, newPos, plunger.localPosition.z);

        // Renders the fluid up to the plunger
        fluid.transform.localScale = new Vector3(fluid.transform.localScale.x, fluid.transform.localScale.y, fluidVolume / syringeCapacity);
        fluid.transform.localPosition = new Vector3(fluid.transform.localPosition.x, plunger.transform.localPosition.y - plungerOffset, fluid.transform.localPosition.z);

        // An empty syringe hides the fluid's first child renderer instead of drawing a zero-length
        // column.
        if (fluidVolume <= 0) {
            fluid.transform.GetChild(0).GetComponent<Renderer>().enabled = false;
        } else {
            fluid.transform.GetChild(0).GetComponent<Renderer>().enabled = true;
        }

    }

    /// <summary>
    /// Resets the totals for this connection and removes the spawned rope. It does not restore
    /// cursor tracking; EnableObject does that.
    /// </summary>
    public void Disconnect() { // Disconnect syringe process
        administeredMedication.Clear();
        administeredFluid = 0;

        if (rope != null)
            Destroy(rope.gameObject); //Destroy the rope spawned from the Obi rope solver

        // Re-shows the third child that SalineLock hid. IO locks had nothing hidden.
        if (currentRoute == "Saline Lock") {
            currentConnected.transform.GetChild(2).gameObject.SetActive(true);
            
        }

        currentRoute = null;

        if (port != null) {
            port.SetActive(false);
        }

    }

    private void OnMouseDown()
    {
        // Plunger grabs count only once the syringe is mounted. The press is stored in viewport
        // units, so drag distance does not depend on screen resolution.
        if (!followCursor) {
            clicked = true;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit)) {
                if (hit.collider.name=="Plunger") {
                    mouseDown = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                    selectedChild = "Plunger";
                }
            }
        }
    }

    private void OnMouseUp() // Release the plunger
    {
        // In cursor mode it only restores cursor visibility; otherwise it ends the plunger grab.
        if (followCursor) {               
            Cursor.visible = true; 
        } else {
            clicked = false;
        }
    }//end OnMouseUp

    /// <summary>
    /// Each drag step moves the plunger within its boundary. Upward movement past the contents line
    /// pushes air and then fluid out, and downward movement past it either builds pressure or draws
    /// from an IV bag, depending on route.
    /// </summary>
    private void OnMouseDrag() { // Handles movement of the syringe plunger when used by the player
        if (!followCursor && clicked ) {

            //Check if the player is holding the plunger
            if (selectedChild == "Plunger") {

                oldPos = plunger.transform.localPosition.y;
                // Delta since the last sample, in viewport units, where 1 is the full screen width
                // or height.
                var mouseDrag = Camera.main.ScreenToViewportPoint(Input.mousePosition) - mouseDown;
                mouseDown = Camera.main.ScreenToViewportPoint(Input.mousePosition);

                float syringeBoundary;

                // Bag and luer lock draws cannot pull more than the bag holds. Example: capacity
                // 10, top 1, bottom 0, air 0, fluid 2 and bag 3 give a boundary of 0.5.
                if (currentRoute=="Bag" || currentRoute=="Luer Lock") {
                    syringeBoundary = -(syringeDifference * ((airVolume + fluidVolume + currentIVBag.volumeRemaining) / syringeCapacity)) + syringeTop; // Limits the maximum negative distance the plunger can move to retrieve liquid
                    if (syringeBottom > syringeBoundary)
                        syringeBoundary = syringeBottom;
                } else {
                    // On other routes the plunger may reach syringeBottom. A draw there builds
                    // pressure instead of moving fluid.
                    syringeBoundary = syringeBottom;
                }

                //Works differently when the syringe is reverse gripped/thumb on plunger vs pushing with flat hand
                if (orientation == "right") {
                    plunger.localPosition = new Vector3(plunger.localPosition.x, Mathf.Clamp(plunger.localPosition.y + mouseDrag.x / 4, syringeBoundary, syringeTop), plunger.localPosition.z);
                }

                if (orientation == "up") {
                    plunger.localPosition = new Vector3(plunger.localPosition.x, Mathf.Clamp(plunger.localPosition.y + mouseDrag.y / 4, syringeBoundary, syringeTop), plunger.localPosition.z);
                }

                if (orientation == "down") {
                    plunger.localPosition = new Vector3(plunger.localPosition.x, Mathf.Clamp(plunger.localPosition.y + (-mouseDrag.y) / 4, syringeBoundary, syringeTop), plunger.localPosition.z);
                }


                // Push branch: the plunger rose and its filled fraction (top - y) / travel is now
                // below the contents fraction (fluid + air) / capacity. Draw branch: it fell and
                // that fraction is now above the contents fraction.
                float syringeDistancePercentage;

                //Player is pushing the plunger in and administering the syringe contents
                if (plunger.transform.localPosition.y > oldPos && ((syringeTop - plunger.transform.localPosition.y) / syringeDifference) < ((fluidVolume + airVolume) / syringeCapacity)) {

                    // Example: travel 1, capacity 10, and a plunger move from 0.5 to 0.6 give a
                    // displaced volume of 1.
                    syringeDistancePercentage = (plunger.transform.localPosition.y - oldPos) / syringeDifference; // Distance moved in direction of emptying the syringe
                    float displacedVolume = syringeDistancePercentage * syringeCapacity;

                    totalDisplacedVolume=totalDisplacedVolume+displacedVolume;

                    if (airVolume <= 0) {
                        airVolume = 0;
                        // A push beyond the remaining fluid is capped to what is left, then given
                        // as any push (equal values send every tracked medication out in full).
                        if (Mathf.Abs(displacedVolume) > fluidVolume)
                            displacedVolume = fluidVolume;

                        if (fluidVolume <= 0) {
                            fluidVolume=0;
                        } else {

                            // Must run before fluidVolume is reduced, because it divides by the
                            // pre-push fluid volume to find each medication's share.
                            UpdateConcentrations(displacedVolume, fluidVolume);

                            fluidVolume = fluidVolume - displacedVolume;

                            // Bag routes return fluid to the bag, and line routes add it to the
                            // patient's IV totals. Intramuscular pushes change only the syringe
                            // and, through UpdateConcentrations, the patient's medication.
                            if (currentRoute == "Bag")
                                currentIVBag.volumeRemaining += displacedVolume;

                            if (currentRoute == "Luer Lock" || currentRoute=="Saline Lock" || currentRoute == "IO Saline Lock") {
                                phys.ivFluid += displacedVolume;
                                administeredFluid += displacedVolume;
                            }

                        }

                    } else { //If there is air in the syringe

                        // Air is expelled first. If the push exceeds the remaining air,
                        // overshootVolume is negative and only that excess leaves as fluid, capped
                        // to what is left and given as any push. Example: air 1, push 3 gives
                        // overshoot -2, so fluid drops by 2.
                        if (airVolume - displacedVolume < 0) { // stops the syringe removing more liquid than there is air in the syringe
                            float overshootVolume = Mathf.Max(airVolume - displacedVolume, -fluidVolume);
                            airVolume = 0;
                            // Passed as a positive magnitude so UpdateConcentrations takes the
                            // push branch. It runs before fluidVolume shrinks.
                            UpdateConcentrations(Mathf.Abs(overshootVolume), fluidVolume);
                            fluidVolume = fluidVolume + overshootVolume;

                            if (currentRoute == "Bag")
                                currentIVBag.volumeRemaining -= overshootVolume;

                            if (currentRoute == "Luer Lock" || currentRoute=="Saline Lock" || currentRoute == "IO Saline Lock") {
                                phys.ivFluid -= overshootVolume;
                                administeredFluid -= overshootVolume;
                            }


                        } else {
                            // The push stays within the air, so no fluid or medication moves.
                            airVolume = airVolume - displacedVolume;
                        }

                    }

                    // Resizes and repositions the fluid column to the new fluid fraction.
                    fluid.transform.localScale = new Vector3(fluid.transform.localScale.x, fluid.transform.localScale.y, fluidVolume / syringeCapacity);
                    fluid.transform.localPosition = new Vector3(fluid.transform.localPosition.x, plunger.transform.localPosition.y - plungerOffset, fluid.transform.localPosition.z);


                } else if (plunger.transform.localPosition.y < oldPos && ((syringeTop - plunger.transform.localPosition.y) / syringeDifference) > ((fluidVolume + airVolume) / syringeCapacity)) {
                    //Withdrawing fluid

                    syringeDistancePercentage = (plunger.transform.localPosition.y - oldPos) / syringeDifference; // Distance moved in direction of filling the syringe
                    // Negative on a draw. A plunger move from 0.6 to 0.5 with travel 1 and
                    // capacity 10 gives -1.
                    float displacedVolume = syringeDistancePercentage * syringeCapacity;

                    // These routes have no reservoir. The pulled volume is stored as pressure, and
                    // Update springs the plunger back.
                    if (currentRoute == "Saline Lock" || currentRoute == "IO Saline Lock" || currentRoute=="Intramuscular") {
                        

                        pressure = pressure + ((oldPos - plunger.transform.localPosition.y) / syringeDifference) * syringeCapacity;

                    } else {

                        // The remaining routes read currentIVBag, which only Bag, LuerLock and
                        // GenericUse assign a bag to.
                        if (currentIVBag.volumeRemaining <= 0) { // display is being pulled, but no fluid is being moved due to an empty bag
                            currentIVBag.volumeRemaining = 0;
                        } else if (Mathf.Abs(displacedVolume) > currentIVBag.volumeRemaining) {
                            // If the user tries to draw more fluid than is in the bag

                            fluidVolume = fluidVolume + currentIVBag.volumeRemaining; // all remaining fluid moved to the syringe
                            currentIVBag.volumeRemaining = 0;

                            // Snapshot of the bag's amounts taken before they are zeroed below.
                            Dictionary<string, float> overshootConcentrations = new Dictionary<string, float>();
                            foreach (KeyValuePair<string, float> keyValuePair in currentIVBag.medicationContents) {
                                overshootConcentrations[keyValuePair.Key] = currentIVBag.medicationContents[keyValuePair.Key];

                                if (medicationContents.ContainsKey(keyValuePair.Key)) {
                                    medicationContents[keyValuePair.Key] = medicationContents[keyValuePair.Key] + overshootConcentrations[keyValuePair.Key];
                                } else {
                                    medicationContents.Add(keyValuePair.Key, overshootConcentrations[keyValuePair.Key]);
                                }
                            }

                            //Subtract from the medication contents of the bag. Only subtract from existing items, no bag should have content the syringe doesn't
                            foreach (KeyValuePair<string, float> keyValuePair in medicationContents) {
                                // Subtracting the snapshot from the same amount leaves each bag
                                // medication at zero, floored there.
                                if (currentIVBag.medicationContents.ContainsKey(keyValuePair.Key)) {
                                    currentIVBag.medicationContents[keyValuePair.Key] = currentIVBag.medicationContents[keyValuePair.Key] - overshootConcentrations[keyValuePair.Key];
                                    if (currentIVBag.medicationContents[keyValuePair.Key] < 0) {
                                        currentIVBag.medicationContents[keyValuePair.Key] = 0;
                                    }
                                }
                            }


                        } else { // Need to update the medication units in the syringe and the bag

                            // Must run before volumeRemaining changes, because it takes each bag
                            // medication in proportion to displaced volume over the current bag
                            // volume.
                            UpdateConcentrations(displacedVolume, fluidVolume);

                            // displacedVolume is negative, so the bag loses volume and the syringe
                            // gains the same amount.
                            currentIVBag.volumeRemaining = currentIVBag.volumeRemaining + displacedVolume;
                            fluidVolume = fluidVolume + -displacedVolume;
                        }


                        fluid.transform.localScale = new Vector3(fluid.transform.localScale.x, fluid.transform.localScale.y, fluidVolume / syringeCapacity);
                        fluid.transform.localPosition = new Vector3(fluid.transform.localPosition.x, plunger.transform.localPosition.y - plungerOffset, fluid.transform.localPosition.z); ;
                    }
                }


                // Hides the fluid renderer once the syringe is empty, and shows it again after any
                // draw.
                if (fluidVolume <= 0) {
                    fluid.transform.GetChild(0).GetComponent<Renderer>().enabled = false;
                } else {
                    fluid.transform.GetChild(0).GetComponent<Renderer>().enabled = true;
                }

            }
                           
        }
    }

    private void OnCollisionEnter(Collision collision) {
        // Paired with the decrement in OnCollisionExit. The lock orientation search waits for this
        // count to reach zero.
        collisions++;
    }

    private void OnCollisionStay(Collision collision) {
        // While a lock mount has not settled, every physics step with contact turns the syringe 30
        // degrees about y. Once the turns pass 360 degrees the route is cleared, which ends the
        // search and stops the rope from spawning on exit.
        if ((!positionFound && currentRoute == "Saline Lock") || (!positionFound && currentRoute == "IO Saline Lock")) {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 30, transform.eulerAngles.z);
            travelledDegrees += 30;

            if (travelledDegrees > 360) {
                Debug.LogError("Unable to compute suitable syringe location");
                currentRoute = null;
            }
        }
    }

    /// <summary>
    /// Casts from a fixed point in syringe space along its forward axis turned -70 degrees about y.
    /// It returns true only when the first collider hit is named "Plunger"; any other hit or no hit
    /// gives false.
    /// </summary>
    bool CameraRaycast() { //Ensure camera is in a position to be used, access by OnCollisionExit
        Vector3 raycastOrigin = transform.TransformPoint(new Vector3(0.1695998f, 0, -0.1555001f));

        Quaternion raycastDirection = transform.rotation * Quaternion.Euler(0, -70, 0);

        if (Physics.Raycast(raycastOrigin, raycastDirection * Vector3.forward, out var hit)) {

            if (hit.collider.gameObject.name == "Plunger") {
                return true;
            }
            else {
                return false;
            }
        }
        else
            return false;
    }

    private void OnCollisionExit(Collision collision) {
        // Contact counts are clamped at zero so that an extra exit cannot drive them negative.
        collisions--;
        if (collisions <= 0) {
            collisions = 0;

            // With contacts cleared, the syringe is turned in 30 degree steps, at most 12, until
            // CameraRaycast succeeds. The rope is then spawned between the lock's fifth child and
            // attachmentPoint.
            if (currentRoute == "Saline Lock" && !positionFound) {
                positionFound = true;
                travelledDegrees = 0;

                if (!CameraRaycast()) {
                    while (travelledDegrees < 360) {

                        if (CameraRaycast())
                            break;
                        else {
                            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 30, transform.eulerAngles.z);
                            travelledDegrees += 30;
                        }
                    }
                }

                if (travelledDegrees > 360) {
                    Debug.LogError("Unable to locate suitable syringe camera position");
                }

                travelledDegrees = 0;
                //first spawn the rope, second run rope script which must run after rope is instantiated, third parent to the Obi Solver
                rope = Instantiate(ropeObject, obiSolver.transform);
                rope.GetComponent<RopeScript>().IOLine(currentConnected.transform.GetChild(4), attachmentPoint);

            } else if (currentRoute == "IO Saline Lock" && !positionFound) {

                // Same settling and rope spawn as the saline lock case above.
                positionFound=true;

                travelledDegrees = 0;

                if (!CameraRaycast()) {
                    while (travelledDegrees < 360) {

                        if (CameraRaycast())
                            break;
                        else {
                            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 30, transform.eulerAngles.z);
                            travelledDegrees += 30;
                        }
                    }
                }

                if (travelledDegrees > 360) {
                    Debug.LogError("Unable to locate suitable syringe camera position");
                }

                travelledDegrees = 0;
                //first spawn the rope, second run rope script which must run after rope is instantiated, third parent to the Obi Solver
                rope = Instantiate(ropeObject, obiSolver.transform);
                rope.GetComponent<RopeScript>().IOLine(currentConnected.transform.GetChild(4), attachmentPoint);

            }
        }
           
    }

    /// <summary>
    /// Started by SalineLock and IOSalineLock. If no contact happens within 0.2 seconds,
    /// OnCollisionExit never runs, so the rope is spawned here instead.
    /// </summary>
    IEnumerator NoCollisionsCountdown() { //If the syringe doesn't collide after a certain amount of time, connect the rope
        yield return new WaitForSeconds(0.2f);

        if (!positionFound && collisions==0) {

            travelledDegrees = 0;
            if (currentRoute == "Saline Lock") {

                rope = Instantiate(ropeObject, obiSolver.transform);
                rope.GetComponent<RopeScript>().IOLine(currentConnected.transform.GetChild(4), attachmentPoint);

            } else if (currentRoute == "IO Saline Lock") {

                rope = Instantiate(ropeObject, obiSolver.transform);
                rope.GetComponent<RopeScript>().IOLine(currentConnected.transform.GetChild(4), attachmentPoint);

            }
        }
    }

    /// <summary>
    /// Returns the syringe to cursor tracking, releases the physiology selection lock, undoes the
    /// current mount's animation or kinematic state, and highlights the targets this syringe can
    /// use.
    /// </summary>
    public void EnableObject() { //Highlight medication routes (renderer highlights and animations for syringe body)

        phys.selectionLocked = false;

        followCursor = true;

        if (currentRoute == "Saline Lock") {
            currentConnected.GetComponent<Animator>().Play("Idle");
        }
        if (currentRoute=="Luer Lock") {
            currentConnected.GetComponent<Rigidbody>().isKinematic=false;
        }

        if (IVmed) {
            // Highlight available sockets
            foreach (string key in phys.appliedItems.Keys) {
                if (key.Contains("iv_") && !phys.appliedItems[key].transform.parent.GetChild(phys.appliedItems[key].transform.parent.childCount-1).name.Contains("Path")) {
                    Renderer[] rendArray2=phys.appliedItems[key].GetComponentsInChildren<Renderer>();
                    // Each renderer's coroutine is stored under the item key plus a 1-based index.
                    // A key "iv_1" with three renderers gives "iv_11", "iv_12" and "iv_13".
                    int count=1;
                    foreach (Renderer item in rendArray2) {
                        Coroutine hlInt = phys.StartCoroutine("HighlightPart", item);
                        phys.highlightedParts.Add(key + count.ToString(), hlInt);
                        count++;
                    }
                }
                if (key.Contains("io_")&& !phys.appliedItems[key].transform.parent.GetChild(phys.appliedItems[key].transform.parent.childCount-1).name.Contains("Path")) {
                    Renderer[] rendArray2=phys.appliedItems[key].GetComponentsInChildren<Renderer>();
                    int count=1;
                    foreach (Renderer item in rendArray2) {
                        Coroutine hlInt = phys.StartCoroutine("HighlightPart", item);
                        phys.highlightedParts.Add(key + count.ToString(), hlInt);
                        count++;}
                }
                // Luer locks use Physiology's own highlight helper instead of per-renderer
                // coroutines.
                if (key.Contains("luerlock_")) {
                    phys.StartHighlightPart(key);
                }
                // Bags are highlighted only when the syringe also has IVmed and bagMed set.
                if (key.Contains("bag_") && bagMed) {
                    Renderer[] rendArray2=phys.appliedItems[key].GetComponentsInChildren<Renderer>();
                    int count=1;
                    foreach (Renderer item in rendArray2) {
                        Coroutine hlInt = phys.StartCoroutine("HighlightPart", item);
                        phys.highlightedParts.Add(key + count.ToString(), hlInt);
                        count++;
                    }
                }
            }
        }

        if (IMmed) {
            // The same four limb parts that FixedUpdate accepts as intramuscular sites.
            phys.StartHighlightPart("male_shoulder_left");
            phys.StartHighlightPart("male_shoulder_right");
            phys.StartHighlightPart("male_leg_upper_left");
            phys.StartHighlightPart("male_leg_upper_right");
        }

    }

    /// <summary>
    /// Mounts the syringe on a saline lock. position and rotation are offsets in the lock's local
    /// space, and roll is zeroed afterwards. currentIVBag is cleared, so draws here only build
    /// pressure.
    /// </summary>
    public void SalineLock(GameObject salineLock, Vector3 position, Vector3 rotation) {

        positionFound=false;

        port.SetActive(true);

        currentConnected = salineLock;
        currentIVBag = null;

        followCursor = false;

        // Hidden while connected; Disconnect shows it again.
        salineLock.transform.GetChild(2).gameObject.SetActive(false);

        transform.position = salineLock.transform.TransformPoint(position);

        transform.rotation = salineLock.transform.rotation * Quaternion.Euler(rotation);

        transform.rotation=Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0);

        foreach (KeyValuePair<string, float> item in medicationContents) {
            if (!administeredMedication.ContainsKey(item.Key))
                administeredMedication.Add(item.Key,0f);
        }

        currentRoute = "Saline Lock";

        orientation = "right";

        // Covers a mount with no collisions; otherwise the collision callbacks settle the
        // orientation.
        StartCoroutine(NoCollisionsCountdown());

    }

    /// <summary>
    /// Same mount as SalineLock, except that no child of the lock is hidden.
    /// </summary>
    public void IOSalineLock(GameObject salineLock, Vector3 position, Vector3 rotation) {

        positionFound=false;

        port.SetActive(true);

        currentConnected = salineLock;
        currentIVBag = null;

        followCursor = false;

        transform.position = salineLock.transform.TransformPoint(position);

        transform.rotation = salineLock.transform.rotation * Quaternion.Euler(rotation);

        transform.rotation=Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0);

        foreach (KeyValuePair<string, float> item in medicationContents) {
            if (!administeredMedication.ContainsKey(item.Key))
                administeredMedication.Add(item.Key,0f);
        }

        currentRoute = "IO Saline Lock";

        orientation = "right";

        StartCoroutine(NoCollisionsCountdown());

    }

    /// <summary>
    /// Uses a fixed offset and rotation in the bag's local space. currentConnected is left as it
    /// was.
    /// </summary>
    public void Bag(GameObject bag) {

        currentRoute = "Bag";
        orientation = "up";

        currentIVBag = bag.GetComponent<IVBag_Applied>();

        transform.position = bag.transform.TransformPoint(2.755234e-04f,-0.1726103f,-6.899268e-03f); 

        transform.rotation = bag.transform.rotation * Quaternion.Euler(-91,0,180);

        followCursor = false;

        foreach (KeyValuePair<string, float> item in medicationContents) {
            if (!administeredMedication.ContainsKey(item.Key))
                administeredMedication.Add(item.Key,0f);
        }
    }

    /// <summary>
    /// Pushes through a luer lock go to the patient. Draws and the plunger boundary use the IV bag
    /// linked through LuerLock.parentIVBag.
    /// </summary>
    public void LuerLock(GameObject target) {

        currentRoute = "Luer Lock";
        orientation = "down";


        currentConnected = target;
        currentIVBag = target.GetComponent<LuerLock>().parentIVBag.GetComponent<IVBag_Applied>();


        transform.position = target.transform.TransformPoint(0,-0.01905f,-0.00056f);
        transform.rotation = target.transform.rotation * Quaternion.Euler(91.633f,0,0);

        followCursor = false;

        foreach (KeyValuePair<string, float> item in medicationContents) {
            if (!administeredMedication.ContainsKey(item.Key))
                administeredMedication.Add(item.Key,0f);
        }

    }

    /// <summary>
    /// Places the syringe at lastHit, the point FixedUpdate last computed on a limb.
    /// </summary>
    public void Intramuscular() {
        foreach (KeyValuePair<string, float> item in medicationContents) {
            if (!administeredMedication.ContainsKey(item.Key))
                administeredMedication.Add(item.Key,0f);
        }
                
        currentRoute = "Intramuscular";

        orientation = "right";

        transform.position = lastHit;
        followCursor = false;

    }

    /// <summary>
    /// The route string selects orientation and the bag used for draws. Unlike SalineLock, this
    /// method does not zero roll, show the port, reset positionFound or start the countdown, and it
    /// plays the lock's "Saline Lock" animation that EnableObject later replaces with "Idle".
    /// </summary>
    public void GenericUse(GameObject target, string route, Vector3 position, Vector3 rotation) {

        currentRoute = route;

        if (currentRoute=="Luer Lock") {
            currentIVBag = target.GetComponent<LuerLock>().parentIVBag.GetComponent<IVBag_Applied>();
            orientation="down";
        } else if (currentRoute == "Saline Lock") {
            orientation = "right";
            target.GetComponent<Animator>().Play("Saline Lock");
        } else if (currentRoute == "Bag") {
            orientation = "up";
            currentIVBag = target.GetComponent<IVBag_Applied>();
        }

        currentConnected = target;

        transform.position = target.transform.TransformPoint(position);
        transform.rotation = target.transform.rotation * Quaternion.Euler(rotation);

        followCursor = false;

        foreach (KeyValuePair<string, float> item in medicationContents) {
            if (!administeredMedication.ContainsKey(item.Key))
                administeredMedication.Add(item.Key,0f);
        }

    }

    /// <summary>
    /// The fluidVolume parameter hides the field; callers pass the syringe volume before the move.
    /// A positive displacement sends medication out along the route, and a negative one draws it in
    /// from currentIVBag.
    /// </summary>
    private void UpdateConcentrations(float displacedVolume, float fluidVolume) {

        Dictionary<string, float> displacedMedication = new Dictionary<string, float>();

        // If the plunger is being pushed in
        if (displacedVolume > 0) {
            //different depending on where it's going; administered concentration is cumulative, does not need to align with the medication contents
            foreach (KeyValuePair<string, float> keyValuePair in medicationContents) {
                // Example: 10 units in 5 volume with a push of 1 gives 2 units displaced.
                displacedMedication[keyValuePair.Key] = displacedVolume * (medicationContents[keyValuePair.Key] / fluidVolume);

                // Bag pushes add to the bag's contents, line pushes go to the patient as IV, and
                // intramuscular pushes go in as IM. Each route also adds to
                // administeredMedication.
                if (currentRoute == "Bag") {
                    administeredMedication[keyValuePair.Key] = administeredMedication[keyValuePair.Key] + displacedMedication[keyValuePair.Key];
                    if (currentIVBag.medicationContents.ContainsKey(keyValuePair.Key)) {
                        currentIVBag.medicationContents[keyValuePair.Key] += displacedMedication[keyValuePair.Key];
                    } else {
                        currentIVBag.medicationContents.Add(keyValuePair.Key, displacedMedication[keyValuePair.Key]);
                    }
                }

                if (currentRoute == "Saline Lock" || currentRoute == "IO Saline Lock" || currentRoute == "Luer Lock") {
                    phys.AddMedicationIV(keyValuePair.Key, displacedMedication[keyValuePair.Key]);
                    administeredMedication[keyValuePair.Key] = administeredMedication[keyValuePair.Key] + displacedMedication[keyValuePair.Key];
                }

                if (currentRoute=="Intramuscular") {
                    phys.AddMedicationIM(keyValuePair.Key, displacedMedication[keyValuePair.Key]);
                    administeredMedication[keyValuePair.Key] = administeredMedication[keyValuePair.Key] + displacedMedication[keyValuePair.Key];
                }

            }

            // Subtract the displaced medication from the syringe contents
            foreach (KeyValuePair<string, float> keyValuePair in displacedMedication) {
                // The syringe loses exactly what was displaced, floored at zero.
                if (medicationContents.ContainsKey(keyValuePair.Key)) {
                    medicationContents[keyValuePair.Key] = medicationContents[keyValuePair.Key] - displacedMedication[keyValuePair.Key];
                    if (medicationContents[keyValuePair.Key] < 0) {
                        medicationContents[keyValuePair.Key] = 0;
                    }
                }

            }



        } else if (displacedVolume < 0) { //If the displacement is negative, the player is drawing from an IV bag
            // Only bag and luer lock routes move medication on a draw.
            displacedVolume = Mathf.Abs(displacedVolume);

            if (currentRoute=="Bag" || currentRoute=="Luer Lock") {
                foreach (KeyValuePair<string, float> keyValuePair in currentIVBag.medicationContents) {
                    // Example: a bag of 100 volume with 50 units and a draw of 2 gives 1 unit
                    // moved to the syringe.
                    displacedMedication[keyValuePair.Key] = displacedVolume * (currentIVBag.medicationContents[keyValuePair.Key] / currentIVBag.volumeRemaining);
                    if (medicationContents.ContainsKey(keyValuePair.Key)) {
                        medicationContents[keyValuePair.Key] = medicationContents[keyValuePair.Key] + displacedMedication[keyValuePair.Key];
                        // Entries that reach zero or below are removed from the syringe.
                        if (medicationContents[keyValuePair.Key] <= 0) {
                            medicationContents.Remove(keyValuePair.Key);
                        }

                    } else {
                        medicationContents.Add(keyValuePair.Key, displacedMedication[keyValuePair.Key]);
                        if (!administeredMedication.ContainsKey(keyValuePair.Key))
                            administeredMedication.Add(keyValuePair.Key,0f);
                    }
                }

                // Every bag medication has an entry in displacedMedication, so only medications in
                // both containers are reduced, floored at zero.
                foreach (KeyValuePair<string, float> keyValuePair in medicationContents) {
                    if (currentIVBag.medicationContents.ContainsKey(keyValuePair.Key)) {
                        currentIVBag.medicationContents[keyValuePair.Key] = currentIVBag.medicationContents[keyValuePair.Key] - displacedMedication[keyValuePair.Key];
                        if (currentIVBag.medicationContents[keyValuePair.Key] < 0) {
                            currentIVBag.medicationContents[keyValuePair.Key] = 0;
                        }
                    }
                }
            }
        }

    }
}
