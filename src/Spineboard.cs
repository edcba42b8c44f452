/*
 * Rebuilds the straps on a spineboard. UpdateStraps destroys every child, spawns the chest strap
 * plus the pelvis and foot straps that match the patient's pants state, then asks RayCastPrototype
 * to update its array. Start runs it once after caching both dependencies.
 */
using UnityEngine;

public class Spineboard : MonoBehaviour
{
    Physiology phys;

    public GameObject strapsChestShirt, strapsChestNoShirt;
    public GameObject strapsPelvisPants, strapsPelvisNoPants;
    public GameObject strapsFeetPants, strapsFeetNoPants;

    RayCastPrototype raycastProto;

    // Start is called before the first frame update
    void Start()
    {
        phys = PatientParts.patient.GetComponent<Physiology>();
        raycastProto = Camera.main.GetComponent<RayCastPrototype>();
        UpdateStraps();
    }

    public void UpdateStraps() {
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }

        Instantiate(strapsChestShirt, transform);
        // An intPants of -1 picks the no-pants variants; any other value picks the pants variants.
        if (phys.intPants == -1) {
            Instantiate(strapsPelvisNoPants, transform);
            Instantiate(strapsFeetNoPants, transform);
        }
        else {
            Instantiate(strapsPelvisPants, transform);
            Instantiate(strapsFeetPants, transform);
        }

        raycastProto.UpdateArray();
    }
}
