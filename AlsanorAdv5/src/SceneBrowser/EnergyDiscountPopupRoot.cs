using System;
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    /// <summary>
    /// The popup that offers a video ad for a time of discounted scenes.
    /// </summary>
    public class EnergyDiscountPopupRoot : PopupSceneRoot<EnergyDiscountPopupRoot, EnergyDiscountPopupController>
    {
        public Button CloseButton;
        public Button WatchButton;
        public TextMeshProUGUI DurationText;

        public override Type[] GetPopupSources()
        {
            return new[] {typeof(SceneBrowserRoot)};
        }
    }
}
