/*
 * Drives a highlight mask that fades in and out and has a spot whose center and size are tweened.
 * Show and Hide run ShowAsync and HideAsync as coroutines held in showHideAnimation. While that
 * field is set, the Async methods return an empty enumerator, so a direct call made during a
 * running show or hide does nothing. The field clears itself when the tween sequence completes.
 * lastSpotlightSize keeps the last size passed to ShowAsync or Move, so the parameterless Show
 * reopens the spot at its current center and that size.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using static Alsanor.Adv5.Core.DOTweenExtensions;

namespace Alsanor.Adv5.Tutorial
{
    public class SpotlightController : SceneController<SpotlightController, SpotlightRoot>
    {
        private Vector2 lastSpotlightSize;
        private Future showHideAnimation;

        public void Show(bool openSpotAnimated = false)
        {
            // The field is cleared before ShowAsync is called because ShowAsync is not an
            // iterator: its body, guard included, runs at once, before Start hands back the new
            // handle.
            showHideAnimation.SafeDispose();
            showHideAnimation = null;
            showHideAnimation =
                Coroutines.Coroutines.Start(ShowAsync(SceneRoot.HighlightMask.Center, lastSpotlightSize,
                    openSpotAnimated));
        }

        public IEnumerator ShowAsync(Vector2 pos, Vector2 size, bool openSpotAnimated = false, bool updateSortingOrder = false)
        {
            if (showHideAnimation != null)
                return Coroutines.Coroutines.Empty();

            // With updateSortingOrder the canvas is placed one above SceneLoader.SortingOrder;
            // otherwise its order is kept.
            SceneRoot.Canvas.sortingOrder = !updateSortingOrder ? 
                SceneRoot.Canvas.sortingOrder : SceneLoader.SortingOrder + 1;
    
            SceneRoot.HighlightMask.Center = pos;
            lastSpotlightSize = size;

            var sequence = DOTween.Sequence()
                .Append(SceneRoot.HighlightMask.DOFade(SceneRoot.DefaultFullAlpha, SceneRoot.FadeDuration));
            
            // When animated, the spot starts at zero and grows only after the fade, since Append
            // runs in sequence. Otherwise a zero-duration tween joined at the start sets the size
            // at once, alongside the fade.
            if (openSpotAnimated)
            {
                SceneRoot.HighlightMask.Size = Vector2.zero;
                sequence
                    .Append(DOTween.To(
                        () => { return SceneRoot.HighlightMask.Size; },
                        x => { SceneRoot.HighlightMask.Size = x; },
                        size, SceneRoot.SizeDuration));
            }
            else
            {
                sequence
                    .Join(DOTween.To(
                        () => { return SceneRoot.HighlightMask.Size; },
                        x => { SceneRoot.HighlightMask.Size = x; },
                        size, 0F));
            }
            // Clearing the field on completion lets direct ShowAsync and HideAsync calls run
            // again.
            return sequence.OnComplete(() =>
                {
                    showHideAnimation = null;
                }).Await();
        }

        public void Hide(bool closeSpotAnimated = false)
        {
            showHideAnimation.SafeDispose();
            showHideAnimation = null;
            showHideAnimation = Coroutines.Coroutines.Start(HideAsync(closeSpotAnimated));
        }

        public IEnumerator HideAsync(bool closeSpotAnimated = false)
        {
            if (showHideAnimation != null)
                return Coroutines.Coroutines.Empty();

            var sequence = DOTween.Sequence();
            // Shrinking to zero comes before the fade; without it the spot keeps its size and only
            // fades out.
            if (closeSpotAnimated)
            {
                sequence.Append(
                    DOTween.To(
                        () => { return SceneRoot.HighlightMask.Size; },
                        x => { SceneRoot.HighlightMask.Size = x; },
                        Vector2.zero, SceneRoot.SizeDuration));
            }

            return sequence
                .Append(SceneRoot.HighlightMask.DOFade(0F, SceneRoot.FadeDuration))
                .OnComplete(() =>
                {
                    showHideAnimation = null;
                }).Await();
        }

        public IEnumerator Move(Vector2 screenPos, Vector2 size)
        {
            // Stored so a later parameterless Show reopens the spot at this size.
            lastSpotlightSize = size;

            // Center and size tween together, each with its own duration, and the returned
            // enumerator waits for the longer one. Move doesn't check showHideAnimation.
            return DOTween.Sequence()
                .Join(DOTween.To(
                    () => { return SceneRoot.HighlightMask.Center; },
                    x => { SceneRoot.HighlightMask.Center = x; },
                    screenPos, SceneRoot.MoveDuration))
                .Join(DOTween.To(
                    () => { return SceneRoot.HighlightMask.Size; },
                    x => { SceneRoot.HighlightMask.Size = x; },
                    size, SceneRoot.SizeDuration)).Await();
        }

        public IEnumerator SetSizeAsync(Vector2 size)
        {
            // This leaves lastSpotlightSize unchanged, so a later Show reopens the spot at the
            // earlier size.
            return DOTween.To(
                    () => { return SceneRoot.HighlightMask.Size; },
                    x => { SceneRoot.HighlightMask.Size = x; },
                    size, SceneRoot.SizeDuration).Await();
        }

        public Vector2 WorldToSpotlightPos(Vector3 worldPos, Camera camera)
        {
            // Viewport coordinates run from 0 to 1, so scaling by the canvas rect size gives
            // canvas units: viewport (0.5, 0.25) on a 1080 by 1920 rect gives (540, 480).
            var pos = camera.WorldToViewportPoint(worldPos);
            return new Vector2(pos.x * SceneRoot.CanvasRect.rect.size.x,
                pos.y * SceneRoot.CanvasRect.rect.size.y);
        }
    }
}
