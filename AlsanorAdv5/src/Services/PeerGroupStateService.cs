/*
 * Reads and sets the peer group id held in a PeerGroupState and exposes its debug peers.
 */
using System.Collections.Generic;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Services
{
	public class PeerGroupStateService
	{
		private PeerGroupState state;

		public PeerGroupStateService(PeerGroupState state)
		{
			this.state = state;
		}

		public void SetPeerGroup(string groupId)
		{
			state.GroupId = groupId;
		}

		public bool HasPeerGroup() =>
			state != null && state.GroupId.IsNotNull();

		/// <summary>
		/// Returns an empty string whenever HasPeerGroup is false, including when state is null.
		/// </summary>
		public string GetPeerGroupId() =>
			HasPeerGroup() ? state.GroupId : string.Empty;

		public IEnumerable<string> GetDebugPeers() => state.DebugFriends;
	}
}
