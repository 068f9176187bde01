/*
 * Scene root for the reward-choice popup, holding its buttons, texts, cards, blur settings and
 * animator, and naming TokenEventPopupRoot as its only popup source.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    public class TokenEventRewardChoicePopupRoot : PopupSceneRoot<TokenEventRewardChoicePopupRoot,
        TokenEventRewardChoicePopupController>
    {
        public SimpleButton LeftButton;
        public SimpleButton RightButton;
        public TMPro.TextMeshProUGUI LeftButtonText;
        public TMPro.TextMeshProUGUI RightButtonText;

        public BlurCameraSnapshotSettings BlurSettings;

        public TokenEventChoiceRewardView CombinedRewardCard;
        /// <summary>
        /// Element i shows reward i; the left button picks 0 and the right button picks 1.
        /// </summary>
        public TokenEventChoiceRewardView[] RewardCards;
        public TMPro.TextMeshProUGUI TitleText;
        public TMPro.TextMeshProUGUI DescriptionText;
        public TMPro.TextMeshProUGUI OrText;
        public Animator Animator;

        public override Type[] GetPopupSources()
        {
            return new Type[] {typeof(TokenEventPopupRoot)};
        }
    }
}
