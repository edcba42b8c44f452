// The main menu's jobs: boot and version bar, new scenario, tutorials, settings, scope of practice, licence key,
// quit, bug reporting.
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Unity.Cloud.UserReporting.Plugin;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Returns the first loaded active object of type T, or null when there is none.
        /// </summary>
        static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

        [Fact]
        public void BootWritesDefaultsAnnouncesANewVersionOnceAndQuits()
        {
            var s = Play.Start();
            // A first start writes these defaults: defib energy 200, QRS volume 0, sound effects
            // 100 and music 50.
            Assert.Equal((100, 50, 200, 0), (PlayerPrefs.GetInt("soundEffectVolume"), PlayerPrefs.GetInt("musicVolume"), PlayerPrefs.GetInt("defaultDefibEnergy"), PlayerPrefs.GetInt("defaultQRSVolume")));
            // The unit strings are compared exactly as stored, spelling included.
            Assert.Equal(("canadian", "celcius"), (PlayerPrefs.GetString("glucoseunits"), PlayerPrefs.GetString("temperatureunits")));
            // Music volume 50 becomes an AudioSource volume of 0.5; the settings test checks the
            // same scale, with 80 giving 0.8.
            Assert.Equal(0.5f, Camera.main.GetComponent<AudioSource>().volume);
            Assert.Contains("v1.0", s.Do("show Main Menu"));
            Assert.Contains("updated to version 1.0", s.Do("show Version Bar"));

            var bar = Find<VersionBar>();
            s.Do("click Flipped Arrow Button", "wait 1");
            Assert.True(bar.textBarOpen);
            s.Do("click Arrow Button", "wait 1");
            Assert.False(bar.textBarOpen);
            s.Do("click Flipped Arrow Button", "wait 1", "click Logo", "wait 1");   // the pointer leaves the bar: it closes
            Assert.False(bar.textBarOpen);

            // The second start keeps prefs, so the new version has already been seen and is not
            // announced again.
            s = Play.Start(keepPrefs: true);
            Assert.DoesNotContain("updated", s.Do("show Version Bar"));
            // GAME_VERSION overrides the version the player reports; the finally clears it so
            // later tests see the default again.
            Environment.SetEnvironmentVariable("GAME_VERSION", "1.1");
            try
            {
                s = Play.Start(keepPrefs: true);
                Assert.Contains("updated to version 1.1", s.Do("show Version Bar"));
                Assert.Contains("v1.1", s.Do("show Main Menu"));
            }
            finally { Environment.SetEnvironmentVariable("GAME_VERSION", null); }

            s.Do("click Quit");
            // Quitting is checked through Player.quitRequested rather than by the process ending.
            Assert.True(Player.quitRequested);
        }

        [Fact]
        public void NewScenarioPromptsThenStartsThePickedScenario()
        {
            var s = Play.Start(seed: 1);
            s.Do("click New Scenario", "wait 2");
            // With no scope of practice set yet, New Scenario first asks for one, and the left
            // button opens the Scope window inside Settings.
            Assert.Contains("set your scope of practice", s.Do("show Error Popup"));
            s.Do("click Error Popup/Left Button", "wait 4");
            Assert.Contains("Scope Window/Back", s.Do("list"));
            s.Do("click Scope Window/Back", "wait 2", "click Settings Window/Back", "wait 5");

            // Tutorials not done: the tutorial prompt; "do not show" counts only once answered Yes or No.
            s.Do("click New Scenario", "wait 2", "click Do Not Show", "click Tutorial Popup/Cancel", "wait 2");
            Assert.False(PlayerPrefs.HasKey("skipTutorials"));
            // Answering No saves skipTutorials as 1 and goes on to the mode choice.
            s.Do("click New Scenario", "wait 2", "click Tutorial Popup/No", "wait 5", "click User Defined", "wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt("skipTutorials"));
            Assert.DoesNotContain("User Defined Window/Start", s.Do("list"));

            // Two scenarios are clicked, but only the last one starts: Stroke is present and
            // CardiacArrest is not.
            s.Do("click User Scenarios/CardiacArrest", "click User Scenarios/NeurologicalStroke", "click User Defined Window/Start", "wait 5");
            Assert.Contains(SceneManager.GetActiveScene().name, new[] { "CareHome", "Park", "Restaurant" });
            Assert.NotNull(Find<NeurologicalStroke>());
            Assert.Null(Find<CardiacArrest>());
            Assert.Equal("Neurological: Stroke", ScenarioVariables.scenarioFullName);
        }

        [Fact]
        public void RandomModeStartsOneOfTheSelectedScenarios()
        {
            var s = Play.Start(seed: 2);
            // Declining the scope prompt with the right button still marks the scope as set, as
            // the next assertion shows.
            s.Do("click New Scenario", "wait 2", "click Error Popup/Right Button", "wait 2", "click Tutorial Popup/No", "wait 5", "click Random", "wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt("scopeSet"));
            // The trailing newline keeps the check from matching the Add All line; Add is hidden
            // while nothing is picked.
            Assert.DoesNotContain("Random Window/Add\n", s.Do("list"));
            // Clicking CardiacArrest twice deselects it, so Add moves only RespiratoryAsthma and
            // EndocrineHypoglycemia; removing Hypoglycemia then leaves Asthma alone in the
            // selection.
            s.Do("click Available Scenarios/CardiacArrest", "click Available Scenarios/RespiratoryAsthma", "click Available Scenarios/CardiacArrest",
                "click Available Scenarios/EndocrineHypoglycemia", "click Random Window/Add");
            s.Do("click Selected Scenarios/EndocrineHypoglycemia", "click Random Window/Remove");
            string list = s.Do("list");
            Assert.Equal(new[] { "RespiratoryAsthma" }, list.Split('\n').Where(l => l.Contains("Selected Scenarios/")).Select(l => l.Split('/').Last()));
            Assert.Contains("Random Window/Start", list);

            s.Do("click Random Window/Add All");
            Assert.DoesNotContain("Available Scenarios/", s.Do("list"));
            s.Do("click Random Window/Start", "wait 5");
            var scenario = Find<Physiology>().GetComponent(typeof(IScenario));
            // Which scenario starts is not fixed; the test only requires the running component's
            // type to match ScenarioVariables.scenarioName.
            Assert.Equal(ScenarioVariables.scenarioName, scenario.GetType().Name);
        }

        [Fact]
        public void TutorialMenuMarksCompletedTutorialsAndStartsThePick()
        {
            // The first start gives fresh prefs; the key is then saved so the kept-prefs start
            // reads it at boot.
            Play.Start();
            PlayerPrefs.SetInt("TutorialPump", 1);   // completed in an earlier run
            PlayerPrefs.Save();
            var s = Play.Start(keepPrefs: true);
            s.Do("click Tutorials", "wait 4");
            Assert.Contains("✓", s.Do("show Tutorial Window/TutorialPump"));
            Assert.DoesNotContain("✓", s.Do("show Tutorial Window/TutorialBasics"));
            Assert.DoesNotContain("Tutorial Window/Start", s.Do("list"));
            // A pick is dropped on leaving the window: after Back and reopening, Start is hidden
            // again.
            s.Do("click Tutorial Window/TutorialPump", "click Tutorial Window/Back", "wait 5", "click Tutorials", "wait 4");
            Assert.DoesNotContain("Tutorial Window/Start", s.Do("list"));

            s.Do("click Tutorial Window/TutorialPump", "click Tutorial Window/TutorialBasics", "click Tutorial Window/Start", "wait 5");
            Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
            // TutorialBasics, the last one clicked before Start, must be running.
            Assert.NotNull(Find<TutorialBasics>());
        }

        /// <summary>
        /// Reads the eight shown setting values in a fixed order and joins them with commas,
        /// matching the layout of the saved string below.
        /// </summary>
        static string Values(Session s) => string.Join(",", new[] { "Temperature Units/Header/Label", "Glucose Units/Header/Label", "Window Mode/Header/Label",
            "Screen Resolution/Header/Label", "Default Defib Energy Value", "Default QRS Volume Value", "Sound Effects Volume Value", "Music Volume Value" }.Select(p => s.Do("show " + p).Trim()));

        [Fact]
        public void SettingsAreSavedAndReadBackAfterARestart()
        {
            var s = Play.Start();
            // The drags move the defaults 200, 0, 100 and 50 to 50, 40, 70 and 80 for defib
            // energy, QRS volume, sound effects and music.
            s.Do("click Settings", "wait 5", "drag Default Defib Energy -25 0", "drag Default QRS Volume 40 0", "drag Sound Effects Volume -30 0",
                "drag Music Volume 30 0", "click Temperature Units", "click °F", "click Glucose Units", "click mg/dL");
            Assert.Equal(0.8f, Camera.main.GetComponent<AudioSource>().volume, 3);

            // Resolution: keep, revert, and left alone for 10 seconds it reverts by itself.
            s.Do("click Screen Resolution", "click Dropdown Item(Clone)[0]", "wait 1");
            Assert.Contains("1280 x 720", s.Do("show Error Popup"));
            // The right button keeps 1280 x 720; item 1 is then chosen and reverted with the left
            // button, so the width stays 1280.
            s.Do("click Error Popup/Right Button", "wait 1", "click Screen Resolution", "click Dropdown Item(Clone)[1]", "wait 1", "click Error Popup/Left Button", "wait 1");
            Assert.Equal(1280, Screen.width);
            // Item 2 gives a width of 1920; the waits of 5 and then 6 seconds straddle the
            // 10-second limit, after which the unanswered change reverts to 1280.
            s.Do("click Screen Resolution", "click Dropdown Item(Clone)[2]", "wait 5");
            Assert.Equal(1920, Screen.width);
            s.Do("wait 6");
            Assert.Equal(1280, Screen.width);
            s.Do("click Window Mode", "click Maximized Window");
            Assert.Equal(FullScreenMode.MaximizedWindow, Screen.fullScreenMode);
            s.Do("click Window Mode", "click Windowed");
            Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);

            // Windowed mode, 1280 x 720 and the four dragged values, in the order that Values
            // reads them.
            const string saved = "°F,mg/dL,Windowed,1280 x 720 @ 60Hz,50,40,70,80";
            s.Do("click Settings Window/Back", "wait 5", "click Settings", "wait 5");
            Assert.Equal(saved, Values(s));
            // The player keeps the window in its saved settings: another machine's first run has its own, this one's restart these.
            string file = System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            s = Play.Start();
            s.Do("click Settings", "wait 5");
            Assert.Contains(",Fullscreen,1920 x 1080 @ 60Hz,", Values(s));
            System.Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
            s = Play.Start(keepPrefs: true);
            Assert.Equal(0.8f, Camera.main.GetComponent<AudioSource>().volume, 3);
            // Sound effects 70 becomes 0.7 on the main menu's AudioSource, while music 80 sets the
            // camera to 0.8.
            Assert.Equal(0.7f, Find<MainMenu>().GetComponent<AudioSource>().volume, 3);
            s.Do("click Settings", "wait 5");
            Assert.Equal(saved, Values(s));
        }

        [Fact]
        public void ScopeOfPracticeHidesTheInhalersItRulesOut()
        {
            var s = Play.Start(seed: 4);
            s.Do("click Settings", "wait 5", "click Scope of Practice", "wait 2");
            Assert.Equal(1, PlayerPrefs.GetInt("scope_albuterol_inhaled"));
            // Albuterol is toggled once, turning it off; salbutamol is toggled twice, turning it
            // off and back on, which gives 0 and 1.
            s.Do("click albuterol_inhaled/Toggle", "click salbutamol_inhaled/Toggle", "wait 1", "click salbutamol_inhaled/Toggle", "wait 1");
            Assert.Equal((0, 1), (PlayerPrefs.GetInt("scope_albuterol_inhaled"), PlayerPrefs.GetInt("scope_salbutamol_inhaled")));
            s.Do("click Scope Window/Back", "wait 2", "click Settings Window/Back", "wait 5");

            Play.StartScenario(s, "RespiratoryAsthma");
            string tools = s.Do("list Toolbar");
            Assert.DoesNotContain("Toolbar/albuterol", tools);
            Assert.Contains("Toolbar/salbutamol", tools);
        }

        [Fact]
        public void ALicenceKeyIsFormattedAndRefused()
        {
            // This class has no services of its own, so this test creates them and disposes them
            // when the method ends.
            using var services = new WithServices();
            var s = Play.Start();
            s.Do("click Settings", "wait 5");
            Assert.DoesNotContain("Forget License Key", s.Do("list"));   // no key saved: nothing to forget
            s.Do("click Enter License Key", "wait 2");
            Assert.Contains("XXXX-XXXX-XXXX-XXXX", s.Do("show License Key Popup"));
            // Input is upper-cased with digits dropped: ab12cd shows as ABCD, and Validate stays
            // hidden until the key is complete.
            s.Do("type Key ab12cd");
            Assert.Equal("ABCD\n", s.Do("show Key"));
            Assert.DoesNotContain("Validate", s.Do("list License Key Popup"));
            s.Do("type Key ");
            Assert.Contains("XXXX-XXXX-XXXX-XXXX", s.Do("show Key"));
            // Spaces, hyphens and the digit are dropped and the letters are regrouped in fours,
            // giving ABCD-EFGH-IJKL-MNOP.
            s.Do("type Key abcd efgh-ijkl3mnop");
            Assert.Contains("ABCD-EFGH-IJKL-MNOP", s.Do("show Key"));

            s.Do("click Validate");
            Assert.Contains("appears to be invalid", WithServices.Until(s, "Error Popup", "Invalid License Key"));
            s.Do("click Error Popup/Right Button", "wait 2");
            // With the services URL cleared, the same key now fails with a connection error
            // instead of being refused.
            Environment.SetEnvironmentVariable("WEB_SERVICES_URL", null);
            s.Do("click Validate");
            Assert.Contains("Connection Error", WithServices.Until(s, "Error Popup", "Connection Error"));
            // Neither failure saves the key.
            Assert.False(PlayerPrefs.HasKey("licenseKey"));
            s.Do("click Error Popup/Right Button", "wait 2", "click License Key Popup/Back", "wait 2");
            Assert.Contains("Settings Window/Back", s.Do("list"));
        }

        [Fact]
        public void BugReportingIsConfiguredOnceAndTheMonitorReportsSlowFrames()
        {
            Play.Start();
            var client = UnityUserReporting.CurrentClient;
            Assert.NotNull(client);
            var s = Play.Start(keepPrefs: true);
            // A second start reuses the same reporting client instead of configuring a new one.
            Assert.Same(client, UnityUserReporting.CurrentClient);
            s.Do("wait 12");
            // Twelve seconds on the main menu must not trigger the frame-rate monitor.
            Assert.Equal(0, Find<FramerateMonitor>().TriggerCount);

            // Fast forward in a scenario runs ten times the game time per frame: 5 frames a second, so a report.
            Play.StartScenario(s, "CardiacChestPain");
            s.Do("click Dispatch/Start Button", "wait 1", "click Fast Forward", "wait 30");
            Assert.True(Find<FramerateMonitor>().TriggerCount >= 1);
            Assert.NotEmpty(client.Reports);
        }
    }
}
