/*
 * Rewards the player for their own drink with both the configured drink reward and the heart
 * reward. It animates two doober flights from one world position, half a second apart. It claims
 * both rewards in a single game-state save. The animation is a started coroutine, so the save does
 * not wait for it.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
    public class RewardOwnDrinkCommand : ICommand
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public UICameraService UICameraService { private get; set; }
        [Inject] public CafeConfigService CafeConfigService { get; set; }
        [Inject] public RewardControllerFactory RewardControllerFactory { get; set; }
        [Inject] public TipShopStateService TipShopStateService { private get; set; }

        private readonly Vector3 dooberSpawnPosWorld;

        public RewardOwnDrinkCommand(Vector3 dooberSpawnPosWorld)
        {
            this.dooberSpawnPosWorld = dooberSpawnPosWorld;
        }

        public void Execute()
        {
            // Both rewards are read up front, so the animated values and the claimed values are
            // the same objects.
            var drinkReward = TipShopStateService.State.GetDrinkReward(CafeConfigService.GetDrinkRewardTemplate());
            var heartReward = CafeConfigService.GetHeartReward();

            // Chaining from an empty coroutine runs the steps in sequence: drink doobers, a
            // half-second wait, then heart doobers.
            Coroutines.Coroutines.Start(
                Coroutines.Coroutines.Empty()
                    .ContinueWith(() => { SpawnRewardDoobers(drinkReward); })
                    .ContinueWith(() => AwaitConstants.WaitHalfSecond)
                    .ContinueWith(() => { SpawnRewardDoobers(heartReward); }));

            GameStateService.Save(() =>
            {
                ClaimDrinkReward(drinkReward);
                ClaimDrinkReward(heartReward);
            });
        }

        /// <summary>
        /// Despite the name, this also claims the heart reward.
        /// </summary>
        private void ClaimDrinkReward(RewardConfig reward)
        {
            var rewardController = RewardControllerFactory.Create(reward);
            rewardController.Claim();
        }

        private void SpawnRewardDoobers(RewardConfig reward)
        {
            var resource = new DooberResource {Type = reward.GetResourceType(), Amount = reward.Amount};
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

            // The flight coroutine is started directly rather than through StartAndCatch, and true
            // is passed as the last constructor argument.
            Coroutines.Coroutines.Start(InjectionService
                .Inject<ResourceDooberFlyCommand>(new ResourceDooberFlyCommand(resource.Type, cfg, true)).Execute());
        }
    }
}
