using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.FacebookConnect
{
    /// <summary>
    /// Lets the player choose which of two saved progresses to keep when the Facebook account
    /// already belongs to another user: the one on this device (local) or the one linked to
    /// Facebook (remote), each card with its player's level, stars and last play (from the
    /// players' public profiles). Choosing a card opens the confirmation screen with that card; confirming
    /// yields the chosen user's id, going back returns to the choice. The popup stays open (with
    /// its spinner) until the caller closes it once the merge has run.
    /// </summary>
    public class GameStateMergePopupController : PopupSceneController<GameStateMergePopupController, GameStateMergePopupRoot>
    {
        [Inject]
        public ProfileStateService ProfileStateService { private get; set; }

        private string localUserId;
        private string remoteUserId;
        private string chosenUserId;
        private WaitForCompletion<string> waitForChoice;

        public IEnumerator<string> Init(string localUserId, string remoteUserId)
        {
            this.localUserId = localUserId;
            this.remoteUserId = remoteUserId;
            waitForChoice = new WaitForCompletion<string>();
            // Only the explicit choice ends the popup: neither back nor a close button skips it.
            SetCanClosePopup(false);
            InitTexts();
            ShowStates().StartAndCatch(GameObjectCancelation.CreateCancelationToken(SceneRoot));
            AddListeners();
            ShowChoice();
            return base.Display(null)
                .ContinueWith(() => waitForChoice.Await())
                .ContinueWith(userId =>
                {
                    SceneRoot.Spinner.SetActive(true);
                    return userId;
                });
        }

        public void Close()
        {
            Hide();
        }

        private void InitTexts()
        {
            SceneRoot.TitleText.text = LocalisationService.GetText("popup.fb_merge.title");
            SceneRoot.BodyText.text = LocalisationService.GetText("popup.fb_merge.body");
            InitCard(SceneRoot.LocalCard, "popup.fb_merge.local_title");
            InitCard(SceneRoot.RemoteCard, "popup.fb_merge.remote_title");
            var confirmation = SceneRoot.ConfirmationScreen;
            confirmation.TitleText.text = LocalisationService.GetText("popup.fb_merge.confirm_title");
            confirmation.ConfirmButtonText.text = LocalisationService.GetText("popup.fb_merge.confirm");
            confirmation.BackButtonText.text = LocalisationService.GetText("popup.fb_merge.back");
        }

        private void InitCard(GameStateMergeCard card, string titleKey)
        {
            card.TitleText.text = LocalisationService.GetText(titleKey);
            card.ChooseButtonText.text = LocalisationService.GetText("popup.fb_merge.choose");
            card.Spinner.gameObject.SetActive(false);
        }

        private IEnumerator ShowStates()
        {
            SceneRoot.LocalCard.Spinner.gameObject.SetActive(true);
            SceneRoot.RemoteCard.Spinner.gameObject.SetActive(true);
            return ProfileStateService.LoadProfiles(null, new[] { localUserId, remoteUserId })
                .ContinueWith(profiles =>
                {
                    ShowState(SceneRoot.LocalCard, profiles.FirstOrDefault(profile => profile.SbsUserId == localUserId));
                    ShowState(SceneRoot.RemoteCard, profiles.FirstOrDefault(profile => profile.SbsUserId == remoteUserId));
                });
        }

        /// <summary>
        /// A player without a profile leaves the card's summary blank.
        /// </summary>
        private void ShowState(GameStateMergeCard card, ProfileStatesResponse.Profile profile)
        {
            card.Spinner.gameObject.SetActive(false);
            if (profile == null)
            {
                return;
            }

            var state = profile.ProfileState;
            card.JuneLevelText.text = state.JuneLevel.ToString();
            card.StarsText.text = state.Stars.ToString();
            card.LastPlayedText.text = LocalisationService.GetText("popup.fb_merge.last_played", "date",
                state.LastModified.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
        }

        protected override void AddListeners()
        {
            SceneRoot.LocalCard.ChooseButton.onClick.AddListener(() => ShowConfirmation(localUserId, SceneRoot.LocalCard));
            SceneRoot.RemoteCard.ChooseButton.onClick.AddListener(() => ShowConfirmation(remoteUserId, SceneRoot.RemoteCard));
            SceneRoot.ConfirmationScreen.ConfirmButton.onClick.AddListener(Confirm);
            SceneRoot.ConfirmationScreen.BackButton.onClick.AddListener(ShowChoice);
        }

        protected override void RemoveListeners()
        {
            SceneRoot.LocalCard.ChooseButton.onClick.RemoveAllListeners();
            SceneRoot.RemoteCard.ChooseButton.onClick.RemoveAllListeners();
            SceneRoot.ConfirmationScreen.ConfirmButton.onClick.RemoveAllListeners();
            SceneRoot.ConfirmationScreen.BackButton.onClick.RemoveAllListeners();
            base.RemoveListeners();
        }

        private void ShowChoice()
        {
            chosenUserId = null;
            SceneRoot.Spinner.SetActive(false);
            SceneRoot.ConfirmationScreen.gameObject.SetActive(false);
            SceneRoot.LocalCard.gameObject.SetActive(true);
            SceneRoot.RemoteCard.gameObject.SetActive(true);
            SceneRoot.ChoiceTextGroup.alpha = 1f;
        }

        /// <summary>
        /// Only the chosen card stays in sight; the body warns that the other progress is lost.
        /// </summary>
        private void ShowConfirmation(string userId, GameStateMergeCard card)
        {
            chosenUserId = userId;
            var other = card == SceneRoot.LocalCard ? SceneRoot.RemoteCard : SceneRoot.LocalCard;
            other.gameObject.SetActive(false);
            SceneRoot.ChoiceTextGroup.alpha = 0f;
            SceneRoot.ConfirmationScreen.BodyText.text = LocalisationService.GetText(userId == localUserId
                ? "popup.fb_merge.confirm_local"
                : "popup.fb_merge.confirm_remote");
            SceneRoot.ConfirmationScreen.gameObject.SetActive(true);
        }

        private void Confirm()
        {
            if (chosenUserId == null || waitForChoice.IsComplete)
            {
                return;
            }

            waitForChoice.Complete(chosenUserId);
        }
    }
}
