using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Shows a sale's claimed rewards: their resources fly from the screen's centre, then the first
    /// item reward is placed (ShowRewardClaimedSequenceCommand).
    /// </summary>
    public class ClaimSaleRewardsCommand : ICommandAsync
    {
        private readonly List<RewardController> rewards;
        private readonly int sortingOrder;

        [Inject]
        public InjectionService InjectionService { private get; set; }

        public ClaimSaleRewardsCommand(List<RewardController> rewards, int sortingOrder)
        {
            this.rewards = rewards;
            this.sortingOrder = sortingOrder;
        }

        public IEnumerator Execute()
        {
            var screenCentre = new Vector2(Screen.width, Screen.height) * 0.5f;
            return InjectionService.Inject(new ShowRewardClaimedSequenceCommand(rewards, screenCentre, sortingOrder)).Execute();
        }
    }
}
