/*
 * Presents a reward in fullscreen by default. Init binds it to the popup view and a reward, fills
 * in the texts, and wires the claim button and the animation event. ShowAndAwait then loads the
 * reward image, plays the show animation and returns a wait that ends after the button is tapped
 * and an animation event reports the hide. Subclasses adjust texts or the animation through the
 * virtual methods.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;
using System.Collections;

namespace Alsanor.Adv5.FullscreenReward
{
    public class GenericFullscreenRewardController : IFullscreenReward
    {
        protected FullscreenRewardRoot view;
        
        private Future loadingFuture;

        /// <summary>
        /// Completed by the animation event handler and reset on every Init, since one wait object
        /// serves each showing of this instance.
        /// </summary>
        protected readonly WaitForCompletion waitForButtonClick = new WaitForCompletion();
        private RewardController rewardController;
        
        private static readonly int ShowTrigger = Animator.StringToHash("show");
        private static readonly int HideTrigger = Animator.StringToHash("hide");

        private IsoItemUIController isoItemUiController;

        private readonly float IsoItemScaleOverwrite = 1.6f;

        [Inject] 
        public LocalisationService LocalisationService { protected get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public ClientConfigService ClientConfigService { private get; set; }

        [Inject]
        public IsoItemConfigService IsoItemConfigService { private get; set; }

        public virtual void Init(FullscreenRewardRoot sceneRoot, RewardController reward, int giftBoxAsset)
        {
            // view and rewardController are set first because SetLocalisation reads both.
            view = sceneRoot;
            rewardController = reward;
            SetLocalisation();
            SetupRewardButtonAction();
            SetupAnimationFinishedAction();
            waitForButtonClick.Reset();
        }

        public void Dispose()
        {
            loadingFuture.SafeDispose();
            isoItemUiController.SafeDispose();
        }

        protected virtual void SetLocalisation()
        {
            // The subtitle and claim text come from a RewardViewInfo built for the current reward;
            // the title uses a fixed key.
            var rewardViewInfo = InjectionService.Inject<RewardViewInfo>(new RewardViewInfo(rewardController));
            view.RewardTitleText.text = LocalisationService.GetText("popup.fullscreen_reward.title");
            view.RewardSubtitleText.text = rewardViewInfo.GetTitleText();
            view.FullscreenRewardButtonText.text = rewardViewInfo.GetClaimText();
        }

        protected void LoadRewardImage()
        {
            // The earlier image, the iso preview and any pending load are cleared before a new
            // load starts.
            view.RewardImage.SafeHideAndRemoveSpriteReference();
            view.IsoItemUiView.gameObject.SetActive(false);
            loadingFuture.SafeDispose();
            // Iso item rewards render through an IsoItemUIController preview scaled by 1.6; all
            // other rewards show a pile sprite in RewardImage.
            if (rewardController is IsoItemRewardController isoItemRewardController)
            {
                var isoItemConfig = isoItemRewardController.RewardConfig;
                view.IsoItemUiView.gameObject.SetActive(true);
                isoItemUiController = InjectionService.Inject<IsoItemUIController>(new IsoItemUIController(view.IsoItemUiView));
                isoItemUiController.ScaleMultiplier = IsoItemScaleOverwrite;
                loadingFuture = isoItemUiController.InitAsync(isoItemConfig).StartAndCatch();
            }
            else
            {
                // The image object is activated only after its sprite has been assigned.
                loadingFuture = rewardController.GetPileSprite().ContinueWith(sprite =>
                {
                    Sprite rewardSprite = sprite;
                        view.RewardImage.sprite = rewardSprite;
                    return rewardSprite;
                }).ContinueWith(() =>
                {
                    view.RewardImage.gameObject.SetActive(true);
                }).StartAndCatch();
            }
        }

        /// <summary>
        /// Image loading runs in the background, and the returned wait does not depend on it
        /// finishing.
        /// </summary>
        public virtual IEnumerator ShowAndAwait()
        {
            LoadRewardImage();
            view.gameObject.SetActive(true);
            view.FullscreenRewardAnimator.SetTrigger(ShowTrigger);
            return waitForButtonClick.Await();
        }

        private void SetupRewardButtonAction()
        {
            view.FullscreenRewardButton.onClick.AddListener(() =>
            {
                view.FullscreenRewardAnimator.SetTrigger(HideTrigger);
                // All listeners are removed after the first tap, so later taps cannot trigger the
                // hide animation again.
                view.FullscreenRewardButton.onClick.RemoveAllListeners();
            });
        }

        private void SetupAnimationFinishedAction()
        {

           // The first animation event ends the showing: it hides the view, disposes the
           // dispatcher and completes the wait that ShowAndAwait returned.
           view.AnimationEventDispatcher.OnAction +=  () =>
            {
                view.gameObject.SetActive(false);
                view.AnimationEventDispatcher.SafeDispose();
                waitForButtonClick.Complete();
            };
        }
    }
}
