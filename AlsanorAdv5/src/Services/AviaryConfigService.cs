/*
 * Indexes bird configs by id and fills each one's Phases lookup from its parsed phase fields.
 * Lookups only find birds after Init has run.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Aviary;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Scripting;

namespace Alsanor.Adv5.Services
{
	public class AviaryConfigService
	{
		public Dictionary<int, BirdConfig> birds = new Dictionary<int, BirdConfig>();
		public void Init(AviaryConfig aviaryConfig)
		{
			// ToDictionary throws if two entries share an Id.
			birds = aviaryConfig.birds.ToDictionary(birdConfig => birdConfig.Id, birdConfig => birdConfig);

			foreach (var bird in birds)
			{
				BirdConfig birdConfig = bird.Value;
				// Phases is ignored by JSON, so it is built here, with only the incubation and
				// hatching entries.
				birdConfig.Phases = new Dictionary<BirdPhase, BirdPhaseConfig>();
				birdConfig.Phases[BirdPhase.Incubation] = birdConfig.BirdPhases.Incubation;
				birdConfig.Phases[BirdPhase.Hatching] = birdConfig.BirdPhases.Hatching;
			}
		}

		/// <summary>
		/// Returns null for an unknown id instead of throwing.
		/// </summary>
		public BirdConfig GetBirdConfigById(int birdId)
		{
			birds.TryGetValue(birdId, out BirdConfig birdConfig);
			return birdConfig;
		}
	}
}
