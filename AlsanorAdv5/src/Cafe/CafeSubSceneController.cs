/*
 * Shared base for the cafe's sub-screens, supplying the ICafeSubScene operations that
 * CafeController calls. These are a fade-in Display for the first screen, horizontal slide
 * transitions for tab switches, deactivation and camera assignment. Subclasses react through the
 * virtual hooks OnActivate, OnDeactivate and OnTransitionProgress, and the close action is left
 * empty.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cafe
{
    public abstract class CafeSubSceneController<TSceneController, TSceneRoot> : PopupSceneController<TSceneController, TSceneRoot>, ICafeSubScene
        where TSceneController : CafeSubSceneController<TSceneController, TSceneRoot> where TSceneRoot : PopupSceneRoot<TSceneRoot, TSceneController>
    {
        protected CafeSubSceneController()
        {
        }

        public IEnumerator Display()
        {
            // Position and alpha are reset first so that a screen left off-center by an earlier
            // slide fades in at the center, starting from transparent.
            SceneRoot.PopupPanel.anchoredPosition = Vector2.zero;
            SceneRoot.RootCanvasGroup.alpha = 0;
            SceneRoot.gameObject.SetActive(true);
            OnActivate();
            return SceneRoot.RootCanvasGroup.DOFade(1, CafeConstants.SubScreenTransitionTime).Await();
        }

        public void Deactivate()
        {
            SceneRoot.PopupPanel.DOKill(false);
            OnDeactivate();
            DeactivateScene();
        }

        public void TransitionIn(int direction)    
        {
            // DOKill(false) stops running tweens without completing them, so the Deactivate
            // attached to an unfinished slide-out never fires and the slides do not fight each
            // other.
            SceneRoot.PopupPanel.DOKill(false);
            SceneRoot.gameObject.SetActive(true);
            SceneRoot.RootCanvasGroup.alpha = 1;
            SceneRoot.PopupPanel.anchoredPosition = new Vector2(Screen.width * direction, 0);
            var t = SceneRoot.PopupPanel.DOAnchorPosX(0, CafeConstants.SubScreenTransitionTime);
            t.OnUpdate(() => OnTransitionProgress(t.ElapsedPercentage()));
            
            OnActivate();
        }
        
        public void TransitionOut(int direction)
        {
            SceneRoot.PopupPanel.DOKill(false);
            SceneRoot.gameObject.SetActive(true);
            
            var t = SceneRoot.PopupPanel.DOAnchorPosX(Screen.width * direction * -1, CafeConstants.SubScreenTransitionTime)
                .OnComplete(Deactivate);
            
            // Progress is reported reversed, running from 1 down to 0, so a subclass sees the same
            // value scale as on a slide-in.
            t.OnUpdate(() => OnTransitionProgress(1f - t.ElapsedPercentage()));
        }

        public void AssignCamera(Camera sceneRootCafeCamera)
        {
            SceneRoot.Canvas.worldCamera = sceneRootCafeCamera;
            // Puts the canvas plane halfway to the far clip plane; for example, a far clip of 1000
            // gives a plane distance of 500.
            SceneRoot.Canvas.planeDistance = sceneRootCafeCamera.farClipPlane/2;
        }

        protected virtual void OnTransitionProgress(float progress)
        {
        }

        protected override void OnCloseAction()
        {
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate()
        {
        }
    }
}
