/*
 * Drives a notification button whose badge shows how many star and mastery boxes are held in
 * total. Clicking the button opens the star box popup from the button's transform.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class StarBoxButtonViewController : NotificationButtonViewController
    {
        [Inject]
        public StarBoxStateService StarBoxStateService { private get; set; }

        public override void Init(NotificationButtonView view)
        {
            base.Init(view);
            Refresh();
        }

        public void Refresh()
        {
            // Sums both box types, so 2 star boxes and 3 mastery boxes show a badge of 5. Init
            // sets the badge once, so Refresh has to be called again whenever the counts change.
            int amount = StarBoxStateService.GetAmount(BoxType.StarBox)
                         + StarBoxStateService.GetAmount(BoxType.MasteryBox);
            notificationBadgeController.Display(amount, true);
        }

        protected override void OnButtonClicked()
        {
            InjectionService.Inject(new OpenStarBoxPopupCommand(NotificationButtonView.ButtonTransform, false)).Execute();
        }
    }
}
