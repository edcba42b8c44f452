// The tutorials (issue 13): picked in the main menu's tutorial window, started in the Tutorial scene, followed
// step by step through their bar's text.
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests
    {
        /// <summary>Main menu → Tutorials → the tutorial → Start, then the dispatch's Start.</summary>
        static Session StartTutorial(string name, bool keepPrefs = false)
        {
            var s = Play.Start(keepPrefs: keepPrefs);
            s.Do("click Tutorials", "wait 3", "click Tutorial Window/" + name, "click Tutorial Window/Start", "wait 5", "click Dispatch/Start Button", "wait 2");
            return s;
        }

        static string Bar(Session s) => s.Do("show Tutorial Bar/TutorialContent");

        [Fact]
        public void FirstTutorialStartsAndItsBarMinimises()
        {
            var s = StartTutorial("Tutorial");
            Assert.NotNull(Object.FindObjectOfType<TutorialBarMain>());
            Assert.Contains("Try minimizing this popup now", Bar(s));
            s.Do("click Tutorial Bar/Arrow Button", "wait 2");
            Assert.Contains("hold down the <color=#E06538>Right Mouse Button</color>", Bar(s));
        }

        [Fact]
        public void AirwayBreathingWrongMenuIsCorrected()
        {
            var s = StartTutorial("TutorialAirwayBreathing");
            s.Do("click Menu Options/Other", "wait 2");
            Assert.Contains("You have selected an incorrect menu", Bar(s));
            s.Do("click Menu Options/Breathing", "wait 2");
            Assert.Contains("Apply a <color=#E06538>Non-Rebreather Mask</color> to the patient now", Bar(s));
            s.Do("click nrb", "wait 1", "click male_mouth", "wait 2", "click NRB Applied(Clone)", "wait 2");
            Assert.Contains("Change the flow rate to 15L/min", Bar(s));
            s.Do("drag Flow Rate 300 0", "wait 2", "click Discontinue", "wait 2", "click Menu Options/Airway", "wait 2");
            var phys = Object.FindObjectOfType<Physiology>();
            Assert.Equal("Unresponsive", phys.LOC);
            s.Do("click opa", "wait 1", "click male_mouth", "wait 6");
            Assert.Contains("This patient has now vomitted", Bar(s));
            s.Do("click yaunkauer", "wait 1", "click male_mouth", "wait 2");
            Assert.Contains("Assessment", Bar(s));
            Assert.Contains("opa", phys.appliedItems.Keys);
        }

        [Fact]
        public void RemovingAMandatoryItemRestartsAndEndingSetsTheKey()
        {
            var s = StartTutorial("TutorialAirwayBreathing");
            s.Do("click Menu Options/Breathing", "wait 2", "click nrb", "wait 1", "click male_mouth", "wait 2", "click NRB Applied(Clone)", "wait 2", "click Discontinue", "wait 6");
            Assert.Contains("Tutorial Failed", s.Do("show Error Popup"));
            s.Do("click Error Popup/Right Button", "wait 3");
            Assert.Contains("To begin, navigate to the <color=#E06538>Breathing</color> menu", Bar(s));
            Assert.DoesNotContain("nrb", Object.FindObjectOfType<Physiology>().appliedItems.Keys);
            s.Do("click Dispatch/Start Button", "wait 2", "click endscenario", "wait 1", "click End Scenario Popup/Confirm", "wait 3", "click Return To Main Menu", "wait 5", "click Tutorials", "wait 3");
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialAirwayBreathing"));
            Assert.Equal("✓", s.Do("show Tutorial Window/TutorialAirwayBreathing/Checkmark").Trim());
            Assert.Equal("", s.Do("show Tutorial Window/TutorialBasics/Checkmark"));
        }

        [Fact]
        public void IVAccessFirstCannulaFailsThenTheSecondTakes()
        {
            var s = StartTutorial("TutorialIVAccess");
            s.Do("click traumashears", "wait 1", "click male_shirt", "wait 1", "click male_pants", "wait 1", "click male_shoes", "wait 2");
            Assert.Contains("now select the <color=#E06538>IV/IO</color> menu", Bar(s));
            // The shears are still in hand: the wrong item for the IV step.
            s.Do("click Menu Options/IV/IO", "wait 4");
            Assert.Contains("You have selected the incorrect item", Bar(s));
            s.Do("click iv_cathlon", "wait 2", "click male_arm_lower_left", "wait 2");
            Assert.Contains("This vascular access attempt was unsuccessful", Bar(s));
            s.Do("click iv_cathlon", "wait 2", "click iv_cathlon", "wait 2", "click male_arm_lower_left", "wait 2");
            Assert.Contains("the <color=#E06538>IV</color> cannulation was successful", Bar(s));
            Assert.Contains("iv_forearm_left", Object.FindObjectOfType<Physiology>().appliedItems.Keys);
        }
    }
}
