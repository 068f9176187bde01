using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The menu of an item under construction (bought, not yet built): its name and the time the
    /// construction has left, counted down every second. Once the time is over the speed-up
    /// button completes it (an instant finish has no price in the config); cancel deselects it.
    /// </summary>
    public class ContextMenuConstructionViewController : IContextMenuStateController, IDisposable
    {
        private readonly ContextMenuConstructionView view;
        private IsoItemState isoItem;
        private IDisposable scheduledUpdateAction;
        private bool isBackButtonActive;

        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        public ContextMenuConstructionViewController(ContextMenuConstructionView view)
        {
            this.view = view;
        }

        public void Display(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
            view.gameObject.SetActive(true);
            view.TitleText.text = LocalisationService.ToUpper(LocalisationService.GetIsoItemName(isoItem.Id));
            Update();
            AddListeners();
            scheduledUpdateAction = Scheduler.ScheduleSecond(GetType().ToString(), Update);
        }

        public void Hide()
        {
            view.gameObject.SetActive(false);
            Dispose();
        }

        public void Update()
        {
            var ready = isoItem.IsUpgradeReadyToBeFinished(Scheduler.UtcNow);
            view.TimerPanel.SetActive(!ready);
            view.TimerText.text = LocalisationService.GetShortLocalizedTimeSpan(isoItem.GetCurrentUpgradeProgressAsTimeSpan(Scheduler.UtcNow));
            view.SpeedupButton.interactable = ready;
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
            scheduledUpdateAction.SafeDispose();
            scheduledUpdateAction = null;
            RemoveListeners();
        }

        private void AddListeners()
        {
            view.CancelButton.onClick.AddListener(OnCancel);
            view.SpeedupButton.onClick.AddListener(OnSpeedup);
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

        private void OnSpeedup()
        {
            if (!isoItem.IsUpgradeReadyToBeFinished(Scheduler.UtcNow))
            {
                return;
            }
            RemoveListeners();
            InjectionService.Inject(new DeselectionCommand()).Execute();
            InjectionService.Inject(new AcceptUpgradeIsoItemCommand(isoItem)).Execute();
            InjectionService.Inject(new TrackBuildingStepCommand(isoItem, 0, false)).Execute();
        }
    }
}
