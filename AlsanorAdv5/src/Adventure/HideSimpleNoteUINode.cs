/*
 * HideNoteUINode listed under the simple-node command category, with identical behaviour.
 */
namespace Alsanor.Adv5.Adventure
{
    using ParadoxNotion.Design;

    [Name("Hide Simple Note UI")]
    [Category("Simple Nodes/Commands")]
    public class HideSimpleNoteUINode : HideNoteUINode { }
}
