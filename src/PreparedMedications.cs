/*
 * Positions and sizes this UI rectangle over a sprite seen by a separate medication camera. The
 * sprite is first nudged until its left edge is inside that camera's view. Its edges are then
 * projected to screen space and divided by the canvas scale factor. Hover and HoverOff swap the
 * sprite between two images, and SaveSyringe resets it to the default.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using MHLab.Patch.Core.Client;
using MHLab.Patch.Core.Client.Model;
using MHLab.Patch.Core.Client.Originators.Model;
using MHLab.Patch.Core.Model;
using MHLab.Patch.Core.Utilities;
using MHLab.Patch.Core.Client.Utilities;
using MHLab.Patch.Core.Client.Background;

//Used for updating the position of the UI stuff as the camera rotates. WorldtoCanvasPosition equivelent
public class PreparedMedications : MonoBehaviour {
    public MedAdminWindow medWindow;
    public Camera medicationCamera;
    public bool syringeHover = false;
    public Sprite defaultSprite;
    public Sprite hoverSprite;
    public SpriteRenderer spriteRenderer;
    private Vector3 pos;

    void Start() {
        // Moves the sprite right in 0.01 local steps until its left edge has a viewport x of at
        // least 0, meaning it is no longer off the left side of the medication camera.
        while (medicationCamera.WorldToViewportPoint(spriteRenderer.transform.position + spriteRenderer.bounds.extents.x * Vector3.left).x < 0) {
            spriteRenderer.transform.localPosition = new Vector3(spriteRenderer.transform.localPosition.x + 0.01f, spriteRenderer.transform.localPosition.y, spriteRenderer.transform.localPosition.z);
        }

        Vector3 ex = spriteRenderer.bounds.extents;
        pos = spriteRenderer.transform.position;
        Vector3 left = pos + ex.x * Vector3.left;
        Vector3 right = pos + ex.x * Vector3.right;
        Vector3 down = pos + ex.y * Vector3.down;
        Vector3 up = pos + ex.y * Vector3.up;

        RectTransform rectTransform = GetComponent<RectTransform>();
        Canvas can = GameObject.Find("Canvas").GetComponent<Canvas>();
        // Screen pixels are divided by the canvas scale factor to become canvas units; for
        // example, 200 px at scale factor 2 gives 100. The y value is offset by the main camera's
        // pixel height before that division.
        rectTransform.anchoredPosition = new Vector2(medicationCamera.WorldToScreenPoint(right).x / can.scaleFactor,
                                                     (medicationCamera.WorldToScreenPoint(down).y - Camera.main.pixelHeight) / can.scaleFactor);
        // Width and height come from the screen-space distances between the sprite's opposite
        // edges, converted with the same scale factor.
        rectTransform.sizeDelta = new Vector2((medicationCamera.WorldToScreenPoint(left).x - medicationCamera.WorldToScreenPoint(right).x) / can.scaleFactor,
                                              (medicationCamera.WorldToScreenPoint(down).y - medicationCamera.WorldToScreenPoint(up).y) / can.scaleFactor);
    }

    public void Hover() {
        // The guard swaps the sprite only on a state change, so repeated hover calls do nothing.
        if (syringeHover == false) {
            spriteRenderer.sprite = hoverSprite;
            syringeHover = true;
        }
    }

    public void HoverOff() {
        if (syringeHover == true) {
            spriteRenderer.sprite = defaultSprite;
            syringeHover = false;
        }
    }

    /// <summary>
    /// Unlike HoverOff, this resets the sprite and flag whatever the current state.
    /// </summary>
    public void SaveSyringe() {
        spriteRenderer.sprite = defaultSprite;
        syringeHover = false;
    }
}
