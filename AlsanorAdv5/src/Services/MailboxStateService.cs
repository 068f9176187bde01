/*
 * Keeps an in-memory mailbox view in step with the persisted MailboxState and with the Helpshift
 * campaign inbox. Init has to run first, because most methods read or write State.Messages. The
 * Fetch methods first change State.Messages by adding story, shrub, timed and purchase entries and
 * removing stale ones, then rebuild the cached message lists through MailboxMessageFactory.
 * Campaign and club messages exist only in those caches. GetInboxMessages and GetMemoryBoxMessages
 * merge and sort the caches, SetMessageRead dispatches on the message's runtime type, and the
 * Track methods send a "mailbox" event for each received message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpshift;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Mailbox;
using Alsanor.Core.Extensions;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services {
    public class MailboxStateService {
        readonly Log Log = NLog.Log.Logger<MailboxStateService>();

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public MailboxConfigService MailboxConfigService { private get; set; }

        [Inject]
        public RewardControllerFactory RewardControllerFactory { private get; set; }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public MailboxMessageFactory MailboxMessageFactory { private get; set; }

        [Inject]
        public IHelpshiftService HelpshiftService { private get; set; }

        [Inject]
        public MailboxDownloader MailboxDownloader { private get; set; }

        [Inject]
        public MetaStateService MetaStateService { private get; set; }

        [Inject]
        public IsoItemConfigService IsoItemConfigService { private get; set; }

        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }

        [Inject]
        public PersonalisationConfigService PersonalisationConfigService { private get; set; }

        /// <summary>
        /// Campaign messages are held only in memory and matched by HelpshiftIdentifier. Every
        /// entry must be a MailboxCampaignMessage, because UpdateHelpshiftInboxMessages and
        /// HasUnreadMessages cast each one.
        /// </summary>
        readonly List<MailboxMessage> helpshiftMessages = new List<MailboxMessage>();
        /// <summary>
        /// Rebuilt as a whole by CreateStoryMessages from State. Unread entries feed the inbox and
        /// read entries feed the memory box.
        /// </summary>
        IEnumerable<MailboxStoryMessage> storyMessages = new List<MailboxStoryMessage>();
        /// <summary>
        /// Replaced as a whole by FetchAdminMessages. An entry leaves only when
        /// SetAdminMessageAsRead removes it, so every entry counts as unread.
        /// </summary>
        List<MailboxMessage> adminMessages = new List<MailboxMessage>();
        /// <summary>
        /// Rebuilt from State by CreateNotificationMessages. That rebuild also drops any club
        /// message that AddClubMessage put here, since club messages are never stored in State.
        /// </summary>
        List<MailboxMessage> notificationMessages = new List<MailboxMessage>();

        public MailboxState State { get; private set; }

        /// <summary>
        /// Every later call that touches State.Messages relies on this assignment.
        /// </summary>
        public void Init(MailboxState state)
        {
            State = state;
        }

        public void FetchAdminMessages()
        {
            // When no admin config exists, the previous adminMessages list is kept unchanged and
            // only a warning is logged.
            var config = MailboxConfigService.GetAdminConfig();
            if (config.IsNotNull()) {
                // Each stored admin entry is paired with the one shared admin config.
                adminMessages = State.GetAdminMessages()
                    .Select(adminMessage => MailboxMessageFactory.CreateAdminMessage(adminMessage, config))
                    .ToList();
            } else {
                Log.Warn("missing admin command config ...");
            }
        }

        public void AddHelpshiftInboxMessage(HelpshiftInboxMessage message)
        {
            var campaignConfig = MailboxConfigService.GetCampaignConfig();
            // All campaign messages share the single campaign config. The Helpshift message is
            // wrapped in an OptionalResult for the factory.
            var campaignMessage = MailboxMessageFactory.CreateCampaignMessage(campaignConfig, OptionalResult.Create(message));
            helpshiftMessages.Add(campaignMessage);

            // TrackReceivedCampaignMessage sends its event only while GetSeenStatus is false, so
            // tracking has to come before MarkMessageAsSeen.
            TrackReceivedCampaignMessage(campaignMessage);

            campaignMessage.MarkMessageAsSeen();
            MailboxDownloader.Download(new List<MailboxMessage> {campaignMessage});
        }

        public void AddClubMessage(string messageName, string clubId, string clubName, string senderName)
        {
            // msgConfig.Value is read below without a HasValue check, so messageName has to name a
            // configured notification.
            var msgConfig = MailboxConfigService.GetNotificationConfig(messageName);

            var messageState = new MailboxMessageState {
                CreatedDate = Scheduler.UtcNow,
                MessageType = MailboxMessageType.Notification,
                Name = messageName,
                Id = Guid.NewGuid().ToString(), // different instances of the same message are possible here
                Unread = true
            };

            // The message goes only into the in-memory list, never into State. The next
            // CreateNotificationMessages clears that list, and this message is lost.
            notificationMessages.Add(MailboxMessageFactory.CreateClubNotificationMessage(messageState, msgConfig.Value, clubId, clubName, senderName));
        }

        /// <summary>
        /// The older names of FetchAdminMessages and FetchAndUpdateStoryProgress.
        /// </summary>
        public void UpdateAdminMessages()
        {
            FetchAdminMessages();
        }

        public void UpdateStoryProgress()
        {
            FetchAndUpdateStoryProgress();
        }

        /// <summary>
        /// Makes the campaign messages those of the given inbox: the ones it no longer holds are
        /// dropped, and each new one is added as AddHelpshiftInboxMessage adds it.
        /// </summary>
        public void UpdateHelpshiftInboxMessages(List<HelpshiftInboxMessage> inboxMessages)
        {
            // Example: the cache holds ids A and B and the inbox holds B and C. A is removed, B
            // stays as it is, and C is added, tracked and downloaded through
            // AddHelpshiftInboxMessage.
            var ids = inboxMessages.Select(message => message.GetIdentifier()).ToList();
            helpshiftMessages.RemoveAll(m => !ids.Contains(((MailboxCampaignMessage) m).HelpshiftIdentifier));
            // This list is built after the removal and is not updated inside the loop. An id
            // already cached is therefore not added again, but an id listed twice in inboxMessages
            // is added twice.
            var known = helpshiftMessages.Select(m => ((MailboxCampaignMessage) m).HelpshiftIdentifier).ToList();
            foreach (var message in inboxMessages.Where(message => !known.Contains(message.GetIdentifier())))
            {
                AddHelpshiftInboxMessage(message);
            }
        }

        public void FetchAndUpdateStoryProgress()
        {
            // The order matters. New ids are found before anything is stored, so stories already
            // in State are filtered out. CreateStoryMessages runs last so that the cache includes
            // the new entries.
            var newMessageIds = GetNewAvailableStoryMessageIds();
            AddStoryMessagesToGamestate(newMessageIds);
            CreateStoryMessages();
        }

        public void FetchAndUpdateNotificationMessages()
        {
            // Cleanup runs first, so the later steps, which read config values without a check,
            // only see entries that still have a config. CreateNotificationMessages runs last so
            // the cache reflects every change made to State.
            CleanupNotificationMessagesFromState();
            AddNewShrubMessagesToGameState();
            AddTimedNotificationMessagesToGameState();
            AddPurchaseNotificationMessagesToGameState();
            CreateNotificationMessages();
        }

        public List<MailboxMessage> GetInboxMessages()
        {
            // The inbox holds all campaign and admin messages, but only the unread notification
            // and story messages, sorted newest first.
            return helpshiftMessages
                .Concat(adminMessages)
                .Concat(GetUnreadNotificationMessages())
                .Concat(GetUnreadStoryMessages())
                .OrderByDescending(message => message.CreatedDate)
                .ToList();
        }

        public List<MailboxMessage> GetMemoryBoxMessages()
        {
            // Read story messages fill the memory box, newest first.
            return GetReadStoryMessages()
                .OrderByDescending(message => message.CreatedDate)
                .ToList();
        }

        public bool HasUnreadMessages()
        {
            // Campaign messages count by their own read status. Admin messages count whenever any
            // exist. Story and notification messages count by IsUnread.
            return helpshiftMessages.Any(m => !((MailboxCampaignMessage)m).GetReadStatus())
                   || GetUnreadStoryMessages().Any()
                   || adminMessages.Any()
                   || GetUnreadNotificationMessages().Any();
        }

        public bool HasAnyMessages()
        {
            // Only unread story and notification messages count here; read story messages in the
            // memory box do not.
            return helpshiftMessages.Any()
                   || GetUnreadStoryMessages().Any()
                   || adminMessages.Any()
                   || GetUnreadNotificationMessages().Any();
        }

        /// <summary>
        /// The branch is chosen by runtime type. A null message, or one of any other type, matches
        /// no branch, and nothing happens.
        /// </summary>
        public void SetMessageRead(MailboxMessage message)
        {
            if (message is MailboxStoryMessage) {
                SetStoryMessageAsRead(message);
            } else if (message is MailboxAdminMessage) {
                SetAdminMessageAsRead(message as MailboxAdminMessage);
            } else if (message is MailboxCampaignMessage) {
                SetCampaignMessageAsRead(message as MailboxCampaignMessage);
            } else if (message is MailboxNotificationMessage) {
                SetNotificationMessageAsRead(message as MailboxNotificationMessage);
            }
        }

        /// <summary>
        /// Only admin-tool and notification entries are tracked on arrival. No cache is updated
        /// here, so the entry appears in the inbox only after the matching list is rebuilt.
        /// </summary>
        public void AddMessage(MailboxMessageState message)
        {
            State.Messages.Add(message);
            if (message.MessageType == MailboxMessageType.AdminTool) {
                TrackAdminMessageReceived(message);
            } else if (message.MessageType == MailboxMessageType.Notification) {
                TrackNotificationMessageReceived(message);
            }
        }

        public void AddNotificationMessages(List<string> notificationTypes)
        {
            // Entries go to State only. They reach notificationMessages on the next
            // CreateNotificationMessages.
            foreach (var notificationType in notificationTypes) {
                var messageState = new MailboxMessageState {
                    CreatedDate = Scheduler.UtcNow,
                    MessageType = MailboxMessageType.Notification,
                    Name = notificationType,
                    Id = Guid.NewGuid().ToString(), // different instances of the same message are possible here
                    Unread = true
                };

                AddMessage(messageState);
            }
        }

        public void AddSceneProgressNotificationMessage()
        {
            // Only the last scene in Scenes is checked. Last throws if Scenes is empty.
            var scene = SceneStateService.Scenes.Last();
            var sceneMessage = MailboxConfigService.GetNotificationConfigIfUnlocked(scene);
            // Nothing is added when that scene has no unlocked notification config.
            if (sceneMessage.HasValue) {
                AddNotificationMessages(new List<string> {sceneMessage.Value.NotificationConfig.Name});
            }
        }

        protected virtual void CreateNotificationMessages()
        {
            // The cache is rebuilt from State alone, so anything not stored in State is dropped.
            notificationMessages.Clear();

            var notifications = State.GetNotificationMessages();
            foreach (var notification in notifications) {
                var messageConfig = MailboxConfigService.GetNotificationConfig(notification.Name);
                // Calling Value without a check is safe here only because
                // RemoveNotificationsWithMissingConfigs already ran in
                // FetchAndUpdateNotificationMessages.
                notificationMessages.Add(MailboxMessageFactory.CreateNotificationMessage(notification, messageConfig.Value));
            }
        }

        protected virtual bool IsVisitFriendsFeatureUnlocked()
        {
            // The feature counts as unlocked only when the player has an item with config id
            // "visit_friends" and SceneStateService reports that item's config as unlocked.
            var visitFriendsIsoItem = IsoItemStateService.PlayerIsoItems.FindUniqueItemWithConfigId("visit_friends");
            return visitFriendsIsoItem.HasValue && SceneStateService.IsIsoItemUnlocked(visitFriendsIsoItem.Value.Config);
        }

        void AddPurchaseNotificationMessagesToGameState()
        {
            var currentSpentAmount = PersonalisationConfigService.CurrentSpentAmount();
            var messageConfig = MailboxConfigService.GetNotificationConfig("Purchase");

            // A zero SpendDelta returns early, which keeps the division below from running with
            // it. Spending of zero or less also adds nothing.
            if (currentSpentAmount <= 0 || messageConfig.HasNothing || messageConfig.Value.NotificationConfig.SpendDelta == 0) {
                return;
            }

            // Example: spent 25 with SpendDelta 10 gives 2. If State holds 1, it becomes 2 and one
            // "Purchase" notification is added. A jump from 1 to 4 still adds just one.
            var purchaseDeltaMultiplier = (int)(currentSpentAmount / messageConfig.Value.NotificationConfig.SpendDelta);
            if (purchaseDeltaMultiplier <= State.PurchaseDeltaMultiplier) {
                return;
            }

            State.PurchaseDeltaMultiplier = purchaseDeltaMultiplier;
            AddNotificationMessages(new List<string> {"Purchase"});
        }

        void AddTimedNotificationMessagesToGameState()
        {
            // Names of timed notifications valid for the current time, the account creation time
            // and the last session start.
            var notifications = MailboxConfigService.GetAllValidTimedNotificationNames(
                Scheduler.UtcNow,
                MetaStateService.CreatedTimestamp(), MetaStateService.LastSessionStart());

            // Except compares by name against every stored notification, read or unread, and also
            // removes duplicates. Each timed notification is stored at most once while its entry
            // remains.
            var messagesToAdd = notifications.Except(State.GetNotificationMessages().Select(msg => msg.Name)).ToList();
            AddNotificationMessages(messagesToAdd);
        }

        void CleanupNotificationMessagesFromState()
        {
            RemoveNotificationsWithMissingConfigs();
            RemoveNotificationsThatExpired();
            RemoveNotificationsAlreadyReadAndNotRunning();
            RemoveNotificationsAlreadyReadAndHaveSceneUnlock();
        }

        void RemoveNotificationsWithMissingConfigs()
        {
            var messagesWithMissingConfig = State.GetNotificationMessages().Where(msg => !MailboxConfigService.GetNotificationConfig(msg.Name).HasValue).ToList();
            RemoveMessagesFromGameState(messagesWithMissingConfig, "Notification removed due to missing configuration: {0}");
        }

        void RemoveNotificationsThatExpired()
        {
            var expiredMessages = new List<MailboxMessageState>();
            foreach (var message in State.GetNotificationMessages().ToList()) {
                var messageConfig = MailboxConfigService.GetNotificationConfig(message.Name);
                // An entry is removed if it has expired under its config, or if it is a shrub
                // notification that has expired.
                if (message.HasExpired(messageConfig.Value, Scheduler) || message.IsExpiredShrubNotification(IsoItemConfigService, Scheduler)) {
                    expiredMessages.Add(message);
                }
            }

            RemoveMessagesFromGameState(expiredMessages, "Notification message expired and removed from game state: {0}");
        }

        void RemoveNotificationsAlreadyReadAndNotRunning()
        {
            // Removes read entries whose time-based window has finished, judged from account
            // creation, last session start and now.
            var expiredMessages = State.GetNotificationMessages()
                .Where(message => !message.Unread)
                .Where(message => MailboxConfigService.GetNotificationConfig(message.Name).Value.NotificationConfig.IsTimeBasedNotificationFinished(MetaStateService.CreatedTimestamp(), MetaStateService.LastSessionStart(), Scheduler.UtcNow))
                .ToList();
            RemoveMessagesFromGameState(expiredMessages, "Cleanup read and not running notification message from game state: {0}");
        }

        void RemoveNotificationsAlreadyReadAndHaveSceneUnlock()
        {
            // Any read entry whose config names an unlock scene is removed, whatever its time.
            var notificationMessagesWithSceneUnlock = State.GetNotificationMessages()
                .Where(message => !message.Unread)
                .Where(message => MailboxConfigService.GetNotificationConfig(message.Name).Value.NotificationConfig.UnlockScene.IsNotNull())
                .ToList();
            RemoveMessagesFromGameState(notificationMessagesWithSceneUnlock, "Cleanup scene unlocked and already read messages from game state: {0}");
        }

        /// <summary>
        /// Only State.Messages changes here. The caches are corrected by the rebuild that ends
        /// FetchAndUpdateNotificationMessages.
        /// </summary>
        void RemoveMessagesFromGameState(List<MailboxMessageState> toBeRemoved, string logMessage = "")
        {
            foreach (var messageState in toBeRemoved) {
                if (logMessage.IsNotNull()) {
                    Log.Info(logMessage, messageState.Name);
                }
                State.Messages.Remove(messageState);
            }
        }

        void AddNewShrubMessagesToGameState()
        {
            // New shrubs are announced only when the visit friends feature is unlocked and a
            // "NewShrub" config exists.
            if (!IsVisitFriendsFeatureUnlocked() || !IsNewShrubNotificationConfigured()) {
                return;
            }

            // The last notify time of each shrub is passed in, or the default value when the shrub
            // was never notified.
            var newlyAvailableShrubs = IsoItemConfigService.GetConfigsByCategory(IsoItemCategory.Shrub)
                .Where(config => config.IsNewlyAvailableShrub(Scheduler, State.NotifiedShrubs.GetValueOrDefault(config.Id)))
                .Select(shrub => new MailboxMessageState {
                    CreatedDate = Scheduler.UtcNow,
                    MessageType = MailboxMessageType.Notification,
                    Name = "NewShrub",
                    Id = shrub.Id,
                    Unread = true
                });

            // The query is lazy and runs inside this loop. The notify time recorded below is what
            // IsNewlyAvailableShrub receives for that shrub on later calls.
            foreach (var newShrub in newlyAvailableShrubs) {
                AddMessage(newShrub);
                State.NotifiedShrubs[newShrub.Id] = Scheduler.UtcNow;
            }
        }

        bool IsNewShrubNotificationConfigured()
        {
            return MailboxConfigService.GetNotificationConfig("NewShrub").HasValue;
        }

        void SetStoryMessageAsRead(MailboxMessage message)
        {
            // A story entry must belong to State. It stays there, and only its Unread flag
            // changes.
            if (message == null || !message.Config.IsStoryMessage() || !State.Messages.Contains(message.State)) {
                Log.Warn("attempted to set an invalid story message as read");
                return;
            }

            message.State.Unread = false;
        }

        void SetAdminMessageAsRead(MailboxAdminMessage message)
        {
            if (message == null || !State.Messages.Contains(message.State)) {
                Log.Warn("attempted to set an invalid cc message as read");
                return;
            }

            // A read admin message leaves both State and the cache, so it never shows again.
            State.Messages.Remove(message.State);
            adminMessages.Remove(message);
        }

        void SetCampaignMessageAsRead(MailboxCampaignMessage message)
        {
            // Every cached entry with the same identifier is removed, then Helpshift is asked to
            // remove it. No State entry is involved.
            helpshiftMessages.RemoveAll(m => m is MailboxCampaignMessage && ((MailboxCampaignMessage)m).HelpshiftIdentifier == message.HelpshiftIdentifier);
            HelpshiftService.RemoveMessage(message.HelpshiftIdentifier);
        }

        void SetNotificationMessageAsRead(MailboxNotificationMessage message)
        {
            if (message == null || !State.Messages.Contains(message.State)) {
                Log.Warn("attempted to set an invalid notification message as read");
                return;
            }

            // Entries sent once per configured time stay in State, flagged as read. The name check
            // in AddTimedNotificationMessagesToGameState then keeps them from being added again
            // while they remain. Other entries leave State and the cache.
            if (message.Config.NotificationConfig.ShouldBeSentOncePerConfiguredTime()) {
                message.State.Unread = false;
            } else {
                State.Messages.Remove(message.State);
                notificationMessages.Remove(message);
            }
        }

        IEnumerable<MailboxMessage> GetUnreadStoryMessages()
        {
            return storyMessages
                .Where(message => message.IsUnread)
                .Cast<MailboxMessage>();
        }

        IEnumerable<MailboxMessage> GetUnreadNotificationMessages()
        {
            return notificationMessages.Where(message => message.IsUnread);
        }

        IEnumerable<MailboxMessage> GetReadStoryMessages()
        {
            return storyMessages
                .Where(message => !message.IsUnread)
                .Cast<MailboxMessage>();
        }

        List<int> GetNewAvailableStoryMessageIds()
        {
            // Example: scenes unlock story ids 5, 6 and 7, and State already holds 5. The result
            // is [6, 7]. Null scenes and scenes without an unlocked story are skipped.
            return SceneStateService
                .Scenes
                .Where(scene => scene != null)
                .Select(scene => MailboxConfigService.GetStoryConfigIfUnlocked(scene))
                .Where(optional => optional.HasValue)
                .Select(optional => optional.Value.StoryConfig.Id)
                .Where((id) => !State.GetStoryMessages().Any(m => m.Id == id.ToString()))
                .ToList();
        }

        void AddStoryMessagesToGamestate(List<int> storyIdsToAdd)
        {
            // The caller's list is reversed in place, so the story from the last scene gets index
            // 0.
            storyIdsToAdd.Reverse();
            // Example: ids [6, 7, 8] with a MaxUnreadStoryMessages of 2 become [8, 7, 6]. 8 and 7
            // are unread and tracked, 6 is stored as read. The dates are now, now minus 1s and now
            // minus 2s, so later scenes sort first.
            storyIdsToAdd.ForEachWithIndex((storyId, index) => {
                var unread = index < MailboxConstants.MaxUnreadStoryMessages;
                State.Messages.Add(new MailboxMessageState {
                    MessageType = MailboxMessageType.Story,
                    Id = storyId.ToString(),
                    Unread = unread,
                    CreatedDate = Scheduler.UtcNow.AddSeconds(-index),
                });

                if (unread) {
                    TrackStoryMessageReceived(storyId.ToString());
                }
            });
        }

        void CreateStoryMessages()
        {
            // Entries without a story config are skipped, which makes the unchecked Value in
            // CreateStoryMessage safe. ToList fixes the result.
            storyMessages =
                State.GetStoryMessages()
                    .Where(message => {
                        var messageConfig = MailboxConfigService.GetStoryConfig(message.Id);
                        return messageConfig.HasValue;
                    })
                    .Select(message => CreateStoryMessage(message))
                    .Cast<MailboxStoryMessage>()
                    .ToList();
        }

        MailboxMessage CreateStoryMessage(MailboxMessageState state)
        {
            var config = MailboxConfigService.GetStoryConfig(state.Id).Value;
            return MailboxMessageFactory.CreateStoryMessage(state, config);
        }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        void TrackAdminMessageReceived(MailboxMessageState message)
        {
            var senderName = String.Empty;
            var reward = 0;
            if (!senderName.IsNullOrEmpty()) {
                TrackMessageReceived(message.MessageType, string.Empty, message.Name, senderName, reward);
            }
        }

        void TrackNotificationMessageReceived(MailboxMessageState message)
        {
            // The state Id is sent as the id, and the name is sent both as name and as subtype.
            TrackMessageReceived(message.MessageType, message.Id, message.Name, string.Empty, 0, message.Name);
        }

        void TrackStoryMessageReceived(string id)
        {
            var config = MailboxConfigService.GetStoryConfig(id);
            if (config.HasValue) {
                // The story id is used both as id and as name, and the reward id and amount come
                // from the story config.
                TrackMessageReceived(config.Value.Type, config.Value.StoryConfig.Id.ToString(), config.Value.StoryConfig.Id.ToString(), config.Value.Reward.Id, config.Value.Reward.Amount);
            }
        }

        void TrackReceivedCampaignMessage(MailboxMessage message)
        {
            // The cast requires a MailboxCampaignMessage.
            var campaignMessage = (MailboxCampaignMessage)message;
            if (!campaignMessage.GetSeenStatus()) {
                var config = (OptionalResult<MailboxMessageConfig>)MailboxConfigService.GetCampaignConfig();
                if (config.HasValue) {
                    // The reward reported comes from the single campaign config. The message Id
                    // serves as both id and name.
                    TrackMessageReceived(MailboxMessageType.Campaign, message.Id, message.Id, config.Value.Reward.Id, config.Value.Reward.Amount);
                }
            }
        }

        /// <summary>
        /// new_msgs is the current GetInboxMessages count. A campaign message is counted, because
        /// it is cached before tracking. A notification just stored in State is not counted until
        /// the cache is rebuilt.
        /// </summary>
        void TrackMessageReceived(MailboxMessageType type, string id, string name, string reward = "", int amount = 0, string subtype = "")
        {
            var gameData = new Dictionary<string, object>();
            gameData.SafeAdd("user_action", "msg_received");
            gameData.SafeAdd("msg_type", type.ToString().ToLower());
            gameData.SafeAdd("id", id);
            gameData.SafeAdd("name", name);
            gameData.SafeAdd("reward", reward);
            gameData.SafeAdd("amount", amount);
            gameData.SafeAdd("new_msgs", GetInboxMessages().Count);
            gameData.SafeAdd("stype", subtype);
            TrackingService.Track("mailbox", gameData);
        }
    }
}
