/*
 * Inspector references for the landmark bark: the container the character is built into, the
 * speech bubble canvas and its fade group, the name and bark texts, and four buttons.
 */
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.Landmark {
    public class LandmarkBarkView : MonoBehaviour {
        public GameObject CharacterContainer;
        public Canvas Speechbubble;
        public CanvasGroup SpeechbubbleCanvasGroup;

        [Header("Text")] 
        public TextMeshProUGUI CharacterName;
        public TextMeshProUGUI BarkText;
        
        [Header("Buttons")]
        public SimpleButton TimerButton;
        public SimpleButton RenovationButton;
        public SimpleButton WatchAdButton;
        public SimpleButton SkipTimerButton;
    }
}
