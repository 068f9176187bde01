/*
 * Holds the timer context menu's widgets: title, level and flower texts, a timer panel with
 * diamond and countdown texts, the cancel, speed-up and collect buttons, and an animator for the
 * speed-up control.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class ContextMenuTimerView : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI LevelText;
        public TextMeshProUGUI FlowersText;

        public TextMeshProUGUI CompleteButtonText;
        public GameObject TimerPanel;
        public TextMeshProUGUI DiamondsText;
        public TextMeshProUGUI TimerText;
        public Button CancelButton;
        public Button SpeedupButton;
        public Button CollectCoinsButton;

        public Animator SpeedupAnimator;
    }
}
