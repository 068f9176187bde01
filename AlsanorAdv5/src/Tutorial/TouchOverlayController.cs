/*
 * Blocks the screen with an overlay and lets only pooled buttons placed over chosen targets take a
 * touch. The targets can be one RectTransform, a list of them, a rect, or world bounds projected
 * into the overlay canvas. Each InitAndAwaitTouch overload activates the overlay root and spawns
 * one button per target from the template. It then runs Init, which hides the skip button outside
 * CI, and polls the buttons until one reports a press. After a press it despawns every pooled view
 * and disposes the button models. Close returns any remaining views to the pool and hides the
 * overlay.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
    public class TouchOverlayController : SceneController<TouchOverlayController, TouchOverlayRoot>
    {
        /// <summary>
        /// Looked up by name when the controller is constructed; every button view is spawned from
        /// and returned to this pool.
        /// </summary>
        private readonly SpawnPool ButtonPool = PoolManager.Pools["TouchOverlay"];

        public override IEnumerator Init()
        {
            EnsureLayoutInitialised();

            if (AppEnvironment.GetCurrent() != AppEnvironment.CI)
            {
                // Map tutorial bypass button is only available CI
                SceneRoot.SkipButton.gameObject.SetActive(false);
            }

            return base.Init();
        }
        
        /// <summary>
        /// Single-target variant: it completes when the one button is pressed and returns nothing
        /// about it.
        /// </summary>
        public IEnumerator InitAndAwaitTouch(RectTransform target)
        {
            EnsureLayoutInitialised();

            var buttonViewModel = new TouchOverlayButton();
            var view = CreateButtonView(target);

            buttonViewModel.Init(view, target);

            var buttonList = new List<TouchOverlayButton> {buttonViewModel};

            return Init()
                .ContinueWith(() => WaitForTouch(buttonList))
                .OnComplete(pressedButton =>
                {
                    DisposeButtons(buttonList);
                });
        }

        /// <summary>
        /// Multi-target variant: the result is the RectTransform of the first pressed button in
        /// list order during the poll where a press is seen.
        /// </summary>
        public IEnumerator<RectTransform> InitAndAwaitTouch(List<RectTransform> targets)
        {
          EnsureLayoutInitialised();

          var buttonList = new List<TouchOverlayButton>();
          foreach (RectTransform target in targets)
          {
            var buttonViewModel = new TouchOverlayButton();
            var view = CreateButtonView(target);

            buttonViewModel.Init(view, target);
            buttonList.Add(buttonViewModel);
          }

          return Init()
            .ContinueWith(() => WaitForTouch(buttonList))
            .ContinueWith(
              pressedButton =>
              {
                RectTransform result = pressedButton.Target;
                DisposeButtons(buttonList);
                return result;
              }
            );
        }

        /// <summary>
        /// Also used by the Bounds overload. The rect's centre becomes the anchored position
        /// directly, and the button model gets a null target.
        /// </summary>
        public IEnumerator InitAndAwaitTouch(Rect rect)
        {
            var buttonViewModel = new TouchOverlayButton();
            var view = CreateButtonView(rect);

            buttonViewModel.Init(view, null);

            var buttonList = new List<TouchOverlayButton>() {buttonViewModel};

            return Init()
                .ContinueWith(() => WaitForTouch(buttonList))
                .OnComplete(pressedButton => {
                    DisposeButtons(buttonList);
                });
        }

        public IEnumerator InitAndAwaitTouch(Bounds bounds, Camera camera)
        {
            // World bounds are projected through the camera into the overlay canvas before the
            // button is built.
            var rect = bounds.ToRectInCanvas(camera, SceneRoot.Canvas);
            return InitAndAwaitTouch(rect);
        }

        private void EnsureLayoutInitialised()
        {
            // LayoutRoot is only initialized when the GameObject is activated. Avoids a hard to trace issue.
            SceneRoot.gameObject.SetActive(true);
        }

        /// <summary>
        /// Yields null on each step until a button reports IsPressed. It then despawns all pooled
        /// views, yields that button and ends.
        /// </summary>
        private IEnumerator<TouchOverlayButton> WaitForTouch(List<TouchOverlayButton> buttons)
        {
            TouchOverlayButton pressedButton = null;

            while (pressedButton == null)
            {
                foreach (var b in buttons)
                {
                    if (b.IsPressed)
                    {
                        ButtonPool.DespawnAll();
                        pressedButton = b;
                        break;
                    }
                }
                yield return pressedButton;
            }
        }

        private void DisposeButtons(List<TouchOverlayButton> buttons)
        {
            buttons.ForEach(button => button.SafeDispose());
        }

        public void Close()
        {
            // Any remaining buttons go back to the pool and the overlay is hidden; the next
            // InitAndAwaitTouch reactivates it.
            ButtonPool.DespawnAll();
            SceneRoot.gameObject.SetActive(false);
        }

        private Button CreateButtonView(RectTransform original)
        {
            // Measuring in the template parent's space lets the bounds centre serve directly as
            // the spawned button's anchored position.
            var bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(SceneRoot.ButtonTemplate.parent, original);

            var view = ButtonPool.Spawn(SceneRoot.ButtonTemplate);

            var button = view.GetComponent<Button>();
            var rectTransform = (RectTransform) view;
            rectTransform.anchoredPosition = bounds.center;
            // Buttons are never smaller than 200 units per side: a 120 by 300 target gives a 200
            // by 300 button.
            rectTransform.sizeDelta = Vector2.Max(bounds.size, Vector2.one * 200);
            // Z is zeroed so the spawned view sits on the canvas plane, whatever depth the pooled
            // instance had.
            rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, 0f);
            view.gameObject.SetActive(true);

            return button;
        }

        private Button CreateButtonView(Rect rect)
        {
            var view = ButtonPool.Spawn(SceneRoot.ButtonTemplate);

            var button = view.GetComponent<Button>();
            var rectTransform = (RectTransform) view;
            rectTransform.anchoredPosition = rect.center;
            rectTransform.sizeDelta = Vector2.Max(rect.size, Vector2.one * 200);
            rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, 0f);
            view.gameObject.SetActive(true);

            return button;
        }
    }

    public class TouchOverlayRoot : SceneRoot<TouchOverlayRoot, TouchOverlayController>
    {
        public RectTransform ButtonTemplate;
        public Button SkipButton;
    }
}
