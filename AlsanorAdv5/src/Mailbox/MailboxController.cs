/*
 * Popup controller for the mailbox scene, owning three sub controllers (inbox, memory box and
 * letter) and switching between them. Each switch is a coroutine chain stored in
 * switchSubControllerFuture, and the next switch first awaits it, so transitions never overlap.
 * While rewards are being claimed, the messages are kept in rewardsClaiming; that list stops the
 * popup from closing and stops switches from re-enabling input. A per-frame hook ticks the list
 * controllers, rescales them when the input canvas scale changes and swaps sprites during
 * downloads. Open, close and memory-box views are sent to TrackingService.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Core.Extensions;
using UnityEngine;
using AssertExtensions = Alsanor.Core.Extensions.AssertExtensions;
using Random = UnityEngine.Random;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxController : PopupSceneController<MailboxController, MailboxRoot>
    {
        [Inject] public MailboxDownloader MailboxDownloader { private get; set; }

        public MailboxLetterController LetterController;

        private MailboxInboxController inboxController;
        private MailboxMemoryBoxController memoryBoxController;
        /// <summary>
        /// Holds the messages whose claim is in progress. While it is non-empty,
        /// ClosePopupOrSubController does not close the popup and TryToSetInputActive does not
        /// enable input.
        /// </summary>
        private readonly List<MailboxMessage> rewardsClaiming = new List<MailboxMessage>();

        private IMailboxSubController currentActiveController;
        /// <summary>
        /// Tracks whether the inbox or the memory box was shown last. Leaving a letter returns
        /// here, and DisplayInbox and DisplayMemorybox use it to ignore a request for the list that
        /// is already shown.
        /// </summary>
        private MailboxListController lastActiveEnvelopeController;

        private Func<IEnumerator> additionalCloseBehaviour;
        /// <summary>
        /// Stores the future of the latest switch; AwaitPreviousSwitch yields on it so that
        /// switches run one after another.
        /// </summary>
        private OptionalResult<Future<object>> switchSubControllerFuture;

        public override IEnumerator Init()
        {
            // InitSubControllers must come before UpdateScale, which calls into the inbox and
            // memory box controllers. AddListeners then installs the per-frame OnUpdate hook.
            TrackMailboxOpen();
            InitSubControllers();
            UpdateScale();
            AddListeners();
            return base.Init();
        }

        public override void Dispose()
        {
            // Zeroing the cached scale makes the next UpdateScale after a new Init see a change
            // and rescale the lists.
            currentScale = Vector3.zero;
            SceneRoot.UpdateAction = null;

            DisposeSubControllers();
            base.Dispose();
        }

        public override IEnumerator ChildrenInitialized()
        {
            // The popup is displayed first, one frame passes, and then the inbox is shown.
            // lastActiveEnvelopeController is still null at that point, so DisplayInbox is not
            // skipped.
            return Display(null).ContinueWith(() => AwaitConstants.WaitForEndOfFrame)
                .ContinueWith(DisplayInbox);
        }

        public void DisplayLetter(MailboxMessage message)
        {
            LetterController.SetMessage(message);
            // This needs lastActiveEnvelopeController to be set, which DisplayInbox does once the
            // children are initialised.
            lastActiveEnvelopeController.BlurSelectedEnvelope(message);
            // Despite its name, this switches to any sub controller; here it activates the letter
            // and calls Display on it.
            SwitchBackToEnvelopes(LetterController);
        }

        public void DisplayInbox()
        {
            if (lastActiveEnvelopeController == inboxController) return;
            lastActiveEnvelopeController = inboxController;
            SwitchBetweenInboxAndMemoryBox(inboxController);
        }

        public void DisplayMemorybox()
        {
            if (lastActiveEnvelopeController == memoryBoxController) return;
            lastActiveEnvelopeController = memoryBoxController;
            SwitchBetweenInboxAndMemoryBox(memoryBoxController);
            // The memory box open is tracked only when the view actually changes.
            TrackMemoryboxOpen();
        }

        public void SetInputActive(bool isActive)
        {
            SceneRoot.TouchInteractionReceiver.gameObject.SetActive(isActive);
            InjectionService.Inject<SetInputActiveMailboxUICommand>(new SetInputActiveMailboxUICommand(isActive))
                .Execute();
        }

        public void SetAdditionalCloseCallback(Func<IEnumerator> closeCallback)
        {
            additionalCloseBehaviour = closeCallback;
        }

        /// <summary>
        /// There are three cases. If the letter is showing, the view goes back to the last list,
        /// even during a claim. Otherwise, with no claim in progress, the popup closes. Otherwise
        /// nothing happens, and an empty coroutine is started so the caller still gets a Future.
        /// </summary>
        public Future ClosePopupOrSubController()
        {
            if (currentActiveController == LetterController)
                SwitchBackToEnvelopes(lastActiveEnvelopeController);
            else if (rewardsClaiming.IsNullOrEmpty())
                return ClosePopup();
            return Coroutines.Coroutines.Empty().StartAndCatch();
        }

        public Future ClosePopup()
        {
            // The close is tracked before Dispose while the state service is still usable. Dispose
            // removes the update hook and disposes the sub controllers before the extra close
            // behaviour runs and the hide coroutine starts.
            TrackMailboxClose();
            SceneRoot.MemoryBoxBackground.alpha = 0f;
            InjectionService.Inject<CloseMailboxUICommand>(new CloseMailboxUICommand()).Execute();
            Dispose();
            additionalCloseBehaviour.SafeInvoke();
            return HideAndAwait().StartAndCatch();
        }

        public MailboxMessage GetCurrentMessage()
        {
            return LetterController.GetMessage();
        }


        public void StartClaimingReward(MailboxMessage message)
        {
            // Elastic touch on the letter and all input are switched off until
            // FinishClaimingReward.
            LetterController.SetElasticTouchActive(false);
            rewardsClaiming.Add(message);
            SetInputActive(false);
        }

        public void FinishClaimingReward(MailboxMessage message)
        {
            // Input is re-enabled directly here, without the rewardsClaiming check that
            // TryToSetInputActive applies.
            rewardsClaiming.Remove(message);
            SetInputActive(true);
        }

        public IEnumerator ResolveEnvelopeAndRefreshInbox(MailboxMessage message, Vector3 targetPosition)
        {
            // Any pending switch is awaited first, so the inbox is not refreshed in the middle of
            // a transition.
            return AwaitPreviousSwitch().ContinueWith(() => inboxController.ResolveEnvelopeAndRefresh(message, targetPosition));
        }

        public void ToggleBackButton(bool isActive)
        {
            isBackButtonActive = isActive;
        }

        protected override IEnumerator FadeIn(RectTransform origin)
        {
            // The mailbox has no fade-in; the sub controllers animate their own appearance.
            return Coroutines.Coroutines.Empty();
        }

        protected override IEnumerator FadeOut(bool resetPivot, Action onComplete)
        {
            // The completion callback runs at once because there is no fade-out animation.
            onComplete();
            return Coroutines.Coroutines.Empty();
        }

        protected override void AddListeners()
        {
            SceneRoot.UpdateAction = OnUpdate;
            base.AddListeners();
        }

        protected override void RemoveListeners()
        {
            SceneRoot.UpdateAction = null;
            base.RemoveListeners();
        }

        protected override void OnCloseAction()
        {
            ClosePopupOrSubController();
        }

        private void InitSubControllers()
        {
            inboxController = InjectionService.Inject<MailboxInboxController>(new MailboxInboxController());
            inboxController.Init(SceneRoot.MailboxInbox);
            memoryBoxController = InjectionService.Inject<MailboxMemoryBoxController>(new MailboxMemoryBoxController());
            memoryBoxController.Init(SceneRoot.MailboxMemoryBox);
            LetterController = InjectionService.Inject<MailboxLetterController>(new MailboxLetterController());
            LetterController.Init(SceneRoot.MailboxLetter);
            currentActiveController = inboxController;
        }

        private void SwitchBackToEnvelopes(IMailboxSubController controllerToActivate)
        {
            // Switch sets currentActiveController before its chain ends, so Display here acts on
            // controllerToActivate.
            switchSubControllerFuture = Switch(controllerToActivate).ContinueWith(() => currentActiveController.Display())
                .ContinueWith(() => TryToSetInputActive(true))
                .StartAndCatch();
        }

        private void SwitchBetweenInboxAndMemoryBox(MailboxListController controllerToActivate)
        {
            // List views appear with a bounce instead of a plain Display. In both paths, input is
            // re-enabled at the end unless a claim is running.
            switchSubControllerFuture = Switch(controllerToActivate)
                .ContinueWith(controllerToActivate.DisplayWithBounce)
                .ContinueWith(() => TryToSetInputActive(true))
                .StartAndCatch();
        }

        private IEnumerator Switch(IMailboxSubController controllerToActivate)
        {
            // The steps run in order: the previous switch is awaited, the display UI command runs,
            // the old controller hides, and only then does the new one become current.
            return AwaitPreviousSwitch()
                .ContinueWith(() =>
                {
                    InjectionService.Inject<DisplayMailboxUICommand>(new DisplayMailboxUICommand(controllerToActivate)).Execute();
                })
                .ContinueWith(HideCurrentActive)
                .ContinueWith(() => currentActiveController = controllerToActivate);
        }

        private void TryToSetInputActive(bool isActive)
        {
            // Only enabling is blocked during a claim; disabling always goes through.
            if (isActive && !rewardsClaiming.IsNullOrEmpty()) return;
            SetInputActive(isActive);
        }

        private IEnumerator AwaitPreviousSwitch()
        {
            return switchSubControllerFuture.HasValue ? switchSubControllerFuture.Value.Await() : Coroutines.Coroutines.Empty();
        }

        private IEnumerator HideCurrentActive()
        {
            // If no controller is current, an empty coroutine is returned instead.
            return currentActiveController.IsNotNull() ? currentActiveController.Hide() : Coroutines.Coroutines.Empty();
        }

        private void DisposeSubControllers()
        {
            switchSubControllerFuture.SafeDispose();
            inboxController.SafeDispose();
            memoryBoxController.SafeDispose();
            LetterController.SafeDispose();
        }

        private void OnUpdate()
        {
            inboxController.Update();
            memoryBoxController.Update();
            UpdateScale();

            // While the downloader is busy, the current controller swaps its sprites every frame.
            if (MailboxDownloader.IsDownloading())
            {
                currentActiveController.SwapSprites();
            }
        }

        private Vector3 currentScale;

        private void UpdateScale()
        {
            var currentTransform = SceneRoot.InputCanvas.transform.localScale;
            // The lists are rescaled only when the input canvas's local scale differs from the
            // cached value.
            if (currentTransform == currentScale) return;

            // The factor is 3 minus the aspect ratio, clamped to 1–1.25. For example, 1920x1080
            // gives 3 − 1.778 = 1.222, which is kept. 2340x1080 gives 0.833, which is raised to 1.
            // 1024x768 gives 1.667, which is lowered to 1.25.
            var scaleFactor = 2.0f - (float) Screen.width / Screen.height + 1;
            scaleFactor = Mathf.Clamp(scaleFactor, 1f, 1.25f);

            currentScale = SceneRoot.InputCanvas.transform.localScale;
            inboxController.UpdateScale(currentScale * scaleFactor);
            memoryBoxController.UpdateScale(currentScale * scaleFactor);
        }

        [Inject] public MailboxStateService MailboxStateService { private get; set; }

        private void TrackMailboxOpen()
        {
            var parameters = new Dictionary<string, object>();
            parameters.SafeAdd("user_action", "open");
            // new_msgs is the inbox message count at the moment of the event.
            parameters.SafeAdd("new_msgs", MailboxStateService.GetInboxMessages().Count);

            TrackingService.Track("mailbox", parameters);
        }

        private void TrackMailboxClose()
        {
            var parameters = new Dictionary<string, object>();
            parameters.SafeAdd("user_action", "close");
            parameters.SafeAdd("new_msgs", MailboxStateService.GetInboxMessages().Count);

            TrackingService.Track("mailbox", parameters);
        }

        private void TrackMemoryboxOpen()
        {
            var parameters = new Dictionary<string, object>();
            parameters.SafeAdd("user_action", "memorybox_open");
            parameters.SafeAdd("new_msgs", MailboxStateService.GetInboxMessages().Count);
            TrackingService.Track("mailbox", parameters);
        }
    }
}
