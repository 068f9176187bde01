/*
 * Chains closing the loaded egg selection screen and then force-closing its confirm popup into one
 * coroutine; each step is added only if that controller is loaded, so with neither it returns an
 * empty coroutine.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Aviary
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    /// <summary>
    /// Closes egg selection first, then force-closes its confirm popup, each only if loaded.
    /// </summary>
    public class CloseEggSelectionCommand : ICommandAsync
    {
        [Inject] public SceneLoader SceneLoader { get; set; }
        
        public IEnumerator Execute()
        {
            var controller = SceneLoader.GetLoadedController<EggSelectionController>();
            // Starting empty lets either step chain with ContinueWith whichever controllers exist.
            var coroutine = Coroutines.Empty();
            if (controller != null)
            {
                coroutine = coroutine.ContinueWith(() => controller.CloseAsync());
            }

            var confirmController = SceneLoader.GetLoadedController<EggSelectionConfirmPopupController>();
            if (confirmController != null)
            {
                // Runs after the selection's close when that step was chained.
                coroutine = coroutine.ContinueWith(() =>
                {
                    confirmController.ForceClose();
                });
            }
            
            return coroutine;
        }
    }
}
