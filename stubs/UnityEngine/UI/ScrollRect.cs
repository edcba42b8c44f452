// Stand-in for Unity's UnityEngine.UI.ScrollRect: wheel and drag move the content within the viewport (clamped); nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true, vertical = true;
        public float scrollSensitivity = 1;
        RectTransform viewRect => viewport != null ? viewport : transform as RectTransform;

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive()) MoveContent(eventData.delta);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }

        public virtual void OnScroll(PointerEventData eventData)
        {
            if (!IsActive()) return;
            Vector2 d = eventData.scrollDelta;
            d.y *= -1;   // wheel down is positive, UI up is positive
            if (vertical && !horizontal) { if (Mathf.Abs(d.x) > Mathf.Abs(d.y)) d.y = d.x; d.x = 0; }
            if (horizontal && !vertical) { if (Mathf.Abs(d.y) > Mathf.Abs(d.x)) d.x = d.y; d.y = 0; }
            MoveContent(d * scrollSensitivity);
        }

        // Moves the content, then keeps it covering the viewport (or aligned by its pivot when smaller), as the Clamped movement type.
        void MoveContent(Vector2 delta)
        {
            if (content == null || content.parent == null || viewRect == null) return;
            if (!horizontal) delta.x = 0;
            if (!vertical) delta.y = 0;
            Vector2 pos = content.anchoredPosition + delta;
            Rect view = viewRect.rect;
            Vector2 c0 = viewRect.InverseTransformPoint(content.parent.TransformPoint(pos + content.rect.min));
            Vector2 c1 = viewRect.InverseTransformPoint(content.parent.TransformPoint(pos + content.rect.max));
            pos += new Vector2(Clamp(c0.x, c1.x, view.xMin, view.xMax, content.pivot.x), Clamp(c0.y, c1.y, view.yMin, view.yMax, content.pivot.y));
            content.anchoredPosition = pos;
        }

        static float Clamp(float min, float max, float viewMin, float viewMax, float pivot)
        {
            float lo = viewMax - max, hi = viewMin - min;   // the offset range keeping the view covered
            return lo <= hi ? Mathf.Clamp(0, lo, hi) : hi + (lo - hi) * pivot;
        }
    }
}
