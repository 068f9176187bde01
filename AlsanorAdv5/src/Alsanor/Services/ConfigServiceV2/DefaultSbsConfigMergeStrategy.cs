using Newtonsoft.Json.Linq;

namespace Alsanor.Services.ConfigServiceV2
{
	/// <summary>
	/// Lays the fetched config over the current one: objects merge key by key, a fetched value (also an array)
	/// replaces the current one, and keys only the current config has stay. Without a current config the fetched
	/// one is taken as it is.
	/// </summary>
	public class DefaultSbsConfigMergeStrategy : ISbsConfigMergeStrategy
	{
		public string Merge (string currentJson, string fetchedJson)
		{
			if (string.IsNullOrEmpty (fetchedJson))
			{
				return currentJson;
			}
			if (string.IsNullOrEmpty (currentJson))
			{
				return fetchedJson;
			}
			var current = JToken.Parse (currentJson) as JObject;
			var fetched = JToken.Parse (fetchedJson) as JObject;
			if (current == null || fetched == null)
			{
				return fetchedJson;
			}
			current.Merge (fetched, new JsonMergeSettings
			{
				MergeArrayHandling = MergeArrayHandling.Replace,
				MergeNullValueHandling = MergeNullValueHandling.Merge
			});
			return current.ToString (Newtonsoft.Json.Formatting.None);
		}
	}
}
