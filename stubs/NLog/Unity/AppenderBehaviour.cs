// Stands in for the common part of NLog for Unity's appender behaviours (NLog.Unity): an appender that LoggerFactory calls while the behaviour is enabled.
using UnityEngine;

namespace NLog.Unity
{
    public abstract class AppenderBehaviour : MonoBehaviour
    {
        void OnEnable()
        {
            LoggerFactory.AddAppender(Send);
        }

        void OnDisable()
        {
            LoggerFactory.RemoveAppender(Send);
        }

        protected abstract void Send(Logger logger, LogLevel logLevel, string message);
    }
}
