using UnityEngine;

/// <summary>
/// The scene script on the patient: where the call is, how the patient is dressed and placed, and
/// where equipment such as the oxygen cylinder goes.
/// </summary>
public interface IScene
{
    string dispatchLocation { get; }
    string xStreet1 { get; }
    string xStreet2 { get; }

    int GetClothing();
    string VoiceLocation(bool voice);
    string VoiceDoingStart(bool voice);
    // 1 = supine, 2 = sitting.
    void SetPatientPosition(int position);
    Vector3 GetPosition(string item);
    Quaternion GetRotation(string item);
}
