// Stands in for PoolManager's PoolManager (PathologicalGames): the spawn pools by name; each SpawnPool enters itself when it wakes and leaves when destroyed.
using System.Collections.Generic;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }
}
