/*
 * Blocker variant for the simple-node editor. It sets its checkpoint and hint flags from its
 * position in the graph and checks its links with SimpleNodeConstants instead of BlockerNode's
 * target list.
 */
namespace Alsanor.Adv5.Adventure
{
    using System.Linq;
    using NodeCanvas.Framework;

    using ParadoxNotion.Design;

    [Name("Simple Blocker")]
    [Category("Simple Nodes")]
    public class SimpleBlockerNode : BlockerNode
    {
        public SimpleBlockerNode()
        {
            // Computes the flags from the connections that exist at construction.
            var isChild = !IsDeadLeaf();
            IsTrackingCheckpoint = isChild;
            HasHint = isChild;
        }

        public override int maxInConnections
        {
            get
            {
                return 2;
            }
        }

        public override int maxOutConnections
        {
            get
            {
                return 4;
            }
        }


        /// <summary>
        /// Recomputes the flags on each check. A dead leaf gets neither a checkpoint nor a hint and
        /// passes at once. Any other placement must satisfy the SimpleNodeConstants rules on both
        /// its incoming sources and its outgoing targets.
        /// </summary>
        protected override void ValidateConnections()
        {
            var isDeadLeaf = IsDeadLeaf();
            IsTrackingCheckpoint = !isDeadLeaf;
            HasHint = !isDeadLeaf;

            if(isDeadLeaf)
            {
                AreConnectionsValid = true;
                return;
            }

            AreConnectionsValid = SimpleNodeConstants.AreConnectionsValid(inConnections, connection => connection.sourceNode)
                                  && SimpleNodeConstants.AreConnectionsValid(outConnections, connection => connection.targetNode);
        }

        private bool IsDeadLeaf()
        {
            // A dead leaf has no outgoing connections, and none of its sources has a type in
            // SimpleNodeConstants.LinearTreeTypes. With no incoming connections, TrueForAll
            // returns true.
            return outConnections.Count == 0 && inConnections.TrueForAll(c => !SimpleNodeConstants.LinearTreeTypes.Contains(c.sourceNode.GetType()));
        }
    }
}
