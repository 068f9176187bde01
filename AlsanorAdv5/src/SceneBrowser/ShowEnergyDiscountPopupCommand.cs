/*
 * A command that shows the energy discount popup through the injected controller, which must be
 * set before Execute runs.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SceneBrowser
{
    public class ShowEnergyDiscountPopupCommand : ICommand
    {
        [Inject]
        public EnergyDiscountPopupController EnergyDiscountPopupController
        {
            private get;
            set;
        }

        public void Execute()
        {
            EnergyDiscountPopupController.Show();
        }
    }
}
