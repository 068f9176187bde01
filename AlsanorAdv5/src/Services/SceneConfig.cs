/*
 * Describes one scene as read from JSON by Newtonsoft.Json, with nested unlock and adventure
 * settings, and derives numbers and asset names from it through extension methods. ChapterId,
 * ChapterNumber and IsHiddenObjectScene are ignored by JSON, so they stay null, 0 and false until
 * assigned after loading. Even so, the tracking index, the volume and every asset name built from
 * ChapterId read them. The chapter and scene number methods instead parse SceneId, which needs
 * three integer characters at index 0 and two at index 4.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class SceneConfig
    {
        [JsonProperty("id")]
        public string SceneId;

        [JsonProperty("wip")]
        public bool IsWorkInProgress = false;

        [JsonProperty("unlock")]
        public UnlockConfig Unlock = new UnlockConfig();

        [JsonProperty("adventure")]
        public AdventureConfig Adventure = new AdventureConfig();

        [JsonProperty("mastery")]
        public long[] Mastery = new long[0];

        [JsonProperty("clueids")]
        public string[] ClueIds = new string[0];

        /// <summary>
        /// When the JSON has no music key, the field initializer keeps this value; the DefaultValue
        /// attribute only tells Newtonsoft.Json which value counts as the default.
        /// </summary>
        [DefaultValue("mysterious_investigative_uncertain"), JsonProperty("music")]
        public string Music = "mysterious_investigative_uncertain";

        // Id of the chapter that this scene belongs to.
        [JsonIgnore]
        public string ChapterId;

        // Number of the chapter that this scene belongs to.
        [JsonIgnore]
        public int ChapterNumber;

        [JsonIgnore]
        public bool IsHiddenObjectScene;

        /// Total amount of clues in this scene.
        [JsonIgnore]
        public int TotalClues { get { return ClueIds.Length; } }

        public class AdventureConfig
        {
            [JsonProperty("cliffhanger")]
            public string CliffhangerId;

            [JsonProperty("after_cliffhanger")]
            public bool IsDialogueAfterCliffhanger;
        }

        public class UnlockConfig
        {
            [JsonProperty("stars")]
            public int Stars;

            [JsonProperty("flowers")]
            public int Flowers;
        }
    }

    public static class AdventureConfigExtensions
    {
        /// <summary>
        /// A null or empty CliffhangerId means no cliffhanger, so both cases return false.
        /// </summary>
        public static bool HasCliffhanger(this SceneConfig.AdventureConfig config)
        {
            return !string.IsNullOrEmpty(config.CliffhangerId);
        }
    }

    public static class SceneConfigTrackingExtensions
    {
        /// <summary>
        /// Combines the assigned ChapterNumber with the scene number parsed from SceneId, giving
        /// each chapter a block of MaxScenesPerChapter slots; for example, chapter 2, scene 3 gives
        /// MaxScenesPerChapter + 3, and chapter 1, scene 0 gives 0.
        /// </summary>
        public static int ToTrackingIndex(this SceneConfig config)
        {
            var chapter = config.ChapterNumber;
            var scene = config.GetSceneNumber();
            return (chapter - 1) * SceneConstants.MaxScenesPerChapter + scene;
        }
    }

    public static class SceneConfigExtensions
    {
        /// <summary>
        /// Parses the scene part of SceneId, so it throws on the same malformed ids as
        /// GetSceneNumber, then compares the number with SceneConstants.AdventureSceneId.
        /// </summary>
        public static bool IsAdventureScene(this SceneConfig config)
        {
            var sceneNumberString = GetSceneNumber(config);
            return sceneNumberString == SceneConstants.AdventureSceneId;
        }

        public static int GetChapterNumber(this SceneConfig config)
        {
            return int.Parse(config.GetChapterId());
        }

        /// <summary>
        /// Takes the first three characters of SceneId; for an id such as 012_05 this gives 012,
        /// which GetChapterNumber parses to 12, while ids shorter than three characters throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string GetChapterId(this SceneConfig config)
        {
            return config.SceneId.Substring(0, 3);
        }

        public static int GetSceneNumber(this SceneConfig config)
        {
            return int.Parse(config.GetSceneNumberString());
        }

        /// <summary>
        /// Takes the two characters at index 4 and 5 and does not check index 3; for 012_05 this
        /// gives 05, which GetSceneNumber parses to 5, so SceneId needs at least six characters.
        /// </summary>
        public static string GetSceneNumberString(this SceneConfig config)
        {
            return config.SceneId.Substring(4, 2);
        }

        /// <summary>
        /// Unlike ToTrackingIndex, this parses the chapter from SceneId and steps by
        /// MaxScenesPerChapter - 1 per chapter: chapter 1, scene 4 gives 4, and chapter 2, scene 3
        /// gives 3 + (MaxScenesPerChapter - 1).
        /// </summary>
        public static int GetGlobalSceneNumber(this SceneConfig config)
        {
            return config.GetSceneNumber() + (config.GetChapterNumber() - 1) * (SceneConstants.MaxScenesPerChapter - 1);
        }

        public static string SceneAssetBundleName(this SceneConfig config)
        {
            return string.Format("chapters/{0}/scene-{1}", config.ChapterId, config.SceneId);
        }

        public static string CliffhangerAssetBundleName(this SceneConfig config)
        {
            // The chapter id fills both placeholders, so a ChapterId of 012 yields
            // chapters/012/cliffhanger-012.
            return string.Format("chapters/{0}/cliffhanger-{0}", config.ChapterId);
        }

        public static string CliffhangerStreamName(this SceneConfig config)
        {
            return string.Format("chapters/{0}/cliffhanger-{0}-stream", config.ChapterId);
        }

        public static string CliffhangerAssetName(this SceneConfig config)
        {
            return string.Format("{0}/cliffhangers/{1}.mp4", AssetBundleConstants.BundleRoot, config.ChapterId);
        }

        public static string ChapterLocalesAssetBundleName(this SceneConfig config)
        {
            // The constant is joined into the format string, so any {0} inside
            // ChapterLocalesBundleFormat is also replaced by ChapterId; with development
            // localisation on, the dev path is put in front of the finished name.
            var assetbundleName =
                string.Format("chapters/{0}/" + AssetBundleConstants.ChapterLocalesBundleFormat, config.ChapterId);

            if (DevLocaUtils.IsUsingDevelopmentLocalisation())
            {
                assetbundleName = DevLocaUtils.PrependDevPath(assetbundleName);
            }

            return assetbundleName;
        }

        public static string LocalesDialoguesAssetName(this SceneConfig config, string locale)
        {
            // Arguments fill the format in this order: the DevLocaUtils path change as {0}, the
            // locale as {1} and ChapterId as {2}, and the hidden-object variant below adds SceneId
            // as {3}.
            return string.Format(
                AssetBundleConstants.LocaleSceneDialguesAssetNameFormat,
                DevLocaUtils.GetAssetPathChanges(), locale, config.ChapterId
                );
        }

        public static string LocalesHiddenObjectSceneItemsAssetName(this SceneConfig config, string locale)
        {
            return string.Format(
                AssetBundleConstants.LocaleHiddenObjectSceneItemsAssetNameFormat,
                DevLocaUtils.GetAssetPathChanges(), locale, config.ChapterId, config.SceneId
            );
        }

        public static string LocalesAdventureSceneLineAssetName(this SceneConfig config, string locale)
        {
            return string.Format(
                AssetBundleConstants.LocaleAdventureSceneLineAssetNameFormat,
                DevLocaUtils.GetAssetPathChanges(), locale, config.ChapterId
            );
        }

        public static string ChapterThumbnailsAssetBundleName(this SceneConfig config)
        {
            return string.Format("chapters/{0}/" + AssetBundleConstants.ChapterThumbnailsBundleFormat,
                config.ChapterId);
        }

        public static string ChapterThumbnailsAssetName(this SceneConfig config)
        {
            return string.Format(
                AssetBundleConstants.ChapterThumbnailsAssetNameFormat,
                config.ChapterId, config.GetSceneNumberString()
            );
        }

        public static string GetDialogueAssetBundleName(this SceneConfig config)
        {
            return string.Format("chapters/{0}/chapter-{0}-dialogue.hd", config.ChapterId);
        }

        public static string CluesAssetBundleName(this SceneConfig config)
        {
            var assetBundleFileName = string.Format(AssetBundleConstants.ClueBundleFormat, config.ChapterId);
            return string.Format("chapters/{0}/{1}", config.ChapterId, assetBundleFileName);
        }

        public static string GetDialogueGeneralAssetName(this SceneConfig config)
        {
            return string.Format(AssetBundleConstants.ChapterDialogueAssetNameFormat, config.ChapterId,
                "dialogues");
        }

        public static string GetDialogueAdventureAssetName(this SceneConfig config)
        {
            return string.Format(AssetBundleConstants.ChapterDialogueAssetNameFormat, config.ChapterId,
                "adventure");
        }

        public static string GetDialogueJournalAssetName(this SceneConfig config)
        {
            return string.Format(AssetBundleConstants.ChapterDialogueAssetNameFormat, config.ChapterId,
                "journal");
        }

        public static string ToChapterId(this int chapter)
        {
            // Zero-pads to at least three digits, matching the chapter part of SceneId: 7 gives
            // 007 and 12 gives 012, while 1234 stays 1234.
            return string.Format("{0:D3}", chapter);
        }

        public static int GetVolume(this SceneConfig config)
        {
            // Integer division groups chapters into volumes of MaxChaptersPerVolume: any
            // ChapterNumber from 1 up to that constant gives 1, and the next chapter starts volume
            // 2.
            return (config.ChapterNumber - 1) / SceneConstants.MaxChaptersPerVolume + 1;
        }
    }
}
