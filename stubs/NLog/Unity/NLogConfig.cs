// Stands in for NLog for Unity's NLogConfig (NLog.Unity): the behaviour on the logger prefab that sets the global log level when it wakes.
using UnityEngine;

namespace NLog.Unity
{
    public class NLogConfig : MonoBehaviour
    {
        public LogLevel logLevel = LogLevel.Full;

        void Awake()
        {
            LoggerFactory.globalLogLevel = logLevel;
        }
    }
}
