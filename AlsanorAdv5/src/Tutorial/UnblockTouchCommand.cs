/*
 * Closes the loaded touch overlay controller if there is one, undoing the block command's overlay
 * load; with none loaded it does nothing.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
    public class UnblockTouchCommand : ICommand
    {
        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        public void Execute()
        {
            var touchOverlayController = SceneLoader.GetLoadedController<TouchOverlayController>();
            if (touchOverlayController != null)
            {
                touchOverlayController.Close();
            }
        }
    }
}
