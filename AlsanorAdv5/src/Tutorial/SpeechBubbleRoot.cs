/*
 * Holds scene references for a speech bubble: its RectTransform, Animator, text, four corner arrow
 * images, an icon, a continue prompt and the AdvisorIcons sprites.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
    public class SpeechBubbleRoot : SceneRoot<SpeechBubbleRoot, SpeechBubbleController>
    {
        public RectTransform RectTransform;
        public Animator Animator;
        public TextMeshProUGUI Text;
        public Image TopLeftArrow, TopRightArrow, BottomLeftArrow, BottomRightArrow;
        public Image Icon;
        public TextMeshProUGUI TabToContinueText;
        public Sprite[] AdvisorIcons;
    }
}
