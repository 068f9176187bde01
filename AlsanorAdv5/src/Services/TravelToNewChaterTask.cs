namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Reach new chapters (progressed once per chapter crossed when scenes unlock): the action
    /// leads to the scene browser.
    /// </summary>
    public class TravelToNewChaterTask : ChallengeTask
    {
        public TravelToNewChaterTask(ChallengeTaskState state) : base(state)
        {
        }

        public override ChallengeTaskTarget Target
        {
            get { return ChallengeTaskTarget.SceneBrowser; }
        }
    }
}
