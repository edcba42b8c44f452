// The patient monitor: view it, attach and remove its sensors, NIBP, printouts, defibrillation,
// synchronized cardioversion and pacing, each from the start through the monitor's own buttons and dial.
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives each scenario through the game's own clicks and drags, then checks the monitor
    /// component and the physiology event log for the result. Begin starts a seeded run, opens the
    /// scenario and presses the dispatch Start button, then caches the Physiology object and its
    /// monitor. Every test must call it first, and a second call replaces all three fields. Apply
    /// picks a tool and clicks a body part, and OpenMonitor opens the monitor view. B turns a
    /// control name into the path of that button by its place in Controls, and Count tallies logged
    /// events by name.
    /// </summary>
    public class MonitorTests
    {
        // Every part of the monitor is renamed "Lifepak Monitor", so its parts are reached by their place.
        const string Mon = "Patient Model/Lifepak Monitor/", Screen = Mon + "Lifepak Monitor[7]";
        /// <summary>
        /// Order matters: each name's index is the child position of its button under the control
        /// panel, so inserting or reordering a name sends every later name to a different button.
        /// </summary>
        static readonly string[] Controls = { "home", "nibp", "print", "12lead", "energyup", "energydown", "charge", "sync", "pacer", "rate", "current", "dial", "shock", "pause" };
        /// <summary>
        /// Looks the name up in Controls and builds the child path; for example "nibp" is at index
        /// 1, giving Mon + "Lifepak Monitor[8]/Lifepak Monitor[1]". A name missing from the list
        /// gives index -1 and a path ending in [-1].
        /// </summary>
        static string B(string c) => Mon + "Lifepak Monitor[8]/Lifepak Monitor[" + Array.IndexOf(Controls, c) + "]";

        /// <summary>
        /// All three are set only by Begin and are null before it runs, so Apply, OpenMonitor and
        /// Count fail if a test skips Begin.
        /// </summary>
        Session s;
        Physiology phys;
        LifePakApplied lp;

        void Begin(string scenario, int seed)
        {
            s = Play.Start(seed: seed);
            Play.StartScenario(s, scenario);
            // The scene waits at the dispatch screen until Start is pressed; the one-second wait
            // lets play begin before the Physiology object is looked up.
            s.Do("click Dispatch/Start Button", "wait 1");
            // Looked up once the scenario scene is running; the tests then read vitals, events and
            // patient data from it directly.
            phys = UnityEngine.Object.FindObjectOfType<Physiology>();
            lp = phys.lifepakObject;
        }

        /// <summary>
        /// Selects the tool and then clicks the body part; the pauses let each click take effect
        /// before the next click or an assertion.
        /// </summary>
        void Apply(string tool, string part) => s.Do("click " + tool, "wait 0.2", "click " + part, "wait 0.3");
        void OpenMonitor() => s.Do("click Patient Model/Lifepak Monitor", "wait 0.5");
        /// <summary>
        /// Counts every logged event with exactly this name, and gives 0 when none has been logged.
        /// </summary>
        int Count(string eventName) => phys.eventList.Count(e => e.eventName == eventName);

        /// <summary>Turns the speed dial one detent (clockwise moves on) by dragging its grip, the same in every scene.</summary>
        void Turn(bool clockwise) => s.Do("drag " + B("dial") + "/Lifepak Monitor " + (clockwise ? "-130 -20" : "70 110"));

        [Fact]
        public void MonitorViewShowsThePatientsVitals()
        {
            Begin("CardiacChestPain", 1);
            OpenMonitor();
            Assert.Equal("Patient Monitor", s.Do("show Dropdown/Title").Trim());
            Assert.Equal("---", lp.hrText.text);
            // The monitor view is closed before tools are applied to the patient, then reopened to
            // read the values.
            s.Do("click Close Item", "wait 0.2");
            Apply("3lead", "male_chest");
            Apply("pulse_oximeter", "male_hand_left");
            Apply("capnography", "male_nose");
            OpenMonitor();
            // Twelve seconds gives every reading time to appear before the values are compared.
            s.Do("wait 12");
            // The shown rate may trail the model, so five beats either way is allowed; a model
            // rate of 88 accepts 83 to 93.
            Assert.InRange(int.Parse(lp.hrText.text), phys.heartRate - 5, phys.heartRate + 5);
            Assert.Equal(Mathf.RoundToInt(phys.spo2).ToString(), lp.spo2Text.text);
            // Also checks that the value reaches the rendered screen text, not just the text
            // field.
            Assert.Contains(lp.spo2Text.text, s.Do("show " + Screen));
            Assert.Equal(phys.actualRespRate.ToString(), lp.rrText.text);
            Assert.InRange(int.Parse(lp.etco2Text.text), 20, 60);
        }

        [Fact]
        public void SensorsShowWhenAttachedAndGoWhenRemoved()
        {
            Begin("CardiacChestPain", 1);
            Apply("12lead", "male_chest");   // the shirt is still on: nothing is placed
            Assert.False(lp.twelveLeadAttached);
            Apply("traumashears", "male_shirt");
            Apply("12lead", "male_chest");
            Apply("defibpads", "male_chest");
            Apply("pulse_oximeter", "male_hand_right");
            Apply("bpcuff", "male_arm_upper_left");
            // The wait gives the cable attachments and the readings time to update before they are
            // checked.
            s.Do("wait 4");
            // The cable's end is held at the sensor on the right hand too.
            var sensor = phys.appliedItems["pulse_oximeter"].transform;
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<Obi.ObiParticleAttachment>(), a => a.target == sensor && a.particleGroup.name == "End");
            Assert.True(lp.twelveLeadAttached && lp.defibPadsAttached);
            // Placing the 12-lead also records a 3leadchest item, and the cuff on the left upper
            // arm is keyed bpcuff_left.
            Assert.True(phys.appliedItems.ContainsKey("3leadchest") && phys.appliedItems.ContainsKey("bpcuff_left"));
            Assert.NotEqual("---", lp.hrText.text);
            Assert.NotEqual("---", lp.spo2Text.text);

            // A sensor is removed by clicking it and choosing Discontinue; its reading then goes
            // back to "---".
            s.Do("click Pulse Oximeter Applied(Clone)", "wait 0.2", "click Buttons/Discontinue", "wait 0.2");
            Assert.Equal("---", lp.spo2Text.text);
            s.Do("click Defib Pad[0]", "wait 0.2", "click Buttons/Discontinue", "wait 0.2");
            Assert.False(lp.defibPadsAttached);
            // The longer wait after removing the 12-lead gives the heart rate time to return to
            // "---".
            s.Do("click LA", "wait 0.2", "click Buttons/Discontinue", "wait 6");
            Assert.False(lp.twelveLeadAttached);
            Assert.Equal("---", lp.hrText.text);
        }

        [Fact]
        public void NibpTakesAPressureNowAndOnAnInterval()
        {
            Begin("CardiacChestPain", 1);
            OpenMonitor();
            s.Do("click " + B("nibp"));   // no cuff yet
            Assert.Equal("CONNECT NIBP CUFF", lp.messageText.text);
            // Waiting longer than one measurement takes shows that no reading is logged without a
            // cuff.
            s.Do("wait 21");
            Assert.Equal(0, Count("Obtain BP"));
            s.Do("click Close Item");
            Apply("bpcuff", "male_arm_upper_right");
            OpenMonitor();
            s.Do("click " + B("nibp"), "wait 21");
            var bp = phys.eventList.Single(e => e.eventName == "Obtain BP");
            Assert.Contains(lp.nibpText.text, bp.message);
            Assert.Equal(phys.bpSystolic + "/" + phys.bpDiastolic, lp.nibpText.text);

            Turn(clockwise: false);   // from the ECG box back round to NIBP
            Assert.Equal(4, lp.knobValue);
            // Opens the dial menu, chooses interval option 3 and then starts NIBP.
            s.Do("click " + B("dial"), "click interval", "click interval_3", "click nibpstart");
            Assert.Equal(3, lp.bpInterval);
            s.Do("wait 21");
            // Within these 21 seconds the interval start has taken another reading, so the count
            // goes from one to two.
            Assert.Equal(2, Count("Obtain BP"));
            Assert.StartsWith("NEXT 2:", lp.nibpInfoText.text);   // the next one in three minutes
            Assert.Contains(lp.nibpInfoText.text, s.Do("show " + Screen));
        }

        [Fact]
        public void PrintsARhythmStripAndA12Lead()
        {
            Begin("CardiacChestPain", 1);
            Apply("3lead", "male_chest");
            OpenMonitor();
            // Printing with the 3-lead attached makes a rhythm strip and logs it as Obtain 3 Lead.
            s.Do("click " + B("print"), "wait 4");
            Assert.Equal(1, Count("Obtain 3 Lead"));
            Assert.StartsWith("Rhythm Strip", s.Do("show Printouts").Trim());
            Assert.NotEmpty(lp.printout.lineList);
            // No oximeter and no capnography: the strip says so.
            s.Do("click Printouts/ECG Slot(Clone)", "wait 0.2");
            Assert.Contains("\nSpO2 Check Sensor\nCO2FilterLineOff\n", s.Do("show 12 Lead Popup"));
            s.Do("click 12 Lead Popup/Close", "wait 0.2");
            s.Do("click ECG Paper");   // torn off
            Assert.Empty(lp.printout.lineList);
            s.Do("click " + B("12lead"));   // no 12-lead cable yet
            Assert.Equal("CONNECT 12-LEAD CABLE", lp.messageText.text);
            // With the cable missing, no 12-lead mode is entered, so the later dial turns only
            // have an effect once the cable is on.
            Assert.Null(lp.mode);

            s.Do("click Close Item");
            Apply("traumashears", "male_shirt");
            Apply("12lead", "male_chest");
            OpenMonitor();
            s.Do("click " + B("12lead"));
            // With the cable on, the 12-lead button opens the age prompt; a dial turn changes the
            // shown value and a dial press confirms it, which moves on to the sex prompt.
            Assert.Equal("age", lp.mode);
            Turn(clockwise: true);
            Assert.Equal("AGE: 41", lp.messageText.text);
            s.Do("click " + B("dial"));
            Turn(clockwise: true);
            Assert.Equal("SEX: FEMALE", lp.messageText.text);
            // Confirming the sex starts the acquisition; fourteen seconds gives it time to log its
            // event.
            s.Do("click " + B("dial"), "wait 14");
            Assert.Equal(1, Count("Obtain 12 Lead"));
            s.Do("click Printouts/ECG Slot(Clone)[1]", "wait 0.2");
            string popup = s.Do("show 12 Lead Popup");
            // The popup must carry the scenario's own interpretation text and the age entered
            // above.
            Assert.Contains(((IScenario)phys.GetComponent(typeof(IScenario))).GetECGData("Interpretation1"), popup);
            Assert.Contains("41", popup);
        }

        [Fact]
        public void DefibrillatesAtTheSelectedEnergy()
        {
            Begin("CardiacArrest", 3);   // in the alley
            Apply("traumashears", "male_shirt");
            Apply("defibpads", "male_chest");
            Apply("bpcuff", "male_arm_upper_left");
            // Clicking the placed cuff opens its menu, which must offer to remove it.
            s.Do("click Blood Pressure Cuff Left", "wait 0.5");
            Assert.Contains("Remove BP Cuff", s.Do("show Blood Pressure Cuff"));
            s.Do("click Close Item", "wait 0.2");
            OpenMonitor();
            Turn(clockwise: false);   // from the ECG box round to NIBP
            Assert.Equal(4, lp.knobValue);
            s.Do("click " + B("shock"));   // not charged
            Assert.Equal("PRESS CHARGE", lp.messageText.text);
            // One step down, charge, then shock; then two steps up, charge, then shock again. The
            // expected doses 175 and 225 mean each step is 25 joules and the starting level is
            // 200. The waits cover the charging time.
            s.Do("click " + B("energydown"), "click " + B("charge"), "wait 5", "click " + B("shock"), "wait 1");
            s.Do("click " + B("energyup"), "click " + B("energyup"), "click " + B("charge"), "wait 6", "click " + B("shock"), "wait 1");
            Assert.Equal(new[] { 175f, 225f }, phys.eventList.Where(e => e.eventName == "Defibrillate").Select(e => e.eventDose));
        }

        [Fact]
        public void CardiovertsInSyncThenLeavesSync()
        {
            Begin("CardiacTachycardia", 1);
            Apply("traumashears", "male_shirt");
            Apply("defibpads", "male_chest");
            OpenMonitor();
            // Turns sync on; the wait lets the mode settle before the uncharged shock is tried.
            s.Do("click " + B("sync"), "wait 2");
            Assert.True(lp.sync);
            s.Do("drag " + B("shock") + " 0 0");   // not charged
            Assert.Equal(0, Count("Cardioversion"));
            // Sync is switched back on at the top of each pass because a delivered cardioversion
            // turns it off, as the assertion below checks.
            foreach (int joules in new[] { 150, 100 })
            {
                if (!lp.sync) s.Do("click " + B("sync"));
                while (lp.energyLevel > joules) s.Do("click " + B("energydown"));
                s.Do("click " + B("charge"), "wait 4");
                // Held until the shock goes on a sensed QRS.
                for (int i = 0; i < 10 && lp.sync; i++) s.Do("drag " + B("shock") + " 0 0");
                Assert.False(lp.sync);
                Assert.Equal(joules, phys.eventList.Last(e => e.eventName == "Cardioversion").eventDose);
            }
            Assert.Equal(2, Count("Cardioversion"));
        }

        [Fact]
        public void PacesToCaptureAndStops()
        {
            Begin("CardiacBradycardia", 1);
            Apply("traumashears", "male_shirt");
            Apply("defibpads", "male_chest");
            OpenMonitor();
            s.Do("click " + B("rate"));   // not pacing: no change
            Assert.Equal(60, lp.pacingRate);
            // The rate button only acts once the pacer is on, and one press raises the rate from
            // 60 to 70.
            s.Do("click " + B("pacer"), "click " + B("rate"));
            Assert.Equal(1, Count("PacingStarted"));
            Assert.Equal(70, lp.pacingRate);
            while (lp.pacingCurrent < phys.pacingThreshold) s.Do("click " + B("current"));
            s.Do("wait 6");
            // The window around the paced rate of 70 allows for the calculated rate trailing the
            // paced rate.
            Assert.InRange(lp.calculatedHR, 60, 80);
            Assert.Contains(phys.eventList, e => e.eventName == "ElectricalCapture");
            s.Do("drag " + B("pause") + " 0 0");
            Assert.False(lp.pacingPause);
            // A second pacer press stops pacing, and after six seconds the rate has fallen back
            // below 60.
            s.Do("click " + B("pacer"), "wait 6");
            Assert.Equal(1, Count("PacingStopped"));
            Assert.True(lp.calculatedHR < 60);

            // A patient with chest pain of his own gets his pressure back when pacing stops.
            Begin("CardiacBradycardia", 8);
            // The starting systolic value is read before any treatment, so it can be compared
            // after capture and again after stopping.
            float sbp = phys.patientData["bpSystolic"];
            Apply("traumashears", "male_shirt");
            Apply("defibpads", "male_chest");
            OpenMonitor();
            s.Do("click " + B("pacer"), "click " + B("rate"));
            while (lp.pacingCurrent < phys.pacingThreshold) s.Do("click " + B("current"));
            s.Do("wait 6");
            // Capture adds 30 to the systolic value and stopping restores the saved value; for
            // example, 80 becomes 110 and then 80 again.
            Assert.Equal(sbp + 30, phys.patientData["bpSystolic"]);
            s.Do("click " + B("pacer"), "wait 6");
            Assert.Equal(sbp, phys.patientData["bpSystolic"]);
        }
    }
}
