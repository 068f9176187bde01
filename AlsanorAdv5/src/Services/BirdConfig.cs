/*
 * Newtonsoft mapping of one bird entry: id, premium flag, behaviour and per-phase settings. Phases
 * stays null until AviaryConfigService.Init fills it from BirdPhases.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Scripting;
using Alsanor.Adv5.Aviary;

namespace Alsanor.Adv5.Services
{
	public class BirdConfig
	{
		[JsonProperty("id")]
		public int Id;
		
		[JsonProperty("premium")]
		public bool Premium;

		[JsonProperty("behaviour")]
		public string Behaviour;
		
		[JsonProperty("phases")]
		public BirdPhasesConfig BirdPhases;
		
		[JsonIgnore]
		public Dictionary<BirdPhase, BirdPhaseConfig> Phases;

		public class BirdPhasesConfig
		{
			[JsonProperty("incubation")]
			public BirdPhaseConfig Incubation;
			
			[JsonProperty("hatching")]
			public BirdPhaseConfig Hatching;
		}
	}

	public class BirdPhaseConfig
	{
		[JsonProperty("flowers")]
		public int Flowers;

		[JsonProperty("dots")]
		public int Dots;

		[JsonProperty("dot_flowers")]
		public int DotFlowers;

		/// <summary>
		/// When the "upgrade" key is missing, the initializer keeps a non-null default instance.
		/// </summary>
		[JsonProperty("upgrade")]
		public IsoItemConfig.UpgradeConfig Upgrade = new IsoItemConfig.UpgradeConfig();
	}
}
