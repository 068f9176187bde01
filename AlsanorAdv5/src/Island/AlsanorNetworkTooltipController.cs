/*
 * Shows a tooltip above an unlocked island item while the player's energy is at or below a
 * configured threshold. The tooltip's inner group starts hidden and cannot be tapped. It becomes
 * visible only after the network config loads asynchronously and supplies the icon. A loading flag
 * lets Display do the load and listener wiring once per Init. Tapping the button injects and runs
 * the popup-opening command with a fixed source string.
 */
using UnityEngine;
using UnityEngine.Events;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island {
    public class AlsanorNetworkTooltipController : TooltipViewController {
        /// <summary>
        /// Being static readonly, this screen offset is shared by every instance and returned
        /// unchanged by Offset.
        /// </summary>
        private static readonly Vector2 offset = new Vector2(15, -143);

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public AlsanorNetworkConfigService AlsanorNetworkConfigService { private get; set; }

        [Inject]
        public EnergyStateService EnergyStateService { private get; set; }

        [Inject]
        public ConstantsConfigService ConstantsConfigService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        /// <summary>
        /// Set by the first Display after Init and cleared only in Init, so later Display calls
        /// leave the view untouched until the next Init.
        /// </summary>
        private bool isLoading;

        public override bool DoesRespond() {
            // Both conditions must hold; with a threshold of 10, energy 10 responds and energy 11
            // does not.
            return SceneStateService.IsIsoItemUnlocked(isoItem.Config) &&
                   EnergyStateService.EnergyState.CurrentEnergy <= ConstantsConfigService.AlsanorNetworkConfig.EnergyThreshold;
        }

        public override Alignment GetAlignment() {
            return Alignment.Top;
        }

        public override Vector2 Offset() {
            return offset;
        }

        protected override void Init() {
            // Cleared so the next Display loads the icon and wires the button again.
            isLoading = false;
            base.Init();
        }

        protected override void Display(IslandTooltipView view) {
            if (!isLoading) {
                isLoading = true;
                AlsanorNetworkTooltipView alsanorNetworkTooltipView = view as AlsanorNetworkTooltipView;
                // Kept hidden and non-interactive until DisplayIcon's load succeeds, so the button
                // cannot be tapped over an empty icon.
                alsanorNetworkTooltipView.SubCanvasGroup.alpha = 0;
                alsanorNetworkTooltipView.SubCanvasGroup.interactable = false;
                DisplayIcon();
                AddListeners(alsanorNetworkTooltipView);
            }
        }

        private void DisplayIcon() {
            AlsanorNetworkConfigService.LoadConfig()
                .ContinueWith((result) => {
                    // With no loaded value, or once the tooltip's view is gone, nothing changes
                    // and the group stays hidden.
                    if (result.HasValue && view != null) {
                        AlsanorNetworkTooltipView alsanorNetworkTooltipView = view as AlsanorNetworkTooltipView;
                        alsanorNetworkTooltipView.Icon.sprite = result.Value.Icon;
                        alsanorNetworkTooltipView.SubCanvasGroup.alpha = 1;
                        alsanorNetworkTooltipView.SubCanvasGroup.interactable = true;
                    }
                }).StartAndCatch();
        }

        private void AddListeners(AlsanorNetworkTooltipView view) {
            // Clearing first keeps exactly one click handler even when the view is reused.
            view.Button.onClick.RemoveAllListeners();
            view.Button.onClick.AddListener(OnButtonClick);
        }

        private void OnButtonClick() {
            InjectionService.Inject<OpenAlsanorNetworkPopupCommand>(new OpenAlsanorNetworkPopupCommand("iso_open_promo_call")).Execute();
        }
    }
}
