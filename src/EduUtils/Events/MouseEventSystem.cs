/*
 * Turns mouse callbacks on an object into one MouseEvent that carries the object and a click, over
 * or exit type. Clicks are always raised, while over and exit are raised only while the shared
 * MouseEventProccessor.Instance has captureMouseMouveEvents set.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    public enum MouseEventType
    {
        CLICK,
        OVER,
        EXIT
    }

    public class MouseEventProccessor
    {
        /// <summary>
        /// Because this is a single static instance, one flag switches hover events for every
        /// MouseEventSystem at once.
        /// </summary>
        public static MouseEventProccessor Instance { get; } = new MouseEventProccessor();

        public bool captureMouseMouveEvents;
    }

    public class MouseEventSystem : MonoBehaviour
    {
        public event UnityAction<GameObject, MouseEventType> MouseEvent;

        private void OnMouseUpAsButton()
        {
            MouseEvent?.Invoke(gameObject, MouseEventType.CLICK);
        }

        private void OnMouseEnter()
        {
            if (MouseEventProccessor.Instance.captureMouseMouveEvents)
                MouseEvent?.Invoke(gameObject, MouseEventType.OVER);
        }

        private void OnMouseExit()
        {
            if (MouseEventProccessor.Instance.captureMouseMouveEvents)
                MouseEvent?.Invoke(gameObject, MouseEventType.EXIT);
        }
    }

    public class ParticleSystemEvent
    {
    }
}
