// Stands in for NodeCanvas's BTNode (NodeCanvas.BehaviourTrees): the base of behaviour-tree nodes, with one way in, none out and allowed as the prime node unless a node says otherwise.
using NodeCanvas.Framework;

namespace NodeCanvas.BehaviourTrees
{
    public abstract class BTNode : Node
    {
        public override int maxInConnections { get { return 1; } }

        public override int maxOutConnections { get { return 0; } }

        public override bool allowAsPrime { get { return true; } }
    }
}
