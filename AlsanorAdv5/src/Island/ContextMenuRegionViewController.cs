/*
 * Handles the context menu of a locked region. The popup button deselects the region and opens its
 * unlock popup from the button's position, while cancel goes through the base class's OnCancel.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The menu of a selected locked region: its button opens the region's unlock popup, cancel
    /// deselects it.
    /// </summary>
    public class ContextMenuRegionViewController : ContextMenuViewController<ContextMenuRegionView>
    {
        [Inject] public PopupLoader PopupLoader { private get; set; }

        public ContextMenuRegionViewController(ContextMenuRegionView view) : base(view, view.TitleText)
        {
        }

        protected override void AddButtonListeners()
        {
            view.CancelButton.onClick.AddListener(OnCancel);
            view.PopupButton.onClick.AddListener(OnPopup);
        }

        private void OnPopup()
        {
            // The popup opens from the button. The base class's selected isoItem is passed to the
            // popup's Init once the popup has loaded.
            var origin = (RectTransform) view.PopupButton.transform;
            Deselect();
            PopupLoader.Load<RegionUnlockPopupRoot, RegionUnlockPopupController>(true, controller => controller.Init(isoItem, origin)).StartAndCatch();
        }
    }
}
