using Alsanor.Adv5.Core;
using DG.Tweening;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// A HUD counter of a whole amount read from a state service: the text counts from the amount
    /// it shows to the current one. Refresh, called by the HUD every second, starts that count
    /// when the state has changed, unless updates are held back.
    /// </summary>
    public abstract class AmountHudViewController : HudViewController
    {
        /// <summary>
        /// The amount on the text now, also while it counts.
        /// </summary>
        private int shownAmount;

        /// <summary>
        /// The amount the text counts to.
        /// </summary>
        private int targetAmount;

        private Tweener tweener;

        /// <summary>
        /// The amount the state holds now.
        /// </summary>
        protected abstract int GetAmount();

        public override void Init()
        {
            shownAmount = GetAmount();
            targetAmount = shownAmount;
        }

        /// <summary>
        /// A new view shows the current amount; while updates are held back it keeps showing the
        /// amount from before, so doobers still count it up.
        /// </summary>
        public override void OnRegistered(ResourceHudView hudView, HudGroupType groupType)
        {
            base.OnRegistered(hudView, groupType);
            tweener.SafeKill(false);
            if (!isUpdatePrevented)
            {
                Init();
            }

            ShowAmount(shownAmount);
        }

        public virtual void Refresh()
        {
            if (!isUpdatePrevented && GetAmount() != targetAmount)
            {
                UpdateResource(true);
            }
        }

        public override void Dispose()
        {
            tweener.SafeKill(false);
            base.Dispose();
        }

        protected override void TweenResource(float duration)
        {
            CountTo(GetAmount(), duration);
        }

        protected override void TweenResource(int addValue, float duration)
        {
            CountTo(targetAmount + addValue, duration);
        }

        /// <summary>
        /// Writes the amount to the view; subclasses add what goes with it (a fill, a level).
        /// </summary>
        protected virtual void ShowAmount(int amount)
        {
            if (controlledView != null && controlledView.AmountText != null)
            {
                controlledView.AmountText.text = amount.ToString();
            }
        }

        private void CountTo(int amount, float duration)
        {
            // A count still running stops where it is, and the new one starts from there.
            tweener.SafeKill(false);
            targetAmount = amount;
            if (duration <= 0f || shownAmount == amount)
            {
                shownAmount = amount;
                ShowAmount(amount);
                return;
            }

            tweener = DOTween.To(() => shownAmount, value =>
            {
                shownAmount = value;
                ShowAmount(value);
            }, amount, duration);
        }
    }
}
