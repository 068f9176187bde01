// Stands in for NodeCanvas's Graph (NodeCanvas.Framework): holds the nodes, connects them within their limits, names the prime node and validates every node.
using System.Collections.Generic;
using System.Linq;

namespace NodeCanvas.Framework
{
    public class Graph
    {
        public List<Node> allNodes { get; } = new List<Node>();

        /// <summary>The node that the graph starts from: the first node added that allows it.</summary>
        public Node primeNode { get; private set; }

        public T AddNode<T>() where T : Node, new() => (T)AddNode(new T());

        public Node AddNode(Node node)
        {
            node.graph = this;
            allNodes.Add(node);
            if (primeNode == null && node.allowAsPrime) primeNode = node;
            return node;
        }

        /// <summary>Links source to target; null when either is at its limit of connections or the link exists already.</summary>
        public Connection ConnectNodes(Node source, Node target)
        {
            if (source == target || source.outConnections.Any(c => c.targetNode == target)) return null;
            if (source.maxOutConnections != -1 && source.outConnections.Count >= source.maxOutConnections) return null;
            if (target.maxInConnections != -1 && target.inConnections.Count >= target.maxInConnections) return null;
            var connection = new Connection(source, target);
            source.outConnections.Add(connection);
            target.inConnections.Add(connection);
            return connection;
        }

        public List<T> GetAllNodesOfType<T>() where T : Node => allNodes.OfType<T>().ToList();

        /// <summary>Lets every node check itself against this graph.</summary>
        public void Validate()
        {
            foreach (var node in allNodes.ToList())
                node.OnValidate(this);
        }
    }
}
