/*
 * Drives the card rows of the daily login bonus popup, mapping day indices to card controllers and
 * animating them after each claim. Init must run first: it builds one controller per view card,
 * keyed by the current page's first day index plus the card's position. On pages other than the
 * final one it also builds a separate final-day card. UpdateAfterClaim either refreshes two cards
 * on the same page or turns the page, where the main cards slide out and back with staggered
 * delays and are renumbered to the new page's days.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.DailyLoginBonus {
  public class DailyLoginBonusCardsController : IDisposable
  {
    /// <summary>
    /// Main cards keyed by day index; the keys are rewritten on a page turn, and the final page
    /// turn also adds the final card.
    /// </summary>
    private readonly Dictionary<int, DailyLoginBonusCardController> cards =
      new Dictionary<int, DailyLoginBonusCardController>();

    private readonly DailyLoginBonusCardsView view;
    private Future<object> transitionFuture;
    private Services.DailyLoginBonusState dailyLoginBonusState;
    /// <summary>
    /// Stays null when Init runs on the final page.
    /// </summary>
    private DailyLoginBonusCardController finalCard;

    [Inject] public Core.InjectionService InjectionService { private get; set; }

    public DailyLoginBonusCardsController(DailyLoginBonusCardsView view) {
      this.view = view;
    }

    public void Init(Services.DailyLoginBonusState state) {
      dailyLoginBonusState = state;
      InitMainCards();
      InitFinalCard();
    }

    public void Dispose() {
      transitionFuture.SafeDispose();
      cards.Clear();
    }

    public void UpdateAfterClaim() {
      // DayIndex is read after the claim, so the claimed card is at DayIndex - 1, and every branch
      // refreshes it first. If DayIndex still falls on this page, only two cards change; otherwise
      // the page turns.
      var dayClaimedIndex = dailyLoginBonusState.DayIndex;
      var nextPageAction = cards.ContainsKey(dayClaimedIndex) ?
          ClaimTransitionToSamePage(dayClaimedIndex) :
        dailyLoginBonusState.IsFinalPage() ?
          ClaimTransitionToFinalPage(dayClaimedIndex) :
          ClaimTransitionToNextPage(dayClaimedIndex);
      // Kept so Dispose can SafeDispose a transition that is still running.
      transitionFuture = nextPageAction.StartAndCatch();
    }

    public void DisableAllCardsGlow() {
      foreach (var keyValuePair in cards) {
        keyValuePair.Value.DisableGlow();
      }
    }

    private void InitMainCards() {
      var firstDayIndex = dailyLoginBonusState.GetFirstDayIndexForCurrentPage();
      view.Cards.ForEachWithIndex((card, i) => {
        // For example, a page starting at day index 7 with three view cards gets keys 7, 8 and 9.
        var dayIndex = i + firstDayIndex;
        cards.Add(dayIndex, CreateCardController(card, dailyLoginBonusState, dayIndex));
      });
    }

    private void InitFinalCard() {
      if (!dailyLoginBonusState.IsFinalPage()) {
        finalCard = CreateCardController(
          view.FinalCard,
          dailyLoginBonusState,
          dailyLoginBonusState.GetFinalDayIndex());
        finalCard.UpdateCardStack();
      } else {
        view.FinalCard.gameObject.SetActive(false);
      }
    }

    private DailyLoginBonusCardController
      CreateCardController(
        DailyLoginBonusCardView card,
        Services.DailyLoginBonusState state,
        int dayIndex) {
      var controller = InjectionService.Inject(new DailyLoginBonusCardController(card));
      controller.Init(state, dayIndex);
      return controller;
    }

    private IEnumerator ClaimTransitionToSamePage(int dayIndex) {
      // The next step is passed as a lambda, so its coroutine is only built once the claimed
      // card's update has finished.
      return cards[(dayIndex - 1)]
        .UpdateView()
        .ContinueWith(() => cards[dayIndex].UpdateView());
    }

    private IEnumerator ClaimTransitionToNextPage(int dayIndex) {
      return cards[(dayIndex - 1)]
        .UpdateView()
        .ContinueWith(() => TransitionToNextPage());
    }
    
    private IEnumerator ClaimTransitionToFinalPage(int dayIndex) {
      return cards[(dayIndex - 1)]
        .UpdateView()
        .ContinueWith(() => TransitionToNextPage(true));
    }

    private IEnumerator TransitionToNextPage(bool isFinalPage = false) {
      var transitions = TransitionMainCardsAndSwapDayIndices(isFinalPage);
      if (isFinalPage) {
        SwapFinalCardAndHideFirstCard(transitions);
      }

      return Coroutines.Coroutines.StartAllAndAwait(transitions, t => t);
    }

    private void SwapFinalCardAndHideFirstCard(List<IEnumerator> transitions) {
      cards.AddOrReplace(dailyLoginBonusState.GetFinalDayIndex(), finalCard);
      transitions.Add(HideFirstCard());
    }

    private List<IEnumerator> TransitionMainCardsAndSwapDayIndices(bool isFinalTransition) {
      var cardsToTransition = GetCardsToTransitionByDayIndex();
      var transitions = GetTransitionsForCards(cardsToTransition);

      // On the final page turn the first card is left out of the renumbering and keeps its old
      // key. HideFirstCard later picks the card with the smallest key.
      var cardsToSwap = isFinalTransition
          ? cardsToTransition.Skip(1)
          : cardsToTransition;
      SwapDayIndicesForCards(cardsToSwap);

      return transitions;
    }

    private List<IEnumerator> GetTransitionsForCards(
      List<int> cardsToTransition) {
      var transitions = new List<IEnumerator>();
      
      cardsToTransition.ForEachWithIndex((dayIndex, cardIndex) => {
        var card = cards[dayIndex];
        transitions.Add(TransitionCard(card, cardIndex, finalCard.GetAnchorPos()));
      });

      if (finalCard != null) {
        transitions.Add(finalCard.UpdateCardStack());
      }

      return transitions;
    }

    private void SwapDayIndicesForCards(IEnumerable<int> cardsToTransition) {
      cardsToTransition.ForEachWithIndex((dayIndex, cardIndex) => {
        var newCardIndex = cardIndex + dailyLoginBonusState.GetFirstDayIndexForCurrentPage();
        SwapDayIndexForCard(dayIndex, newCardIndex);
      });
    }

    private List<int> GetCardsToTransitionByDayIndex() {
      return cards.Select(kv => kv.Key)
        .OrderBy(dayId => dayId)
        .ToList();
    }

    private void SwapDayIndexForCard(int cardIndex, int newCardIndex) {
      // Stores the controller under the new key before removing the old one, so the reference is
      // kept, then gives the card its new day index.
      cards[newCardIndex] = cards[cardIndex];
      cards.Remove(cardIndex);
      cards[newCardIndex].SetDayIndex(newCardIndex);
    }

    private IEnumerator TransitionCard(
      DailyLoginBonusCardController card,
      int cardIndex,
      Vector2 finalCardPos) {
      // Exit delays grow with position while enter delays shrink, so each card's two delays add up
      // to CardTransitionDelay times the card count. With 0.1 and five cards, card 0 waits 0 then
      // 0.5, and card 4 waits 0.4 then 0.1.
      var exitDelay = cardIndex * view.CardTransitionDelay;
      var enterDelay = (view.CardTransitionDelay * cards.Count) -
                       (cardIndex * view.CardTransitionDelay);

      return card.TransitionToNextPage(
        finalCardPos,
        exitDelay,
        enterDelay,
        view.CardTransitionExitEase,
        view.CardTransitionEnterEase,
        view.CardTransitionDuration);
    }

    private IEnumerator HideFirstCard() {
      var firstDayIndex = GetCardsToTransitionByDayIndex()[0];
      var firstCard = cards[firstDayIndex];
      // cards.Count is read after the final card has been put into the dictionary. With a delay of
      // 0.1, six entries and a duration of 0.8, the card hides after 1.4.
      var cardsHidingDelay = (view.CardTransitionDelay * cards.Count) + view.CardTransitionDuration;

      return firstCard.HideCardAfterDelay(cardsHidingDelay);
    }
  }
}
