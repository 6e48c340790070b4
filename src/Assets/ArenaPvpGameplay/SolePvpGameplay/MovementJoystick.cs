/*
 * Turns pointer events into movement callbacks. Press and drag report the unit vector from the
 * background's screen centre to the pointer, and release reports a stop.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace QuavoVan.SolePvpGameplay
{
    // The movement stick: held towards a direction it moves the hero, let go it stops.
    public class MovementJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        [SerializeField]
        private RectTransform background;

        public Action<Vector2> onMove;
        public Action onStop;

        public void OnPointerDown(PointerEventData eventData)
        {
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 center = RectTransformUtility.WorldToScreenPoint(null, background.position);
            Vector2 direction = eventData.position - center;
            // A pointer exactly on the centre has no direction, so no move callback fires.
            if (direction != Vector2.zero)
            {
                onMove?.Invoke(direction.normalized);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            onStop?.Invoke();
        }
    }
}
