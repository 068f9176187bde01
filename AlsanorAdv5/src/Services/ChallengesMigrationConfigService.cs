/*
 * Finds the bracket that holds the current max flower count in an ordered list and returns that
 * bracket's Delta. Init must be called first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
	public class ChallengesMigrationConfigService
	{
		List<ChallengesMigrationConfig> configs;

		public void Init(List<ChallengesMigrationConfig> configs) => this.configs = configs;

		public virtual int FlowersToAdd(int currentMaxFlowers)
		{
			ChallengesMigrationConfig config = FindConfig(currentMaxFlowers);
			return config.Delta;
		}

		private ChallengesMigrationConfig FindConfig(int currentMaxFlowers)
		{
			ChallengesMigrationConfig result = null;
			for (int index = 0; index < configs.Count; index++)
			{
				var config = configs[index];
				if (config.MaxFlowerThreshold > currentMaxFlowers)
				{
					// Takes the entry before the first threshold that is too high. With thresholds
					// 0, 100 and 200 and a current value of 150, index 2 matches and the entry at
					// index 1 is used; a value below every threshold clamps to index 0.
					result = configs[Mathf.Clamp(index - 1, 0, configs.Count)];
					break;
				}
			}

			// No threshold above the value means the last bracket applies; an empty list makes
			// Last throw.
			if (result == null)
				result = configs.Last();

			return result;
		}
	}
}
