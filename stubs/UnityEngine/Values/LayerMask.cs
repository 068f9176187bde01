// Stands in for the Unity engine: UnityEngine.LayerMask (the project's layer table).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // The engine's built-in layers; a name the project defines gets the next free user layer
        // (8 to 31) the first time it is asked for, as the project's layer settings would give it one.
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null };

        [SerializeField] private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (names)
            {
                int index = Array.IndexOf(names, layerName);
                if (index >= 0) return index;
                for (int i = 8; i < names.Length; i++)
                    if (names[i] == null) { names[i] = layerName; return i; }
                return -1;
            }
        }


    }
}
