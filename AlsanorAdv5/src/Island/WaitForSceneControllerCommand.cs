using System;
using System.Collections;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Ends once a controller of the given type is loaded and initialised (its sub-scenes
    /// loaded); at once when it already is.
    /// </summary>
    public class WaitForSceneControllerCommand : ICommandAsync
    {
        private readonly Type controllerType;

        [Inject] public SceneLoader SceneLoader { private get; set; }

        public WaitForSceneControllerCommand(Type controllerType)
        {
            this.controllerType = controllerType;
        }

        public IEnumerator Execute()
        {
            while (!IsReady())
            {
                yield return null;
            }
        }

        private bool IsReady()
        {
            var controller = SceneLoader.GetLoadedController(controllerType);
            return controller != null && controller.IsInitialized;
        }
    }
}
