/*
 * Version 2 node that allows no connections and cannot be the start node.
 */
namespace Alsanor.Adv5.Adventure
{
    public class UseAdventureV2Node : AdventureV2Node
    {
        public UseAdventureV2Node() {}

        public override int maxInConnections => 0;
        public override int maxOutConnections => 0;
        public override bool allowAsPrime => false;

    }
}
