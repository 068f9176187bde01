using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// The controller of the dialogue's root in a scene. The dialogue session is shared by every
    /// scene, so the backgrounds a scene set for its dialogues end with the scene.
    /// </summary>
    public class DialogueController : SceneController<DialogueController, DialogueRoot>
    {
        [Inject]
        public DialogueSession DialogueSession { private get; set; }

        public override void Dispose()
        {
            DialogueSession.SetCustomBackgrounds(null);
            base.Dispose();
        }
    }
}
