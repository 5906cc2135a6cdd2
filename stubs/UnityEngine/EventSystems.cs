// Stand-in of the Unity engine: UnityEngine.EventSystems (EventSystem.current, pointer click handler).
#region __ USINGS __
using System.Collections.Generic;
#endregion // USINGS

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_enabled = new List<EventSystem>();

        /// <summary>The last enabled EventSystem, null when none is enabled.</summary>
        public static EventSystem current
        {
            // With several enabled, the newest one is returned here, and there is no setter; Unity
            // returns the first in its list and lets current be set.
            get { return s_enabled.Count > 0 ? s_enabled[s_enabled.Count - 1] : null; }
        }

        private void OnEnable()
        {
            s_enabled.Add(this);
        }

        private void OnDisable()
        {
            s_enabled.Remove(this);
        }
    }
}
