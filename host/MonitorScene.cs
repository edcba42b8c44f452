// The patient monitor in the scenario scenes: the "LifePak Monitor" with its screen (traces, readouts, menus),
// its buttons, speed dial, shock and pause buttons, and the monitor window with the 12-lead pop-up.
using System.Linq;
using Shapes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Host.Build;

namespace Host
{
    static partial class ScenarioScene
    {
        /// <summary>
        /// Each name is used both as the button object's name and as the pressed string its
        /// UISelectable reports to the monitor script, so renaming an entry changes what the script
        /// receives.
        /// </summary>
        static readonly string[] MonitorButtons = { "home", "nibp", "print", "12lead", "energyup", "energydown", "charge", "sync", "pacer", "rate", "current" };
        /// <summary>
        /// Each value becomes one interval menu entry named "interval_" plus the value, in this
        /// order; 15, for example, yields the entry and pressed string "interval_15".
        /// </summary>
        static readonly int[] Intervals = { 0, 3, 5, 10, 15, 30, 60 };

        /// <summary>
        /// Builds the monitor under one root and returns it. The dropdown must already hold a
        /// LifePakWindow in item window 11. The click wiring runs last so that it reaches every
        /// selectable built above, including those under inactive menus.
        /// </summary>
        static GameObject Monitor(Dropdown dropdown)
        {
            var monitor = Go("LifePak Monitor", null, typeof(Animator), typeof(AudioSource));
            monitor.transform.position = new Vector3(1.5f, 0, 1.5f);
            monitor.tag = "RootObject";
            var lp = monitor.AddComponent<LifePakApplied>();
            // Children 0-6: the cable plugs the ropes attach to (2 pulse oximeter, 6 defib cable with two ends), hidden until used.
            for (int i = 0; i <= 6; i++)
            {
                var plug = Go(i < 6 ? "Plug " + i : "Defib Cable", monitor.transform, typeof(MeshRenderer));
                plug.GetComponent<MeshRenderer>().enabled = false;
                plug.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
            }
            // GetChild(6) finds the defib cable only because the loop created the monitor's first
            // children in order; adding a child before the loop would shift it.
            var defib = monitor.transform.GetChild(6);
            Go("Pad Left", defib); Go("Pad Right", defib);

            var screen = Ui("Screen", monitor.transform, typeof(Canvas));
            var s = screen.transform;
            // The last two arguments become the trace's yMin and yMax: ECG spans -2 to 2, pleth 0
            // to 1 and CO2 0 to 50.
            lp.ecgTrace = Trace("ECG Trace", s, -2, 2);
            lp.plethTrace = Trace("Pleth Trace", s, 0, 1);
            lp.co2Trace = Trace("CO2 Trace", s, 0, 50);
            lp.hrText = Text("HR", s); lp.spo2Text = Text("SpO2", s); lp.etco2Text = Text("EtCO2", s); lp.rrText = Text("RR", s);
            lp.nibpText = Text("NIBP", s); lp.nibpInfoText = Text("NIBP Info", s); lp.energyText = Text("Energy", s);
            lp.modeText = Text("Mode", s); lp.messageText = Text("Message", s);
            string[] boxes = { "ECG Box", "HR Box", "SpO2 Box", "EtCO2 Box", "NIBP Box" };
            // Each box's pressed string is its name with spaces removed and lowercased: "SpO2 Box"
            // gives "spo2box" and "NIBP Box" gives "nibpbox". The array keeps the order of boxes.
            lp.homeBoxes = boxes.Select(b => Selectable(b, s, lp, b.Replace(" ", "").ToLower())).ToArray();
            // There are five slots, one per home box in the same order. Only HR (1) and NIBP (4)
            // get a menu, so slots 0, 2 and 3 stay null.
            lp.homeMenus = new GameObject[5];
            lp.homeMenus[1] = Menu("HR Menu", s, lp, "HR", "qrsvolume");
            lp.homeMenus[4] = Menu("NIBP Menu", s, lp, "NIBP", "nibpstart", "interval");
            lp.intervalMenu = Menu("Interval Menu", s, lp, "Interval", Intervals.Select(i => "interval_" + i).ToArray());

            var panel = Ui("Buttons", monitor.transform).transform;
            // The Button is added here but gets its listener only in the final wiring loop; the
            // home boxes get no Button, so that loop skips them.
            foreach (var b in MonitorButtons) Selectable(b, panel, lp, b).gameObject.AddComponent<Button>();
            var dial = Ui("Speed Dial", panel, typeof(Image));
            dial.AddComponent<UIKnob>().lifepakScript = lp;
            // The rim a user grips to turn the dial, half a unit off its centre.
            Ui("Grip", dial.transform, typeof(Image)).transform.localPosition = new Vector3(0.5f, 0, 0);
            Ui("Shock", panel, typeof(Image)).AddComponent<ShockButton>();
            Ui("Pause", panel, typeof(Image)).AddComponent<PauseButton>();
            // The case: the part of the monitor a click through the camera hits (small, so it hides no part of the patient).
            Go("Case", monitor.transform, typeof(MeshRenderer)).transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            // Index 11 must hold the window MonitorWindow builds; GetComponent gives null if that
            // object has no LifePakWindow.
            lp.lifePakWindow = dropdown.itemWindows[11].GetComponent<LifePakWindow>();
            // Passing true includes inactive objects. Any UISelectable without a Button, such as a
            // home box, is skipped.
            foreach (var b in monitor.GetComponentsInChildren<UISelectable>(true))
                if (b.GetComponent<Button>() is Button button) button.onClick.AddListener(b.Pressed);
            return monitor;
        }

        /// <summary>
        /// Makes a 500 by 100 polyline pivoted at the middle of its left edge, so it extends
        /// rightward from its position, with a Cover Bar child created before the renderer is
        /// added.
        /// </summary>
        static MonitorRenderer Trace(string name, Transform parent, float min, float max)
        {
            var go = Ui(name, parent, typeof(Polyline));
            ((RectTransform)go.transform).sizeDelta = new Vector2(500, 100);
            ((RectTransform)go.transform).pivot = new Vector2(0, 0.5f);
            Ui("Cover Bar", go.transform);
            var r = go.AddComponent<MonitorRenderer>();
            r.yMin = min; r.yMax = max;
            r.qrsTriangle = Player.Prefab("QRS Triangle", t => t.AddComponent<RectTransform>());
            return r;
        }

        /// <summary>
        /// The Label child shows the object's own name, not the pressed string, so "HR Box" is
        /// labelled "HR Box" while it reports "hrbox".
        /// </summary>
        static UISelectable Selectable(string name, Transform parent, LifePakApplied lp, string pressed)
        {
            var go = Ui(name, parent, typeof(Image), typeof(Rectangle));
            var u = go.AddComponent<UISelectable>();
            u.lifepakScript = lp;
            u.pressedString = pressed;
            u.isImage = u.isRectangle = true;
            Text("Label", go.transform, name);
            return u;
        }

        /// <summary>A monitor menu: child 0/0 is its title; the entries follow, each with a label and an arrow.</summary>
        static GameObject Menu(string name, Transform parent, LifePakApplied lp, string title, params string[] entries)
        {
            var menu = Ui(name, parent);
            Text("Title", Ui("Header", menu.transform).transform, title);
            foreach (var e in entries)
            {
                // The entry's object name, label text and pressed string are one string, e.g.
                // "nibpstart" or "interval_30".
                var go = Ui(e, menu.transform, typeof(Image), typeof(Button));
                Text("Label", go.transform, e);
                Ui("Arrow", go.transform, typeof(Image));
                var entry = go.AddComponent<UISelectable2ndLevel>();
                entry.lifepakScript = lp;
                entry.pressedString = e;
                go.GetComponent<Button>().onClick.AddListener(entry.Pressed);
            }
            // The menu is built inactive, so it stays hidden until something activates it.
            menu.SetActive(false);
            return menu;
        }

        /// <summary>Item window 11, "Patient Monitor": the monitor's close-up, stand clear, printouts and the 12-lead pop-up.</summary>
        static Transform MonitorWindow(Transform parent, Transform canvas)
        {
            var go = Ui("Patient Monitor", parent);
            var w = go.AddComponent<LifePakWindow>();
            Ui("View", go.transform, typeof(RawImage));
            // The camera is created at the scene root, not under the window, and starts disabled.
            w.patientCamera = Go("Monitor Camera", null, typeof(Camera)).GetComponent<Camera>();
            w.patientCamera.enabled = false;
            // The window plays sound through the canvas's AudioSource, so the given canvas must
            // carry one.
            w.audioSource = canvas.GetComponent<AudioSource>();
            w.standClearButton = Button("Stand Clear", go.transform, w.StandClear);
            w.prevECG = Ui("Printouts", go.transform).transform;
            // Every printout slot made from this prefab routes its click to its own
            // ECGSlot.Clicked; the icon sits inside a Frame child.
            w.ecgSlot = Player.Prefab("ECG Slot", slot =>
            {
                slot.AddComponent<RectTransform>();
                slot.AddComponent<Image>();
                var ecg = slot.AddComponent<ECGSlot>();
                slot.AddComponent<Button>().onClick.AddListener(ecg.Clicked);
                Ui("Icon", Ui("Frame", slot.transform).transform, typeof(Image));
                Text("Label", slot.transform);
            });
            w.myCanvas = Ui("Popup Canvas", canvas, typeof(Canvas));
            w.twelveLeadWindow = TwelveLeadPopup(w.myCanvas.transform);
            return go.transform;
        }

        static TwelveLeadPopup TwelveLeadPopup(Transform parent)
        {
            var go = Ui("12 Lead Popup", parent);
            // A scale of zero hides the pop-up, and Session's Visible check treats anything under
            // it as unseen, so its Close button can't be clicked until it is scaled up.
            go.transform.localScale = Vector3.zero;
            var t = go.transform;
            var p = go.AddComponent<TwelveLeadPopup>();
            p.titleText = Text("Title", t, "12 Lead ECG");
            p.printer1 = Ui("Printer 1", t).AddComponent<UILineRenderer>();
            p.printer2 = Ui("Printer 2", t).AddComponent<UILineRenderer>();
            p.printer3 = Ui("Printer 3", t).AddComponent<UILineRenderer>();
            p.scrollBar = Ui("Scrollbar", t).AddComponent<Scrollbar>();
            p.threeLeadText = Ui("Three Lead Text", t);
            // These four labels go under the three-lead group but are kept in no field.
            foreach (var n in new[] { "Heading", "ECG Label", "SpO2 Label", "CO2 Label" }) Text(n, p.threeLeadText.transform);
            p.twelveLeadText = Text("Twelve Lead Text", t).gameObject;
            p.headingText = Ui("Heading Text", t);
            p.heading1 = Text("Heading 1", p.headingText.transform); p.heading2 = Text("Heading 2", p.headingText.transform);
            p.heading3 = Text("Heading 3", p.headingText.transform); p.heading4 = Text("Heading 4", p.headingText.transform);
            p.heading5 = Text("Heading 5", p.headingText.transform); p.heading6 = Text("Heading 6", p.headingText.transform);
            p.lineImage = Ui("Line", t).AddComponent<Image>();
            Button("Close", t, p.Close);
            return p;
        }
    }
}
