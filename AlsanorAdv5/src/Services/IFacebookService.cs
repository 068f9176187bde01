/*
 * Disposable Facebook SDK wrapper whose Init and Login run as iterators; Login yields a
 * FacebookLoginResult and the access token check yields a bool. Friends load from an optional page
 * token, null by default, and the loaded set is exposed as FacebookFriends. It also tracks events
 * and purchases, returns the user's id and reports whether it runs under WebGL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

namespace Alsanor.Adv5.Services
{
    public interface IFacebookService : IDisposable
    {
        FacebookUser User { get; }

        IEnumerator Init();

        IEnumerator<FacebookLoginResult> Login();

        void Logout();

        bool IsLoggedIn();

        IEnumerator<bool> HasValidAccessToken();

        IEnumerator<List<FacebookUser>> LoadFacebookFriends(string pageToken = null);

        FacebookFriends FacebookFriends { get; }

        void Track(string eventName);

        void TrackPurchase(float amount, string currencyCode);

        string FacebookId();

        bool IsWebGL();
    }
}
