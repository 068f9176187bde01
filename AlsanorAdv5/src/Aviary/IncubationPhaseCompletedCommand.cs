/*
 * Closes the incubation phase: it blurs the screen, opens the egg-cracking popup additively, and
 * runs CompleteAviaryPhaseCommand only after both steps. The popup and the phase completion wait
 * until the caller runs the returned enumerator.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.Aviary
{
    public class IncubationPhaseCompletedCommand: ICommandAsync
    {
        [Inject] public BlurController BlurController { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        
        public IEnumerator Execute()
        {
            return BlurController.BlurAndAwait().ContinueWith(() =>
                        SceneLoader.Load<AviaryEggCrackingPopupController>(
                            typeof(AviaryEggCrackingPopupRoot),
                            LoadSceneMode.Additive)).ContinueWith(
                () => { InjectionService.Inject(new CompleteAviaryPhaseCommand()).Execute(); });
        }
    }
}
