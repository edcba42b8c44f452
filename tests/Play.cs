// Test helpers: a fresh run of the game through the host, with its own saved settings file.
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Play
    {
        /// <summary>A new run from the given scene, with an empty PlayerPrefs file unless one is kept from an earlier run.</summary>
        public static Session Start(int seed = 0, string scene = "Main Menu", bool keepPrefs = false)
        {
            if (!keepPrefs)
            {
                // A fresh run on a fresh machine; a restart keeps what the last run saved.
                string file = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".json");
                System.Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
            }
            PlayerPrefs.Reload();
            Time.timeScale = 1;
            return new Session(seed, scene);
        }

        /// <summary>From the main menu: New Scenario, the scope and tutorial prompts answered No, a user-defined pick, Start; waits for the scene.</summary>
        public static void StartScenario(Session s, string scenario)
        {
            s.Do("click New Scenario", "wait 1");
            if (s.Do("show Error Popup").Contains("Scope of Practice")) s.Do("click Error Popup/Right Button", "wait 1");
            if (s.Do("list").Contains("Tutorial Popup/No")) s.Do("click Tutorial Popup/No");
            s.Do("wait 4", "click User Defined", "wait 1", "click User Scenarios/" + scenario, "click User Defined Window/Start", "wait 5");
        }

        /// <summary>Runs each line as a user's action; returns what the last one printed.</summary>
        public static string Do(this Session s, params string[] lines)
        {
            string output = "";
            foreach (var l in lines) output = s.Execute(l);
            return output;
        }
    }
}
