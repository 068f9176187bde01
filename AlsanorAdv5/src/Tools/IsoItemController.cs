using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Tools
{
    /// <summary>
    /// An item placed by the island import tools: its view, the sprites of its levels (first level
    /// first) and where it stands on the grid.
    /// </summary>
    public class IsoItemController
    {
        public IsoItemView view;
        public string Type;
        public List<Sprite> Sprites;
        public bool IsGroundTile;
        public IntVector IsoOrigin;

        public IsoItemController(IsoItemConfig config)
        {
            Config = config;
        }

        /// <summary>
        /// Null when the game's config has no item for the id prefix.
        /// </summary>
        public IsoItemConfig Config { get; private set; }

        /// <summary>
        /// Cells along one side; items without a config take one cell.
        /// </summary>
        public int IsoSize
        {
            get { return Config != null ? Config.Size : 1; }
        }

        /// <summary>
        /// Shows the first level's sprite; ground tiles are drawn beneath every other item.
        /// </summary>
        public void Init()
        {
            view.Item.sprite = Sprites.Count > 0 ? Sprites[0] : null;
            view.Item.sortingOrder = IsGroundTile ? short.MinValue : 0;
        }
    }
}
