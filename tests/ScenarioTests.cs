// The ten scenarios: each started from the main menu, treated as its code rewards and once with a mistake its
// grading catches, ended, and its results read on the end screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    /// <summary>
    /// Each test drives the game through a Session by text commands such as "click", "wait",
    /// "drag", "type", "key" and "show", then reads the live Physiology component directly. Begin
    /// replaces both s and Phys, so a test may run several scenarios in turn and always reads the
    /// latest one.
    /// </summary>
    public class ScenarioTests
    {
        /// <summary>
        /// Receives the lines End writes, one per results row, so a failing colour assertion can be
        /// compared with the whole end screen in the test output.
        /// </summary>
        readonly ITestOutputHelper o;
        public ScenarioTests(ITestOutputHelper o) { this.o = o; }
        /// <summary>
        /// Path prefix of the monitor inside the patient model; B appends the button container and
        /// a child index to it.
        /// </summary>
        const string Mon = "Patient Model/Lifepak Monitor/";
        /// <summary>
        /// Each name's position is the child index of that monitor button, so the order must not
        /// change: "charge" sits at index 6, "sync" at 7 and "shock" at 12.
        /// </summary>
        static readonly string[] Controls = { "home", "nibp", "print", "12lead", "energyup", "energydown", "charge", "sync", "pacer", "rate", "current", "dial", "shock", "pause" };
        /// <summary>
        /// Example: B("sync") finds index 7 and yields "Patient Model/Lifepak Monitor/Lifepak
        /// Monitor[8]/Lifepak Monitor[7]". A name missing from Controls gives index -1 and a "[-1]"
        /// path. Only the path is returned, so callers prefix "click " or "drag " themselves.
        /// </summary>
        static string B(string c) => Mon + "Lifepak Monitor[8]/Lifepak Monitor[" + Array.IndexOf(Controls, c) + "]";

        Session s;
        Physiology Phys;
        /// <summary>
        /// Reads a field of the component implementing IScenario by reflection, public or not, so
        /// tests can check flags such as scenarioStable or scenarioType. A misspelt name makes
        /// GetField return null and the call throw NullReferenceException. The value comes back
        /// boxed, which is why callers cast it or compare it as an object.
        /// </summary>
        object F(string name)
        {
            var sc = Phys.GetComponent(typeof(IScenario));
            return sc.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(sc);
        }
        /// <summary>
        /// True once any logged event has exactly this name; the bounded loops below poll it so
        /// they stop as soon as the event appears.
        /// </summary>
        bool Logged(string name) => Phys.eventList.Any(e => e.eventName == name);

        /// <summary>From the main menu to the running scenario; settings first if any scope is to be turned off.</summary>
        void Begin(string scenario, int seed, params string[] scopeOff)
        {
            // The seed picks the patient variant, which is why tests assert scenarioType or the
            // opening rhythm right after Begin and use different seeds to reach different
            // behaviour of one scenario.
            s = Play.Start(seed);
            if (scopeOff.Length > 0)
            {
                // Settings are reached from the main menu only when some scope key is listed;
                // without one the scenario is chosen straight away.
                s.Do("click Settings", "wait 5", "click Scope of Practice", "wait 2");
                // Each listed key's Toggle is clicked exactly once, so a key listed twice would be
                // flipped back.
                foreach (var k in scopeOff) s.Do("click " + k + "/Toggle");
                // The windows are closed in reverse order of opening, so the scenario is chosen
                // from the main menu again.
                s.Do("click Scope Window/Back", "wait 2", "click Settings Window/Back", "wait 5");
            }
            Play.StartScenario(s, scenario);
            s.Do("click Dispatch/Start Button", "wait 1");
            // Physiology is found only after the dispatch screen's Start has been pressed and a
            // second has passed; every helper and assertion below reads this reference.
            Phys = UnityEngine.Object.FindObjectOfType<Physiology>();
        }

        /// <summary>
        /// Picks a toolbar tool, clicks the body part or applied item, then waits the given
        /// seconds; longer waits let timed effects act before the next assertion, e.g. 31 s for the
        /// vagal manoeuvre or 30 s for nitro spray.
        /// </summary>
        void Use(string tool, string part, float wait = 0.3f) => s.Do("click Toolbar/" + tool, "wait 0.2", "click " + part, "wait " + wait);

        /// <summary>Transport, then End Scenario, confirmed; the rows on the end screen as (text, colour).</summary>
        List<(string text, string colour)> End()
        {
            // Transport is chosen before ending, and each popup gets a second to appear before its
            // button is clicked.
            s.Do("click Toolbar/transferpatient", "wait 1", "click Transport Popup/Emergent", "wait 1", "click Toolbar/endscenario", "wait 1", "click End Scenario Popup/Confirm", "wait 1");
            var rows = new List<(string, string)>();
            // Iterating a Transform visits its children in hierarchy order, so the rows keep the
            // order they have on the end screen.
            foreach (Transform t in Phys.endScenarioScreen.resultsContent)
            {
                var r = t.GetComponent<ResultsBar>();
                var sp = r.indicator.sprite;
                // The indicator sprite is compared by reference with the bar's three sprites:
                // check is Green, caution is Yellow, X is Red, and any other sprite is reported as
                // "Info".
                rows.Add((r.titleText.text, sp == r.spriteCheck ? "Green" : sp == r.spriteCaution ? "Yellow" : sp == r.spriteX ? "Red" : "Info"));
            }
            foreach (var r in rows) o.WriteLine(r.Item2 + " " + r.Item1.Replace("\n", " | "));
            // Confirms the scenario actually closed: the last logged event's message must be
            // "Scenario Ended".
            Assert.Equal("Scenario Ended", Phys.eventList.Last().message);
            return rows;
        }
        /// <summary>
        /// Case-sensitive substring match on the row text, and the first matching row wins; with no
        /// match First throws InvalidOperationException and the test fails there.
        /// </summary>
        string Colour(List<(string text, string colour)> rows, string text) => rows.First(r => r.text.Contains(text)).colour;
        void Iv()
        {
            // An attempt at cannulation may fail, so it is retried up to six times until the left
            // forearm IV is among the applied items; if all six fail, Lock throws
            // KeyNotFoundException.
            for (int i = 0; i < 6 && !Phys.appliedItems.ContainsKey("iv_forearm_left"); i++) Use("iv_cathlon", "male_arm_lower_left");
        }
        /// <summary>
        /// Path of the applied forearm IV object, used as the injection site by Push and Prefilled;
        /// valid only after Iv has succeeded.
        /// </summary>
        string Lock => Session.PathOf(Phys.appliedItems["iv_forearm_left"]);

        /// <summary>A prefilled syringe from the toolbar pushed in full at the site, in one stroke or in the strokes given (pixels).</summary>
        void Prefilled(string tool, string site, params int[] strokes)
        {
            s.Do("click Toolbar/" + tool, "wait 0.2", "click " + site, "wait 0.5");
            // With no strokes given, one 600-pixel stroke is used; the adenosine test passes 50,
            // 50 and 600 to split one push into three.
            foreach (int px in strokes.Length > 0 ? strokes : new[] { 600 }) s.Do("drag Plunger " + px + " 0");
            s.Do("wait 0.5", "click Close Item", "wait 0.5");
        }

        /// <summary>On the bench: a syringe, the plunger pulled from each vial in turn, labelled and laid on the prepared area.</summary>
        void Draw(string syringe, int pull, params string[] vials)
        {
            // A new syringe of the given size is added to the bench before any vial.
            s.Do("click Toolbar/medicationmanager", "wait 0.5", "click " + syringe, "click Add Syringe");
            foreach (var v in vials)
                s.Do("click " + v, "click Add Medication", "wait 0.2", "click Lid", "drag Barrel 0 300", "wait 0.5", "drag Plunger 0 " + -pull, "wait 1", "drag Barrel 0 -200", "wait 0.5", "click Remove Medication");
            // The label is the first vial's name even when several are drawn; the barrel is then
            // dragged 740 px left onto the prepared area, where Prepared finds it.
            s.Do("click Add Label", "wait 0.1", "type LabelField " + vials[0], "click Label Popup/OK", "drag Barrel -740 0", "wait 0.5", "click Close Item", "wait 0.5");
        }

        /// <summary>The prepared syringe given in full at the site.</summary>
        void Push(string site)
        {
            // The syringe is selected through its own object path, found by Prepared, and a
            // 400-pixel plunger drag empties it.
            s.Do("click " + Session.PathOf(Prepared().gameObject), "wait 0.2", "click " + site, "wait 0.5", "drag Plunger 400 0", "wait 0.5", "click Close Item", "wait 0.5");
        }
        /// <summary>The prepared syringe that holds a dose; an emptied one keeps a float residue.</summary>
        MedicationSlot Prepared() => UnityEngine.Object.FindObjectsOfType<MedicationSlot>().First(m => m.mainMenu && m.fluidVolume > 0.001f);
        /// <summary>
        /// Opens the development console with the backquote key, types the value into the named
        /// field and applies it; the key is not pressed again here.
        /// </summary>
        void Console(string field, int value) => s.Do("key BackQuote", "type " + field + " " + value, "click Development Console/Apply");
        string DiastolicInConsole()
        {
            // The console is toggled open to read the field and toggled shut again, so the game is
            // left as before; the anaphylaxis and asthma tests check the value is not "0" before
            // any wait.
            s.Do("key BackQuote");
            string shown = s.Do("show Development Console/BPDiastolic").Trim();
            s.Do("key BackQuote");
            return shown;
        }

        /// <summary>
        /// Reads the whole results panel text, so it is meaningful only after End has shown the end
        /// screen.
        /// </summary>
        bool Failed => s.Do("show End Scenario Screen/Results").Contains("FAILED");

        [Fact]
        public void CardiacArrestBlsPeaTurnsShockableAndShocksBringRosc()
        {
            // The "acls" scope key is switched off in settings first, and seed 4 opens in PEA.
            Begin("CardiacArrest", 4, "acls");
            Assert.Equal("PEA", Phys.currentRhythm);
            // The 12-lead during the arrest is the mistake; CPR, an airway and the bag, pads.
            Use("traumashears", "male_shirt");
            Use("12lead", "male_chest");
            Use("cpr_continuous", "male_chest", 1);
            Use("io_drill", "male_shoulder_left");
            Use("igel", "male_mouth");
            Use("bvm", "iGel Applied(Clone)");
            Use("defibpads", "male_chest");
            // Up to seven 30-second fast-forwards, stopping as soon as the rhythm leaves PEA; the
            // next assertion then requires VTach or CoarseVF.
            for (int i = 0; i < 7 && Phys.currentRhythm == "PEA"; i++) s.Do("click Fast Forward", "wait 30");
            Assert.Contains(Phys.currentRhythm, new[] { "VTach", "CoarseVF" });
            // Opens the monitor window so its buttons can be clicked by path.
            s.Do("click Patient Model/Lifepak Monitor", "wait 0.5");
            // Up to three shock cycles until ROSC is logged: Stand Clear, charge, five seconds to
            // charge, shock, Stand Clear again and six seconds for the rhythm to respond.
            for (int i = 0; i < 3 && !Logged("ROSC"); i++)
                s.Do("click Stand Clear", "click " + B("charge"), "wait 5", "click " + B("shock"), "wait 1", "click Stand Clear", "wait 6");
            // After ROSC the oxygen reserve, rhythm, rate, systolic pressure and LOC are all held
            // to fixed ranges.
            Assert.True(Phys.oxygenReserve > 70);
            Assert.Contains(Phys.currentRhythm, new[] { "NSR", "Junctional" });
            Assert.InRange(Phys.heartRate, 60, 99);
            Assert.InRange(Phys.patientData["bpSystolic"], 80, 109);
            Assert.Equal("Unresponsive", Phys.LOC);

            var rows = End();
            Assert.Equal("Yellow", Colour(rows, "12 lead ECG electrodes applied"));
            Assert.Equal("Green", Colour(rows, "Defibrillation shock delivered"));
            Assert.Equal("Green", Colour(rows, "IO Needle Insertion"));   // after CPR
            Assert.Equal("Red", Colour(rows, "Blood Pressure"));
            Assert.True(Failed);
        }

        [Fact]
        public void CardiacBradycardiaPacedToCaptureRaisesThePressure()
        {
            Begin("CardiacBradycardia", 10);
            // Seed 10 gives an unstable presentation, read from the scenario's own scenarioStable
            // field.
            Assert.False((bool)F("scenarioStable"));
            // Baseline systolic taken before pacing; capture must raise it by exactly 30.
            int sbp = Phys.bpSystolic;
            s.Do("click Questions/WhatHappened");
            Use("traumashears", "male_shirt"); Use("3lead", "male_chest"); Use("defibpads", "male_chest");
            Use("vagal", "male_neck");   // the mistake
            // The pacer is switched on and its rate button pressed three times before the current
            // is set.
            s.Do("click Patient Model/Lifepak Monitor", "wait 0.5", "click " + B("pacer"), "click " + B("rate"), "click " + B("rate"), "click " + B("rate"));
            while (Phys.lifepakObject.pacingCurrent < Phys.pacingThreshold) s.Do("click " + B("current"));
            // Eleven seconds let ElectricalCapture be logged and the pressure rise before both are
            // checked.
            s.Do("wait 11");
            Assert.True(Logged("ElectricalCapture"));
            Assert.Equal(sbp + 30, Phys.bpSystolic);
            Use("pulse", "male_neck", 1);

            var rows = End();
            Assert.Equal("Green", Colour(rows, "Transcutaneous pacing started"));
            Assert.Equal("Green", Colour(rows, "Pulse Check"));   // mechanical capture confirmed after the electrical one
            Assert.Equal("Red", Colour(rows, "Vagal manoeuvres performed"));
            // No row mentioning "Treatment" may appear on this end screen.
            Assert.DoesNotContain(rows, r => r.text.Contains("Treatment"));
            Assert.True(Failed);
        }

        [Fact]
        public void CardiacChestPainAsaNitroHypoxiaAndOneFastTick()
        {
            Begin("CardiacChestPain", 1);
            // Seed 1 places the scenario in the CareHome scene.
            Assert.Equal("CareHome", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            s.Do("wait 5");
            // Baselines are taken after five seconds and compared after the drugs and the console
            // changes.
            int sbp = Phys.bpSystolic, pain = Phys.painScale, hr = Phys.heartRate;
            s.Do("click Questions/Allergies", "click Questions/Medications", "click Questions/PainStart", "click Questions/RatePain", "wait 1");
            // ASA given twice; the end screen reports the two together as a 160 mg total.
            Use("ASA", "Mouth"); Use("ASA", "Mouth");
            Use("nitrospray", "Mouth", 30);   // with no blood pressure taken first: the mistake
            Assert.True(Phys.bpSystolic < sbp && Phys.painScale < pain);
            // No breathing: the reserve falls and the heart speeds up with the hypoxia.
            Console("RespRate", 0);
            s.Do("wait 41");
            // The reserve must have fallen below 100 and the heart rate risen more than 15 above
            // its baseline.
            Assert.True(Phys.oxygenReserve < 100);
            Assert.True(Phys.heartRate > hr + 15);
            // One tick over 160 does not arrest the patient.
            Console("RespRate", 14); Console("HeartRate", 170);
            s.Do("wait 6");
            Assert.Equal("Alert", Phys.LOC);
            // The patient stays Alert and no shockable rhythm appears.
            Assert.DoesNotContain(Phys.currentRhythm, new[] { "VTach", "CoarseVF" });

            var rows = End();
            Assert.Equal("Green", Colour(rows, "(Total dose: 160 mg)"));
            Assert.Equal("Red", Colour(rows, "Nitroglycerin Spray"));
            Assert.Equal("Red", Colour(rows, "12 Lead ECG"));
            Assert.True(Failed);
        }

        [Fact]
        public void CardiacChestPainAsaOutsideTheScopeIsGradedAfterTheAllergies()
        {
            // The "asa_oral" scope key is switched off in Begin before the scenario starts.
            Begin("CardiacChestPain", 1, "asa_oral");
            // With the allergies asked first, the ASA row still must be Red with that scope off.
            s.Do("click Questions/Allergies", "wait 1");
            Use("ASA", "Mouth");
            var rows = End();
            Assert.Equal("Red", Colour(rows, "Oral Medication Administration: ASA"));
            Assert.True(Failed);
        }

        [Fact]
        public void CardiacTachycardiaAdenosineTwelveConvertsTheSvt()
        {
            Begin("CardiacTachycardia", 15);
            // Seed 15 places the scenario in the Park scene with an SVT.
            Assert.Equal("Park", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal("SVT", Phys.currentRhythm);
            Use("traumashears", "male_shirt"); Use("3lead", "male_chest");
            Use("vagal", "male_neck", 2);
            Iv();
            // Adenosine goes into the forearm IV found by Lock.
            Prefilled("adenosine6mg", Lock, 50, 50, 600);   // in three strokes, which sum to the full 6 mg
            s.Do("wait 6");
            Assert.Equal("SVT", Phys.currentRhythm);   // 6 mg is under this patient's threshold
            Prefilled("adenosine12mg", Lock);
            var seen = new List<string>();
            // The rhythm is sampled once a second for 15 seconds, because the asystole is brief
            // and has passed by the time NSR is asserted.
            for (int i = 0; i < 15; i++) { s.Do("wait 1"); seen.Add(Phys.currentRhythm); }
            Assert.Contains("Asystole", seen);
            Assert.Equal("NSR", Phys.currentRhythm);
            Assert.InRange(Phys.heartRate, 60, 99);

            var rows = End();
            Assert.Equal("Green", Colour(rows, "Vagal manoeuvres"));
            Assert.Equal("Green", Colour(rows, "Adenosine 6.00"));   // the full 6 mg push is the right first dose
            Assert.Equal("Green", Colour(rows, "Adenosine 12.00"));
            Assert.Equal("Red", Colour(rows, "12 Lead ECG"));   // not taken: the mistake
            Assert.True(Failed);
        }

        [Fact]
        public void CardiacTachycardiaVagalManoeuvreConvertsThenLowersPulseAndPressure()
        {
            Begin("CardiacTachycardia", 2);   // a patient the manoeuvre works on
            Assert.Equal("VTach", Phys.currentRhythm);
            int hr = Phys.heartRate, sbp = Phys.bpSystolic;
            // A 31-second wait lets the manoeuvre convert the rhythm and lower the vitals.
            Use("vagal", "male_neck", 31);
            Assert.Equal("NSR", Phys.currentRhythm);
            // The failure message shows the before and after pulse and pressure.
            Assert.True(Phys.heartRate <= hr - 10 && Phys.bpSystolic <= sbp - 20, hr + "/" + sbp + " -> " + Phys.heartRate + "/" + Phys.bpSystolic);
        }

        [Fact]
        public void CardiacTachycardiaUnstableSedationAndPainReliefAreGradedAroundTheCardioversion()
        {
            // Fentanyl and never a cardioversion: the results still come, with the missing cardioversion.
            Begin("CardiacTachycardia", 8);
            Assert.False((bool)F("scenarioStable"));
            s.Do("click Questions/Allergies", "wait 1");
            // The allergies are asked before the IV is placed and fentanyl drawn into a 1 mL
            // syringe.
            Iv();
            Draw("1mL", 40, "fentanyl");
            Push(Lock);
            Assert.True(Logged("IVFentanyl"));
            // End is called inline and Colour reads the cardioversion row from its result.
            Assert.Equal("Red", Colour(End(), "Cardioversion"));

            // Midazolam, then the cardioversion.
            Begin("CardiacTachycardia", 8);
            Iv();
            Draw("1mL", 40, "midazolam");
            Push(Lock);
            Use("traumashears", "male_shirt"); Use("defibpads", "male_chest");
            // Sync is switched on before charging, and four seconds let the charge complete.
            s.Do("click Patient Model/Lifepak Monitor", "wait 0.5", "click " + B("sync"), "click " + B("charge"), "wait 4");
            // The shock button is pressed by a zero-length drag, repeated up to ten times until
            // Cardioversion is logged.
            for (int i = 0; i < 10 && !Logged("Cardioversion"); i++) s.Do("drag " + B("shock") + " 0 0");
            Assert.Equal("Green", Colour(End(), "Midazolam"));

            // AFib stays AFib through the cardioversion, and the amiodarone infusion after it is right.
            Begin("CardiacTachycardia", 18);
            // Seed 18 gives the AFib variant, read from the scenario's scenarioType field.
            Assert.Equal("AFib", F("scenarioType"));
            Use("traumashears", "male_shirt"); Use("defibpads", "male_chest");
            s.Do("click Patient Model/Lifepak Monitor", "wait 0.5", "click " + B("sync"), "click " + B("charge"), "wait 4");
            for (int i = 0; i < 10 && !Logged("Cardioversion"); i++) s.Do("drag " + B("shock") + " 0 0");
            Iv();
            // The pump is hung on the saline lock, then the 100 mL saline bag on the pump.
            Use("iv_pump", "Saline Lock Left Arm"); Use("iv_saline_100", "IV Pump(Clone)");
            Draw("12mL", 36, "amiodarone");
            // Amiodarone in a 12 mL syringe goes into the pump's bag with a 600-pixel plunger
            // drag, and Discontinue closes the administration window.
            s.Do("click " + Session.PathOf(Prepared().gameObject), "wait 0.2", "click Bag IV Pump", "wait 0.5", "drag Plunger 0 600", "wait 0.5", "click Medication/Discontinue", "wait 0.5");
            // The amiodarone preset is applied and started; ten seconds let AmiodaroneInfusion be
            // logged.
            s.Do("click IV Pump(Clone)", "wait 0.5", "click Presets/amiodarone", "click Pump Settings/Apply", "click Current Settings/Start", "wait 10", "click Close Item");
            Assert.True(Logged("AmiodaroneInfusion"));
            // The rhythm is still AFib after both the cardioversion and the infusion.
            Assert.Equal("AFib", Phys.currentRhythm);
            Assert.Equal("Green", Colour(End(), "Amiodarone Infusion"));
        }

        [Fact]
        public void EndocrineHypoglycemiaOralGlucoseForTheConscious()
        {
            Begin("EndocrineHypoglycemia", 2);
            // Five seconds pass before the variant and the baseline glucose are read.
            s.Do("wait 5");
            Assert.Equal("conscious", F("scenarioType"));
            float glucose = Phys.glucose;
            Use("glucometer", "male_hand_left", 1);
            // Four dextrose tablets are given by mouth before the glucagon.
            for (int i = 0; i < 4; i++) Use("dextabs", "Mouth");
            Prefilled("glucagon", "male_leg_upper_left");   // the mistake
            // Three 30-second fast-forwards let the glucose rise before it is checked.
            s.Do("click Fast Forward", "wait 30", "click Fast Forward", "wait 30", "click Fast Forward", "wait 30");
            Assert.True(Phys.glucose >= 4.0f, glucose + " -> " + Phys.glucose);
            // The scenario's glucoseThresholdMet field must read 2 afterwards.
            Assert.Equal(2, F("glucoseThresholdMet"));
            Use("palpate", "male_chest");
            // The latest Palpate event's message is checked, not the first.
            Assert.StartsWith("Palpate Chest: No signs of trauma", Phys.eventList.Last(e => e.eventName == "Palpate").message);

            var rows = End();
            Assert.Equal("Green", Colour(rows, "Blood Glucose Measurement"));
            Assert.Equal("Green", Colour(rows, "Dextrose Tablet"));
            Assert.Equal("Red", Colour(rows, "Glucagon"));
            // No row mentioning "at least 4.0" may appear.
            Assert.DoesNotContain(rows, r => r.text.Contains("at least 4.0"));
            Assert.True(Failed);
        }

        [Fact]
        public void EndocrineHypoglycemiaImGlucagonForTheUnresponsive()
        {
            // Seed 1 gives the unconscious variant.
            Begin("EndocrineHypoglycemia", 1);
            s.Do("wait 5");
            Assert.Equal("unconscious", F("scenarioType"));
            Assert.Equal("Unresponsive", Phys.LOC);
            Prefilled("glucagon", "male_leg_upper_left");

            // Assert.Single fails if there is no Glucagon row or more than one.
            var glucagon = End().Where(r => r.text.Contains("Glucagon")).ToList();
            Assert.Equal("Green", Assert.Single(glucagon).colour);
        }

        [Fact]
        public void ImmunologyAnaphylaxisImEpinephrineLiftsThePressure()
        {
            Begin("ImmunologyAnaphylaxis", 6);
            // The diastolic shown in the console is read before any time passes.
            Assert.NotEqual("0", DiastolicInConsole());
            s.Do("wait 5");
            Assert.Equal("Severe", F("scenarioType"));
            // Baseline systolic taken before the first epinephrine dose.
            int sbp = Phys.bpSystolic;
            // The first draw pulls 90 px into a 1 mL syringe; the repeat below pulls 55.
            Draw("1mL", 90, "epinephrineIM");
            Push("male_leg_upper_left");
            // A fast-forward and 45 seconds of waiting pass before the pressure is checked.
            s.Do("click Fast Forward", "wait 30", "wait 15");
            // The failure message shows the before and after systolic.
            Assert.True(Phys.bpSystolic >= sbp + 9, sbp + " -> " + Phys.bpSystolic);
            Draw("1mL", 55, "epinephrineIM");   // a repeat dose of 0.3 mg, the low end of the range
            Push("male_leg_upper_left");
            Use("activatedcharcoal", "Mouth");   // the mistake
            // The console's VTach button forces the rhythm, and six seconds let it show.
            s.Do("key BackQuote", "click Development Console/VTach", "key BackQuote", "wait 6");
            Assert.Equal("VTach", Phys.currentRhythm);

            var rows = End();
            Assert.Equal("Green", Colour(rows, "IM medication administration: Epinephrine"));
            Assert.Equal("Green", Colour(rows, "Epinephrine 0.30 mg"));
            Assert.Equal("Red", Colour(rows, "Activated Charcoal"));
            Assert.True(Failed);
        }

        [Fact]
        public void NeurologicalSeizureMidazolamStopsTheSeizure()
        {
            Begin("NeurologicalSeizure", 6);
            // The seizure is read from the animator's isSeizing flag.
            Assert.True(Phys.anim.GetBool("isSeizing"));
            Assert.InRange(Phys.heartRate, 120, 140);   // the seizing presentation's vitals
            Assert.True(Phys.spo2 > 0 && Phys.bpSystolic > 0);
            // The mouth is suctioned before the head is inspected.
            Use("yaunkauer", "male_mouth");
            Use("inspect", "male_head");
            Assert.StartsWith("Inspect Head: Unremarkable", Phys.eventList.Last(e => e.eventName == "Inspect").message);   // the foam suctioned
            Draw("1mL", 180, "midazolam");
            Push("male_leg_upper_left");
            // Up to twelve waits of five seconds, stopping once the seizure ends.
            for (int i = 0; i < 12 && Phys.anim.GetBool("isSeizing"); i++) s.Do("wait 5");
            Assert.False(Phys.anim.GetBool("isSeizing"));
            // After the seizure stops, LOC must be "Pain".
            Assert.Equal("Pain", Phys.LOC);

            var rows = End();
            Assert.Equal("Green", Colour(rows, "Midazolam"));
            Assert.Equal("Red", Colour(rows, "Blood Glucometry"));   // not checked: the mistake
            Assert.True(Failed);
        }

        [Fact]
        public void NeurologicalSeizureStartsLaterEndsByItselfAndIsGradedUntreated()
        {
            Begin("NeurologicalSeizure", 2);
            // Seed 2 gives the variant that starts conscious.
            Assert.Equal("conscious", F("scenarioType"));
            // Up to three fast-forwards, stopping once the seizure begins.
            for (int i = 0; i < 3 && !Phys.anim.GetBool("isSeizing"); i++) s.Do("click Fast Forward", "wait 30");
            Assert.True(Phys.anim.GetBool("isSeizing"));
            Assert.Equal("Unresponsive", Phys.LOC);
            // Up to eight more fast-forwards, stopping once it ends by itself.
            for (int i = 0; i < 8 && Phys.anim.GetBool("isSeizing"); i++) s.Do("click Fast Forward", "wait 30");
            Assert.True(Logged("SeizureEnded"));

            var rows = End();
            // No anticonvulsant was given, so that row must be Red.
            Assert.Equal("Red", Colour(rows, "Anticonvulsant Medication"));
        }

        [Fact]
        public void NeurologicalSeizureMidazolamBeforeTheSeizurePreventsIt()
        {
            Begin("NeurologicalSeizure", 2);
            Assert.Equal("conscious", F("scenarioType"));
            // Midazolam goes in through the IV while the patient is still conscious.
            Iv();
            Draw("1mL", 180, "midazolam");
            Push(Lock);
            // Three fast-forwards match the window in which seed 2's seizure began in the previous
            // test.
            s.Do("click Fast Forward", "wait 30", "click Fast Forward", "wait 30", "click Fast Forward", "wait 30");
            Assert.False(Logged("SeizureBegins"));
        }

        [Fact]
        public void NeurologicalStrokeParalysisLastsWithTheSedative()
        {
            Begin("NeurologicalStroke", 2);
            Assert.Equal("unresponsive", F("scenarioType"));
            // The i-gel and the bag on it go in before the paralytic.
            Use("igel", "male_mouth"); Use("bvm", "iGel Applied(Clone)");
            Iv();
            // Two vials are drawn into one 12 mL syringe, 80 px each, labelled "rocuronium".
            Draw("12mL", 80, "rocuronium", "ketamine20mg");
            Push(Lock);
            // Sixteen seconds let the paralysis set in before it is checked.
            s.Do("wait 16");
            Assert.True(Phys.paralyzed);
            Assert.Equal(0, Phys.respRate);
            Assert.True(Phys.spo2 > 95);   // the bag breathes for the patient

            var rows = End();
            Assert.Equal("Green", Colour(rows, "Supraglottic Airway"));
            // No row may flag a missing anaesthetic with paralytics, since ketamine was in the
            // same syringe.
            Assert.DoesNotContain(rows, r => r.text.Contains("anesthetic medication in conjunction with paralytics"));
            Assert.Equal("Red", Colour(rows, "Rocuronium"));
            Assert.True(Failed);
        }

        [Fact]
        public void NeurologicalStrokeParalysisWearsOffAndBreathingResumesAtItsRate()
        {
            Begin("NeurologicalStroke", 2);
            Iv();
            // Succinylcholine is drawn alone, 40 px into a 12 mL syringe.
            Draw("12mL", 40, "succinylcholine");
            Push(Lock);
            // Up to 30 seconds for paralysis, then up to 150 seconds for it to wear off.
            for (int i = 0; i < 6 && !Phys.paralyzed; i++) s.Do("wait 5");
            Assert.True(Phys.paralyzed);
            for (int i = 0; i < 30 && Phys.paralyzed; i++) s.Do("wait 5");
            Assert.False(Phys.paralyzed);
            // Twenty-five seconds more, then the actual rate must be within 3 of respRate.
            s.Do("wait 25");
            Assert.InRange(Phys.actualRespRate, Phys.respRate - 3, Phys.respRate + 3);
        }

        [Fact]
        public void RespiratoryAsthmaEpinephrineAndNebulesRaiseTheSaturation()
        {
            Begin("RespiratoryAsthma", 6);
            Assert.NotEqual("0", DiastolicInConsole());
            s.Do("wait 5");
            Assert.Equal("Severe", F("scenarioType"));
            // Baseline saturation taken before any treatment.
            float spo2 = Phys.spo2;
            Draw("1mL", 92, "epinephrineIM");
            Push("male_leg_upper_left");
            // The nebulizer is applied at the mouth, opened, its flow rate dragged 80 px and
            // closed.
            s.Do("click Toolbar/nebulizer", "click male_mouth", "click Nebulizer Applied(Clone)", "wait 1", "drag Nebulizer/Flow Rate 80 0", "click Dropdown/Close Item");
            // Salbutamol and atrovent are each placed into the applied nebulizer.
            s.Do("click Toolbar/salbutamol", "click Nebulizer Applied(Clone)", "click Toolbar/atrovent", "click Nebulizer Applied(Clone)");
            s.Do("click Fast Forward", "wait 30", "click Fast Forward", "wait 30", "click Fast Forward", "wait 30");
            // The failure message shows the before and after saturation.
            Assert.True(Phys.spo2 > spo2 + 2, spo2 + " -> " + Phys.spo2);
            // The nebulizer is discontinued before CPAP is applied at the mouth.
            s.Do("click Nebulizer Applied(Clone)", "wait 1", "click Nebulizer/Discontinue", "wait 1", "click Toolbar/cpap", "click male_mouth", "wait 1");
            s.Do("key BackQuote", "click Development Console/VTach", "key BackQuote", "wait 6");
            Assert.Equal("VTach", Phys.currentRhythm);

            var rows = End();
            Assert.Equal("Green", Colour(rows, "IM medication administration: Epinephrine"));
            Assert.Equal("Green", Colour(rows, "Salbutamol"));
            Assert.Equal("Green", Colour(rows, "CPAP Mask Applied"));   // after the epinephrine and the nebulizer
            Assert.Equal("Red", Colour(rows, "Lung Auscultation"));   // not listened to: the mistake
            Assert.True(Failed);
        }

        [Fact]
        public void ToxicologyOpioidOverdoseNaloxoneWakesThePatientInStages()
        {
            Begin("ToxicologyOpioidOverdose", 2);
            // The patient starts unresponsive and breathing fewer than ten times a minute.
            Assert.Equal("Unresponsive", Phys.LOC);
            Assert.True(Phys.respRate < 10);
            // An OPA and a bag both go at the mouth before any naloxone.
            Use("opa", "male_mouth"); Use("bvm", "male_mouth");
            // Three naloxone vials are drawn into one 12 mL syringe, 80 px each, and given at the
            // thigh.
            Draw("12mL", 80, "naloxone", "naloxone", "naloxone");
            Push("male_leg_upper_left");
            // Up to ten fast-forwards, stopping once Awake is logged.
            for (int i = 0; i < 10 && !Logged("Awake"); i++) s.Do("click Fast Forward", "wait 30");
            // Unresponsive, then responding to pain, then awake.
            Assert.Equal(new[] { "Patient LOC Change: Pain", "Patient LOC Change: Alert" }, Phys.eventList.Where(e => e.eventName == "LOCChange").Select(e => e.message));
            Assert.Equal("Alert", Phys.LOC);
            Assert.InRange(Phys.respRate, 10, 16);
            // A shock in VF after Stand Clear.
            Use("traumashears", "male_shirt"); Use("defibpads", "male_chest");
            // The console's CoarseVF button forces the rhythm before the monitor is opened.
            s.Do("key BackQuote", "click Development Console/CoarseVF", "key BackQuote");
            // Stand Clear is clicked before charging, then five seconds to charge and the shock.
            s.Do("click Patient Model/Lifepak Monitor", "wait 0.5", "click Stand Clear", "click " + B("charge"), "wait 5", "click " + B("shock"), "wait 1");

            var rows = End();
            Assert.Equal("Green", Colour(rows, "Manual Resuscitator Applied"));
            Assert.Equal("Yellow", Colour(rows, "Naloxone 1.20 mg"));
            Assert.Equal("Green", Colour(rows, "Defibrillation shock delivered"));   // more than the usual 0.8 mg, which alone would not wake him
            Assert.Equal("Red", Colour(rows, "Blood Pressure"));   // not taken: the mistake
            Assert.True(Failed);
        }
    }
}
