/*
 * Shared values for the time-limited event popups: a text colour, localisation key patterns filled
 * with the event type, hashed Animator parameter ids, a tween duration and a padding table.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    public static class TimeLimitedEventPopupConstants
    {
        public static Color GreenText = "#3DC23AFF".ToColor();

        // texts
        public const string PreviewTitleScheme = "events.{0}.preview.title";
        /// <summary>
        /// Each scheme takes the event type at {0}; for "token_event" the title key becomes
        /// "events.token_event.preview.title".
        /// </summary>
        public const string PreviewCountdownScheme = "events.{0}.preview.countdown";
        public const string PreviewDescriptionScheme = "events.{0}.preview.description";

        // animations
        public static readonly int BurstAnimation = Animator.StringToHash("burst");
        /// <summary>
        /// StringToHash runs once here, so animators can be driven by an int id instead of hashing
        /// the name on every call.
        /// </summary>
        public static readonly int ClaimAnimation = Animator.StringToHash("claim_animation");
        public static readonly int ShowSelectedRewardAnimation = Animator.StringToHash("show_selected_reward");
        public static readonly int SelectChoiceRewardAnimation = Animator.StringToHash("select_reward");
        public static readonly int MissedAnimation = Animator.StringToHash("missed_animation");
        public static readonly int ShowEndTextAnimation = Animator.StringToHash("show_text");
        public static readonly int EndTransitionAnimation = Animator.StringToHash("end_transition");
        public static readonly int EndIdleAnimation = Animator.StringToHash("end_idle");

        public const float TweenDuration = 0.75f;
        public static readonly int[] RewardPanelPadding = {0, 0, 40, 30, 10};
    }
}
