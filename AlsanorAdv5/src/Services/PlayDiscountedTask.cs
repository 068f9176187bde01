namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Play scenes while their energy cost is discounted: the action leads to the scene browser.
    /// </summary>
    public class PlayDiscountedTask : ChallengeTask
    {
        public PlayDiscountedTask(ChallengeTaskState state) : base(state)
        {
        }

        public override ChallengeTaskTarget Target
        {
            get { return ChallengeTaskTarget.SceneBrowser; }
        }
    }
}
