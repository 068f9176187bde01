/*
 * Holds the state shared by one time attack round. Init stores the configs. AddItems queues the
 * chosen items and makes the first three current. Collect marks progress and removes an item from
 * the current set. CanSwap reports that the current set is empty and more remain, so PickNextItems
 * can take the next three. FoundAllItems reports that nothing is left anywhere.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackSession
    {
        public SceneConfig SceneConfig { get; private set; }
        public TimeAttackDifficultyConfig DifficultyConfig { get; private set; }
        public TimeAttackBonusConfig BonusConfig { get; private set; }

        public List<SceneItem> CurrentItems { get; private set; }
        
        public bool FoundAtLeastOneItem { get; private set; }

        private Queue<HiddenObjectSceneItem> remainingItems;

        public void Init(SceneConfig sceneConfig, TimeAttackDifficultyConfig difficultyConfig, TimeAttackBonusConfig bonusConfig)
        {
            SceneConfig = sceneConfig;
            DifficultyConfig = difficultyConfig;
            BonusConfig = bonusConfig;
        }

        public void AddItems(List<HiddenObjectSceneItem> items)
        {
            // The round state is reset here, so a new item list starts with nothing found.
            FoundAtLeastOneItem = false;
            CurrentItems = new List<SceneItem>();
            remainingItems = new Queue<HiddenObjectSceneItem>(items);
            PickNextItems();
        }

        public void Collect(SceneItem item)
        {
            FoundAtLeastOneItem = true;
            CurrentItems.Remove(item);
        }

        public bool CanSwap()
        {
            return CurrentItems.Count == 0 && remainingItems.Count > 0;
        }

        public bool FoundAllItems()
        {
            return CurrentItems.Count == 0 && remainingItems.Count == 0;
        }

        public void PickNextItems()
        {
            // Dequeue throws InvalidOperationException when the queue is empty. The item count
            // must therefore be a multiple of three: nine items make three batches, while ten fail
            // partway through the fourth.
            CurrentItems.Add(remainingItems.Dequeue());
            CurrentItems.Add(remainingItems.Dequeue());
            CurrentItems.Add(remainingItems.Dequeue());
            // The colliders are re-enabled here because TimeAttackItemFilter disabled them for
            // every kept item.
            foreach (SceneItem item in CurrentItems)
            {
                item.EnableCollider();
            }
        }
    }
}
