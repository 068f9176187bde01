/*
 * Finds the logger game object by its name and adds or replaces four log appender components on
 * it. If that object is missing, nothing happens and the command still succeeds.
 */
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using NLog.Unity;

namespace Alsanor.UnityFramework.AdminTool
{
	public class AppendLoggingAdminCommand : AdminToolCommand
	{
		protected override void DoExecute()
		{
			GameObject logger = GameObject.Find(InitLoggerCommand.GameObjectName);
			if (logger != null)
			{
				logger.AddOrReplace<DebugLogAppender>();
				logger.AddOrReplace<SOSMaxSocketAppender>();
				logger.AddOrReplace<ServerSocketAppender>();
				logger.AddOrReplace<SBSTrackingLogAppenderBehaviour>();
			}
		}
	}
}
