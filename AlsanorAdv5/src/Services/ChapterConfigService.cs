using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The chapters and when each is released. Chapters are numbered from 1; a chapter is
    /// available once its release time has passed (by the game's clock, the scheduler).
    /// </summary>
    public class ChapterConfigService
    {
        private Dictionary<int, ChapterConfig> chapters = new Dictionary<int, ChapterConfig>();

        [Inject] public IScheduler Scheduler { private get; set; }

        /// <summary>
        /// A later config of the same chapter number replaces an earlier one.
        /// </summary>
        public void Init(List<ChapterConfig> chapterConfigs)
        {
            chapters = new Dictionary<int, ChapterConfig>();
            foreach (var config in chapterConfigs ?? new List<ChapterConfig>())
            {
                if (config != null)
                {
                    chapters[config.ChapterNumber] = config;
                }
            }
        }

        public bool HasChapterConfig(int chapterNumber)
        {
            return chapters.ContainsKey(chapterNumber);
        }

        /// <summary>
        /// DateTime.MaxValue for a chapter without config: it is never released.
        /// </summary>
        public DateTime GetReleaseDate(int chapterNumber)
        {
            ChapterConfig config;
            return chapters.TryGetValue(chapterNumber, out config) ? config.ReleaseDate : DateTime.MaxValue;
        }

        public bool IsChapterAvailable(int chapterNumber)
        {
            return HasChapterConfig(chapterNumber) && GetReleaseDate(chapterNumber) <= Now();
        }

        /// <summary>
        /// The number of the last chapter of the released run 1, 2, 3...: a chapter is playable
        /// only when all chapters before it are, so a gap ends the count.
        /// </summary>
        public int GetAvailableChapterCount()
        {
            var count = 0;
            while (IsChapterAvailable(count + 1))
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// Nothing for a chapter without config; zero once it is released.
        /// </summary>
        public OptionalResult<TimeSpan> GetTimeLeftTillRelease(int chapterNumber)
        {
            if (!HasChapterConfig(chapterNumber))
            {
                return OptionalResult<TimeSpan>.None;
            }

            var releaseDate = GetReleaseDate(chapterNumber);
            var now = Now();
            return new OptionalResult<TimeSpan>(releaseDate <= now ? TimeSpan.Zero : releaseDate - now);
        }

        private DateTime Now()
        {
            return Scheduler != null ? Scheduler.UtcNow : DateTime.UtcNow;
        }
    }
}
