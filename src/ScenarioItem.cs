using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Menu entry. Random-list items toggle on click and report to an ancestor; defined items form a
/// single selection among siblings.
/// </summary>
public class ScenarioItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public bool selected;
    public bool isRandom;

    private ScenarioMenu scenarioMenu;

    public string scenarioName;

    public Image image;
    public Sprite defaultSprite;
    public Sprite hoverSprite;
    public Sprite selectedSprite;
    public Sprite disabledSprite;

    private AudioSource aud;
    public AudioClip clipHover;
    public AudioClip clipClick;

    public void OnPointerEnter(PointerEventData eventData)
    {
        // A selected item keeps its selected sprite, so hover is ignored.
        if (!selected)
        {
            aud.PlayOneShot(clipHover);
            image.sprite = hoverSprite;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!selected)
        {
            image.sprite = defaultSprite;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        aud.PlayOneShot(clipClick);

        if (isRandom)
        {
            if (!selected)
            {
                selected = true;
                image.sprite = selectedSprite;
            }
            else
            {
                selected = false;
                image.sprite = defaultSprite;
            }

            // Goes to this object and its ancestors, so a ScenarioMenu must sit above the item.
            SendMessageUpwards("EvaluateRandomScenarios", this);
        }
        else
        {
            // Clicking an already selected item keeps it selected; the start button is enabled on
            // any click.
            scenarioMenu.startDefinedScenarioButton.interactable = true;

            ScenarioItem[] siArray = transform.parent.GetComponentsInChildren<ScenarioItem>();
            foreach (ScenarioItem si in siArray)
            {
                if (si != this)
                {
                    si.selected = false;
                    si.image.sprite = si.defaultSprite;
                }
                else
                {
                    si.selected = true;
                    si.image.sprite = selectedSprite;
                }
            }
        }
    }


    void Start()
    {
        image = GetComponent<Image>();

        // Searches this object first, then its parents.
        aud = GetComponentInParent<AudioSource>();

        // Only defined items use scenarioMenu; random items leave it null.
        if (!isRandom)
            scenarioMenu = GetComponentInParent<ScenarioMenu>();
    }
}
