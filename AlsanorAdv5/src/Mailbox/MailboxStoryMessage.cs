/*
 * Builds a story letter from its story config. Init replaces the rewards with the one configured
 * reward and fills all texts from keys built on the zero-padded story id; the confirm button shows
 * the claim-reward text. The message also names the two assets it needs downloaded: a chapter
 * thumbnail for the background scene and a character image for the sender.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;


namespace Alsanor.Adv5.Mailbox
{
    public sealed class MailboxStoryMessage : MailboxMessage
    {
        public MailboxMessageConfig.MailboxStoryMessageConfig StoryConfig => Config.StoryConfig;

        /// <summary>
        /// The Id is the unpadded number, so story 7 has Id "7" while its text keys use "007".
        /// </summary>
        public override string Id => StoryConfig.Id.ToString();

        public override void Init(MailboxMessageState messageState, MailboxMessageConfig config)
        {
            base.Init(messageState, config);

            // Assigning a new list drops any rewards base.Init may have added, leaving exactly
            // one.
            Rewards = new List<RewardController>
            {
                RewardControllerFactory.Create(config.Reward)
            };

            // The 000 format pads to three digits: 7 becomes 007, 42 becomes 042, and 1234 stays
            // 1234.
            EnvelopeTitleText = LocalisationService.GetText($"message.story.{StoryConfig.Id:000}.title");
            EnvelopeAddressText = LocalisationService.GetText($"message.story.{StoryConfig.Id:000}.address");
            LetterSenderText = LocalisationService.GetText($"message.story.{StoryConfig.Id:000}.sender");
            LetterMessageText = LocalisationService.GetText($"message.story.{StoryConfig.Id:000}.text");
            ConfirmButtonText = GetClaimRewardText();
        }

        public MailboxDownloaderAsset GetSceneThumbnailAsset()
        {
            var sceneConfig = new SceneConfig
            {
                SceneId = Config.StoryConfig.BackgroundScene
            };
            // ChapterId is derived from the scene id and set before the bundle and asset names are
            // read.
            sceneConfig.ChapterId = sceneConfig.GetChapterId();
            return new MailboxDownloaderAsset
            {
                BundleName = sceneConfig.ChapterThumbnailsAssetBundleName(),
                AssetName = sceneConfig.ChapterThumbnailsAssetName()
            };
        }

        public MailboxDownloaderAsset GetCharacterAsset() =>
            new MailboxDownloaderAsset
            {
                BundleName = AssetBundleConstants.MailboxBundleName,
                AssetName = string.Format(AssetBundleConstants.MailboxCharacterAssetName, Config.Sender)
            };

        /// <summary>
        /// The order is fixed: thumbnail first, character second.
        /// </summary>
        public override List<MailboxDownloaderAsset> GetDownloadableAssets()
        {
            var list = new List<MailboxDownloaderAsset>();
            list.Add(GetSceneThumbnailAsset());
            list.Add(GetCharacterAsset());
            return list;
        }
    }
}
