/*
 * Daily login bonus version of the shared fullscreen reward. SetReward stores the reward and fills
 * in the gift box sprite and the texts. The inherited ShowAndAwait then runs Prepare, the show
 * step and PostRewardAction in that order. SetReward must run first, because the overridden
 * Prepare reads the stored reward to load its pile sprite.
 */
using System;
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Features.Shared;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.DailyLoginBonus
{
    public class DailyLoginBonusFullscreenRewardController : FullscreenRewardController
    {
        private readonly DailyLoginBonusFullscreenRewardView view;
        /// <summary>
        /// Set only by SetReward, and Prepare dereferences it, so it must be assigned before
        /// ShowAndAwait runs.
        /// </summary>
        private RewardController rewardController;
        
        [Inject] public LocalisationService LocalisationService { private get; set; }
        
        public DailyLoginBonusFullscreenRewardController(DailyLoginBonusFullscreenRewardView view, Type underlayingPopupRootType)
            : base(view, null, underlayingPopupRootType)
        {
            this.view = view;
        }
        
        protected override IEnumerator Prepare()
        {
            return base.Prepare()
                .ContinueWith(() => rewardController.GetPileSprite())
                .ContinueWith(sprite =>
                {
                    view.RewardImage.sprite = sprite;
                    return sprite;
                });
        }
        
        protected override IEnumerator PostRewardAction()
        {
            // Blurs the isometric view for the daily login bonus popup before the base step shows
            // the HUD again.
            return BlurController.BlurAndAwait(BlurCamera.Isometry, typeof(DailyLoginBonusController))
                .ContinueWith(base.PostRewardAction);
        }
        
        public void SetReward(RewardController reward, bool isSpecialReward)
        {
            rewardController = reward;
            
            view.GiftBoxImage.sprite = isSpecialReward ? view.SpecialGiftBoxAsset : view.RegularGiftBoxAsset;
            
            var rewardTitle = rewardController.GetTitleText();
            var button = LocalisationService.GetText("popup.dlb.button.reward",
                "icon", rewardController.Config.ToTextMeshProIcon().ToFormattedString(),
                "amount", rewardController.Amount);
            SetLocalizedText(string.Empty, rewardTitle, button);
        }
    }
}
