using System.Collections;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// Slides the HUD away from places that may run while no HUD is loaded; then it does nothing.
    /// </summary>
    public class HideHudCommand : ICommandAsync
    {
        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        public IEnumerator Execute()
        {
            var hudController = SceneLoader.GetLoadedController<HudController>();
            if (hudController == null)
            {
                return Coroutines.Coroutines.Empty();
            }

            return hudController.Hide();
        }
    }
}
