/*
 * Friends-list card state with no data of its own; the base constructor receives null.
 */
namespace Alsanor.Adv5.Island
{
    public class FacebookConnectCardState : FriendsListCardState
    {
        public FacebookConnectCardState() : base(null)
        {
        }
    }
}
