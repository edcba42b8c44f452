// Stand-in only (not a Unity class): the host's mouse; moves Input's pointer and buttons and delivers UI pointer events as Unity's input module does.

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        static PointerEventData data = new PointerEventData(null);
        static bool pressed;

        /// <summary>The object under the pointer (null when over nothing).</summary>
        public static GameObject Over { get; private set; }
        public static Vector2 Position { get; private set; }

        /// <summary>True if a raycast could hit the object: active, its canvases enabled, and every CanvasGroup above it blocking raycasts.
        /// While the cursor is locked the input module puts the pointer off screen, so nothing is hit.</summary>
        public static bool Hittable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy || Cursor.lockState == CursorLockMode.Locked) return false;
            bool groups = true;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
                foreach (var g in groups ? t.GetComponents<CanvasGroup>() : new CanvasGroup[0])
                {
                    if (!g.enabled) continue;
                    if (!g.blocksRaycasts) return false;
                    if (g.ignoreParentGroups) groups = false;
                }
            }
            return true;
        }

        /// <summary>Moves the pointer onto the object (its screen point) and sends exit/enter events.</summary>
        public static void Enter(GameObject go)
        {
            if (!Hittable(go)) go = null;
            if (go != null) SetPosition(ScreenPoint(go));
            HoverTo(go);
        }

        /// <summary>Moves the pointer off every object.</summary>
        public static void Exit() => HoverTo(null);

        public static void Down(GameObject go, int button = 0)
        {
            if (pressed) Up();
            Enter(go);   // a press lands on the object itself, wherever the last drag left the pointer
            go = Over;
            var d = Data();
            d.button = (PointerEventData.InputButton)button;
            d.pointerId = -1 - button;
            d.delta = Vector2.zero;
            d.pressPosition = d.position;
            d.eligibleForClick = true;
            d.dragging = false;
            pressed = true;
            Player.SetMouseButton(button, true);
            var es = EventSystem.current;
            if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != es.currentSelectedGameObject) es.SetSelectedGameObject(null, d);
            var press = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(d));
            var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            d.pointerPress = press ?? click;
            d.pointerClick = click;
            d.rawPointerPress = go;
            d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
        }

        /// <summary>Moves the pointer by delta pixels; while pressed this drags what was pressed (past the drag threshold).</summary>
        public static void Move(Vector2 delta)
        {
            SetPosition(Position + delta);
            var d = Data();
            d.delta = delta;
            if (!pressed || d.pointerDrag == null) return;
            int threshold = EventSystem.current != null ? EventSystem.current.pixelDragThreshold : 10;
            if (!d.dragging && (d.position - d.pressPosition).sqrMagnitude >= threshold * threshold)
            {
                ExecuteEvents.Execute<IBeginDragHandler>(d.pointerDrag, h => h.OnBeginDrag(d));
                d.dragging = true;
            }
            if (!d.dragging) return;
            if (d.pointerPress != d.pointerDrag)
            {
                ExecuteEvents.Execute<IPointerUpHandler>(d.pointerPress, h => h.OnPointerUp(d));
                d.eligibleForClick = false;
                d.pointerPress = null;
                d.rawPointerPress = null;
            }
            ExecuteEvents.Execute<IDragHandler>(d.pointerDrag, h => h.OnDrag(d));
        }

        public static void Up()
        {
            if (!pressed) return;
            var d = Data();
            pressed = false;
            Player.SetMouseButton((int)d.button, false);
            ExecuteEvents.Execute<IPointerUpHandler>(d.pointerPress, h => h.OnPointerUp(d));
            var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(Over);
            if (click != null && d.pointerClick == click && d.eligibleForClick)
                ExecuteEvents.Execute<IPointerClickHandler>(click, h => h.OnPointerClick(d));
            d.eligibleForClick = false;
            d.pointerPress = d.rawPointerPress = d.pointerClick = null;
            if (d.pointerDrag != null && d.dragging) ExecuteEvents.Execute<IEndDragHandler>(d.pointerDrag, h => h.OnEndDrag(d));
            d.dragging = false;
            d.pointerDrag = null;
        }

        public static void Click(GameObject go, int button = 0)
        {
            Down(go, button);
            Up();
        }

        /// <summary>One drag step: moves the pressed pointer by delta (begin-drag, then drag). If the object is not pressed,
        /// it is a whole gesture: press, move, release (end-drag).</summary>
        public static void Drag(GameObject go, Vector2 delta)
        {
            bool gesture = !pressed;
            if (gesture) Down(go);
            Move(delta);
            if (gesture) Up();
        }

        public static void Scroll(GameObject go, float dy)
        {
            if (go != Over || !Hittable(go)) Enter(go);
            var d = Data();
            d.scrollDelta = new Vector2(0, dy);
            ExecuteEvents.ExecuteHierarchy<IScrollHandler>(Over, h => h.OnScroll(d));
            d.scrollDelta = Vector2.zero;
        }

        static PointerEventData Data()
        {
            data.eventSystem = EventSystem.current;
            data.position = Position;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = Over };
            return data;
        }

        static void SetPosition(Vector2 p)
        {
            Position = p;
            Player.SetMouse(p);
        }

        // Unity's HandlePointerExitAndEnter: exits from the old object up to the common parent, enters down to the new one.
        static void HoverTo(GameObject target)
        {
            Over = target;
            var d = Data();
            if (target == null || d.pointerEnter == null)
            {
                foreach (var h in d.hovered.ToArray()) ExecuteEvents.Execute<IPointerExitHandler>(h, x => x.OnPointerExit(d));
                d.hovered.Clear();
                if (target == null) { d.pointerEnter = null; return; }
            }
            if (d.pointerEnter == target) return;
            Transform common = null;
            for (Transform t = target.transform; t != null && common == null; t = t.parent)
                if (d.pointerEnter != null && d.pointerEnter.transform.IsChildOf(t)) common = t;
            for (Transform t = d.pointerEnter != null ? d.pointerEnter.transform : null; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, x => x.OnPointerExit(d));
                d.hovered.Remove(t.gameObject);
            }
            d.pointerEnter = target;
            for (Transform t = target.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, x => x.OnPointerEnter(d));
                d.hovered.Add(t.gameObject);
            }
        }

        /// <summary>The camera that sees the object's canvas: null for a screen-space overlay canvas, as Unity's event camera.</summary>
        internal static Camera EventCamera(GameObject go)
        {
            var canvas = go.GetComponentInParent<Canvas>();
            if (canvas != null) canvas = canvas.rootCanvas;
            if (canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay) return null;
            return canvas != null && canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
        }

        static Vector2 ScreenPoint(GameObject go)
        {
            Camera cam = EventCamera(go);
            return cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : (Vector2)go.transform.position;
        }
    }
}
