/*
 * Fallback command for admin input that failed to deserialize; executing it always throws, so the
 * failure surfaces.
 */
using NLog;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HardReload;
using Alsanor.UnityFramework.AdminTool;
using Log = NLog.Logger;

namespace Alsanor.Adv5.Services
{
	public class NullAdminToolCommand : AdminToolCommand
	{
		protected override void DoExecute() => throw new System.Exception("Command arguments invalid. Deserialization failed."); 
	}
}
