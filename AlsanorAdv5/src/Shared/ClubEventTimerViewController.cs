/*
 * Shows a remaining time and fires the "urgent" animator trigger once, as soon as the remaining
 * time falls to urgencyTime seconds or less.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Shared
{
    public class ClubEventTimerViewController
    {
        private static readonly int UrgentTrigger = Animator.StringToHash("urgent");
        [Inject] public LocalisationService LocalisationService { get; private set; }
        private ClubEventTimerView view;
        private int urgencyTime;
        private bool urgencyTriggered;

        public void Init(ClubEventTimerView view, TimeSpan duration, int urgencyTime)
        {
            this.view = view;
            this.urgencyTime = urgencyTime;
            urgencyTriggered = false;
            // Clears any trigger left over from an earlier use of the same view. The Update call
            // that follows shows the starting duration, and it fires the urgent trigger at once if
            // that duration is already within the threshold.
            view.Animator.ResetAllTriggers();
            Update(duration);
        }

        public void Update(TimeSpan timeRemaining)
        {
            view.TimerLabel.text = LocalisationService.GetShortLocalizedTimeSpan(timeRemaining);
            // The flag makes the trigger fire only once per Init. For example, with an urgencyTime
            // of 10, it fires on the first update that has 10.0 seconds or less left.
            if (!urgencyTriggered && timeRemaining.TotalSeconds <= urgencyTime) {
                view.Animator.SetTrigger(UrgentTrigger);
                urgencyTriggered = true;
            }
        }
    }
}
