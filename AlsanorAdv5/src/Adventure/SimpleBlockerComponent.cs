/*
 * Blocker whose collider stays disabled from construction until Begin. Begin enables the collider,
 * refreshes feedback for its item through the injected controller, then runs the base begin logic.
 */
namespace Alsanor.Adv5.Adventure
{
    public class SimpleBlockerComponent : BlockerComponent
    {
        public SimpleBlockerComponent(AdventureSceneItem item, string noteText, bool hasHint, bool isTrackingCheckpoint)
            : base(item, noteText, hasHint, isTrackingCheckpoint)
        {
            item.Collider.enabled = false;
        }

        /// <summary>
        /// Begin dereferences this, so it must be injected before Begin runs.
        /// </summary>
        [Inject]
        public AdventureSceneController AdventureSceneController { private get; set; }

        public override void Begin()
        {
            Item.Collider.enabled = true;
            AdventureSceneController.UpdateFeedback(Item);
            base.Begin();
        }
    }
}
