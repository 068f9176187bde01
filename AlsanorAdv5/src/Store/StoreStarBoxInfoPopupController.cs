/*
 * Shows the mastery star box rewards as a popup over the store, hiding the HUD and blurring the UI
 * while it is open. Init builds the info controller first and remembers the current HUD group. It
 * then chains base initialisation, blur, display and listener setup. Close undoes these steps by
 * disposing, unblurring, restoring the saved HUD and hiding.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Store 
{
    public class StoreStarBoxInfoPopupController : PopupSceneController<StoreStarBoxInfoPopupController, StoreStarBoxInfoPopupRoot>
    {
        [Inject] public StarBoxConfigService StarBoxConfigService { private get; set; }
        [Inject] public BlurController BlurController { private get; set; }
        [Inject] public HudController HudController { private get; set; }

        private HudGroupType previousHud;
        private StarboxInfoController starBoxInfoController;

        public IEnumerator Init(RectTransform origin)
        {
            // Must come before Display, because the Display override calls starBoxInfoController
            // directly and it is null until this runs.
            InitStarboxInfo();

            previousHud = HudController.CurrentHudType();
            HudController.Hide();

            return base.Init()
            .ContinueWith(() => BlurController.BlurAndAwait(BlurCamera.UI, typeof(StoreStarBoxInfoPopupController)))
            .ContinueWith(() => Display(origin))
            .ContinueWith(() => {AddListeners(); })
            .StartAndCatch();
        }

        protected override IEnumerator Display(RectTransform origin)
        {
            starBoxInfoController.Display();
            return base.Display(origin);
        }

        public void Close()
        {
            Dispose();
            BlurController.Unblur();
            HudController.Display(previousHud);
            Hide();
        }

        protected override void OnCloseAction() 
        {
            Close();
        }

        protected override void AddListeners()
        {
            SceneRoot.StarBoxInfoView.CloseButton.onClick.AddListener(OnCloseAction);

            base.AddListeners();
        }

        private void InitStarboxInfo()
        {
            starBoxInfoController = InjectionService.Inject(new StarboxInfoController(BoxType.MasteryBox, SceneRoot.StarBoxInfoView));
            starBoxInfoController.Init(StarBoxConfigService.GetMasteryBoxRewardItems());
        }

        public override void Dispose()
        {
            // The info controller is disposed before the base popup's own cleanup.
            starBoxInfoController.SafeDispose();
            base.Dispose();
        }
    }
}
