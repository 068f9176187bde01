/*
 * Abstract base for a tip shop card inside a scroll list. Update stores the item config, creates a
 * reward controller, computes itemState, and sets the button's interactivity and texts. It then
 * waits for the animator to initialise before triggering the initial pose. A valid click calls
 * StartPurchase, which blocks the shop input and HUD updates and runs the purchase command. On
 * success it runs the HUD deduction and the subclass's ShowPurchaseSequence, then unblocks.
 * waitForAnimationState turns animation events from the view into awaitable states; Init creates
 * it and Dispose releases it.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FullscreenReward;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Hud;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
    public abstract class TipShopCardController : CellViewController<TipShopItemConfig, TipShopCard>
    {
        /// <summary>
        /// Each value is reached through animation events from the view's dispatcher, and
        /// waitForAnimationState awaits them. None is the starting state.
        /// </summary>
        protected enum AnimationState
        {
            None = -1,
            PurchaseHold,

            // purchase outro complete
            PurchaseOut,

            // unlock animation is complete -> start item's idle animation
            Unlocked,

            // item disappear animation is complete
            Disappeared,
        }

        /// <summary>
        /// UpdateItemState assigns these in priority order: Owned, then RequirementNotMet, then
        /// CantAfford, then CanBuy. Only a subclass sets Unlocks.
        /// </summary>
        protected enum ItemState
        {
            None = 0,
            Owned,
            RequirementNotMet,
            CantAfford,
            CanBuy,
            Unlocks
        }

        private static readonly int IdleAnimation = Animator.StringToHash("idle");
        private static readonly int OwnedIdleAnimation = Animator.StringToHash("idle_owned");
        /// <summary>
        /// These are protected so subclasses can trigger the purchase and continue steps inside
        /// their own sequences.
        /// </summary>
        protected static readonly int PurchaseAnimation = Animator.StringToHash("purchase");
        protected static readonly int PurchaseContinueToPurchaseHoldAnimation = Animator.StringToHash("purchase_hold");
        protected static readonly int PurchaseContinueToIdleAnimation = Animator.StringToHash("purchase_continue");
        protected static readonly int PurchaseContinueToOwnedAnimation = Animator.StringToHash("purchase_continue_owned");

        #pragma warning disable

        [Inject]
        public InjectionService InjectionService { protected get; set; }

        [Inject]
        public TipShopStateService TipShopStateService { protected get; set; }

        [Inject]
        public RewardControllerFactory RewardControllerFactory { private get; set; }

        [Inject]
        public LocalisationService LocalisationService { protected get; set; }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        [Inject]
        public BlurController BlurController { private get; set; }

        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }

        [Inject]
        public SceneStateService SceneStateService { protected get; set; }

        [Inject]
        public HudViewControllerService HudViewControllerService { protected get; set; }

        #pragma warning restore

        protected TipShopItemConfig itemConfig;
        protected RewardController rewardController;

        /// <summary>
        /// Shared by the awaits of a purchase chain. It is reset after each completed sequence.
        /// </summary>
        protected WaitForAnimationState<AnimationState> waitForAnimationState;

        /// <summary>
        /// Recomputed on every Update. Clicks, button interactivity and the initial animation all
        /// branch on this value.
        /// </summary>
        protected ItemState itemState;

        protected TipShopCardController() : base()
        {
        }

        public override void Init(TipShopCard view)
        {
            base.Init(view);

            // A repeated Init keeps the existing waiter. Dispose sets it to null, so a later Init
            // creates a new one.
            if (waitForAnimationState == null)
            {
                waitForAnimationState = new WaitForAnimationState<AnimationState>(
                    View.AnimationEventDispatcher,
                    AnimationState.None);
            }
        }

        public override void Update(TipShopItemConfig data, int index)
        {
            itemConfig = data;
            // A new reward controller is created on every Update, because the same card controller
            // can be given a different item.
            rewardController = RewardControllerFactory.Create(itemConfig.RewardConfig);

            // itemState must be set before UpdateButtonInteraction reads it.
            UpdateItemState();

            UpdateButtonInteraction();
            UpdateLocalisation();

            // The initial trigger waits for the animator to initialise and is tied to the card's
            // GameObject.
            View.Animator.WaitForInitialisation()
                .ContinueWith(() =>
                {
                    UpdateInitialAnimationState();
                })
                .StartAndCatch(GameObjectCancelation.CreateCancelationToken(View.gameObject));
        }

        protected virtual void UpdateItemState()
        {
            // Example: an unowned item that needs 30 stars, with the player at 20, becomes
            // RequirementNotMet and the cost is never checked.
            if (TipShopStateService.State.PurchasedItems.Contains(itemConfig.Id))
            {
                itemState = ItemState.Owned;

                return;
            }

            if (SceneStateService.TotalStars < itemConfig.StarsRequirement)
            {
                itemState = ItemState.RequirementNotMet;

                return;
            }

            if (!CurrencyStateService.CanBuy(itemConfig.Cost))
            {
                itemState = ItemState.CantAfford;

                return;
            }

            itemState = ItemState.CanBuy;
        }

        private void UpdateButtonInteraction()
        {
            // Only CantAfford disables the button. Locked cards stay clickable so a subclass can
            // react to the click.
            View.Button.interactable = itemState != ItemState.CantAfford;
        }

        protected virtual void UpdateInitialAnimationState()
        {
            if (itemState == ItemState.Owned)
                View.Animator.SetTrigger(OwnedIdleAnimation);
            else
                View.Animator.SetTrigger(IdleAnimation);
        }

        protected virtual void UpdateLocalisation()
        {
            View.Title.text = rewardController.GetTitleText();
            // The button shows the cost amount with an icon for the cost currency.
            View.Button.text = LocalisationService.GetText("tip_shop.item.cost",
                "icon", itemConfig.Cost.CurrencyType.ToTextMeshProIcon().ToFormattedString(),
                "amount", itemConfig.Cost.Amount);
        }

        public override void OnEnable()
        {
            View.Button.onClick.AddListener(HandleButtonClick);
        }

        public override void OnDisable()
        {
            // This removes every listener on the button, not only HandleButtonClick.
            View.Button.onClick.RemoveAllListeners();
        }

        public override void Dispose()
        {
            View.Button.onClick.RemoveAllListeners();

            // The waiter is disposed and cleared so that a later Init builds a fresh one.
            waitForAnimationState.SafeDispose();
            waitForAnimationState = null;

            base.Dispose();
        }

        protected virtual void HandleButtonClick()
        {
            if (itemState != ItemState.CanBuy) return;

            StartPurchase();
        }

        protected void StartPurchase()
        {
            // Input and HUD updates are blocked before the purchase command runs. They are
            // unblocked once the purchase sequence ends, or straight away when the command returns
            // false.
            BlockHudAndInput();

            bool purchased = InjectionService.Inject(new PurchaseTipShopItemCommand(
                itemConfig,
                rewardController)).Execute();

            if (purchased)
            {
                InjectionService.Inject(new SetTipShopInputActiveCommand(false)).Execute();

                // Steps run in order: refresh the HUD counter, play the subclass purchase
                // sequence, then unblock. The chain is tied to the card's GameObject.
                DeductCostAtHud()
                    .ContinueWith(ShowPurchaseSequence)
                    .ContinueWith(() =>
                    {
                        UnblockHudAndInput();
                    })
                    .StartAndCatch(GameObjectCancelation.CreateCancelationToken(View.gameObject));
            }
            else
            {
                UnblockHudAndInput();
            }
        }

        private void BlockHudAndInput()
        {
            InjectionService.Inject(new SetTipShopInputActiveCommand(false)).Execute();
            HudViewControllerService.PreventUpdates();
        }

        protected abstract IEnumerator ShowPurchaseSequence();

        private IEnumerator DeductCostAtHud()
        {
            ResourceType resourceType = itemConfig.Cost.CurrencyType.ToResourceType();
            // Only a HUD counter that exists for the cost's resource type is force-updated. The
            // half-second wait happens in either case.
            if (HudViewControllerService.HasController(resourceType))
            {
                HudViewControllerService.GetController(resourceType).ForceUpdateResource(true);
            }

            return Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond);
        }

        private void UnblockHudAndInput()
        {
            InjectionService.Inject(new SetTipShopInputActiveCommand(true)).Execute();
            HudViewControllerService.ContinueUpdates();
        }

        /// <summary>
        /// Waits for the PurchaseHold event, force-loads the fullscreen reward popup, and attaches
        /// the optional action to its button. It then shows the reward for this card, waits for it,
        /// and unblurs at the end.
        /// </summary>
        protected IEnumerator AwaitFullscreenReward(Action rewardButtonClickAction = null)
        {
            return waitForAnimationState.Await(AnimationState.PurchaseHold)
                .ContinueWith(() => PopupLoader.ForceLoad<FullscreenRewardRoot, FullscreenRewardController>(true))
                .ContinueWith(controller =>
                {
                    if (rewardButtonClickAction != null)
                    {
                        controller.SceneRoot.FullscreenRewardButton.onClick.AddListener(() =>
                        {
                            rewardButtonClickAction();
                        });
                    }

                    return controller;
                })
                .ContinueWith(controller => controller.ShowAndAwait<GenericFullscreenRewardController>(rewardController))
                .ContinueWith(() => BlurController.Unblur());
        }

        protected void UpdateShopCards()
        {
            // The whole shop list is refreshed through a command, so every card recomputes its
            // state after a purchase.
            InjectionService.Inject(new UpdateTipShopListCommand()).Execute();
        }
    }
}
