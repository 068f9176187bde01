/*
 * Supplies the shared after-scene dialogue command with hidden-object data: lines, clue sprite,
 * volume and breadcrumb all come from the current HiddenObjectSession's scene. Showing or hiding
 * toggles only the scene parent, and in the guided funnel the dialogue's first tracked step is
 * set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using NLog;

namespace Alsanor.Adv5.Dialogues {
  public class ShowDialogueAfterHOCommand : ShowDialogueAfterSceneCommand {
    private readonly Log Log = Log.Logger<ShowDialogueAfterHOCommand>();

    [Inject] public HiddenObjectSession HiddenObjectSession { private get; set; }
    [Inject] public HiddenObjectSceneController HiddenObjectSceneController { private get; set; }
    [Inject] public ClueImageService ClueImageService { private get; set; }
    [Inject] public TutorialStateService TutorialStateService { private get; set; }

    protected override void SetSceneVisible(bool visible) {
      Log.Info("SetSceneVisible {0}", visible);
      // Only the scene parent is toggled; the controller and its state stay alive.
      HiddenObjectSceneController.SceneRoot.SceneParent.gameObject.SetActive(visible);
    }

    /// <summary>
    /// Passes the scene's current clue count as it is, while the before-HO command asks for Clues +
    /// 1, so the lines follow the clue just found.
    /// </summary>
    protected override List<DialogueLineConfig> GetLines(DialogueType type) =>
      DialogueConfigService.GetDialogueLinesInHO(HiddenObjectSession.Scene.Config.ChapterId,
          HiddenObjectSession.Scene.Config.GetSceneNumber(), HiddenObjectSession.Scene.Clues, type)
        .ToList();

    /// <summary>
    /// The sprite is looked up by scene number and the session's current clue name.
    /// </summary>
    protected override Sprite GetClueSprite() =>
      ClueImageService.GetClue(HiddenObjectSession.Scene.Config.GetSceneNumber(),
        HiddenObjectSession.CurrentClueName);

    protected override string GetBreadcrumb() => "start dialogue [after ho]: " + HiddenObjectSession.Scene.Id;

    protected override int GetVolume() => HiddenObjectSession.Scene.Config.GetVolume();

    /// <summary>
    /// Outside the guided funnel, no starting step is set.
    /// </summary>
    protected override void SetupFunnelTracking() {
      if (TutorialStateService.IsInGuidedFunnel()) {
        // In the guided funnel, dialogue step tracking starts from the after-HO step.
        DialogueSession.SetStartingFunnelStep(FunnelConstants.DialogueAfterHoFunnelStep);
      }
    }
  }
}
