/*
 * Holds the scene references for the seasonal set popup and is tied to SeasonalSetPopupController
 * through PopupSceneRoot. Besides a blocking background, animators, and show and close buttons, it
 * has two groups of fields. The notification screen has a centre image, title, subtitle and
 * flowers. The main screen has season texts, a counter, completion text, time left and a scroll
 * list with a cell template.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class SeasonalSetPopupRoot : PopupSceneRoot<SeasonalSetPopupRoot, SeasonalSetPopupController>
    {
        public PointerListener BlockingBackground;

        public UnityEngine.Animator PopupAnimator;

        public AnimationEventDispatcher AnimationEventDispatcher;
        public UnityEngine.UI.Button ShowButton;
        public UnityEngine.Animator ShowButtonAnimator;
        public TMPro.TextMeshProUGUI ShowButtonText;
        public UnityEngine.UI.Button CloseButton;
        public UnityEngine.UI.Image[] EdgeDecoration;

        public TMPro.TextMeshProUGUI BadgeTxt;

        public UnityEngine.UI.Image Background;

        /// <summary>
        /// Header only labels the fields that follow in the Unity Inspector and changes no
        /// behaviour.
        /// </summary>
        [UnityEngine.Header("Notification Screen")]
        public UnityEngine.UI.Image CenterPieceImage;
        public TMPro.TextMeshProUGUI Title;
        public TMPro.TextMeshProUGUI Subtitle;
        public TMPro.TextMeshProUGUI Flowers;

        [UnityEngine.Header("Main Screen")]
        public TMPro.TextMeshProUGUI SeasonTitle;
        public TMPro.TextMeshProUGUI SeasonSubtitle;
        public TMPro.TextMeshProUGUI SeasonFlowers;

        public UnityEngine.RectTransform CounterContainer;
        public TMPro.TextMeshProUGUI CounterTxtNeed;
        public TMPro.TextMeshProUGUI CounterTxt;
        public UnityEngine.UI.Image CounterIcon;
        public TMPro.TextMeshProUGUI CounterTxtMore;

        public TMPro.TextMeshProUGUI CollectionComplete;

        public TMPro.TextMeshProUGUI TitleTimeLeft;

        public UnityEngine.UI.ScrollRect ScrollList;
        public SeasonalCellView ListContentTemplate;
        public UnityEngine.GameObject ScrollListDecoration;
    }
}
