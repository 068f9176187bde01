using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The menu of a selected landmark (the aviary has its own): its name, level and flowers; by
    /// its bark state the upgrade button (renovation available, an extra shift, or cooling down
    /// with the time left) or the watch-ad button opens the landmark's renovation popup; a
    /// finished landmark collects the energy it has made; close deselects it.
    /// </summary>
    public class ContextMenuLandmarksViewController : IContextMenuStateController, IDisposable
    {
        private readonly ContextMenuLandmarksView view;
        private IsoItemState isoItem;
        private IDisposable scheduledUpdateAction;
        private bool isBackButtonActive;

        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        public ContextMenuLandmarksViewController(ContextMenuLandmarksView view)
        {
            this.view = view;
        }

        public void Display(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
            view.gameObject.SetActive(true);
            view.TitleText.text = LocalisationService.ToUpper(LocalisationService.GetIsoItemName(isoItem.Id));
            view.LevelText.text = LocalisationService.GetText("iso.context.upgrade_level",
                "icon_level", TextMeshProConstants.LevelContext.ToFormattedString(),
                "currentlevel", isoItem.Level.ToString(),
                "nextlevel", isoItem.Config.MaxDisplayedLevel().ToString());
            view.FlowersText.text = LocalisationService.GetText("iso.context.flowers",
                "icon_flowers", TextMeshProConstants.FlowersContext.ToFormattedString(), "amount", isoItem.GetFlowers(true));
            Update();
            AddListeners();
        }

        public void Hide()
        {
            view.gameObject.SetActive(false);
            Dispose();
        }

        /// <summary>
        /// While the landmark cools down the time left counts down every second.
        /// </summary>
        public void Update()
        {

            var barkState = isoItem.GetBarkState(Scheduler.UtcNow);
            view.UpgradeButton.gameObject.SetActive(barkState == BarkState.RenovationAvailable || barkState == BarkState.ExtraShift || barkState == BarkState.CoolingDown);
            view.UpgradeWithWatchAdButton.gameObject.SetActive(barkState == BarkState.VideoAdsAvailable);
            view.CollectEnergyButton.gameObject.SetActive(isoItem.HasReachedMaxLevel() && isoItem.HasGeneratedEnoughCoins(Scheduler.UtcNow));

            var coolingDown = barkState == BarkState.VideoAdsAvailable || barkState == BarkState.CoolingDown;
            view.BodyText.gameObject.SetActive(coolingDown);
            if (coolingDown)
            {
                view.BodyText.text = LocalisationService.GetText("iso.context.landmark.time_left",
                    "time_left", LocalisationService.GetShortLocalizedTimeSpan(isoItem.GetCurrentCooldownProgressAsTimeSpan(Scheduler.UtcNow)));
                if (scheduledUpdateAction == null)
                {
                    scheduledUpdateAction = Scheduler.ScheduleSecond(GetType().ToString(), Update);
                }
            }
            else
            {
                StopTimer();
            }
        }

        public void OnBackButton()
        {
            if (isBackButtonActive)
            {
                OnClose();
            }
        }

        public void Dispose()
        {
            StopTimer();
            RemoveListeners();
        }

        private void StopTimer()
        {
            scheduledUpdateAction.SafeDispose();
            scheduledUpdateAction = null;
        }

        private void AddListeners()
        {
            view.CloseButton.onClick.AddListener(OnClose);
            view.UpgradeButton.onClick.AddListener(OpenLandmark);
            view.UpgradeWithWatchAdButton.onClick.AddListener(OpenLandmark);
            view.CollectEnergyButton.onClick.AddListener(OnCollectEnergy);
            isBackButtonActive = true;
        }

        private void RemoveListeners()
        {
            view.RemoveAllButtonListeners();
            isBackButtonActive = false;
        }

        private void OnClose()
        {
            RemoveListeners();
            InjectionService.Inject(new DeselectionCommand()).Execute();
        }

        /// <summary>
        /// The selection is cleared before the landmark's popup opens.
        /// </summary>
        private void OpenLandmark()
        {
            RemoveListeners();
            InjectionService.Inject(new DeselectionCommand()).Execute();
            InjectionService.Inject(new OpenLandmarkPopupCommand(isoItem)).Execute();
        }

        private void OnCollectEnergy()
        {
            RemoveListeners();
            InjectionService.Inject(new DeselectionCommand()).Execute();
            InjectionService.Inject(new CollectGeneratedResourceCommand(isoItem)).Execute();
        }
    }
}
