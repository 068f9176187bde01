/*
 * Popup controller for the tip shop. Init clears cached states and creates the list controller
 * once. Display hooks up the close button, switches the HUD group, and after the base display
 * enables the list and fills it with available items. Closing disables the list, restores the cafe
 * HUD and hides the popup. SetInputActive switches the ability to close, canvas interaction and
 * scrolling together.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
    public class TipShopController : PopupSceneController<TipShopController, TipShopRoot>
    {
        #pragma warning disable

        [Inject]
        public CafeConfigService CafeConfigService { private get; set; }

        [Inject]
        public TipShopStateService TipShopStateService { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }

        #pragma warning restore

        private TipShopListController listController;

        public TipShopController()
        {
        }

        public override IEnumerator Init()
        {
            // clean cached states for items that are already bought
            InjectionService.Inject(new CleanTipShopItemCacheCommand()).Execute();

            // The list controller is built and bound to the scene root only on the first Init;
            // later Inits reuse it.
            if (listController == null)
            {
                listController = InjectionService.Inject(new TipShopListController());
                listController.InitOnce(SceneRoot);
            }

            return base.Init();
        }

        protected override void OnCloseAction()
        {
            listController.Disable();

            HudController.Display(HudGroupType.Cafe);

            Hide();
        }

        public void Display()
        {
            AddListeners(SceneRoot.CloseButton);
            HudController.Display(HudGroupType.TipShop);

            // The list is enabled and filled only after the base display sequence finishes.
            base.Display().ContinueWith(() =>
            {
                listController.Enable();
                UpdateList();
            })
            .StartAndCatch();
        }

        public void UpdateList()
        {
            // Items the state filters out are not shown at all.
            var list = TipShopStateService.State.FilterAvailableItems(CafeConfigService.TipShopItems);
            listController.UpdateData(list);
        }

        public override void Dispose()
        {
            listController.SafeDispose();

            base.Dispose();
        }

        /// <summary>
        /// Used to prevent user input during shop popup animations
        /// </summary>
        public void SetInputActive(bool value)
        {
            SetCanClosePopup(value);

            SceneRoot.RootCanvasGroup.interactable = value;
            SceneRoot.ScrollRect.enabled = value;
        }
    }
}
