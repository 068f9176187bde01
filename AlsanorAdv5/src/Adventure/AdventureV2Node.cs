/*
 * Marks its subclasses as "Version 2" nodes whose label reads "TESTING ONLY!" in red.
 */
using ParadoxNotion.Design;

namespace Alsanor.Adv5.Adventure
{
    [Category("Version 2")]
    public abstract class AdventureV2Node : AdventureNode
    {
        protected AdventureV2Node() {}
        protected override string GetValidLabelText() => "TESTING ONLY!";

        protected override string GetLabelTextColor() => "#FF0000";
    }
}
