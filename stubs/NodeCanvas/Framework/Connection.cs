// Stands in for NodeCanvas's Connection (NodeCanvas.Framework): the link from a source node to a target node.
namespace NodeCanvas.Framework
{
    public class Connection
    {
        internal Connection(Node sourceNode, Node targetNode)
        {
            this.sourceNode = sourceNode;
            this.targetNode = targetNode;
        }

        public Node sourceNode { get; }

        public Node targetNode { get; }
    }
}
