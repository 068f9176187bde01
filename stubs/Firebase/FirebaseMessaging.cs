// Stand-in for Firebase Cloud Messaging: the token event. No device registration exists; a test
// hands a token to the subscribers with StandInReceiveToken.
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
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        /// <summary>Stand-in only: delivers a push token as the SDK does after registering.</summary>
        public static void StandInReceiveToken(string token)
        {
            TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token));
        }
    }
}
