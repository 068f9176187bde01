/*
 * When the dev logging feature switch is on, attaches debug and tracking log appenders to the
 * logger GameObject, replacing any already present.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Logging;
using Log = NLog.Log;
using NLog.Unity;

namespace Alsanor.Adv5.Start
{
    public class UpdateLoggerCommand : ICommand
    {
        readonly Log Log = NLog.Log.Logger<UpdateLoggerCommand>();

        [Inject]
        public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }

        public void Execute()
        {
            // With the switch off, nothing is changed and no log line is written.
            if (!FeatureSwitchesConfigService.IsDevLoggingEnabled())
                return;
            
            var loggerGameObject = GameObject.Find(InitLoggerCommand.GameObjectName);
            // If no GameObject with InitLoggerCommand's name exists, the command does nothing.
            if (loggerGameObject != null)
            {
                loggerGameObject.gameObject.AddOrReplace<DebugLogAppender>();
                loggerGameObject.gameObject
                    .AddOrReplace<SBSTrackingLogAppenderBehaviour>();
                Log.Info("added dev logging");
            }
        }
    }
}
