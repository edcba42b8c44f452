/*
 * Replaces mouse-wheel scrolling on a ScrollRect with fixed steps of ScrollSpeed. It clamps the
 * content's anchored y between MinScroll, which keeps its default 0, and a maximum recomputed on
 * every scroll event from the content and TransRef heights.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollChild : MonoBehaviour, IScrollHandler
{
    [SerializeField]float ScrollSpeed = 100;
    public RectTransform TransRef;
    ScrollRect ScrollRef;
    RectTransform ContentRef;
    private float MinScroll;
    float MaxScroll;
    // Start is called before the first frame update
    void Start()
    {
        ScrollRef = gameObject.transform.GetComponent<ScrollRect>();
        ContentRef = ScrollRef.content;
    }

    public void OnScroll(PointerEventData eventData)
    {
        //Setting Max Scroll Position
        if(ContentRef.rect.height < TransRef.rect.height)
        {
            MaxScroll = 0;
        }
        else
        {
            // Example: content 800 tall inside a 300-tall TransRef gives 500, and one wheel notch
            // down (delta y -1) at speed 100 tries to move y up by 100.
            MaxScroll = ContentRef.rect.height - TransRef.rect.height;
        }
        //Scrolling
        Vector2 ScrollSetting = eventData.scrollDelta;
        float TryMove = ContentRef.anchoredPosition.y + -ScrollSetting.y * ScrollSpeed;
        if(TryMove < MinScroll)
        {
            ContentRef.anchoredPosition = new Vector2(ContentRef.anchoredPosition.x, MinScroll);
            return;
        }
        else if(TryMove > MaxScroll)
        {
            ContentRef.anchoredPosition = new Vector2(ContentRef.anchoredPosition.x, MaxScroll);
            return;
        }
        else
        {
            ContentRef.anchoredPosition += new Vector2(0f, -ScrollSetting.y  * ScrollSpeed);
        }
    }
}
