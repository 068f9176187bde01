using System.Collections.Generic;

using UnityEngine;

using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Adv5.Tools.Service;

namespace Alsanor.Adv5.Tools
{
    public class IsoItemFactory
    {
        private Dictionary<string, List<Sprite>> spriteDatabase = new Dictionary<string, List<Sprite>>();

        public IsoItemFactory()
        {
        }

        [Inject]
        public ConfigService ConfigService { get; set; }

        /// <summary>
        /// Registers the specified isoItem id and assigns a list of images to it so that CreateItem() can
        /// retrieve this list when your item is requested to be created.
        /// </summary>
        /// <param name='isoItemId'>
        /// Iso item identifier.
        /// </param>
        /// <param name='isoItemSprites'>
        /// Iso item sprites.
        /// </param>
        public void Register(string isoItemId, List<Sprite> isoItemSprites)
        {
            // Reverses the caller's list in place, so the caller's own order changes too;
            // registering the same list twice flips it back.
            isoItemSprites.Reverse();
            // A repeated id replaces the earlier sprites rather than failing.
            spriteDatabase.AddOrReplace(isoItemId, isoItemSprites);
        }

        public void Unregister(string isoItemId)
        {
            spriteDatabase.Remove(isoItemId);
        }

        public IsoItemController CreateItem(string isoItemType)
        {
            GameObject containerObject = new GameObject();
            IsoItemView itemView = containerObject.AddComponent<IsoItemView>();

            itemView.Item = containerObject.AddComponent<SpriteRenderer>();

            // Config may be null when none exists for the id prefix; the controller is built with
            // it anyway.
            var config = GetItemConfig(isoItemType);
            IsoItemController isoItemController = new IsoItemController(config) {
                view = itemView,
                Type = isoItemType,
                Sprites = spriteDatabase[isoItemType]
            };

            isoItemController.view.gameObject.name = isoItemType;

            return isoItemController;
        }

        private IsoItemConfig GetItemConfig(string isoItemType)
        {
            // parse the isoItemId from things like "tree_01"
            var isoItemId = isoItemType.Split('_')[0];
            OptionalResult<IsoItemConfig> configResult = ConfigService.IsoItemConfigService.GetConfig(isoItemId);
            return configResult.HasValue ? configResult.Value : null;
        }

        public bool HasItem(string isoItemId)
        {
            return spriteDatabase.ContainsKey(isoItemId);
        }
    }
}
