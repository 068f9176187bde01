/*
 * Hides whichever island HUD is loaded. The own-island controller takes precedence and is also
 * blocked under the given type; the friends' island controller is only hidden. When neither is
 * loaded, nothing happens.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Island
{
    public class HideIslandUICommand : ICommand
    {
        private readonly Type blockingControllerType;

        /// <summary>
        /// Leaves blockingControllerType null, and that null is passed to BlockByType unchanged.
        /// </summary>
        public HideIslandUICommand() { }

        public HideIslandUICommand(Type blockingControllerType)
        {
            this.blockingControllerType = blockingControllerType;
        }

        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        public void Execute()
        {
            IslandUIController islandController = SceneLoader.GetLoadedController<IslandUIController>();
            if (islandController != null)
            {
                islandController.BlockByType(blockingControllerType);
                islandController.HideUi();
            }
            else
            {
                FriendsIslandUIController friendsIslandController = SceneLoader.GetLoadedController<FriendsIslandUIController>();
                if (friendsIslandController != null)
                {
                    friendsIslandController.HideUI();
                }
            }
        }
    }
}
