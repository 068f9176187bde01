using System.Collections;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public static class AnimatorExtensions
    {
        /// <summary>
        /// Clears every trigger that is set but not yet consumed, so a queued transition does not
        /// fire after the view was reset.
        /// </summary>
        public static void ResetAllTriggers(this Animator animator)
        {
            if (animator == null)
            {
                return;
            }

            foreach (AnimatorControllerParameter parameter in animator.parameters)
            {
                if (parameter.type == AnimatorControllerParameterType.Trigger)
                {
                    animator.ResetTrigger(parameter.nameHash);
                }
            }
        }

        /// <summary>
        /// Sets the trigger only on an animator that exists and is active, where the engine would
        /// otherwise warn or drop it.
        /// </summary>
        public static void SafeSetTrigger(this Animator animator, int triggerId)
        {
            if (animator != null && animator.isActiveAndEnabled)
            {
                animator.SetTrigger(triggerId);
            }
        }

        /// <summary>
        /// Jumps straight to the state, at normalizedTime (0 its start, 1 its end), on the layer.
        /// </summary>
        public static void SetAnimationState(this Animator animator, string stateName, float normalizedTime = 0f, int layer = -1)
        {
            animator.Play(stateName, layer, normalizedTime);
        }

        public static bool IsStateActive(this Animator animator, string stateName, int layer = 0)
        {
            return animator.GetCurrentAnimatorStateInfo(layer).IsName(stateName);
        }

        /// <summary>
        /// True while the state plays and has not reached its end (a normalised time of 1).
        /// </summary>
        public static bool IsStateRunning(this Animator animator, string stateName, int layer = 0)
        {
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(layer);
            return info.IsName(stateName) && info.normalizedTime < 1f;
        }

        /// <summary>
        /// Waits until the state is the current one on the layer; ends early if the animator is
        /// destroyed.
        /// </summary>
        public static IEnumerator WaitForStateBecomeActive(this Animator animator, string stateName, int layer = 0)
        {
            while (animator != null && !animator.IsStateActive(stateName, layer))
            {
                yield return null;
            }
        }

        /// <summary>
        /// Waits until the state has become current and played to its end, or was left for another
        /// state; ends early if the animator is destroyed.
        /// </summary>
        public static IEnumerator WaitForStateComplete(this Animator animator, string stateName, int layer = 0)
        {
            yield return animator.WaitForStateBecomeActive(stateName, layer);

            while (animator != null && animator.IsStateRunning(stateName, layer))
            {
                yield return null;
            }
        }
    }
}
