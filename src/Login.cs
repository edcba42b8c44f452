/*
 * Runs a login popup. It enables the button once the email and password look valid, posts them to
 * a web service, and shows the outcome in a shared error popup. A "SUCCESS" reply records the
 * email and asks whether to save the login. Either answer then leads to classInfo.CheckClass. The
 * button stays disabled while a request is pending and is turned back on when the coroutine ends.
 */
using Patch;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Login : MonoBehaviour
{
    public TMP_InputField emailField;
    public TMP_InputField passwordField;
    public Button loginButton;
    public ErrorPopup errorPopup;
    public ClassInfo classInfo;
    void Start()
    {
        
    }
    
    public void LoginButton ()
    {
        // Disabling first blocks a second submission, including through Enter in Update, until
        // NetworkLogin finishes.
        loginButton.interactable = false;
        StartCoroutine(NetworkLogin(emailField.text, passwordField.text));
    }
    
    public void BackButton ()
    {
        StartCoroutine(GetComponentInParent<MainMenu>().BackToMainMenu(GetComponentInParent<PopUp>()));
    }

    public void ForgotPassword()
    {
        Application.OpenURL("https://www.training-portal.example/login/?action=lostpassword");
    }
    
    public void SignUp()
    {
        Application.OpenURL("https://www.training-portal.example/user-registration/");
    }

    public void TextChanged ()
    {
        if (emailField.text.IndexOf('@') > 0 && emailField.text.IndexOf('.') > 0 && emailField.text.Length >= 5 && passwordField.text.Length >= 8) {
            loginButton.interactable = true;
        } else {
            loginButton.interactable = false;
        }
    }
    
    public void ShowError (PopUp currentPopUp, string errorTitle, string errorBody, string errorButton)
    {
        // The current popup starts contracting now, and WaitForPopup expands the error popup one
        // second later.
        currentPopUp.Contract();
        StartCoroutine(WaitForPopup(errorPopup.myPopup, 1.0f, true));
        errorPopup.Initialize(currentPopUp, errorTitle, errorBody, errorButton);
    }

    IEnumerator WaitForPopup(PopUp target, float waitTime, bool expand)
    {
        // ShowError always passes expand = true, so this path ends in Expand.
        yield return new WaitForSeconds(waitTime);
        if (expand == true) {
            target.Expand();
        } else {
            target.Contract();
        }
    }

    public void RememberPassword ()
    {
        errorPopup.GetComponent<PopUp>().Contract();
        // Stores the login under the "login_email" and "login_password" keys, then goes on to the
        // class check the same way as the No answer.
        PlayerPrefs.SetString("login_email", emailField.text);
        PlayerPrefs.SetString("login_password",passwordField.text);
        classInfo.CheckClass();
    }

    public void DoNotRememberPassword()
    {
        errorPopup.GetComponent<PopUp>().Contract();
        classInfo.CheckClass();
    }

    public IEnumerator NetworkLogin (string email, string password)
    {
        // Email and password are sent as form fields, and the reply body is compared below as
        // plain text.
        WWWForm form = new WWWForm();
        form.headers["Content-Type"] = "application/json";
        form.headers["Accept"] = "application/json";
        form.AddField("email", email);
        form.AddField("password", password);

        using (UnityWebRequest www = UnityWebRequest.Post("https://www.training-portal.example/websvcs/loginlink.php",form))
        {
            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.ConnectionError)
            {
                // On connection and protocol errors, the Okay button gets a listener that calls
                // OpenNext with the login popup.
                ShowError(GetComponentInParent<PopUp>(), "Connection Error", "DaltaLor is unable to connect to the internet.  Please check your internet connection and try again.", "Okay");
                errorPopup.rightButton.onClick.AddListener(() => errorPopup.myPopup.OpenNext(GetComponentInParent<PopUp>()));
                
                Debug.Log(www.error);
            }
            else if (www.result == UnityWebRequest.Result.ProtocolError)
            {
                ShowError(GetComponentInParent<PopUp>(), "Connection Error", "DaltaLor is experiencing a problem with the destination website.", "Okay");
                errorPopup.rightButton.onClick.AddListener(() => errorPopup.myPopup.OpenNext(GetComponentInParent<PopUp>()));
                Debug.Log(www.error);
            }
            else if (www.downloadHandler.text == "SUCCESS")
            {
                // Reads emailField rather than the email argument, so the two differ if the field
                // is edited while the request is pending.
                ScenarioVariables.user_email = emailField.text;
                GetComponentInParent<PopUp>().Contract();
                ShowError(GetComponentInParent<PopUp>(), "Login Successful", "You have been successfully logged in.  Do you want DaltaLor to remember your login information?", "Okay");
                // ShowError sets up a single-button popup, and this call sets it up again with Yes
                // and No; the expansion ShowError scheduled still happens a second later.
                errorPopup.InitializeTwoButton(GetComponentInParent<PopUp>(), "Login Successful", "You have been successfully logged in.  Do you want DaltaLor to remember your login information?", "Yes", "No");
                errorPopup.leftButton.onClick.AddListener(() => RememberPassword());
                errorPopup.rightButton.onClick.AddListener(() => DoNotRememberPassword());
                
            }
            else if (www.downloadHandler.text == "FAIL")
            {
                ShowError(GetComponentInParent<PopUp>(), "Login Unsuccessful", "The username or password entered was not valid.", "Okay");
                errorPopup.rightButton.onClick.AddListener(() => errorPopup.myPopup.OpenNext(GetComponentInParent<PopUp>()));
            }
            else
            {
                ShowError(GetComponentInParent<PopUp>(), "Server Problem", "The server returned an unknown response.", "Okay");
                errorPopup.rightButton.onClick.AddListener(() => errorPopup.myPopup.OpenNext(GetComponentInParent<PopUp>()));
                Debug.Log ("License key validation returned the following unknown response: " + www.downloadHandler.text);
            }
        }

        // Runs after every outcome so a failed attempt can be retried; TextChanged can still
        // disable the button later.
        loginButton.interactable = true;
    }

    void Update() {
		if (Input.GetKeyDown(KeyCode.Tab) && emailField.isFocused) {
			passwordField.Select();
		}
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
            // Enter submits only from the password field, and only when validation has enabled the
            // button and no request is pending.
            if (passwordField.isFocused && loginButton.interactable == true) {
			    LoginButton();
            }
		} 
	}
}
