/*
 * Per-island serialisable offsets between map, island, world and grid coordinates, plus a version
 * number.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;

namespace Alsanor.Adv5.IslandMap {
    [System.Serializable]
    public class MapParameters {
        [SerializeField] public Vector2 MapToIslandOffset;
        [SerializeField] public Vector2 WorldToGridOffset;
        [SerializeField] public int Version;
    }
}
