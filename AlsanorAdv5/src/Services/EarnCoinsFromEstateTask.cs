namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Collect the coins the estate generates (progressed by the amount collected): the action
    /// leads to the island.
    /// </summary>
    public class EarnCoinsFromEstateTask : ChallengeTask
    {
        public EarnCoinsFromEstateTask(ChallengeTaskState state) : base(state)
        {
        }

        public override ChallengeTaskTarget Target
        {
            get { return ChallengeTaskTarget.Island; }
        }
    }
}
