/*
 * Asynchronous command that hands back the controller's blurred-background enumerator without
 * iterating it, so the caller decides when and how it runs.
 */
using System.Collections;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class BlurSceneAfterSceneFinished : ICommandAsync
    {
        [Inject]
        public AdventureSceneController AdventureSceneController { private get; set; }

        public BlurSceneAfterSceneFinished()
        {
        }

        public IEnumerator Execute()
        {
            return AdventureSceneController.DisplayBluredBackground();
        }
    }
}
