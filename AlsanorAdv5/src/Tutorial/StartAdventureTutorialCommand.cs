using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Adventure;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
    /// <summary>
    /// The tutorial of the first adventure scene (AdventureTutorialConstants.AdventureTutorialSceneId),
    /// started by StartSceneCommand while that scene is not mastered. After the first step's delay the
    /// hint tutorial timer starts: when the player has played HintTutorialThreshold seconds without
    /// using a hint, the tap gesture points at the hint button until the next touch, and the gesture
    /// scene is then disabled. Using a hint first cancels the timer (AdventureSession.CountHintUsage).
    /// </summary>
    public class StartAdventureTutorialCommand : ICommandAsync
    {
        [Inject]
        public AdventureSession AdventureSession { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        public IEnumerator Execute()
        {
            return Coroutines.Coroutines.Yield(new WaitForSeconds((float)AdventureTutorialConstants.Step1Delay))
                .ContinueWith(() => AdventureSession.StartHintTutorialTimer(
                    AdventureTutorialConstants.HintTutorialThreshold, ShowHintTutorial));
        }

        private void ShowHintTutorial()
        {
            InjectionService.Inject(new StartAdventureHintTutorialCommand()).Execute()
                .ContinueWith(() => InjectionService.Inject(new DisableAdventureHintTutorialCommand()).Execute())
                .StartAndCatch();
        }
    }
}
