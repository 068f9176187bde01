/*
 * Scene root for the full-screen out-of-energy popup. Its inspector fields give
 * OutOfEnergyController two card prefabs, card icons, particle renderers, containers and text
 * widgets. GetPopupSources names the popup root types that count as sources for this popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.SceneBrowser;

namespace Alsanor.Adv5.OutOfEnergy {
    public class OutOfEnergyRoot : FullScreenPopupSceneRoot<OutOfEnergyRoot, OutOfEnergyController> {
        public OutOfEnergyCardView RegularCardPrefab;
        public OutOfEnergyCardView ExtendedCardPrefab;
        public Sprite[] CardIcons;
        
        public ParticleSystemRenderer[] ParticleRenderers;
        
        public Canvas CardCanvas;
        public Transform CardContainer;
        
        public Transform CharacterContainer;
        
        public Button CloseButton;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI SubtitleText;

        /// <summary>
        /// Builds a new array of eight popup root types on each call. Adding or removing a type
        /// changes which popups are reported as sources.
        /// </summary>
        public override Type[] GetPopupSources() {
            return new[] {
                typeof(RegionUnlockPopupRoot),
                typeof(HolidaySalePopupRoot),
                typeof(SceneBrowserRoot),
                typeof(SellIsoItemPopupRoot),
                typeof(ShopPopupRoot),
                typeof(StarboxPopupRoot),
                typeof(UpgradeBuildingPopupRoot),
                typeof(ChallengesPopupRoot)
            };
        }
    }
}
