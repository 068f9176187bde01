/*
 * Four funnel states that are serialized through the EnumConverter named in the attribute, so JSON
 * uses that converter instead of Newtonsoft's default.
 */
using Alsanor.Adv5.Core;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Tutorial
{
	[JsonConverter( typeof( EnumConverter<FunnelEnergyDiscountState> ) )]
	public enum FunnelEnergyDiscountState
	{
		None,
		NewSession,
		HasSeenTutorial,
		HasWatchedAd
	}
}
