// Stands in for NodeCanvas's Node (NodeCanvas.Framework): a node of a graph with its incoming and outgoing connections and the limits on them.
using System.Collections.Generic;
using System.Reflection;
using ParadoxNotion.Design;

namespace NodeCanvas.Framework
{
    public abstract class Node
    {
        string customName;

        /// <summary>The graph that holds this node; set by Graph.AddNode.</summary>
        public Graph graph { get; internal set; }

        public List<Connection> inConnections { get; } = new List<Connection>();

        public List<Connection> outConnections { get; } = new List<Connection>();

        /// <summary>The name given to this node, else the type's [Name], else its type name split into words.</summary>
        public string name
        {
            get
            {
                if (!string.IsNullOrEmpty(customName)) return customName;
                var attribute = GetType().GetCustomAttribute<NameAttribute>(false);
                return attribute != null ? attribute.name : ParadoxNotion.StringUtils.SplitCamelCase(GetType().Name);
            }
            set { customName = value; }
        }

        /// <summary>How many connections may come in or go out; -1 means no limit.</summary>
        public abstract int maxInConnections { get; }

        public abstract int maxOutConnections { get; }

        /// <summary>Whether the node may be the graph's start (prime) node.</summary>
        public abstract bool allowAsPrime { get; }

        /// <summary>Editor layout only: where the node's comments are drawn.</summary>
        public virtual bool showCommentsBottom { get { return false; } }

        /// <summary>Called by Graph.Validate for each of its nodes.</summary>
        public virtual void OnValidate(Graph assignedGraph)
        {
        }
    }
}
