/*
 * Show-node variant whose connection check also rejects any target that the single source node
 * already reaches directly.
 */
namespace Alsanor.Adv5.Adventure
{
    using System.Linq;

    using ParadoxNotion.Design;

    [Name("Hide Simple Interactable")]
    public class HideSimpleInteractableNode : ShowSimpleInteractableNode
    {
        /// <summary>
        /// Runs the base rules first, which guarantee inConnections[0] exists. Then each target
        /// must differ from every direct target of that source. Example: source S links to this
        /// node and to item A; if this node also links to A, it is invalid.
        /// </summary>
        protected override void ValidateConnections()
        {
            base.ValidateConnections();
            if (!AreConnectionsValid)
                return;

            foreach (var outConnection in outConnections)
            {
                AreConnectionsValid = inConnections[0]
                    .sourceNode.outConnections.All(c => c.targetNode != outConnection.targetNode);

                if (!AreConnectionsValid)
                    return;
            }
        }
    }
}
