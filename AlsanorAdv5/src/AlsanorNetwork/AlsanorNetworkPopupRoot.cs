/*
 * Exposes serialized references a popup's controller uses: a blocking background pointer listener,
 * close and play buttons, banner and icon images, and the play button's label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.AlsanorNetwork
{
    public class AlsanorNetworkPopupRoot : PopupSceneRoot<AlsanorNetworkPopupRoot, AlsanorNetworkPopupController>
    {
        [SerializeField]
        public PointerListener BlockingBackground;

        [SerializeField]
        public Button CloseButton;

        [SerializeField]
        public Image Banner;

        [SerializeField]
        public Image Icon;

        [SerializeField]
        public Button PlayButton;

        [SerializeField]
        public TextMeshProUGUI PlayButtonText;
    }
}
