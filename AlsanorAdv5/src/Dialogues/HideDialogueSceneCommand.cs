/*
 * Hides the dialogue UI, deactivates the scene root and cleans up the last dialogue synchronously,
 * then returns an empty coroutine so the async command ends at once.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Dialogues {
  public class HideDialogueSceneCommand : ICommandAsync {
    [Inject] public DialogueUIController DialogueUIController { private get; set; }
    [Inject] public DialogueSceneController DialogueSceneController { private get; set; }

    public IEnumerator Execute() {
      DialogueUIController.Hide();
      DialogueSceneController.SceneRoot.gameObject.SetActive(false);
      DialogueSceneController.CleanUpLastDialogue();
      return Coroutines.Coroutines.Empty();
    }
  }
}
