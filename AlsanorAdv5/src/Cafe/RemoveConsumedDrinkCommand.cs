/*
 * Removes a consumed drink's view from the bar. It keeps the view controller given at construction
 * and hands it to the injected BarController on Execute, so injection must happen before Execute
 * is called.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cafe
{
    public class RemoveConsumedDrinkCommand : ICommand
    {
        private readonly DrinkViewController drinkViewController;

        [Inject]
        public BarController BarController { private get; set; }

        public RemoveConsumedDrinkCommand(DrinkViewController drinkViewController)
        {
            this.drinkViewController = drinkViewController;
        }

        public void Execute()
        {
            BarController.RemoveDrink(drinkViewController);
        }
    }
}
