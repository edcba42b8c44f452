using UnityEngine;
using UnityEngine.UI;
using Shapes;

/// <summary>
/// Monitor menu entry. The flags choose which visuals Highlight toggles, and each flag set needs
/// its component present.
/// </summary>
public class UISelectable : MonoBehaviour
{
    public string pressedString;
    public LifePakApplied lifepakScript;
    Rectangle shapesRectangle;
    Image image;
    public bool isRectangle, isImage, hasArrow;
    public bool longHighlight;

    void Awake()
    {
        if (isRectangle)
        {
            shapesRectangle = GetComponent<Rectangle>();
        }
        if (isImage)
        {
            image = GetComponent<Image>();
        }
    }

    /// <summary>
    /// Repeats the Awake lookup so flags changed after Awake take effect.
    /// </summary>
    public void Initialize()
    {
        if (isRectangle)
        {
            shapesRectangle = GetComponent<Rectangle>();
        }
        if (isImage)
        {
            image = GetComponent<Image>();
        }
    }

    public void Pressed()
    {
        // An empty pressedString makes the entry inert when pressed.
        if (pressedString != "")
        {
            lifepakScript.Selected(pressedString);
        }
    }

    public void Highlight(bool state)
    {
        if (state)
        {
            if (isRectangle)
            {
                shapesRectangle.enabled = true;
            }
            if (isImage)
            {
                // With longHighlight, the first child's Image is toggled instead of this object's.
                if (!longHighlight) image.enabled = true;
                else transform.GetChild(0).gameObject.GetComponent<Image>().enabled = true;
            }
            if (hasArrow)
            {
                // The arrow must be the third child (index 2).
                transform.GetChild(2).gameObject.GetComponent<Image>().enabled = true;
            }
        }
        else
        {
            if (isRectangle)
            {
                shapesRectangle.enabled = false;
            }
            if (isImage)
            {
                if (!longHighlight) image.enabled = false;
                else transform.GetChild(0).gameObject.GetComponent<Image>().enabled = false;
            }
            if (hasArrow)
            {
                transform.GetChild(2).gameObject.GetComponent<Image>().enabled = false;
            }
        }
    }
}
