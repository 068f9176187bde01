// Stand-in for the SOOMLA Traceback SDK: the host that finds the integrations in the loaded
// assemblies and registers them, logging each with its version. Nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Soomla.Traceback.Integrations;

namespace Soomla.Traceback
{
    public static class SoomlaTraceback
    {
        public class Integration
        {
            public string Name;
            public string DisplayName;
            public string Version;
            public string[] Dependencies;
        }

        public static bool Initialized { get; private set; }
        public static string AppKey { get; private set; }
        public static SoomlaConfig Config { get; private set; }
        public static readonly List<Integration> Integrations = new List<Integration>();
        public static readonly List<string> ExtraUserIds = new List<string>();

        public static void Initialize(string appKey, SoomlaConfig config)
        {
            AppKey = appKey;
            Config = config;
            Integrations.Clear();
            foreach (var type in AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes)
                .Where(t => !t.IsAbstract && typeof(NativeTracebackIntegration).IsAssignableFrom(t)))
            {
                var property = type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                var integration = property?.GetValue(null) as NativeTracebackIntegration;
                if (integration == null)
                    continue;
                Integrations.Add(new Integration
                {
                    Name = integration.GetIntegrationName(),
                    DisplayName = integration.GetIntegrationDisplayName(),
                    Version = integration.GetIntegrationVersion(),
                    Dependencies = integration.GetDependencies()
                });
                UnityEngine.Debug.Log("SoomlaTraceback: registered the integration " + integration.GetIntegrationDisplayName()
                    + " (" + integration.GetIntegrationName() + ") " + integration.GetIntegrationVersion());
            }
            Initialized = true;
        }

        public static void AddExtraUserId(string userId)
        {
            ExtraUserIds.Add(userId);
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }
}
