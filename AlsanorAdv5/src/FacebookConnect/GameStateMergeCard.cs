/*
 * Card used when choosing between game states. It holds canvas groups for fading the card, its
 * content and its button, plus a spinner. It also holds labels for the save's title, last played,
 * level and stars, a scene thumbnail with number and name, and a choose button with normal and
 * grey images.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.FacebookConnect {
    public class GameStateMergeCard : MonoBehaviour {
        public RectTransform Card;
        public CanvasGroup CanvasGroup;
        public CanvasGroup ContentCanvasGroup;
        public RectTransform Spinner;
        public Image SpinnerImage;

        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI LastPlayedText;
        public TextMeshProUGUI JuneLevelText;
        public TextMeshProUGUI StarsText;

        public Image SceneThumbnail;
        public TextMeshProUGUI SceneNumberText;
        public TextMeshProUGUI SceneNameText;

        public Button ChooseButton;
        public CanvasGroup ButtonCanvasGroup;
        public Image ChooseButtonImage;
        public Image GreyButtonImage;
        public TextMeshProUGUI ChooseButtonText;
    }    
}
