/*
 * Shows the attached text only when the PlayerPrefs key named by stringPref holds 1.
 */
using UnityEngine;
using TMPro;

public class Checkmark : MonoBehaviour
{
	public string stringPref;

	void Start()
	{
		if (PlayerPrefs.GetInt(stringPref) == 1)
		{
			GetComponent<TextMeshProUGUI>().enabled = true;
		}
	}
}
