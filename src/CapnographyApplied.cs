/*
 * Immediately destroys the attached rope whenever this object is destroyed.
 */
using UnityEngine;

public class CapnographyApplied : MonoBehaviour
{
    public GameObject attachedRope;

    private void OnDestroy() {
        DestroyImmediate(attachedRope);
    }
}
