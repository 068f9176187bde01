using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Shows the blurred picture of the game behind popups. Every Blur names the popup it is shown
    /// for and puts the blur right below that popup's canvas; the blur stays while any of them is
    /// open, so nested popups can blur and unblur in turn. Loaded once at start
    /// (InitBlurControllerCommand) and kept for the whole session.
    /// </summary>
    public class BlurController : SceneController<BlurController, BlurRoot>
    {
        public const float FadeDuration = 0.2f;

        private readonly List<Type> requesters = new List<Type>();
        private Tween fadeTween;

        /// <summary>
        /// The cameras whose picture is blurred at the moment.
        /// </summary>
        public BlurCamera CurrentBlurCamera { get; private set; }

        public override IEnumerator Init()
        {
            CurrentBlurCamera = BlurCamera.None;
            SetImageVisible(false);
            return base.Init();
        }

        public bool IsActive()
        {
            return requesters.Count > 0;
        }

        /// <summary>
        /// Blurs what the given cameras show, below the canvas of the requesting popup (where it is
        /// loaded), with the settings given or else the root's.
        /// </summary>
        public void Blur(BlurCamera blurCamera = BlurCamera.All, Type requester = null, BlurCameraSnapshotSettings settings = null)
        {
            requesters.Add(requester);
            CurrentBlurCamera = blurCamera;
            PlaceBelow(requester);

            var usedSettings = settings != null ? settings : SceneRoot.blurSettings;
            Color color = usedSettings != null ? usedSettings.TintColor : SceneRoot.FallbackOverlayColor;
            if (SceneRoot.BluredImage == null)
            {
                return;
            }

            SceneRoot.BluredImage.color = new Color(color.r, color.g, color.b, SceneRoot.BluredImage.gameObject.activeSelf ? SceneRoot.BluredImage.color.a : 0f);
            SetImageVisible(true);
            Fade(color.a);
        }

        /// <summary>
        /// Blurs and waits until the blurred picture is shown (the snapshot is taken at the end of
        /// the frame).
        /// </summary>
        public IEnumerator BlurAndAwait(BlurCamera blurCamera = BlurCamera.All, Type requester = null, BlurCameraSnapshotSettings settings = null)
        {
            Blur(blurCamera, requester, settings);
            yield return new WaitForEndOfFrame();
            if (fadeTween != null && fadeTween.IsActive())
            {
                yield return fadeTween.WaitForCompletion();
            }
        }

        /// <summary>
        /// Ends the latest Blur; the blur fades out once no Blur is left, and otherwise moves below
        /// the popup that is then the latest to have asked.
        /// </summary>
        public void Unblur()
        {
            if (requesters.Count == 0)
            {
                return;
            }

            requesters.RemoveAt(requesters.Count - 1);
            if (requesters.Count > 0)
            {
                PlaceBelow(requesters[requesters.Count - 1]);
                return;
            }

            CurrentBlurCamera = BlurCamera.None;
            if (SceneRoot.BluredImage != null)
            {
                Fade(0f).OnComplete(() => SetImageVisible(false));
            }
        }

        /// <summary>
        /// Ends every Blur at once, without a fade.
        /// </summary>
        public void UnblurInstantly()
        {
            requesters.Clear();
            CurrentBlurCamera = BlurCamera.None;
            fadeTween.SafeKill(false);
            SetImageVisible(false);
        }

        public void SetSortingOrder(int sortingOrder)
        {
            if (SceneRoot.Canvas != null)
            {
                SceneRoot.Canvas.sortingOrder = sortingOrder;
            }
        }

        public override void Dispose()
        {
            fadeTween.SafeKill(false);
            requesters.Clear();
            base.Dispose();
        }

        private void PlaceBelow(Type requester)
        {
            if (requester == null || SceneLoader == null || !SceneLoader.HasControllerLoaded(requester))
            {
                return;
            }

            var root = SceneLoader.GetLoadedController(requester).GetSceneRoot();
            if (root != null && root.Canvas != null)
            {
                SetSortingOrder(root.Canvas.sortingOrder - 1);
            }
        }

        private Tween Fade(float alpha)
        {
            fadeTween.SafeKill(false);
            fadeTween = SceneRoot.BluredImage.DOFade(alpha, FadeDuration);
            return fadeTween;
        }

        private void SetImageVisible(bool visible)
        {
            if (SceneRoot.BluredImage != null)
            {
                SceneRoot.BluredImage.gameObject.SetActive(visible);
            }
        }
    }
}
