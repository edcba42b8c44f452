// The medications in the scenario scenes: the oral and sublingual drugs and the prefilled syringes Physiology
// instantiates, the medication bench (an orthographic camera over the plane z = -3281.245, rolled half a turn as
// the bench's drop-zone sizing expects), its syringes and vials, the prepared-medication slots, and the two item
// windows (9 Medication, 10 Medication Administration) with the listeners their buttons hold.
using System;
using System.Linq;
using Obi;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static partial class ScenarioScene
    {
        const float MedBenchZ = -3281.245f;

        // The vials: the window's field, the drug it holds, the amount (mg; g for dextrose) and the fluid (mL).
        static readonly (string field, string drug, float amount, float mL)[] MedVials =
        {
            ("amiodarone", "Amiodarone", 150, 3), ("atropine", "Atropine", 1, 1), ("ceftriaxone", "Ceftriaxone", 1000, 10),
            ("dimenhydrinate", "Dimenhydrinate", 50, 1), ("diphenhydramine", "Diphenhydramine", 50, 1), ("epinephrineIM", "Epinephrine", 1, 1),
            ("epinephrineIV", "Epinephrine", 1, 10), ("fentanyl", "Fentanyl", 0.1f, 2), ("haloperidol", "Haloperidol", 5, 1),
            ("ketamine100mg", "Ketamine", 500, 5), ("ketamine20mg", "Ketamine", 200, 10), ("magsulfate", "Mag Sulfate", 5000, 10),
            ("methylprednisolone", "Methylprednisolone", 125, 2), ("midazolam", "Midazolam", 5, 1), ("morphine", "Morphine", 10, 1),
            ("naloxone", "Naloxone", 0.4f, 1), ("norepinephrine", "Norepinephrine", 4, 4), ("normalsaline", "", 0, 10),
            ("oxytocin", "Oxytocin", 10, 1), ("rocuronium", "Rocuronium", 50, 5), ("succinylcholine", "Succinylcholine", 200, 10),
            ("txa", "TXA", 1000, 10), ("vitaminB1", "Thiamine", 100, 1)
        };

        static partial void MedicationTools(Built b)
        {
            var phys = b.phys;
            phys.ASA = MedHeld("ASA", null, typeof(ASA));
            phys.lorazepam = MedHeld("Lorazepam Tablet", null, typeof(ASA));
            phys.dexTabs = MedHeld("Dextrose Tablets", null, typeof(ASA));
            phys.activatedCharcoal = MedHeld("Activated Charcoal", null, typeof(Animator), typeof(ActivatedCharcoal));
            phys.nitroglycerin = MedHeld("Nitroglycerin Spray", go =>
            {
                Go("Bottle", go.transform, typeof(Animator), typeof(MeshRenderer));
                Go("Mist", go.transform, typeof(ParticleSystem));
            }, typeof(NitroSpray));
            // The prefilled syringes: drug, amount, fluid (mL), capacity, and the routes each offers.
            phys.adenosine6mg = MedSyringe("Adenosine 6mg", 3, "Adenosine", 6, 2, iv: true);
            phys.adenosine12mg = MedSyringe("Adenosine 12mg", 12, "Adenosine", 12, 4, iv: true);
            phys.calciumChloride = MedSyringe("Calcium Chloride", 12, "Calcium Chloride", 1000, 10, iv: true);
            phys.epiIV = MedSyringe("Epinephrine Push Dose", 12, "Epinephrine", 1, 10, iv: true);
            phys.dextrose50 = MedSyringe("Dextrose 50%", 20, "Dextrose", 25, 20, iv: true);
            phys.sodiumBicarb = MedSyringe("Sodium Bicarbonate", 20, "Sodium Bicarbonate", 50, 20, iv: true);
            phys.glucagon = MedSyringe("Glucagon", 1, "Glucagon", 1, 1, im: true);
            // A syringe on a saline lock plays the lock's "Saline Lock"/"Idle" states.
            if (phys.saline_lock != null && phys.saline_lock.GetComponent<Animator>() == null) phys.saline_lock.AddComponent<Animator>();

            // The bench camera: off until the medication manager tags it MainCamera.
            var medCam = Go("Medication Camera", null, typeof(Camera));
            var cam = medCam.GetComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 0.5f;
            medCam.transform.position = new Vector3(0, 0, MedBenchZ - 5);
            medCam.transform.eulerAngles = new Vector3(0, 0, 180);
            medCam.SetActive(false);
            phys.medicationCamera = medCam;

            var label = Player.Prefab("Medication Label", go => Go("Text", go.transform).AddComponent<TextMeshPro>());
            var slotSyringes = new[] { 1f, 3f, 12f, 20f, 10f }
                .Select(c => MedSyringe(c == 10 ? "10mL Saline Flush" : c + "mL Syringe", c, "", 0, 0, bag: true)).ToArray();

            // Item window 9: the syringe at its site.
            var d = b.dropdown;
            var admin = d.itemWindows[9].GetComponent<MedAdmin>();
            admin.medLabel = Text("Label", admin.transform);
            admin.dropdown = d;
            Button("Discontinue", admin.transform, admin.Discontinue);

            // Item window 10: the bench's controls, its prepared list, and the prepared area over the bench.
            var win = d.itemWindows[10].GetComponent<MedAdminWindow>();
            var w = win.transform;
            win.normalCamera = b.camera;
            win.medicationCamera = medCam;
            var syringes = Ui("Syringes", w).transform;
            foreach (var s in new[] { "1mL", "3mL", "12mL", "20mL", "SalineFlush" }) Button(s, syringes, () => win.SelectSyringe(s));
            win.addSyringeButton = Button("Add Syringe", w, win.AddSyringe);
            win.removeSyringeButton = Button("Remove Syringe", w, win.RemoveSyringe);
            var meds = Ui("Medications", w).transform;
            foreach (var v in MedVials) Button(v.field, meds, () => win.SelectMed(v.field));
            win.addMedButton = Button("Add Medication", w, win.AddMed);
            win.removeMedButton = Button("Remove Medication", w, win.RemoveMed);
            win.addLabelButton = Button("Add Label", w, win.AddLabel);
            win.removeLabelButton = Button("Remove Label", w, win.RemoveLabel);
            win.removeSyringeButton.interactable = win.removeMedButton.interactable = false;
            win.addLabelButton.interactable = win.removeLabelButton.interactable = false;
            var popup = Ui("Label Popup", w, typeof(Image));
            popup.transform.localScale = Vector3.zero;
            win.popUpWindow = popup;
            win.labelInput = Input("LabelField", popup.transform);
            Button("OK", popup.transform, win.PopUpOK);
            Button("Cancel", popup.transform, win.ClosePopUp);
            win.localPrepared = Ui("Prepared Syringes", w).transform;
            win.medicationPrepared = Ui("Prepared Medications", b.newUi.transform).transform;
            win.medSlot = MedSlot("Medication Slot", false, slotSyringes, label);
            win.medSlotMain = MedSlot("Prepared Slot", true, slotSyringes, label);
            win.syringe1mL = MedBench("1mL Syringe", 1, 0);
            win.syringe3mL = MedBench("3mL Syringe", 3, 0);
            win.syringe12mL = MedBench("12mL Syringe", 12, 0);
            win.syringe20mL = MedBench("20mL Syringe", 20, 0);
            win.salineFlush = MedBench("10mL Saline Flush", 10, 10);
            win.medicationLabel = label;
            foreach (var v in MedVials) typeof(MedAdminWindow).GetField(v.field).SetValue(win, MedVial(v.field, v.drug, v.amount, v.mL));

            // The drop zone: a sprite on the bench at the screen's left, and the canvas rect the bench sizes over it,
            // measured from the top-left corner.
            var corner = Ui("Prepared Area", b.canvas.transform);
            corner.transform.localPosition = new Vector3(0, Screen.height, 0);
            var area = Ui("Prepared Window", corner.transform);
            area.transform.localScale = Vector3.zero;
            ((RectTransform)area.transform).pivot = new Vector2(0, 1);
            var prepared = area.AddComponent<PreparedMedications>();
            prepared.medWindow = win;
            prepared.medicationCamera = cam;
            var sprite = Go("Prepared Sprite", null, typeof(SpriteRenderer));
            sprite.transform.position = cam.ScreenToWorldPoint(new Vector3(220, Screen.height / 2f, 0)) + new Vector3(0, 0, 5.1f);
            sprite.transform.localScale = new Vector3(0.37f, 0.37f, 0.01f);
            prepared.spriteRenderer = sprite.GetComponent<SpriteRenderer>();
            win.preparedWindow = area.transform;
        }

        /// <summary>A held oral item, following the cursor as its component does.</summary>
        static GameObject MedHeld(string name, Action<GameObject> fill, params Type[] types) =>
            Player.Prefab(name, go =>
            {
                foreach (var t in types) go.AddComponent(t);
                fill?.Invoke(go);
                go.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
                FillArt(go);
            });

        /// <summary>A syringe given at a site (SyringeApplied): child 0 holds the hub, needle, adapter, barrel and the
        /// camera's target; the plunger's collider is what a user drags, held off the syringe's tip so it touches no
        /// port or site.</summary>
        static GameObject MedSyringe(string name, float capacity, string drug, float amount, float mL, bool iv = false, bool im = false, bool bag = false) =>
            Player.Prefab(name, go =>
            {
                go.AddComponent<Rigidbody>().isKinematic = true;
                var body = Go("Body", go.transform).transform;
                var hub = Go("Hub", body, typeof(MeshRenderer));
                var needle = Go("Needle", body, typeof(MeshRenderer));
                Go("Adapter", body, typeof(MeshRenderer)).SetActive(false);
                Go("Barrel", body, typeof(MeshRenderer));
                Go("Camera Target", body);
                var plunger = Go("Plunger", go.transform, typeof(BoxCollider));
                plunger.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
                var fluid = Go("Fluid", go.transform);
                Go("Fluid Mesh", fluid.transform, typeof(MeshRenderer));
                var port = Go("Port", go.transform, typeof(MeshRenderer));
                port.SetActive(false);
                var attach = Go("Attachment Point", go.transform);
                Go("Outer", attach.transform); Go("Inner", attach.transform);
                var s = go.AddComponent<SyringeApplied>();
                s.plunger = plunger.transform; s.fluid = fluid.transform; s.hub = hub; s.needle = needle; s.port = port;
                s.attachmentPoint = attach.transform;
                s.syringeCapacity = capacity; s.syringeTop = 0.35f; s.syringeBottom = 0.25f; s.plungerOffset = 0.05f; s.insertionDepth = 0.01f;
                s.originalMedication = drug; s.originalMedicationAmount = amount; s.fluidVolume = mL;
                s.IVmed = iv; s.IMmed = im; s.bagMed = bag;
                plunger.transform.localPosition = new Vector3(0, s.syringeTop - 0.1f * mL / capacity, 0);
                s.ropeObject = Player.Prefab("Syringe Line", r => { r.AddComponent<ObiRopeCursor>(); r.AddComponent<RopeScript>(); }).AddComponent<ObiRope>();
                FillArt(go);
            });

        /// <summary>A bench syringe (MedAdminSyringe), its needle toward the top of the screen: the barrel and plunger
        /// colliders a user drags, the needle that enters a vial's target. The body sits still unless dragged.</summary>
        static GameObject MedBench(string name, float capacity, float mL) =>
            Player.Prefab(name, go =>
            {
                go.transform.eulerAngles = new Vector3(0, 0, 180);
                var rb = go.AddComponent<Rigidbody>();
                rb.useGravity = false; rb.mass = 0.02f; rb.drag = 25; rb.constraints = RigidbodyConstraints.FreezeRotation;
                MedPart("Barrel", go, 0, new Vector3(0.03f, 0.12f, 0.03f), typeof(BoxCollider));
                MedPart("Hub", go, 0.065f, new Vector3(0.01f, 0.01f, 0.01f), typeof(MeshRenderer));
                var needle = MedPart("Needle", go, 0.09f, new Vector3(0.005f, 0.06f, 0.005f), typeof(BoxCollider));
                Go("Spray", needle.transform, typeof(ParticleSystem));
                MedPart("Plunger", go, -0.07f, new Vector3(0.02f, 0.02f, 0.02f), typeof(BoxCollider));
                MedPart("Fluid", go, -0.12f, new Vector3(0.025f, 0.1f, 0), typeof(MeshRenderer));
                var s = go.AddComponent<MedAdminSyringe>();
                s.syringeTop = -0.07f; s.syringeBottom = -0.17f; s.plungerOffset = -0.05f; s.syringeCapacity = capacity;
                s.totalVolume = capacity; s.fluidVolume = mL; s.medLabel = "";
                go.transform.GetChild(3).localPosition = new Vector3(0, s.syringeTop - 0.1f * mL / capacity, 0);
                FillArt(go);
            });

        /// <summary>A vial on the bench: body, a lid over the stopper facing the syringe (toward the camera, so a click
        /// on it hits the lid), and the stopper's target trigger.</summary>
        static GameObject MedVial(string name, string drug, float amount, float mL) =>
            Player.Prefab(name, go =>
            {
                var rb = go.AddComponent<Rigidbody>();
                rb.useGravity = false; rb.mass = 0.02f; rb.drag = 25; rb.constraints = RigidbodyConstraints.FreezeRotation;
                if (drug == "Methylprednisolone") go.AddComponent<Animator>();
                MedPart("Vial", go, 0, new Vector3(0.04f, 0.06f, 0.04f), typeof(BoxCollider));
                MedPart("Lid", go, 0.04f, new Vector3(0.03f, 0.02f, 0.03f), typeof(BoxCollider)).transform.localPosition += new Vector3(0, 0, -0.01f);
                MedPart("Target", go, 0.035f, new Vector3(0.01f, 0.01f, 0.01f), typeof(BoxCollider)).GetComponent<BoxCollider>().isTrigger = true;
                var v = go.AddComponent<MedAdminVial>();
                v.originalMedication = drug; v.originalMedicationAmount = amount;
                v.fluidVolume = mL; v.airVolume = 1; v.totalVolume = mL + 1;
                FillArt(go);
            });

        static GameObject MedPart(string name, GameObject parent, float y, Vector3 scale, params Type[] types)
        {
            var p = Go(name, parent.transform, types);
            p.transform.localPosition = new Vector3(0, y, 0);
            p.transform.localScale = scale;
            return p;
        }

        /// <summary>A prepared-medication slot: the button, its icon (child 0/0) and label text.</summary>
        static GameObject MedSlot(string name, bool mainMenu, GameObject[] syringes, GameObject label) =>
            Player.Prefab(name, go =>
            {
                go.AddComponent<RectTransform>();
                go.AddComponent<Image>();
                go.AddComponent<Button>();
                Ui("Icon", Ui("Frame", go.transform).transform, typeof(Image));
                Text("Label", go.transform);
                var s = go.AddComponent<MedicationSlot>();
                s.mainMenu = mainMenu;
                s.syringe1mL = syringes[0]; s.syringe3mL = syringes[1]; s.syringe12mL = syringes[2]; s.syringe20mL = syringes[3]; s.salineFlush = syringes[4];
                s.medicationLabel = label;
                FillArt(go);
            });
    }
}
