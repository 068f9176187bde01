using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// What the menus of a selected item share: Display shows the view with the item's name as its
    /// title, updates it and turns its buttons on; Hide turns them off. Each button's action takes
    /// them off first, so a second tap does nothing, and the back button cancels (deselects the
    /// item, unless the menu cancels otherwise) only while they are on. A menu with a timer updates
    /// every second while it is shown.
    /// </summary>
    public abstract class ContextMenuViewController<TView> : IContextMenuStateController, IDisposable where TView : MonoBehaviour
    {
        protected readonly TView view;
        private readonly TextMeshProUGUI titleText;
        protected IsoItemState isoItem;
        private IDisposable scheduledUpdateAction;
        private bool isBackButtonActive;

        [Inject] public InjectionService InjectionService { protected get; set; }
        [Inject] public LocalisationService LocalisationService { protected get; set; }
        [Inject] public IScheduler Scheduler { protected get; set; }

        protected ContextMenuViewController(TView view, TextMeshProUGUI titleText)
        {
            this.view = view;
            this.titleText = titleText;
        }

        public virtual void Display(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
            view.gameObject.SetActive(true);
            titleText.text = LocalisationService.ToUpper(LocalisationService.GetIsoItemName(isoItem.Id));
            Update();
            AddListeners();
        }

        public void Hide()
        {
            view.gameObject.SetActive(false);
            Dispose();
        }

        public virtual void Update()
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
            StopTimer();
            RemoveListeners();
        }

        protected abstract void AddButtonListeners();

        protected void AddListeners()
        {
            AddButtonListeners();
            isBackButtonActive = true;
        }

        protected void RemoveListeners()
        {
            view.RemoveAllButtonListeners();
            isBackButtonActive = false;
        }

        protected virtual void OnCancel()
        {
            Deselect();
        }

        /// <summary>
        /// The buttons off, then the item deselected.
        /// </summary>
        protected void Deselect()
        {
            RemoveListeners();
            InjectionService.Inject(new DeselectionCommand()).Execute();
        }

        /// <summary>
        /// Update runs every second from now on, until the menu hides or the timer stops.
        /// </summary>
        protected void StartTimer()
        {
            if (scheduledUpdateAction == null)
            {
                scheduledUpdateAction = Scheduler.ScheduleSecond(GetType().ToString(), Update);
            }
        }

        protected void StopTimer()
        {
            scheduledUpdateAction.SafeDispose();
            scheduledUpdateAction = null;
        }

        protected string LevelText()
        {
            return LocalisationService.GetText("iso.context.upgrade_level",
                "icon_level", TextMeshProConstants.LevelContext.ToFormattedString(),
                "currentlevel", isoItem.Level.ToString(),
                "nextlevel", isoItem.Config.MaxDisplayedLevel().ToString());
        }

        protected string FlowersText()
        {
            return LocalisationService.GetText("iso.context.flowers",
                "icon_flowers", TextMeshProConstants.FlowersContext.ToFormattedString(), "amount", isoItem.GetFlowers(true));
        }

        /// <summary>
        /// The time the item's construction or upgrade has left; once it is over the timer hides
        /// and the speed-up button completes it (an instant finish has no price in the config).
        /// </summary>
        protected void UpdateUpgradeTimer(GameObject timerPanel, TextMeshProUGUI timerText, Button speedupButton)
        {
            var ready = isoItem.IsUpgradeReadyToBeFinished(Scheduler.UtcNow);
            timerPanel.SetActive(!ready);
            timerText.text = LocalisationService.GetShortLocalizedTimeSpan(isoItem.GetCurrentUpgradeProgressAsTimeSpan(Scheduler.UtcNow));
            speedupButton.interactable = ready;
        }

        protected void OnSpeedup()
        {
            if (!isoItem.IsUpgradeReadyToBeFinished(Scheduler.UtcNow))
            {
                return;
            }
            Deselect();
            InjectionService.Inject(new AcceptUpgradeIsoItemCommand(isoItem)).Execute();
            InjectionService.Inject(new TrackBuildingStepCommand(isoItem, 0, false)).Execute();
        }
    }
}
