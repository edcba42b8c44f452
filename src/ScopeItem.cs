using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScopeItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Image myImage;
    public NewToggle myToggle;
    public string scopeName;
    bool scopeState;
    public bool defaultOn;

    void Awake()
    {
        myImage = GetComponent<Image>();
    }


    void Start()
    {
        // Items sharing a scopeName share one saved setting.
        if (PlayerPrefs.HasKey(scopeName))
        {
            // Any stored value other than 1 reads as off.
            if (PlayerPrefs.GetInt(scopeName) == 1)
            {
                myToggle.ToggleOn(true);
                scopeState = true;
            }
            else
            {
                myToggle.ToggleOn(false);
                scopeState = false;
            }
        }
        else
        {
            // Saving the default means later launches read the key, so changing defaultOn won't
            // affect existing saves.
            if (defaultOn)
            {
                PlayerPrefs.SetInt(scopeName, 1);
                myToggle.ToggleOn(true);
                scopeState = true;
            }

            else
            {
                PlayerPrefs.SetInt(scopeName, 0);
                myToggle.ToggleOn(false);
                scopeState = false;
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Only alpha changes and RGB is kept, so hover shows the image fully and exit hides it.
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 1);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0);
    }

    public void ToggleScope()
    {
        if (scopeState)
        {
            scopeState = false;
            PlayerPrefs.SetInt(scopeName, 0);
        }
        else
        {
            scopeState = true;
            PlayerPrefs.SetInt(scopeName, 1);
        }
    }
}
