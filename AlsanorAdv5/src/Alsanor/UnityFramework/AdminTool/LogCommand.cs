/*
 * Writes the JSON "msg" field to the debug log and does nothing else.
 */
using Newtonsoft.Json;

namespace Alsanor.UnityFramework.AdminTool
{
	public class LogCommand : AdminToolCommand
	{
		[JsonProperty("msg")] public string Message;

		protected override void DoExecute()
		{
			Log.Debug(Message);
		}
	}
}
