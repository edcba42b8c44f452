using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scenario menu. User-defined mode starts the one chosen scenario; random mode moves items between
/// the available and selected lists and starts a random one from the selected list.
/// </summary>
public class ScenarioMenu : MonoBehaviour 
{
    public MainMenu mainMenu;

    public Transform availableScenarios;
    public Transform selectedScenarios;
    public Transform userScenarios;

    public Transform scenarioSelection;
    
    public UIButton userDefinedButton;
    public UIButton randomButton;

    public GameObject randomWindow;
    public GameObject userDefinedWindow;

    public Button startRandomScenarioButton;
    public Button startDefinedScenarioButton;
    public ScenarioItem selectedScenario;
    public Button addButton;
    public Button removeButton;
    public Button addAllButton;

    private Animator anim;


    void Start()
    {
        anim = GetComponent<Animator>();
        aud = GetComponentInParent<AudioSource>();
    }

    public IEnumerator Initialize()
    {
        yield return null;
    }
    /// <summary>
    /// Shrinks by 0.05 every 0.01 s, about 20 steps from scale 1. The final assignment fixes float
    /// overshoot before the window is hidden.
    /// </summary>
    private IEnumerator Close(Transform window)
    {
        aud.PlayOneShot(clipCloseWindow);

        anim.enabled = false;

        while (window.localScale.x > 0f)
        {
            window.localScale -= new Vector3(0.05f, 0.05f, 0.05f);
            yield return new WaitForSeconds(0.01f);
        }

        window.localScale = new Vector3(0f, 0f, 0f);
        window.gameObject.SetActive(false);
     
    }

    private IEnumerator Open(Transform window)
    {
        // Activated first so the growing window is visible, and the loop ends at exactly scale 1.
        window.gameObject.SetActive(true);
        aud.PlayOneShot(clipOpenWindow);
        anim.enabled = false;

        while (window.localScale.x < 1f)
        {
            window.localScale += new Vector3(0.05f, 0.05f, 0.05f);

            yield return new WaitForSeconds(0.01f);
        }

        window.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Add needs a selection in the available list, Remove needs one in the selected list, and Add
    /// All needs any available item.
    /// </summary>
    public void EvaluateRandomScenarios(ScenarioItem myItem)
    {
        ScenarioItem[] availableScenariosArray = availableScenarios.GetComponentsInChildren<ScenarioItem>();
        int scenarioCount = 0;

        foreach (ScenarioItem si in availableScenariosArray)
        {
            if (si.selected)
                scenarioCount++;
        }

        if (scenarioCount > 0)
            addButton.interactable = true;
        else
            addButton.interactable = false;

        ScenarioItem[] selectedScenariosArray = selectedScenarios.GetComponentsInChildren<ScenarioItem>();
        scenarioCount = 0;

        foreach (ScenarioItem si in selectedScenariosArray)
        {
            if (si.selected)
                scenarioCount++;
        }

        if (scenarioCount > 0)
            removeButton.interactable = true;
        else
            removeButton.interactable = false;

       
        // Counts every available item, selected or not.
        ScenarioItem[] selectedCount = availableScenarios.GetComponentsInChildren<ScenarioItem>();
        scenarioCount = 0;

        foreach (ScenarioItem si in selectedCount)
        {
           scenarioCount++;
        }

        if (scenarioCount > 0)
            addAllButton.interactable = true;
        else
            addAllButton.interactable = false;
    }

    public void PlaySound(string soundString)
    {
        // Names must match exactly; any other string plays nothing.
        if (soundString == "Open Window")
        {
            aud.PlayOneShot(clipOpenWindow);
        }
        else if (soundString == "Close Window")
        {
            aud.PlayOneShot(clipCloseWindow);
        }
    }

    public void UserDefinedButton()
    {
        randomButton.Deselect();

        randomWindow.GetComponent<CanvasGroup>().interactable = true;
        randomWindow.GetComponent<CanvasGroup>().blocksRaycasts = true;

        // Only the window of the previous mode is closed. On the first call selectedType is null,
        // so nothing closes.
        if (selectedType == "Random")
            StartCoroutine(Close(randomWindow.transform));
        
        StartCoroutine(Open(userDefinedWindow.transform));

        selectedType = "User Defined";

    }

    public void RandomButton()
    {
        userDefinedButton.Deselect();

        randomWindow.GetComponent<CanvasGroup>().interactable = true;
        randomWindow.GetComponent<CanvasGroup>().blocksRaycasts = true;

        if (selectedType == "User Defined")
            StartCoroutine(Close(userDefinedWindow.transform));
        
        StartCoroutine(Open(randomWindow.transform));

        selectedType = "Random";
    }

    public void UserDefinedStartButton()
    {

        ScenarioItem[] scenariosArray = userScenarios.GetComponentsInChildren<ScenarioItem>();
        foreach (ScenarioItem scenario in scenariosArray)
        {
            if (scenario.selected)
            {
                // The first selected item wins. If none is selected, the scene keeps whatever
                // ScenarioVariables held before.
                ScenarioVariables.scenarioName = scenario.scenarioName;
                ScenarioVariables.scenarioScene = mainMenu.GetScene(ScenarioVariables.scenarioName);
                break;
            }
        }
        
        StartCoroutine(mainMenu.LoadScene(ScenarioVariables.scenarioScene));
    }

    public void RandomStartButton()
    {
        ScenarioItem[] scenariosArray = selectedScenarios.GetComponentsInChildren<ScenarioItem>();
        // Upper bound is exclusive, so 3 items give 1, 2 or 3. With no items, the loop never
        // matches and the previous scene is loaded.
        int rand = Random.Range(1, scenariosArray.Length + 1);

        int count = 1;

        foreach (ScenarioItem scenario in scenariosArray)
        {
            if (count == rand)
            {
                ScenarioVariables.scenarioName = scenario.scenarioName;
                ScenarioVariables.scenarioScene = mainMenu.GetScene(ScenarioVariables.scenarioName);
                break;
            }

            count++;
        }

        StartCoroutine(mainMenu.LoadScene(ScenarioVariables.scenarioScene));
    }

    public void BackButton()
    {
        // Requires a MainMenu on the parent and a PopUp on this object.
        StartCoroutine(transform.parent.GetComponent<MainMenu>().BackToMainMenu(GetComponent<PopUp>()));
    }

    public void AddButton()
    {
        ScenarioItem[] availableScenariosArray = availableScenarios.GetComponentsInChildren<ScenarioItem>();
        // The array is taken before the loop, so moving items out does not skip any.
        foreach (ScenarioItem si in availableScenariosArray)
        {
            if (si.selected)
            {           
                // Passing false drops the world position so the item fits the new parent's layout;
                // it arrives unselected.
                si.transform.SetParent(selectedScenarios, false);
                si.selected = false;
                si.image.sprite = si.defaultSprite;
            }
        }

        startRandomScenarioButton.interactable = true;
        EvaluateRandomScenarios(null);
    }

    public void RemoveButton()
    {
        ScenarioItem[] scenariosArray = selectedScenarios.GetComponentsInChildren<ScenarioItem>();

        int count = 0;

        foreach (ScenarioItem si in scenariosArray)
        {
            if (si.selected)
            {
                si.transform.SetParent(availableScenarios, false);
                si.selected = false;
                si.image.sprite = si.defaultSprite;

                count++;
            }
        }

        // Only when every item was selected and removed does the list end up empty, which disables
        // start.
        if (count == scenariosArray.Length)
            startRandomScenarioButton.interactable = false;

        EvaluateRandomScenarios(null);
    }

    public void AddAllButton()
    {

        ScenarioItem[] availableScenariosArray = availableScenarios.GetComponentsInChildren<ScenarioItem>();
        foreach (ScenarioItem si in availableScenariosArray)
        {

            si.transform.SetParent(selectedScenarios, false);
            si.selected = false;
            si.image.sprite = si.defaultSprite;

        }

        startRandomScenarioButton.interactable = true;
        EvaluateRandomScenarios(null);
    }


    private string selectedType;

    private AudioSource aud;
    public AudioClip clipOpenWindow;
    public AudioClip clipCloseWindow;
}
