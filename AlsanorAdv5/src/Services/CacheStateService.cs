/*
 * Wraps the CacheState with small counters and markers: unlocked iso item ids, scenes played,
 * unseen clues, the last mastered scene, the seen decorations count and mastered volumes. Init
 * must be given the state before any other call, since every method reads State.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class CacheStateService
    {
        public CacheState State { get; private set; }

        public void Init(CacheState cache)
        {
            State = cache;
        }

        public void AddUnlockedIsoItem(string isoItemId)
        {
            State.UnlockedIsoItems.Add(isoItemId);
        }

        public List<string> GetUnlockedIsoItems()
        {
            return State.UnlockedIsoItems.ToList();
        }

        public void ClearUnlockedIsoItems(IEnumerable<IsoItemConfig> configs)
        {
            foreach (var config in configs)
            {
                var id = config.Id;
                // Removes every copy of each config's id, not just the first.
                State.UnlockedIsoItems.RemoveAll(isoItemId => isoItemId == id);
            }
        }

        public void SceneFinished()
        {
            State.TotalScenesPlayed += 1;
        }

        public int TotalScenesPlayed()
        {
            return State.TotalScenesPlayed;
        }

        public void ClueFound()
        {
            // Unseen clues are capped at 2; a find with 2 already unseen leaves 2.
            State.UnseenClues = Mathf.Min(State.UnseenClues + 1, 2);
        }

        public int UnseenClues()
        {
            return State.UnseenClues;
        }

        public void AllCluesSeen()
        {
            State.UnseenClues = 0;
        }

        public void SceneMastered(string sceneId)
        {
            State.LastMasteredScene = sceneId;
        }

        public void ResetSceneMastered()
        {
            State.LastMasteredScene = string.Empty;
        }

        public string LastMasteredScene()
        {
            return State.LastMasteredScene;
        }

        public OptionalResult<int> GetSeenItemsCount()
        {
            // A SeenItems of -1 means no count was recorded and yields None; any other value, 0
            // included, is returned.
            return State.SeenItems != -1
                ? OptionalResult.Create(State.SeenItems)
                : OptionalResult<int>.None;
        }

        /// <summary>
        /// Stores the count passed in as the seen total, replacing any earlier value rather than
        /// adding to it.
        /// </summary>
        public void MarkAllDecorationsSeen(int decorationsCount)
        {
            State.SeenItems = decorationsCount;
        }

        public void SetVolumeMastered(int volume)
        {
            State.VolumesMastered.Add(volume);
        }

        public bool IsVolumeMastered(int volume)
        {
            return State.VolumesMastered.Contains(volume);
        }

        public void RemoveVolumeMastered(int volume)
        {
            State.VolumesMastered.Remove(volume);
        }
    }
}
