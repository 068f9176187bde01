/*
 * Stores one daily login bonus A/B state under the JSON key "feature". Its setter asserts write
 * mode, and FeatureEnabled counts Enabled or ForceEnabled as on.
 */
namespace Alsanor.Adv5.Services
{
	using System.ComponentModel;
	using Core;
	using Newtonsoft.Json;

	public class DailyLoginBonusAbState
	{
		[JsonConverter(typeof(EnumConverter<Feature>))]
		public enum Feature
		{
			Unset,
			Disabled,
			Enabled,
			ForceDisabled,
			ForceEnabled
		}

		[JsonProperty("feature")]
		[DefaultValue(Feature.Unset)]
		private Feature featureState;

		[JsonIgnore]
		public Feature FeatureState
		{
			get { return this.featureState; }
			set
			{
				Assert.InWriteMode();
				this.featureState = value;
			}
		}

		/// <summary>
		/// Unset, Disabled and ForceDisabled all read false.
		/// </summary>
		[JsonIgnore]
		public bool FeatureEnabled
		{
			get
			{
				return this.FeatureState == Feature.Enabled || this.FeatureState == Feature.ForceEnabled;
			}
		}
	}
}
