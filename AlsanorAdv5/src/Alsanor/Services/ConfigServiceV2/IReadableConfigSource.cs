/*
 * Config source that reads PersistedConfigData and exposes hash, A/B test and personalization
 * strings.
 */
namespace Alsanor.Services.ConfigServiceV2
{
    public interface IReadableConfigSource
    {
        PersistedConfigData Read();

        string Hash { get; }
        string AbTests { get; }
        string PersonalizationString { get; }
    }
}
