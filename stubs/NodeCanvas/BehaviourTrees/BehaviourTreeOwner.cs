// Stands in for NodeCanvas's BehaviourTreeOwner (NodeCanvas.BehaviourTrees): the owner of a behaviour tree (see GraphOwner).
using NodeCanvas.Framework;

namespace NodeCanvas.BehaviourTrees
{
    public class BehaviourTreeOwner : GraphOwner
    {
    }
}
