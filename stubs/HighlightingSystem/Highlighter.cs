// Stand-in for HighlightingSystem's Highlighter: keeps whether its tween highlight is running; draws nothing.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public bool tween;
        public void TweenStart() => tween = true;
        public void TweenStop() => tween = false;
    }
}
