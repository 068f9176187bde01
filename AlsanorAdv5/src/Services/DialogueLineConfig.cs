/*
 * Describes one dialogue line as Unity-serialized data: the scene and clue it belongs to, a type
 * string, the speaker and mood, the text key, and per-slot positions, moods and outfits. Every
 * value is exposed read-only through properties. The three constructors differ only in which of
 * speaker and identifier they override.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services {
    [Serializable]
    public class DialogueLineConfig {
        /// <summary>
        /// Lists the four character slots from left to right and leaves out Clue.
        /// </summary>
        public static readonly List<DialoguePosition> DialoguePositions = new List<DialoguePosition> { DialoguePosition.Left, DialoguePosition.LeftCenter, DialoguePosition.RightCenter, DialoguePosition.Right };
        [SerializeField] int scene;
        [SerializeField] int clue;
        /// <summary>
        /// Type parses this string through EnumCache on every read, passing DialogueType.Before as
        /// the fallback value.
        /// </summary>
        [SerializeField] string type = "Before";
        /// <summary>
        /// A line whose data omits speaker or mood keeps the defaults from DialogueConfigService.
        /// </summary>
        [SerializeField] string speaker = DialogueConfigService.DefaultCharacter;
        [SerializeField] string mood = DialogueConfigService.DefaultMood;
        [SerializeField] DialogueCharactersConfig positions;
        [SerializeField] DialogueCharactersConfig moods;
        [SerializeField] DialogueCharactersConfig outfits;
        /// <summary>
        /// Exposed as TextKey.
        /// </summary>
        [SerializeField] string identifier = string.Empty;

        public DialogueLineConfig() { }

        /// <summary>
        /// Only the text key is set, so speaker, mood and type keep their field defaults.
        /// </summary>
        public DialogueLineConfig(string identifier) { this.identifier = identifier; }

        /// <summary>
        /// The mood keeps its default.
        /// </summary>
        public DialogueLineConfig(string speaker, string identifier) {
            this.speaker = speaker;
            this.identifier = identifier;
        }

        public int Scene { get { return scene; } }
        public int Clue { get { return clue; } }
        public DialogueType Type { get { return EnumCache<DialogueType>.TryParse(type, DialogueType.Before); } }
        public string SpeakerName { get { return speaker; } }
        public string Mood { get { return mood; } }
        public string TextKey { get { return identifier; } }
        public DialogueCharactersConfig Positions { get { return positions; } }
        public DialogueCharactersConfig Moods { get { return moods; } }
        public DialogueCharactersConfig Outfits { get { return outfits; } }
    }
}
