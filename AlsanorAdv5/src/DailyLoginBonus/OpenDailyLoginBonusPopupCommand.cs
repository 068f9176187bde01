/*
 * Loads the daily login bonus popup, initializes its controller with null, and runs the load as a
 * coroutine through StartAndCatch.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.DailyLoginBonus
{
    public class OpenDailyLoginBonusPopupCommand : ICommand
    {
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        public void Execute()
        {
            PopupLoader.Load<DailyLoginBonusRoot, DailyLoginBonusController>(
                    true,
                    controller => controller.Init(null))
                .StartAndCatch();
        }
    }
}
