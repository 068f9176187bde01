using System.Collections;
using UnityEngine;

namespace Alsanor.Adv5.Cafe
{
    public static class AnimatorInitialisationExtensions
    {
        /// <summary>
        /// Waits until the animator is initialised (its object active in the hierarchy), so the
        /// triggers set after it are not lost; ends early if the animator is destroyed.
        /// </summary>
        public static IEnumerator WaitForInitialisation(this Animator animator)
        {
            while (animator != null && !animator.isInitialized)
            {
                yield return null;
            }
        }
    }
}
