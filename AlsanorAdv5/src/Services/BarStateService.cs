/*
 * Tracks the player's bar: drinks received and gifted, hearts sent back for gifted drinks, and the
 * refill timer that limits how many drinks can be sent. Init must supply the BarState before any
 * other call, since every method reads or writes State. Incoming items pass through
 * AddReceivedDrink, AddReceivedHeart and AddGiftedDrink, which append to State and fire the single
 * registered callback. CollectHearts later folds pending hearts into their gifted drinks. Refills
 * save through GameStateService, and ScheduleLogFinishDrinks re-arms itself at each active gifted
 * drink's expiry so that finished drinks get an activity log entry.
 */
namespace Alsanor.Adv5.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Alsanor.Adv5.Core;
    using Alsanor.Coroutines;
    using Alsanor.MessageQueue;
    using Alsanor.Services.AssetBundleManager;
    using static Alsanor.Services.SBS;

    public class BarStateService
    {
        /// <summary>
        /// Size of the gifted-drink history above which CleanUpGiftedDrinks starts trimming.
        /// </summary>
        private const int DrinkHistoryMaxAmount = 10;

        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }
        
        [Inject]
        public IGameStateService GameStateService { private get; set; }
        
        [Inject]
        public CafeConfigService CafeConfigService { private get; set; }
        
        [Inject]
        public ActivityLogService ActivityLogService { private get; set; }

        public BarState State { get; private set; }

        /// <summary>
        /// Each of these holds a single callback slot: setting it replaces any earlier listener,
        /// and None means nobody is notified.
        /// </summary>
        private OptionalResult<Action<DrinkState>> receivedDrinkCallback;
        private OptionalResult<Action<HeartState>> receivedHeartCallback;
        
        private readonly NLog.Log Log = NLog.Log.Logger<BarStateService>();

        public void Init(BarState barState)
        {
            State = barState;
        }

        public void AddReceivedDrink(string sender, DrinkMessageData drinkData)
        {
            Log.Info("drink added {0} from {1} expires in {2}", drinkData.Id, sender, drinkData.ExpirationDate);
            // Drinks are added without validation or deduplication, unlike hearts, and expired
            // ones stay here until ExpireDrinks removes them.
            var drinkState = new DrinkState
            {
                Data = drinkData,
                SenderId = sender
            };
            State.ReceivedDrinks.Add(drinkState);
            NotifyThatReceivedDrink(drinkState);
        }

        public void AddReceivedHeart(string sender, HeartMessageData heartData)
        {
            // Invalid hearts are logged and dropped without firing the heart callback.
            if (!State.IsReceivedHeartValid(sender, heartData))
            {
                Log.Warn("received invalid heart: heartId={0}, sender={1}", heartData.Id, sender);
                return;
            }
            Log.Info("heart added from {0}", sender);
            var heartState = new HeartState
            {
                Data = heartData,
                SenderId = sender
            };
            State.ReceivedHearts.Add(heartState);
            NotifyThatReceivedHeart(heartState);
        }

        /// <summary>
        /// Sums Amount over pending hearts rather than counting entries, so two hearts of amount 3
        /// give 6.
        /// </summary>
        public int GetTotalReceivedHeartsCount()
        {
            var heartAmout = 0;
            foreach(var heart in State.ReceivedHearts)
            {
                heartAmout += heart.Data.Amount;
            }
            return heartAmout;
        }
        
        public void AddGiftedDrink(string senderId, DrinkMessageData drinkData)
        {
            var drinkState = new DrinkState()
            {
                Data = drinkData,
                SenderId = senderId,
            };
            // Inserting at index 0 keeps GiftedDrinks newest first, which GetLastGiftedDrink and
            // CleanUpGiftedDrinks rely on.
            State.GiftedDrinks.Insert(0, drinkState);
            ++State.DrinksSent;
            CleanUpGiftedDrinks();
            // Gifting fires the same received-drink callback as an incoming drink does.
            NotifyThatReceivedDrink(drinkState);
            // Re-arms the expiry timers so that the new drink is logged when it finishes.
            ScheduleLogFinishDrinks();
        }

        public void SetReceivedDrinkCallback(Action<DrinkState> drinkCallback)
        {
            this.receivedDrinkCallback = drinkCallback;
        }
        
        public void SetReceivedHeartCallback(Action<HeartState> heartCallback)
        {
            this.receivedHeartCallback = heartCallback;
        }

        public void UnsetDrinkReceivedCallback(Action<DrinkState> drinkCallback)
        {
            // Delegate equality means only the same method on the same target clears the slot, so
            // a different listener stays registered.
            if (receivedDrinkCallback.HasValue && receivedDrinkCallback.Value == drinkCallback)
            {
                receivedDrinkCallback = OptionalResult<Action<DrinkState>>.None;
            }
        }
        
        public void UnsetReceivedHeartCallback(Action<HeartState> heartCallback)
        {
            if (receivedHeartCallback.HasValue && receivedHeartCallback.Value == heartCallback)
            {
                receivedHeartCallback = OptionalResult<Action<HeartState>>.None;
            }
        }

        public int GetDrinksCount()
        {
            // Counts only unexpired drinks and removes nothing.
            return State.ReceivedDrinks
                .Count(drink => !drink.HasExpired(Scheduler));
        }

        public List<DrinkState> GetReceivedDrinks()
        {
            // Returns active drinks with the soonest expiry first.
            return State.ReceivedDrinks
                .Where(drink => !drink.HasExpired(Scheduler))
                .OrderBy(drink => drink.Data.ExpirationDate)
                .ToList();
        }

        public List<DrinkState> GetGiftedDrinks(bool includeExpired)
        {
            return State.GiftedDrinks
                .Where(drink => includeExpired || !drink.HasExpired(Scheduler))
                .OrderBy(drink => drink.Data.ExpirationDate)
                .ToList();
        }

        public void ExpireDrinks()
        {
            State.ReceivedDrinks.RemoveAll(drink => drink.HasExpired(Scheduler));
        }

        public bool CanSendDrinks()
        {
            // Both the sends since the last refill and the still-active gifted drinks must stay
            // below the per-refill limit. With a limit of 3, DrinksSent at 2 and 3 active gifted
            // drinks, this returns false.
            return State.DrinksSent < CafeConfigService.GetDrinksPerRefill() &&
                   this.GetGiftedDrinks(false).Count < CafeConfigService.GetDrinksPerRefill();
        }

        public bool CanSendFreeDrink()
        {
            return State.DrinksSent == 0;
        }

        public CostConfig GetDrinkCost()
        {
            // The first drink after a refill costs nothing, and every later one uses the
            // configured extra cost.
            return State.DrinksSent == 0
                ? CostConfig.Empty
                : CafeConfigService.GetExtraDrinkCost();
        }

        public void ConsumeDrink(DrinkState drinkState)
        {
            State.ReceivedDrinks.Remove(drinkState);
        }

        public DrinkState GetLastGiftedDrink()
        {
            // Gifted drinks are stored newest first, so this returns the most recently gifted
            // drink that has not expired, or null.
            return State.GiftedDrinks.FirstOrDefault(drink => !drink.HasExpired(Scheduler));
        }

        private void NotifyThatReceivedDrink(DrinkState drinkState)
        {
            if (receivedDrinkCallback.HasValue)
            {
                receivedDrinkCallback.Value(drinkState);
            }
        }
        
        private void NotifyThatReceivedHeart(HeartState heartState)
        {
            if (receivedHeartCallback.HasValue)
            {
                receivedHeartCallback.Value(heartState);
            }
        }

        private void CleanUpGiftedDrinks()
        {
            // Removes at most one entry per call, and only when the oldest entry (last in the
            // list) has expired. The history can therefore exceed the limit while old drinks are
            // still active.
            var excessDrinks = State.GiftedDrinks.Count - DrinkHistoryMaxAmount;
            if (excessDrinks > 0)
            {
                var lastDrinkIndex = State.GiftedDrinks.Count - 1;
                var lastDrink = State.GiftedDrinks[lastDrinkIndex];
                if (lastDrink.HasExpired(Scheduler))
                {
                    Log.Info("Remove Drink History item at: {0}", lastDrinkIndex);
                    State.GiftedDrinks.RemoveAt(lastDrinkIndex);
                }
            }
        }

        /// <summary>
        /// Timer handles from the last scheduling pass. They are disposed before each new pass so
        /// that only one set of timers is live.
        /// </summary>
        private List<IDisposable> scheduledLogFinishDrinks = new List<IDisposable>();
        public void ScheduleLogFinishDrinks()
        {
            // Each active gifted drink gets a timer at its remaining time. The timer reruns this
            // method, which logs whatever has finished by then and schedules the rest again.
            this.scheduledLogFinishDrinks.ForEach(e => e.SafeDispose());
            this.scheduledLogFinishDrinks.Clear();
            
            this.LogFinishedDrinks();

            foreach (var drink in State.GiftedDrinks)
            {
                if (drink.HasExpired(Scheduler) == false)
                {
                    this.scheduledLogFinishDrinks.Add(this.Scheduler.Schedule(this.GetType().ToString(), this.ScheduleLogFinishDrinks, drink.TimeLeft(Scheduler), false));
                }
            }
        }

        private void LogFinishedDrinks()
        {
            this.ActivityLogService
                .UpdateLogs()
                .ContinueWith(() =>
                {
                    // A drink is logged only once, because expired drinks that already have a
                    // DrinkFinishedLogEntry with their id are skipped; the logs are refreshed
                    // first so that check sees current entries.
                    var finishedDrinks = State.GiftedDrinks.Where(d => d.HasExpired(Scheduler) && !this.ActivityLogService.HasMessage(message => IsMessageLogForDrink(message, d.Data.Id))).ToList();
                    foreach (var drink in finishedDrinks)
                    {
                        var heartStates = State.ReceivedHearts.Where(state => state.Data.Id == drink.Data.Id).ToList();
                        
                        // Counts include hearts not yet collected. A drink with 3 receivers and 5
                        // collected hearts, plus one pending heart of amount 2, logs 4 players and
                        // 7 hearts.
                        var logEntry = new DrinkFinishedLogEntry
                        {
                            DrinkType = drink.Data.DrinkType,
                            DrinkId = drink.Data.Id,
                            DisplayedDate = drink.Data.ExpirationDate,
                            PlayerAmount = heartStates.Count + drink.Receivers.Count,
                            GeneratedAmount = heartStates.Sum(h => h.Data.Amount) + drink.Hearts
                        };
                        this.InjectionService
                            .Inject(new LogActivityCommand(logEntry))
                            .Execute();
                    }
                })
                .StartAndCatch();
        }
        
        private bool IsMessageLogForDrink(Message<LogEntry> message, string drinkId)
        {
            var logEntry = message.Content as DrinkFinishedLogEntry;
            return logEntry != null && logEntry.DrinkId == drinkId;
        }

        /// <summary>
        /// Credits each pending heart to the gifted drink with the same id, at most once per
        /// sender. Duplicates and hearts with no matching drink are logged and lost, because the
        /// list is cleared afterwards. Two hearts of amount 1 from one sender for one drink return
        /// 1. Setting Hearts goes through Assert.InWriteMode.
        /// </summary>
        public int CollectHearts()
        {
            var heartAmount = 0;
            foreach (var heartState in State.ReceivedHearts)
            {
                var drinkState = State.GiftedDrinks.FirstOrDefault(drink => drink.MatchesId(heartState));
                if (drinkState != null)
                {
                    if (!drinkState.Receivers.Contains(heartState.SenderId))
                    {
                        drinkState.Hearts += heartState.Data.Amount;
                        drinkState.Receivers.Add(heartState.SenderId);
                        heartAmount += heartState.Data.Amount;
                    }
                    else
                    {
                        Log.Warn("heart was already received from player {0}, skipping...", heartState.SenderId);
                    }
                }
                else
                {
                    Log.Warn("failed assigning hearts to gifted drink");
                }
            }
            State.ReceivedHearts.Clear();
            return heartAmount;
        }

        public bool TryRefillingDrinks()
        {
            var waitTime = GetNextRefillTime();
            // A wait of zero or less means the refill is due.
            if (waitTime <= TimeSpan.Zero)
            {
                RefillDrinks();
                return true;
            }

            return false;
        }

        /// <summary>
        /// The older send cooldown: the refill's drinks are spent and the next refill comes once
        /// the cooldown has passed.
        /// </summary>
        public void StartDrinkCooldown(TimeSpan cooldown)
        {
            // Marks the allowance as spent and backdates LastRefillAt so that GetNextRefillTime
            // returns the cooldown. With an 8 h refill time and a 2 h cooldown, LastRefillAt
            // becomes now minus 6 h, due in 2 h.
            State.DrinksSent = CafeConfigService.GetDrinksPerRefill();
            State.LastRefillAt = Scheduler.UtcNow + cooldown - CafeConfigService.GetDrinkRefillTime();
        }

        public void ForceRefillDrinks()
        {
            RefillDrinks();
        }

        /// <summary>
        /// The bought skip of the refill wait: the drinks are refilled at once.
        /// </summary>
        public void SkipDrinksCooldown()
        {
            RefillDrinks();
        }

        public void ForceExpireDrinks()
        {
            // Only active gifted drinks are moved one second into the past, which HasExpired
            // treats as expired. Received drinks are untouched.
            GetGiftedDrinks(false).ForEach(drink => drink.Data.ExpirationDate = Scheduler.UtcNow.AddSeconds(-1));
        }

        public TimeSpan GetNextRefillTime()
        {
            // Computes LastRefillAt plus the refill time minus now; a positive result is the time
            // still to wait.
            return (State.LastRefillAt - Scheduler.UtcNow).Add(CafeConfigService.GetDrinkRefillTime());
        }

        private void RefillDrinks()
        {
            // State changes happen inside the Save callback, and the forced save then persists
            // them at once. Setting LastRefillAt one second back puts the next refill at the
            // refill time minus one second, for example 7 h 59 min 59 s for 8 h.
            GameStateService.Save(() =>
            {
                State.LastRefillAt = Scheduler.UtcNow.AddSeconds(-1);
                State.DrinksSent = 0;
            });
            GameStateService.ForceSaveGameState();
        }
    }
}
