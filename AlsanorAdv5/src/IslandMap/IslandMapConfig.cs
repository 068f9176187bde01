/*
 * Unity asset, creatable from the editor's asset menu, that maps each island id to its map
 * parameters.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap {
    [System.Serializable]
    [CreateAssetMenu(fileName = "island_map_transformation", menuName = "June's Journey/Island Map Transformation")]
    public class IslandMapConfig : ScriptableObject {
        [System.Serializable]
        public class MapParametersDictionary : SerializableDictionary<IslandId, MapParameters> { }

        /// <summary>
        /// The concrete dictionary subclass gives Unity a non-generic type to serialise the
        /// per-island entries.
        /// </summary>
        [SerializeField]
        public MapParametersDictionary MapParameters = new MapParametersDictionary();
    }
}
