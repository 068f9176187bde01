/*
 * Inspector references that the star boost popup controller fills at runtime: its two buttons, the
 * character container, the localised texts, and two call-to-action sprites chosen by booster
 * availability.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.SceneBrowser;

namespace Features.SceneBrowser
{
    public class StarBoostPopupRoot : PopupSceneRoot<StarBoostPopupRoot, StarBoostPopupController>
    {
        public Button CloseButton;
        public Button CallToActionButton;
        public GameObject CharacterContainer;
        public Sprite ButtonSpriteBoost;
        public Sprite ButtonSpriteNoBoost;

        [Header("Texts")]
        public TextMeshProUGUI CallToActionButtonText;
        public TextMeshProUGUI HeaderText;
        public TextMeshProUGUI DescriptionText;
        public TextMeshProUGUI RewardStarboostText;
        /// <summary>
        /// Shows the boost multiplier as "x" followed by its value.
        /// </summary>
        public TextMeshProUGUI RewardStarboostMultiplierText;
        public TextMeshProUGUI RewardEnergyBarText;
        public TextMeshProUGUI RewardEnergyDiscountText;
        public TextMeshProUGUI FooterText;

        /// <summary>
        /// Names the scene browser root as this popup's only source.
        /// </summary>
        public override Type[] GetPopupSources()
        {
            return new[] {typeof(SceneBrowserRoot)};
        }
    }
}
