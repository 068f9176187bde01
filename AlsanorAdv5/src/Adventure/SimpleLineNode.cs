/*
 * Line node limited to one incoming and four outgoing links.
 */
using Alsanor.Adv5.Core;
using ParadoxNotion.Design;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    [Category("Simple Nodes"), Name("Simple Line")]
    public class SimpleLineNode : LineNode
    {
        public override int maxInConnections { get { return 1; } }
        public override int maxOutConnections { get { return 4; } }

        /// <summary>
        /// Both sides must have exactly one linear-tree neighbour from the default target list, and
        /// at most one node of each command type.
        /// </summary>
        protected override void ValidateConnections()
        {
            var inValid = SimpleNodeConstants.AreConnectionsValid(inConnections, connection => connection.sourceNode);
            var outValid = SimpleNodeConstants.AreConnectionsValid(outConnections, connection => connection.targetNode);
            AreConnectionsValid = inValid && outValid;
        }
    }
}
