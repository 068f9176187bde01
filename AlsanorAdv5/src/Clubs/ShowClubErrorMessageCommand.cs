/*
 * Shows a generic popup with a fixed title, the given message and a green OK button. Callers in
 * these commands pass the name of a ClubResponseResult as the message.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class ShowClubErrorMessageCommand : ICommandAsync
    {
        private readonly string message;

        public ShowClubErrorMessageCommand(string message)
        {
            this.message = message;
        }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        public IEnumerator Execute()
        {
            // Display receives null as its first argument, along with settings that neither apply
            // nor restore blur.
            return Coroutines.Coroutines.ContinueWith(PopupLoader.ForceLoad<GenericPopupRoot, GenericPopupController>(true), controller => controller.Display(null, new GenericPopupSettings
                {
                    TitleText = "Clubs error!",
                    MessageText = message,
                    ButtonText = "OK",
                    Color = GenericPopupButtonColor.Green,
                    Blur = false,
                    RestorePreviousBlur = false
                }));
        }
    }
}
