/*
 * Shows a popup with an animated character, title, body text and a coloured confirm button, and
 * hands back the button that ended it. Display stores the settings, configures buttons, character
 * and texts, adds listeners, then chains the base open sequence with a wait on a completion
 * object. Confirm, Close or a close action hides the popup and character and then completes that
 * wait, so the caller's enumerator ends with the chosen button. The settings and completion object
 * are replaced on each Display call.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Shared
{
    public class GenericCharacterPopupController : PopupSceneController<GenericCharacterPopupController, GenericCharacterPopupRoot>
    {
        // ----------------- properties -----------------

        // Components
        protected UICharacterController uiCharacterController;

        private GenericCharacterPopupSettings settings;

        // Collections
        private Dictionary<GenericCharacterPopupSettings.Buttons, Button> buttons;

        // Resources
        private WaitForCompletion<GenericCharacterPopupSettings.Buttons> waitForResult;

        // ----------------- publics -----------------

        public IEnumerator<GenericCharacterPopupSettings.Buttons> Display(RectTransform origin, GenericCharacterPopupSettings settings)
        {
            // Stored first because every set-up step below reads it.
            this.settings = settings;

            // Created before the listeners are added, because Close and Confirm complete whichever
            // instance this field holds when their hide finishes.
            waitForResult = new WaitForCompletion<GenericCharacterPopupSettings.Buttons>();
            InitButtons();
            InitCharacter();
            SetText();
            AddListeners();

            // Opens through the base sequence, then waits; the enumerator's result is the value
            // later passed to Complete.
            return Init().ContinueWith(() => Display(origin))
                         .ContinueWith(() => waitForResult.Await());
        }


        // ----------------- privates -----------------
        private void InitButtons()
        {
            buttons = new Dictionary<GenericCharacterPopupSettings.Buttons, Button>
            {
                { GenericCharacterPopupSettings.Buttons.Confirm, SceneRoot.ConfirmButton },
                { GenericCharacterPopupSettings.Buttons.Close, SceneRoot.CloseButton }
            };

            // Each button is shown only if its whole flag is set in EnabledButtons; with
            // EnabledButtons = Confirm (1), Close gives 2 & 1 = 0, so Close is hidden.
            foreach (var button in buttons.Keys)
            {
                // Set up Buttons Background
                if (button != GenericCharacterPopupSettings.Buttons.Close) {
                    // The ButtonColor value indexes the sprite array: Green 0, Blue 1, Red 2; the
                    // Close button keeps its own background.
                    buttons[button].image.sprite = SceneRoot.ButtonBackgrounds[(int)settings.Color];
                }

                // Set up Buttons active state
                buttons[button].gameObject.SetActive((button & (settings.EnabledButtons)) == button);

                // Set up effects for buttons
                if(settings.ButtonHighlight) {
                    SpriteEffectFactory.AddButtonHighlight(buttons[button].gameObject);
                }
                else {
                    SpriteEffectFactory.RemoveButtonHighlight(buttons[button].gameObject);
                }
            }
        }

        private void Close()
        {
            HideAndAwait().ContinueWith(() => {
                // With no Close button shown, any close, such as one from OnCloseAction, reports
                // Confirm, so such popups only ever return Confirm.
                waitForResult.Complete(!isCloseButtonActive ? GenericCharacterPopupSettings.Buttons.Confirm : GenericCharacterPopupSettings.Buttons.Close);
            }).StartAndCatch();
        }

        private void Confirm()
        {
            HideAndAwait().ContinueWith(() => {
                waitForResult.Complete(GenericCharacterPopupSettings.Buttons.Confirm);
            }).StartAndCatch();
        }

        // Popup Controller Overrides
        protected override void AddListeners()
        {
            // functionality flags
            isBackButtonActive = true;
            // Read by Close to choose which result to report.
            isCloseButtonActive = (settings.EnabledButtons & GenericCharacterPopupSettings.Buttons.Close) == GenericCharacterPopupSettings.Buttons.Close;

            // Add event Listeners
            SceneRoot.CloseButton.onClick.AddListener(Close);
            SceneRoot.ConfirmButton.onClick.AddListener(Confirm);
        }

        protected override System.Collections.IEnumerator HideAndAwait()
        {
            // Starts the character's transition out before the base hide runs.
            HideCharacter();
            return base.HideAndAwait();
        }

        protected override void OnCloseAction()
        {
            Close();
        }

        // ----------------- others -----------------
        private void SetText()
        {
            SceneRoot.TitleText.text = settings.TitleText;
            SceneRoot.BodyText.text = settings.MessageText;
            SceneRoot.ButtonText.text = settings.ButtonText;
        }

        private void InitCharacter()
        {
            // One above the popup canvas so the character is drawn on top of it.
            var charSortinOrder = SceneRoot.MainCanvas.sortingOrder + 1;
            uiCharacterController = InjectionService.Inject(new UICharacterController());
            uiCharacterController.Init(SceneRoot.CharacterContainer, settings.CharacterId, settings.CharacterMood, 1, 85, LayerConstants.UI, charSortinOrder);
            uiCharacterController.TransitionIn(100f, FadeOutAnimationDuration, string.Empty);
        }

        private void HideCharacter()
        {
            uiCharacterController.TransitionOut();
        }

        public override void Dispose()
        {
            // Releases the character created in InitCharacter before the base disposal.
            uiCharacterController.Dispose();
            base.Dispose();
        }
    }

}
