using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// The HUD counter of the mastery boxes the player holds.
    /// </summary>
    public class MasteryboxHudViewController : AmountHudViewController
    {
        [Inject]
        public StarBoxStateService StarBoxStateService { private get; set; }

        protected override int GetAmount()
        {
            return StarBoxStateService.GetAmount(BoxType.MasteryBox);
        }
    }
}
