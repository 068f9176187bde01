/*
 * Runs the two-reward choice popup as one coroutine that ends with the chosen index: 0 for the
 * left button, 1 for the right. InitAndAwait chains the steps in a fixed order: base init, hide
 * the HUD and blur, activate the canvas, set localised text, build the card controllers, display,
 * enable the buttons, wait for a press, play the side animation and hide, then restore the event
 * popup's blur and the HUD. One combined card shows every reward, and each entry of RewardCards
 * shows the reward with the same index. The sub-controllers are disposed in both RemoveListeners
 * and Dispose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    public class TokenEventRewardChoicePopupController : PopupSceneController<TokenEventRewardChoicePopupController,
        TokenEventRewardChoicePopupRoot>
    {
        [Inject]
        public HudController HudController { private get; set; }

        [Inject]
        public BlurController BlurController { private get; set; }

        /// <summary>
        /// Created fresh in AwaitButtonPress; HideAndAwait and the final step read its Result, so
        /// they must run after a button press.
        /// </summary>
        private WaitForCompletion<int> waitForButtonPress;
        private RewardController[] rewards;

        /// <summary>
        /// Animator trigger hashes are computed once per popup instance.
        /// </summary>
        private readonly int DisplayTrigger = Animator.StringToHash("display");
        private readonly int LeftAnimationTrigger = Animator.StringToHash("left");
        private readonly int RightAnimationTrigger = Animator.StringToHash("right");
        private readonly List<TokenEventRewardController> cardControllers = new List<TokenEventRewardController>();
        private TokenEventRewardController combinedCardController;

        public IEnumerator<int> InitAndAwait(RectTransform sourceRect, RewardController[] rewardControllers)
        {
            rewards = rewardControllers;
            // Clears triggers left from an earlier showing, so only the triggers set during this
            // run fire.
            SceneRoot.Animator.ResetAllTriggers();
            return Init()
                .ContinueWith(BlurAndHideHud)
                .ContinueWith(PrepareCanvas)
                .ContinueWith(InitText)
                .ContinueWith(InitCards)
                .ContinueWith(() => Display(sourceRect))
                .ContinueWith(AddListeners)
                .ContinueWith(AwaitButtonPress)
                .ContinueWith(HideAndAwait)
                .ContinueWith(RestorePreviousBlurAndShowHud)
                .ContinueWith(() => waitForButtonPress.Result);
        }

        /// <summary>
        /// Sub-controllers are released before the base popup is disposed.
        /// </summary>
        public override void Dispose()
        {
            DisposeSubControllers();
            base.Dispose();
        }

        /// <summary>
        /// Left empty so the close action adds no behaviour; the result comes only from the two
        /// buttons.
        /// </summary>
        protected override void OnCloseAction()
        {
        }

        protected override IEnumerator Display(RectTransform origin)
        {
            SceneRoot.Animator.SetTrigger(DisplayTrigger);
            return base.Display(origin);
        }

        protected override IEnumerator HideAndAwait()
        {
            // A result of 0 plays the left animation and any other value plays the right one; the
            // base hide starts only after a fixed wait.
            SceneRoot.Animator.SetTrigger(waitForButtonPress.Result != 0 ? RightAnimationTrigger : LeftAnimationTrigger);
            return Coroutines.Coroutines.Yield(AwaitConstants.WaitThreeQuarterSecond)
                .ContinueWith(() => base.HideAndAwait());
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            SceneRoot.LeftButton.enabled = true;
            SceneRoot.RightButton.enabled = true;
            // Indices 0 and 1 match the positions in the rewards array and in RewardCards.
            SceneRoot.LeftButton.onClick.AddListener((() => OnSelectReward(0)));
            SceneRoot.RightButton.onClick.AddListener((() => OnSelectReward(1)));
            // Closing is blocked until a reward is chosen; OnSelectReward allows it again.
            SetCanClosePopup(false);
        }

        protected override void RemoveListeners()
        {
            DisposeSubControllers();
            base.RemoveListeners();
        }

        private IEnumerator AwaitButtonPress()
        {
            waitForButtonPress = new WaitForCompletion<int>();
            return waitForButtonPress.Await();
        }

        private void OnSelectReward(int rewardChoice)
        {
            // Both buttons are disabled at once, so a further press cannot complete the wait
            // again.
            SceneRoot.LeftButton.enabled = false;
            SceneRoot.RightButton.enabled = false;
            SetCanClosePopup(true);
            waitForButtonPress.Complete(rewardChoice);
        }

        private void InitText()
        {
            SceneRoot.TitleText.text = LocalisationService.GetText("events.token_event.choice.title");
            SceneRoot.DescriptionText.text = LocalisationService.GetText("events.token_event.choice.description");
            SceneRoot.OrText.text = LocalisationService.GetText("events.token_event.choice.or");
            SceneRoot.LeftButtonText.text = LocalisationService.GetText("events.token_event.choice.button");
            SceneRoot.RightButtonText.text = LocalisationService.GetText("events.token_event.choice.button");
        }

        private void InitCards()
        {
            combinedCardController = InjectionService.Inject(new TokenEventRewardController());
            combinedCardController.Init(rewards, SceneRoot.CombinedRewardCard);
            // Card view i is bound to rewards[i], so rewards needs at least as many entries as
            // RewardCards.
            SceneRoot.RewardCards.ForEachWithIndex((view, i) =>
            {
                TokenEventRewardController controller = InjectionService.Inject(new TokenEventRewardController());
                controller.Init(new[] {rewards[i]}, view);
                cardControllers.Add(controller);
            });
        }

        private void PrepareCanvas()
        {
            SceneRoot.gameObject.SetActive(true);
        }

        private IEnumerator BlurAndHideHud()
        {
            // The HUD hides first, then every camera is blurred with this popup's snapshot
            // settings.
            return HudController.Hide(false)
                .ContinueWith(() =>
                    BlurController.BlurAndAwait(BlurCamera.All, typeof(TokenEventRewardChoicePopupController),
                        SceneRoot.BlurSettings));
        }

        private IEnumerator RestorePreviousBlurAndShowHud()
        {
            // Returns to the token event popup's blur on the isometry camera, with no settings,
            // before showing the HUD again.
            return BlurController.BlurAndAwait(BlurCamera.Isometry, typeof(TokenEventPopupController), null)
                .ContinueWith(() => HudController.Display());
        }

        private void DisposeSubControllers()
        {
            combinedCardController.SafeDispose();
            cardControllers.ForEach((c => c.SafeDispose()));
            // Clearing the list means a later call, such as Dispose after RemoveListeners, does
            // not dispose these controllers again.
            cardControllers.Clear();
        }
    }
}
