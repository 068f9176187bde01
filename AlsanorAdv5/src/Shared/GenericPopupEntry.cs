/*
 * Shows a reusable popup with a title, a message, an optional character and up to two buttons.
 * Display stores the settings and prepares the buttons, character, texts and listeners. It then
 * chains scene init, an optional blur, the show and a wait that yields the chosen button. Close
 * and Confirm hide the popup and clean up the blur before they complete that wait.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using System.Collections;

namespace Alsanor.Adv5.Shared
{
    /// <summary>
    /// Bit flags let the settings enable several buttons at once, as in Confirm | Close = 3.
    /// </summary>
    [Flags]
    public enum GenericPopupButtons
    {
        None = 0,
        Confirm = 1 << 0,
        Close = 1 << 1
    }

    public class GenericPopupController : PopupSceneController<GenericPopupController, GenericPopupRoot>
    {
        [Inject] public BlurController BlurController { private get; set; }

        private GenericPopupSettings settings;

        private Dictionary<GenericPopupButtons, Button> buttons;
        private UICharacterController uiCharacterController;
        /// <summary>
        /// A new wait is created on every Display call, so an earlier caller's wait is never
        /// reused.
        /// </summary>
        private WaitForCompletion<GenericPopupButtons> waitForResult;

        public IEnumerator<GenericPopupButtons> Display(RectTransform origin, GenericPopupSettings popupSettings)
        {
            settings = popupSettings;
            waitForResult = new WaitForCompletion<GenericPopupButtons>();

            InitButtons();
            InitCharacter();
            SetText();
            AddListeners();

            return Init()
                .ContinueWith(TryInitBlur)
                .ContinueWith(()=> Display(origin))
                .ContinueWith(() => waitForResult.Await());
        }

        private void InitButtons()
        {
            buttons = new Dictionary<GenericPopupButtons, Button>
            {
                {GenericPopupButtons.Confirm, SceneRoot.ConfirmButton},
                {GenericPopupButtons.Close, SceneRoot.CloseButton}
            };

            // A button is shown only if its flag is set in EnabledButtons. With Confirm (1) alone,
            // 1 & 1 = 1 shows Confirm and 2 & 1 = 0 hides Close.
            foreach (var button in buttons.Keys)
            {
                if (button != GenericPopupButtons.Close)
                {
                    // Each button but Close takes its background from ButtonBackgrounds at the
                    // index of settings.Color, so that array must cover every color in use.
                    buttons[button].image.sprite = SceneRoot.ButtonBackgrounds[(int) settings.Color];
                }

                buttons[button].gameObject.SetActive((button & settings.EnabledButtons) == button);

                if (settings.ButtonHighlight)
                {
                    SpriteEffectFactory.AddButtonHighlight(buttons[button].gameObject);
                }
                else
                {
                    SpriteEffectFactory.RemoveButtonHighlight(buttons[button].gameObject);
                }
            }
        }

        private void Close()
        {
            HideAndAwait().ContinueWith(() =>
            {
                // The close and back paths report Close only when the Close button is enabled.
                // Otherwise they report Confirm, so a Confirm-only popup dismissed with back
                // returns Confirm.
                waitForResult.Complete(isCloseButtonActive ? GenericPopupButtons.Close : GenericPopupButtons.Confirm);
            }).StartAndCatch();
        }

        private void Confirm()
        {
            HideAndAwait().ContinueWith(() =>
            {
                waitForResult.Complete(GenericPopupButtons.Confirm);
            }).StartAndCatch();;
        }

        protected override void AddListeners()
        {
            isBackButtonActive = true;
            isCloseButtonActive = (settings.EnabledButtons & GenericPopupButtons.Close) == GenericPopupButtons.Close;
            SceneRoot.CloseButton.onClick.AddListener(Close);
            SceneRoot.ConfirmButton.onClick.AddListener(Confirm);
        }

        private IEnumerator TryInitBlur()
        {
            if (settings.Blur)
            {
                // The touch blocker is off while this popup blurs the screen and is turned back on
                // in TryCleanupBlur.
                SceneRoot.Touchblocker.SetActive(false);
                return BlurController.BlurAndAwait(BlurCamera.All, GetType());
            }

            return Coroutines.Coroutines.Empty();
        }

        private void TryCleanupBlur()
        {
            if (settings.Blur)
            {
                // The blur is first dropped instantly, then applied again for whichever popup is
                // now on top of the stack.
                if (settings.RestorePreviousBlur)
                {
                    BlurController.UnblurInstantly();

                    BlurController.Blur(BlurCamera.All, PopupLoader.GetTopControllerType());
                }
                else
                {
                    BlurController.Unblur();
                }

                SceneRoot.Touchblocker.SetActive(true);
            }
        }

        protected override IEnumerator HideAndAwait()
        {
            HideCharacter();
            // The character transitions out before the base hide runs, and the blur is cleaned up
            // only after the hide finishes.
            return base.HideAndAwait().ContinueWith(TryCleanupBlur);
        }

        protected override void OnCloseAction()
        {
            Close();
        }

        private void SetText()
        {
            SceneRoot.TitleText.text = settings.TitleText;
            SceneRoot.BodyText.text = settings.MessageText;
            SceneRoot.ButtonText.text = settings.ButtonText;
        }

        private void InitCharacter()
        {
            // With no character id, no character controller is created, so HideCharacter does
            // nothing.
            if (settings.CharacterId.IsNullOrEmpty())
            {
                SceneRoot.CharacterContainer.gameObject.SetActive(false);
                return;
            }

            SceneRoot.CharacterContainer.gameObject.SetActive(true);

            // One above the popup canvas's order, for example 11 for a canvas at 10.
            var characterSortingOrder = SceneRoot.MainCanvas.sortingOrder + 1;

            uiCharacterController = InjectionService.Inject(new UICharacterController());
            uiCharacterController.Init(
                SceneRoot.CharacterContainer,
                settings.CharacterId,
                settings.CharacterMood,
                1,
                85f,
                LayerConstants.UI,
                characterSortingOrder);
            uiCharacterController.TransitionIn(100f, FadeOutAnimationDuration);
        }

        private void HideCharacter()
        {
            if (uiCharacterController != null)
            {
                uiCharacterController.TransitionOut();
            }
        }

        public override void Dispose()
        {
            uiCharacterController.SafeDispose();
            base.Dispose();
        }
    }
}
