/*
 * Shared base for nodes tied to an AdventureSceneItem, carrying hint, checkpoint and note-text
 * settings. It is valid only once a scene item is assigned, and its label shows the item name with
 * coloured markers for each setting.
 */
namespace Alsanor.Adv5.Adventure
{
    using ParadoxNotion.Design;

    [DoNotList]
    [Category("Adventure5")]
    public class InteractableNode : AdventureNode
    {
        public AdventureSceneItem AdventureSceneItem;
        public bool HasHint;
        public bool IsTrackingCheckpoint;
        public string NoteText = string.Empty;

        public override bool allowAsPrime { get { return false; } }
        protected override void Validate()
        {
            IsValid = AdventureSceneItem != null;
        }

        protected override string GetValidLabelText()
        {
            // Lines are joined with \r\n. Example: NoteText "x" with HasHint set gives the note
            // marker, the item name and the hint marker. NoteText must not be null, and
            // AdventureSceneItem must be set.
            var labelString =  string.Empty;
            if(NoteText.Length > 0)
                labelString += "<color=#A7C378>Displayed as note</color>\r\n";
            labelString += AdventureSceneItem.name;
            if(HasHint)
                labelString += "\r\n<color=#A7C378>hint</color>";
            if (IsTrackingCheckpoint)
                labelString += "\r\n<color=#9478c3>checkpoint</color>";
            return labelString;
        }
    }
}
