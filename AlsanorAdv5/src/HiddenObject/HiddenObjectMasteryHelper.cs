/*
 * Computes per-star progress for a scene, one entry per allowed star, with the booster score taken
 * out.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Lambda;

namespace Alsanor.Adv5.HiddenObject
{
	public static class HiddenObjectMasteryHelper
	{
		public static float[] GetStarsProgressWithoutBooster(SceneState scene, int baseScore, int boosterScore,
			long lastRoundMastery, int lastRoundStars)
		{
			var missingInCurrentLevel = scene.MasteryToNextStar - boosterScore;
			// Leveled up only if stars rose since last round and the booster covers the rest, e.g.
			// 50 still missing, booster 80 gives -30; then progress rebuilds from last round.
			var justLeveledUp = (scene.Stars > lastRoundStars) && missingInCurrentLevel <= 0;

			if (justLeveledUp)
			{
				return GetStarsProgressCustom(scene, lastRoundMastery + baseScore, lastRoundStars);
			}

			return GetStarsProgressCustom(scene, scene.MasteryToNextStar - boosterScore, scene.Stars);
		}

		private static float[] GetStarsProgressCustom(SceneState scene, long baseScore, int stars)
		{
			var starsProgress = new float[SceneConstants.MaxStarsPerScene];
			for (var i = 0; i < starsProgress.Length; i++)
			{
				starsProgress[i] = scene.GetStarProgress(i, baseScore, stars);
			}

			return starsProgress;
		}
	}
}
