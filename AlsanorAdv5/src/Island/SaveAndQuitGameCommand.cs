/*
 * Forces a game-state save, awaits it, and quits the application once it has finished.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class SaveAndQuitGameCommand : ICommand
    {
        
        [Inject]
        public IGameStateService GameStateService { get; private set; }
        
        public void Execute()
        {
            GameStateService.ForceSaveGameState()
                .Await()
                .ContinueWith(Quit)
                .StartAndCatch();
        }

        /// <summary>
        /// Application.Quit has no effect inside the Unity editor.
        /// </summary>
        private void Quit()
        {
            Application.Quit();
        }
    }
}
