namespace Alsanor.Adv5.Core
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Alsanor.Adv5.Services;
    using Alsanor.Coroutines;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// The controller of a popup scene, opened through the PopupLoader. Display shows the root and
    /// fades it in (growing from the origin when one is given); HideAndAwait fades it out, hides
    /// it, takes it off the popup stack and, when the loader asked for it, has the loader dispose it
    /// (once no popup is open). The close
    /// buttons and the back button lead to OnCloseAction while they are active.
    /// </summary>
    public abstract class PopupSceneController<TSceneController, TSceneRoot> : SceneController<TSceneController, TSceneRoot>, IBackButtonHandler
        where TSceneController : PopupSceneController<TSceneController, TSceneRoot>
        where TSceneRoot : PopupSceneRoot<TSceneRoot, TSceneController>
    {
        protected const float FadeInAnimationDuration = 0.25f;
        protected const float FadeOutAnimationDuration = 0.2f;

        /// <summary>
        /// The scale the popup grows from when it is shown from an origin.
        /// </summary>
        private const float OriginScale = 0.5f;

        protected bool isBackButtonActive = true;
        protected bool isCloseButtonActive = true;

        private readonly List<Button> closeButtons = new List<Button>();
        private PointerListener closeBackground;

        /// <summary>
        /// Set by the PopupLoader: the scene is unloaded once the popup has been hidden and no popup
        /// is open.
        /// </summary>
        public bool DestroyOnHide { get; set; }

        /// <summary>
        /// Whether the popup has been shown.
        /// </summary>
        internal bool Displayed { get; private set; }

        /// <summary>
        /// Shows the popup (on top of the popup stack) and fades it in.
        /// </summary>
        protected virtual IEnumerator Display(RectTransform origin = null)
        {
            Popups.AddPopupEntry(typeof(TSceneRoot), this);
            Displayed = true;
            SceneRoot.gameObject.SetActive(true);
            return FadeIn(origin);
        }

        protected virtual void Hide()
        {
            Coroutines.Start(HideAndAwait());
        }

        /// <summary>
        /// Ends when the popup is hidden and off the stack (and disposed when DestroyOnHide).
        /// </summary>
        protected virtual IEnumerator HideAndAwait()
        {
            return Hide(true, null);
        }

        /// <summary>
        /// As HideAndAwait, then calls onHidden; resetPivot is handed to FadeOut.
        /// </summary>
        protected IEnumerator Hide(bool resetPivot, Action onHidden)
        {
            RemoveListeners();
            // Off the stack as the fade starts, so the next popup may open on what is below.
            Popups.RemovePopupEntry(this);
            return FadeOut(resetPivot, () =>
            {
                OnHidden();
                if (onHidden != null)
                {
                    onHidden();
                }
            });
        }

        protected virtual void OnCloseAction()
        {
            Hide();
        }

        public virtual void OnBackButton()
        {
            if (isBackButtonActive)
            {
                OnCloseAction();
            }
        }

        /// <summary>
        /// Turns the close buttons and the back button on or off.
        /// </summary>
        public virtual void SetCanClosePopup(bool canClose)
        {
            isBackButtonActive = canClose;
            isCloseButtonActive = canClose;
            foreach (var button in closeButtons)
            {
                button.interactable = canClose;
            }
        }

        /// <summary>
        /// Makes the button close the popup through OnCloseAction.
        /// </summary>
        protected void AddListeners(Button closeButton)
        {
            if (closeButton == null || closeButtons.Contains(closeButton))
            {
                return;
            }

            closeButtons.Add(closeButton);
            closeButton.onClick.AddListener(AttemptClosePopup);
        }

        /// <summary>
        /// As AddListeners(Button) for each button. (Not params: a call of AddListeners() must
        /// still reach the overridable AddListeners.)
        /// </summary>
        protected void AddListeners(Button[] buttons)
        {
            foreach (var closeButton in buttons)
            {
                AddListeners(closeButton);
            }
        }

        /// <summary>
        /// Makes a tap on the popup's blocking background close it, as a close button does.
        /// </summary>
        protected void AddListeners(PointerListener blockingBackground)
        {
            closeBackground = blockingBackground;
            closeBackground.onClick.AddListener(OnCloseBackground);
        }

        protected override void RemoveListeners()
        {
            if (closeBackground != null)
            {
                closeBackground.onClick.RemoveListener(OnCloseBackground);
                closeBackground = null;
            }

            foreach (var button in closeButtons)
            {
                if (button != null)
                {
                    button.onClick.RemoveListener(AttemptClosePopup);
                }
            }

            closeButtons.Clear();
            base.RemoveListeners();
        }

        /// <summary>
        /// Fades the root canvas group in; from an origin the popup panel also grows to full size
        /// while it moves from the origin to its place.
        /// </summary>
        protected virtual IEnumerator FadeIn(RectTransform origin)
        {
            var group = SceneRoot.RootCanvasGroup;
            var panel = SceneRoot.PopupPanel;
            var startScale = origin != null ? OriginScale : 1f;
            var place = panel != null ? panel.position : Vector3.zero;
            var start = origin != null ? origin.position : place;
            return Animate(FadeInAnimationDuration, t =>
            {
                if (group != null)
                {
                    group.alpha = t;
                }

                if (panel != null)
                {
                    panel.position = Vector3.Lerp(start, place, t);
                }

                SetScale(Mathf.Lerp(startScale, 1f, t));
            });
        }

        /// <summary>
        /// Fades the root canvas group out, then calls onComplete; resetPivot puts the popup panel back
        /// at full size for its next display.
        /// </summary>
        protected virtual IEnumerator FadeOut(bool resetPivot, Action onComplete)
        {
            var group = SceneRoot.RootCanvasGroup;
            return Animate(FadeOutAnimationDuration, t =>
                {
                    if (group != null)
                    {
                        group.alpha = 1f - t;
                    }
                })
                .ContinueWith(() =>
                {
                    if (resetPivot)
                    {
                        SetScale(1f);
                    }

                    if (onComplete != null)
                    {
                        onComplete();
                    }
                });
        }

        /// <summary>
        /// Closes the popup through OnCloseAction while its close buttons are active (a tap on a
        /// popup's background).
        /// </summary>
        protected void AttemptClosePopup()
        {
            if (isCloseButtonActive)
            {
                OnCloseAction();
            }
        }

        private void OnCloseBackground(PointerEventData eventData)
        {
            AttemptClosePopup();
        }

        private void OnHidden()
        {
            if (SceneRoot != null)
            {
                DeactivateScene();
            }

            Popups.RemovePopupEntry(this);
            if (DestroyOnHide)
            {
                Popups.DisposeWhenClosed(this);
            }
        }

        /// <summary>
        /// Hides the root without touching the popup stack.
        /// </summary>
        protected void DeactivateScene()
        {
            SceneRoot.gameObject.SetActive(false);
        }

        private void SetScale(float scale)
        {
            if (SceneRoot.PopupPanel != null)
            {
                SceneRoot.PopupPanel.localScale = new Vector3(scale, scale, 1f);
            }
        }

        /// <summary>
        /// Calls step with the progress from 0 to 1 once a frame for duration seconds.
        /// </summary>
        private static IEnumerator Animate(float duration, Action<float> step)
        {
            var elapsed = 0f;
            step(0f);
            while (elapsed < duration)
            {
                yield return null;
                elapsed += Time.deltaTime;
                step(Mathf.Clamp01(elapsed / duration));
            }
        }
    }
}
