/*
 * Two scene nodes for the simple graph. The scene node may link out to any default simple target,
 * while the finish-scene node may link out only to a SimpleSceneNode.
 */
using Alsanor.Adv5.Core;
using ParadoxNotion.Design;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
  
    [Category("Simple Nodes"), Name("Simple Scene")]
    public class SimpleSceneNode : SceneNode
    {
        public override int maxInConnections { get { return 1; } }
        public override int maxOutConnections { get { return 4; } }

        protected override System.Collections.Generic.List<System.Type> outConnectionTargetTypes
        {
            get { return SimpleNodeConstants.CompatibleTargets; }
        }
    }
    
    [Category("Simple Nodes"), Name("Simple Finish Scene")]
    public class SimpleCompleteSceneNode : CompleteSceneNode
    {
        protected override System.Collections.Generic.List<System.Type> outConnectionTargetTypes
        {
            get { return CompatibleTargets; }
        }

        /// <summary>
        /// Its only entry is SimpleSceneNode, so a finished scene can lead only into another scene.
        /// </summary>
        private static readonly System.Collections.Generic.List<System.Type> CompatibleTargets = new System.Collections.Generic.List<System.Type>
        {
            typeof(SimpleSceneNode)
        };
    }
}
