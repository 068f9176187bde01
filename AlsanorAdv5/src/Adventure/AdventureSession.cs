using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// One round of an adventure scene: the scene played, whether it replays a finished scene,
    /// the taps that missed, the hints used and the time played (pauses not counted), sent to
    /// tracking as the round starts and ends.
    /// </summary>
    public class AdventureSession
    {
        private DateTime resumedAt;
        private TimeSpan playedBefore;
        private bool paused;
        private Alsanor.Coroutines.Future hintTutorialTimer;

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        /// <summary>
        /// The scene the round is prepared for, known before it starts.
        /// </summary>
        public SceneConfig SceneConfig { get; private set; }

        public SceneState Scene { get; private set; }

        /// <summary>
        /// True when the scene was already mastered as the round started.
        /// </summary>
        public bool IsReplay { get; private set; }

        public bool IsFinished { get; private set; }

        public int MissTaps { get; private set; }

        public int HintsUsed { get; private set; }

        public void Prepare(SceneConfig config)
        {
            SceneConfig = config;
        }

        public void Start(SceneState scene)
        {
            SceneConfig = scene.Config ?? SceneConfig;
            Scene = scene;
            IsReplay = scene.IsMastered();
            IsFinished = false;
            MissTaps = 0;
            HintsUsed = 0;
            playedBefore = TimeSpan.Zero;
            paused = false;
            resumedAt = Scheduler.UtcNow;
        }

        public void Pause()
        {
            if (paused)
                return;
            playedBefore += Scheduler.UtcNow - resumedAt;
            paused = true;
        }

        public void Resume()
        {
            if (!paused)
                return;
            resumedAt = Scheduler.UtcNow;
            paused = false;
        }

        public void CountMissTap()
        {
            MissTaps++;
        }

        public void CountHintUsage()
        {
            HintsUsed++;
            StopHintTutorialTimer();
        }

        /// <summary>
        /// The hint tutorial shows when the player has not used a hint for delay seconds of play;
        /// using a hint or stopping the timer cancels it.
        /// </summary>
        public void StartHintTutorialTimer(float delay, Action onElapsed)
        {
            StopHintTutorialTimer();
            hintTutorialTimer = Alsanor.Coroutines.Coroutines.Start(HintTutorialTimer(delay, onElapsed));
        }

        public void StopHintTutorialTimer()
        {
            if (hintTutorialTimer != null)
            {
                hintTutorialTimer.Dispose();
                hintTutorialTimer = null;
            }
        }

        private System.Collections.IEnumerator HintTutorialTimer(float delay, Action onElapsed)
        {
            var elapsed = 0f;
            while (elapsed < delay)
            {
                yield return null;
                if (!paused)
                {
                    elapsed += UnityEngine.Time.deltaTime;
                }
            }

            hintTutorialTimer = null;
            onElapsed();
        }

        /// <summary>
        /// The rewards the round has earned: nothing in the game gives an adventure round any.
        /// </summary>
        public IEnumerable<RewardConfig> Rewards()
        {
            return new List<RewardConfig>();
        }

        public void Finish()
        {
            Pause();
            IsFinished = true;
        }

        /// <summary>
        /// Seconds played this round, pauses not counted.
        /// </summary>
        public int PlayedSeconds
        {
            get { return (int)(paused ? playedBefore : playedBefore + (Scheduler.UtcNow - resumedAt)).TotalSeconds; }
        }

        public void SendRoundStartTracking()
        {
            TrackingService.Track("sor", new Dictionary<string, object>
            {
                {"lvl", Scene != null ? Scene.Id : null},
                {"mode", "adv"}
            });
        }

        public void SendRoundEndTracking(SceneOutcome outcome)
        {
            TrackingService.Track("eor", new Dictionary<string, object>
            {
                {"lvl", Scene.Id},
                {"mode", "adv"},
                {"outcome", (int)outcome},
                {"miss", MissTaps},
                {"hints", HintsUsed},
                {"time", PlayedSeconds},
                {"replay", IsReplay}
            });
        }

        /// <summary>
        /// The first play-through of a scene marks a step of the progress funnel; replays do not.
        /// </summary>
        public void SendFunnelTracking()
        {
            if (IsReplay)
                return;
            TrackingService.Track("funnel", new Dictionary<string, object>
            {
                {"lvl", Scene.Id},
                {"step", Scene.Config.GetGlobalSceneNumber()}
            });
        }
    }
}
