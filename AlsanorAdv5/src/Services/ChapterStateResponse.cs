/*
 * Parses a user's chapter state from JSON by reading user_id and fb_id, then deserializing the
 * data string under the bucket-derived key.
 */
using Alsanor.Foundation.Json;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
	public class ChapterStateResponse
	{
		public string SbsUserId;
		public string FacebookId;
		public ChapterState ChapterState;

		public ChapterStateResponse (string bucket, JSONNode json)
		{
			this.SbsUserId = json.GetString ("user_id", null);
			this.FacebookId = json.GetString ("fb_id", null);

			// The key is the bucket's first 12 characters; Substring throws if bucket is shorter.
			this.ChapterState = JsonUtility.FromJson<ChapterState> (json [bucket.Substring (0, 12)].GetString ("data", null));
		}
	}
}
