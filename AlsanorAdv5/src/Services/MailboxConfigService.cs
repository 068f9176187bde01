/*
 * Answers queries over the mailbox message list given to Init, selecting messages by type, by a
 * story or notification unlock point in a scene, by id or name, or by time triggers. Each query
 * scans the list in order, and single-result queries return the first match. Init keeps the
 * caller's list itself, so later changes to that list show up here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Services
{
    using Notification = MailboxMessageConfig.MailboxNotifcationMessageConfig;

    public class MailboxConfigService
    {
        private List<MailboxMessageConfig> configs = new List<MailboxMessageConfig>();

        public void Init(List<MailboxMessageConfig> messageConfigs)
        {
            configs = messageConfigs;
        }

        public MailboxMessageConfig GetCampaignConfig()
        {
            return configs.FirstOrDefault(config => MailboxMessageType.Campaign == config.Type);
        }

        public MailboxMessageConfig GetAdminConfig()
        {
            return configs.FirstOrDefault(config => MailboxMessageType.AdminTool == config.Type);
        }

        public OptionalResult<MailboxMessageConfig> GetStoryConfigIfUnlocked(SceneState scene)
        {
            // Story messages unlock once the scene's clue count reaches the configured clue or
            // passes it: unlock clue 3 matches with 3 or with 5 clues found.
            return configs
                .Where(config => !config.StoryConfig.IsNull())
                .FirstOrDefault(config => (scene.Id == config.StoryConfig.UnlockScene && scene.Clues >= config.StoryConfig.UnlockClue));
        }

        public OptionalResult<MailboxMessageConfig> GetNotificationConfigIfUnlocked(SceneState scene)
        {
            // Unlike story messages, notifications need the exact clue count, so unlock clue 3
            // matches only when Clues is 3.
            return configs
                .Where(config => !config.NotificationConfig.IsNull())
                .FirstOrDefault(config => scene.Id == config.NotificationConfig.UnlockScene && scene.Clues == config.NotificationConfig.UnlockClue);
        }

        public OptionalResult<MailboxMessageConfig> GetStoryConfig(string storyConfigId)
        {
            int storyId;
            // Text that fails to parse leaves storyId at 0, which is then compared like any other
            // id.
            int.TryParse(storyConfigId, out storyId);
            return configs
                .Where(config => !config.StoryConfig.IsNull())
                .FirstOrDefault(config => config.StoryConfig.Id == storyId);
        }

        public OptionalResult<MailboxMessageConfig> GetNotificationConfig(string notificationName)
        {
            return configs
                .Where(config => MailboxMessageType.Notification == config.Type)
                .FirstOrDefault(config => config.NotificationConfig.Name == notificationName);
        }

        public IEnumerable<string> GetAllValidTimedNotificationNames(DateTime time, DateTime firstLogin, DateTime lastLogin)
        {
            // A notification qualifies if any one trigger holds: its start–end window contains
            // time, the days since first login fall in one of its ranges, or enough days have
            // passed since last login.
            return configs
                .Where(config => MailboxMessageType.Notification == config.Type)
                .Where(config =>
                    config.NotificationConfig.IsTimeBasedNotificationRunningAt(time)
                    || config.NotificationConfig.IsTriggeredByFirstLoginDate(firstLogin, time)
                    || config.NotificationConfig.IsTriggeredByLastLoginDate(lastLogin, time))
                .Select(config => config.NotificationConfig.Name);
        }

        public IEnumerable<MailboxMessageConfig> GetAllNotifications()
        {
            return configs.Where(config => MailboxMessageType.Notification == config.Type);
        }
    }
}
