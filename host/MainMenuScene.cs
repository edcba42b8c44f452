// The "Main Menu" scene: what the menus' code finds, gets and reads, with the button listeners the scene holds.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static class MainMenuScene
    {
        /// <summary>
        /// Each name becomes a ScenarioItem twice: once in the user-defined list with isRandom
        /// false, and once in the random window's available list with isRandom true.
        /// </summary>
        public static readonly string[] Scenarios =
        {
            "CardiacArrest", "CardiacBradycardia", "CardiacChestPain", "CardiacTachycardia", "EndocrineHypoglycemia",
            "ImmunologyAnaphylaxis", "NeurologicalSeizure", "NeurologicalStroke", "RespiratoryAsthma", "ToxicologyOpioidOverdose"
        };
        /// <summary>
        /// The tutorial window prepends "Tutorial", so it shows eight buttons, with this list's
        /// seven after it.
        /// </summary>
        public static readonly string[] Tutorials =
        {
            "TutorialBasics", "TutorialAssessment", "TutorialPatientMonitor", "TutorialIVAccess", "TutorialMedications", "TutorialPump", "TutorialAirwayBreathing"
        };
        /// <summary>
        /// Each key becomes a scope item whose preference name is "scope_" plus the key, on by
        /// default.
        /// </summary>
        static readonly string[] ScopeKeys =
        {
            "12lead", "3lead", "acls", "activatedcharcoal", "adenosine_inj", "albuterol_inhaled", "amiodarone_infusion", "amiodarone_inj", "asa_oral",
            "atropine_inj", "atrovent_inhaled", "calciumchloride_inj", "capnography", "ceftriaxone_inj", "cpap", "cric", "d5w", "deepsuction",
            "dextrose_inj", "dextrose_oral", "dimenhydrinate_inj", "diphenhydramine_inj", "dopamine_infusion", "epi_1000_inj", "epi_im",
            "epi_infusion", "epi_ivpush", "ett", "fentanyl_inj", "glucagon_inj", "glucometry", "haloperidol_inj", "igel", "io", "iv",
            "ketamine_inj", "lorazepam_sl", "magill", "magsulfate_infusion", "manual_defib", "midazolam_inj", "morphine_inj", "naloxone_inj",
            "needled", "nitro_sl", "norepinephrine_infusion", "npa", "opa", "oxytocin_inj", "pacing", "pelvicbinder", "ringers",
            "rocuronium_inj", "salbutamol_inhaled", "saline", "sodiumbicarb_inj", "solumedrol_inj", "succinylcholine_inj", "thiamine_inj",
            "tourniquet", "txa_inj", "vagal"
        };

        /// <summary>
        /// Builds the scene in the order its reads require: errorPopup, blackScreen, scopeWindow
        /// and classInfo are set on the menu before the windows that copy them are built. The
        /// licence key popup is set after the settings window; this works because that window's
        /// button reads menu.licenseKeyPopup only when clicked.
        /// </summary>
        public static void Create()
        {
            // The camera is the one tagged MainCamera; the menu keeps its transform, with a
            // cameraSpeed of 1.
            var cam = Go("Main Camera", null, typeof(Camera), typeof(AudioSource));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(-10.08f, 1.5f, 3.09f);
            cam.transform.eulerAngles = new Vector3(0f, 157.6f, 0f);
            Go("EventSystem", null, typeof(EventSystem));
            var ambulance = Go("Ambulance", null, typeof(Animator));

            // The canvas carries the MainMenu and an AudioSource. Every window below hangs under
            // it, which is what the FillArt call at the end reaches.
            var canvas = Ui("Canvas", null, typeof(Canvas), typeof(AudioSource));
            var menu = canvas.AddComponent<MainMenu>();
            var t = canvas.transform;
            menu.ambulanceAnim = ambulance.GetComponent<Animator>();
            menu.myCamera = cam.transform;
            menu.cameraSpeed = 1f;
            // The logo group is fully visible and blocks clicks; the rotating logo and black
            // screen start at alpha 0 and let clicks through.
            menu.logoObject = Group("Logo", t, 1);
            menu.rotatingLogo = Group("Rotating Logo", t, 0);
            menu.blackScreen = Group("Black Screen", t, 0);

            // The main menu's own buttons
            menu.mainMenu = Popup("Main Menu", t);
            var m = menu.mainMenu.transform;
            // The menu keeps the buttons it refers to later; Tutorials, Settings and Quit are only
            // wired.
            menu.startScenarioButton = Button("New Scenario", m, menu.NewScenario);
            Button("Tutorials", m, menu.Tutorial);
            menu.joinClassButton = Button("Join Class", m, menu.JoinClass);
            Button("Settings", m, menu.Settings);
            Button("Quit", m, menu.QuitGame);
            // The version text gets a Version component, and the release-notes bar sits directly
            // under the canvas.
            Text("Version", m).gameObject.AddComponent<Version>();
            VersionBar(t);

            menu.errorPopup = ErrorPopup(t);
            menu.tutorialPopup = TutorialPopup(t, menu);
            menu.newScenarioWindow = ScenarioWindow(t, menu);
            menu.tutorialWindow = TutorialWindow(t, menu);
            // The scope pop-up is created empty here so the settings window can take it. It is
            // filled afterwards and given the SettingsWindow component for its Back button.
            menu.scopeWindow = Popup("Scope Window", t);
            menu.settingsWindow = SettingsWindow(t, menu);
            ScopeWindow(menu.scopeWindow, menu.settingsWindow.GetComponent<SettingsWindow>());
            // classInfo must be set before LoginWindow, which copies menu.classInfo into its
            // Login.
            menu.classInfo = ClassWindows(t, menu);
            menu.joinClassWindow = LoginWindow(t, menu);
            menu.licenseKeyPopup = LicenseWindow(t, menu.settingsWindow);
            menu.trialVersionPopup = Popup("Trial Version Popup", t);
            menu.trialVersionReminder = Popup("Trial Version Reminder", t);

            // Sits at the scene root, outside the canvas, so the final FillArt does not reach it.
            Go("User Reporting", null, typeof(UserReportingConfigureOnly), typeof(FramerateMonitor));
            // Includes inactive objects, so the settings window, hidden at build time, gets its
            // placeholders too.
            FillArt(canvas);
        }

        static void VersionBar(Transform parent)
        {
            var go = Ui("Version Bar", parent, typeof(Animator));
            Text("Notes", go.transform, "Release notes");
            var drop = Ui("Text Drop Down", go.transform).GetComponent<RectTransform>();
            Ui("Glow", drop);
            var bar = go.AddComponent<VersionBar>();
            bar.textDropDown = drop;
            bar.contentRect = Ui("Content", go.transform).GetComponent<RectTransform>();
            bar.glow = Ui("Glow Image", go.transform).AddComponent<Image>();
            // Both arrow buttons call ArrowButton; they differ only in their labels, "v" and "^".
            bar.normalArrow = Button("Arrow Button", go.transform, bar.ArrowButton, "v").gameObject;
            bar.flippedArrow = Button("Flipped Arrow Button", go.transform, bar.ArrowButton, "^").gameObject;
        }

        static PopUp TutorialPopup(Transform parent, MainMenu menu)
        {
            var p = Popup("Tutorial Popup", parent);
            Text("Body", p.transform, "Would you like to play the tutorials first?");
            // Each button passes its answer to TutorialPopUp as a string.
            Button("Yes", p.transform, () => menu.TutorialPopUp("Yes"));
            Button("No", p.transform, () => menu.TutorialPopUp("No"));
            Button("Cancel", p.transform, () => menu.TutorialPopUp("Cancel"));
            Toggle("Do Not Show", p.transform, menu.DoNotShow);
            return p;
        }

        /// <summary>The game's NewToggle with its circle and masks.</summary>
        static NewToggle Toggle(string name, Transform parent, UnityEngine.Events.UnityAction onToggle)
        {
            // Same shape as the scenario scene's toggle, but On Mask is built before Off Mask and
            // a label child shows the name.
            var go = Ui(name, parent, typeof(Image));
            var toggle = go.AddComponent<NewToggle>();
            toggle.circle = Ui("Circle", go.transform).AddComponent<Image>();
            toggle.onMask = Ui("On Mask", go.transform).GetComponent<RectTransform>();
            toggle.offMask = Ui("Off Mask", go.transform).GetComponent<RectTransform>();
            toggle.OnEvent = new NewToggle.MyEventType();
            toggle.OnEvent.AddListener(onToggle);
            Text("Label", go.transform, name);
            return toggle;
        }

        static ScenarioItem Item(string scenario, Transform parent, bool random)
        {
            var go = Ui(scenario, parent, typeof(Image));
            var item = go.AddComponent<ScenarioItem>();
            // The item keeps the scenario name, also shown by its Name text, and whether it
            // belongs to the random pool.
            item.scenarioName = scenario;
            item.isRandom = random;
            Text("Name", go.transform, scenario);
            return item;
        }

        static UIButton ModeButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
        {
            var go = Ui(name, parent, typeof(Image));
            var b = go.AddComponent<UIButton>();
            // The UIButton tints the Image on its own object and fires a fresh event holding the
            // listener.
            b.image = go.GetComponent<Image>();
            b.OnEvent = new UIButton.MyEventType();
            b.OnEvent.AddListener(onClick);
            Text("Label", go.transform, name);
            return b;
        }

        static PopUp ScenarioWindow(Transform parent, MainMenu menu)
        {
            var p = Popup("New Scenario Window", parent);
            p.gameObject.AddComponent<Animator>();
            var sm = p.gameObject.AddComponent<ScenarioMenu>();
            var t = p.transform;
            sm.mainMenu = menu;
            sm.userDefinedButton = ModeButton("User Defined", t, sm.UserDefinedButton);
            sm.randomButton = ModeButton("Random", t, sm.RandomButton);

            // Both sub-windows start hidden twice over: scaled to zero and inactive.
            sm.userDefinedWindow = Ui("User Defined Window", t);
            sm.userDefinedWindow.transform.localScale = Vector3.zero;
            sm.userDefinedWindow.SetActive(false);
            sm.userScenarios = Ui("User Scenarios", sm.userDefinedWindow.transform).transform;
            foreach (var s in Scenarios) Item(s, sm.userScenarios, false);
            sm.startDefinedScenarioButton = Button("Start", sm.userDefinedWindow.transform, sm.UserDefinedStartButton, "Start Scenario");
            // Both Start buttons, and the Add and Remove buttons below, begin non-interactable.
            sm.startDefinedScenarioButton.interactable = false;

            sm.randomWindow = Ui("Random Window", t, typeof(CanvasGroup));
            sm.randomWindow.transform.localScale = Vector3.zero;
            sm.randomWindow.SetActive(false);
            var rw = sm.randomWindow.transform;
            sm.availableScenarios = Ui("Available Scenarios", rw).transform;
            foreach (var s in Scenarios) Item(s, sm.availableScenarios, true);
            sm.selectedScenarios = Ui("Selected Scenarios", rw).transform;
            sm.addButton = Button("Add", rw, sm.AddButton);
            sm.removeButton = Button("Remove", rw, sm.RemoveButton);
            sm.addAllButton = Button("Add All", rw, sm.AddAllButton);
            sm.startRandomScenarioButton = Button("Start", rw, sm.RandomStartButton, "Start Scenario");
            sm.addButton.interactable = sm.removeButton.interactable = sm.startRandomScenarioButton.interactable = false;
            Button("Back", t, sm.BackButton);
            return p;
        }

        static PopUp TutorialWindow(Transform parent, MainMenu menu)
        {
            var p = Popup("Tutorial Window", parent);
            var tm = p.gameObject.AddComponent<TutorialMenu>();
            tm.mainMenu = menu;
            // Prepend puts "Tutorial" first; each lambda captures that iteration's name.
            foreach (var name in Tutorials.Prepend("Tutorial"))
            {
                var b = Button(name, p.transform, () => tm.SelectItem(name));
                var mark = Text("Checkmark", b.transform, "✓");
                // The checkmark text is created disabled.
                mark.enabled = false;
                // The first tutorial saves its completion as "TutorialMain".
                mark.gameObject.AddComponent<Checkmark>().stringPref = name == "Tutorial" ? "TutorialMain" : name;
            }
            tm.startButton = Button("Start", p.transform, tm.StartButton, "Start Tutorial");
            tm.startButton.interactable = false;
            Button("Back", p.transform, tm.BackButton);
            return p;
        }

        /// <summary>A settings drop-down: child 0 holds the header (child 1 its label, child 2/0/0 the list content).</summary>
        static Transform Dropdown(string name, Transform parent, SettingsWindow sw, params (string label, Action<SettingsWindow> pick)[] items)
        {
            // Trace of the hierarchy: the drop-down's child 0 is Header, whose children are Arrow
            // (0), Label (1) and List (2). Content sits at List/Viewport/Content, where the item
            // buttons go. ArrowScript reaches the Arrow through GetChild(0).
            var go = Ui(name, parent, typeof(Image));
            var header = Ui("Header", go.transform);
            Ui("Arrow", header.transform);
            var label = Text("Label", header.transform);
            var content = Ui("Content", Ui("Viewport", Ui("List", header.transform).transform).transform);
            var dd = go.AddComponent<NewDropdown>();
            dd.image = go.GetComponent<Image>();
            dd.titleText = label;
            dd.arrow = header.transform.GetChild(0).gameObject.AddComponent<ArrowScript>();
            foreach (var (l, pick) in items)
                Button(l, content.transform, () => { dd.Selection(l); pick(sw); });
            return go.transform;
        }

        static PopUp SettingsWindow(Transform parent, MainMenu menu)
        {
            var p = Popup("Settings Window", parent);
            p.gameObject.AddComponent<Animator>();
            p.gameObject.AddComponent<CanvasGroup>();
            // The settings window starts inactive, with an Animator and a CanvasGroup, and is
            // marked as the main menu's.
            p.gameObject.SetActive(false);
            var sw = p.gameObject.AddComponent<SettingsWindow>();
            var t = p.transform;
            sw.isMainMenu = true;
            sw.errorPopup = menu.errorPopup;
            sw.blackScreen = menu.blackScreen;
            sw.scopeWindow = menu.scopeWindow;
            // All four window modes call the same WindowMode, with no argument.
            sw.windowModeDropdown = Dropdown("Window Mode", t, sw, ("Fullscreen", s => s.WindowMode()), ("Exclusive Fullscreen", s => s.WindowMode()),
                ("Maximized Window", s => s.WindowMode()), ("Windowed", s => s.WindowMode()));
            // The resolution drop-down gets no items here.
            sw.screenResolutionDropdown = Dropdown("Screen Resolution", t, sw);
            sw.temperatureDropdown = Dropdown("Temperature Units", t, sw, ("°C", s => s.SetTemperatureUnits("celcius")), ("°F", s => s.SetTemperatureUnits("farenheit")));
            sw.glucoseDropdown = Dropdown("Glucose Units", t, sw, ("mmol/L", s => s.SetGlucoseUnits("canadian")), ("mg/dL", s => s.SetGlucoseUnits("american")));
            Sliders(sw, t);
            // One button fills both forgetKeyButton and forgetLicenseKey.
            sw.forgetKeyButton = sw.forgetLicenseKey = Button("Forget License Key", t, sw.ForgetKeyButton);
            Button("Scope of Practice", t, sw.ChangeScopeOfPractice);
            // Nothing in the code opens the licence key popup while the build is full; the settings window reaches it.
            Button("Enter License Key", t, () => p.OpenNext(menu.licenseKeyPopup));
            Button("Back", t, sw.BackToMainMenu);
            return p;
        }

        /// <summary>The dropdown item prefab and the four sliders, the same in the main menu's and the game's settings windows.</summary>
        public static void Sliders(SettingsWindow sw, Transform t)
        {
            // The dropdown item prefab is a RectTransform, an Image, a Button and a "Text" child.
            // Each slider is whole-number and has its value text beside it: defib energy runs 0 to
            // 24 and the three volumes 0 to 100.
            sw.dropdownItem = Player.Prefab("Dropdown Item", go => { go.AddComponent<RectTransform>(); go.AddComponent<Image>(); go.AddComponent<Button>(); Text("Text", go.transform); });
            sw.defaultDefibEnergySlider = Slider("Default Defib Energy", t, 0, 24, sw.SetDefaultDefibEnergy);
            sw.defaultDefibEnergyText = Text("Default Defib Energy Value", t);
            sw.defaultQRSVolumeSlider = Slider("Default QRS Volume", t, 0, 100, sw.SetDefaultQRSVolume);
            sw.defaultQRSVolumeText = Text("Default QRS Volume Value", t);
            sw.soundEffectsVolumeSlider = Slider("Sound Effects Volume", t, 0, 100, sw.SetSoundEffectVolume);
            sw.soundEffectsText = Text("Sound Effects Volume Value", t);
            sw.musicVolumeSlider = Slider("Music Volume", t, 0, 100, sw.SetMusicVolume);
            sw.musicText = Text("Music Volume Value", t);
        }

        static void ScopeWindow(PopUp p, SettingsWindow sw)
        {
            var list = Ui("Scope List", p.transform).transform;
            foreach (var key in ScopeKeys)
            {
                var go = Ui(key, list, typeof(Image));
                var item = go.AddComponent<ScopeItem>();
                item.scopeName = "scope_" + key;
                item.defaultOn = true;
                // Each item holds a toggle child, built as a NewToggle with circle, masks and
                // label, that calls ToggleScope.
                item.myToggle = Toggle("Toggle", go.transform, item.ToggleScope);
            }
            // Back calls the settings window's CloseScopeOfPractice.
            Button("Back", p.transform, sw.CloseScopeOfPractice);
        }

        static PopUp LoginWindow(Transform parent, MainMenu menu)
        {
            var p = Popup("Join Class Window", parent);
            var login = p.gameObject.AddComponent<Login>();
            login.errorPopup = menu.errorPopup;
            login.classInfo = menu.classInfo;
            // Both fields call TextChanged on every change; the Login button starts
            // non-interactable.
            login.emailField = Input("Email", p.transform, _ => login.TextChanged());
            login.passwordField = Input("Password", p.transform, _ => login.TextChanged());
            login.loginButton = Button("Login", p.transform, login.LoginButton);
            login.loginButton.interactable = false;
            Button("Forgot Password", p.transform, login.ForgotPassword);
            Button("Sign Up", p.transform, login.SignUp);
            Button("Back", p.transform, login.BackButton);
            return p;
        }

        static ClassInfo ClassWindows(Transform parent, MainMenu menu)
        {
            var assignments = Popup("Assignments", parent);
            // The Assignments pop-up itself carries ClassInfo, and ci.assignments points back to
            // it.
            var ci = assignments.gameObject.AddComponent<ClassInfo>();
            var t = assignments.transform;
            ci.mainMenu = menu;
            ci.assignments = assignments;
            ci.errorPopup = menu.errorPopup;
            ci.classTitle = Text("Class Title", t);
            ci.scenarioContent = Ui("Assigned Scenarios", t).transform;
            ci.noAssignments = Text("No Assignments", t, "There are no assignments in this class.").gameObject;
            // The no-assignments message starts hidden, and the Start button begins
            // non-interactable.
            ci.noAssignments.SetActive(false);
            ci.startButton = Button("Start", t, ci.StartButton, "Start Assignment");
            ci.startButton.interactable = false;
            Button("Back", t, ci.BackButton);
            Button("Leave Class", t, ci.LeaveClassButton);
            Button("Logout", t, ci.Logout);
            ci.assignedScenarioObject = Player.Prefab("Assigned Scenario", go =>
            {
                go.AddComponent<RectTransform>();
                go.AddComponent<Image>();
                go.AddComponent<AssignedScenario>();
                Text("Name", go.transform);
                Text("Due Date", go.transform);
            });
            // The assigned-scenario prefab sits outside the canvas, so it needs its own FillArt.
            FillArt(ci.assignedScenarioObject);

            ci.classIDPopup = Popup("Class ID Popup", parent);
            // The class ID pop-up is a separate pop-up under the same parent; its field calls
            // TextChanged on every change, and Confirm starts disabled.
            ci.textField = Input("ID", ci.classIDPopup.transform, _ => ci.TextChanged());
            ci.confirmButton = Button("Confirm", ci.classIDPopup.transform, ci.ConfirmButton);
            ci.confirmButton.interactable = false;
            Button("Cancel", ci.classIDPopup.transform, ci.CancelButton);
            return ci;
        }

        static PopUp LicenseWindow(Transform parent, PopUp settings)
        {
            var p = Popup("License Key Popup", parent);
            var field = Input("Key", p.transform);
            // The mask text is set before the onValueChanged listener is added, so this assignment
            // does not call ValidateText.
            field.text = "XXXX-XXXX-XXXX-XXXX";
            var key = field.gameObject.AddComponent<KeyField>();
            field.onSelect.AddListener(_ => key.Select());
            field.onDeselect.AddListener(_ => key.Deselect());
            field.onValueChanged.AddListener(_ => key.ValidateText());
            key.validateButton = Button("Validate", p.transform, key.ValidateKey);
            key.validateButton.interactable = false;
            // Back returns to the settings window through OpenNext.
            Button("Back", p.transform, () => p.OpenNext(settings));
            return p;
        }
    }
}
