/*
 * Opens storage from the scene browser. Both paths return OpenStorageCommand's enumerator, so the
 * chain waits for it to finish.
 */
using System;
using System.Collections;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.SceneBrowser
{
    public class OpenStorageFromSceneBrowserCommand : OpenPopupFromSceneBrowserCommand
    {
        protected override Type GetPopupType()
        {
            // Naming IslandController makes the end-round wait end as soon as the island scene is
            // loaded.
            return typeof(IslandController);
        }

        protected override IEnumerator OpenPopupOnIsland()
        {
            return InjectionService.Inject(new OpenStorageCommand("scene_browser")).Execute();
        }

        protected override IEnumerator OpenPopupFromEndRound()
        {
            return InjectionService.Inject(new OpenStorageCommand("scene_browser")).Execute();
        }
    }
}
