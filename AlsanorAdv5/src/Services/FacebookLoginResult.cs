/*
 * Immutable outcome of a Facebook login: success, error or cancel, plus a payload string that
 * LoginWithFacebookCommand reports on errors.
 */
namespace Alsanor.Adv5.Services
{
    public class FacebookLoginResult
    {
        public enum ResultType {
            Success,
            Error,
            Cancelled
        }

        public FacebookLoginResult(ResultType type, string payload)
        {
            Type = type;
            Payload = payload;
        }

        public ResultType Type { get; private set; }

        public string Payload { get; private set; }
    }
}
