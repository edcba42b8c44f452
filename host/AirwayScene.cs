// Airway and breathing tools in the scenario scenes: the held tools and applied devices Physiology instantiates
// (OPA, NPA, i-gel, laryngoscope and tube, scalpel, Magill, suction, oxygen masks, CPAP, BVM, capnography, needle
// decompression), their ropes and oxygen cylinder, and item windows 1-5 and 7 with their listeners.
using System;
using HighlightingSystem;
using Obi;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static partial class ScenarioScene
    {
        // The needle decompression sites on the chest: second intercostal spaces, then the lower mid-axillary ones.
        static readonly Vector3[] Landmarks = { new Vector3(-0.09f, 0.08f, 0.11f), new Vector3(0.09f, 0.08f, 0.11f), new Vector3(-0.14f, 0.08f, 0), new Vector3(0.14f, 0.08f, 0) };

        /// <summary>
        /// Fills b.phys's prefab fields for the airway and breathing tools, held tools first and
        /// then applied devices, and ends by wiring the airway item windows on b.dropdown. The
        /// ropes are built once and handed to several devices, so every device given oxygenLine
        /// refers to the same prefab.
        /// </summary>
        static partial void AirwayTools(Built b)
        {
            var p = b.phys;
            // Inside this method this local Held hides the class's Held of the same signature.
            // These tools therefore get only the components passed plus their art placeholders,
            // with no extra AudioSource and no Model or Part children.
            GameObject Held(string name, params Type[] types) => Player.Prefab(name, go =>
            {
                foreach (var t in types) go.AddComponent(t);
                // FillArt runs last so it sees every component just added and fills their empty
                // art fields.
                FillArt(go);
            });
            // An applied device: where it sits on its bone when the game does not place it, and its mesh, a flat box of its size: on
            // its root for the tubes and sensors (2 cm, the scale the game gives a sensor), or as its last child for the masks (8 cm)
            // and the bag (4 cm), whose scale the game sets to one.
            GameObject Device(string name, Vector3 at, float size, Action<GameObject> fill = null, params Type[] types) => Player.Prefab(name, go =>
            {
                // Each device is tagged "RootObject" and placed at its offset, and its size
                // decides where the mesh goes. With 0.02 the root itself is scaled to (0.02, 0.01,
                // 0.02) and gets the renderer. With 0.08 the root keeps its scale and gets a
                // "Mesh" child of (0.08, 0.01, 0.08).
                go.tag = "RootObject";
                go.transform.localPosition = at;
                bool onRoot = size <= 0.02f;
                if (onRoot) { go.transform.localScale = new Vector3(size, 0.01f, size); go.AddComponent<MeshRenderer>(); }
                go.AddComponent<Highlighter>();
                foreach (var t in types) go.AddComponent(t);
                fill?.Invoke(go);
                // The mesh child is added after fill so the children fill creates keep indices
                // from zero; for NRB Applied that gives Anchor 0, Anchor 1, then Mesh as child 2.
                if (!onRoot) Go("Mesh", go.transform, typeof(MeshRenderer)).transform.localScale = new Vector3(size, 0.01f, size);
                // Runs after fill so components fill adds, such as NRBApplied, also get their art
                // placeholders.
                FillArt(go);
            });
            void Small(string name, Transform parent) => Go(name, parent, typeof(MeshRenderer)).transform.localScale = Vector3.one * 0.01f;
            // Pads the object's children up to n, naming each anchor by the index it lands on; if
            // the object already has n or more children nothing is added.
            void Anchors(GameObject go, int n) { for (int i = go.transform.childCount; i < n; i++) Go("Anchor " + i, go.transform); }
            GameObject Rope(string name) => Player.Prefab(name, go => { go.AddComponent<ObiRope>(); go.AddComponent<ObiRopeCursor>(); go.AddComponent<RopeScript>(); });
            // One oxygen line serves the NRB, nasal cannula, nebulizer and BVM devices; the two
            // CPAP ropes go only to the CPAP mask and the Physiology fields.
            var oxygenLine = Rope("Oxygen Tubing");
            var cpapLine = Rope("CPAP Line");
            var cpapTube = Rope("CPAP Tube");
            // An IV line already set on the Physiology is kept; the circulation builder makes the
            // same check, so whichever of the two runs first supplies it.
            if (p.iv_Line == null) p.iv_Line = Rope("IV Line");

            p.opa = Held("OPA", typeof(OPA));
            p.npa = Held("NPA", typeof(NPA));
            p.igel = Held("iGel");
            p.laryngoscope = Held("Laryngoscope", typeof(Laryngoscope));
            p.scalpel = Held("Scalpel", typeof(Scalpel));
            p.magill = Held("Magill Forceps");
            // The type list repeats AudioSource, so the Yankauer and the deep suction each end up
            // with two AudioSource components.
            p.yaunkauer = Held("Yankauer", typeof(Yaunkauer), typeof(AudioSource), typeof(AudioSource));
            p.deepsuction = Held("Deep Suction", typeof(DeepSuction), typeof(AudioSource), typeof(AudioSource));
            p.nrb = Held("NRB", typeof(NRB));
            p.nasal_cannula = Held("Nasal Cannula", typeof(NasalCannula));
            p.nebulizer = Held("Nebulizer");
            p.cpap = Held("CPAP", typeof(CPAP));
            p.bvm = Held("BVM", typeof(BVM));
            // Gives the held BVM a Bag child with a Mask under it, added after Held has returned
            // the prefab.
            Go("Mask", Go("Bag", p.bvm.transform).transform);
            p.nasal_capnography = Held("Nasal Capnography", typeof(NasalCapnography));
            p.mainstream_capnography = Held("Mainstream Capnography", typeof(MainstreamCapnography));
            p.needle_d = Held("Decompression Needle", typeof(DecompressionNeedle));
            p.nebule = Player.Prefab("Nebule", go => { Go("Vial", go.transform, typeof(MeshRenderer)); go.AddComponent<Nebule>(); FillArt(go); });

            // Off the head bone at the crown, to either side of the masks and the bag, which the game places towards the crown.
            p.opa_applied = Device("OPA Applied", new Vector3(0.06f, 0.02f, 0.02f), 0.02f, null, typeof(GenericScript));
            p.npa_applied = Device("NPA Applied", new Vector3(-0.06f, 0.02f, 0.02f), 0.02f, null, typeof(GenericScript));
            p.igel_applied = Device("iGel Applied", new Vector3(0.06f, 0.02f, 0.06f), 0.02f, null, typeof(GenericScript));
            p.thomasTube = Device("Thomas Tube Restraint", new Vector3(0.09f, 0.02f, -0.02f), 0.02f, go => Anchors(go, 2));
            // The tube carries only an ETTApplied whose tubeSize starts at 8; like the Thomas tube
            // restraint, it gets no GenericScript.
            p.endotrachealTube = Device("ET Tube", new Vector3(-0.06f, 0.02f, 0.06f), 0.02f, go => go.AddComponent<ETTApplied>().tubeSize = 8f);
            p.oxygen_cylinder = Player.Prefab("Oxygen Cylinder", go =>
            {
                // Scaled to 5 cm with a box collider; it is built without FillArt, and its two
                // anchors are its only children.
                go.transform.localScale = Vector3.one * 0.05f;
                go.AddComponent<BoxCollider>();
                go.AddComponent<Highlighter>();
                Anchors(go, 2);
            });
            p.nrb_applied = Device("NRB Applied", Vector3.zero, 0.08f, go =>
            {
                Anchors(go, 2);
                // Anchors 0 and 1 come before the mesh child; NRBApplied takes the shared oxygen
                // line as its rope.
                go.AddComponent<NRBApplied>().ropeObject = oxygenLine;
            }, typeof(AudioSource), typeof(Animator));
            p.nasal_cannula_applied = Device("Nasal Cannula Applied", new Vector3(-0.09f, 0.02f, -0.02f), 0.02f, go =>
            {
                Anchors(go, 2);
                go.AddComponent<NasalCannulaApplied>().ropeObject = oxygenLine;
            }, typeof(AudioSource));
            p.nebulizer_applied = Device("Nebulizer Applied", Vector3.zero, 0.08f, go =>
            {
                Anchors(go, 2);
                Small("Medication Port", go.transform);
                Small("Medication Cup", go.transform);
                // Trace: Anchor 0 and Anchor 1, then Medication Port at 2 and Medication Cup at 3,
                // so this call adds only Anchor 4 and Anchor 5. Mist becomes child 6 and the mesh
                // child 7.
                Anchors(go, 6);
                Go("Mist", go.transform, typeof(ParticleSystem));
                go.AddComponent<NebulizerApplied>().ropeObject = oxygenLine;
            }, typeof(AudioSource));
            p.cpap_machine = Player.Prefab("CPAP Machine", go =>
            {
                go.transform.localScale = Vector3.one * 0.05f;
                go.AddComponent<BoxCollider>();
                go.AddComponent<Highlighter>();
                Anchors(go, 4);
            });
            // The same two rope prefabs go to the Physiology and to CPAPApplied below, so both
            // refer to one CPAP line and one CPAP tube.
            p.cpap_rope = cpapLine;
            p.cpap_tube = cpapTube;
            p.cpap_applied = Device("CPAP Mask Applied", Vector3.zero, 0.08f, go =>
            {
                // Six anchors take children 0 to 5, the mist is child 6 and the mesh child 7.
                Anchors(go, 6);
                Go("Mist", go.transform, typeof(ParticleSystem));
                var c = go.AddComponent<CPAPApplied>();
                c.cpap_line = cpapLine;
                c.cpap_tube = cpapTube;
            }, typeof(AudioSource));
            p.bvm_applied = Device("BVM Applied", Vector3.zero, 0.04f, go =>
            {
                Anchors(go, 2);
                // At 0.04 the bag is above the 0.02 cut-off, so its children run Anchor 0, Anchor
                // 1, Mask Top, then the Mesh child.
                Small("Mask Top", go.transform);
                go.AddComponent<BVMApplied>().ropeObject = oxygenLine;
            }, typeof(Animator), typeof(AudioSource));
            // The capnography sensors' child 0 is the port the sampling line plugs into (its children 0 and 1).
            Action<GameObject> port = go => Anchors(Go("Port", go.transform), 2);
            // Both sensors share the port action and are 0.02 in size, so each is scaled on its
            // root and has Port as child 0.
            p.nasal_capnography_applied = Device("Nasal Capnography Applied", new Vector3(-0.09f, 0.02f, 0.1f), 0.02f, port, typeof(GenericScript), typeof(CapnographyApplied));
            p.mainstream_capnography_applied = Device("Mainstream Capnography Applied", new Vector3(0.09f, 0.02f, 0.1f), 0.02f, port, typeof(GenericScript), typeof(CapnographyApplied));
            p.capnography_connector = Player.Prefab("ETCO2 Connection", go => Anchors(go, 2));
            p.needle_d_applied = Player.Prefab("Needle Decompression Applied", go => go.AddComponent<Animator>());
            p.decompression_landmarks = Player.Prefab("Decompression Landmarks", go =>
            {
                go.AddComponent<Animator>();
                // Names and Landmarks line up by index, so sites[i] sits at Landmarks[i]. Both
                // arrays hold four entries, and a name added without a matching position would
                // throw IndexOutOfRangeException.
                string[] sites = { "landmark_left", "landmark_right", "landmark_lower_left", "landmark_lower_right" };
                for (int i = 0; i < sites.Length; i++)
                {
                    var l = Go(sites[i], go.transform, typeof(MeshRenderer));
                    l.tag = "RootObject";
                    l.transform.localPosition = Landmarks[i];
                    l.transform.localScale = Vector3.one * 0.02f;
                    // Every landmark starts inactive, tagged "RootObject" and 2 cm in size, so
                    // none shows until it is activated.
                    l.SetActive(false);
                }
                FillArt(go);
            });
            AirwayWindows(b.dropdown);
        }

        /// <summary>Item windows 1-5 and 7: their sliders (10 px a step), texts and buttons, with the listeners the scene holds.</summary>
        static void AirwayWindows(Dropdown d)
        {
            // Wraps Build.Slider with a range from 0 to max and widens it 10 px per whole-number
            // step. The 30-step ventilation rate is 300 px wide, PEEP 200 px and the nasal
            // cannula's 6 steps 60 px.
            Slider Slide(string name, Transform parent, float max, UnityEngine.Events.UnityAction<float> onChanged)
            {
                var s = Slider(name, parent, 0, max, onChanged);
                ((RectTransform)s.transform).sizeDelta = new Vector2(max * 10, 20);
                return s;
            }
            // Each window used here must already carry its window component; otherwise
            // GetComponent returns null and the first field assignment throws.
            Transform W(int i) => d.itemWindows[i];

            var bvm = W(1).GetComponent<BVMWindow>();
            bvm.dropdown = d;
            bvm.ventRate = Slide("Ventilation Rate", W(1), 30, bvm.UpdateVentRate);
            bvm.ventText = Text("Rate", W(1));
            // The unit label is a child of the rate text rather than of the window.
            Text("Unit", bvm.ventText.transform);
            bvm.peepLevel = Slide("PEEP", W(1), 20, bvm.UpdatePEEP);
            bvm.peepText = Text("PEEP Value", W(1));
            Button("Squeeze", W(1), bvm.Squeeze);
            Button("Discontinue", W(1), bvm.Discontinue);

            var nrb = W(2).GetComponent<NRBWindow>();
            nrb.dropdown = d;
            nrb.flowRate = Slide("Flow Rate", W(2), 15, nrb.UpdateFlowRate);
            nrb.flowText = Text("Flow", W(2));
            Button("Discontinue", W(2), nrb.Discontinue);

            var nc = W(3).GetComponent<NasalCannulaWindow>();
            nc.dropdown = d;
            nc.flowRate = Slide("Flow Rate", W(3), 6, nc.UpdateFlowRate);
            nc.flowText = Text("Flow", W(3));
            Button("Discontinue", W(3), nc.Discontinue);

            var neb = W(4).GetComponent<NebulizerWindow>();
            neb.dropdown = d;
            neb.flowRate = Slide("Flow Rate", W(4), 15, neb.UpdateFlowRate);
            neb.flowText = Text("Flow", W(4));
            neb.volumeRemainingText = Text("Volume Remaining", W(4));
            Button("Empty Contents", W(4), neb.EmptyContents);
            Button("Discontinue", W(4), neb.Discontinue);

            var cpap = W(5).GetComponent<CPAPWindow>();
            cpap.dropdown = d;
            // The CPAP pressure slider, 0 to 20, goes into the window's flowRate field and calls
            // UpdateFlowRate.
            cpap.flowRate = Slide("PEEP", W(5), 20, cpap.UpdateFlowRate);
            cpap.flowText = Text("PEEP Value", W(5));
            Button("Discontinue", W(5), cpap.Discontinue);

            // ETTWindow hides child 1, the depth row, for a surgical airway.
            var ett = W(7).GetComponent<ETTWindow>();
            ett.dropdown = d;
            // Size Row is created before Depth Row so that the depth row is child 1, the one
            // ETTWindow hides.
            ett.sizeText = Text("Size", Ui("Size Row", W(7)).transform);
            var depth = Ui("Depth Row", W(7)).transform;
            ett.depthText = Text("Depth", depth);
            // The insert and withdraw buttons are kept on the window as well as wired to
            // InsertTube and WithdrawTube.
            ett.insertDepth = Button("Insert", depth, ett.InsertTube);
            ett.withdrawDepth = Button("Withdraw", depth, ett.WithdrawTube);
            Button("Discontinue", W(7), ett.Discontinue);
        }
    }
}
