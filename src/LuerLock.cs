/*
 * Carries one GameObject reference to a parent IV bag; no behaviour.
 */
using UnityEngine;

public class LuerLock : MonoBehaviour
{
    public GameObject parentIVBag;
}
