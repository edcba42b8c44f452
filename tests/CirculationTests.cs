// Circulation, access and trauma tools: each job through the toolbar, the patient and the item windows.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts CardiacArrest from seed 1 unless told otherwise, waits three seconds after
    /// dispatch, and drives the game through Session.Do, reading the result from Physiology:
    /// appliedItems keys, logged events, drugsList and component fields. Select picks a tool
    /// whether or not it is already held, and Iv repeats an IV attempt at one site up to six times,
    /// since the scenario can fail an attempt. Logged matches an event by name and, when given, by
    /// target. Items are later removed by clicking them where they lie and using the Discontinue
    /// button of the window they open.
    /// </summary>
    public class CirculationTests
    {
        /// <summary>
        /// Returns the session and the Physiology found after the three-second wait.
        /// </summary>
        static (Session s, Physiology p) Scenario(int seed = 1, string scenario = "CardiacArrest")
        {
            var s = Play.Start(seed);
            Play.StartScenario(s, scenario);
            s.Do("click Dispatch/Start Button", "wait 3");
            return (s, Object.FindObjectOfType<Physiology>());
        }

        /// <summary>
        /// A null target matches an event of that name with any target.
        /// </summary>
        static bool Logged(Physiology p, string name, string target = null) =>
            p.eventList.Any(e => e.eventName == name && (target == null || e.eventTarget == target));

        /// <summary>Picks the tool up from the toolbar (a second click on a held tool puts it down first).</summary>
        static void Select(Session s, Physiology p, string tool)
        {
            // Depends on selectedObject holding the toolbar name of the held tool; the 0.2-second
            // wait follows the pick.
            if (p.selectedObject == tool) s.Do("click Toolbar/" + tool);
            s.Do("click Toolbar/" + tool, "wait 0.2");
        }

        [Fact]
        public void IvAtFiveSitesAndIoAtFour()
        {
            var (s, p) = Scenario(seed: 5);
            Select(s, p, "iv_cathlon");
            // A click on the head with the catheter makes no attempt, so the catheter stays
            // unused.
            s.Do("click male_head", "wait 0.2");
            Assert.False(p.activeObject.GetComponent<IVCathlon>().used);
            // Each pair is the body part clicked and the appliedItems key expected for it; the
            // neck gives iv_xj.
            var sites = new[] { ("male_foot_left", "iv_foot_left"), ("male_arm_lower_left", "iv_forearm_left"), ("male_arm_lower_right", "iv_forearm_right"),
                ("male_foot_right", "iv_foot_right"), ("male_neck", "iv_xj") };
            foreach (var (part, key) in sites) Iv(s, p, part, key);
            // A failed attempt is logged against the site tried; the scenario decides each attempt.
            Assert.True(Logged(p, "IVFailed", "Left Foot"));
            // With seed 5 at least one attempt fails at the left foot, yet exactly five IV events
            // are logged, so failures go only under IVFailed.
            Assert.Equal(5, p.eventList.Count(e => e.eventName == "IV"));
            Assert.All(sites, x => Assert.True(p.appliedItems.ContainsKey(x.Item2)));
            // The drill is picked again for each site and not retried, so each IO must go in at
            // the first attempt; four IO events are asserted below.
            foreach (var part in new[] { "male_shoulder_left", "male_shoulder_right", "male_leg_lower_left", "male_leg_lower_right" })
            {
                Select(s, p, "io_drill");
                s.Do("click " + part, "wait 0.2");
            }
            Assert.All(new[] { "io_shoulder_left", "io_shoulder_right", "io_leg_left", "io_leg_right" }, k => Assert.True(p.appliedItems.ContainsKey(k)));
            Assert.Equal(4, p.eventList.Count(e => e.eventName == "IO"));

            // The drill put down, each is clicked where it is (seed 5 plays in the alley): the left forearm's lock and the left
            // shoulder's IO come off alone.
            s.Do("click Toolbar/io_drill", "wait 0.2", "click Saline Lock Left Arm", "wait 0.5", "click Buttons/Discontinue", "wait 0.5", "click IO Needle Left Shoulder", "wait 0.5", "click Buttons/Discontinue", "wait 0.5");
            Assert.False(p.appliedItems.ContainsKey("iv_forearm_left") || p.appliedItems.ContainsKey("io_shoulder_left"));
            Assert.Equal(7, p.appliedItems.Keys.Count(k => k.StartsWith("iv_") || k.StartsWith("io_")));
        }

        /// <summary>Starts an IV at the site, trying again after a failed attempt.</summary>
        static void Iv(Session s, Physiology p, string part, string key)
        {
            // Stops as soon as the key exists; after six failed attempts it returns quietly,
            // leaving the caller's assertions to fail.
            for (int i = 0; i < 6 && !p.appliedItems.ContainsKey(key); i++)
            {
                Select(s, p, "iv_cathlon");
                s.Do("click " + part, "wait 0.2");
            }
        }

        [Fact]
        public void BagsDripThroughLockAndIo()
        {
            var (s, p) = Scenario();
            // No site yet: the bag is refused.
            Select(s, p, "iv_saline");
            // Picking a bag before any IV or IO exists only raises a notification.
            Assert.Contains("no available IV or IO sites", s.Do("show Notification"));
            Iv(s, p, "male_arm_lower_left", "iv_forearm_left");
            Select(s, p, "io_drill");
            s.Do("click male_shoulder_left", "wait 0.2");
            Select(s, p, "iv_saline");
            s.Do("click Saline Lock Left Arm", "wait 0.2");
            Select(s, p, "iv_dopamine");
            s.Do("click IO Needle Left Shoulder", "wait 3");
            // Each bag is logged against its site, the saline lock gains a luerlock item, about
            // half a unit of fluid runs in three seconds, and dopamine through the IO is still
            // recorded with route IV.
            Assert.True(Logged(p, "iv_saline", "forearm_left") && Logged(p, "iv_dopamine", "shoulder_left"));
            Assert.True(p.appliedItems.ContainsKey("luerlock_forearm_left"));
            Assert.InRange(p.ivFluid, 0.4f, 0.7f);
            Assert.Contains(p.drugsList, d => d.drugName == "Dopamine" && d.route == "IV");

            s.Do("click Bag Left Arm", "wait 0.5");
            Assert.Contains("Normal Saline", s.Do("show Fluid Infusions"));
            var bag = p.appliedItems["bag_forearm_left"].GetComponent<IVBag_Applied>();
            // A drag of 60 on the drip slider gives 120 drops per minute.
            s.Do("drag Fluid Infusions/Flow Rate/Drip Rate 60 0");
            Assert.Equal(120, bag.gttPerMin);
            // The Flow button stops the bag: volumeRemaining must not change over the next two
            // seconds; a second press starts it again, and both are logged.
            s.Do("click Fluid Infusions/Flow", "wait 2");
            float stopped = bag.volumeRemaining;
            s.Do("wait 2");
            Assert.Equal(stopped, bag.volumeRemaining);
            s.Do("click Fluid Infusions/Flow", "wait 0.5");
            Assert.True(Logged(p, "Stop IV Bag") && Logged(p, "Start IV Bag"));
            // Typing in the label popup and pressing OK stores the text on the bag and shows it in
            // the window.
            s.Do("click Add Label", "wait 0.1", "type MedicationLabel Heparin", "click Label Popup/OK");
            Assert.Equal("Heparin", bag.medLabel);
            Assert.Contains("Heparin", s.Do("show Fluid Infusions"));
            // A removed label stays removed when the window opens again.
            s.Do("click Remove Label", "click Close Item", "wait 0.5", "click Bag Left Arm", "wait 0.5");
            Assert.DoesNotContain("Heparin", s.Do("show Fluid Infusions"));
            // Discontinue removes the forearm bag and its luer lock but leaves the bag on the
            // shoulder IO.
            s.Do("click Fluid Infusions/Discontinue", "wait 0.5");
            Assert.True(Logged(p, "Discontinue IV Bag"));
            Assert.False(p.appliedItems.ContainsKey("bag_forearm_left") || p.appliedItems.ContainsKey("luerlock_forearm_left"));
            Assert.True(p.appliedItems.ContainsKey("bag_shoulder_left"));
        }

        [Fact]
        public void PumpIsProgrammedRunsAndIsRemoved()
        {
            var (s, p) = Scenario();
            Iv(s, p, "male_arm_lower_left", "iv_forearm_left");
            Select(s, p, "iv_pump");
            s.Do("click Saline Lock Left Arm", "wait 0.2");
            Select(s, p, "iv_dopamine");
            // The first click on the pump hangs the dopamine bag, the second opens the pump's
            // window; the pump records the site it was hung on.
            s.Do("click IV Pump(Clone)", "wait 0.2", "click IV Pump(Clone)", "wait 0.5");
            Assert.True(p.appliedItems.ContainsKey("pump") && p.appliedItems.ContainsKey("bag_pump"));
            var pump = p.appliedItems["pump"].GetComponent<IVPump>();
            Assert.Equal("forearm_left", pump.pumpLocation);

            // Dopamine by dose and weight: the weight is required, then 10 mcg/kg/min for 80 kg of 400 mg in 250 mL is 30 mL/hr.
            s.Do("click Presets/dopamine", "click Pump Settings/Apply");
            Assert.Contains("Weight is a required value", s.Do("show Notification"));
            // 10 mcg/kg/min for 80 kg is 800 mcg/min, or 48 mg/hr; 400 mg in 250 mL is 1.6 mg/mL,
            // and 48 / 1.6 is the 30 mL/hr shown.
            s.Do("type Weight 80", "click Pump Settings/Apply");
            Assert.Contains("Rate: <font=\"Montserrat-Regular SDF\">30.00 mL / hr", s.Do("show Current Settings"));
            // At 30 mL/hr, 10.5 seconds infuses 30 × 10.5 / 3600 = 0.0875 mL, inside the asserted
            // 0.08 to 0.09.
            s.Do("click Current Settings/Start", "wait 10.5");
            Assert.True(Logged(p, "PumpStart"));
            Assert.InRange(pump.volumeInfused, 0.08f, 0.09f);
            Assert.Contains(p.drugsList, d => d.drugName == "Dopamine" && d.route == "Pump");
            // One Dose Up takes the rate from 30 to 33 mL/hr.
            s.Do("click Dose Up");
            Assert.Equal(33f, pump.rate, 2);
            // Stop is logged, and Change Settings returns to the presets for the next programme.
            s.Do("click Current Settings/Stop", "click Change Settings");
            Assert.True(Logged(p, "PumpStop"));

            // Fluid by volume and time: rate and duration together are refused, then 250 mL over 30 min is 500 mL/hr.
            s.Do("click Presets/ivfluid", "type Volume 500", "type VTBI 250", "type Duration 30", "type Rate 100", "click Pump Settings/Apply");
            Assert.Contains("cannot both contain values", s.Do("show Notification"));
            // Typing Rate with empty text clears that field, leaving VTBI and Duration to give the
            // rate.
            s.Do("type Rate ", "click Pump Settings/Apply");
            Assert.Contains("500.00 mL / hr", s.Do("show Current Settings"));

            // Discontinue removes the pump and its bag and makes the pump's toolbar button usable
            // again.
            s.Do("click IV Pump/Discontinue", "wait 0.5");
            Assert.True(Logged(p, "Discontinue IV Pump"));
            Assert.False(p.appliedItems.ContainsKey("pump") || p.appliedItems.ContainsKey("bag_pump"));
            Assert.True(p.canvasButtons["iv_pump"].GetComponent<UnityEngine.UI.Button>().interactable);
        }

        [Fact]
        public void TraumaToolsAndPositions()
        {
            // CardiacChestPain starts clothed and sitting, which the tourniquet and the spine
            // board each refuse.
            var (s, p) = Scenario(1, "CardiacChestPain");
            // Clothed, the tourniquet has no site; the shears cut the shirt.
            Select(s, p, "tourniquet");
            Assert.Contains("no available locations", s.Do("show Notification"));
            Select(s, p, "traumashears");
            s.Do("click male_shirt", "wait 0.2");
            // Cutting the shirt sets intShirt to -1 and logs the shears against the shirt.
            Assert.Equal(-1, p.intShirt);
            Assert.True(Logged(p, "Trauma Shears", "Shirt"));
            Select(s, p, "tourniquet");
            s.Do("click male_arm_upper_left", "wait 2");
            Assert.True(Logged(p, "CAT", "Left Upper Arm"));
            // Two seconds after the tourniquet on the left upper arm, the left wrist pulse is gone
            // and the right one remains.
            Assert.False(p.pulsePresent_WristLeft);
            Assert.True(p.pulsePresent_WristRight);

            // The cuff is offered only on the arm without a tourniquet.
            Select(s, p, "bpcuff");
            // The left arm is not highlighted, and a click on it applies no cuff; the right arm
            // takes it.
            Assert.False(p.highlightedParts.ContainsKey("male_arm_upper_left"));
            s.Do("click male_arm_upper_left", "wait 0.2");
            Assert.False(p.appliedItems.ContainsKey("bpcuff_left"));
            s.Do("click male_arm_upper_right", "wait 0.2");
            Assert.True(p.appliedItems.ContainsKey("bpcuff_right") && Logged(p, "BP Cuff", "Right Upper Arm"));

            // Sitting, the board is refused; supine, it goes on with the collar and the binder.
            Select(s, p, "spineboard");
            Assert.Contains("supine", s.Do("show Notification"));
            s.Do("click Toolbar/supine", "wait 3");
            Select(s, p, "cervical_collar");
            s.Do("click male_neck", "wait 0.2");
            Select(s, p, "pelvicbinder");
            s.Do("click male_leg_upper_right", "wait 0.2");
            Select(s, p, "spineboard");
            s.Do("click male_chest", "wait 0.2");
            Assert.True(Logged(p, "cervical_collar") && Logged(p, "pelvicbinder", "male_leg_upper_right") && Logged(p, "spineboard"));
            // After collar, binder and board, the board carries three child objects, and its
            // button leaves the toolbar list.
            Assert.Equal(3, p.appliedItems["spineboard"].transform.childCount);
            Assert.DoesNotContain("Toolbar/spineboard", s.Do("list Toolbar"));   // one board
            Select(s, p, "bandage");
            // Picking the bandage makes the active object carry a Bandage component.
            Assert.NotNull(p.activeObject.GetComponent<Bandage>());
            // The bandage is put down by its toolbar button before rolling, so nothing is selected
            // and rolled becomes 1.
            s.Do("click Toolbar/bandage", "click Toolbar/rollpatient", "wait 0.5");
            Assert.Null(p.selectedObject);
            Assert.Equal(1, p.rolled);
            // After rolling back and sitting up, rolled is 0 and position is sitting, which is
            // logged.
            s.Do("click Toolbar/rollpatient", "click Toolbar/sitting", "wait 3");
            Assert.Equal(0, p.rolled);
            Assert.Equal("sitting", p.position);
            Assert.True(Logged(p, "Sitting"));
        }

        [Fact]
        public void GenericWindowDiscontinuesAppliedItems()
        {
            var (s, p) = Scenario();
            Select(s, p, "cervical_collar");
            s.Do("click male_neck", "wait 0.2");
            // An applied collar disables its toolbar button until the generic window discontinues
            // it.
            Assert.False(p.canvasButtons["cervical_collar"].GetComponent<UnityEngine.UI.Button>().interactable);
            s.Do("click Cervical Collar Applied(Clone)", "wait 0.5");
            Assert.Contains("Remove Cervical Collar", s.Do("show Cervical Collar"));
            s.Do("click Cervical Collar/Buttons/Discontinue", "wait 0.5");
            Assert.False(p.appliedItems.ContainsKey("cervical_collar"));
            Assert.True(Logged(p, "Discontinue Cervical Collar"));
            Assert.True(p.canvasButtons["cervical_collar"].GetComponent<UnityEngine.UI.Button>().interactable);

            // Removing a saline lock takes its bag and line with it.
            Iv(s, p, "male_arm_lower_right", "iv_forearm_right");
            Select(s, p, "iv_ringers");
            // The first click hangs Ringer's on the lock, the second opens the IV Site window.
            s.Do("click Saline Lock Right Arm", "wait 0.2", "click Saline Lock Right Arm", "wait 0.5");
            Assert.Contains("Discontinue IV", s.Do("show IV Site"));
            s.Do("click IV Site/Buttons/Discontinue", "wait 0.5");
            // Discontinue there removes every key ending in forearm_right and logs both the bag
            // and the lock removal.
            Assert.Empty(p.appliedItems.Keys.Where(k => k.EndsWith("forearm_right")));
            Assert.True(Logged(p, "Discontinue IV Bag") && Logged(p, "Discontinue Right forearm saline lock"));
        }

        [Fact]
        public void CprRunsPausesSwitchesAndStops()
        {
            var (s, p) = Scenario();
            // Sitting, CPR is refused; supine again, it starts on the chest.
            s.Do("click Toolbar/sitting", "wait 3", "click Toolbar/cpr_continuous", "wait 0.2");
            Assert.Contains("supine", s.Do("show Notification"));
            // After the refusal no tool is held.
            Assert.Null(p.activeObject);
            // Three seconds of continuous CPR give 4 to 7 compressions, and the 30:2 button is
            // disabled while it runs.
            s.Do("click Toolbar/supine", "wait 3", "click Toolbar/cpr_continuous", "wait 0.2", "click male_chest", "wait 3");
            Assert.True(Logged(p, "cpr_continuous"));
            var hands = p.appliedItems["cpr_continuous"].GetComponent<CPRHands>();
            Assert.True(hands.cprOngoing);
            Assert.InRange(p.compressionCount, 4, 7);
            Assert.False(p.canvasButtons["cpr_thirtytotwo"].GetComponent<UnityEngine.UI.Button>().interactable);

            // Stand clear from the monitor holds the compressions and hides the hands until the second press.
            s.Do("click Patient Model/Lifepak Monitor", "wait 0.5", "click Patient Monitor/Stand Clear", "wait 1");
            Assert.True(hands.cprPause && !hands.gameObject.activeSelf);
            s.Do("click Patient Monitor/Stand Clear", "click Close Item", "wait 0.5");
            Assert.True(Logged(p, "StandClear") && !hands.cprPause && hands.gameObject.activeSelf);

            // A femoral pulse check during compressions is logged once, not on every step.
            s.Do("click Toolbar/pulse", "click male_leg_upper_left", "wait 1", "click Toolbar/pulse");
            Assert.Single(p.eventList, e => e.message == "Pulse Check Left Femoral: CPR in progress");

            // Paused from the CPR window, the count must not move over two seconds.
            s.Do("click CPR Hands Applied(Clone)", "wait 0.5", "click CPR/Pause", "wait 1");
            int paused = p.compressionCount;
            s.Do("wait 2");
            Assert.Equal(paused, p.compressionCount);
            // Resumed, paused again, then switched: the switch restarts compressions, so the next press pauses them.
            s.Do("click CPR/Pause", "wait 0.5", "click CPR/Pause", "wait 0.5", "click CPR/Switch Mode", "wait 1");
            Assert.True(Logged(p, "CPR Pause") && Logged(p, "CPR Resume") && Logged(p, "change_cpr_thirtytotwo"));
            // After the switch the button offers continuous CPR again, and the 30:2 hands are
            // applied.
            Assert.Equal("Switch to Continuous CPR", s.Do("show CPR/Switch Mode").Trim());
            Assert.True(p.appliedItems.ContainsKey("cpr_thirtytotwo"));
            s.Do("click CPR/Pause", "wait 1");
            // Only the first "CPR " event from this press is checked: it must be a pause, since
            // the switch had restarted compressions.
            Assert.Equal("CPR Pause", p.eventList.Last(e => e.eventName.StartsWith("CPR ")).eventName);
            paused = p.compressionCount;
            s.Do("wait 2");
            Assert.Equal(paused, p.compressionCount);

            // Discontinue is logged under the 30:2 name, removes the hands, freezes the count and
            // re-enables the continuous CPR button.
            s.Do("click CPR/Discontinue", "wait 1");
            Assert.True(Logged(p, "Discontinue 30:2 CPR"));
            Assert.False(p.appliedItems.ContainsKey("cpr_thirtytotwo"));
            int stopped = p.compressionCount;
            s.Do("wait 2");
            Assert.Equal(stopped, p.compressionCount);
            Assert.True(p.canvasButtons["cpr_continuous"].GetComponent<UnityEngine.UI.Button>().interactable);
        }
    }
}
