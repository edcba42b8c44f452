// The start: the main menu lists its buttons, and a scenario is reached, dispatched and ticks.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void MainMenuListsItsButtons()
        {
            // Started without a seed; the "list" output must contain each button's full path under
            // the main menu canvas.
            var s = Play.Start();
            string list = s.Do("list");
            foreach (var b in new[] { "New Scenario", "Tutorials", "Join Class", "Settings", "Quit" })
                Assert.Contains("Canvas/Main Menu/" + b, list);
        }

        [Fact]
        public void ScenarioIsDispatchedAndTicks()
        {
            var s = Play.Start(seed: 3);
            Play.StartScenario(s, "CardiacArrest");
            string dispatch = s.Do("show Dispatch");
            // Dispatch text is checked against fields of the IScene component on the Physiology
            // object.
            var scene = (IScene)Object.FindObjectOfType<Physiology>().GetComponent(typeof(IScene));
            Assert.Contains("Location: " + scene.dispatchLocation, dispatch);
            Assert.Contains("XStreet1: " + scene.xStreet1, dispatch);
            var phys = Object.FindObjectOfType<Physiology>();
            // Before Start is pressed the time scale is 0 and nothing has been logged.
            Assert.Equal(0, Time.timeScale);
            Assert.Empty(phys.eventList);

            // Thirty seconds after Start, time runs at scale 1 and ScenarioStart is logged.
            s.Do("click Dispatch/Start Button", "wait 30");
            Assert.Equal(1, Time.timeScale);
            Assert.Contains(phys.eventList, e => e.eventName == "ScenarioStart");
            Assert.True(phys.patientData.ContainsKey("heartRate"));
        }
    }
}
