/*
 * View with per-reward arrays indexed by reward position, plus an optional item view and
 * description.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    public class TokenEventRewardView : MonoBehaviour
    {
        public Image[] RewardImages;
        public TMPro.TextMeshProUGUI[] RewardTexts;
        public GameObject[] LoadingSpinners;
        public IsoItemUIView IsoItemUiView;
        public TMPro.TextMeshProUGUI Description;
    }
}
