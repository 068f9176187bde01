/*
 * Opens the star box popup from the scene browser. On the island, the HUD is hidden before the
 * popup opens. After a round, the popup opens only once StarboxPopupController is loaded.
 */
using System;
using System.Collections;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    public class OpenStarBoxPopupFromSceneBrowserCommand : OpenPopupFromSceneBrowserCommand
    {
        protected override Type GetPopupType()
        {
            return typeof(StarboxPopupController);
        }

        protected override IEnumerator OpenPopupOnIsland()
        {
            // Waits for HideHudCommand to finish before starting OpenStarBoxPopupCommand.
            return InjectionService.Inject(new HideHudCommand()).Execute()
                .ContinueWith(() => { InjectionService.Inject(new OpenStarBoxPopupCommand()).Execute(); });
        }

        protected override IEnumerator OpenPopupFromEndRound()
        {
            return Coroutines.Coroutines.Empty()
                .ContinueWith(() => { InjectionService.Inject(new OpenStarBoxPopupCommand()).Execute(); });
        }
    }
}
