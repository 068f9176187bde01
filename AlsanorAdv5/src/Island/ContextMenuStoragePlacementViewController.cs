/*
 * Drives the placement context menu while a stored item is being placed. Display binds the item,
 * shows the menu, sets the title, sets Confirm's state and attaches handlers. Update re-checks the
 * grid so Confirm is clickable only where GridMap.CanPlace allows the item. Confirm, Cancel or the
 * back button detach the handlers and run ExitStoragePlacementModeCommand with different flags.
 * Hide and Dispose both end in RemoveListeners.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using System;

namespace Alsanor.Adv5.Island
{
    public class ContextMenuStoragePlacementViewController : IContextMenuStateController, IDisposable
    {
        private readonly ContextMenuPlacementView view;
        private IsoItemState isoItem;
        /// <summary>
        /// True exactly while the handlers from AddListeners are attached, so the back button acts
        /// only when the on-screen Cancel would.
        /// </summary>
        private bool isBackButtonActive = false;

        #region Inject
        [Inject]
        public GridMap GridMap { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public LocalisationService LocalisationService { private get; set; }
        #endregion

        public ContextMenuStoragePlacementViewController(ContextMenuPlacementView view)
        {
            this.view = view;
        }

        public void Display(IsoItemState isoItem)
        {
            this.isoItem = isoItem;

            this.view.gameObject.SetActive(true);
            view.CancelButton.gameObject.SetActive(true);
            InitTitleText();
            // Sets Confirm's initial state from the item's current TempPosition.
            Update();
            AddListeners();
        }

        public void Hide()
        {
            this.view.gameObject.SetActive(false);
            Dispose();
        }

        public void Update()
        {
            // The item itself is passed along with its TempPosition and Config.Size, so the check
            // knows which item is being placed.
            view.ConfirmButton.interactable = this.GridMap.CanPlace(isoItem.TempPosition, isoItem.Config.Size, isoItem);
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

        #region Protected
        protected virtual void OnConfirm()
        {
            // Handlers come off before the command runs, so a second click cannot execute it
            // again.
            RemoveListeners();
            InjectionService.Inject(new ExitStoragePlacementModeCommand(true, true)).Execute();
        }
        #endregion

        private void OnCancel()
        {
            RemoveListeners();
            InjectionService.Inject(new ExitStoragePlacementModeCommand(false, false)).Execute();
        }

        private void InitTitleText()
        {
            view.TitleText.text = LocalisationService.ToUpper(LocalisationService.GetIsoItemName(isoItem.Id));
        }

        protected void AddListeners()
        {
            view.ConfirmButton.onClick.AddListener(OnConfirm);
            view.CancelButton.onClick.AddListener(OnCancel);
            isBackButtonActive = true;
        }

        protected void RemoveListeners()
        {
            view.RemoveAllButtonListeners();
            isBackButtonActive = false;
        }
    }
}
