/*
 * Static switches for scene-testing features and a selectable mastery profile live here for the
 * whole process. Each Toggle method only stores a flag. The matching getter reports true only when
 * that flag is set and the app environment is CI, so toggling in any other environment has no
 * visible effect. The active mastery profile is chosen by index into MasteryProfiles.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Testing
{
    public static class SceneTestingUtil
    {
        public static readonly int MaxItemAmount = 16;
        /// <summary>
        /// Index 0 passes real mastery through. "Testing" awards a third of the next star's need
        /// per play, and "Pre-check" awards the whole need in one play.
        /// </summary>
        public static readonly SceneTestingMasteryProfile[] MasteryProfiles =
        {
            new SceneTestingMasteryProfile("Default"),
            new SceneTestingMasteryProfile("Testing", 3),
            new SceneTestingMasteryProfile("Pre-check", 1)
        };

        /// <summary>
        /// This value is public and mutable with no CI check, unlike the flags below.
        /// </summary>
        public static int TestFocusChapter = 0;
        private static bool isInTestMode = false;
        private static bool isHighlightCluesEnabled = false;
        private static bool isChapterSelectionEnabled = false;
        private static bool isDebugSeasonalEnabled = false;
        /// <summary>
        /// GetActiveMasteryProfile indexes MasteryProfiles with this value unchecked, so it must
        /// stay within 0 to 2. Any other value set through SetActiveMasteryProfile makes the getter
        /// throw IndexOutOfRangeException.
        /// </summary>
        private static int activeMasteryProfileIndex = 0;

        public static void ToggleTestMode(bool state)
        {
            isInTestMode = state;
        }

        /// <summary>
        /// Both conditions are required, so a stored true outside CI still reads as false.
        /// </summary>
        public static bool IsTestModeEnabled()
        {
            return isInTestMode && AppEnvironment.GetCurrent() == AppEnvironment.CI;
        }
        public static void ToggleHighlightClues(bool value)
        {
            isHighlightCluesEnabled = value;
        }

        public static bool IsHighlightCluesEnabled()
        {
            return isHighlightCluesEnabled && AppEnvironment.GetCurrent() == AppEnvironment.CI;
        }

        public static void ToggleChapterSelection(bool state)
        {
            isChapterSelectionEnabled = state;
        }

        public static bool IsChapterSelectionEnabled()
        {
            return isChapterSelectionEnabled && AppEnvironment.GetCurrent() == AppEnvironment.CI;
        }

        public static void ToggleDebugSeasonal(bool state)
        {
            isDebugSeasonalEnabled = state;
        }

        public static bool IsSeasonalDebugEnabled()
        {
            return isDebugSeasonalEnabled && AppEnvironment.GetCurrent() == AppEnvironment.CI;
        }

        public static SceneTestingMasteryProfile GetActiveMasteryProfile()
        {
            return MasteryProfiles[activeMasteryProfileIndex];
        }

        public static int GetActiveMasteryProfileIndex()
        {
            return activeMasteryProfileIndex;
        }

        public static void SetActiveMasteryProfile(int index)
        {
            activeMasteryProfileIndex = index;
        }
    }
}
