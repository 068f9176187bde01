// Stand-in for the Facebook Unity SDK: the result interfaces of its calls, and the login and payment
// results that the stand-in's FB hands back.
namespace Facebook.Unity
{
    /// <summary>
    /// The SDK's IResult also has Cancelled, ResultDictionary and ErrorDictionary. Here, Cancelled
    /// is only on ILoginResult.
    /// </summary>
    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
        bool Cancelled { get; }
    }

    public class LoginResult : ILoginResult
    {
        public LoginResult(string rawResult, string error, AccessToken accessToken, bool cancelled = false)
        {
            RawResult = rawResult;
            Error = error;
            AccessToken = accessToken;
            Cancelled = cancelled;
        }

        public string Error { get; }
        public string RawResult { get; }
        public AccessToken AccessToken { get; }
        public bool Cancelled { get; }
    }

    public interface IPayResult : IResult
    {
        long ErrorCode { get; }
    }

    public class PayResult : IPayResult
    {
        public PayResult(string rawResult, string error = null, long errorCode = 0)
        {
            RawResult = rawResult;
            Error = error;
            ErrorCode = errorCode;
        }

        public string Error { get; }
        public string RawResult { get; }
        public long ErrorCode { get; }
    }
}
