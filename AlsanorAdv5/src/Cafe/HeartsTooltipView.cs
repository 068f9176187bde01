/*
 * Text references of the hearts tooltip; the count text's position is also where collected hearts
 * start flying.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Adv5.Cafe
{

    public class HeartsTooltipView : MonoBehaviour
    {
        public TextMeshProUGUI TipsText;
        public TextMeshProUGUI HeartsCountText;

    }
}
