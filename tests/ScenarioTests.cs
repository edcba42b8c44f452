using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class ScenarioTests
    {
        readonly ITestOutputHelper o;
        public ScenarioTests(ITestOutputHelper o) { this.o = o; }
        static Physiology Phys => Object.FindObjectOfType<Physiology>();
        static object F(string name) { var sc = Phys.GetComponent(typeof(IScenario)); return sc.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.GetValue(sc); }

        [Fact]
        public void Explore()
        {
            foreach (var name in new[] {"CardiacChestPain","CardiacTachycardia","EndocrineHypoglycemia","ImmunologyAnaphylaxis","NeurologicalSeizure","NeurologicalStroke","RespiratoryAsthma","ToxicologyOpioidOverdose" })
            foreach (var seed in new[] { 1, 2, 3, 4, 5, 6 })
            {
                var s = Play.Start(seed);
                Play.StartScenario(s, name);
                var sc = Phys.GetComponent(typeof(IScenario));
                var st = sc.GetType().GetField("scenarioStable", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                o.WriteLine(name + " " + seed + " " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " " + F("scenarioType") + " " + (st == null ? "" : st.GetValue(sc)) + " " + Phys.LOC + " " + Phys.currentRhythm + " hr" + Phys.heartRate + " gl" + Phys.glucose);
            }
        }
    }
}
