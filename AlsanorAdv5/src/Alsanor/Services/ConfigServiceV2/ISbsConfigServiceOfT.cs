/*
 * Typed view of the config that returns the latest value as T.
 */
namespace Alsanor.Services.ConfigServiceV2
{
    public interface ISbsConfigService<T>
    {
        T GetLatest();
    }
}
