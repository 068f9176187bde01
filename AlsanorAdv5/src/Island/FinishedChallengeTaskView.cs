using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// A task slot's finished state: the task's rewards (currency, pips, event tokens) and the claim
    /// button. The delays and the curve time the reward doobers: the more pips fly, the later the
    /// main reward follows.
    /// </summary>
    public class FinishedChallengeTaskView : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;
        public Button StateActionButton;
        public TextMeshProUGUI StateActionButtonText;
        public Image TaskRewardImage;

        public GameObject CurrencyReward;
        public TextMeshProUGUI CurrencyRewardText;
        public GameObject PipReward;
        public TextMeshProUGUI PipRewardText;
        public GameObject TokenReward;
        public TextMeshProUGUI TokenRewardText;

        public int MaxDooberAmount = 10;
        public AnimationCurve TimeScaleFactorCurve;
        public float MainRewardDelay = 0.5f;
        public float EventRewardDelay = 0.5f;
    }
}
