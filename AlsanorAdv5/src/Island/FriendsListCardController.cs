/*
 * Abstract base that ties card controllers to FriendsListCardState data and FriendsListCardView
 * views.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public abstract class FriendsListCardController : CellViewController<FriendsListCardState, FriendsListCardView>
    {
    }
}
