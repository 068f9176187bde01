/*
 * Immutable pairing of an island id with a world offset, used to place that island's labels and
 * tooltips.
 */
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandMapOffset
    {
        public IslandMapOffset(IslandId island, Vector3 offset)
        {
            Island = island;
            Offset = offset;
        }

        public IslandId Island { get; private set; }
        public Vector3 Offset { get; private set; }
    }
}
