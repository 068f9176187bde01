namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// A task whose goods also drop from star and mastery boxes: the action opens the boxes while
    /// the player has any.
    /// </summary>
    public class GetFromStarboxTask : ChallengeTask
    {
        [Inject]
        public StarBoxStateService StarBoxStateService { private get; set; }

        public GetFromStarboxTask(ChallengeTaskState state) : base(state)
        {
        }

        public override ChallengeTaskTarget Target
        {
            get { return ChallengeTaskTarget.StarBox; }
        }

        public override bool IsActionAvailable()
        {
            return base.IsActionAvailable() &&
                   StarBoxStateService.GetAmount(BoxType.StarBox) + StarBoxStateService.GetAmount(BoxType.MasteryBox) > 0;
        }
    }
}
