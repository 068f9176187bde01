/*
 * Runs the daily login bonus popup. Init tracks an open event and switches the HUD. It then chains
 * base setup, canvas preparation, texts, cards, display from the origin rect and listener
 * registration, in that order. A claim is bracketed by BeforeRewardClaim, which blocks closing and
 * turns off card glow, and AfterRewardClaim, which allows closing again, refreshes the texts and
 * starts the card animation. Close restores the previous HUD group, then disposes and hides the
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FullscreenReward;
using Alsanor.Adv5.Hud;
using Alsanor.Coroutines;

using NLog;

namespace Alsanor.Adv5.DailyLoginBonus {
  public class DailyLoginBonusController :
    PopupSceneController<DailyLoginBonusController, DailyLoginBonusRoot>, IPopupStackListener {
    private DailyLoginBonusCardsController cardsController;

    [Inject] public DailyLoginBonusStateService DailyLoginBonusStateService { private get; set; }

    [Inject] public HudController HudController { private get; set; }

    [Inject] public BlurController BlurController { private get; set; }

    public IEnumerator Init(RectTransform origin) {
      TrackAction("open");
      HudController.Display(HudGroupType.DailyLoginBonus);
      return base.Init()
        .ContinueWith(PrepareCanvas)
        .ContinueWith(InitText)
        .ContinueWith(InitCards)
        .ContinueWith(() => Display(origin))
        .ContinueWith(AddListeners);
    }

    public override void Dispose() {
      PopupLoader.UnregisterStackListener(this);
      cardsController.SafeDispose();
      base.Dispose();
    }

    public void Close() {
      HudController.DisplayPrevious();
      Dispose();
      Hide();
    }

    public void BeforeRewardClaim() {
      SetCanClosePopup(false);
      cardsController.DisableAllCardsGlow();
    }

    public void AfterRewardClaim() {
      SetCanClosePopup(true);
      InitText();
      cardsController.UpdateAfterClaim();
    }

    protected override void AddListeners() {
      PopupLoader.RegisterStackListener(this);
      AddListeners(SceneRoot.CloseButton);
    }

    protected override void OnCloseAction() {
      Close();
    }

    protected override IEnumerator Display(RectTransform origin) {
      SceneRoot.Canvas.enabled = true;
      return base.Display(origin);
    }

    private void InitText() {
      // The countdown is shown only while the reward cannot be claimed at the scheduler's current
      // UTC time.
      bool canClaim = DailyLoginBonusStateService.State.CanClaim(Scheduler.UtcNow);
      string deliveryText = LocalisationService.GetText("popup.dlb.delivery");
      SceneRoot.CountdownContainerText.SetActive(!canClaim);
      SceneRoot.CountdownTexts.ForEach(t => t.text = deliveryText);

      // The final-day title and description are used only when it is the final day and the reward
      // can still be claimed; otherwise the normal keys apply.
      var showFinalDayText = DailyLoginBonusStateService.State.IsFinalDay() && canClaim;
      string dailyLoginBonusId = showFinalDayText
        ? "popup.dlb.login_bonus.final.title"
        : "popup.dlb.login_bonus.title";
      string dailyRewardId = showFinalDayText ? "popup.dlb.login_bonus.final.desc" : "popup.dlb.login_bonus.desc";
      SceneRoot.TitleText.text = LocalisationService.GetText(dailyLoginBonusId);
      SceneRoot.SubTitleText.text = LocalisationService.GetText(dailyRewardId);
    }

    private void InitCards() {
      cardsController = InjectionService.Inject(new DailyLoginBonusCardsController(SceneRoot.CardsView));
      cardsController.Init(DailyLoginBonusStateService.State);
    }

    /// <summary>
    /// Activates the root but keeps its canvas disabled, so texts and cards are set up without
    /// being drawn. Display enables the canvas just before the base display runs.
    /// </summary>
    private void PrepareCanvas() {
      SceneRoot.gameObject.SetActive(true);
      SceneRoot.Canvas.enabled = false;
    }

    public void OnStackChanged(System.Type topEntryType) {
      // Blurs the isometry camera only when this popup is on top of the popup stack.
      if (topEntryType == GetType()) {
        BlurController.Blur(BlurCamera.Isometry, topEntryType);
      }
    }

    private void TrackAction(string action) {
      int dayIndex = DailyLoginBonusStateService.State.DayIndex;
      RewardConfig reward = DailyLoginBonusStateService.State.DailyRewards[dayIndex];
      // subtype1 is the one-based day number, so DayIndex 0 is sent as 1. The reward fields come
      // from that day's entry in DailyRewards.
      var trackingData = new Dictionary<string, object> {
        {
          "user_action", action
        }, {
          "subtype1", dayIndex + 1
        }, {
          "item_id", reward.Id
        }, {
          "item_type", reward.Type
        }, {
          "quantity", reward.Amount
        }
      };

      TrackingService.Track("dlb", trackingData);
    }

    public void TrackClaimOrCompletion() {
      TrackAction("claim");
      // On the final day a claim sends two events: claim, then completed.
      if (DailyLoginBonusStateService.State.IsFinalDay()) {
        TrackAction("completed");
      }
    }
  }
}
