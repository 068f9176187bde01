/*
 * Opens a dialogue sequence. It activates both the dialogue UI and scene roots, shows the
 * session's current line in each, and finishes when the scene controller's completion coroutine
 * ends.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Dialogues {
  public class BeginDialogueSequenceCommand : ICommandAsync {
    [Inject] public DialogueUIController DialogueUIController { private get; set; }
    [Inject] public DialogueSceneController DialogueSceneController { private get; set; }

    [Inject] public DialogueSession DialogueSession { private get; set; }

    public IEnumerator Execute() {
      DialogueUIController.SceneRoot.gameObject.SetActive(true);
      DialogueSceneController.SceneRoot.gameObject.SetActive(true);

      var currentDialogue = DialogueSession.GetLine();
      DialogueUIController.DisplayLine(currentDialogue);
      DialogueSceneController.DisplayLine(currentDialogue);
      return DialogueSceneController.AwaitCompletion();
    }
  }
}
