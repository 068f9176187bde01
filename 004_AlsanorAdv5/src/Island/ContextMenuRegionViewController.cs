using System;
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
    public class ContextMenuRegionViewController : IContextMenuStateController, IDisposable
    {
        private readonly ContextMenuRegionView view;
        private IsoItemState isoItem;
        private bool isBackButtonActive;

        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public PopupLoader PopupLoader { private get; set; }

        public ContextMenuRegionViewController(ContextMenuRegionView view)
        {
            this.view = view;
        }

        public void Display(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
            view.gameObject.SetActive(true);
            view.TitleText.text = LocalisationService.ToUpper(LocalisationService.GetIsoItemName(isoItem.Id));
            AddListeners();
        }

        public void Hide()
        {
            view.gameObject.SetActive(false);
            Dispose();
        }

        public void Update()
        {
        }

        public void OnBackButton()
        {
            if (isBackButtonActive)
            {
                OnCancel();
            }
        }

        public void Dispose()
        {
            RemoveListeners();
        }

        private void AddListeners()
        {
            view.CancelButton.onClick.AddListener(OnCancel);
            view.PopupButton.onClick.AddListener(OnPopup);
            isBackButtonActive = true;
        }

        private void RemoveListeners()
        {
            view.RemoveAllButtonListeners();
            isBackButtonActive = false;
        }

        private void OnCancel()
        {
            RemoveListeners();
            InjectionService.Inject(new DeselectionCommand()).Execute();
        }

        private void OnPopup()
        {
            RemoveListeners();
            var origin = (RectTransform) view.PopupButton.transform;
            InjectionService.Inject(new DeselectionCommand()).Execute();
            PopupLoader.Load<RegionUnlockPopupRoot, RegionUnlockPopupController>(true, controller => controller.Init(isoItem, origin)).StartAndCatch();
        }
    }
}
