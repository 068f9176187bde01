/*
 * Turns a dialogue slot into layout values: a horizontal screen coordinate scaled by the current
 * screen width, a facing sign and a sorting order.
 */
namespace Alsanor.Adv5.Services {
    using UnityEngine;

    public static class DialoguePositionExtensions {
        /// <summary>
        /// Each slot is a fixed fraction of Screen.width. On a 1000-pixel-wide screen, Left gives
        /// 140, Clue 500 and RightCenter 750. Values outside the five cases give 0.
        /// </summary>
        public static float GetX(this DialoguePosition position) {
            switch (position) {
                case DialoguePosition.Left:
                    return Screen.width * 0.14f;
                case DialoguePosition.LeftCenter:
                    return Screen.width * 0.25f;
                case DialoguePosition.Clue:
                    return Screen.width * 0.50f;
                case DialoguePosition.RightCenter:
                    return Screen.width * 0.75f;
                case DialoguePosition.Right:
                    return Screen.width * 0.86f;
            }

            return 0f;
        }

        /// <summary>
        /// Left and LeftCenter return 1, and every other slot, Clue included, returns -1.
        /// </summary>
        public static int GetFacing(this DialoguePosition position) {
            return position == DialoguePosition.Left || position == DialoguePosition.LeftCenter ? 1 : -1;
        }

        /// <summary>
        /// The outer slots Left and Right return 1, and the inner slots and Clue return 0.
        /// </summary>
        public static int GetSortingOrder(this DialoguePosition position) {
            if (position == DialoguePosition.Left || position == DialoguePosition.Right) {
                return 1;
            }

            return 0;
        }
    }
}
