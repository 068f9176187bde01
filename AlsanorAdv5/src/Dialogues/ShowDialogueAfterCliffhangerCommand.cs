/*
 * Supplies the after-scene dialogue command with the adventure dialogue lines of the requested
 * type for one scene config and that config's volume. It also turns on background blur.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Dialogues {
  public class ShowDialogueAfterCliffhangerCommand : ShowDialogueAfterSceneCommand {
    private readonly SceneConfig config;

    public ShowDialogueAfterCliffhangerCommand(SceneConfig config) {
      this.config = config;

      blurDialogueBackground = true;
    }

    protected override List<DialogueLineConfig> GetLines(DialogueType type) =>
      DialogueConfigService.GetDialogueLinesInAdventure(config, type).ToList();

    protected override int GetVolume() => config.GetVolume();
  }
}
