/*
 * Returns from the island view to the island map: it clears the map selection, shows the map UI
 * and its tooltips, and then hides the island through SetIslandVisibleCommand with both flags set
 * to false.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.IslandMap
{
    public class SwitchIslandToIslandMapCommand : ICommand
    {
        [Inject] public InjectionService InjectionService { private get; set; }

        [Inject] public IslandMapUIController IslandMapUIController { private get; set; }
        [Inject] public IslandMapTooltipsController IslandMapTooltipsController { private get; set; }
        [Inject] public IslandMapInteractionService IslandMapInteractionService { private get; set; }

        public void Execute()
        {
            IslandMapInteractionService.Deselect();
            IslandMapUIController.Show();
            IslandMapTooltipsController.Show();
            InjectionService.Inject<SetIslandVisibleCommand>(new SetIslandVisibleCommand(false, false)).Execute();
        }
    }
}
