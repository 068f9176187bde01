using Alsanor.Adv5.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// One task slot of the challenges popup, for the task of its difficulty; one of its three
    /// states shows: the task in progress, the finished task to claim, or the wait for the next
    /// task.
    /// </summary>
    public class ChallengeTaskSlotView : MonoBehaviour
    {
        public ChallengeTaskDifficulty Difficulty;
        public CanvasGroup CanvasGroup;

        public ActiveChallengeTaskView ActiveTaskView;

        public FinishedChallengeTaskView FinishedState;

        public GameObject AwaitingState;
        public TextMeshProUGUI TimerText;
    }
}
