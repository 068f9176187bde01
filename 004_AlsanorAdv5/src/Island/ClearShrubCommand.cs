using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Clears a shrub from the island (the shrub menu's clear button): the shrub leaves the saved
    /// items, the grid, its view and the selection, and the shrub itself is what the player
    /// collects, one of it into the storage's inbox.
    /// </summary>
    public class ClearShrubCommand : ICommand
    {
        private readonly IsoItemState isoItem;

        [Inject] public IGameStateService GameStateService { protected get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public RewardControllerFactory RewardControllerFactory { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }

        public ClearShrubCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        public void Execute()
        {
            var reward = RewardControllerFactory.Create(new RewardConfig { Type = RewardType.Iso, Id = isoItem.Id, Amount = 1 });
            GameStateService.Save(() => IsoItemStateService.Remove(isoItem));

            InjectionService.Inject(new RemoveIsoItemFromIslandCommand(isoItem)).Execute();

            CollectShrub(reward);
        }

        /// <summary>
        /// The shrub goes to the storage's inbox, saved.
        /// </summary>
        protected virtual void CollectShrub(RewardController reward)
        {
            GameStateService.Save(() => reward.Claim());
        }
    }
}
