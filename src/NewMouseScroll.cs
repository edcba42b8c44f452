/*
 * Forwards mouse-wheel scrolls over this object to the assigned Dropdown's Scroll method, passing
 * the raw scroll delta.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NewMouseScroll : MonoBehaviour, IScrollHandler
{
    public Dropdown dropdown;

   public void OnScroll(PointerEventData eventData)
    {
        dropdown.Scroll(eventData.scrollDelta);
    }
}
