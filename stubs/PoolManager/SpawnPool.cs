// Stands in for PoolManager's SpawnPool (PathologicalGames): spawns instances of prefabs through the engine (Instantiate, SetActive) and reuses the despawned ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        /// <summary>The name in PoolManager.Pools; the GameObject's name when left empty.</summary>
        public string poolName = "";

        /// <summary>Each live instance and the prefab it was made from.</summary>
        readonly Dictionary<Transform, Transform> spawned = new Dictionary<Transform, Transform>();

        /// <summary>Despawned instances waiting for reuse, by prefab.</summary>
        readonly Dictionary<Transform, Stack<Transform>> despawned = new Dictionary<Transform, Stack<Transform>>();

        int spawnCount = 1;

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name.Replace("(Clone)", "").Trim();
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out var pool) && pool == this)
                PoolManager.Pools.Remove(poolName);
        }

        /// <summary>An instance of prefab under this pool, with the prefab's local position, rotation and scale.</summary>
        public Transform Spawn(Transform prefab) => Spawn(prefab, transform);

        /// <summary>An instance of prefab under parent, with the prefab's local position, rotation and scale.</summary>
        public Transform Spawn(Transform prefab, Transform parent)
        {
            var instance = Take(prefab, parent);
            instance.localPosition = prefab.localPosition;
            instance.localRotation = prefab.localRotation;
            instance.localScale = prefab.localScale;
            instance.gameObject.SetActive(true);
            return instance;
        }

        /// <summary>An instance of prefab under this pool, at position and rotation in the world.</summary>
        public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            var instance = Take(prefab.transform, transform);
            instance.position = position;
            instance.rotation = rotation;
            instance.gameObject.SetActive(true);
            return instance;
        }

        /// <summary>Deactivates instance and puts it back under this pool for reuse.</summary>
        public void Despawn(Transform instance) => Despawn(instance, transform);

        /// <summary>Deactivates instance and moves it under parent; it is reused by later spawns of its prefab.</summary>
        public void Despawn(Transform instance, Transform parent)
        {
            if (instance == null || !spawned.TryGetValue(instance, out var prefab))
            {
                UnityEngine.Debug.LogWarning("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool.");
                return;
            }
            spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(parent, false);
            if (!despawned.TryGetValue(prefab, out var waiting)) despawned[prefab] = waiting = new Stack<Transform>();
            waiting.Push(instance);
        }

        public void DespawnAll()
        {
            foreach (var instance in new List<Transform>(spawned.Keys))
                Despawn(instance);
        }

        /// <summary>A despawned instance of prefab that still exists, else a new one; in both cases under parent and counted as spawned.</summary>
        Transform Take(Transform prefab, Transform parent)
        {
            Transform instance = null;
            if (despawned.TryGetValue(prefab, out var waiting))
                while (instance == null && waiting.Count > 0)
                    instance = waiting.Pop();
            if (instance == null)
            {
                instance = Instantiate(prefab, parent);
                instance.name = prefab.name + spawnCount++.ToString("000");
            }
            else
            {
                instance.SetParent(parent, false);
            }
            spawned[instance] = prefab;
            return instance;
        }
    }
}
