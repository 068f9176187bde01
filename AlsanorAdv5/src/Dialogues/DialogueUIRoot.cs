/*
 * Groups the dialogue UI's references under two animated layouts, funnel and default, each with an
 * animator, an animation event dispatcher and caption text, plus a speech bubble, tap prompt, clue
 * object, touch blocker, tabs and a skip button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Dialogues
{
    public class DialogueUIRoot : Core.SceneRoot<DialogueUIRoot, DialogueUIController>
    {
        [Header("funnel")]
        public Animator FunnelAnimator;

        public AnimationEventDispatcher FunnelEventDispatcher;

        public TextMeshProUGUI FunnelCaptionText;

        [Header("default")]
        public Animator DefaultAnimator;

        public AnimationEventDispatcher DefaultEventDispatcher;

        public GameObject Clue;

        public TextMeshProUGUI TapToContinueText;

        public TextMeshProUGUI SpeechBubbleText;

        public TextMeshProUGUI DefaultCaptionText;

        public PointerListener TouchBlocker;

        public DialogueTabView[] Tabs;

        [Header("CI")]
        public Button SkipDialogueButton;
    }
}
