/*
 * Combines the current config JSON with the fetched JSON into one string.
 */
namespace Alsanor.Services.ConfigServiceV2
{
    public interface ISbsConfigMergeStrategy
    {
        string Merge(string currentJson, string fetchedJson);
    }
}
