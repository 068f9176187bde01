/*
 * Tutorial step that waits for a touch on the seasonal set popup and then unfolds the set. The
 * touch target is the popup's blocking background rect, together with its show button animator.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
    public class AwaitSeasonalPopupShowTouchCommand : ICommandAsync
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public SeasonalSetPopupController SeasonalPopupController { private get; set; }

        public IEnumerator Execute()
        {
            // The nested command is injected before Execute so its own dependencies are set, and
            // UnfoldSeasonalSet runs only once that command's enumerator has finished.
            return InjectionService.Inject(new AwaitTouchCommand(
                    SeasonalPopupController.SceneRoot.BlockingBackground.GetComponent<RectTransform>(), 
                    SeasonalPopupController.SceneRoot.ShowButtonAnimator))
                .Execute()
                .ContinueWith(() => SeasonalPopupController.UnfoldSeasonalSet());
        }
    }
}
