using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.AlsanorNetwork
{
    /// <summary>
    /// The cross-promotion popup: shows the config's banner and icon, and its play button opens
    /// the promoted game's link and closes the popup. The close button and a tap on the blocking
    /// background close it too.
    /// </summary>
    public class AlsanorNetworkPopupController : PopupSceneController<AlsanorNetworkPopupController, AlsanorNetworkPopupRoot>
    {
        private AlsanorNetworkConfig config;

        public IEnumerator Init(AlsanorNetworkConfig config)
        {
            this.config = config;
            SceneRoot.Banner.sprite = config.Banner;
            SceneRoot.Icon.sprite = config.Icon;
            SceneRoot.PlayButtonText.text = LocalisationService.GetText(config.ButtonLocalisationKey);
            AddListeners();
            return base.Display(null);
        }

        /// <summary>
        /// The older form, opened from an item's tooltip: the popup is the same for every item.
        /// </summary>
        public IEnumerator Init(AlsanorNetworkConfig config, IsoItemState isoItem)
        {
            return Init(config);
        }

        protected override void AddListeners()
        {
            AddListeners(SceneRoot.CloseButton);
            SceneRoot.PlayButton.onClick.AddListener(OnPlay);
            SceneRoot.BlockingBackground.onClick.AddListener(OnBackgroundTap);
        }

        protected override void RemoveListeners()
        {
            SceneRoot.PlayButton.onClick.RemoveListener(OnPlay);
            SceneRoot.BlockingBackground.onClick.RemoveListener(OnBackgroundTap);
            base.RemoveListeners();
        }

        private void OnPlay()
        {
            Application.OpenURL(config.ButtonUrl);
            Hide();
        }

        private void OnBackgroundTap(PointerEventData eventData)
        {
            OnCloseAction();
        }
    }
}
