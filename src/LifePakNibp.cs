using UnityEngine;

/// <summary>
/// The monitor's blood pressure (NIBP) module. Required beside the monitor by TutorialIVAccess;
/// nothing reads from it.
/// </summary>
public class LifePakNibp : MonoBehaviour
{
}
