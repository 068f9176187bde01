/*
 * Shows a collect tooltip on an item once it has generated enough coins by the scheduler's current
 * UTC time. Its collect button is rebound on each display, so it keeps one handler; a tap
 * deselects the item first and then collects the generated resource.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island {
    public class CoinTooltipController: TooltipViewController {
        [Inject]
        public InjectionService InjectionService { get; set; }
        
        [Inject]
        public IScheduler Scheduler { get; set; }
        
        protected override void Display(IslandTooltipView view) {
            AddListeners(view as CoinTooltipView);
        }

        void AddListeners(CoinTooltipView view) {
            view.CollectButton.onClick.RemoveAllListeners();
            view.CollectButton.onClick.AddListener(OnCollectButton);
        }

        public override bool DoesRespond() {
            return isoItem.HasGeneratedEnoughCoins(Scheduler.UtcNow);
        }

        void OnCollectButton() {
            InjectionService.Inject(new DeselectionCommand()).Execute();
            InjectionService.Inject(new CollectGeneratedResourceCommand(isoItem)).Execute();
        }

        public override Alignment GetAlignment() => Alignment.Top;
        public override Vector2 Offset() => Vector2.zero;
    }
}
