using UnityEngine;
using UnityEngine.UI;

public class UISelectable2ndLevel : MonoBehaviour
{
    public string pressedString;
    public LifePakApplied lifepakScript;
    Image image, arrow;
    bool isArrow, hasArrow;

    void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        image = GetComponent<Image>();
        // The arrow is taken from index 1, so at least two children are needed.
        if (transform.childCount > 1)
        {
            arrow = transform.GetChild(1).GetComponent<Image>();
            hasArrow = true;
        }
    }

    public void Pressed()
    {
        if (pressedString != "")
        {
            lifepakScript.Selected(pressedString);
        }
    }

    /// <summary>
    /// Works only when Initialize found at least two children; otherwise arrow is null.
    /// </summary>
    public void Arrow(bool state)
    {
        if (state)
        {
            arrow.enabled = true;
        }
        else
        {
            arrow.enabled = false;
        }
    }

    public void Highlight(bool state)
    {
        if (state)
        {
            // Highlight inverts colours: a blue (6,81,191) background with a white arrow, swapped
            // back when off.
            image.color = new Color(6 / 255f, 81 / 255f, 191 / 255f, 1);
            if (hasArrow) arrow.color = Color.white;
        }
        else
        {
            image.color = Color.white;
            if (hasArrow) arrow.color = new Color(6 / 255f, 81 / 255f, 191 / 255f, 1);
        }
    }
}
