/*
 * Base for admin commands whose name, uuid, timestamps and argument are read from JSON. Subclasses
 * implement DoExecute. Execute sets Success to true on a normal return; any exception is logged as
 * a warning and sets Success to false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.UnityFramework.AdminTool
{
	public abstract class AdminToolCommand : ICommand
	{
		[JsonProperty("success")] public bool Success;

		[JsonProperty("name")] public string Name;

		[JsonProperty("uuid")] public string Uuid;

		[JsonConverter(typeof(UnixDateTimeConverter))]
		[JsonProperty("created_at")] public DateTime CreatedAt = DateTime.MinValue;

		[JsonConverter(typeof(UnixDateTimeConverter))]
		[JsonProperty("completed_at")] public DateTime CompletedAt = DateTime.MinValue;

		[JsonProperty("argument")]
		public object Arguments;

		protected readonly NLog.Log Log = NLog.Log.Logger<AdminToolCommand>();

		protected AdminToolCommand() { }

		public void Execute()
		{
			try
			{
				DoExecute();
				Success = true;
			}
			catch (Exception e)
			{
				Log.Warn("failed to apply command {0}", e.Message);
				Success = false;
			}
		}

		/// <summary>
		/// Round-trips the token through text so that PopulateObject copies matching JSON
		/// properties onto this instance. It is virtual so subclasses can read arguments
		/// differently.
		/// </summary>
		public virtual void DeserializeArguments(JToken arguments)
		{
			JsonConvert.PopulateObject(arguments.ToString(), this);
		}

		protected abstract void DoExecute();
	}
}
