/*
 * Multiple-choice node limited to one incoming and four outgoing links, with an
 * IsTrackingCheckpoint flag that starts true.
 */
using Alsanor.Adv5.Core;
using UnityEngine;

using ParadoxNotion.Design;

namespace Alsanor.Adv5.Adventure
{
    [Category("Simple Nodes"), Name("Simple Multiple Choice")]
    public class SimpleMultipleChoiceNode : MultipleChoiceNode
    {
        public override int maxInConnections { get { return 1; } }
        public override int maxOutConnections { get { return 4; } }

        public bool IsTrackingCheckpoint = true;

        /// <summary>
        /// Same rule as the line node: each side needs exactly one linear-tree neighbour and at
        /// most one node of each command type.
        /// </summary>
        protected override void ValidateConnections()
        {
            var inValid = SimpleNodeConstants.AreConnectionsValid(inConnections, connection => connection.sourceNode);
            var outValid = SimpleNodeConstants.AreConnectionsValid(outConnections, connection => connection.targetNode);
            AreConnectionsValid = inValid && outValid;
        }
    }
}
