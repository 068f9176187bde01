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
    public class ContextMenuLandmarksViewController : ContextMenuViewController<ContextMenuLandmarksView>
    {
        public ContextMenuLandmarksViewController(ContextMenuLandmarksView view) : base(view, view.TitleText)
        {
        }

        public override void Display(IsoItemState isoItem)
        {
            base.Display(isoItem);
            view.LevelText.text = LevelText();
            view.FlowersText.text = FlowersText();
        }

        /// <summary>
        /// While the landmark cools down the time left counts down every second.
        /// </summary>
        public override void Update()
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
                StartTimer();
            }
            else
            {
                StopTimer();
            }
        }

        protected override void AddButtonListeners()
        {
            view.CloseButton.onClick.AddListener(OnCancel);
            view.UpgradeButton.onClick.AddListener(OpenLandmark);
            view.UpgradeWithWatchAdButton.onClick.AddListener(OpenLandmark);
            view.CollectEnergyButton.onClick.AddListener(OnCollectEnergy);
        }

        /// <summary>
        /// The selection is cleared before the landmark's popup opens.
        /// </summary>
        private void OpenLandmark()
        {
            Deselect();
            InjectionService.Inject(new OpenLandmarkPopupCommand(isoItem)).Execute();
        }

        private void OnCollectEnergy()
        {
            Deselect();
            InjectionService.Inject(new CollectGeneratedResourceCommand(isoItem)).Execute();
        }
    }
}
