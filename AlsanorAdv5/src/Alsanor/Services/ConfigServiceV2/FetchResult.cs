/*
 * Config fetch outcome with fixed values: Failed is 0, Unchanged is 1 and Success is 2.
 */
namespace Alsanor.Services.ConfigServiceV2
{
    public enum FetchResult
    {
        Failed = 0,
        Unchanged = 1,
        Success = 2
    }
}
