/*
 * Parses a source file, exports to a target directory, and creates a list of Unity sprites given a
 * target directory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Tools
{
	public interface IPSD
	{
		List<Sprite> CreateSprites(String targetDirectory);
		void Parse(String sourceFile);
		void Export(String targetDirectory);
	}
}
