// Stand-in for Firebase Cloud Messaging: the token event. A new subscriber gets the device's token, as the SDK
// delivers it once the device is registered; a test hands another token to the subscribers with StandInReceiveToken.
using System;

namespace Firebase.Messaging
{
    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public static class FirebaseMessaging
    {
        private static EventHandler<TokenReceivedEventArgs> tokenReceived;

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                tokenReceived += value;
                value?.Invoke(null, new TokenReceivedEventArgs(DevicePushToken.Get()));
            }
            remove { tokenReceived -= value; }
        }

        /// <summary>Stand-in only: delivers a push token as the SDK does after registering.</summary>
        public static void StandInReceiveToken(string token)
        {
            tokenReceived?.Invoke(null, new TokenReceivedEventArgs(token));
        }
    }
}
