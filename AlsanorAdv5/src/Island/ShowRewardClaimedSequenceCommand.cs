/*
 * Plays the sequence shown after rewards are claimed. Each non-iso reward gets one doober flight,
 * and the flights are chained so they play one after another. After them comes the rewarded
 * placement flow for the first iso reward, if any. A doober amount is the config amount, except
 * for energy refills, which multiply max energy by the offer's refill value.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class ShowRewardClaimedSequenceCommand : ICommandAsync
    {
        private readonly List<RewardController> rewards;
        private readonly int sortingOrder;
        private readonly Vector3 spawnScreenPosition;
        /// <summary>
        /// Only the single-reward constructor can set this; the list constructor leaves it false.
        /// </summary>
        private readonly bool useDooberResourceAmount;

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public EnergyOfferConfigService EnergyOfferConfigService { private get; set; }

        [Inject]
        public EnergyStateService EnergyStateService { private get; set; }

        public ShowRewardClaimedSequenceCommand(RewardController reward, Vector3 spawnScreenPosition, int sortingOrder,
            bool useDooberResourceAmount = false)
        {
            this.sortingOrder = sortingOrder;
            this.rewards = new List<RewardController> {reward};
            this.spawnScreenPosition = spawnScreenPosition;
            this.useDooberResourceAmount = useDooberResourceAmount;
        }

        public ShowRewardClaimedSequenceCommand(List<RewardController> rewards, Vector3 spawnScreenPosition,
            int sortingOrder)
        {
            this.sortingOrder = sortingOrder;
            this.rewards = rewards;
            this.spawnScreenPosition = spawnScreenPosition;
        }

        public IEnumerator Execute()
        {
            // Placement is chained after the whole doober chain, so it starts only once every
            // flight has finished.
            return SpawnDoobers().ContinueWith(PlaceIsoItem);
        }

        private IEnumerator SpawnDoobers()
        {
            var first = Coroutines.Coroutines.Empty();

            var usingDoobers = GetRewardsUsingDoobers();

            foreach (var reward in usingDoobers)
            {
                var type = reward.GetResourceType();
                var amount = GetDooberAmount(reward);

                // Type and amount are computed while the chain is being built, not when each
                // flight runs. Appending with ContinueWith plays the flights in reward order.
                first = first.ContinueWith(() => SpawnDoobersForReward(type, amount));
            }

            return first;
        }

        private IEnumerator SpawnDoobersForReward(ResourceType resourceType, int amount)
        {
            var toBeCollected = new DooberResource
            {
                Type = resourceType,
                Amount = amount
            };

            // Coin, diamond and energy flights target the HUD. Every other resource type sets
            // IgnoresHud, and all flights block input while they fly.
            var config = new DooberFlyConfig
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = toBeCollected,
                ScreenPos = spawnScreenPosition,
                SortingOrder = sortingOrder,
                ShowFlourish = true,
                BlockInput = true,
                IgnoresHud = resourceType != ResourceType.Coin && resourceType != ResourceType.Diamond &&
                             resourceType != ResourceType.Energy,
                UseDooberResourceAmount = useDooberResourceAmount
            };

            return InjectionService.Inject(new ResourceDooberFlyCommand(toBeCollected.Type, config)).Execute();
        }

        private IEnumerator PlaceIsoItem()
        {
            var isoItemId = FindIsoItemId();

            // With no iso reward an empty coroutine is returned, so the overall sequence still
            // completes.
            return !isoItemId.IsNullOrEmpty()
                ? InjectionService.Inject(new PlaceRewardedIsoItemCommand(isoItemId)).Execute()
                : Coroutines.Coroutines.Empty();
        }

        private string FindIsoItemId()
        {
            // Only the first iso reward is placed. Any further iso rewards are neither placed nor
            // flown, since the doober list excludes iso rewards too.
            return rewards.Where(reward => reward.Config.Type == RewardType.Iso)
                .Select(data => data.Id)
                .FirstOrDefault();
        }

        private IEnumerable<RewardConfig> GetRewardsUsingDoobers()
        {
            return rewards
                .Where(c => c.Config.Type != RewardType.Iso)
                .Select(data => data.Config).ToList();
        }

        private int GetDooberAmount(RewardConfig config)
        {
            if (config.Type == RewardType.Energyrefill)
            {
                // For an energy refill with max energy 100 and a refill value of 2, the doober
                // amount is 200.
                return EnergyStateService.EnergyState.MaxEnergy *
                       EnergyOfferConfigService.GetConfig(config.Id).Refill;
            }

            return config.Amount;
        }
    }
}
