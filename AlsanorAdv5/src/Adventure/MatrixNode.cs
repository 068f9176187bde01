/*
 * Node that allows no connections in either direction and holds three editable lists: InputX,
 * InputY and Result. With maxOutConnections at 0, the base connection check always passes, and the
 * base Validate always marks it valid.
 */
namespace Alsanor.Adv5.Adventure
{
    using System.Collections.Generic;

    using ParadoxNotion.Design;

    using UnityEngine;

    [Name("Matrix")]
    [Description("")]
    [Category("Adventure5")]
    public class MatrixNode : AdventureNode
    {
        public override int maxInConnections
        {
            get
            {
                return 0;
            }
        }

        public override int maxOutConnections
        {
            get
            {
                return 0;
            }
        }

        public List<AdventureSceneItem> InputX;
        public List<AdventureSceneItem> InputY;
        public List<GameObject> Result;

        /// <summary>
        /// Text constant kept next to the layout helpers below.
        /// </summary>
        private const string GUIElementEmpty = "<EMPTY>";

        /// <summary>
        /// Each read creates a new 100-pixel height layout option, and the width property below
        /// does the same for width.
        /// </summary>
        private GUILayoutOption GUIElementHeight
        {
            get
            {
                return GUILayout.Height(100f);
            }
        }

        private GUILayoutOption GUIElementWidth
        {
            get
            {
                return GUILayout.Width(100f);
            }
        }
    }
}
