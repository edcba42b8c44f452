// The monitoring devices in the scenario scenes: the held tools and applied prefabs for the 3-lead, 12-lead, defib pads,
// pulse oximeter and BP cuff, the cables to the monitor, and the printer's ECG paper.
// Applied parts hang off the patient's bones beside the body parts: their clickable boxes are small and apart, so they hide
// no body part and none hides another.
using HighlightingSystem;
using Obi;
using Shapes;
using UnityEngine;
using UnityEngine.UI.Extensions;
using static Host.Build;

namespace Host
{
    static partial class ScenarioScene
    {
        static partial void MonitorDevices(Built b)
        {
            var p = b.phys;
            p.electrode = MonHeld("Electrode", typeof(TwelveLead));
            p.defibPads = MonHeld("Defib Pads", typeof(TwelveLead));
            p.pulse_oximeter = MonHeld("Pulse Oximeter", typeof(SPO2));
            p.bpcuff = MonHeld("Blood Pressure Cuff", typeof(BPCuff));
            p.cableConnector = MonHeld("Cable Connector");

            p.threeLeadChest = MonApplied("3 Lead Chest", go =>
            {
                MonClickable("LA", go.transform, new Vector3(-0.06f, 0, 0.06f));
                MonClickable("RA", go.transform, new Vector3(0.06f, 0, 0.06f));
                var cable = MonClickable("Cable Connector", go.transform, new Vector3(0, 0, 0.09f));
                Go("Cable End", cable.transform);
            });
            p.threeLeadAbd = MonApplied("3 Lead Abdomen", go =>
            {
                MonClickable("LL", go.transform, new Vector3(-0.06f, 0, -0.06f));
                MonClickable("RL", go.transform, new Vector3(0.06f, 0, -0.06f));
            });
            p.twelveLead = MonApplied("12 Lead", go =>
            {
                go.AddComponent<Animator>();
                for (int i = 1; i <= 6; i++) MonClickable("V" + i, go.transform, new Vector3(-0.07f + i * 0.02f, 0, 0.03f));
            });
            p.defibPads_applied = MonApplied("Defib Pads Applied", go =>
            {
                var pads = Go("Pads", go.transform, typeof(Animator));
                MonClickable("Defib Pad", pads.transform, new Vector3(-0.04f, 0, -0.03f));
                MonClickable("Defib Pad", pads.transform, new Vector3(0.04f, 0, -0.03f));
                Go("Pad Labels", go.transform);
                var cable = Go("Cable", go.transform);
                Go("Cable Left", cable.transform); Go("Cable Right", cable.transform);
            });
            // The probe is scaled by half on the finger, the cuff by 85 on the arm: a 1 cm probe and a 2 cm cuff.
            p.pulse_oximeter_applied = MonApplied("Pulse Oximeter Applied", go =>
            {
                go.tag = "RootObject";
                MonRopes(go.transform);
                MonBox(go.transform, 0.02f);
            });
            p.bpcuff_applied = MonApplied("Blood Pressure Cuff Applied", go =>
            {
                go.tag = "RootObject";
                MonRopes(go.transform);
                MonBox(go.transform, 0.0002f);
            });
            p.ropeBPLine = MonRope("Monitor Cable");
            p.ropePulseOx = MonRope("Pulse Oximeter Cable");

            // The printer's paper: a click tears it off and opens the monitor view.
            var paper = Go("ECG Paper", b.model.transform, typeof(MeshRenderer));
            paper.tag = "RootObject";
            paper.transform.localPosition = new Vector3(-0.5f, 0, 0);
            paper.transform.localScale = new Vector3(0.1f, 0.01f, 0.1f);
            var trace = Ui("Trace", paper.transform, typeof(UILineRenderer), typeof(Polyline));
            var lp = b.monitor.GetComponent<LifePakApplied>();
            lp.printout = trace.AddComponent<TwelveLeadDraw>();
            lp.printout.polyLine = trace.GetComponent<Polyline>();
        }

        static GameObject MonHeld(string name, params System.Type[] types) =>
            Player.Prefab(name, go => { foreach (var t in types) go.AddComponent(t); FillArt(go); });

        /// <summary>An applied item: removable through the generic window, highlighted while its window is open.</summary>
        static GameObject MonApplied(string name, System.Action<GameObject> fill) => Player.Prefab(name, go =>
        {
            go.AddComponent<GenericScript>();
            go.AddComponent<Highlighter>();
            fill(go);
            FillArt(go);
        });

        static GameObject MonClickable(string name, Transform parent, Vector3 at)
        {
            var go = Go(name, parent, typeof(MeshRenderer));
            go.tag = "RootObject";
            go.transform.localPosition = at;
            go.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            return go;
        }

        static GameObject MonBox(Transform parent, float size)
        {
            var go = Go("Body", parent, typeof(MeshRenderer));
            go.transform.localScale = new Vector3(size, size, size);
            return go;
        }

        /// <summary>Children 0 and 1: where a cable from the monitor ends.</summary>
        static void MonRopes(Transform t) { Go("Cable Point", t); Go("Cable Entry", t); }

        static GameObject MonRope(string name) => Player.Prefab(name, go =>
        {
            go.AddComponent<ObiRope>();
            go.AddComponent<ObiRopeCursor>();
            go.AddComponent<RopeScript>();
        });
    }
}
