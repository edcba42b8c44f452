using UnityEngine;
using UnityEngine.EventSystems;

//Holds a function when using the pause button in an ACLS/TNCC/CCT Applied Treatment Scenario.
//Mimics what happens with the real defibrillator - The following code in this script
//refers to an instance of the applied script lifepak, which exists in the defibrillator prefab.
public class PauseButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    /// <summary>
    /// The pause button must sit under an object that has LifePakApplied, or the pointer handlers
    /// will throw.
    /// </summary>
    LifePakApplied lifePak;

    void Start()
    {
        // This searches this object and its parents, so it finds the defibrillator the button
        // belongs to.
        this.lifePak = GetComponentInParent<LifePakApplied>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press and a release are sent as separate strings, so the defibrillator can react to
        // the button being held.
        lifePak.PauseButton("down");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        lifePak.PauseButton("up");
    }
}
