/*
 * Drives the star box HUD button: its badge shows the combined number of star boxes and mastery
 * boxes, and a click opens the star box popup with the button's transform passed along.
 */
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandUI
{
    public class StarBoxButtonViewController : NotificationIslandButtonController
    {
        [Inject]
        public StarBoxStateService StarBoxStateService
        {
            private get;
            set;
        }

        public override void Init(NotificationIslandButtonView view)
        {
            base.Init(view);
            // The button is enabled before the first Refresh fills the badge.
            SetEnabled(true);
            Refresh();
        }

        public override void Refresh()
        {
            // For example, 2 star boxes and 1 mastery box show 3.
            int count = StarBoxStateService.GetAmount(BoxType.StarBox) + StarBoxStateService.GetAmount(BoxType.MasteryBox);
            NotificationBadgeController.Display(count);
        }

        protected override void OnButtonClicked()
        {
            InjectionService.Inject(new OpenStarBoxPopupCommand(NotificationIslandButtonView.ButtonTransform)).Execute();
        }
    }
}
