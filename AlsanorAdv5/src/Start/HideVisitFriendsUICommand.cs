/*
 * Deactivates the scene roots of the friends-island UI, the shrub shop and the HUD, in that order.
 * Nothing else is changed.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.Start
{
    public class HideVisitFriendsUICommand : ICommand
    {
        [Inject]
        public FriendsIslandUIController FriendsIslandUIController { private get; set; }

        [Inject]
        public ShrubShopController ShrubShopController { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }

        public void Execute()
        {
           // Each injected controller must already have its SceneRoot assigned, or this step
           // fails.
           FriendsIslandUIController.SceneRoot.gameObject.SetActive(false);
           ShrubShopController.SceneRoot.gameObject.SetActive(false);
           HudController.SceneRoot.gameObject.SetActive(false);
        }
    }
}
