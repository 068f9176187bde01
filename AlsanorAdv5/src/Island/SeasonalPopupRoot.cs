/*
 * Scene root of the seasonal popup, holding the serialized references its SeasonalPopupController
 * works with. Shared parts are the blocking background, the animator and its event dispatcher, the
 * show and close buttons, edge decorations, a badge and a background. The remaining fields are
 * grouped by Inspector headers into a notification screen, a main screen with a scroll list built
 * from a cell template, and a progress bar view.
 */
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using NLog;

namespace Alsanor.Adv5.Island
{
     public class SeasonalPopupRoot : PopupSceneRoot<SeasonalPopupRoot, SeasonalPopupController>
    {
        public PointerListener BlockingBackground;
        public Animator PopupAnimator;
        public AnimationEventDispatcher AnimationEventDispatcher;
        public Button ShowButton;
        public TextMeshProUGUI ShowButtonText;
        public Button CloseButton;
        public Image[] EdgeDecoration;
        public TextMeshProUGUI BadgeTxt;
        public Image Background;

        [Header("Notification Screen")] public Image CenterPieceImage;
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Subtitle;
        public TextMeshProUGUI Flowers;

        [Header("Main Screen")] public TextMeshProUGUI SeasonTitle;
        public TextMeshProUGUI SeasonSubtitle;
        public TextMeshProUGUI TitleTimeLeft;
        public ScrollRect ScrollList;
        public SeasonalCellView ListContentTemplate;
        public GameObject ScrollListDecoration;
        public GameObject SeasonCompleteContainer;
        public TextMeshProUGUI SeasonCompleteText;

        [Header("Progressbar")] public SeasonalProgressBarView ProgressBarView;
     }
}
