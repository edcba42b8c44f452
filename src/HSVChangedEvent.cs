/*
 * UnityEvent that passes three float arguments to each listener when invoked.
 */
using UnityEngine.Events;

public class HSVChangedEvent : UnityEvent<float, float, float>
{
}
