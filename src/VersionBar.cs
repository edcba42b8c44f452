using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;
public class VersionBar : MonoBehaviour, IPointerExitHandler
{
    bool newVersion;
    Animator textBarAnimator;
    public Image glow;

    public bool textBarOpen;
    public AudioSource audioSource;
    public AudioClip clip_scroll;
    public GameObject normalArrow, flippedArrow;

    public TextMeshProUGUI text;
    public RectTransform textDropDown;
    RectTransform textRect;
    public RectTransform contentRect, glowRect;
    string placeholderText;
    int currentError;
    ErrorPopup errorPopup;
    CanvasGroup blackScreen;
    TopBar topBar;
    bool ready = true;

    void Awake()
    {
        audioSource = GetComponentInParent<AudioSource>();
        normalArrow.SetActive(false);
        GameObject canvasGO = GameObject.Find("Canvas");
    }

    void Start()
    {
        text = GetComponentInChildren<TextMeshProUGUI>();
        glowRect = textDropDown.transform.GetChild(0).gameObject.GetComponent<RectTransform>();
        textBarAnimator = GetComponent<Animator>();
        textRect = text.gameObject.GetComponent<RectTransform>();
        // On first run, or when the stored version differs from the build, an update notice is
        // prepended, the version is stored and the glow starts. A matching version leaves the
        // authored text untouched.
        if (PlayerPrefs.HasKey("version"))
        {
            if (PlayerPrefs.GetString("version") != Application.version)
            {
                text.text = "ParamediSIM has been updated to version " + Application.version + "\n\n" + text.text;
                PlayerPrefs.SetString("version", Application.version);
                newVersion = true;
            }
        }
        else
        {
            text.text = "ParamediSIM has been updated to version " + Application.version + "\n\n" + text.text;
            PlayerPrefs.SetString("version", Application.version);
            newVersion = true;
        }
    }

    /// <summary>
    /// Moving onto a child still counts as inside, so the bar collapses only when the pointer
    /// leaves this hierarchy.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            if (eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(transform)) return;
        }
        if (textBarOpen) StartCoroutine(Collapse());
    }

    /// <summary>
    /// Each step lerps from the current size, easing out and landing on the target once elapsed
    /// reaches 0.2 s. For text 300 tall, the dropdown becomes 340 and the content 305.
    /// </summary>
    IEnumerator Expand(bool textIn)
    {
        textBarOpen = true;
        normalArrow.SetActive(true);
        flippedArrow.SetActive(false);
        float elapsedTime = 0;
        while (elapsedTime <= 0.2f)
        {
            elapsedTime += Time.deltaTime;
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, textRect.sizeDelta.y + 40), (elapsedTime / 0.2f));
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, textDropDown.sizeDelta.y - 35), (elapsedTime / 0.2f));
            yield return null;
        }
        // The glow is sized after the animation: 1295 wide and twice the dropdown plus 40 tall, so
        // a 340 dropdown gives 720.
        glowRect.sizeDelta = new Vector2(1295, (textDropDown.sizeDelta.y * 2) + 40);
        // "Text In" plays only after the expansion has finished.
        if (textIn)
        {
            textBarAnimator.Play("Text In");
        }
    }

    IEnumerator Collapse()
    {
        textBarOpen = false;
        normalArrow.SetActive(false);
        flippedArrow.SetActive(true);
        float elapsedTime = 0;
        while (elapsedTime <= 0.2f)
        {
            elapsedTime += Time.deltaTime;
            // Collapsed sizes are 60 for the dropdown and 30 for the content, with the glow set to
            // 120 afterwards.
            textDropDown.sizeDelta = Vector2.Lerp(textDropDown.sizeDelta, new Vector2(textDropDown.sizeDelta.x, 60), (elapsedTime / 0.2f));
            contentRect.sizeDelta = Vector2.Lerp(contentRect.sizeDelta, new Vector2(contentRect.sizeDelta.x, 30), (elapsedTime / 0.2f));
            yield return null;
        }
        glowRect.sizeDelta = new Vector2(1295, 120);
    }

    public void ArrowButton()
    {
        audioSource.PlayOneShot(clip_scroll);
        if (textBarOpen) StartCoroutine(Collapse());
        else
        {
            StartCoroutine(Expand(false));
        }
    }

    IEnumerator NextText()
    {
        yield return new WaitForSeconds(0.5f);
        textBarAnimator.Play("Correct");
    }

    void Update()
    {
        if (newVersion)
        {
            // Alpha ping-pongs between 0 and 0.5, one cycle per second, while newVersion is set.
            // Nothing here clears it.
            glow.color = new Color(glow.color.r, glow.color.g, glow.color.b, Mathf.PingPong(Time.time, 0.5f));
        }
    }

    public void UpdateMessage()
    {
        ready = true;
        StartCoroutine(Expand(true));
    }

    public void UpdateMessageIncorrect()
    {
        text.text = placeholderText;
        ready = true;
        StartCoroutine(Expand(true));
    }
}
