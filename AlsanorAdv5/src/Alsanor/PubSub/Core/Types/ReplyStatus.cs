/*
 * Two-state pub/sub reply outcome: Ok is 0 and Error is 1.
 */
namespace Alsanor.PubSub.Core.Types
{
    public enum ReplyStatus
    {
        Ok,
        Error
    }
}
