// Stands in for PoolManager's PoolManager (PathologicalGames): the spawn pools by name; each SpawnPool enters itself when it wakes and leaves when destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>
    /// The pools by name. The engine's scenes, which are not written, held the game's pools: a pool
    /// asked for that no scene has made is made then, empty.
    /// </summary>
    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
        public new SpawnPool this[string poolName]
        {
            get { return TryGetValue(poolName, out var pool) && pool ? pool : new GameObject(poolName).AddComponent<SpawnPool>(); }
            set { base[poolName] = value; }
        }
    }
}
