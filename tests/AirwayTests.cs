// Airway and breathing tools: each tool picked on the toolbar and used on the patient through the camera,
// its window changing its settings; checked by the applied item, the logged event and the scenario's answer.
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts a session from a fixed seed and a named scenario, presses the dispatch
    /// start button, and then drives the game by passing command strings ("click", "wait", "drag",
    /// "show") to Session.Do. Assertions read the Physiology object found after start-up:
    /// appliedItems keyed by tool, eventList of RecordedEvent, vital values such as spo2 and etco2,
    /// and toolbar buttons through canvasButtons. Last and Usable wrap the two most common reads. A
    /// tool is usually picked on the toolbar and then clicked on a body part or on an item already
    /// applied, which either applies it or opens that item's window.
    /// </summary>
    public class AirwayTests
    {
        /// <summary>
        /// Seed 3 unless given; the session comes back through the out parameter so the test keeps
        /// driving it, and the Physiology returned is the first one found after the one-second
        /// wait.
        /// </summary>
        static Physiology Scenario(out Session s, string scenario, int seed = 3)
        {
            s = Play.Start(seed);
            Play.StartScenario(s, scenario);
            s.Do("click Dispatch/Start Button", "wait 1");
            return Object.FindObjectOfType<Physiology>();
        }

        /// <summary>
        /// LastOrDefault gives null when no event of that name was logged, which is what the test
        /// on the iGel checks to prove that no intubation was tried.
        /// </summary>
        static RecordedEvent Last(Physiology p, string name) => p.eventList.LastOrDefault(e => e.eventName == name);
        /// <summary>
        /// A tool that is in place shows a toolbar button that is not interactable, as for the oral
        /// airway once inserted; discontinuing makes it usable again, as the laryngoscope shows.
        /// </summary>
        static bool Usable(Physiology p, string tool) => p.canvasButtons[tool].GetComponent<Button>().interactable;

        [Fact]
        public void OralAndNasalAirwaysNeedAnUnresponsivePatient()
        {
            // In CardiacChestPain both insertions fail and nothing is applied; the nasal airway
            // clicked first on the mouth and then on the nose logs exactly one NPA event, so a
            // click on the mouth makes no nasal attempt.
            var p = Scenario(out var s, "CardiacChestPain");
            s.Do("click Toolbar/opa", "click male_mouth", "click Toolbar/npa", "click male_mouth", "click male_nose", "wait 1");
            Assert.Equal("Oral Airway Insertion: Failed", Last(p, "OPA").message);
            Assert.Equal("Nasal Airway Insertion: Failed", Last(p, "NPA").message);
            Assert.Single(p.eventList, e => e.eventName == "NPA");
            Assert.False(p.appliedItems.ContainsKey("opa") || p.appliedItems.ContainsKey("npa"));

            // In CardiacArrest both airways go in, after which the oral airway cannot be picked
            // again.
            p = Scenario(out s, "CardiacArrest");
            s.Do("click Toolbar/opa", "click male_mouth", "click Toolbar/npa", "click male_nose", "wait 1");
            Assert.True(p.appliedItems.ContainsKey("opa") && p.appliedItems.ContainsKey("npa"));
            Assert.Equal("Nasal Airway Insertion: Successful", Last(p, "NPA").message);
            Assert.False(Usable(p, "opa"));
            s.Do("click Toolbar/nasal_cannula", "click male_nose", "wait 1");   // refused over the nasal airway, as over the bag
            Assert.False(p.appliedItems.ContainsKey("nasal_cannula"));
        }

        [Fact]
        public void TubeDepthChangesEtco2AndCricFollowsDiscontinue()
        {
            var p = Scenario(out var s, "CardiacArrest");
            // The scalpel clicked on the mouth makes no surgical airway; the laryngoscope on the
            // mouth intubates, and capnography clicked on the tube gives the mainstream sensor.
            s.Do("click Toolbar/scalpel", "click male_mouth", "click Toolbar/laryngoscope", "click male_mouth", "wait 1");
            Assert.False(p.appliedItems.ContainsKey("cric"));
            Assert.Equal("Endotracheal Tube Insertion: Successful", Last(p, "ETT").message);
            s.Do("click Toolbar/capnography", "click ET Tube(Clone)", "wait 1");
            Assert.Equal("Mainstream Capnography Applied(Clone)", p.appliedItems["capnography"].name);

            s.Do("click ET Tube(Clone)", "wait 1");
            // Depth starts at 24; one Insert makes it 25 and halves etco2, and two Withdraws from
            // 25 leave 23.
            Assert.Equal("24", s.Do("show Endotracheal Tube/Depth Row/Depth").Trim());
            float etco2 = p.etco2;
            s.Do("click Endotracheal Tube/Depth Row/Insert");
            // The float overload compares to 3 decimal places, so the halving must hold to about a
            // thousandth.
            Assert.Equal(etco2 / 2, p.etco2, 3);
            Assert.Equal("Endotracheal tube depth: 25 cm at the teeth", Last(p, "Change ETT Depth").message);
            s.Do("click Endotracheal Tube/Depth Row/Withdraw", "click Endotracheal Tube/Depth Row/Withdraw");
            Assert.Equal(23, p.appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth);

            // Discontinuing the tube also removes the capnography attached to it and frees the
            // laryngoscope; the scalpel on the neck then gives a tube marked isCric on the same
            // ETTApplied component.
            s.Do("click Endotracheal Tube/Discontinue", "wait 1");
            Assert.False(p.appliedItems.ContainsKey("ett") || p.appliedItems.ContainsKey("capnography"));
            Assert.True(Usable(p, "laryngoscope"));
            s.Do("click Toolbar/scalpel", "click male_neck", "wait 1");
            Assert.True(p.appliedItems["cric"].GetComponent<ETTApplied>().isCric);
            Assert.Equal("Surgical Airway: Successful", Last(p, "cric").message);
            // The tube in the neck opens its window, without the depth row.
            s.Do("click ET Tube(Clone)", "wait 1");
            Assert.Equal("Endotracheal Tube", s.Do("show Dropdown/Title").Trim());
            // An exact match on the window text, each entry ending in a newline, so any extra row
            // would fail the test.
            Assert.Equal("8.0\nDiscontinue\n", s.Do("show Endotracheal Tube"));
        }

        [Fact]
        public void IGelTakesCapnographyAndTheBag()
        {
            var p = Scenario(out var s, "CardiacArrest");
            // The supraglottic airway also brings thomastube into appliedItems; afterwards the
            // laryngoscope on the mouth makes no ETT attempt, while capnography and the bag both
            // attach to the iGel.
            s.Do("click Toolbar/igel", "click male_mouth", "wait 1");
            Assert.Equal("Supraglottic Airway Insertion: Successful", Last(p, "iGel").message);
            Assert.True(p.appliedItems.ContainsKey("thomastube"));
            s.Do("click Toolbar/laryngoscope", "click male_mouth", "click Toolbar/capnography", "click iGel Applied(Clone)", "wait 1");
            Assert.Null(Last(p, "ETT"));
            Assert.Equal("Mainstream Capnography Applied(Clone)", p.appliedItems["capnography"].name);
            s.Do("click Toolbar/bvm", "click iGel Applied(Clone)", "wait 1");
            Assert.Equal("iGel", Last(p, "BVM").eventTarget);
            Assert.True(p.appliedItems.ContainsKey("oxygen_cylinder"));
        }

        [Fact]
        public void SuctionClearsTheAirwayAndDeepSuctionNeedsATube()
        {
            var p = Scenario(out var s, "CardiacArrest");
            // The soiled airway is set directly on Physiology so the suction tools have something
            // to clear.
            p.soiledAirway = true;
            // With no tube in place, picking deep suction only raises a notification titled Deep
            // Suctioning.
            s.Do("click Toolbar/deepsuction", "wait 1");
            Assert.Equal("Deep Suctioning", s.Do("show Notification/Title").Trim());
            s.Do("click Toolbar/yaunkauer", "click male_mouth", "click Toolbar/magill", "click male_mouth", "wait 1");
            Assert.False(p.soiledAirway);
            Assert.NotNull(Last(p, "Yankauer"));
            Assert.Equal("Magill Forceps: No obstructions located", Last(p, "Magill").message);

            // Once intubated, deep suction clicked on the tube completes.
            s.Do("click Toolbar/laryngoscope", "click male_mouth", "click Toolbar/deepsuction", "click ET Tube(Clone)", "wait 1");
            Assert.Equal("Deep Tracheal Suctioning: Procedure completed", Last(p, "deepsuction").message);
        }

        [Fact]
        public void NonRebreatherFlowRaisesSpo2()
        {
            var p = Scenario(out var s, "CardiacChestPain");
            // The baseline spo2 is read after five seconds of play, before any oxygen.
            s.Do("wait 5");
            float before = p.spo2;
            // A drag of 150 on the flow slider sets 15.00 L/min; the nasal cannula at the nose is
            // then refused while the mask is on, and after ten seconds spo2 must be above the
            // baseline.
            s.Do("click Toolbar/nrb", "click male_mouth", "click NRB Applied(Clone)", "wait 1", "drag Non-Rebreather Mask/Flow Rate 150 0", "click Dropdown/Close Item", "wait 1");
            Assert.Equal("Non-Rebreather flow rate set to 15.00 L/min", Last(p, "Set NRB Flow Rate").message);
            s.Do("click Toolbar/nasal_cannula", "click male_nose", "wait 10");
            Assert.False(p.appliedItems.ContainsKey("nasal_cannula"));
            Assert.True(p.spo2 > before, before + " -> " + p.spo2);

            // The cannula clicked on the oxygen cylinder opens the mask's window; its Discontinue
            // removes both mask and cylinder, after which the cannula goes on and a drag of 40
            // sets 4 L/min, stored on the item and in the event dose.
            s.Do("click Toolbar/nasal_cannula", "click Oxygen Cylinder(Clone)", "wait 1", "click Non-Rebreather Mask/Discontinue", "wait 1");
            Assert.False(p.appliedItems.ContainsKey("nrb") || p.appliedItems.ContainsKey("oxygen_cylinder"));
            s.Do("click Toolbar/nasal_cannula", "click male_nose", "click Nasal Cannula Applied(Clone)", "wait 1", "drag Nasal Cannula/Flow Rate 40 0", "click Dropdown/Close Item");
            Assert.Equal(4, p.appliedItems["nasal_cannula"].GetComponent<NasalCannulaApplied>().flowRate);
            Assert.Equal(4, Last(p, "Set Nasal Cannula Flow Rate").eventDose);
        }

        [Fact]
        public void NebulizerDeliversNebulesAndGivesWayToCpap()
        {
            var p = Scenario(out var s, "RespiratoryAsthma");
            // With no nebulizer in place, picking salbutamol only raises a notification titled
            // Salbutamol.
            s.Do("click Toolbar/salbutamol", "wait 1");
            Assert.Equal("Salbutamol", s.Do("show Notification/Title").Trim());
            s.Do("click Toolbar/nebulizer", "click male_mouth", "click Nebulizer Applied(Clone)", "wait 1", "drag Nebulizer/Flow Rate 80 0", "click Dropdown/Close Item");
            // Doses are 2.5 for salbutamol and 500 for atrovent; after six seconds the chamber
            // holds between 4.8 and 4.95, just below the two nebules together, and salbutamol is
            // in drugsList.
            s.Do("click Toolbar/salbutamol", "click Nebulizer Applied(Clone)", "click Toolbar/atrovent", "click Nebulizer Applied(Clone)", "wait 6");
            Assert.Equal(2.5f, Last(p, "SalbutamolAdded").eventDose);
            Assert.Equal(500f, Last(p, "AtroventAdded").eventDose);
            var neb = p.appliedItems["nebulizer"].GetComponent<NebulizerApplied>();
            Assert.InRange(neb.fluidVolume, 4.8f, 4.95f);
            Assert.Contains(p.drugsList, d => d.drugName == "Salbutamol");
            // Emptied, it takes the next nebule as a full one.
            s.Do("click Nebulizer Applied(Clone)", "wait 1", "click Nebulizer/Empty Contents", "click Dropdown/Close Item", "wait 1");
            s.Do("click Toolbar/salbutamol", "click Nebulizer Applied(Clone)", "wait 1");
            // After Empty Contents one nebule alone gives 2.4 to 2.5.
            Assert.InRange(neb.fluidVolume, 2.4f, 2.5f);
            // With the mask on, a syringe at the thigh opens its window.
            s.Do("click Toolbar/glucagon", "wait 0.2", "click male_leg_upper_left", "wait 0.5");
            Assert.Equal("Medication", s.Do("show Dropdown/Title").Trim());
            // Closes the medication window so the CPAP steps start with no window open.
            s.Do("click Medication/Discontinue", "wait 0.5");

            // CPAP is refused at the mouth while the nebulizer is on; picked and clicked on the
            // nebulizer it opens that window, whose Discontinue clears the way.
            s.Do("click Toolbar/cpap", "click male_mouth", "wait 1");
            Assert.False(p.appliedItems.ContainsKey("cpap"));
            s.Do("click Toolbar/cpap", "click Nebulizer Applied(Clone)", "wait 1", "click Nebulizer/Discontinue", "wait 1");
            // A drag of 50 on PEEP gives 5 cmH2O; Discontinue from the mask's window removes both
            // the mask and the machine and makes the toolbar button usable again.
            s.Do("click Toolbar/cpap", "click male_mouth", "click CPAP Machine(Clone)", "wait 1", "drag CPAP/PEEP 50 0", "click Dropdown/Close Item");
            Assert.Equal("CPAP PEEP set to 5 cmH2O", Last(p, "CPAPPEEP").message);
            s.Do("click CPAP Mask Applied(Clone)", "wait 1", "click CPAP/Discontinue", "wait 1");
            Assert.False(p.appliedItems.ContainsKey("cpap") || p.appliedItems.ContainsKey("cpap_machine"));
            Assert.True(Usable(p, "cpap"));
        }

        [Fact]
        public void BagVentilatesAtTheWindowsRate()
        {
            var p = Scenario(out var s, "CardiacArrest");
            // Capnography clicked on the bag at the head is logged as a measurement; the cannula
            // at the nose is refused with the bag on.
            s.Do("click Toolbar/bvm", "click male_mouth", "click Toolbar/capnography", "click Head/BVM", "wait 1");
            Assert.Equal("Capnography measurement applied", Last(p, "Capnography").message);
            s.Do("click Toolbar/nasal_cannula", "click male_nose", "wait 1");
            Assert.False(p.appliedItems.ContainsKey("nasal_cannula"));
            // The cannula clicked on the bag opens its window; drags of 100 and 50 give a rate of
            // 20 and a PEEP of 5, on the component and in the logged doses.
            s.Do("click Toolbar/nasal_cannula", "click Head/BVM", "wait 1", "drag Manual Resuscitator/Ventilation Rate 100 0", "drag Manual Resuscitator/PEEP 50 0", "click Dropdown/Close Item");
            var bvm = p.appliedItems["bvm"].GetComponent<BVMApplied>();
            Assert.Equal(20, bvm.ventRate);
            Assert.Equal(20, Last(p, "Set BVM Rate").eventDose);
            Assert.Equal(5, Last(p, "Set BVM PEEP").eventDose);
            float last = p.lastBreath;
            // At 20 a minute a breath is due every 3 seconds, so 3.5 seconds must move lastBreath
            // on.
            s.Do("wait 3.5");
            Assert.True(p.lastBreath > last);
            // Discontinuing the bag also takes off the capnography attached to it.
            s.Do("click Head/BVM", "wait 1", "click Manual Resuscitator/Discontinue", "wait 1");
            Assert.False(p.appliedItems.ContainsKey("bvm") || p.appliedItems.ContainsKey("capnography"));

            // The bag's sensor again, then a surgical airway: the sensor goes to the tube in the neck, and the bag off the mouth.
            s.Do("click Toolbar/bvm", "click male_mouth", "click Toolbar/capnography", "click Head/BVM", "wait 1", "click Toolbar/scalpel", "click male_neck", "wait 1");
            Assert.Equal("Surgical Airway: Successful", Last(p, "cric").message);
            Assert.Equal("Capnography attached to endotracheal tube", Last(p, "Capnography").message);
            Assert.False(p.appliedItems.ContainsKey("bvm"));
        }

        [Fact]
        public void NasalCapnographyShowsEtco2OnTheMonitor()
        {
            var p = Scenario(out var s, "CardiacChestPain");
            // The monitor shows "---" for etco2 while no sensor is on.
            var monitor = Object.FindObjectOfType<LifePakApplied>();
            Assert.Equal("---", monitor.etco2Text.text);
            // On the responsive patient the laryngoscope only raises the intubation notification;
            // after ten seconds the nasal sensor gives an etco2 of 20 to 60 and a trace whose
            // points are not all at one height.
            s.Do("click Toolbar/capnography", "click male_nose", "click Toolbar/laryngoscope", "click male_mouth", "wait 10");
            Assert.Equal("Endotracheal Intubation", s.Do("show Notification/Title").Trim());
            Assert.Equal("Nasal Capnography Applied(Clone)", p.appliedItems["capnography"].name);
            Assert.InRange(int.Parse(monitor.etco2Text.text), 20, 60);
            var wave = monitor.co2Trace.GetComponent<Shapes.Polyline>().points.Select(pt => pt.point.y).ToList();
            Assert.True(wave.Max() > wave.Min());
        }

        [Fact]
        public void NeedleDecompressionAtFourSites()
        {
            var p = Scenario(out var s, "CardiacArrest");
            string[] sites = { "landmark_left", "landmark_right", "landmark_lower_left", "landmark_lower_right" };
            // The needle on the chest itself applies nothing; only the four landmark objects take
            // it.
            s.Do("click Toolbar/needle_d", "click male_chest", "wait 1");
            Assert.DoesNotContain(p.appliedItems.Keys, k => k.StartsWith("needle_d_"));
            // The needle picked at the start serves the first site; after each use the toolbar
            // click picks it up again for the next.
            foreach (var site in sites) s.Do("click " + site, "wait 1", "click Toolbar/needle_d", "wait 1");
            var events = p.eventList.Where(e => e.eventName == "needle_d").ToList();
            // One needle_d event per site, in the order tried, each targeted at its landmark, and
            // four needle_d_ items applied.
            Assert.Equal(sites, events.Select(e => e.eventTarget));
            Assert.Equal(4, p.appliedItems.Keys.Count(k => k.StartsWith("needle_d_")));
            // The needle picked up again offers no site already used.
            Assert.All(sites, x => Assert.StartsWith("no active object", s.Do("click " + x)));
        }
    }
}
