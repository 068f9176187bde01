/*
 * Shows the daily login bonus tooltip whenever the bonus service reports that the truck is
 * available. Its message button is cleared and rebound on each display, so it keeps one handler,
 * and it opens the daily login bonus popup without deselecting anything first.
 */
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island {
    public class DailyLoginBonusTooltipController : TooltipViewController {
        [Inject]
        public DailyLoginBonusStateService DailyLoginBonusStateService { private get; set; }

        [Inject]
        public Core.InjectionService InjectionService { private get; set; }

        protected override void Display(IslandTooltipView view) {
            AddListeners(view as DailyLoginBonusTooltipView);
        }

        void AddListeners(DailyLoginBonusTooltipView view) {
            view.MessageButton.onClick.RemoveAllListeners();
            view.MessageButton.onClick.AddListener(OnMessageButton);
        }

        void OnMessageButton() {
            InjectionService.Inject(new DailyLoginBonus.OpenDailyLoginBonusPopupCommand()).Execute();
        }

        public override bool DoesRespond() {
            return DailyLoginBonusStateService.IsTruckAvailable();
        }

        public override Alignment GetAlignment() => Alignment.Top;
        public override Vector2 Offset() => Vector2.zero;
    }
}
