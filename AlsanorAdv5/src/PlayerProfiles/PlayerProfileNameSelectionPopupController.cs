/*
 * Runs a name-entry popup and hands the chosen name back to the caller as an awaitable result.
 * Show stores the cost and the current name, builds a profanity filter and a character filter from
 * the root's text assets, and resets the UI. It then chains the popup display, the HUD, focus, the
 * listeners and the wait. Every edit strips unsupported characters and checks for banned words,
 * which enables or disables the buy button. Confirm checks the name again and runs the purchase
 * command; a paid rename stores the name in result and closes, which completes the shared wait.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.OutOfCurrency;
using Alsanor.Coroutines;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using TMPro;

namespace Alsanor.Adv5.PlayerProfiles
{
    public class PlayerProfileNameSelectionPopupController :
        PopupSceneController<PlayerProfileNameSelectionPopupController, PlayerProfileNameSelectionPopupRoot>
    {
        private CostConfig cost;
        private string result;
        private string originalName;
        private ProfanityFilter profanityFilter;
        private UnsupportedCharacterFilter unsupportedCharacterFilter;
        /// <summary>
        /// Reused across shows: Show resets it and OnCloseAction completes it, which ends the
        /// enumerator that Show returns.
        /// </summary>
        private WaitForCompletion<OptionalResult<string>> waitForInput;
        /// <summary>
        /// Holds the current panel move so that a new move or Dispose can stop it first.
        /// </summary>
        private Sequence positionAdjustmentSequence;

        [Inject]
        public HudController HudController { private get; set; }

        public IEnumerator<OptionalResult<string>> Show(RectTransform origin, CostConfig cost, string originalName)
        {
            this.cost = cost;
            // Cleared so that a cancel after an earlier successful rename does not hand back the
            // old name.
            result = null;
            this.originalName = originalName;
            // Both filters are rebuilt on each Show from the root's text assets.
            profanityFilter = new ProfanityFilter(SceneRoot.BannedWords.text);
            unsupportedCharacterFilter = new UnsupportedCharacterFilter(SceneRoot.SupportedCharacters.text);

            // Restores the valid-name state in case the previous show ended with a banned name on
            // screen.
            ShowNameOk();
            SetupInputField();
            LocalizeTexts();
            ResetInputWaitForCompletion();

            // Listeners are attached only after focusing, so FocusInputField calls
            // InputFieldSelected itself to move the panel and hide the HUD. Clearing the field in
            // SetupInputField also runs before this method attaches its value listener.
            return Display(origin)
                .ContinueWith(() => HudController.Display(HudGroupType.OutOfDiamonds))
                .ContinueWith(() => FocusInputField())
                .ContinueWith(() => AddListeners())
                .ContinueWith(() => waitForInput.Await());
        }

        public override void Dispose()
        {
            positionAdjustmentSequence.SafeKill(true);
            base.Dispose();
        }

        protected override void AddListeners()
        {
            // The cancel button goes through the base helper, while the buy button is wired to
            // Confirm directly.
            AddListeners(SceneRoot.CancelNameChangeButton);
            SceneRoot.BuyNameChangeButton.onClick.AddListener(Confirm);
            SceneRoot.NameInputField.onValueChanged.AddListener(InputValueChanged);
            SceneRoot.NameInputField.onSelect.AddListener(InputFieldSelected);
            SceneRoot.NameInputField.onDeselect.AddListener(InputFieldDeselected);
        }

        private void InputValueChanged(string value)
        {
            // Writing the filtered text back removes unsupported characters as they are typed.
            // With supported text "abc", typing "ab1" leaves "ab".
            var removedUnsupportedChars = RemoveUnsupportedCharacters(value);
            SceneRoot.NameInputField.text = removedUnsupportedChars;

            // Only banned words disable the buy button here; empty names and the unchanged name
            // are turned away later in Confirm, with no message.
            if (profanityFilter.IsBannedWord(removedUnsupportedChars))
            {
                ShowNameBanned();
            }
            else
            {
                ShowNameOk();
            }
        }

        private void InputFieldSelected(string arg)
        {
            HideHudAndTweenInputToTop();
        }

        private void InputFieldDeselected(string arg)
        {
            // Spaces are kept while typing and trimmed only when focus leaves. The assignment can
            // run InputValueChanged again.
            SceneRoot.NameInputField.text = SceneRoot.NameInputField.text.Trim();
            ShowHudAndTweenInputToCenter();
        }

        private void HideHudAndTweenInputToTop()
        {
            // Killing the previous sequence first keeps two 0.75 second moves from driving the
            // panel's anchored position at the same time.
            positionAdjustmentSequence.SafeKill(true);

            positionAdjustmentSequence = DOTween.Sequence().Append(
                SceneRoot.PopupPanel.DOAnchorPos(
                    SceneRoot.KeyboardOnTopOffset, 0.75f, false
                ));
            // The HUD stays hidden while the field has focus and is shown again on deselect.
            HudController.Hide(false);
        }

        private void ShowHudAndTweenInputToCenter()
        {
            positionAdjustmentSequence.SafeKill(true);

            positionAdjustmentSequence = DOTween.Sequence().Append(
                SceneRoot.PopupPanel.DOAnchorPos(
                    SceneRoot.KeyboardCenteredOffset, 0.75f, false
                ));

            HudController.Display(HudGroupType.OutOfDiamonds);
        }

        private string RemoveUnsupportedCharacters(string value)
        {
            return unsupportedCharacterFilter.Filter(value);
        }

        private void SetupInputField()
        {
            SceneRoot.NameInputField.text = string.Empty;
        }

        private void FocusInputField()
        {
            SceneRoot.NameInputField.Select();
            SceneRoot.NameInputField.ActivateInputField();
            InputFieldSelected(SceneRoot.NameInputField.text);
        }

        private void LocalizeTexts()
        {
            var freeText = LocalisationService.GetText("profile.naming.free_button");
            // With Amount 50 the text is the currency icon followed by 50. With Amount 0, the
            // localized free label replaces the number.
            SceneRoot.NameChangePriceText.text = $"{cost.CurrencyType.ToTextMeshProIcon().ToFormattedString(string.Empty)} {(cost.Amount != 0 ? cost.Amount.ToString() : freeText)}";
            SceneRoot.TitleText.text = LocalisationService.GetText("profile.naming.title");
            SceneRoot.BodyText.text = LocalisationService.GetText("profile.naming.desc");
            SceneRoot.NameInvalidText.text = LocalisationService.GetText("profile.naming.reject");
        }

        private void Confirm()
        {
            var name = SceneRoot.NameInputField.text;

            // Rejects null or empty names, banned words and a name equal to originalName. In those
            // cases nothing visible happens.
            if (IsNameValid(name))
            {
                PayForNameChangeOrShowOutOfCurrency(name);
            }
        }

        protected override void OnCloseAction()
        {
            // Hides before completing, so the caller resumes with the popup already hiding. result
            // is still null unless a purchase set it.
            Hide();
            waitForInput.Complete(OptionalResult.Create(result));
        }

        private bool IsNameValid(string name)
        {
            return !string.IsNullOrEmpty(name) &&
                   !profanityFilter.IsBannedWord(name) &&
                   originalName != name;
        }

        private void ShowNameBanned()
        {
            SceneRoot.BodyText.gameObject.SetActive(false);
            SceneRoot.NameInvalidText.gameObject.SetActive(true);
            SceneRoot.BuyNameChangeButton.interactable = false;
        }

        private void ShowNameOk()
        {
            SceneRoot.BodyText.gameObject.SetActive(true);
            SceneRoot.NameInvalidText.gameObject.SetActive(false);
            SceneRoot.BuyNameChangeButton.interactable = true;
        }

        private void ResetInputWaitForCompletion()
        {
            // Created once and then reset, so each Show awaits a fresh completion on the same
            // instance.
            if (waitForInput == null)
            {
                waitForInput = new WaitForCompletion<OptionalResult<string>>();
            }
            else
            {
                waitForInput.Reset();
            }
        }

        private void PayForNameChangeOrShowOutOfCurrency(string newName)
        {
            var command = InjectionService.Inject(new TryBuyJuneNameChangeCommand(cost, newName));
            // Execute returns the shortfall. Any positive amount opens the out-of-currency popup,
            // and this popup stays open without a result.
            var missingCurrency = command.Execute();

            if (missingCurrency.Amount > 0)
            {
                ShowOutOfCurrencyPopup(missingCurrency);
            }
            else
            {
                // result is set before OnCloseAction so the completion carries the new name.
                // Tracking runs after closing.
                result = newName;
                OnCloseAction();
                TrackNameChange(newName);
                TrackPurchase();
            }
        }

        private void TrackNameChange(string newName)
        {
            var payload = new Dictionary<string, object>();
            payload.SafeAdd("user_action", "rename");
            payload.SafeAdd("subtype1", newName);
            TrackingService.Track("player_profile", payload);
        }

        private void TrackPurchase()
        {
            var trackingParams = new Dictionary<string, object>();
            trackingParams.SafeAdd("source", "player_profile");
            trackingParams.SafeAdd("itemid", "profile_rename");
            // The currency enum name is lowercased; a free rename is still tracked, with qty 0.
            trackingParams.SafeAdd("currency", cost.CurrencyType.ToString().ToLower());
            trackingParams.SafeAdd("qty", cost.Amount);
            TrackingService.Track("purchase", trackingParams);
        }

        private void ShowOutOfCurrencyPopup(CostConfig missingCurrency)
        {
            var cmd = InjectionService.Inject(new OpenOutOfCurrencyPopupCommand(missingCurrency, null, OutOfCurrencyFunnelSource.JuneNameChange));
            cmd.Execute();
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();

            SceneRoot.BuyNameChangeButton.onClick.RemoveListener(Confirm);
            // RemoveAllListeners clears every runtime listener on these three events, not only the
            // ones AddListeners added.
            SceneRoot.NameInputField.onValueChanged.RemoveAllListeners();
            SceneRoot.NameInputField.onSelect.RemoveAllListeners();
            SceneRoot.NameInputField.onDeselect.RemoveAllListeners();
        }
    }
}
