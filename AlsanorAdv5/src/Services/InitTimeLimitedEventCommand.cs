/*
 * Brings the saved time-limited event in line with the loaded configs, then may start a new event.
 * Execute first reattaches the instance config for the stored uid, or clears an unknown uid inside
 * a save. Only then does it ask whether a new event may begin: the chapter must be unlocked, no
 * event may be in preview, running or cooldown, and an active config must exist. The new event is
 * added inside GameStateService.Save.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using NLog;

namespace Alsanor.Adv5.Services
{
    public class InitTimeLimitedEventCommand : Adv5.Core.ICommand
    {
        private readonly Log Log = NLog.Log.Logger<InitTimeLimitedEventCommand>();

        [Inject] public TimeLimitedEventConfigService TimeLimitedEventConfigService { private get; set; }
        [Inject] public TimeLimitedEventStateService TimeLimitedEventStateService { private get; set; }
        [Inject] public Adv5.Core.IScheduler Scheduler { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }

        public void Execute()
        {
            // Must run before CanAddNewEvent: GetCurrentEventStatus returns None while Config is
            // null, so a running event without its config attached would be taken as absent and
            // replaced.
            ApplyEventConfigToActiveEvent();

            if (CanAddNewEvent()) { GameStateService.Save(AddEvent); }
        }

        private bool CanAddNewEvent()
        {
            var currentChapterNumber = SceneStateService.GetLatestChapterNumber();
            var requiredChapterNumber = ConstantsConfigService.TimeLimitedEventConstantsConfig.ChapterUnlock;
            var isChapterUnlocked = currentChapterNumber >= requiredChapterNumber;

            var currentEventStatus = TimeLimitedEventStateService.State.GetCurrentEventStatus(Scheduler);
            var isNoEventActive = currentEventStatus == TimeLimitedEventStatus.None;

            var hasConfig = TimeLimitedEventConfigService.ActiveEventConfig.HasValue;
            return isChapterUnlocked && isNoEventActive && hasConfig;
        }

        private void AddEvent()
        {
            // HasValue was checked in CanAddNewEvent right before this runs inside Save.
            var config = TimeLimitedEventConfigService.ActiveEventConfig.Value;
            TimeLimitedEventStateService.AddEvent(config);
        }

        private void ApplyEventConfigToActiveEvent()
        {
            var state = TimeLimitedEventStateService.State;
            var eventInstanceConfig = TimeLimitedEventConfigService.FindEventInstance(state.Uid);

            if (eventInstanceConfig.HasValue)
            {
                state.Config = eventInstanceConfig.Value;
            }
            else if (!state.Uid.IsNullOrEmpty())
            { // log warning, clear uid so that event falls back to default
                Log.Warn($"unable to load valid configs for event with uid {state.Uid}");
                // The Uid setter asserts write mode, so the clear has to happen inside Save.
                GameStateService.Save(() => state.Uid = String.Empty);
            }
        }
    }
}
