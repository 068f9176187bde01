/*
 * Extends the base gesture controller so that, after a pinch, the scene camera keeps panning with
 * one remaining finger and zooms out once every touch has lifted; the end of a scroll also zooms
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Adventure
{
    public class AdventureSceneGestureController : SceneGestureController
    {
        private Future pinchTimeoutCoroutine;
        private Dictionary<int, Vector2> lastTouchPositions;

        public void OnEndScroll(PointerEventData eventData)
        {
            ZoomOut();
        }

        public override void OnPinch(PinchEventData eventData)
        {
            base.OnPinch(eventData);
            pinchTimeoutCoroutine.SafeDispose();
            // Disposing the running loop first means only one loop polls touches, however many
            // pinch events arrive.
            pinchTimeoutCoroutine = OnEndPinchCoroutine().StartAndCatch();
        }

        private IEnumerator OnEndPinchCoroutine()
        {
            while (Input.touchCount > 0)
            {
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);

                    Vector2 lastPos;
                    if (lastTouchPositions.TryGetValue(touch.fingerId, out lastPos))
                    {
                        // The offset is old minus new position, so a finger moving from (100,200)
                        // to (120,200) gives (-20,0).
                        sceneCamera.TranslateInScreenSpace(lastPos - touch.position);
                        ClampCameraToScreenBounds();
                    }
                }

                // Positions are keyed by finger id, so a finger that is new this frame has no
                // entry and causes no pan until the next frame.
                lastTouchPositions = Input.touches.ToDictionary(t => t.fingerId, t => t.position);

                yield return null;
            }

            OnEndPinch();
            pinchTimeoutCoroutine = null;
        }

        public void OnEndPinch()
        {
            ZoomOut();
        }
    }
}
