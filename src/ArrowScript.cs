using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arrow on a dropdown header. It turns over while the list is open, and takes the hover
/// colour while the pointer is over a closed header.
/// </summary>
public class ArrowScript : MonoBehaviour
{
    public Image image;
    public Color defaultColor = Color.white;
    public Color hoverColor = Color.white;
    public Color selectedColor = Color.white;

    void Awake()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
    }

    // The list is opening: point the arrow up.
    public void Rotate()
    {
        transform.localEulerAngles = new Vector3(0f, 0f, 180f);
        SetColor(selectedColor);
    }

    // The list is closed or the pointer left: point down again in the normal colour.
    public void Default()
    {
        transform.localEulerAngles = Vector3.zero;
        SetColor(defaultColor);
    }

    public void Hover()
    {
        SetColor(hoverColor);
    }

    void SetColor(Color color)
    {
        if (image != null)
        {
            image.color = color;
        }
    }
}
