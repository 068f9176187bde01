/*
 * Typed wrappers over a PathologicalGames SpawnPool. Spawning takes a component prefab, spawns its
 * transform and returns the same component type from the instance, so the prefab's root must carry
 * T. Despawn hands back the instance's transform.
 */
using UnityEngine;
using PathologicalGames;

namespace Alsanor.Adv5.Core
{
    public static class SpawnPoolExtensions
    {
        public static T Spawn<T>(this SpawnPool pool, T prefab) where T : Component
        {
            var instance = pool.Spawn(prefab.transform);
            return instance.GetComponent<T>();
        }

        public static T Spawn<T>(this SpawnPool pool, T prefab, Transform parent) where T : Component
        {
            var instance = pool.Spawn(prefab.transform, parent);
            return instance.GetComponent<T>();
        }

        public static void Despawn<T>(this SpawnPool pool, T instance) where T : Component
        {
            pool.Despawn(instance.transform);
        }
    }
}
