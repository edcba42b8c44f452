using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Forwards pointer exit to the parent TopBar so leaving the dropdown closes the bar too.
/// </summary>
public class TextDropDown : MonoBehaviour, IPointerExitHandler
{
    private TopBar topBar;
    // Start is called before the first frame update
    void Start()
    {
        topBar = GetComponentInParent<TopBar>();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Calls PointerExit directly, skipping TopBar's child check, so any exit from this element
        // closes an open bar.
        topBar.PointerExit();
    }
}
