/*
 * Shows a popup listing the mastery box's possible rewards. Init builds a BoxInfoController from
 * the root's view and odds color, feeds it reward items from StarBoxConfigService, and remembers
 * and hides the current HUD. It then runs base init, display and listener setup as one chained
 * coroutine. Close reverses this by disposing the controller, removing the blur, restoring the
 * remembered HUD and hiding the popup. InitStarboxInfo must run before Display, because Display
 * uses starBoxInfoController.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Store
{
    public class StoreMasteryBoxInfoPopupController : PopupSceneController<StoreMasteryBoxInfoPopupController, StoreMasteryBoxInfoPopupRoot>
    {
        /// <summary>
        /// Captured in Init before the HUD is hidden, so that Close can bring back the same HUD.
        /// </summary>
        HudGroupType previousHud;
        BoxInfoController starBoxInfoController;

        [Inject]
        public StarBoxConfigService StarBoxConfigService { private get; set; }

        [Inject]
        public BlurController BlurController { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }

        public IEnumerator Init(RectTransform origin)
        {
            InitStarboxInfo();
            previousHud = HudController.CurrentHudType();
            HudController.Hide(false);
            // Display and listener setup are chained after base.Init, in that order.
            return base.Init().ContinueWith(() => Display(origin)).ContinueWith(() => AddListeners()).StartAndCatch();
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

        protected override void OnCloseAction() => Close();

        protected override void AddListeners()
        {
            // The close button and the base close action both end up in Close.
            SceneRoot.MasteryBoxInfoView.CloseButton.onClick.AddListener(OnCloseAction);
            base.AddListeners();
        }

        void InitStarboxInfo()
        {
            starBoxInfoController = InjectionService.Inject(
                new BoxInfoController(
                    BoxType.MasteryBox,
                    SceneRoot.MasteryBoxInfoView,
                    SceneRoot.OddsColor)
                );
            starBoxInfoController.Init(StarBoxConfigService.GetMasteryBoxRewardItems());
        }

        public override void Dispose()
        {
            // Disposes the box info controller before the base popup, the reverse of the order
            // they were set up in.
            starBoxInfoController.SafeDispose();
            base.Dispose();
        }
    }
}
