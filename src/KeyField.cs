/*
 * Drives a license key entry field. It shows a dimmed hint while the field is empty, reformats
 * typed input into four hyphen-separated groups of four letters, and enables the validate button
 * only when the key is complete. Pressing validate starts a coroutine that posts the letters and
 * this device's identifier to a license server. The coroutine then opens a success or error popup
 * through the parent MainMenu and re-enables the button once the request ends. ValidateText must
 * run before ValidateKey, because the posted key is read from the textString it stores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;

public class KeyField : MonoBehaviour
{
	private TMP_InputField textfield;
	/// <summary>
	/// Holds the last formatted key from ValidateText; NetworkValidateKey reads this field rather
	/// than its parameter.
	/// </summary>
	private string textString;

	private MainMenu mainMenu;

	public Button validateButton;

	void Awake()
	{
		textfield = GetComponent<TMP_InputField>();
		mainMenu = GetComponentInParent<MainMenu>();
	}

	public void Select()
	{
		// On focus, the hint text is cleared and full opacity is restored so typed text shows
		// normally.
		if(textfield.text == "XXXX-XXXX-XXXX-XXXX")
		{
			textfield.text = "";
			textfield.textComponent.alpha = 1f;
		}
	}

	public void Deselect()
	{
		// An empty field gets the hint back at half opacity.
		if(textfield.text == "")
		{
			textfield.text = "XXXX-XXXX-XXXX-XXXX";
			textfield.textComponent.alpha = 0.5f;
		}
	}

	public void ValidateText()
	{
		textfield.MoveToEndOfLine(false, false);
		textString = "";
		textString = textfield.text.ToUpper();

		// Only letters survive, so digits, spaces and existing hyphens are dropped, and every
		// hyphen below is inserted fresh.
		System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("[^a-zA-Z]");
        textString = rgx.Replace(textString, "");

		// Example: the 16 letters ABCDEFGHIJKLMNOP become ABCD-EFGH-IJKL-MNOP. Each insert shifts
		// later characters by one, which is why the checks use positions 4, 9 and 14.
		if(textString.Length > 4 && textString.Substring(4,1) != "-")
		{
			textString = textString.Insert(4,"-");
		}

		if(textString.Length > 9 && textString.Substring(9,1) != "-")
		{
			textString = textString.Insert(9,"-");
		}

		if(textString.Length > 14 && textString.Substring(14,1) != "-")
		{
			textString = textString.Insert(14,"-");
		}

		if(textString.Length > 0 && textString.Substring(textString.Length - 1,1) == "-")
		{
			textString = textString.Substring(0,textString.Length - 1);
		}
        
        textfield.text = textString;
		// Keeps the caret at the end after the text is replaced.
		textfield.MoveToEndOfLine(false, false);

		// A length of 19 means exactly 16 letters plus three hyphens, and only that length enables
		// validation.
		if(textString.Length == 19)
		{
			validateButton.interactable = true;
		}
		else
		{
			validateButton.interactable = false;
		}
	}

	public void ValidateKey()
	{
		// The button stays disabled until the request finishes, so a second press cannot start
		// another request.
		validateButton.interactable = false;
		StartCoroutine(NetworkValidateKey(textString));
	}

	public IEnumerator NetworkValidateKey(string key)
	{
		System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("[^a-zA-Z]");
        // Hyphens are stripped, so the server receives only the letters.
        string cleanKey = rgx.Replace(textString, "");

		WWWForm form = new WWWForm();
		form.headers["Content-Type"] = "application/json";
		form.headers["Accept"] = "application/json";
		form.AddField("key",cleanKey);
		form.AddField("device_id",SystemInfo.deviceUniqueIdentifier);

		using (UnityWebRequest www = UnityWebRequest.Post("https://license-server.example/websvcs/validate.php", form))
		{
			// Yields until the request completes; the branches below then inspect the result.
			yield return www.SendWebRequest();

			if (www.result == UnityWebRequest.Result.ConnectionError)
			{
				mainMenu.ShowError(GetComponentInParent<PopUp>(), "Connection Error", "ParamediSIM is unable to connect to the internet.  Please check your internet connection and try again.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(() => 
				{
					mainMenu.errorPopup.myPopup.OpenNext(GetComponentInParent<PopUp>());
				});
				Debug.Log(www.error);
			}
			else if (www.result == UnityWebRequest.Result.ProtocolError)
			{
				// A protocol error is only logged, and no popup is shown.
				Debug.Log(www.error);
			}
			else if(www.downloadHandler.text == "Success")
			{
				// A response of exactly Success closes the key popup, shows a confirmation that
				// leads back to the main menu, and activates the license.
				GetComponentInParent<PopUp>().Contract();
				mainMenu.errorPopup.Initialize(mainMenu.mainMenu, "Success", "Your license key has been validated.  The full version of ParamediSIM is now available on this computer.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(() => 
				{
					mainMenu.errorPopup.myPopup.OpenNext(mainMenu.mainMenu);
				});
				mainMenu.errorPopup.GetComponent<PopUp>().Expand();
				mainMenu.ActivateLicense();
			}
			else if(www.downloadHandler.text == "NoKey")
			{
				mainMenu.ShowError(GetComponentInParent<PopUp>(), "Invalid License Key", "The license key entered appears to be invalid.  Please check your license key and try again.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(() => 
				{
					mainMenu.errorPopup.myPopup.OpenNext(GetComponentInParent<PopUp>());
				});
			}
			else if(www.downloadHandler.text.Length >= 5 && www.downloadHandler.text.Substring(0,5) == "InUse")
			{
				// A key already in use still counts as valid when the text after InUse matches
				// this device's identifier; otherwise the key is bound to another device.
				if(www.downloadHandler.text == "InUse" + SystemInfo.deviceUniqueIdentifier)
				{
					GetComponentInParent<PopUp>().Contract();
					mainMenu.errorPopup.Initialize(mainMenu.mainMenu, "Success", "Your license key has been validated.  The full version of ParamediSIM is now available on this computer.", "Okay");
					mainMenu.errorPopup.rightButton.onClick.AddListener(() => 
					{
						mainMenu.errorPopup.myPopup.OpenNext(mainMenu.mainMenu);
					});
					mainMenu.errorPopup.GetComponent<PopUp>().Expand();
					mainMenu.ActivateLicense();
				}
				else
				{
					mainMenu.ShowError(GetComponentInParent<PopUp>(), "License Key In Use", "The license key entered is already in use on a different computer.  Please visit the Support section on the ParamediSIM website for further details.", "Okay");
					mainMenu.errorPopup.rightButton.onClick.AddListener(() => 
					{
						mainMenu.errorPopup.myPopup.OpenNext(GetComponentInParent<PopUp>());
					});
				}
			}
			else
			{
				// Any other response body is treated as unknown and logged with its full text.
				mainMenu.ShowError(GetComponentInParent<PopUp>(), "Server Problem", "While checking your license key, the server returned an unknown response.  Please contact ParamediSIM support.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(() => 
				{
					mainMenu.errorPopup.myPopup.OpenNext(GetComponentInParent<PopUp>());
				});
				Debug.Log("License key validation returned the following unknown response: " + www.downloadHandler.text);
			}

			// This line is reached after every branch, including errors, so the user can retry.
			validateButton.interactable = true;
		}
	}
}
