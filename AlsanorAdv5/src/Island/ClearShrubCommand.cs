using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Clears a shrub from the island (the shrub menu's clear button): the shrub leaves the saved
    /// items, the grid, its view and the selection, and the player collects what the shrub cost
    /// the friend who gave it (a shrub is no storable item).
    /// </summary>
    public class ClearShrubCommand : ICommand
    {
        private readonly IsoItemState isoItem;

        [Inject] public IGameStateService GameStateService { protected get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public RewardControllerFactory RewardControllerFactory { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IslandIsometryController IslandIsometryController { private get; set; }
        [Inject] public IslandUIController IslandUIController { private get; set; }

        public ClearShrubCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        public void Execute()
        {
            var cost = isoItem.Config.Cost;
            var reward = RewardControllerFactory.Create(new RewardConfig { Type = RewardType.Currency, Id = cost.CurrencyType.AsString(), Amount = cost.Amount });
            GameStateService.Save(() => IsoItemStateService.Remove(isoItem));

            InjectionService.Inject(new RemoveIsoItemFromIslandCommand(isoItem)).Execute();

            CollectShrub(reward);
        }

        /// <summary>
        /// The shrub's worth is claimed, saved, and flies as doobers from the shrub's tile to its
        /// counter in the HUD.
        /// </summary>
        protected virtual void CollectShrub(RewardController reward)
        {
            GameStateService.Save(() => reward.Claim());

            var resource = new DooberResource { Type = reward.Config.GetResourceType(), Amount = reward.Amount };
            var flyConfig = new DooberFlyConfig
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = resource,
                ScreenPos = Grid.GridToScreenPosition(isoItem.Origin, IslandIsometryController.SceneRoot.IsoCamera),
                SortingOrder = IslandUIController.SceneRoot.Canvas.sortingOrder,
                ShowFlourish = true,
                BlockInput = false
            };
            CoroutinesExtension.StartAndCatch(InjectionService.Inject(new ResourceDooberFlyCommand(resource.Type, flyConfig)).Execute());
        }
    }
}
