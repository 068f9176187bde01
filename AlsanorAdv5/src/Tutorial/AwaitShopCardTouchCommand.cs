/*
 * Tutorial step that waits for the shop card currently in focus to be touched and then records the
 * BuyChairs funnel step.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial {

    public class AwaitShopCardTouchCommand : ICommandAsync {

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public ShopPopupController ShopPopupController { private get; set; }

        public IEnumerator Execute() {
            // The focused card is read once when Execute is called and cast to the default card
            // type. Its RectTransform and the animator of its coins button are what the touch wait
            // uses.
            DefaultShopCard card = ShopPopupController.GetCurrentFocusedShopCardView() as DefaultShopCard;

            return Coroutines.Coroutines.ContinueWith(
                InjectionService.Inject(
                    new AwaitTouchCommand(card.GetComponent<RectTransform>(), card.CoinsButton.animator)
                ).Execute(),
                () => TrackingService.TrackFunnel(FunnelTrackingStep.BuyChairs)
            );
        }
    }
}
