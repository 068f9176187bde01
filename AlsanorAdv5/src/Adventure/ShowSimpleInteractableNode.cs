/*
 * Command node in the simple-node family. It takes one incoming connection and needs at least one
 * outgoing connection, each to a SimplePickupNode or a SimpleBlockerNode.
 */
namespace Alsanor.Adv5.Adventure
{
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    using ParadoxNotion.Design;

    [Name("Show Simple Interactable")]
    [Category("Simple Nodes/Commands")]
    public class ShowSimpleInteractableNode : AdventureNode
    {
        /// <summary>
        /// A single shared list is returned on every read instead of a fresh one per call, so it
        /// must not be modified.
        /// </summary>
        private static readonly List<System.Type> CompatibleTargets = new List<System.Type>
                                                                      {
                                                                          typeof(SimplePickupNode),
                                                                          typeof(SimpleBlockerNode)
                                                                      };

        /// <summary>
        /// Outgoing connections stay unlimited, as inherited from the base.
        /// </summary>
        public override int maxInConnections
        {
            get
            {
                return 1;
            }
        }

        protected override List<System.Type> outConnectionTargetTypes
        {
            get
            {
                return CompatibleTargets;
            }
        }

        protected override void ValidateConnections()
        {
            base.ValidateConnections();
            // The &= keeps any failure from the base. The node also needs an incoming connection
            // and at least one outgoing one.
            AreConnectionsValid &= inConnections.FirstOrDefault() != null && outConnections.Count > 0;
        }
    }
}
