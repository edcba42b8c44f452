/*
 * Lets the mouse drag a plunger along its parent's local y axis. The grab offset is stored on
 * press so the plunger does not jump to the cursor, and the cursor is hidden while dragging.
 */
using UnityEngine;
using TMPro;

public class Plunger : MonoBehaviour {
    private Vector3 offset;

    private void Start() {

    }

    private void OnMouseDown() {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = transform.position.z;
        offset = transform.position - mousePosition;
        Cursor.visible = false;
    }

    private void OnMouseUp() {
        Cursor.visible = true;
    }

    private void OnMouseDrag() {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = transform.position.z;
        // The cursor position plus the stored offset is converted into the parent's space, and
        // only its y is used, clamped to -0.032 to 0.04. The x and z stay unchanged.
        transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Clamp(transform.parent.InverseTransformPoint(mousePosition + offset).y, -0.032f, 0.04f), transform.localPosition.z);
    }
}
