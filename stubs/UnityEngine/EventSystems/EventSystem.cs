// Stand-in for UnityEngine.EventSystems (Unity UI): the handler interfaces, PointerEventData, EventSystem.current and ExecuteEvents; no input is read, the host passes events in.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The eventSystem argument is ignored and not kept, whereas Unity's BaseEventData stores
        /// it and reads current input module and selected object from it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }

        public Vector2 pressPosition { get; set; }

        public GameObject pointerPress { get; set; }

        public RaycastResult pointerCurrentRaycast { get; set; }

        public RaycastResult pointerPressRaycast { get; set; }
    }

    /// <summary>
    /// There is no Update here, whereas Unity's EventSystem ticks its input modules each frame to
    /// process input; events only reach handlers when the host calls ExecuteEvents.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        public int pixelDragThreshold { get; set; } = 10;

        // The first enabled event system.
        public static EventSystem current
        {
            get { return _systems.Count > 0 ? _systems[0] : null; }
        }

        private void OnEnable()
        {
            _systems.Add(this);
        }

        private void OnDisable()
        {
            _systems.Remove(this);
        }
    }

    public abstract class BaseInputModule : MonoBehaviour
    {
    }

    public class StandaloneInputModule : BaseInputModule
    {
    }

    public class TouchInputModule : BaseInputModule
    {
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        // Calls functor on each enabled component of target that implements T; true when there was one.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            bool handled = false;
            foreach (Component component in target.AllComponents())
            {
                Behaviour behaviour = component as Behaviour;
                if (!(component is T) || (behaviour != null && !behaviour.isActiveAndEnabled))
                {
                    continue;
                }
                handled = true;
                try
                {
                    functor((T)(object)component, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return handled;
        }
    }
}
