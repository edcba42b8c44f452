/*
 * Fills in a reusable popup's title, body and button captions for a one- or two-button layout, and
 * records in lastWindow which window it came from.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ErrorPopup : MonoBehaviour
{
	public PopUp lastWindow;

	public PopUp myPopup;

	public TextMeshProUGUI titleText;
	public TextMeshProUGUI bodyText;

	public TextMeshProUGUI rightbuttonText;
	public TextMeshProUGUI leftbuttonText;

	public Button leftButton;
	public Button rightButton;

	private void Awake()
	{
		myPopup = GetComponent<PopUp>();
	}

	public void Initialize(PopUp lastWindow, string titleText, string bodyText, string buttonText)
	{
		// Old right-button listeners are removed so handlers from an earlier use don't fire again,
		// and the left button is hidden in this one-button form.
		rightButton.onClick.RemoveAllListeners();
		this.lastWindow = lastWindow;

		this.titleText.text = titleText;
		this.bodyText.text = bodyText;
		rightbuttonText.text = buttonText;
		leftButton.gameObject.SetActive(false);
	}

	public void InitializeTwoButton(PopUp lastWindow, string titleText, string bodyText, string leftButtonText, string rightButtonText)
	{
		rightButton.onClick.RemoveAllListeners();
		leftButton.onClick.RemoveAllListeners();

		this.lastWindow = lastWindow;

		this.titleText.text = titleText;
		this.bodyText.text = bodyText;
		this.rightbuttonText.text = rightButtonText;
		this.leftbuttonText.text = leftButtonText;
		leftButton.gameObject.SetActive(true);
	}
}
