/*
 * Editor-assigned references for one day card: the animator for state triggers, the claim button
 * and its container, the layout element and canvas group for sizing and fading, the content view
 * and the card stack.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.DailyLoginBonus
{
    public class DailyLoginBonusCardView : MonoBehaviour
    {
        public Animator Animator;
        public GameObject ClaimButtonContainer;
        public SimpleButton ClaimButton;
        public RectTransform RectTransform;
        public LayoutElement LayoutElement;
        public CanvasGroup CanvasGroup;
        public DailyLoginBonusCardContentView Content;
        public DailyLoginBonusCardStackView CardStackView;
    }
}
