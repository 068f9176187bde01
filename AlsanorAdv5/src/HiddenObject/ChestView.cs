/*
 * Holds inspector-assigned references to a chest's animator, animation event dispatcher,
 * transform, reward and chest images, and label, which controllers fill in.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.UI;

namespace Alsanor.Adv5.HiddenObject
{
    public class ChestView : MonoBehaviour
    {
        public Animator Animator;
        public AnimationEventDispatcher AnimationEventDispatcher;
        public RectTransform ChestTransform;
        public Image RewardIcon;
        public Image ChestIcon;
        public TextMeshProUGUI ChestText;
    }
}
