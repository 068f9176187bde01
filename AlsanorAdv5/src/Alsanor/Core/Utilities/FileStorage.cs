using System.IO;
using Alsanor.Core.Data;
using Alsanor.Core.Storage;
using Newtonsoft.Json;
using UnityEngine;

namespace Alsanor.Core.Utilities
{
	/// <summary>
	/// An <see cref="ISbsStorage"/> in files: every entry is one JSON file (its data and format version) in a folder,
	/// by default "sbs" under the application's data folder.
	/// </summary>
	public class FileStorage : ISbsStorage
	{
		private readonly string folder;

		public FileStorage () : this (Path.Combine (Application.persistentDataPath, "sbs"))
		{
		}

		public FileStorage (string folder)
		{
			this.folder = folder;
		}

		/// <summary>
		/// The kept entry, or null if there is none.
		/// </summary>
		public SbsRichData Load (string name)
		{
			string path = PathOf (name);
			if (!File.Exists (path))
			{
				return null;
			}
			return JsonConvert.DeserializeObject<SbsRichData> (File.ReadAllText (path));
		}

		public void Save (string name, string contents, int format_version)
		{
			Save (name, new SbsRichData (contents, format_version));
		}

		public void Save (string name, SbsRichData data)
		{
			Directory.CreateDirectory (folder);
			// Written aside first, so that a crash while writing does not leave half an entry.
			string path = PathOf (name);
			File.WriteAllText (path + ".tmp", JsonConvert.SerializeObject (data));
			File.Copy (path + ".tmp", path, true);
			File.Delete (path + ".tmp");
		}

		public void Delete (string name)
		{
			FileUtils.DeleteFile (PathOf (name));
		}

		public bool Exists (string name)
		{
			return File.Exists (PathOf (name));
		}

		private string PathOf (string name)
		{
			foreach (char invalid in Path.GetInvalidFileNameChars ())
			{
				name = name.Replace (invalid, '_');
			}
			return Path.Combine (folder, name + ".json");
		}
	}
}
