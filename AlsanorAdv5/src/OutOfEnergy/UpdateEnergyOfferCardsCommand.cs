/*
 * Command whose execution rebuilds the out-of-energy offer cards through the injected controller.
 */
using NLog;

namespace Alsanor.Adv5.OutOfEnergy
{
    public class UpdateEnergyOfferCardsCommand : Adv5.Core.ICommand
    {
        /// <summary>
        /// Filled by injection; Execute assumes it is assigned.
        /// </summary>
        [Inject] public OutOfEnergyController OutOfEnergyController { private get; set; }

        public void Execute()
        {
            OutOfEnergyController.InitCards();
        }
    }
}
