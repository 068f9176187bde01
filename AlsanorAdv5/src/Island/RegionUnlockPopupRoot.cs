/*
 * Holds the region unlock popup's scene references for RegionUnlockPopupController. These are
 * texts for title, requirements, stars, compass, body, buttons and diamond cost; the close, unlock
 * and instant unlock buttons; a compass progress image; and the disabled button and checkmark
 * objects.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{

    /// Region unlock popup
    public class RegionUnlockPopupRoot : PopupSceneRoot<RegionUnlockPopupRoot, RegionUnlockPopupController>
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI RequirementsTitleText;
        public TextMeshProUGUI RequiredStarsText;
        public TextMeshProUGUI StarsLabelText;
        public TextMeshProUGUI CompassLabelText;
        public TextMeshProUGUI BodyText;
        public TextMeshProUGUI UnlockButtonText;
        public TextMeshProUGUI DisabledButtonText;
        public TextMeshProUGUI RequiredDiamondsText;

        public Button CloseButton;
        public Button UnlockButton;
        public Button InstantUnlockButton;
        public Image CompassProgressImage;
        public GameObject DisabledButton;
        public GameObject StarCheckmark;
        public GameObject CompassCheckmark;

        public PointerListener BlockingBackground;

        public Color DefaultTextColor;
        public Color FulfilledTextColor;
        /// <summary>
        /// These initial values are only defaults: Unity serializes public fields, so values set on
        /// the scene object in the inspector replace them. The durations and delays are DOTween
        /// times in seconds.
        /// </summary>
        public float AnimationDelay = 0.5f;
        public float CheckmarkTweenDuration = 1f;
        public float ProgressTweenDuration = 0.8f;
        public float CheckmarkTweenDelay = 0.4f;
        public Ease CheckmarkTweenEase = Ease.InOutElastic;
    }
}
