/*
 * Routes a confirm action by the current interaction mode. Movement mode exits through
 * ExitMovementModeCommand marked as confirmed, and storage placement mode exits through
 * ExitStoragePlacementModeCommand with the skipAnimation flag. Every other mode, placement mode
 * included, only runs a deselection command.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary> Overrides the confirm action on different interaction modes. </summary>
    public class ConfirmIsoItemInteractionCommand : ICommand
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }

        /// <summary>
        /// Stays false unless the second constructor is used, and only the storage placement branch
        /// reads it.
        /// </summary>
        private readonly bool skipAnimation;
        
        public ConfirmIsoItemInteractionCommand()
        {
        }

        public ConfirmIsoItemInteractionCommand(bool skipAnimation)
        {
            this.skipAnimation = skipAnimation;
        }

        public void Execute()
        {
            switch (IsoItemInteractionService.GetMode())
            {
                case IsoItemInteractionMode.MovementMode:
                    InjectionService.Inject(new ExitMovementModeCommand(true)).Execute();
                    break;
                case IsoItemInteractionMode.StoragePlacementMode:
                    InjectionService.Inject(new ExitStoragePlacementModeCommand(true, false, skipAnimation)).Execute();
                    break;
                default:
                    InjectionService.Inject(new DeselectionCommand()).Execute();
                    break;
            }
        }
    }
}
