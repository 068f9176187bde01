namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// A line that a character (or the note) says: its localisation key, the scene item it comes
    /// from, and the line that follows it once it is done.
    /// </summary>
    public class LineComponent : AdventureComponent, ITrackingCheckpoint
    {
        public LineComponent next;

        public LineComponent(string localizationKey, AdventureSceneItem item = null, bool isTrackingCheckpoint = false)
        {
            LocalizationKey = localizationKey;
            Item = item;
            TrackingCheckpoint = new TrackingCheckpoint(isTrackingCheckpoint);
        }

        public string LocalizationKey { get; private set; }

        public AdventureSceneItem Item { get; private set; }

        public TrackingCheckpoint TrackingCheckpoint { get; private set; }

        public override void Complete()
        {
            TrackingCheckpoint.Trigger();
            base.Complete();
        }
    }
}
