/*
 * Acts as a clickable list entry for an assigned scenario that swaps sprites on hover and click.
 * When clicked, it reports itself to the parent ClassInfo and marks itself as the only selected
 * entry among its parent's children.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AssignedScenario : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    private ClassInfo classInfo;
    public int assignment_id;
    public string scenario_name, scenario_fullname, due_date;
    public bool hidden_name, selected;

    private Image image;
    public Sprite defaultSprite, hoverSprite, selectedSprite, disabledSprite;

    private AudioSource aud;
    public AudioClip clipHover, clipClick;

    void Awake()
    {
        image = GetComponent<Image>();
        aud = GetComponentInParent<AudioSource>();
        classInfo = GetComponentInParent<ClassInfo>();    
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(!selected)
        {
            aud.PlayOneShot(clipHover);
            image.sprite = hoverSprite;
        }

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // A selected entry keeps its selected sprite when the pointer leaves.
        if(!selected)
        {
            image.sprite = defaultSprite;
        } 
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // ClassInfo is told about the new selection before the sibling sprites are updated.
        classInfo.SelectAssignedScenario(this);

        AssignedScenario[] scenarios = transform.parent.GetComponentsInChildren<AssignedScenario>();
        // Every AssignedScenario under the same parent is reset, and each one receives this
        // entry's defaultSprite rather than its own.
        foreach(AssignedScenario scenario in scenarios)
        {
            if(scenario != this)
            {
                scenario.selected = false;
                scenario.image.sprite = defaultSprite;
            }
            else
            {
                scenario.selected = true;
                scenario.image.sprite = selectedSprite;
            }
        }
    }
}
