namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Gift shrubs on friends' islands: the action leads to the friends list.
    /// </summary>
    public class GiftShrubsTask : ChallengeTask
    {
        public GiftShrubsTask(ChallengeTaskState state) : base(state)
        {
        }

        public override ChallengeTaskTarget Target
        {
            get { return ChallengeTaskTarget.VisitFriends; }
        }
    }
}
