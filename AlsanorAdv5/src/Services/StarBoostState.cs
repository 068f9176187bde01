/*
 * Persisted count of star boosts and the UTC time at which the active boost ends, stored as Unix
 * time; each write requires Assert.InWriteMode.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
	public class StarBoostState
	{
		[DefaultValue(0)]
		[JsonProperty("amount")]
		private int amount = 0;

		[JsonProperty("finished_at")]
		[JsonConverter(typeof(UnixDateTimeConverter))]
		private DateTime finishedAt = DateTime.MinValue;

		[JsonIgnore]
		public int Amount
		{
			get => amount;
			set
			{
				Assert.InWriteMode();
				amount = value;
			}
		}

		[JsonIgnore]
		public DateTime FinishedAt
		{
			get => finishedAt;
			set
			{
				Assert.InWriteMode();
				finishedAt = value;
			}
		}
	}
}
