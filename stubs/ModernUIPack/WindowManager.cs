// Stand-in for Modern UI Pack's WindowManager: only the type is referenced by the game.
using UnityEngine;

namespace Michsky.UI.ModernUIPack
{
    public class WindowManager : MonoBehaviour { }
}
