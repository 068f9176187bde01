using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using BirdType = Alsanor.Adv5.Island.BirdType;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Visit friends over the saved VisitFriendsState: the friend being visited, the shrub shop
    /// (daily caps per shrub, refilled after ShrubRefillInHours), shrubs placed both ways (one per
    /// friend and cooldown), the free shrub, loyalty stamps and the boat tooltip.
    /// </summary>
    public class VisitFriendsStateService : IDisposable
    {
        /// <summary>
        /// The boat's tooltip, most important first.
        /// </summary>
        public enum Tooltip
        {
            None,
            ShrubGifted,
            SeasonalShrub,
            ShopReplenished,
            ShrubAvailable
        }

        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public VisitFriendsConfigService VisitFriendsConfigService { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
        [Inject] public RandomService RandomService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }

        public VisitFriendsState State { get; protected set; }

        /// <summary>
        /// User id of the friend whose island is shown; null at home.
        /// </summary>
        public string FriendSbsId { get; private set; }

        private AviaryState friendAviaryState;

        public void Init(VisitFriendsState state)
        {
            State = state;
        }

        #region visiting

        public void StartVisit(string friendSbsId, GameState friendGameState)
        {
            FriendSbsId = friendSbsId;
            friendAviaryState = friendGameState != null && friendGameState.UserState != null
                ? friendGameState.UserState.AviaryState
                : null;
        }

        public void EndVisit()
        {
            FriendSbsId = null;
            friendAviaryState = null;
        }

        public bool IsVisitingAFriend()
        {
            return !string.IsNullOrEmpty(FriendSbsId);
        }

        public bool HasAnyBirds()
        {
            return friendAviaryState != null && friendAviaryState.BirdsCount.Values.Any(count => count > 0);
        }

        /// <summary>
        /// The visited friend's birds by type; empty at home.
        /// </summary>
        public Dictionary<BirdType, int> GetBirdsAmount()
        {
            var birds = new Dictionary<BirdType, int>();
            if (friendAviaryState == null) return birds;

            foreach (var pair in friendAviaryState.BirdsCount)
            {
                birds[(BirdType) pair.Key] = pair.Value;
            }

            return birds;
        }

        #endregion

        #region shrub shop

        private ShrubGiftingConfig ShrubConfig
        {
            get { return VisitFriendsConfigService.ShrubGiftingConfig; }
        }

        private IEnumerable<IsoItemConfig> ShopShrubs()
        {
            return IsoItemConfigService.GetConfigsByCategory(IsoItemCategory.Shrub)
                .Where(config => config.Shrub != null && config.Shrub.IsVisibleInShop(Scheduler));
        }

        /// <summary>
        /// Starts a new shop period once the refill time has passed: the daily counts are cleared
        /// and the replenished tooltip shows again.
        /// </summary>
        public void RefreshShopState()
        {
            var now = Scheduler.UtcNow;
            if (now < State.LastShopRefillTime + TimeSpan.FromHours(ShrubConfig.ShrubRefillInHours)) return;

            var hadPlacements = State.ShrubPlacementCountLookup.Values.Any(count => count > 0);
            GameStateService.ManipulateGameState(() =>
            {
                State.ShrubPlacementCountLookup.Clear();
                State.LastShopRefillTime = now;
                if (hadPlacements)
                {
                    State.ShopReplenishedTooltipSeen = false;
                }
            });
        }

        /// <summary>
        /// Time until the next refill; zero once it is due.
        /// </summary>
        public TimeSpan GetNextRefillTime()
        {
            var refill = State.LastShopRefillTime + TimeSpan.FromHours(ShrubConfig.ShrubRefillInHours) - Scheduler.UtcNow;
            return refill > TimeSpan.Zero ? refill : TimeSpan.Zero;
        }

        public bool HasAvailableShrubs()
        {
            return ShopShrubs().Any(config => AvailableForPlacement(config) > 0);
        }

        /// <summary>
        /// Full when no shrub of the shop has been placed in this period.
        /// </summary>
        public bool ShrubShopIsFull()
        {
            return ShopShrubs().All(config => AvailableForPlacement(config) >= config.Shrub.DailyCap);
        }

        /// <summary>
        /// Complete when every shrub's daily cap is used up.
        /// </summary>
        public bool IsShopComplete()
        {
            return !HasAvailableShrubs();
        }

        public void SetNewShrubInShopTooltipSeen()
        {
            State.NewShrubTooltipSeenTime = Scheduler.UtcNow;
        }

        public void SetShrubShopReplenishedTooltipSeen()
        {
            State.ShopReplenishedTooltipSeen = true;
        }

        public int GetRequiredLoyaltyStampCount()
        {
            return VisitFriendsConfigService.LoyaltyConfig.StampsRequired;
        }

        /// <summary>
        /// Shrubs of that kind still to place in this shop period: the daily cap less those
        /// placed, never below zero (as VisitFriendsStateExtensions counts them).
        /// </summary>
        private int AvailableForPlacement(IsoItemConfig config)
        {
            int placed;
            State.ShrubPlacementCountLookup.TryGetValue(config.Id, out placed);
            return Math.Max(0, config.Shrub.DailyCap - placed);
        }

        #endregion

        #region placements

        private TimeSpan PlacementCooldown
        {
            get { return TimeSpan.FromHours(ShrubConfig.ShrubPlacementCooldownInHours); }
        }

        /// <summary>
        /// The shrub the player placed for that friend during the cooldown, if any.
        /// </summary>
        public OptionalResult<IsoItemState> GetCurrentPlacedShrub(string friendId)
        {
            IsoItemState placement;
            return State.PlacedShrubsLookup.TryGetValue(friendId, out placement) && placement != null &&
                   Scheduler.UtcNow < placement.PlacedTime + PlacementCooldown
                ? OptionalResult.Create(placement)
                : OptionalResult<IsoItemState>.None;
        }

        /// <summary>
        /// One shrub per visited friend and cooldown.
        /// </summary>
        public bool CanPlaceForFriend()
        {
            return IsVisitingAFriend() && !GetCurrentPlacedShrub(FriendSbsId).HasValue;
        }

        /// <summary>
        /// Records a shrub the player placed on the visited friend's island.
        /// </summary>
        public void AddShrubPlacementForFriend(IsoItemState shrub)
        {
            if (!IsVisitingAFriend()) return;

            State.PlacedShrubsLookup[FriendSbsId] = shrub;
            int count;
            State.ShrubPlacementCountLookup.TryGetValue(shrub.Id, out count);
            State.ShrubPlacementCountLookup[shrub.Id] = count + 1;
            if (shrub.Config != null && shrub.Config.Shrub != null && shrub.Config.Shrub.IsFreeShrub)
            {
                State.PlacedFreeShrub = true;
            }
        }

        /// <summary>
        /// A friend placed a shrub here: it replaces that friend's earlier one; beyond the visitor
        /// limit the oldest visitors are dropped.
        /// </summary>
        public void AddOrUpdateIslandVisitor(string senderUserId, IsoItemState shrub)
        {
            State.VisitorsLookup[senderUserId] = shrub;

            var limit = ShrubConfig.IslandVisitorsMax;
            var oldest = State.VisitorsLookup
                .Where(pair => pair.Value != null)
                .OrderByDescending(pair => pair.Value.PlacedTime)
                .Skip(limit)
                .Select(pair => pair.Key)
                .ToList();
            foreach (var key in oldest)
            {
                State.VisitorsLookup.Remove(key);
            }
        }

        /// <summary>
        /// Forgets the player's placements whose cooldown has passed.
        /// </summary>
        public void CleanupShrubPlacementsByPlayer()
        {
            var now = Scheduler.UtcNow;
            var expired = State.PlacedShrubsLookup
                .Where(pair => pair.Value == null || now >= pair.Value.PlacedTime + PlacementCooldown)
                .Select(pair => pair.Key)
                .ToList();
            foreach (var key in expired)
            {
                State.PlacedShrubsLookup.Remove(key);
            }
        }

        /// <summary>
        /// Forgets friends' placements older than the minimum cleanup days.
        /// </summary>
        public void CleanupShrubPlacementsByFriend()
        {
            var now = Scheduler.UtcNow;
            var keep = TimeSpan.FromDays(ShrubConfig.MinimumCleanupDaysCount);
            var expired = State.VisitorsLookup
                .Where(pair => pair.Value == null || now >= pair.Value.PlacedTime + keep)
                .Select(pair => pair.Key)
                .ToList();
            foreach (var key in expired)
            {
                State.VisitorsLookup.Remove(key);
            }
        }

        public void CleanupExpiredShrubTimestamps()
        {
            CleanupShrubPlacementsByPlayer();
            CleanupShrubPlacementsByFriend();
        }

        #endregion

        #region free shrub

        /// <summary>
        /// A free shrub comes at most every FreeShrubDaysCount days, with FreeShrubPercentage
        /// chance.
        /// </summary>
        public bool CanReceiveFreeShrub()
        {
            var config = ConstantsConfigService.VisitFriendsConfig;
            if (Scheduler.UtcNow < State.LastShrubReceivedTime + TimeSpan.FromDays(config.FreeShrubDaysCount)) return false;

            return RandomService.Next(100) < config.FreeShrubPercentage;
        }

        public void MarkShrubReceived()
        {
            State.LastShrubReceivedTime = Scheduler.UtcNow;
        }

        #endregion

        #region tooltip

        public Tooltip GetTooltip()
        {
            var lastGift = State.VisitorsLookup.Values.Where(shrub => shrub != null)
                .OrderByDescending(shrub => shrub.PlacedTime)
                .FirstOrDefault();
            if (lastGift != null && Scheduler.UtcNow < lastGift.PlacedTime + PlacementCooldown)
            {
                return Tooltip.ShrubGifted;
            }

            if (ShopShrubs().Any(config => config.Shrub.IsSeasonalShrub() &&
                                           config.IsNewlyAvailableShrub(Scheduler, State.NewShrubTooltipSeenTime)))
            {
                return Tooltip.SeasonalShrub;
            }

            if (!State.ShopReplenishedTooltipSeen && ShrubShopIsFull())
            {
                return Tooltip.ShopReplenished;
            }

            return HasAvailableShrubs() ? Tooltip.ShrubAvailable : Tooltip.None;
        }

        #endregion

        public void Dispose()
        {
            EndVisit();
        }
    }
}
