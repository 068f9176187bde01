/*
 * Holds offer definitions read from JSON, and a service that finds one by offer id. The JSON
 * reader skips the package id, ribbon and discount fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
	public class LifeCycleOffersConfig
	{
		[JsonProperty("offer_id")]
		public string OfferId;
		[JsonProperty("prod_id")]
		public string ProductId;

		[JsonProperty("cost")]
		public CostConfig Cost;

		[JsonProperty("rewards")]
		public RewardConfig[] Rewards = new RewardConfig[0];

		[JsonIgnore]
		public string PackageId;
		[JsonIgnore]
		public bool HasRibbon;
		[JsonIgnore]
		public int Discount;
	}

	public class LifeCycleOffersConfigService
	{
		private List<LifeCycleOffersConfig> config;

		public void Init(List<LifeCycleOffersConfig> config)
		{
			this.config = config;
		}

		public virtual LifeCycleOffersConfig GetConfig(string offerId)
		{
			// Scans the list in order and returns the first match, so with duplicate ids the
			// earlier entry wins. It returns null when nothing matches, and Init must run first.
			foreach (var cfg in config)
			{
				if (cfg.OfferId == offerId)
				{
					return cfg;
				}
			}

			return null;
		}
	}
}
