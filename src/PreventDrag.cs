using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Overriding the drag callbacks without calling base turns off drag scrolling. Other ScrollRect
/// input still works.
/// </summary>
public class PreventDrag : ScrollRect {
    public override void OnBeginDrag(PointerEventData eventData) {
        //  No call to base.. so nothing is executed
    }
    public override void OnDrag(PointerEventData eventData) {
    }
    public override void OnEndDrag(PointerEventData eventData) {
    }
}
