/*
 * Runs the full-screen energy reward as an awaitable command. It records the current HUD, hides it
 * and blurs the background, loads the reward scene, and asks that scene's controller to play the
 * reward. The controller calls back midway through the animation, and the callback shows a HUD
 * again and flies energy doobers from the position it is given. The recorded HUD type is shared
 * between Execute and that callback. The doober sequence is started separately with StartAndCatch
 * rather than returned, so Execute's chain does not wait for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Coroutines;
using Alsanor.Utils;
using Alsanor.Logging;
using static Alsanor.Coroutines.Coroutines;
using static Alsanor.Adv5.Core.AwaitConstants;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.EnergyFullScreenReward {
    public class DisplayEnergyFullScreenRewardCommand : ICommandAsync {
        private readonly EnergyRewardType rewardType;
        private readonly int amountRewarded;
        private readonly bool useEnergyHudOnly;
        
        /// <summary>
        /// Set by StoreCurrentHudState when Execute is called and read later by
        /// RestoreHudAndShowDoobers; it is not read when useEnergyHudOnly is true.
        /// </summary>
        private HudGroupType hudToRestore;

        /// <summary>
        /// The two-argument form passes false, so the HUD that was showing before the reward is the
        /// one restored.
        /// </summary>
        public DisplayEnergyFullScreenRewardCommand(EnergyRewardType rewardType, int amountRewarded) : this(rewardType, amountRewarded, false) {}

        public DisplayEnergyFullScreenRewardCommand(EnergyRewardType rewardType, int amountRewarded, bool useEnergyHudOnly) {
            this.rewardType = rewardType;
            this.amountRewarded = amountRewarded;
            this.useEnergyHudOnly = useEnergyHudOnly;
        }

        /// <summary>
        /// Each step dereferences these, so they must be set before Execute runs, the same way this
        /// class fills ResourceDooberFlyCommand through InjectionService.
        /// </summary>
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public HudController HudController { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public BlurController BlurController { private get; set; }
        [Inject] public UICameraService UICameraService { private get; set; }

        public IEnumerator Execute() {
            // Runs immediately when Execute is called, before the returned chain is enumerated, so
            // it records the HUD before HideHudAndBlurBackground changes it.
            StoreCurrentHudState();

            return HideHudAndBlurBackground()
                .ContinueWith(() => LoadEnergyFullScreenReward())
                .ContinueWith(controller =>
                    controller.ShowReward(rewardType, RestoreHudAndShowDoobers))
                .ContinueWith(() => {
                    // Runs once ShowReward's chain ends, after the reward screen is deactivated,
                    // while the doober flight may still be running.
                    BlurController.Unblur();
                });
        }
        
        private void StoreCurrentHudState() => hudToRestore = HudController.CurrentHudType();

        /// <summary>
        /// Passed to the controller as its feedback callback; it starts its own coroutine and
        /// returns at once.
        /// </summary>
        private void RestoreHudAndShowDoobers(DooberPosition position) {
            var hudTypeToRestore = useEnergyHudOnly ? HudGroupType.EnergyReward : hudToRestore;

            // The order matters: the HUD is displayed first, then the doobers fly towards it, then
            // there is a three-second wait before the fallback hide.
            HudController.Display(hudTypeToRestore)
                .ContinueWith(() => ShowDoobers(amountRewarded, position))
                .ContinueWith(() => Yield(WaitThreeSeconds))
                .ContinueWith(() => {
                    //This is just a fallback in case the doobers are never shown because of a lag
                    TryHidingEnergyOnlyHud();
                }).StartAndCatch();
        }

        private void TryHidingEnergyOnlyHud() {
            // Only hides if the energy-only HUD is still the current one, so a HUD that something
            // else has since switched to is left alone.
            if (useEnergyHudOnly && 
                HudController.CurrentHudType() == HudGroupType.EnergyReward)
                HudController.Hide(true);
        }

        private IEnumerator HideHudAndBlurBackground() =>
            HudController.Hide().ContinueWith(() => {
                BlurController.Blur();
            });

        private IEnumerator<EnergyFullScreenRewardController> LoadEnergyFullScreenReward() =>
            SceneLoader.Load<EnergyFullScreenRewardController>(typeof(EnergyFullScreenRewardRoot));

        private IEnumerator ShowDoobers(int amount, DooberPosition position) {
            var doobersWorldPosition = position.WorldPosition;
            // The fly config takes a screen position, so the anchor's world position is projected
            // through the UI camera.
            var doobersScreenPosition = UICameraService.UICamera.WorldToScreenPoint(doobersWorldPosition);
            var doobersSortingOrder = position.SortingOrder;
            
            var doobersResource = new DooberResource {
                Type = ResourceType.Energy,
                Amount = amount
            };
            var dooberConfig = new DooberFlyConfig {
                Direction = DooberFlyDirection.ToResource,
                Resource = doobersResource,
                ScreenPos = doobersScreenPosition,
                SortingOrder = doobersSortingOrder,
                ShowFlourish = true,
                BlockInput = true
            };

            // The new command gets its dependencies injected before it is executed, and its
            // enumerator is what the chain in RestoreHudAndShowDoobers awaits.
            var command = InjectionService.Inject(new ResourceDooberFlyCommand(doobersResource.Type, dooberConfig));
            return command.Execute();
        }
    }
}
