/*
 * Drives a settings panel: it fills the resolution dropdown, shows the current window mode, units
 * and stored preferences, and writes each slider or dropdown change straight to PlayerPrefs. Awake
 * caches the audio sources, OnEnable calls RefreshValues each time the panel is shown, and Start
 * builds the resolution list once. Resolution and license-key changes share errorPopup and the
 * blackScreen overlay: the overlay is raised with the popup and lowered by Cancel,
 * RevertResolution or ForgetKey. A resolution change is applied at once and rolled back after ten
 * seconds unless the user presses Keep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class SettingsWindow : MonoBehaviour
{
    public Transform windowModeDropdown;
    public Transform screenResolutionDropdown;
    public Transform temperatureDropdown;
    public Transform glucoseDropdown;
    public GameObject dropdownItem;
    public ErrorPopup errorPopup;
    public CanvasGroup blackScreen;
    public Button forgetKeyButton;
    public TextMeshProUGUI defaultDefibEnergyText;
    public TextMeshProUGUI defaultQRSVolumeText;
    public TextMeshProUGUI soundEffectsText;
    public TextMeshProUGUI musicText;
    public Slider defaultDefibEnergySlider;
    public Slider defaultQRSVolumeSlider;
    public Slider soundEffectsVolumeSlider;
    public Slider musicVolumeSlider;

    public Button forgetLicenseKey;

    /// <summary>
    /// musicAudio is only fetched in the main menu, so only SetMusicVolume's main-menu branch
    /// touches it.
    /// </summary>
    private AudioSource musicAudio;
    private AudioSource soundAudio;

    public bool isMainMenu;

    public PopUp scopeWindow;

    void Awake() {

        if (isMainMenu) {
            musicAudio = Camera.main.GetComponent<AudioSource>();
        }

        // Sound effects go through the first AudioSource found on this object or its parents.
        soundAudio = this.GetComponentInParent<AudioSource>();

    }


    void Start()
    {
        #region Resolution
        Resolution[] resolutions = Screen.resolutions;
        // This child path leads to the container the dropdown items are spawned under; the
        // dropdown's label sits at child 0, child 1.
        Transform dropdownPos = screenResolutionDropdown.GetChild(0).GetChild(2).GetChild(0).GetChild(0);
        NewDropdown myDropdown = screenResolutionDropdown.GetComponent<NewDropdown>();
        foreach(Resolution item in resolutions)
        {
            GameObject newItem = Instantiate(dropdownItem, dropdownPos);
            newItem.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.ToString();
            Button yourButton = newItem.GetComponent<Button>();
            // Each loop pass gets its own item variable, so every button keeps the resolution it
            // was built for.
            yourButton.onClick.AddListener(() => SetResolution(item));
            yourButton.onClick.AddListener(() => myDropdown.Selection(item.ToString()));
        }
        screenResolutionDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = Screen.currentResolution.ToString();
        if (isMainMenu) {
            // Any stored value other than "celcius", including an unset key, shows °F; the same
            // holds for glucose with "canadian".
            if (PlayerPrefs.GetString("temperatureunits") == "celcius") {
                temperatureDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = "°C";
            }
            else {
                temperatureDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = "°F";

            }

            if (PlayerPrefs.GetString("glucoseunits") == "canadian") {
                glucoseDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = "mmol/L";
            }
            else {
                glucoseDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = "mg/dL";

            }
        }
        
        #endregion
        #region WindowMode
        // A mode that matches none of the four branches leaves the label as it was.
        if (Screen.fullScreenMode == FullScreenMode.ExclusiveFullScreen)
        {
            windowModeDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Exclusive Fullscreen";
        }
        else if(Screen.fullScreenMode == FullScreenMode.FullScreenWindow)
        {
            windowModeDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Fullscreen";
        }
        else if (Screen.fullScreenMode == FullScreenMode.MaximizedWindow)
        {
            windowModeDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Maximized Window";
        }
        else if (Screen.fullScreenMode == FullScreenMode.Windowed)
        {
            windowModeDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Windowed";
        }
        #endregion
    }

    public void ChangeScopeOfPractice()
    {
        // The scopeSet flag is stored before control passes to the scope window through
        // PopUp.OpenNext; CloseScopeOfPractice passes it back.
        PlayerPrefs.SetInt("scopeSet", 1);
        this.GetComponent<PopUp>().OpenNext(scopeWindow);
    }

    public void CloseScopeOfPractice()
    {
        scopeWindow.OpenNext(this.GetComponent<PopUp>());
    }

    private void OnEnable() {
        // OnEnable runs before Start, so the stored values are shown whenever the panel becomes
        // active, including the first time.
        RefreshValues();
    }

    public void RefreshValues() {
        int tempDefibEnergy = 0;
        // A missing key is written with its default (200 here, 100 for sound effects, 30 for
        // music) so later reads find it.
        if (PlayerPrefs.HasKey("defaultDefibEnergy")) {
            tempDefibEnergy = PlayerPrefs.GetInt("defaultDefibEnergy");
        } else {
            PlayerPrefs.SetInt("defaultDefibEnergy", 200);
            tempDefibEnergy = 200;
        }

        int x = 0;
        // The slider holds an index into this 25-entry table, not the energy itself: a stored 200
        // puts the slider at 18. A stored value not in the table leaves the slider and text
        // unchanged. The same table appears in SetDefaultDefibEnergy, and the two must match.
        int[] values = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 15, 20, 30, 50, 70, 100, 125, 150, 175, 200, 225, 250, 275, 300, 325, 360 };
        foreach (int i in values) {
            if (values[x] == tempDefibEnergy) {
                defaultDefibEnergySlider.value = x;
                defaultDefibEnergyText.text = values[x].ToString();
            }
            x++;
        }

        // Unlike the other settings, a missing QRS volume key reads as 0 and is not written back.
        int tempQRSVolume = PlayerPrefs.GetInt("defaultQRSVolume");
        defaultQRSVolumeSlider.value = tempQRSVolume;
        defaultQRSVolumeText.text = tempQRSVolume.ToString();

        screenResolutionDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = Screen.currentResolution.ToString();
        if (Screen.fullScreenMode == FullScreenMode.ExclusiveFullScreen)
        {
            windowModeDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Exclusive Fullscreen";
        }
        else if (Screen.fullScreenMode == FullScreenMode.FullScreenWindow)
        {
            windowModeDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Fullscreen";
        }
        else if (Screen.fullScreenMode == FullScreenMode.MaximizedWindow)
        {
            windowModeDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Maximized Window";
        }
        else if (Screen.fullScreenMode == FullScreenMode.Windowed)
        {
            windowModeDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Windowed";
        }


        int tempValue = 0;
        if (PlayerPrefs.HasKey("soundEffectVolume")) {
            tempValue = PlayerPrefs.GetInt("soundEffectVolume");
        } else {
            PlayerPrefs.SetInt("soundEffectVolume", 100);
            tempValue = 100;
        }

        soundEffectsVolumeSlider.value = tempValue;
        soundEffectsText.text = tempValue.ToString();


        int tempValue2 = 0;
        if (PlayerPrefs.HasKey("musicVolume")) {
            tempValue2 = PlayerPrefs.GetInt("musicVolume");
        } else {
            PlayerPrefs.SetInt("musicVolume", 30);
            tempValue2 = 30;
        }

        musicVolumeSlider.value = tempValue2;
        musicText.text = tempValue2.ToString();

        if (forgetKeyButton != null) {
            if (PlayerPrefs.HasKey("licenseKey")) {
                forgetLicenseKey.interactable = true;
            }
            else {
                forgetLicenseKey.interactable = false;
            }
        }
    }

    public void SetDefaultDefibEnergy(float value) {
        // The slider value is rounded to the nearest index, so the slider must range over 0 to 24
        // to stay inside the table; index 14 stores 100.
        int test = Mathf.RoundToInt(value);

        int[] values = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 15, 20, 30, 50, 70, 100, 125, 150, 175, 200, 225, 250, 275, 300, 325, 360 };
        PlayerPrefs.SetInt("defaultDefibEnergy", values[test]);
        defaultDefibEnergyText.text = values[test].ToString();


    }

    public void SetDefaultQRSVolume(float value) {
        int test = Mathf.RoundToInt(value);

        PlayerPrefs.SetInt("defaultQRSVolume", test);
        defaultQRSVolumeText.text = test.ToString();
    }

    public void SetSoundEffectVolume(float value) {
        int test = Mathf.RoundToInt(value);

        PlayerPrefs.SetInt("soundEffectVolume", test);
        soundEffectsText.text = test.ToString();
        // Volumes are kept as 0 to 100 integers and divided by 100 for the AudioSource: 75 gives
        // 0.75.
        soundAudio.volume = test / 100f;
    }

    public void SetMusicVolume(float value) {
        int test = Mathf.RoundToInt(value);

        PlayerPrefs.SetInt("musicVolume", test);
        musicText.text = test.ToString();

        // Outside the main menu only the stored value changes, since no music source was cached
        // there.
        if (isMainMenu) {
            musicAudio.volume = test / 100f;
        }
    }

    public void SetTemperatureUnits(string units) {
        if (units == "celcius") {
            PlayerPrefs.SetString("temperatureunits", "celcius");
        }else if (units == "farenheit") {
            // The argument "farenheit" is stored as "fahrenheit"; Start only compares against
            // "celcius", so this spelling does not affect the label. Unrecognised arguments store
            // nothing.
            PlayerPrefs.SetString("temperatureunits", "fahrenheit");
        }
    }

    public void SetGlucoseUnits(string units) {
        if (units == "canadian") {
            PlayerPrefs.SetString("glucoseunits", "canadian");
        }else if (units == "american") {
            PlayerPrefs.SetString("glucoseunits", "american");
        }
    }

    public void ForgetKeyButton() {
        // The half-opaque overlay blocks clicks behind the confirmation; No routes to Cancel,
        // which lowers it, and Yes routes to ForgetKey.
        blackScreen.alpha = 0.5f;
        blackScreen.blocksRaycasts = true;
        errorPopup.InitializeTwoButton(null, "Forget License Key", "This will revert ParamediSIM back to a trial version unless a valid license key is entered again.\n\nAre you sure you want to do this?", "No", "Yes");
        errorPopup.leftButton.onClick.AddListener(() => Cancel());
        errorPopup.rightButton.onClick.AddListener(() => ForgetKey());
        errorPopup.GetComponent<PopUp>().Expand();
    }

    public void ForgetKey() {
        errorPopup.GetComponent<PopUp>().Contract();
        GetComponent<PopUp>().Contract();

        blackScreen.alpha = 0f;
        blackScreen.blocksRaycasts = false;
        // Once the key is deleted and fullVersion is cleared, the active scene is reloaded by its
        // build index.
        PlayerPrefs.DeleteKey("licenseKey");
        ScenarioVariables.fullVersion = false;
        forgetKeyButton.interactable = false;

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void BackToMainMenu()
    {
        if (isMainMenu) {
            MainMenu myMenu = this.GetComponentInParent<MainMenu>();
            // In the main menu, the return is handed to MainMenu's BackFromSettings coroutine,
            // started on the MainMenu component; elsewhere the panel just contracts.
            myMenu.StartCoroutine(myMenu.BackFromSettings(this.GetComponent<PopUp>()));
            return;
        }
        GetComponent<PopUp>().Contract();
    }

    IEnumerator ResolutionTimer(Resolution resolution)
    {
        // The wait uses real time, so the ten-second countdown runs even when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(10f);

        RevertResolution(resolution);
    }

    public void RevertResolution(Resolution resolution)
    {
        // Stopping coroutines cancels the pending ResolutionTimer, so a manual revert isn't
        // followed by a second one.
        StopAllCoroutines();
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreenMode);
        errorPopup.GetComponent<PopUp>().Contract();
        blackScreen.alpha = 0f;
        blackScreen.blocksRaycasts = false;
        screenResolutionDropdown.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = Screen.currentResolution.ToString();
    }

    public void Cancel()
    {
        // Cancel doubles as the Keep action: stopping the timer is what makes the new resolution
        // stay.
        StopAllCoroutines();
        errorPopup.GetComponent<PopUp>().Contract();
        blackScreen.alpha = 0f;
        blackScreen.blocksRaycasts = false;
    }

    public void SetResolution(Resolution newResolution)
    {
        blackScreen.alpha = 0.5f;
        blackScreen.blocksRaycasts = true;
        // The previous resolution is captured before the change so that both the Revert button and
        // the timer restore it.
        Resolution oldResolution = Screen.currentResolution;
        Screen.SetResolution(newResolution.width, newResolution.height, Screen.fullScreenMode);
        errorPopup.InitializeTwoButton(null, "Change Resolution", "Screen resolution has been set to " + Screen.currentResolution.ToString() + ".  Do you want to keep these display settings or revert back to your old settings?\n\nIf you do not choose an option, the screen resolution will revert back to the previous settings in 10 seconds.", "Revert", "Keep");
        errorPopup.leftButton.onClick.AddListener(() => RevertResolution(oldResolution));
        errorPopup.rightButton.onClick.AddListener(() => Cancel());
        errorPopup.GetComponent<PopUp>().Expand();
        StartCoroutine(ResolutionTimer(oldResolution));
    }

    public void WindowMode()
    {
        NewDropdown myDropdown = windowModeDropdown.GetComponent<NewDropdown>();
        // The dropdown's selection text must match one of these four labels exactly, or nothing
        // changes. The current width and height are kept.
        if (myDropdown.selection == "Fullscreen")
        {
            Screen.SetResolution(Screen.width, Screen.height, FullScreenMode.FullScreenWindow);
        }
        else if(myDropdown.selection == "Exclusive Fullscreen")
        {
            Screen.SetResolution(Screen.width, Screen.height, FullScreenMode.ExclusiveFullScreen);
        }
        else if(myDropdown.selection == "Maximized Window")
        {
            Screen.SetResolution(Screen.width, Screen.height, FullScreenMode.MaximizedWindow);
        }
        else if(myDropdown.selection == "Windowed")
        {
            Screen.SetResolution(Screen.width, Screen.height, FullScreenMode.Windowed);
        }
    }
}
