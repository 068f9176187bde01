/*
 * Maps a landmark item id string to a tooltip offset.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Adv5.Island
{
    public static class TooltipsConstants
    {
        private static readonly List<Vector2> landmarkOffsets = new List<Vector2>
        {
            new Vector2(-150f, 400f),
            new Vector2(320f, 120f),
            new Vector2(-480f, 140f),
            new Vector2(420f, 722f),
        };

        /// <summary>
        /// Returns landmark offset based on landmark id
        /// </summary>
        public static Vector2 GetLandmarkOffset(string isoitemId)
        {
            bool couldParseItemId = int.TryParse(isoitemId, out int itemId);
            if (couldParseItemId)
            {
                // Only the id modulo 50 picks the offset, and only remainders 0 to 3 have one. For
                // example, "1052" gives 2 and (-480, 140), "75" gives 25 and Vector2.zero, and a
                // non-numeric id also gives Vector2.zero.
                int offsetIndex = itemId % 50;
                if (offsetIndex < landmarkOffsets.Count)
                {
                    return landmarkOffsets[offsetIndex];
                }
            }

            return Vector2.zero;
        }
    }
}
