using UnityEngine;

/// <summary>
/// The monitor's temperature module. Required beside the monitor by TutorialIVAccess; nothing reads
/// from it.
/// </summary>
public class LifePakTemp : MonoBehaviour
{
}
