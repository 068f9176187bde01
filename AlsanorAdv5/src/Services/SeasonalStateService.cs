using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Runs the seasonal set over the saved SeasonalState: which season is current, the points
    /// the placed and finished collection items give, the centre piece reward and the season's
    /// tracking. A season is current from its start on; once it has ended it stays current (for
    /// its reward and popup) until the next season starts, which resets the progress.
    /// </summary>
    public class SeasonalStateService : IDisposable
    {
        /// <summary>
        /// What the player did when a season action is tracked.
        /// </summary>
        public enum ActionSource
        {
            Tutorial,
            PopupSeasonalSet,
            PopupCollection,
            PopupClose,
            OverviewOpened,
            OverviewClosed,
            NotificationConfirmed,
            CollectionClosed,
            Complete
        }

        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public SeasonalConfigService SeasonalConfigService { private get; set; }
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
        [Inject] public StorageStateService StorageStateService { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }

        public SeasonalState State { get; protected set; }

        private IDisposable seasonStartAction;

        public void Init(SeasonalState state)
        {
            State = state;
            AttachConfig();
            ScheduleNextSeasonStart();
        }

        /// <summary>
        /// The season whose start has passed, with its config; None before the first season.
        /// </summary>
        public OptionalResult<SeasonalState> CurrentSeason
        {
            get
            {
                return State != null && State.Config != null && State.Config.HasStarted(Scheduler.UtcNow)
                    ? OptionalResult.Create(State)
                    : OptionalResult<SeasonalState>.None;
            }
        }

        public bool HasEnded()
        {
            return !CurrentSeason.HasValue || Scheduler.UtcNow >= State.Config.EndTime;
        }

        public DateTime GetSeasonEnd()
        {
            return CurrentSeason.HasValue ? State.Config.EndTime : DateTime.MinValue;
        }

        /// <summary>
        /// Time until the current season ends; zero when there is none or it has ended.
        /// </summary>
        public TimeSpan GetTimeLeft()
        {
            if (!CurrentSeason.HasValue) return TimeSpan.Zero;
            var timeLeft = State.Config.GetTimeTillEnd(Scheduler.UtcNow);
            return timeLeft > TimeSpan.Zero ? timeLeft : TimeSpan.Zero;
        }

        /// <summary>
        /// True for items of the collection of a season that is running now.
        /// </summary>
        public bool IsFromCurrentActiveSeason(string isoItemId)
        {
            return CurrentSeason.HasValue && !HasEnded() && GetCollectionItems().ContainsKey(isoItemId);
        }

        /// <summary>
        /// Starboxes may drop items of a running season's collection.
        /// </summary>
        public virtual bool HasStarBoxIsoItem()
        {
            return CurrentSeason.HasValue && !HasEnded() && GetStarBoxIsoItems().Count > 0;
        }

        public virtual List<IsoItemConfig> GetStarBoxIsoItems()
        {
            var configs = new List<IsoItemConfig>();
            if (!CurrentSeason.HasValue) return configs;

            foreach (var item in State.Config.CollectionItems)
            {
                var config = IsoItemConfigService.GetConfig(item.IsoItemId);
                if (config.HasValue)
                {
                    configs.Add(config.Value);
                }
            }

            return configs;
        }

        /// <summary>
        /// A collection item was placed: its points become expected until it is finished. Items
        /// already collected count no more.
        /// </summary>
        public void TryUpdateExpectedCurrency(string isoItemId)
        {
            if (!IsFromCurrentActiveSeason(isoItemId) || State.CollectedIsoItems.Contains(isoItemId)) return;

            State.ExpectedCurrency = Math.Max(State.ExpectedCurrency, State.CollectedCurrency) + GetCollectionItems()[isoItemId].CurrencyAmount;
        }

        /// <summary>
        /// A collection item was finished: its points are collected, once per item. The season
        /// completes when the collected points reach the points needed.
        /// </summary>
        public void TryCollectCurrency(string isoItemId)
        {
            if (!IsFromCurrentActiveSeason(isoItemId) || State.CollectedIsoItems.Contains(isoItemId)) return;

            var wasComplete = State.IsComplete();
            var amount = GetCollectionItems()[isoItemId].CurrencyAmount;
            State.CollectedIsoItems.Add(isoItemId);
            State.CollectedCurrency += amount;
            State.ExpectedCurrency = Math.Max(State.ExpectedCurrency, State.CollectedCurrency);
            TrackSeason(TrackingValues.Season.CurrencyCollected, isoItemId);

            if (!wasComplete && State.IsComplete())
            {
                TrackSeason(TrackingValues.Season.Completed, string.Empty);
                InjectionService.Inject(new LogActivityCommand(new SeasonCompleteLogEntry
                {
                    SeasonId = State.Config.Id,
                    DisplayedDate = Scheduler.UtcNow
                })).Execute();
            }
        }

        /// <summary>
        /// Puts the centre piece into the seasonal storage inbox once the collection is complete,
        /// and only once: afterwards the player has the reward (HasReward).
        /// </summary>
        public void TryAddRewardToStorageInboxSeasonal()
        {
            if (!CurrentSeason.HasValue || !State.IsComplete() || State.HasReward() || State.Config.CenterPiece == null) return;

            var config = IsoItemConfigService.GetConfig(State.Config.CenterPiece.Id);
            if (!config.HasValue) return;

            StorageStateService.Add(config.Value, 1, true, StorageStateService.BucketType.InboxSeasonal);
            State.CollectionCompleted = Scheduler.UtcNow;
            TrackSeason(TrackingValues.Season.Claim, State.Config.CenterPiece.Id);
        }

        /// <summary>
        /// Records the first time the season's notification was shown.
        /// </summary>
        public void NotificationShown()
        {
            if (State.NotificationShown == default(DateTime))
            {
                State.NotificationShown = Scheduler.UtcNow;
            }
        }

        public void TrackSeasonAction(ActionSource source, string itemId,
            SeasonalTutorialConstants.TutorialStep tutorialStep = SeasonalTutorialConstants.TutorialStep.None)
        {
            var data = GetTrackingData(GetActionName(source), itemId);
            data[TrackingValues.Season.IsInTutorial] = source == ActionSource.Tutorial;
            if (tutorialStep != SeasonalTutorialConstants.TutorialStep.None)
            {
                data["step"] = tutorialStep.ToString();
            }

            TrackingService.Track(TrackingId.Season, data);
        }

        public void Dispose()
        {
            seasonStartAction.SafeDispose();
            seasonStartAction = null;
        }

        private static string GetActionName(ActionSource source)
        {
            switch (source)
            {
                case ActionSource.PopupSeasonalSet:
                case ActionSource.PopupCollection:
                    return TrackingValues.Season.NotificationShown;
                case ActionSource.PopupClose:
                    return TrackingValues.Season.NotificationClosed;
                case ActionSource.NotificationConfirmed:
                    return TrackingValues.Season.NotificationConfirmed;
                case ActionSource.OverviewOpened:
                    return TrackingValues.Season.OverviewOpened;
                case ActionSource.OverviewClosed:
                case ActionSource.CollectionClosed:
                    return TrackingValues.Season.OverviewClosed;
                case ActionSource.Complete:
                    return TrackingValues.Season.Completed;
                default:
                    return TrackingValues.Season.IsInTutorial;
            }
        }

        private void TrackSeason(string action, string itemId)
        {
            TrackingService.Track(TrackingId.Season, GetTrackingData(action, itemId));
        }

        private Dictionary<string, object> GetTrackingData(string action, string itemId)
        {
            var data = new Dictionary<string, object>
            {
                { TrackingKeys.SeasonalItems.UserAction, action },
                { TrackingKeys.SeasonalItems.ItemId, itemId ?? string.Empty }
            };

            if (State != null && State.Config != null)
            {
                data[TrackingKeys.SeasonalItems.SeasonId] = State.Config.Id;
                data[TrackingKeys.SeasonalItems.CurrenciesRequired] = State.Config.CurrencyNeeded;
                data[TrackingKeys.SeasonalItems.CollectedCurrencies] = State.CollectedCurrency;
                data[TrackingKeys.SeasonalItems.SeasonCompleted] = State.IsComplete();
                data[TrackingKeys.SeasonalItems.RewardClaimed] = State.HasReward();
            }

            return data;
        }

        private Dictionary<string, SeasonalConfig.CollectionItemConfig> GetCollectionItems()
        {
            var config = State.Config;
            if (config.CollectionItemDictionary == null)
            {
                config.CollectionItemDictionary = config.CollectionItems
                    .Where(item => item != null && item.IsoItemId != null)
                    .GroupBy(item => item.IsoItemId)
                    .ToDictionary(group => group.Key, group => group.First());
            }

            return config.CollectionItemDictionary;
        }

        /// <summary>
        /// Runs when the state is handed over after loading, outside any save, so the move to a
        /// newer season is written as a state manipulation that the next save persists.
        /// </summary>
        private void AttachConfig()
        {
            State.Config = string.IsNullOrEmpty(State.Id) ? null : SeasonalConfigService.GetConfig(State.Id);
            GameStateService.ManipulateGameState(RefreshSeason);
        }

        /// <summary>
        /// Moves the state to a season that has started after the stored one; its progress
        /// starts from zero.
        /// </summary>
        private void RefreshSeason()
        {
            if (State == null) return;

            var now = Scheduler.UtcNow;
            var started = SeasonalConfigService.GetActiveConfig(now);
            if (!started.HasValue || started.Value == null || started.Value.Id == State.Id) return;
            if (State.Config != null && State.Config.StartTime >= started.Value.StartTime) return;

            State.Id = started.Value.Id;
            State.Config = started.Value;
            State.CollectedCurrency = 0;
            State.ExpectedCurrency = 0;
            State.CollectedIsoItems.Clear();
            State.CollectionCompleted = DateTime.MinValue;
            State.NotificationShown = DateTime.MinValue;
            TrackSeason(TrackingValues.Season.Start, string.Empty);
        }

        private void ScheduleNextSeasonStart()
        {
            Dispose();
            var next = SeasonalConfigService.GetNextConfig(Scheduler.UtcNow);
            if (next.HasValue && next.Value != null)
            {
                var wait = next.Value.GetTimeTillStart(Scheduler.UtcNow);
                seasonStartAction = Scheduler.Schedule("seasonal_start", () =>
                {
                    GameStateService.Save(RefreshSeason);
                    ScheduleNextSeasonStart();
                }, wait > TimeSpan.Zero ? wait : TimeSpan.Zero);
            }
        }
    }
}
