/*
 * JSON root of the aviary config, holding all bird entries under "birds".
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
	public class AviaryConfig
	{
		[JsonProperty("birds")]
		public BirdConfig[] birds;
	}
}
