/*
 * Collects the asset bundle names, bundle paths, asset path templates and regular expressions for
 * the content under BundleRoot. The *Format strings are string.Format templates that take ids such
 * as chapter numbers, languages or names. The *Pattern strings are regexes that recognise such
 * names and read values back out through named or numbered groups. All fields are static and are
 * set once, in textual order, so later fields can be built from earlier ones. Two helpers at the
 * end build and split character and mood names joined by an underscore.
 */
using UnityEngine;
using System;

namespace Alsanor.Adv5.Core
{
	using WaitForSeconds = UnityEngine.WaitForSeconds;
	using WaitForEndOfFrame = UnityEngine.WaitForEndOfFrame;

	/// <summary>
	/// Managing all asset bundle constants. All constants referening an Asset bundle name or asset path are located here.
	/// </summary>
	public static class AssetBundleConstants {
		/// <summary>
		/// Prefix of the full asset paths below, which are joined onto it when the type is
		/// initialized.
		/// </summary>
		public static readonly string BundleRoot = "Assets/Content";

        public static readonly string BundledGameLocalesBundleName = "bundled-game-locale";
        /// <summary>
        /// Static fields are initialized in textual order, so the bundle name must stay above this
        /// line; otherwise the path would be formatted from null and come out as "locale/".
        /// </summary>
        public static readonly string BundledGameLocalesBundlePath = string.Format("locale/{0}", BundledGameLocalesBundleName);
        public static readonly string BundledGameLocalesAssetName = "bundled_texts.json";
		/// <summary>
		/// With "en" this gives "Assets/Content/locales/en/bundled_texts.json".
		/// </summary>
		public static readonly string BundledGameLocalesAssetNameFormat = BundleRoot + "/locales/{0}/" + BundledGameLocalesAssetName;

        public static readonly string PeerNamesLocalesBundleName = "peer-names-locale";
        public static readonly string PeerNamesLocalesBundlePath = string.Format("locale/{0}", PeerNamesLocalesBundleName);
        public static readonly string PeerNamesLocalesAssetName = "peer_names.json";

        public static readonly string GameLocalesBundleName = "game-locale";
        public static readonly string GameLocalesBundlePath = string.Format("locale/{0}", GameLocalesBundleName);
        public static readonly string GameLocalesAssetName = "texts.json";

		/// <summary>
		/// The language group may be empty. Because .* is greedy, a path with further subfolders
		/// puts everything up to the last separator into the feature group.
		/// </summary>
		public static readonly string FeatureDialogueLocalesSourcePattern = "(?<language>[\\w-]*)[\\/\\\\](?<feature>jj-.*)[\\/\\\\]"; // zh-Hant/jj-easter-egg/dialog_easter_egg.json
		public static readonly string FeatureDialogueLocalesBundleFormat = "{0}-locale";
		public static readonly string FeatureDialogueLocalesBundlePattern = "jj-.*-locale";
		public static readonly string PhotobookLocalesAssetName = "photobook.json";
		public static readonly string LandmarksLocalesAssetName = "landmarks.json";
        public static readonly string MailboxLocalesAssetName = "mailbox.json";
		
		/// <summary>
		/// The chapter must have at least three digits, so "chapter-01" does not match. Either
		/// slash or backslash is accepted as a separator.
		/// </summary>
		public static readonly string ChapterLocalesSourcePattern = "(?<language>[\\w-]*)[\\/\\\\]chapter-(?<chapter>\\d{3,})[\\/\\\\]"; // en/chapter-001/xyz.json
		public static readonly string ChapterLocalesBundleFormat = "chapter-{0}-locale";
		/// <summary>
		/// This is the inverse of ChapterLocalesBundleFormat: "chapter-001-locale" yields chapter
		/// "001", while formatting with 1 gives "chapter-1-locale", which does not match.
		/// </summary>
		public static readonly string ChapterLocalesBundlePattern = "chapter-(?<chapter>\\d{3,})-locale";
		
		/// <summary>
		/// {0} is joined directly onto BundleRoot with no separator, and {2} appears twice, so
		/// ("/x","en","001") gives
		/// "Assets/Content/x/locales/en/chapter-001/jj-chapter-001-dialogues.json".
		/// </summary>
		public static readonly string LocaleSceneDialguesAssetNameFormat = BundleRoot + "{0}/locales/{1}/chapter-{2}/jj-chapter-{2}-dialogues.json";
		/// <summary>
		/// Unlike the neighbouring templates, the last segment takes a fourth argument, {3},
		/// instead of repeating the chapter.
		/// </summary>
		public static readonly string LocaleHiddenObjectSceneItemsAssetNameFormat = BundleRoot + "{0}/locales/{1}/chapter-{2}/jj-items-{3}.json";
        public static readonly string LocaleAdventureSceneLineAssetNameFormat = BundleRoot + "{0}/locales/{1}/chapter-{2}/jj-chapter-{2}-adventure.json";
        public static readonly string LocaleJournalAssetNameFormat = BundleRoot + "{0}/locales/{1}/chapter-{2}/jj-chapter-{2}-journal.json";
        public static readonly string LocalePeerNamesAssetNameFormat = BundleRoot + "/locales/{0}/peer_names.json";

        public static readonly string LandmarkDialoguesAssetBundleNameFormat = "locale/jj-landmarks-{0}-locale";
        /// <summary>
        /// {1} is used for both the folder and the file name, so ("en","x") gives
        /// "Assets/Content/locales/en/jj-landmarks-x/jj-landmarks-x.json".
        /// </summary>
        public static readonly string LandmarkDialogueAssetNameFormat = BundleRoot + "/locales/{0}/jj-landmarks-{1}/jj-landmarks-{1}.json"; 

		/// <summary>
		/// Pass the chapter already padded to three digits; "chapter-7-thumbnails" would not match
		/// ChapterThumbnailsBundlePattern.
		/// </summary>
		public static readonly string ChapterThumbnailsBundleFormat = "chapter-{0}-thumbnails";
		public static readonly string ChapterThumbnailsBundlePattern = "chapter-(?<chapter>\\d{3,})-thumbnails"; //format {3} digits with leasing 00 + "-thumbnails"
		public static readonly string ChapterThumbnailsAssetNameFormat = BundleRoot + "/thumbnails/{0}/{1}_thumbnail.png";


		/// <summary>
		/// {0} appears twice: "001" gives "chapters/001/chapter-001-journal".
		/// </summary>
		public static readonly string JournalPhotosBundlePathFormat = "chapters/{0}/chapter-{0}-journal";
		public static readonly string JournalPhotosAssetNameFormat = BundleRoot + "/journal/{0}/{1}.png";

		//Scenes
		public static readonly string SceneRootName = "Scene_Root";

		/// <summary>
		/// These patterns have no anchors. "012-06" matches this pattern and AllScenesIdPattern,
		/// while "012-03" matches the hidden-object pattern and AllScenesIdPattern; in each case id
		/// is the whole "chapter-scene" text.
		/// </summary>
		public static readonly string AdventureSceneIdPattern = "(?<id>(?<chapter>\\d{3,})-(?<scene>06))";
		public static readonly string HiddenObjectSceneIdPattern = "(?<id>(?<chapter>\\d{3,})-(?<scene>0[1-5]))";
		public static readonly string AllScenesIdPattern = "(?<id>(?<chapter>\\d{3,})-(?<scene>0[1-6]))";

		
		//Characters
		public static readonly string CharacterBundleFormat = "character-{0}";
		public static readonly string CharacterBundlePathFormat = "characters/character-{0}";

		public static readonly string DialogueCharacterBundleFormat = "dialogue-character-volume{0}-{1}-{2}";
		public static readonly string DialogueCharacterBundlePathFormat = "characters_dialogues/dialogue-character-volume{0}-{1}-{2}";

		public static readonly string CharacterAdventureBundleFormat = "character_adventure-{0}-{1}";
		public static readonly string CharacterAdventureBundlePathFormat = "characters_adventure/character_adventure-{0}-{1}";

		public static readonly string CharacterAdventureHeadsBundleFormat = "adventure-character-volume{0}-{1}-{2}";
		public static readonly string CharacterAdventureHeadsBundlePathFormat = "characters_adv_heads/adventure-character-volume{0}-{1}-{2}";

		//Dialogues

		public static readonly string ChapterDialogueBundleFormat = "chapter-{0}-dialogue";
		public static readonly string ChapterDialogueBundlePattern = "chapter-(?<chapter>\\d{3,})-dialogue";
		public static readonly string DialogueBackgroundBundlePathFormat = "dialogues/{0}";
        public static readonly string DialogueBackgroundBundleFormat = "{0}_backgrounds";

		/// <summary>
		/// ("001","outro") gives "Assets/Content/dialogue/jj-chapter-001-outro.json".
		/// </summary>
		public static readonly string ChapterDialogueAssetNameFormat = BundleRoot + "/dialogue/jj-chapter-{0}-{1}.json"; //name strcuture jj-chapter-<cnt>-<dialog/outro>  
        public static readonly string LandmarkDialogueBackgroundFormat = "{0}-{1}";

		//Music
		public static readonly string IntroMusicName = "intro";
		public static readonly string IslandMusicName = "island";
		public static readonly string MusicBundleFormat = "music-{0}";
		/// <summary>
		/// The captured name is in unnamed group 1 and may be empty, because \w* also matches
		/// "music-".
		/// </summary>
		public static readonly string MusicBundlePattern = "music-(\\w*)";
        public static readonly string SFXBundleFormat = "sfx";
        public static readonly string SFXBundlePattern = "sfx";

        //Mailbox
        public static readonly string MailboxBundleName = "mailbox/mailbox";
		/// <summary>
		/// Although not named *Format, this is a template: {0} is the file name without ".png".
		/// </summary>
		public static readonly string MailboxCharacterAssetName = BundleRoot + "/mailbox/characters/{0}.png";
		public static readonly string MailboxCustomImageAssetName = BundleRoot + "/mailbox/custom_images/{0}.png";
		public static readonly string MailboxBundleFormat = "mailbox";

		//Aviary
		public static readonly string AviaryBirdsUIBundleFormat = "aviary-{0}";
		public static readonly string AviaryEggsBundleName = "aviary-eggs";

		//Clues
		public static readonly string ClueBundleFormat = "chapter-{0}-clues";
		public static readonly string ClueBundlePattern = "chapter-(?<chapter>\\d{3,})-clues";
		public static readonly string ClueBundlePathFormat = "chapters/{0}/{1}";

		//Landmarks
		public static readonly string LandmarkBundlePattern = "icons_\\S+"; //icons_{0}
		public static readonly string LandmarkBundlePathFormat = "landmarks/icons_{0}";
		/// <summary>
		/// {0} appears twice: ("x","1") gives "Assets/Content/landmarks/icons_x/icons_x_1.png".
		/// </summary>
		public static readonly string LandmarkAssetNameFormat = BundleRoot +"/landmarks/icons_{0}/icons_{0}_{1}.png";
		public static readonly string LandmarkSpriteNameFormat = "icons_{0}_{1}";

		//Aviary
		public static readonly string AviaryEggsBundlePathFormat = "aviary/aviary-eggs";
		public static readonly string AviaryBirdsBundlePathFormat = "aviary/aviary-{0}_bird";
		public static readonly string AviaryBirdsSpriteNameFormat = "icons_{0}_{1}";
		
		//Journals
		public static readonly string JournalBundleFormat = "chapter-{0}-journal";
		public static readonly string JournalBundlePattern = "chapter-(?<chapter>\\d{3,})-journal"; //format "chapter-001-journal"

		//Seasonals
		public static readonly string SeasonalBundleFormat = "season-{0}";
		public static readonly string SeasonalBundlePathFormat = "seasonals/season-{0}";
		/// <summary>
		/// Group 1 captures everything after "season-", including further hyphens.
		/// </summary>
		public static readonly string SeasonalBundlePattern = "season-(.*)";

		//Cliffhanger
		public static readonly string CliffhangerVideoExtension = ".mp4";
		public static readonly string CliffhangerLengthExtension = "_length.txt";

		//Photobook
		public static readonly string CharacterPhotoBundlePattern = "(\\d*)_(image)";
		public static readonly string CharacterPhotoThumbnailsBundleFormat = "character_photos_thumbnails";
		/// <summary>
		/// Evaluates to "character_photos/thumbnails/character_photos_thumbnails".
		/// </summary>
		public static readonly string CharacterPhotoThumbnailsBundle = "character_photos/thumbnails/" + CharacterPhotoThumbnailsBundleFormat;
		public static readonly string CharacterPhotoBundleFormat = "{0}_image";
		public static readonly string CharacterPhotoBundle = "character_photos/{0}";

		//Character cards
		public static readonly string CharacterCardBundleFormat = "card_{0}";
		public static readonly string CharacterCardBundlePathFormat = "character_cards/card_{0}";
		/// <summary>
		/// Only lowercase ASCII letters, at least one, are captured as name; uppercase letters or
		/// digits end the match.
		/// </summary>
		public static readonly string CharacterCardBundlePattern = "card_(?<name>[a-z]+)";

		//Player profile avatar
		public static readonly string PlayerAvatarBundleFormat = "player_profile_avatar_{0}";
		public static readonly string PlayerAvatarBundlePathFormat = "player_profiles/player_profile_avatar_{0}";
		/// <summary>
		/// The numeric id may be empty; group 2 captures the quality suffix, either hd or sd with
		/// or without .meta.
		/// </summary>
		public static readonly string PlayerAvatarBundlePattern = "player_profile_avatar_(\\d*)\\.(hd|hd.meta|sd|sd.meta)";

        //Island BG
        public static readonly string IslandBackgroundBundleFormat = "island_background-v{0}-{1}";
        public static readonly string IslandBackgroundBundlePathFormat = "island_backgrounds/island_background-v{0}-{1}";

        //Club avatar
        public static readonly string ClubAvatarBundleFormat = "club-{0}";
		public static readonly string ClubAvatarBundlePathFormat = "clubs/club-{0}";
		public static readonly string ClubAvatarBundlePattern = "club-avatars\\.(hd|hd.meta|sd|sd.meta)";

		// asset bundleModifier
		public static readonly string HD = "hd";
		public static readonly string SD = "sd";

		// localisation dev bundles
		public static string LocalisationDevIdentifier = "dev";
		public static string LocalisationDevBundleModifier = "-" + LocalisationDevIdentifier;

		/// <summary>
		/// Drops the id and one separator character without checking that the prefix matches:
		/// ("abc_happy","abc") gives "happy". A string exactly as long as the id plus one gives "",
		/// and a shorter one throws ArgumentOutOfRangeException.
		/// </summary>
		public static string GetMoodFromCharacterMood(string characterAndMood, string characterId)
		{
			return characterAndMood.Substring(characterId.Length + 1);
		}

		/// <summary>
		/// Joins with "_" and lowercases with the current culture, so ("Abc","Happy") gives
		/// "abc_happy". GetMoodFromCharacterMood then returns the mood in lowercase.
		/// </summary>
		public static string GetSpeakerMoodName(string characterId, string mood)
		{
			return string.Format("{0}_{1}",characterId,mood).ToLower();
		}
	}
}
