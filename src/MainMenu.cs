/*
 * Runs the main menu scene: it writes default settings on first launch, then moves the camera
 * between a menu view and a view inside the ambulance, and opens the matching window once the
 * camera arrives. Each menu action records a mode, closes the menu, plays the back-door animation
 * and starts DoorOpenWait, which sets up a camera move. Update carries out that move and then acts
 * on the mode. The return paths send the camera back and close the doors. The class also picks a
 * random scene for a scenario, loads it asynchronously, stores and checks a device-bound license
 * value, and checks saved class login details against a web service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Net.Mail;
using System.Net.Security;
using UnityEngine.AI;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Networking;

public class MainMenu : MonoBehaviour
{
    public Animator ambulanceAnim;
    public CanvasGroup menuObject, logoObject;
    public Transform myCamera;
    /// <summary>
    /// Set by DoorOpenWait, BackFromSettings and BackToMainMenu, and cleared by Update when the
    /// camera reaches its target. While it is true, Update moves the camera every frame.
    /// </summary>
    private bool moveCamera = false;
    /// <summary>
    /// Captured from the camera when a move starts, so the interpolation begins where the camera
    /// actually is rather than from a fixed pose.
    /// </summary>
    private Vector3 targetPosition, targetRotation, startPosition;
    private Quaternion startRotation;
    public float cameraSpeed;
    /// <summary>
    /// Interpolation parameter for the camera move, reset to 0 at each new move and increased by
    /// Time.deltaTime * cameraSpeed each frame. With cameraSpeed 0.5, the move reaches 1 after
    /// about 2 seconds.
    /// </summary>
    private float moveTime = 0;
    public CanvasGroup blackScreen;
    public PopUp newScenarioWindow, tutorialWindow, settingsWindow, joinClassWindow, scopeWindow;
    public ClassInfo classInfo;
    /// <summary>
    /// Holds what Update should do when the camera move ends: one of "NewScenario", "Tutorial",
    /// "JoinClass", "Settings", "ScopeofPractice", "BackToMain" or "BackToMainTrial".
    /// </summary>
    private string mode;
    public CanvasGroup rotatingLogo;
    public PopUp mainMenu;
    public PopUp tutorialPopup;
    public bool doNotShow;
    public PopUp trialVersionPopup, licenseKeyPopup;
    public ErrorPopup errorPopup;
    public PopUp trialVersionReminder;
    public Button startScenarioButton, joinClassButton;

    // Use this for initialization
    void Start()
    {
        //Store default values if there isn't an entry already
        if(!PlayerPrefs.HasKey("soundEffectVolume"))
        {
            // Volumes are stored as integers from 0 to 100 and divided by 100 when they are
            // applied.
            PlayerPrefs.SetInt("soundEffectVolume", 100);
        }

        if (!PlayerPrefs.HasKey("musicVolume"))
        {
            PlayerPrefs.SetInt("musicVolume", 50);
        }

        if (!PlayerPrefs.HasKey("defaultDefibEnergy"))
        {
            PlayerPrefs.SetInt("defaultDefibEnergy", 200);
        }

        if(!PlayerPrefs.HasKey("defaultQRSVolume"))
        {
            PlayerPrefs.SetInt("defaultQRSVolume", 0);
        }

        if (!PlayerPrefs.HasKey("glucoseunits"))
        {
            PlayerPrefs.SetString("glucoseunits", "canadian");
        }

        if (!PlayerPrefs.HasKey("temperatureunits"))
        {
            PlayerPrefs.SetString("temperatureunits", "celcius");
        }

        //Initial volume settings
        Camera.main.GetComponent<AudioSource>().volume = (float)PlayerPrefs.GetInt("musicVolume") / 100;

        GetComponentInParent<AudioSource>().volume = (float)PlayerPrefs.GetInt("soundEffectVolume") / 100;

        // Resets audio pause and time scale so that sound and coroutine timing run even if a
        // previous scene left them paused or stopped.
        AudioListener.pause = false;
        Time.timeScale = 1f;

        StartCoroutine(WaitForPopup(mainMenu, 1f, true));

        // Set at every start, so the trial-only branches below run only if something else clears
        // this flag afterward.
        ScenarioVariables.fullVersion = true;
    }

    /// <summary>
    /// Picks a random setting scene for a scenario name. Random.Range with int bounds excludes the
    /// upper bound, so for the four-entry CardiacArrest list it returns index 0 to 3. A name with
    /// no case leaves scenes null, and the Length access then throws a NullReferenceException.
    /// </summary>
    public string GetScene(string scenario)
    {
        string[] scenes = null;

        switch(scenario)
        {
            case "CardiacBradycardia":
                scenes = new string[] { "CareHome", "Park", "Restaurant" };
                break;
            case "CardiacArrest":
                scenes = new string[] { "CareHome", "Alley", "Park", "Restaurant" };
                break;
            case "CardiacChestPain":
                scenes = new string[] { "CareHome", "Park", "Restaurant" };
                break;
            case "CardiacTachycardia":
                scenes = new string[] { "CareHome", "Park", "Restaurant" };
                break;
            case "EndocrineHypoglycemia":
                scenes = new string[] { "CareHome", "Park", "Restaurant" };
                break;
            case "ImmunologyAnaphylaxis":
                scenes = new string[] { "CareHome", "Park", "Restaurant" };
                break;
            case "NeurologicalSeizure":
                scenes = new string[] { "CareHome", "Alley", "Park", "Restaurant" };
                break;
            case "NeurologicalStroke":
                scenes = new string[] { "CareHome", "Park", "Restaurant" };
                break;
            case "RespiratoryAsthma":
                scenes = new string[] { "CareHome", "Park", "Restaurant" };
                break;
            case "ToxicologyOpioidOverdose":
                scenes = new string[] { "Alley", "Park", "Restaurant" };
                break;
        }

        int scenarioID = UnityEngine.Random.Range(0, scenes.Length);

        return scenes[scenarioID];
    }

    /// <summary>
    /// Returns true if tutorials were marked skipped, or if every listed tutorial key is non-zero.
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a tutorial never recorded counts as not
    /// done.
    /// </summary>
    private bool CheckTutorials()
    {
        if(PlayerPrefs.GetInt("skipTutorials") == 1)
        {
            return true;
        }

        string[] tutorialsToCheck = new string[] { "TutorialBasics", "TutorialMedications", "TutorialPump", "TutorialAssessment", "TutorialPatientMonitor", "TutorialIVAccess", "TutorialAirwayBreathing" };

        foreach(string tutorial in tutorialsToCheck)
        {
            if(PlayerPrefs.GetInt(tutorial) == 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Stores the device identifier, encrypted, as the license value; CheckLicense later decrypts
    /// that value and compares it with the current device identifier. The function also unlocks the
    /// scenario and class buttons for this session.
    /// </summary>
    public void ActivateLicense()
    {
        PlayerPrefs.SetString("licenseKey", Encrypt(SystemInfo.deviceUniqueIdentifier, "LICENSE_PASSPHRASE"));
        startScenarioButton.interactable = true;
        joinClassButton.interactable = true;
        ScenarioVariables.fullVersion = true;
    }

    /// <summary>
    /// The trial path locks the scenario and class buttons, closes the trial popup, reopens the
    /// menu and shows the trial reminder after a one-second delay.
    /// </summary>
    public void ContinueTrial()
    {
        startScenarioButton.interactable = false;
        joinClassButton.interactable = false;
        ContinueLoading(trialVersionPopup);
        StartCoroutine(WaitForPopup(trialVersionReminder, 1f, true));
    }

    /// <summary>
    /// Returns false for any value that fails to decode or decrypt. Bad Base64 or bad padding
    /// throws inside Decrypt, and the catch turns that into false. The function also returns false
    /// when the plaintext differs from this device's identifier.
    /// </summary>
    private bool CheckLicense(string toCheck)
    {
        string deviceID = SystemInfo.deviceUniqueIdentifier;

        string decrypted = "";

        try
        {
            decrypted = Decrypt(toCheck, "LICENSE_PASSPHRASE");
        }
        catch
        {
            return false;
        }

        if (decrypted == deviceID)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The 16-byte MD5 digest of the passphrase becomes the TripleDES key, used with ECB mode and
    /// PKCS7 padding. The ciphertext is returned as Base64, and Decrypt must use the same
    /// passphrase, mode and padding to reverse it.
    /// </summary>
    private string Encrypt(string inputString, string hash)
    {
        byte[] data = UTF8Encoding.UTF8.GetBytes(inputString);

        using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
        {
            byte[] key = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(hash));

            TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider() { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 };
            using (TripleDESCryptoServiceProvider desCryptoServiceProvider = tripleDes)
            {
                byte[] transform = desCryptoServiceProvider.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
                return Convert.ToBase64String(transform, 0, transform.Length);
            }
        }
    }

    private string Decrypt(string inputString, string hash)
    {
        // Throws FormatException if the input is not valid Base64. CheckLicense relies on that
        // throw to reject the input.
        byte[] data = Convert.FromBase64String(inputString);

        using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
        {
            byte[] key = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(hash));

            TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider() { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 };
            using (TripleDESCryptoServiceProvider desCryptoServiceProvider = tripleDes)
            {
                byte[] transform = desCryptoServiceProvider.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
                return UTF8Encoding.UTF8.GetString(transform);
            }
        }
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Closes the current popup and expands the error popup after one second. Initialize runs
    /// immediately and receives the popup to return to.
    /// </summary>
    public void ShowError(PopUp currentPopUp, string errorTitle, string errorBody, string errorButton)
    {
        currentPopUp.Contract();
        StartCoroutine(WaitForPopup(errorPopup.myPopup, 1f, true));
        errorPopup.Initialize(currentPopUp, errorTitle, errorBody, errorButton);
    }

    public void ContinueLoading(PopUp toClose)
    {
        toClose.Contract();
        StartCoroutine(WaitForPopup(mainMenu, 1f, true));
    }

    /// <summary>
    /// On the first call, asks whether to set the scope of practice. Choosing Yes goes to
    /// ScopeOfPractice. Choosing No calls NewScenario again, which now finds scopeSet and goes on
    /// to the tutorial check. After that, the function either opens the scenario flow or offers the
    /// tutorials when any of them is unfinished.
    /// </summary>
    public void NewScenario()
    {
        if(!PlayerPrefs.HasKey("scopeSet"))
        {
            //Access scope of practice menu
            mainMenu.Contract();
            errorPopup.InitializeTwoButton(settingsWindow, "Scope of Practice", "Before beginning a scenario, would you like to set your scope of practice?",
                "Yes", "No");
            errorPopup.leftButton.onClick.AddListener(() => ScopeOfPractice());
            errorPopup.leftButton.onClick.AddListener(() => errorPopup.GetComponent<PopUp>().Contract());
            errorPopup.rightButton.onClick.AddListener(() => NewScenario());
            errorPopup.rightButton.onClick.AddListener(() => errorPopup.GetComponent<PopUp>().Contract());
            errorPopup.GetComponent<PopUp>().Expand();

            // Written as soon as the prompt is shown, so the scope question appears only once,
            // whichever button is pressed.
            PlayerPrefs.SetInt("scopeSet", 1);
        }
        else if(CheckTutorials() == true)
        {
            mode = "NewScenario";
            mainMenu.Contract();
            StartCoroutine(FadeOut(logoObject));
            ambulanceAnim.Play("Back Doors Open");
            StartCoroutine(DoorOpenWait());
        }
        else if(CheckTutorials() == false)
        {
            mainMenu.Contract();
            StartCoroutine(WaitForPopup(tutorialPopup, 0.4f, true));
        }
    }

    /// <summary>
    /// Toggled by the "do not show again" control. TutorialPopUp reads it to decide whether to
    /// store skipTutorials.
    /// </summary>
    public void DoNotShow()
    {
        if(doNotShow)
        {
            doNotShow = false;
        }
        else
        {
            doNotShow = true;
        }
    }

    /// <summary>
    /// Handles the tutorial prompt. "Yes" opens the tutorials, "No" goes straight to a new
    /// scenario, and "Cancel" returns to the main menu. With doNotShow set, "Yes" and "No" also
    /// save skipTutorials, so CheckTutorials passes from then on.
    /// </summary>
    public void TutorialPopUp(string result)
    {
        if (result == "Yes")
        {
            if(doNotShow)
            {
                PlayerPrefs.SetInt("skipTutorials", 1);
                PlayerPrefs.Save();
            }

            tutorialPopup.Contract();
            tutorialPopup.Contract();

            mode = "Tutorial";
            StartCoroutine(FadeOut(logoObject));
            ambulanceAnim.Play("Back Doors Open");
            StartCoroutine(DoorOpenWait());
        }
        else if (result == "No")
        {
            if (doNotShow)
            {
                PlayerPrefs.SetInt("skipTutorials", 1);
                PlayerPrefs.Save();
            }

            tutorialPopup.Contract();

            mode = "NewScenario";
            StartCoroutine(FadeOut(logoObject));
            ambulanceAnim.Play("Back Doors Open");
            StartCoroutine(DoorOpenWait());
        }
        else if(result == "Cancel")
        {
            tutorialPopup.Contract();
            StartCoroutine(WaitForPopup(mainMenu.GetComponent<PopUp>(), 0.4f, true));
        }
    }

    public void Tutorial()
    {
        StartCoroutine(FadeOut(logoObject));
        mainMenu.Contract();

        if (!ScenarioVariables.fullVersion)
        {
            trialVersionReminder.Contract();
        }

        mode = "Tutorial";
        StartCoroutine(FadeOut(logoObject));
        ambulanceAnim.Play("Back Doors Open");
        StartCoroutine(DoorOpenWait());
    }

    public void JoinClass()
    {
        StartCoroutine(FadeOut(logoObject));
        mainMenu.Contract();
        mode = "JoinClass";
        ambulanceAnim.Play("Back Doors Open");
        StartCoroutine(DoorOpenWait());
    }

    public void Settings()
    {
        StartCoroutine(FadeOut(logoObject));
        mainMenu.Contract();

        if(!ScenarioVariables.fullVersion)
        {
            trialVersionReminder.Contract();
        }

        mode = "Settings";
        ambulanceAnim.Play("Back Doors Open");
        StartCoroutine(DoorOpenWait());
        // Activated here before the camera arrives. Update activates it again and only then
        // expands it.
        settingsWindow.gameObject.SetActive(true);
    }

    public void ScopeOfPractice()
    {
        StartCoroutine(FadeOut(logoObject));
        mode = "ScopeofPractice";
        ambulanceAnim.Play("Back Doors Open");
        StartCoroutine(DoorOpenWait());
        settingsWindow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits waitTime seconds, then expands or contracts the popup. Callers use this so that a new
    /// popup appears after the previous one's close animation.
    /// </summary>
    IEnumerator WaitForPopup(PopUp target, float waitTime, bool expand)
    {
        yield return new WaitForSeconds(waitTime);
        if(expand == true)
        {
            target.Expand();
        }
        else
        {
            target.Contract();
        }

    }

    void OpenWindow(PopUp window)
    {
        window.Expand();
    }

    void CloseWindow(PopUp window)
    {
        window.Contract();
    }

    /// <summary>
    /// Raises alpha by 0.05 every 0.05 s, so a fade from 0 takes about 20 steps, roughly one
    /// second. Input is enabled only after the group is fully visible.
    /// </summary>
    IEnumerator OpenWindow(CanvasGroup window)
    {
        while(window.alpha != 1)
        {
            window.alpha += 0.05f;
            yield return new WaitForSeconds(0.05f);
        }

        window.blocksRaycasts = true;
        window.interactable = true;

        yield return null;
    }

    /// <summary>
    /// Covers the screen, shows the spinning logo and loads the scene with activation held back.
    /// Unity stops reporting progress at 0.9 while activation is held, so the first loop waits for
    /// that point. The logo is then faded out before the scene is allowed to activate.
    /// </summary>
    public IEnumerator LoadScene(string scenarioScene)
    {
        blackScreen.alpha = 1;
        rotatingLogo.alpha = 1;
        newScenarioWindow.Contract();

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scenarioScene);
        asyncLoad.allowSceneActivation = false;

        while (!(asyncLoad.progress >= 0.9f))
        {
            yield return null;
        }

        while (rotatingLogo.alpha != 0)
        {
            rotatingLogo.alpha -= 0.05f;
            yield return new WaitForSeconds(0.05f);
        }

        asyncLoad.allowSceneActivation = true;

        // If the loaded scene already reports isLoaded, it becomes the active scene and "Main
        // Menu" is unloaded by its build index.
        if(SceneManager.GetSceneByName(scenarioScene).isLoaded)
        {
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(scenarioScene));
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneByName("Main Menu").buildIndex);
        }

        yield return null;
    }

    /// <summary>
    /// Waits one second so the window's close animation can play before the window is deactivated.
    /// It then sends the camera back to the menu pose, and Update closes the doors when the camera
    /// arrives.
    /// </summary>
    public IEnumerator BackFromSettings(PopUp window)
    {
        window.Contract();
        yield return new WaitForSeconds(1f);

        window.gameObject.SetActive(false);

        mode = "BackToMain";

        moveTime = 0;
        startPosition = myCamera.position;
        startRotation = myCamera.rotation;

        // Menu-view camera pose, shared with BackToMainMenu. DoorOpenWait uses the matching pose
        // inside the ambulance.
        targetPosition = new Vector3(-10.08f, 1.5f, 3.09f);
        targetRotation = new Vector3(0f, 157.6f, 0f);

        moveCamera = true;
    }

    /// <summary>
    /// Every PopUp currently expanded is closed. The license popup only expands after the
    /// one-second delay, so this loop doesn't close it.
    /// </summary>
    public void TrialBackToMain()
    {
        StartCoroutine(WaitForPopup(licenseKeyPopup, 1f, true));
        foreach(PopUp window in FindObjectsOfType<PopUp>())
        {
            if(window.isExpanded)
            {
                window.Contract();
            }
        }
    }

    /// <summary>
    /// A null window selects the trial return. On arrival, Update closes the doors and
    /// DoorCloseTrial shows only the trial reminder, not the main menu.
    /// </summary>
    public IEnumerator BackToMainMenu(PopUp window)
    {
        if (window != null)
        {
            window.Contract();
            mode = "BackToMain";
        }
        else
        {
            mode = "BackToMainTrial";
        }

        moveTime = 0;

        startPosition = myCamera.position;
        startRotation = myCamera.rotation;

        targetPosition = new Vector3(-10.08f, 1.5f, 3.09f);
        targetRotation = new Vector3(0f, 157.6f, 0f);

        moveCamera = true;

        yield return null;
    }

    /// <summary>
    /// Alpha is first reset to the starting value, so a fade always plays in full even if the group
    /// was already visible or hidden.
    /// </summary>
    IEnumerator FadeIn(CanvasGroup targetObject)
    {
        targetObject.alpha = 0;

        while (targetObject.alpha != 1)
        {
            targetObject.alpha += 0.05f;
            yield return new WaitForSeconds(0.05f);
        }

        yield return null;
    }

    IEnumerator FadeOut(CanvasGroup targetObject)
    {
        targetObject.alpha = 1;

        while (targetObject.alpha != 0)
        {
            targetObject.alpha -= 0.05f;
            yield return new WaitForSeconds(0.05f);
        }

        yield return null;
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// The one-second wait lets the "Back Doors Open" animation play before the camera moves to the
    /// pose inside the ambulance. Update then opens the window that matches mode.
    /// </summary>
    IEnumerator DoorOpenWait()
    {
        yield return new WaitForSeconds(1f);
        moveTime = 0;

        startPosition = myCamera.position;
        startRotation = myCamera.rotation;

        targetPosition = new Vector3(-10.08f, 1.5f, -1.23f);
        targetRotation = new Vector3(0f, 90f, 0f);

        moveCamera = true;

        yield return null;
    }

    /// <summary>
    /// The logo fades in alongside the door close, and the menu expands one second later. The trial
    /// reminder is shown as well when the full version flag is off.
    /// </summary>
    IEnumerator DoorCloseWait()
    {
        StartCoroutine(FadeIn(logoObject));
        yield return new WaitForSeconds(1f);
        mainMenu.GetComponent<PopUp>().Expand();

        if(!ScenarioVariables.fullVersion)
        {
            trialVersionReminder.Expand();
        }

        yield return null;
    }

    IEnumerator DoorCloseTrial()
    {
        StartCoroutine(FadeIn(logoObject));
        yield return new WaitForSeconds(1f);
        trialVersionReminder.Expand();

        yield return null;
    }

    /// <summary>
    /// Posts the saved email and password to the login service and handles the result. On
    /// "SUCCESS", the email is recorded and ClassInfo checks the class. On "FAIL", the saved
    /// credentials and class id are deleted, and the error's button opens the join-class window so
    /// the user can log in again. Connection errors, protocol errors and any other reply show an
    /// error whose button returns to the main menu.
    /// </summary>
    public IEnumerator ConfirmLogin(string email, string password)
    {
        WWWForm postForm = new WWWForm();

        postForm.headers["Content-Type"] = "application/json";
        postForm.headers["Accept"] = "application/json";

        postForm.AddField("email", email);
        postForm.AddField("password", password);

        using (UnityWebRequest www = UnityWebRequest.Post("https://www.sim-training.example/websvcs/loginlink.php", postForm))
        {
            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.ConnectionError)
            {
                mainMenu.Contract();
                ShowError(mainMenu, "Connection Error", "DaltaLor is unable to connect to the internet.  Please check your internet connection and try again.",
                    "Okay");
                errorPopup.rightButton.onClick.AddListener(() => errorPopup.myPopup.OpenNext(mainMenu));
                Debug.Log(www.error);
            }
            else if (www.result == UnityWebRequest.Result.ProtocolError)
            {
                mainMenu.Contract();
                ShowError(mainMenu, "Connection Error", "DaltaLor is experiencing a problem with the destination website.", "Okay");
                errorPopup.rightButton.onClick.AddListener(() => errorPopup.myPopup.OpenNext(mainMenu));

                Debug.Log(www.error);
            }
            else
            {

                string response = www.downloadHandler.text;

                if (response == "SUCCESS")
                {
                    // The email is read back from PlayerPrefs rather than from the parameter. The
                    // only shown caller passes that same stored value.
                    ScenarioVariables.user_email = PlayerPrefs.GetString("login_email");
                    classInfo.CheckClass();
                }
                else if (response == "FAIL")
                {
                    PlayerPrefs.DeleteKey("login_email");
                    PlayerPrefs.DeleteKey("login_password");
                    PlayerPrefs.DeleteKey("class_id");
                    mainMenu.Contract();
                    ShowError(mainMenu, "Login Unsuccessful", "The saved username or password was not valid.", "Okay");
                    errorPopup.rightButton.onClick.AddListener(() => errorPopup.myPopup.OpenNext(joinClassWindow));
                }
                else
                {
                    mainMenu.Contract();
                    ShowError(mainMenu, "Server Problem", "While checking your license key, the server returned an unknown response.", "Okay");
                    errorPopup.rightButton.onClick.AddListener(() => errorPopup.myPopup.OpenNext(mainMenu));

                    Debug.Log("License key validation returned the following unknown response: " + response);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Lerp and Slerp clamp t to 1, so the camera settles exactly on the target once moveTime
        // passes 1.
        if (moveCamera == true)
        {
            moveTime += Time.deltaTime * cameraSpeed;

            myCamera.position = Vector3.Lerp(startPosition, targetPosition, moveTime);
            myCamera.rotation = Quaternion.Slerp(startRotation, Quaternion.Euler(targetRotation), moveTime);

            // The move counts as finished when the camera is within about 0.03 units of the target
            // (a squared distance under 0.001) and within 1 degree of the target rotation.
            // moveCamera is cleared before the mode actions, so each arrival acts only once.
            if (Vector3.SqrMagnitude(myCamera.position - targetPosition) < 0.001f && Quaternion.Angle(myCamera.rotation, Quaternion.Euler(targetRotation))<1f)
            {
                moveCamera = false;              

                if(mode == "NewScenario")
                {
                    OpenWindow(newScenarioWindow);
                    StartCoroutine(newScenarioWindow.GetComponent<ScenarioMenu>().Initialize());
                }
                else if(mode == "BackToMain")
                {                 
                    ambulanceAnim.Play("Back Doors Close");
                    StartCoroutine(DoorCloseWait());
                }
                else if(mode == "BackToMainTrial")
                {
                    ambulanceAnim.Play("Back Doors Close");
                    StartCoroutine(DoorCloseTrial());
                }
                else if(mode == "Tutorial")
                {
                    OpenWindow(tutorialWindow);
                }
                else if(mode == "Settings")
                {                    
                    settingsWindow.gameObject.SetActive(true);
                    OpenWindow(settingsWindow);
                    
                }
                else if(mode == "ScopeofPractice")
                {
                    OpenWindow(scopeWindow);
                }
                else if(mode == "JoinClass")
                {
                    // With both saved credentials present, the login is checked silently.
                    // Otherwise the join-class window opens so they can be entered.
                    if(PlayerPrefs.HasKey("login_email") && PlayerPrefs.HasKey("login_password"))
                    {
                        StartCoroutine(ConfirmLogin(PlayerPrefs.GetString("login_email"), PlayerPrefs.GetString("login_password")));
                    }
                    else
                    {
                        OpenWindow(joinClassWindow);
                    }
                }
            }
        }
    }
}
