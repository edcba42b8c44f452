/*
 * Runs the class and assignment menus by posting forms to a web service and reading plain-text
 * status words in reply. CheckClass reuses a saved class ID when there is one, and otherwise asks
 * the server which class the user is in. A successful join opens the assignments popup and starts
 * GetAssignmentInfo, which builds a row for each assignment. Every coroutine reports connection
 * errors, protocol errors and unknown replies through the main menu's error popup. The current
 * class ID and user email are kept in ScenarioVariables, where other menus can reach them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;

public class ClassInfo : MonoBehaviour
{
	public TMP_InputField textField;
	public Button confirmButton;
	public PopUp classIDPopup;
	public MainMenu mainMenu;
	public PopUp assignments;
	public GameObject assignedScenarioObject;
	public Transform scenarioContent;
	/// <summary>
	/// SelectAssignedScenario sets this field, StartButton reads it, and RemoveScenarios clears it.
	/// The start button is interactable only while it is set.
	/// </summary>
	private AssignedScenario assignedScenario;
	public Button startButton;
	public ErrorPopup errorPopup;
	public GameObject noAssignments;
	public TextMeshProUGUI classTitle;

	public void CheckClass()
	{
		if(PlayerPrefs.HasKey("class_id"))
		{
			// A saved ID skips the server lookup and goes straight to joining.
			StartCoroutine(JoinClass(PlayerPrefs.GetInt("class_id")));
		}
		else
		{
			StartCoroutine(CheckUserClass());
		}
	}

	public void ConfirmButton()
	{
		// TextChanged enables this button only when the field holds exactly five characters, which
		// are parsed here as the class ID.
		StartCoroutine(JoinClass(int.Parse(textField.text)));
	}

	public void CancelButton()
	{
		StartCoroutine(mainMenu.BackToMainMenu(classIDPopup));
	}

	public void SelectAssignedScenario(AssignedScenario scenario)
	{
		assignedScenario = scenario;
		startButton.interactable = true;
	}

	public void BackButton()
	{
		RemoveScenarios();
		StartCoroutine(mainMenu.BackToMainMenu(assignments));
	}

	public void StartButton()
	{
		// The scene is looked up from the scenario's short name, and the assignment ID is copied
		// into ScenarioVariables before the scene loads.
		ScenarioVariables.scenarioName = assignedScenario.scenario_name;
		ScenarioVariables.scenarioScene = mainMenu.GetScene(ScenarioVariables.scenarioName);
		ScenarioVariables.assignment_id = assignedScenario.assignment_id;
		StartCoroutine(mainMenu.LoadScene(ScenarioVariables.scenarioScene));
	}

	public void LeaveClassButton()
	{
		errorPopup.InitializeTwoButton(null, "Leave Class", "If you leave, you will no longer be able to view or complete assignments in this class.\n\nAre you sure you want to leave this class?", "No", "Yes");
		// The left button returns to the assignments without leaving the class, and the right
		// button confirms leaving.
		errorPopup.leftButton.onClick.AddListener(delegate { CancelLeaveClass(); });
		errorPopup.rightButton.onClick.AddListener(delegate { ConfirmLeaveClass(); });
		assignments.OpenNext(errorPopup.myPopup);
	}

	public void CancelLeaveClass()
	{
		errorPopup.GetComponent<PopUp>().OpenNext(assignments);
	}

	public void ConfirmLeaveClass()
	{
		errorPopup.GetComponent<PopUp>().Contract();
		RemoveScenarios();
		// The rows are removed before the request is sent, so the list is empty whatever the
		// server replies.
		StartCoroutine(LeaveClass(int.Parse(ScenarioVariables.class_id)));
	}

	private void RemoveScenarios()
	{
		// Resets the assignments panel: it hides the empty-list message, clears the selection,
		// disables Start, and destroys every AssignedScenario row under scenarioContent.
		noAssignments.SetActive(false);
		assignedScenario = null;
		startButton.interactable = false;
		foreach(AssignedScenario assigned in scenarioContent.GetComponentsInChildren<AssignedScenario>())
		{
			Destroy(assigned.gameObject);
		}
	}

	public void Logout()
	{
		// Saved credentials and the saved class ID are removed from both PlayerPrefs and
		// ScenarioVariables, so the next CheckClass cannot reuse the old class.
		if (PlayerPrefs.HasKey("login_email"))
		{
			PlayerPrefs.DeleteKey("login_email");
		}
		if (PlayerPrefs.HasKey("login_password"))
		{
			PlayerPrefs.DeleteKey("login_password");
		}
		ScenarioVariables.user_email = null;
		ScenarioVariables.class_id = null;
		PlayerPrefs.DeleteKey("class_id");
		RemoveScenarios();
		assignments.Contract();
		StartCoroutine(mainMenu.BackToMainMenu(errorPopup.myPopup));
		// The menu button's label goes back to its text for a user who has not joined a class.
		mainMenu.joinClassButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Join Class";
	}

	public IEnumerator CheckUserClass()
	{
		WWWForm form = new WWWForm();
		form.headers["Content-Type"] = "application/json";
		form.headers["Accept"] = "application/json";
		form.AddField("check_class", "true");
		form.AddField("user_email", ScenarioVariables.user_email);
		using (UnityWebRequest www = UnityWebRequest.Post("https://www.classes.example/websvcs/class_info.php", form))
		{
			yield return www.SendWebRequest();
			//Checks for connection or protocol errors
			if (www.result == UnityWebRequest.Result.ConnectionError)
			{
				mainMenu.ShowError(classIDPopup, "Connection Error", "DaltaLor is unable to connect to the internet.  Please check your internet connection and try again.", "Okay");
				// When the error is dismissed, the user returns to the class ID popup.
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(classIDPopup); });
				Debug.Log(www.error);
			}
			else if (www.result == UnityWebRequest.Result.ProtocolError)
			{
				mainMenu.ShowError(classIDPopup, "Connection Error", "DaltaLor is experiencing a problem with the destination website.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(classIDPopup); });
				Debug.Log(www.error);
			}
			else if(www.downloadHandler.text == "NO CLASS")
			{
				// The user has no class, so the popup for typing a class ID is opened.
				classIDPopup.Expand();
			}
			else if(www.downloadHandler.text.Length >= 6 && www.downloadHandler.text.Substring(0,6) == "EXISTS")
			{
				// The class ID follows the word EXISTS; for example, "EXISTS12345" stores "12345"
				// and then joins that class.
				ScenarioVariables.class_id = www.downloadHandler.text.Substring(6, www.downloadHandler.text.Length - 6);
				StartCoroutine(JoinClass(int.Parse(ScenarioVariables.class_id)));
			}
			else
			{
				mainMenu.ShowError(classIDPopup, "Server Problem", "The server returned an unknown response.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(classIDPopup); });
				Debug.Log("The server returned the following unknown response: " + www.downloadHandler.text);
			}
		}
    }

	public IEnumerator JoinClass(int class_id)
	{
		WWWForm form = new WWWForm();
		form.headers["Content-Type"] = "application/json";
		form.headers["Accept"] = "application/json";
		form.AddField("join_class", "true");
		form.AddField("user_email", ScenarioVariables.user_email);
		form.AddField("class_id", class_id);
		using (UnityWebRequest www = UnityWebRequest.Post("https://www.classes.example/websvcs/class_info.php", form))
		{
			yield return www.SendWebRequest();
			//Checks for connection or protocol errors
			if (www.result == UnityWebRequest.Result.ConnectionError)
			{
				mainMenu.ShowError(classIDPopup, "Connection Error", "DaltaLor is unable to connect to the internet.  Please check your internet connection and try again.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(classIDPopup); });
				Debug.Log(www.error);
			}
			else if (www.result == UnityWebRequest.Result.ProtocolError)
			{
				mainMenu.ShowError(classIDPopup, "Connection Error", "DaltaLor is experiencing a problem with the destination website.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(classIDPopup); });
				Debug.Log(www.error);
			}
			else if (www.downloadHandler.text == "ADDED" || www.downloadHandler.text == "EXISTS")
			{
				// Both ADDED and EXISTS count as membership: the label changes, the ID is kept for
				// the session, and the assignments popup opens and is filled.
				mainMenu.joinClassButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "View Assignments";
				// The class ID is saved to PlayerPrefs only when a login email is saved too, so it
				// is remembered only for remembered logins.
				if(PlayerPrefs.HasKey("login_email"))
				{
					PlayerPrefs.SetInt("class_id", class_id);
				}
				ScenarioVariables.class_id = class_id.ToString();
				classIDPopup.OpenNext(assignments);
				StartCoroutine(GetAssignmentInfo());
			}
			else if(www.downloadHandler.text == "NO CLASS")
			{
				mainMenu.ShowError(classIDPopup, "Class ID", "The specified Class ID does not exist.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(classIDPopup); });
			}
			else
			{
				mainMenu.ShowError(classIDPopup, "Server Problem", "The server returned an unknown response.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(classIDPopup); });
				Debug.Log("The server returned the following unknown response: " + www.downloadHandler.text);
			}
		}
	}

	public IEnumerator LeaveClass(int class_id)
	{
		WWWForm form = new WWWForm();
		form.headers["Content-Type"] = "application/json";
		form.headers["Accept"] = "application/json";
		form.AddField("leave_class", "true");
		form.AddField("user_email", ScenarioVariables.user_email);
		form.AddField("class_id", class_id);
		using (UnityWebRequest www = UnityWebRequest.Post("https://www.classes.example/websvcs/class_info.php", form))
		{
			yield return www.SendWebRequest();
			//Checks for connection or protocol errors
			if (www.result == UnityWebRequest.Result.ConnectionError)
			{
				mainMenu.ShowError(classIDPopup, "Connection Error", "DaltaLor is unable to connect to the internet.  Please check your internet connection and try again.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(classIDPopup); });
				Debug.Log(www.error);
			}
			else if (www.result == UnityWebRequest.Result.ProtocolError)
			{
				mainMenu.ShowError(classIDPopup, "Connection Error", "DaltaLor is experiencing a problem with the destination website.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(classIDPopup); });
				Debug.Log(www.error);
			}
			else if(www.downloadHandler.text == "SUCCESS")
			{
				// Leaving the class also removes the saved login, so the user ends up signed out.
				PlayerPrefs.DeleteKey("class_id");
				PlayerPrefs.DeleteKey("login_email");
				PlayerPrefs.DeleteKey("login_password");
				ScenarioVariables.class_id = null;
				ScenarioVariables.user_email = null;
				mainMenu.joinClassButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Join Class";
				mainMenu.ShowError(classIDPopup, "Leave Class", "You have successfully withdrawn from this class.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { StartCoroutine(mainMenu.BackToMainMenu(errorPopup.myPopup)); });
			}
			else
			{
				// Any other reply is shown to the user as the error text, and the OK button
				// returns to the main menu.
				mainMenu.ShowError(classIDPopup, "Server Problem", www.downloadHandler.text, "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(mainMenu.mainMenu); });
				Debug.Log("The server returned the following error response: " + www.downloadHandler.text);
			}
		}
	}

	public IEnumerator GetAssignmentInfo()
	{
		WWWForm form = new WWWForm();
		form.headers["Content-Type"] = "application/json";
		form.headers["Accept"] = "application/json";
		form.AddField("getassignmentinfo", "true");
		form.AddField("user_email", ScenarioVariables.user_email);
		form.AddField("class_id", ScenarioVariables.class_id);
		using (UnityWebRequest www = UnityWebRequest.Post("https://www.classes.example/websvcs/class_info.php", form))
		{
			yield return www.SendWebRequest();
			//Checks for connection or protocol errors
			if (www.result == UnityWebRequest.Result.ConnectionError)
			{
				mainMenu.ShowError(classIDPopup, "Connection Error", "DaltaLor is unable to connect to the internet.  Please check your internet connection and try again.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(classIDPopup); });
				Debug.Log(www.error);
			}
			else if (www.result == UnityWebRequest.Result.ProtocolError)
			{
				mainMenu.ShowError(classIDPopup, "Connection Error", "DaltaLor is experiencing a problem with the destination website.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(classIDPopup); });
				Debug.Log(www.error);
			}
			else if (www.downloadHandler.text.Length >= 7 && www.downloadHandler.text.Substring(0, 7) == "RESULTS")
			{
				// The reply is made of "RESULTS", a data part, the class title, and a two-digit
				// title length. For "RESULTSxyz,Biology07", the length is 7 and the title is
				// "Biology". The rest, "RESULTSxyz,", loses its first seven characters and its
				// last one, which leaves "xyz".
				int titlenumber = int.Parse(www.downloadHandler.text.Substring(www.downloadHandler.text.Length - 2, 2));
				classTitle.text = www.downloadHandler.text.Substring(www.downloadHandler.text.Length - titlenumber - 2, titlenumber);
				string results = www.downloadHandler.text.Substring(0, www.downloadHandler.text.Length - (titlenumber + 2));
				results = results.Substring(7, results.Length - 8);
				string[] assignment_values = results.Split(",");
				// Each assignment uses five fields in a row: ID, short name, full name, due date
				// and hidden flag.
				for (int i = 0; i < assignment_values.Length; i += 5)
				{
					GameObject newObject = Instantiate(assignedScenarioObject, scenarioContent);
					AssignedScenario assignment = newObject.GetComponent<AssignedScenario>();
					assignment.assignment_id = int.Parse(assignment_values[i]);
					assignment.scenario_name = assignment_values[i+1];
					assignment.scenario_fullname = assignment_values[i+2];
					assignment.due_date = assignment_values[i+3];
					// Only "0" shows the scenario's full name; any other value shows a generic
					// label instead.
					if(assignment_values[i+4] == "0")
					{
						assignment.hidden_name = false;
					}
					else
					{
						assignment.hidden_name = true;
					}

					if(!assignment.hidden_name)
					{
						newObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = assignment.scenario_fullname;
					}
					else
					{
						newObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Hidden Scenario Type";
					}
					TextMeshProUGUI dueDate = newObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
					// DateTime.Parse reads the date in the current culture. A due date before
					// today turns the row red and marks it overdue, while a date equal to today is
					// still on time.
					if (DateTime.Today > DateTime.Parse(assignment.due_date))
					{
						dueDate.color = Color.red;
						dueDate.text = "Due Date: " + assignment.due_date + " (Overdue)";
					}
					else
					{
						dueDate.color = Color.white;
						dueDate.text = "Due Date: " + assignment.due_date;
					}
				}
			}
			else if(www.downloadHandler.text.Length >= 14 && www.downloadHandler.text.Substring(0, 14) == "NO ASSIGNMENTS")
			{
				// The class title follows the keyword directly; for example, "NO
				// ASSIGNMENTSBiology" shows the empty message with the title "Biology".
				noAssignments.SetActive(true);
				classTitle.text = www.downloadHandler.text.Substring(14, www.downloadHandler.text.Length - 14);
			}
			else
			{
				mainMenu.ShowError(classIDPopup, "Server Problem", "The server returned an unknown response.", "Okay");
				mainMenu.errorPopup.rightButton.onClick.AddListener(delegate { mainMenu.errorPopup.myPopup.OpenNext(classIDPopup); });
				Debug.Log("The server returned the following unknown response: " + www.downloadHandler.text);
			}
		}
	}

	public void TextChanged()
	{
		// The button is enabled only for exactly five characters, because ConfirmButton parses the
		// field as the class ID.
		if (textField.text.Length == 5)
		{
			confirmButton.interactable = true;
		}
		else
		{
			confirmButton.interactable = false;
		}
	}
}
