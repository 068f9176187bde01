/*
 * Finishes the dialogue scene at once, but only when the app environment is CI; anywhere else it
 * does nothing.
 */
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Dialogues {
  internal class ForceFinishDialogueCommand : ICommand {
    [Inject] public DialogueSceneController DialogueSceneController { private get; set; }

    public void Execute() {
      if (AppEnvironment.GetCurrent() == AppEnvironment.CI) {
        DialogueSceneController.Finish();
      }
    }
  }
}
