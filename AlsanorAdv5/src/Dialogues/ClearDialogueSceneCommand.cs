/*
 * Resets the volume dialogue resource loader; that single call is the command's whole work.
 */
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Dialogues {
  public class ClearDialogueSceneCommand : ICommand {
    [Inject] public VolumeDialogueResourceLoader DialogueResourceLoader { private get; set; }

    public void Execute() {
      DialogueResourceLoader.Reset();
    }
  }
}
