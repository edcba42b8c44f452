/*
 * Sets this LineRenderer's material render queue to 3002, just after Unity's default transparent
 * queue of 3000, so it draws after ordinary transparent objects.
 */
using UnityEngine;

public class PrinterObjectMask : MonoBehaviour {
    void Start() {
        GetComponent<LineRenderer>().material.renderQueue = 3002;
    }
}
