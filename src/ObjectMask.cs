using UnityEngine;

public class ObjectMask : MonoBehaviour
{
    public int myRenderQueue;

    // Update is called once per frame
    void Update()
    {

    }

    void Start()
    {
       // A fixed queue of 2500 is used; myRenderQueue is not read here.
       GetComponent<MeshRenderer>().material.renderQueue = 2500;
    }
}
