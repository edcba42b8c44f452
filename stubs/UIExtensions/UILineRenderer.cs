// Stand-in for UI Extensions' UILineRenderer: a UI graphic that holds its line points; draws nothing.
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : MaskableGraphic
    {
        Vector2[] points = new Vector2[0];
        public Vector2[] Points
        {
            get => points;
            set { points = value ?? new Vector2[0]; SetAllDirty(); }
        }
    }
}
