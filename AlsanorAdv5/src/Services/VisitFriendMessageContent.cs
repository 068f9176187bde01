/*
 * JSON payload for a friend visit: name and id strings plus integer x and y, each field mapped
 * from its short wire key.
 */
namespace Alsanor.Adv5.Services {
	using Alsanor.Foundation.Json;
	using Alsanor.Coroutines;
	using UnityEngine;
	using Alsanor.Adv5.Core;
	using Alsanor.AssetBundles;
	using Newtonsoft.Json;

	public class VisitFriendMessageContent
	{
		[JsonProperty("name")] public string Name;
		[JsonProperty("id")]   public string Id;
		[JsonProperty("x")]    public int X;
		[JsonProperty("y")]    public int Y;
	}
}
