/*
 * Caches clue sprites by their asset name and finds them by a key built from a scene number and a
 * clue name.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Scripting;

namespace Alsanor.Adv5.Services
{
	public class ClueImageService
	{
		Dictionary<string, Sprite> clues = new Dictionary<string, Sprite>();

		public void AddClues(Sprite[] clueImages)
		{
			for (int i = 0; i < clueImages.Length; i++)
			{
				// TryAdd keeps the first sprite for a name and ignores later duplicates.
				clues.TryAdd( clueImages[i].name, clueImages[i] );
			}
		}

		public Sprite GetClue(int scene, string name)
		{
			// Scene 3 and the name "key" give "03_key"; a missing key returns null.
			string key = $"{scene:d2}_{name}";
			if (clues.ContainsKey(key))
				return clues[key];

			return null;
		}
	}
}
