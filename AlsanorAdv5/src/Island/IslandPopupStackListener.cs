/*
 * Reacts to popup stack changes by hiding the island HUD and tooltips when a popup first appears
 * and restoring them when the stack empties, blurring the isometric view for most popups. A
 * private flag makes both transitions happen once per open and close cycle, so a switch from one
 * popup to another leaves HUD and blur as they are. The aviary camera follow target is reset on
 * every notification, whichever branch runs.
 */
using Alsanor.Adv5.Core;
using System;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class IslandPopupStackListener : IPopupStackListener
    {
        [Inject]
        public BlurController BlurController
        {
            private get;
            set;
        }

        [Inject]
        public IslandTooltipsController IslandTooltipsController { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public AviaryStateService AviaryStateService { private get; set; }

        /// <summary>
        /// True from the first non-null top entry until the next null one; it stops hide or restore
        /// work from repeating.
        /// </summary>
        private bool isPopupActive;

        public void OnStackChanged(Type topEntryType)
        {
            if(topEntryType != null && !isPopupActive)
            {
                isPopupActive = true;
                InjectionService.Inject<HideIslandUICommand>(new HideIslandUICommand(typeof(IslandPopupStackListener))).Execute();
                IslandTooltipsController.Hide();

                // Full-screen popups and the player profile popup get no blur.
                if(!IsFullScreenPopup(topEntryType) && topEntryType!= typeof(PlayerProfilePopupRootController))
                {
                    BlurController.Blur(BlurCamera.Isometry, topEntryType);
                }
            }
            else if (topEntryType == null && isPopupActive)
            {
                isPopupActive = false;
                BlurController.Unblur();
                // Restoring runs in order: unblur, starbox UI update, HUD show, island visible,
                // then tooltips.
                InjectionService.Inject<TryUpdateIslandStarboxUICommand>(new TryUpdateIslandStarboxUICommand()).Execute();
                InjectionService.Inject<ShowIslandUICommand>(new ShowIslandUICommand(typeof(IslandPopupStackListener))).Execute();
                InjectionService.Inject<SetIslandVisibleCommand>(new SetIslandVisibleCommand(true)).Execute();
                IslandTooltipsController.Display();
            }
            AviaryStateService.ResetCameraFollowTarget();
        }

        private static bool IsFullScreenPopup(Type topEntryType)
        {
            // Matches the interface itself and any type implementing it.
            return typeof(IFullScreenPopupSceneController).IsAssignableFrom(topEntryType);
        }
    }
}
