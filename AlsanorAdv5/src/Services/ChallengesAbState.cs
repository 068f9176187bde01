/*
 * Holds two serialized A/B states, one for a feature and one for a show-me option, each stored
 * under a short JSON key. Both setters assert write mode before changing the field. Both boolean
 * getters count Enabled and ForceEnabled as on.
 */
namespace Alsanor.Adv5.Services
{
	using Core;
	using System.ComponentModel;
	using Newtonsoft.Json;

	public class ChallengesAbState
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

		[JsonConverter(typeof(EnumConverter<ShowMe>))]
		public enum ShowMe
		{
			Unset,
			Disabled,
			Enabled,
			ForceDisabled,
			ForceEnabled
		}

		/// <summary>
		/// Unset, the enum's first value, is the declared default, and FeatureEnabled reads Unset
		/// as off.
		/// </summary>
		[JsonProperty("ch")]
		[DefaultValue(Feature.Unset)]
		private Feature featureState;

		[JsonProperty("sm")]
		[DefaultValue(ShowMe.Unset)]
		private ShowMe showMeState;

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

		[JsonIgnore]
		public ShowMe ShowMeState
		{
			get { return this.showMeState; }
			set
			{
				Assert.InWriteMode();
				this.showMeState = value;
			}
		}

		[JsonIgnore]
		public bool FeatureEnabled
		{
			get
			{
				return this.FeatureState == Feature.Enabled || this.FeatureState == Feature.ForceEnabled;
			}
		}

		[JsonIgnore]
		public bool ShowMeEnabled
		{
			get
			{
				return this.ShowMeState == ShowMe.Enabled || this.ShowMeState == ShowMe.ForceEnabled;
			}
		}
	}
}
