using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Energy pays for scenes and refills over time: one point every SecondsPerEnergy while it is
    /// below MaxEnergy. Rewards may take it above the maximum, and then it does not refill until it
    /// drops below again. The refill is counted from LastRefill whenever the state is read through
    /// the service, and once a second while the service runs. A scene discount (from a video ad or
    /// a star boost) halves the energy per scene for EnergyConstantsConfig.SceneEnergyDiscountDuration
    /// minutes.
    /// </summary>
    public class EnergyStateService : IDisposable
    {
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }

        private EnergyState state;
        private IDisposable refillTick;

        /// <summary>
        /// The state with the refill up to now counted in.
        /// </summary>
        public EnergyState EnergyState
        {
            get
            {
                Refill();
                return state;
            }
        }

        public void Init(EnergyState state)
        {
            this.state = state;
            Refill();
            refillTick.SafeDispose();
            refillTick = Scheduler.ScheduleSecond(GetType().Name, Refill);
        }

        /// <summary>
        /// Adds the refill steps that passed since LastRefill and moves LastRefill on by those
        /// steps, so a part step carries over. At or above the maximum nothing accrues and
        /// LastRefill follows the clock, so the next point comes a whole step after energy drops.
        /// </summary>
        public void Refill()
        {
            if (state == null)
            {
                return;
            }

            var now = Scheduler.UtcNow;
            if (state.CurrentEnergy >= state.MaxEnergy || state.SecondsPerEnergy <= 0 || state.LastRefill == DateTime.MinValue || now < state.LastRefill)
            {
                state.LastRefill = now;
                return;
            }

            var steps = (int) ((now - state.LastRefill).TotalSeconds / GetSecondsPerEnergy());
            if (steps <= 0)
            {
                return;
            }

            var missing = state.MaxEnergy - state.CurrentEnergy;
            if (steps >= missing)
            {
                state.CurrentEnergy = state.MaxEnergy;
                state.LastRefill = now;
            }
            else
            {
                state.CurrentEnergy += steps;
                state.LastRefill = state.LastRefill.AddSeconds(steps * GetSecondsPerEnergy());
            }
        }

        public void AddEnergy(int amount)
        {
            Refill();
            state.CurrentEnergy += amount;
        }

        /// <summary>
        /// Refuses to go below zero: callers ask HasEnoughEnergyToPlayScene first. Dropping from
        /// full starts the refill clock now.
        /// </summary>
        public void ConsumeEnergy(int amount)
        {
            Refill();
            if (amount > state.CurrentEnergy)
            {
                throw new InvalidOperationException($"Not enough energy: {amount} needed, {state.CurrentEnergy} left");
            }
            state.CurrentEnergy -= amount;
        }

        public int GetEnergyPerScene()
        {
            return AreScenesDiscounted() ? (state.EnergyPerScene + 1) / 2 : state.EnergyPerScene;
        }

        public bool HasEnoughEnergyToPlayScene()
        {
            return HasEnoughEnergyToPlayScene(GetEnergyPerScene());
        }

        public bool HasEnoughEnergyToPlayScene(int energyCost)
        {
            return EnergyState.CurrentEnergy >= energyCost;
        }

        public bool IsFullEnergy()
        {
            return EnergyState.CurrentEnergy >= state.MaxEnergy;
        }

        /// <summary>
        /// The energy as a ratio of the maximum, 1 when full (more when above).
        /// </summary>
        public float GetEnergyInPercent()
        {
            return state.MaxEnergy <= 0 ? 1f : (float) EnergyState.CurrentEnergy / state.MaxEnergy;
        }

        /// <summary>
        /// Time until energy is full again; zero when it is.
        /// </summary>
        public TimeSpan GetCompleteRefillTimeLeft()
        {
            Refill();
            var missing = state.MaxEnergy - state.CurrentEnergy;
            if (missing <= 0)
            {
                return TimeSpan.Zero;
            }
            var full = state.LastRefill.AddSeconds(missing * GetSecondsPerEnergy());
            var left = full - Scheduler.UtcNow;
            return left > TimeSpan.Zero ? left : TimeSpan.Zero;
        }

        public bool AreScenesDiscounted()
        {
            return Scheduler.UtcNow < FinishedAt();
        }

        /// <summary>
        /// When the running (or last) scene discount ends.
        /// </summary>
        public DateTime FinishedAt()
        {
            return state.SceneDiscount == DateTime.MinValue
                ? DateTime.MinValue
                : state.SceneDiscount.Add(GetDiscountDuration());
        }

        /// <summary>
        /// 1 right after the discount started, 0 when it is over.
        /// </summary>
        public float GetRemainingDiscountTimeNormalized()
        {
            var duration = GetDiscountDuration().TotalSeconds;
            if (duration <= 0 || !AreScenesDiscounted())
            {
                return 0f;
            }
            var left = (FinishedAt() - Scheduler.UtcNow).TotalSeconds;
            return (float) Math.Min(1.0, left / duration);
        }

        /// <summary>
        /// The discount won by watching a video; counts toward the daily limit.
        /// </summary>
        public void SetScenesDiscounted()
        {
            ResetDiscountCountOnNewDay();
            state.SceneDiscount = Scheduler.UtcNow;
            state.DiscountAmount += 1;
        }

        /// <summary>
        /// The discount that comes with a star boost; it does not count toward the daily limit.
        /// </summary>
        public void SetScenesDiscountedByStarBooster()
        {
            state.SceneDiscount = Scheduler.UtcNow;
        }

        /// <summary>
        /// The video discount can be offered while today's discounts are not used up.
        /// </summary>
        public bool IsDiscountAvailable()
        {
            var usedToday = state.DiscountDay.Date == Scheduler.UtcNow.Date ? state.DiscountAmount : 0;
            return usedToday < ConstantsConfigService.EnergyConstantsConfig.MaxEnergyDiscountsPerDay;
        }

        /// <summary>
        /// The offer stays hidden while the player has energy for a scene and no discount runs.
        /// </summary>
        public bool IsDiscountHidden()
        {
            return HasEnoughEnergyToPlayScene() && !AreScenesDiscounted();
        }

        public void Dispose()
        {
            refillTick.SafeDispose();
            refillTick = null;
        }

        /// <summary>
        /// The anniversary speed-up, while it is active, refills that many times faster.
        /// </summary>
        private double GetSecondsPerEnergy()
        {
            var constants = ConstantsConfigService.EnergyConstantsConfig;
            var speedup = constants != null && constants.IsAnniversarySpeedupActive ? Math.Max(1, constants.AnniversarySpeedup) : 1;
            return (double) state.SecondsPerEnergy / speedup;
        }

        private TimeSpan GetDiscountDuration()
        {
            return TimeSpan.FromMinutes(ConstantsConfigService.EnergyConstantsConfig.SceneEnergyDiscountDuration);
        }

        private void ResetDiscountCountOnNewDay()
        {
            var today = Scheduler.UtcNow.Date;
            if (state.DiscountDay.Date != today)
            {
                state.DiscountDay = today;
                state.DiscountAmount = 0;
            }
        }
    }
}
