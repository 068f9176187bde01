/*
 * Tracks a bonus multiplier from 1 to 7 and drives the bar's segments to show it. Init must run
 * first: it sets the bonus to 1 and builds one segment controller per view segment. Each
 * IncreaseBonus below the maximum restarts a drain timer whose length comes from DrainDurations
 * for the current level. When the timer fires, OnBonusLost lowers the level and reschedules itself
 * with the previous segment's duration until the level is back at 1. Dispose cancels the timer and
 * disposes every segment controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.TimeAttack
{
    public class BonusBarViewController : IDisposable
    {
        private const int MinBonus = 1;
        private const int MaxBonus = 7;

        private BonusBarView view;
        private TimeAttackBonusConfig.BonusBarTimingConfig config;
        private BonusBarSegmentViewController activeController;
        private IDisposable bonusLostTimer;
        private readonly List<BonusBarSegmentViewController> segmentControllers = new List<BonusBarSegmentViewController>();

        [Inject]
        public IScheduler Scheduler { private get; set; }

        public int CurrentBonus { get; private set; }

        public void Init(BonusBarView view, TimeAttackBonusConfig.BonusBarTimingConfig config)
        {
            // The bonus starts at 1 because SceneScoring multiplies item scores by it.
            CurrentBonus = MinBonus;
            this.view = view;
            this.config = config;
            InitSegments();
        }

        public void Dispose()
        {
            bonusLostTimer.SafeDispose();
            foreach (var controller in segmentControllers)
            {
                controller.Dispose();
            }
        }

        public void IncreaseBonus()
        {
            // At the maximum the timer is not restarted, so the drain already running keeps
            // counting down.
            if (CurrentBonus < MaxBonus)
            {
                bonusLostTimer.SafeDispose();
                bonusLostTimer = Scheduler.Schedule(GetType().Name, OnBonusLost,
                    TimeSpan.FromMilliseconds(config.DrainDurations[CurrentBonus - 1]));
            }

            // At level c, segment c-1 gains the bonus and segment c-2 loses focus. For example, at
            // level 3 segment 1 loses focus and segment 2 fills. At level 7 no segment changes.
            if (CurrentBonus == MinBonus)
            {
                activeController = segmentControllers[CurrentBonus - 1];
                activeController.GainBonus(config.DrainDurations[CurrentBonus - 1]);
            }
            else if (CurrentBonus > MinBonus && CurrentBonus < MaxBonus)
            {
                var oldController = segmentControllers[CurrentBonus - 2];
                var controller = segmentControllers[CurrentBonus - 1];
                oldController.LoseFocus();
                controller.GainBonus(config.DrainDurations[CurrentBonus - 1]);
                activeController = controller;
            }

            CurrentBonus = Math.Min(MaxBonus, CurrentBonus + 1);
        }

        private void InitSegments()
        {
            foreach (BonusBarSegmentView segment in view.Segments)
            {
                var controller = new BonusBarSegmentViewController();
                controller.Init(segment);
                segmentControllers.Add(controller);
            }
        }

        private void OnBonusLost()
        {
            activeController.LoseBonus();
            // The active segment is always CurrentBonus-2. For example, a drop from 4 to 3
            // refocuses segment 1 with DrainDurations[1]. A drop from 2 to 1 schedules nothing
            // more, so draining stops.
            CurrentBonus = Math.Max(MinBonus, CurrentBonus - 1);
            if (CurrentBonus > MinBonus)
            {
                int fillIndex = CurrentBonus - 2;
                float timeToDrain = config.DrainDurations[fillIndex];
                var controller = segmentControllers[fillIndex];
                controller.GainFocus(timeToDrain);
                activeController = controller;

                bonusLostTimer.SafeDispose();
                bonusLostTimer = Scheduler.Schedule(GetType().Name, OnBonusLost,
                    TimeSpan.FromMilliseconds(timeToDrain));
            }
        }
    }
}
