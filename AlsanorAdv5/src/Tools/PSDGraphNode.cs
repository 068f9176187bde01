using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Adv5.Tools
{
	/// <summary>
	/// A layer in the tree of a layered image file. Enumerating a node yields the node itself
	/// first, then every layer below it, depth first.
	/// </summary>
	public class PSDGraphNode : IEnumerable<PSDGraphNode>
	{
		public PsdParser.PSDLayer Layer;
		public readonly List<PSDGraphNode> Children = new List<PSDGraphNode>();

		public PSDGraphNode(PsdParser.PSDLayer layer)
		{
			Layer = layer;
		}

		public string Name
		{
			get { return Layer.name; }
		}

		public PSDGraphNode AddChild(PsdParser.PSDLayer layer)
		{
			var child = new PSDGraphNode(layer);
			Children.Add(child);
			return child;
		}

		/// <summary>
		/// The direct child with exactly this name, or null.
		/// </summary>
		public PSDGraphNode FindChild(string name)
		{
			return Children.Find(child => child.Layer.name == name);
		}

		/// <summary>
		/// The first node with exactly this name anywhere below this node, depth first, or null.
		/// </summary>
		public PSDGraphNode FindChildRecursive(string name)
		{
			foreach (var child in Children)
			{
				var found = child.Layer.name == name ? child : child.FindChildRecursive(name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public PSDGraphNode FindChildStartsWith(string prefix)
		{
			return Children.Find(child => child.Layer.name.StartsWith(prefix));
		}

		public List<PSDGraphNode> FindChildrenStartsWith(string prefix)
		{
			return Children.FindAll(child => child.Layer.name.StartsWith(prefix));
		}

		/// <summary>
		/// Every layer below this node, leaving out ignored layers ("//" prefix) and all they hold.
		/// </summary>
		public IEnumerable<PSDGraphNode> GetUnignored()
		{
			foreach (var child in Children)
			{
				if (child.Layer.name.StartsWith(PSDConstants.IgnorePrefix))
				{
					continue;
				}
				yield return child;
				foreach (var node in child.GetUnignored())
				{
					yield return node;
				}
			}
		}

		public IEnumerator<PSDGraphNode> GetEnumerator()
		{
			yield return this;
			foreach (var child in Children)
			{
				foreach (var node in child)
				{
					yield return node;
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
