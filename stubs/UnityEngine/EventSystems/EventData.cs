// Stand-in for UnityEngine.EventSystems' BaseEventData, PointerEventData and RaycastResult (Unity UI package, not rebuilt here).
namespace UnityEngine.EventSystems
{
    /// <summary>Data sent with an event; the selected object is the event system's.</summary>
    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        /// <summary>The event system's selected object; setting it selects through the event system.</summary>
        public GameObject selectedObject
        {
            get => m_EventSystem.currentSelectedGameObject;
            set => m_EventSystem.SetSelectedGameObject(value, this);
        }
    }

    /// <summary>Data of a pointer (mouse) event.</summary>
    public class PointerEventData : BaseEventData
    {
        /// <summary>Mouse buttons.</summary>
        public enum InputButton
        {
            Left = 0,
            Right = 1
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>Pointer position in screen pixels.</summary>
        public Vector2 position { get; set; }

        /// <summary>Pointer movement since the last event, in screen pixels.</summary>
        public Vector2 delta { get; set; }

        /// <summary>The button the event is for (Left by default).</summary>
        public InputButton button { get; set; }
    }

    /// <summary>One object hit by an event system raycast.</summary>
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
