using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.LifeCycleSales
{
    /// <summary>
    /// Opens the popup of the active holiday sale, from its island button or from the sale
    /// reminder at start (openedFromButton false, which the tracking tells apart).
    /// </summary>
    public class OpenHolidaySalePopupCommand : ICommand
    {
        private readonly bool openedFromButton;

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        public OpenHolidaySalePopupCommand(bool openedFromButton)
        {
            this.openedFromButton = openedFromButton;
        }

        public void Execute()
        {
            PopupLoader.Load<HolidaySalePopupRoot, HolidaySalePopupController>(true,
                    controller => controller.InitAndAwaitClose(null, openedFromButton))
                .StartAndCatch();
        }
    }
}
