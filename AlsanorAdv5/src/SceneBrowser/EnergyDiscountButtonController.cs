/*
 * Decides when the scene browser's energy discount button is offered and what happens when it is
 * pressed. The base controller calls the overrides here: FeatureIsActive decides whether the
 * button may show, IsRunning and FinishedAt track a running discount, and ActivateFeature opens
 * the discount popup. Once that popup's future completes, VideoResult refreshes the button and
 * fires FeatureActivatedAction.
 */
using System;
using UnityEngine.Assertions;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    public class EnergyDiscountButtonController : SceneBrowserBoostButtonController
    {
        [Inject] public EnergyStateService EnergyStateService { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public TutorialStateService TutorialStateService { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public PopupLoader PopupLoader { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }

        public EnergyDiscountButtonController(SceneBrowserBoostButtonView view) : base(view)
        {
        }

        public override bool FeatureIsActive()
        {
            // All four checks must pass. The scene threshold must be unlocked, the tutorial's
            // energy discount state must be non-zero, and the discount must be neither hidden nor
            // unavailable.
            bool featureActive = SceneStateService.HasUnlocked(ConstantsConfigService.TutorialConstantsConfig.SceneVideoAdLevelThreshold)
                          && TutorialStateService.GetEnergyDiscountState() != 0
                          && !EnergyStateService.IsDiscountHidden()
                          && EnergyStateService.IsDiscountAvailable();
            return featureActive;
        }

        protected override float Duration()
        {
            // Multiplies the configured duration by 60, so a configured value of 15 yields 900.
            return ConstantsConfigService.EnergyConstantsConfig.SceneEnergyDiscountDuration * 60.0f;
        }

        protected override DateTime FinishedAt()
        {
            return EnergyStateService.FinishedAt();
        }

        public override bool IsRunning()
        {
            return EnergyStateService.AreScenesDiscounted();
        }

        protected override void ActivateFeature()
        {
            // The popup is loaded with its flag set to true and initialised with
            // InitAndAwait(false). StartAndCatch starts the chain, and VideoResult runs after the
            // popup's future continues.
            PopupLoader.Load<EnergyDiscountPopupRoot, EnergyDiscountPopupController>(true, controller => controller.InitAndAwait(false)).ContinueWith(interactedWithAd =>
            {
                VideoResult();

            }).StartAndCatch();
        }

        public override void SkipFeatureForDebug()
        {
            // Sets the scene discount timestamp to the current UTC time inside the save callback,
            // so the change is persisted with the save.
            GameStateService.Save(() =>
            {
                EnergyStateService.EnergyState.SceneDiscount = Scheduler.UtcNow;
            });
        }

        /// <summary>
        /// Refreshes first, so that listeners of FeatureActivatedAction see the button's updated
        /// state.
        /// </summary>
        void VideoResult()
        {
            RefreshState();
            FeatureActivatedAction.SafeInvoke();
        }
    }
}
