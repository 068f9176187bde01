/*
 * Drives the reward scene. On Init it sets the animator to the "Init" state. ShowReward activates
 * the root and switches the animator to the state named after the reward type. It then waits a
 * type-dependent fraction of that clip, hands the caller a DooberPosition, waits the rest of the
 * clip and deactivates the root. DooberPosition pairs the spawn anchor's world position with a
 * sorting order one above the scene canvas.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Logging;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using static Alsanor.Coroutines.Coroutines;
using static Alsanor.Adv5.Core.AwaitConstants;

namespace Alsanor.Adv5.EnergyFullScreenReward {
    public class EnergyFullScreenRewardController : SceneController<EnergyFullScreenRewardController, EnergyFullScreenRewardRoot>,
        IBackButtonHandler {

        private const string InitStateName = "Init";

        public override IEnumerator Init() => 
            base.Init().ContinueWith(() => ResetSceneAnimator());

        public IEnumerator ShowReward(EnergyRewardType rewardType, Action<DooberPosition> externalFeedbackAction) {
            // Activation happens synchronously when ShowReward is called, not when the returned
            // chain first runs.
            ShowRewardScreen();

            return PlayRewardAnimationClip(rewardType)
                .ContinueWith(() =>  WaitForEffectFinished(externalFeedbackAction, rewardType))
                .ContinueWith(() => HideRewardScreen());
        }

        /// <summary>
        /// Back presses do nothing while this scene handles them.
        /// </summary>
        public void OnBackButton() {}

        private IEnumerator ResetSceneAnimator() {
            SceneRoot.EnergyRefillAnimator.SetAnimationState(InitStateName);
            
            return Yield(AwaitConstants.WaitForEndOfFrame);
        }

        private void ShowRewardScreen() =>
            SceneRoot.gameObject.SetActive(true);

        private IEnumerator PlayRewardAnimationClip(EnergyRewardType rewardType) {
            // The animator state name must match the enum member's name exactly, for example
            // "TwoBars".
            SceneRoot.EnergyRefillAnimator.SetAnimationState(rewardType.ToString());
            
            return Yield(AwaitConstants.WaitForEndOfFrame);
        }

        private IEnumerator WaitForEffectFinished(Action<DooberPosition> externalFeedbackAction, EnergyRewardType rewardType) {
            // Read only after the end-of-frame yield in PlayRewardAnimationClip, so layer 0's
            // current state is the reward state.
            var clipTotalTime = SceneRoot.EnergyRefillAnimator.GetCurrentAnimatorStateInfo(0).length;
            // For example, with TwoBars and a 2-second clip, the callback fires at 0.5 × 2 = 1.0s
            // and 1.0s remains.
            var externalFeedbackTiming = GetExternalFeedbackTiming(rewardType) * clipTotalTime;
            var remainingTime = clipTotalTime - externalFeedbackTiming;
            
            return Yield(new WaitForSeconds(externalFeedbackTiming))
                .ContinueWith(() => externalFeedbackAction?.Invoke(GetExternalFeedbackLocation()))
                .ContinueWith(() => new WaitForSeconds(remainingTime));
        }

        private static float GetExternalFeedbackTiming(EnergyRewardType rewardType) {
            switch (rewardType) {
                case EnergyRewardType.OneBar:
                    return 0.4f;
                case EnergyRewardType.TwoBars:
                    return 0.5f;
                case EnergyRewardType.ThreeBars:
                    return 0.7f;
                default:
                    // Any other type gets 1.0, which puts the callback at the clip's end with zero
                    // time remaining.
                    return 1.0f;
            }
        }

        private DooberPosition GetExternalFeedbackLocation() => 
            new DooberPosition {
                WorldPosition = SceneRoot.DoobersSpawningAnchor.position,
                SortingOrder = SceneRoot.Canvas.sortingOrder + 1
            };

        private void HideRewardScreen() =>
            SceneRoot.gameObject.SetActive(false);
    }

    public class DooberPosition {
        public Vector3 WorldPosition;
        public int SortingOrder;
    }    
}
