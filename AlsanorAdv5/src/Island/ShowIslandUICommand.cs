/*
 * Reverses HideIslandUICommand by lifting the block registered under a controller type. The island
 * HUD is shown again only while no iso item is selected. The own-island controller is preferred
 * over the friends' one.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Island
{
    public class ShowIslandUICommand : ICommand
    {
        private readonly Type controllerType;

        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }

        /// <summary>
        /// Leaves controllerType null, and that null is passed to UnblockByType unchanged.
        /// </summary>
        public ShowIslandUICommand() { }

        public ShowIslandUICommand(Type controllerType)
        {
            this.controllerType = controllerType;
        }

        public void Execute()
        {
            // When an item is selected, the block is still lifted but the HUD stays hidden.
            var hasSelection = IsoItemInteractionService.HasSelection();

            IIslandUIController islandUIController = GetCurrentIslandUIController();

            if (islandUIController != null)
            {
                islandUIController.UnblockByType(controllerType);
                if (!hasSelection)
                    islandUIController.ShowUi();
            }
        }

        IIslandUIController GetCurrentIslandUIController()
        {
            IslandUIController islandController = SceneLoader.GetLoadedController<IslandUIController>();

            // The cast gives both operands of ?? a common type. The method returns null when
            // neither controller is loaded.
            return islandController ?? (IIslandUIController) SceneLoader.GetLoadedController<FriendsIslandUIController>();
        }
    }
}
