/*
 * Lists the named stages of the visit-friends tutorial, from clearing a shrub to placing one, plus
 * a seen-it state.
 */
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public enum VisitFriendsTutorialState
    {
        ClearShrubMessage,
        ClearShrubAction,
        BoatFocus,
        VisitFriend,
        OnFriendsIsland,
        FindFreePlace,
        PlaceShrub,
        HasSeenTutorial,
    }
}
