/*
 * Keeps a TextMeshPro input field to four lines: once the text splits into five, the field's text
 * is cut at its last newline.
 */
using UnityEngine;
using TMPro;

public class LineLimiter : MonoBehaviour
{

    private TMP_InputField myInput;

    // Start is called before the first frame update
    void Start()
    {
        myInput = GetComponent<TMP_InputField>();
    }

    public void CharacterTyped(string myString)
    {
        if (myString.Split('\n').Length == 5) {
            myInput.text = myInput.text.Substring(0, myInput.text.LastIndexOf("\n"));
        }
    }
}
