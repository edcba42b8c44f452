using TMPro;
using UnityEngine;

public class Version : MonoBehaviour
{
    void Start()
    {
        // Shows the build's version string with a "v" prefix.
        GetComponent<TextMeshProUGUI>().text = "v" + Application.version;
    }
}
