// Stand-in for the Unity engine (not on this machine): only what the project's scripts call.
// The event system that the TouchScript input module plugs into: pointer data, raycasts against
// UI rectangles, the module's base classes and the sending of events to their handlers.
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
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }

        // Nothing of an event's state outlives a frame here.
        public void Reset() { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left }

        GameObject press;
        public int pointerId;
        public Vector2 position, delta, pressPosition;
        public InputButton button;
        public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
        public bool eligibleForClick, dragging, useDragThreshold;
        public GameObject pointerEnter, rawPointerPress, pointerDrag;
        public int clickCount;
        public float clickTime;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public GameObject lastPress { get; private set; }

        // A new press keeps the one before in lastPress.
        public GameObject pointerPress
        {
            get { return press; }
            set
            {
                if (press == value)
                    return;
                lastPress = press;
                press = value;
            }
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, e) => h.OnPointerEnter((PointerEventData)e);
        public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, e) => h.OnPointerExit((PointerEventData)e);
        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static readonly EventFunction<IInitializePotentialDragHandler> initializePotentialDrag = (h, e) => h.OnInitializePotentialDrag((PointerEventData)e);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, e) => h.OnDrag((PointerEventData)e);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, e) => h.OnEndDrag((PointerEventData)e);
        public static readonly EventFunction<IDropHandler> dropHandler = (h, e) => h.OnDrop((PointerEventData)e);

        // Sends the event to the target's handlers of that kind; true if it had one.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (!target)
                return false;
            T[] handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.Running).ToArray();
            foreach (T handler in handlers)
                functor(handler, eventData);
            return handlers.Length > 0;
        }

        // Sends the event to the first object from root up through its parents that handles it.
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            for (Transform t = root ? root.transform : null; t; t = t.parent)
                if (Execute(t.gameObject, eventData, functor))
                    return t.gameObject;
            return null;
        }

        /// <summary>
        /// Any component of the kind counts here, even a disabled one, while Unity counts only
        /// handlers on active and enabled behaviours.
        /// </summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root ? root.transform : null; t; t = t.parent)
                if (t.GetComponents<T>().Length > 0)
                    return t.gameObject;
            return null;
        }
    }

    public class EventSystem : MonoBehaviour
    {
        BaseInputModule currentModule;
        public static EventSystem current;
        public int pixelDragThreshold = 10;
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() { current = this; }

        /// <summary>
        /// This only stores the object here; Unity's also sends deselect and select events to the
        /// old and new objects.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        // The active UI rectangles (position ± sizeDelta / 2) under the pointer, the last made first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Unity asks each active raycaster and sorts the hits by depth and distance, while
            // this tests every active RectTransform by its world position and sizeDelta, with no
            // camera, scale or rotation.
            foreach (GameObject go in Player.gameObjects.AsEnumerable().Reverse().Where(go => go.activeInHierarchy))
            {
                RectTransform rect = go.transform as RectTransform;
                if (rect && Mathf.Abs(eventData.position.x - rect.position.x) <= rect.sizeDelta.x / 2 && Mathf.Abs(eventData.position.y - rect.position.y) <= rect.sizeDelta.y / 2)
                    raycastResults.Add(new RaycastResult { gameObject = go });
            }
        }

        // The first module that should activate, else the first one; it processes from the next frame.
        void Update()
        {
            BaseInputModule[] modules = GetComponents<BaseInputModule>();
            BaseInputModule module = modules.FirstOrDefault(m => m.ShouldActivateModule()) ?? (currentModule ? null : modules.FirstOrDefault());
            if (module && module != currentModule)
            {
                if (currentModule)
                    currentModule.DeactivateModule();
                currentModule = module;
                module.ActivateModule();
            }
            else if (currentModule)
                currentModule.Process();
        }
    }

    public abstract class BaseInputModule : MonoBehaviour
    {
        protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();

        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

        public virtual bool ShouldActivateModule() { return Running; }
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        public abstract void Process();

        protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
        {
            return candidates.FirstOrDefault(candidate => candidate.gameObject);
        }

        /// <summary>
        /// Exit and enter each reach only the first handling object up the hierarchy here; Unity
        /// sends them to every object on each side below the common parent of the old and new
        /// targets.
        /// </summary>
        protected void HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
        {
            if (currentPointerData.pointerEnter == newEnterTarget)
                return;
            ExecuteEvents.ExecuteHierarchy(currentPointerData.pointerEnter, currentPointerData, ExecuteEvents.pointerExitHandler);
            ExecuteEvents.ExecuteHierarchy(newEnterTarget, currentPointerData, ExecuteEvents.pointerEnterHandler);
            currentPointerData.pointerEnter = newEnterTarget;
        }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        // True when the pointer's data was made by this call.
        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (m_PointerData.TryGetValue(id, out data) || !create)
                return false;
            data = new PointerEventData(eventSystem) { pointerId = id };
            m_PointerData.Add(id, data);
            return true;
        }

        protected void RemovePointerData(PointerEventData data) { m_PointerData.Remove(data.pointerId); }

        protected void ProcessMove(PointerEventData pointerEvent) { HandlePointerExitAndEnter(pointerEvent, pointerEvent.pointerCurrentRaycast.gameObject); }

        // A moving press on a drag handler begins a drag once it is past the threshold from where it
        // was pressed, then drags; a drag of another object than the pressed one cancels the press.
        protected void ProcessDrag(PointerEventData pointerEvent)
        {
            if (!pointerEvent.pointerDrag || pointerEvent.delta == Vector2.zero)
                return;
            if (!pointerEvent.dragging && (!pointerEvent.useDragThreshold || (pointerEvent.position - pointerEvent.pressPosition).magnitude >= eventSystem.pixelDragThreshold))
            {
                ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.beginDragHandler);
                pointerEvent.dragging = true;
            }
            if (!pointerEvent.dragging)
                return;
            if (pointerEvent.pointerPress != pointerEvent.pointerDrag)
            {
                ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);
                pointerEvent.eligibleForClick = false;
                pointerEvent.pointerPress = null;
                pointerEvent.rawPointerPress = null;
            }
            ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.dragHandler);
        }

        /// <summary>
        /// This compares the hovered object itself, where Unity first walks up to its nearest
        /// select handler.
        /// </summary>
        protected void DeselectIfSelectionChanged(GameObject currentOverGo, BaseEventData pointerEvent)
        {
            if (currentOverGo != eventSystem.currentSelectedGameObject)
                eventSystem.SetSelectedGameObject(null);
        }

        /// <summary>
        /// This only clears the selection here; Unity's also sends pointer exits for every tracked
        /// pointer and clears the pointer data.
        /// </summary>
        protected void ClearSelection() { eventSystem.SetSelectedGameObject(null); }
    }
}
