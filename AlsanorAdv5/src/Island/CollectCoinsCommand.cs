using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Collects the coins a building made since its last collection (its config's fill rate, up
    /// to its maximum): they are added to the player's coins and the building starts again from
    /// zero, in one save.
    /// </summary>
    public class CollectCoinsCommand : ICommand
    {
        private readonly IsoItemState isoItem;

        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }

        public CollectCoinsCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        public int Collected { get; private set; }

        public void Execute()
        {
            var coins = isoItem.GetCurrentGeneratedCoins(Scheduler.UtcNow);
            if (coins.Amount <= 0)
            {
                return;
            }

            GameStateService.Save(() =>
            {
                CurrencyStateService.AddCurrency(coins);
                IsoItemStateService.CollectCoins(isoItem);
            });
            Collected = coins.Amount;

            InjectionService.Inject(new ShowFloatingNumberCommand(new List<DooberResource>
            {
                new DooberResource { Type = ResourceType.Coin, Amount = coins.Amount }
            }, isoItem)).Execute();
        }
    }
}
