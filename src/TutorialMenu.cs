using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scenario picker for tutorials. The start button stays disabled until SelectItem or
/// EvaluateRandomScenarios picks a scenario, and the scene is always "Tutorial".
/// </summary>
public class TutorialMenu : MonoBehaviour
{
    public MainMenu mainMenu;
    public Button startButton;
    public string scenarioName;
    public string scenarioScene;

    public void SelectItem(string itemName)
    {
        startButton.interactable = true;
        scenarioName = itemName;
        scenarioScene = "Tutorial";
    }

    public void EvaluateRandomScenarios(ScenarioItem item)
    {
        startButton.interactable = true;
        scenarioName = item.scenarioName;
        scenarioScene = "Tutorial";
    }

    public void StartButton()
    {
        ScenarioVariables.scenarioName = scenarioName;
        ScenarioVariables.scenarioScene = scenarioScene;
        StartCoroutine(mainMenu.LoadScene(ScenarioVariables.scenarioScene));
    }

    /// <summary>
    /// Disabling start again means the next visit needs a fresh selection before starting.
    /// </summary>
    public void BackButton()
    {
        StartCoroutine(GetComponentInParent<MainMenu>().BackToMainMenu(GetComponent<PopUp>()));
        startButton.interactable = false;
    }
}
