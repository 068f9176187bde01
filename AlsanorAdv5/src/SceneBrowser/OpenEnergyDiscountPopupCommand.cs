/*
 * Loads the energy discount popup, runs its controller's InitAndAwait and starts the returned
 * routine through StartAndCatch.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SceneBrowser
{
    public class OpenEnergyDiscountPopupCommand : ICommand
    {
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        public void Execute()
        {
            PopupLoader
                .Load<EnergyDiscountPopupRoot, EnergyDiscountPopupController>(true, controller => controller.InitAndAwait())
                .StartAndCatch();
        }
    }
}
