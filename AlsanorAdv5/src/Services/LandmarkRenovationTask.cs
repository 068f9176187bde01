namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Make progress on a landmark (the aviary's hatching bars count): possible while the aviary
    /// has a bird in progress whose phase is not finished.
    /// </summary>
    public class LandmarkRenovationTask : ChallengeTask
    {
        [Inject]
        public AviaryStateService AviaryStateService { private get; set; }

        public LandmarkRenovationTask(ChallengeTaskState state) : base(state)
        {
        }

        public override ChallengeTaskTarget Target
        {
            get { return ChallengeTaskTarget.Landmark; }
        }

        public override bool IsActionAvailable()
        {
            return base.IsActionAvailable() && AviaryStateService.HasBirdInProgress() && !AviaryStateService.CurrentPhaseIsFinished();
        }
    }
}
