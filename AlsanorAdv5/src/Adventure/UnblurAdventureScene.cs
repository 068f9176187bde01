/*
 * Asynchronous command that returns the controller's instant-unblur enumerator for the caller to
 * run. It does no work of its own.
 */
using System.Collections;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class UnblurAdventureScene : ICommandAsync
    {
        [Inject]
        public AdventureSceneController AdventureSceneController { private get; set; }

        public UnblurAdventureScene()
        {
        }

        public IEnumerator Execute()
        {
            return AdventureSceneController.UnblurInstantly();
        }
    }
}
