// Medications: oral and sublingual drugs at the mouth, drawing up on the medication bench, and giving
// prepared and prefilled syringes at a site, with Physiology absorbing what was given.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MedicationTests
    {
        static (Host.Session, Physiology) Scenario(string name)
        {
            // A fresh run's 1920x1080 window: the bench gestures below are measured in its pixels.
            var s = Play.Start(seed: 3);
            Play.StartScenario(s, name);
            s.Do("click Dispatch/Start Button", "wait 2");
            return (s, Object.FindObjectOfType<Physiology>());
        }

        static Drug Given(Physiology p, string drug, string route) => p.drugsList.FirstOrDefault(d => d.drugName == drug && d.route == route);

        [Fact]
        public void OralDrugsAreTakenByMouthAndAbsorbed()
        {
            var (s, p) = Scenario("CardiacChestPain");
            Assert.Equal("Alert", p.LOC);
            foreach (var tool in new[] { "ASA", "lorazepam", "dextabs", "activatedcharcoal", "nitrospray" })
                s.Do("click Toolbar/" + tool, "wait 0.2", "click Mouth", "wait 0.2");
            foreach (var (drug, ev) in new[] { ("ASA", "ASA"), ("Lorazepam", "Lorazepam"), ("Dextrose", "Dextrose"), ("Activated Charcoal", "Activated Charcoal"), ("NitroSpray", "Nitroglycerin Spray") })
            {
                Assert.NotNull(Given(p, drug, "Oral"));
                Assert.Contains(p.eventList, e => e.eventName == ev);
            }
            s.Do("wait 6");
            Assert.True(Given(p, "Dextrose", "Oral").currentDose > 0);
            Assert.True(Given(p, "Lorazepam", "Oral").currentDose > 0);
        }

        [Fact]
        public void DextroseTabletsAreRefusedWhenUnresponsive()
        {
            var (s, p) = Scenario("CardiacArrest");
            Assert.NotEqual("Alert", p.LOC);
            s.Do("click Toolbar/dextabs", "wait 0.2", "click Mouth", "wait 0.5");
            Assert.Contains("not responsive", s.Do("show Notification"));
            Assert.Null(Given(p, "Dextrose", "Oral"));
        }

        [Fact]
        public void DrawnUpSyringeIsSavedAndGivenThenPrefilledOnes()
        {
            var (s, p) = Scenario("CardiacChestPain");
            // The bench: a 3 mL syringe and a morphine vial; pop the lid, needle into the vial, draw, pull out.
            s.Do("click Toolbar/medicationmanager", "wait 0.5", "click 3mL", "click Add Syringe", "click morphine", "click Add Medication", "wait 0.2");
            s.Do("click Lid", "drag Barrel 0 300", "wait 0.5", "drag Plunger 0 -80", "wait 1", "drag Barrel 0 -200", "wait 0.5");
            var bench = Object.FindObjectOfType<MedAdminSyringe>();
            Assert.Equal(1f, bench.fluidVolume, 2);
            Assert.Equal(10f, bench.medicationContents["Morphine"], 2);
            // An empty label is refused; then a label, and the syringe dropped on the prepared area.
            s.Do("click Add Label", "wait 0.1", "click Label Popup/OK");
            Assert.Contains("Add Label", s.Do("list Medication Administration"));
            s.Do("click Add Label", "wait 0.1", "type LabelField Morphine 10 mg", "click Label Popup/OK", "drag Barrel -740 0", "wait 0.5");
            Assert.Contains("Morphine 10 mg", s.Do("show Prepared Medications"));
            s.Do("click Close Item", "wait 0.5");

            // Given IM at the left shoulder: the push gives the drug, the close logs it and empties the slot.
            s.Do("click Prepared Slot(Clone)", "wait 0.2", "click male_shoulder_left", "wait 0.5", "drag Plunger 400 0", "wait 0.5", "click Close Item", "wait 0.5");
            Assert.True(Given(p, "Morphine", "IM").totalDose > 9.9f);
            Assert.Contains(p.eventList, e => e.eventName == "IMMorphine");
            var slot = Object.FindObjectsOfType<MedicationSlot>().Single(m => m.mainMenu);
            Assert.Equal(0f, slot.fluidVolume, 2);

            // Prefilled adenosine through a saline lock, then glucagon IM: the prepared slot is left alone.
            s.Do("click Toolbar/iv_cathlon", "click male_arm_lower_left", "wait 0.5");
            var lockPath = Host.Session.PathOf(p.appliedItems["iv_forearm_left"]);
            s.Do("click Toolbar/adenosine6mg", "wait 0.2", "click " + lockPath, "wait 0.5");
            Assert.True(p.selectionLocked);
            s.Do("drag Plunger 600 0", "wait 0.5", "click Close Item", "wait 0.5");
            Assert.Contains(p.eventList, e => e.eventName == "IVAdenosine" && e.eventDose > 5.9f);
            s.Do("click Toolbar/glucagon", "wait 0.2", "click male_leg_upper_left", "wait 0.5", "drag Plunger 600 0", "wait 0.5", "click Medication/Discontinue", "wait 6");
            Assert.Contains(p.eventList, e => e.eventName == "IMGlucagon");
            Assert.True(Given(p, "Glucagon", "IM").currentDose > 0);
            Assert.False(slot == null);
        }

        [Fact]
        public void SyringesGoThroughIoLuerLockAndIntoABag()
        {
            var (s, p) = Scenario("CardiacChestPain");
            s.Do("click Toolbar/io_drill", "wait 0.2", "click male_shoulder_left", "wait 0.2", "click Toolbar/iv_cathlon", "click male_arm_lower_left", "wait 0.5");
            s.Do("click Toolbar/iv_saline", "wait 0.2", "click Saline Lock Left Arm", "wait 0.5");
            var bag = p.appliedItems["bag_forearm_left"].GetComponent<IVBag_Applied>();

            // Prefilled calcium chloride into the IO needle: pulling back draws nothing in, the push gives it.
            s.Do("click Toolbar/calciumchloride", "wait 0.2", "click IO Needle Left Shoulder", "wait 0.5", "drag Plunger -300 0", "wait 1");
            Assert.Equal(10f, Object.FindObjectOfType<SyringeApplied>().fluidVolume, 2);
            Assert.Null(Given(p, "Calcium Chloride", "IV"));
            float fluid = p.ivFluid;
            s.Do("drag Plunger 800 0", "wait 0.5", "click Close Item", "wait 0.5");
            Assert.Contains(p.eventList, e => e.eventName == "IVCalcium Chloride" && e.eventDose > 999);
            Assert.NotNull(Given(p, "Calcium Chloride", "IV"));
            Assert.InRange(p.ivFluid, fluid + 10, fluid + 10.3f);

            // Prefilled adenosine at the saline lock under the bag goes through the bag's luer lock (pushed by a vertical drag).
            s.Do("click Toolbar/adenosine6mg", "wait 0.2", "click Saline Lock Left Arm", "wait 0.5", "drag Plunger 0 -600", "wait 0.5", "click Close Item", "wait 0.5");
            Assert.Contains(p.eventList, e => e.eventName == "IVAdenosine" && e.eventDose > 5.9f);
            Assert.InRange(p.ivFluid, fluid + 12, fluid + 12.5f);

            // A prepared morphine syringe pushed into the bag: the bag holds it and drips it in.
            s.Do("click Toolbar/medicationmanager", "wait 0.5", "click 3mL", "click Add Syringe", "click morphine", "click Add Medication", "wait 0.2");
            s.Do("click Lid", "drag Barrel 0 300", "wait 0.5", "drag Plunger 0 -80", "wait 1", "drag Barrel 0 -200", "wait 0.5", "drag Plunger 0 -40", "wait 1");   // and some air
            s.Do("click Add Label", "wait 0.1", "type LabelField Morphine 10 mg", "click Label Popup/OK", "drag Barrel -740 0", "wait 0.5", "click Close Item", "wait 0.5");
            float volume = bag.volumeRemaining;
            s.Do("click Prepared Slot(Clone)", "wait 0.2", "click Bag Left Arm", "wait 0.5", "drag Plunger 0 600", "wait 0.5", "click Close Item", "wait 0.5");
            Assert.Contains(p.eventList, e => e.eventName == "BagMorphine" && e.eventDose > 9.9f);
            Assert.InRange(bag.medicationContents["Morphine"], 9.8f, 10);
            Assert.InRange(bag.volumeRemaining - volume, 0.8f, 1.05f);   // the 1 mL after the air goes into the bag, less what dripped meanwhile
            Assert.Equal(0f, Object.FindObjectsOfType<MedicationSlot>().Single(m => m.mainMenu).fluidVolume, 2);
            s.Do("wait 3");
            Assert.True(Given(p, "Morphine", "IV").totalDose > 0);

            // A prepared naloxone syringe into the bag: pulling back draws the bag's morphine in, and the push gives both.
            s.Do("click Toolbar/medicationmanager", "wait 0.5", "click Remove Medication", "click 3mL", "click Add Syringe", "click naloxone", "click Add Medication", "wait 0.2");
            s.Do("click Lid", "drag Barrel 0 300", "wait 0.5", "drag Plunger 0 -80", "wait 1", "drag Barrel 0 -200", "wait 0.5");
            s.Do("click Add Label", "wait 0.1", "type LabelField Naloxone", "click Label Popup/OK", "drag Barrel -740 0", "wait 0.5", "click Close Item", "wait 0.5");
            var naloxone = Object.FindObjectsOfType<MedicationSlot>().First(m => m.mainMenu && m.fluidVolume > 0.001f);
            float morphine = bag.medicationContents["Morphine"];
            s.Do("click " + Host.Session.PathOf(naloxone.gameObject), "wait 0.2", "click Bag Left Arm", "wait 0.5", "drag Plunger 0 -20", "wait 0.5");
            var syringe = Object.FindObjectOfType<SyringeApplied>();
            Assert.True(syringe.medicationContents["Morphine"] > 0);
            s.Do("drag Plunger 0 600", "wait 0.5");
            Assert.Equal(0f, syringe.fluidVolume, 2);
            s.Do("click Close Item", "wait 0.5");
            Assert.True(bag.medicationContents["Naloxone"] > 0.39f);
            Assert.InRange(bag.medicationContents["Morphine"], morphine - 0.1f, morphine);
        }
    }
}
