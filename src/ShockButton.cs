/*
 * Forwards press and release on this UI element to the LifePakApplied found in its parents, as the
 * strings "down" and "up".
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShockButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
    LifePakApplied lifePak;
    // Start is called before the first frame update
    void Start()
    {
        lifePak = GetComponentInParent<LifePakApplied>();
    }

    public void OnPointerDown(PointerEventData eventData) {
        lifePak.ShockButton("down");
    }
    public void OnPointerUp(PointerEventData eventData) {
        lifePak.ShockButton("up");
    }

}
