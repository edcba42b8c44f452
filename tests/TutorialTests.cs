// The tutorials: picked in the main menu's tutorial window, started in the Tutorial scene, followed
// step by step through their bar's text.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test opens a tutorial from the main menu, follows its steps with clicks and drags, and
    /// checks the tutorial bar's text where a step can go wrong. Most end by checking the
    /// tutorial's PlayerPrefs key and the checkmark in the reopened tutorial window.
    /// </summary>
    public class TutorialTests
    {
        /// <summary>Main menu → Tutorials → the tutorial → Start, then the dispatch's Start.</summary>
        static Session StartTutorial(string name)
        {
            var s = Play.Start();
            // The tutorial is picked by its object name in the window; five seconds let the
            // Tutorial scene load before dispatch starts.
            s.Do("click Tutorials", "wait 3", "click Tutorial Window/" + name, "click Tutorial Window/Start", "wait 5", "click Dispatch/Start Button", "wait 2");
            return s;
        }

        /// <summary>
        /// The bar's text keeps its rich-text colour tags, so the expected strings include them
        /// literally.
        /// </summary>
        static string Bar(Session s) => s.Do("show Tutorial Bar/TutorialContent");

        /// <summary>
        /// Clicks the second results row, as the bar's last step asks, then advances the bar,
        /// returns to the main menu and reopens Tutorials so the checkmark can be read.
        /// </summary>
        static void EndAndReturn(Session s) => s.Do("click Results Bar(Clone)[1]", "wait 2", "click Tutorial Bar/Arrow Button", "wait 1", "click Return To Main Menu", "wait 5", "click Tutorials", "wait 3");

        [Fact]
        public void BasicsRunToTheEndScreenAndSetTheKey()
        {
            var s = StartTutorial("TutorialBasics");
            // Three right-button drags on the chest after the bar is advanced.
            s.Do("click Tutorial Bar/Arrow Button", "wait 2", "drag male_chest 300 0 right", "wait 2", "drag male_chest 0 300 right", "wait 2", "drag male_chest 0 -300 right", "wait 2");
            // The Airway menu is chosen on purpose first, so the bar's correction can be checked.
            s.Do("click Menu Options/Airway", "wait 2");
            Assert.Contains("You have selected the incorrect menu", Bar(s));
            s.Do("click Menu Options/Other", "wait 2");
            Assert.Contains("Click <color=#E06538>Trauma Shears</color> once", Bar(s));
            // The shears are clicked again after use, as in the other tutorials, before the next
            // item is taken.
            s.Do("click traumashears", "wait 2", "click male_shirt", "wait 2", "click traumashears", "wait 2", "click tourniquet", "wait 2", "click male_arm_upper_left", "wait 2",
                "click Bicep.L/Tourniquet Upper Arm Left", "wait 2", "click Tourniquet/Buttons/Discontinue", "wait 2", "click Top Bar/Arrow Button", "wait 2",
                "click stopwatch", "wait 2", "click Stopwatch/Play Pause", "wait 2", "click Stopwatch/Reset", "wait 2", "click Fast Forward", "wait 32",
                "click Stopwatch/Play Pause", "wait 1", "click Stopwatch/Close", "wait 2", "click transferpatient", "wait 2", "click Transport Popup/Emergent", "wait 3");
            // Emergent transport must have set inAmbulance before the scenario is ended.
            Assert.True(Object.FindObjectOfType<Physiology>().inAmbulance);
            s.Do("click endscenario", "wait 1", "click End Scenario Popup/Confirm", "wait 3");
            Assert.Contains("Click on any item in the <color=#E06538>Scenario Results</color> list", Bar(s));
            EndAndReturn(s);
            // A finished tutorial stores 1 under its own key.
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialBasics"));
            Assert.Equal("✓", s.Do("show Tutorial Window/TutorialBasics/Checkmark").Trim());
        }

        /// <summary>The medication manager's bench: the saline vial, its lid, a 12 mL syringe with 6 mL of air pushed in and 6 mL drawn,
        /// out, wasted to 5, labelled, kept among the prepared medications.</summary>
        static readonly string[] Bench = { "click normalsaline", "click Add Medication", "wait 2", "click Lid", "wait 2", "click 12mL", "click Add Syringe", "wait 2",
            "drag Plunger 0 -54", "wait 2", "drag Barrel 0 300", "wait 2", "drag Plunger 0 54", "drag Plunger 0 -54", "wait 1", "drag Barrel 0 -200", "wait 3",
            "drag Barrel 0 -300", "wait 1", "drag Plunger 0 10", "wait 2", "click Add Label", "wait 0.1", "type LabelField Saline 5 mL", "click Label Popup/OK", "wait 2",
            "drag Barrel -740 380", "wait 2", "click Close Item", "wait 3" };

        [Fact]
        public void FirstTutorialRunsToTheEndScreenAndSetsItsKey()
        {
            var s = StartTutorial("Tutorial");
            // Only this tutorial is checked for a TutorialBarMain component.
            Assert.NotNull(Object.FindObjectOfType<TutorialBarMain>());
            // A middle-button drag on the chest and the wrong menu come before the Assessment
            // menu.
            s.Do("click Tutorial Bar/Arrow Button", "wait 2", "drag male_chest 300 0 right", "wait 2", "drag male_chest 0 100 middle", "wait 2", "click Menu Options/Other", "wait 2");
            Assert.Contains("Return to the <color=#E06538>Assessment</color> menu", Bar(s));
            s.Do("click Menu Options/Assessment", "wait 2");
            Assert.Contains("Select <color=#E06538>Check Responsiveness</color>", Bar(s));
            // Monitor child index 11, the same button Controls calls "dial".
            const string Dial = "Patient Model/Lifepak Monitor/Lifepak Monitor[8]/Lifepak Monitor[11]";
            // Responsiveness is picked twice around the shirt click, and the dial pressed twice;
            // 24 seconds let the 12-lead print before it is opened.
            s.Do("click responsiveness", "wait 2", "click male_shirt", "wait 2", "click responsiveness", "wait 2", "click traumashears", "wait 2", "click male_shirt", "wait 2",
                "click Allergies", "wait 2", "click 12lead", "wait 1", "click male_chest", "wait 2", "click Patient Model/Lifepak Monitor", "wait 1",
                "click Patient Model/Lifepak Monitor/Lifepak Monitor[8]/Lifepak Monitor[3]", "wait 1", "click " + Dial, "wait 1", "click " + Dial, "wait 24",
                "click Printouts/ECG Slot(Clone)", "wait 2", "click 12 Lead Popup/Close", "wait 2", "click Close Item", "wait 2", "click Menu Options/IV/IO", "wait 2",
                "click iv_cathlon", "wait 1", "click male_arm_lower_left", "wait 2", "click iv_saline", "wait 1", "click Saline Lock Left Arm", "wait 2", "click Bag Left Arm", "wait 2",
                "click Close Item", "wait 2", "click Menu Options/Medications", "wait 2", "click medicationmanager", "wait 2");
            Assert.Contains("Select <color=#E06538>Normal Saline 10mL</color>", Bar(s));
            s.Do(Bench);
            Assert.Contains("Click your prepared syringe to select it", Bar(s));
            // The prepared syringe is pushed into the saline lock with a 600-pixel drag before
            // transport and ending.
            s.Do("click Prepared Slot(Clone)", "wait 2", "click Saline Lock Left Arm", "wait 2", "drag Plunger 0 -600", "wait 2", "click Medication Administration/Discontinue", "wait 2",
                "click transferpatient", "wait 2", "click Transport Popup/Emergent", "wait 3", "click endscenario", "wait 1", "click End Scenario Popup/Confirm", "wait 3");
            // This bar text is worded in lower case, unlike the basics tutorial's.
            Assert.Contains("Click on any item in the scenario results list", Bar(s));
            EndAndReturn(s);
            // The key is "TutorialMain", although the window object is named "Tutorial".
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialMain"));
            Assert.Equal("✓", s.Do("show Tutorial Window/Tutorial/Checkmark").Trim());
        }

        [Fact]
        public void AssessmentRunsToTheEndScreenAndSetsItsKey()
        {
            var s = StartTutorial("TutorialAssessment");
            s.Do("click WhatHappened", "wait 1", "click Symptoms", "wait 1", "click Allergies", "wait 2", "click traumashears", "wait 1", "click male_shirt", "wait 1",
                "click male_pants", "wait 1", "click male_shoes", "wait 2", "click traumashears", "wait 1", "click responsiveness", "wait 1", "click male_head", "wait 2");
            // Responsiveness checked on the head: the step waits for the chest.
            Assert.Contains("Select <color=#E06538>Check Responsiveness</color>", Bar(s));
            // Responsiveness goes on the chest before pulse and inspection at the neck.
            s.Do("click male_chest", "wait 2", "click pulse", "wait 1", "click male_neck", "wait 2", "click inspect", "wait 1", "click male_neck", "wait 2");
            Assert.Contains("Use the <color=#E06538>Palpate</color> action to locate the injury", Bar(s));
            s.Do("click palpate", "wait 1", "click male_leg_upper_left", "wait 2", "click stethoscope", "wait 2", "click auscultate_heart", "wait 1",
                "click auscultate_upper_left", "wait 1", "click auscultate_upper_right", "wait 2", "click stethoscope", "click thermometer", "click male_ear_left", "wait 1",
                "click glucometer", "click male_hand_right", "wait 2");
            Assert.Contains("click <color=#E06538>End Scenario</color> to conclude this tutorial", Bar(s));
            s.Do("click endscenario", "wait 1", "click End Scenario Popup/Confirm", "wait 3");
            Assert.Contains("Click <color=#E06538>Return To Main Menu</color>", Bar(s));
            // This tutorial returns to the menu directly, without clicking a results row first.
            s.Do("click Return To Main Menu", "wait 5", "click Tutorials", "wait 3");
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialAssessment"));
            Assert.Equal("✓", s.Do("show Tutorial Window/TutorialAssessment/Checkmark").Trim());
        }

        [Fact]
        public void MedicationsRunToTheEndScreenAndSetTheKey()
        {
            var s = StartTutorial("TutorialMedications");
            // The Airway menu is chosen after Medications to trigger the bar's correction.
            s.Do("click Menu Options/Medications", "wait 2", "click Menu Options/Airway", "wait 2");
            Assert.Contains("You have selected an incorrect menu", Bar(s));
            // Glucagon is pushed at the thigh and epinephrine into the saline lock, each with a
            // 1200-pixel drag, before the saline line is hung.
            s.Do("click Menu Options/Medications", "wait 2", "click dextabs", "wait 1", "click Mouth", "wait 2", "click Menu Options/Assessment", "wait 1",
                "click traumashears", "wait 1", "click male_shirt", "wait 1", "click male_pants", "wait 2", "click traumashears", "click Menu Options/Medications", "wait 2",
                "click glucagon", "wait 2", "click male_leg_upper_left", "wait 2", "drag Plunger 1200 0", "wait 2", "click Medication Administration/Discontinue", "wait 2",
                "click Menu Options/IV/IO", "wait 2", "click iv_cathlon", "wait 1", "click male_arm_lower_left", "wait 2", "click Menu Options/Medications", "wait 2",
                "click epipushdose", "wait 2", "click Saline Lock Left Arm", "wait 2", "drag Plunger 1200 0", "wait 2", "click Medication Administration/Discontinue", "wait 2",
                "click Menu Options/IV/IO", "wait 2", "click iv_saline", "wait 1", "click Saline Lock Left Arm", "wait 2", "click Menu Options/Medications", "wait 2",
                "click medicationmanager", "wait 2");
            var phys = Object.FindObjectOfType<Physiology>();
            // The IM glucagon must be logged before the bench is used.
            Assert.Contains(phys.eventList, e => e.eventName == "IMGlucagon");
            s.Do(Bench);
            // Clicking the prepared slot once more after the push brings the bar's concluding
            // text.
            s.Do("click Prepared Slot(Clone)", "wait 2", "click Bag Left Arm", "wait 2", "drag Plunger 0 600", "wait 2", "click Close Item", "wait 3",
                "click Prepared Slot(Clone)", "wait 2");
            Assert.Contains("This concludes the Medications tutorial", Bar(s));
            s.Do("click endscenario", "wait 1", "click End Scenario Popup/Confirm", "wait 3");
            // The instructed push of epinephrine 1:10,000 is the right dose.
            var epi = Object.FindObjectsOfType<ResultsBar>().First(r => r.titleText.text.Contains("Epinephrine"));
            // The epinephrine row's indicator sprite must be the check sprite.
            Assert.Equal(epi.spriteCheck, epi.indicator.sprite);
            s.Do("click Return To Main Menu", "wait 5", "click Tutorials", "wait 3");
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialMedications"));
            Assert.Equal("✓", s.Do("show Tutorial Window/TutorialMedications/Checkmark").Trim());
        }

        [Fact]
        public void PumpRunsToTheEndScreenAndSetsTheKey()
        {
            var s = StartTutorial("TutorialPump");
            // The glucometer is the wrong item here, and the bar says so.
            s.Do("click traumashears", "wait 1", "click male_shirt", "wait 1", "click traumashears", "click glucometer", "wait 2");
            Assert.Contains("You have selected an incorrect item or action", Bar(s));
            // The cannula is placed at the forearm twice before the pump goes on the lock.
            s.Do("click iv_cathlon", "wait 2", "click male_arm_lower_left", "wait 2",
                "click iv_cathlon", "wait 1", "click male_arm_lower_left", "wait 2", "click iv_pump", "wait 1", "click Saline Lock Left Arm", "wait 2",
                "click iv_saline_100", "wait 1", "click IV Pump(Clone)", "wait 2", "click Menu Options/Medications", "wait 1", "click medicationmanager", "wait 2");
            // Magnesium: 4 mL drawn (4 mL of air pushed in first), out of the vial, kept, given into the pump's bag.
            s.Do("click magsulfate", "click Add Medication", "wait 2", "click 12mL", "click Add Syringe", "wait 2", "click Lid", "wait 1", "drag Plunger 0 -36", "wait 1",
                "drag Barrel 0 300", "wait 2", "drag Plunger 0 36", "drag Plunger 0 -36", "wait 2", "drag Barrel 0 -200", "wait 3", "drag Barrel 0 -300", "wait 2",
                "drag Barrel -740 380", "wait 2", "click Close Item", "wait 2", "click Prepared Slot(Clone)", "wait 2", "click Bag IV Pump", "wait 2", "drag Plunger 0 600", "wait 2",
                "click Medication Administration/Discontinue", "wait 2", "click IV Pump(Clone)", "wait 2", "click Presets/magsulfate", "wait 2");
            // After the magnesium preset, the bar waits for Apply.
            Assert.Contains("Click <color=#E06538>Apply Settings</color> to continue", Bar(s));
            s.Do("click Pump Settings/Apply", "wait 2", "click Current Settings/Start", "wait 2", "click Close Item", "wait 2");
            Assert.Contains("This concludes the IV Pump tutorial", Bar(s));
            // Starting the pump must have logged PumpStart.
            Assert.Contains(Object.FindObjectOfType<Physiology>().eventList, e => e.eventName == "PumpStart");
            s.Do("click endscenario", "wait 1", "click End Scenario Popup/Confirm", "wait 3", "click Return To Main Menu", "wait 5", "click Tutorials", "wait 3");
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialPump"));
        }

        /// <summary>
        /// Unlike the scenario tests' prefix, this one ends at the last "Lifepak Monitor", so B
        /// appends the index directly.
        /// </summary>
        const string Mon = "Patient Model/Lifepak Monitor/Lifepak Monitor[8]/Lifepak Monitor";
        static readonly string[] Controls = { "home", "nibp", "print", "12lead", "energyup", "energydown", "charge", "sync", "pacer", "rate", "current", "dial", "shock", "pause" };
        /// <summary>
        /// Returns the whole click command: B("nibp") gives "click Patient Model/Lifepak
        /// Monitor/Lifepak Monitor[8]/Lifepak Monitor[1]".
        /// </summary>
        static string B(string c) => "click " + Mon + "[" + System.Array.IndexOf(Controls, c) + "]";
        /// <summary>
        /// Times(4, B("energydown")) gives four identical commands for one Do call.
        /// </summary>
        static string[] Times(int n, string line) => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Repeat(line, n));

        /// <summary>Turns the speed dial n detents by dragging its grip with README's tutorial drags: on (clockwise) for a positive n, back for a negative one.</summary>
        static void Turn(Session s, int n)
        {
            // One drag on the dial's grip per detent, its direction chosen by n's sign; n of 0
            // drags nothing.
            for (int i = 0; i < System.Math.Abs(n); i++) s.Do("drag " + Mon + "[11]/Lifepak Monitor " + (n > 0 ? "-130 -20" : "-100 60"), "wait 0.3");
        }

        [Fact]
        public void PatientMonitorRunsToTheEndScreenAndSetsTheKey()
        {
            var s = StartTutorial("TutorialPatientMonitor");
            s.Do("click pulse_oximeter", "wait 1", "click male_hand_left", "wait 2", "click Menu Options/Airway", "wait 2");
            Assert.Contains("You have selected an incorrect menu", Bar(s));
            s.Do("click Menu Options/Assessment", "wait 2", "click traumashears", "wait 1", "click male_shirt", "wait 2", "click traumashears",
                "click bpcuff", "wait 1", "click male_arm_upper_left", "wait 2", "click 12lead", "wait 1", "click male_chest", "wait 2", "click capnography", "wait 1",
                "click male_nose", "wait 2", "click Patient Model/Lifepak Monitor", "wait 2", B("nibp"), "wait 22");
            // The applied monitor is read for its message text, pacing rate and pacing current.
            var lp = Object.FindObjectOfType<LifePakApplied>();
            Turn(s, 2);   // spun, then back to the HR box
            Turn(s, -1);
            s.Do("wait 3", B("dial"), "wait 2", B("home"), "wait 2");
            Turn(s, 3);
            s.Do("wait 2", B("dial"), "wait 2", "click interval", "wait 2", "click interval_3", "wait 2", "click nibpstart", "wait 2", B("print"), "wait 8",
                "click Printouts/ECG Slot(Clone)", "wait 2", "click 12 Lead Popup/Close", "wait 2", B("12lead"), "wait 2");
            Turn(s, -4);
            // After turning back four detents, the monitor's message must read "AGE: 36".
            Assert.Equal("AGE: 36", lp.messageText.text);
            s.Do("wait 1", B("dial"), "wait 2", B("dial"), "wait 16",
                "click Printouts/ECG Slot(Clone)[1]", "wait 2", "click 12 Lead Popup/Close", "wait 2", "click Close Item", "wait 2", "click Menu Options/Circulation", "wait 2",
                "click defibpads", "wait 1", "click male_chest", "wait 2", "click Patient Model/Lifepak Monitor", "wait 2", B("pacer"), "wait 2", B("rate"), "wait 1");
            // One press of rate must leave the pacing rate at 70.
            Assert.Equal(70, lp.pacingRate);
            s.Do("wait 2", B("current"), "wait 1");
            var phys = Object.FindObjectOfType<Physiology>();
            // Turns by the gap to the threshold, plus 19, over 10 in integer division: a threshold
            // of 60 and a current of 30 give 49 / 10 = 4 detents.
            Turn(s, (phys.pacingThreshold + 19 - lp.pacingCurrent) / 10);
            s.Do("wait 10");
            Assert.Contains("Hold down the <color=#E06538>PAUSE</color> button now", Bar(s));
            // Pause held, pacing off, then synchronized cardioversion at 100 J and defibrillation at 360 J.
            s.Do("drag " + Mon + "[13] 0 0", "wait 2", B("pacer"), "wait 2", B("sync"), "wait 2");
            // Four energy-down presses come before charging.
            s.Do(Times(4, B("energydown")));
            s.Do("wait 2", B("charge"), "wait 4", "click Patient Monitor/Stand Clear", "wait 2");
            // A synchronized shock waits for a QRS while the button is held: held again until it is delivered.
            for (int i = 0; i < 8 && !phys.eventList.Exists(e => e.eventName == "Cardioversion"); i++) s.Do("drag " + Mon + "[12] 0 0");
            s.Do("wait 3");
            // Ten energy-up presses before the defibrillation charge and shock.
            s.Do(Times(10, B("energyup")));
            s.Do("wait 2", B("charge"), "wait 10", "click Patient Monitor/Stand Clear", "wait 2", "drag " + Mon + "[12] 0 0", "wait 3");
            Assert.Contains("You may now close the <color=#E06538>Patient Monitor</color> window", Bar(s));
            Assert.Contains(phys.eventList, e => e.eventName == "Cardioversion");
            s.Do("click Close Item", "wait 2", "click endscenario", "wait 1", "click End Scenario Popup/Confirm", "wait 3", "click Return To Main Menu", "wait 5", "click Tutorials", "wait 3");
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialPatientMonitor"));
        }

        [Fact]
        public void AirwayBreathingRunsToTheEndScreenAfterAWrongMenu()
        {
            var s = StartTutorial("TutorialAirwayBreathing");
            // The Other menu is the wrong choice, and the bar must say so.
            s.Do("click Menu Options/Other", "wait 2");
            Assert.Contains("You have selected an incorrect menu", Bar(s));
            s.Do("click Menu Options/Breathing", "wait 2");
            Assert.Contains("Apply a <color=#E06538>Non-Rebreather Mask</color> to the patient now", Bar(s));
            s.Do("click nrb", "wait 1", "click male_mouth", "wait 2", "click NRB Applied(Clone)", "wait 2");
            Assert.Contains("Change the flow rate to 15L/min", Bar(s));
            // The flow rate is dragged 300 px before the mask is discontinued.
            s.Do("drag Flow Rate 300 0", "wait 2", "click Discontinue", "wait 2", "click Menu Options/Airway", "wait 2");
            var phys = Object.FindObjectOfType<Physiology>();
            Assert.Equal("Unresponsive", phys.LOC);
            // Six seconds after the OPA, the bar reports vomiting.
            s.Do("click opa", "wait 1", "click male_mouth", "wait 6");
            Assert.Contains("This patient has now vomitted", Bar(s));
            s.Do("click yaunkauer", "wait 1", "click male_mouth", "wait 2");
            Assert.Contains("Assessment", Bar(s));
            // The OPA stays applied through the suction.
            Assert.Contains("opa", phys.appliedItems.Keys);
            s.Do("click Menu Options/Assessment", "wait 2", "click traumashears", "wait 1", "click male_shirt", "wait 2", "click traumashears", "click stethoscope", "wait 1",
                "click auscultate_upper_left", "wait 1", "click auscultate_upper_right", "wait 2", "click stethoscope", "wait 1", "click Menu Options/Airway", "wait 2",
                "click OPA Applied(Clone)", "wait 1", "click Oral Airway/Buttons/Discontinue", "wait 2", "click laryngoscope", "wait 1", "click male_mouth", "wait 2");
            Assert.Contains("apply <color=#E06538>Capnography</color> to the <color=#E06538>Endotracheal Tube</color>", Bar(s));
            // Capnography, the bag, suction and the bag again go on the ET tube in this order
            // before listening again.
            s.Do("click Menu Options/Assessment", "wait 1", "click capnography", "wait 1", "click ET Tube(Clone)", "wait 2", "click Menu Options/Breathing", "wait 1",
                "click bvm", "wait 1", "click ET Tube(Clone)", "wait 2", "click Head/BVM", "wait 2", "click Manual Resuscitator/Discontinue", "wait 2",
                "click Menu Options/Airway", "wait 2", "click deepsuction", "wait 1", "click ET Tube(Clone)", "wait 2", "click Menu Options/Breathing", "wait 1",
                "click bvm", "wait 1", "click ET Tube(Clone)", "wait 2", "click Menu Options/Assessment", "wait 1", "click stethoscope", "wait 1",
                "click auscultate_upper_left", "wait 1", "click auscultate_upper_right", "wait 2");
            Assert.Contains("the audible ronchi have diminished", Bar(s));
            s.Do("click stethoscope", "click endscenario", "wait 1", "click End Scenario Popup/Confirm", "wait 3", "click Return To Main Menu", "wait 5", "click Tutorials", "wait 3");
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialAirwayBreathing"));
            Assert.Equal("✓", s.Do("show Tutorial Window/TutorialAirwayBreathing/Checkmark").Trim());
        }

        [Fact]
        public void RemovingAMandatoryItemRestartsTheTutorial()
        {
            var s = StartTutorial("TutorialAirwayBreathing");
            // Discontinuing the mask the tutorial needs brings the failure popup after six
            // seconds.
            s.Do("click Menu Options/Breathing", "wait 2", "click nrb", "wait 1", "click male_mouth", "wait 2", "click NRB Applied(Clone)", "wait 2", "click Discontinue", "wait 6");
            Assert.Contains("Tutorial Failed", s.Do("show Error Popup"));
            // The popup's right button restarts at the first step, with the mask removed.
            s.Do("click Error Popup/Right Button", "wait 3");
            Assert.Contains("To begin, navigate to the <color=#E06538>Breathing</color> menu", Bar(s));
            Assert.DoesNotContain("nrb", Object.FindObjectOfType<Physiology>().appliedItems.Keys);
        }

        [Fact]
        public void IVAccessCannulaSalineBagAndIoWithRingers()
        {
            var s = StartTutorial("TutorialIVAccess");
            // Shirt, pants and shoes are cut while the shears stay in hand.
            s.Do("click traumashears", "wait 1", "click male_shirt", "wait 1", "click male_pants", "wait 1", "click male_shoes", "wait 2");
            Assert.Contains("now select the <color=#E06538>IV/IO</color> menu", Bar(s));
            // The shears are still in hand: the wrong item for the IV step.
            s.Do("click Menu Options/IV/IO", "wait 4");
            Assert.Contains("You have selected the incorrect item", Bar(s));
            s.Do("click iv_cathlon", "wait 2", "click male_arm_lower_left", "wait 2");
            // The first cannulation attempt must fail here.
            Assert.Contains("This vascular access attempt was unsuccessful", Bar(s));
            // The cannula is clicked twice before the second attempt, which must succeed.
            s.Do("click iv_cathlon", "wait 2", "click iv_cathlon", "wait 2", "click male_arm_lower_left", "wait 2");
            Assert.Contains("the <color=#E06538>IV</color> cannulation was successful", Bar(s));
            var phys = Object.FindObjectOfType<Physiology>();
            Assert.Contains("iv_forearm_left", phys.appliedItems.Keys);
            s.Do("click iv_saline", "wait 2", "click Saline Lock Left Arm", "wait 2", "click Bag Left Arm", "wait 2", "drag Fluid Infusions/Flow Rate/Drip Rate 60 0", "wait 2",
                "click Close Item", "wait 2", "click io_drill", "wait 2", "click male_leg_lower_right", "wait 2", "click iv_ringers", "wait 1", "click Shin.R/IO Needle Right Leg", "wait 2");
            Assert.Contains("Click on the <color=#E06538>IV Bag</color> that is attached to the patient's <color=#E06538>IO</color>", Bar(s));
            // The bag on the IO must be dripping at more than zero drops per minute.
            Assert.True(phys.appliedItems["bag_leg_right"].GetComponent<IVBag_Applied>().gttPerMin > 0);
            s.Do("click Bag Right Leg", "wait 2");
            Assert.Contains("The options available for this <color=#E06538>Fluid Infusion</color>", Bar(s));
            s.Do("click Close Item", "wait 2");
            Assert.Contains("This concludes the Vascular Access Tutorial", Bar(s));
            s.Do("click endscenario", "wait 1", "click End Scenario Popup/Confirm", "wait 3", "click Return To Main Menu", "wait 5", "click Tutorials", "wait 3");
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialIVAccess"));
        }
    }
}
