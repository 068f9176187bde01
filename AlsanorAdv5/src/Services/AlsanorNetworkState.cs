/*
 * Serialized network state with one timestamp; it can be read freely, but assignment first calls
 * Assert.InWriteMode.
 */
using System;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
	public class AlsanorNetworkState
	{
		[JsonProperty("next_avail")]
		[JsonConverter(typeof(UnixDateTimeConverter))]
		DateTime nextAvailableIn = DateTime.MinValue;

		[JsonIgnore]
		public DateTime NextAvailableIn
		{
			get { return nextAvailableIn; }
			set
			{
				Assert.InWriteMode();
				nextAvailableIn = value;
			}
		}
	}
}
