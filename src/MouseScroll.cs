using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Wheel scrolling keeps the content's anchoredPosition.y within 0 to content height minus viewport
/// height.
/// </summary>
public class MouseScroll : MonoBehaviour, IScrollHandler
{
    private RectTransform TransRef;
    private PreventDrag ScrollRef;
    private RectTransform ContentRef;

    [SerializeField]
    private float ScrollSpeed = 100f;

    private float MinScroll = 0f;
    private float MaxScroll = 0f;

    // Start is called before the first frame update
    void Start()
    {
        TransRef = transform.GetComponent<RectTransform>();
        ScrollRef = transform.GetComponent<PreventDrag>();

        if(ScrollRef == null)
        {
            //Get it from the children, since the older scrollview uses Child/Viewport/Content and is controlled from the parent
            ScrollRef = GetComponentInChildren<PreventDrag>();
            // Some PreventDrag must exist on this object or a child, otherwise ScrollRef is null
            // here.
            TransRef = ScrollRef.viewport;
        }

        ContentRef = ScrollRef.content;
        
    }

    
    

    public void OnScroll(PointerEventData eventData)
    {
        // When the content is shorter than the viewport, the range collapses to 0..0 and the
        // content stays put.
        if (ContentRef.rect.height < TransRef.rect.height)
        {
            MaxScroll = 0;
        } else
        {
            MaxScroll = ContentRef.rect.height - TransRef.rect.height;
        }

        

        Vector2 ScrollInput = eventData.scrollDelta;
        // A positive wheel delta lowers y: a delta of 1 at speed 100 moves it by -100.
        float ScrollVal = ContentRef.anchoredPosition.y + -ScrollInput.y * ScrollSpeed;

        // An overshoot snaps to the bound instead of taking a partial step.
        if (ScrollVal < MinScroll)
        {
            ContentRef.anchoredPosition = new Vector2(ContentRef.anchoredPosition.x, MinScroll);
        }
        else if (ScrollVal > MaxScroll)
        {
            ContentRef.anchoredPosition = new Vector2(ContentRef.anchoredPosition.x, MaxScroll);
        }
        else
        {
            ContentRef.anchoredPosition = ContentRef.anchoredPosition + new Vector2(0, -ScrollInput.y * ScrollSpeed);
        }
    }
}
