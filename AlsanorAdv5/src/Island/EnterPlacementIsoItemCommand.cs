using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Starts placing a new item of a config (bought in a shop): a level 0 item is made on the
    /// free spot nearest to the wished position, gets its view and is selected in
    /// <see cref="IsoItemInteractionMode.PlacementMode"/>. It is neither paid nor saved until
    /// the placement is confirmed (PlaceIsoItemCommand).
    /// </summary>
    public class EnterPlacementIsoItemCommand : ICommand
    {
        private readonly IsoItemConfig config;
        private readonly IntVector position;

        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
        [Inject] public IsoItemViewFactory IsoItemViewFactory { private get; set; }
        [Inject] public GridMap GridMap { private get; set; }

        public EnterPlacementIsoItemCommand(IsoItemConfig config, IntVector position)
        {
            this.config = config;
            this.position = position;
        }

        /// <summary>
        /// The item being placed, once the command ran.
        /// </summary>
        public IsoItemState IsoItem { get; private set; }

        public void Execute()
        {
            var origin = position;
            if (!GridMap.CanPlace(position, config.Size, null))
            {
                var free = GridMap.FindFreeSpace(position, config.Size);
                origin = free.HasValue ? free.Value : position;
            }
            IsoItem = IsoItemStateHelper.CreateIsoItemFromConfig(config, origin, IsoItemConfigService);

            IsoItemViewFactory.Create(IsoItem);
            InjectionService.Inject(new SelectionCommand(IsoItem, IsoItemInteractionMode.PlacementMode, false)).Execute();
        }
    }
}
