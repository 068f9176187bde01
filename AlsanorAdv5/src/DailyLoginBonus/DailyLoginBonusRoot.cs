/*
 * Holds the scene references the daily login bonus controller fills in, and declares the
 * fullscreen reward root as this popup's only sub-scene.
 */
using System;
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FullscreenReward;

namespace Alsanor.Adv5.DailyLoginBonus {
  public class DailyLoginBonusRoot : PopupSceneRoot<DailyLoginBonusRoot, DailyLoginBonusController> {
    public TextMeshProUGUI TitleText;
    public TextMeshProUGUI SubTitleText;
    public SimpleButton CloseButton;
    public GameObject CountdownContainerText;
    public TextMeshProUGUI[] CountdownTexts;
    public DailyLoginBonusCardsView CardsView;

    public override Type[] GetSubScenes() {
      return new[] {typeof(FullscreenRewardRoot)};
    }
  }
}
