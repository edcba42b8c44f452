using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds tutorial sound clips; Start and Update are empty.
/// </summary>
public class TutorialBar : MonoBehaviour
{
    
    //Sound Effects
    public AudioClip clip_Success;
    public AudioClip clip_Failure;
    public AudioClip clip_scroll;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
}
