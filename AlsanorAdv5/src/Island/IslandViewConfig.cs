/*
 * Defines a ScriptableObject asset that maps each island id to its camera offsets and a version
 * number, kept in a dictionary type the Unity inspector can serialize.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    [Serializable]
    [CreateAssetMenu(fileName = "island_view_config", menuName = "June's Journey/Island View Config")]
    public class IslandViewConfig : ScriptableObject
    {
        /// <summary>
        /// Empty subclass that fixes the generic arguments, giving Unity a concrete type it can
        /// serialize.
        /// </summary>
        [Serializable]
        public class IslandParametersDictionary : Core.SerializableDictionary<IslandId, IslandParameters>
        {
        }

        /// <summary>
        /// Initialized here so the dictionary exists on a newly created asset.
        /// </summary>
        [SerializeField] public IslandParametersDictionary IslandParameters = new IslandParametersDictionary();
    }

    [Serializable]
    public class IslandParameters
    {
        /// <summary>
        /// Read as the island map offset when moving between map and island cameras.
        /// </summary>
        [SerializeField] public Vector2 MapToIslandOffset;
        [SerializeField] public Vector2 WorldToGridOffset;
        [SerializeField] public int Version;
    }
}
