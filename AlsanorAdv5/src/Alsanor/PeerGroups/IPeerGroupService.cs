/*
 * Registers the user with grouping data and typed user data, fetches the peer group, and updates
 * the user data; each call returns an enumerator and takes a timeout that defaults to 10.
 */
using System.Collections.Generic;

namespace Alsanor.PeerGroups
{
    public interface IPeerGroupService
    {
        IEnumerator<PeerGroupResponse<T>> Register<T>(Dictionary<string, string> groupByData, T userData, int timeout = 10);
        IEnumerator<PeerGroupResponse<T>> GetPeerGroup<T>(int timeout = 10);
        IEnumerator<PeerGroupResponseStatus> UpdateUserData<T>(T userData, int timeout = 10);
    }
}
