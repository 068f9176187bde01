/*
 * Blocker that, after the base Begin runs, asks the injected scene controller to refresh feedback
 * for its item. AdventureSceneController must be injected before Begin is called.
 */
namespace Alsanor.Adv5.Adventure
{
    public class BlockerV2Component : BlockerComponent
    {
        [Inject]
        public AdventureSceneController AdventureSceneController { private get; set; }

        public BlockerV2Component(AdventureSceneItem item, string noteText, bool hasHint, bool isTrackingCheckpoint) : base(item, noteText, hasHint, isTrackingCheckpoint)
        {
        }

        public override void Begin()
        {
            base.Begin();
            AdventureSceneController.UpdateFeedback(Item);
        }

        /// <summary>
        /// Adds nothing beyond the base completion.
        /// </summary>
        public override void Complete()
        {
            base.Complete();
        }
    }
}
