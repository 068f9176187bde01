/*
 * Collects the player's pending hearts from the bar state and pays them out. Execute hands
 * VerifyAndCollect to GameStateService.Save as a callback. That callback asks
 * BarStateService.CollectHearts for the amount. Only when the amount is positive does it add that
 * many Tips currency and launch a doober flight from the spawn position.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Cafe {
    public class CollectHeartsCommand : ICommand
    {
        [Inject] public BarStateService BarStateService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public CafeConfigService CafeConfigService { private get; set; }
        [Inject] public UICameraService UICameraService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        
        /// <summary>
        /// World-space point the doobers start from. It is converted to screen space through the UI
        /// camera when the doobers spawn.
        /// </summary>
        private readonly Vector3 dooberSpwanPosition;

        public CollectHeartsCommand(Vector3 dooberSpwanPosition)
        {
            this.dooberSpwanPosition = dooberSpwanPosition;

        }

        public void Execute()
        {
            // Collection is not run directly but passed as the save callback, so the reward steps
            // happen only when Save invokes it.
            GameStateService.Save(VerifyAndCollect);
        }
        
        private void VerifyAndCollect()
        {
            var heartsToCollectAmount = BarStateService.CollectHearts();

            // Zero or a negative amount means there is nothing to collect: no currency is added
            // and no doobers fly.
            if (heartsToCollectAmount > 0)
            {
                AddHeartCurrency(heartsToCollectAmount);
                SpawnHeartDoobers(heartsToCollectAmount);
            }
        }

        private void AddHeartCurrency(int heartsToCollectAmount)
        {
            if (heartsToCollectAmount > 0)
            {
                var reward = new CostConfig
                {
                    Amount = heartsToCollectAmount,
                    CurrencyType = CurrencyType.Tips
                };
                CurrencyStateService.AddCurrency(reward);
            }
        }

        private void SpawnHeartDoobers(int amount)
        {
            var heartReward = CafeConfigService.GetHeartReward();
            var resource = new DooberResource
            {
                Type = heartReward.GetResourceType(),
                Amount = amount,
            };
            // UICamera projects the world point to screen space, and only its x and y are copied
            // into the fly config below.
            var screenPos = UICameraService.UICamera.WorldToScreenPoint(dooberSpwanPosition);

            var doobersFlyConfig = new DooberFlyConfig
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = resource,
                ScreenPos = new Vector2(screenPos.x, screenPos.y),
                SortingOrder = 1000,
                ShowFlourish = true,
                BlockInput = false,
                UseDooberResourceAmount = false
            };

            // The fly command is injected before Execute, and its coroutine is started with
            // StartAndCatch rather than awaited, so this method returns while the doobers may
            // still be flying.
            InjectionService.Inject(new ResourceDooberFlyCommand(resource.Type, doobersFlyConfig)).Execute().StartAndCatch();
        }
    }
}
