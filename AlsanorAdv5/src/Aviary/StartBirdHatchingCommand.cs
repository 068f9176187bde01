/*
 * Starts hatching a chosen bird. It saves the bird id as in progress as soon as Execute is called,
 * then returns the load of the hatching popup scene, which runs only when the caller drives the
 * returned enumerator.
 */
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;
using System.Collections;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.Aviary
{
    public class StartBirdHatchingCommand: ICommandAsync
    {
        private readonly int birdId;
        
        [Inject] public IGameStateService GameStateService { private get; set; }
        
        [Inject] public AviaryStateService AviaryStateService { private get; set; }
        
        [Inject] public SceneLoader SceneLoader{ private get; set; }
        
        public StartBirdHatchingCommand(int birdId)
        {
            this.birdId = birdId;
        }

        public IEnumerator Execute()
        {
            GameStateService.Save(() =>
            {
                AviaryStateService.SetBirdInProgress(birdId);
            });
            return SceneLoader.Load<HatchingPopupController>(typeof(HatchingPopupRoot), LoadSceneMode.Additive);
        }
    }
}
