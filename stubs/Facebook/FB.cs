// Stand-in for the Facebook Unity SDK: FB and its Canvas payments. Nothing reaches Facebook: calls
// are recorded in Calls, and nobody is logged in unless a test logs in with StandInLogIn. A payment
// dialog answers "cancelled" unless a test sets Canvas.PayAnswer.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        public static readonly List<string> Calls = new List<string>();

        /// <summary>Stand-in only: makes a user logged in with the given id and token.</summary>
        public static void StandInLogIn(string userId, string tokenString)
        {
            AccessToken.CurrentAccessToken = new AccessToken(tokenString, userId);
        }

        /// <summary>Stand-in only: forgets the logged-in user and the recorded calls.</summary>
        public static void StandInReset()
        {
            AccessToken.CurrentAccessToken = null;
            Canvas.PayAnswer = null;
            Calls.Clear();
        }

        internal static void Record(string call)
        {
            Calls.Add(call);
            Console.WriteLine("[Facebook] " + call);
        }

        public static class Canvas
        {
            /// <summary>Stand-in only: answers a payment request (product, action, quantity); null answers cancelled.</summary>
            public static Func<string, string, int, IPayResult> PayAnswer;

            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null,
                int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null,
                FacebookDelegate<IPayResult> callback = null)
            {
                Record($"Canvas.Pay {product} {action} x{quantity}");
                var result = PayAnswer != null
                    ? PayAnswer(product, action, quantity)
                    : new PayResult("{\"error_code\":1383010,\"error_message\":\"User canceled the order.\"}", "User canceled the order.", 1383010);
                callback?.Invoke(result);
            }
        }
    }
}
