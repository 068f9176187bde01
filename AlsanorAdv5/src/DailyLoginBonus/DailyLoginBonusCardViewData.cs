/*
 * Pairs the shared state with one card's day index, and each wrapper forwards that index to the
 * state. The card controller and its content controller share one instance, so SetDayIndex changes
 * both.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.DailyLoginBonus
{
    public class DailyLoginBonusCardViewData
    {
        public DailyLoginBonusState state;
        public int dayIndex;

        public RewardConfig GetReward()
        {
            return state.GetRewardConfig(dayIndex).Value;
        }

        public bool HasClaimed()
        {
            return state.HasClaimed(dayIndex);
        }

        public bool IsFinalDay()
        {
            return state.IsFinalDay(dayIndex);
        }

        public bool IsSpecialDay()
        {
            return state.IsSpecialDay(dayIndex);
        }

        public bool IsCurrentDay()
        {
            return state.DayIndex == dayIndex;
        }
    }
}
