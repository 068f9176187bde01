/*
 * Node that joins two pickups into a new one. Its label lists the valid incoming PickupNodes, and
 * its outgoing connections must lead to exactly one PickupNode, plus optional CommandNodes.
 * IsValid comes from the base Validate.
 */
namespace Alsanor.Adv5.Adventure
{
    using System;
    using System.Collections.Generic;
    using ParadoxNotion.Design;

    [Name("Combine Pickups")]
    [Description("Combine two pickup items to create a diffrent one.")]
    [Category("Adventure5")]
    public class CombinePickupsNode : AdventureNode
    {
        public override int maxInConnections
        {
            get
            {
                return -1;
            }
        }

        public override int maxOutConnections
        {
            get
            {
                return -1;
            }
        }

        public override bool allowAsPrime
        {
            get
            {
                return false;
            }
        }

        protected override List<Type> outConnectionTargetTypes
        {
            get
            {
                var validOutTargets = new List<Type>();
                validOutTargets.Add(typeof(PickupNode));
                validOutTargets.Add(typeof(CommandNode));
                return validOutTargets;
            }
        }

        /// <summary>
        /// Builds the label from the root object names of the valid incoming PickupNodes, joined
        /// with " X ". Example: valid pickups whose roots are "Key" and "Rope" give "Key X Rope".
        /// Sources that are not pickups, and invalid pickups, are skipped. With none left the label
        /// is empty.
        /// </summary>
        protected override string GetValidLabelText()
        {
            var combinedItems = string.Empty;
            foreach(var connection in inConnections)
            {
                var pickup = connection.sourceNode as PickupNode;
                if(pickup == null)
                    continue;
                if (pickup.IsValid)
                {
                    if(combinedItems.Length > 0)
                        combinedItems += " X ";
                    combinedItems += pickup.AdventureSceneItem.Root.name;
                }
            }
            return combinedItems;
        }

        /// <summary>
        /// The base type check runs first. When out connections exist, the pickup count then
        /// decides the result. With no out connections the base result stands, which is false
        /// because this node cannot be a leaf.
        /// </summary>
        protected override void ValidateConnections()
        {
            base.ValidateConnections();
            if (outConnections.Count > 0)
            {
                var containsPickupConnection = false;
                foreach(var outConnection in outConnections)
                {
                    var typedNode = outConnection.targetNode as PickupNode;
                    if (typedNode != null)
                    {
                        // A second PickupNode target makes the node invalid at once. Zero pickup
                        // targets leave the flag false after the loop.
                        if (containsPickupConnection)
                        {
                            AreConnectionsValid = false;
                            return;
                        }
                        containsPickupConnection = true;
                    }
                }
                AreConnectionsValid = containsPickupConnection;
            }
        }

        protected override string GetLabelTextColor()
        {
            return "##3EBEC6";
        }
    }
}
