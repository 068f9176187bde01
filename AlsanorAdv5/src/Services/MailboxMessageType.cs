/*
 * Mailbox message kinds serialised through EnumConverter. Unsupported is 0, so a message whose
 * kind is never set reads as Unsupported.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    using Newtonsoft.Json;

#pragma warning disable SA1503, SA1500, SA1512, SA1502
    [JsonConverter(typeof(EnumConverter<MailboxMessageType>))]
    public enum MailboxMessageType  // Network-Json: [Core]
    {
        Unsupported,
        Campaign,
        AdminTool,
        Story,
        Notification
    }
}
