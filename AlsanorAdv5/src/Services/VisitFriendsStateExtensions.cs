/*
 * Extension methods over VisitFriendsState track shrub placements between the player and each
 * friend, and loyalty stamps. Per-type placement counts live in ShrubPlacementCountLookup and are
 * checked against each shrub's DailyCap. The player's latest placement for a friend comes from
 * PlacedShrubsLookup, and a friend's latest placement from VisitorsLookup. The direction and
 * timestamp queries all resolve through GetMostRecentShrubPlacementByPlayerOrFriend, which picks
 * the later of those two by PlacedTime.
 */
using System;
using System.Linq;
using Alsanor.Coroutines;
using Alsanor.Core.Extensions;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
	public static class VisitFriendsStateExtensions
	{
		public static DateTime GetTimeStampOfLastShrubPlacement(this VisitFriendsState state, ISocialUser friend)
		{
			var lastPlacement = state.GetMostRecentShrubPlacementByPlayerOrFriend(friend.GetSbsUserId());
			// With no placement in either direction this yields DateTime.MinValue, which sorts
			// before any real timestamp.
			return !lastPlacement.HasValue ? DateTime.MinValue : lastPlacement.Value.PlacedTime;
		}

		public static bool HasPlacedAnyShrubOfType(this VisitFriendsState state, IsoItemConfig config)
		{
            int result;
            // A missing key and a stored count of zero both give false.
            return state.ShrubPlacementCountLookup.TryGetValue(config.Id, out result) && result > 0;
		}

		public static bool IsShrubAvailable(this VisitFriendsState state, IsoItemConfig shrubConfig)
		{
            return shrubConfig.IsNotNull() &&
                GetShrubsAvailableForPlacementOfType(state, shrubConfig) > 0;
        }

		public static int GetShrubsAvailableForPlacementOfType(this VisitFriendsState state, IsoItemConfig config)
		{
			// With no count stored, the full cap is available; otherwise the cap minus the count,
			// floored at zero (cap 3, count 5 gives 0).
			return !state.ShrubPlacementCountLookup.ContainsKey(config.Id) ? config.Shrub.DailyCap : Mathf.Max( 0 ,config.Shrub.DailyCap - state.ShrubPlacementCountLookup[config.Id]);
        }

		public static void AddOrIncrementShrubPlacementCount(this VisitFriendsState state, IsoItemState isoItem)
		{
			// Keyed by the placed item's Id, the same key the config lookups above read with
			// config.Id.
			if(!state.ShrubPlacementCountLookup.ContainsKey(isoItem.Id))
			{
                state.ShrubPlacementCountLookup.Add(isoItem.Id, 1);
            }
			else
			{
				state.ShrubPlacementCountLookup[isoItem.Id]++;
			}
		}

		public static bool DidPlayerPlaceShrubForFriend(this VisitFriendsState state, string friendId)
		{
			// Precondition: HasPlacedShrubEitherWay is checked first because
			// IsLastShrubPlacementByFriend reads Value unconditionally.
			return state.HasPlacedShrubEitherWay(friendId) && !state.IsLastShrubPlacementByFriend(friendId);
		}

		public static bool DidFriendPlaceShrubForPlayer(this VisitFriendsState state, string friendId)
		{
			return state.HasPlacedShrubEitherWay(friendId) && state.IsLastShrubPlacementByFriend(friendId);
		}

		public static bool HasPlacedShrubEitherWay(this VisitFriendsState state, string friendId)
		{
			return state.GetMostRecentShrubPlacementByPlayerOrFriend(friendId).HasValue;
		}

        public static bool IsLastShrubPlacementByFriend(this VisitFriendsState state, string friendId)
		{
			// Precondition: a placement must exist for this friend, since Value is read without a
			// HasValue check.
			var value = state.GetMostRecentShrubPlacementByPlayerOrFriend(friendId).Value;
			return value.SenderId == friendId;
		}

		public static OptionalResult<IsoItemState> GetLastPlacementByFriend(this VisitFriendsState state, string friendId)
		{
			return OptionalResult.Create(state.VisitorsLookup
				.Where((kv) => kv.Key == friendId && kv.Value.IsNotNull())
				.Select((kv) => kv.Value)
				.FirstOrDefault());
		}

		public static OptionalResult<IsoItemState> GetLastPlacementByPlayer(this VisitFriendsState state, string friendId)
		{
			return OptionalResult.Create(state.PlacedShrubsLookup
				.Where((kv) => kv.Key == friendId)
				.Select((kv) => kv.Value)
				.FirstOrDefault());
		}

		public static OptionalResult<IsoItemState> GetMostRecentShrubPlacementByPlayerOrFriend(this VisitFriendsState state, string friendId)
		{
			var lastPlacedFriend = state.GetLastPlacementByPlayer(friendId);
			var lastVisited = state.GetLastPlacementByFriend(friendId);

			if(lastPlacedFriend.HasValue && lastVisited.HasValue)
			{
				// On equal PlacedTime the friend's placement wins.
				return lastPlacedFriend.Value.PlacedTime > lastVisited.Value.PlacedTime ? lastPlacedFriend : lastVisited;
			}

			if(lastPlacedFriend.HasValue)
			{
				return lastPlacedFriend;
			}

			return !lastVisited.HasValue ? OptionalResult<IsoItemState>.None : lastVisited;
		}

		public static OptionalResult<IsoItemState> GetMostRecentShrubPlacementByAnyFriend(this VisitFriendsState state)
		{
            return OptionalResult.Create(state.VisitorsLookup
                .Where((kv) => kv.Value.IsNotNull())
				.Select((kv) => kv.Value)
				.OrderBy((kv) => kv.PlacedTime)
				.Reverse()
				.FirstOrDefault());
		}

		public static OptionalResult<RewardConfig> AddShrubLoyaltyPoint(this VisitFriendsState state, LoyaltyConfig loyaltyConfig)
		{
            state.LoyaltyProgress++;

            // With StampsRequired 5, the fifth call reaches 5, resets progress to 0 and returns
            // the reward; the earlier calls return None.
            if(state.LoyaltyProgress >= loyaltyConfig.StampsRequired)
			{
                state.LoyaltyProgress = 0;
				var reward = loyaltyConfig.RewardConfig;
				return OptionalResult.Create(reward);
            }

            return OptionalResult<RewardConfig>.None;
        }
	}
}
