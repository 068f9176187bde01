/*
 * Opens the shop from the scene browser. On both paths it runs OpenShopCommand; on the end-round
 * path that happens only after ShopPopupController is loaded.
 */
using System;
using System.Collections;
using Alsanor.Adv5.Island;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    public class OpenShopFromSceneBrowserCommand : OpenPopupFromSceneBrowserCommand
    {
        protected override Type GetPopupType()
        {
            return typeof(ShopPopupController);
        }

        protected override IEnumerator OpenPopupOnIsland()
        {
            // Execute's return value is discarded, so the chain does not wait on the command.
            InjectionService.Inject(new OpenShopCommand()).Execute();
            return Coroutines.Coroutines.Empty();
        }

        protected override IEnumerator OpenPopupFromEndRound()
        {
            InjectionService.Inject(new OpenShopCommand()).Execute();
            return Coroutines.Coroutines.Empty();
        }
    }
}
