/*
 * Holds the Inspector-assigned animator, texts, images and claim button that the fullscreen reward
 * presenters write to.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.FullscreenReward
{
    public class FullscreenRewardRoot : PopupSceneRoot<FullscreenRewardRoot, FullscreenRewardController>
    {
        [SerializeField] public Animator FullscreenRewardAnimator;
        /// <summary>
        /// Raises OnAction from animation events, which tells the presenter that the hide animation
        /// has ended.
        /// </summary>
        [SerializeField] public AnimationEventDispatcher AnimationEventDispatcher;

        [SerializeField] public TextMeshProUGUI RewardTitleText;
        [SerializeField] public TextMeshProUGUI RewardSubtitleText;
        [SerializeField] public Image RewardImage;
        [SerializeField] public Image GiftBoxImage;
        [SerializeField] public IsoItemUIView IsoItemUiView;
        /// <summary>
        /// Indexed by the gift box number passed to the daily login presenter.
        /// </summary>
        [SerializeField] public Sprite[] GiftBoxAssets;

        [SerializeField] public Button FullscreenRewardButton;
        [SerializeField] public TextMeshProUGUI FullscreenRewardButtonText;
    }
}
