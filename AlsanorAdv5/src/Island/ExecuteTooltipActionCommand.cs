using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Floats the tapped item's action tooltip (region not reachable, landmark locked, storage
    /// locked...): the first of its action chain that responds.
    /// </summary>
    public class ExecuteTooltipActionCommand : ICommand
    {
        private readonly IsoItemState isoItem;

        [Inject] public IslandTooltipsController IslandTooltipsController { private get; set; }

        public ExecuteTooltipActionCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        public void Execute()
        {
            IslandTooltipsController.ExecuteTooltipAction(isoItem);
        }
    }
}
