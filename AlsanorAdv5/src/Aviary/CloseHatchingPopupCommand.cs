/*
 * Closes the hatching popup if its controller is loaded and returns that close coroutine;
 * otherwise it returns an empty coroutine.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Aviary
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class CloseHatchingPopupCommand
    {
        [Inject] public SceneLoader SceneLoader { get; set; }
        
        public IEnumerator Execute()
        {
            var controller = SceneLoader.GetLoadedController<HatchingPopupController>();
            return controller != null ? controller.CloseAsync() : Coroutines.Empty();
        }
    }
}
