using System;
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.FacebookConnect
{
    /// <summary>
    /// Asks the player to connect to Facebook and lists what connecting gives. The connect button
    /// hides the popup and starts the Facebook login for the source the popup was opened from; the
    /// close button just hides it. Either way onClose runs once the popup is hidden. The saved
    /// counters record each display and each close without connecting.
    /// </summary>
    public class FacebookConnectPopupController : PopupSceneController<FacebookConnectPopupController, FacebookConnectPopupRoot>
    {
        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public SocialStateService SocialStateService { private get; set; }

        private string source;
        private Action onClose;

        public IEnumerator Init(string source, Action onClose)
        {
            this.source = source;
            this.onClose = onClose;
            InitTexts();
            AddListeners();
            GameStateService.Save(() => SocialStateService.FacebookStateService.State.FbConnectDisplayedCount++);
            return base.Display(null);
        }

        private void InitTexts()
        {
            SceneRoot.EnergyText.text = LocalisationService.GetText("popup.fb_connect.energy");
            SceneRoot.MultipleDevicesText.text = LocalisationService.GetText("popup.fb_connect.multiple_devices");
            SceneRoot.BackupText.text = LocalisationService.GetText("popup.fb_connect.backup");
            SceneRoot.LeaderboardText.text = LocalisationService.GetText("popup.fb_connect.leaderboard");
            SceneRoot.WarningText.text = LocalisationService.GetText("popup.fb_connect.warning");
            SceneRoot.ExplainingText.text = LocalisationService.GetText("popup.fb_connect.explaining");
            SceneRoot.ConnectButtonText.text = LocalisationService.GetText("popup.fb_connect.connect");
        }

        protected override void AddListeners()
        {
            AddListeners(SceneRoot.CloseButton);
            SceneRoot.ConnectButton.onClick.AddListener(OnConnect);
        }

        protected override void RemoveListeners()
        {
            SceneRoot.ConnectButton.onClick.RemoveListener(OnConnect);
            base.RemoveListeners();
        }

        protected override void OnCloseAction()
        {
            GameStateService.Save(() => SocialStateService.FacebookStateService.State.FbConnectClosedCount++);
            HideAndClose().StartAndCatch();
        }

        private void OnConnect()
        {
            HideAndClose()
                .ContinueWith(() => InjectionService.Inject(new LoginWithFacebookCommand(source)).Execute())
                .StartAndCatch();
        }

        private IEnumerator HideAndClose()
        {
            return HideAndAwait().ContinueWith(() =>
            {
                if (onClose != null)
                {
                    onClose();
                }
            });
        }
    }
}
