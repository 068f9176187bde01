/*
 * Two async commands for token event rewards. One shows a single reward in the fullscreen reward
 * popup and completes when that display finishes. The other opens the reward choice popup and
 * yields the integer result of its InitAndAwait.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FullscreenReward;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    public class ShowTokenEventFullscreenReward : ICommandAsync
    {
        private readonly RewardController rewardController;

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        public ShowTokenEventFullscreenReward(RewardController rewardController)
        {
            this.rewardController = rewardController;
        }

        public IEnumerator Execute()
        {
            return PopupLoader.ForceLoad<FullscreenRewardRoot, FullscreenRewardController>(true).ContinueWith(controller => controller.ShowAndAwait<GenericFullscreenRewardController>(rewardController));
        }
    }

    public class WaitForRewardChoiceCommand : IResultCommandAsync<int>
    {
        private readonly RewardController[] rewardControllers;

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        public WaitForRewardChoiceCommand(IEnumerable<RewardController> rewardControllers)
        {
            // Copied to an array at construction, so the source sequence is enumerated once and
            // later changes to it do not reach the popup.
            this.rewardControllers = rewardControllers.ToArray();
        }

        public IEnumerator<int> Execute()
        {
            return PopupLoader.ForceLoad<TokenEventRewardChoicePopupRoot, TokenEventRewardChoicePopupController>(true)
                .ContinueWith(controller => controller.InitAndAwait(null, rewardControllers));
        }
    }
}
