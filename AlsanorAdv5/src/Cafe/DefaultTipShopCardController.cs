/*
 * Drives a standard tip shop card on top of the shared card flow. It adds an Unlocks state for a
 * buyable item whose id is still in the cache state, and adds locked idle, locked click and unlock
 * animations. A purchase chains these steps: the purchase animation, the fullscreen reward, the
 * continue animation, an optional resource flight, and finally a refresh of the shop list. Each
 * step waits on the inherited waitForAnimationState, and each step reads the inherited itemState.
 * Update runs the base flow first and then loads the reward sprite asynchronously.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
    public class DefaultTipShopCardController : TipShopCardController
    {
        /// <summary>
        /// Trigger hashes are computed once; the names must match the triggers in the card's
        /// animator controller.
        /// </summary>
        private static readonly int LockedIdleAnimation = Animator.StringToHash("idle_locked");
        private static readonly int LockedClickedAnimation = Animator.StringToHash("locked_click");
        private static readonly int UnlockAnimation = Animator.StringToHash("unlock");
        private static readonly int OwnedContinueToDisappear = Animator.StringToHash("owned_continue_disappear");

        /// <summary>
        /// One instance is shared by every Unlock call instead of being allocated per call.
        /// </summary>
        private static readonly WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

        [Inject]
        public CacheStateService CacheStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        /// <summary>
        /// The `as` cast yields null if the view is not a DefaultTipShopCard; TipShopListController
        /// pairs this controller type with the default card template.
        /// </summary>
        public DefaultTipShopCard View
        {
            get { return base.View as DefaultTipShopCard; }
        }

        public DefaultTipShopCardController() : base()
        {
        }

        protected override void UpdateLocalisation()
        {
            base.UpdateLocalisation();

            View.Subtitle.text = rewardController.GetSubtitleText();

            // The star shortfall is computed in every state, for example a requirement of 30 with
            // 22 stars gives "8". Once the requirement is met, this value is zero or negative.
            string starText = (itemConfig.StarsRequirement - SceneStateService.TotalStars).ToString();
            View.LockedSubtitle.text = LocalisationService.GetText(
                "tip_shop.item.locked",
                "icon", TextMeshProConstants.Stars.ToFormattedString(),
                "amount", starText);
            View.LockedButtonText.text = LocalisationService.GetText("popup.shop.locked_button");
        }

        protected override void UpdateItemState()
        {
            base.UpdateItemState();

            // Only a card that is otherwise buyable can become Unlocks. The id stays in the cache
            // until Unlock removes it, so the unlock plays once.
            if (itemState == ItemState.CanBuy && CacheStateService.State.UnlockedTipShopItems.Contains(itemConfig.Id))
            {
                itemState = ItemState.Unlocks;
            }
        }

        protected override void UpdateInitialAnimationState()
        {
            // Locked cards show the locked idle pose. Unlocks starts the delayed unlock. Every
            // other state falls back to idle or owned idle.
            if (itemState == ItemState.RequirementNotMet)
            {
                View.Animator.SetTrigger(LockedIdleAnimation);
            }
            else if (itemState == ItemState.Unlocks)
            {
                Unlock();
            }
            else
            {
                base.UpdateInitialAnimationState();
            }
        }

        protected override void HandleButtonClick()
        {
            // A click on a locked card plays feedback and nothing else. Clicks in Owned,
            // CantAfford or Unlocks state are ignored.
            if (itemState != ItemState.CanBuy)
            {
                if (itemState == ItemState.RequirementNotMet)
                {
                    View.Animator.SetTrigger(LockedClickedAnimation);
                }

                return;
            }

            StartPurchase();
        }

        protected override IEnumerator ShowPurchaseSequence()
        {
            // For a drink reward, the drink selector list is refreshed before the purchase
            // animation starts.
            if (itemConfig.RewardConfig.Type == RewardType.Drink)
            {
                InjectionService.Inject(new UpdateDrinkSelectorListCommand()).Execute();
            }

            View.Animator.SetTrigger(PurchaseAnimation);

            // The optional action runs when the fullscreen reward button is clicked. It moves the
            // card into its hold pose while the popup is shown.
            return AwaitFullscreenReward(() =>
                {
                    View.Animator.SetTrigger(PurchaseContinueToPurchaseHoldAnimation);
                })
                .ContinueWith(() => PlayAndAwaitPurchaseContinueAnimation())
                .ContinueWith(() => TrySpawnDoobers())
                .ContinueWith(() =>
                {
                    UpdateShopCards();
                });
        }

        private IEnumerator PlayAndAwaitPurchaseContinueAnimation()
        {
            // A buy-once item goes on to the owned pose and then waits for its disappear
            // animation. A repeatable item returns to idle after the purchase outro.
            if (itemConfig.CanBeBoughtOnce)
            {
                View.Animator.SetTrigger(PurchaseContinueToOwnedAnimation);
                return waitForAnimationState.Await(AnimationState.PurchaseOut)
                    .ContinueWith(() => View.Animator.SetTrigger(OwnedContinueToDisappear))
                    .ContinueWith(() => waitForAnimationState.Await(AnimationState.Disappeared))
                    .ContinueWith(() => waitForAnimationState.Reset());
            }
            else
            {
                View.Animator.SetTrigger(PurchaseContinueToIdleAnimation);
                return waitForAnimationState.Await(AnimationState.PurchaseOut)
                    .ContinueWith(() => waitForAnimationState.Reset());
            }
        }

        private IEnumerator TrySpawnDoobers()
        {
            // A buy-once item spawns no flying resources; the empty coroutine lets the chain
            // continue straight away.
            if (itemConfig.CanBeBoughtOnce) return Coroutines.Coroutines.Empty();

            var resource = new DooberResource()
            {
                Type = itemConfig.RewardConfig.GetResourceType(), Amount = itemConfig.RewardConfig.Amount
            };
            // The resources fly from the item image toward the resource counter. The position is
            // projected through the canvas camera, and the sorting order is one above the card's
            // canvas so they draw on top.
            DooberFlyConfig config = new DooberFlyConfig()
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = resource,
                ScreenPos = View.ParentCanvas.worldCamera.WorldToScreenPoint(View.ItemImage.transform.position),
                SortingOrder = View.ParentCanvas.sortingOrder + 1,
                ShowFlourish = true,
                BlockInput = true
            };
            return InjectionService.Inject(new ResourceDooberFlyCommand(resource.Type, config)).Execute();
        }

        private void Unlock()
        {
            // The guard stops a second run once the state has left Unlocks.
            if (itemState != ItemState.Unlocks)
                return;

            // The id is removed from the cache and saved, then the state is recomputed. Because
            // the id is gone, the card no longer reports Unlocks.
            GameStateService.Save(() => CacheStateService.State.UnlockedTipShopItems.Remove(itemConfig.Id));
            UpdateItemState();

            // The card starts in the locked pose so the unlock animation plays from the locked
            // look.
            View.Animator.SetTrigger(LockedIdleAnimation);

            // delay unlock a bit for a more dynamic experience
            ((IEnumerator)Coroutines.Coroutines.Yield(waitForEndOfFrame).ContinueWith(() => AwaitConstants.WaitOneSecond))
                .ContinueWith(() => View.Animator.SetTrigger(UnlockAnimation))
                .ContinueWith(() => waitForAnimationState.Await(AnimationState.Unlocked))
                .ContinueWith(() =>
                {
                    waitForAnimationState.Reset();
                    // itemState was recomputed above, so this call takes the base idle path and
                    // does not call Unlock again.
                    UpdateInitialAnimationState();
                })
                .StartAndCatch(GameObjectCancelation.CreateCancelationToken(View.gameObject));
        }

        public override void Update(TipShopItemConfig data, int index)
        {
            base.Update(data, index);
            // The image loads after base.Update, so the state, texts and reward controller are
            // already set.
            DownloadRewardImage();
        }

        private void DownloadRewardImage()
        {
            rewardController
                .GetPileSprite()
                .ContinueWith(sprite =>
                {
                    Sprite image = sprite;
                    View.ItemImage.sprite = image;
                    return image;
                })
                .ContinueWith(() =>
                {
                    // The spinner is hidden only after the sprite has been assigned.
                    View.LoadingSpinner.gameObject.SetActive(false);
                })
                .StartAndCatch(GameObjectCancelation.CreateCancelationToken(View.gameObject));
        }
    }
}
