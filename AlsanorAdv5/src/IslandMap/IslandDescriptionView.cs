/*
 * Holds the animator, the name text and the scale curve that IslandDescriptionController drives.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandDescriptionView: MonoBehaviour
    {
        public Animator Animator;
        public TextMeshProUGUI IslandNameText;
        public AnimationCurve SizeCurve;
    }
}
