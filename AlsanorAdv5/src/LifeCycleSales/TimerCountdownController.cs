/*
 * Shows a countdown to an end time on one or more text labels, refreshed each second through the
 * scheduler. While time remains, each label shows the short localised time span, optionally
 * inserted into a countdown text. Once the end passes, the labels show the ended text and the
 * schedule is disposed. Init starts updates, Dispose stops them, and ChangeEndTime restarts with a
 * new end.
 */
using System;
using System.Collections.Generic;
using TMPro;

using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.LifeCycleSales
{
    public class TimerCountdownController : IDisposable
    {
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        readonly List<TextMeshProUGUI> textLabels;
        readonly string endedLocaKey;
        readonly string countDownLocaKey;

        DateTime endTime;
        IDisposable updateSchedule;
        TimeSpan timeLeft;
        string localizedTime;
        string locaText;

        public TimerCountdownController(TextMeshProUGUI text, DateTime endTime, string endedLocaKey, string countDownLocaKey = "") : this(new List<TextMeshProUGUI> { text }, endTime, endedLocaKey, countDownLocaKey) { }

        public TimerCountdownController(List<TextMeshProUGUI> textLabels, DateTime endTime, string endedLocaKey, string countDownLocaKey = "")
        {
            this.textLabels = textLabels;
            this.endTime = endTime;
            this.endedLocaKey = endedLocaKey;
            this.countDownLocaKey = countDownLocaKey;
        }

        /// <summary>
        /// Update runs once immediately after scheduling, so labels are filled before the first
        /// scheduled tick.
        /// </summary>
        public void Init()
        {
            updateSchedule = Scheduler.ScheduleSecond(GetType().ToString(), Update);

            Update();
        }

        void Update()
        {
            timeLeft = endTime - Scheduler.UtcNow;
            // Exactly zero time left still counts as running and shows a zero span. Only a
            // negative span switches to the ended text.
            if (timeLeft.TotalSeconds >= 0)
            {
                localizedTime = LocalisationService.GetShortLocalizedTimeSpan(timeLeft);
                // With no countdown key, the labels show the bare time span; otherwise the span
                // fills the time_left placeholder.
                locaText = !countDownLocaKey.IsNullOrEmpty() ? LocalisationService.GetText(countDownLocaKey, new object[] { "time_left", localizedTime }) : localizedTime;
            }
            else
            {
                locaText = LocalisationService.GetText(endedLocaKey);
                updateSchedule.SafeDispose();
            }

            UpdateText();
        }

        void UpdateText()
        {
            foreach (var label in textLabels)
            {
                label.text = locaText;
            }
        }

        public void Dispose()
        {
            updateSchedule.SafeDispose();
        }

        /// <summary>
        /// Disposing first keeps the old schedule from running alongside the new one. It also
        /// restarts a countdown that has already ended.
        /// </summary>
        public void ChangeEndTime(DateTime time)
        {
            Dispose();
            endTime = time;
            Init();
        }
    }
}
