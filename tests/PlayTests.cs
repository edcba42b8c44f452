// Playing a scenario: dispatch, history, assessment, position, transport, end and results, the in-game menu,
// the development console, each from the main menu through the host's scenario scene.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts scenarios from the main menu with the same clicks a player would make, then checks
    /// the physiology event log, the time scale and on-screen text. Phys is looked up again on
    /// every use, so after a new session or scene it always refers to the current Physiology, and
    /// Scenario and Last are read through it. Begin starts a session or reuses a given one, picks
    /// the scenario and presses the dispatch Start button. A test passes its own session when it
    /// has first changed main-menu settings that the scenario must use.
    /// </summary>
    public class PlayTests
    {
        static Physiology Phys => Object.FindObjectOfType<Physiology>();
        static IScenario Scenario => (IScenario)Phys.GetComponent(typeof(IScenario));
        /// <summary>
        /// Enumerable.Last throws when nothing matches, so a missing event fails the test at this
        /// call.
        /// </summary>
        static string Last(string eventName) => Phys.eventList.Last(e => e.eventName == eventName).message;

        static Session Begin(string scenario, int seed = 1, Session s = null)
        {
            // A new session is started only when none is given.
            s ??= Play.Start(seed);
            Play.StartScenario(s, scenario);
            s.Do("click Dispatch/Start Button", "wait 1");
            return s;
        }

        [Fact]
        public void DispatchUnfreezesAndTheHistoryIsAnswered()
        {
            var s = Play.Start(seed: 1);
            Play.StartScenario(s, "CardiacChestPain");
            // Before Start is pressed time is frozen, so this question click logs nothing.
            s.Do("click Questions/WhatHappened", "wait 3");
            Assert.Empty(Phys.eventList);
            Assert.Equal(0, Time.timeScale);

            // Pressing Start unfreezes time; after two seconds both questions are asked and
            // answered.
            s.Do("click Dispatch/Start Button", "wait 2", "click Questions/WhatHappened", "click Questions/RatePain");
            Assert.Equal("Scenario Started: " + ScenarioVariables.scenarioFullName, Last("ScenarioStart"));
            Assert.Equal(0, Phys.blackScreen.alpha);
            Assert.Equal("What happened? \"" + Scenario.Question("WhatHappened") + "\"", Last("WhatHappened"));
            Assert.Equal("Can you rate your pain? \"My pain is " + Phys.painScale + " out of 10\"", Last("RatePain"));
            // The answer is spoken aloud, and eight seconds later the speech has ended.
            Assert.True(Phys.patientVoice.isSpeaking);
            s.Do("wait 8");
            Assert.False(Phys.patientVoice.isSpeaking);
            var e = Phys.eventList.Last();
            // The top bar shows each entry as its time stamp, the closing colour and font tags,
            // and then the message.
            Assert.Contains(e.timeStamp + "</font></color> " + e.message, s.Do("show Top Bar"));

            // A fresh session and a second scenario, where the patient has no pain and says so
            // when asked about radiation.
            Begin("NeurologicalSeizure", s: Play.Start(seed: 1)).Do("click Questions/Radiate", "click Questions/PersonTimePlace");
            Assert.Equal("Does your pain radiate anywhere? \"I have no pain\"", Last("Radiate"));
            Assert.Contains(Scenario.Question("Person"), Last("PersonTimePlace"));
        }

        [Fact]
        public void AssessmentToolsReportOnTheClickedPart()
        {
            var s = Begin("CardiacChestPain");
            // The thermometer is clicked on the chest and then on the ear, but only one
            // Temperature event is logged; both pulse sites are logged.
            s.Do("click Toolbar/palpate", "click male_chest", "click Toolbar/inspect", "click male_neck", "click Toolbar/thermometer", "click male_chest",
                "click male_ear_left", "click Toolbar/glucometer", "click male_hand_right", "click Toolbar/pulse", "click male_neck", "click male_foot_left",
                "click Toolbar/responsiveness", "click male_chest");
            Assert.Equal("Palpate Chest: " + Scenario.Palpate("male_chest"), Last("Palpate"));
            Assert.Equal("Inspect Neck: " + Scenario.Inspect("male_neck"), Last("Inspect"));
            Assert.Single(Phys.eventList, e => e.eventName == "Temperature");
            Assert.Equal("Tympanic Temperature Measurement:  " + Phys.temperature.ToString("F2") + " °C", Last("Temperature"));
            // The glucose value is rounded to one decimal and then shown with two; for example,
            // 5.46 becomes "5.5" and then "5.50".
            Assert.Equal("Blood Glucose Measurement:  " + float.Parse(Phys.glucose.ToString("F1")).ToString("F2") + " mmol/L", Last("Glucometer"));
            var pulses = Phys.eventList.Where(e => e.eventName == "Pulse Check").Select(e => e.message).ToList();
            // The carotid message includes a rate only when the neck pulse is present.
            Assert.Contains("Pulse Check Carotid: " + (Phys.pulsePresent_Neck ? "Present, Rate " + Phys.heartRate : "Absent"), pulses);
            Assert.Contains(pulses, m => m.StartsWith("Pulse Check Left Dorsal Pedal"));
            Assert.Equal("Check Responsiveness (AVPU): " + Phys.LOC, Last("CheckResponsiveness"));

            // The stethoscope needs the shirt off; the sites it rests on unmute their sounds. Then the monitor's leads, cuff and probe.
            s.Do("click Toolbar/stethoscope", "click auscultate_heart", "click Toolbar/traumashears", "click male_shirt", "click Toolbar/stethoscope",
                "click auscultate_heart", "wait 1", "click auscultate_upper_left", "wait 1");
            // The first heart click, made with the shirt still on, logs nothing; only the two
            // clicks after cutting it are counted.
            Assert.Equal(new[] { "Auscultate: Heart sounds", "Auscultate: Left Lung Apex" }, Phys.eventList.Where(e => e.eventName == "Auscultate").Select(e => e.message));
            Assert.False(GameObject.Find("auscultate_upper_left").GetComponent<AudioSource>().mute);
            s.Do("click Toolbar/bpcuff", "click male_arm_upper_left", "click Toolbar/pulse_oximeter", "click male_hand_right", "click Toolbar/3lead", "click male_chest", "wait 1");
            Assert.Contains(Phys.eventList, e => e.message == "Apply Blood Pressure Cuff: Left Arm");
            Assert.Contains(Phys.eventList, e => e.message == "Pulse oximeter applied: Right Hand");
            Assert.Equal("3 lead ECG electrodes applied", Last("3lead"));

            // The units follow the settings chosen in the main menu.
            s = Play.Start(seed: 2);
            // Units are changed on the new session's main menu, before Begin reuses that session.
            s.Do("click Settings", "wait 3", "click Temperature Units/Header/List/Viewport/Content/°F", "click Glucose Units/Header/List/Viewport/Content/mg/dL",
                "click Settings Window/Back", "wait 3");
            Begin("EndocrineHypoglycemia", s: s).Do("click Toolbar/thermometer", "click male_ear_right", "click Toolbar/glucometer", "click male_hand_left");
            Assert.EndsWith(" °F", Last("Temperature"));
            // In mg/dL the shown value is the mmol/L glucose times 18, rounded to a whole number
            // and printed with two decimals; 5.5 gives 99 and "99.00".
            Assert.Equal("Blood Glucose Measurement:  " + Mathf.RoundToInt(Phys.glucose * 18f).ToString("F2") + " mg/dL", Last("Glucometer"));
        }

        [Fact]
        public void PositionRollAndTransportToTheEndScreen()
        {
            var s = Begin("RespiratoryAsthma");
            Assert.Equal("sitting", Phys.position);
            s.Do("click Toolbar/rollpatient", "wait 1");
            // Rolling is refused while the patient is sitting, so rolled stays at 0.
            Assert.Contains("only be performed while the patient is in the supine position", s.Do("show Notification"));
            Assert.Equal(0, Phys.rolled);
            s.Do("click Toolbar/supine", "wait 3", "click Toolbar/rollpatient");
            Assert.Equal("supine", Phys.position);
            Assert.Equal(1, Phys.rolled);
            // Once the patient is supine, the supine button is no longer listed on the toolbar.
            Assert.DoesNotContain("Toolbar/supine", s.Do("list Toolbar"));
            s.Do("click Toolbar/sitting", "wait 3");
            Assert.Equal(new[] { "Supine", "Sitting" }, Phys.eventList.Where(e => e.eventName == "Supine" || e.eventName == "Sitting").Select(e => e.eventName));
            // Sitting the patient up again resets the roll to 0.
            Assert.Equal(0, Phys.rolled);

            // The end pop-up is closed: a click where its button would be reaches nothing.
            Assert.StartsWith("not visible", s.Do("click End Scenario Popup/Confirm"));
            // The mask goes on before the transfer; choosing Emergent puts the patient in the
            // ambulance.
            s.Do("click Toolbar/nrb", "click male_mouth", "wait 1", "click Toolbar/transferpatient", "wait 1", "click Transport Popup/Emergent", "wait 2");
            Assert.True(Phys.inAmbulance);
            // The mask on the ambulance's oxygen opens its window, with no error.
            var errors = new System.IO.StringWriter();
            var console = System.Console.Error;
            // Standard error is redirected to a writer for the click and restored in finally, even
            // if the click throws, so that later output reaches the usual stream.
            System.Console.SetError(errors);
            try { s.Do("click NRB Applied(Clone)", "wait 1"); } finally { System.Console.SetError(console); }
            Assert.Equal("Non-Rebreather Mask", s.Do("show Dropdown/Title").Trim());
            Assert.DoesNotContain("KeyNotFoundException", errors.ToString());
            s.Do("click Dropdown/Close Item", "wait 0.5");
            Assert.Contains(Phys.eventList, e => e.eventName == "TransferEmergent");
            // The pattern accepts a remaining time of two to four minutes.
            Assert.Matches(@"^Arrival\n[2-4]:\d\d\n$", s.Do("show Arrival Timer"));
            // Cancelling the first end request must not log ScenarioEnd; the popup is then opened
            // again for the real confirm.
            s.Do("click Toolbar/endscenario", "wait 1", "click End Scenario Popup/Cancel", "wait 1", "click Toolbar/endscenario", "wait 1");
            Assert.DoesNotContain(Phys.eventList, e => e.eventName == "ScenarioEnd");
            s.Do("click End Scenario Popup/Confirm", "wait 1");
            // The results alone: the play screen with the pop-up and the arrival countdown is gone.
            Assert.DoesNotContain("End Scenario Popup", s.Do("list"));
            Assert.StartsWith("no active object", s.Do("show Arrival Timer"));
            var rows = Object.FindObjectsOfType<ResultsBar>();
            Assert.True(rows.Length > 3);
            Assert.Contains("FAILED", s.Do("show End Scenario Screen/Results"));
            // Clicking the emergent-transfer row fills the details pane, which must show that
            // event's time stamp.
            var row = rows.First(r => r.myEvent != null && r.myEvent.eventName == "TransferEmergent");
            s.Do("click " + Session.PathOf(row.gameObject));
            Assert.Contains(row.myEvent.timeStamp, s.Do("show End Scenario Screen/Details"));
            s.Do("click Return To Main Menu", "wait 2");
            Assert.Contains("Canvas/Main Menu/New Scenario", s.Do("list"));
        }

        [Fact]
        public void InGameMenuPausesAndFastForwardBringsTheAmbulance()
        {
            var s = Begin("CardiacChestPain");
            s.Do("click Menu Button", "wait 1");
            Assert.Equal(0, Time.timeScale);
            Assert.True(AudioListener.pause);
            // Viewing the dispatch reopens it, and its Start button closes it again before the
            // settings are opened.
            s.Do("click Menu/View Dispatch", "wait 1");
            Assert.Contains("Location:", s.Do("show Canvas/Dispatch"));
            s.Do("click Dispatch/Start Button", "click Menu/Settings", "wait 1");
            Assert.Contains("Music Volume", s.Do("list Settings Window"));
            // In the main-menu confirmation, the left button declines, so the game carries on; the
            // right button, used at the end, leaves.
            s.Do("click Settings Window/Back", "click Menu/Main Menu", "wait 1", "click Error Popup/Left Button", "click Menu/Return To Game", "wait 1");
            Assert.Equal(1, Time.timeScale);
            Assert.False(AudioListener.pause);
            Assert.NotNull(Phys);

            // Routine transport with the stopwatch running, then fast forward (30 game seconds at ten times speed) until the
            // ambulance arrives and the end pop-up opens; the stopwatch beeped at the minute.
            var stopwatch = Object.FindObjectOfType<InGameStopwatch>();
            s.Do("click Toolbar/stopwatch", "click Stopwatch/Play Pause", "click Toolbar/transferpatient", "wait 1", "click Transport Popup/Routine", "wait 1");
            Assert.True(stopwatch.expanded);
            // Game time and real time are recorded together to show that fast forward runs game
            // time faster than the wall clock.
            float start = Time.time, real = Time.unscaledTime;
            // A second press while it runs lands nowhere, the cursor being locked: the next run is not cut short by it.
            s.Do("click Fast Forward", "wait 1", "click Fast Forward");
            Assert.Equal(10, Time.timeScale);
            s.Do("wait 29.3");
            Assert.Equal(1, Time.timeScale);
            // Thirty game seconds at ten times speed is about three real seconds, and the check
            // allows up to six.
            Assert.True(Time.time - start >= 30 && Time.unscaledTime - real < 6);
            s.Do("click Fast Forward", "wait 2");
            Assert.Equal(10, Time.timeScale);
            // Up to ten more fast-forward runs, stopping as soon as the end popup's scale is no
            // longer zero.
            for (int i = 0; i < 10 && Phys.endScenarioPopUp.localScale.x == 0; i++) s.Do("click Fast Forward", "wait 30.3");
            Assert.Equal(Vector3.one, Phys.endScenarioPopUp.localScale);
            Assert.Contains(Phys.eventList, e => e.eventName == "TransferRoutine");
            s.Do("click Stopwatch/Play Pause", "wait 2");
            // The pattern accepts three to five minutes on the stopwatch.
            Assert.Matches(@"^0[3-5]:\d\d\n$", s.Do("show Stopwatch/Time"));
            Assert.Contains(stopwatch.beep, Phys.aud.played);
            s.Do("click Stopwatch/Reset");
            Assert.Equal("00:00\n", s.Do("show Stopwatch/Time"));

            s.Do("click Menu Button", "wait 1", "click Menu/Main Menu", "wait 1", "click Error Popup/Right Button", "wait 2");
            Assert.Contains("Canvas/Main Menu/New Scenario", s.Do("list"));
        }

        [Fact]
        public void DevelopmentConsoleDrivesThePatient()
        {
            var s = Begin("CardiacChestPain");
            // BackQuote opens the console, and the same key closes it again further down.
            s.Do("key BackQuote");
            var console = Object.FindObjectOfType<DevelopmentConsole>();
            Assert.Equal(Phys.patientData["heartRate"].ToString(), console.input_heartRate.text);
            Assert.Equal("Alert", Phys.LOC);
            // Within eleven seconds of applying these two values, the patient becomes unresponsive
            // and stops breathing.
            s.Do("type SVTLimit 0", "type HeartRate 200", "click Development Console/Apply", "wait 11");
            Assert.Equal("Unresponsive", Phys.LOC);
            Assert.Equal("Patient LOC Change: Unresponsive", Last("LOCChange"));
            Assert.Equal(0, Phys.respRate);
            s.Do("click Questions/Allergies");
            // An unresponsive patient answers every question with No response.
            Assert.Equal("Do you have any allergies? No response", Last("Allergies"));

            // Reopens the console to set the rhythm to NSR and jump straight to the results.
            s.Do("key BackQuote", "click Development Console/NSR", "click Development Console/End Screen");
            Assert.Equal("NSR", Phys.currentRhythm);
            Assert.NotEmpty(Object.FindObjectsOfType<ResultsBar>());
            s.Do("key BackQuote", "wait 1");
            // A closed console is scaled to zero rather than removed, so the same object is
            // checked.
            Assert.Equal(Vector3.zero, console.transform.localScale);
            // Quit asks for confirmation; the left button keeps the game running, and the right
            // button requests the quit.
            s.Do("click Menu Button", "wait 1", "click Menu/Quit", "wait 1", "click Error Popup/Left Button", "wait 1");
            Assert.False(Player.quitRequested);
            s.Do("click Menu/Quit", "wait 1", "click Error Popup/Right Button");
            Assert.True(Player.quitRequested);
        }
    }
}
