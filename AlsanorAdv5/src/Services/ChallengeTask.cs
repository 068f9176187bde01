using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Runtime view of one task slot over its saved ChallengeTaskState. The state is both the
    /// stored slot and the task's config (id, title, requirement, reward, difficulty); progress
    /// changes go through ChallengesStateService inside a save. Subclasses name where the slot's
    /// action button takes the player and whether that is possible now.
    /// </summary>
    public class ChallengeTask
    {
        public readonly ChallengeTaskState state;

        public ChallengeTask(ChallengeTaskState state)
        {
            this.state = state;
        }

        public ChallengeTaskState Config
        {
            get { return state; }
        }

        public int Progress
        {
            get { return state.Progress; }
        }

        /// <summary>
        /// Progress gained since the player last looked at the slot, for the fill animation.
        /// </summary>
        public int UnseenProgress
        {
            get { return state.UnseenProgress; }
        }

        /// <summary>
        /// False for a task the player has not seen yet; such a task takes no progress.
        /// </summary>
        public virtual bool WasStateChangeSeen
        {
            get { return state.WasStateChangeSeen; }
        }

        public virtual ChallengeTaskTarget Target
        {
            get { return ChallengeTaskTarget.None; }
        }

        public virtual bool IsTaskFinished()
        {
            return state.IsFinished();
        }

        /// <summary>
        /// Progress as 0 to 1 of the requirement.
        /// </summary>
        public float Progress01()
        {
            return state.Requirement <= 0 ? 0f : UnityEngine.Mathf.Clamp01((float) state.Progress / state.Requirement);
        }

        /// <summary>
        /// Whether the slot's action can lead the player somewhere to work on the task now.
        /// </summary>
        public virtual bool IsActionAvailable()
        {
            return !IsTaskFinished() && Target != ChallengeTaskTarget.None;
        }

        /// <summary>
        /// Stores the new progress; the difference is added to the unseen progress (a decrease
        /// lowers it, but not below zero).
        /// </summary>
        public void SetProgress(int progress)
        {
            var delta = progress - state.Progress;
            state.UnseenProgress = System.Math.Max(0, state.UnseenProgress + delta);
            state.Progress = progress;
        }

        /// <summary>
        /// The player saw the slot: unseen progress is cleared and the task starts taking
        /// progress.
        /// </summary>
        public void ResetUnseenProgress()
        {
            state.UnseenProgress = 0;
            state.WasStateChangeSeen = true;
        }

        /// <summary>
        /// A task that replaced another one (skip, ad, collect) starts unseen and without
        /// progress.
        /// </summary>
        public void MarkReplaced()
        {
            state.WasStateChangeSeen = false;
            state.UnseenProgress = 0;
            state.Progress = 0;
        }

        public virtual Dictionary<string, object> GetTrackingDefaultData()
        {
            return new Dictionary<string, object>
            {
                { TrackingKeys.Challenges.TaskId, state.TaskId },
                { TrackingKeys.Challenges.Difficulty, state.Difficulty.ToString().ToLowerInvariant() },
                { TrackingKeys.Challenges.TaskProgress, state.Progress },
                { TrackingKeys.Challenges.TaskRequirement, state.Requirement }
            };
        }
    }
}
