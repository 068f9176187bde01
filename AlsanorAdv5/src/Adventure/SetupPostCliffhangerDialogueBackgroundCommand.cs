/*
 * Chooses the background after a cliffhanger. The scene is unblurred instantly unless the config
 * asks for dialogue after the cliffhanger and the controller has no dialogue background; in that
 * case the blurred-background enumerator is returned.
 */
using UnityEngine;
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Adventure
{
    public class SetupPostCliffhangerDialogueBackgroundCommand : ICommandAsync
    {
        readonly SceneConfig sceneConfig;

        [Inject]
        public AdventureSceneController AdventureSceneController { private get; set; }

        [Inject]
        public Core.InjectionService InjectionService { private get; set; }

        public SetupPostCliffhangerDialogueBackgroundCommand(SceneConfig sceneConfig)
        {
            this.sceneConfig = sceneConfig;
        }

        public IEnumerator Execute()
        {
            // Example: IsDialogueAfterCliffhanger true with a null dialogue background takes the
            // blur branch. Every other combination unblurs.
            if( !this.sceneConfig.Adventure.IsDialogueAfterCliffhanger || this.AdventureSceneController.GetDialogueBackground() != null )
                return InjectionService.Inject(new UnblurAdventureScene()).Execute();
            else
                return this.AdventureSceneController.DisplayBluredBackground();
        }
    }
}
