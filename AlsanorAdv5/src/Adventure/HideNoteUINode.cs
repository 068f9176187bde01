/*
 * Terminal node that takes one incoming connection and allows no outgoing ones. Because
 * maxOutConnections is 0, the base connection check marks it valid without looking at any target.
 */
namespace Alsanor.Adv5.Adventure
{
    using ParadoxNotion.Design;

    [Name("HideNoteUI")]
    [Description("Hide the note UI after displaying a pickup item as note.")]
    [Category("Adventure5")]
    public class HideNoteUINode : AdventureNode
    {
        public override int maxInConnections
        {
            get {
                return 1;
            }
        }

        /// <summary>
        /// A value of 0 makes the base ValidateConnections return valid at its first step.
        /// </summary>
        public override int maxOutConnections
        {
            get
            {
                return 0;
            }
        }

        public override bool allowAsPrime
        {
            get {
                return false;
            }
        }

    }
}
