/*
 * Controls the aviary popup shell. Init registers the close listener and blocks closing. After
 * base init and display it loads one sub-scene additively: the hatching popup when a bird is in
 * progress, otherwise egg selection. Closing is allowed again once that load finishes. Closing
 * runs both close commands, restores the island HUD group and hides the popup.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Aviary
{
    public class AviaryController : PopupSceneController<AviaryController, AviaryPopupRoot>
    {
        [Inject] public AviaryStateService AviaryStateService { get; set; }
        [Inject] public HudController HudController { private get; set; }

        public override IEnumerator Init()
        {
            AddListener();
            // Closing stays disabled until SubContentLoaded runs, which happens after the additive
            // sub-scene has loaded.
            SetCanClosePopup(false);
            
            return base.Init()
                .ContinueWith(() => { return Display(); })
                .ContinueWith(() => { return LoadSubContent(); })
                .ContinueWith(() => {SubContentLoaded();});
        }

        private IEnumerator LoadSubContent()
        {
            if (AviaryStateService.HasBirdInProgress())
            {
                return SceneLoader.Load<HatchingPopupController>(typeof(HatchingPopupRoot), LoadSceneMode.Additive);
            }
            return SceneLoader.Load<EggSelectionController>(typeof(EggSelectionRoot), LoadSceneMode.Additive);
        }

        private void SubContentLoaded()
        {
            SetCanClosePopup(true);
        }

        private void AddListener()
        {
            SceneRoot.CloseButton.onClick.AddListener(OnCloseAction);
        }

        protected override void RemoveListeners()
        {
            SceneRoot.CloseButton.onClick.RemoveAllListeners();
            base.RemoveListeners();
        }

        protected override void OnCloseAction()
        {
            // Both commands are started without checking which sub-scene is open; the hatching
            // command returns an empty coroutine when no hatching controller is loaded.
            InjectionService.Inject(new CloseEggSelectionCommand()).Execute().StartAndCatch();
            InjectionService.Inject(new CloseHatchingPopupCommand()).Execute().StartAndCatch();
            
            HudController.Display(HudGroupType.Island);

            Hide();
        }

        public void ClosePopup()
        {
            OnCloseAction();
        }
    }
}
