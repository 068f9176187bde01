/*
 * Collects fixed name markers, prefixes and one regex pattern as static readonly strings for
 * shared use. The values are plain text and hold no logic.
 */
using UnityEngine;

namespace Alsanor.Adv5.Tools
{
    public static class PSDConstants
    {
        public static readonly string CoverIdentifier = "cover";
        public static readonly string ItemIdentifier = "item";
        public static readonly string CastIdentifier = "cast";
        public static readonly string ClueIdentifier = "clue";
        public static readonly string BlockerIdentifier = "blocker_";
        public static readonly string BackgroundIdentifier = "background";
        public static readonly string DialogueBackgroundIdentifier = "dialogue_background";
        public static readonly string HitIdentifier = "hit";
        public static readonly string OriginIdentifier = "origin";
        public static readonly string Shadow = "shadow";
        public static readonly string MainSceneIdentifier = "main";
        public static readonly string MiniScenePrefix = "mini_";
        public static readonly string IgnorePrefix = "//";
        public static readonly string UIIdentifier = "UI";
        /// <summary>
        /// Captures the digits after frame_, so frame_12 gives frame 12. Because \d* allows zero
        /// digits, frame_ on its own also matches, with an empty frame group.
        /// </summary>
        public static readonly string AnimationPattern = @"frame_(?<frame>\d*)";
        public static readonly string ShopIdentifier = "shop";
        public static readonly string SceneThumbnailIdentifier = "thumbnail";
    }
}
