using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The menu of an item under construction (bought, not yet built): its name and the time the
    /// construction has left, counted down every second. Once the time is over the speed-up
    /// button completes it (an instant finish has no price in the config); cancel deselects it.
    /// </summary>
    public class ContextMenuConstructionViewController : ContextMenuViewController<ContextMenuConstructionView>
    {
        public ContextMenuConstructionViewController(ContextMenuConstructionView view) : base(view, view.TitleText)
        {
        }

        public override void Display(IsoItemState isoItem)
        {
            base.Display(isoItem);
            StartTimer();
        }

        public override void Update()
        {
            UpdateUpgradeTimer(view.TimerPanel, view.TimerText, view.SpeedupButton);
        }

        protected override void AddButtonListeners()
        {
            view.CancelButton.onClick.AddListener(OnCancel);
            view.SpeedupButton.onClick.AddListener(OnSpeedup);
        }
    }
}
