/*
 * Multiple-choice node that fires its tracking checkpoint, enabled or not as the node configures,
 * just before the base completion runs.
 */
namespace Alsanor.Adv5.Adventure 
{
    public class SimpleMultipleChoiceComponent : MultipleChoiceComponent, ITrackingCheckpoint
    {
        public SimpleMultipleChoiceComponent(SimpleMultipleChoiceNode node) 
            : base(node) 
        {
            TrackingCheckpoint = new TrackingCheckpoint(node.IsTrackingCheckpoint);
        }

        public TrackingCheckpoint TrackingCheckpoint { get; private set; }

        public override void Complete()
        {
            TrackingCheckpoint.Trigger();

            base.Complete();
        }
    }
}
