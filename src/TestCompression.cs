using UnityEngine;
using Obi;

/// <summary>
/// Empty MonoBehaviour; Start and Update do nothing.
/// </summary>
public class TestCompression : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
