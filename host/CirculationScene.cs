// Circulation, access and trauma tools in the scenario scenes: the held and applied prefabs Physiology instantiates
// for CPR, IV and IO access, IV bags and the pump, tourniquet, shears, collar, binder, spineboard and bandage, and
// the item windows for fluid infusions (0), CPR (6), the IV pump (8) and the generic remove window (12).
using System;
using System.Linq;
using System.Reflection;
using HighlightingSystem;
using Obi;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static partial class ScenarioScene
    {
        /// <summary>
        /// Each name becomes a preset button on the pump window, labelled with it and passing the
        /// same string to ModeChange.
        /// </summary>
        static readonly string[] PumpPresets = { "amiodarone", "diphenhydramine", "dopamine", "epinephrine", "ivfluid", "magsulfate", "norepinephrine", "sodiumbicarb", "txa" };

        /// <summary>
        /// Unlike AirwayTools, this method uses the class's Held, Applied and Asset. Every held
        /// tool here gets an AudioSource and a Model child, and every prefab goes through Asset's
        /// placeholder and empty-string pass.
        /// </summary>
        static partial void CirculationTools(Built b)
        {
            var p = b.phys;
            // This rope goes to every hung bag and to the pump, whether or not p.iv_Line was
            // already set.
            var rope = Asset("IV Line", g => { g.Add<ObiRope>(); g.Add<ObiRopeCursor>(); g.Add<RopeScript>(); });
            if (p.iv_Line == null) p.iv_Line = rope;

            p.cprHands = Held("CPR Hands", typeof(CPR));
            // Applied's second argument is the number of Part children, each with four Point
            // children: one for the hands, five for the IO needle and saline lock, and four for
            // the pump.
            p.cprHands_applied = Applied("CPR Hands Applied", 1, new Vector3(0, 0.1f, 0.05f), typeof(CPRHands), typeof(AudioSource), typeof(Animator));
            p.io_drill = Held("IO Drill", typeof(IODrill));
            p.io_needle = Applied("IO Needle", 5, Vector3.zero, typeof(GenericScript));
            p.iv_cathlon = Held("IV Cathlon", typeof(IVCathlon));
            p.saline_lock = Applied("Saline Lock", 5, Vector3.zero, typeof(GenericScript));
            p.iv_large = Held("IV Bag Large", typeof(IVBag));
            p.iv_small = Held("IV Bag Small", typeof(IVBag));
            p.iv_100 = Held("IV Bag 100", typeof(IVBag));
            p.iv_250 = Held("IV Bag 250", typeof(IVBag));
            // One luer lock prefab is shared by the four bags. It is a 1 cm renderer with a
            // gravity-free Rigidbody and children Port (0), Line (1) and the collider object (2).
            var luerLock = Asset("Luer Lock", g =>
            {
                g.tag = "RootObject";
                g.transform.localScale = Vector3.one * 0.01f;
                g.Add<MeshRenderer>(); g.Add<LuerLock>(); g.Add<Rigidbody>().useGravity = false;
                Go("Port", g.transform); Go("Line", g.transform);
                Go("Luer Lock Collider", g.transform, typeof(BoxCollider));
            });
            // Add returns the MeshRenderer, whose transform is the cassette's own, so the whole
            // cassette is scaled to 1 mm.
            var cassette = Asset("Cassette", g => g.Add<MeshRenderer>().transform.localScale = Vector3.one * 0.001f);
            p.iv_large_applied = Bag("IV Bag Large Applied", rope, luerLock);
            p.iv_small_applied = Bag("IV Bag Small Applied", rope, luerLock);
            p.iv_100_applied = Bag("IV Bag 100 Applied", rope, luerLock);
            p.iv_250_applied = Bag("IV Bag 250 Applied", rope, luerLock);
            // The pump's four parts take children 0 to 3, so the screen canvas is child 4 and the
            // pump button child 5. The canvas starts inactive, and its flashes and texts are built
            // inside it all the same.
            p.iv_pump = Applied("IV Pump", 4, Vector3.zero, g =>
            {
                var pump = g.Add<IVPump>();
                g.Add<Animator>();
                pump.ropeObject = rope; pump.cassette = cassette;
                pump.myCanvas = Ui("Pump Screen", g.transform, typeof(Canvas));
                pump.myCanvas.SetActive(false);
                var screen = pump.myCanvas.transform;
                pump.topFlash = Ui("Top Flash", screen).Add<Image>(); pump.bottomFlash = Ui("Bottom Flash", screen).Add<Image>();
                pump.pumpAStatus = Text("Status", screen); pump.selectLine = Text("Select Line", screen); pump.pumpAResults = Text("Results", screen);
                // The pump button sits under the pump root, outside the hidden canvas, and calls
                // Clicked.
                Button("Pump Button", g.transform, pump.Clicked);
            });

            p.tourniquet = Held("Tourniquet", typeof(CAT));
            p.tourniquet_applied = Applied("Tourniquet Applied", 1, Vector3.zero, typeof(GenericScript));
            p.traumashears = Held("Trauma Shears", typeof(TraumaShears));
            p.cervical_collar = Held("Cervical Collar", typeof(CervicalCollar));
            p.cervical_collar_applied = Applied("Cervical Collar Applied", 1, new Vector3(0.05f, 0.1f, 0), typeof(GenericScript));
            p.pelvicbinder = Held("Pelvic Binder", typeof(TPOD));
            p.pelvicbinder_applied = Applied("Pelvic Binder Applied", 1, new Vector3(-0.05f, 0.1f, 0), typeof(GenericScript));
            p.bandage = Held("Bandage", typeof(Bandage));
            // The board's mesh is on its root (UpdateStraps replaces every child), small and below the patient's parts.
            p.spineboard = Asset("Spineboard", g =>
            {
                g.tag = "RootObject";
                g.transform.localPosition = new Vector3(0, -0.2f, -0.05f);
                g.transform.localScale = Vector3.one * 0.01f;
                g.Add<MeshRenderer>(); g.Add<Highlighter>(); g.Add<GenericScript>();
                var s = g.Add<Spineboard>();
                // Each strap set is its own prefab made by Asset, not a child of the board; the
                // six cover chest, pelvis and feet, with and without clothing.
                GameObject Straps(string n) => Asset("Straps " + n, x => x.Add<MeshRenderer>());
                s.strapsChestShirt = Straps("Chest Shirt"); s.strapsChestNoShirt = Straps("Chest");
                s.strapsPelvisPants = Straps("Pelvis Pants"); s.strapsPelvisNoPants = Straps("Pelvis");
                s.strapsFeetPants = Straps("Feet Pants"); s.strapsFeetNoPants = Straps("Feet");
            });

            InfusionsWindow(b.dropdown);
            CprWindow(b.dropdown);
            PumpWindow(b.dropdown);
            // Window 12 must carry a GenericItem; otherwise the lookup for the Discontinue button
            // returns null and the access throws.
            var gw = b.dropdown.itemWindows[12];
            p.genericWindow = gw.gameObject;
            var row = Ui("Buttons", gw).transform;
            Button("Close", row, b.dropdown.CloseItemWindow);
            Button("Discontinue", row, gw.GetComponent<GenericItem>().Discontinue);
        }

        /// <summary>A prefab with its art placeholders and Unity's empty strings for serialized string fields.</summary>
        static GameObject Asset(string name, Action<GameObject> fill)
        {
            // After fill and FillArt, every public instance string field left null on any
            // MonoBehaviour, inherited fields included, is set to "", as Unity leaves serialized
            // strings. Strings that already have a value keep it.
            var go = Player.Prefab(name, fill);
            FillArt(go);
            foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true))
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
            return go;
        }

        /// <summary>A held tool: its script and a model whose first child holds the parts the tools destroy on use.</summary>
        static GameObject Held(string name, params Type[] types) => Asset(name, g =>
        {
            // AudioSource is added after the given types, so a type list that already held
            // AudioSource would yield two. The Model is child 0, with Part 0 to Part 3 under it.
            foreach (var t in types.Append(typeof(AudioSource))) g.AddComponent(t);
            var model = Go("Model", g.transform, typeof(MeshRenderer));
            for (int i = 0; i < 4; i++) Go("Part " + i, model.transform);
        });

        /// <summary>An applied device: a clickable root with tiny part renderers (each with four sub-parts) at its origin.</summary>
        static GameObject Applied(string name, int parts, Vector3 at, params Type[] types) => Applied(name, parts, at, g => { foreach (var t in types) g.AddComponent(t); });

        /// <summary>
        /// Parts come first, so the callback's children start at index parts. Every part is a 1 mm
        /// renderer with two shader-less materials and four Point renderers, Point 0 to Point 3.
        /// </summary>
        static GameObject Applied(string name, int parts, Vector3 at, Action<GameObject> more) => Asset(name, g =>
        {
            g.tag = "RootObject";
            g.transform.localPosition = at;
            g.Add<Highlighter>();
            for (int i = 0; i < parts; i++)
            {
                var part = Go("Part " + i, g.transform, typeof(MeshRenderer));
                part.transform.localScale = Vector3.one * 0.001f;
                part.GetComponent<Renderer>().sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
                for (int j = 0; j < 4; j++) Go("Point " + j, part.transform, typeof(MeshRenderer));
            }
            more(g);
        });

        /// <summary>A hung bag: bag, fluid, port, drip chamber (its particles at 3/3), line start (4), highlight (5), label (6, 7), preview camera.</summary>
        static GameObject Bag(string name, GameObject rope, GameObject luerLock) => Applied(name, 8, Vector3.zero, g =>
        {
            // Trace with eight parts: Part 3's Point 3 gets the drip particles and Part 7 a
            // TextMeshPro label. The camera, added after the parts, is child 8 and starts
            // inactive. IVBag_Applied is added last, and Asset's FillArt still runs after it.
            var t = g.transform;
            t.GetChild(3).GetChild(3).gameObject.AddComponent<ParticleSystem>();
            t.GetChild(7).gameObject.AddComponent<TextMeshPro>();
            var cam = Go("Bag Camera", t, typeof(Camera));
            cam.SetActive(false);
            var s = g.Add<IVBag_Applied>();
            s.ropeObject = rope; s.luerLockObj = luerLock; s.myCamera = cam.GetComponent<Camera>();
        });

        static NewToggle Toggle(string name, Transform parent, UnityEngine.Events.UnityAction onChange)
        {
            // Built as the game's NewToggle: a background Image, a circle, off and on mask
            // RectTransforms, and a fresh event holding the listener. This version adds no label.
            var go = Ui(name, parent, typeof(Image));
            var t = go.AddComponent<NewToggle>();
            t.circle = Ui("Circle", go.transform).Add<Image>();
            t.offMask = (RectTransform)Ui("Off Mask", go.transform).transform;
            t.onMask = (RectTransform)Ui("On Mask", go.transform).transform;
            t.OnEvent = new NewToggle.MyEventType();
            t.OnEvent.AddListener(onChange);
            return t;
        }

        static void InfusionsWindow(Dropdown d)
        {
            var t = d.itemWindows[0];
            var w = t.GetComponent<IVInfusions>();
            w.dropdown = d;
            w.contents = Text("Contents", t); w.volumeRemaining = Text("Volume Remaining", t); w.medLabel = Text("Label", t);
            // The drip-rate slider runs 0 to 200 in whole steps and is 200 px wide, one pixel per
            // step; the preview RawImage sits beside it in the flow rate box.
            w.flowRateBox = Ui("Flow Rate", t);
            w.slider = Slider("Drip Rate", w.flowRateBox.transform, 0, 200, w.UpdateDripRate);
            ((RectTransform)w.slider.transform).sizeDelta = new Vector2(200, 20);
            Ui("Preview", w.flowRateBox.transform, typeof(RawImage));
            w.toggle = Toggle("Flow", t, w.ToggleFlow);
            w.addLabelButton = Button("Add Label", t, w.AddLabel);
            w.removeLabelButton = Button("Remove Label", t, w.RemoveLabel);
            Button("Discontinue", t, w.Discontinue);
            var pop = Ui("Label Popup", t).transform;
            // The label pop-up is hidden by scale zero and stays active; the label input sits two
            // levels down, under Body and Row.
            pop.localScale = Vector3.zero;
            w.popUpWindow = pop;
            Text("Title", pop, "Medication Label");
            w.labelInput = Input("MedicationLabel", Ui("Row", Ui("Body", pop).transform).transform);
            Button("OK", pop, w.PopUpOK); Button("Cancel", pop, w.ClosePopUp);
        }

        static void CprWindow(Dropdown d)
        {
            var t = d.itemWindows[6];
            var w = t.GetComponent<CPRWindow>();
            w.dropdown = d;
            // The cycle counter starts at "0".
            w.cprType = Text("CPR Type", t); w.cycles = Text("Cycles", t, "0");
            w.toggleVerbalize = Toggle("Verbalize", t, w.MuteCPR);
            w.togglePause = Toggle("Pause", t, w.PauseCPR);
            // Only the Switch Mode button's label is kept: the TextMeshProUGUI that the Button
            // helper created.
            w.cprSwitch = Button("Switch Mode", t, w.SwitchMode).GetComponentInChildren<TextMeshProUGUI>();
            Button("Discontinue", t, w.Discontinue);
        }

        static void PumpWindow(Dropdown d)
        {
            var t = d.itemWindows[8];
            var w = t.GetComponent<IVPumpWindow>();
            w.dropdown = d;
            var set = Ui("Pump Settings", t).transform;
            var presets = Ui("Presets", set).transform;
            // Each button's lambda captures that iteration's m, so each passes its own preset
            // name.
            foreach (var m in PumpPresets) Button(m, presets, () => w.ModeChange(m));
            GameObject In(string n) => Input(n, set).gameObject;
            w.inputDuration = In("Duration"); w.inputVolume = In("Volume"); w.inputConcentration = In("Concentration");
            w.inputRate = In("Rate"); w.inputVTBI = In("VTBI"); w.inputWeight = In("Weight"); w.inputDose = In("Dose");
            // Rate and duration react when editing ends; the other inputs carry no listener here.
            w.inputRate.GetComponent<TMP_InputField>().onEndEdit.AddListener(_ => w.RateChange());
            w.inputDuration.GetComponent<TMP_InputField>().onEndEdit.AddListener(_ => w.DurationChange());
            w.applySettings = Button("Apply", set, w.ApplySettings).gameObject;
            var cur = Ui("Current Settings", t);
            // Current settings start hidden while the settings panel shows.
            cur.SetActive(false);
            w.currentSettings = cur; w.pumpSettings = set.gameObject;
            var c = cur.transform;
            w.displayPreset = Text("Preset", c).gameObject; w.displayStatus = Text("Status", c).gameObject;
            w.displayVolume = Text("Volume", c).gameObject; w.displayConcentration = Text("Concentration", c).gameObject;
            w.displayRate = Text("Rate", c).gameObject; w.displayDose = Text("Dose", c).gameObject;
            w.displayVolumeInfused = Text("Volume Infused", c).gameObject;
            w.startPump = Button("Start", c, w.StartPump); w.stopPump = Button("Stop", c, w.StopPump);
            // Both dose buttons call the same ChangeDose, passing "up" or "down".
            Button("Dose Up", c, () => w.ChangeDose("up")); Button("Dose Down", c, () => w.ChangeDose("down"));
            Button("Change Settings", c, w.ClearSettings);
            Button("Discontinue", t, w.Discontinue);
        }
    }
}
