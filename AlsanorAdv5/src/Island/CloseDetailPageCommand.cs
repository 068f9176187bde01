/*
 * Command that, when executed, asks the injected photobook controller to close its detail page.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class CloseDetailPageCommand : ICommand
    {
        [Inject]
        public PhotobookController PhotobookController { private get; set; }

        public void Execute()
        {
            PhotobookController.CloseDetailPage();
        }
    }
}
