// ReSharper disable InconsistentNaming

using System.Collections.Generic;
namespace Alsanor.Adv5.Adventure
{
    using ParadoxNotion.Design;

    [Name("Combination")]
    [Description("")]
    public class CombinationNode: AdventureV2Node
    {
        // ReSharper disable once MemberCanBePrivate.Global
        public List<List<AdventureSceneItem>> BlockerGroups;

        /// <summary>
        /// Scene items set on the node, kept alongside BlockerGroups; nothing in this class reads
        /// either list.
        /// </summary>
        public List<AdventureSceneItem> CorrectCombination;

        public CombinationNode() {}

        /// <summary>
        /// The result of the base connection check is overwritten, so this node's connections
        /// always count as valid.
        /// </summary>
        protected override void ValidateConnections()
        {
            base.ValidateConnections();
            AreConnectionsValid = true;
        }
    }
}
