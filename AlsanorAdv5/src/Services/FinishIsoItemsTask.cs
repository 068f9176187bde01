namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Finish building island items: the action leads to the island.
    /// </summary>
    public class FinishIsoItemsTask : ChallengeTask
    {
        public FinishIsoItemsTask(ChallengeTaskState state) : base(state)
        {
        }

        public override ChallengeTaskTarget Target
        {
            get { return ChallengeTaskTarget.Island; }
        }
    }
}
