using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The menu of a building whose upgrade runs: its name, level and flowers and the upgrade's
    /// time left, counted down every second. Once the time is over the speed-up button completes
    /// the upgrade (an instant finish has no price in the config); collect takes the coins the
    /// building has made; cancel deselects it.
    /// </summary>
    public class ContextMenuTimerViewController : ContextMenuViewController<ContextMenuTimerView>
    {
        public ContextMenuTimerViewController(ContextMenuTimerView view) : base(view, view.TitleText)
        {
        }

        public override void Display(IsoItemState isoItem)
        {
            base.Display(isoItem);
            view.LevelText.text = LevelText();
            view.FlowersText.text = FlowersText();
            StartTimer();
        }

        public override void Update()
        {
            view.CollectCoinsButton.gameObject.SetActive(isoItem.HasGeneratedEnoughCoins(Scheduler.UtcNow));
            UpdateUpgradeTimer(view.TimerPanel, view.TimerText, view.SpeedupButton);
        }

        protected override void AddButtonListeners()
        {
            view.CancelButton.onClick.AddListener(OnCancel);
            view.SpeedupButton.onClick.AddListener(OnSpeedup);
            view.CollectCoinsButton.onClick.AddListener(OnCollectCoins);
        }

        private void OnCollectCoins()
        {
            InjectionService.Inject(new CollectGeneratedResourceCommand(isoItem)).Execute();
            Update();
        }
    }
}
