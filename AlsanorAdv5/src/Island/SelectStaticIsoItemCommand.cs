/*
 * Handles a tap on one of the island's static iso items by dispatching on the item's config id.
 * Each known id maps to a feature: the visit-friends boat, the network plane, the storage ship,
 * the mailbox or the daily login bonus truck. Features that are locked or unavailable fall back to
 * the item's tooltip action. Every action runs through a command passed through InjectionService.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.DailyLoginBonus;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class SelectStaticIsoItemCommand : ICommand
    {
        private readonly IsoItemState state;

        public SelectStaticIsoItemCommand(IsoItemState state)
        {
            this.state = state;
        }
        
        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public ITrackingService TrackingService { private get; set; }
        [Inject]
        public StorageStateService StorageStateService { private get; set; }
        [Inject]
        public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        public void Execute()
        {
            // Ids not listed here fall through, and the tap does nothing.
            switch (state.Config.Id)
            {
                case "visit_friends":
                    SelectVisitFriendsBoat();
                    break;
                case "alsanor_network":
                    SelectAlsanorNetworkPlane();
                    break;
                case "storage":
                    SelectStorageCargoShip();
                    break;
                case "mailbox":
                    SelectMailbox();
                    break;
                case "truck":
                    SelectDailyLoginBonusTruck();
                    break;
            }
        }

        private void SelectMailbox()
        {
            // When the mailbox constants mark it inactive, the tap is ignored and no tooltip is
            // shown.
            if (ConstantsConfigService.MailboxConstantsConfig.IsActive)
            {
                InjectionService.Inject(new OpenMailboxCommand()).Execute();
            }
        }

        private void SelectVisitFriendsBoat()
        {
            if (SceneStateService.IsIsoItemUnlocked(state.Config))
            {
                OpenVisitFriendsPopup();
            }
            else
            {
                InjectionService.Inject(new ExecuteTooltipActionCommand(state)).Execute();
            }
        }

        private void OpenVisitFriendsPopup()
        {
            // The tap is tracked before the popup command runs. The popup is opened without an
            // origin, so OpenFriendsListPopupCommand looks for an active boat tooltip to anchor
            // it.
            InjectionService.Inject(new TrackVisitFriendsTooltipCommand()).Execute();
            InjectionService.Inject(new OpenFriendsListPopupCommand()).Execute();
        }

        private void SelectAlsanorNetworkPlane()
        {
            if (SceneStateService.IsIsoItemUnlocked(state.Config))
            {
                OpenAlsanorNetworkPopup();
            }
            else
            {
                // Only the locked path sends this ui_usage event; the unlocked path passes
                // "iso_open_promo" to the popup command instead.
                var trackingData = new Dictionary<string, object>();
                trackingData.SafeAdd("user_action", "iso_locked_promo");
                trackingData.SafeAdd("stype", "pp_plane");
                trackingData.SafeAdd("feature", "pp_plane_xlink");
                TrackingService.Track("ui_usage", trackingData);
                InjectionService.Inject(new ExecuteTooltipActionCommand(state)).Execute();
            }
        }

        private void OpenAlsanorNetworkPopup()
        {
            InjectionService.Inject(new OpenAlsanorNetworkPopupCommand("iso_open_promo")).Execute();
        }

        private void SelectStorageCargoShip()
        {
            // Opening storage is asynchronous, so its coroutine is started here; when storage
            // cannot be opened, the tooltip action runs instead.
            if (StorageStateService.CanOpenStorage())
            {
                InjectionService.Inject(new OpenStorageCommand("tap_ship")).Execute().StartAndCatch();
            }
            else
            {
                InjectionService.Inject(new ExecuteTooltipActionCommand(state)).Execute();
            }
        }

        private void SelectDailyLoginBonusTruck()
        {
            // Unlike the other items, the truck has no unlock or availability check.
            InjectionService.Inject(new OpenDailyLoginBonusPopupCommand()).Execute();
        }
    }
}
