/*
 * Holds a chapter id and its highscores; JsonUtility fills the private fields through the JSON
 * keys id and hs.
 */
using UnityEngine;

namespace Alsanor.Adv5.Services
{
	public class ChapterState
	{
		[SerializeField]
		private string id;
		[SerializeField]
		private long[] hs;

		public ChapterState ()
		{
			
		}

		public string Id {
			get {
				return id;
			}

			set {
				id = value;
			}
		}

		public long[] Highscores {
			get {
				return hs;
			}

			set {
				hs = value;
			}
		}
	}
}
