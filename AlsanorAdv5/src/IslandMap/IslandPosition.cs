/*
 * Immutable pairing of an island id with its world position, used as the payload of the tooltip
 * click command.
 */
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandPosition
    {
        public IslandPosition(IslandId island, Vector3 position)
        {
            Island = island;
            Position = position;
        }

        public IslandId Island { get; private set; }
        public Vector3 Position { get; private set; }
    }
}
