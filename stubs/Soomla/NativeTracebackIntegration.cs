// Stand-in for the SOOMLA Traceback SDK (Soomla.Traceback.Integrations): the base class of the
// ad networks' integrations. The SDK picks each subclass up through its private static Instance.
namespace Soomla.Traceback.Integrations
{
    public abstract class NativeTracebackIntegration
    {
        public abstract string GetIntegrationName();
        public abstract string GetIntegrationDisplayName();
        public abstract string GetIntegrationVersion();
        public abstract string[] GetDependencies();
        public abstract string GetiOSClassName();
        public abstract string GetAndroidClassName();
    }
}
