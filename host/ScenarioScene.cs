// The scenario scenes (CareHome, Park, Restaurant, Alley, Office, Tutorial): one builder, differing by the Scene_*
// component on the patient. It makes the patient and its parts, the monitor, the canvas with a button for each
// tool string, the windows, pop-ups and cameras the code finds, gets and reads.
using System;
using System.Linq;
using Cinemachine;
using Obi;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static partial class ScenarioScene
    {
        /// <summary>
        /// Each string becomes one toolbar button named after it, in this order, and its
        /// ButtonScript.buttonString holds the same string, so the strings must match what the
        /// scripts compare buttonString with.
        /// </summary>
        public static readonly string[] Tools =
        {
            "ASA", "lorazepam", "activatedcharcoal", "dextabs", "nitrospray", "glucagon", "adenosine6mg", "adenosine12mg", "calciumchloride",
            "epipushdose", "D50", "sodiumbicarb", "capnography", "transferpatient", "endscenario", "stopwatch", "rollpatient", "spineboard",
            "responsiveness", "palpate", "inspect", "pulse", "stethoscope", "vagal", "cervical_collar", "thermometer", "glucometer",
            "pulse_oximeter", "opa", "npa", "salbutamol", "albuterol", "atrovent", "nasal_cannula", "igel", "3lead", "12lead", "defibpads",
            "needle_d", "traumashears", "traumashears2", "bandage", "laryngoscope", "scalpel", "magill", "deepsuction", "yaunkauer", "bpcuff",
            "tourniquet", "nrb", "nebulizer", "cpap", "cpr_thirtytotwo", "cpr_continuous", "pelvicbinder", "bvm", "io_drill", "iv_pump",
            "iv_cathlon", "iv_saline", "iv_ringers", "iv_d5w", "iv_dopamine", "iv_saline_100", "iv_d5w_250", "medicationmanager", "supine", "sitting"
        };

        // The patient lies on his back along z, head towards +z, his left towards +x (metres, in the patient's space). Each body part
        // is a small box at its place (x, z, size), level with the others, so a click on it reaches it alone.
        static readonly (string name, float x, float z, float size)[] BodyParts =
        {
            ("male_head", 0, 0.93f, 0.06f), ("male_ear_left", 0.08f, 0.86f, 0.03f), ("male_ear_right", -0.08f, 0.86f, 0.03f),
            ("male_nose", 0, 0.86f, 0.03f), ("male_mouth", 0, 0.8f, 0.03f), ("male_neck", 0, 0.71f, 0.04f), ("male_chest", 0, 0.36f, 0.05f),
            ("male_spine", -0.12f, 0.2f, 0.03f), ("male_back", 0.12f, 0.2f, 0.03f), ("male_pelvis", 0, 0.02f, 0.05f),
            ("male_shoulder_left", 0.2f, 0.6f, 0.04f), ("male_shoulder_right", -0.2f, 0.6f, 0.04f),
            ("male_arm_upper_left", 0.24f, 0.42f, 0.04f), ("male_arm_upper_right", -0.24f, 0.42f, 0.04f),
            ("male_arm_lower_left", 0.26f, 0.22f, 0.04f), ("male_arm_lower_right", -0.26f, 0.22f, 0.04f),
            ("male_wrist_left", 0.27f, 0.1f, 0.03f), ("male_wrist_right", -0.27f, 0.1f, 0.03f),
            ("male_hand_left", 0.28f, 0.03f, 0.03f), ("male_hand_right", -0.28f, 0.03f, 0.03f),
            ("male_leg_upper_left", 0.1f, -0.15f, 0.05f), ("male_leg_upper_right", -0.1f, -0.15f, 0.05f),
            ("male_leg_mid_left", 0.1f, -0.3f, 0.04f), ("male_leg_mid_right", -0.1f, -0.3f, 0.04f),
            ("male_leg_lower_left", 0.1f, -0.55f, 0.04f), ("male_leg_lower_right", -0.1f, -0.55f, 0.04f),
            ("male_foot_left", 0.1f, -0.84f, 0.04f), ("male_foot_right", -0.1f, -0.84f, 0.04f),
            ("male_shirt", 0, 0.25f, 0.04f), ("male_pants", 0, -0.15f, 0.04f), ("male_shoes", 0, -0.84f, 0.03f)
        };

        // The bones (x, z), 10 cm above the parts, each beside the part it moves, where what the game hangs on it (offsets of a few
        // centimetres; the masks and sensors up to 18 cm towards the crown off the head) covers no part and no other item.
        static readonly (string name, float x, float z)[] Bones =
        {
            ("Root", 0, 0.1f), ("hips", 0, 0.1f), ("Spine", 0, 0.16f), ("Spine1", 0, 0.22f), ("Spine2", 0, 0.3f), ("Chest", 0, 0.46f),
            ("Neck", -0.13f, 0.72f), ("Head", 0, 0.98f), ("Head_end", 0, 1.06f), ("Clavicle.L", 0.12f, 0.64f), ("Clavicle.R", -0.12f, 0.64f),
            ("Shoulder.L", 0.2f, 0.64f), ("Shoulder.R", -0.2f, 0.64f), ("Bicep.L", 0.24f, 0.52f), ("Bicep.R", -0.24f, 0.52f),
            ("Forearm.L", 0.26f, 0.32f), ("Forearm.R", -0.26f, 0.32f), ("Hand.L", 0.27f, 0.12f), ("Hand.R", -0.27f, 0.12f),
            ("Index.3.L_end", 0.28f, 0), ("Index.3.R_end", -0.28f, 0), ("Thigh.L", 0.1f, -0.05f), ("Thigh.R", -0.1f, -0.05f),
            ("Shin.L", 0.1f, -0.42f), ("Shin.R", -0.1f, -0.42f), ("Foot.L", 0.1f, -0.74f), ("Foot.R", -0.1f, -0.74f),
            ("Ear.L", 0.08f, 0.86f), ("Ear.R", -0.08f, 0.86f), ("Nose", 0, 0.86f)
        };

        /// <summary>What the builder made, handed to the parts each area adds.</summary>
        public class Built
        {
            /// <summary>
            /// The Physiology on the patient. ScenarioWindows and Create fill its topBar, dropDown,
            /// blackScreen, dispatchPopUp and stretcher before any area's partial method sees it.
            /// </summary>
            public Physiology phys;
            /// <summary>
            /// patient is the child of model, and camera is the main camera parented to model.
            /// newUi is the "New UI" object under canvas, which holds the toolbar and the top bar.
            /// </summary>
            public GameObject patient, model, canvas, newUi, monitor, camera;
            /// <summary>
            /// The same Dropdown as phys.dropDown. Its itemWindows follow the order of ItemWindows.
            /// </summary>
            public Dropdown dropdown;
        }

        // Each area of the game adds its own objects, prefabs and listeners in a file of its own.
        static partial void MonitorDevices(Built b);
        /// <summary>
        /// C# drops the calls to any of these partial methods that no file implements, so a scene
        /// builds without an area whose file is absent.
        /// </summary>
        static partial void PlayParts(Built b);
        static partial void AirwayTools(Built b);
        static partial void CirculationTools(Built b);
        static partial void MedicationTools(Built b);
        static partial void TutorialParts(Built b);

        /// <summary>
        /// TScene is added to the patient as its scene script. The core objects are built first,
        /// then the area partials run with them in Built, and FillArt runs last, after every area
        /// has added its objects.
        /// </summary>
        public static void Create<TScene>() where TScene : MonoBehaviour, IScene
        {
            // The "MainCamera" tag is what Unity's Camera.main looks for. The AudioSource is on
            // the camera itself.
            var cam = Go("Main Camera", null, typeof(Camera), typeof(AudioSource));
            cam.tag = "MainCamera";
            cam.AddComponent<RayCastPrototype>();
            Go("EventSystem", null, typeof(EventSystem));
            var solver = Go("Obi Solver", null, typeof(ObiSolver));

            // The patient: its parent carries the character customization; it carries the scenario's parts.
            var model = Go("Patient Model", null, typeof(CharacterCustomization));
            // Skeleton reads patient.transform.parent as the overall patient, so the patient must
            // stay a direct child of model.
            var patient = Go("Patient", model.transform, typeof(Animator), typeof(PatientVoice));
            var phys = patient.AddComponent<Physiology>();
            // TScene sits on the same object as Physiology, so the loop over the patient's
            // MonoBehaviours further down reaches it, along with PatientVoice and the rest.
            patient.AddComponent<TScene>();
            patient.AddComponent<ScenarioAttacher>();
            // PatientParts lives on a root object of its own, not under the patient, and Skeleton
            // fills its references.
            var parts = Go("Patient Parts", null).AddComponent<PatientParts>();
            Skeleton(patient, parts);
            // The main camera looks down on the patient from above wherever the scene puts him, as the virtual cameras that
            // follow him would have it, so a click reaches the part or item under the pointer.
            cam.transform.SetParent(model.transform, false);
            // The camera sits 3 m above the model's origin and 0.1 m towards the head.
            cam.transform.localPosition = new Vector3(0, 3, 0.1f);
            // A 90° turn about x points the camera's forward (0,0,1) to (0,-1,0), straight down,
            // and its up to +z. The head is therefore at the top of the view and the patient's
            // left (+x) on the right.
            cam.transform.localEulerAngles = new Vector3(90, 0, 0);

            // The canvas's AudioSource is the one the top bar plays through.
            var canvas = Ui("Canvas", null, typeof(Canvas), typeof(AudioSource));
            var newUi = Ui("New UI", canvas.transform);
            Toolbar(newUi.transform);
            // The dropdown this returns goes to Monitor and into Built, and ends up as the same
            // object phys.dropDown holds.
            var dropdown = ScenarioWindows(canvas.transform, newUi.transform, phys);

            var monitor = Monitor(dropdown);

            // Fields are filled on every MonoBehaviour on the patient, not only the scene script.
            // Animator is not a MonoBehaviour, so it is skipped.
            foreach (var c in patient.GetComponents<MonoBehaviour>()) Cameras(c);
            // The stretcher is an empty root object with no components.
            phys.stretcher = Go("Stretcher", null);
            Go("User Reporting", null, typeof(FramerateMonitor));
            var built = new Built { phys = phys, patient = patient, model = model, canvas = canvas, newUi = newUi, dropdown = dropdown, monitor = monitor, camera = cam };
            MonitorDevices(built);
            PlayParts(built);
            AirwayTools(built);
            CirculationTools(built);
            MedicationTools(built);
            // This is an exact type test, so only Scene_Tutorial itself gets the tutorial parts,
            // not a type derived from it.
            if (typeof(TScene) == typeof(Scene_Tutorial)) TutorialParts(built);
            FillArt(canvas);
            FillArt(patient);
            FillArt(monitor);
        }

        /// <summary>The bones and the clickable body parts at their places on the patient.</summary>
        static void Skeleton(GameObject patient, PatientParts parts)
        {
            // Every bone is a direct child of the patient, not nested in another bone.
            // ToDictionary throws if two entries share a name.
            var bone = Bones.ToDictionary(b => b.name, b => Go(b.name, patient.transform));
            // y = 0.1 puts each bone 10 cm above the parts, which sit at y = 0.
            foreach (var b in Bones) bone[b.name].transform.localPosition = new Vector3(b.x, 0.1f, b.z);
            var mesh = Go("Body", patient.transform);
            foreach (var (name, x, z, size) in BodyParts)
            {
                // The part's name is its BodyParts name. The "RootObject" tag marks it as a body
                // part.
                var part = Go(name, mesh.transform, typeof(MeshRenderer));
                part.tag = "RootObject";
                part.transform.localPosition = new Vector3(x, 0, z);
                // The scale is uniform. For example, male_head ends up at (0, 0, 0.93) with a
                // scale of 0.06 on all three axes.
                part.transform.localScale = new Vector3(size, size, size);
            }
            // The collider goes on a separate "Mouth" object beside "Body". Copying the local
            // position and scale of male_mouth lines it up with that part only while "Body" stays
            // at the patient's origin with unit scale. Find would return null, and the next line
            // would throw, if male_mouth left BodyParts.
            var mouth = Go("Mouth", patient.transform, typeof(BoxCollider));
            mouth.transform.localPosition = mesh.transform.Find("male_mouth").localPosition;
            mouth.transform.localScale = mesh.transform.Find("male_mouth").localScale;
            // This is the model, because the patient was created under it.
            parts.patientOverallReference = patient.transform.parent.gameObject;
            parts.patientReference = patient;
            parts.mouthReference = mouth;
            // Each lookup throws KeyNotFoundException if the name is missing from Bones.
            parts.hipsReference = bone["hips"]; parts.rootReference = bone["Root"];
            parts.thighLReference = bone["Thigh.L"]; parts.thighRReference = bone["Thigh.R"];
            parts.shinLReference = bone["Shin.L"]; parts.shinRReference = bone["Shin.R"];
            parts.footLReference = bone["Foot.L"]; parts.footRReference = bone["Foot.R"];
            parts.spine1Reference = bone["Spine1"]; parts.spine2Reference = bone["Spine2"];
            parts.neckReference = bone["Neck"]; parts.headReference = bone["Head"]; parts.headEndReference = bone["Head_end"];
            parts.earLReference = bone["Ear.L"]; parts.earRReference = bone["Ear.R"]; parts.noseReference = bone["Nose"];
            parts.chestReference = bone["Chest"];
            parts.clavicleLReference = bone["Clavicle.L"]; parts.clavicleRReference = bone["Clavicle.R"];
            parts.shoulderLReference = bone["Shoulder.L"]; parts.shoulderRReference = bone["Shoulder.R"];
            parts.forearmLReference = bone["Forearm.L"]; parts.forearmRReference = bone["Forearm.R"];
            parts.bicepLReference = bone["Bicep.L"]; parts.bicepRReference = bone["Bicep.R"];
            parts.HandLReference = bone["Hand.L"]; parts.HandRReference = bone["Hand.R"];
            // The ambulance is a root object. Its "Ambulance Oxygen" child holds the "Oxygen Port"
            // and "Oxygen Outlet" children.
            var ambulance = Go("Ambulance", null, typeof(Ambulance));
            parts.ambulanceReference = ambulance;
            var oxygen = Go("Ambulance Oxygen", ambulance.transform);
            Go("Oxygen Port", oxygen.transform); Go("Oxygen Outlet", oxygen.transform);
            parts.ambulanceOxygenReference = oxygen;
        }

        /// <summary>A toolbar button for each tool string the code selects.</summary>
        static void Toolbar(Transform parent)
        {
            var bar = Ui("Toolbar", parent);
            foreach (var tool in Tools)
            {
                var b = Button(tool, bar.transform);
                b.gameObject.AddComponent<ButtonScript>().buttonString = tool;
                // Only these two tools get an Americanizer.
                if (tool == "albuterol" || tool == "salbutamol") b.gameObject.AddComponent<Americanizer>();
            }
        }

        static Dropdown ScenarioWindows(Transform canvas, Transform newUi, Physiology phys)
        {
            // A notification with Title and Message texts, driven by its own Animator.
            var notification = Ui("Notification", canvas, typeof(Animator));
            notification.AddComponent<Notify>();
            Text("Title", notification.transform); Text("Message", notification.transform);

            var stopwatch = Ui("Stopwatch", canvas, typeof(Animator)).AddComponent<InGameStopwatch>();
            // The stopwatch text starts at "00:00".
            stopwatch.stopwatchText = Text("Time", stopwatch.transform, "00:00");

            // The top bar goes under "New UI", not the canvas. It plays sounds through the
            // canvas's AudioSource.
            var topBar = Ui("Top Bar", newUi, typeof(Animator)).AddComponent<TopBar>();
            topBar.textBox = Text("Messages", topBar.transform);
            topBar.audioSource = canvas.GetComponent<AudioSource>();
            topBar.normalArrow = Button("Arrow Button", topBar.transform, topBar.ArrowButton, "v").gameObject;
            // Both arrows call ArrowButton. Only the down arrow shows at the start, so the flipped
            // one is hidden.
            topBar.flippedArrow = Button("Flipped Arrow Button", topBar.transform, topBar.ArrowButton, "^").gameObject;
            topBar.flippedArrow.SetActive(false);
            topBar.GetComponent<Animator>().AddEvent("New Message", 1f, "UpdateMessage");
            phys.topBar = topBar;

            // The right panel is only handed to Dispatch.
            var rightPanel = Ui("Right Panel", newUi);
            // The dropdown has a Canvas and an Animator of its own. Dispatch gets this holder, not
            // the Dropdown itself.
            var dropdownCanvas = Ui("Dropdown Canvas", newUi, typeof(Canvas), typeof(Animator));
            var dropdown = Ui("Dropdown", dropdownCanvas.transform, typeof(Image)).AddComponent<Dropdown>();
            phys.dropDown = dropdown;
            DropdownMenu(dropdown, canvas);

            var black = Group("Black Screen", canvas, 1);
            phys.blackScreen = black;

            // The dispatch pop-up's Start button calls StartScenario. The button's TextMeshProUGUI
            // child becomes dispatch.buttonText.
            var dispatchPopup = Popup("Dispatch", canvas, true);
            var dispatch = dispatchPopup.gameObject.AddComponent<Dispatch>();
            dispatch.dispatchText = Text("Dispatch Text", dispatchPopup.transform);
            var start = Button("Start Button", dispatchPopup.transform, dispatch.StartScenario, "Start");
            dispatch.buttonText = start.GetComponentInChildren<TextMeshProUGUI>();
            dispatch.topBar = topBar.transform;
            dispatch.rightPanel = rightPanel.transform;
            dispatch.dropdown = dropdownCanvas.transform;
            phys.dispatchPopUp = dispatch;
            return dropdown;
        }

        /// <summary>
        /// The order here is the index into dropdown.itemWindows. DropdownMenu reads index 12 as
        /// GenericItem, and TutorialParts reads 8 as the pump and renames 9 and 10.
        /// </summary>
        static readonly (string name, Type type)[] ItemWindows =
        {
            ("Fluid Infusions", typeof(IVInfusions)), ("Manual Resuscitator", typeof(BVMWindow)), ("Non-Rebreather Mask", typeof(NRBWindow)),
            ("Nasal Cannula", typeof(NasalCannulaWindow)), ("Nebulizer", typeof(NebulizerWindow)), ("CPAP", typeof(CPAPWindow)),
            ("CPR", typeof(CPRWindow)), ("Endotracheal Tube", typeof(ETTWindow)), ("IV Pump", typeof(IVPumpWindow)),
            ("Medication", typeof(MedAdmin)), ("Medication Administration", typeof(MedAdminWindow)), ("Patient Monitor", typeof(LifePakWindow)),
            ("Item", typeof(GenericItem))
        };

        /// <summary>The dropdown: its header, the scrolling view with the menu page and the item windows in the order the code indexes them.</summary>
        static void DropdownMenu(Dropdown dropdown, Transform canvas)
        {
            var d = dropdown.transform;
            dropdown.image = dropdown.GetComponent<Image>();
            dropdown.titleText = Text("Title", d, "Assessment");
            dropdown.arrow = Ui("Arrow", d, typeof(Image)).AddComponent<ArrowScript>();
            // Close Item calls CloseItemWindow and starts hidden.
            dropdown.closeButton = Button("Close Item", d, dropdown.CloseItemWindow).gameObject;
            dropdown.closeButton.SetActive(false);
            dropdown.scrollbar = Ui("Scrollbar", d).AddComponent<Scrollbar>();
            // The Scroll View's transform serves as both transRef and dropdownContent. The cast
            // throws unless Ui gave it a RectTransform.
            var view = Ui("Scroll View", d).AddComponent<PreventDrag>();
            dropdown.transRef = (RectTransform)view.transform;
            dropdown.dropdownContent = view.transform;
            dropdown.windowAssessment = Ui("Assessment", view.transform).transform;
            dropdown.itemWindows = new Transform[ItemWindows.Length];
            for (int i = 0; i < ItemWindows.Length; i++)
            {
                var (name, type) = ItemWindows[i];
                // Only the LifePakWindow slot is built by MonitorWindow; every other slot is a
                // plain UI object named as in the table.
                var w = type == typeof(LifePakWindow) ? MonitorWindow(view.transform, canvas) : Ui(name, view.transform).transform;
                // MonitorWindow's object may already carry its type, and this check keeps it from
                // getting a second one.
                if (w.GetComponent(type) == null) w.gameObject.AddComponent(type);
                // A scale of zero hides each window while it stays active. The Assessment page
                // keeps its scale.
                w.localScale = Vector3.zero;
                dropdown.itemWindows[i] = w;
            }
            // The hard-coded index 12 must stay the GenericItem entry in ItemWindows.
            dropdown.itemWindows[12].GetComponent<GenericItem>().dropdown = dropdown;
        }

        /// <summary>The virtual cameras each Scene_* script reads.</summary>
        static void Cameras(MonoBehaviour c)
        {
            // GetFields() returns public fields only, including inherited ones.
            foreach (var f in c.GetType().GetFields())
            {
                // Each Cinemachine field gets a new root object named after the field, carrying
                // that camera component. GameObject fields are filled only when a Scene_* class
                // declares them, so GameObject fields of Physiology or PatientVoice are left
                // alone.
                if (f.FieldType == typeof(CinemachineFreeLook) || f.FieldType == typeof(CinemachineVirtualCamera))
                    f.SetValue(c, Go(f.Name, null, f.FieldType).GetComponent(f.FieldType));
                else if (f.FieldType == typeof(GameObject) && f.DeclaringType.Name.StartsWith("Scene_"))
                    f.SetValue(c, Go(f.Name, null));
            }
        }
    }
}
