using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using NLog.Unity;

namespace Alsanor.Adv5.Start
{
    /// <summary>
    /// Makes the logger object from the start scene's logger prefab (the WebGL one in the browser,
    /// the debug one in CI), kept across scenes until a hard reload under
    /// GameObjectName, where UpdateLoggerCommand and the admin tool add their appenders later.
    /// </summary>
    public class InitLoggerCommand : ICommand
    {
        public const string GameObjectName = "Logger";

        [Inject] public StartPrefabs StartPrefabs { private get; set; }

        public void Execute()
        {
            var prefab = Application.platform == RuntimePlatform.WebGLPlayer ? StartPrefabs.LoggerWebGLPrefab
                : AppEnvironment.GetCurrent() == AppEnvironment.CI ? StartPrefabs.LoggerDebugPrefab
                : StartPrefabs.LoggerPrefab;
            var logger = prefab != null ? Object.Instantiate(prefab) : new GameObject().AddComponent<NLogConfig>();
            logger.name = GameObjectName;
            logger.gameObject.AddComponent<DontDestroyOnLoad>();
        }
    }
}
