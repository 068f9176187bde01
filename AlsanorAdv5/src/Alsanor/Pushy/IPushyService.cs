/*
 * Registers a user's push token with a language and tags, yielding a PushyRegisterResult. It sends
 * either by template with variables or by explicit title, body and tags; Send returns nothing.
 */
using System.Collections.Generic;

namespace Alsanor.Pushy
{
    public interface IPushyService
    {
        IEnumerator<PushyRegisterResult> Register(string userId, string token, string language, string[] tags, int timeout = 10);
        void Send(string receiverUserId, string templateId, Dictionary<string, string> vars, int timeout = 10);
        void Send(string receiverUserId, string templateId, string title, string body, string[] tags, int timeout = 10);
    }
}
