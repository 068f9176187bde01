/*
 * Holds one string for each of five dialogue slots, which Unity fills from the snake_case
 * serialized fields. The extension maps a DialoguePosition to the matching string.
 * DialogueLineConfig reuses the same shape for the positions, moods and outfits of a line, so one
 * lookup by slot serves all three.
 */
using System;
using UnityEngine;

namespace Alsanor.Adv5.Services {
    [Serializable]
    public class DialogueCharactersConfig {
        [SerializeField] string left;
        [SerializeField] string left_center;
        [SerializeField] string clue;
        [SerializeField] string right_center;
        [SerializeField] string right;
        
        public string Left { get { return left; } }
        public string LeftCenter { get { return left_center; } }
        public string Clue { get { return clue; } }
        public string RightCenter { get { return right_center; } }
        public string Right { get { return right; } }
    }

    public static class DialogueCharactersConfigExtensions {
        /// <summary>
        /// Each of the five known slots returns its own field. Any other DialoguePosition value
        /// falls through the switch to string.Empty. Because this is an extension method, a null
        /// config throws as soon as a case reads a property.
        /// </summary>
        public static string GetValue(this DialogueCharactersConfig config, DialoguePosition position) {
            switch (position) {
                case DialoguePosition.Left:
                    return config.Left;
                case DialoguePosition.LeftCenter:
                    return config.LeftCenter;
                case DialoguePosition.Clue:
                    return config.Clue;
                case DialoguePosition.RightCenter:
                    return config.RightCenter;
                case DialoguePosition.Right:
                    return config.Right;
            }

            return string.Empty;
        }
    }
}
