/*
 * Fills one card's content: its texts, its reward picture and its glow. Init can run many times
 * for the same card, because the card controller calls it on every view update and page change, so
 * each run disposes the previous sprite load and iso item controller before starting new ones.
 * Claimed days show the real reward art loaded asynchronously, unclaimed days show a normal or
 * special box sprite, and the final day shows an iso item preview. Descriptions follow the same
 * split.
 */
using System;
using System.Collections;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.DailyLoginBonus
{
    public class DailyLoginBonusCardContentController : IDisposable
    {
        private readonly DailyLoginBonusCardContentView view;
        private readonly DailyLoginBonusCardViewData data;

        [Inject]
        public LocalisationService LocalisationService { private get; set; }
        
        [Inject]
        public RewardControllerFactory RewardControllerFactory { private get; set; }
        
        [Inject]
        public IsoItemConfigService IsoItemConfigService { private get; set; }
        
        [Inject]
        public InjectionService InjectionService { private get; set; }

        /// <summary>
        /// Local position of the view captured at construction; the card controller uses it as the
        /// content offset for every day but the current one.
        /// </summary>
        public Vector3 ContainerPos { get; private set; }

        private Future<object> loadSpriteCoroutine;
        private IsoItemUIController isoItemUiController;
        private readonly Log Log = Log.Logger<DailyLoginBonusCardContentController>();

        public DailyLoginBonusCardContentController(DailyLoginBonusCardContentView view, DailyLoginBonusCardViewData data)
        {
            this.view = view;
            this.data = data;
            ContainerPos = view.transform.localPosition;
        }

        public void Init()
        {
            // Both reward visuals start hidden, and InitRewardSprite then turns one of them on.
            if (view.IsoItemUiView != null)
            {
                view.IsoItemUiView.gameObject.SetActive(false);
                view.RewardImage.gameObject.SetActive(false);
            }

            InitText();
            InitRewardSprite();
            var isCurrentDay = data.IsCurrentDay();
            SetGlowActive(isCurrentDay);
        }

        public void SetGlowActive(bool value)
        {
            view.BackgroundGlow.SetActive(value);
            view.ForegroundGlow.SetActive(value);
        }

        public void Dispose()
        {
            loadSpriteCoroutine.SafeDispose();
            isoItemUiController.SafeDispose();
        }

        private void InitRewardSprite()
        {
            var rewardController = RewardControllerFactory.Create(data.GetReward());
            loadSpriteCoroutine.SafeDispose();
            isoItemUiController.SafeDispose();
            if (data.IsFinalDay())
            {
                // The final day's reward is cast to IsoItemRewardController, so that day must
                // carry an iso item reward and the view must have an IsoItemUiView.
                var config = ((IsoItemRewardController)rewardController).RewardConfig;
                view.IsoItemUiView.gameObject.SetActive(true);
                isoItemUiController = InjectionService.Inject(new IsoItemUIController(view.IsoItemUiView));
                loadSpriteCoroutine = isoItemUiController.InitAsync(config).StartAndCatch();
            }
            else
            {
                view.RewardImage.gameObject.SetActive(true);
                if (data.HasClaimed())
                {
                    // Claimed days fetch the reward's pile sprite asynchronously and set it when
                    // ready; a failure only logs a warning with the reward id and leaves the
                    // current sprite.
                    loadSpriteCoroutine = ((IEnumerator)RewardControllerFactory.Create(data.GetReward())
                        .GetPileSprite()
                        .ContinueWith(sprite =>
                        {
                            var result = sprite;
                            view.RewardImage.sprite = result;
                            return result;
                        }))
                        .Catch(e => Log.Warn("unable to load reward sprite {0}", data.GetReward().Id))
                        .Start();
                }
                else
                {
                    // Unclaimed days show a box sprite instead of the actual reward.
                    view.RewardImage.sprite = data.IsSpecialDay() ? view.UnClaimedRewardSpecial : view.UnClaimedRewardNormal;
                }
            }
        }

        private void InitText()
        {
            view.ClaimButtonText.text = LocalisationService.GetText("popup.dlb.button.claim");
            view.DayTitleText.text = LocalisationService.GetText("popup.dlb.card.title");
            // Shown numbering is one-based: dayIndex 0 displays "1".
            view.DayNumberText.text = (data.dayIndex + 1).ToString();
            view.RewardText.text = GetDescriptionText();
            view.ClaimedStampText.text = LocalisationService.GetText("popup.dlb.claimed");
        }

        private string GetDescriptionText()
        {
            var reward = data.GetReward();
            // The actual reward is described once the day is claimed, and always on the final day;
            // otherwise a normal or special box text is shown.
            if (data.state.HasClaimed(data.dayIndex) || data.state.IsFinalDay(data.dayIndex))
            {
                return reward.Type != RewardType.Iso ? GetRewardText(reward) : GetIsoRewardText(reward);
            }

            return data.state.IsSpecialDay(data.dayIndex) ?
                LocalisationService.GetText("popup.dlb.card.special_box") :
                LocalisationService.GetText("popup.dlb.card.box");
        }

        private string GetIsoRewardText(RewardConfig reward)
        {
            var rewardIcon = TextMeshProConstants.Flowers.ToFormattedString();
            // Iso rewards are described by the flowers the item adds on construction, shown with
            // the flowers icon, instead of by RewardConfig.Amount.
            var amount = IsoItemConfigService.GetConfig(reward.Id).Value.GetFlowersAddedOnConstruction();
            return GetRewardText(rewardIcon, amount);
        }

        private string GetRewardText(RewardConfig reward)
        {
            return GetRewardText(reward.ToTextMeshProIcon().ToFormattedString(), reward.Amount);
        }

        private string GetRewardText(string icon, int amount)
        {
            return LocalisationService.GetText("popup.dlb.reward", "icon", icon, "amount", amount);
        }
    }
}
