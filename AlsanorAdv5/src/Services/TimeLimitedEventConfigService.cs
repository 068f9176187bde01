/*
 * Prepares the time-limited event config and tracks the active event. Init stores the config,
 * attaches each token event's variant settings, then picks the active event; the order matters
 * because the active-event check rejects events without an attached variant. Scheduler must be
 * injected before Init, and ActiveEventConfig is computed only there, at the scheduler's time of
 * that call.
 */
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Core.Extensions;
using Log = NLog.Log;

namespace Alsanor.Adv5.Services
{
    public class TimeLimitedEventConfigService
    {
        [Inject] public IScheduler Scheduler { private get; set; }
        
        TimeLimitedEventConfig config;

        readonly Log Log = Log.Logger<TimeLimitedEventConfigService>();

        public OptionalResult<TimeLimitedEventInstanceConfig> ActiveEventConfig { get; private set; }

        public void Init(TimeLimitedEventConfig config)
        {
            this.config = config;
            this.ApplyVariantConfigs();
            this.ActiveEventConfig = this.GetActiveEventConfig();
        }

        public OptionalResult<TimeLimitedEventInstanceConfig> FindEventInstance(string uid)
        {
            // Only events with an attached token variant match, so a known uid of another event
            // type yields no result.
            return OptionalResult.Create(config.EventList.FirstOrDefault(
                e => e.Uid == uid && e.TokenVariantConfig.HasValue));
        }

        OptionalResult<TimeLimitedEventInstanceConfig> GetActiveEventConfig()
        {
            // Takes the first available event in list order, after WIP events are dropped outside
            // CI.
            var activeEvent = config.GetEventsForEnvironment().FirstOrDefault(c => c.IsAvailable(Scheduler));

            if (activeEvent.IsNotNull())
            {
                // If that first event has no variant, the result is None; later available events
                // are not tried.
                if (activeEvent.TokenVariantConfig.HasNothing)
                {
                    Log.Warn("No valid variant for active event : " + activeEvent.Uid);
                    return OptionalResult<TimeLimitedEventInstanceConfig>.None;
                }
            }

            return activeEvent;
        }

        void ApplyVariantConfigs()
        {
            foreach (var timeLimitedEventInstance in config.EventList)
            {
                var hasVariantConfig = this.FindAndApplyVariantConfig(timeLimitedEventInstance);

                if (!hasVariantConfig)
                {
                    Log.Warn("No variant config found for event: " + timeLimitedEventInstance.Uid);
                }
            }
        }

        bool FindAndApplyVariantConfig(TimeLimitedEventInstanceConfig timeLimitedEventInstance)
        {
            var hasVariantConfig = false;
            
            // Only token events get a variant; a variant name missing from TokenVariantConfigs
            // throws and aborts Init.
            if (timeLimitedEventInstance.EventType == TimeLimitedEventConstants.TokenEventId)
            {
                timeLimitedEventInstance.TokenVariantConfig =
                    config.GetTokenEventVariantConfig(timeLimitedEventInstance.EventVariant);
                hasVariantConfig = true;
            }
    
            return hasVariantConfig;
        }
    }
}
