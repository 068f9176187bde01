/*
 * Persisted peer-group id plus a list of debug friend ids. Callers use the DebugFriends
 * GameStateList, which is rebuilt from the JSON field after deserializing and copied back into it
 * before serializing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
	public class PeerGroupState
	{
		[JsonProperty("grp_id")]
		private string groupId = string.Empty;

		[JsonProperty("debug")]
		private List<string> debugFriends = new List<string>();

		[JsonIgnore]
		public string GroupId
		{
			get => groupId;
			set
			{
				Assert.InWriteMode();
				groupId = value;
			}
		}

		[JsonIgnore]
		public GameStateList<string> DebugFriends { get; private set; }

		public PeerGroupState()
		{
			OnDeserializedMethod(default(StreamingContext));
		}

		[OnDeserialized]
		internal void OnDeserializedMethod(StreamingContext context)
		{
			DebugFriends = new GameStateList<string>((debugFriends ?? new List<string>()).ToList());
		}

		[OnSerializing]
		internal void OnSerializingMethod(StreamingContext context)
		{
			// An empty list is written as null; OnDeserializedMethod turns a null field back into
			// an empty list.
			debugFriends = DebugFriends.Any() ? DebugFriends.ToList() : null;
		}
	}
}
