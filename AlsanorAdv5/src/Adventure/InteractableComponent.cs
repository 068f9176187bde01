namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// A step that lives on an item of the scene: the item the player taps, the note shown for it,
    /// whether hints may point at it, and its checkpoint.
    /// </summary>
    public class InteractableComponent : AdventureComponent, ITrackingCheckpoint
    {
        public InteractableComponent(AdventureSceneItem item, string noteText, bool hasHint, bool isTrackingCheckpoint)
        {
            Item = item;
            NoteText = noteText;
            HasHint = hasHint;
            TrackingCheckpoint = new TrackingCheckpoint(isTrackingCheckpoint);
        }

        public AdventureSceneItem Item { get; private set; }

        public string NoteText { get; private set; }

        public bool HasHint { get; private set; }

        public TrackingCheckpoint TrackingCheckpoint { get; private set; }

        /// <summary>
        /// The item leaves the picture; a hidden item takes no taps.
        /// </summary>
        public virtual void Hide()
        {
            Item.Hide();
        }

        public virtual void Display()
        {
            Item.Display();
        }

        public override void Complete()
        {
            TrackingCheckpoint.Trigger();
            base.Complete();
        }
    }
}
