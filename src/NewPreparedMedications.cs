using UnityEngine;
using UnityEngine.UI;

public class NewPreparedMedications : MonoBehaviour
{
    public Canvas canvas;
    public Camera medicationCamera;
    public Image testImage;
    
    // Start is called before the first frame update
    void Start()
    {
        // Extents are half sizes, so left/right and up/down lie on the sprite's edges in world
        // space.
        Vector3 sp = GetComponent<SpriteRenderer>().bounds.extents;
        Vector3 centre = transform.position;
        Vector3 left = centre + sp.x * Vector3.left; //the point center of sprite + half of width of sprite in the direction of sprite's left
        Vector3 right = centre + sp.x * Vector3.right;
        Vector3 down = centre + sp.y * Vector3.down;
        Vector3 up = centre + sp.y * Vector3.up;

        RectTransform rt = testImage.GetComponent<RectTransform>();
        // The y offset subtracts Screen.height because screen points count up from the bottom
        // while the image is positioned from the top.
        rt.anchoredPosition = new Vector2(medicationCamera.WorldToScreenPoint(right).x, medicationCamera.WorldToScreenPoint(down).y - Screen.height);
        // Left minus right gives a negative width, matching a rect that grows leftward from the
        // right edge.
        rt.sizeDelta = new Vector2(medicationCamera.WorldToScreenPoint(left).x - medicationCamera.WorldToScreenPoint(right).x, medicationCamera.WorldToScreenPoint(down).y - medicationCamera.WorldToScreenPoint(up).y);
    }
}
