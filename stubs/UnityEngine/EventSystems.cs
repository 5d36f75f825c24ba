// Stand-in for the Unity engine's UnityEngine.EventSystems: the current EventSystem, event data, pointer
// handler interfaces and EventTrigger entries; no input module or raycasting (the host raises events).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        // The first enabled EventSystem still alive.
        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                return systems.Count > 0 ? systems[0] : null;
            }
        }

        void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        void OnDisable() { systems.Remove(this); }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        // The object under the pointer that received the enter event (it may be a child graphic).
        public GameObject pointerEnter { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public enum EventTriggerType
    {
        PointerEnter
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerEnter;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        // What the event system calls when the pointer enters this object.
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
                if (entry.eventID == EventTriggerType.PointerEnter)
                    entry.callback.Invoke(eventData);
        }

        // Instantiate copies the entries but not listeners added at run time.
        internal override Component CloneFor(GameObject go)
        {
            EventTrigger t = (EventTrigger)base.CloneFor(go);
            t.triggers = triggers.ConvertAll(e => new Entry { eventID = e.eventID });
            return t;
        }
    }
}
