/*
 * Drives one bonus bar segment by firing animator triggers and setting its fill image. The gain
 * methods fill the segment and tween it linearly back to empty over a duration given in
 * milliseconds. LoseBonus leaves it empty and LoseFocus leaves it full, both with no tween. Every
 * state change first kills the running drain tween, so at most one drain runs, and Dispose kills
 * it as well.
 */
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.TimeAttack
{
    public class BonusBarSegmentViewController : System.IDisposable
    {
        BonusBarSegmentView view;
        /// <summary>
        /// Holds the latest drain tween from GainBonus or GainFocus; each state change kills it
        /// before setting the fill.
        /// </summary>
        Tweener drainBonusTween;

        readonly int GainBonusTrigger = Animator.StringToHash("gain_bonus");
        readonly int LoseBonusTrigger = Animator.StringToHash("lose_bonus");
        readonly int GainFocusTrigger = Animator.StringToHash("gain_focus");
        readonly int LoseFocusTrigger = Animator.StringToHash("lose_focus");

        public void Init(BonusBarSegmentView view)
        {
            this.view = view;
            view.Fill.fillAmount = 0f;
        }

        public void Dispose()
        {
            drainBonusTween.SafeKill(true);
        }

        public void GainBonus(float drainDuration)
        {
            // Killing first stops an older drain from fighting the new one over fillAmount.
            drainBonusTween.SafeKill(false);
            this.view.Animator.SetTrigger(GainBonusTrigger);
            this.view.Fill.fillAmount = 1f;
            // drainDuration is in milliseconds, so 2500 gives a 2.5 second drain from 1 down to 0.
            this.drainBonusTween = view.Fill.DOFillAmount(0f, drainDuration / 1000f).SetEase(Ease.Linear);
        }

        public void LoseBonus()
        {
            drainBonusTween.SafeKill(false);
            view.Animator.SetTrigger(LoseBonusTrigger);
            view.Fill.fillAmount = 0f;
        }

        public void LoseFocus()
        {
            drainBonusTween.SafeKill(false);
            view.Animator.SetTrigger(LoseFocusTrigger);
            // The segment shows full with no drain; GainFocus later restarts the drain from full.
            view.Fill.fillAmount = 1f;
        }

        public void GainFocus(float drainDuration)
        {
            drainBonusTween.SafeKill(false);
            this.view.Animator.SetTrigger(GainFocusTrigger);
            this.view.Fill.fillAmount = 1f;
            this.drainBonusTween = view.Fill.DOFillAmount(0f, drainDuration / 1000f).SetEase(Ease.Linear);
        }
    }
}
