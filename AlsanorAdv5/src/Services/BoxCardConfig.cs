/*
 * Describes one box card as parsed from server JSON: its id, rarity, raw frequency and reward.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
	// Server format
	public class BoxCardConfig
	{
		[JsonProperty("card_id")]
		public string CardId;
		[JsonProperty("rarity")]
		public Rarity Rarity;
		[JsonProperty("raw_frequency")]
		public int RawFrequency;
		[JsonProperty("reward")]
		public RewardConfig Reward;

		/// <summary>
		/// A shared sentinel whose reward type is Invalid; CardId stays null and RawFrequency zero.
		/// </summary>
		[JsonIgnore]
		public static BoxCardConfig Invalid = new BoxCardConfig() {Reward = new RewardConfig() {Type = RewardType.Invalid}};
	}
}
