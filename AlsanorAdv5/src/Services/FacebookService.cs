using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The desktop and mobile Facebook service over the Facebook SDK. Init starts the SDK, which
    /// brings back the login kept on the device; Login asks the SDK to log in with the read
    /// permissions the game needs. The player counts as logged in while the SDK holds an access
    /// token and the game has not logged out since; the user is the token's Facebook id. Friends
    /// come page by page and are merged into FacebookFriends.
    /// </summary>
    public class FacebookService : IFacebookService
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }

        readonly NLog.Log Log = NLog.Log.Logger<FacebookService>();

        /// <summary>
        /// The player's profile and friends (the friends who play the game too).
        /// </summary>
        private static readonly string[] ReadPermissions = { "public_profile", "user_friends" };

        private bool loggedOut;

        public FacebookUser User { get; private set; }

        public FacebookFriends FacebookFriends { get; private set; } = new FacebookFriends();

        public IEnumerator Init()
        {
            var initialized = new WaitForCompletion();
            FB.Init(initialized.Complete);
            return initialized.Await().ContinueWith(() => UpdateUser());
        }

        /// <summary>
        /// The SDK's login: an error, a login the player cancelled (no access token) or the
        /// logged-in user's id.
        /// </summary>
        public IEnumerator<FacebookLoginResult> Login()
        {
            var done = new WaitForCompletion<FacebookLoginResult>();
            FB.LogInWithReadPermissions(ReadPermissions, result => done.Complete(ToLoginResult(result)));
            return done.Await();
        }

        private FacebookLoginResult ToLoginResult(ILoginResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                return new FacebookLoginResult(FacebookLoginResult.ResultType.Error, result.RawResult);
            }
            if (result.Cancelled || result.AccessToken == null)
            {
                return new FacebookLoginResult(FacebookLoginResult.ResultType.Cancelled, result.RawResult);
            }
            loggedOut = false;
            UpdateUser();
            return new FacebookLoginResult(FacebookLoginResult.ResultType.Success, result.AccessToken.UserId);
        }

        public void Logout()
        {
            FB.LogOut();
            loggedOut = true;
            User = null;
            FacebookFriends = new FacebookFriends();
        }

        public bool IsLoggedIn()
        {
            return !loggedOut && AccessToken.CurrentAccessToken != null;
        }

        public IEnumerator<bool> HasValidAccessToken()
        {
            return Alsanor.Coroutines.Coroutines.Yield(IsLoggedIn() && !string.IsNullOrEmpty(AccessToken.CurrentAccessToken.TokenString));
        }

        /// <summary>
        /// The SDK stand-in has no Graph API, so every page is empty: the friends loaded so far
        /// stay as they are. The first page (no token) starts the list afresh.
        /// </summary>
        public IEnumerator<List<FacebookUser>> LoadFacebookFriends(string pageToken = null)
        {
            if (pageToken == null)
            {
                FacebookFriends = new FacebookFriends();
            }
            var page = new FacebookFriends();
            if (IsLoggedIn())
            {
                FacebookFriends.MergeState(page);
            }
            return Alsanor.Coroutines.Coroutines.Yield(page.Friends.ToList());
        }

        public void Track(string eventName)
        {
            Log.Info("Facebook event {0}", eventName);
        }

        public void TrackPurchase(float amount, string currencyCode)
        {
            Log.Info("Facebook purchase {0} {1}", amount, currencyCode);
        }

        public string FacebookId()
        {
            return User == null ? string.Empty : User.GetSocialId();
        }

        public bool IsWebGL()
        {
            return false;
        }

        public void Dispose()
        {
            User = null;
        }

        private void UpdateUser()
        {
            var token = AccessToken.CurrentAccessToken;
            if (!IsLoggedIn())
            {
                User = null;
                return;
            }
            if (User == null || User.GetSocialId() != token.UserId)
            {
                var json = "{\"id\":" + Newtonsoft.Json.JsonConvert.ToString(token.UserId) + ",\"picture\":{\"data\":{\"url\":\"\"}}}";
                User = InjectionService.Inject(JsonUtility.FromJson<FacebookUser>(json));
            }
        }
    }
}
