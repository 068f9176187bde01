/*
 * Persisted progress for the spot-the-difference event: tier, total score, remaining tries,
 * finished scene ids and the last reset time. Each write is gated by Assert.InWriteMode. Callers
 * use the Scenes GameStateList, which wraps the JSON scenes field after deserializing and is
 * copied back into it before serializing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
	public class SpotTheDifferenceState
	{
		[DefaultValue(0)]
		[JsonProperty("tier")]
		private int tier;

		[DefaultValue(0)]
		[JsonProperty("sc_total")]
		private int totalScore;

		/// <summary>
		/// Starts at 15, the same value as SpotTheDifferenceStateService.TriesPerScene.
		/// </summary>
		[DefaultValue(15)]
		[JsonProperty("tries")]
		private int tries = 15;

		[JsonProperty("scenes")]
		private List<string> scenes = new List<string>();

		/// <summary>
		/// Stored as Unix time under the finish key.
		/// </summary>
		[JsonProperty("finish")]
		[DefaultValue(0)]
		[JsonConverter(typeof(UnixDateTimeConverter))]
		private DateTime lastReset = DateTime.MinValue;

		[JsonIgnore]
		public int Tier
		{
			get => tier;
			set
			{
				Assert.InWriteMode();
				tier = value;
			}
		}

		[JsonIgnore]
		public int Tries
		{
			get => tries;
			set
			{
				Assert.InWriteMode();
				tries = value;
			}
		}

		[JsonIgnore]
		public int TotalScore
		{
			get => totalScore;
			set
			{
				Assert.InWriteMode();
				totalScore = value;
			}
		}

		[JsonIgnore]
		public GameStateList<string> Scenes { get; private set; }

		[JsonIgnore]
		public DateTime LastReset
		{
			get => lastReset;
			set
			{
				Assert.InWriteMode();
				lastReset = value;
			}
		}

		/// <summary>
		/// Builds Scenes up front, so a new instance is usable without being deserialized.
		/// </summary>
		public SpotTheDifferenceState()
		{
			OnDeserializedMethod(default(StreamingContext));
		}

		[OnSerializing]
		private void OnSerializingMethod(StreamingContext context)
		{
			scenes = Scenes.ToList();
		}

		[OnDeserialized]
		private void OnDeserializedMethod(StreamingContext streamingContext)
		{
			Scenes = new GameStateList<string>(scenes);
		}
	}
}
