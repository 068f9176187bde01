namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Spend coins on items of the current seasonal set (progressed by the coins spent): the
    /// action leads to the seasonal set.
    /// </summary>
    public class SpendCoinsOnSeasonalTask : ChallengeTask
    {
        public SpendCoinsOnSeasonalTask(ChallengeTaskState state) : base(state)
        {
        }

        public override ChallengeTaskTarget Target
        {
            get { return ChallengeTaskTarget.SeasonalSet; }
        }
    }
}
