using System.Collections;
using System.Collections.Generic;
using Alsanor.Core.Extensions;
using Alsanor.Core.Utilities;

namespace Alsanor.Pushy
{
    /// <summary>
    /// No-op service for platforms without push support.
    /// </summary>
    public class NullPushyService : IPushyService
    {
        public IEnumerator<PushyRegisterResult> Register(string userId,
                                                         string token,
                                                         string language,
                                                         string[] tags,
                                                         int timeout = 10)
        {
            Log.Info("/pushy/register is currently not supported on this platform.");
            // Yields success, so callers do not treat the platform as an error.
            yield return new PushyRegisterResult();
        }

        public void Send(string receiverUserId,
                         string templateId,
                         Dictionary<string, string> vars,
                         int timeout = 10)
        {
            Log.Info("/pushy/send_message is currently not supported on this platform.");
        }

        public void Send(string receiverUserId,
                         string templateId,
                         string title,
                         string body,
                         string[] tags,
                         int timeout = 10)
        {
            Log.Info("/pushy/send_message is currently not supported on this platform.");
        }
    }
}
