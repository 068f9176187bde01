/*
 * Write side of a config source; it accepts PersistedConfigData.
 */
namespace Alsanor.Services.ConfigServiceV2
{
    public interface IWritableConfigSource
    {
        void Write(PersistedConfigData data);
    }
}
