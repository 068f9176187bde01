/*
 * Commands the Spot the Difference round runs: refreshing the difference counter, ending the scene
 * on timeout, and showing the remaining time on each timer tick.
 */
using System;
using JetBrains.Annotations;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class UpdateDifferenceCounterCommand : ICommand
    {
        [UsedImplicitly, Inject] public SpotTheDifferenceUIController UIController { private get; set; }

        [UsedImplicitly, Inject] public SpotTheDifferenceSession Session { private get; set; }

        public void Execute()
        {
            // Shows the differences found against the total required by the session's current tier
            // config.
            UIController.UpdateDifferenceCounter(Session.DifferencesFound, Session.TierConfig.DifferencesCount);
        }
    }

    public class RoundTimeoutCommand : ICommand
    {
        [UsedImplicitly, Inject] public InjectionService InjectionService { private get; set; }

        public void Execute()
        {
            InjectionService.Inject(new FinishSpotTheDifferenceSceneCommand()).Execute();
        }
    }

    public class RoundTimerUpdateCommand : ITimerUpdateCommand
    {
        [Inject, UsedImplicitly] public SpotTheDifferenceUIController UIController { private get; set; }

        private TimeSpan timeElapsed;

        public void Execute()
        {
            // Remaining time is measured against the fixed constant round duration and goes
            // negative whenever timeElapsed exceeds that constant.
            UIController.UpdateTimeRemaining(SpotTheDifferenceConstants.RoundDuration - timeElapsed);
        }

        /// <summary>
        /// Returns itself so the timer can chain Init and Execute in one expression.
        /// </summary>
        public ICommand Init(TimeSpan timeElapsed)
        {
            this.timeElapsed = timeElapsed;
            return this;
        }
    }
}
