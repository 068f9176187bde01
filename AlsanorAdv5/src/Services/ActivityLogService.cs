/*
 * Keeps an in-memory activity log read from the "activity_log" message queue. Only entries newer
 * than a configured number of days are read, and they are sorted by date. Init creates the empty
 * list and starts the first download. UpdateLogs waits for any download still running before
 * starting a new one. AddLocalLog and AddLog push entries to the player's own queue or to other
 * users' queues without changing the local list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.MessageQueue;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.Services
{
    public class ActivityLogService
    {
        readonly NLog.Log Log = NLog.Log.Logger<ActivityLogService>();

        /// <summary>
        /// Future of the newest download. It is replaced each time a download starts, so later
        /// callers wait on the latest one.
        /// </summary>
        Future<object> updateLogsFuture;

        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public MessageQueueService MessageQueueService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        public List<Message<LogEntry>> ActivityLog { get; private set; }

        public void Init()
        {
            ActivityLog = new List<Message<LogEntry>>();
            UpdateLogs().StartAndCatch();
        }

        public IEnumerator UpdateLogs()
        {
            // A running download is never cancelled: the caller waits for it, then starts another
            // download and stores that future.
            if (updateLogsFuture != null && !updateLogsFuture.IsCompleted)
            {
                // NOTE we should continue with the latest version -> which is updateLogsFuture not the initial coroutinesfuture
                return updateLogsFuture.Await()
                    .ContinueWith(() => updateLogsFuture = DownloadLogs().StartAndCatch());
            }

            updateLogsFuture = DownloadLogs().StartAndCatch();
            return updateLogsFuture.Await();
        }

        IEnumerator DownloadLogs()
        {
            Log.Debug("Fetching activity logs...");

            // For example, with MaxLoggedDays at 7 the read's lower bound is UtcNow minus 7 days,
            // converted to microseconds since the Unix epoch.
            var expirationDate = Scheduler.UtcNow.AddDays(-ConstantsConfigService.CafeConstantConfig.MaxLoggedDays);
            var expirationUnixTimestamp = expirationDate.ToUnixTimestampInMicroSeconds();

            return MessageQueueService.Read<LogEntry>("activity_log", expirationUnixTimestamp)
                .ContinueWith((Message<LogEntry>[] messages) => messages
                        .OrderBy(GetSortingDateTimestamp)
                        .ToList())
                .ContinueWith((List<Message<LogEntry>> orderedMessages) =>
                {
                    // The list is refilled in place only after the read and sort finish, so
                    // readers see the old entries until then, and callers holding the list keep
                    // the same instance.
                    ActivityLog.Clear();
                    ActivityLog.AddRange(orderedMessages);
                    Log.Debug("Fetching activity logs... Done!");
                });
        }

        /// <summary>
        /// Sort key in microseconds. It is the entry's DisplayedDate, or the message's own
        /// timestamp when the content is null, for example when LogEntryConverter could not read
        /// the type.
        /// </summary>
        long GetSortingDateTimestamp(Message<LogEntry> message)
        {
            if (message.Content == null) //For supporting older logs without dates inside
                return message.DateTimeFromTimestamp().ToUnixTimestampInMicroSeconds();
            else
                return message.Content.DisplayedDate.ToUnixTimestampInMicroSeconds();
        }

        /// <summary>
        /// The push is fire-and-forget. The entry only appears in ActivityLog after a later
        /// UpdateLogs reads it back.
        /// </summary>
        public void AddLocalLog(LogEntry log)
        {
            Log.Debug("Push new log to own queue...");

            MessageQueueService
                .Push(Authentication.GetUserContext().user_id, "activity_log", log)
                .ContinueWith(() => { Log.Debug("Push new log to local queue...Done!"); })
                .StartAndCatch();
        }

        /// <summary>
        /// Pushes one entry to every listed SBS user's queue in a single call. Like AddLocalLog, it
        /// leaves the local list unchanged.
        /// </summary>
        public void AddLog(LogEntry log, List<string> sbsIds)
        {
            Log.Debug("Push new log to SBS users...");

            MessageQueueService
                .Push(sbsIds,"activity_log", log)
                .ContinueWith(() => { Log.Debug("Push new log to SBS users...Done!");} )
                .StartAndCatch();
        }

        /// <summary>
        /// Returns true if any loaded entry matches. Before Init, ActivityLog is null and this call
        /// throws.
        /// </summary>
        public bool HasMessage(Predicate<Message<LogEntry>> predicate)
        {
            return ActivityLog.Find(predicate) != null;
        }
    }
}
