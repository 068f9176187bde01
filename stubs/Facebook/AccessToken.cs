// Stand-in for the Facebook Unity SDK: the access token of the logged-in user (null when nobody is
// logged in; FB's login sets it).
namespace Facebook.Unity
{
    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; }

        public string UserId { get; }
    }
}
