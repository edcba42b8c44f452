/*
 * Serializable UnityEvent that passes a Color to each listener, so it can be set up in the
 * Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class ColorChangedEvent : UnityEvent<Color>
{
}
