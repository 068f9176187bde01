/*
 * Tutorial state serialized through EnumConverter. NotSeen is pinned to 0, and the others follow
 * as 1 and 2.
 */
using Alsanor.Adv5.Core;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Tutorial
{
	[JsonConverter( typeof( EnumConverter<PlayerProfileTutorialState> ) )]
	public enum PlayerProfileTutorialState
	{
		NotSeen		= 0,
		NeedsFollowUp,
		Seen,
	}
}
