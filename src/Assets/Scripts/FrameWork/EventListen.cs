/*
 * Forwards pointer clicks on an object to the onClick delegate, passing the object and the event
 * data. GetEventListen reuses an existing component before adding one, so repeated calls share a
 * single listener. A click with no delegate set does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace FrameWork
{
    public class EventListen : MonoBehaviour, IPointerClickHandler
    {
        public delegate void VoidDelegate(GameObject go, BaseEventData eventData);
        public VoidDelegate onClick;

        public static EventListen GetEventListen(GameObject go)
        {
            EventListen listen = go.GetComponent<EventListen>();
            if (listen == null)
            {
                listen = go.AddComponent<EventListen>();
            }
            return listen;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
            {
                onClick(gameObject, eventData);
            }
        }
    }
}
