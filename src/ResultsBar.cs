/*
 * One clickable row in the end-of-scenario results list. Initialize writes the timestamp and title
 * and picks the indicator sprite from a string key, and a click hands the stored RecordedEvent to
 * the EndScenarioScreen found above this object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class ResultsBar : MonoBehaviour, IPointerClickHandler
{
    public Sprite spriteX;
    public Sprite spriteCaution;
    public Sprite spriteCheck;
    public Sprite spriteInfo;
    public Image indicator;
    public TextMeshProUGUI timestampText;
    public TextMeshProUGUI titleText;
    public RecordedEvent myEvent;
    EndScenarioScreen endScenarioScreen;

    void Start()
    {
        // GetComponentInParent also checks this object itself; clicks before Start has run would
        // find the field unset.
        endScenarioScreen = GetComponentInParent<EndScenarioScreen>();
    }

    public void Initialize(string timeString, string titleString, string resultIndicator, RecordedEvent recordedEvent)
    {
        timestampText.text = timeString;
        titleText.text = titleString;
        // "None" removes the indicator's parent object at the end of the frame; any key not listed
        // here leaves the indicator's current sprite unchanged.
        if (resultIndicator == "None") { Destroy(indicator.transform.parent.gameObject); }
        else if (resultIndicator == "Info") { indicator.sprite = spriteInfo; }
        else if (resultIndicator == "Green") { indicator.sprite = spriteCheck; }
        else if (resultIndicator == "Yellow") { indicator.sprite = spriteCaution; }
        else if (resultIndicator == "Red") { indicator.sprite = spriteX; }
        myEvent = recordedEvent;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Passes the RecordedEvent stored by Initialize, which is null if Initialize was never
        // called.
        endScenarioScreen.SelectEvent(myEvent);
    }
}
