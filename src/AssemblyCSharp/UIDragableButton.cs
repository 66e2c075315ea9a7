/*
 * Drag behaviour: a press stores the gap between the button and the pointer, and each frame while
 * pressed the button is moved to keep that gap, so it does not jump to centre under the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace lorvedex
{
    /// <summary>
    /// Floating button that follows the pointer while pressed. Subclasses hear each move through
    /// OnUpdatePosition with the pointer's screen position and the button's new position.
    /// </summary>
    public class UIDragableButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        protected float screenHeight;

        private bool isPressed;
        private Vector3 offset;
        private Vector3 lastPointer;

        public virtual void Awake()
        {
            screenHeight = Screen.height;
        }

        public virtual void OnPointerDown(PointerEventData e)
        {
            isPressed = true;
            lastPointer = Input.mousePosition;
            // Keeps the grab point: button at (100,50) and pointer at (110,60) give offset
            // (-10,-10), so the pointer moving to (200,60) places the button at (190,50).
            offset = transform.position - lastPointer;
        }

        public virtual void OnPointerUp(PointerEventData e)
        {
            isPressed = false;
        }

        void Update()
        {
            if (!isPressed)
            {
                return;
            }
            Vector3 pointer = Input.mousePosition;
            // An unchanged pointer skips OnUpdatePosition, so subclasses only hear real moves.
            if (pointer == lastPointer)
            {
                return;
            }
            lastPointer = pointer;
            Vector3 pos = pointer + offset;
            OnUpdatePosition(pointer.x, pointer.y, new Vector2(pos.x, pos.y));
        }

        protected virtual void OnUpdatePosition(float x, float y, Vector2 pos)
        {
            // Only x and y follow the pointer; depth stays as it was.
            transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        }
    }
}
