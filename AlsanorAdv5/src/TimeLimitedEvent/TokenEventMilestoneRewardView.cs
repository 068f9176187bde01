/*
 * Plain milestone reward view, with an optional claimed stamp and its text.
 */
using UnityEngine;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    public class TokenEventMilestoneRewardView : TokenEventRewardView
    {
        public GameObject StampClaimed;
        public TMPro.TextMeshProUGUI StampClaimedText;
    }
}
