/*
 * Shows a daily login reward in fullscreen, with a chosen gift box sprite, a reveal animation in
 * place of the generic show animation, and a blank title. Waiting for the claim button works as in
 * the base presenter.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using System.Collections;

#pragma warning disable 0649

namespace Alsanor.Adv5.FullscreenReward
{
    public class DailyLoginFullscreenRewardController : GenericFullscreenRewardController
    {
        public override void Init(FullscreenRewardRoot sceneRoot, RewardController reward, int giftBoxAsset)
        {
            base.Init(sceneRoot, reward, giftBoxAsset);
            // giftBoxAsset indexes GiftBoxAssets directly, so it must fall inside the array; the
            // caller's default of 0 picks the first sprite.
            view.GiftBoxImage.sprite = view.GiftBoxAssets[giftBoxAsset];
        }

        private static readonly int RevealTrigger = Animator.StringToHash("reveal");
        
        public override IEnumerator ShowAndAwait()
        {
            LoadRewardImage();
            view.gameObject.SetActive(true);
            view.FullscreenRewardAnimator.SetTrigger(RevealTrigger);
            return waitForButtonClick.Await();
        }

        protected override void SetLocalisation()
        {
            base.SetLocalisation();
            view.RewardTitleText.text = string.Empty;
        }
    }
}
