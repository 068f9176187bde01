/*
 * Forwards a touch interaction value to the island isometry controller, which toggles it; the
 * command only holds the value until Execute.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class ToggleIsometryTouchInteractionCommand : ICommand
    {
        private IslandIsometryController.TouchInteraction interaction;

        public ToggleIsometryTouchInteractionCommand(IslandIsometryController.TouchInteraction interaction)
        {
            this.interaction = interaction;
        }

        [Inject]
        public IslandIsometryController IslandIsometryController { private get; set; }

        public void Execute()
        {
            IslandIsometryController.ToggleTouchInteraction(interaction);
        }
    }
}
