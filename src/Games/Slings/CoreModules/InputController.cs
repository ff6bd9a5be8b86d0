/*
 * Turns pointer presses on this object into drag calls on SwipeController. A pointer-down starts
 * one coroutine, if none is running. Each frame it reads mouse button 0 and sends start, update or
 * end of a drag at the world position of the first touch or the mouse. It stops once the button is
 * neither pressed, held nor released, or once input is blocked. Blocking is set by pause through
 * PauseListener and by Lock and Unlock, which Core calls.
 */
using H.Games.Slings.CoreModules;
using H.Games.Slings.Utilities;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Games.Slings.CoreModules
{
    public class InputController : MonoBehaviour, IPointerDownHandler
    {
        private bool isBlocked;
        private Coroutine inputCoroutine;

        private void Awake()
        {
            Input.multiTouchEnabled = true;

            var listener = gameObject.GetOrAddComponent<PauseListener>();
            listener.AddPauseAction(OnGamePaused);
        }

        private void OnGamePaused(bool isPaused)
        {
            isBlocked = isPaused;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Only one coroutine runs at a time; further presses during a drag are ignored.
            if (inputCoroutine == null)
            {
                inputCoroutine = StartCoroutine(ProcessInput());
            }
        }

        private IEnumerator ProcessInput()
        {
            bool isButtonDown = Input.GetMouseButtonDown(0);
            bool isButton = Input.GetMouseButton(0);
            bool isButtonUp = Input.GetMouseButtonUp(0);
            while (isButtonDown || isButton || isButtonUp)
            {
                // Leaving on block clears the coroutine but sends no EndDrag for a drag already
                // started.
                if (isBlocked) break;

                // The first processed press also starts gameplay, which sets isGameplayStarted and
                // unlocks input.
                if (!Core.Instance.isGameplayStarted)
                {
                    if (isButtonDown || isButton || isButtonUp)
                    {
                        Core.Instance.OnGameplayStart();
                    }
                }

                if (isButtonDown)
                {
                    Core.SwipeController.StartDrag(CalculateMousePos());
                }
                else if (isButton)
                {
                    Core.SwipeController.UpdateDrag(CalculateMousePos());
                }
                else if (isButtonUp)
                {
                    Core.SwipeController.EndDrag(CalculateMousePos());
                }
                // Waits a frame before reading again. On the release frame, GetMouseButtonUp is
                // true, so EndDrag is sent; the following frame has all three false and ends the
                // loop.
                yield return null;

                isButtonDown = Input.GetMouseButtonDown(0);
                isButton = Input.GetMouseButton(0);
                isButtonUp = Input.GetMouseButtonUp(0);
            }

            inputCoroutine = null;
        }

        private static Vector3 CalculateMousePos()
        {
            var mousePosition = GetInputPosition();
            // Uses the camera's distance along z as the depth, so with the camera at z -10 the
            // point lands 10 units ahead, on the z 0 plane.
            mousePosition.z = Mathf.Abs(Camera.main.transform.position.z);
            return Camera.main.ScreenToWorldPoint(mousePosition);
        }

        private static Vector3 GetInputPosition()
        {
            // The first touch, or the mouse where there are no touches, as in the editor.
            var touches = Input.touches;
            return touches.Length > 0 ? touches[0].position : Input.mousePosition;
        }

        public void Unlock()
        {
            isBlocked = false;
        }

        public void Lock()
        {
            isBlocked = true;
        }
    }
}
