/*
 * Pickup node that allows two incoming and four outgoing links and switches on checkpoint tracking
 * and hints when created.
 */
using Alsanor.Adv5.Core;
using ParadoxNotion.Design;

using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    [Category("Simple Nodes"), Name("Simple Pickup")]
    public class SimplePickupNode : PickupNode
    {
        public override int maxInConnections { get { return 2; } }
        public override int maxOutConnections { get { return 4; } }

        public SimplePickupNode()
        {
            IsTrackingCheckpoint = true;
            HasHint = true;
        }
        
        /// <summary>
        /// Validation still requires exactly one linear-tree source, so a second incoming link
        /// passes only if its source is not a linear-tree type.
        /// </summary>
        protected override void ValidateConnections()
        {
            var inValid = SimpleNodeConstants.AreConnectionsValid(inConnections, connection => connection.sourceNode);
            var outValid = SimpleNodeConstants.AreConnectionsValid(outConnections, connection => connection.targetNode);
            AreConnectionsValid = inValid && outValid;
        }
    }
}
