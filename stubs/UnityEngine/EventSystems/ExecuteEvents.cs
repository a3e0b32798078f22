// Stand-in for UnityEngine.EventSystems.ExecuteEvents (Unity UI package, not rebuilt here).
using System;

namespace UnityEngine.EventSystems
{
    /// <summary>Sends an event to the handlers on one GameObject.</summary>
    public static class ExecuteEvents
    {
        /// <summary>Calls one handler method with the event data.</summary>
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } =
            (h, d) => h.OnPointerClick((PointerEventData)d);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } =
            (h, d) => h.OnPointerEnter((PointerEventData)d);

        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } =
            (h, d) => h.OnPointerExit((PointerEventData)d);

        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } =
            (h, d) => h.OnBeginDrag((PointerEventData)d);

        public static EventFunction<IDragHandler> dragHandler { get; } =
            (h, d) => h.OnDrag((PointerEventData)d);

        public static EventFunction<ISelectHandler> selectHandler { get; } =
            (h, d) => h.OnSelect(d);

        public static EventFunction<IDeselectHandler> deselectHandler { get; } =
            (h, d) => h.OnDeselect(d);

        /// <summary>
        /// Calls the function on every component of an active target that implements T and is
        /// enabled; an exception from a handler is logged and the others still run. Returns whether
        /// any component handled it.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor)
            where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            bool handled = false;
            foreach (var component in target.GetComponents<Component>())
            {
                if (!(component is T handler) || (component is Behaviour b && !b.isActiveAndEnabled))
                {
                    continue;
                }
                handled = true;
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handled;
        }
    }
}
