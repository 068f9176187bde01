/*
 * Holds the serialized references for the token event popup that its controller fills and
 * animates. Its sub-scenes are the reward choice popup and the fullscreen reward view, both
 * reached through reward claiming.
 */
namespace Alsanor.Adv5.TimeLimitedEvent
{
    using System;
    using Core;
    using FullscreenReward;
    using UnityEngine;
    using UnityEngine.UI;

    public class TokenEventPopupRoot : PopupSceneRoot<TokenEventPopupRoot, TokenEventPopupController>
    {
        public Animator Animator;
        public TMPro.TextMeshProUGUI Title;
        public TMPro.TextMeshProUGUI CountdownText;
        public TMPro.TextMeshProUGUI CountdownEndText;
        /// <summary>
        /// The controller binds non-final milestones by array index and the grand prize to the last
        /// element, so the array must hold at least as many views as there are thresholds.
        /// </summary>
        public TokenEventMilestoneRewardCardView[] MilestoneRewardCardViews;
        public TMPro.TextMeshProUGUI Description;
        public TMPro.TextMeshProUGUI EndDescription;
        public Button ScenesButton;
        public TMPro.TextMeshProUGUI ScenesButtonText;
        public Button ChallengesButton;
        public TMPro.TextMeshProUGUI ChallengesButtonText;
        public Button CloseButton;
        public PointerListener TouchBlocker;
        public HorizontalLayoutGroup LayoutGroup;

        public override Type[] GetSubScenes()
        {
            return new Type[] { typeof(TokenEventRewardChoicePopupRoot), typeof(FullscreenRewardRoot) };
        }
    }
}
