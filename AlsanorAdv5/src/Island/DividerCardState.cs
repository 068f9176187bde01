/*
 * Friends-list card state with no data; its constructor passes null to the base state.
 */
namespace Alsanor.Adv5.Island
{
    public class DividerCardState : FriendsListCardState
    {
        public DividerCardState() : base(null)
        {
        }
    }
}
