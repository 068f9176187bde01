/*
 * Counts the cafe users treated as online. It fetches cafe user profiles asynchronously, then
 * counts those whose profile state was last modified within ten minutes by the scheduler's UTC
 * clock. The count is yielded as the command's result.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
    public class GetPlayersOnlineCommand : IResultCommandAsync<int>
    {
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public CafeUserService CafeUserService { private get; set; }   
        
        private const int OnlineThreshold = 10; // In minutes
        
        public IEnumerator<int> Execute()
        {
            return CafeUserService
                .GetCafeUserProfiles()
                .ContinueWith(GetOnlineUsers);
        }
        
        private IEnumerator<int> GetOnlineUsers(IEnumerable<ProfileStatesResponse.Profile> userProfiles)
        {
            // The bound is inclusive: a profile modified exactly 10 minutes ago counts, while one
            // modified 10.5 minutes ago does not.
            int count = userProfiles.Count(p => (Scheduler.UtcNow - p.ProfileState.LastModified).TotalMinutes <= OnlineThreshold);
            return Coroutines.Coroutines.Yield(count);
        }
    }
}
