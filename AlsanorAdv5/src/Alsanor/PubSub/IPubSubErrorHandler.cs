/*
 * Callback that receives pub/sub errors as plain message strings.
 */
namespace Alsanor.PubSub
{
    public interface IPubSubErrorHandler
    {
        void HandleError(string message);
    }
}
