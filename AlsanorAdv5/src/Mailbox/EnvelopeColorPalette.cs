/*
 * Maps a string to a color from a serialized list. Seeding System.Random with the string's hash
 * makes equal strings pick the same entry within a run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Mailbox
{
    public class EnvelopeColorPalette : MonoBehaviour
    {
        public List<Color> palette = new List<Color>();

        public Color GetColor(string seed)
        {
            var random = new System.Random(seed.GetHashCode());
            // With an empty list, Next returns 0 and the lookup throws.
            var index = random.Next(0, palette.Count);
            return palette[index];
        }
    }
}
