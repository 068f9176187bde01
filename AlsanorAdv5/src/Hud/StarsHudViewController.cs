using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// The HUD counter of the stars earned in all scenes.
    /// </summary>
    public class StarsHudViewController : AmountHudViewController
    {
        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        protected override int GetAmount()
        {
            return SceneStateService.TotalStars;
        }
    }
}
