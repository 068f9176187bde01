/*
 * Offers one reminder for the chapter after the last released one, sent at that chapter's release
 * date. It is only offered when the player has reached the last available chapter and the next
 * chapter has both a config and a localised name.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class NewChapterAvailableNotificationProvider : ILocalNotificationProvider
    {
        [Inject]
        public SceneStateService SceneStateService { private get; set; }
        [Inject]
        public ChapterConfigService ChapterConfigService { private get; set; }
        [Inject]
        public LocalisationService LocalisationService { private get; set; }
        [Inject]
        public IScheduler Scheduler { private get; set; }
        
        public List<LocalNotificationRequest> GetNotificationData()
        {
            // The count doubles as the number of the last available chapter, so the next chapter
            // is count + 1.
            var lastAvailableChapter = ChapterConfigService.GetAvailableChapterCount();
            
            if (ShouldBeScheduled(lastAvailableChapter))
            {
                var nextChapter = lastAvailableChapter + 1;
                var chapterName = LocalisationService.GetChapterName(nextChapter);
                // Title and text get the next chapter's name and number filled into their
                // placeholders.
                var notificationTitle = LocalisationService.GetTextWithEmoji("notification.local.new_chapter.title", 
                    "chapter_name", chapterName,
                    "chapter_number", nextChapter);
                var notificationText = LocalisationService.GetTextWithEmoji("notification.local.new_chapter", 
                    "chapter_name", chapterName,
                    "chapter_number", nextChapter);
                var targetTimeInSeconds = GetTimeInSeconds(lastAvailableChapter);
                var userInfo = CreateUserInfo();
                return new List<LocalNotificationRequest>()
                {
                    new LocalNotificationRequest(notificationTitle, notificationText, targetTimeInSeconds, userInfo)
                };
            }

            // Null signals that there is nothing to schedule.
            return null;
        }

        private bool ShouldBeScheduled(int lastAvailableChapter)
        {
            var playerChapter = SceneStateService.GetLatestChapterNumber();
            var nextChapter = lastAvailableChapter + 1;
            // All three conditions must hold. A player behind the last available chapter gets no
            // reminder, and a next chapter without a config or a name is skipped so the text can
            // be built.
            return playerChapter == lastAvailableChapter &&
                   ChapterConfigService.HasChapterConfig(nextChapter) &&
                   LocalisationService.ContainsChapterName(nextChapter);
        }

        private int GetTimeInSeconds(int lastAvailableChapter)
        {
            var chapterRelease = ChapterConfigService.GetReleaseDate(lastAvailableChapter + 1);
            var timeSpanToRelease = chapterRelease - Scheduler.UtcNow;
            // A release date that has already passed or is too close gives the floor. Example: a
            // release 120 seconds ago yields MinNotificationTimeInSeconds instead of a negative
            // delay.
            return Mathf.Max((int) timeSpanToRelease.TotalSeconds, NotificationConstants.MinNotificationTimeInSeconds);
        }

        private Dictionary<string, string> CreateUserInfo()
        {
            var userInfo = new Dictionary<string, string>();
            userInfo.Add(NotificationConstants.NotificationTypeKey, LocalNotificationType.NewChapterAvailable.ToString());
            return userInfo;
        }
    }
}
