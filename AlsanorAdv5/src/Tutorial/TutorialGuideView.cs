/*
 * Holds the tutorial guide's scene references: a fading background, a continue prompt, a speech
 * bubble and a button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Tutorial
{
    public class TutorialGuideView : MonoBehaviour
    {
        public CanvasGroup      FadingBackground;
        public TextMeshProUGUI  TabToContinueText;
        public SpeechBubbleView SpeechBubbleView;
        public Button ActionListener;
    }
}
