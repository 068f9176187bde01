/*
 * Scene root exposing serialized UI references for a video-ad view: title text, in-progress and
 * unavailable containers with their texts, and cancel and accept-reward buttons with their labels;
 * both containers are GameObjects, so each panel can be shown or hidden as a unit.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.VideoAds
{
    public class VideoAdsRoot : SceneRoot<VideoAdsRoot, VideoAdsController>
    {
        [SerializeField]
        public TextMeshProUGUI TitleText;
        [SerializeField]
        public GameObject InProgressContainer;
        [SerializeField]
        public TextMeshProUGUI InProgressText;
        [SerializeField]
        public GameObject UnavailableContainer;
        [SerializeField]
        public TextMeshProUGUI UnavailableText;
        [SerializeField]
        public Button CancelButton;
        [SerializeField]
        public TextMeshProUGUI CancelButtonText;
        [SerializeField]
        public Button AcceptRewardButton;
        [SerializeField]
        public TextMeshProUGUI AcceptRewardButtonText;
    }
}
