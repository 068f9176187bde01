using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// A task slot's state while its task is in progress: the task's title, progress and rewards,
    /// the skip button, and the action button that shows the player where to work on the task.
    /// </summary>
    public class ActiveChallengeTaskView : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI ProgressText;
        public Image ProgressFill;
        public TextMeshProUGUI RewardText;
        public TextMeshProUGUI PipRewardText;
        public Button SkipButton;
        public SimpleButton StateActionButton;
    }
}
