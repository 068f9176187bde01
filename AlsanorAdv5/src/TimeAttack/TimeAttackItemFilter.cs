/*
 * Chooses the findable items for a round from one scene hierarchy. CurrentItems deactivates
 * blockers and clues and steps 2D physics once. It keeps items at or below the config's maximum
 * difficulty, hides the rest and disables the kept items' colliders. It then picks one random item
 * for each difficulty listed in config.Items. Colliders come back on only when
 * TimeAttackSession.PickNextItems makes an item current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackItemFilter
    {
        private readonly GameObject parent;

        public TimeAttackItemFilter(GameObject parent)
        {
            this.parent = parent;
        }

        public List<HiddenObjectSceneItem> CurrentItems(TimeAttackDifficultyConfig config)
        {
            HiddenObjectSceneItem[] all = GetAll<HiddenObjectSceneItem>();
            HideBlockers();
            HideClues();
            // This step runs after blockers and clues are already inactive, and automatic
            // simulation is switched back on afterwards.
            ForceUpdatePhysics();
            List<HiddenObjectSceneItem> visibleItems = FilterByDifficulty(all, config.GetMaxDifficulty());
            HideRemainingItems(all, visibleItems);
            DisableColliders(visibleItems);
            visibleItems = FilterFindableItems(visibleItems, config.Items);
            return visibleItems;
        }

        private T[] GetAll<T>() where T : SceneItem
        {
            // Passing true includes inactive children, so items that are already hidden are still
            // found.
            return parent.transform.GetComponentsInChildren<T>(true).ToArray();
        }

        private void HideBlockers()
        {
            var blockers = GetAll<HiddenObjectBlockerItem>();
            foreach (var blockerItem in blockers)
            {
                blockerItem.gameObject.SetActive(false);
            }
        }

        private void HideClues()
        {
            var clues = GetAll<HiddenObjectClueItem>();
            foreach (var clueItem in clues)
            {
                clueItem.gameObject.SetActive(false);
            }
        }

        private static void ForceUpdatePhysics()
        {
            Physics2D.autoSimulation = false;
            Physics2D.Simulate(0.1f);
            Physics2D.autoSimulation = true;
        }

        private List<HiddenObjectSceneItem> FilterByDifficulty(HiddenObjectSceneItem[] items, int maxDifficulty)
        {
            return items.Where((HiddenObjectSceneItem item) => item.Difficulty <= maxDifficulty).ToList();
        }

        private void HideRemainingItems(HiddenObjectSceneItem[] all, List<HiddenObjectSceneItem> visibleItems)
        {
            foreach (HiddenObjectSceneItem item in all)
            {
                // Contains is a linear search, so this loop costs the product of both list sizes.
                if (!visibleItems.Contains(item))
                {
                    item.Hide();
                }
            }
        }

        private List<HiddenObjectSceneItem> FilterFindableItems(List<HiddenObjectSceneItem> visibleItems, int[] difficulties)
        {
            var filtered = new List<HiddenObjectSceneItem>();
            // The work is done on a copy, and each pick is removed from it. Repeated difficulties
            // therefore yield distinct items; for example, [1,1,2] picks two different
            // difficulty-1 items. When no item matches a difficulty, null is added to the list.
            var shuffled = new List<HiddenObjectSceneItem>(visibleItems).Shuffle();

            foreach (var difficulty in difficulties)
            {
                var itemForDifficulty = FindItemForDifficulty(shuffled, difficulty);
                filtered.Add(itemForDifficulty);
                shuffled.Remove(itemForDifficulty);
            }

            return filtered;
        }

        private static void DisableColliders(List<HiddenObjectSceneItem> filtered)
        {
            foreach (var item in filtered)
            {
                item.DisableCollider();
            }
        }

        private HiddenObjectSceneItem FindItemForDifficulty(List<HiddenObjectSceneItem> shuffled, int difficulty)
        {
            foreach (HiddenObjectSceneItem hiddenObjectSceneItem in shuffled)
            {
                if (hiddenObjectSceneItem.Difficulty == difficulty)
                {
                    return hiddenObjectSceneItem;
                }
            }
            // Null means no remaining item has this exact difficulty.
            return null;
        }
    }
}
