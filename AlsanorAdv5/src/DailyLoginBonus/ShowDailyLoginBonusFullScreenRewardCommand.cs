/*
 * Presents a claimed non-iso daily reward in fullscreen. Execute notifies the daily login
 * controller before the claim, force-loads the fullscreen popup, shows it with a normal or special
 * gift box and waits for it to finish. It then flies resource doobers from the card's reward
 * image, and only after that resumes HUD updates and calls AfterRewardClaim.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FullscreenReward;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.DailyLoginBonus
{
    public class ShowDailyLoginBonusFullScreenRewardCommand : ICommandAsync
    {
        /// <summary>
        /// Claim has already been called on this controller in ClaimDailyLoginRewardCommand before
        /// this command is created.
        /// </summary>
        private readonly RewardController rewardController;
        private readonly RectTransform cardRewardTransform;
        private readonly bool isSpecialReward;

        public ShowDailyLoginBonusFullScreenRewardCommand(RewardController rewardController, bool isSpecialReward, RectTransform cardRewardTransform)
        {
            this.rewardController = rewardController;
            this.cardRewardTransform = cardRewardTransform;
            this.isSpecialReward = isSpecialReward;
        }

        [Inject] 
        public InjectionService InjectionService { private get; set; }

        [Inject] 
        public HudViewControllerService HudViewControllerService { private get; set; }

        [Inject]
        public DailyLoginBonusController DailyLoginBonusController { private get; set; }

        [Inject] 
        public PopupLoader PopupLoader { private get; set; }

        [Inject]
        public UICameraService UICameraService { private get; set; }

        public IEnumerator Execute()
        {
            DailyLoginBonusController.BeforeRewardClaim();
            return PopupLoader.ForceLoad<FullscreenRewardRoot, FullscreenRewardController>()
                .ContinueWith(controller => controller.ShowAndAwait<DailyLoginFullscreenRewardController>(rewardController, GetGiftBoxAssetIndex()))
                .ContinueWith(() => SpawnRewardDoobers(rewardController.Config))
                .ContinueWith(() =>
                {
                    HudViewControllerService.ContinueUpdates();
                    DailyLoginBonusController.AfterRewardClaim();
                });
        }

        private int GetGiftBoxAssetIndex()
        {
            const int normalReward = 0;
            const int specialReward = 1;
            // Index 0 for a normal day and 1 for a special day, passed to ShowAndAwait as the gift
            // box asset.
            return !isSpecialReward ? normalReward : specialReward;
        }

        private IEnumerator SpawnRewardDoobers(RewardConfig config)
        {
            // The card image's world position is converted to screen pixels through the UI camera,
            // so the doobers start where the card is drawn.
            var startPosition = (Vector2)UICameraService.UICamera.WorldToScreenPoint(cardRewardTransform.transform.position);
            var resourceType = config.GetResourceType();
            // Doobers use the sorting order of the daily login bonus canvas, read from its scene
            // root.
            var dooberParameters = DooberFlyConfigFactory.CreateChallengesTaskRewardDooberConfig(config, startPosition, DailyLoginBonusController.SceneRoot.Canvas.sortingOrder);
			
            return InjectionService.Inject(new ResourceDooberFlyCommand(resourceType, dooberParameters)).Execute();
        }
    }
}
