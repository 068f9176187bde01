/*
 * Routes one activity log entry. Drink-finished entries go only to the player's own queue. Every
 * other entry is sent to the SBS ids of the peer group friends, which are loaded asynchronously.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class LogActivityCommand : ICommand
    {
        readonly LogEntry log;

        public LogActivityCommand(LogEntry log)
        {
            this.log = log;
        }

        [Inject] public ActivityLogService ActivityLogService { private get; set; }
        [Inject] public SocialFriendsService SocialFriendsService { private get; set; }

        public void Execute()
        {
            // The check uses "is", so any subclass of DrinkFinishedLogEntry also stays local.
            if (log is DrinkFinishedLogEntry)
            {
                ActivityLogService.AddLocalLog(log);
            }
            else
            {
                // Execute returns before the friend list loads; the push happens in the last
                // continuation.
                SocialFriendsService.LoadPeerGroupFriendsAsync()
                    .ContinueWith((List<PeerGroupUser> peerGroupUsers) => peerGroupUsers.Select(u => u.GetSbsUserId()).ToList())
                    .ContinueWith((List<string> sbsIds) => { ActivityLogService.AddLog(log, sbsIds); }).Start();
            }
        }
    }
}
