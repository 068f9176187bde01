/*
 * Picks the lifecycle package to show a player. Each package config holds requirements and
 * per-segment variants. GetCurrentPackageByRequirement keeps the configs whose requirements are
 * met and that were not offered before, ranks them, and takes the top one. It then resolves the
 * player's segment, or the fallback segment when personalisation consent is off, and fills that
 * variant with the package-level id, timing and default per-offer arrays. Init must run before any
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.UI;
using Alsanor.Coroutines;
using NLog;
using Alsanor.UnityFramework;

namespace Alsanor.Adv5.Services
{
	public class LifeCyclePackagesConfig
	{
		[JsonProperty("id")]
		public string Id;

		[JsonProperty("req")]
		public RequirementsConfig Requirements;

		/// <summary>
		/// The field initializers here supply the values when the JSON leaves the keys out.
		/// </summary>
		[JsonProperty("dur"), DefaultValue(172800)]
		public int Duration = 172800;

		[JsonProperty("rmdr"), DefaultValue(82800)]
		public int ReminderCooldown = 82800;

		/// <summary>
		/// Keyed by segment name; the "fallback" entry serves any segment that has no entry of its
		/// own.
		/// </summary>
		[JsonProperty("segments")]
		public Dictionary<string, PackageConfig> PackagesBySegment = new Dictionary<string, PackageConfig>();

		public class PackageConfig
		{
			[JsonProperty("pkg_id")]
			public string PackageId;

			/// <summary>
			/// CurrentPackage overwrites this with the package-level value whenever it resolves
			/// this variant, as it also does ReminderCooldown.
			/// </summary>
			[JsonProperty("dur")]
			public int Duration;

			[JsonProperty("rmdr")]
			public int ReminderCooldown;

			[JsonProperty("loca"), DefaultValue("lco.package.generic")]
			public string LocalisationKeyPrefix = "lco.package.generic";

			[JsonProperty("offers")]
			public string[] Offers = new string[0];

			/// for ributs, discounts have no default value. We want to know if the source config specifies them or not.
			/// if no values are supplied in the source config, we compute the values later in <see cref="LifeCyclePackagesConfigService.CurrentPackage"/>
			[JsonProperty("discounts")]
			public int[] Discounts = new int[0];

			[JsonProperty("ribbons")]
			public bool[] Ribbons = new bool[0];

			[JsonProperty("max_purchases")]
			public int[] MaxPurchases = new int[0];
		}
	}

	public static class LifeCyclePackagesConfigExtensions
	{
		public const string FallbackSegmentKey = "fallback";

		public static OptionalResult<LifeCyclePackagesConfig.PackageConfig> ResolveSegment(this LifeCyclePackagesConfig package, string segment)
		{
			if (package == null)
			{
				return OptionalResult<LifeCyclePackagesConfig.PackageConfig>.None;
			}

			// An unknown segment falls back to the "fallback" entry, which may itself be absent
			// and then gives null.
			var config = !package.PackagesBySegment.ContainsKey(segment) ? package.GetFallbackPackage() : package.PackagesBySegment[segment];

			return OptionalResult.Create(config);
		}

		private static LifeCyclePackagesConfig.PackageConfig GetFallbackPackage(this LifeCyclePackagesConfig package)
		{
			return !package.PackagesBySegment.ContainsKey(FallbackSegmentKey) ? null : package.PackagesBySegment[FallbackSegmentKey];
		}
	}

	public class LifeCyclePackagesConfigService
	{
		[Inject]
		public LifeCycleOffersConfigService LifeCycleOffersConfigService { private get; set; }
		[Inject]
		public SettingsStateService SettingsStateService { private get; set; }

		private readonly Log Log = Log.Logger<LifeCyclePackagesConfigService>();

		private List<LifeCyclePackagesConfig> configs;

		public void Init(List<LifeCyclePackagesConfig> configs)
		{
			this.configs = configs;
		}

		public OptionalResult<LifeCyclePackagesConfig.PackageConfig> GetCurrentPackageByRequirement(RequirementProgress progress, string segment, ICollection<string> previousPackages)
		{
			return CurrentPackage(this.GetPackageByRequirement(progress, previousPackages), segment);
		}

		private OptionalResult<LifeCyclePackagesConfig.PackageConfig> CurrentPackage(LifeCyclePackagesConfig package, string segment)
		{
			if (package == null)
			{
				return OptionalResult<LifeCyclePackagesConfig.PackageConfig>.None;
			}

			Log.Info("package requirements met {0} ", package.Id, package.Requirements.ToString());

			// Without personalisation consent the player's segment is ignored and the fallback
			// variant is used.
			if (!SettingsStateService.GetPersonalisationConsentEnabled())
			{
				segment = LifeCyclePackagesConfigExtensions.FallbackSegmentKey;
			}

			var result = package.ResolveSegment(segment);

			if (!result.HasValue)
			{
				Log.Info("could not resolve segment in configs for package {0} and segment {1}", package.Id, segment);
				return OptionalResult<LifeCyclePackagesConfig.PackageConfig>.None;
			}

			// These writes go into the PackageConfig object held in the package's dictionary, so
			// the shared config keeps the package id, duration and cooldown after this call.
			result.Value.PackageId = package.Id;
			result.Value.Duration = package.Duration;
			result.Value.ReminderCooldown = package.ReminderCooldown;
			ApplyDefaultValues(result.Value);

			return result;
		}

		private void ApplyDefaultValues(LifeCyclePackagesConfig.PackageConfig config)
		{
			// Only empty arrays are replaced, each sized to Offers. For example, three offers with
			// no ribbons, discounts or limits become [false,false,false], [0,0,0] and [1,1,1].
			if (config.Ribbons.Length == 0)
			{
				config.Ribbons = Enumerable.Repeat(false, config.Offers.Length).ToArray();
			}

			if (config.Discounts.Length == 0)
			{
				config.Discounts = Enumerable.Repeat(0, config.Offers.Length).ToArray();
			}

			if (config.MaxPurchases.Length == 0)
			{
				config.MaxPurchases = Enumerable.Repeat(1, config.Offers.Length).ToArray();
			}
		}

		private LifeCyclePackagesConfig GetPackageByRequirement(RequirementProgress currentProgress, ICollection<string> previousPackages)
		{
			LogMissingRequirements(currentProgress, previousPackages);

			// Ranks date-bound packages first, star-bound ones next, then higher priority. For
			// example, a date-bound package with priority 1 beats a star-only one with priority 9.
			// LINQ ordering is stable, so ties keep list order, and the result is null when
			// nothing qualifies.
			return configs
				.Where(c => c.Requirements.AreRequirementsMet(currentProgress))
				.Where(c => !previousPackages.Contains(c.Id))
				.OrderByDescending((config) => config.Requirements.HasRequirement<DateRequirement>() ? 1 : 0)
				.ThenByDescending((config) => config.Requirements.HasRequirement<StarRequirement>() ? 1 : 0)
				.ThenByDescending((config) => config.Requirements.GetPriority())
				.FirstOrDefault();
		}

		private void LogMissingRequirements(RequirementProgress currentProgress, ICollection<string> previousPackages)
		{
			// The diagnostic output runs only in the CI environment and does not affect which
			// package is selected.
			if (AppEnvironment.GetCurrent() == AppEnvironment.CI)
			{
				StringBuilder log = new StringBuilder();

				foreach (LifeCyclePackagesConfig config in configs)
				{

					log.AppendFormat("LCO requirement check {0}\n", config.Id);

					bool requirementsMet = config.Requirements.AreRequirementsMet(currentProgress);
					if (!requirementsMet)
					{

						log.AppendFormat("[!] requirements check failed!\n");
						log.AppendFormat("current progress:\n");
						log.AppendFormat(currentProgress.ToString());
						log.AppendFormat("requirements:\n");
						log.AppendFormat(config.Requirements.ToString());
					}
					bool alreadyUsed = previousPackages.Contains(config.Id);
					if (alreadyUsed)
					{

						log.AppendFormat("[!] already seen offer!\n");

					}
					log.AppendLine("---");
					Log.Info(log.ToString());
				}
			}
		}
	}
}
