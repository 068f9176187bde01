// Stand-in for Firebase Cloud Messaging: the token event. A new subscriber gets the device's token, as the SDK
// delivers it once the device is registered.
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
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add { value?.Invoke(null, new TokenReceivedEventArgs(DevicePushToken.Get())); }
            remove { }
        }
    }
}
