/*
 * Controls the drink-upgrade card. After base.Update, it counts the remaining upgrades from the
 * state. When exactly one remains and the item can be bought, the card uses the max animations and
 * flags its reward controller as the max upgrade. The value texts show the current energy per
 * drink and that value plus the upgrade amount. The purchase sequence mirrors the default card but
 * spawns no resources. When the reward button is clicked, the texts are refreshed from the next
 * remaining upgrade.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
    public class UpgradeTipShopCardController : TipShopCardController
    {
        private static readonly int MaxIdleAnimation = Animator.StringToHash("idle_max");
        private static readonly int PurchaseContinueToMaxIdleAnimation = Animator.StringToHash("purchase_continue_max");
        private static readonly int PurchaseMaxAnimation = Animator.StringToHash("purchase_max");
        private static readonly int OwnedContinueToOwnedIdle = Animator.StringToHash("owned_continue_idle");

        public UpgradeTipShopCard View
        {
            get { return base.View as UpgradeTipShopCard; }
        }

        [Inject]
        public CafeConfigService CafeConfigService { private get; set; }

        private int remainingUpgrades;

        public UpgradeTipShopCardController() : base()
        {
        }

        public override void Update(TipShopItemConfig data, int index)
        {
            base.Update(data, index);
            // The count is taken before the purchase, and the later animation choices compare it
            // with 1.
            remainingUpgrades = TipShopStateService.State.GetRemainingUpgrades(CafeConfigService.TipShopItems).Count;
        }

        protected override void UpdateInitialAnimationState()
        {
            // Example: with one upgrade left and enough currency, the card shows the max idle pose
            // and its reward controller is flagged as the max upgrade.
            if (itemState == ItemState.CanBuy && remainingUpgrades == 1)
            {
                View.Animator.SetTrigger(MaxIdleAnimation);
                ((DrinkUpgradeRewardController) rewardController).IsMaxUpgrade = true;
            }
            else
            {
                base.UpdateInitialAnimationState();
            }
        }

        protected override void UpdateLocalisation()
        {
            base.UpdateLocalisation();
            UpdateValueText(rewardController.Amount);
        }

        protected override IEnumerator ShowPurchaseSequence()
        {
            View.Animator.SetTrigger(remainingUpgrades == 1 ? PurchaseMaxAnimation : PurchaseAnimation);

            return AwaitFullscreenReward(() =>
                {
                    View.Animator.SetTrigger(PurchaseContinueToPurchaseHoldAnimation);

                    // This runs after the purchase command. If the state has no further upgrade,
                    // the next value is shown as equal to the current value.
                    TipShopItemConfig nextItem = TipShopStateService.State
                        .GetRemainingUpgrades(CafeConfigService.TipShopItems).FirstOrDefault();
                    UpdateValueText(nextItem != null ? nextItem.RewardConfig.Amount : 0);
                })
                .ContinueWith(() => PlayAndAwaitPurchaseContinueAnimation())
                .ContinueWith(() =>
                {
                    UpdateShopCards();
                });
        }

        private IEnumerator PlayAndAwaitPurchaseContinueAnimation()
        {
            IEnumerator waitForAnimation = waitForAnimationState.Await(AnimationState.PurchaseOut)
                .ContinueWith(() => waitForAnimationState.Reset());

            // This is the count after this purchase. From 2 left it becomes 1, which leads to the
            // max idle. From 1 left it becomes 0, which plays the owned pose and then owned idle.
            // Any other count returns to normal idle.
            switch (remainingUpgrades - 1)
            {
                case 1:
                    View.Animator.SetTrigger(PurchaseContinueToMaxIdleAnimation);
                    break;

                case 0:
                    // show special owned animation for the last purchase
                    View.Animator.SetTrigger(PurchaseContinueToOwnedAnimation);
                    waitForAnimation = waitForAnimation.ContinueWith(() => View.Animator.SetTrigger(OwnedContinueToOwnedIdle));
                    break;

                default:
                    View.Animator.SetTrigger(PurchaseContinueToIdleAnimation);
                    break;
            }

            return waitForAnimation;
        }

        private void UpdateValueText(int nextAmount)
        {
            // Example: an energy per drink of 3 with an amount of 2 shows "3" and "5".
            View.CurrentValueText.text = TipShopStateService.State.EnergyPerDrink.ToString();
            View.NextValueText.text = (TipShopStateService.State.EnergyPerDrink + nextAmount).ToString();
        }
    }
}
