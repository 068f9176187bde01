/*
 * Fills a TokenEventRewardView from a set of rewards. For each reward, by index, it sets the
 * description text and colour and loads the reward's pile sprite. The loads run one after another
 * in a single chained coroutine that is kept as loadingFuture, and Dispose disposes it together
 * with any item UI controller. A reward at index i uses RewardImages[i], RewardTexts[i] and
 * LoadingSpinners[i], so each array needs at least as many entries as there are rewards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    public class TokenEventRewardController : IDisposable
    {
        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        private TokenEventRewardView view;
        private Future<object> loadingFuture;
        private IEnumerable<RewardController> rewards;
        private IsoItemUIController isoItemUiController;

        public void Init(IEnumerable<RewardController> rewardControllers, TokenEventRewardView view)
        {
            rewards = rewardControllers;
            this.view = view;
            // The item view stays hidden until an item reward finishes loading.
            if (view.IsoItemUiView != null)
            {
                view.IsoItemUiView.gameObject.SetActive(false);
            }

            LoadRewardImages();
            InitText();
        }

        public void Dispose()
        {
            loadingFuture.SafeDispose();
            isoItemUiController.SafeDispose();
        }

        private void InitText()
        {
            rewards.ForEachWithIndex((controller, i) =>
            {
                var viewInfo = InjectionService.Inject(new RewardViewInfo(controller));
                view.RewardTexts[i].text = viewInfo.GetDescriptionText();
                view.RewardTexts[i].color = viewInfo.GetColor();
            });
            if (view.Description.IsNotNull())
            {
                view.Description.text = LocalisationService.GetText("events.token_event.popup.choice");
            }
        }

        private void LoadRewardImages()
        {
            // Each reward's load is appended to this chain, so sprites load in order, one at a
            // time.
            IEnumerator coroutine = Coroutines.Coroutines.Empty();
            rewards.ForEachWithIndex((controller, i) =>
            {
                // Every reward shows its spinner immediately, before any load in the chain has
                // run.
                SetRewardLoading(i, true);
                coroutine = coroutine.ContinueWith(() => controller.GetPileSprite(null))
                    .ContinueWith(sprite =>
                    {
                        if (view != null)
                        {
                            // An item reward with an item view present shows the item UI in place
                            // of the image and spinner. Any other reward shows its sprite. Only
                            // one item UI controller is kept.
                            if (controller is IsoItemRewardController itemController && view.IsoItemUiView != null)
                            {
                                view.RewardImages[i].gameObject.SetActive(false);
                                view.LoadingSpinners[i].SetActive(false);
                                view.IsoItemUiView.gameObject.SetActive(true);
                                isoItemUiController = InjectionService.Inject(new IsoItemUIController(view.IsoItemUiView));
                                isoItemUiController.Init(itemController.RewardConfig);
                                view.RewardImages[i].gameObject.SetActive(false);
                            }
                            else
                            {
                                view.RewardImages[i].gameObject.SetActive(true);
                                view.RewardImages[i].sprite = sprite;
                                SetRewardLoading(i, false);
                            }
                        }
                    });
            });

            // StartAndCatch starts the whole chain; the returned future is what Dispose later
            // disposes.
            loadingFuture = coroutine.StartAndCatch();
        }
        
        /// <summary>
        /// The image and the spinner for the same index are always shown in opposite states.
        /// </summary>
        private void SetRewardLoading(int i, bool isLoading)
        {
            view.RewardImages[i].gameObject.SetActive(!isLoading);
            view.LoadingSpinners[i].SetActive(isLoading);
        }
    }
}
