/*
 * Popup root for the connect offer, holding references to close and connect buttons, two canvases,
 * containers for a character and an energy reward, and the text labels the controller fills.
 */
using System;
using Alsanor.Adv5;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.OutOfEnergy;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Alsanor.Adv5.FacebookConnect {
    public class FacebookConnectPopupRoot : PopupSceneRoot<FacebookConnectPopupRoot, FacebookConnectPopupController> {

        public Button CloseButton;
        public Button ConnectButton;
        
        public Canvas MainCanvas;
        public Canvas DescriptionCanvas;
        
        public Transform CharacterContainer;
        public Transform EnergyRewardContainer;

        public TextMeshProUGUI EnergyText;
        public TextMeshProUGUI MultipleDevicesText;
        public TextMeshProUGUI BackupText;
        public TextMeshProUGUI LeaderboardText;
        public TextMeshProUGUI WarningText;
        public TextMeshProUGUI ConnectButtonText;

        public TextMeshProUGUI ExplainingText;
        
        /// <summary>
        /// Returns a new one-element array on each call, naming OutOfEnergyRoot as this popup's
        /// only declared source.
        /// </summary>
        public override Type[] GetPopupSources() => new[] {
            typeof(OutOfEnergyRoot)
        };
    }
}
