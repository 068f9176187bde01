// Stand-in for the Facebook Unity SDK: the result interfaces of its calls, and the payment result
// that the Canvas.Pay stand-in hands back.
namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface IGraphResult : IResult
    {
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
