/*
 * Inspector-set data for the cards controller: the page's card views, the separate final card, and
 * the eases, duration and per-card stagger of page turns.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;

namespace Alsanor.Adv5.DailyLoginBonus {
  public class DailyLoginBonusCardsView : MonoBehaviour {
    public List<DailyLoginBonusCardView> Cards;
    public DailyLoginBonusCardView FinalCard;
    public Ease CardTransitionEnterEase = Ease.InOutQuart;
    public Ease CardTransitionExitEase = Ease.InQuart;
    public float CardTransitionDuration = 0.8f;
    public float CardTransitionDelay = 0.1f;
  }
}
