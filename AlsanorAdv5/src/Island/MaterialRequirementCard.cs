/*
 * Holds serialized view references for a card showing one material requirement: a fade-in
 * animation, default and filled text colours, the amount text, material and progress-bar images, a
 * checkmark and an id-to-sprite pairing type.
 */
namespace Alsanor.Adv5.Island
{
    using DG.Tweening;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class MaterialRequirementCard : MonoBehaviour
    {
        [Serializable]
        public class MaterialSprite
        {
            public string Id;
            public Sprite Sprite;
        }

        public DOTweenAnimation FadeInAnimation;
        public Color DefaultAmountTextColor;
        public Color FilledAmountTextColor;
        public TMPro.TextMeshProUGUI AmountText;
        public Image MaterialImage;
        public Image ProgressBarImage;
        public Image CompleteCheckmarkImage;
    }
}
