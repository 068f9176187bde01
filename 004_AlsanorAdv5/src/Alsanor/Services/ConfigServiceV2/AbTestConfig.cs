using System;
using System.Collections.Generic;

namespace Alsanor.Services.ConfigServiceV2
{
	/// <summary>
	/// The A/B test groups of the player: the string as the server sends it ("test=group,test2=group2") and the
	/// group of every test.
	/// </summary>
	public class AbTestConfig
	{
		public AbTestConfig (string abTests)
		{
			AbTests = abTests ?? string.Empty;
			Groups = Parse (AbTests);
		}

		public string AbTests { get; private set; }

		public IDictionary<string, string> Groups { get; private set; }

		/// <summary>
		/// Pairs are separated by ',' or ';', test and group by '=' or ':'; a test without a group is left out.
		/// </summary>
		private static IDictionary<string, string> Parse (string abTests)
		{
			var groups = new Dictionary<string, string> (StringComparer.Ordinal);
			foreach (var pair in abTests.Split (new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int separator = pair.IndexOfAny (new[] { '=', ':' });
				if (separator <= 0)
				{
					continue;
				}
				groups[pair.Substring (0, separator).Trim ()] = pair.Substring (separator + 1).Trim ();
			}
			return groups;
		}
	}
}
