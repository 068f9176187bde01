/*
 * Plays the funnel boost button's show sequence as an async command. Only after it finishes does
 * it save the game state with the star boost tutorial marked as seen.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    public class ShowStarboostFunnelCommand : ICommandAsync
    {
        [Inject] public FunnelBoostButtonController FunnelBoostButtonController { private get; set; }
        [Inject] public TutorialStateService TutorialStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }

        public IEnumerator Execute()
        {
            // The returned enumerator covers both the show and the save, so a caller waiting on
            // Execute also waits for the tutorial flag to be stored.
            return FunnelBoostButtonController.Show().ContinueWith(() =>
            {
                GameStateService.Save(() =>
                {
                    TutorialStateService.SetHasSeenStarBoostTutorial();
                    return;
                });

            });
        }
    }
}
