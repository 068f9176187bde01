/*
 * Command that shows or hides the photobook detail page's index-page and close buttons together,
 * using the flag fixed at construction.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class SetUnblurredUiElementsVisibilityCommand : ICommand
    {
        private readonly bool isVisible;

        [Inject]
        public PhotobookController PhotobookController { private get; set; }

        public SetUnblurredUiElementsVisibilityCommand(bool isVisible)
        {
            this.isVisible = isVisible;
        }

        public void Execute()
        {
            PhotobookController.SceneRoot.DetailPage.IndexPageButton.gameObject.SetActive(isVisible);
            PhotobookController.SceneRoot.DetailPage.CloseButton.gameObject.SetActive(isVisible);
        }
    }
}
