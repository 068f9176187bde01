/*
 * Wraps Unity layer names so each resolves to its layer number once, when the static instances are
 * created; ToInt returns that number.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public class LayerConstants
    {
        public static LayerConstants Default = new LayerConstants("Default");
        public static LayerConstants UI = new LayerConstants("UI");
        public static LayerConstants StarboxUI = new LayerConstants("StarboxUI");
        public static LayerConstants DifferenceLeft = new LayerConstants("SpotTheDifferenceLeft");
        public static LayerConstants DifferenceRight = new LayerConstants("SpotTheDifferenceRight");
        public static LayerConstants Cafe = new LayerConstants("Cafe");
        public static LayerConstants EffectOverlay = new LayerConstants("EffectOverlay");


        private readonly int layerMask;

        public LayerConstants(string layerName)
        {
            // NameToLayer returns a layer index, or -1 for a name missing from the project's layer
            // settings. It is not a bit mask.
            layerMask = LayerMask.NameToLayer(layerName);
        }

        public int ToInt()
        {
            return layerMask;
        }
    }
}
