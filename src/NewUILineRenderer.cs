using UnityEngine.UI.Extensions;

/// <summary>
/// The trace line ECGDraw extends point by point; it draws as UILineRenderer does.
/// </summary>
public class NewUILineRenderer : UILineRenderer
{
}
