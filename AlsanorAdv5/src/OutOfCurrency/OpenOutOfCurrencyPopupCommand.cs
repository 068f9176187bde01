using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.OutOfCurrency
{
    /// <summary>
    /// Opens the out-of-currency popup, which offers packs of the currency the player is short
    /// of. The popup starts opening at once, so callers that do not run the routine still get
    /// it; the routine ends when it is closed (so a flow may open another popup then). When it can
    /// not open on top of the popup shown now, the cancel action runs as if the player had closed it.
    /// </summary>
    public class OpenOutOfCurrencyPopupCommand : ICommandAsync
    {
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        private readonly CostConfig missingCurrency;
        private readonly RectTransform origin;
        private readonly OutOfCurrencyFunnelSource source;
        private readonly HudGroupType previousHud;
        private readonly Action onCancelAction;

        public OpenOutOfCurrencyPopupCommand(CostConfig missingCurrency, RectTransform origin, OutOfCurrencyFunnelSource source,
            HudGroupType previousHud = HudGroupType.Undefined, Action onCancelAction = null)
        {
            this.missingCurrency = missingCurrency;
            this.origin = origin;
            this.source = source;
            this.previousHud = previousHud;
            this.onCancelAction = onCancelAction;
        }

        public IEnumerator Execute()
        {
            Track();
            OutOfCurrencyPopupController popup = null;
            return PopupLoader.Load<OutOfCurrencyPopupRoot, OutOfCurrencyPopupController>(LoadSceneMode.Additive, true,
                    controller => (popup = controller).Init(missingCurrency, origin, source, previousHud, onCancelAction), false)
                .Await()
                .ContinueWith(opened =>
                {
                    if (!opened && onCancelAction != null)
                    {
                        onCancelAction();
                    }

                    return opened ? AwaitClosed(popup) : Coroutines.Coroutines.Empty();
                });
        }

        private static IEnumerator AwaitClosed(OutOfCurrencyPopupController popup)
        {
            while (popup.HasActiveSceneRoot())
            {
                yield return null;
            }
        }

        private void Track()
        {
            var properties = new Dictionary<string, object>
            {
                {"flow", "out_of_" + missingCurrency.CurrencyType.AsString()},
                {"step", "open"},
                {"source", source.ToPayFunnelSource()},
                {"qty", missingCurrency.Amount},
            };
            TrackingService.Track("pay_funnel", properties);
        }
    }
}
