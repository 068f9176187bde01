using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// Gives the coming dialogues their own backgrounds (the dialogue stage shows the first) in
    /// place of the blurred scene; the scene's dialogue root drops them when the scene ends.
    /// </summary>
    public class SetDialogueCustomBackgroundsCommand : ICommand
    {
        private readonly Sprite[] backgrounds;

        [Inject]
        public DialogueSession DialogueSession { private get; set; }

        public SetDialogueCustomBackgroundsCommand(Sprite[] backgrounds)
        {
            this.backgrounds = backgrounds;
        }

        public void Execute()
        {
            DialogueSession.SetCustomBackgrounds(backgrounds);
        }
    }
}
