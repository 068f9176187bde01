using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Clears an obstacle: its cost is paid, it leaves the player's items and the grid, and each
    /// obstacle reward of the config pays its diamonds with its probability, in one save. The
    /// view goes and the selection is cleared. Nothing happens when the player can't pay.
    /// </summary>
    public class ClearObstacleCommand : ICommand
    {
        private readonly IsoItemState isoItem;
        private readonly RectTransform source;

        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IConfigService ConfigService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public RandomService RandomService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }

        public ClearObstacleCommand(IsoItemState isoItem, RectTransform source)
        {
            this.isoItem = isoItem;
            this.source = source;
        }

        public bool Cleared { get; private set; }

        /// <summary>
        /// The diamonds the clearing paid.
        /// </summary>
        public int Diamonds { get; private set; }

        public void Execute()
        {
            if (!CurrencyStateService.CanBuy(isoItem.Config.Cost))
            {
                return;
            }

            GameStateService.Save(() =>
            {
                CurrencyStateService.RemoveCurrency(isoItem.Config.Cost);
                IsoItemStateService.Remove(isoItem);
                foreach (var reward in ConfigService.GetConfig().ObstacleRewards)
                {
                    if (reward.Diamonds > 0 && RandomService.NextFloat() < reward.Probability)
                    {
                        Diamonds += reward.Diamonds;
                    }
                }
                if (Diamonds > 0)
                {
                    CurrencyStateService.AddCurrency(new CostConfig { CurrencyType = CurrencyType.Diamonds, Amount = Diamonds });
                }
            });
            Cleared = true;

            InjectionService.Inject(new RemoveIsoItemFromIslandCommand(isoItem)).Execute();

            if (Diamonds > 0)
            {
                InjectionService.Inject(new ShowFloatingNumberCommand(new List<DooberResource>
                {
                    new DooberResource { Type = ResourceType.Diamond, Amount = Diamonds }
                }, isoItem)).Execute();
            }
        }
    }
}
