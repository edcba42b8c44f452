/*
 * Drives the pause menu: opening fades the background CanvasGroup in and only then pauses audio
 * and sets Time.timeScale to 0, while closing restores time before fading out. The other buttons
 * expand the dispatch or settings popups, or use the shared ErrorPopup as a two-button
 * confirmation before loading the main menu scene or quitting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameMenu : MonoBehaviour
{
    CanvasGroup backgroundImage;
    public PopUp dispatchWindow;
    public PopUp settingsWindow;
    PopUp myPopUp;
    public ErrorPopup errorPopup;
    public Canvas dropdown;

    void Awake()
    {
        myPopUp = GetComponentInChildren<PopUp>();
        backgroundImage = GetComponentInChildren<CanvasGroup>();
    }

    public void MenuOpen()
    {
        StartCoroutine(FadeIn());
    }

    /// <summary>
    /// Alpha rises by 0.1 every 0.01 seconds, about ten steps; time is frozen only after the loop,
    /// because WaitForSeconds uses scaled time and would never finish at a time scale of 0.
    /// </summary>
    IEnumerator FadeIn()
    {
        dropdown.overrideSorting = false;
        myPopUp.Expand();
        while (backgroundImage.alpha != 1)
        {
            backgroundImage.alpha += 0.1f;
            yield return new WaitForSeconds(0.01f);
        }

        backgroundImage.blocksRaycasts = true;
        backgroundImage.interactable = true;
        AudioListener.pause = true;
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Time scale and audio come back before the fade for the same reason, and raycast blocking is
    /// cleared only once alpha reaches 0.
    /// </summary>
    IEnumerator FadeOut()
    {
        dropdown.overrideSorting = true;
        Time.timeScale = 1f;
        AudioListener.pause = false;

        myPopUp.Contract();
        while (backgroundImage.alpha != 0)
        {
            backgroundImage.alpha -= 0.1f;
            yield return new WaitForSeconds(0.01f);
        }

        backgroundImage.blocksRaycasts = false;
        backgroundImage.interactable = false;
    }

    //close the menu
    public void ReturnToGame()
    {
        StartCoroutine(FadeOut());
    }

    //bring up the previous hospital notification
    public void ViewDispatch()
    {
        dispatchWindow.Expand();

    }

    //bring up the settings window
    public void Settings()
    {
        settingsWindow.Expand();
    }

    //bring up the return to main menu warning
    public void ReturnToMenu()
    {
        // Left is No and right is Yes; the listeners route the shared ErrorPopup's buttons to the
        // cancel and confirm handlers below.
        errorPopup.InitializeTwoButton(null, "Return To Main Menu", "Are you sure you want to end this scenario and return to the main menu?", "No", "Yes");
        errorPopup.leftButton.onClick.AddListener(() => ReturnToMenuCancel());
        errorPopup.rightButton.onClick.AddListener(() => ReturnToMenuConfirm());
        errorPopup.GetComponent<PopUp>().Expand();

    }

    public void ReturnToMenuCancel()
    {
        errorPopup.GetComponent<PopUp>().Contract();
    }

    /// <summary>
    /// Both popups are contracted before LoadScene replaces the scene.
    /// </summary>
    public void ReturnToMenuConfirm()
    {
        myPopUp.Contract();
        errorPopup.GetComponent<PopUp>().Contract();
        SceneManager.LoadScene("Main Menu");
    }


    //bring up the exit game warning
    public void QuitGame()
    {
        errorPopup.InitializeTwoButton(null, "Exit ParamediSIM", "Are you sure you want to end this scenario and exit ParamediSIM?", "No", "Yes");
        errorPopup.leftButton.onClick.AddListener(() => QuitGameCancel());
        errorPopup.rightButton.onClick.AddListener(() => QuitGameConfirm());
        errorPopup.GetComponent<PopUp>().Expand();
    }

    public void QuitGameCancel()
    {
        errorPopup.GetComponent<PopUp>().Contract();
    }

    public void QuitGameConfirm()
    {
        myPopUp.Contract();
        errorPopup.GetComponent<PopUp>().Contract();
        Application.Quit();
    }
}
