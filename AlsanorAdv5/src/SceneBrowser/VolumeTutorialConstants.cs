/*
 * Fixed values for the volume tutorial: the scene id opened after the unlock, the volume number
 * scrolled to and unlocked, the scroll duration in seconds, and the waits around the animations.
 */
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.SceneBrowser
{
    public class VolumeTutorialConstants
    {
        public const string FirstSceneOfNewVolume = "101-01";

        public const int FinalChapterOfOldVolume = 100;
        public const int JuneLevelOfOldVolume = 500;
        public const int NewVolume = 2;
        public const float ScrollToVolumeDuration = 1.5f;
        
        /// <summary>
        /// All three waits share the one WaitForSeconds instance from
        /// AwaitConstants.WaitHalfSecond.
        /// </summary>
        public static readonly WaitForSeconds BeforeScrollToVolumeDelay = AwaitConstants.WaitHalfSecond;
        public static readonly WaitForSeconds BeforeUnlockVolumeDelay = AwaitConstants.WaitHalfSecond;
        public static readonly WaitForSeconds AfterUnlockVolumeDelay = AwaitConstants.WaitHalfSecond;
    }
}
