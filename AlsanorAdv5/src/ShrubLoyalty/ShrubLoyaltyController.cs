/*
 * Scene controller for the loyalty card overlay. Init creates three LoyaltyCardControllers for the
 * root's card views, sizes each to the required stamp count and reward, and sets one localized
 * title on all three. ShowStamp and ShowReward block island exit, update only the main card's
 * stamps, and fire a scene animator trigger. Each returns a coroutine that re-enables exit after a
 * fixed wait, after the reward flight in ShowReward's case.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using UnityEngine;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.ShrubLoyalty
{
    public class ShrubLoyaltyController : SceneController<ShrubLoyaltyController, ShrubLoyaltyRoot>
    {
        private static readonly int ShowTrigger = Animator.StringToHash("show");
        private static readonly int ShowCompletedTrigger = Animator.StringToHash("show_complete");
        [Inject] public VisitFriendsConfigService VisitFriendsConfigService { private get; set; }
        [Inject] public VisitFriendsStateService VisitFriendsStateService { private get; set; }
        [Inject] public HudController HudController { private get; set; }
        [Inject] public FriendsIslandUIController FriendsIslandUIController { private get; set; }

        private LoyaltyCardController loyaltyCardController;
        private LoyaltyCardController newLoyaltyCardBackController;
        private LoyaltyCardController newLoyaltyCardFrontController;

        /// <summary>
        /// The card controllers are built and laid out before base.Init runs.
        /// </summary>
        public override IEnumerator Init()
        {
            loyaltyCardController = InjectionService.Inject(new LoyaltyCardController(SceneRoot.LoyaltyCardView));
            newLoyaltyCardBackController =
                InjectionService.Inject(new LoyaltyCardController(SceneRoot.NewLoyaltyCardBackView));
            newLoyaltyCardFrontController =
                InjectionService.Inject(new LoyaltyCardController(SceneRoot.NewLoyaltyCardFrontView));

            loyaltyCardController.Init(
                VisitFriendsStateService.GetRequiredLoyaltyStampCount(),
                VisitFriendsConfigService.LoyaltyConfig.RewardConfig);
            newLoyaltyCardBackController.Init(
                VisitFriendsStateService.GetRequiredLoyaltyStampCount(),
                VisitFriendsConfigService.LoyaltyConfig.RewardConfig);
            newLoyaltyCardFrontController.Init(
                VisitFriendsStateService.GetRequiredLoyaltyStampCount(),
                VisitFriendsConfigService.LoyaltyConfig.RewardConfig);

            InitTexts();

            return base.Init();
        }
        
        /// <summary>
        /// Island exit is re-enabled only when the returned coroutine finishes two seconds later,
        /// so the caller has to run it to the end.
        /// </summary>
        public IEnumerator ShowStamp()
        {
            FriendsIslandUIController.DisableIslandExit();
            UpdateCardView();
            SceneRoot.Animator.SetTrigger(ShowTrigger);
            return Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.Yield(AwaitConstants.WaitTwoSeconds), () =>
            {
                FriendsIslandUIController.EnableIslandExit();
            });
        }

        /// <summary>
        /// Sequence: half-second wait, reward doobers, another half second, then exit is
        /// re-enabled.
        /// </summary>
        public IEnumerator ShowReward()
        {
            FriendsIslandUIController.DisableIslandExit();
            UpdateCardView(true);
            SceneRoot.Animator.SetTrigger(ShowCompletedTrigger);
            return Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond),
                    ShowRewardDoobers)
                .ContinueWith(() => Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond))
                .ContinueWith(() =>
                {
                    FriendsIslandUIController.EnableIslandExit();
                });
        }

        /// <summary>
        /// Shows LoyaltyProgress stamps, or a full card when showAllCollected is set; the newest
        /// stamp animates. With 5 required and progress 3, slot 3 plays stamp.
        /// </summary>
        private void UpdateCardView(bool showAllCollected = false)
        {
            loyaltyCardController.ShowStamps(
                !showAllCollected ? VisitFriendsStateService.State.LoyaltyProgress : VisitFriendsStateService.GetRequiredLoyaltyStampCount(), 
                true);
        }

        /// <summary>
        /// The doober origin is projected to screen space through the canvas's worldCamera. The
        /// energy HUD is shown, energy flies, a one-second wait follows, and the HUD is hidden.
        /// </summary>
        private IEnumerator ShowRewardDoobers()
        {
            var dooberOriginWorldPosition = SceneRoot.LoyaltyCardView.RewardItemView.RewardDooberOrigin.position;
            var dooberOriginScreenPosition =
                SceneRoot.Canvas.worldCamera.WorldToScreenPoint(dooberOriginWorldPosition);
            var dooberConfig = DooberFlyConfigFactory.CreateChallengesTaskRewardDooberConfig(
                VisitFriendsConfigService.LoyaltyConfig.RewardConfig, 
                dooberOriginScreenPosition,
                SceneRoot.Canvas.sortingOrder);
            
            return HudController.Display(HudGroupType.EnergyReward)
                .ContinueWith(() => InjectionService.Inject(
                    new ResourceDooberFlyCommand(ResourceType.Energy, dooberConfig, true)).Execute())
                .ContinueWith(() => Coroutines.Coroutines.Yield(AwaitConstants.WaitOneSecond))
                .ContinueWith(() => HudController.Hide(false));
        }

        private void InitTexts()
        {
            var title = LocalisationService.GetText("visit_friends.loyalty.title");
            SceneRoot.LoyaltyCardView.CardTitle.text = title;
            SceneRoot.NewLoyaltyCardBackView.CardTitle.text = title;
            SceneRoot.NewLoyaltyCardFrontView.CardTitle.text = title;
        }
    }
}
