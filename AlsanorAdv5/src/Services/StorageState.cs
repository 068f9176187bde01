/*
 * Persisted storage data: the slot list, two inbox lists and a flag for unseen inbox items. Each
 * list is held in a JSON field written through SerialisableListConverter and exposed as a
 * GameStateList. The wrappers are rebuilt after deserializing, and their contents are copied back
 * into the fields before serializing.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
	public class StorageState
	{
		[JsonProperty("has_unseen_inbox_items")]
		private bool hasUnseenInboxItems;

		[JsonConverter(typeof(SerialisableListConverter<StorageSlotState>))]
		[JsonProperty("slots")]
		private List<StorageSlotState> slots = new List<StorageSlotState>();

		[JsonConverter(typeof(SerialisableListConverter<StorageSlotState>))]
		[JsonProperty("inbox")]
		private List<StorageSlotState> inbox = new List<StorageSlotState>();

		[JsonConverter(typeof(SerialisableListConverter<StorageSlotState>))]
		[JsonProperty("inbox_seasonals")]
		private List<StorageSlotState> inboxSeasonals = new List<StorageSlotState>();

		[JsonIgnore]
		public GameStateList<StorageSlotState> Slots { get; private set; }

		[JsonIgnore]
		public GameStateList<StorageSlotState> Inbox { get; private set; }

		[JsonIgnore]
		public GameStateList<StorageSlotState> InboxSeasonals { get; private set; }

		[JsonIgnore]
		public bool HasUnseenInboxItems
		{
			get => hasUnseenInboxItems;
			set => hasUnseenInboxItems = value;
		}

		/// <summary>
		/// Wires the lists for a fresh instance; deserializing runs the same method again with the
		/// loaded fields.
		/// </summary>
		public StorageState()
		{
			OnDeserializedMethod(default);
		}

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			Slots = new GameStateList<StorageSlotState>(slots);
			Inbox = new GameStateList<StorageSlotState>(inbox);
			InboxSeasonals = new GameStateList<StorageSlotState>(inboxSeasonals);
		}

		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			slots = Slots.ToList();
			inbox = Inbox.ToList();
			inboxSeasonals = InboxSeasonals.ToList();
		}
	}
}
