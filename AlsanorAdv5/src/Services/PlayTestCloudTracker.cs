/*
 * Turns selected game tracking calls into short readable event strings and sends them to
 * PlaytestCloud, with a second implementation that ignores every call. Track asks GetMessage for a
 * string and sends and logs it only when it is non-empty. Any exception is turned into a warning,
 * so a failed tracking call does not reach the caller.
 */
namespace Alsanor.Adv5.Services
{
    using System;
    using System.Collections.Generic;
    using NLog;
	using Alsanor.Adv5.Core;

	public class NullPlayTestCloudTrackingService : IPlayTestCloudTrackingService
	{
		public void Track(string callName, Dictionary<string, object> data)
		{}
	}

#region PlayTestCloudTrackingService

	public class PlayTestCloudTrackingService : IPlayTestCloudTrackingService
	{
		private readonly  Log Log = Log.Logger<SBSTrackingService>();

		public void Track(string callName, Dictionary<string, object> data)
		{
			try
			{
				var message = GetMessage(callName, data);
				if (!string.IsNullOrEmpty(message))
				{
					PlaytestCloud.TrackEvent(message);
					Log.Info("PlayTestCloud Tracking: " + message);
				}
			}
			catch (Exception e)
			{
				// A missing payload key lands here, because the Dictionary indexer throws
				// KeyNotFoundException, as does a failure inside TrackEvent; only the exception
				// message is logged.
				Log.Warn("PlayTestCloud Tracking threw exception: " + e.Message);
			}
		}

		/// <summary>
		/// Maps a call name and its payload to a message by checking rules in order, and the first
		/// match wins. Unmatched calls return an empty string, which Track treats as nothing to
		/// send. Example: "building_step" with stype "building", itemid "x" and step 3 gives "x:
		/// Level 3".
		/// </summary>
		private static string GetMessage(string callName, Dictionary<string, object> data)
		{
		
			if (callName == "levelup")
			{
				return string.Format("level up: {0}", data["jlevel"]);
			}

			// If user_action is neither value, the call falls through to the later checks, which
			// all need other call names, so the result is empty.
			if (callName == "season")
			{
				if (data["user_action"].ToString() == "currency_collected")
				{
					return "Gazebo currency collected";
				}

				if (data["user_action"].ToString() == "claim")
				{
					return "Gazebo claimed";
				}
			}

			if (callName == "star_box" && data["user_action"].ToString() == "open")
			{
				return "Star Box opened";
			}

			if (callName == "building_step")
			{
				if (data["stype"].ToString() == IsoItemCategory.Building.ToString().ToLower())
                {
					return string.Format("{0}: Level {1}", data["itemid"], data["step"]);
                }
			}

			// Only this rule checks ContainsKey first, so a purchase without currency or stype
			// returns empty instead of throwing.
			if (callName == "purchase" && 
                data.ContainsKey("currency") &&
				data["currency"].ToString() == "diamonds" &&
				data.ContainsKey("stype"))
			{
				return string.Format("Diamonds for {0}", data["stype"]);
			}

            if (callName == "edisc")
			{
				return string.Format("Energy discount interaction: {0}", data["user_action"]);
			}

			return string.Empty;
		}
	}

#endregion
}
