/*
 * Tooltip view with a countdown text, a fill image and separate objects for the running and
 * finished timer states.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandMapTimerTooltipView: IslandMapTooltipView
    {   
        public TextMeshProUGUI TimeLeftText;
        public GameObject TimerRunningState;
        public GameObject TimerFinishedState;
        public GameObject TimerPanel;
        public Image ProgressImage;
    }
}
