/*
 * Outcome of a peer group call. The values are explicit, 0 to 3, so reordering the members keeps
 * their numbers.
 */
namespace Alsanor.PeerGroups
{
    public enum PeerGroupResponseStatus
    {
        Success = 0,
        AlreadyRegistered = 1,
        UnregisteredOrUserChangedGroup = 2,
        Error = 3
    }
}
