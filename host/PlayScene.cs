// Playing a scenario: the assessment tools' prefabs, the history questions, the transport and
// end-scenario pop-ups, the end screen with its results rows, the ambulance's arrival timer and scenery,
// the in-game menu with its settings, fast forward, the stopwatch's buttons and the development console.
using System.Linq;
using Cinemachine;
using Obi;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static partial class ScenarioScene
    {
        /// <summary>
        /// Each string must exactly match, case included, a parameterless void method on
        /// Physiology, because the button's delegate is bound by name. A name with no such method
        /// makes CreateDelegate throw ArgumentException while the scene is being built. The string
        /// also becomes the button's name.
        /// </summary>
        static readonly string[] HistoryQuestions =
        {
            "WhatHappened", "Symptoms", "SymptomsStart", "Allergies", "Medications", "MedicalConditions", "OralIntake", "PainStart", "Location",
            "HowOld", "Weigh", "DoingStart", "BetterWorse", "Radiate", "RatePain", "PersonTimePlace", "DescribePain"
        };
        /// <summary>
        /// The order sets each site's child index, 0 to 5, and its cell in the grid that the
        /// landmarks prefab lays out.
        /// </summary>
        static readonly string[] AuscultationSites = { "upper_left", "upper_right", "lower_left", "lower_right", "heart", "stomach" };

        /// <summary>
        /// Order matters here. The tools come first, and the error pop-up is made before the end
        /// screen and the menu, which both take it. The console is built last because it needs the
        /// end screen.
        /// </summary>
        static partial void PlayParts(Built b)
        {
            var phys = b.phys;
            var canvas = b.canvas.transform;
            PlayTools(phys);

            // The history questions sit on the dropdown's assessment page, each calling its Physiology method.
            var questions = Ui("Questions", b.dropdown.windowAssessment).transform;
            foreach (var q in HistoryQuestions)
                Button(q, questions, (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), phys, q));

            var vomit = Go("Vomit Emitter", b.patient.transform, typeof(ParticleSystem));
            phys.vomitEmitter = vomit.GetComponent<ParticleSystem>();
            phys.foam = Player.Prefab("Foam", go => go.AddComponent<ParticleSystem>());

            // Transport: the pop-up the "transferpatient" tool shows, and the ambulance it drives. It, the arrival timer and the
            // end pop-up are parts of the play screen ("New UI"), which the end of the scenario hides.
            var transport = Ui("Transport Popup", b.newUi.transform).AddComponent<TransportPopUp>();
            // Scaled to zero, the pop-up starts hidden, and Session's Visible check refuses clicks
            // on its buttons until it is scaled up.
            transport.transform.localScale = Vector3.zero;
            Button("Routine", transport.transform, transport.Routine);
            Button("Emergent", transport.transform, transport.Emergent);
            Button("Cancel", transport.transform, transport.Cancel);
            phys.transportPopUp = transport.transform;

            // An Ambulance must already be in the scene; FindObjectOfType returns null otherwise.
            var ambulance = Object.FindObjectOfType<Ambulance>();
            phys.ambulance = ambulance.gameObject;
            var timer = Ui("Arrival Timer", b.newUi.transform);
            Text("Label", timer.transform, "Arrival");
            Text("Countdown", timer.transform, "0:00");
            timer.transform.localScale = Vector3.zero;
            ambulance.arrivalTimer = timer.AddComponent<ArrivalTimer>();
            ambulance.magnitude = ambulance.roughness = ambulance.fadeIn = ambulance.fadeOut = 1;
            var shake = Go("Ambulance Camera", ambulance.transform, typeof(CinemachineFreeLook)).AddComponent<ShakeCamera>();
            shake.shakeTime = 0.5f; shake.shakeAmplitude = shake.shakeFrequency = 1;
            FillArt(ambulance.gameObject);
            Go("Scenery", null, typeof(Animator));

            // End of the scenario: the confirming pop-up (its cancel closes it as the transport pop-up's does) and the results screen.
            var endPopup = Ui("End Scenario Popup", b.newUi.transform).AddComponent<TransportPopUp>();
            endPopup.transform.localScale = Vector3.zero;
            Text("Body", endPopup.transform, "Are you sure you want to end this scenario?");
            Button("Confirm", endPopup.transform, phys.FinalizeScenario, "End Scenario");
            Button("Cancel", endPopup.transform, endPopup.Cancel);
            phys.endScenarioPopUp = endPopup.transform;

            // One error pop-up is shared by the end screen, the in-game menu and the settings
            // window.
            var errorPopup = ErrorPopup(canvas);
            // The end screen is built on the main canvas rather than on the play screen, which the
            // end of the scenario hides. Its results text starts as "PASSED".
            var end = Ui("End Scenario Screen", canvas).AddComponent<EndScenarioScreen>();
            end.resultsText = Text("Results", end.transform, "PASSED");
            end.detailsText = Text("Details", end.transform);
            end.resultsContent = Ui("Results Content", end.transform).transform;
            end.errorPopup = errorPopup;
            // Each results row made from this prefab has its indicator image nested inside an
            // Indicator Frame, plus Time and Title texts.
            end.resultsBar = Player.Prefab("Results Bar", go =>
            {
                go.AddComponent<RectTransform>();
                go.AddComponent<Image>();
                var bar = go.AddComponent<ResultsBar>();
                bar.indicator = Ui("Indicator", Ui("Indicator Frame", go.transform).transform).AddComponent<Image>();
                bar.timestampText = Text("Time", go.transform);
                bar.titleText = Text("Title", go.transform);
                FillArt(go);
            });
            Button("Return To Main Menu", end.transform, end.ReturnToMainMenu);
            // The screen is deactivated only after all its children and its button are built, and
            // stays hidden until something activates it.
            end.gameObject.SetActive(false);
            phys.endScenarioScreen = end;

            PlayMenu(b, errorPopup);
            PlayStopwatch(canvas.GetComponentInChildren<InGameStopwatch>());
            // The fast-forward button sits on the play screen. Its click calls AdvanceTime, and
            // its script is handed the scene's Obi solver.
            var ff = Button("Fast Forward", b.newUi.transform).gameObject.AddComponent<FastForward>();
            ff.obiSolver = Object.FindObjectOfType<ObiSolver>();
            ff.GetComponent<Button>().onClick.AddListener(ff.AdvanceTime);
            PlayConsole(canvas, end);
        }

        /// <summary>The prefabs Physiology instantiates for the assessment tools, with the children their scripts index.</summary>
        static void PlayTools(Physiology phys)
        {
            // A local factory for the two reading devices. Both prefabs get the same layout: an
            // AudioSource, the given script, and then a Body child and a Display child, in that
            // order.
            GameObject Reader<T>(string name) where T : Component => Player.Prefab(name, go =>
            {
                go.AddComponent<AudioSource>();
                go.AddComponent<T>();
                Go("Body", go.transform, typeof(MeshRenderer));
                Go("Display", go.transform).AddComponent<TextMeshPro>();
                FillArt(go);
            });
            phys.thermometer = Reader<Thermometer>("Thermometer");
            phys.glucometer = Reader<Glucometer>("Glucometer");
            phys.palpate = Player.Prefab("Palpate", go => go.AddComponent<Palpate>());
            phys.inspect = Player.Prefab("Inspect", go => { });
            phys.responsiveness = Player.Prefab("Responsiveness", go => { go.AddComponent<Animator>(); go.AddComponent<SternumRub>(); });
            phys.pulse = Player.Prefab("Pulse Check", go =>
            {
                go.AddComponent<AudioSource>(); go.AddComponent<Animator>(); go.AddComponent<PulseCheck>();
                FillArt(go);
            });
            phys.stethoscope = Player.Prefab("Stethoscope", go =>
            {
                go.AddComponent<Stethoscope>();
                Go("Bell", go.transform); Go("Top", go.transform);
            });
            // The auscultation sites: children 0-5 with their sources, clickable colliders the stethoscope's ray finds,
            // kept out of the patient's click list as the art's tag does.
            phys.stethoscope_landmarks = Player.Prefab("Stethoscope Landmarks", go =>
            {
                for (int i = 0; i < AuscultationSites.Length; i++)
                {
                    var site = Go("auscultate_" + AuscultationSites[i], go.transform, typeof(AudioSource), typeof(BoxCollider), typeof(MeshRenderer));
                    site.tag = "AvoidRaycast";
                    // The column is i % 3 and the row is i / 3, giving a 3 by 2 grid spaced 0.06
                    // in x and 0.08 in z. For example, upper_left (i 0) sits at (-0.06, 0.05,
                    // -0.04), heart (i 4) at (0, 0.05, 0.04) and stomach (i 5) at (0.06, 0.05,
                    // 0.04).
                    site.transform.localPosition = new Vector3((i % 3) * 0.06f - 0.06f, 0.05f, (i / 3) * 0.08f - 0.04f);
                    site.transform.localScale = new Vector3(0.04f, 0.04f, 0.04f);
                }
                go.AddComponent<StethoscopeLandmarks>();
                FillArt(go);
            });
        }

        /// <summary>The in-game menu: its background group, the menu pop-up first among its children, and the in-game settings window.</summary>
        static void PlayMenu(Built b, ErrorPopup errorPopup)
        {
            // The group starts non-interactable, so none of the menu's selectables take input at
            // first.
            var root = Group("In Game Menu", b.canvas.transform, 0);
            root.interactable = false;
            var menuPopup = Popup("Menu", root.transform);
            var menu = root.gameObject.AddComponent<InGameMenu>();
            menu.errorPopup = errorPopup;
            // Reads phys.dispatchPopUp, so that pop-up must already be set on Physiology before
            // this runs.
            menu.dispatchWindow = b.phys.dispatchPopUp.GetComponent<PopUp>();
            // The menu receives the canvas that holds the dropdown, found by walking up from it.
            menu.dropdown = b.dropdown.GetComponentInParent<Canvas>();
            // The settings window is built on the main canvas, beside the menu group rather than
            // inside its pop-up.
            menu.settingsWindow = PlaySettings(b.canvas.transform, errorPopup, b.phys.blackScreen);
            var m = menuPopup.transform;
            Button("Return To Game", m, menu.ReturnToGame);
            Button("View Dispatch", m, menu.ViewDispatch);
            Button("Settings", m, menu.Settings);
            Button("Main Menu", m, menu.ReturnToMenu);
            Button("Quit", m, menu.QuitGame);
            // The button that opens the menu lives on the play screen, outside the menu group.
            Button("Menu Button", b.newUi.transform, menu.MenuOpen, "Menu");
        }

        /// <summary>
        /// The window is kept inactive while it is assembled and activated at the end. Unity defers
        /// Awake and OnEnable for components on an inactive object, so any such calls on
        /// SettingsWindow run only after its fields are set.
        /// </summary>
        static PopUp PlaySettings(Transform parent, ErrorPopup errorPopup, CanvasGroup blackScreen)
        {
            var p = Popup("Settings Window", parent);
            p.gameObject.SetActive(false);
            var sw = p.gameObject.AddComponent<SettingsWindow>();
            var t = p.transform;
            sw.errorPopup = errorPopup;
            sw.blackScreen = blackScreen;
            // A local builder for a settings dropdown. The header holds the arrow and label, and
            // the choices sit under Header/List/Viewport/Content. Every choice first calls
            // Selection with its own text and then sw.WindowMode, whichever dropdown it belongs
            // to.
            Transform Dropdown(string name, params string[] items)
            {
                var go = Ui(name, t, typeof(Image));
                var header = Ui("Header", go.transform);
                var arrow = Ui("Arrow", header.transform).AddComponent<ArrowScript>();
                var label = Text("Label", header.transform);
                var content = Ui("Content", Ui("Viewport", Ui("List", header.transform).transform).transform);
                var dd = go.AddComponent<NewDropdown>();
                dd.image = go.GetComponent<Image>();
                dd.titleText = label;
                dd.arrow = arrow;
                foreach (var l in items) Button(l, content.transform, () => { dd.Selection(l); sw.WindowMode(); });
                return go.transform;
            }
            sw.windowModeDropdown = Dropdown("Window Mode", "Fullscreen", "Exclusive Fullscreen", "Maximized Window", "Windowed");
            // No items are passed, so this dropdown is built with no choice buttons.
            sw.screenResolutionDropdown = Dropdown("Screen Resolution");
            // The slider builder is shared with the main menu scene and adds its sliders to this
            // window.
            MainMenuScene.Sliders(sw, t);
            Button("Back", t, sw.BackToMainMenu);
            FillArt(p.gameObject);
            p.gameObject.SetActive(true);
            return p;
        }

        /// <summary>The stopwatch's play/pause and reset buttons, each handing itself to the stopwatch.</summary>
        static void PlayStopwatch(InGameStopwatch sw)
        {
            // Each tuple pairs a button name with a stopwatch method that takes a UIButton; the
            // method groups convert to UnityAction<UIButton>.
            foreach (var (name, action) in new (string, UnityAction<UIButton>)[] { ("Play Pause", sw.PlayPause), ("Reset", sw.ResetButton) })
            {
                var go = Ui(name, sw.transform, typeof(Image));
                var b = go.AddComponent<UIButton>();
                b.image = go.GetComponent<Image>();
                b.OnEvent = new UIButton.MyEventType();
                // b is declared inside the loop, so each lambda hands the stopwatch its own
                // button, not the last one made.
                b.OnEvent.AddListener(() => action(b));
                Text("Label", go.transform, name);
            }
        }

        static void PlayConsole(Transform canvas, EndScenarioScreen end)
        {
            // The console starts at zero scale and non-interactable, so it is hidden and its
            // controls can't be clicked until something reveals it.
            var go = Group("Development Console", canvas, 0);
            go.interactable = false;
            go.transform.localScale = Vector3.zero;
            var dc = go.gameObject.AddComponent<DevelopmentConsole>();
            var t = go.transform;
            // Qualified as Build.Input because UnityEngine also defines an Input type.
            dc.input_heartRate = Build.Input("HeartRate", t); dc.input_respRate = Build.Input("RespRate", t);
            dc.input_bpSystolic = Build.Input("BPSystolic", t); dc.input_bpDiastolic = Build.Input("BPDiastolic", t);
            dc.input_spo2 = Build.Input("SpO2", t); dc.input_etco2 = Build.Input("EtCO2", t);
            dc.input_temperature = Build.Input("Temperature", t); dc.input_glucose = Build.Input("Glucose", t);
            dc.input_svtLimit = Build.Input("SVTLimit", t);
            // The rhythm and the state readouts below are plain texts, not input fields.
            dc.input_ecgRhythm = Text("ECG Rhythm", t);
            dc.loc = Text("LOC", t); dc.sedationLevel = Text("Sedation Level", t); dc.dissociationSedation = Text("Dissociation Sedation", t);
            dc.fullSedation = Text("Full Sedation", t); dc.oxygenReserve = Text("Oxygen Reserve", t); dc.oxygenReserveFactor = Text("Oxygen Reserve Factor", t);
            dc.oxygenSatUnresponsive = Text("Oxygen Sat Unresponsive", t); dc.svtCount = Text("SVT Count", t); dc.bloodPressure = Text("Blood Pressure", t);
            // The foreach variable is fresh on each iteration, so each button passes its own
            // rhythm name, e.g. "CoarseVF".
            foreach (var r in new[] { "VTach", "SVT", "NSR", "CoarseVF", "FineVF", "Asystole" }) Button(r, t, () => dc.NewRhythm(r));
            Button("Apply", t, dc.ApplySettings);
            Button("End Screen", t, dc.ShowEndScreen);
            dc.endScreen = end.gameObject;
            dc.endScreenContent = end.resultsContent;
        }
    }
}
