/*
 * Derives scene status from a SceneState and its Config: whether a clue is due, mastery, per-star
 * progress, when to show clue hints, and scene numbering parsed from ids shaped "CCC-SS". Scene
 * "001-02" is the one case that reads its clue thresholds from StarThresholdsForFunnelClues
 * instead of StarThresholdsForClues.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public static class SceneStateExtensions
    {
        /// <summary>
        /// A clue is due when fewer clues are found than both the threshold count and the scene's
        /// total, and the stars reach the threshold at the index equal to the clue count. With
        /// Clues at 1 and a threshold of 2 at index 1, two stars are enough.
        /// </summary>
        public static bool WillFindClue(this SceneState scene)
        {
            if (scene.Id == "001-02")
            {
                return scene.Clues < SceneConstants.StarThresholdsForClues.Length &&
                       scene.Clues < scene.Config.TotalClues &&
                       scene.Stars >= SceneConstants.StarThresholdsForFunnelClues[scene.Clues];
            }
            return scene.Clues < SceneConstants.StarThresholdsForClues.Length &&
                   scene.Clues < scene.Config.TotalClues && 
                   scene.Stars >= SceneConstants.StarThresholdsForClues[scene.Clues];
        }

        public static bool IsMastered(this SceneState scene)
        {
            if (scene.Config.IsHiddenObjectScene)
            {
                return scene.Stars == SceneConstants.MaxStarsPerScene;
            }
            return scene.Clues == SceneConstants.AdventureSceneCompletedCluesValue;
        }

        public static float[] GetStarsProgress(this SceneState scene)
        {
            var starsProgress = new float[SceneConstants.MaxStarsPerScene];
            for (var i = 0; i < starsProgress.Length; i++)
            {
                starsProgress[i] = GetStarProgress(scene, i, scene.MasteryToNextStar, scene.Stars);
            }

            return starsProgress;
        }

        /// <summary>
        /// Stars below currentStar are full, and later ones are empty. The current star is
        /// baseScore over its Mastery threshold, clamped to 0..1. With Stars at 2, Mastery [100,
        /// 200, 400] and 100 points toward the next star, the first three entries are 1, 1 and
        /// 0.25.
        /// </summary>
        public static float GetStarProgress(this SceneState scene, int index, long baseScore, int currentStar)
        {
            if (index < currentStar)
            {
                return 1.0f;
            }

            if (index == currentStar && scene.Config.Mastery.Length > index)
            {
                return UnityEngine.Mathf.Clamp01((float) baseScore / scene.Config.Mastery[index]);
            }

            return 0.0f;
        }
        
        public static int[] GetClueThreshold(this SceneState scene)
        {
            if (scene.Id == "001-02")
            {
                return SceneConstants.StarThresholdsForFunnelClues;
            }
            return SceneConstants.StarThresholdsForClues;
        }

        public static bool ShouldShowClueHint(this SceneState scene)
        {
            var thresholds = scene.GetClueThreshold();
            return scene.Clues == 1 && scene.Config.ClueIds.Length > 1 && scene.GetStarIndex() <= thresholds[1];
        }
        
        public static bool ShouldShowClueButtonHint(this SceneState scene)
        {
            var thresholds = scene.GetClueThreshold();
            return scene.Clues == 1 && scene.Config.ClueIds.Length > 1 && scene.GetStarIndex() == thresholds[1];
        }

        /// <summary>
        /// Returns the highest star index with any progress, or 0 when none has any. A current star
        /// with no points yet does not count.
        /// </summary>
        private static int GetStarIndex(this SceneState scene)
        {
            var stars = scene.GetStarsProgress();
            for (var i = stars.Length - 1; i >= 0; i--)
            {
                var star = stars[i];
                if (star > 0)
                {
                    return i;
                }
            }

            return 0;
        }
        
        public static bool IsAdventureScene(this SceneState scene)
        {
            return scene.GetSceneNumber() == SceneConstants.AdventureSceneId;
        }

        private static int GetSceneNumber(this SceneState scene)
        {
            return int.Parse(scene.Id.Substring(4, 2));
        }

        /// <summary>
        /// Adds MaxScenesPerChapter minus 1 scenes for each earlier chapter. If that constant were
        /// 5, "003-02" would give 2 + 2 * 4 = 10. Ids not shaped "CCC-SS" make the parsing throw.
        /// </summary>
        public static int GetGlobalSceneNumber(this SceneState scene)
        {
            var sceneNumber = scene.GetSceneNumber();
            
            var chapterNumber = int.Parse(scene.Id.Substring(0, 3));
            return sceneNumber + ((chapterNumber - 1) * (SceneConstants.MaxScenesPerChapter-1));
        }
    }
}
