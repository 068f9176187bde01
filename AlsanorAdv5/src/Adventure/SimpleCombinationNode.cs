/*
 * Combination node of the simple-node editor that holds groups of blocker items and the item list
 * of the correct combination. Its connections on both sides are checked with SimpleNodeConstants,
 * and IsValid comes from the base Validate.
 */
namespace Alsanor.Adv5.Adventure
{
    using System.Collections.Generic;

    using NodeCanvas.Framework;

    using ParadoxNotion.Design;

    [Name("Simple Combination")]
    [Category("Simple Nodes")]
    public class SimpleCombinationNode : AdventureNode
    {
        public bool IsTrackingCheckpoint = true;
        public List<List<AdventureSceneItem>> BlockerGroups;
        public List<AdventureSceneItem> CorrectCombination;

        public override int maxInConnections
        {
            get
            {
                return 1;
            }
        }

        public override int maxOutConnections
        {
            get
            {
                return 4;
            }
        }

        protected override void ValidateConnections()
        {
            // The node is valid only when both the source and the target sides pass.
            AreConnectionsValid = SimpleNodeConstants.AreConnectionsValid(inConnections, connection => connection.sourceNode)
                                  && SimpleNodeConstants.AreConnectionsValid(outConnections, connection => connection.targetNode);
        }
    }
}
