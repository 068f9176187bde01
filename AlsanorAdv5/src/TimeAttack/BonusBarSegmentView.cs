/*
 * Holds the animator and fill image of one bonus bar segment.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.TimeAttack
{
    public class BonusBarSegmentView: MonoBehaviour
    {
        public Animator Animator;
        public Image Fill;
    }
}
