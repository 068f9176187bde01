/*
 * Branch node of the simple-node editor that offers up to four flows, each a list of blocker items
 * with a solution flag. It is valid only with several well-formed flows, at least one of them a
 * solution. Its links are checked with SimpleNodeConstants.
 */
namespace Alsanor.Adv5.Adventure
{
    using System.Collections.Generic;
    using System.Linq;

    using NodeCanvas.Framework;

    using ParadoxNotion.Design;

    /// <summary>
    /// One option of a branch: the blocker items it contains and whether it is a solution path.
    /// </summary>
    public class SimpleBranchFlow
    {
        public List<AdventureSceneItem> Blockers;
        public bool IsSolution;
    }

    [Name("Simple Branch")]
    [Category("Simple Nodes")]
    public class SimpleBranchNode : AdventureNode
    {
        public bool IsTrackingCheckpoint = true;
        public List<SimpleBranchFlow> Flows = new List<SimpleBranchFlow>();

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

        protected override void Validate()
        {
            // Example: two flows, one marked IsSolution, each with at least one blocker and no
            // null entries, give a valid node. A single flow, or no solution flow, gives an
            // invalid one. Every Blockers list must be non-null.
            IsValid = Flows.Count > 1 && Flows.Count(branch => branch.IsSolution) > 0 && Flows.TrueForAll(branch => branch.Blockers.Count > 0 && branch.Blockers.TrueForAll(blocker => blocker != null));
        }

        protected override void ValidateConnections()
        {
            // Both the source and the target sides must pass
            // SimpleNodeConstants.AreConnectionsValid.
            AreConnectionsValid = SimpleNodeConstants.AreConnectionsValid(inConnections, connection => connection.sourceNode)
                                  && SimpleNodeConstants.AreConnectionsValid(outConnections, connection => connection.targetNode);
        }
    }
}
