// Stand-in for the Unity engine: UnityEngine.EventSystems (pointer handler interfaces, event data, EventSystem, ExecuteEvents, UIBehaviour).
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

    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData : BaseEventData
    {
        public RaycastResult pointerCurrentRaycast;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable()
        {
            current = this;
        }

        // There is no screen to cast rays into, so nothing is ever hit.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler
        {
            get { return (h, d) => h.OnPointerClick((PointerEventData)d); }
        }

        public static EventFunction<IPointerDownHandler> pointerDownHandler
        {
            get { return (h, d) => h.OnPointerDown((PointerEventData)d); }
        }

        public static EventFunction<IPointerUpHandler> pointerUpHandler
        {
            get { return (h, d) => h.OnPointerUp((PointerEventData)d); }
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            // This calls every component implementing T and lets an exception escape. Unity's
            // ExecuteEvents skips behaviours that are not active and enabled, and logs a handler's
            // exception instead.
            foreach (var c in target.GetComponents<Component>())
            {
                if (c is T handler)
                {
                    functor(handler, eventData);
                    handled = true;
                }
            }
            return handled;
        }
    }
}
