using System.Collections;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// Shows a HUD group from places that may run while no HUD is loaded; then it does nothing.
    /// </summary>
    public class DisplayHudCommand : ICommandAsync
    {
        private readonly HudGroupType groupType;

        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        public DisplayHudCommand(HudGroupType groupType)
        {
            this.groupType = groupType;
        }

        public IEnumerator Execute()
        {
            var hudController = SceneLoader.GetLoadedController<HudController>();
            if (hudController == null)
            {
                return Coroutines.Coroutines.Empty();
            }

            return hudController.Display(groupType);
        }
    }
}
