/*
 * Drives the mailbox overlay: the inbox counter, the empty-inbox text, the close, claim and reject
 * buttons, and an animator that moves between the list and letter layouts. DisplayLetterView first
 * configures the buttons generically from the message, then lets a per-type step adjust their
 * visibility. Button clicks go through callbacks stored for the current letter; confirm passes the
 * claim button's screen position to the message's confirm coroutine. Tab changes and close
 * requests are sent as injected commands.
 */
using System;
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxUIController : SceneController<MailboxUIController, MailboxUIRoot>
    {
        private Action confirmButtonCallback;
        private Action rejectButtonCallback;
        /// <summary>
        /// The animator trigger names are hashed once and reused for every SetTrigger call.
        /// </summary>
        private readonly int SelectionViewTrigger = Animator.StringToHash("SelectionView");
        private readonly int LetterViewTrigger = Animator.StringToHash("LetterView");
        /// <summary>
        /// Holds the running confirm coroutine so that Dispose can stop it.
        /// </summary>
        private Future<object> confirmButtonFuture;

        [Inject]
        public MailboxStateService MailboxStateService { private get; set; }

        public override IEnumerator Init()
        {
            // The toggles are reset and the scene is activated before Refresh reads
            // InboxToggle.isOn for the background text.
            InitInitialState();
            SetLocalisation();
            Refresh();
            AddListeners();
            return Coroutines.Coroutines.Empty();
        }

        public override void Dispose()
        {
            confirmButtonFuture.SafeDispose();
            base.Dispose();
        }

        public void Refresh()
        {
            RefreshBackgroundText();
            SetInputActive(true);

            var messageCount = MailboxStateService.GetInboxMessages().Count;
            SceneRoot.InboxCounterText.text = messageCount.ToString();
            // The unread counter badge is hidden when the inbox is empty.
            SceneRoot.InboxCounter.SetActive(messageCount != 0);
        }

        public void DisplayListView()
        {
            Refresh();
            SceneRoot.CloseButton.gameObject.SetActive(true);
            // All triggers are reset first, so a stale LetterView trigger cannot fire after the
            // list view is requested.
            SceneRoot.UIAnimator.ResetAllTriggers();
            SceneRoot.UIAnimator.SetTrigger(SelectionViewTrigger);
        }

        public void DisplayLetterView(MailboxMessage message)
        {
            Refresh();
            SceneRoot.CloseButton.gameObject.SetActive(true);
            // The generic button setup runs first, and the per-type step below then overrides it.
            // For example, a read story letter hides the claim button that SetupConfirmButton has
            // just shown.
            SetupConfirmButton(message);
            SetupRejectButton(message);
            SetupButtonCallbacks(message);

            // A message of any other type keeps the close button visible, as set above.
            switch (message)
            {
                case MailboxStoryMessage storyMessage:
                    SetupStoryLetter(storyMessage);
                    break;
                case MailboxAdminMessage _:
                    SetupAdminLetter();
                    break;
                case MailboxCampaignMessage _:
                    SetupCampaignLetter();
                    break;
                case MailboxNotificationMessage _:
                    SetupNotificationLetter(message);
                    break;
            }

            // Full opacity is restored in case FadeOutButtonCanvas dimmed the buttons on an
            // earlier letter.
            SceneRoot.ButtonCanvasGroup.alpha = 1f;
            SceneRoot.UIAnimator.ResetAllTriggers();
            SceneRoot.UIAnimator.SetTrigger(LetterViewTrigger);
        }

        public void Close()
        {
            SceneRoot.gameObject.SetActive(false);
            RemoveListeners();
        }

        public void SetVisible(bool isVisible)
        {
            SceneRoot.UICanvasGroup.alpha = isVisible ? 1f : 0f;
        }

        public bool IsCloseButtonVisible()
        {
            return SceneRoot.CloseButton.gameObject.activeSelf;
        }

        public void FadeOutButtonCanvas()
        {
            // The DOTween fades run over 0.5 seconds; fading the text back in waits 0.2 seconds
            // first.
            SceneRoot.ButtonCanvasGroup.DOFade(0f, 0.5f);
        }

        public void FadeOutTextCanvas()
        {
            SceneRoot.BackgroundTextCanvasGroup.DOFade(0f, 0.5f);
        }

        public void FadeInTextCanvas()
        {
            SceneRoot.BackgroundTextCanvasGroup.DOFade(1f, 0.5f).SetDelay(0.2f);
        }

        protected override void RemoveListeners()
        {
            SceneRoot.MemoryboxToggle.onValueChanged.RemoveAllListeners();
            base.RemoveListeners();
        }

        private void InitInitialState()
        {
            SceneRoot.InboxToggle.isOn = true;
            SceneRoot.MemoryboxToggle.isOn = false;
            SceneRoot.UIAnimator.ResetAllTriggers();
            // The root object is reactivated here because Close deactivates it.
            SceneRoot.gameObject.SetActive(true);
        }

        private void SetupConfirmButton(MailboxMessage message)
        {
            SceneRoot.ButtonCanvasGroup.alpha = 1f;
            SceneRoot.ClaimButton.gameObject.SetActive(true);
            SceneRoot.ClaimRewardText.text = message.ConfirmButtonText;
            // The button is made interactable again because OnConfirmButton disables it on press.
            SceneRoot.ClaimButton.interactable = true;
        }

        private void SetupButtonCallbacks(MailboxMessage message)
        {
            confirmButtonCallback = () => { OnConfirmButtonCallback(message); };
            // Reject runs the message's own dismiss callback. Confirm is wrapped so it can add the
            // button's screen position.
            rejectButtonCallback = message.OnDismissCallback;
        }

        private void SetupRejectButton(MailboxMessage message)
        {
            var externalLink = string.Empty;
            if (message is MailboxCampaignMessage campaignMessage) externalLink = campaignMessage.ExternalLink;
            // The reject button appears only for campaign messages with a non-empty external link,
            // but its text is set for every message.
            SceneRoot.RejectButton.gameObject.SetActive(message is MailboxCampaignMessage &&
                                                        !externalLink.IsNullOrEmpty());
            SceneRoot.RejectText.text = message.GetOptionalButtonText();
        }

        private void SetupStoryLetter(MailboxStoryMessage message)
        {
            var messageIsUnread = message.IsUnread;
            // An unread story letter shows the claim button and hides close; a read one does the
            // opposite.
            SceneRoot.CloseButton.gameObject.SetActive(!messageIsUnread);
            SceneRoot.ClaimButton.gameObject.SetActive(messageIsUnread);
        }

        private void SetupAdminLetter()
        {
            SceneRoot.CloseButton.gameObject.SetActive(false);
        }

        private void SetupCampaignLetter()
        {
            SceneRoot.CloseButton.gameObject.SetActive(false);
        }

        private void SetupNotificationLetter(MailboxMessage message)
        {
            SceneRoot.CloseButton.gameObject.SetActive(false);
            // In a notification, the reject button appears only for the new-shrub kind, always
            // with the same cancel text.
            SceneRoot.RejectButton.gameObject.SetActive(message.State.IsNewShrubNotification());
            SceneRoot.RejectText.text = LocalisationService.GetText("message.notification.newshrub.cancel");
        }

        private void AddListeners()
        {
            SceneRoot.RejectButton.onClick.AddListener(OnRejectButton);
            SceneRoot.ClaimButton.onClick.AddListener(OnConfirmButton);
            SceneRoot.CloseButton.onClick.AddListener(OnCloseAction);
            // Only the memory box toggle is listened to, so turning it off is what brings the
            // inbox back.
            SceneRoot.MemoryboxToggle.onValueChanged.AddListener(ShowSelectedBox);
        }

        private void ShowSelectedBox(bool memoryBoxIsActive)
        {
            if (memoryBoxIsActive)
                InjectionService.Inject<ShowMemoryboxCommand>(new ShowMemoryboxCommand()).Execute();
            else
                InjectionService.Inject<ShowInboxCommand>(new ShowInboxCommand()).Execute();
        }

        private void SetLocalisation()
        {
            SceneRoot.BackgroundText.text = LocalisationService.GetText("popup.mailbox.no_message");
        }

        private void RefreshBackgroundText()
        {
            // The "no message" text shows only on the inbox tab and only when the state service
            // reports no messages at all.
            SceneRoot.BackgroundText.gameObject.SetActive(SceneRoot.InboxToggle.isOn &&
                                                          !MailboxStateService.HasAnyMessages());
        }

        private void OnConfirmButton()
        {
            // The button is disabled before the callback runs, so a second tap cannot start a
            // second confirm; ActivateConfirmButton re-enables it.
            SceneRoot.ClaimButton.interactable = false;
            confirmButtonCallback.SafeInvoke();
        }

        private void OnRejectButton()
        {
            rejectButtonCallback.SafeInvoke();
        }

        private void OnCloseAction()
        {
            InjectionService.Inject<TrackMessageCloseCommand>(new TrackMessageCloseCommand()).Execute();
            InjectionService.Inject<AttemptCloseMailboxCommand>(new AttemptCloseMailboxCommand(false))
                .Execute();
        }

        public void ActivateConfirmButton(bool value)
        {
            SceneRoot.ClaimButton.interactable = value;
        }

        public void SetInputActive(bool isActive)
        {
            SceneRoot.UICanvasGroup.interactable = isActive;
        }

        private void OnConfirmButtonCallback(MailboxMessage message)
        {
            // The claim button's world position is converted to a screen point through the canvas
            // camera.
            var claimButtonLocation = SceneRoot.Canvas.worldCamera.WorldToScreenPoint(SceneRoot.ClaimButton.transform.position);
            confirmButtonFuture = message.OnConfirmCallback(claimButtonLocation).StartAndCatch();
        }
    }
}
