// Stand-in for Unity's UnityEngine.EventSystems: EventSystem, event data, handler interfaces, and event routing as ExecuteEvents does it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>
    /// Empty in this stub: it holds no trigger entries and handles no events, unlike Unity's
    /// EventTrigger, which forwards every pointer event to its entries.
    /// </summary>
    public class EventTrigger : MonoBehaviour { }

    public class BaseEventData
    {
        internal EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public struct RaycastResult
    {
        /// <summary>
        /// Holds only the hit object, where Unity's result also carries distance, screen position,
        /// module and sort data.
        /// </summary>
        public GameObject gameObject;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerClick { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        public static EventSystem current => systems.Count > 0 ? systems[systems.Count - 1] : null;

        GameObject selected;
        public GameObject currentSelectedGameObject => selected;
        public bool alreadySelecting { get; private set; }
        public int pixelDragThreshold = 10;

        protected virtual void OnEnable() { systems.Remove(this); systems.Add(this); }
        protected virtual void OnDisable() { systems.Remove(this); }

        public bool IsPointerOverGameObject() => PointerInput.Over != null && PointerInput.Over.transform is RectTransform && PointerInput.Hittable(PointerInput.Over);
        /// <summary>
        /// The pointer id is ignored; Unity checks the pointer with that id.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();

        public void SetSelectedGameObject(GameObject go) => SetSelectedGameObject(go, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject go, BaseEventData data)
        {
            if (alreadySelecting) { Debug.LogError("Attempting to select " + go + " while already selecting an object."); return; }
            if (go == selected) return;
            alreadySelecting = true;
            ExecuteEvents.Execute<IDeselectHandler>(selected, h => h.OnDeselect(data));
            selected = go;
            ExecuteEvents.Execute<ISelectHandler>(selected, h => h.OnSelect(data));
            alreadySelecting = false;
        }
    }

    // Sends an event to every enabled handler on an object, or on the first object from the target up its parents that has one.
    internal static class ExecuteEvents
    {
        static List<T> Handlers<T>(GameObject go) where T : class =>
            go == null || !go.activeInHierarchy ? new List<T>()
            : go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();

        public static bool Execute<T>(GameObject go, Action<T> send) where T : class
        {
            var list = Handlers<T>(go);
            foreach (var h in list)
            {
                try { send(h); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return list.Count > 0;
        }

        public static GameObject GetEventHandler<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> send) where T : class
        {
            var target = GetEventHandler<T>(go);
            Execute(target, send);
            return target;
        }
    }
}
