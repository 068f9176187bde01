/*
 * Drives the collect tooltip above a landmark. DoesRespond gates it on coin production, Display
 * wires the collect button, and a click deselects, then collects the item's generated resource.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class LandmarkEnergyTooltipController : TooltipViewController
    {
        [Inject]
        public InjectionService InjectionService { get; set; }
        [Inject]
        public IScheduler Scheduler { get; set; }

        protected override void Display(IslandTooltipView view)
        {
            AddListeners(view as LandmarkEnergyTooltipView);
        }

        private void AddListeners(LandmarkEnergyTooltipView view)
        {
            // Clearing first keeps repeated Display calls from stacking handlers, so one click
            // runs one collect.
            view.CollectButton.onClick.RemoveAllListeners();
            view.CollectButton.onClick.AddListener(OnCollectButton);
        }

        public override bool DoesRespond()
        {
            // Rejects aviaries first, then requires enough coins at the scheduler's current UTC
            // time and HasReachedMaxLevel(0).
            return !isoItem.IsAviary() && isoItem.HasGeneratedEnoughCoins(Scheduler.UtcNow) && isoItem.HasReachedMaxLevel(0);
        }

        private void OnCollectButton()
        {
            InjectionService.Inject(new DeselectionCommand()).Execute();
            InjectionService.Inject(new CollectGeneratedResourceCommand(isoItem)).Execute();
        }

        public override Alignment GetAlignment() { return Alignment.Top; }
        public override Vector2 Offset() { return TooltipsConstants.GetLandmarkOffset(isoItem.Id); }
    }
}
