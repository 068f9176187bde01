/*
 * Holds the animator and text label that a timer controller drives.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.Shared
{
    public class ClubEventTimerView : MonoBehaviour
    {
        public Animator Animator;
        public TextMeshProUGUI TimerLabel;
    }
}
