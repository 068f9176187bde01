/*
 * Shows the dialogue that comes before an HO scene. It fills the base command's hooks with that
 * scene's clue sprite, volume, lines, breadcrumb and funnel tracking. Nothing runs when the scene
 * will not find a clue.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Dialogues {
  public class ShowDialogueBeforeHOCommand : ShowDialogueBeforeSceneCommand {
    [Inject] public HiddenObjectSession HiddenObjectSession { private get; set; }

    [Inject] public HiddenObjectUIController HiddenObjectUIController { private get; set; }

    [Inject] public HiddenObjectSceneController HiddenObjectSceneController { private get; set; }

    [Inject] public ClueImageService ClueImageService { private get; set; }

    [Inject] public ITrackingService TrackingService { private get; set; }

    [Inject] public TutorialStateService TutorialStateService { private get; set; }

    public override IEnumerator Execute() {
      if (HiddenObjectSession.Scene.WillFindClue()) {
        return base.Execute();
      } else {
        return Coroutines.Coroutines.Empty();
      }
    }

    protected override IEnumerator SetSceneVisible(bool visible) {
      if (!visible) {
        HiddenObjectUIController.HideUI(false);
      } else {
        HiddenObjectUIController.DisplayUI(false);
      }

      // When hiding, the scene stays active while it is blurred and through two end-of-frame
      // waits, and only the final SetActive turns it off. When showing, it is activated before
      // unblurring and the final call leaves it active.
      if (!visible) {
        scene.SetActive(true);
        yield return HiddenObjectSceneController.Blur();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
      } else {
        scene.SetActive(visible);
        yield return HiddenObjectSceneController.Unblur();
      }

      scene.SetActive(visible);
      yield return null;
    }

    protected override Sprite GetClueSprite() =>
      ClueImageService.GetClue(HiddenObjectSession.Scene.Config.GetSceneNumber(),
        HiddenObjectSession.CurrentClueName);

    protected override List<DialogueLineConfig> GetLines() =>
      DialogueConfigService.GetDialogueLinesInHO(HiddenObjectSession.Scene.Config.ChapterId,
        HiddenObjectSession.Scene.Config.GetSceneNumber(),
        HiddenObjectSession.Scene.Clues + 1,
        DialogueType.Before)
      .ToList();

    protected override void LoadingComplete() {
      // Funnel tracking, both the end-of-loading step and the dialogue starting step, happens only
      // while the player is in the guided tutorial funnel.
      if (TutorialStateService.IsInGuidedFunnel()) {
        TrackingService.TrackFunnel(FunnelTrackingStep.EndLoadingScreen_2);
      }
    }

    protected override void SetupFunnelTracking() {
      if (TutorialStateService.IsInGuidedFunnel()) {
        DialogueSession.SetStartingFunnelStep(FunnelConstants.DialogueBeforeHoFunnelStep);
      }
    }

    protected override string GetBreadcrumb() => "start dialogue [before ho]: " + HiddenObjectSession.Scene.Id;

    protected override int GetVolume() => HiddenObjectSession.Scene.Config.GetVolume();
  }
}
