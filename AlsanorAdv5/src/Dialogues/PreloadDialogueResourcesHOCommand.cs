/*
 * Preloads dialogue resources for an HO scene in additive load mode. The bundle, asset, dialogue
 * set id and volume all come from the given scene state's config. The lines are all HO dialogue
 * lines for that config and its clue count.
 */
using UnityEngine.SceneManagement;

using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Dialogues {
  public class PreloadDialogueResourcesHOCommand : PreloadDialogueResourcesCommand {
    private readonly SceneState scene;

    public PreloadDialogueResourcesHOCommand(SceneState scene)
      : base(LoadSceneMode.Additive) {
      this.scene = scene;
    }

    protected override DialogueLineConfig[] GetLines() =>
      DialogueConfigService.GetAllDialogueLinesInHO(scene.Config, scene.Clues);

    protected override string GetBundleName() => scene.Config.GetDialogueAssetBundleName();

    protected override string GetAssetName() => scene.Config.GetDialogueGeneralAssetName();

    protected override string GetDialogueSetId() => scene.Config.ChapterId;

    protected override int GetVolume() => scene.Config.GetVolume();
  }
}
