/*
 * Consumes a drink received from another player. It reads the drink reward and starts the reward
 * doober flight from a world position. In one game-state save it then removes the drink and claims
 * the reward, and finally it starts sending a heart back to the drink's sender. The flight and the
 * heart send are started as coroutines, so Execute returns before they finish.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
    public class ConsumeDrinkCommand : ICommand
    {
        [Inject] public BarStateService BarStateService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public UICameraService UICameraService { private get; set; }
        [Inject] public CafeConfigService CafeConfigService { get; set; }
        [Inject] public RewardControllerFactory RewardControllerFactory { get; set; }
        [Inject] public TipShopStateService TipShopStateService { private get; set; }

        private readonly DrinkState drinkState;
        private readonly Vector3 dooberSpawnPosWorld;

        public ConsumeDrinkCommand(DrinkState drinkState, Vector3 dooberSpawnPosWorld)
        {
            this.drinkState = drinkState;
            this.dooberSpawnPosWorld = dooberSpawnPosWorld;
        }

        public void Execute()
        {
            // The reward comes from the tip shop state applied to the configured template, and
            // this same value drives both the doobers and the claim.
            var reward = TipShopStateService.State.GetDrinkReward(CafeConfigService.GetDrinkRewardTemplate());

            SpawnRewardDoobers(reward);
            // Consuming the drink and claiming the reward share one Save callback, so both are
            // persisted together.
            GameStateService.Save(() =>
            {
                BarStateService.ConsumeDrink(drinkState);
                ClaimDrinkReward(reward);
            });
            InjectionService.Inject<SendHeartForDrinkCommand>(new SendHeartForDrinkCommand(drinkState)).Execute()
                .StartAndCatch();
        }

        private void ClaimDrinkReward(RewardConfig reward)
        {
            var rewardController = RewardControllerFactory.Create(reward);
            rewardController.Claim();
        }

        private void SpawnRewardDoobers(RewardConfig reward)
        {
            // The world spawn point is projected through the UI camera to screen coordinates, and
            // its depth component is dropped.
            var resource = new DooberResource { Type = reward.GetResourceType(), Amount = reward.Amount };
            var screenSpawnPos = UICameraService.UICamera.WorldToScreenPoint(dooberSpawnPosWorld);

            var cfg = new DooberFlyConfig
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = resource,
                ScreenPos = new Vector2(screenSpawnPos.x, screenSpawnPos.y),
                SortingOrder = 1000,
                ShowFlourish = true,
                BlockInput = false,
                UseDooberResourceAmount = false,
            };

            // Started through StartAndCatch, passing false as the last constructor argument, where
            // RewardOwnDrinkCommand passes true.
            InjectionService
                .Inject<ResourceDooberFlyCommand>(new ResourceDooberFlyCommand(resource.Type, cfg, false))
                .Execute()
                .StartAndCatch();
        }
    }
}
