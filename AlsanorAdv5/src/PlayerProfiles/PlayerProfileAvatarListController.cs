/*
 * Scrollable list of avatar cells that uses one cell prefab and one controller type for every
 * item. Init and Enable both center the list on the selected avatar by converting its id to a cell
 * index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.PlayerProfiles
{
    public class PlayerProfileAvatarListController: ScrollRectController<PlayerProfileAvatarSelectionData, PlayerProfileAvatarSelectionViewController, PlayerProfileAvatarSelectionView>
    {
        /// <summary>
        /// The order matters: prototypes must be registered before data is supplied, and cells must
        /// exist before centering.
        /// </summary>
        public void Init(ScrollRect scrollRect, PlayerProfileAvatarSelectionView selectionViewPrefab, List<PlayerProfileAvatarSelectionData> data, int selectedAvatarId)
        {
            base.Init(scrollRect, GetPrototypeCells(selectionViewPrefab));
            UpdateData(data);
            // This assumes ids start at 1 and data is ordered by id. For example, avatar id 3
            // centers cell index 2.
            CenterCell(selectedAvatarId - 1);
        }

        /// <summary>
        /// Every cell uses the same controller, whatever its data or index.
        /// </summary>
        protected override Type GetCellViewControllerType(PlayerProfileAvatarSelectionData cellData, int index)
        {
            return typeof(PlayerProfileAvatarSelectionViewController);
        }

        private static Dictionary<Type, PlayerProfileAvatarSelectionView> GetPrototypeCells(PlayerProfileAvatarSelectionView prefab)
        {
            var prototypes = new Dictionary<Type, PlayerProfileAvatarSelectionView>();
            prototypes.Add(typeof(PlayerProfileAvatarSelectionViewController), prefab);
            return prototypes;
        }

        /// <summary>
        /// Called when the list is shown again. It refreshes the cell containers and then
        /// re-centers on the possibly changed selection.
        /// </summary>
        public void Enable(int selectedAvatarId)
        {
            base.Enable();
            RefreshCellContainers();
            CenterCell(selectedAvatarId - 1);
        }
    }
}
