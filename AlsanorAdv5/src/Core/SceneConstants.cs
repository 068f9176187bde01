/*
 * Fixed scene dimensions, star and clue limits, and helpers for a difficulty material path and for
 * the tallest scene height the reference aspect allows.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public static class SceneConstants
    {
        public static readonly Vector2 SceneSize = new Vector2(2730, 2048);
        /// <summary>
        /// Static field initializers run in textual order, so SceneSize must stay above this line.
        /// Here the centre works out to (1365, 1024).
        /// </summary>
        public static readonly Vector2 SceneCenter = new Vector2(SceneSize.x * 0.5f, SceneSize.y * 0.5f);
        public static readonly float MaxReferenceAspect = 16f / 9f;

        public static readonly int MaxStarsPerScene = 5;
        public static readonly int MaxObjectDifficulty = 4;
        public static readonly int MaxMultiplier = 9;
        public static readonly int MaxActiveObjects = 3;
        public static readonly int MaxScenesPerChapter = 6;
        /// <summary>
        /// This gives (6 - 1) * 5 = 25 stars, and it depends on the two fields above it in the same
        /// way.
        /// </summary>
        public static readonly int MaxStarsPerChapter = (MaxScenesPerChapter - 1) * MaxStarsPerScene;
        public static readonly int MaxChaptersPerVolume = 100;

        public static readonly int[] StarThresholdsForFunnelClues = {0, 2};
        public static readonly int[] StarThresholdsForClues = {0, 3};
        public static readonly int StarsToGetAllClues = 3;
        public static readonly int AdventureSceneCompletedCluesValue = 1;
        public static readonly int AdventureSceneId = 6;
        public static readonly string CluePrefix = "clue_";

        public static string GetBalancingMaterialPath(int difficulty)
        {
            // Difficulty 2 gives "Assets/Art/HiddenObject/Difficulty_2.mat".
            return string.Format("Assets/Art/HiddenObject/Difficulty_{0}.mat", difficulty);
        }

        public static float MaxHeightFromSceneSize(Vector2 sceneSize)
        {
            // Divides the width by 16:9, so 2730 / (16/9) = 1535.625.
            return sceneSize.x / MaxReferenceAspect;
        }
    }
}
